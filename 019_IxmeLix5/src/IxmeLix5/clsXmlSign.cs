/*
 * Signs an XML file in place and checks a loaded document, both with the certificate handed to the
 * constructor. Both methods return null on success. On failure they return an exception: the one
 * the certificate already holds, one made for a failed check, or one caught from the XML or
 * cryptography calls. SignXml appends to the root a signature that covers the whole document, and
 * VerifyXml requires exactly one signature element.
 */
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Xml;

namespace IxmeLix5
{
    /// <summary>Enveloped XML signatures made and checked with a clsCertificate. Errors are returned, not thrown.</summary>
    public partial class clsXmlSign
    {
        private readonly clsCertificate m_Certificate;

        public clsXmlSign(clsCertificate certificate)
        {
            m_Certificate = certificate;
        }

        public Exception SignXml(string filename)
        {
            try
            {
                // A certificate that holds a stored exception is not used; that exception is
                // returned as the result.
                if (m_Certificate.Exception != null) return m_Certificate.Exception;
                if (!m_Certificate.Certificate.HasPrivateKey) return new CryptographicException("The certificate has no private key.");
                var doc = new XmlDocument { PreserveWhitespace = true, XmlResolver = null };
                doc.Load(filename);
                var signed = new SignedXml(doc) { SigningKey = m_Certificate.Certificate.PrivateKey };
                // The empty URI references the whole document, and the enveloped transform leaves
                // the Signature element out of the digest, so appending it afterwards keeps the
                // signed content unchanged.
                var reference = new Reference("");
                reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
                signed.AddReference(reference);
                var keyinfo = new KeyInfo();
                keyinfo.AddClause(new KeyInfoX509Data(m_Certificate.Certificate));
                signed.KeyInfo = keyinfo;
                signed.ComputeSignature();
                doc.DocumentElement.AppendChild(doc.ImportNode(signed.GetXml(), true));
                // The signed document overwrites the file it was read from.
                doc.Save(filename);
                return null;
            }
            catch (Exception ex)
            {
                return ex;
            }
        }

        public Exception VerifyXml(XmlDocument document)
        {
            try
            {
                if (m_Certificate.Exception != null) return m_Certificate.Exception;
                XmlNodeList nodes = document.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl);
                // Zero signatures and several signatures both fail, and the message gives the
                // count found.
                if (nodes.Count != 1) return new CryptographicException("The document holds " + nodes.Count + " signatures, expected one.");
                var signed = new SignedXml(document);
                signed.LoadXml((XmlElement)nodes[0]);
                // Passing true checks only the signature value against the certificate's key,
                // without validating the certificate chain.
                if (!signed.CheckSignature(m_Certificate.Certificate, true)) return new CryptographicException("The signature of the document is not valid.");
                return null;
            }
            catch (Exception ex)
            {
                return ex;
            }
        }
    }
}
