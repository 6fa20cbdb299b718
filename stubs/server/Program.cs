// Stand-in for the ticket server (a console program on a loopback port). It keeps its own
// static and states databases, made anew at every start from seed.sql and the states template;
// ticket, event and stats requests it answers with the client's own offline answering. The
// full sync sends the static database; the library check lists the files of FOLDER.
// Usage: TicketServer.exe PORT [FOLDER] [/onlyvstupy]
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Xml;
using ICSharpCode.SharpZipLib.Zip;
using MelveTro;

namespace TicketServer
{
    static class Program
    {
        static Configuration conf = new Configuration();
        static phCommSync pc = new phCommSync(conf);
        static bool onlyVstupy;
        static string folder;

        static void Main(string[] args)
        {
            int port = int.Parse(args[0]);
            onlyVstupy = Array.IndexOf(args, "/onlyvstupy") > 0;
            folder = args.Length > 1 && args[1] != "/onlyvstupy" ? args[1] : null;
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            string data = Path.Combine(Path.GetTempPath(), "ticketserver-" + port);
            Directory.CreateDirectory(data);
            conf.staticFile = Path.Combine(data, "static.sdf");
            conf.dokladyFile = Path.Combine(data, "stavy.sdf");
            File.Delete(conf.staticFile);
            File.Copy(Path.Combine(dir, "doklady.sdf"), conf.dokladyFile, true);
            pc.oiStatic = new ODBCinterface(conf.staticFile, true);
            foreach (string sql in File.ReadAllText(Path.Combine(dir, "seed.sql")).Split(';'))
            {
                if (sql.Trim() != "") { pc.oiStatic.updSQL(sql); }
            }
            pc.oiDoklady = new ODBCinterface(conf.dokladyFile, false);
            pc.offline = true;

            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("TicketServer: 127.0.0.1:" + port + ", data " + data);
            while (true)
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    NetworkStream s = client.GetStream();
                    string request = new StreamReader(s, Encoding.UTF8).ReadToEnd();
                    // a bare connection only asks whether the server is up
                    if (request == "") { continue; }
                    byte[] b = Encoding.UTF8.GetBytes(answer(request));
                    s.Write(b, 0, b.Length);
                }
            }
        }

        static string answer(string request)
        {
            Dictionary<string, string> d = new Dictionary<string, string>();
            d.Add("STATE", "OK");
            try
            {
                XmlDocument req = new XmlDocument();
                req.LoadXml(request);
                switch (conf.getValue(req.DocumentElement, "TASK"))
                {
                    case "CONFIG":
                        d.Add("ONLYVSTUPY", onlyVstupy ? "1" : "0");
                        return pc.convertToXml("RESPONSE", d);
                    case "FULLSYNC":
                        // the data set: the static database, stamped with now, zipped
                        pc.oiStatic.updSQL("UPDATE skonfig SET datum = @p0", DateTime.Now);
                        MemoryStream ms = new MemoryStream();
                        using (ZipOutputStream zip = new ZipOutputStream(ms))
                        {
                            zip.PutNextEntry(new ZipEntry("static.sdf"));
                            byte[] data = File.ReadAllBytes(conf.staticFile);
                            zip.Write(data, 0, data.Length);
                        }
                        d.Add("DATA", Convert.ToBase64String(ms.ToArray()));
                        return pc.convertToXml("RESPONSE", d);
                    case "DLLLIST":
                        // the files of the folder, each as <FILE><NAME/><SIZE/></FILE>
                        XmlDocument list = new XmlDocument();
                        list.LoadXml(pc.convertToXml("RESPONSE", d));
                        foreach (string f in folder == null ? new string[0] : Directory.GetFiles(folder))
                        {
                            Dictionary<string, string> file = new Dictionary<string, string>();
                            file.Add("NAME", Path.GetFileName(f));
                            file.Add("SIZE", new FileInfo(f).Length.ToString());
                            list.DocumentElement.InnerXml += pc.convertToXml("FILE", file);
                        }
                        return list.OuterXml;
                    case "GETFILE":
                        d.Add("DATA", Convert.ToBase64String(File.ReadAllBytes(Path.Combine(folder, Path.GetFileName(conf.getValue(req.DocumentElement, "NAME"))))));
                        return pc.convertToXml("RESPONSE", d);
                    default:
                        // each request may name another event
                        conf.refreshCelkem();
                        XmlDocument doc = pc.getResponseXML(request, false);
                        if (doc != null) { return doc.OuterXml; }
                        break;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            d["STATE"] = "ERROR";
            return pc.convertToXml("RESPONSE", d);
        }
    }
}
