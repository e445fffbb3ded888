using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.Collections;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Library;
using DORLATO.Dashboard.Library.Properties;
using DORLATO.DashBoard.Core.EventArguments;
using Factory = DORLATO.DashBoard.Core.Factory;
using Utils = DORLATO.DashBoard.Core.Utils;

namespace DORLATO.Dashboard.Library
{
    /// <summary>
    /// This is a template class, it implements all the algorithms needed to discover 
    /// all the classes that implement a particular interface.
    /// </summary>
    /// <typeparam name="T">The type to search</typeparam>
    internal abstract partial class PluginLoader<T> : RefreshService, IExternalHelpersLoaderService
    {
        /// <summary>
        /// This variable holds the information about the state of the remote 
        /// classes loading at the current moment.
        /// </summary>
        private bool isLoading;

        /// <summary>
        /// This event is raised when an exception is catched on the background 
        /// thread used to load the assemblies, so their methods can be notified 
        /// about asynchronous exceptions.
        /// </summary>
        private event UnhandledExceptionEventHandler unhandledException;

        /// <summary>
        /// Encapsulates the default helpers folder path.
        /// </summary>
        private string defaultHelpersFolder;

        /// <summary>
        /// Encapsulates a collection of additional helper folders.
        /// </summary>
        private string[] additionalHelpersFolders;

        /// <summary>
        /// Encapsulates the search pattern to look for assemblies.
        /// </summary>
        private string searchPattern;

        /// <summary>
        /// This collection holds a list with all the loaded instances.
        /// </summary>
        private IThreadSafeList<T> loadedInstances;

        /// <summary>
        /// This attribute encapsulates the registry of the assemblies loaded by this service.
        /// </summary>
        private AssemblyResolver registry;

        /// <summary>
        /// This attribute encapsulates a helper to control the timeouts on remote assemblies load operations.
        /// </summary>
        private ILockHelper lockHelper;

        /// <summary>
        /// This method is used as treatment for new loaded instances.
        /// </summary>
        /// <param name="loadedInstance">The loaded instance.</param>
        protected abstract void AfterLoad(T loadedInstance);

        /// <summary>
        /// This method is used as treatment for instances that are going to be unloaded.
        /// </summary>
        /// <param name="unloadedInstance">The instance removed from the loaded list.</param>
        protected abstract void BeforeUnload(T unloadedInstance);

        /// <summary>
        /// Initializes the collections and helpers used to load the elements.
        /// </summary>
        protected PluginLoader()
        {
            SetElements(Factory.Instance.Lists.CreateThreadSafeList<T>(false, false));
            SetRegistry(new AssemblyResolver());
            SetLockHelper(Factory.Instance.Helpers.CreateLockHelper());

            // The handler is attached after the registry is set, since it is the registry that
            // raises the event.
            GetRegistry().AddAfterAssemblyLoadedHandler(AssemblyResolver_AfterAssemblyLoadedEvent);
        }

        /// <summary>
        /// Returns the default helpers folder.
        /// </summary>
        public string GetRootPath()
        {
            return defaultHelpersFolder;
        }

        /// <summary>
        /// Sets the default helpers folder.
        /// </summary>
        public void SetRootPath(string value)
        {
            defaultHelpersFolder = value;
        }

        /// <summary>
        /// Returns an array with the additional folders configured on applications settings.
        /// </summary>
        public string[] GetAdditionalPaths()
        {
            return additionalHelpersFolders;
        }

        /// <summary>
        /// Sets an array with the additional folders configured on applications settings.
        /// </summary>
        public void SetAdditionalPaths(string[] value)
        {
            additionalHelpersFolders = value;
        }

        /// <summary>
        /// Returns the search pattern to look for assemblies.
        /// </summary>
        public string GetSearchPattern()
        {
            return searchPattern;
        }

        /// <summary>
        /// Sets the search pattern to look for assemblies.
        /// </summary>
        public void SetSearchPattern(string value)
        {
            searchPattern = value;
        }

        /// <summary>
        /// This attribute encapsulates the state of the instances that are loading.
        /// </summary>
        public bool IsLoading
        {
            get
            {
                return isLoading;
            }
        }

