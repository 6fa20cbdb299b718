/*
 * Checks how the main form starts and what the value and database helpers return. Start runs
 * FrmMain under cs-CZ and hands each modal window it opens to one step, so a call without steps
 * also asserts that no window opened. Conf(0) starts offline; Conf(1) tries a server at port 1,
 * where these tests start none. One test reruns this assembly as a process of its own, whose Main
 * calls the program's entry point under the invariant culture.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Microsoft.WindowsCE.Forms;
using Xunit;
using static MelveTro.Tests.TestUtil;

namespace MelveTro.Tests
{
    public class StartTests
    {
        [Fact]
        public void OfflineStartShowsMainWindowWithFullBattery()
        {
            Conf(0);
            FrmMain f = Start();
            Assert.Equal(new Size(240, 320), f.ClientSize);
            Assert.Equal("1.0", C<Label>(f, "lbVersion").Text);
            Assert.Equal("OFF", C<Label>(f, "lbTyp").Text);
            Assert.Equal(Color.LightGreen, C<Button>(f, "btnPrichod").BackColor);
            Assert.Equal("MibeRa PDA Client", C<Label>(f, "lbCapt").Text);
            // With MELVETRO_BATTERY unset, the battery panel is expected to span the whole
            // 240-pixel client width, in dark green.
            Assert.Equal(240, C<Panel>(f, "pnlBatt").Width);
            Assert.Equal(Color.DarkGreen, C<Panel>(f, "pnlBatt").BackColor);
            // Conf deleted this file, so the start itself created the states database.
            Assert.True(File.Exists(Path.Combine(Dir, "test-stavy.sdf")));
            Close(f);
        }

        [Fact]
        public void OnlineStartWithoutServerWarnsAndWorksOffline()
        {
            Conf(1);
            // The only step closes the limited-mode box that follows the failed contact with port
            // 1.
            FrmMain f = Start(Answer(DialogResult.OK));
            Assert.Contains("omezeném režimu", Shown[0]);
            Assert.Equal("OFF", C<Label>(f, "lbTyp").Text);
            Close(f);
        }

        [Fact]
        public void LowBatteryTurnsCaptionRed()
        {
            Conf(0);
            Environment.SetEnvironmentVariable("MELVETRO_BATTERY", "7");
            FrmMain f;
            // The variable is read during the start; finally clears it even if Start throws, so
            // later starts see no low battery.
            try { f = Start(); } finally { Environment.SetEnvironmentVariable("MELVETRO_BATTERY", null); }
            Assert.Equal("Slabá baterie (7%)!", C<Label>(f, "lbCapt").Text);
            Assert.Equal(Color.Red, C<Label>(f, "lbCapt").BackColor);
            Close(f);
        }

        /// <summary>
        /// Run as a process of its own by WrongCultureEndsTheProgram: the program's Main under a
        /// culture with a decimal point; the culture dialog and the limited-mode box that a
        /// running program would show next are answered with OK, and their texts printed.
        /// </summary>
        static void Main(string[] args)
        {
            // The invariant culture has a decimal point, which the program refuses.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            // Each window's texts go to standard output, which the parent test reads; one ok
            // answers the culture box, the other the limited-mode box.
            Action<Form> ok = d => { Console.WriteLine(Texts(d)); d.DialogResult = DialogResult.OK; };
            // The EntryPoint of FrmMain's assembly is the program's Main, called here with this
            // process's arguments.
            Dialogs(() => typeof(FrmMain).Assembly.EntryPoint.Invoke(null, new object[] { args }), ok, ok);
        }

        [Fact]
        public void WrongCultureEndsTheProgram()
        {
            // Conf(1) means that a program which went on past the culture box would open the
            // limited-mode box, the second ok in Main.
            Conf(1);
            // This runs the test assembly itself, whose entry point is the Main above.
            Process p = Mono(typeof(StartTests).Assembly.Location);
            bool ended = p.WaitForExit(30000);
            // A child still running after 30 seconds is killed so the run cannot hang; its output
            // is read only after that.
            if (!ended) { p.Kill(); }
            Assert.Contains("Národní prostředí - chyba", p.StandardOutput.ReadToEnd());
            // The child must have ended on its own, not by the Kill above.
            Assert.True(ended, "the program kept running");
        }

        [Fact]
        public void ClosingAsksAndNoKeepsTheProgram()
        {
            Conf(0);
            FrmMain f = Start();
            // Dialogs returns the texts of the boxes it closed; answering No must leave the form
            // undisposed.
            var texts = Dialogs(() => C<Button>(f, "btnClose").PerformClick(), Answer(DialogResult.No));
            Assert.Contains("Opravdu chcete ukončit aplikaci?", texts[0]);
            Assert.False(f.IsDisposed);
            Close(f);
        }

        [Fact]
        public void ValueHelpersOnMissingElements()
        {
            // The Configuration is built without Conf, so no settings file is written.
            Configuration c = new Configuration();
            XmlDocument d = new XmlDocument();
            d.LoadXml("<T><A>5</A><D>31.12.9999 23:59:59</D><B>True</B></T>");
            XmlNode n = d.DocumentElement;
            // Each helper gives its empty value for a missing element: "", 0, false,
            // DateTime.MinValue and "".
            Assert.Equal("", c.getValue(n, "X"));
            Assert.Equal(0, c.getValueInt(n, "X"));
            Assert.Equal(5, c.getValueInt(n, "A"));
            Assert.False(c.getValueBool(n, "X"));
            Assert.True(c.getValueBool(n, "B"));
            Assert.Equal(DateTime.MinValue, c.getValueDate(n, "X"));
            Assert.Equal(DateTime.MaxValue, c.getValueDate(n, "D"));
            Assert.Equal("", c.getValueDateTimeFormat(n, "X"));
            // isIN looks for the number in a comma-separated list: 5 is among "2,3,5,8", 1 is not.
            Assert.True(c.isIN(5, "2,3,5,8"));
            Assert.False(c.isIN(1, "2,3,5,8"));
        }

        [Fact]
        public void DatabaseReconnectsAfterDisconnect()
        {
            // The file is deleted, so the second constructor argument decides what happens. With
            // false the connection does not open; with true the file is created.
            string file = Path.Combine(Dir, "test-odbc.sdf");
            File.Delete(file);
            Assert.NotEqual(System.Data.ConnectionState.Open, new ODBCinterface(file, false).oleCon.State);
            ODBCinterface db = new ODBCinterface(file, true);
            db.updSQL("CREATE TABLE T (A INT, B NVARCHAR(10))");
            // @p0 and @p1 are bound in order to the values that follow the SQL.
            db.updSQL("INSERT INTO T VALUES (@p0, @p1)", 1, "x");
            db.disconnect();
            // The query runs after disconnect, so execSQLone must open the connection again by
            // itself.
            Assert.Equal("x", db.execSQLone("SELECT B FROM T WHERE A=@p0", "", 1));
            // A SQL NULL comes back as null in execSQL's row and column array.
            Assert.Null(db.execSQL("SELECT NULL FROM T")[0, 0]);
            // A missing table makes updSQL throw rather than return.
            Assert.ThrowsAny<Exception>(() => db.updSQL("DELETE FROM Missing"));
            db.disconnect();
        }
    }
}
