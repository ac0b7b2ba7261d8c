/*
 * Keeps a small XML record of a declaration submission and brings its status up to date from the
 * e-Deklaracje gateway. SaveUpoDataToXml wraps the reference id, status code and status text from
 * a send reply in a SOAP-style envelope and saves it under the UPO folder. Later, CheckState
 * reloads such a file and, unless its Status reads "200", asks the service for the UPO by that
 * reference id. It then overwrites Status and StatusOpis and saves to a second path. The service
 * client and request objects are static, so every instance shares them.
 */
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using Microsoft.Xades;
using Cynotra.e_DeklaracjeServiceReference;
using SXD = System.Xml;
using System.Security.Cryptography.Xml;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Xml.Serialization;

namespace Cynotra
{
    class ReturnUPO
    {
        XNamespace soapNamespace = "http://schemas.xmlsoap.org/soap/envelope/";
        XNamespace nameSpace2 = "ns:refId";
        XNamespace gatewayNamespace = "https://bramka.e-deklaracje.mf.gov.pl/xsd";
        XNamespace ns = "ns";

        /// <summary>
        /// Built from the "UslugiUBDPort" endpoint entry in the application configuration; one
        /// client serves all instances.
        /// </summary>
        static UslugiUBDClient e_dek =
            new UslugiUBDClient("UslugiUBDPort");
        static DokumentPytanie dokPyt1 = new DokumentPytanie();
        /// <summary>
        /// Reused between calls, and CheckState overwrites its NumerReferencyjny before each
        /// PobierzUpo call.
        /// </summary>
        static PobierzUpoPytanie pobUpo1 = new PobierzUpoPytanie();
        public void SaveUpoDataToXml(DokumentOdpowiedz answer, string deklaracja)
        {
            //klasa XML savera
            XDocument upoAnswerXml = new XDocument(

                        //nagłowek XML
                          new XDeclaration("1.0", "UTF-8", "")
                        , new XElement(soapNamespace + "Envelope"
                            , new XAttribute(XNamespace.Xmlns + "soapenv", soapNamespace)
                        , new XElement(soapNamespace + "Body", new XElement(gatewayNamespace + "sendDocumentResponse"
                                , new XAttribute(XNamespace.Xmlns + "ns", gatewayNamespace)
                                , new XElement(gatewayNamespace + "refId", answer.refId)
                                , new XElement(gatewayNamespace + "Status", answer.status.ToString())
                                , new XElement(gatewayNamespace + "StatusOpis", answer.statusOpis)

                        ))));

            var upoFilePath = string.Format(@"{0}\{1}", SettingsDeklaracje.Default.upoPath, deklaracja + ".upo");
            upoAnswerXml.Save(upoFilePath);
        }
        public void CheckState(string plikUpoXml, string jakoPlikUpoXml)
        {
            //załaduj plikupo
            //zczytuje status upo
            XDocument upoAnswerXml = XDocument.Load(plikUpoXml);

            // Any value other than "200", including "błąd" from a failed read, leads to a service
            // query.
            if (TakeStatus(upoAnswerXml) == "200")
            {
                //jest status 200
            }
            else
            {
                pobUpo1.NumerReferencyjny = TakeRefId(upoAnswerXml);
                PobierzUpoOdpowiedz answer = e_dek.PobierzUpo(pobUpo1);
                upoAnswerXml = UpdateUpoDataXml(answer, upoAnswerXml);
                upoAnswerXml.Save(jakoPlikUpoXml);
            }
        }
        string TakeStatus(XDocument documentXml)
        {
            // SingleOrDefault throws on two matches, and a missing element gives null, whose
            // ToString throws, so both cases return "błąd".
            try
            {
                // The element is matched by local name, so it is found whatever namespace or
                // prefix it carries.
                var stat = from p in documentXml.Descendants()
                           where p.Name.LocalName == "Status"
                           select p.Value;
                var status = stat.SingleOrDefault();
                return status.ToString();
            }
            catch { return "błąd"; }
        }
        string TakeRefId(XDocument documentXml)
        {
            try
            {
                var refid = from p in documentXml.Descendants()
                            where p.Name.LocalName == "refId"
                            select p.Value;
                var refId = refid.SingleOrDefault();
                return refId.ToString();
            }
            catch { return "błąd"; }
        }
        XDocument UpdateUpoDataXml(PobierzUpoOdpowiedz answer, XDocument documentXml)
        {
            // If Status is found but StatusOpis is missing, the catch returns the document with
            // only Status changed.
            try
            {
                var stat = from p in documentXml.Descendants()
                           where p.Name.LocalName == "Status"
                           select p;
                var status = stat.SingleOrDefault();
                status.Value = answer.Status.ToString();

                var opis = from p in documentXml.Descendants()
                           where p.Name.LocalName == "StatusOpis"
                           select p;
                var statusOpis = opis.SingleOrDefault();
                // A null description becomes an empty element rather than an error.
                statusOpis.Value = answer.StatusOpis ?? "";

                return documentXml;
            }
            catch
            {
                return documentXml;
            }
        }

    }
}