        /// <summary>
        /// This attribute encapsulates the state of the instances that are loading.
        /// </summary>
        public void SetLoading(bool value)
        {
            SetProperty(StringResolver.GetString(-940368797), ref isLoading, value);
        }

        /// <summary>
        /// This attribute encapsulates a list with all the loaded instances.
        /// </summary>
        protected IThreadSafeList<T> GetElements()
        {
            return loadedInstances;
        }

        /// <summary>
        /// This attribute encapsulates a list with all the loaded instances.
        /// </summary>
        private void SetElements(IThreadSafeList<T> value)
        {
            loadedInstances = value;
        }

        /// <summary>
        /// This attribute holds the registry of the loaded assemblies.
        /// </summary>
        protected AssemblyResolver GetRegistry()
        {
            return registry;
        }

        /// <summary>
        /// This attribute holds the registry of the loaded assemblies.
        /// </summary>
        protected void SetRegistry(AssemblyResolver value)
        {
            registry = value;
        }

        /// <summary>
        /// This attribute encapsulates a helper to control the timeouts on remote assemblies load operations.
        /// </summary>
        protected ILockHelper GetLockHelper()
        {
            return lockHelper;
        }

        /// <summary>
        /// This attribute encapsulates a helper to control the timeouts on remote assemblies load operations.
        /// </summary>
        protected void SetLockHelper(ILockHelper value)
        {
            lockHelper = value;
        }

        /// <summary>
        /// This event is raised when an exception is catched on the background thread.
        /// </summary>
        public event UnhandledExceptionEventHandler UnhandledException
        {
            add
            {
                unhandledException += value;
            }
            remove
            {
                unhandledException -= value;
            }
        }

        /// <summary>
        /// This methods is called in the timer thread, load the tools on the background 
        /// and removed the unloaded ones.
        /// </summary>
        protected override void DoWork()
        {
            LoadPlugins();
        }

        /// <summary>
        /// This method makes the refresh of the elements list.
        /// </summary>
        protected void LoadPlugins()
        {
            try
            {
                // The finally block below guarantees the loading flag is reset even when a step
                // throws.
                SetLoading(true);
                // Clears the lastException attribute.
                GetRegistry().ClearLastException();

                // Scanning folders comes first because the later steps work only on the paths it
                // returns.
                IList<string> helpersFolders = ExecutionHelper.ExecuteMeteredFunc(RetrieveHelpersFoldersList);
                LoadAssemblies(helpersFolders);
            }
            finally
            {
                SetLoading(false);
            }
        }

        /// <summary>
        /// This method makes the load of the assemblies.
        /// </summary>
        /// <param name="helpersFolders">A collection with all the assembly paths to check.</param>
        private void LoadAssemblies(IList<string> helpersFolders)
        {
            // Only newly loaded or reloaded assemblies are returned, so types from unchanged
            // assemblies are not created again.
            IThreadSafeList<Assembly> assemblies = ExecutionHelper.ExecuteMeteredFunc(LoadAssembliesFromPaths, helpersFolders);
            List<ExportedPluginAttribute> exportedTypes = ExecutionHelper.ExecuteMeteredFunc(DiscoverExportedTypes, assemblies);
            ExecutionHelper.ExecuteMetered(LoadElementsFromExportedTypes, exportedTypes);
        }

        /// <summary>
        /// This method load the specified assemblies into the application domain.
        /// </summary>
        /// <param name="helpersFolders">A collection with all the assembly paths to check.</param>
        /// <returns>A thread-safe list with the assemblies loaded on this iteration.</returns>
        private IThreadSafeList<Assembly> LoadAssembliesFromPaths(IList<string> helpersFolders)
        {
            // A snapshot of what the application domain holds when this refresh starts; assemblies
            // loaded during the loop are not added to it.
            IDictionary<AssemblyKey, Assembly> loadedAssemblies = CreateAssembliesList();

            IThreadSafeList<Assembly> notYetLoadedAssemblies = Factory.Instance.Lists.CreateThreadSafeList<Assembly>(false, false);

            Procedure<string> action = assemblyPath => LoadIndividualAssembly(loadedAssemblies, notYetLoadedAssemblies, assemblyPath);
            ForEachSynchronized(helpersFolders, action);

            return notYetLoadedAssemblies;
        }

