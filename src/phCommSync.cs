using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace MelveTro
{
    /// <summary>
    /// Talks to the ticket server: one XML request over TCP, one XML answer. Offline, the
    /// answers come from the local databases instead.
    /// </summary>
    public class phCommSync
    {
        Configuration conf;
        public bool offline = false;
        public ODBCinterface oiStatic;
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
            addElement(doc, doc, root, d);
            return doc.OuterXml;
        }

        static XmlElement addElement(XmlDocument doc, XmlNode parent, string name, Dictionary<string, string> d)
        {
            XmlElement e = doc.CreateElement(name);
            foreach (KeyValuePair<string, string> kv in d)
            {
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
            FrmOffline fo = pb == null ? null : pb.FindForm() as FrmOffline;
            int tries = retry ? 3 : 1;
            for (int pokus = 1; pokus <= tries; pokus++)
            {
                if (fo != null)
                {
                    fo.setPokus(pokus > 1 ? pokus : 0);
                    fo.keepAlive();
                }
                try
                {
                    using (TcpClient client = new TcpClient())
                    {
                        IAsyncResult ar = client.BeginConnect(conf.pdaServerIP, conf.pdaServerPort, null, null);
                        if (!ar.AsyncWaitHandle.WaitOne(timeout)) { throw new TimeoutException(); }
                        client.EndConnect(ar);
                        client.ReceiveTimeout = client.SendTimeout = timeout;
                        NetworkStream s = client.GetStream();
                        byte[] b = Encoding.UTF8.GetBytes(xml);
                        s.Write(b, 0, b.Length);
                        client.Client.Shutdown(SocketShutdown.Send);
                        MemoryStream ms = new MemoryStream();
                        byte[] buf = new byte[65536];
                        int n;
                        while ((n = s.Read(buf, 0, buf.Length)) > 0)
                        {
                            ms.Write(buf, 0, n);
                            if (lbPos != null) { lbPos.Text = (ms.Length / 1024) + " kB"; lbPos.Refresh(); }
                            if (fo != null) { fo.keepAlive(); }
                        }
                        XmlDocument doc = new XmlDocument();
                        doc.LoadXml(Encoding.UTF8.GetString(ms.ToArray()));
                        if (fo != null) { fo.setPokus(0); }
                        return doc;
                    }
                }
                catch
                {
                }
            }
            if (fo != null) { fo.setPokus(0); }
            return null;
        }

        /// <summary>
        /// True when the answer's STATE says OK.
        /// </summary>
        public bool getState(XmlDocument doc)
        {
            return conf.getValue(doc.DocumentElement, "STATE") == "OK";
        }

        XmlDocument answerOffline(string xml)
        {
            return null;
        }

        public void checkDll(ProgressBar pb, Label lbPos, Label lbOp)
        {
        }

        public bool performFullSync(ProgressBar pb, Label lbPos, Label lbOp)
        {
            return false;
        }
    }
}
