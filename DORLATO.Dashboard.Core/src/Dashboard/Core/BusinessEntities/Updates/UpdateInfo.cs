/*
 * Base for update entries. Subclasses decide what makes an entry empty, while the version is kept
 * as a Version object and exposed as a string for XML, together with an optional date.
 */
using System;
using System.Xml.Serialization;

namespace DORLATO.Dashboard.Core.BusinessEntities.Updates
{
    /// <summary>Informations on an Update.</summary>
    public abstract class UpdateInfo : NotifyObject
    {
        #region Public Properties

        /// <summary>
        /// Gets a value indicating whether this instance is empty.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is empty; otherwise, <c>false</c>.
        /// </value>
        public abstract bool IsEmpty { get; }

        /// <summary>
        /// Gets or sets the string of the version.
        /// </summary>
        /// <value>The version.</value>
        public string Version
        {
            get
            {
                // Convert.ToString gives an empty string when no version is set, so the string
                // form is never null.
                return Convert.ToString(VersionImpl);
            }

            set
            {
                // Null and empty strings clear the version rather than failing to parse.
                if (string.IsNullOrEmpty(value))
                {
                    VersionImpl = null;
                    return;
                }

                // Parses text such as "2.0.1". Malformed text, or a single component such as "2",
                // makes the Version constructor throw, so a bad value in serialized data fails in
                // this setter.
                VersionImpl = new Version(value);
            }
        }

        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        /// <value>The version.</value>
        [XmlIgnore]
        public Version VersionImpl { get; set; }

        /// <summary>
        /// Gets or sets the date.
        /// </summary>
        /// <value>The date.</value>
        public DateTime? Date { get; set; }
        #endregion
    }
}