        /// <summary>
        /// This method tries to retrieve the exported types from the specified list of assemblies.
        /// </summary>
        /// <param name="assemblies">The assemblies to search.</param>
        private List<ExportedPluginAttribute> DiscoverExportedTypes(IThreadSafeList<Assembly> assemblies)
        {
            List<ExportedPluginAttribute> exportedTypes = new List<ExportedPluginAttribute>();

            Procedure<Assembly> action = assembly => DiscoverAssemblyExportedTypes(assembly, exportedTypes);
            ForEachSynchronized(assemblies, action);

            return exportedTypes;
        }

        /// <summary>
        /// This method tries to load all the instances of the specified type.
        /// </summary>
        /// <param name="exportedTypes">The assemblies to search.</param>
        protected void LoadElementsFromExportedTypes(IList<ExportedPluginAttribute> exportedTypes)
        {
            SortedList<ElementImportance, IDictionary<string, IList<Type>>> sortedExportedTypes = GroupPluginsByImportance(exportedTypes);

            foreach (KeyValuePair<ElementImportance, IDictionary<string, IList<Type>>> importanceNameTypePair in sortedExportedTypes)
            {
                TraceWriter.WriteFormattedLine(TraceWriterLevel.Info, DiagnosticSwitches.DiagnosticSwitch14, 
                    "Trying to load -{0}- elements ...",
                    importanceNameTypePair.Key);

                foreach (KeyValuePair<string, IList<Type>> nameTypePair in importanceNameTypePair.Value)
                {
                    TraceWriter.WriteFormattedLine(TraceWriterLevel.Info, DiagnosticSwitches.DiagnosticSwitch14,
                        "Trying to load {0} elements from group '{1}'",
                        nameTypePair.Value.Count, nameTypePair.Key);                    

                    // Each group is created and published separately, so earlier groups are
                    // visible before later ones finish loading.
                    List<T> loadedElementsList = ExecutionHelper.ExecuteMeteredFunc(LoadExportedTypes, nameTypePair.Value);
                    TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, DiagnosticSwitches.DiagnosticSwitch14, "Loaded {0} new elements.", loadedElementsList.Count);

                    ExecutionHelper.ExecuteMetered(AddLoadedElements, loadedElementsList);
                }
            }
        }

        /// <summary>
        /// This method creates the instances of the specified types.
        /// </summary>
        /// <param name="exportedTypes">The types to instantiate.</param>
        /// <returns>A list with the created instances.</returns>
        private List<T> LoadExportedTypes(IList<Type> exportedTypes)
        {
            List<T> loadedElements = new List<T>();

            Procedure<Type> action = typeToLoad => LoadSingleExportedType(typeToLoad, loadedElements);
            ForEachSynchronized(exportedTypes, action);

            return loadedElements;
        }

        /// <summary>
        /// This method is used as treatment for the load of all the elements of 
        /// a type.
        /// </summary>
        /// <param name="elements">The collection of loaded elements.</param>
        protected virtual void AddLoadedElements(List<T> elements)
        {
            // Instances are added to the shared list before AfterLoad runs, so handlers already
            // see them among the loaded elements.
            GetElements().AddRange(elements);

            ForEachSynchronized(elements, AfterLoad);
        }

        /// <summary>
        /// Sorts the exported types according to settings and discovering options on the specified order.
        /// </summary>
        /// <param name="exportedTypes">The list with the types to be sorted.</param>
        /// <returns>The sorted hash dictionary.</returns>
        protected SortedList<ElementImportance, IDictionary<string, IList<Type>>> GroupPluginsByImportance(IList<ExportedPluginAttribute> exportedTypes)
        {
            ElementImportanceSorter importanceComparer = new ElementImportanceSorter();
            // The custom comparer decides the order in which importance levels are loaded, so more
            // important components are created and added before less important ones.
            SortedList<ElementImportance, IDictionary<string, IList<Type>>> result = new SortedList<ElementImportance, IDictionary<string, IList<Type>>>(importanceComparer);

            foreach (ExportedPluginAttribute exportedType in exportedTypes)
            {
                RegisterPlugin(result, exportedType);
            }

            return result;
        }

