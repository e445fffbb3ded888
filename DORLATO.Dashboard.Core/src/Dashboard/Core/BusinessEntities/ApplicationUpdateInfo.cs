namespace DORLATO.DashBoard.Core.BusinessEntities
{
    using System.Xml.Serialization;

    /// <summary>
    /// Business entity class (serializable) to represent XML update info.
    /// </summary>
    public class ApplicationUpdateInfo : UpdateInfo
    {
        /// <summary>
        /// Gets or sets a link to download an application.
        /// </summary>
        public string AppUrl { get; set; }

        /// <summary>
        /// Gets or sets name of an application.
        /// </summary>
        public string AppName { get; set; }

        /// <summary>
        /// Gets or sets an application launch args.
        /// </summary>
        public string LaunchArgs { get; set; }

        /// <summary>
        /// Gets or sets an installer command line arguments.
        /// </summary>
        public string AutoUpdateArgs { get; set; }

        /// <summary>
        /// Gets or sets an application binaries checksum.
        /// </summary>
        public string CheckSum { get; set; }

        /// <summary>
        /// Gets or sets an application binaries length by bytes.
        /// </summary>
        public int Length { get; set; }

        /// <summary>
        /// Gets or sets an application change log link to show information about updates.
        /// </summary>
        public string ChangeLogUrl { get; set; }

        /// <summary>
        /// Gets a value (bool) indicating wether configuration data for application is empty or not.
        /// </summary>
        [XmlIgnore]
        public override bool IsEmpty
        {
            get
            {
                // An update without a download link counts as empty, whatever the other fields
                // hold.
                return string.IsNullOrEmpty(AppUrl);
            }
        }
    }
}
