/*
 * Finds operator-configuration plug-ins in a folder, creates them and keeps one of them current
 * for the rest of the application. Starting the service runs Initialize, which loads the operators
 * only once. LoadOperators fills the list, then selects again with the last key and raises
 * OperatorSelectionNeedsRefresh. Select stores the key and runs Find, and SetCurrent raises
 * CurrentChanged only when the chosen object changes. ForceOperator overrides key matching and
 * selects again at once if loading has happened.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Interfaces.OperatorConfiguration;
using DORLATO.Dashboard.Core.Library;
using DORLATO.Dashboard.Library.Properties;
using DORLATO.DashBoard.Core.EventArguments;
using Utils = DORLATO.DashBoard.Core.Utils;

namespace DORLATO.Dashboard.Library
{
    /// <summary>
    /// Hosts the operator configurations. On start it loads the assemblies of the operators
    /// folder (ExternalAssembliesSettings.OperatorsPath and OperatorsFilter) that carry the public
    /// key of this assembly, and creates each public, non-abstract IOperatorConfiguration with a
    /// parameterless constructor. Select picks the operator that supports the key best (highest
    /// support metric, the first loaded on a tie); a forced operator code wins over any key.
    /// </summary>
    internal sealed class MinimalServiceHost : MinimalService, IOperatorConfigurationService
    {
        /// <summary>
        /// Guards only the operators list; the other fields are read and written without it.
        /// </summary>
        private readonly object syncRoot = new object();
        private readonly List<IOperatorConfiguration> operators = new List<IOperatorConfiguration>();
        /// <summary>
        /// Used by LoadAssembly for files whose assembly is not already in the AppDomain.
        /// </summary>
        private readonly AssemblyResolver registry = new AssemblyResolver();
        private SelfCultureAware<IOperatorConfiguration> cultureAwareCurrent;
        private IOperatorConfiguration current;
        /// <summary>
        /// Key of the latest Select, reused when operators are reloaded or an operator is forced.
        /// It stays null until the first Select.
        /// </summary>
        private OperatorSelectionKey lastKey;
        /// <summary>
        /// When non-empty, Find returns the operator whose Code equals this string exactly, before
        /// any key is considered.
        /// </summary>
        private string forcedOperatorCode;
        private bool isLoading;
        /// <summary>
        /// Set after the first load even when the folder is missing or empty, so Initialize never
        /// scans again. LoadOperators can still be called directly.
        /// </summary>
        private bool isLoaded;

        public MinimalServiceHost()
        {
            // The operators path is taken relative to the application base directory. Path.Combine
            // returns the setting unchanged if it is rooted.
            SetRootPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ExternalAssembliesSettings.Default.OperatorsPath));
            SetSearchPattern(ExternalAssembliesSettings.Default.OperatorsFilter);
        }

        #region Properties

        public override string FriendlyName
        {
            get { return "Operator configuration service"; }
        }

        public ITaskManager TaskManager { get; set; }

        public bool IsLoading
        {
            get { return isLoading; }
        }

        public IList<IOperatorConfiguration> Operators
        {
            get
            {
                lock (syncRoot)
                {
                    // Returns a copy taken under the lock, so callers and Find can enumerate it
                    // while LoadOperators replaces the contents.
                    return new List<IOperatorConfiguration>(operators);
                }
            }
        }

        public IOperatorConfiguration Current
        {
            get { return current; }
        }

        /// <summary>
        /// The current operator, announced again when the UI culture changes.
        /// </summary>
        public SelfCultureAware<IOperatorConfiguration> CultureAwareCurrent
        {
            get
            {
                // Created on first use with the current value; from then on SetCurrent keeps it up
                // to date.
                if (cultureAwareCurrent == null)
                {
                    cultureAwareCurrent = new SelfCultureAware<IOperatorConfiguration> { Value = current };
                }

                return cultureAwareCurrent;
            }
        }

        #endregion

        #region Events

        public event UnhandledExceptionEventHandler UnhandledException;

        public event EventHandler<ElementEventArgs<IOperatorConfiguration>> CurrentChanged;

        public event EventHandler OperatorSelectionNeedsRefresh;

        #endregion

        #region Paths

        private string rootPath;
        private string searchPattern;

        public string GetRootPath()
        {
            return rootPath;
        }

        public void SetRootPath(string value)
        {
            rootPath = value;
        }

        public string GetSearchPattern()
        {
            return searchPattern;
        }

        public void SetSearchPattern(string value)
        {
            searchPattern = value;
        }

        #endregion

        /// <summary>
        /// Loads the operators if that has not been done yet.
        /// </summary>
        public void Initialize()
        {
            if (!isLoaded)
            {
                LoadOperators();
            }
        }

        public IOperatorConfiguration Find(OperatorSelectionKey key)
        {
            // Works on a snapshot, so a reload during the search does not change the candidates.
            IList<IOperatorConfiguration> candidates = Operators;
            string forced = forcedOperatorCode;

            // If no loaded operator has the forced code, selection falls back to the key metrics
            // below.
            if (!string.IsNullOrEmpty(forced))
            {
                foreach (IOperatorConfiguration candidate in candidates)
                {
                    if (candidate.Code == forced)
                    {
                        return candidate;
                    }
                }
            }

            IOperatorConfiguration best = null;
            int bestMetric = int.MinValue;
            foreach (IOperatorConfiguration candidate in candidates)
            {
                // A null metric means the operator does not support the key, and it is skipped.
                int? metric = candidate.GetSupportMetric(key);
                if (!metric.HasValue)
                {
                    continue;
                }

                // The best == null test lets the first supporting operator win even at
                // int.MinValue, and the strict > keeps the earlier operator on a tie. Example:
                // metrics [null, 3, 5, 5] pick the third operator.
                if (best == null || metric.Value > bestMetric)
                {
                    best = candidate;
                    bestMetric = metric.Value;
                }
            }

            return best;
        }

        public IOperatorConfiguration Select(OperatorSelectionKey key)
        {
            // The key is stored even when no operator matches, so a later reload or forced code
            // can use it.
            lastKey = key;
            IOperatorConfiguration selected = Find(key);
            SetCurrent(selected);
            return selected;
        }

        /// <summary>
        /// From now on the operator with this code is selected whatever the key.
        /// </summary>
        public void ForceOperator(string code)
        {
            forcedOperatorCode = code;
            // Before the first load, the forced code takes effect only when LoadOperators selects.
            if (isLoaded)
            {
                Select(lastKey);
            }
        }

        protected override void OnStarted()
        {
            // Operators are loaded before the base start logic runs.
            Initialize();
            base.OnStarted();
        }

        /// <summary>
        /// Scans the operators folder; the operators found replace the known ones and the
        /// selection is made again with the last key.
        /// </summary>
        public void LoadOperators()
        {
            // isLoading is true only while the files are scanned and the list is replaced. The
            // finally block resets it before Select runs.
            isLoading = true;
            try
            {
                var loaded = new List<IOperatorConfiguration>();
                string folder = GetRootPath();
                if (!string.IsNullOrEmpty(folder) && Directory.Exists(folder))
                {
                    string[] files = Directory.GetFiles(folder, GetSearchPattern());
                    // Sorting by name fixes the load order, which decides ties in Find.
                    Array.Sort(files, StringComparer.OrdinalIgnoreCase);
                    foreach (string file in files)
                    {
                        // A failing file is traced and reported through UnhandledException as
                        // non-terminating, and the scan goes on with the next file.
                        try
                        {
                            Assembly assembly = LoadAssembly(file);
                            if (assembly != null)
                            {
                                loaded.AddRange(CreateOperators(assembly));
                            }
                        }
                        catch (Exception exception)
                        {
                            TraceWriter.WriteFormattedLine(TraceWriterLevel.Error, DiagnosticSwitches.DiagnosticSwitch14, "The operator configuration {0} could not be loaded.", file);
                            TraceWriter.WriteException(TraceWriterLevel.Error, DiagnosticSwitches.DiagnosticSwitch14, exception);
                            OnUnhandledException(exception);
                        }
                    }
                }

                // The list is replaced in one locked step, so readers never see a half-filled
                // list. Operators from an earlier load are dropped.
                lock (syncRoot)
                {
                    operators.Clear();
                    operators.AddRange(loaded);
                }

                isLoaded = true;
            }
            finally
            {
                isLoading = false;
            }

            // Uses the last key, which is still null if Select was never called. CurrentChanged,
            // when raised, comes before OperatorSelectionNeedsRefresh.
            Select(lastKey);
            EventHandler handler = OperatorSelectionNeedsRefresh;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The assembly of the file: the copy already in the AppDomain when there is one, otherwise
        /// the file loaded from its bytes; null when its public key differs from this assembly's.
        /// </summary>
        private Assembly LoadAssembly(string file)
        {
            // GetAssemblyName reads the file's identity without loading it into the AppDomain.
            AssemblyName candidateName = AssemblyName.GetAssemblyName(file);
            // A missing public key becomes an empty array, so the comparison always gets two
            // arrays.
            byte[] candidateKey = candidateName.GetPublicKey() ?? new byte[0];
            byte[] hostKey = Assembly.GetExecutingAssembly().GetName().GetPublicKey() ?? new byte[0];
            if (!Utils.ListEquals(candidateKey, hostKey))
            {
                TraceWriter.WriteFormattedLine(TraceWriterLevel.Warning, DiagnosticSwitches.DiagnosticSwitch14, "The operator configuration {0} is not signed like the application and is ignored.", file);
                return null;
            }

            // An assembly already in the AppDomain whose AssemblyKey equals the file's is returned
            // instead of loading the file again.
            var key = new AssemblyKey(candidateName);
            foreach (Assembly loaded in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (key.Equals(new AssemblyKey(loaded)))
                {
                    return loaded;
                }
            }

            // Otherwise the file is loaded through the registry and added to the registry's list
            // of loaded assemblies.
            AssemblyInfo assemblyInfo = registry.LoadFromFile(file);
            registry.AddAssemblyToLoadedAssemblyList(assemblyInfo);
            return assemblyInfo.GetAssembly();
        }

        private static IEnumerable<IOperatorConfiguration> CreateOperators(Assembly assembly)
        {
            var created = new List<IOperatorConfiguration>();
            foreach (Type type in assembly.GetExportedTypes())
            {
                // Skips abstract types, which include interfaces, as well as open generic types,
                // types not implementing IOperatorConfiguration and types without a public
                // parameterless constructor. Only exported types are examined.
                if (type.IsAbstract || type.IsGenericTypeDefinition || !typeof(IOperatorConfiguration).IsAssignableFrom(type) || type.GetConstructor(Type.EmptyTypes) == null)
                {
                    continue;
                }

                // If a constructor throws, the exception reaches the per-file catch in
                // LoadOperators and none of that assembly's operators are added.
                created.Add((IOperatorConfiguration)Activator.CreateInstance(type));
            }

            return created;
        }

        private void SetCurrent(IOperatorConfiguration value)
        {
            // Assigning the same object causes no change and no event. Null is a valid value and
            // means no operator.
            if (ReferenceEquals(current, value))
            {
                return;
            }

            current = value;
            // The culture-aware wrapper is kept in sync only after it has been created.
            if (cultureAwareCurrent != null)
            {
                cultureAwareCurrent.Value = value;
            }

            EventHandler<ElementEventArgs<IOperatorConfiguration>> handler = CurrentChanged;
            if (handler != null)
            {
                handler(this, new ElementEventArgs<IOperatorConfiguration>(value));
            }
        }

        private void OnUnhandledException(Exception exception)
        {
            UnhandledExceptionEventHandler handler = UnhandledException;
            if (handler != null)
            {
                // Reported with isTerminating set to false.
                handler(this, new UnhandledExceptionEventArgs(exception, false));
            }
        }
    }
}
