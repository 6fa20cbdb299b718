/*
 * Runs the synchronization screen, which offers a full download that rebuilds the local data and
 * an upload of stored documents and barcode changes. Both actions first call conf.loadConf, and if
 * it fails they show an FrmDialog and stop. Otherwise they report progress through one shared
 * progress bar and two labels, which are passed into the phCommSync and Configuration calls.
 * Uploaded records are deleted locally only after the server confirms them, so failed ones are
 * sent again on the next run. After each operation updateLast rereads the last sync time, and with
 * isUpdate set, Load starts the full sync once by itself.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.IO;
using System.Data.SqlServerCe;
using System.Xml;
using Microsoft.WindowsCE.Forms;

#endregion

namespace MelveTro
{
public class FrmOffline : Form
{

    private Configuration conf;

    /// <summary>
    /// Windows CE call that resets the system idle timer; keepAlive uses it so the device does not
    /// suspend during long transfers.
    /// </summary>
    [DllImport("coredll")]
    static extern void SystemIdleTimerReset();

    private phCommSync pc;
    private System.ComponentModel.IContainer components;
    private Button btnBack;
    private LinkLabel label1;
    private Label label9;
    private Button btnCommSendSlips;
    internal Label lbCommPosition;
    internal Label lbCommOperation;
    internal ProgressBar pbCommOperation;
    private Button btnCommUpdateAll;
    private Label lbCommLastFull;
    private Label label26;
    internal Label lbPokus;

    /// <summary>
    /// When true, Load runs the full sync once and then clears the flag.
    /// </summary>
    private bool isUpdate;

    public FrmOffline(Configuration conf, phCommSync pc, bool isUpdate)
    {
        InitializeComponent();
        conf.StopAnimation(this);
        this.pc = pc;
        this.conf = conf;
        this.isUpdate = isUpdate;

        updateLast();

        conf.resizeFonts(this);
    }

    internal void keepAlive()
    {
        // Desktop Windows reports an NT version and has no coredll, so there the method returns
        // before the import is called.
        if (Environment.OSVersion.ToString().Contains("NT")) { return; }
        Application.DoEvents();
        SystemIdleTimerReset(); // Prevent sleep Mode
    }


    private void btnCommUpdateAll_Click(object sender, EventArgs e)
    {
        // Writes a one-byte marker file that is deleted only when the full sync succeeds, so it
        // stays on disk after a failed or interrupted run.
        FileStream fs = File.Create("tlpc.xxx");
        fs.Write(new byte[1],0,1);
        fs.Close();
        if (!conf.loadConf(pc, false, pbCommOperation, lbCommPosition, lbCommOperation))
        {
            FrmDialog f = new FrmDialog(conf, "Není připojení k serveru", "Nelze provést synchronizaci, protože není k dispozici připojení k serveru", 2);
            f.ShowDialog();
            f.Dispose();
            clear();
            return;
        }
        pc.checkDll(pbCommOperation, lbCommPosition, lbCommOperation);
        // Both local connections are closed before performFullSync runs; only the static one is
        // reopened afterwards, with any errors ignored.
        pc.oiStatic.disconnect();
        pc.oiDoklady.disconnect();
        if (pc.performFullSync(pbCommOperation, lbCommPosition, lbCommOperation))
        {

            lbCommOperation.Text = "Generuji indexy...";
            lbCommOperation.Refresh();

            try
            {
                pc.oiStatic.disconnect();
                pc.oiStatic.connect();
            }
            catch { }

            // Drops documents already flagged as sent, then any items whose parent document is
            // gone.
            pc.oiDoklady.updSQL("DELETE from D where sent=1");
            pc.oiDoklady.updSQL("DELETE from Dpol where refag not in (select id from d)");

            pbCommOperation.Value = 0;
            lbCommPosition.Text = "";

            // Recreates either database interface if it is null, from the file paths held in conf.
            if (pc.oiStatic == null) { pc.oiStatic = new ODBCinterface(conf.staticFile, false); }
            if (pc.oiDoklady == null) { pc.oiDoklady = new ODBCinterface(conf.dokladyFile, true); }

            updateLast();
            conf.refreshCelkem();

            clear();
            File.Delete("tlpc.xxx");
        }
        else
        {
            FrmDialog f = new FrmDialog(conf, "Chyba",
                "Synchronizace se nezdařila, zkontrolujte prosím funkčnost připojení k serveru a jeho správné nastavení.", 2);
            f.ShowDialog();
            f.Dispose();
            clear();
        }
    }

    private void clear()
    {
        lbCommOperation.Text = "";
        lbCommOperation.Refresh(); 
        lbCommPosition.Text = "";
        lbCommPosition.Refresh();
        pbCommOperation.Value = 0; 
    }

    private void btnBack_Click(object sender, EventArgs e)
    {
        DialogResult = DialogResult.OK;
    }

    private void updateLast()
    {
        // The empty 0×0 default means a failed query falls through to the 'nebylo synchronizováno'
        // text.
        string[,] last = new string[0, 0];
        try
        {
            // Styles 104 and 108 give the date as dd.mm.yyyy and the time as hh:mi:ss, joined by a
            // space.
            last = pc.oiStatic.execSQL("select convert (nvarchar(32),datum,104)+ ' '+convert (nvarchar(32),datum,108) from skonfig");
        }
        catch { }
        if (last.GetLength(0) > 0) { lbCommLastFull.Text = last[0, 0]; }
        else { lbCommLastFull.Text = "nebylo synchronizováno"; }
    }

    internal void setPokus(int p) {
        // A count of 3 shows '3. pokus'; zero or less clears the label.
        if (p > 0) { lbPokus.Text = p+". pokus"; }
        else { lbPokus.Text = ""; }
        Refresh();
    }

    /// <summary>
    /// Uploads one document. It reads the header, looks up the office name and the person's user in
    /// the static database with quotes doubled, adds the items as one serialized value and sends
    /// the request. It returns false when no response arrives or getState reports failure; only on
    /// success are the header and its items deleted locally.
    /// </summary>
    private bool sendSlip(string id)
    {
        string[,] t = pc.oiDoklady.execSQL("SELECT D.TypDokladu, D.Datum, D.FIRM_ID, D.OFFICE_ID, D.STORE_ID, D.PERSON_ID from D where id= " + id);
        string office = pc.oiStatic.execSQLone("SELECT NAME FROM FIRMOFFICES WHERE ID='" + (t[0, 3] ?? "").Replace("'", "''") + "'", "");
        string person = pc.oiStatic.execSQLone("SELECT X_USER FROM PERSONS WHERE ID='" + (t[0, 5] ?? "").Replace("'", "''") + "'", "");

        Dictionary<string, string> h = new Dictionary<string, string>();
        h.Add("TASK", "UPLOAD");
        h.Add("TYPDOKLADU", t[0,0]);
        h.Add("DATUM", t[0,1]);
        h.Add("FIRM_ID", t[0,2]);
        h.Add("OFFICE_NAME", office);
        h.Add("STORE_ID", t[0,4]);
        h.Add("PERSON_NAME",person);
        string[,] p = pc.oiDoklady.execSQL("SELECT STORECARD_ID, QUANTITY, MAINUNITCODE from Dpol where refag="+id);
        h.Add("ITEMS", conf.Arr2Seq2D_CE_safe(p));
        XmlDocument doc = pc.getResponseOnline(pc.convertToXml("REQUEST", h), false, pbCommOperation, lbCommPosition, lbCommOperation);
        if (doc == null) { return false; }
        if (pc.getState(doc))
        {
            pc.oiDoklady.updSQL("DELETE FROM D WHERE id=" + id);
            pc.oiDoklady.updSQL("DELETE FROM Dpol WHERE refag=" + id);

            return true;
        }
        else { return false; }
    }

    /// <summary>
    /// Follows the same pattern as sendSlip for one barcode record: the row is sent and deleted
    /// locally only when the server state is positive.
    /// </summary>
    private bool sendEAN(string id)
    {
        string[,] t = pc.oiDoklady.execSQL("SELECT STORECARD_ID, UNITCODE,EAN, USER_ID from EAN where id= " + id);
        Dictionary<string, string> h = new Dictionary<string, string>();
        h.Add("TASK", "EAN");
        h.Add("STORECARD_ID", t[0,0]);
        h.Add("UNITCODE", t[0,1]);
        h.Add("EAN", t[0,2]);
        h.Add("USER_ID", t[0,3]);

        XmlDocument doc = pc.getResponseOnline(pc.convertToXml("REQUEST", h), false, pbCommOperation, lbCommPosition, lbCommOperation);
        if (doc == null) { return false; }
        if (pc.getState(doc)) { pc.oiDoklady.updSQL("DELETE FROM EAN WHERE id=" + id); return true; } else { return false; }
    }

    private void btnCommSendSlips_Click(object sender, EventArgs e)
    {
        if (!conf.loadConf(pc, false, pbCommOperation, lbCommPosition, lbCommOperation))
        {
            FrmDialog f = new FrmDialog(conf, "Není připojení k serveru", "Nelze provést synchronizaci, protože není k dispozici připojení k serveru", 2);
            f.ShowDialog();
            f.Dispose();
            return;
        }
        lbCommOperation.Text = "Odesílám doklady ...";
        // Documents go out in Cislo order; a failure is counted and the loop continues with the
        // next one.
        string[,] sl = pc.oiDoklady.execSQL("SELECT ID, Cislo FROM D ORDER BY Cislo");
        int len = sl.GetLength(0);
        pbCommOperation.Maximum = len;
        int errors=0;
        int i;
        for (i = 0; i < len; i++) {
            // The value is set before each send, so the bar and the 'i/len' text start at 0 and
            // stop at len-1; with no rows the loop is skipped.
            pbCommOperation.Value = i;
            lbCommPosition.Text = i + "/" + len;
            lbCommOperation.Text = "Odesílám doklad, č. "+sl[i,1];
            if (!sendSlip(sl[i, 0])) { errors++; }
        }
        lbCommOperation.Text = lbCommPosition.Text = "";
        pbCommOperation.Value = 0;
        // Any failed document shows an error and returns before barcode changes are sent; for
        // example, one failure out of three leaves that document in D and uploads no EAN rows.
        if (errors == 0)
        { lbCommOperation.Text = "Doklady odeslány..."; }
        else
        {
            FrmDialog f1 = new FrmDialog(conf, "Chyba při odesílání",
                "Některé doklady se nepodařilo odeslat.", 2);
            f1.ShowDialog();
            f1.Dispose();
            updateLast();
            return;
        }

        lbCommOperation.Text = "Odesílám změny čárových kódů ...";
        sl = pc.oiDoklady.execSQL("SELECT ID FROM EAN");
        len = sl.GetLength(0);
        pbCommOperation.Maximum = len;
        errors = 0;
        int j;
        for (j = 0; j < len; j++)
        {
            pbCommOperation.Value = j;
            lbCommPosition.Text = j + "/" + len;
            lbCommOperation.Text = "Odesílám čárový kód č. "+j;
            if (!sendEAN(sl[j, 0])) { errors++; }
        }
        lbCommOperation.Text = lbCommPosition.Text = "";
        pbCommOperation.Value = 0;
        if (errors == 0)
        { lbCommOperation.Text = "Čárové kódy odeslány..."; }
        else
        {
            FrmDialog f1 = new FrmDialog(conf, "Chyba při odesílání",
                "Některé čárové kódy se nepodařilo odeslat.", 2);
            f1.ShowDialog();
            f1.Dispose();
        }

        updateLast();

        clear();
    }

    private void FrmOffline_Load(object sender, EventArgs e)
    {
        this.Location = conf.corner;
        // Making the form visible and pumping events first lets the screen paint before the long
        // full sync blocks the UI thread.
        this.Visible = true;
        Refresh();
        Application.DoEvents();
        if (isUpdate) { btnCommUpdateAll_Click(null,null); isUpdate=false; }
    }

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
            btnBack = new System.Windows.Forms.Button();
            label1 = new System.Windows.Forms.LinkLabel();
            label9 = new System.Windows.Forms.Label();
            btnCommSendSlips = new System.Windows.Forms.Button();
            lbCommPosition = new System.Windows.Forms.Label();
            lbCommOperation = new System.Windows.Forms.Label();
            pbCommOperation = new System.Windows.Forms.ProgressBar();
            btnCommUpdateAll = new System.Windows.Forms.Button();
            lbCommLastFull = new System.Windows.Forms.Label();
            label26 = new System.Windows.Forms.Label();
            lbPokus = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnBack
            // 
            btnBack.BackColor = Color.LightCoral;
            btnBack.Font = new System.Drawing.Font("Tahoma", 10, (System.Drawing.FontStyle.Bold));
            btnBack.Location = new System.Drawing.Point(3, 269);
            btnBack.Name = "btnBack";
            btnBack.Size = new System.Drawing.Size(63, 30);
            btnBack.TabIndex = 14;
            btnBack.Text = "< Zpět";
            btnBack.Click += new System.EventHandler(btnBack_Click);
            // 
            // label1
            // 
            label1.BackColor = System.Drawing.Color.Black;
            label1.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            label1.ForeColor = System.Drawing.Color.White;
            label1.Location = new System.Drawing.Point(0, 303);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(240, 17);
            label1.TabIndex = 0;
            label1.Text = "MelveTro - RalleZa s.r.o. (c) 2016";
            label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label9
            // 
            this.label9.BackColor = System.Drawing.Color.Black;
            this.label9.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.label9.ForeColor = System.Drawing.Color.White;
            this.label9.Location = new System.Drawing.Point(0, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(240, 20);
            this.label9.Text = "Synchronizace";
            this.label9.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // btnCommSendSlips
            // 
            btnCommSendSlips.BackColor = Color.LightGreen;
            btnCommSendSlips.Font = new System.Drawing.Font("Tahoma", 10, (System.Drawing.FontStyle.Bold));
            btnCommSendSlips.Location = new System.Drawing.Point(3, 156);
            btnCommSendSlips.Name = "btnCommSendSlips";
            btnCommSendSlips.Size = new System.Drawing.Size(232, 25);
            btnCommSendSlips.TabIndex = 40;
            btnCommSendSlips.Text = "Odeslat záznamy";
            btnCommSendSlips.Visible = false;
            btnCommSendSlips.Click += new System.EventHandler(btnCommSendSlips_Click);
            // 
            // lbCommPosition
            // 
            this.lbCommPosition.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.lbCommPosition.Location = new System.Drawing.Point(110, 236);
            this.lbCommPosition.Name = "lbCommPosition";
            this.lbCommPosition.Size = new System.Drawing.Size(126, 15);
            this.lbCommPosition.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lbCommOperation
            // 
            this.lbCommOperation.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.lbCommOperation.Location = new System.Drawing.Point(4, 196);
            this.lbCommOperation.Name = "lbCommOperation";
            this.lbCommOperation.Size = new System.Drawing.Size(232, 15);
            this.lbCommOperation.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // pbCommOperation
            // 
            this.pbCommOperation.Location = new System.Drawing.Point(3, 213);
            this.pbCommOperation.Name = "pbCommOperation";
            this.pbCommOperation.Size = new System.Drawing.Size(234, 20);
            // 
            // btnCommUpdateAll
            // 
            btnCommUpdateAll.BackColor = Color.LightSteelBlue;
            btnCommUpdateAll.Font = new System.Drawing.Font("Tahoma", 10, (System.Drawing.FontStyle.Bold));
            btnCommUpdateAll.Location = new System.Drawing.Point(3, 78);
            btnCommUpdateAll.Name = "btnCommUpdateAll";
            btnCommUpdateAll.Size = new System.Drawing.Size(232, 25);
            btnCommUpdateAll.TabIndex = 9;
            btnCommUpdateAll.Text = "Kompletní synchronizace dat";
            btnCommUpdateAll.Click += new System.EventHandler(btnCommUpdateAll_Click);
            // 
            // lbCommLastFull
            // 
            this.lbCommLastFull.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lbCommLastFull.Location = new System.Drawing.Point(2, 51);
            this.lbCommLastFull.Name = "lbCommLastFull";
            this.lbCommLastFull.Size = new System.Drawing.Size(172, 15);
            this.lbCommLastFull.Text = "-";
            // 
            // label26
            // 
            this.label26.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.label26.Location = new System.Drawing.Point(3, 28);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(233, 15);
            this.label26.Text = "Poslední aktualizace dat ze serveru:";
            // 
            // lbPokus
            //
            this.lbPokus.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.lbPokus.Location = new System.Drawing.Point(4, 236);
            this.lbPokus.Name = "lbPokus";
            this.lbPokus.Size = new System.Drawing.Size(100, 15);
            this.lbPokus.TextAlign = System.Drawing.ContentAlignment.TopRight;

            //-----

            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.ControlBox = false;
            this.Controls.Add(lbPokus);
            this.Controls.Add(lbCommPosition);
            this.Controls.Add(btnCommSendSlips);
            this.Controls.Add(lbCommOperation);
            this.Controls.Add(label26);
            this.Controls.Add(label1);
            this.Controls.Add(pbCommOperation);
            this.Controls.Add(label9);
            this.Controls.Add(btnBack);
            this.Controls.Add(btnCommUpdateAll);
            this.Controls.Add(lbCommLastFull);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmOffline";
            this.Text = "Tiskové úlohy";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(FrmOffline_Load);

            this.ResumeLayout(false);
    }
}//END Class FrmOffline
}//END Namespace
