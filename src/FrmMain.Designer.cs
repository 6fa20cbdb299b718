namespace MelveTro
{
    partial class FrmMain
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmMain));
            this.lbVersion = new System.Windows.Forms.Label();
            this.llIDakce = new System.Windows.Forms.LinkLabel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lbCapt = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.LinkLabel();
            this.btnClose = new System.Windows.Forms.Button();
            this.pnlBatt = new System.Windows.Forms.Panel();
            this.tbEAN = new System.Windows.Forms.TextBox();
            this.lbStav = new System.Windows.Forms.Label();
            this.lbPozn1 = new System.Windows.Forms.Label();
            this.lbPozn2 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnSync = new System.Windows.Forms.Button();
            this.btnPrichod = new System.Windows.Forms.Button();
            this.btnOdchod = new System.Windows.Forms.Button();
            this.btnDotaz = new System.Windows.Forms.Button();
            this.lbPlatnost = new System.Windows.Forms.Label();
            this.lbTyp = new System.Windows.Forms.Label();
            this.lbVyuzite = new System.Windows.Forms.Label();
            this.lbLastVstup = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.lbStat = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // lbVersion
            // 
            this.lbVersion.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lbVersion.Location = new System.Drawing.Point(73, 278);
            this.lbVersion.Name = "lbVersion";
            this.lbVersion.Size = new System.Drawing.Size(39, 16);
            this.lbVersion.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // llIDakce
            // 
            this.llIDakce.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.llIDakce.Location = new System.Drawing.Point(4, 22);
            this.llIDakce.Name = "llIDakce";
            this.llIDakce.Size = new System.Drawing.Size(230, 14);
            this.llIDakce.TabIndex = 66;
            this.llIDakce.Text = "ids";
            this.llIDakce.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.llIDakce.Click += new System.EventHandler(this.llIDakce_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Black;
            this.panel1.Location = new System.Drawing.Point(0, 74);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(240, 1);
            // 
            // lbCapt
            // 
            this.lbCapt.BackColor = System.Drawing.Color.Black;
            this.lbCapt.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.lbCapt.ForeColor = System.Drawing.Color.White;
            this.lbCapt.Location = new System.Drawing.Point(0, 0);
            this.lbCapt.Name = "lbCapt";
            this.lbCapt.Size = new System.Drawing.Size(195, 20);
            this.lbCapt.Text = "MibeRa PDA Client";
            this.lbCapt.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Black;
            this.label1.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(0, 303);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(240, 17);
            this.label1.TabIndex = 22;
            this.label1.Text = "MelveTro - RalleZa s.r.o. (c) 2016";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.label1.Click += new System.EventHandler(this.label1_Click);
            // 
            // btnClose
            // 
            this.btnClose.BackColor = System.Drawing.Color.LightCoral;
            this.btnClose.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.btnClose.Location = new System.Drawing.Point(3, 276);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(63, 20);
            this.btnClose.TabIndex = 21;
            this.btnClose.Text = "Konec";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // pnlBatt
            // 
            this.pnlBatt.BackColor = System.Drawing.Color.Black;
            this.pnlBatt.Location = new System.Drawing.Point(0, 72);
            this.pnlBatt.Name = "pnlBatt";
            this.pnlBatt.Size = new System.Drawing.Size(0, 4);
            // 
            // tbEAN
            // 
            this.tbEAN.BackColor = System.Drawing.Color.White;
            this.tbEAN.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.tbEAN.Location = new System.Drawing.Point(3, 81);
            this.tbEAN.Name = "tbEAN";
            this.tbEAN.Size = new System.Drawing.Size(231, 26);
            this.tbEAN.TabIndex = 70;
            this.tbEAN.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbEAN_KeyPress);
            // 
            // lbStav
            // 
            this.lbStav.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.lbStav.Location = new System.Drawing.Point(3, 110);
            this.lbStav.Name = "lbStav";
            this.lbStav.Size = new System.Drawing.Size(231, 38);
            this.lbStav.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lbPozn1
            // 
            this.lbPozn1.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.lbPozn1.Location = new System.Drawing.Point(3, 175);
            this.lbPozn1.Name = "lbPozn1";
            this.lbPozn1.Size = new System.Drawing.Size(231, 38);
            this.lbPozn1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lbPozn2
            // 
            this.lbPozn2.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.lbPozn2.Location = new System.Drawing.Point(3, 217);
            this.lbPozn2.Name = "lbPozn2";
            this.lbPozn2.Size = new System.Drawing.Size(231, 38);
            this.lbPozn2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.Black;
            this.panel2.Location = new System.Drawing.Point(0, 172);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(240, 1);
            // 
            // btnSync
            // 
            this.btnSync.BackColor = System.Drawing.Color.LightGray;
            this.btnSync.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.btnSync.Location = new System.Drawing.Point(126, 276);
            this.btnSync.Name = "btnSync";
            this.btnSync.Size = new System.Drawing.Size(108, 20);
            this.btnSync.TabIndex = 77;
            this.btnSync.Text = "SYNC";
            this.btnSync.Click += new System.EventHandler(this.btnSync_Click);
            // 
            // btnPrichod
            // 
            this.btnPrichod.BackColor = System.Drawing.Color.White;
            this.btnPrichod.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.btnPrichod.Location = new System.Drawing.Point(3, 39);
            this.btnPrichod.Name = "btnPrichod";
            this.btnPrichod.Size = new System.Drawing.Size(75, 30);
            this.btnPrichod.TabIndex = 88;
            this.btnPrichod.Tag = "1";
            this.btnPrichod.Text = "Vstup";
            this.btnPrichod.Click += new System.EventHandler(this.btnMode_Click);
            // 
            // btnOdchod
            // 
            this.btnOdchod.BackColor = System.Drawing.Color.White;
            this.btnOdchod.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.btnOdchod.Location = new System.Drawing.Point(82, 39);
            this.btnOdchod.Name = "btnOdchod";
            this.btnOdchod.Size = new System.Drawing.Size(75, 30);
            this.btnOdchod.TabIndex = 89;
            this.btnOdchod.Tag = "2";
            this.btnOdchod.Text = "Výstup";
            this.btnOdchod.Click += new System.EventHandler(this.btnMode_Click);
            // 
            // btnDotaz
            // 
            this.btnDotaz.BackColor = System.Drawing.Color.White;
            this.btnDotaz.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.btnDotaz.Location = new System.Drawing.Point(161, 39);
            this.btnDotaz.Name = "btnDotaz";
            this.btnDotaz.Size = new System.Drawing.Size(73, 30);
            this.btnDotaz.TabIndex = 90;
            this.btnDotaz.Tag = "3";
            this.btnDotaz.Text = "?";
            this.btnDotaz.Click += new System.EventHandler(this.btnMode_Click);
            // 
            // lbPlatnost
            // 
            this.lbPlatnost.Location = new System.Drawing.Point(3, 154);
            this.lbPlatnost.Name = "lbPlatnost";
            this.lbPlatnost.Size = new System.Drawing.Size(231, 16);
            this.lbPlatnost.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lbTyp
            // 
            this.lbTyp.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.lbTyp.Location = new System.Drawing.Point(191, 0);
            this.lbTyp.Name = "lbTyp";
            this.lbTyp.Size = new System.Drawing.Size(49, 20);
            this.lbTyp.Text = "ON";
            this.lbTyp.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lbVyuzite
            // 
            this.lbVyuzite.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.lbVyuzite.Location = new System.Drawing.Point(133, 44);
            this.lbVyuzite.Name = "lbVyuzite";
            this.lbVyuzite.Size = new System.Drawing.Size(100, 20);
            this.lbVyuzite.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.lbVyuzite.Visible = false;
            // 
            // lbLastVstup
            // 
            this.lbLastVstup.Location = new System.Drawing.Point(96, 259);
            this.lbLastVstup.Name = "lbLastVstup";
            this.lbLastVstup.Size = new System.Drawing.Size(138, 15);
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.Black;
            this.panel3.Location = new System.Drawing.Point(89, 258);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(1, 20);
            // 
            // lbStat
            // 
            this.lbStat.Location = new System.Drawing.Point(3, 259);
            this.lbStat.Name = "lbStat";
            this.lbStat.Size = new System.Drawing.Size(80, 15);
            this.lbStat.TabIndex = 101;
            this.lbStat.Text = "nezjištěno";
            this.lbStat.Click += new System.EventHandler(this.lbStat_Click);
            // 
            // FrmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.ControlBox = false;
            this.Controls.Add(this.lbStat);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.lbLastVstup);
            this.Controls.Add(this.lbVyuzite);
            this.Controls.Add(this.lbTyp);
            this.Controls.Add(this.lbPlatnost);
            this.Controls.Add(this.btnDotaz);
            this.Controls.Add(this.btnOdchod);
            this.Controls.Add(this.btnPrichod);
            this.Controls.Add(this.btnSync);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.lbPozn2);
            this.Controls.Add(this.lbPozn1);
            this.Controls.Add(this.lbStav);
            this.Controls.Add(this.tbEAN);
            this.Controls.Add(this.pnlBatt);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.llIDakce);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lbVersion);
            this.Controls.Add(this.lbCapt);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmMain";
            this.Text = "MelveTro";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.Form1_Load);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label lbVersion;

        private System.Windows.Forms.Label lbCapt;
        private System.Windows.Forms.LinkLabel label1;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.LinkLabel llIDakce;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel pnlBatt;
        private System.Windows.Forms.TextBox tbEAN;
        private System.Windows.Forms.Label lbStav;
        private System.Windows.Forms.Label lbPozn1;
        private System.Windows.Forms.Label lbPozn2;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button btnSync;
        private System.Windows.Forms.Button btnPrichod;
        private System.Windows.Forms.Button btnOdchod;
        private System.Windows.Forms.Button btnDotaz;
        private System.Windows.Forms.Label lbPlatnost;
        private System.Windows.Forms.Label lbTyp;
        private System.Windows.Forms.Label lbVyuzite;
        private System.Windows.Forms.Label lbLastVstup;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.LinkLabel lbStat;
    }
}
