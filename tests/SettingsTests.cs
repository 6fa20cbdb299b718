/*
 * Drives the settings window through the TestUtil helpers. Each test first writes fresh settings
 * with Conf, then opens the window either by scanning "<SERVICE_CODE>" in the main form or by
 * constructing FrmSettings directly, and clicks its buttons. Every modal box that opens is
 * answered in turn by the steps given to Dialogs. Shown keeps those boxes' texts in opening order;
 * when the window came from a scan, it is itself entry 0.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using Xunit;
using static MelveTro.Tests.TestUtil;

namespace MelveTro.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void ServiceCodeOpensSettingsThatCheckAndSaveTheServer()
        {
            // Conf writes port 1 by default, which is what tbPort must show; zpusob 0 starts the
            // main form without opening any box.
            Configuration c = Conf(0);
            FrmMain f = Start();
            Scan(f, "<SERVICE_CODE>", s =>
            {
                Assert.Equal(c.pdaServerIP, C<TextBox>(s, "tbIP").Text);
                Assert.Equal("1", C<TextBox>(s, "tbPort").Text);
                Assert.Equal(c.staticFile, C<TextBox>(s, "tbStaticFile").Text);
                Assert.Equal(c.dokladyFile, C<TextBox>(s, "tbDokladyFile").Text);
                // Each rejected save opens one box. This one is Shown[1], port 0 gives Shown[2]
                // and port "abc" gives Shown[3], each closed with OK.
                C<TextBox>(s, "tbIP").Text = "abc";
                C<Button>(s, "btnSave").PerformClick();
                C<TextBox>(s, "tbIP").Text = "127.0.0.1";
                C<TextBox>(s, "tbPort").Text = "0";
                C<Button>(s, "btnSave").PerformClick();
                C<TextBox>(s, "tbPort").Text = "abc";
                C<Button>(s, "btnSave").PerformClick();
                // After three rejected saves, the window is still open.
                Assert.True(s.Visible);
                // A valid port lets the save close the window, so Dialogs sees no further box.
                C<TextBox>(s, "tbPort").Text = "7123";
                C<Button>(s, "btnSave").PerformClick();
            }, Answer(DialogResult.OK), Answer(DialogResult.OK), Answer(DialogResult.OK));
            Assert.Contains("Chybný formát IP adresy hlavního serveru", Shown[1]);
            Assert.Contains("Chybný port hlavního serveru", Shown[2]);
            Assert.Contains("Chybný port hlavního serveru", Shown[3]);
            Close(f);

            // A new start reads the saved settings, so 7123 proves the save reached the settings
            // file.
            f = Start();
            Scan(f, "<SERVICE_CODE>", s =>
            {
                Assert.Equal("7123", C<TextBox>(s, "tbPort").Text);
                C<Button>(s, "btnStorno").PerformClick();
            });
            Close(f);
        }

        [Fact]
        public void RemovingStatesAndPassagesEmptiesTheirTables()
        {
            Configuration c = Conf(0);
            FrmMain f = Start();
            // A second connection to the states file seeds one row in each table while the main
            // form runs.
            ODBCinterface db = new ODBCinterface(c.dokladyFile, false);
            db.updSQL("INSERT INTO Stavy (CISLO, STAV) VALUES ('1', 1)");
            db.updSQL("INSERT INTO Log (CISLO, AKCE, DATUM) VALUES ('1', 1, @p0)", DateTime.Now);
            // Each removal asks a question answered Yes, then confirms with a box answered OK.
            // Shown is therefore settings window, question, confirmation, question, confirmation,
            // so the confirmations are Shown[2] and Shown[4].
            Scan(f, "<SERVICE_CODE>", s =>
            {
                C<Button>(s, "btnRemStavy").PerformClick();
                C<Button>(s, "btnRemLog").PerformClick();
                C<Button>(s, "btnStorno").PerformClick();
            }, Answer(DialogResult.Yes), Answer(DialogResult.OK), Answer(DialogResult.Yes), Answer(DialogResult.OK));
            Assert.Contains("Záznamy o stavech v pořádku vymazány.", Shown[2]);
            Assert.Contains("Záznamy o průchodech v pořádku vymazány.", Shown[4]);
            Assert.Equal("0", db.execSQLone("SELECT count(*) FROM Stavy", ""));
            Assert.Equal("0", db.execSQLone("SELECT count(*) FROM Log", ""));
            db.disconnect();
            Close(f);

            // No test creates this file, so there is nothing to remove.
            c.dokladyFile = Path.Combine(Dir, "missing.sdf");
            FrmSettings fs = new FrmSettings(c, null);
            // Show is not modal, so Dialogs counts only the box from the click, at index 0, and
            // one OK shows that no question was asked first.
            fs.Show();
            Dialogs(() => C<Button>(fs, "btnRemLog").PerformClick(), Answer(DialogResult.OK));
            Assert.Contains("není co mazat", Shown[0]);
            fs.Dispose();
        }

        [Fact]
        public void FileButtonsAboutAndKeyboard()
        {
            Configuration c = Conf(0);
            FrmSettings s = new FrmSettings(c, null);
            s.Show();
            // Each file button opens one modal window; cancelling it must leave the path box
            // unchanged.
            Dialogs(() => C<Button>(s, "btnDataFile").PerformClick(), Answer(DialogResult.Cancel));
            Dialogs(() => C<Button>(s, "btnDokladyFile").PerformClick(), Answer(DialogResult.Cancel));
            Assert.Equal(c.staticFile, C<TextBox>(s, "tbStaticFile").Text);
            // The handler is not public, so it is invoked by reflection; its box shows Conf's IP
            // and default port.
            Dialogs(() => Call(s, "label4_Click", null, EventArgs.Empty), Answer(DialogResult.OK));
            Assert.Contains("Server: 127.0.0.1:1", Shown[0]);
            // The panel state is read first; each btnKeyb click flips it, and two clicks restore
            // it for later tests.
            bool sip = new InputPanel().Enabled;
            C<Button>(s, "btnKeyb").PerformClick();
            Assert.Equal(!sip, new InputPanel().Enabled);
            C<Button>(s, "btnKeyb").PerformClick();
            Assert.Equal(sip, new InputPanel().Enabled);
            s.Dispose();
        }
    }
}
