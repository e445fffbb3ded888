/*
 * Base for update descriptions. It holds a Version exposed as a string for XML and as
 * System.Version in code, an optional Date, and an IsEmpty test that each subclass defines.
 */
using System;
using System.Xml.Serialization;

namespace DORLATO.DashBoard.Core.BusinessEntities
{
    public abstract class UpdateInfo
    {
        public abstract bool IsEmpty { get; }

        public string Version
        {
            // Convert.ToString returns an empty string when no version is set.
            get { return Convert.ToString(VersionImpl); }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    VersionImpl = null;
                    return;
                }
                // Throws for a malformed string; "2.1.0" parses to version 2.1.0.
                VersionImpl = new Version(value);
            }
        }

        [XmlIgnore]
        public Version VersionImpl { get; set; }

        public DateTime? Date { get; set; }
    }
}
