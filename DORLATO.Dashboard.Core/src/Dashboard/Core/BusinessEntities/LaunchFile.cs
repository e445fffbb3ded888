/*
 * Describes a program to start: a file name that may contain environment variables, its arguments,
 * a masked copy of those arguments for logs, and flags for elevation, hiding and waiting. The
 * expanded path is cached in a private field. It is filled lazily on first read, or refreshed
 * whenever FileName is set through its change handler, which also raises a notification for
 * IsValid. IsValid checks the expanded path on disk each time it is read, and Clone makes a
 * shallow copy that includes the cached expansion.
 */
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.Dashboard.Core.Interfaces;
using System.IO;
using System.Xml.Serialization;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    /// <summary>
    /// Define attributes based on a given file (such as arguments)
    /// </summary>
    public class LaunchFile : NotifyObject, ICloneable<LaunchFile>
    {
        #region private fields
        private string _fileName;
        private string _expandedFileName;
        private string _arguments;
        private string _friendlyName;
        private bool _runAsAdmin;
        private bool _isHidden;
        private bool _waitForExit;
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the name of the file to launch.
        /// </summary>
        public string FileName
        {
            get
            {
                return this._fileName;
            }

            set
            {
                // OnFileNameChanged receives the new name, recomputes the expanded path and raises
                // IsValid, since that computed property has no setter of its own to report a
                // change.
                this.SetProperty("FileName", ref this._fileName, value, this.OnFileNameChanged);
            }
        }

        /// <summary>
        /// Gets the name of the file to launch with expended environment variables
        /// </summary>
        /// <value>Full name of the file.</value>
        [XmlIgnore]
        public string ExpandedFileName
        {
            get
            {
                // A null cache means no expansion has happened yet, for example when FileName was
                // never set. After UpdateExpandedFileName runs the cache is never null again,
                // because a null name is stored as an empty string.
                if (this._expandedFileName == null)
                    this.UpdateExpandedFileName(this.FileName);

                return this._expandedFileName;
            }
            private set
            {
                this._expandedFileName = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [run as adminstrator].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [should run as adminstrator]; otherwise, <c>false</c>.
        /// </value>
        public bool RunAsAdmin
        {
            get
            {
                return this._runAsAdmin;
            }

            set
            {
                this.SetProperty("RunAsAdmin", ref this._runAsAdmin, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [the exe should anyway be hidden]
        /// </summary>
        /// <value>
        ///   <c>true</c> if [should be hidden]; otherwise, <c>false</c>.
        /// </value>
        public bool IsHidden
        {
            get
            {
                return this._isHidden;
            }

            set
            {
                this.SetProperty("IsHidden", ref this._isHidden, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the software&apos;s update flow should wait for the exit of the executable or not.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [should wait for exit]; otherwise, <c>false</c>.
        /// </value>
        public bool WaitForExit
        {
            get
            {
                return this._waitForExit;
            }

            set
            {
                this.SetProperty("WaitForExit", ref this._waitForExit, value);
            }
        }

        /// <summary>
        /// Gets or sets the argument values.
        /// </summary>
        public string Arguments
        {
            get
            {
                return this._arguments;
            }

            set
            {
                this.SetProperty("Arguments", ref this._arguments, value);
            }
        }

        /// <summary>
        /// Gets or sets the arguments to be printed in logs (used to mask credentials)
        /// </summary>
        /// <value>Trace arguments.</value>
        [XmlIgnore]
        public string TraceArguments { get; set; }

        /// <summary>
        /// Gets or sets the friendly name.
        /// </summary>
        /// <value>Friendly name.</value>
        public string FriendlyName
        {
            get
            {
                return this._friendlyName;
            }

            set
            {
                this.SetProperty("FriendlyName", ref this._friendlyName, value);
            }
        }
        #endregion

        #region ICloneable<LaunchFile> Members
        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>A copy of this instance.</returns>
        public LaunchFile Clone()
        {
            // The copy is shallow: it takes every field declared here as it stands, including
            // TraceArguments and the cached expanded name, so it needs no new expansion.
            return (LaunchFile) this.MemberwiseClone();
        }

        /// <summary>
        /// Gets a value indicating whether this instance is a valid file path.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is valid; otherwise, <c>false</c>.
        /// </value>
        public bool IsValid
        {
            get
            {
                // Touches the file system on every read. An empty expanded name, which is what a
                // null FileName produces, makes File.Exists return false.
                return File.Exists(this.ExpandedFileName);
            }
        }
        #endregion

        #region Private methods
        private void OnFileNameChanged(string fileName)
        {
            this.UpdateExpandedFileName(fileName);
            // Raised by name here because IsValid is derived from the file name and would
            // otherwise not signal the change.
            this.OnPropertyChanged("IsValid");
        }

        private void UpdateExpandedFileName(string fileName)
        {
            // A null name would make ExpandEnvironmentVariables throw, so it is mapped to an empty
            // expansion instead.
            if (fileName == null)
            {
                this.ExpandedFileName = string.Empty;
                return;
            }

            // Replaces each %NAME% whose variable is defined. For example, "%TEMP%\setup.exe"
            // becomes the temp folder path followed by \setup.exe; references to undefined
            // variables are left as written.
            this.ExpandedFileName = System.Environment.ExpandEnvironmentVariables(fileName);
        }
        #endregion
    }
}
