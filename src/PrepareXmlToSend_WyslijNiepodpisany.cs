/*
 * Builds the authorisation envelope used to send a declaration without a signature. The taxpayer's
 * NIP, first name, surname and birth date are read from the declaration's Podmiot1 element, and
 * the amount comes from the caller. The declaration file is embedded as Base64 together with its
 * MD5 hash. The constructor does all reading at once, zipping the file first for the "Zbiorczy"
 * kind; WyslijNiepodpisanyDokument then assembles the XML from those fields.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Xml;
using System.Linq;
using System.Xml.Linq;

namespace Cynotra
{
    class PrepareXmlToSend_WyslijNiepodpisany:Deklaracje
    {
        private string NIP;
        private string Imie;
        private string Nazwisko;
        private string DataUrodzenia;
        private string Kwota;
        private string FunkcjaSkrotu;
        private string SkrotDokumentu;
        private string Dokument;

        private string Regon;
        private string PelnaNazwa;
  

        private string xmlPath;
        private string downloadXml;

        private XDocument xmlPit;

        /// <summary>
        /// Every element of the envelope is placed in this namespace.
        /// </summary>
        XNamespace nameSpace = "http://e-deklaracje.mf.gov.pl/Repozytorium/Definicje/Podpis/";

        public PrepareXmlToSend_WyslijNiepodpisany(string xmlPath, string kind, string amount)
        {

            this.xmlPath = xmlPath;

            TakeDataFromXML(kind,amount);

        }
        
        public XDocument WyslijNiepodpisanyDokument(string kind)
        {
            HashAlgorithm md5 = new MD5CryptoServiceProvider();
            
            // The hash is taken from xmlPath, which for "Zbiorczy" already points at temp.zip, so
            // it covers the same bytes as Dokument. GetHashFromFile gives uppercase hex without
            // dashes, e.g. bytes 0A 1B give "0A1B". A null field becomes an empty element.
            XDocument podpisDaneAutoryzujace = new XDocument(
                            new XDeclaration("1.0", "UTF-8", ""),
                            new XElement(nameSpace + "PodpisDaneAutoryzujace",
                                new XElement(nameSpace + "NIP", NIP),
                                new XElement(nameSpace + "ImiePierwsze", Imie),
                                new XElement(nameSpace + "Nazwisko", Nazwisko),
                                new XElement(nameSpace + "DataUrodzenia", DataUrodzenia),
                                new XElement(nameSpace + "Kwota", Kwota),
                                new XElement(nameSpace + "FunkcjaSkrotu", "MD5"),
                                new XElement(nameSpace + "SkrotDokumentu", GetHashFromFile(xmlPath, md5)),
                                new XElement(nameSpace + "Dokument", Dokument))
                                );

            return podpisDaneAutoryzujace;
        }
        private void TakeDataFromXML(string kindOf, string amount)
        {
            // The declaration is parsed before any zipping, so the personal data always comes from
            // the original XML.
            XDocument xmlPit = XDocument.Load(xmlPath);

            if (kindOf == "Zbiorczy")
            {
                // From here on xmlPath names temp.zip in the working directory, and both Dokument
                // and the hash use it.
                xmlPath = ZipFile(xmlPath);
            }

            Dokument = FileToBase64(xmlPath);

            IEnumerable<XElement> elements = xmlPit.Descendants();

            // Podmiot1 is found at any depth. If it is missing, Podmiot1 is null and the next
            // query throws ArgumentNullException; if there are two, this throws
            // InvalidOperationException.
            IEnumerable<XElement> Podmiot1 = elements
              .Where(p => p.Name.LocalName == "Podmiot1")
              .Select(p => p.Descendants())
              .SingleOrDefault();

            // Each lookup searches all Podmiot1 descendants by local name; a missing element gives
            // null, and a repeated one throws InvalidOperationException.
            Imie = Podmiot1.Where(p => p.Name.LocalName == "ImiePierwsze")
                                .Select(p => p.Value)
                                .SingleOrDefault();
            Nazwisko = Podmiot1.Where(p => p.Name.LocalName == "Nazwisko")
                                .Select(p => p.Value)
                                .SingleOrDefault();
            NIP = Podmiot1.Where(p => p.Name.LocalName == "NIP")
                               .Select(p => p.Value)
                               .SingleOrDefault();
            DataUrodzenia = Podmiot1.Where(p => p.Name.LocalName == "DataUrodzenia")
                               .Select(p => p.Value)
                               .SingleOrDefault();
            // The amount is taken from the caller, not from the declaration.
            Kwota = amount;

            Regon = Podmiot1.Where(p => p.Name.LocalName == "Regon")
                               .Select(p => p.Value)
                               .SingleOrDefault();

            PelnaNazwa = Podmiot1.Where(p => p.Name.LocalName == "PelnaNazwa")
                               .Select(p => p.Value)
                               .SingleOrDefault();
        }

    }
}
