/*
 * Describes one downloadable module offered by the remote configuration: name, size in bytes,
 * download address, hash, and the dashboard versions it applies to. These sit on top of the
 * version and date inherited from UpdateInfo.
 */
using DORLATO.Dashboard.Core.BusinessEntities.Updates;
using System.Collections.Generic;

namespace DORLATO.Dashboard.Core.BusinessEntities.RemoteConfiguration
{
    /// <summary>
    /// Parameter of Modular Updater
    /// </summary>
    public class ModularUpdaterInfo : UpdateInfo
    {
        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name { get; set; }

        /// <summary>
        /// Gets the size in bytes.
        /// </summary>
        /// <value>
        /// The size in bytes.
        /// </value>
        public long Size { get; set; }

        /// <summary>
        /// Gets the URL.
        /// </summary>
        /// <value>
        /// The URL.
        /// </value>
        public string Url { get; set; }

        /// <summary>
        /// Gets the hash.
        /// </summary>
        /// <value>
        /// The hash.
        /// </value>
        public string Hash { get; set; }

        /// <summary>
        /// Stays null unless something assigns it; no code here creates the list.
        /// </summary>
        public List<string> DashboardVersions { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is empty.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is empty ( Name or Url is null ) otherwise if false.
        /// </value>
        public override bool IsEmpty
        {
            get
            {
                // Name and Url are the two values checked, so either being null or empty makes the
                // entry count as empty. Size, Hash and the version list play no part in this test.
                return (string.IsNullOrEmpty(this.Name) || string.IsNullOrEmpty(this.Url));
            }
        }
    }
}
