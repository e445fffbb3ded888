using System;
using System.Collections.Generic;
using System.Globalization;
using System.Resources;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.CoreUI.Helpers
{
    /// <summary>
    /// The language of the user interface and the translation tables. Tables are resource managers
    /// registered under a name (the "resource file" of labels and translate bindings); a string is
    /// looked up by table name and key in the current UI culture.
    /// </summary>
    public class UICultureHelper : IUICultureHelper
    {
        private readonly object syncRoot = new object();
        private readonly Dictionary<string, ResourceManager> resourceManagers = new Dictionary<string, ResourceManager>(StringComparer.Ordinal);
        private CultureInfo currentCultureInfo;
        private IThreadsHelper threadsHelper;

        public UICultureHelper()
        {
            // The texts of the neutral resources are English; the product's own language is
            // French. The first culture is the one used when nothing closer is offered.
            this.Cultures = new List<CultureInfo> { new CultureInfo("en-US"), new CultureInfo("fr-FR") };
            this.currentCultureInfo = CoerceValue(CultureInfo.CurrentUICulture);
        }

        /// <summary>
        /// The cultures the user interface can be shown in; the first is the default.
        /// </summary>
        public IList<CultureInfo> Cultures { get; private set; }

        /// <summary>
        /// Setting null or the invariant culture means "as Windows": the system UI culture. The
        /// value set is coerced to one of Cultures; CurrentCultureInfoChanged is raised only when
        /// the coerced culture differs from the current one.
        /// </summary>
        public CultureInfo CurrentCultureInfo
        {
            get
            {
                lock (this.syncRoot)
                {
                    return this.currentCultureInfo;
                }
            }
            set
            {
                CultureInfo requested = (value == null || value.Equals(CultureInfo.InvariantCulture))
                                            ? CultureInfo.InstalledUICulture
                                            : value;
                CultureInfo culture = CoerceValue(requested);

                lock (this.syncRoot)
                {
                    if (culture.Equals(this.currentCultureInfo))
                    {
                        return;
                    }

                    this.currentCultureInfo = culture;
                }

                TraceWriter.WriteFormattedLine(TraceWriterLevel.Medium, DiagnosticSwitches.Translate, "UI culture changed to {0}", culture.Name);
                ApplyToThreads(culture);

                EventHandler handler = this.CurrentCultureInfoChanged;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// The helper that carries the culture to the application's threads. It is given the
        /// current culture when assigned.
        /// </summary>
        public IThreadsHelper ThreadsHelper
        {
            get { return this.threadsHelper; }
            set
            {
                this.threadsHelper = value;
                ApplyToThreads(this.CurrentCultureInfo);
            }
        }

        public event EventHandler CurrentCultureInfoChanged;

        /// <summary>
        /// The culture of Cultures to use for the requested one: the same culture, else the first
        /// one of the same language (fr-CA gives fr-FR), else the default (first) culture.
        /// </summary>
        public CultureInfo CoerceValue(CultureInfo value)
        {
            if (value != null)
            {
                foreach (CultureInfo culture in this.Cultures)
                {
                    if (string.Equals(culture.Name, value.Name, StringComparison.OrdinalIgnoreCase))
                    {
                        return culture;
                    }
                }

                foreach (CultureInfo culture in this.Cultures)
                {
                    if (culture.TwoLetterISOLanguageName == value.TwoLetterISOLanguageName)
                    {
                        return culture;
                    }
                }
            }

            return this.Cultures[0];
        }

        /// <summary>
        /// Registers a table under a name. Registering the same table again is harmless.
        /// </summary>
        /// <exception cref="ArgumentNullException">resourceManager or name is null.</exception>
        /// <exception cref="ArgumentException">Another table is registered under that name.</exception>
        public void Register(ResourceManager resourceManager, string name)
        {
            if (!Add(resourceManager, name))
            {
                throw new ArgumentException("Another resource manager is registered as " + name, "name");
            }
        }

        /// <summary>
        /// As Register, but a name already taken keeps its table and nothing is thrown.
        /// </summary>
        public void TryRegister(ResourceManager resourceManager, string name)
        {
            if (!Add(resourceManager, name))
            {
                TraceWriter.WriteFormattedLine(TraceWriterLevel.Warning, DiagnosticSwitches.Translate, "Resource manager {0} already registered", name);
            }
        }

        /// <summary>
        /// The table registered under the name, or null.
        /// </summary>
        public ResourceManager GetResourceManager(string name)
        {
            if (name == null)
            {
                return null;
            }

            lock (this.syncRoot)
            {
                ResourceManager resourceManager;
                this.resourceManagers.TryGetValue(name, out resourceManager);
                return resourceManager;
            }
        }

        /// <summary>
        /// The text of the key in the named table, in the current UI culture. When the table is
        /// not registered or has no such key, the key itself is returned (and traced), so a
        /// missing translation shows up as its key rather than as an empty text.
        /// </summary>
        public string GetResourceString(string resourceManagerName, string resourceName)
        {
            if (string.IsNullOrEmpty(resourceName))
            {
                return resourceName;
            }

            ResourceManager resourceManager = GetResourceManager(resourceManagerName);
            if (resourceManager == null)
            {
                TraceWriter.WriteFormattedLine(TraceWriterLevel.Warning, DiagnosticSwitches.Translate, "No resource manager {0} for {1}", resourceManagerName, resourceName);
                return resourceName;
            }

            string text = null;
            try
            {
                text = resourceManager.GetString(resourceName, this.CurrentCultureInfo);
            }
            catch (MissingManifestResourceException ex)
            {
                TraceWriter.WriteException(TraceWriterLevel.Warning, DiagnosticSwitches.Translate, ex);
            }

            if (text == null)
            {
                TraceWriter.WriteFormattedLine(TraceWriterLevel.Warning, DiagnosticSwitches.Translate, "No resource {1} in {0}", resourceManagerName, resourceName);
                return resourceName;
            }

            return text;
        }

        /// <summary>
        /// False when the name is taken by another table.
        /// </summary>
        private bool Add(ResourceManager resourceManager, string name)
        {
            if (resourceManager == null)
            {
                throw new ArgumentNullException("resourceManager");
            }

            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            lock (this.syncRoot)
            {
                ResourceManager registered;
                if (this.resourceManagers.TryGetValue(name, out registered))
                {
                    return ReferenceEquals(registered, resourceManager);
                }

                this.resourceManagers.Add(name, resourceManager);
                return true;
            }
        }

        private void ApplyToThreads(CultureInfo culture)
        {
            IThreadsHelper helper = this.threadsHelper;
            if (helper != null)
            {
                helper.CurrentCulture = culture;
            }
        }
    }
}
