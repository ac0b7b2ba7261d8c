using System.Xml;
using System.Security.Cryptography;
using Ionic.Zip;

namespace Cynotra
{
    /// <summary>
    /// Signing path: zips declarations for the external signing program, or signs in process
    /// through ElectronicSignature.
    /// </summary>
    class PrepareXmlToSend_WyslijPodpisany:Deklaracje
    {

        public PrepareXmlToSend_WyslijPodpisany()
        {

        }
        /// <summary>
        /// Metoda służąca do podpisania pliku xml.
        /// </summary>
        /// <param name="path">Ścieżka do pliku xml, który chcemy podpisać.</param>
        /// <returns>Podpisany plik xml.</returns>
        public string SignXml(string path) 
        {
            XmlDocument myDoc = new XmlDocument();
            // The declaration node is created but never inserted, so it has no effect on the
            // output.
            myDoc.CreateXmlDeclaration("1.0", "UTF-8", "yes");
            myDoc.Load(path);


            ElectronicSignature e = new ElectronicSignature();

            // Signs with the certificate whose friendly name is exactly this value; a different
            // store name throws.
            XmlDocument signedDoc = e.SignXml("Adam Nowak", myDoc);
            signedDoc.CreateXmlDeclaration("1.0", "UTF-8", "yes");

            return signedDoc.OuterXml;
        }

        /// <summary>
        /// Metoda służąca do spakowania pliku do formatu zip.
        /// </summary>
        /// <param name="path">Ścieżka do pliku.</param>
        /// <returns>Ścieżka do spakowanego pliku.</returns>
        public string SignZip(string path)
        {

            // Returns temp.zip in the working directory, not a path next to the input.
            return ZipFile(path);


        }
    }
}
