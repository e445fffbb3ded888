using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace DORLATO.DashBoard.Core.BusinessEntities.Installation
{
    /// <summary>
    /// Serialized under the element name Plateform; Path is runtime-only and is never written.
    /// </summary>
    [Serializable]
    [XmlType("Plateform")]
    public class InstallationPlateform
    {
        private string _architecture;

        #region Properties

        /// <summary>
        /// Gets or sets the desired architecture.
        /// </summary>
        /// <value>The architecture.</value>
        [XmlAttribute]
        public string Architecture
        {
            // A null or absent attribute reads back as the settings default, so the getter never
            // returns null even when nothing was set.
            get { return _architecture ?? DefaultArchitecture; }
            set { _architecture = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the path attribute should be
        /// included when testing for existing equal item.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if path should be included; otherwise, <c>false</c>.
        /// </value>
        [XmlAttribute]
        public bool IncludePathInEquality { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the installation is automatic
        /// (ie launched at the application startup).
        /// </summary>
        /// <value>
        /// 	<c>true</c> if automatic; otherwise, <c>false</c>.
        /// </value>
        [XmlAttribute]
        public bool IsAutomatic { get; set; }

        /// <summary>
        /// Gets or sets the version pattern.
        /// </summary>
        /// <value>The version pattern.</value>
        [XmlAttribute]
        public string VersionPattern { get; set; }

        /// <summary>
        /// Gets or sets the elements.
        /// </summary>
        /// <value>The elements.</value>
        public List<InstallationAction> Elements { get; set; }

        /// <summary>
        /// Gets or sets the path where is located the plateform (used internally).
        /// </summary>
        [XmlIgnore]
        public string Path { get; set; }

        /// <summary>
        /// Gets the default architecture name.
        /// </summary>
        public static string DefaultArchitecture
        {
            // Read on every access, so a change to the setting applies to all platforms without an
            // explicit Architecture.
            get { return DORLATO.Dashboard.Core.Properties.Settings.Default.DefaultArchitecture; }
        }
        #endregion Properties
    }
}
