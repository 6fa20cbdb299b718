/*
 * Runs full syncs against a TicketServer process on a free loopback port, then checks what the
 * client keeps: the static database, files from the server's folder, the last-sync time, the
 * marker file tlpc.xxx and the offline ticket answers. Sync presses SYNC, then btnCommUpdateAll in
 * the sync window, and returns lbCommLastFull before and after. The tests are serialised, so one
 * server at a time owns the shared files under Dir.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;
using static MelveTro.Tests.TestUtil;
using static MelveTro.Tests.TicketTests;

namespace MelveTro.Tests
{
    public class SyncTests
    {
        /// <summary>
        /// Two-digit day, month, hour, minute and second fields and a four-digit year,
        /// dot-separated date and colon-separated time; the after-value must match it once a sync
        /// has succeeded.
        /// </summary>
        const string Time = @"^\d\d\.\d\d\.\d{4} \d\d:\d\d:\d\d$";

        /// <summary>
        /// Recreates test-files under Dir. Each listed file holds "ze serveru" plus its own name,
        /// so a copy from the server can be told by its content. The server lists this folder for
        /// DLLLIST and reads from it for GETFILE.
        /// </summary>
        static string Folder(params string[] files)
        {
            string folder = Path.Combine(Dir, "test-files");
            // Deleting first drops files left by an earlier run, so the server lists only these.
            if (Directory.Exists(folder)) { Directory.Delete(folder, true); }
            Directory.CreateDirectory(folder);
            foreach (string f in files) { File.WriteAllText(Path.Combine(folder, f), "ze serveru " + f); }
            return folder;
        }

        [Fact]
        public void FullSyncBringsDataAndFilesForOfflineChecks()
        {
            int port = FreePort();
            // The path is quoted in case Dir holds spaces; after the port, it becomes the server's
            // FOLDER argument.
            Process server = Server(port, "\"" + Folder("test-new.txt", "test-changed.txt") + "\"");
            try
            {
                Configuration c = Conf(0, port);
                // With no static file, test-new.txt absent and test-changed.txt holding other
                // text, the sync must create one file and overwrite the other.
                File.Delete(c.staticFile);
                File.Delete(Path.Combine(Dir, "test-new.txt"));
                File.WriteAllText(Path.Combine(Dir, "test-changed.txt"), "old");
                FrmMain f = Start();
                string[] times = Sync(f);
                Assert.Equal("nebylo synchronizováno", times[0]);
                Assert.Matches(Time, times[1]);
                Assert.Equal("ze serveru test-new.txt", File.ReadAllText(Path.Combine(Dir, "test-new.txt")));
                Assert.Equal("ze serveru test-changed.txt", File.ReadAllText(Path.Combine(Dir, "test-changed.txt")));
                // tlpc.xxx is a relative path in the working directory; a successful sync leaves
                // none, while a failed one leaves it in the next test.
                Assert.False(File.Exists("tlpc.xxx"));
                // Conf(0) keeps the form offline even after the sync.
                Assert.Equal("OFF", C<Label>(f, "lbTyp").Text);

                // The ticket is answered offline from the synced data.
                Check(f, "1001", "První vstup", Color.LightGreen);
                Assert.Equal("1 / 7", C<LinkLabel>(f, "lbStat").Text);
                // After either table is removed in the settings window, the same ticket counts as
                // a first entry again. Each removal takes one Yes and one OK, and btnStorno closes
                // the window.
                foreach (string button in new[] { "btnRemStavy", "btnRemLog" })
                {
                    Check(f, "1001", "Vstup bez odchodu!", Color.LightCoral);
                    Scan(f, "<SERVICE_CODE>", s =>
                    {
                        C<Button>(s, button).PerformClick();
                        C<Button>(s, "btnStorno").PerformClick();
                    }, Answer(DialogResult.Yes), Answer(DialogResult.OK));
                    Check(f, "1001", "První vstup", Color.LightGreen);
                }
                Close(f);
            }
            finally
            {
                Stop(server);
            }
        }

        [Fact]
        public void FailedSyncKeepsDataAndResumesWithA()
        {
            int port = FreePort();
            Process server = Server(port);
            Configuration c = Conf(1, port);
            // The marker is deleted so that its later presence comes from the failed sync.
            File.Delete("tlpc.xxx");
            FrmMain f = Start();
            Sync(f);
            // The first sync succeeded; its data is kept to compare after the failed one.
            byte[] data = File.ReadAllBytes(c.staticFile);
            Stop(server);
            // The steps close the sync window, then Shown[1], the connection error, and Shown[2],
            // the limited-mode box.
            Sync(f, Answer(DialogResult.OK), Answer(DialogResult.OK));
            Assert.Contains("Není připojení k serveru", Shown[1]);
            Assert.Contains("omezeném režimu", Shown[2]);
            Assert.Equal(data, File.ReadAllBytes(c.staticFile));
            Assert.True(File.Exists("tlpc.xxx"));
            Close(f);

            server = Server(port);
            try
            {
                // A plain start with the server back does not remove the marker.
                Close(Start());
                Assert.True(File.Exists("tlpc.xxx"));
                string time = null;
                // With "/a", the start opens the sync window; by the time the step reads
                // lbCommLastFull, a full sync has run. That sync changed the static file, since
                // the server stamps the current time into it on every full sync, and removed the
                // marker.
                Close(Start(new[] { "/a" }, o => { time = C<Label>(o, "lbCommLastFull").Text; C<Button>(o, "btnBack").PerformClick(); }));
                Assert.Matches(Time, time);
                Assert.NotEqual(data, File.ReadAllBytes(c.staticFile));
                Assert.False(File.Exists("tlpc.xxx"));

                // started without the server, then synced with it: tickets are checked again
                Stop(server);
                // Starting without the server takes one OK for the limited-mode box; the server
                // then comes back on the same port.
                f = Start(Answer(DialogResult.OK));
                server = Server(port);
                Sync(f);
                Assert.Equal("ON", C<Label>(f, "lbTyp").Text);
                Check(f, "1001", "První vstup", Color.LightGreen);
                Close(f);
            }
            finally
            {
                // Stop only kills a process that is still running, so this also covers a server
                // that was already stopped.
                Stop(server);
            }
        }

        [Fact]
        public void SyncRequestsAreTriedAgainShowingTheAttempt()
        {
            // FreePort stops its listener before returning, so nothing answers on this port and
            // every request fails.
            Configuration c = Conf(0, FreePort());
            File.WriteAllText(c.staticFile, "old");
            // The window only supplies the progress controls; the sync runs on a phCommSync of its
            // own.
            FrmOffline o = new FrmOffline(c, new phCommSync(c), false);
            o.Show();
            List<string> pokusy = new List<string>();
            C<Label>(o, "lbPokus").TextChanged += (s, e) => pokusy.Add(((Label)s).Text);
            Assert.False(new phCommSync(c).performFullSync(C<ProgressBar>(o, "pbCommOperation"), C<Label>(o, "lbCommPosition"), C<Label>(o, "lbCommOperation")));
            // No text change happens before the second try; the label then reads "2. pokus" and
            // "3. pokus" and is cleared at the end, so there are three tries in all.
            Assert.Equal(new[] { "2. pokus", "3. pokus", "" }, pokusy);
            // The failed sync leaves the old static file as it was.
            Assert.Equal("old", File.ReadAllText(c.staticFile));
            o.Dispose();
        }
    }
}
