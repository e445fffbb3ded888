/*
 * Holds the running dashboard version and its optional install date. Both are stored through
 * SetProperty with an explicit type argument, so listeners see either value change.
 */
using DORLATO.Dashboard.Core.Helpers.Xml;
using System;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    public class VersionInfo : NotifyObject
    {
        #region Private fields
        private Version _currentVersion;
        /// <summary>
        /// Nullable, so a missing install date can be told apart from a real one.
        /// </summary>
        private Nullable<DateTime> _installDateTime;
        #endregion

        #region Public Properties
        /// <summary>Gets or sets the current running version of Dashboard.</summary>
        public Version CurrentVersion
        {
            get { return this._currentVersion; }
            set { this.SetProperty<Version>("CurrentVersion", ref this._currentVersion, value); }
        }

        /// <summary>Gets or sets the installation date of the running version.</summary>
        public Nullable<DateTime> InstallDateTime
        {
            get { return this._installDateTime; }
            set { this.SetProperty<Nullable<DateTime>>("InstallDateTime", ref this._installDateTime, value); }
        }
        #endregion
    }
}
