/*
 * Persists an element as XML signed with a certificate and, on load, records whether the stored
 * signature verifies against that certificate. Saving serializes into memory, loads the result
 * into an XmlDocument, signs it and writes it out. Loading checks the signature first and then
 * deserializes from the start of the same stream, so it needs a seekable stream.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Helpers.Xml;
using DiagnosticSwitches = DORLATO.DashBoard.Core.DiagnosticSwitches;

namespace DORLATO.Dashboard.Core.Helpers
{
    public class PersistentSignedElement<T> : PersistentElement<T> where T : class, new()
    {
        public X509Certificate2 Certificate { get; set; }
        public bool IsSigned { get; private set; }

        private static readonly X509Certificate2 MainCertificate;

        /// <summary>
        /// The certificate is taken from the entry assembly's signed file. If that fails, the error
        /// is traced and MainCertificate stays null, and Check then reports the element as
        /// unsigned.
        /// </summary>
        static PersistentSignedElement()
        {
            try
            {
                Assembly assembly = Assembly.GetEntryAssembly();
                X509Certificate cert = X509Certificate.CreateFromSignedFile(assembly.Location);
                MainCertificate = new X509Certificate2(cert);
            }
            catch (Exception ex)
            {
                TraceWriter.WriteException(TraceWriterLevel.Expert, DiagnosticSwitches.PersistentElement, ex);
            }
        }

        public PersistentSignedElement()
        {
            Certificate = MainCertificate;
        }

        protected override void SerializeElementTo(Stream stream)
        {
            XmlDocument document;
            using (MemoryStream intermediateStream = new MemoryStream())
            {
                base.SerializeElementTo(intermediateStream);

                intermediateStream.Seek(0, SeekOrigin.Begin);
                document = new XmlDocument();
                document.Load(intermediateStream);
            }
            document.Sign(Certificate);
            using (XmlWriter writer = XmlWriter.Create(stream))
            {
                document.WriteTo(writer);
            }
        }

        protected override void DeserializeElementFrom(Stream stream)
        {
            XmlDocument document = new XmlDocument();
            // With no resolver set, the loader fetches no external resources referenced by the
            // document.
            document.XmlResolver = null;
            document.Load(stream);

            IsSigned = document.Check(Certificate);

            // The element is deserialized whether or not the signature checks out; callers read
            // IsSigned to decide what to do with it.
            stream.Seek(0, SeekOrigin.Begin);
            Element = (T)Serializer.Deserialize(stream);
        }
    }
}
