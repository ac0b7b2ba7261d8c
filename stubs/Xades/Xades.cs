// Stand-in for the outside XAdES libraries Microsoft.Xades and XadesNetLib.Utils.Certificates,
// which no package registry here serves. Only the members that ElectronicSignature calls, written
// from that caller: a SignedXml that adds the XAdES QualifyingProperties and signs them too.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Xml;
using System.Xml.Linq;

namespace Microsoft.Xades
{
    public class XadesSignedXml : SignedXml
    {
        public const string XadesNamespaceUri = "http://uri.etsi.org/01903/v1.3.2#";
        XmlElement xadesObjectXml;

        public XadesSignedXml(XmlDocument document) : base(document) { }

        public string SignatureValueId { get; set; }

        /// <summary>
        /// Adds the ds:Object holding the QualifyingProperties and a reference to its
        /// SignedProperties, so that ComputeSignature signs them with the document.
        /// </summary>
        public void AddXadesObject(XadesObject xadesObject)
        {
            DataObject dataObject = new DataObject();
            dataObject.LoadXml(xadesObjectXml = xadesObject.GetXml());
            AddObject(dataObject);
            Reference reference = new Reference("#" + xadesObject.QualifyingProperties.SignedProperties.Id);
            reference.Type = "http://uri.etsi.org/01903#SignedProperties";
            // Exclusive c14n, so the namespaces of the signed document around the signature do not
            // change the digest once the signature is put into it.
            reference.AddTransform(new XmlDsigExcC14NTransform());
            AddReference(reference);
        }

        // Before the signature is put into the document, the SignedProperties live only in the
        // XAdES object.
        public override XmlElement GetIdElement(XmlDocument document, string idValue)
        {
            return base.GetIdElement(document, idValue)
                ?? (xadesObjectXml == null ? null : (XmlElement)xadesObjectXml.SelectSingleNode(".//*[@Id='" + idValue + "']"));
        }

        public new XmlElement GetXml()
        {
            XmlElement xml = base.GetXml();
            if (SignatureValueId != null)
            {
                ((XmlElement)xml.GetElementsByTagName("SignatureValue", XmlDsigNamespaceUrl)[0]).SetAttribute("Id", SignatureValueId);
            }
            return xml;
        }
    }

    public class XadesObject
    {
        public string Id { get; set; }
        public QualifyingProperties QualifyingProperties { get; } = new QualifyingProperties();

        /// <summary>The ds:Object element holding xades:QualifyingProperties.</summary>
        public XmlElement GetXml()
        {
            XNamespace ds = SignedXml.XmlDsigNamespaceUrl, xades = XadesSignedXml.XadesNamespaceUri;
            SignedSignatureProperties signature = QualifyingProperties.SignedProperties.SignedSignatureProperties;
            // Only the properties these classes have are written: SigningTime, the certificate
            // digests, an implied policy and the data object formats. The library's classes can
            // also carry and write others, such as SignerRole and SignatureProductionPlace, which
            // this stub cannot produce.
            XElement xml = new XElement(ds + "Object", new XAttribute("Id", Id),
                new XElement(xades + "QualifyingProperties",
                    new XAttribute(XNamespace.Xmlns + "ds", ds), new XAttribute(XNamespace.Xmlns + "xades", xades),
                    new XAttribute("Target", QualifyingProperties.Target),
                    new XElement(xades + "SignedProperties", new XAttribute("Id", QualifyingProperties.SignedProperties.Id),
                        new XElement(xades + "SignedSignatureProperties",
                            new XElement(xades + "SigningTime", XmlConvert.ToString(signature.SigningTime, XmlDateTimeSerializationMode.Local)),
                            new XElement(xades + "SigningCertificate", signature.SigningCertificate.CertCollection.Select(cert =>
                                new XElement(xades + "Cert",
                                    new XElement(xades + "CertDigest",
                                        new XElement(ds + "DigestMethod", new XAttribute("Algorithm", cert.CertDigest.DigestMethod.Algorithm)),
                                        new XElement(ds + "DigestValue", Convert.ToBase64String(cert.CertDigest.DigestValue))),
                                    new XElement(xades + "IssuerSerial",
                                        new XElement(ds + "X509IssuerName", cert.IssuerSerial.X509IssuerName),
                                        new XElement(ds + "X509SerialNumber", cert.IssuerSerial.X509SerialNumber))))),
                            new XElement(xades + "SignaturePolicyIdentifier",
                                signature.SignaturePolicyIdentifier.SignaturePolicyImplied ? new XElement(xades + "SignaturePolicyImplied") : null)),
                        new XElement(xades + "SignedDataObjectProperties",
                            QualifyingProperties.SignedProperties.SignedDataObjectProperties.DataObjectFormatCollection.Select(format =>
                                new XElement(xades + "DataObjectFormat", new XAttribute("ObjectReference", format.ObjectReferenceAttribute),
                                    new XElement(xades + "Description", format.Description),
                                    new XElement(xades + "MimeType", format.MimeType))))),
                    new XElement(xades + "UnsignedProperties", new XElement(xades + "UnsignedSignatureProperties"))));
            XmlDocument document = new XmlDocument { PreserveWhitespace = true };
            document.Load(xml.CreateReader());
            return document.DocumentElement;
        }
    }

