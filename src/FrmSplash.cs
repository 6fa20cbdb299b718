/*
 * A borderless splash screen drawn at the 240x320 design size, then scaled by the shared
 * Configuration and placed at its corner; it paints itself as soon as it is shown.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MelveTro
{
    /// <summary>
    /// Shown while the main form loads.
    /// </summary>
    public class FrmSplash : Form
    {
        private Label lbCapt;
        private Label lbText;

        public FrmSplash(Configuration conf)
        {
            InitializeComponent();
            conf.StopAnimation(this);
            lbText.Text = "verze " + conf.version + Environment.NewLine + Environment.NewLine + "Načítám...";
            conf.resizeFonts(this);
            // The form's Manual start position lets this corner decide where it sits.
            this.Location = conf.corner;
        }

        protected override void SetVisibleCore(bool value)
        {
            base.SetVisibleCore(value);
            // the main form loads without pumping messages: paint now
            if (value) { Application.DoEvents(); Refresh(); }
        }

        private void InitializeComponent()
        {
            this.lbCapt = new System.Windows.Forms.Label();
            this.lbText = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lbCapt
            // 
            this.lbCapt.BackColor = System.Drawing.Color.Black;
            this.lbCapt.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.lbCapt.ForeColor = System.Drawing.Color.White;
            this.lbCapt.Location = new System.Drawing.Point(0, 120);
            this.lbCapt.Name = "lbCapt";
            this.lbCapt.Size = new System.Drawing.Size(240, 20);
            this.lbCapt.Text = "MibeRa PDA Client";
            this.lbCapt.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lbText
            // 
            this.lbText.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.lbText.Location = new System.Drawing.Point(0, 150);
            this.lbText.Name = "lbText";
            this.lbText.Size = new System.Drawing.Size(240, 60);
            this.lbText.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // FrmSplash
            // 
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.ControlBox = false;
            this.Controls.Add(this.lbText);
            this.Controls.Add(this.lbCapt);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmSplash";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "MelveTro";
            this.ResumeLayout(false);
        }
    }
}
