/*
 * Carries one registry value with a slot for each registry data type, plus the kind that says
 * which slot holds the live value; CurrentValue reads that slot.
 */
using System;
using System.Xml.Serialization;
using Microsoft.Win32;

namespace DORLATO.DashBoard.Optimizer
{
    public class RegistryValue
    {
        public RegistryValueKind Kind { get; set; }
        public byte[] Bytes { get; set; }
        public int? IntValue { get; set; }
        public long? Int64Value { get; set; }
        public string StringValue { get; set; }
        public String[] MultiString { get; set; }

        /// <summary>
        /// Not serialized, since it only mirrors whichever typed field Kind selects.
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
                case RegistryValueKind.Binary:
                    return this.Bytes;
                case RegistryValueKind.DWord:
                    return this.IntValue;
                case RegistryValueKind.String:
                case RegistryValueKind.ExpandString:
                    return this.StringValue;
                case RegistryValueKind.MultiString:
                    return this.MultiString;
                case RegistryValueKind.QWord:
                    return this.Int64Value;
                // Unknown and any unlisted kind, such as None, fall back to the string slot.
                case RegistryValueKind.Unknown:
                default:
                    return this.StringValue;
            }
        }

    }
}
