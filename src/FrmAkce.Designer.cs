namespace MelveTro
{
    partial class FrmAkce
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
            this.lbCaption = new System.Windows.Forms.Label();
            this.btnNe = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnAno = new System.Windows.Forms.Button();
            this.cbAkce = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lbCaption
            // 
            this.lbCaption.BackColor = System.Drawing.Color.Black;
            this.lbCaption.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.lbCaption.ForeColor = System.Drawing.Color.White;
            this.lbCaption.Location = new System.Drawing.Point(0, 0);
            this.lbCaption.Name = "lbCaption";
            this.lbCaption.Size = new System.Drawing.Size(220, 20);
            this.lbCaption.Text = "Výběr akce (podakce)";
            this.lbCaption.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // btnNe
            // 
            this.btnNe.BackColor = System.Drawing.Color.LightCoral;
            this.btnNe.DialogResult = System.Windows.Forms.DialogResult.No;
            this.btnNe.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.btnNe.ForeColor = System.Drawing.Color.Black;
            this.btnNe.Location = new System.Drawing.Point(3, 96);
            this.btnNe.Name = "btnNe";
            this.btnNe.Size = new System.Drawing.Size(72, 27);
            this.btnNe.TabIndex = 3;
            this.btnNe.Text = "Storno";
            this.btnNe.Click += new System.EventHandler(this.btnNe_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Black;
            this.panel1.Location = new System.Drawing.Point(2, 89);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(216, 1);
            // 
            // btnAno
            // 
            this.btnAno.BackColor = System.Drawing.Color.LightGreen;
            this.btnAno.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.btnAno.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.btnAno.ForeColor = System.Drawing.Color.Black;
            this.btnAno.Location = new System.Drawing.Point(143, 96);
            this.btnAno.Name = "btnAno";
            this.btnAno.Size = new System.Drawing.Size(72, 27);
            this.btnAno.TabIndex = 2;
            this.btnAno.Text = "Vybrat";
            this.btnAno.Click += new System.EventHandler(this.btnAno_Click);
            // 
            // cbAkce
            // 
            this.cbAkce.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.cbAkce.Location = new System.Drawing.Point(2, 62);
            this.cbAkce.Name = "cbAkce";
            this.cbAkce.Size = new System.Drawing.Size(213, 21);
            this.cbAkce.TabIndex = 10;
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.label2.Location = new System.Drawing.Point(3, 26);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(212, 36);
            this.label2.Text = "Vyberte akci, se kterou chcete pracovat";
            this.label2.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // FrmAkce
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Yellow;
            this.ClientSize = new System.Drawing.Size(220, 130);
            this.ControlBox = false;
            this.Controls.Add(this.cbAkce);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.btnNe);
            this.Controls.Add(this.btnAno);
            this.Controls.Add(this.lbCaption);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Location = new System.Drawing.Point(10, 97);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmAkce";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.FrmDialog_Load);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label lbCaption;
        private System.Windows.Forms.Button btnNe;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnAno;
        private System.Windows.Forms.ComboBox cbAkce;
        private System.Windows.Forms.Label label2;
    }
}
