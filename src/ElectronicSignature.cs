/*
 * Signs an XML document with an enveloped XAdES signature, using a certificate from the current
 * user's store chosen by its friendly name. SignXml runs four steps in a fixed order, and they
 * share state through fields. AddReference copies the input and creates the XadesSignedXml with a
 * whole-document reference. addCertificate picks the certificate, builds its chain and sets the
 * key and KeyInfo, and addXades adds the qualifying properties. Sign then computes the signature
 * and returns a new document with the Signature element appended to the root.
 */
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Security.Cryptography.X509Certificates;
using Microsoft.Xades;
using System.Xml;

using XadesNetLib.Utils.Certificates;

namespace Cynotra
{
    class ElectronicSignature
    {
        /// <summary>
        /// Set by addCertificate and read by addXades and AddCertificateInfoToSignature; it goes
        /// back to null when the chain does not build.
        /// </summary>
        X509Certificate2 Certificate;
        X509Chain Chain;
        XadesSignedXml xadesSignedXml;
        X509Certificate2Collection certificates;

        /// <summary>
        /// These strings are filled only after a successful chain build; the signature itself is
        /// built from Certificate directly.
        /// </summary>
        private string certificateInfoIssued;
        private string certificateInfoIssuer;
        private string issuerSerial;
        private string issuerName;
        private string digestMethod;
        private string digestValue;
        /// <summary>
        /// Becomes the Signature element's Id and, with a leading '#', the QualifyingProperties
        /// Target, which ties the XAdES properties to this signature.
        /// </summary>
        private string signatureId = "Signature";
        /// <summary>
        /// Holds a copy of the input document; ShowSignature appends the Signature element to its
        /// root.
        /// </summary>
        private XmlDocument envelopedSignatureXmlDocument;


        public ElectronicSignature()
        {
            certificates = CertificatesHelper
                       .GetCertificatesFrom(CertificateStore.User);
        }

        /// <summary>
        /// The order matters: AddReference creates xadesSignedXml, addCertificate sets the
        /// Certificate that addXades reads, and Sign needs the key addCertificate set. The input
        /// document is only read.
        /// </summary>
        public XmlDocument SignXml(string friendlyName, XmlDocument xmlToSign)
        {
            AddReference(xmlToSign);
            addCertificate(friendlyName);
            addXades();
            return Sign();
        }

        /// <summary>
        /// Returns the first certificate whose FriendlyName matches exactly, case included; no
        /// match throws ArgumentException, so the result is never null.
        /// </summary>
        private X509Certificate2 takeCertificate(string friendlyName)
        {
            X509Certificate2Collection certificates = CertificatesHelper
                       .GetCertificatesFrom(CertificateStore.User);
            foreach (X509Certificate2 certificate in certificates)
            {
                if (certificate.FriendlyName == friendlyName)
                {
                    return certificate;
                }
            }
            throw new ArgumentException("W systemie nie ma podpisu o podanej nazwie, sprawdź dane w programie Taltavio", "Błąd podpisu elektronicznego.");
        }
        private void addXades()
        {
            try
            {
                xadesSignedXml.Signature.Id = signatureId;
                XadesObject xo = new XadesObject();
                xo.Id = "XadesObject";
                xo.QualifyingProperties.Target = "#" + signatureId;
                AddSignedSignatureProperties(xo.QualifyingProperties.SignedProperties.SignedSignatureProperties, xo.QualifyingProperties.SignedProperties.SignedDataObjectProperties, xo.QualifyingProperties.UnsignedProperties.UnsignedSignatureProperties);
                xadesSignedXml.AddXadesObject(xo);
            }
            catch (Exception)
            {
            }


        }
        private void addCertificate(string friendlyName)
        {
            Certificate = takeCertificate(friendlyName);
            if (Certificate != null)
            {
                Chain = new X509Chain();
                // Revocation is not checked, but NoFlag ignores no other error, so Build fails for
                // an expired or untrusted certificate.
                Chain.ChainPolicy.RevocationFlag = X509RevocationFlag.EntireChain;
                Chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
                Chain.ChainPolicy.UrlRetrievalTimeout = new TimeSpan(0, 0, 30);
                Chain.ChainPolicy.VerificationFlags = X509VerificationFlags.NoFlag;

                if (Chain.Build(Certificate))
                {
                    certificateInfoIssued = Certificate.SubjectName.Name;
                    certificateInfoIssuer = Certificate.IssuerName.Name;
                    issuerSerial = Certificate.SerialNumber;
                    // Needs xadesSignedXml, so AddReference must already have run.
                    AddCertificateInfoToSignature();
                    issuerSerial = Certificate.SerialNumber;
                    issuerName = Certificate.IssuerName.Name;
                    digestMethod = "http://www.w3.org/2000/09/xmldsig#sha1";
                    // Thumbprint is the hex SHA-1 hash of the certificate, matching the SHA-1
                    // method URI above.
                    digestValue = Certificate.Thumbprint;

                }
                else
                {
                    // With Certificate null no signing key is set, so ComputeSignature in Sign
                    // fails and the caller gets Sign's ArgumentException.
                    Certificate = null;
                    Chain = null;
                }
            }
        }

