/*
 * Turns automatic start with Windows on or off through the process helper, using the auto-run name
 * from global settings.
 */
using System;
using DORLATO.Dashboard.Client.Properties;
using DORLATO.Dashboard.Core;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace DORLATO.Dashboard.Client.Helpers.Configuration
{
    internal class RunAtWindowsStartSettingsHelper
    {
        #region Properties

        public Core.Interfaces.IProcessHelper ProcessHelper
        {
            get
            {
                return Factory.Instance.Library.Services.ProcessHelper;
            }
        }

        #endregion

        #region Methods

        public void SetRunAtWindowsStart(bool value)
        {
            String path;
            if (value)
            {
                // The entry is built from the auto-run format and the main assembly's location.
                // Disabling passes a null path to SetAutoRun under the same name.
                path = string.Format(GlobalSettings.Default.AppAutoRunFormat, App.MainAssembly.Location);
            }
            else
            {
                path = null;
            }

            ProcessHelper.SetAutoRun(GlobalSettings.Default.AppAutoRunName, path);
        }

        public bool GetRunAtWindowsStart()
        {
            // The result depends only on whether an entry exists under the auto-run name, not on
            // its path.
            return ProcessHelper.IsAutoRun(GlobalSettings.Default.AppAutoRunName);
        }

        public void Reset()
        {
            // Reset only turns auto-run off.
            SetRunAtWindowsStart(false);
        }

        #endregion
    }
}
