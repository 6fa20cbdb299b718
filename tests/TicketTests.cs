/*
 * Checks the ticket rules as the main form shows them, online against a TicketServer process on a
 * free port. Check scans a number and compares lbStav's text and back colour; Mode switches
 * between btnPrichod, btnOdchod and btnDotaz. Each ticket's state carries over from scan to scan,
 * so the order of the checks is part of what they test. The last test starts the server with
 * /onlyvstupy, which it reports in its CONFIG answer.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static MelveTro.Tests.TestUtil;

namespace MelveTro.Tests
{
    public class TicketTests
    {
        static string Stav(FrmMain f) { return C<Label>(f, "lbStav").Text; }

        /// <summary>
        /// Internal so that SyncTests can use it through its using static import.
        /// </summary>
        internal static void Check(FrmMain f, string cislo, string stav, Color barva)
        {
            Scan(f, cislo);
            Assert.Equal(stav, Stav(f));
            Assert.Equal(barva, C<Label>(f, "lbStav").BackColor);
        }

        static void Mode(FrmMain f, string button) { C<Button>(f, button).PerformClick(); }

        [Fact]
        public void OnlineEventChoiceAndTicketRules()
        {
            int port = FreePort();
            Process server = Server(port);
            try
            {
                Conf(1, port);
                FrmMain f = Start();
                // With the server up, a Conf(1) start goes online without opening any box.
                Assert.Equal("ON", C<Label>(f, "lbTyp").Text);
                Assert.Equal("Akce není vybrána!", C<LinkLabel>(f, "llIDakce").Text);
                // The handler is not public, so it is invoked by reflection; the event chooser is
                // its one modal window.
                Dialogs(() => Call(f, "llIDakce_Click", null, EventArgs.Empty), a =>
                {
                    ComboBox cb = C<ComboBox>(a, "cbAkce");
                    // Events are listed with a count in parentheses after each name.
                    Assert.Equal("Koncert(6)|Výstava(1)", string.Join("|", cb.Items.Cast<object>()));
                    cb.SelectedIndex = 0;
                    // btnAno accepts the choice: the link shows the event, the count starts at 0 /
                    // 6, and the settings file holds the choice.
                    C<Button>(a, "btnAno").PerformClick();
                });
                Assert.Equal("Koncert", C<LinkLabel>(f, "llIDakce").Text);
                Assert.Equal("0 / 6", C<LinkLabel>(f, "lbStat").Text);
                Assert.Contains("<selectedAkce>1</selectedAkce>", File.ReadAllText(Path.Combine(Dir, "MelveTro.conf")));
                // Reopening preselects the saved event; btnNe discards the new selection, so label
                // and file stay the same.
                Dialogs(() => Call(f, "llIDakce_Click", null, EventArgs.Empty), a =>
                {
                    Assert.Equal("Koncert(6)", C<ComboBox>(a, "cbAkce").SelectedItem.ToString());
                    C<ComboBox>(a, "cbAkce").SelectedIndex = 1;
                    C<Button>(a, "btnNe").PerformClick();
                });
                Assert.Equal("Koncert", C<LinkLabel>(f, "llIDakce").Text);
                Assert.Contains("<selectedAkce>1</selectedAkce>", File.ReadAllText(Path.Combine(Dir, "MelveTro.conf")));

                // A first entry also fills the validity range and the use count, and raises the
                // inside count to 1 / 6.
                Check(f, "1001", "První vstup", Color.LightGreen);
                Assert.Equal("01.01.2000 - 31.12.2099", C<Label>(f, "lbPlatnost").Text);
                Assert.Equal("1/1", C<Label>(f, "lbVyuzite").Text);
                Assert.Equal("1 / 6", C<LinkLabel>(f, "lbStat").Text);
                Check(f, "1001", "Vstup bez odchodu!", Color.LightCoral);
                Assert.NotEqual("", C<Label>(f, "lbLastVstup").Text);
                // In exit mode, 1001 leaves normally; 1002 never entered, so its exit is flagged
                // in orange, and the inside count drops back to 0 / 6.
                Mode(f, "btnOdchod");
                Check(f, "1001", "Odchod", Color.LightGreen);
                Check(f, "1002", "Odchod bez vstupu!", Color.Orange);
                Assert.Equal("0 / 6", C<LinkLabel>(f, "lbStat").Text);
                Mode(f, "btnPrichod");
                // This ticket may not enter again after leaving.
                Check(f, "1001", "Nepovolený opakovaný vstup!", Color.LightCoral);
                // 1002 and 1003 each enter and leave once, so the next entries hit their repeat
                // rules: 1002 may repeat and shows only a start date, while 1003 may not repeat on
                // the same day and shows only an end date.
                foreach (string cislo in new[] { "1002", "1003" })
                {
                    Check(f, cislo, "První vstup", Color.LightGreen);
                    Mode(f, "btnOdchod");
                    Check(f, cislo, "Odchod", Color.LightGreen);
                    Mode(f, "btnPrichod");
                }
                Check(f, "1002", "Opakovaný vstup!", Color.LightGreen);
                Assert.Equal("01.01.2000 -> ", C<Label>(f, "lbPlatnost").Text);
                Check(f, "1003", "Nepovolen opakovaný vstup ve stejný den!", Color.LightCoral);
                Assert.Equal(" -> 31.12.2099", C<Label>(f, "lbPlatnost").Text);
                // Three entries of 1004 are allowed without exits; the fourth exceeds the limit,
                // and the use count turns red at 4/3.
                for (int i = 0; i < 3; i++) { Check(f, "1004", "Povolený vstup", Color.LightGreen); }
                Check(f, "1004", "Překročen počet vstupů", Color.LightCoral);
                Assert.Equal("4/3", C<Label>(f, "lbVyuzite").Text);
                Assert.Equal(Color.Red, C<Label>(f, "lbVyuzite").ForeColor);
                Check(f, "1005", "Mimo rozsah platnosti!", Color.LightCoral);
                Check(f, "1006", "První vstup", Color.LightGreen);
                Assert.Equal("VIP", C<Label>(f, "lbPozn1").Text);
                Assert.Equal("Sektor A, řada 3", C<Label>(f, "lbPozn2").Text);
                // Leading zeros are ignored: 0001006 is the ticket 1006 that entered just before.
                Check(f, "0001006", "Vstup bez odchodu!", Color.LightCoral);
                Check(f, "9999", "Neplatná vstupenka", Color.LightCoral);
                Check(f, "2001", "Neplatná vstupenka", Color.LightCoral);
                // An empty scan is also treated as an invalid ticket.
                Scan(f, "");
                Assert.Equal("Neplatná vstupenka", Stav(f));

                // Query mode reports inside or outside in steel blue, clears the field and changes
                // no state.
                Mode(f, "btnDotaz");
                Check(f, "1006", "Uvnitř", Color.LightSteelBlue);
                Assert.Equal("", C<TextBox>(f, "tbEAN").Text);
                Check(f, "1001", "Venku", Color.LightSteelBlue);
                Check(f, "2001", "Neplatná vstupenka", Color.LightCoral);
                // Clearing the label and clicking it makes it count again: 1002, 1004 and 1006 are
                // inside, so 3 / 6.
                C<LinkLabel>(f, "lbStat").Text = "";
                Call(f, "lbStat_Click", null, EventArgs.Empty);
                Assert.Equal("3 / 6", C<LinkLabel>(f, "lbStat").Text);

                // With the server gone, the online scan reports a communication error and the form
                // stays open.
                Stop(server);
                Check(f, "1006", "Chyba komunikace", Color.LightCoral);
                Assert.False(f.IsDisposed);
                Dialogs(() => Call(f, "llIDakce_Click", null, EventArgs.Empty), a =>
                {
                    // Without the server no events load, so btnAno stays disabled and only btnNe
                    // closes the chooser.
                    Assert.False(C<Button>(a, "btnAno").Enabled);
                    C<Button>(a, "btnNe").PerformClick();
                });
                Close(f);
            }
            finally
            {
                Stop(server);
            }
        }

        [Fact]
        public void ServerSettingOnlyVstupyHidesExitAndQuery()
        {
            int port = FreePort();
            // /onlyvstupy makes the server answer CONFIG with ONLYVSTUPY 1; the client then hides
            // the exit and query buttons but keeps the use count.
            Process server = Server(port, "/onlyvstupy");
            try
            {
                Conf(1, port);
                FrmMain f = Start();
                Assert.False(C<Button>(f, "btnOdchod").Visible);
                Assert.False(C<Button>(f, "btnDotaz").Visible);
                Assert.True(C<Label>(f, "lbVyuzite").Visible);
                Close(f);
            }
            finally
            {
                Stop(server);
            }
        }
    }
}
