/*
 * Reacts to APN proposals from the SIM service and to connection errors from the connection
 * manager by switching the configured access point name or offering to roll it back. Initialize
 * must run first to subscribe both handlers. Each handler queues its work through
 * TaskManager.ExecuteBackground under the shared OnceToken.ApnChanges token. A proposal with a
 * suggested APN leads to GoAutomaticApn, an empty one leads to RollbackAutomaticApn, and a bad-APN
 * RasException leads to RollbackFrom619. Each switch goes through SetAccessPointName, stores the
 * name in Settings and ends in OnAutoApnChanged, which shows a popup and then disconnects in the
 * background.
 */
using RasException = DORLATO.Dashboard.Core.Exceptions.RasException;
using DORLATO.DashBoard.Core.EventArguments;
using DORLATO.DashBoard.Core.Exceptions;
using DORLATO.Dashboard.Client.Common;
using DORLATO.Dashboard.Client.Properties;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.Collections;
using DORLATO.Dashboard.Core.BusinessEntities.RemoteConfiguration;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.Dashboard.Core.Exceptions;
using DORLATO.Dashboard.Resources.Client;
using DORLATO.Dashboard.Settings.UserScope;
using System;

namespace DORLATO.Dashboard.Client.Helpers.Configuration
{
    /// <summary>
    /// Every path reads the inherited Settings, so Settings must be assigned before Initialize lets
    /// any handler run.
    /// </summary>
    internal class AccessPointNameHelper : BaseConfigurationChangesActionHelper
    {
        #region Methods

        /// <summary>
        /// Calling this twice attaches each handler twice, so each event would queue its work
        /// twice.
        /// </summary>
        public void Initialize()
        {
            Services.DongleService.SimService.ApnProposed += ApnUpdaterService_ApnProposed;
            Services.ConnectionManager.ErrorOccured += ConnectionManager_ErrorOccured;
        }

        private void ConnectionManager_ErrorOccured(object sender, ElementEventArgs<MultipleExceptions> e)
        {
            // An error already marked handled by another subscriber is left untouched, so its
            // Handled flag is never reset here.
            if (e.Handled)
            {
                return;
            }

            // The exceptions of the aggregated error are passed to HandleBadApnException through
            // LoopUntil, and the outcome becomes the error's Handled flag.
            e.Handled = e.Element.Exceptions.LoopUntil(HandleBadApnException, true);
        }

        private void ApnUpdaterService_ApnProposed(object sender, ElementEventArgs<AccessPointConfiguration> e)
        {
            // A null or empty suggestion means no automatic APN is proposed, so the previous APN
            // is restored instead of switching to a new one.
            if (string.IsNullOrEmpty(e.Element.SuggestedApn))
            {
                TaskManager.ExecuteBackground(OnceToken.ApnChanges, RollbackAutomaticApn);
            }
            else
            {
                // The lambda captures the event arguments, so the suggestion is read when the
                // background task runs.
                TaskManager.ExecuteBackground(OnceToken.ApnChanges, () => GoAutomaticApn(e.Element.SuggestedApn));
            }
        }

        private bool HandleBadApnException(Exception exception)
        {
            string toApn;
            // Only a RasException reporting a bad APN qualifies, and only if CanRollback finds a
            // different target. The target found here is discarded, and RollbackFrom619 computes
            // it again.
            RasException rasException = exception as RasException;
            if (rasException != null && rasException.IsBadApn() && CanRollback(out toApn))
            {
                // Returning true right after queueing marks the error handled before the user has
                // answered the question.
                TaskManager.ExecuteBackground(OnceToken.ApnChanges, RollbackFrom619);
                return true;
            }

            return false;
        }

        private void RollbackFrom619()
        {
            string toApn;
            // The check is repeated on the background task, so the target reflects the settings at
            // run time rather than when the error arrived.
            if (CanRollback(out toApn))
            {
                CompositeDevice device = Services.DongleService.CurrentDongle;

                string message;
                // The roaming wording is chosen only when a dongle is present and reports roaming.
                // With no current dongle, the plain message is used.
                if (device != null && device.NetworkInformation.IsRoaming)
                {
                    message = GlobalResources.Bup619AndRoaming;
                }
                else
                {
                    message = GlobalResources.Bup619;
                }

                // The rollback happens only if the user agrees. A refusal leaves the APN and the
                // backup unchanged.
                if (Root.NotificationHandler.Ask(null, WindowIdentifiers.DefaultAsk, message))
                {
                    Rollback(toApn);
                }
            }
        }

