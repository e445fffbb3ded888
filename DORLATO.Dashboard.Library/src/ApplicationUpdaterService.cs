/*
 * Checks a feed for application update files, filters them and drives the download of whatever
 * remains. The constructor loads the updater configuration and sets a destination path under the
 * local user configuration folder. It also turns on a response cache whose lifetime comes from
 * settings, hooks the download-completed handler and copies the retry-without-proxy flag to both
 * the request options and the web client. ShouldCheckUpdate prunes forbidden files from a parsed
 * response before deciding whether any update exists. ResolveUpdateState then raises
 * DownloadingFile, loads cached folders, selects files to fetch, and either downloads them after
 * confirmation or reports them as downloadable.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;

using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.Updates;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Library.Properties;
using DORLATO.Dashboard.Resources.Library;
using Factory = DORLATO.DashBoard.Core.Factory;
using Utils = DORLATO.DashBoard.Core.Utils;

namespace DORLATO.Dashboard.Library
{
    [InheritedExport(typeof(IUpdaterService<ApplicationUpdateInfo>)), InheritedExport(typeof(IApplicationUpdaterService)), InheritedExport(typeof(IService))]
    internal sealed partial class ApplicationUpdaterService : UpdaterBase<ApplicationUpdateInfo>, IApplicationUpdaterService, IUsersAwareService
    {
        #region Fields

        private EventHandler<UpdateDownloadEventArgs> _downloadingFile;
        private EventHandler<InstallApplicationEventArgs> _installApplication;

        private IProcessHelper _process;
        private IUserAccountHelper _user;

        private string _destinationPath;
        private IDictionary<Guid, FileUpdateInfo> _foldersCache;
        private bool _autoUpdate = false;

        private static Predicate<FileUpdateInfo> _isCompleteChecked;
        private static Predicate<FileUpdateInfo> _isLiteChecked;

        #endregion

        #region Constructors

        public ApplicationUpdaterService()
        {
            Config = UpdaterSettings.Default.ApplicationUpdater;
            DestinationPath = Utils.CombinePaths(Factory.Instance.LocalUserConfigurationPath, UpdaterSettings.Default.UpdaterAppDestPath);
            FoldersCache = new Dictionary<Guid, FileUpdateInfo>();

            // The lifetime is set before the cache is enabled, so cached responses use the
            // configured value from the start.
            GetResponseCache().Lifetime = UpdaterSettings.Default.ApplicationUpdaterCacheLifetime;
            GetResponseCache().Enabled = true;

            GetWebClient().DownloadFileCompleted += new AsyncCompletedEventHandler(Client_DownloadFileCompleted);

            // The same setting goes to the request options used for the feed and to the web client
            // used for file downloads, so both retry without a proxy in the same cases.
            GetWebRequestOptions().RetryWithoutProxy = UpdaterSettings.Default.RetryApplicationUpdateWithoutProxy;
            GetWebClient().RetryWithoutProxy = UpdaterSettings.Default.RetryApplicationUpdateWithoutProxy;
        }

        #endregion

        #region Properties

        public override string FriendlyName
        {
            get { return Properties.Resources.AppUpdaterName; }
        }

        protected override string SwallowedErrorsMessage { get { return UpdateErrorMessages.Application; } }


        public bool AutoUpdate
        {
            get { return _autoUpdate; }
            set { _autoUpdate = value; }
        }

        #endregion

        #region Events

        public event EventHandler<UpdateDownloadEventArgs> DownloadingFile
        {
            add { _downloadingFile += value; }
            remove { _downloadingFile -= value; }
        }

        public event EventHandler<InstallApplicationEventArgs> InstallApplication
        {
            add { _installApplication += value; }
            remove { _installApplication -= value; }
        }

        #endregion

        #region UpdaterBase<ApplicationUpdateInfo> Members

        protected override string GetUpdateUrl()
        {
            return UpdaterSettings.Default.ApplicationUpdateUrl;
        }

        protected override RefreshConstraint GetRefreshConstraint()
        {
            // When settings restrict updates to admins and the current user is not in the admin
            // group, refresh is limited by UserRights; in every other case the base class decides.
            if (UpdaterSettings.Default.RestrictedToAdmins && !UserHelper.IsUserInAdminGroup())
            {
                return RefreshConstraint.UserRights;
            }

            return base.GetRefreshConstraint();
        }

        protected override bool ShouldCheckUpdate(UpdateEventArgs<ApplicationUpdateInfo> info)
        {
            var files = info.Info.Files;

            // A response with no file list is treated as no update at all.
            if (files == null)
            {
                return false;
            }

            // The loop walks backwards so that RemoveAt only shifts entries already visited. For
            // example, removing index 3 of five files leaves indexes 0 to 2 still to be checked in
            // place. Every entry gets the consistency check before the forbidden test.
            for (int index = files.Count - 1; index >= 0; index--)
            {
                var file = files[index];

                CheckContainerConsistency(file);

                if (file.Selected.IsForbidden)
                {
                    files.RemoveAt(index);
                }
            }

            // Emptiness is judged after pruning, so a response that held only forbidden files
            // counts as no update, and LinkLength runs only when something is left.
            var isUpdateAvailable = !info.Info.IsEmpty;

            if (isUpdateAvailable)
            {
                info.Info.LinkLength();
            }

            return isUpdateAvailable;
        }

        protected override UpdateState ResolveUpdateState(ApplicationUpdateInfo data, bool isUserInitiated)
        {
            // The event fires before any check, even when the data later turns out to be
            // cancelled. Subscribers receive the shared web client, so they can attach to it
            // before any download starts.
            if (_downloadingFile != null)
            {
                UpdateDownloadEventArgs args = new UpdateDownloadEventArgs
                {
                    Client = GetWebClient(),
                    IsUserInitiated = isUserInitiated
                };

                _downloadingFile(this, args);
            }

            CheckContainerConsistency(data);

            if (data.Cancelled)
            {
                return UpdateState.Cancelled;
            }

            // If cached folders cannot be loaded, availability is still checked against every file
            // in the response before the update is reported as failed.
            if (!LoadCachedFolders(data))
            {
                CheckAvailability(data.Files);
                return UpdateState.Failed;
            }

            var filesToDownload = BrowseFiles(data);

            CheckAvailability(filesToDownload);

            if (filesToDownload.Count == 0)
            {
                return UpdateState.NotFound;
            }

            // Confirmed files are downloaded and reported as Updated. Otherwise the result is
            // Downloadable: files exist but have not been fetched.
            if (ConfirmUpdates(filesToDownload))
            {
                DownloadUpdates(filesToDownload, isUserInitiated);

                return UpdateState.Updated;
            }

            return UpdateState.Downloadable;
        }

        #endregion
    }
}
