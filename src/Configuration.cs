using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using Microsoft.WindowsCE.Forms;

namespace MelveTro
{
    /// <summary>
    /// Settings stored in the ".conf" file beside the executable, the run-time screen values and
    /// the helpers that the forms share.
    /// </summary>
    public class Configuration
    {
        public string pdaServerIP = "";
        public int pdaServerPort = 7100;
        // 0 = work offline from the local databases, otherwise online
        public int zpusob = 1;
        public bool onlyVstupy = false;
        public int selectedAkce = -1;
        public string dokladyFile = "";
        public string staticFile = "";
        public float maxFactor = 1;
        public float fontRatio = 1;

        [XmlIgnore] public string startPath = "";
        [XmlIgnore] public SizeF ratio = new SizeF(1, 1);
        [XmlIgnore] public Point corner = new Point(0, 0);
        [XmlIgnore] public bool runOnPC = false;
        [XmlIgnore] public bool alterScale = false;
        [XmlIgnore] public string version = typeof(Configuration).Assembly.GetName().Version.ToString(2);
        // tickets of the selected event, counted once for the offline answers; -1 = count again
        [XmlIgnore] public int celkemVstupenek = -1;

        // how dates travel between the client and the server
        internal const string DateFormat = "dd.MM.yyyy HH:mm:ss";

        const int GWL_EXSTYLE = -20;
        const int WS_EX_NOANIMATION = 0x04000000;

        [DllImport("coredll")]
        static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("coredll")]
        static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        /// <summary>
        /// The handheld animates a window when it opens; this form opens without it.
        /// </summary>
        public void StopAnimation(Form f)
        {
            if (Environment.OSVersion.ToString().Contains("NT")) { return; }
            SetWindowLong(f.Handle, GWL_EXSTYLE, GetWindowLong(f.Handle, GWL_EXSTYLE) | WS_EX_NOANIMATION);
        }

        /// <summary>
        /// The forms are laid out for 240x320: bounds grow by ratio, fonts by fontRatio.
        /// </summary>
        public void resizeFonts(Control c)
        {
            c.Bounds = new Rectangle((int)(c.Left * ratio.Width), (int)(c.Top * ratio.Height), (int)(c.Width * ratio.Width), (int)(c.Height * ratio.Height));
            c.Font = new Font(c.Font.Name, c.Font.Size * fontRatio, c.Font.Style);
            foreach (Control child in c.Controls)
            {
                resizeFonts(child);
            }
        }

        public string getValue(XmlNode node, string name)
        {
            XmlElement e = node[name];
            return e == null ? "" : e.InnerText;
        }

        public int getValueInt(XmlNode node, string name)
        {
            int i;
            return int.TryParse(getValue(node, name), out i) ? i : 0;
        }

        public bool getValueBool(XmlNode node, string name)
        {
            string s = getValue(node, name);
            return s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The last second of 9999 stands for MaxValue.
        /// </summary>
        public DateTime getValueDate(XmlNode node, string name)
        {
            string s = getValue(node, name);
            if (s == "") { return DateTime.MinValue; }
            DateTime d = DateTime.ParseExact(s, DateFormat, CultureInfo.InvariantCulture);
            return d == new DateTime(9999, 12, 31, 23, 59, 59) ? DateTime.MaxValue : d;
        }

        public string getValueDateTimeFormat(XmlNode node, string name)
        {
            return getValue(node, name) == "" ? "" : getValueDate(node, name).ToString("dd.MM.yyyy HH:mm");
        }

        public bool isIN(int value, string list)
        {
            return Array.IndexOf(list.Split(','), value.ToString()) >= 0;
        }

        /// <summary>
        /// Asks the server for this device's settings. True only when the server answered.
        /// </summary>
        public bool loadConf(phCommSync pc, bool retry, ProgressBar pb, Label lbPos, Label lbOp)
        {
            if (lbOp != null) { lbOp.Text = "Načítám nastavení ze serveru..."; lbOp.Refresh(); }
            Dictionary<string, string> d = new Dictionary<string, string>();
            d.Add("TASK", "CONFIG");
            d.Add("VERSION", version);
            XmlDocument xd = pc.getResponseOnline(pc.convertToXml("REQUEST", d), retry, pb, lbPos, lbOp);
            if (xd == null || !pc.getState(xd)) { return false; }
            onlyVstupy = getValueBool(xd.DocumentElement, "ONLYVSTUPY");
            return true;
        }

        public void saveConf()
        {
            string path = Path.ChangeExtension(new Uri(typeof(Configuration).Assembly.GetName().CodeBase).LocalPath, ".conf");
            using (FileStream fs = new FileStream(path, FileMode.Create))
            {
                new XmlSerializer(GetType()).Serialize(fs, this);
            }
        }

        public void switchKeyb()
        {
            InputPanel sip = new InputPanel();
            sip.Enabled = !sip.Enabled;
        }

        /// <summary>
        /// Rows and cells in one field: cells end with '|', rows with ';'.
        /// </summary>
        public string Arr2Seq2D_CE_safe(string[,] a)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int i = 0; i < a.GetLength(0); i++)
            {
                for (int j = 0; j < a.GetLength(1); j++)
                {
                    sb.Append(a[i, j]).Append('|');
                }
                sb.Append(';');
            }
            return sb.ToString();
        }

        public void refreshCelkem()
        {
            celkemVstupenek = -1;
        }
    }
}
