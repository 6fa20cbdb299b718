using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MelveTro.Tests
{
    static class TestUtil
    {
        // the folder of MelveTro.exe, where the program keeps its settings and databases
        public static readonly string Dir = Path.GetDirectoryName(new Uri(typeof(FrmMain).Assembly.GetName().CodeBase).LocalPath);

        public static T C<T>(Control form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        public static object Call(object o, string method, params object[] args)
        {
            return o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);
        }

        /// <summary>
        /// Settings for the next start; the states database goes to a fresh file.
        /// </summary>
        public static Configuration Conf(int zpusob, int port = 1)
        {
            Configuration c = new Configuration();
            c.zpusob = zpusob;
            c.pdaServerIP = "127.0.0.1";
            c.pdaServerPort = port;
            c.dokladyFile = Path.Combine(Dir, "test-stavy.sdf");
            c.staticFile = Path.Combine(Dir, "test-static.sdf");
            File.Delete(c.dokladyFile);
            c.saveConf();
            return c;
        }

        /// <summary>
        /// SYNC, then a full sync in the sync screen, then back; dialogs of the sync go to steps.
        /// Returns the last sync time before and after.
        /// </summary>
        public static string[] Sync(FrmMain f, params Action<Form>[] steps)
        {
            string[] times = new string[2];
            Dialogs(() => C<Button>(f, "btnSync").PerformClick(), new Action<Form>[] { o =>
            {
                times[0] = C<Label>(o, "lbCommLastFull").Text;
                C<Button>(o, "btnCommUpdateAll").PerformClick();
                times[1] = C<Label>(o, "lbCommLastFull").Text;
                C<Button>(o, "btnBack").PerformClick();
            } }.Concat(steps).ToArray());
            return times;
        }

        /// <summary>
        /// Starts the main form as Program does; each modal window it opens goes to the next step.
        /// </summary>
        public static FrmMain Start(params Action<Form>[] steps)
        {
            return Start(new string[0], steps);
        }

        public static FrmMain Start(string[] args, params Action<Form>[] steps)
        {
            FrmMain f = null;
            // the program refuses a culture without a decimal comma
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("cs-CZ");
            Dialogs(() => { f = new FrmMain(args); f.Show(); }, steps);
            return f;
        }

        /// <summary>
        /// Types text into the ticket field and presses Enter.
        /// </summary>
        public static void Scan(FrmMain f, string text, params Action<Form>[] steps)
        {
            C<TextBox>(f, "tbEAN").Text = text;
            Dialogs(() => Call(f, "tbEAN_KeyPress", null, new KeyPressEventArgs('\r')), steps);
        }

        public static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>
        /// The ticket server stand-in; listening when this returns.
        /// </summary>
        public static Process Server(int port, string options = "")
        {
            Process p = Mono(Path.Combine(Dir, "TicketServer.exe"), port + " " + options);
            Assert.StartsWith("TicketServer", p.StandardOutput.ReadLine());
            return p;
        }

        /// <summary>
        /// A program run with Mono; its output is read by the test.
        /// </summary>
        public static Process Mono(string exe, string args = "")
        {
            ProcessStartInfo si = new ProcessStartInfo("mono", "\"" + exe + "\" " + args);
            si.UseShellExecute = false;
            si.RedirectStandardOutput = true;
            return Process.Start(si);
        }

        public static void Stop(Process server)
        {
            if (!server.HasExited) { server.Kill(); }
            server.WaitForExit();
        }

        public static void Close(FrmMain f)
        {
            ((Timer)typeof(FrmMain).GetField("tmrBatt", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f)).Enabled = false;
            f.Dispose();
        }

        // the texts of the windows that the last Dialogs closed
        public static List<string> Shown;

        /// <summary>
        /// Runs act; every modal window that opens meanwhile is handed to the next step, which
        /// closes it. Returns the texts of those windows.
        /// </summary>
        public static List<string> Dialogs(Action act, params Action<Form>[] steps)
        {
            List<string> texts = Shown = new List<string>();
            HashSet<Form> seen = new HashSet<Form>();
            List<Timer> timers = new List<Timer>();
            EventHandler tick = null;
            tick = (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (!f.Modal || !f.Visible || !seen.Add(f)) { continue; }
                    texts.Add(Texts(f));
                    Assert.True(texts.Count <= steps.Length, "unexpected window: " + Texts(f));
                    // a busy timer does not tick again: a new one watches the windows this step opens
                    Watch(timers, tick);
                    steps[texts.Count - 1](f);
                }
            };
            Watch(timers, tick);
            try { act(); } finally { timers.ForEach(t => t.Dispose()); }
            Assert.Equal(steps.Length, texts.Count);
            return texts;
        }

        static void Watch(List<Timer> timers, EventHandler tick)
        {
            Timer t = new Timer { Interval = 50 };
            t.Tick += tick;
            t.Start();
            timers.Add(t);
        }

        public static Action<Form> Answer(DialogResult r)
        {
            return f => f.DialogResult = r;
        }

        /// <summary>
        /// All the texts a window shows, a message box's included.
        /// </summary>
        public static string Texts(Control c)
        {
            FieldInfo msg = c.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
            string s = c.Text + "|" + (msg == null ? "" : msg.GetValue(c));
            foreach (Control child in c.Controls)
            {
                s += "|" + Texts(child);
            }
            return s;
        }
    }
}
