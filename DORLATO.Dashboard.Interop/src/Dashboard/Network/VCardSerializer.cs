/*
 * Writes phone contacts as consecutive vCard records into one string, each line built from
 * resource-supplied property names and format strings. Every value first passes through the
 * quoted-printable encoder, and a value that needed escaping gets a line form that also names the
 * encoder's charset.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Interop
{
    internal sealed class VCardSerializer : IVCardHelper
    {
        public VCardSerializer()
        {
        }

        public string Serialize(IEnumerable<PhoneContact> contacts)
        {
            // A null sequence yields null, whereas an empty sequence yields an empty string.
            if (contacts == null) return null;

            StringBuilder buffer = new StringBuilder();

            foreach (PhoneContact contact in contacts)
                PrintVCard(contact, buffer);

            return buffer.ToString();
        }

        private static void PrintVCard(PhoneContact contact, StringBuilder buffer)
        {
            PrintProperty(buffer, ResourceText.GetMessage01(), ResourceText.GetMessage06());
            PrintProperty(buffer, ResourceText.GetMessage10(), ResourceText.GetMessage09());
            PrintProperty(buffer, ResourceText.GetMessage04(), contact.Name);
            PrintProperty(buffer, ResourceText.GetMessage05(), contact.FormattedNumber);
            // Each record is stamped with the time of serialization, not a time stored on the
            // contact.
            PrintProperty(buffer, ResourceText.GetMessage07(), DateTime.Now.ToString("yyyyMMddTHH:mm:ssZ"));
            PrintProperty(buffer, ResourceText.GetMessage03(), ResourceText.GetMessage06());
        }

        private static void PrintProperty(StringBuilder buffer, string property, string value)
        {
            bool escaped;
            // escaped reports whether the encoder had to escape anything; it picks between the two
            // line formats below.
            value = QuotedPrintableEncoder.QuotedPrintableEncode(value, out escaped);
            string line;

            if (escaped)
            {
                // The format receives the property name, the BodyName of the encoder's encoding,
                // and the encoded value, in that order.
                line = string.Format(ResourceText.GetMessage02(), property, QuotedPrintableEncoder.GetEncoding().BodyName, value);
            }
            else
            {
                line = string.Format(ResourceText.GetMessage08(), property, value);
            }

            buffer.AppendLine(line);
        }

        public PhoneContact[] Deserialize(string vcard)
        {
            throw new System.NotSupportedException();
        }
    }
}
