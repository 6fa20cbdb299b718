/*
 * Shows a dialog that fetches a list of events from the server through phCommSync and lets the
 * user pick one. The pick is stored in the shared Configuration as conf.selectedAkce. The
 * constructor builds the request, fills the combo box from the EVENT nodes of the XML reply, and
 * chooses which entry starts selected. The select handler writes the chosen id back to conf, while
 * the Load handler places the form using conf's screen ratio and corner offset.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.Collections.Generic;
using Microsoft.WindowsCE.Forms;
using ICSharpCode.SharpZipLib.Zip;

namespace MelveTro
{
    public partial class FrmAkce : Form
    {
        Configuration conf;

        public FrmAkce(Configuration conf, phCommSync pc)
        {
            InitializeComponent();
            conf.StopAnimation(this);
            conf.resizeFonts(this);
            this.conf = conf;
            this.Refresh();

            // nacteni akci a vygenerovani komboboxu
            Dictionary<string, string> par = new Dictionary<string, string>();
            par.Add("TASK", "EVENTS");
            par.Add("ID_AKCE", "-1"); // nechceme poduakce
            XmlDocument xmlPoz = pc.getResponseXML(pc.convertToXml("REQUEST", par), true);
            // With no reply the combo box stays empty and the select button is disabled, so
            // btnAno_Click can never cast a null SelectedItem.
            if (xmlPoz == null) { btnAno.Enabled = false; return; }
            XmlNodeList lst = xmlPoz.GetElementsByTagName("EVENT");
            cbAkce.Items.Clear();
            foreach (XmlNode nd in lst)
            {
                // The display text is IDS followed by POCET in parentheses; IDS "A" with POCET
                // "12" shows as "A(12)".
                IdIdsPair c = new IdIdsPair(conf.getValueInt(nd, "ID"), conf.getValue(nd, "IDS") + "(" + conf.getValue(nd, "POCET") + ")");
                cbAkce.Items.Add(c);
                if (conf.getValueInt(nd, "ID") == conf.selectedAkce) cbAkce.SelectedItem = c;
            }
            if (cbAkce.Items.Count == 0)
            {
                btnAno.Enabled = false;
                return;
            }
            // Falls back to the first entry when no event id matches the previous choice.
            if (cbAkce.SelectedItem == null) cbAkce.SelectedIndex = 0;
            btnAno.Enabled = true;
        }

        private void btnAno_Click(object sender, EventArgs e)
        {
            conf.selectedAkce = ((IdIdsPair)cbAkce.SelectedItem).id;
            this.DialogResult = DialogResult.OK;
        }

        private void btnNe_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private void FrmDialog_Load(object sender, EventArgs e)
        {
            // Scales a 10,80 offset by conf.ratio and adds conf.corner, truncating to int; with a
            // ratio of 1.5 and a corner of 0,0 the form lands at 15,120.
            this.Location = new Point((int)((float)10 * conf.ratio.Width) + conf.corner.X, (int)((float)80 * conf.ratio.Height) + conf.corner.Y);
        }
    }
}