        private void RollbackAutomaticApn()
        {
            string toApn;
            // Unlike RollbackFrom619, this path rolls back without asking and informs the user
            // afterwards.
            if (CanRollback(out toApn))
            {
                Rollback(toApn);

                Root.NotificationHandler.Inform(null, WindowIdentifiers.Default, GlobalResources.BupRollback);
            }
        }

        private void GoAutomaticApn(string toApn)
        {
            String current = this.Settings.AccessPointName;

            // The comparison ignores case, so a suggestion that differs from the current APN only
            // in letter case changes nothing.
            if (!String.Equals(current, toApn, StringComparison.CurrentCultureIgnoreCase))
            {
                bool answer;

                bool? oldAnswer = false;
                // A stored answer is used instead of asking. With no stored answer, the user is
                // asked with the suggested APN inserted into the message.
                if (this.Settings.BupSelectionAnswer == null)
                {
                    string message = String.Format(GlobalResources.BupSelection, toApn);
                    answer = Root.NotificationHandler.Ask(null, WindowIdentifiers.DefaultAsk, message);
                }
                else
                {
                    answer = this.Settings.BupSelectionAnswer.Value;
                }

                if (answer)
                {
                    // The current APN is passed as the backup, so CanRollback can later return to
                    // it.
                    SetAccessPointName(toApn, current);
                    this.Settings.AccessPointName = toApn;

                    // Popup
                    OnAutoApnChanged();
                }

                if (oldAnswer == true)
                {
                    this.Settings.BupSelectionAnswer = answer;
                }
            }
        }

        /// <summary>
        /// The target is the stored backup. If there is none and the current APN equals the default
        /// automatic one, the fallback APN is used instead. For example, with current equal to the
        /// default automatic name, an empty backup and a fallback of "x", the method returns true
        /// with toApn "x". A backup of "Web" with a current value of "web" returns false.
        /// </summary>
        private bool CanRollback(out string toApn)
        {
            string current = this.Settings.AccessPointName;
            toApn = this.Settings.AccessPointNameBackup;

            if (string.IsNullOrEmpty(toApn) && String.Equals(current, GlobalSettings.Default.DefaultAutomaticAccessPointName, StringComparison.CurrentCultureIgnoreCase))
            {
                toApn = GlobalSettings.Default.FallbackAccessPointName;
            }

            return !String.IsNullOrEmpty(toApn) && !String.Equals(current, toApn, StringComparison.CurrentCultureIgnoreCase);
        }

        private void Rollback(string toApn)
        {
            // A null backup is stored, so after a rollback CanRollback can find a target only
            // through the fallback rule.
            SetAccessPointName(toApn, null);
            this.Settings.AccessPointName = toApn;

            // Popup
            OnAutoApnChanged();
        }

        private void OnAutoApnChanged()
        {
            Root.NotificationHandler.PopupMessage(WindowIdentifiers.DefaultPopup, GlobalResources.BupChangeConfirm);

            // The disconnect is queued after the popup and without the OnceToken.ApnChanges token
            // used by the other tasks.
            TaskManager.ExecuteBackground(() =>
            {
                Services.DongleService.DisconnectSyncIfConnected();
            });
        }

        /// <summary>
        /// Sets the access point name to use and its backup.
        /// </summary>
        public void SetAccessPointName(string value, string backup)
        {
            // Si réseau, impose le point d'accés.
            if (Services != null)
            {
                // A disallowed value never reaches the SIM context. Settings receive the
                // replacement from GetGoodAccessPointName, and the backup is left unchanged.
                if (Services.DongleService.IsUnallowedApn(value))
                {
                    this.Settings.AccessPointName = GetGoodAccessPointName();
                    return;
                }

                // The SIM context receives the value only when Services exists. Settings are still
                // updated when Services is null.
                Services.DongleService.SimService.SimHelper.SimContext.AccessPointNameToUse = value;
            }

            // The name and backup are written only when the name changes, so passing the current
            // name keeps the old backup.
            if (this.Settings.AccessPointName != value)
            {
                this.Settings.AccessPointName = value;
                this.Settings.AccessPointNameBackup = backup;
            }
        }

        /// <summary>
        /// Gets a good accesspoint name
        /// </summary>
        private string GetGoodAccessPointName()
        {
            // The client's default APN is returned if the dongle service allows it. Otherwise an
            // empty name is returned.
            if (!Services.DongleService.IsUnallowedApn(ClientSettings.Default.AccessPointName))
            {
                return ClientSettings.Default.AccessPointName;
            }

            return string.Empty;
        }

        #endregion
    }
}
