/*
 * Edits the shared Configuration: the paths of the two database files and the server IP and port.
 * The Load handler copies the current values into the text boxes. Save writes them back and calls
 * conf.saveConf only after both network fields pass validation. The form can also empty the Stavy
 * or Log table of the database at conf.dokladyFile, toggle the input panel, and show an info
 * dialog with the version and server address.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Net;

namespace MelveTro
{
    public partial class FrmSettings : Form
    {
        Configuration conf;
        phCommSync pc;

        public FrmSettings(Configuration conf, phCommSync pc)
        {
            this.InitializeComponent();
            conf.StopAnimation(this);
            this.conf = conf;
            this.pc = pc;
            this.conf.resizeFonts(this);
        }

        private void FrmSettings_Load(object sender, EventArgs e)
        {
            tbStaticFile.Text = conf.staticFile;
            tbDokladyFile.Text = conf.dokladyFile;
            tbIP.Text = conf.pdaServerIP;
            tbPort.Text=conf.pdaServerPort.ToString();
        }

        private void btnSave_Click_1(object sender, EventArgs e)
        {
            // Both paths are copied into conf before validation, so they stay changed in memory
            // even when a bad IP or port makes the method return without saving.
            conf.dokladyFile = tbDokladyFile.Text;
            conf.staticFile = tbStaticFile.Text;

            try
            {
                // An empty IP is accepted and stored as empty. A non-empty one that
                // IPAddress.Parse rejects throws, leaving conf.pdaServerIP unchanged.
                if (tbIP.Text != "") System.Net.IPAddress.Parse(tbIP.Text);
                conf.pdaServerIP = tbIP.Text;
            }
            catch
            {
                MessageBox.Show("Chybný formát IP adresy hlavního serveru");
                return;
            }

            try
            {
                // Empty or non-numeric text makes int.Parse throw. An out-of-range value is turned
                // into an exception as well, so both cases reach the same message; "0" and "70000"
                // are rejected and "8080" is accepted.
                int port = int.Parse(tbPort.Text);
                if ((port < 1) || (port > 65535)) throw new Exception();
                conf.pdaServerPort = port;
            }
            catch
            {
                MessageBox.Show("Chybný port hlavního serveru");
                return;
            }

            // Reached only when both network fields are valid; the form then closes.
            conf.saveConf();
            Close();
        }
        private void btnStorno_Click(object sender, EventArgs e)
        {
            // Closes without copying anything, so text box edits are dropped.
            Close();
        }

        private void btnKeyb_Click_1(object sender, EventArgs e)
        {
            // PC nema keyboard co se da skrejvat
            if (Environment.OSVersion.ToString().Contains("NT")) return;
            // Runs only when the OS version string lacks "NT".
            conf.switchKeyb();
        }

        private void label4_Click(object sender, EventArgs e)
        {
            // Passes the version and the server IP and port joined by a colon; the dialog is
            // disposed once its modal run ends.
            FrmDialog f = new FrmDialog(conf, conf.version, conf.pdaServerIP + ":" + conf.pdaServerPort);
            f.ShowDialog();
            f.Dispose();
        }

        private void btnDataFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog f = new OpenFileDialog();
            // Starts the picker at the current path. The text box changes only on OK, and conf
            // sees the new path only after Save.
            f.FileName = tbStaticFile.Text;
            f.Filter = "Compact SQL database (*.sdf) |*.sdf";
            if (f.ShowDialog() == DialogResult.OK)
            {
                tbStaticFile.Text = f.FileName;
            }
            f.Dispose();
        }

        private void btnDokladyFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog f = new OpenFileDialog();
            f.FileName = tbDokladyFile.Text;
            f.Filter = "Compact SQL database (*.sdf) |*.sdf";
            if (f.ShowDialog() == DialogResult.OK)
            {
                tbDokladyFile.Text = f.FileName;
            }
            f.Dispose();
        }

        private void btnRemStavy_Click(object sender, EventArgs e)
        {
            // Checks the saved conf.dokladyFile, not the text box, so an edited but unsaved path
            // is ignored here.
            if (!File.Exists(conf.dokladyFile))
            {
                MessageBox.Show("Databáze s provozními daty neexistuje, není co mazat!", "Informace", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                return;
            }
            if (MessageBox.Show("Opravdu chcete odstranit stavy průchodů? Dojde tím k vynulování průchodů a všechny vstupenky bude možné opět použít pro vstup!", "Odstranění stavů proůchodů", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
            {
                try
                {
                    ODBCinterface db = new ODBCinterface(conf.dokladyFile, false);
                    // The finally disconnects even when the DELETE throws, and the exception then
                    // reaches the outer catch. If the constructor fails, there is nothing to
                    // disconnect.
                    try { db.updSQL("DELETE FROM Stavy"); } finally { db.disconnect(); }
                    MessageBox.Show("Záznamy o stavech v pořádku vymazány.", "V pořádku", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Chyba při mazání stavů průchodů (" + ex.Message + ")!", "Chyba", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                }
            }
        }

        private void btnRemLog_Click(object sender, EventArgs e)
        {
            // Same flow as btnRemStavy_Click, but it empties the Log table instead of Stavy.
            if (!File.Exists(conf.dokladyFile))
            {
                MessageBox.Show("Databáze s provozními daty neexistuje, není co mazat!", "Informace", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                return;
            }
            if (MessageBox.Show("Opravdu chcete odstranit záznamy průchodů? Dojde tím k vynulování průchodů a všechny vstupenky bude možné opět použít pro vstup!", "Odstranění stavů proůchodů", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
            {
                try
                {
                    ODBCinterface db = new ODBCinterface(conf.dokladyFile, false);
                    try { db.updSQL("DELETE FROM Log"); } finally { db.disconnect(); }
                    MessageBox.Show("Záznamy o průchodech v pořádku vymazány.", "V pořádku", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Chyba při mazání záznamů průchodů (" + ex.Message + ")!", "Chyba", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                }
            }
        }

    }
}
