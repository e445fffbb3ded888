/*
 * Resolves assemblies by simple name and public key token. The static constructor builds three
 * shared collections and then hooks the current domain's AssemblyResolve event, so every
 * resolution request in the process reaches the static OnAssemblyResolve handler. AssemblyKey is
 * the lookup key: it keeps only the simple name and token of an assembly name, so version and
 * culture play no part in matching. AssemblyInfo captures a file's path, length, SHA-1 hash and
 * version at construction, and can later load the assembly from the file's bytes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.DashBoard.Core.EventArguments;
using Utils = DORLATO.DashBoard.Core.Utils;

namespace DORLATO.Dashboard.Library
{
    /// <summary>
    /// Classe de résolution des assemblies sur un pseudo public key token
    /// </summary>
    internal sealed partial class AssemblyResolver
    {
        private EventHandler<ElementEventArgs<Assembly>> assemblyLoaded;
        /// <summary>
        /// Static, so every AssemblyResolver instance shares the same registrations, file infos and
        /// loaded assemblies, all keyed by AssemblyKey.
        /// </summary>
        private static IDictionary<AssemblyKey, AssemblyInfo> assemblyInfos;
        private static IThreadSafeList<AssemblyInfo> assemblyInfoList;
        private static IDictionary<AssemblyKey, Assembly> loadedAssemblies;

        static AssemblyResolver()
        {
            SetAssemblyInfoList(DORLATO.DashBoard.Core.Factory.Instance.Lists.CreateThreadSafeList<AssemblyInfo>(false, false));
            SetAssemblyInfos(DORLATO.DashBoard.Core.Factory.Instance.Lists.CreateThreadSafeDictionary<AssemblyKey, AssemblyInfo>(false, false));
            SetLoadedAssemblies(DORLATO.DashBoard.Core.Factory.Instance.Lists.CreateThreadSafeDictionary<AssemblyKey, Assembly>(false, false));
            // Subscribed after the three collections are assigned, so the handler never runs
            // before they exist; because this runs once per domain, the handler is attached only
            // once however many instances are created.
            AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
        }

        public AssemblyResolver()
        {
        }
    }

    internal sealed partial class AssemblyKey
    {
        private string assemblyName;
        private byte[] publicKeyToken;

        public AssemblyKey(Assembly assembly)
            : this(assembly.GetName())
        {
        }

        public AssemblyKey(string assemblyName)
            : this(new AssemblyName(assemblyName))
        {
        }

        public AssemblyKey(AssemblyName assemblyName)
        {
            SetAssemblyName(assemblyName.Name);
            // The token array may be null when the parsed name carries no token.
            SetPublicKeyToken(assemblyName.GetPublicKeyToken());
        }

        public override bool Equals(object obj)
        {
            var queryElement = obj as AssemblyKey;
            if (queryElement == null)
                return false;

            // Names compare ordinally and case-sensitively, and tokens compare through
            // Utils.ListEquals, so "Foo, Version=1.0" and "Foo, Version=2.0" with the same token
            // give equal keys.
            return GetAssemblyName() == queryElement.GetAssemblyName() && Utils.ListEquals(GetPublicKeyToken(), queryElement.GetPublicKeyToken());
        }

        /// <summary>
        /// Only the name is hashed, which stays consistent with Equals because equal keys have
        /// equal names; same-named keys with different tokens share a bucket and are split by
        /// Equals.
        /// </summary>
        public override int GetHashCode()
        {
            if (GetAssemblyName() == null)
                return 0;

            return GetAssemblyName().GetHashCode();
        }

        public override string ToString()
        {
            // Joins the name and the hex form of the token with a resolved separator string.
            return GetAssemblyName() + StringResolver.GetString(-940371562) + HexHelper.ToHex(GetPublicKeyToken(), false);
        }
    }

    internal sealed class AssemblyInfo
    {
        private Assembly assembly;
        private string sha1Hash;
        private long fileLength;
        private string filePath;
        private FileVersionInfo versionInfo;

        public AssemblyInfo(string path)
        {
            SetFilePath(path);

            // On conserve les propriétés pour une vérification future
            using (var fileStream = File.OpenRead(path))
            {
                // The length is read from the same open stream that is hashed, so both values
                // describe one opening of the file.
                SetFileLength(fileStream.Length);
                SetSha1Hash(HashHelper.GetSHA1Hash(fileStream, false));
            }

            // Read after the stream is disposed, from the path alone.
            SetVersionInfo(FileVersionInfo.GetVersionInfo(path));
        }

        /// <summary>
        /// Obtient la reférence de l'assembly attendue
        /// </summary>
        public Assembly GetAssembly()
        {
            return assembly;
        }

        /// <summary>
        /// Spécifie la reférence de l'assembly attendue
        /// </summary>
        public void SetAssembly(Assembly value)
        {
            assembly = value;
        }

        /// <summary>
        /// Obtient le hash du fichier
        /// </summary>
        public string GetSha1Hash()
        {
            return sha1Hash;
        }

        /// <summary>
        /// Spécifie le hash du fichier
        /// </summary>
        public void SetSha1Hash(string value)
        {
            sha1Hash = value;
        }

        /// <summary>
        /// Obtient la taille du fichier
        /// </summary>
        public long GetFileLength()
        {
            return fileLength;
        }

        /// <summary>
        /// Spécifie la taille du fichier
        /// </summary>
        public void SetFileLength(long value)
        {
            fileLength = value;
        }

        /// <summary>
        /// Obtient le chemin absolu de l'assembly
        /// </summary>
        public string GetFilePath()
        {
            return filePath;
        }

        /// <summary>
        /// Spécifie le chemin absolu de l'assembly
        /// </summary>
        public void SetFilePath(string value)
        {
            filePath = value;
        }

        /// <summary>
        /// Obtient la version du fichier
        /// </summary>
        public FileVersionInfo GetVersionInfo()
        {
            return versionInfo;
        }

        /// <summary>
        /// Spécifie la version du fichier
        /// </summary>
        public void SetVersionInfo(FileVersionInfo value)
        {
            versionInfo = value;
        }

        public void LoadAssembly()
        {
            // Loading from a byte array leaves no handle open on the file once ReadAllBytes
            // returns.
            var fileData = File.ReadAllBytes(GetFilePath());
            SetAssembly(Assembly.Load(fileData));
        }
    }
}