        private void AddCertificateInfoToSignature()
        {
            // Reading PrivateKey needs an accessible private key exposed as
            // RSACryptoServiceProvider; other key types throw InvalidCastException, which leaves
            // SignXml uncaught.
            RSACryptoServiceProvider rsaKey = (RSACryptoServiceProvider)Certificate.PrivateKey;
            xadesSignedXml.SigningKey = rsaKey;

            KeyInfo keyInfo = new KeyInfo();
            keyInfo.AddClause(new KeyInfoX509Data(Certificate));
            // RSAKeyValue carries only the public modulus and exponent, next to the certificate
            // itself.
            keyInfo.AddClause(new RSAKeyValue(rsaKey));
            xadesSignedXml.KeyInfo = keyInfo;
        }
        private void AddSignedSignatureProperties(SignedSignatureProperties signedSignatureProperties
            , SignedDataObjectProperties signedDataObjectProperties
                , UnsignedSignatureProperties unsignedSignatureProperties)
        {
            // SigningCertificate names the signer by issuer and serial number, with GetCertHash
            // giving the raw SHA-1 bytes of the certificate.
            Cert cert = new Cert();
            cert.IssuerSerial.X509IssuerName = Certificate.IssuerName.Name;
            cert.IssuerSerial.X509SerialNumber = Certificate.SerialNumber;
            cert.CertDigest.DigestMethod.Algorithm = "http://www.w3.org/2000/09/xmldsig#sha1";
            cert.CertDigest.DigestValue = Certificate.GetCertHash();
            signedSignatureProperties.SigningCertificate.CertCollection.Add(cert);

            // The round trip through the sortable format drops fractions of a second, e.g.
            // 10:15:30.742 becomes 10:15:30.
            signedSignatureProperties.SigningTime = DateTime.Parse(DateTime.Now.ToString("s"));

            signedSignatureProperties.SignaturePolicyIdentifier.SignaturePolicyImplied = true;

            DataObjectFormat dataObjectFormat = new DataObjectFormat();
            dataObjectFormat.Description = "";
            dataObjectFormat.MimeType = "text/xml";
            dataObjectFormat.ObjectReferenceAttribute = "Opis formatu dokumentu oraz jego pełna nazwa";
            signedDataObjectProperties.DataObjectFormatCollection.Add(dataObjectFormat);
        }

        private XmlDocument Sign()
        {

            // Any failure while computing or assembling the result is rethrown as an
            // ArgumentException with a fixed message; the original exception is not kept.
            try
            {
                xadesSignedXml.ComputeSignature();
                xadesSignedXml.SignatureValueId = "SignatureValuedId";
                return ShowSignature();

            }
            catch (Exception)
            {
                throw new ArgumentException("Nastąpił błąd podczas podpisywania dokumentu", "Błąd podpisu elektronicznego.");
            }

        }

        private XmlDocument ShowSignature()
        {
            // The signature goes inside the signed document's own root; the enveloped transform
            // leaves it out when the digest is computed.
            envelopedSignatureXmlDocument.DocumentElement.AppendChild(
                envelopedSignatureXmlDocument.ImportNode(xadesSignedXml.GetXml(), true));
            XmlElement root = envelopedSignatureXmlDocument.DocumentElement;
            // Re-parsing the root's OuterXml drops anything outside the root element. A UTF-8
            // declaration is then put in front.
            var xDocument = new XmlDocument();
            xDocument.PreserveWhitespace = true;
            xDocument.LoadXml(root.OuterXml);
            xDocument.InsertBefore(xDocument.CreateXmlDeclaration("1.0", "UTF-8", null), xDocument.DocumentElement);
            return xDocument;
        }

        private void AddReference(XmlDocument xmlToSign)
        {
           envelopedSignatureXmlDocument = new XmlDocument();
            // Whitespace must be kept on load so that the digested text matches what is written
            // out.
            envelopedSignatureXmlDocument.PreserveWhitespace = true;
            envelopedSignatureXmlDocument.LoadXml(xmlToSign.OuterXml);
            xadesSignedXml = new XadesSignedXml(envelopedSignatureXmlDocument);
            Reference reference = new Reference();
            // An empty Uri references the whole containing document.
            reference.Uri = "";


            // Transforms run in the order added: C14N canonicalization first, then removal of the
            // enveloped Signature element.
            XmlDsigC14NTransform t = new XmlDsigC14NTransform();
            reference.AddTransform(t);

            XmlDsigEnvelopedSignatureTransform env = new XmlDsigEnvelopedSignatureTransform();
            reference.AddTransform(env);

            xadesSignedXml.AddReference(reference);
        }
    }
}
