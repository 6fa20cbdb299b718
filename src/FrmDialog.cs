/*
 * Shows a borderless, top-most message box with a caption, a text and either Ano/Ne buttons or a
 * single OK button, and returns the choice through DialogResult. Each constructor builds the
 * controls, fills the labels, picks the buttons and lets the configuration resize fonts. It then
 * keeps conf, which the Load handler reads to place the form.
 */
#region Using directives

using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;


#endregion

namespace MelveTro
{
public class FrmDialog : Form
{
    private System.ComponentModel.IContainer components;
    private Label lbCaption;
    private Label lbText;
    private Button btnNe;
    private Panel panel1;
    private Button btnOK;
    private Button btnAno;
    private Configuration conf;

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
            this.lbText = new System.Windows.Forms.Label();
            this.btnNe = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnAno = new System.Windows.Forms.Button();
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
            this.lbCaption.Text = "Nadpis";
            this.lbCaption.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lbText
            // 
            this.lbText.Location = new System.Drawing.Point(3, 25);
            this.lbText.Name = "lbText";
            this.lbText.Size = new System.Drawing.Size(214, 88);
            // 
            // btnNe
            // 
            this.btnNe.BackColor = System.Drawing.Color.LightCoral;
            this.btnNe.DialogResult = System.Windows.Forms.DialogResult.No;
            this.btnNe.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.btnNe.ForeColor = System.Drawing.Color.Black;
            this.btnNe.Location = new System.Drawing.Point(143, 120);
            this.btnNe.Name = "btnNe";
            this.btnNe.Size = new System.Drawing.Size(72, 27);
            this.btnNe.TabIndex = 3;
            this.btnNe.Text = "Ne";
            this.btnNe.Click += new System.EventHandler(this.btnNe_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Black;
            this.panel1.Location = new System.Drawing.Point(2, 116);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(216, 1);
            // 
            // btnOK
            // 
            this.btnOK.BackColor = System.Drawing.Color.LightSteelBlue;
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.btnOK.ForeColor = System.Drawing.Color.Black;
            this.btnOK.Location = new System.Drawing.Point(143, 120);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(72, 27);
            this.btnOK.TabIndex = 5;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnAno
            // 
            this.btnAno.BackColor = System.Drawing.Color.LightGreen;
            this.btnAno.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.btnAno.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.btnAno.ForeColor = System.Drawing.Color.Black;
            this.btnAno.Location = new System.Drawing.Point(65, 120);
            this.btnAno.Name = "btnAno";
            this.btnAno.Size = new System.Drawing.Size(72, 27);
            this.btnAno.TabIndex = 2;
            this.btnAno.Text = "Ano";
            this.btnAno.Click += new System.EventHandler(this.btnAno_Click);
            // 
            // FrmDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Gainsboro;
            this.ClientSize = new System.Drawing.Size(220, 155);
            this.ControlBox = false;
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.btnNe);
            this.Controls.Add(this.btnAno);
            this.Controls.Add(this.lbText);
            this.Controls.Add(this.lbCaption);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Location = new System.Drawing.Point(10, 97);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmDialog";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.FrmDialog_Load);
            this.ResumeLayout(false);

    }
    //TYPY: 1 - ANO / NE
    //      2 - OK
    public FrmDialog(Configuration conf, string caption, string text, int type, int timeout)
    {
        InitializeComponent();
        conf.StopAnimation(this);
        lbCaption.Text = caption;
        lbText.Text = text;
        // Type 1 shows Ano and Ne, and type 2 shows only OK; btnOK and btnNe sit at the same
        // point, so these tests keep only one of them visible.
        btnAno.Visible = btnNe.Visible = (type == 1);
        btnOK.Visible = (type == 2);
        if (type == 1) { btnNe.Focus(); }
        conf.resizeFonts(this);
        this.conf = conf;
        this.Refresh();
    }

    /// <summary>
    /// Builds the about box: the version and server are inserted into fixed text, and only OK is
    /// offered.
    /// </summary>
    public FrmDialog(Configuration conf, string verze, string server)
    {
        InitializeComponent();
        conf.StopAnimation(this);
        lbCaption.Text = "O aplikaci";
        lbText.Text = "MibeRa PDA Client " + verze + Environment.NewLine +
            "Server: " + server + Environment.NewLine +
            "Provozovatel systému: http://www.operator.example" + Environment.NewLine +
            "Autor aplikace: http://www.author.example";
        btnAno.Visible = btnNe.Visible = false;
        btnOK.Visible = true;
        conf.resizeFonts(this);
        this.conf = conf;
        this.Refresh();
    }

    public FrmDialog(Configuration conf, String caption, String text, int type)
    {
        // Only the last decimal digit selects the buttons, so type 12 gives 12 % 10 = 2 and shows
        // OK alone.
        type = type % 10;
        InitializeComponent();
        conf.StopAnimation(this);
        lbCaption.Text = caption;
        lbText.Text = text;
        btnAno.Visible = btnNe.Visible = (type == 1);
        btnOK.Visible = (type == 2);
        if (type == 1) { btnNe.Focus(); }
        conf.resizeFonts(this);
        this.conf = conf;
        this.Refresh();
    }

    private void btnAno_Click(object sender, EventArgs e)
    {
        DialogResult = DialogResult.Yes;
    }

    private void btnNe_Click(object sender, EventArgs e)
    {
        DialogResult = DialogResult.No;
    }

    private void btnOK_Click(object sender, EventArgs e)
    {
        DialogResult = DialogResult.OK;
    }

    private void FrmDialog_Load(object sender, EventArgs e)
    {
        // Scales the 10, 80 design position by conf.ratio and shifts it by conf.corner; with a 2×2
        // ratio and corner (0, 26) the form lands at (20, 186).
        this.Location = new Point((int)(10 * conf.ratio.Width)+conf.corner.X , (int)(80 * conf.ratio.Height)+conf.corner.Y);
    }


}
}
