/*
 * Runs the main scanning screen of a handheld ticket checker. The constructor loads settings from
 * a .conf file beside the executable, works out a scale factor and a centred corner for a 240x320
 * layout, shows a splash and refuses to run unless the regional decimal separator is a comma.
 * Form1_Load then checks the server version, opens the two local databases and, on a device,
 * starts the battery timer. Each Enter in the code box sends an ASKTICKET request for the current
 * mode and event, and setStav paints the verdict, counters and a matching sound. The pc object
 * carries the shared offline flag and database handles, and omezene blocks scans and server
 * refreshes when no connection could be made.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;
using System.Data;
using System.Data.SqlServerCe;
using System.Collections.Generic;
using System.Media;
using System.Xml;
using System.Xml.Serialization;
namespace MelveTro
{
    public partial class FrmMain : Form
    {
        #region _POWER_STATUS_EX

        /// <summary>
        /// Mirrors the native power status structure filled by GetSystemPowerStatusEx. It is a
        /// class, so the marshaller passes it by reference, and its field order and sizes must
        /// match the native layout or every later value is read from the wrong offset.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class SYSTEM_POWER_STATUS_EX
        {
            public byte ACLineStatus;
            public byte BatteryFlag;
            /// <summary>
            /// Percent charge read by GetBatteryLifePercent; it is the only field this form uses.
            /// </summary>
            public byte BatteryLifePercent;
            public byte Reserved1;
            public uint BatteryLifeTime;
            public uint BatteryFullLifeTime;
            public byte Reserved2;
            public byte BackupBatteryFlag;
            public byte BackupBatteryLifePercent;
            public byte Reserved3;
            public uint BackupBatteryLifeTime;
            public uint BackupBatteryFullLifeTime;
        }

        #endregion
        [DllImport("Coredll.dll")]
        private extern static int SetSystemPowerState(String psState, int StateFlags, int Options);
        /// <summary>
        /// GetBatteryLifePercent treats a return of 1 as success and any other value as failure.
        /// </summary>
        [DllImport("coredll")]
        private static extern UInt32 GetSystemPowerStatusEx(SYSTEM_POWER_STATUS_EX lpSystemPowerStatus, bool fUpdate);
        /// <summary>
        /// Shared settings object; the constructor replaces it wholesale with the deserialized
        /// file, and it is then passed to every dialog and to pc.
        /// </summary>
        Configuration conf;
        /// <summary>
        /// Communication object built from conf; it holds the offline flag and the two database
        /// interfaces that loadSettings creates once.
        /// </summary>
        phCommSync pc;
        #region metody pro výpočet aktuální úrovně baterie
        
        /// <summary>
        /// Drives updateBatteryStatus every ten seconds once Form1_Load enables it, which happens
        /// only when not running on a desktop PC.
        /// </summary>
        private Timer tmrBatt = new Timer();
        /// <summary>
        /// Set by the constructor when the program starts with "/a" and the marker file exists;
        /// Form1_Load then opens the offline sync dialog once and clears the flag.
        /// </summary>
        bool isUpdate = false;
        /// <summary>
        /// Values 1, 2 and 3 match the Tag values of the Vstup, Výstup and ? buttons; mode 3 only
        /// shows the ticket state.
        /// </summary>
        internal int mode = 1;
        /// <summary>
        /// Splash shown during construction and disposed at the start of Form1_Load.
        /// </summary>
        private FrmSplash frs;
        bool canWork = false;
        /// <summary>
        /// True when the server check failed. In that state, scans other than the service code are
        /// ignored, and event and statistics requests are skipped.
        /// </summary>
        bool omezene = false;
        bool servicemode = false;
        public FrmMain(string[] args)
        {
            InitializeComponent();
            // A default instance is needed before the file is read, so that the splash animation
            // can be stopped and the version label filled; a successful load below replaces it.
            conf = new Configuration();
            conf.StopAnimation(this);
            lbVersion.Text = conf.version;
            XmlSerializer serializer = new XmlSerializer(conf.GetType());
            string xmlpath;
            try
            {
                // The config file sits beside the executable with ".conf" in place of ".exe", e.g.
                // "\Program Files\App\MelveTro.exe" becomes "\Program
                // Files\App\MelveTro.conf".
                xmlpath = new Uri(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath.Replace(".exe", ".conf").Replace(".EXE", ".conf").Replace("/", "\\");

                if (System.IO.File.Exists(xmlpath))
                {
                    System.IO.FileStream fs = new System.IO.FileStream(xmlpath, System.IO.FileMode.Open);
                    // Closes the stream even when deserialization throws; the exception then
                    // reaches the empty catch, which leaves the default conf in place.
                    try { conf = (Configuration)serializer.Deserialize(fs); } finally { fs.Close(); }
                }
                else
                {
                    // A missing file is sent to the same empty catch, so the application starts
                    // with default settings.
                    throw new Exception();
                }
            }
            catch
            {
            }

            // alfa: 240x320 pixely
            // zjistit skutečný
            conf.startPath = new Uri(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath.Replace("/", "\\").Replace("MelveTro.exe", "");
            // Scales against the 240x320 design size, then keeps the smaller axis so the layout is
            // not stretched. For example, a 480x800 screen gives 2.0 and 2.5, and both become 2.0.
            conf.ratio = new SizeF((float)Screen.PrimaryScreen.Bounds.Width / (float)240, (float)Screen.PrimaryScreen.Bounds.Height / (float)320);
            if (conf.ratio.Width > conf.ratio.Height)
            {
                conf.ratio.Width = conf.ratio.Height;
            }
            if (conf.ratio.Height > conf.ratio.Width)
            {
                conf.ratio.Height = conf.ratio.Width;
            }
            // Caps the factor at conf.maxFactor, so a large screen cannot enlarge the form beyond
            // that limit.
            if (conf.ratio.Height > conf.maxFactor)
            {
                conf.ratio = new SizeF((float)conf.maxFactor, (float)conf.maxFactor);
            }
            // Offset that centres the scaled layout. For 480x800 at factor 2 the corner is (0,
            // 80), which Form1_Load uses as the form location.
            conf.corner = new System.Drawing.Point((int)((float)(Screen.PrimaryScreen.Bounds.Width - 240 * conf.ratio.Width) / (float)2), (int)((float)(Screen.PrimaryScreen.Bounds.Height - 320 * conf.ratio.Height) / 2.0));
            // Desktop Windows reports an OS version string containing "NT", which marks a PC run;
            // Windows CE reports CE instead.
            conf.runOnPC = Environment.OSVersion.ToString().Contains("NT");
            // Devices taller than 640 pixels get the same font scaling as a PC; smaller devices
            // keep conf.fontRatio as loaded.
            conf.alterScale = (!conf.runOnPC && Screen.PrimaryScreen.Bounds.Height > 640);
            if (conf.runOnPC || conf.alterScale)
            {
                conf.fontRatio = conf.ratio.Height;
            }
            // The splash is shown topmost before pc is created and stays up until Form1_Load
            // disposes it.
            frs = new FrmSplash(conf);
            frs.TopMost = true;
            frs.Show();
            pc = new phCommSync(conf);
            // double.Parse uses the current culture. With a comma decimal separator, "1,2" is 1.2;
            // a culture that treats the comma as a group separator yields 12, so the app stops
            // here.
            if (double.Parse("1,2") != 1.2)
            {
                FrmDialog frd = new FrmDialog(conf, "Národní prostředí - chyba", "Národní prostředí musí být nastaveno České/Czech nebo Slovenské/Slovak (obvykle System / Settings / Regional settings).", 2);
                frd.ShowDialog();
                frd.Dispose();
                Application.Exit();
                // The message loop has not started yet, so Application.Exit alone leaves the
                // program running.
                System.Diagnostics.Process.GetCurrentProcess().Kill();
            }
            // Fonts are resized only after the ratio and font ratio above are settled.
            conf.resizeFonts(this);
            // The update path needs both the "/a" argument and tlpc.xxx in the current directory;
            // either one alone leads to a normal start.
            if (args.Length > 0 && args[0] == "/a")
            {
                if (System.IO.File.Exists("tlpc.xxx"))
                {
                    isUpdate = true;
                }
            }

            // Applies the default mode 1, so the entry button is highlighted and the code box has
            // focus from the start.
            setMode(mode);
        }
        private void tmrBatt_Tick(object sender, System.EventArgs e)
        {
            updateBatteryStatus();
        }

        /// <summary>
        /// Highlights only the active mode's button in its own colour, resets the others to white,
        /// and clears and focuses the code box for the next scan.
        /// </summary>
        internal void setMode(int mode)
        {
            this.mode = mode;
            btnPrichod.BackColor = (mode == 1 ? Color.LightGreen : Color.White);
            btnOdchod.BackColor = (mode == 2 ? Color.Orange : Color.White);
            btnDotaz.BackColor = (mode == 3 ? Color.LightSteelBlue : Color.White);
            tbEAN.Text = "";
            tbEAN.Focus();
        }
        private void Form1_Load(object sender, EventArgs e)
        {
            // Places the form at the centring corner computed in the constructor.
            this.Location = conf.corner;
            this.Visible = true;

            // The splash is disposed here because the main form is now visible.
            frs.Dispose();

            // update status
            if (conf.zpusob != 0)
            {
                int et = 0;
                bool ok = false;
                // Allows at most two attempts, because et is compared before it is incremented: 0
                // and 1 pass, and 2 stops the loop. pc.offline is reset to false after each try,
                // so only the code after the loop can set it to true.
                while (!ok && et++ < 2)
                {
                    lbStav.Text = "Probíhá kontrola verze aplikace...";
                    lbStav.BackColor = Color.LightSteelBlue;
                    ok = conf.loadConf(pc, false, null, null, null);
                    pc.offline = false;
                    lbStav.Text = "";
                    lbStav.BackColor = Color.WhiteSmoke;
                }
                // After two failures the app stays in limited mode with pc.offline true, so the
                // indicator shows OFF.
                if (!ok)
                {
                    MessageBox.Show("Aplikace se nemůže připojit k serveru a je spuštěna v omezeném režimu!");
                    omezene = true;
                    pc.offline = true;
                }
            }
            else
            {
                // A zero conf.zpusob skips the server check and works offline without entering
                // limited mode.
                pc.offline = true;
            }
            indicateStav();
            // The databases are opened only after the online or offline state is settled, and the
            // result is kept in canWork.
            canWork = loadSettings();

           

            if (!conf.runOnPC) // jen na PDA
            {
                // Shows the level at once instead of waiting ten seconds for the first tick.
                updateBatteryStatus();

                tmrBatt.Interval = 10000; // každé 10 sekund
                tmrBatt.Tick += new EventHandler(tmrBatt_Tick);
                tmrBatt.Enabled = true;
            }
            // On an update start, the offline dialog runs first, then the server check is repeated
            // up to five times, and then the status area is cleared.
            if (isUpdate)
            {
                FrmOffline frof = new FrmOffline(conf, pc, isUpdate);
                frof.ShowDialog();
                frof.Dispose();
                if (conf.zpusob != 0)
                {
                    int et = 0;
                    bool ok = false;
                    while (!ok && et++ < 5)
                    {
                        lbStav.Text = "Probíhá kontrola verze aplikace...";
                        lbStav.BackColor = Color.LightSteelBlue;
                        ok = conf.loadConf(pc, false, null, null, lbPlatnost);
                        pc.offline = false;
                        lbStav.Text = "";
                        lbStav.BackColor = Color.WhiteSmoke;
                    }
                    // Unlike the first check, this one also clears limited mode when a retry
                    // succeeds.
                    omezene = !ok;
                    if (!ok)
                    {
                        MessageBox.Show("Aplikace se nemůže připojit k serveru a je spuštěna v omezeném režimu!");
                        pc.offline = true;
                    }
                }
                else
                {
                    pc.offline = true;
                }
                indicateStav();
                setStav(Color.WhiteSmoke, "", "", "", "", "", -1, -1, -1, -1);
                tbEAN.Text = "";
                tbEAN.Focus();
                isUpdate = false;
            }
            // The event name and statistics are fetched from the server only when not in limited
            // mode.
            if (!omezene)
            {
                fillAkce();
                UpdateStats();
            }
        }

        /// <summary>
        /// Shows OFF on yellow or ON on green, based on pc.offline; call it after every change to
        /// that flag.
        /// </summary>
        private void indicateStav()
        {
            if (pc.offline)
            {
                lbTyp.BackColor = Color.Yellow;
                lbTyp.Text = "OFF";
            }
            else
            {
                lbTyp.BackColor = Color.Green;
                lbTyp.Text = "ON";
            }
        }
        /// <summary>
        /// Fills in default database paths, prepares the state database file and opens both
        /// database interfaces once. It returns true only when both connections are open, and it
        /// also applies the onlyVstupy layout.
        /// </summary>
        internal bool loadSettings()
        {
            // An empty path falls back to the storage card when "\Storage Card" exists; otherwise
            // it points to stavy.sdf beside the executable.
            if (conf.dokladyFile == "")
            {
                if (System.IO.Directory.Exists("\\Storage Card"))
                {
                    conf.dokladyFile = "\\Storage Card\\stavy.sdf";
                }
                else
                {
                    conf.dokladyFile = new Uri(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath.Replace("/", "\\").Replace("MelveTro.exe", "stavy.sdf");
                }
            }
            if (File.Exists(conf.dokladyFile))
            {
                // A zero-length state file is deleted so that the copy step below can replace it
                // with the template; this check must stay before that step.
                if (new FileInfo(conf.dokladyFile).Length == 0)
                {
                    File.Delete(conf.dokladyFile);
                }
            }
            if (conf.staticFile == "")
            {
                if (System.IO.Directory.Exists("\\Storage Card"))
                {
                    conf.staticFile = "\\Storage Card\\static.sdf";
                }
                else
                {
                    conf.staticFile = new Uri(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath.Replace("/", "\\").Replace("MelveTro.exe", "static.sdf");
                }
            }
            // Copies doklady.sdf from the program folder as the starting state database; if that
            // template is absent, nothing is created here.
            if (!File.Exists(conf.dokladyFile))
            {
                if (File.Exists(conf.startPath + "doklady.sdf"))
                {
                    File.Copy(conf.startPath + "doklady.sdf", conf.dokladyFile);
                }
            }
            // Each interface is created only when pc has none yet, so later calls reuse the
            // existing objects even if the paths in conf have changed.
            if (pc.oiStatic == null)
            {
                pc.oiStatic = new ODBCinterface(conf.staticFile, false);
            }
            if (pc.oiDoklady == null)
            {
                pc.oiDoklady = new ODBCinterface(conf.dokladyFile, true);
            }

            lbVersion.Text = conf.version;
            // In an entry-only configuration, the exit and query buttons are hidden and the usage
            // counter label is shown instead.
            btnOdchod.Visible = btnDotaz.Visible = !conf.onlyVstupy;
            lbVyuzite.Visible = conf.onlyVstupy;
            return ((pc.oiDoklady.oleCon.State == ConnectionState.Open && pc.oiStatic.oleCon.State == ConnectionState.Open));
        }

        /// <summary>
        /// Asks for confirmation, then kills the process; Application.Exit runs only as a fallback
        /// when Kill throws.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            FrmDialog frd = new FrmDialog(conf, "Ukončit aplikaci", "Opravdu chcete ukončit aplikaci?", 1);
            if (frd.ShowDialog() == DialogResult.Yes)
            {
                frd.Dispose();
                try
                {
                    System.Diagnostics.Process.GetCurrentProcess().Kill();
                }
                catch
                {
                    try
                    {
                        Application.Exit();
                    }
                    catch
                    {
                    }
                }
            }
            else
            {
                frd.Dispose();
            }
        }

        /// <summary>
        /// Shows the version together with the configured server address and port.
        /// </summary>
        private void label1_Click(object sender, EventArgs e)
        {
            FrmDialog frd = new FrmDialog(conf, conf.version, conf.pdaServerIP + ":" + conf.pdaServerPort);
            frd.ShowDialog();
            frd.Dispose();
        }

        /// <summary>
        /// Runs the manual sync dialog, then repeats the server check, updates limited mode and the
        /// ON/OFF indicator, and clears the status area for the next scan.
        /// </summary>
        private void btnSync_Click(object sender, EventArgs e)
        {
            FrmOffline frof = new FrmOffline(conf, pc, false);
            frof.ShowDialog();
            frof.Dispose();
            if (conf.zpusob != 0)
            {
                int et = 0;
                bool ok = false;
                // The test et++ < 5 lets et run from 0 to 4, which gives five attempts in all.
                while (!ok && et++ < 5)
                {
                    lbStav.Text = "Probíhá kontrola verze aplikace...";
                    lbStav.BackColor = Color.LightSteelBlue;
                    ok = conf.loadConf(pc, false, null, null, lbPlatnost);
                    pc.offline = false;
                    lbStav.Text = "";
                    lbStav.BackColor = Color.WhiteSmoke;
                }
                omezene = !ok;
                if (!ok)
                {
                    MessageBox.Show("Aplikace se nemůže připojit k serveru a je spuštěna v omezeném režimu!");
                    pc.offline = true;
                }
            }
            else
            {
                pc.offline = true;
            }
            indicateStav();


            setStav(Color.WhiteSmoke, "", "", "", "", "", -1, -1, -1, -1);
            tbEAN.Text = "";
            tbEAN.Focus();
        }

  

        /// <summary>
        /// The bar width is 2.4 pixels per percent times the scale factor, so at factor 1 a 100%
        /// charge spans the full 240-pixel width and 50% spans 120.
        /// </summary>
        private void updateBatteryStatus()
        {
            uint b = GetBatteryLifePercent();
            pnlBatt.Size = new System.Drawing.Size((int)((float)b * 2.4 * (float)conf.ratio.Width), 5);

            // Below 10% the bar and caption turn red with a warning. The early return keeps that
            // caption until a later tick reads 10% or more.
            if (b < 10)
            {
                pnlBatt.BackColor = Color.Red;
                lbCapt.BackColor = Color.Red;
                lbCapt.Text = "Slabá baterie (" + b.ToString() + "%)!";
                return;
            }
            lbCapt.BackColor = Color.Black;
            lbCapt.Text = "MibeRa PDA Client";
            // A charge of 10 to 69% shows orange; 70% and above shows dark green.
            if (b < 70)
            {
                pnlBatt.BackColor = Color.Orange;
            }
            else
            {
                pnlBatt.BackColor = Color.DarkGreen;
            }

        }
        /// <summary>
        /// Reads the charge through the native call and retries while it reports 255. A failed
        /// call, or three readings of 255 in a row, returns 0, which the caller shows as a low
        /// battery.
        /// </summary>
        public static uint GetBatteryLifePercent()
        {
            SYSTEM_POWER_STATUS_EX sps = new SYSTEM_POWER_STATUS_EX();
            uint res;
            int j = 0;
            do
            {
                // 20130511 - když to nejde na první zkoušku (vrátí se BatteryLifePercent 255), dám to ještě 2× zkusit
                res = GetSystemPowerStatusEx(sps, true);
                if (res == 1)
                {
                    if (sps.BatteryLifePercent != 255) // 255 = Unknown battery life
                    {
                        return sps.BatteryLifePercent;
                    }
                }
                else
                {
                    return 0;
                }
            } while (sps.BatteryLifePercent == 255 && ++j < 3);

            return 0;
        }
        #endregion

        private void btnSettings_Click(object sender, EventArgs e)
        {
        }


        /// <summary>
        /// Acts only on Enter (char 13); other keys go into the box as typed.
        /// </summary>
        private void tbEAN_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)13) // enter
            {
                if (tbEAN.Text == "")
                {
                    return;
                }
                // A fixed service string opens the settings dialog, after first disconnecting the
                // state database and ignoring any error from that. This check comes before the
                // limited-mode check, so settings stay reachable offline.
                if (tbEAN.Text == "<SERVICE_CODE>")
                {
                    try
                    {
                        pc.oiDoklady.disconnect();
                    }
                    catch
                    {
                    }
                    FrmSettings frse = new FrmSettings(conf, pc);
                    frse.ShowDialog();
                    frse.Dispose();
                    tbEAN.Text = "";
                    tbEAN.Focus();
                    return;
                }
                // In limited mode, other codes are ignored and left in the box.
                if (omezene)
                {
                    return;
                }
                e.Handled = true;
                Dictionary<string, string> d = new Dictionary<string, string>();
                d.Add("TASK", "ASKTICKET");
                // Leading zeros are removed from the code, so "000123" is sent as "123"; the
                // current mode and the selected event are sent with it.
                d.Add("CISLO", tbEAN.Text.TrimStart('0'));
                d.Add("AKCE", mode.ToString());
                d.Add("ID_AKCE", conf.selectedAkce.ToString());
                XmlDocument xd = pc.getResponseXML(pc.convertToXml("REQUEST", d), false);
                // A null response is shown as a communication error.
                if (xd == null)
                {
                    lbPozn1.Text = lbPozn2.Text = "";
                    setStav(Color.LightCoral, "Chyba komunikace", "", "", "", "", -1, -1, -1, -1);
                    tbEAN.Text = "";
                    tbEAN.Focus();
                    return;
                }
                XmlNodeList nl = xd.GetElementsByTagName("TICKET");
                // A missing TICKET element and an ALERT of -1 both lead to the invalid-ticket
                // message.
                if (nl.Count == 0)
                {
                    lbPozn1.Text = lbPozn2.Text = "";
                    setStav(Color.LightCoral, "Neplatná vstupenka", "", "", "", "", -1, -1, -1, -1);
                    tbEAN.Text = "";
                    tbEAN.Focus();
                    return;
                }
                XmlNode nod = nl[0];
                int alert = conf.getValueInt(nod, "ALERT");
                if (alert == -1)
                {
                    lbPozn1.Text = lbPozn2.Text = "";
                    setStav(Color.LightCoral, "Neplatná vstupenka", "", "", "", "", -1, -1, -1, -1);
                    tbEAN.Text = "";
                    tbEAN.Focus();
                    return;
                }
                int stav = conf.getValueInt(nod, "STAV");
                bool platnost = conf.getValueBool(nod, "PLATNOST");
                DateTime platod = DateTime.Now;
                DateTime platdo = DateTime.Now;
                // Validity dates are read only when PLATNOST is true; otherwise both stay at the
                // current time and are not shown.
                if (platnost)
                {
                    platod = conf.getValueDate(nod, "PLATOD");
                    platdo = conf.getValueDate(nod, "PLATDO");
                    bool pa = conf.getValueBool(nod, "PLATNA");
                }
                string pozn1 = conf.getValue(nod, "POZN1");
                string pozn2 = conf.getValue(nod, "POZN2");

                Color c = Color.LightCoral;
                // Alerts 2, 3, 5 and 8 are green and 4 is orange; 0, 1, 6, 7, 9 and any other
                // value keep the default light coral. setStav picks the sound from this colour.
                if (conf.isIN(alert, "2,3,5,8"))
                {
                    c = Color.LightGreen;
                }
                else if (conf.isIN(alert, "4"))
                {
                    c = Color.Orange;
                }
                else if (conf.isIN(alert, "0,1,6,7,9"))
                {
                    c = Color.LightCoral;
                }
                string s = "";
                string g = "";
                string p = "";
                
                if (platnost)
                {
                    // With both bounds set, the text reads "from - to". An open start (MinValue)
                    // is checked next and gives " -> to"; anything else gives "from -> ".
                    if (platod != DateTime.MinValue && platdo != DateTime.MaxValue)
                    {
                        p = platod.Date.ToShortDateString() + " - " + platdo.Date.ToShortDateString();
                    }
                    else if (platod == DateTime.MinValue)
                    {
                        p = " -> " + platdo.Date.ToShortDateString();
                    }
                    else
                    {
                        p = platod.Date.ToShortDateString() + " -> ";
                    }
                }
                // Query mode shows only the state (0 unused, 1 inside, 2 outside; other values
                // leave it blank) and the validity, in blue. It returns before the alert text and
                // counters, so no sound plays.
                if (mode == 3)
                {
                    switch (stav)
                    {
                        case 0:
                            g = "Nepoužitá vstupenka";
                            break;
                       case 1:
                            g = "Uvnitř";
                            break;
                        case 2:
                            g = "Venku";
                            break;
                    }
                    setStav(Color.LightSteelBlue, g, "", "", p, "", -1, -1, -1, -1);
                    tbEAN.Text = "";
                    tbEAN.Focus();
                    return;
                }
                // Maps each alert code from 0 to 9 to its message; an unknown code leaves the text
                // empty but keeps the colour chosen above.
                switch (alert)
                {
                    case 0:
                        s = "Nepovolený opakovaný vstup!";
                        break;

                    case 1:
                        s = "Vstup bez odchodu!";
                        break;
                    case 2:
                        s = "První vstup";
                        break;
                    case 3:
                        s = "Opakovaný vstup!";
                        break;
                    case 4:
                        s = "Odchod bez vstupu!";
                        break;
                    case 5:
                        s = "Odchod";
                        break;
                    case 6:
                        s = "Mimo rozsah platnosti!";
                        break;
                    case 7:
                        s = "Nepovolen opakovaný vstup ve stejný den!";
                        break;
                    case 8:
                        s = "Povolený vstup";
                        break;
                    case 9:
                        s = "Překročen počet vstupů";
                        break;
                }
                lbPozn1.Text = pozn1;
                lbPozn2.Text = pozn2;
                // Passes the time of the last entry and the ticket and event counters; setStav
                // treats a counter of -1 as absent.
                setStav(c, s, pozn1, pozn2, p, conf.getValueDateTimeFormat(nod, "POSLEDNI"), conf.getValueInt(nod, "TENTO"), conf.getValueInt(nod, "CELKEM"), conf.getValueInt(nod, "CELKEMVSTUPENEK"), conf.getValueInt(nod, "NYNIVSTUPENEK"));
                tbEAN.Text = "";
                tbEAN.Focus();

            }
        }
        /// <summary>
        /// Paints the status area and plays a sound chosen by colour. A celkemDB of -1 leaves the
        /// statistics label as it was, and a tento of -1 clears the usage label.
        /// </summary>
        internal void setStav(Color barva, string stav, string pozn1, string pozn2, string platnost, string posledni, int tento, int celkem, int celkemDB, int nyni)
        {
            
            lbStav.BackColor = barva;
            lbStav.Text = stav;
            lbPozn1.Text = pozn1;
            lbPozn2.Text = pozn2;
            if (celkemDB > -1)
            {
                lbStat.Text = nyni.ToString() + " / " + celkemDB.ToString();
            }
            lbPlatnost.Text = platnost;
            if (tento == -1)
            {
                lbVyuzite.Text = "";
            }
            else
            {
                // For example, tento 3 and celkem 2 show "3/2" in red, while 2 of 2 stays green.
                lbVyuzite.Text = tento.ToString() + "/" + celkem.ToString();
                lbVyuzite.ForeColor = tento > celkem ? Color.Red : Color.Green;
            }
            lbLastVstup.Text = posledni;
            // Light coral plays Exclamation, orange plays Question and light green plays Beep; any
            // other colour, such as the blue query result or the WhiteSmoke reset, is silent.
            if (barva == Color.LightCoral)
            {
                System.Media.SystemSounds.Exclamation.Play();
            }
            else if (barva == Color.Orange)
            {
                System.Media.SystemSounds.Question.Play();
            }
            else if (barva == Color.LightGreen)
            {
                System.Media.SystemSounds.Beep.Play();
            }

        }

        /// <summary>
        /// The three mode buttons share this handler; their Tag strings "1", "2" and "3" become the
        /// mode.
        /// </summary>
        private void btnMode_Click(object sender, EventArgs e)
        {
            setMode(int.Parse(((Button)sender).Tag.ToString()));
        }

        /// <summary>
        /// After the event dialog returns OK, the event label and statistics are refreshed and the
        /// configuration is saved; cancelling changes nothing.
        /// </summary>
        private void llIDakce_Click(object sender, EventArgs e)
        {
            FrmAkce akces = new FrmAkce(conf, pc);
            if (akces.ShowDialog() == DialogResult.OK)
            {
                fillAkce();
                UpdateStats();
                conf.saveConf();
            }

        }
        /// <summary>
        /// Asks the server for the selected event. Exactly one EVENT sets the label to its IDS
        /// value, while zero or several show that no event is selected. A null response returns
        /// before refreshCelkem runs.
        /// </summary>
        void fillAkce()
        {
            Dictionary<string, string> d = new Dictionary<string, string>();
            d.Add("TASK", "EVENTS");
            d.Add("ID_AKCE", conf.selectedAkce.ToString());
            XmlDocument xd = pc.getResponseXML(pc.convertToXml("REQUEST", d), true);
            if (xd == null)
            {
                return;
            }
            XmlNodeList nl = xd.GetElementsByTagName("EVENT");
            if (nl.Count == 1)
            {
                llIDakce.Text = conf.getValue(nl[0], "IDS");
            }
            else
            {
                llIDakce.Text = "Akce není vybrána!";
            }
            conf.refreshCelkem();
        }

        /// <summary>
        /// Clicking the counter refreshes it, unless the app is in limited mode.
        /// </summary>
        private void lbStat_Click(object sender, EventArgs e)
        {
            if (!omezene)
            {
                UpdateStats();
            }
        }
        /// <summary>
        /// Requests statistics for the selected event and shows "now / total" from a single STAT
        /// element. Any other element count shows "nezjištěno", and a null response leaves the
        /// label unchanged.
        /// </summary>
        private void UpdateStats()
        {
            Dictionary<string, string> d = new Dictionary<string, string>();
            d.Add("TASK", "STATS");
            d.Add("ID_AKCE", conf.selectedAkce.ToString());
            XmlDocument xd = pc.getResponseXML(pc.convertToXml("REQUEST", d), true);
            if (xd == null)
            {
                return;
            }
            XmlNodeList nl = xd.GetElementsByTagName("STAT");
            if (nl.Count == 1)
            {
                lbStat.Text = conf.getValueInt(nl[0], "NYNIVSTUPENEK") + " / " + conf.getValueInt(nl[0], "CELKEMVSTUPENEK");
            }
            else
            {
                lbStat.Text = "nezjištěno";
            }
        }
    }
}
