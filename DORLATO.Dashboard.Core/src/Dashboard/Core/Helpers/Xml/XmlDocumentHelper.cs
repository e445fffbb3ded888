/*
 * Extension methods that sign a whole XML document with an enveloped XML-DSig signature, appended
 * as the root's last child, and that verify such a signature against a certificate's public key.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Xml;
using DORLATO.Dashboard.Core.Properties;

namespace DORLATO.Dashboard.Core.Helpers.Xml
{
    public static class XmlDocumentHelper
    {
        public static void Sign(this XmlDocument document, X509Certificate2 certificate)
        {
            XmlElement root = document.DocumentElement;

            XmlNode lastChild = root.LastChild;
            // Removing the old signature first keeps repeated saves from stacking signatures and
            // from hashing an earlier signature into the new one.
            if (lastChild.IsSignatureNode())
            {
                // If an auto-signature node exists, it's deleted to get back to initial state
                root.RemoveChild(lastChild);
            }

            // Signing uses the certificate's private key, so the certificate passed in must carry
            // one.
            SignedXml signedNode = new SignedXml(document) { SigningKey = certificate.PrivateKey };

            //// Signature node

            // What is signed?
            Reference reference = new Reference { Uri = "" /* Empty means: Sign all doc*/ };

            // What means: Not sign the signature node
            XmlDsigEnvelopedSignatureTransform envelopeSignature = new XmlDsigEnvelopedSignatureTransform();

            reference.AddTransform(envelopeSignature);
            signedNode.AddReference(reference);
            signedNode.ComputeSignature();

            // Append Signature node to our document
            XmlElement xmlSignature = signedNode.GetXml();
            XmlNode importedNode = document.ImportNode(xmlSignature, true);
            root.AppendChild(importedNode);
        }

        private static bool IsSignatureNode(this XmlNode node)
        {
            return node != null &&
                   node.LocalName == Settings.Default.SignatureNodeName &&
                   node.NamespaceURI == SignedXml.XmlDsigNamespaceUrl;
        }

        public static bool Check(this XmlDocument document, X509Certificate2 certificate)
        {
            if (certificate == null || certificate.PublicKey == null)
            {
                return false;
            }

            SignedXml node = new SignedXml(document);

            XmlNode lastChild = document.DocumentElement.LastChild;
            // Only a signature placed as the root's last child, where Sign puts it, is checked;
            // any other layout reports the document as unsigned.
            if (!lastChild.IsSignatureNode())
            {
                return false;
            }

            node.LoadXml((XmlElement)lastChild);

            // Verification uses the public key alone. It shows that the document matches that key
            // and does not check the certificate chain.
            return node.CheckSignature(certificate.PublicKey.Key);
        }
    }
}