        /// <summary>
        /// This method returns a list of assemblies that have already been loaded in the 
        /// current application domain.
        /// </summary>
        /// <returns>A IDictionary of loaded assemblies where the key is the assembly key and the
        /// other one is the instance of the assembly.</returns>
        private static IDictionary<AssemblyKey, Assembly> CreateAssembliesList()
        {
            IThreadSafeDictionary<AssemblyKey, Assembly> result = Factory.Instance.Lists.CreateThreadSafeDictionary<AssemblyKey, Assembly>(false, false);

            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                AssemblyKey assemblyName = new AssemblyKey(assembly);
                result[assemblyName] = assembly;
            }

            return result;
        }

        /// <summary>
        /// This method returns a collection of strings containing the libraries found on the 
        /// configured folders.
        /// </summary>
        /// <returns>A collection of strings containing the assemblies found on the folders 
        /// configured.</returns>
        private IList<string> RetrieveHelpersFoldersList()
        {
            IThreadSafeDictionary<AssemblyKey, string> helpersFoldersDictionary = Factory.Instance.Lists.CreateThreadSafeDictionary<AssemblyKey, string>(false, false);

            ProcessFolder(helpersFoldersDictionary, GetRootPath());

            // Additional folders are optional; a null array means only the root folder is scanned.
            if (GetAdditionalPaths() != null)
            {
                foreach (string additionalFolder in GetAdditionalPaths())
                {
                    ProcessFolder(helpersFoldersDictionary, additionalFolder);
                }
            }

            // Each entry is one library path per distinct assembly identity.
            return new List<string>(helpersFoldersDictionary.Values);
        }

        private void ProcessFolder(IDictionary<AssemblyKey, string> helpersFoldersDictionary, string folder)
        {
            // A missing or unset folder is skipped silently instead of failing the refresh.
            if (Directory.Exists(folder))
            {
                string[] folderLibraries = Directory.GetFiles(folder, GetSearchPattern());

                Procedure<string> assignLibraryToDictionary = libraryPath =>
                {
                    // Throws for a file that is not a managed assembly; what happens to that
                    // exception depends on the loop helper used below.
                    AssemblyName libraryName = AssemblyName.GetAssemblyName(libraryPath);

                    if (ShouldLoadAssembly(libraryName))
                    {
                        // The key is the assembly identity, so when the same library is found in
                        // several folders the last folder processed wins; additional folders are
                        // processed after the root folder and so override it.
                        helpersFoldersDictionary[new AssemblyKey(libraryName)] = libraryPath;
                        return;
                    }

                    TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, DiagnosticSwitches.DiagnosticSwitch14,
                        StringResolver.GetString(-940368826),
                        libraryPath);
                };

                ForEachSynchronized(folderLibraries, assignLibraryToDictionary);
            }
        }

        /// <summary>
        /// This method decides whether the specified assembly should be loaded.
        /// </summary>
        /// <param name="assemblyName">The name of the candidate assembly.</param>
        /// <returns>True if the assembly should be loaded.</returns>
        protected virtual bool ShouldLoadAssembly(AssemblyName assemblyName)
        {
            return true;
        }

        private void LoadIndividualAssembly(IDictionary<AssemblyKey, Assembly> loadedAssemblies,
            IList<Assembly> notYetLoadedAssemblies, string assemblyPath)
        {
            string fullAssemblyPath = Path.GetFullPath(assemblyPath);

            Assembly currentAssembly = FindAssemblyOnList(fullAssemblyPath, loadedAssemblies);

            if (currentAssembly != null)
            {
                // Despite the name, a true result here means the file on disk differs from the
                // loaded copy, so it must be reloaded; a false result leaves the loaded copy
                // untouched and skips the file.
                if (IsValidAssembly(currentAssembly, fullAssemblyPath))
                {
                    // Reloading first removes the instances created from the old assembly and
                    // unloads it, then falls through to load the file again below.
                    ReloadAssembly(currentAssembly);
                }
                else
                {
                    return;
                }
            }

            // Reached both for files never loaded before and for changed files after their old
            // copy was unloaded.
            currentAssembly = LoadAssemblyFromFile(fullAssemblyPath);

            if (currentAssembly != null)
            {
                notYetLoadedAssemblies.Add(currentAssembly);
            }
        }

        private Assembly LoadAssemblyFromFile(string assemblyPath)
        {
            AssemblyName candidateAssemblyName = AssemblyName.GetAssemblyName(assemblyPath);

            AssemblyName executingAssemblyName = Assembly.GetExecutingAssembly().GetName();

            // Only libraries whose public key matches this host assembly's key are loaded; others
            // yield null and are skipped. Two unsigned assemblies both give an empty key and so
            // compare equal.
            if (!KeysAreEqual(candidateAssemblyName, executingAssemblyName))
            {
                return null;
            }

            AssemblyInfo assemblyInfo = GetRegistry().LoadFromFile(assemblyPath);
            // Recording the assembly in the registry is what later lets IsValidAssembly compare
            // length and hash on the next refresh.
            GetRegistry().AddAssemblyToLoadedAssemblyList(assemblyInfo);

            return assemblyInfo.GetAssembly();
        }

        private void ReloadAssembly(Assembly assembly)
        {
            // Instances must be removed before the assembly is unloaded, so BeforeUnload still
            // runs against a usable type.
            RemoveAssemblyElements(assembly);
            GetRegistry().UnloadAssemblyFromDomain(assembly);
        }

        /// <summary>
        /// This method retrieves the exported types of an assembly, using the discovering 
        /// option defined on the settings.
        /// </summary>
        /// <param name="assembly">The assembly to search.</param>
        /// <param name="exportedTypes">The list where the exported types are added.</param>
        private void DiscoverAssemblyExportedTypes(Assembly assembly, IList<ExportedPluginAttribute> exportedTypes)
        {
            // The settings choose between explicitly declared components and every public type;
            // only one of the two discovery methods runs for an assembly.
            if (ExternalAssembliesSettings.Default.DiscoverElementsUsingCustomAttributes)
            {
                DiscoverAttributeExportedTypes(assembly, exportedTypes);
                return;
            }

            DiscoverAllExportedTypes(assembly, exportedTypes);
        }

        /// <summary>
        /// This method adds every public type of the assembly as an exported type.
        /// </summary>
        /// <param name="assembly">The assembly to search.</param>
        /// <param name="exportedTypes">The list where the exported types are added.</param>
        private void DiscoverAllExportedTypes(Assembly assembly, IList<ExportedPluginAttribute> exportedTypes)
        {
            foreach (Type type in assembly.GetExportedTypes())
            {
                // Without attributes every public type is registered at Low importance, under a
                // group named after the assembly.
                ExportedPluginAttribute exportedType = new ExportedPluginAttribute(type, ElementImportance.Low, assembly.FullName, new string[0]);
                exportedTypes.Add(exportedType);
            }
        }

        /// <summary>
        /// This method adds the exported types declared with custom attributes on the assembly.
        /// </summary>
        /// <param name="assembly">The assembly to search.</param>
        /// <param name="exportedTypes">The list where the exported types are added.</param>
        private void DiscoverAttributeExportedTypes(Assembly assembly, IList<ExportedPluginAttribute> exportedTypes)
        {
            object[] attributes = assembly.GetCustomAttributes(typeof(ExportedPluginAttribute), false);

            foreach (ExportedPluginAttribute exportedType in attributes)
            {
                exportedTypes.Add(exportedType);
            }
        }

        protected virtual void RegisterPlugin(IDictionary<ElementImportance, IDictionary<string, IList<Type>>> sortedExportedTypes, 
            ExportedPluginAttribute exportedType)
        {
            // Abstract and generic types cannot be created with a parameterless call, and only
            // types implementing T are kept. The interface is looked up by full name, so T is
            // expected to be an interface.
            if (!exportedType.PluginType.IsAbstract && !exportedType.PluginType.IsGenericType &&
                exportedType.PluginType.GetInterface(typeof(T).FullName) != null)
            {
                IDictionary<string, IList<Type>> groupTypesPair;

                // Groups are created lazily, so an importance level with no accepted types never
                // appears in the result.
                if (!sortedExportedTypes.TryGetValue(exportedType.Importance, out groupTypesPair))
                {
                    groupTypesPair = new Dictionary<string, IList<Type>>();
                    sortedExportedTypes.Add(exportedType.Importance, groupTypesPair);
                }

                IList<Type> typesList;

                if (!groupTypesPair.TryGetValue(exportedType.GroupName, out typesList))
                {
                    typesList = new List<Type>();
                    groupTypesPair.Add(exportedType.GroupName, typesList);
                }

                typesList.Add(exportedType.PluginType);
            }
        }

        private void LoadSingleExportedType(Type typeToLoad, IList<T> loadedInstances)
        {
            try
            {
                TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, DiagnosticSwitches.DiagnosticSwitch14,
                    "Trying to instance the exported type -{0}-", 
                    typeToLoad.FullName);

                // Each constructor is limited to the configured creation timeout, so one slow
                // component cannot stall the whole refresh.
                T loadedInstance = (T) GetLockHelper().RunTimeoutFunction(ExternalAssembliesSettings.Default.ElementCreationTimeout, 
                    () => Activator.CreateInstance(typeToLoad));

                loadedInstances.Add(loadedInstance);
            }
            catch (Exception exception)
            {
                TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, DiagnosticSwitches.DiagnosticSwitch14, 
                    "An error ocurred when instantiating the type -{0}- from the assembly -{1}-",
                    typeToLoad.Name, typeToLoad.Assembly.FullName);
                TraceWriter.WriteException(TraceWriterLevel.Verbose, DiagnosticSwitches.DiagnosticSwitch14, exception);
            }
        }

        /// <summary>
        /// This methods provides the code to clean all the instances registered from
        /// the specified assembly.
        /// </summary>
        /// <param name="assembly">The assembly to check.</param>
        protected virtual void RemoveAssemblyElements(Assembly assembly)
        {
            AssemblyKey assemblyKey = new AssemblyKey(assembly);
            // The whole scan and removal runs under one write lock so no other thread sees a
            // partly cleaned list.
            GetElements().ExecuteLocked(LockType.Write, () => UnloadAssemblyInstancesInternal(assemblyKey));
        }

        /// <summary>
        /// This methods provides the code to clean all the instances registered from
        /// the specified assembly.
        /// </summary>
        /// <param name="fullName">The key of the assembly to check.</param>
        private void UnloadAssemblyInstancesInternal(AssemblyKey fullName)
        {
            // Walks backwards so RemoveAt does not shift the indexes still to be visited.
            for (int x = GetElements().Count - 1; x >= 0; x--)
            {
                T currentElement = GetElements()[x];

                AssemblyKey currentSearchedName = new AssemblyKey(currentElement.GetType().Assembly);

                if (currentSearchedName.Equals(fullName))
                {
                    try
                    {
                        // The element leaves the list before BeforeUnload runs, so a throwing
                        // handler is only logged and cannot keep a stale instance in the list.
                        GetElements().RemoveAt(x);
                        BeforeUnload(currentElement);
                    }
                    catch (Exception exception)
                    {
                        TraceWriter.WriteException(TraceWriterLevel.Verbose, DiagnosticSwitches.DiagnosticSwitch14, exception);
                    }
                }
            }
        }

        /// <summary>
        /// This method is used to find an assembly located on a local file on a list of assemblies.
        /// </summary>
        /// <param name="assemblyPath">The full path of the assembly to search.</param>
        /// <param name="assemblyList">The list of assemblies.</param>
        /// <returns>The instance of a loaded assembly.</returns>
        private static Assembly FindAssemblyOnList(string assemblyPath, IDictionary<AssemblyKey, Assembly> assemblyList)
        {
            AssemblyName currentAssemblyName = AssemblyName.GetAssemblyName(assemblyPath);

            AssemblyKey searchedName = new AssemblyKey(currentAssemblyName);

            Assembly assembly;

            if (assemblyList.TryGetValue(searchedName, out assembly))
            {
                // Lookup is by assembly identity, not by path, so a same-named assembly loaded
                // from a different folder still counts as already loaded.
                return assembly;
            }

            return null;
        }

        /// <summary>
        /// This method evaluates if two instances of the assembly name have the same public key.
        /// </summary>
        /// <param name="candidateName">An instance of the assembly name.</param>
        /// <param name="baseName">An instance of the assembly name.</param>
        /// <returns>True if both instances of the assemblies have the same public key.</returns>
        private static bool KeysAreEqual(AssemblyName candidateName, AssemblyName baseName)
        {
            // A runtime may give null rather than an empty key for an unsigned name.
            byte[] keyBaseName = candidateName.GetPublicKey() ?? new byte[0];
            byte[] keyCandidateName = baseName.GetPublicKey() ?? new byte[0];

            return Utils.ListEquals(keyBaseName, keyCandidateName);
        }

        /// <summary>
        /// This method determines if the file on the disk differs from the instance 
        /// of the loaded assembly.
        /// </summary>
        /// <param name="loadedAssembly">The loaded assembly to be checked.</param>
        /// <param name="assemblyFullName">The full path of the assembly on the disk.</param>
        /// <returns>True if the local file differs from the loaded assembly.</returns>
        private bool IsValidAssembly(Assembly loadedAssembly, string assemblyFullName)
        {
            // An assembly with a non-empty Location was loaded from disk by path, so it is never
            // treated as changed and never reloaded here; only assemblies the registry loaded
            // without a location reach the hash comparison.
            if (!string.IsNullOrEmpty(loadedAssembly.Location))
            {
                return false;
            }

            AssemblyInfo loadedAssemblyInfo = GetRegistry().FindLoadedAssemblyOnList(loadedAssembly);
                
            if(loadedAssemblyInfo != null)
            {
                AssemblyInfo localFile = new AssemblyInfo(assemblyFullName);
                // A change in either length or SHA-1 hash marks the file as different; the length
                // check comes first so the hash is only computed when the lengths agree.
                return localFile.GetFileLength() != loadedAssemblyInfo.GetFileLength() || localFile.GetSha1Hash() != loadedAssemblyInfo.GetSha1Hash();
            }

            // With no registry record to compare against, the assembly is treated as changed and
            // goes on to be reloaded.
            return true;
        }

        /// <summary>
        /// This method applies an action to each element of a list.
        /// </summary>
        /// <typeparam name="TS">The type of the list to look.</typeparam>
        /// <param name="list">The list of elements to find.</param>
        /// <param name="action">The action to do with all the elements.</param>
        protected void ForEachSynchronized<TS>(IList<TS> list, Procedure<TS> action)
        {
            IActionsLoop loopHelper = Factory.Instance.Helpers.CreateActionsLoop();
            // Items are processed one after another on the calling thread rather than in parallel.
            loopHelper.SyncForEach(list, action, true);
        }

        /// <summary>
        /// Raises the UnhandledException event
        /// </summary>
        /// <param name="exception">The exception that is going to be handled.</param>
        protected void OnUnhandledException(Exception exception)
        {
            if (unhandledException != null)
            {
                // The exception is reported as non-terminating.
                unhandledException(this, new UnhandledExceptionEventArgs(exception, false));
            }
        }

        /// <summary>
        /// This method is called when a new assembly has been loaded into the 
        /// application space.
        /// </summary>
        /// <param name="sender">The event raiser.</param>
        /// <param name="e">The event arguments, the loaded assembly.</param>
        private void AssemblyResolver_AfterAssemblyLoadedEvent(object sender, ElementEventArgs<Assembly> e)
        {
            // Any instances still held from an assembly with the same key are removed whenever the
            // registry loads an assembly, so two copies never coexist in the list.
            RemoveAssemblyElements(e.Element);
        }
    }
}
