namespace MelveTro
{
    partial class FrmSettings
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.btnSave = new System.Windows.Forms.Button();
            this.btnStorno = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.tbIP = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbPort = new System.Windows.Forms.TextBox();
            this.btnKeyb = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.LinkLabel();
            this.label9 = new System.Windows.Forms.Label();
            this.btnDokladyFile = new System.Windows.Forms.Button();
            this.tbDokladyFile = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.btnDataFile = new System.Windows.Forms.Button();
            this.tbStaticFile = new System.Windows.Forms.TextBox();
            this.label21 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnRemStavy = new System.Windows.Forms.Button();
            this.btnRemLog = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnSave
            // 
            this.btnSave.BackColor = System.Drawing.Color.LightGreen;
            this.btnSave.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.btnSave.Location = new System.Drawing.Point(97, 269);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(99, 30);
            this.btnSave.TabIndex = 10;
            this.btnSave.Text = "Uložit";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click_1);
            // 
            // btnStorno
            // 
            this.btnStorno.BackColor = System.Drawing.Color.LightCoral;
            this.btnStorno.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.btnStorno.Location = new System.Drawing.Point(3, 269);
            this.btnStorno.Name = "btnStorno";
            this.btnStorno.Size = new System.Drawing.Size(63, 30);
            this.btnStorno.TabIndex = 11;
            this.btnStorno.Text = "< Zpět";
            this.btnStorno.Click += new System.EventHandler(this.btnStorno_Click);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(10, 32);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(30, 20);
            this.label1.Text = "IP:";
            // 
            // tbIP
            // 
            this.tbIP.Location = new System.Drawing.Point(33, 29);
            this.tbIP.Name = "tbIP";
            this.tbIP.Size = new System.Drawing.Size(109, 23);
            this.tbIP.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(148, 32);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(40, 20);
            this.label2.Text = "Port:";
            // 
            // tbPort
            // 
            this.tbPort.Location = new System.Drawing.Point(185, 29);
            this.tbPort.Name = "tbPort";
            this.tbPort.Size = new System.Drawing.Size(52, 23);
            this.tbPort.TabIndex = 3;
            // 
            // btnKeyb
            // 
            this.btnKeyb.BackColor = System.Drawing.Color.Black;
            this.btnKeyb.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.btnKeyb.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.btnKeyb.Location = new System.Drawing.Point(202, 269);
            this.btnKeyb.Name = "btnKeyb";
            this.btnKeyb.Size = new System.Drawing.Size(35, 30);
            this.btnKeyb.TabIndex = 38;
            this.btnKeyb.Text = "KB";
            this.btnKeyb.Click += new System.EventHandler(this.btnKeyb_Click_1);
            // 
            // label4
            // 
            this.label4.BackColor = System.Drawing.Color.Black;
            this.label4.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.label4.ForeColor = System.Drawing.Color.White;
            this.label4.Location = new System.Drawing.Point(0, 303);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(240, 17);
            this.label4.TabIndex = 45;
            this.label4.Text = "MelveTro - RalleZa s.r.o. (c) 2016";
            this.label4.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.label4.Click += new System.EventHandler(this.label4_Click);
            // 
            // label9
            // 
            this.label9.BackColor = System.Drawing.Color.Black;
            this.label9.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.label9.ForeColor = System.Drawing.Color.White;
            this.label9.Location = new System.Drawing.Point(0, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(240, 20);
            this.label9.Text = "Konfigurace systému";
            this.label9.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // btnDokladyFile
            // 
            this.btnDokladyFile.BackColor = System.Drawing.Color.LightGray;
            this.btnDokladyFile.Location = new System.Drawing.Point(210, 138);
            this.btnDokladyFile.Name = "btnDokladyFile";
            this.btnDokladyFile.Size = new System.Drawing.Size(20, 23);
            this.btnDokladyFile.TabIndex = 7;
            this.btnDokladyFile.Text = "...";
            this.btnDokladyFile.Click += new System.EventHandler(this.btnDokladyFile_Click);
            // 
            // tbDokladyFile
            // 
            this.tbDokladyFile.Location = new System.Drawing.Point(30, 138);
            this.tbDokladyFile.Name = "tbDokladyFile";
            this.tbDokladyFile.Size = new System.Drawing.Size(177, 23);
            this.tbDokladyFile.TabIndex = 6;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(6, 118);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(198, 20);
            this.label7.Text = "Cesta k databázi se stavy:";
            // 
            // btnDataFile
            // 
            this.btnDataFile.BackColor = System.Drawing.Color.LightGray;
            this.btnDataFile.Location = new System.Drawing.Point(210, 89);
            this.btnDataFile.Name = "btnDataFile";
            this.btnDataFile.Size = new System.Drawing.Size(20, 23);
            this.btnDataFile.TabIndex = 3;
            this.btnDataFile.Text = "...";
            this.btnDataFile.Click += new System.EventHandler(this.btnDataFile_Click);
            // 
            // tbStaticFile
            // 
            this.tbStaticFile.Location = new System.Drawing.Point(30, 89);
            this.tbStaticFile.Name = "tbStaticFile";
            this.tbStaticFile.Size = new System.Drawing.Size(177, 23);
            this.tbStaticFile.TabIndex = 2;
            // 
            // label21
            // 
            this.label21.Location = new System.Drawing.Point(6, 69);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(198, 20);
            this.label21.Text = "Cesta k databázi s číselníky:";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Black;
            this.panel1.Location = new System.Drawing.Point(3, 61);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(234, 1);
            // 
            // btnRemStavy
            // 
            this.btnRemStavy.Location = new System.Drawing.Point(86, 167);
            this.btnRemStavy.Name = "btnRemStavy";
            this.btnRemStavy.Size = new System.Drawing.Size(121, 25);
            this.btnRemStavy.TabIndex = 51;
            this.btnRemStavy.Text = "Odstranit stavy";
            this.btnRemStavy.Click += new System.EventHandler(this.btnRemStavy_Click);
            // 
            // btnRemLog
            // 
            this.btnRemLog.Location = new System.Drawing.Point(86, 198);
            this.btnRemLog.Name = "btnRemLog";
            this.btnRemLog.Size = new System.Drawing.Size(121, 25);
            this.btnRemLog.TabIndex = 58;
            this.btnRemLog.Text = "Odstranit průchody";
            this.btnRemLog.Click += new System.EventHandler(this.btnRemLog_Click);
            // 
            // FrmSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.ControlBox = false;
            this.Controls.Add(this.btnRemLog);
            this.Controls.Add(this.btnRemStavy);
            this.Controls.Add(this.btnDokladyFile);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.tbPort);
            this.Controls.Add(this.tbDokladyFile);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.btnKeyb);
            this.Controls.Add(this.tbIP);
            this.Controls.Add(this.btnDataFile);
            this.Controls.Add(this.btnStorno);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.tbStaticFile);
            this.Controls.Add(this.label21);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmSettings";
            this.Text = "Konfigurace";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.FrmSettings_Load);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnStorno;
        private System.Windows.Forms.Button btnKeyb;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbIP;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbPort;
        private System.Windows.Forms.LinkLabel label4;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnDataFile;
        private System.Windows.Forms.TextBox tbStaticFile;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Button btnDokladyFile;
        private System.Windows.Forms.TextBox tbDokladyFile;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Button btnRemStavy;
        private System.Windows.Forms.Button btnRemLog;
    }
}
