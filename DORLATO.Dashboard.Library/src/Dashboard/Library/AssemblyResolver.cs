using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.DashBoard.Core.EventArguments;

namespace DORLATO.Dashboard.Library
{
    /// <summary>
    /// Registry of the assemblies loaded from bytes by the plug-in loader. Such assemblies have no
    /// location, so the AppDomain cannot find their dependencies on its own: the resolver answers
    /// with an assembly it loaded, or with a file of the same simple name beside a loaded one.
    /// </summary>
    internal sealed partial class AssemblyResolver
    {
        private Exception lastException;

        /// <summary>
        /// Raised after an assembly has been loaded from a file.
        /// </summary>
        public void AddAfterAssemblyLoadedHandler(EventHandler<ElementEventArgs<Assembly>> handler)
        {
            assemblyLoaded += handler;
        }

        public void RemoveAfterAssemblyLoadedHandler(EventHandler<ElementEventArgs<Assembly>> handler)
        {
            assemblyLoaded -= handler;
        }

        /// <summary>
        /// The last error met while loading a file, or null.
        /// </summary>
        public Exception GetLastException()
        {
            return lastException;
        }

        public void ClearLastException()
        {
            lastException = null;
        }

        /// <summary>
        /// Loads the file from its bytes and tells the listeners, which drop what they hold from
        /// an older copy of the same assembly. A file that cannot be read or loaded is recorded as
        /// the last error and the exception goes on to the caller.
        /// </summary>
        public AssemblyInfo LoadFromFile(string path)
        {
            try
            {
                var assemblyInfo = new AssemblyInfo(Path.GetFullPath(path));
                assemblyInfo.LoadAssembly();

                EventHandler<ElementEventArgs<Assembly>> handler = assemblyLoaded;
                if (handler != null)
                {
                    handler(this, new ElementEventArgs<Assembly>(assemblyInfo.GetAssembly()));
                }

                return assemblyInfo;
            }
            catch (Exception exception)
            {
                lastException = exception;
                throw;
            }
        }

        /// <summary>
        /// Records a loaded assembly; a newer copy with the same key replaces the older one.
        /// </summary>
        public void AddAssemblyToLoadedAssemblyList(AssemblyInfo assemblyInfo)
        {
            Assembly assembly = assemblyInfo.GetAssembly();
            var key = new AssemblyKey(assembly);

            AssemblyInfo previous;
            if (GetAssemblyInfos().TryGetValue(key, out previous))
            {
                GetAssemblyInfoList().Remove(previous);
            }

            GetAssemblyInfoList().Add(assemblyInfo);
            GetAssemblyInfos()[key] = assemblyInfo;
            GetLoadedAssemblies()[key] = assembly;
        }

        /// <summary>
        /// An AppDomain cannot unload one assembly: the registry forgets it, so that dependencies
        /// resolve to the copy loaded next.
        /// </summary>
        public void UnloadAssemblyFromDomain(Assembly assembly)
        {
            var key = new AssemblyKey(assembly);

            AssemblyInfo assemblyInfo;
            if (GetAssemblyInfos().TryGetValue(key, out assemblyInfo) && assemblyInfo.GetAssembly() == assembly)
            {
                GetAssemblyInfos().Remove(key);
                GetAssemblyInfoList().Remove(assemblyInfo);
                GetLoadedAssemblies().Remove(key);
            }
        }

        /// <summary>
        /// The record of this very assembly, or null when the registry did not load it.
        /// </summary>
        public AssemblyInfo FindLoadedAssemblyOnList(Assembly assembly)
        {
            AssemblyInfo assemblyInfo;
            if (GetAssemblyInfos().TryGetValue(new AssemblyKey(assembly), out assemblyInfo) && assemblyInfo.GetAssembly() == assembly)
            {
                return assemblyInfo;
            }

            return null;
        }

        private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            AssemblyKey key;
            try
            {
                key = new AssemblyKey(args.Name);
            }
            catch (ArgumentException)
            {
                return null;
            }

            Assembly assembly;
            if (GetLoadedAssemblies().TryGetValue(key, out assembly))
            {
                return assembly;
            }

            // A dependency of a plug-in lies beside it: look in the folders of the loaded files.
            var folders = new List<string>();
            foreach (AssemblyInfo loaded in new List<AssemblyInfo>(GetAssemblyInfoList().Items))
            {
                string folder = Path.GetDirectoryName(loaded.GetFilePath());
                if (!folders.Contains(folder))
                {
                    folders.Add(folder);
                }
            }

            foreach (string folder in folders)
            {
                string candidate = Path.Combine(folder, key.GetAssemblyName() + ".dll");
                if (!File.Exists(candidate))
                {
                    continue;
                }

                try
                {
                    if (!key.Equals(new AssemblyKey(AssemblyName.GetAssemblyName(candidate))))
                    {
                        continue;
                    }

                    var assemblyInfo = new AssemblyInfo(candidate);
                    assemblyInfo.LoadAssembly();
                    new AssemblyResolver().AddAssemblyToLoadedAssemblyList(assemblyInfo);
                    return assemblyInfo.GetAssembly();
                }
                catch (Exception exception)
                {
                    TraceWriter.WriteException(TraceWriterLevel.Verbose, DiagnosticSwitches.DiagnosticSwitch14, exception);
                }
            }

            return null;
        }

        private static IThreadSafeList<AssemblyInfo> GetAssemblyInfoList()
        {
            return assemblyInfoList;
        }

        private static void SetAssemblyInfoList(IThreadSafeList<AssemblyInfo> value)
        {
            assemblyInfoList = value;
        }

        private static IDictionary<AssemblyKey, AssemblyInfo> GetAssemblyInfos()
        {
            return assemblyInfos;
        }

        private static void SetAssemblyInfos(IDictionary<AssemblyKey, AssemblyInfo> value)
        {
            assemblyInfos = value;
        }

        private static IDictionary<AssemblyKey, Assembly> GetLoadedAssemblies()
        {
            return loadedAssemblies;
        }

        private static void SetLoadedAssemblies(IDictionary<AssemblyKey, Assembly> value)
        {
            loadedAssemblies = value;
        }
    }

    internal sealed partial class AssemblyKey
    {
        public string GetAssemblyName()
        {
            return assemblyName;
        }

        private void SetAssemblyName(string value)
        {
            assemblyName = value;
        }

        public byte[] GetPublicKeyToken()
        {
            return publicKeyToken;
        }

        /// <summary>
        /// An unsigned name gives null or an empty token; both are kept as an empty token, so
        /// that they compare equal.
        /// </summary>
        private void SetPublicKeyToken(byte[] value)
        {
            publicKeyToken = value ?? new byte[0];
        }
    }
}
