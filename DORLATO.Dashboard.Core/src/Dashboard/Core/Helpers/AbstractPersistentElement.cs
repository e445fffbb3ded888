/*
 * Base class for objects that persist themselves to files; subclasses supply the serialization and
 * a default value. Save writes to the user directory, encrypted unless encryption fails or is
 * disabled, and keeps the previous file as a backup. Load reads the user directory and then the
 * all-users directory, falling back to the backup in each. Delete removes the user files only.
 * Save, Load and Delete all run under one lock: a lock helper from Factory, or otherwise a private
 * monitor.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Properties;
using DiagnosticSwitches = DORLATO.DashBoard.Core.DiagnosticSwitches;
using Factory = DORLATO.DashBoard.Core.Factory;
using Utils = DORLATO.DashBoard.Core.Utils;

namespace DORLATO.Dashboard.Core.Helpers
{
    public abstract class AbstractPersistentElement : NotifyObject, IPersistentElement, INamedElement
    {
        #region Public Properties

        /// <summary>
        /// Static, so setting it affects every persistent element: saves write clear files and
        /// loads ignore encrypted ones.
        /// </summary>
        public static bool EncryptionDisabled { get; set; }

        /// <summary>
        /// Set after a successful deserialize and cleared again when InitializeElementIfNull
        /// reports it created a default. True therefore means the data in use came from a file.
        /// </summary>
        public bool IsElementLoadedFromFile { get; protected set; }

        /// <summary>
        /// Reflects only the last successfully opened encrypted or clear stream, including backup
        /// reads.
        /// </summary>
        public bool IsLoadedStreamEncrypted { get; private set; }
        
        private SymmetricAlgorithm CryptoAlgorithm { get; set; }

        private ILockHelper LockHelper { get; set; }

        private object LockElement { get; set; }

        public string LocalUserDirectory { get; set; }

        public string AllUsersDirectory { get; set; }

        #endregion

        #region Constructors

        public AbstractPersistentElement()
        {
            // Every instance builds a DES object with the same Key and IV from Keys, so a file
            // written by one instance can be read by any other.
            CryptoAlgorithm = DES.Create();
            CryptoAlgorithm.Key = Keys.FileKey;
            CryptoAlgorithm.IV = Keys.FileIV;

            LocalUserDirectory = Factory.Instance.LocalUserConfigurationPath;
            AllUsersDirectory = Factory.Instance.AllUsersConfigurationPath;

            // Without Factory helpers, locking falls back to a per-instance monitor, which only
            // keeps apart threads using this same object.
            if (Factory.Instance.Helpers != null)
            {
                LockHelper = Factory.Instance.Helpers.CreateLockHelper();
                LockHelper.DefaultTimeout = TimeSpan.Zero;
            }
            else
            {
                LockElement = new object();
            }
        }

        #endregion

        #region IPersistentElement Members

        /// <summary>
        /// Save, Load and Delete share one lock, so they never overlap on the same element.
        /// </summary>
        public void Save()
        {
            RunLockedProcedure(SaveUnlocked);
        }

        public void Load()
        {
            RunLockedProcedure(LoadUnlocked);
        }

        public void Delete()
        {
            RunLockedProcedure(DeleteUnlocked);
        }

        #endregion

        #region INamedElement Members

        public string Name { get; set; }

        public string FileName { get; set; }

        #endregion

        public abstract object GetElement();

        /// <summary>
        /// Subclasses return true when the element was null and they created a default. Load uses
        /// this to mark the data as not coming from a file.
        /// </summary>
        protected abstract bool InitializeElementIfNull();

        /// <summary>
        /// The constructor sets exactly one of LockHelper and LockElement, so one of these branches
        /// always applies.
        /// </summary>
        private void RunLockedProcedure(Procedure action)
        {
            if (LockHelper != null)
            {
                LockHelper.RunLockedProcedure(null, action);
            }
            else
            {
                lock (LockElement)
                {
                    action();
                }
            }
        }

        #region Serialize, Deserialize
        /// <summary>
        /// The stream may be a CryptoStream over memory, which cannot seek, so implementations must
        /// write sequentially.
        /// </summary>
        protected abstract void SerializeElementTo(Stream stream);
        protected abstract void DeserializeElementFrom(Stream stream);

        #endregion

        /// <summary>
        /// Serializes into memory first, so a serializer failure leaves every file untouched. Then
        /// the old backup is copied to temp, the current file becomes the backup, and the new
        /// content overwrites the main path. On any error the backup is copied back to the main
        /// path, temp is moved back as the backup, and the error is rethrown.
        /// </summary>
        private void SaveUnlocked()
        {
            string path;

            using (MemoryStream memoryStream = SerializeElement(LocalUserDirectory, out path))
            {
                string backupPath = GetBackupPath(path);
                string tempPath = GetTempPath(path);
                try
                {
                    // Temp keeps the older backup so it can be put back if this save fails.
                    Copy(backupPath, tempPath);
                    Copy(path, backupPath);

                    string pathDirectory = Path.GetDirectoryName(path);
                    Directory.CreateDirectory(pathDirectory);

                    // FileMode.Create truncates an existing file, so no trailing bytes from a
                    // longer old version remain.
                    using (FileStream outStream = new FileStream(path, FileMode.Create))
                    {
                        memoryStream.WriteTo(outStream);
                    }
                }
                catch
                {
                    // If there was no earlier file or backup, Copy and Move do nothing because
                    // they check that the source exists.
                    Copy(backupPath, path);
                    Move(tempPath, backupPath);
                    throw;
                }
                finally
                {
                    // Delete traces and swallows its own errors, so cleanup cannot replace the
                    // exception being rethrown.
                    Delete(tempPath);
                }
            }
        }

        /// <summary>
        /// The extension follows what actually happened, so a failed encryption produces a clear
        /// file under the clear extension.
        /// </summary>
        private MemoryStream SerializeElement(string directory, out string path)
        {
            MemoryStream memoryStream = SerializeEncrypted();

            bool isEncrypted = memoryStream != null;
            if (!isEncrypted)
            {
                memoryStream = SerializeClear();
            }

            path = GetFilePath(directory, isEncrypted);
            return memoryStream;
        }

        /// <summary>
        /// Returns null when encryption is disabled or anything throws, so the caller falls back to
        /// clear output. An exception from the subclass serializer also lands here, which means
        /// SerializeClear runs it a second time.
        /// </summary>
        private MemoryStream SerializeEncrypted()
        {
            try
            {
                if (EncryptionDisabled)
                {
                    return null;
                }

                MemoryStream memoryStream = new MemoryStream();
                // Disposing the CryptoStream writes the final encrypted block before the buffer is
                // returned.
                using (CryptoStream cryptoStream = EncryptionHelper.GetEncryptStream(memoryStream, CryptoAlgorithm))
                {
                    SerializeElementTo(cryptoStream);
                }

                return memoryStream;
            }
            catch (Exception exception)
            {
                TraceWriter.WriteException(TraceWriterLevel.Expert, DiagnosticSwitches.PersistentElement, exception);
                return null;
            }
        }

        private MemoryStream SerializeClear()
        {
            MemoryStream memoryStream = new MemoryStream();
            SerializeElementTo(memoryStream);
            return memoryStream;
        }

        /// <summary>
        /// The local-user copy wins; the all-users copy is read only when nothing came from the
        /// local one.
        /// </summary>
        private void LoadUnlocked()
        {
            LoadUnlocked(LocalUserDirectory);

            if (!IsElementLoadedFromFile)
            {
                LoadUnlocked(AllUsersDirectory);
            }
        }

        /// <summary>
        /// Both a missing main file, where Load returns false, and any error while reading it fall
        /// back to the backup in the same directory.
        /// </summary>
        private void LoadUnlocked(string directory)
        {
            try
            {
                if (!Load(directory, false))
                {
                    LoadBackup(directory);
                }
            }
            catch (Exception exception)
            {
                TraceWriter.WriteException(TraceWriterLevel.Expert, DiagnosticSwitches.PersistentElement, exception);

                LoadBackup(directory);
            }
        }

        /// <summary>
        /// Errors from the backup are only traced, so Load never throws for unreadable files, and
        /// the element stays as InitializeElementIfNull left it.
        /// </summary>
        private void LoadBackup(string directory)
        {
            try
            {
                Load(directory, true);
            }
            catch (Exception exception)
            {
                TraceWriter.WriteException(TraceWriterLevel.Expert, DiagnosticSwitches.PersistentElement, exception);
            }
        }

        /// <summary>
        /// Returns whether a file was found to read. The finally block lets the subclass supply a
        /// default after every attempt, even one that failed, and resets the loaded flag when it
        /// does so.
        /// </summary>
        private bool Load(string directory, bool isBackup)
        {
            try
            {
                Stream inputStream = GetReadStream(directory, isBackup);
                bool streamIsNotNull = inputStream != null;

                if (streamIsNotNull)
                {
                    using (inputStream)
                    {
                        DeserializeElementFrom(inputStream);
                        // Set only after deserialization succeeds; a throwing
                        // DeserializeElementFrom leaves the flag unchanged.
                        IsElementLoadedFromFile = true;
                    }
                }

                return streamIsNotNull;
            }
            finally
            {
                if (InitializeElementIfNull())
                {
                    IsElementLoadedFromFile = false;
                }
            }
        }

        /// <summary>
        /// Tries the encrypted file first. If opening or decrypting it throws, the clear file of
        /// the same kind is used and the error is traced. When no clear file exists either, the
        /// original error is rethrown to LoadUnlocked.
        /// </summary>
        private Stream GetReadStream(string directory, bool isBackup)
        {
            try
            {
                Stream cryptoStream = LoadEncrypted(directory, isBackup);
                if (cryptoStream != null)
                {
                    IsLoadedStreamEncrypted = true;
                    return cryptoStream;
                }

                IsLoadedStreamEncrypted = false;
                return LoadClear(directory, isBackup);
            }
            catch (Exception exception)
            {
                Stream fileStream = LoadClear(directory, isBackup);
                if (fileStream != null)
                {
                    TraceWriter.WriteException(TraceWriterLevel.Expert, DiagnosticSwitches.PersistentElement, exception);

                    return fileStream;
                }

                throw;
            }
        }

        /// <summary>
        /// Returns null when encryption is disabled or no encrypted file exists, so the caller
        /// moves on to the clear file.
        /// </summary>
        private Stream LoadEncrypted(string directory, bool isBackup)
        {
            if (EncryptionDisabled)
            {
                return null;
            }

            string path = GetFilePath(directory, true, isBackup);
            if (File.Exists(path))
            {
                FileStream fileStream = GetReadStream(path);
                return EncryptionHelper.Decrypt(fileStream, CryptoAlgorithm);
            }

            return null;
        }

        private Stream LoadClear(string directory, bool isBackup)
        {
            string path = GetFilePath(directory, false, isBackup);

            if (File.Exists(path))
            {
                return GetReadStream(path);
            }

            return null;
        }

        private static FileStream GetReadStream(string path)
        {
            return new FileStream(path, FileMode.Open, FileAccess.Read);
        }

        /// <summary>
        /// Removes the clear and encrypted main files and their backups in the user directory only;
        /// files in the all-users directory remain.
        /// </summary>
        private void DeleteUnlocked()
        {
            string[] pathes = new string[] 
            {
                GetFilePath(LocalUserDirectory, false, false),                
                GetFilePath(LocalUserDirectory, false, true),                
                GetFilePath(LocalUserDirectory, true, false),                
                GetFilePath(LocalUserDirectory, true, true),                
            };

            foreach (var path in pathes)
            {
                Delete(path);
            }
        }

        /// <summary>
        /// A missing file is a no-op and a failed delete is only traced, so one locked file does
        /// not stop the remaining deletes.
        /// </summary>
        private static void Delete(string path)
        {
            if (File.Exists(path))
            {
                try
                {
                    File.Delete(path);
                }
                catch (Exception exception)
                {
                    TraceWriter.WriteException(TraceWriterLevel.Expert, DiagnosticSwitches.PersistentElement, exception);
                }
            }
        }

        /// <summary>
        /// Replaces to with from when from exists, and otherwise leaves both untouched; unlike
        /// Delete, its errors propagate.
        /// </summary>
        private static void Move(string from, string to)
        {
            if (File.Exists(from))
            {
                if (File.Exists(to))
                {
                    File.Delete(to);
                }

                File.Move(from, to);
            }
        }

        /// <summary>
        /// Overwrites the target; a missing source is a no-op, so a first save with no files on
        /// disk works.
        /// </summary>
        private static void Copy(string from, string to)
        {
            if (File.Exists(from))
            {
                File.Copy(from, to, true);
            }
        }

        /// <summary>
        /// Chooses the extension by encryption and appends the backup suffix to it. ChangeExtension
        /// then replaces whatever extension FileName already has, so Settings.cfg becomes Settings
        /// plus the chosen extension.
        /// </summary>
        private string GetFilePath(string directory, bool isEncrypted, bool isBackup = false)
        {
            string ext = isEncrypted ? PersistentExtensions.Default.Encrypted : PersistentExtensions.Default.Clear;

            if (isBackup)
            {
                ext = GetBackupPath(ext);
            }

            string fileName = Utils.CombinePaths(directory, FileName);
            return Path.ChangeExtension(fileName, ext);
        }

        /// <summary>
        /// Works on both full paths and bare extensions, appending a dot and the Backup extension.
        /// </summary>
        private static string GetBackupPath(string path)
        {
            return path + "." + PersistentExtensions.Default.Backup;
        }

        private static string GetTempPath(string path)
        {
            return path + "." + PersistentExtensions.Default.Temporary;
        }
    }
}
