// Plain stand-in for the outside signing program (a smart-card signing application: a host program
// and a device, not rebuilt here). With -s "<file>" it writes <file>.XAdES beside the file: an
// enveloping XML signature whose ds:Object holds the file's bytes in Base64, signed with a key made
// for that run. With no arguments, where the user would sign in its window, it does nothing.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Xml;

namespace Signer
{
    static class Signer
    {
        static void Main(string[] args)
        {
            if (args.Length != 2 || args[0] != "-s") return;
            XmlDocument document = new XmlDocument { PreserveWhitespace = true };
            XmlElement content = document.CreateElement("Dokument");
            content.InnerText = Convert.ToBase64String(File.ReadAllBytes(args[1]));
            DataObject dataObject = new DataObject { Id = "Dokument", Encoding = "http://www.w3.org/2000/09/xmldsig#base64", Data = content.ChildNodes };

            RSA key = RSA.Create();
            SignedXml signedXml = new SignedXml { SigningKey = key, KeyInfo = new KeyInfo() };
            signedXml.KeyInfo.AddClause(new RSAKeyValue(key));
            signedXml.AddObject(dataObject);
            signedXml.AddReference(new Reference("#Dokument"));
            signedXml.ComputeSignature();

            document.AppendChild(document.ImportNode(signedXml.GetXml(), true));
            // Written under another name first, so the signed file appears whole.
            document.Save(args[1] + ".part");
            File.Move(args[1] + ".part", args[1] + ".XAdES");
        }
    }
}