    public class QualifyingProperties
    {
        public string Target { get; set; }
        public SignedProperties SignedProperties { get; } = new SignedProperties();
        public UnsignedProperties UnsignedProperties { get; } = new UnsignedProperties();
    }

    public class SignedProperties
    {
        public string Id { get; set; } = "SignedProperties";
        public SignedSignatureProperties SignedSignatureProperties { get; } = new SignedSignatureProperties();
        public SignedDataObjectProperties SignedDataObjectProperties { get; } = new SignedDataObjectProperties();
    }

    public class SignedSignatureProperties
    {
        public DateTime SigningTime { get; set; }
        public SigningCertificate SigningCertificate { get; } = new SigningCertificate();
        public SignaturePolicyIdentifier SignaturePolicyIdentifier { get; } = new SignaturePolicyIdentifier();
    }

    public class SigningCertificate
    {
        public List<Cert> CertCollection { get; } = new List<Cert>();
    }

    public class SignaturePolicyIdentifier
    {
        public bool SignaturePolicyImplied { get; set; }
    }

    public class Cert
    {
        public IssuerSerial IssuerSerial { get; } = new IssuerSerial();
        public CertDigest CertDigest { get; } = new CertDigest();
    }

    public class IssuerSerial
    {
        public string X509IssuerName { get; set; }
        public string X509SerialNumber { get; set; }
    }

    public class CertDigest
    {
        public DigestMethod DigestMethod { get; } = new DigestMethod();
        public byte[] DigestValue { get; set; }
    }

    public class DigestMethod
    {
        public string Algorithm { get; set; }
    }

    public class SignedDataObjectProperties
    {
        public List<DataObjectFormat> DataObjectFormatCollection { get; } = new List<DataObjectFormat>();
    }

    public class DataObjectFormat
    {
        public string Description { get; set; }
        public string MimeType { get; set; }
        public string ObjectReferenceAttribute { get; set; }
    }

    public class UnsignedProperties
    {
        public UnsignedSignatureProperties UnsignedSignatureProperties { get; } = new UnsignedSignatureProperties();
    }

    /// <summary>
    /// This class is empty here, so the UnsignedProperties that XadesObject.GetXml writes are
    /// always empty; the library's class holds unsigned properties such as signature time-stamps
    /// and counter-signatures.
    /// </summary>
    public class UnsignedSignatureProperties { }
}

namespace XadesNetLib.Utils.Certificates
{
    public enum CertificateStore { User }

    public static class CertificatesHelper
    {
        /// <summary>The certificates of the current user's personal store.</summary>
        public static X509Certificate2Collection GetCertificatesFrom(CertificateStore store)
        {
            X509Store x509Store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            x509Store.Open(OpenFlags.ReadOnly);
            try
            {
                return x509Store.Certificates;
            }
            finally
            {
                x509Store.Close();
            }
        }
    }
}
