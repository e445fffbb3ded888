/*
 * Holds one user setting value in one of three forms, chosen by a serialization kind, and exposes
 * whichever form matches that kind.
 */
using System;
using System.Configuration;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;

namespace DORLATO.DashBoard.Optimizer
{
    public class DashBoardUserValue
    {
        public SettingsSerializeAs Kind { get; set; }
        public byte[] Bytes { get; set; }
        public string StringValue { get; set; }
        public XmlNode XmlValue { get; set; }

        /// <summary>
        /// Left out of XML serialization because it only reads back one of the stored fields.
        /// </summary>
        [XmlIgnore]
        public object CurrentValue
        {
            get { return GetValue(); }
        }

        private object GetValue()
        {
            switch (this.Kind)
            {
                case SettingsSerializeAs.Binary:
                    return this.Bytes;
                case SettingsSerializeAs.Xml:
                    return this.XmlValue;
                case SettingsSerializeAs.String:
                // Any other kind, including ProviderSpecific, falls back to the string form.
                default:
                    return this.StringValue;
            }
        }
    }
}
