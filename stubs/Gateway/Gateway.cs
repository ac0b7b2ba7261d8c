// Stand-in for the e-Deklaracje document gateway (SOAP 1.1 service UslugiUBD), a server that can't
// be had here. It answers the three operations that the client calls, checks each document it is
// sent and keeps the verdicts in memory for PobierzUpo. Started with the endpoint address that
// App.config names: mono Gateway.exe http://127.0.0.1:8731/UslugiUBD
using System;
using System.Collections.Concurrent;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Linq;

namespace Gateway
{
    public class Document
    {
        public byte[] Data;
        public DateTime Received;
        public string Nip;
        public int Status;
        public string StatusOpis;
    }

    public class Gateway
    {
        static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        static readonly XNamespace Ubd = "http://www.mf.gov.pl/schematy/DI/UslugiUBD/2013/11/05";
        static readonly XNamespace Podpis = "http://e-deklaracje.mf.gov.pl/Repozytorium/Definicje/Podpis/";

        /// <summary>What was sent, by refId.</summary>
        public readonly ConcurrentDictionary<string, Document> Documents = new ConcurrentDictionary<string, Document>();
        readonly HttpListener listener = new HttpListener();

        static void Main(string[] args)
        {
            new Gateway(args[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        public Gateway(string address)
        {
            listener.Prefixes.Add(new Uri(address).GetLeftPart(UriPartial.Authority) + "/");
            listener.Start();
            new Thread(() => { while (true) Answer(listener.GetContext()); }) { IsBackground = true }.Start();
        }

        void Answer(HttpListenerContext context)
        {
            XElement answer;
            try
            {
                XElement question = XDocument.Load(context.Request.InputStream).Root.Element(Soap + "Body").Elements().First();
                switch (context.Request.Headers["SOAPAction"].Trim('"'))
                {
                    case "urn:WyslijNiepodpisanyDokumentZbiorczy":
                        answer = Receive("WyslijNiepodpisanyDokumentZbiorczyOdpowiedz", question, CheckUnsigned);
                        break;
                    case "urn:WyslijDokumentZbiorczy":
                        answer = Receive("WyslijDokumentZbiorczyOdpowiedz", question, CheckSigned);
                        break;
                    case "urn:PobierzUpo":
                        answer = PobierzUpo((string)question.Element(Ubd + "NumerReferencyjny"));
                        break;
                    default:
                        throw new InvalidOperationException("Nieznana operacja");
                }
            }
            catch (Exception error)
            {
                context.Response.StatusCode = 500;
                answer = new XElement(Soap + "Fault", new XElement("faultcode", "soapenv:Server"), new XElement("faultstring", error.Message));
            }
            byte[] reply = Encoding.UTF8.GetBytes(new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soapenv", Soap), new XElement(Soap + "Body", answer)).ToString());
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.OutputStream.Write(reply, 0, reply.Length);
            context.Response.Close();
        }

        /// <summary>
        /// Gives the document a new refId and answers 301; the check's verdict is kept for PobierzUpo.
        /// </summary>
        XElement Receive(string answerName, XElement question, Func<Document, string> check)
        {
            Document document = new Document { Data = Convert.FromBase64String((string)question.Element(Ubd + "Dokument")), Received = DateTime.Now };
            string failure;
            try
            {
                failure = check(document);
            }
            catch (Exception error)
            {
                failure = "Dokument nieprawidłowy: " + error.Message;
            }
            // The real service works on the document after it has answered 301, but this stub
            // reaches its verdict during the send and keeps it only in the in-memory Documents, so
            // the first PobierzUpo already gets 200 or 400, and every refId is lost when the
            // process ends.
            document.Status = failure == null ? 200 : 400;
            document.StatusOpis = failure ?? "Przetwarzanie dokumentu zakończone poprawnie, pobierz UPO";
            string refId = Guid.NewGuid().ToString("N");
            Documents[refId] = document;
            return new XElement(Ubd + answerName,
                new XElement(Ubd + "refId", refId),
                new XElement(Ubd + "status", 301),
                new XElement(Ubd + "statusOpis", "Dokument w trakcie przetwarzania, sprawdź wynik następnej weryfikacji dokumentu"));
        }

        /// <summary>A PodpisDaneAutoryzujace document: authorising data and the declaration, or a zip of it.</summary>
        static string CheckUnsigned(Document document)
        {
            XElement root = XDocument.Load(new MemoryStream(document.Data)).Root;
            if (root.Name != Podpis + "PodpisDaneAutoryzujace") return "Brak PodpisDaneAutoryzujace";
            // Only the presence of the authorising fields is checked here, so any non-empty values
            // pass; the real service also compares them, Kwota included, with its own taxpayer
            // records.
            foreach (string name in new[] { "NIP", "ImiePierwsze", "Nazwisko", "DataUrodzenia", "Kwota" })
            {
                if (string.IsNullOrEmpty((string)root.Element(Podpis + name))) return "Brak danych autoryzujących: " + name;
            }
            byte[] inner = Convert.FromBase64String((string)root.Element(Podpis + "Dokument"));
            if (!string.Equals(Hex(MD5.Create().ComputeHash(inner)), (string)root.Element(Podpis + "SkrotDokumentu"), StringComparison.OrdinalIgnoreCase))
                return "Skrót dokumentu niezgodny z dokumentem";
            document.Nip = DeclarationNip(inner);
            if (document.Nip == null) return "Dokument nie zawiera deklaracji";
            if (document.Nip != (string)root.Element(Podpis + "NIP")) return "NIP deklaracji inny niż NIP danych autoryzujących";
            return null;
        }

        /// <summary>
        /// A signed XML file: a valid ds:Signature and, signed with it, the declaration itself or a
        /// ds:Object holding the declaration or a zip of it in Base64.
        /// </summary>
        static string CheckSigned(Document document)
        {
            XmlDocument xml = new XmlDocument { PreserveWhitespace = true };
            xml.Load(new MemoryStream(document.Data));
            XmlElement signature = (XmlElement)xml.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl)[0];
            if (signature == null) return "Brak podpisu XML";
            SignedXml signedXml = new SignedXml(xml);
            signedXml.LoadXml(signature);
            if (!signedXml.CheckSignature()) return "Podpis nieprawidłowy";
            document.Nip = NipOf(XDocument.Parse(xml.OuterXml)) ?? signature.GetElementsByTagName("Object", SignedXml.XmlDsigNamespaceUrl)
                .Cast<XmlElement>().Select(o =>
                {
                    try { return DeclarationNip(Convert.FromBase64String(o.InnerText)); }
                    catch (FormatException) { return null; }
                }).FirstOrDefault(nip => nip != null);
            return document.Nip == null ? "Dokument nie zawiera deklaracji" : null;
        }

        XElement PobierzUpo(string refId)
        {
            Document document;
            if (!Documents.TryGetValue(refId, out document))
                return new XElement(Ubd + "PobierzUpoOdpowiedz", new XElement(Ubd + "Status", 300), new XElement(Ubd + "StatusOpis", "Brak dokumentu"));
            return new XElement(Ubd + "PobierzUpoOdpowiedz",
                document.Status != 200 ? null : new XElement(Ubd + "Upo", new XElement("Potwierdzenie",
                    new XElement("NumerReferencyjny", refId),
                    new XElement("NIP", document.Nip),
                    new XElement("SkrotDokumentu", Hex(SHA256.Create().ComputeHash(document.Data))),
                    new XElement("DataWplyniecia", document.Received.ToString("s"))).ToString()),
                new XElement(Ubd + "Status", document.Status),
                new XElement(Ubd + "StatusOpis", document.StatusOpis));
        }

        /// <summary>The Podmiot1 NIP of a declaration, or of the first one in a zip; null if there is none.</summary>
        static string DeclarationNip(byte[] data)
        {
            try
            {
                if (data.Length > 1 && data[0] == 'P' && data[1] == 'K')
                {
                    using (ZipArchive zip = new ZipArchive(new MemoryStream(data)))
                        return zip.Entries.Select(entry => { using (Stream stream = entry.Open()) return NipOf(XDocument.Load(stream)); })
                            .FirstOrDefault(nip => nip != null);
                }
                return NipOf(XDocument.Load(new MemoryStream(data)));
            }
            catch (XmlException)
            {
                return null;
            }
        }

        static string NipOf(XDocument declaration)
        {
            return declaration.Descendants().Where(e => e.Name.LocalName == "Podmiot1").SelectMany(e => e.Descendants())
                .Where(e => e.Name.LocalName == "NIP").Select(e => e.Value).FirstOrDefault();
        }

        static string Hex(byte[] hash)
        {
            return BitConverter.ToString(hash).Replace("-", string.Empty);
        }
    }
}
