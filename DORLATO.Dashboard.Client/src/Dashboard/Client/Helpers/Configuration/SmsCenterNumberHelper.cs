/*
 * Keeps the SMS center number user setting in step with the SIM's SMS store and forwards center
 * number and phonebook encoding changes to the dongle's SIM services. Initialize must run for the
 * setting to follow SIM changes: it subscribes a handler that rereads the number into Settings
 * whenever the current SIM repository changes.
 */
using System;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Client.Helpers.Configuration
{
    /// <summary>
    /// Deals with the sms center number user setting
    /// </summary>
    class SmsCenterNumberHelper : BaseConfigurationChangesActionHelper
    {
        #region Initialization

        /// <summary>
        /// Bootstrap the helper
        /// </summary>
        public void Initialize()
        {
            Services.DongleService.SimService.SimRepositoriesService.CurrentRepositoryChanged += SimRepositoriesService_CurrentRepositoryChanged;
        }
        #endregion

        #region Events

        /// <summary>
        /// Called when repository has changed
        /// </summary>
        void SimRepositoriesService_CurrentRepositoryChanged(object sender, EventArgs e)
        {
            // If the event fires while no services are available, the setting keeps its previous
            // value.
            if (Services == null)
            {
                return;
            }
            // When the store has no center number, the setting becomes null rather than keeping
            // the old value.
            Settings.SmsCenterNumber = GetSmsCenterNumber();
        }
        #endregion

        #region Service operations

        /// <summary>
        /// Gets the center number from spot
        /// </summary>
        /// <returns>The number as a string</returns>
        public string GetSmsCenterNumber()
        {
            SmsNumber number = Services.DongleService.SimService.SmsStoreService.GetCenterNumber();
            // A missing center number yields null; otherwise the number's formatted form is
            // returned.
            if (number == null)
            {
                return null;
            }
            return number.FormattedNumber;
        }

        /// <summary>
        /// Sets the center number on spot
        /// </summary>
        /// <param name="value">the number as a string</param>
        public void SetSmsCenterNumber(string value)
        {
            SmsNumber number;
            // Null and empty input both pass null to the store, the same call that Reset makes.
            if (String.IsNullOrEmpty(value))
            {
                number = null;
            }
            else
            {
                number = new SmsNumber() { Number = value };
            }
            Services.DongleService.SimService.SmsStoreService.SetCenterNumber(number);
        }

        /// <summary>
        /// Resets the setting by clearing the center number
        /// </summary>
        public void Reset()
        {
            Services.DongleService.SimService.SmsStoreService.SetCenterNumber(null);
        }
        #endregion

        #region Phonebook UCS-2

        /// <summary>
        /// Enables or disables UCS-2 encoding
        /// </summary>
        /// <param name="allowUcs2">whether UCS-2 is allowed</param>
        public void InitializePhonebookEncodings(bool allowUcs2)
        {
            // Passes the flag straight to the phone contacts service, which decides how UCS-2 is
            // applied.
            Services.DongleService.SimService.PhoneContactsService.InitializeEncodings(allowUcs2);
        }
        #endregion
    }
}
