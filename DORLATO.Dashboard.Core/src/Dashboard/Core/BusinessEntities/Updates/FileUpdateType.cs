/*
 * Holds the download choice for one file: whether it is optional, whether it is forbidden, and
 * whether it should be downloaded. The three change handlers keep a file that is neither optional
 * nor forbidden marked for download, and keep a forbidden file unmarked. Each handler assigns
 * ShouldDownload through its own setter, so one change can trigger the next handler.
 */
namespace DORLATO.Dashboard.Core.BusinessEntities.Updates
{
    /// <summary>
    /// One file to update.
    /// </summary>
    public class FileUpdateType : NotifyObject
    {
        #region Private fields
        private bool _isOptional;
        private bool _isForbidden;
        private bool _shouldDownload;
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets a value indicating whether is optional.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this file is optional otherwise <c>false</c>.
        /// </value>
        public bool IsOptional
        {
            get { return this._isOptional; }
            set { this.SetProperty("IsOptional", ref this._isOptional, value, this.OnIsOptionalChanged); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this file is forbidden.
        /// </summary>
        /// <value>
        ///   <c>true</c> if is forbidden otherwise <c>false</c>.
        /// </value>
        public bool IsForbidden
        {
            get { return this._isForbidden; }
            set { this.SetProperty("IsForbidden", ref this._isForbidden, value, this.OnIsForbiddenChanged); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether file should be downloaded.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this file should be downloaded otherwise <c>false</c>.
        /// </value>
        public bool ShouldDownload
        {
            get { return this._shouldDownload; }
            set { this.SetProperty("ShouldDownload", ref this._shouldDownload, value, this.OnShouldDownloadChanged); }
        }
        #endregion

        #region ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="FileUpdateType"/> class.
        /// </summary>
        public FileUpdateType()
        {
            // New files start marked for download, with neither optional nor forbidden set.
            this.ShouldDownload = true;
        }
        #endregion

        #region Private methods
        private void OnIsOptionalChanged(bool value)
        {
            // Making a file mandatory again re-marks it for download, unless it is forbidden, in
            // which case it stays unmarked.
            if (!value && !this.IsForbidden)
            {
                this.ShouldDownload = true;
            }
        }

        private void OnIsForbiddenChanged(bool value)
        {
            // Forbidding a file always unmarks it, and OnShouldDownloadChanged then leaves it
            // false because IsForbidden is already true. Setting IsForbidden back to false does
            // nothing here, so ShouldDownload keeps its last value.
            if (value)
            {
                this.ShouldDownload = false;
            }
        }

        private void OnShouldDownloadChanged(bool value)
        {
            // Refuses to unmark a mandatory file: setting false on a file that is neither optional
            // nor forbidden immediately sets it back to true. Only optional or forbidden files can
            // therefore end up unmarked.
            if (!value && !this.IsOptional && !this.IsForbidden)
            {
                this.ShouldDownload = true;
            }
        }
        #endregion
    }
}
