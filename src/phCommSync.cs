/*
 * Sends one XML request to the ticket server and returns its parsed XML answer, or builds that
 * answer from the two local databases when offline is set. Requests are flat element trees made by
 * convertToXml; getResponseXML picks the path, getResponseOnline does the TCP exchange with up to
 * three tries, and answerOffline dispatches EVENTS, STATS and ASKTICKET. askTicket applies the
 * ticket rules against the static database and records passages in the documents database, then
 * appends stats. checkDll and performFullSync use request to fetch program files and a new static
 * database, showing progress on the controls they are given. The shared Configuration supplies the
 * server address, file paths and the cached ticket total.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using ICSharpCode.SharpZipLib.Zip;

namespace MelveTro
{
    /// <summary>
    /// Talks to the ticket server: one XML request over TCP, one XML answer. Offline, the
    /// answers come from the local databases instead.
    /// </summary>
    public class phCommSync
    {
        /// <summary>
        /// Shared settings: server address and port, file paths, and the ticket total that stats
        /// caches.
        /// </summary>
        Configuration conf;
        /// <summary>
        /// When true, getResponseXML answers from the databases and opens no socket;
        /// getResponseOnline does not look at it.
        /// </summary>
        public bool offline = false;
        /// <summary>
        /// Tickets and events (VSTUPENKY, AKCE); this class reads it and never writes it.
        /// </summary>
        public ODBCinterface oiStatic;
        /// <summary>
        /// Ticket states (Stavy) and the passage log (Log), written by askTicket.
        /// </summary>
        public ODBCinterface oiDoklady;
        // a server that does not answer within this time has failed
        const int timeout = 5000;

        public phCommSync(Configuration conf)
        {
            this.conf = conf;
        }

        /// <summary>
        /// &lt;root&gt;&lt;KEY&gt;value&lt;/KEY&gt;...&lt;/root&gt;
        /// </summary>
        public string convertToXml(string root, Dictionary<string, string> d)
        {
            XmlDocument doc = new XmlDocument();
            // The document itself is the parent, so root becomes the document element; for
            // example, REQUEST with TASK=CONFIG gives <REQUEST><TASK>CONFIG</TASK></REQUEST>.
            addElement(doc, doc, root, d);
            return doc.OuterXml;
        }

        static XmlElement addElement(XmlDocument doc, XmlNode parent, string name, Dictionary<string, string> d)
        {
            XmlElement e = doc.CreateElement(name);
            foreach (KeyValuePair<string, string> kv in d)
            {
                // AppendChild returns the new child, so its text is set in the same step; special
                // characters are escaped when OuterXml is written.
                e.AppendChild(doc.CreateElement(kv.Key)).InnerText = kv.Value;
            }
            parent.AppendChild(e);
            return e;
        }

        /// <summary>
        /// retry: a failed request may be sent again (never for a passage).
        /// </summary>
        public XmlDocument getResponseXML(string xml, bool retry)
        {
            // Offline answers ignore retry and show no progress.
            if (offline)
            {
                return answerOffline(xml);
            }
            return getResponseOnline(xml, retry, null, null, null);
        }

        /// <summary>
        /// The server's answer, or null when it could not be had. The attempts show on a
        /// FrmOffline that holds pb.
        /// </summary>
        public XmlDocument getResponseOnline(string xml, bool retry, ProgressBar pb, Label lbPos, Label lbOp)
        {
            // Try numbers show only when pb sits on an FrmOffline; lbPos still counts kilobytes
            // either way.
            FrmOffline fo = pb == null ? null : pb.FindForm() as FrmOffline;
            int tries = retry ? 3 : 1;
            try
            {
                // Each try stands alone: any exception inside it (address, connect, timeout, bad
                // XML) is swallowed and the next try starts.
                for (int pokus = 1; pokus <= tries; pokus++)
                {
                    // One second between tries; with retry and a server whose connects time out,
                    // the call can take about 3 × 5 s + 2 s = 17 s.
                    if (pokus > 1) { System.Threading.Thread.Sleep(1000); }
                    if (fo != null)
                    {
                        // Passes 0 on the first try and the try number on later ones.
                        fo.setPokus(pokus > 1 ? pokus : 0);
                        fo.keepAlive();
                    }
                    try
                    {
                        // connected without the thread pool, which Mono's system sounds can hold up
                        using (Socket client = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
                        {
                            // A non-blocking connect returns at once, so the wait is bounded by
                            // Poll below rather than by the system's connect timeout.
                            client.Blocking = false;
                            try
                            {
                                client.Connect(IPAddress.Parse(conf.pdaServerIP), conf.pdaServerPort);
                            }
                            catch (SocketException e)
                            {
                                // WouldBlock and InProgress only mean the connect has started; any
                                // other error fails this try.
                                if (e.SocketErrorCode != SocketError.WouldBlock && e.SocketErrorCode != SocketError.InProgress) { throw; }
                            }
                            // Poll takes microseconds: 5000 × 1000 gives 5 s for the socket to
                            // become writable, that is, connected.
                            if (!client.Poll(timeout * 1000, SelectMode.SelectWrite)) { throw new TimeoutException(); }
                            // Back to blocking for plain stream I/O, with 5 s limits on each send
                            // and receive.
                            client.Blocking = true;
                            client.ReceiveTimeout = client.SendTimeout = timeout;
                            NetworkStream s = new NetworkStream(client);
                            // Encoding.UTF8.GetBytes adds no byte order mark; the whole request
                            // goes out in one write.
                            byte[] b = Encoding.UTF8.GetBytes(xml);
                            s.Write(b, 0, b.Length);
                            // Closing the send side tells the server the request is complete; the
                            // answer is then read until the server closes its side and Read
                            // returns 0.
                            client.Shutdown(SocketShutdown.Send);
                            MemoryStream ms = new MemoryStream();
                            byte[] buf = new byte[65536];
                            int n;
                            while ((n = s.Read(buf, 0, buf.Length)) > 0)
                            {
                                ms.Write(buf, 0, n);
                                // Whole kilobytes: 150000 bytes read shows 146 kB.
                                if (lbPos != null) { lbPos.Text = (ms.Length / 1024) + " kB"; lbPos.Refresh(); }
                                if (fo != null) { fo.keepAlive(); }
                            }
                            XmlDocument doc = new XmlDocument();
                            // The whole answer is decoded and parsed at once; text that is not XML
                            // throws and counts as a failed try.
                            doc.LoadXml(Encoding.UTF8.GetString(ms.ToArray()));
                            return doc;
                        }
                    }
                    catch
                    {
                    }
                }
                return null;
            }
            finally
            {
                // Clears the try display on every way out, whether a document or null comes back.
                if (fo != null) { fo.setPokus(0); }
            }
        }

        /// <summary>
        /// True when the answer's STATE says OK.
        /// </summary>
        public bool getState(XmlDocument doc)
        {
            // A missing STATE reads as empty and so counts as failure.
            return conf.getValue(doc.DocumentElement, "STATE") == "OK";
        }

        /// <summary>
        /// The answer from the local databases: EVENTS, STATS and ASKTICKET; null for any other
        /// request or when a database cannot be read.
        /// </summary>
        XmlDocument answerOffline(string xml)
        {
            // A request that is not XML throws here, outside the try below, to the caller.
            XmlDocument req = new XmlDocument();
            req.LoadXml(xml);
            XmlNode r = req.DocumentElement;
            // A missing or non-numeric ID_AKCE reads as 0.
            int idAkce = conf.getValueInt(r, "ID_AKCE");
            XmlDocument doc = new XmlDocument();
            Dictionary<string, string> d = new Dictionary<string, string>();
            // Every offline answer that is returned says OK; failures come back as null instead.
            d.Add("STATE", "OK");
            XmlElement root = addElement(doc, doc, "RESPONSE", d);
            try
            {
                switch (conf.getValue(r, "TASK"))
                {
                    case "EVENTS":
                        // @p0 = -1 selects all events; the LEFT JOIN keeps events without tickets,
                        // whose count is 0.
                        string[,] a = oiStatic.execSQL("SELECT A.ID, A.IDS, count(V.CISLO) FROM AKCE A LEFT JOIN VSTUPENKY V ON V.ID_AKCE = A.ID WHERE A.ID = @p0 OR @p0 = -1 GROUP BY A.ID, A.IDS ORDER BY A.ID", idAkce);
                        for (int i = 0; i < a.GetLength(0); i++)
                        {
                            d = new Dictionary<string, string>();
                            d.Add("ID", a[i, 0]);
                            d.Add("IDS", a[i, 1]);
                            d.Add("POCET", a[i, 2]);
                            addElement(doc, root, "EVENT", d);
                        }
                        break;
                    case "STATS":
                        addElement(doc, root, "STAT", stats(idAkce, new Dictionary<string, string>()));
                        break;
                    case "ASKTICKET":
                        // The action comes from AKCE and the event filter from ID_AKCE; an unknown
                        // ticket gives a RESPONSE without a TICKET element.
                        d = askTicket(conf.getValue(r, "CISLO"), conf.getValueInt(r, "AKCE"), idAkce);
                        if (d != null) { addElement(doc, root, "TICKET", d); }
                        break;
                    default:
                        // An unknown task gives null, the same result as an unreachable server.
                        return null;
                }
            }
            catch
            {
                // Any database or parse error drops the whole answer, including elements already
                // added.
                return null;
            }
            return doc;
        }

        /// <summary>
        /// Inside now and all tickets of the event (-1 = of all events). The total is counted
        /// once and kept until conf.refreshCelkem.
        /// </summary>
        Dictionary<string, string> stats(int idAkce, Dictionary<string, string> d)
        {
            // -1 marks the cache empty; the total is counted with this call's idAkce and reused
            // until refreshCelkem sets -1 again.
            if (conf.celkemVstupenek < 0)
            {
                conf.celkemVstupenek = int.Parse(oiStatic.execSQLone("SELECT count(*) FROM VSTUPENKY WHERE ID_AKCE = @p0 OR @p0 = -1", "0", idAkce));
            }
            // Inside means STAV 1 with at least one Log row, the same rule askTicket uses for a
            // history; this list spans all events.
            string[,] uvnitr = oiDoklady.execSQL("SELECT CISLO FROM Stavy WHERE STAV = 1 AND CISLO IN (SELECT CISLO FROM Log)");
            int nyni = 0;
            for (int i = 0; i < uvnitr.GetLength(0); i++)
            {
                // With an event filter each inside ticket costs one lookup; for example 3 inside
                // with 2 of them in event 5 gives NYNIVSTUPENEK 2.
                if (idAkce == -1 || oiStatic.execSQLone("SELECT count(*) FROM VSTUPENKY WHERE CISLO = @p0 AND ID_AKCE = @p1", "0", uvnitr[i, 0], idAkce) != "0") { nyni++; }
            }
            d.Add("CELKEMVSTUPENEK", conf.celkemVstupenek.ToString());
            d.Add("NYNIVSTUPENEK", nyni.ToString());
            return d;
        }

        /// <summary>
        /// A NULL from execSQL becomes the given default; other text must match DateFormat or
        /// ParseExact throws.
        /// </summary>
        static DateTime date(string s, DateTime empty)
        {
            return s == null ? empty : DateTime.ParseExact(s, Configuration.DateFormat, CultureInfo.InvariantCulture);
        }

        static string text(DateTime d)
        {
            return d.ToString(Configuration.DateFormat, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The ticket rules. akce: 1 entry, 2 exit, 3 query (records nothing). A ticket's
        /// passages count only while both its state (Stavy) and its log (Log) are kept, so
        /// emptying either table makes it usable again. Null for an unknown ticket.
        /// </summary>
        Dictionary<string, string> askTicket(string cislo, int akce, int idAkce)
        {
            Dictionary<string, string> d = new Dictionary<string, string>();
            string[,] t = oiStatic.execSQL("SELECT ID_AKCE, PLATOD, PLATDO, POCET, OPAKOVANI, POZN1, POZN2 FROM VSTUPENKY WHERE CISLO = @p0", cislo);
            if (t.GetLength(0) == 0) { return null; }
            // A ticket of another event gets only ALERT -1: no stats and no recorded passage.
            if (idAkce != -1 && int.Parse(t[0, 0]) != idAkce)
            {
                d.Add("ALERT", "-1");
                return d;
            }
            DateTime platod = date(t[0, 1], DateTime.MinValue);
            DateTime platdo = date(t[0, 2], DateTime.MaxValue);
            // POCET and OPAKOVANI must hold integers; a NULL makes int.Parse throw, which
            // answerOffline turns into null.
            int pocet = int.Parse(t[0, 3]);
            int opakovani = int.Parse(t[0, 4]);
            // -1 means the ticket has no Stavy row.
            int stav = int.Parse(oiDoklady.execSQLone("SELECT STAV FROM Stavy WHERE CISLO = @p0", "-1", cislo));
            string[,] log = oiDoklady.execSQL("SELECT AKCE, DATUM FROM Log WHERE CISLO = @p0 ORDER BY DATUM", cislo);
            // A Stavy row without Log rows, or Log rows without a Stavy row, count as no history.
            bool drive = stav != -1 && log.GetLength(0) > 0;
            int vstupy = 0;
            bool dnes = false;
            // Only entries (AKCE 1) count: vstupy is the number of past entries, dnes whether any
            // of them was today.
            for (int i = 0; drive && i < log.GetLength(0); i++)
            {
                if (log[i, 0] != "1") { continue; }
                vstupy++;
                dnes |= date(log[i, 1], DateTime.MinValue).Date == DateTime.Today;
            }
            if (!drive) { stav = 0; }
            DateTime now = DateTime.Now;
            // Both ends are inclusive; a NULL bound is open, through MinValue or MaxValue.
            bool platna = now >= platod && now <= platdo;
            int alert;
            // Checked in order: an exit gives 5 when inside, else 4; then invalid gives 6; then
            // multi-entry tickets give 8 while entries < POCET (POCET 3 with 2 entries gives 8,
            // with 3 gives 9); then a single ticket gives 2 when unused, 1 when inside, and after
            // an exit 0 for OPAKOVANI 0, 7 for OPAKOVANI 2 with an entry today, else 3.
            if (akce == 2) { alert = stav == 1 ? 5 : 4; }
            else if (!platna) { alert = 6; }
            else if (pocet > 1) { alert = vstupy >= pocet ? 9 : 8; }
            else if (stav == 0) { alert = 2; }
            else if (stav == 1) { alert = 1; }
            else if (opakovani == 0) { alert = 0; }
            else if (opakovani == 2 && dnes) { alert = 7; }
            else { alert = 3; }
            d.Add("ALERT", alert.ToString());
            // Time of the latest logged passage, read before this one is recorded.
            d.Add("POSLEDNI", drive ? log[log.GetLength(0) - 1, 1] : "");
            // Only alerts 2, 3, 5 and 8 let the passage through and get recorded, and a query
            // records nothing; for example an entry on an unused ticket gives 2, stores STAV 1 and
            // logs the entry.
            if (akce != 3 && conf.isIN(alert, "2,3,5,8"))
            {
                // an entry (1) puts the ticket inside (1), an exit (2) outside (2)
                stav = akce;
                // Without a history, leftover Log rows are cleared first so they do not join the
                // new history.
                if (!drive) { oiDoklady.updSQL("DELETE FROM Log WHERE CISLO = @p0", cislo); }
                // Update first; zero rows changed means there is no Stavy row yet, so one is
                // inserted.
                if (oiDoklady.updSQL("UPDATE Stavy SET STAV = @p1 WHERE CISLO = @p0", cislo, stav) == 0)
                {
                    oiDoklady.updSQL("INSERT INTO Stavy (CISLO, STAV) VALUES (@p0, @p1)", cislo, stav);
                }
                oiDoklady.updSQL("INSERT INTO Log (CISLO, AKCE, DATUM) VALUES (@p0, @p1, @p2)", cislo, akce, now);
            }
            // The new state after a recorded passage, otherwise the old one (0 for no history).
            d.Add("STAV", stav.ToString());
            // Whether the ticket has any validity bound at all.
            d.Add("PLATNOST", (t[0, 1] != null || t[0, 2] != null).ToString());
            d.Add("PLATOD", text(platod));
            d.Add("PLATDO", text(platdo));
            d.Add("PLATNA", platna.ToString());
            d.Add("POZN1", t[0, 5] ?? "");
            d.Add("POZN2", t[0, 6] ?? "");
            // Past entries plus this passage; an exit adds nothing, while a query adds one even
            // though nothing is recorded.
            d.Add("TENTO", (vstupy + (akce == 2 ? 0 : 1)).ToString());
            d.Add("CELKEM", pocet.ToString());
            // Stats come last, so NYNIVSTUPENEK already reflects a passage recorded above.
            return stats(idAkce, d);
        }

        /// <summary>
        /// Always retries; no answer or a STATE other than OK gives null, so callers check only for
        /// null.
        /// </summary>
        XmlDocument request(string task, string name, ProgressBar pb, Label lbPos, Label lbOp)
        {
            Dictionary<string, string> d = new Dictionary<string, string>();
            d.Add("TASK", task);
            if (name != null) { d.Add("NAME", name); }
            XmlDocument doc = getResponseOnline(convertToXml("REQUEST", d), true, pb, lbPos, lbOp);
            return doc != null && getState(doc) ? doc : null;
        }

        /// <summary>
        /// Downloads into the program's folder the server's files that are missing there or of
        /// another size.
        /// </summary>
        public void checkDll(ProgressBar pb, Label lbPos, Label lbOp)
        {
            lbOp.Text = "Kontroluji soubory aplikace...";
            lbOp.Refresh();
            XmlDocument doc = request("DLLLIST", null, pb, lbPos, lbOp);
            if (doc == null) { return; }
            // FILE elements at any depth of the answer.
            XmlNodeList files = doc.GetElementsByTagName("FILE");
            pb.Maximum = files.Count;
            for (int i = 0; i < files.Count; i++)
            {
                pb.Value = i;
                lbPos.Text = i + "/" + files.Count;
                lbPos.Refresh();
                // GetFileName drops any folder from the server's name, and startPath is joined by
                // plain concatenation, so it has to end with a separator.
                string name = Path.GetFileName(conf.getValue(files[i], "NAME"));
                string path = conf.startPath + name;
                // A file whose size matches SIZE as text is kept: 12345 bytes matches SIZE 12345,
                // and contents are not compared.
                if (File.Exists(path) && new FileInfo(path).Length.ToString() == conf.getValue(files[i], "SIZE")) { continue; }
                lbOp.Text = "Stahuji " + name;
                lbOp.Refresh();
                XmlDocument f = request("GETFILE", name, pb, lbPos, lbOp);
                // A failed download leaves the old copy and the loop moves on; DATA that is not
                // valid base64 throws out of checkDll.
                if (f != null) { File.WriteAllBytes(path, Convert.FromBase64String(conf.getValue(f.DocumentElement, "DATA"))); }
            }
            pb.Value = 0;
        }

        /// <summary>
        /// The server's data set replaces the static database. False on any failure, and the
        /// old file stays as it was.
        /// </summary>
        public bool performFullSync(ProgressBar pb, Label lbPos, Label lbOp)
        {
            lbOp.Text = "Stahuji data ze serveru...";
            lbOp.Refresh();
            XmlDocument doc = request("FULLSYNC", null, pb, lbPos, lbOp);
            if (doc == null) { return false; }
            // The data are written beside the old file first, so the old database is replaced only
            // after the new file is complete.
            string tmp = conf.staticFile + ".new";
            try
            {
                lbOp.Text = "Ukládám data...";
                lbOp.Refresh();
                using (ZipInputStream zip = new ZipInputStream(new MemoryStream(Convert.FromBase64String(conf.getValue(doc.DocumentElement, "DATA")))))
                using (FileStream fs = new FileStream(tmp, FileMode.Create))
                {
                    // Only the first entry of the archive is read.
                    ZipEntry e = zip.GetNextEntry();
                    // Entry size in kB, at least 1 so the bar has a range; an unknown size of -1
                    // also gives 1.
                    pb.Maximum = (int)Math.Max(1, e.Size / 1024);
                    byte[] buf = new byte[65536];
                    int n;
                    while ((n = zip.Read(buf, 0, buf.Length)) > 0)
                    {
                        fs.Write(buf, 0, n);
                        // Capped at Maximum, since more data can arrive than the size announced.
                        pb.Value = (int)Math.Min(pb.Maximum, fs.Length / 1024);
                        lbPos.Text = (fs.Length / 1024) + " kB";
                        lbPos.Refresh();
                    }
                }
                // Runs only after the using blocks have finished writing and closed the new file.
                File.Delete(conf.staticFile);
                File.Move(tmp, conf.staticFile);
                return true;
            }
            catch
            {
                // The partial new file is removed.
                File.Delete(tmp);
                return false;
            }
        }
    }
}
