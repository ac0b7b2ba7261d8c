using System;
using Ionic.Zip;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using Microsoft.Xades;
using XadesNetLib.Utils.Certificates;
using System.IO;
using System.Xml;
using System.Xml.Linq;

namespace Cynotra
{
    /// <summary>
    /// Shared file helpers for both sending paths: reading, Base64, hashing and zipping declaration
    /// files.
    /// </summary>
    abstract class Deklaracje
    {
        /// <summary>
        /// Copies the XDocument into an XmlDocument by reading it node by node; the reader is
        /// disposed before the copy is returned.
        /// </summary>
        public XmlDocument ToXmlDocument(XDocument xDocument)
        {
            XmlDocument xmlDocument = new XmlDocument();
            using (XmlReader xmlReader = xDocument.CreateReader())
            {
                xmlDocument.Load(xmlReader);
            }
            return xmlDocument;
        }
        /// <summary>
        /// Metoda służąca do pobierania pliku z zewnątrz.
        /// </summary>
        /// <param name="path">Ścieżka do pliku w formacie .dek lub .xml.</param>
        /// <returns>Plik - string w formacie xml.</returns>
        public string DownloadXml(string path)
        {
            return File.ReadAllText(path);
        }
        public string FileToBase64(string xmlPath)
        {
            return Convert.ToBase64String(File.ReadAllBytes(xmlPath));
        }

        public string GetHashFromFile(string fileName, HashAlgorithm algorithm)
        {
            // The 100000-byte buffer only sets the read chunk size; the hash covers the whole file
            // either way.
            using (BufferedStream stream = new BufferedStream(File.OpenRead(fileName), 100000))
            {
                // Hex string with the separators removed, e.g. bytes 0A-FF give "0AFF"; uppercase
                // as BitConverter writes it.
                return BitConverter.ToString(algorithm.ComputeHash(stream)).Replace("-", string.Empty);
            }
        }
        public string ZipFile(string path)
        {
            using (ZipFile zipFile = new ZipFile())
            {

                // An empty directory name puts the file at the archive root, so the zip holds only
                // the bare file name.
                zipFile.AddFile(path, "");

                // The archive always goes to temp.zip in the current working directory, so each
                // call overwrites the previous one.
                path = "temp.zip";

                zipFile.Save("temp.zip");

                return path;
            }
        }
        public string ZipFileReplace(params string[] pliki)
        {
            using (ZipFile zipFile = new ZipFile())
            {

                zipFile.AddFiles(pliki, "");


                // Writes one archive of all the files next to the first, e.g. a.xml and b.xml become
                // a.xml.zip; the source files are left in place.
                zipFile.Save(pliki[0] + ".zip");

                return pliki[0] + ".zip";
            }
        }
    }
}
