using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.Updates;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Library
{
    /// <summary>
    /// Which version of each file applies, where the files are downloaded, and their download and
    /// installation.
    /// - A file takes the first conditional version whose conditions all hold (the version of the
    ///   module named by the condition's Id compared with the condition's version), otherwise its
    ///   default version. A file tied to a device (DongleCondition) is forbidden when the current
    ///   device has another vendor or product id.
    /// - An update is cancelled when a file to download has no address or no local name.
    /// - A file is already available when the destination holds it with the announced length and
    ///   checksum (SHA-1); such files are not downloaded again.
    /// - The download starts by itself when AutoUpdate is set or when no file is optional;
    ///   otherwise the update stays Downloadable.
    /// </summary>
    internal sealed partial class ApplicationUpdaterService
    {
        /// <summary>
        /// Folder the files are downloaded to.
        /// </summary>
        public string DestinationPath
        {
            get { return _destinationPath; }
            set { _destinationPath = value; }
        }

        /// <summary>
        /// The files being downloaded, by the key of their download.
        /// </summary>
        public IDictionary<Guid, FileUpdateInfo> FoldersCache
        {
            get { return _foldersCache; }
            set { _foldersCache = value; }
        }

        private IUserAccountHelper UserHelper
        {
            get { return _user; }
        }

        public void SetProcessHelper(IProcessHelper value)
        {
            _process = value;
        }

        public void SetUserAccountHelper(IUserAccountHelper value)
        {
            _user = value;
        }

        /// <summary>
        /// Where a file of the update is stored once downloaded.
        /// </summary>
        public string GetLocalPath(FileUpdateInfo file)
        {
            return Path.Combine(DestinationPath, Path.GetFileName(file.Local.Name));
        }

        /// <summary>
        /// Selects the version of the file that applies here.
        /// </summary>
        private void CheckContainerConsistency(FileUpdateInfo file)
        {
            FileUpdateType selected = file.DefaultUpdate;
            if (file.ConditionalUpdates != null)
            {
                foreach (FileUpdateVersion version in file.ConditionalUpdates)
                {
                    if (AreConditionsMet(version))
                    {
                        selected = version;
                        break;
                    }
                }
            }

            file.Selected = selected ?? new FileUpdateType();

            if (file.DongleCondition != null && !IsCurrentDongle(file.DongleCondition))
            {
                file.Selected.IsForbidden = true;
            }
        }

        /// <summary>
        /// Cancels the update when a file to download cannot be downloaded or stored.
        /// </summary>
        private void CheckContainerConsistency(ApplicationUpdateInfo data)
        {
            if (data.Files == null)
            {
                data.Cancelled = true;
                return;
            }

            foreach (FileUpdateInfo file in data.Files)
            {
                if (file.Selected.ShouldDownload && !file.Selected.IsForbidden &&
                    (string.IsNullOrEmpty(file.Remote.Url) || string.IsNullOrEmpty(file.Local.Name)))
                {
                    TraceWriter.WriteFormattedLine(TraceWriterLevel.Warning, DiagnosticSwitches.DiagnosticSwitch10, "Update cancelled: a file has no address or no name ({0}).", file.Local.Name);
                    data.Cancelled = true;
                    return;
                }
            }
        }

        private bool AreConditionsMet(FileUpdateVersion version)
        {
            if (version.Conditions == null)
            {
                return true;
            }

            foreach (FileUpdateCondition condition in version.Conditions)
            {
                Version installed = _process != null ? _process.ReadModuleVersion(condition.Id) : null;
                if (!IsConditionMet(installed, condition.VersionIs, condition.VersionImpl))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Compares the installed version with the condition's; a missing installed version only
        /// meets NotEquals.
        /// </summary>
        internal static bool IsConditionMet(Version installed, Operator versionIs, Version expected)
        {
            if (installed == null || expected == null)
            {
                return versionIs == Operator.NotEquals && installed != expected;
            }

            int comparison = installed.CompareTo(expected);
            switch (versionIs)
            {
                case Operator.Equals:
                    return comparison == 0;
                case Operator.NotEquals:
                    return comparison != 0;
                case Operator.LesserThan:
                    return comparison < 0;
                case Operator.LesserOrEquals:
                    return comparison <= 0;
                case Operator.GreaterThan:
                    return comparison > 0;
                case Operator.GreaterOrEquals:
                    return comparison >= 0;
                default:
                    return false;
            }
        }

        private bool IsCurrentDongle(DongleCondition condition)
        {
            CompositeDevice dongle = Services != null && Services.DongleService != null ? Services.DongleService.CurrentDongle : null;
            if (dongle == null)
            {
                return false;
            }

            return (string.IsNullOrEmpty(condition.VendorId) || string.Equals(condition.VendorId, dongle.VendorId, StringComparison.OrdinalIgnoreCase)) &&
                   (string.IsNullOrEmpty(condition.ProductId) || string.Equals(condition.ProductId, dongle.ProductId, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Creates the download folder and forgets the downloads of a previous check.
        /// </summary>
        private bool LoadCachedFolders(ApplicationUpdateInfo data)
        {
            try
            {
                Directory.CreateDirectory(DestinationPath);
                FoldersCache.Clear();
                return true;
            }
            catch (IOException exception)
            {
                TraceWriter.WriteException(TraceWriterLevel.Warning, DiagnosticSwitches.DiagnosticSwitch10, exception);
            }
            catch (UnauthorizedAccessException exception)
            {
                TraceWriter.WriteException(TraceWriterLevel.Warning, DiagnosticSwitches.DiagnosticSwitch10, exception);
            }

            return false;
        }

        /// <summary>
        /// The files to download: selected, not forbidden, and not already available.
        /// </summary>
        private List<FileUpdateInfo> BrowseFiles(ApplicationUpdateInfo data)
        {
            var files = new List<FileUpdateInfo>();
            foreach (FileUpdateInfo file in data.Files)
            {
                if (file.Selected.ShouldDownload && !file.Selected.IsForbidden && !IsAvailable(file))
                {
                    files.Add(file);
                }
            }

            return files;
        }

        /// <summary>
        /// Marks each file downloaded when the destination holds it whole.
        /// </summary>
        private void CheckAvailability(IList<FileUpdateInfo> files)
        {
            if (files == null)
            {
                return;
            }

            foreach (FileUpdateInfo file in files)
            {
                file.Downloaded = IsAvailable(file);
            }
        }

        private bool IsAvailable(FileUpdateInfo file)
        {
            if (string.IsNullOrEmpty(file.Local.Name))
            {
                return false;
            }

            string path = GetLocalPath(file);
            if (!File.Exists(path))
            {
                return false;
            }

            if (file.Remote.Length > 0 && new FileInfo(path).Length != file.Remote.Length)
            {
                return false;
            }

            if (string.IsNullOrEmpty(file.Remote.CheckSum))
            {
                return true;
            }

            using (FileStream stream = File.OpenRead(path))
            {
                return string.Equals(HashHelper.GetSHA1Hash(stream, false), file.Remote.CheckSum, StringComparison.OrdinalIgnoreCase);
            }
        }

        private bool ConfirmUpdates(IList<FileUpdateInfo> files)
        {
            if (AutoUpdate)
            {
                return true;
            }

            foreach (FileUpdateInfo file in files)
            {
                if (file.Selected.IsOptional)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Downloads the files (the web client returns when all are done), checks them, then asks
        /// for the installation of each installer among them.
        /// </summary>
        private void DownloadUpdates(IList<FileUpdateInfo> files, bool isUserInitiated)
        {
            IWebClient client = GetWebClient();
            client.ClearFiles();
            foreach (FileUpdateInfo file in files)
            {
                Guid key = client.AddFile(file.Remote.Url, GetLocalPath(file));
                FoldersCache[key] = file;
            }

            client.DownloadFiles();
            CheckAvailability(files);

            foreach (FileUpdateInfo file in files)
            {
                if (!file.Downloaded)
                {
                    throw file.Error ?? new InvalidDataException("The downloaded file " + file.Local.Name + " does not match the update.");
                }
            }

            foreach (FileUpdateInfo file in files)
            {
                if (file.Install == null || string.IsNullOrEmpty(file.Install.Id) || _installApplication == null)
                {
                    continue;
                }

                var launch = new UpdateLauncherInfo
                                 {
                                     FileName = GetLocalPath(file),
                                     Arguments = isUserInitiated || !AutoUpdate ? file.Local.NormalUpdateArgs : file.Local.AutoUpdateArgs,
                                     RunAsAdmin = file.Local.RunAsAdmin,
                                     FriendlyName = file.Remote.Description,
                                     CloseDashboard = file.Install.CloseDashboard
                                 };
                _installApplication(this, new InstallApplicationEventArgs { Launch = launch, IsUserInitiated = isUserInitiated });
            }
        }

        private void Client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (!(e.UserState is Guid))
            {
                return;
            }

            FileUpdateInfo file;
            if (FoldersCache.TryGetValue((Guid)e.UserState, out file))
            {
                file.Error = e.Error;
                file.Downloaded = e.Error == null && !e.Cancelled;
            }
        }
    }
}
