/*
 * Finds plugin types through the PluginLoader base and decides for each one whether it is active
 * for the current operator and dongle. The loaded-plugins list holds the active set, and
 * PluginAdded and PluginRemoved are raised as that set changes. A change of operator or dongle
 * calls Refresh, whose DoWork run hands back types that were set aside as incompatible and then
 * reconciles every element. A successful remote configuration update queues downloads of
 * applicable, outdated plugin files and reloads. Service start, suspend and stop are forwarded to
 * every loaded plugin.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.Collections;
using DORLATO.Dashboard.Core.BusinessEntities.Plugins;
using DORLATO.Dashboard.Core.BusinessEntities.RemoteConfiguration;
using DORLATO.Dashboard.Core.BusinessEntities.Updates;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Interfaces.OperatorConfiguration;
using DORLATO.Dashboard.Library.Properties;
using DORLATO.DashBoard.Core.EventArguments;
using Factory = DORLATO.DashBoard.Core.Factory;
using Utils = DORLATO.DashBoard.Core.Utils;

namespace DORLATO.Dashboard.Library
{
  internal sealed class PluginService : PluginLoader<IPlugin>, IExternalHelpersLoaderService, IPluginsService, IRefreshService, IService
  {
    private IOperatorConfigurationService operatorConfigurationService;
    private IThreadSafeList<IPlugin> loadedPlugins;
    /// <summary>
    /// Holds plugin attributes that RegisterPlugin rejected as incompatible with the operator. They
    /// are offered back to the base at the next refresh, when the operator may have changed.
    /// </summary>
    private List<ExportedPluginAttribute> exportedPlugins;

    public PluginService()
    {
      SetRootPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ExternalAssembliesSettings.Default.PluginsPath));
      SetSearchPattern(ExternalAssembliesSettings.Default.PluginsFilter);
      SetLoadedPlugins(Factory.Instance.Lists.CreateThreadSafeList<IPlugin>(false, false));
      PluginsToActivate        = Factory.Instance.Lists.CreateThreadSafeList<IPlugin>(false, false);
      PluginsToDeactivate      = Factory.Instance.Lists.CreateThreadSafeList<IPlugin>(false, false);
      SetExportedPlugins(new List<ExportedPluginAttribute>());
      ExecuteAtStart           = true;
      AvoidQuickRefresh        = ExternalAssembliesSettings.Default.PluginsAvoidQuickRefresh;
    }

    public override string FriendlyName
    {
      get { return "Plugins Service"; }
    }
    public PluginsCompatibility SpecificPlugins { get; set; }
    public IPluginHelper PluginHelper { get; set; }
    public IConfigurationUpdaterService ConfigurationUpdater { get; set; }

    public IOperatorConfigurationService GetOperatorConfigurationService()
    {
      return operatorConfigurationService;
    }
    public void SetOperatorConfigurationService(IOperatorConfigurationService value)
    {
      operatorConfigurationService = value;
    }

    public IDongleService DongleService { get; set; }

    public IThreadSafeList<IPlugin> GetLoadedPlugins()
    {
      return loadedPlugins;
    }
    private void SetLoadedPlugins(IThreadSafeList<IPlugin> value)
    {
      loadedPlugins = value;
    }
    protected List<ExportedPluginAttribute> GetExportedPlugins()
    {
      return exportedPlugins;
    }
    private void SetExportedPlugins(List<ExportedPluginAttribute> value)
    {
      exportedPlugins = value;
    }

    private bool UpdatePluginsList { get; set; }
    private IThreadSafeList<IPlugin> PluginsToActivate { get; set; }
    private IThreadSafeList<IPlugin> PluginsToDeactivate { get; set; }

    public event EventHandler RefreshRequestStarted;
    public event EventHandler<ElementEventArgs<IPlugin>> PluginAdded;
    public event EventHandler<ElementEventArgs<IPlugin>> PluginRemoved;
    public event EventHandler RefreshRequestEnded;

    public void Initialize()
    {
      // The operator configuration service is dereferenced without a null check, so it must be set
      // before Initialize. The dongle and updater services are optional.
      GetOperatorConfigurationService().CurrentChanged += OnCurrentChanged;
      if (DongleService != null)
      {
        DongleService.CurrentDongleChanged += OnCurrentChanged;
      }
      if (ConfigurationUpdater != null)
      {
        ConfigurationUpdater.UpdateSucceeded += OnRemoteConfigurationSucceeded;
      }
    }

    private void OnCurrentChanged(object sender, ElementEventArgs<CompositeDevice> e)
    {
      Refresh();
    }
    private void OnCurrentChanged(object sender, ElementEventArgs<IOperatorConfiguration> e)
    {
      Refresh();
    }

    protected override void DoWork()
    {
      // The refresh events bracket the base scan. The finally block runs reconciliation and the
      // end event even if the scan throws, so listeners always see a matching end.
      try
      {
        if (RefreshRequestStarted != null)
        {
          RefreshRequestStarted(this, EventArgs.Empty);
        }
        base.DoWork();
      }
      finally
      {
        // Hands the set-aside attributes back through ReplaceExportedTypes and starts a fresh list
        // for new rejections. This happens before UpdatePlugins, so previously rejected types are
        // reconsidered against the current operator.
        ResetExportedPlugins();
        UpdatePlugins();
        if (RefreshRequestEnded != null)
        {
          RefreshRequestEnded(this, EventArgs.Empty);
        }
      }
    }
    private void OnRemoteConfigurationSucceeded(object sender, DORLATO.Dashboard.Core.EventArguments.UpdateEventArgs<ConfigurationUpdateInfo> e)
    {
      // Files are requested before LoadPlugins runs, so the reload works against the plugin files
      // written to the root path.
      IWebClient webClient = BuildModularUpgradeWebClient(e.Info.Plugins);
      webClient.DownloadFiles();
      LoadPlugins();
    }

    private IWebClient BuildModularUpgradeWebClient(IEnumerable<ModularUpdaterInfo> plugins)
    {
      IWebClient webClient = Factory.Instance.Helpers.CreateWebClient();
      webClient.FilesHelper = Factory.Instance.AdminHelpers.CreateAdminFilesHelper();
      foreach (ModularUpdaterInfo plugin in plugins)
      {
        // Each plugin's target path is its Name under the plugins root. A file is queued only when
        // the plugin targets the running dashboard version and the local copy is missing,
        // different or older.
        string pluginFilePath = Utils.CombinePaths(GetRootPath(), plugin.Name);
        if (IsApplicable(Factory.Instance.Library.EntryAssemblyVersionInfo.CurrentVersion, plugin) &&
            NeedsUpdate(pluginFilePath, plugin))
        {
          webClient.AddFile(plugin.Url, pluginFilePath);
        }
      }
      return webClient;
    }

    private bool IsApplicable(Version version, ModularUpdaterInfo plugin)
    {
      // A null or empty DashboardVersions list means the plugin applies to every version.
      // Otherwise one compatible entry is enough, and each entry is parsed with new Version.
      if (plugin.DashboardVersions != null &&
          plugin.DashboardVersions.Count != 0)
      {
        foreach (string dashboardVersion in plugin.DashboardVersions)
        {
          var dashboardVersionObject = new Version(dashboardVersion);
          if (IsCompatible(version, dashboardVersionObject))
          {
            return true;
          }
        }
        return false;
      }
      return true;
    }

    private static bool IsCompatible(Version version1, Version version2)
    {
      if ((version1 != null) && (version2 != null))
      {
        if ((version1.Major != version2.Major) ||
            (version1.Minor != version2.Minor))
        {
          return false;
        }
        if ((version1.Build != version2.Build) &&
            (version1.Build != -1) &&
            (version2.Build != -1))
        {
          return false;
        }
        return (version1.Revision == version2.Revision) ||
               (version1.Revision == -1) ||
               (version2.Revision == -1);
      }

      // This line is reached only when at least one version is null, so it is true only when both
      // are null.
      return (version1 == version2);
    }

    private bool NeedsUpdate(string pluginFilePath, ModularUpdaterInfo plugin)
    {
      if (!File.Exists(pluginFilePath))
      {
        return true;
      }
      var existingFile = new AssemblyInfo(pluginFilePath);
      if ((plugin.Size <= 0) ||
          (plugin.Size == existingFile.GetFileLength()))
      {
        if (string.IsNullOrEmpty(plugin.Hash) ||
            (plugin.Hash == existingFile.GetSha1Hash()))
        {
          return (new Version(existingFile.GetVersionInfo().FileVersion) < plugin.VersionImpl);
        }
      }
      return true;
    }

    protected override void OnStarted()
    {
      // Each lifecycle change of the service is pushed to every loaded plugin before the base
      // handler runs.
      ForEachSynchronized(GetLoadedPlugins(), ReactivatePlugin);
      base.OnStarted();
    }
    protected override void OnSuspended()
    {
      ForEachSynchronized(GetLoadedPlugins(), SuspendPlugin);
      base.OnSuspended();
    }
    protected override void OnStopped()
    {
      ForEachSynchronized(GetLoadedPlugins(), StopPlugin);
      base.OnStopped();
    }

    protected override void RegisterPlugin(IDictionary<ElementImportance, IDictionary<string, IList<Type>>> exports, ExportedPluginAttribute pluginAttribute)
    {
      // An incompatible type is not registered. It is parked in the exported list so the next
      // refresh can retry it.
      if (IsCompatibleWithOperator(pluginAttribute))
      {
        base.RegisterPlugin(exports, pluginAttribute);
      }
      else
      {
        TraceWriter.WriteFormattedLine(TraceWriterLevel.Debug, DiagnosticSwitches.DiagnosticSwitch14,
                                       "ModularService.OnTypeFound : Plugin {0} is not compatible with the current operator and is ignored.",
                                       pluginAttribute.PluginType);
        GetExportedPlugins().Add(pluginAttribute);
      }
    }

    private bool IsCompatibleWithOperator(ExportedPluginAttribute pluginAttribute)
    {
      // A plugin is compatible when it names no operators, when no operator is current, or when
      // the current Code is in its list. For example, ["A","B"] with current "B" passes, and with
      // current "C" it fails.
      return (pluginAttribute.CompatiblesOperators == null) ||
             (pluginAttribute.CompatiblesOperators.Length == 0) ||
             (GetOperatorConfigurationService().Current == null) ||
             ((IList<string>)pluginAttribute.CompatiblesOperators).Contains(GetOperatorConfigurationService().Current.Code);
    }

    private void ResetExportedPlugins()
    {
      List<ExportedPluginAttribute> pluginAttributes = GetExportedPlugins();
      SetExportedPlugins(new List<ExportedPluginAttribute>());
      ReplaceExportedTypes(pluginAttributes);
    }

    private void UpdatePlugins()
    {
      ThreadSafeEnumerableExtensions.ForEach(GetElements(), UpdatePlugin);
    }
    /// <summary>
    /// The loaded list records what is active. An element that may now activate but is not listed
    /// gets activated, and a listed one that no longer may gets deactivated. Otherwise nothing
    /// changes.
    /// </summary>
    private void UpdatePlugin(IPlugin plugin)
    {
      bool isActive = GetLoadedPlugins().Contains(plugin);
      if (IsPluginActive(plugin))
      {
        if (!isActive)
        {
          ActivatePlugin(plugin);
        }
      }
      else if (isActive)
      {
        DeactivatePlugin(plugin);
      }
    }
    private bool IsPluginActive(IPlugin plugin)
    {
      // When there is no current operator or no dongle service, null is passed for it. What null
      // means is left to each plugin's CanActivate.
      string currentOperatorCode;
      if (GetOperatorConfigurationService().Current != null)
      {
        currentOperatorCode = GetOperatorConfigurationService().Current.Code;
      }
      else
      {
        currentOperatorCode = null;
      }
      CompositeDevice currentDongle;
      if (DongleService != null)
      {
        currentDongle = DongleService.CurrentDongle;
      }
      else
      {
        currentDongle = null;
      }
      return plugin.CanActivate(currentOperatorCode, currentDongle);
    }
    private void ActivatePlugin(IPlugin plugin)
    {
      // A plugin is started only while the service itself is active. Either way it joins the
      // loaded list, so a later OnStarted starts it.
      if (IsActive)
      {
        ReactivatePlugin(plugin);
      }
      GetLoadedPlugins().Add(plugin);
      PluginActivated(plugin);
    }
    private void PluginActivated(IPlugin plugin)
    {
      // While a batch is open, the notification is queued instead of raised.
      if (UpdatePluginsList)
      {
        PluginsToActivate.Add(plugin);
      }
      else
      {
        NotifyPluginActivated(plugin);
      }
    }
    private void NotifyPluginActivated(IPlugin plugin)
    {
      if (PluginAdded != null)
      {
        PluginAdded(this, new ElementEventArgs<IPlugin>(plugin));
      }
    }
    private void DeactivatePlugin(IPlugin plugin)
    {
      // Only a plugin that was actually removed from the list raises a notification. Stop is
      // called in every case, including for a plugin that was never active.
      if (GetLoadedPlugins().Remove(plugin))
      {
        PluginDeactivated(plugin);
      }
      StopPlugin(plugin);
    }
    private void PluginDeactivated(IPlugin plugin)
    {
      if (UpdatePluginsList)
      {
        PluginsToDeactivate.Add(plugin);
      }
      else
      {
        NotifyPluginDeactivated(plugin);
      }
    }
    private void NotifyPluginDeactivated(IPlugin plugin)
    {
      if (PluginRemoved != null)
      {
        PluginRemoved(this, new ElementEventArgs<IPlugin>(plugin));
      }
    }

    private void BeginUpdatesActivation()
    {
      UpdatePluginsList = true;
    }
    private void EndUpdatesActivation()
    {
      // The flag is cleared first so the notify calls below raise events directly. Activations are
      // reported before deactivations, and each queue is emptied after it is reported.
      UpdatePluginsList = false;
      ThreadSafeEnumerableExtensions.ForEach(PluginsToActivate, NotifyPluginActivated);
      PluginsToActivate.Clear();
      ThreadSafeEnumerableExtensions.ForEach(PluginsToDeactivate, NotifyPluginDeactivated);
      PluginsToDeactivate.Clear();
    }

    protected override void AddLoadedElements(List<IPlugin> newTypes)
    {
      // The finally block makes sure queued notifications are flushed and batching is switched
      // off, even if the base add throws.
      try
      {
        BeginUpdatesActivation();
        base.AddLoadedElements(newTypes);
      }
      finally
      {
        EndUpdatesActivation();
      }
    }

    protected override bool ShouldLoadAssembly(AssemblyName assemblyNameToCheck)
    {
      // While an operator is current, an assembly listed in SpecificPlugins loads only for its own
      // operator code. Any other assembly, or any assembly when no operator is current, falls
      // through to the base rule.
      if ((GetOperatorConfigurationService().Current != null) &&
          (SpecificPlugins != null) &&
          SpecificPlugins.Contains(assemblyNameToCheck.Name))
      {
        return (SpecificPlugins[assemblyNameToCheck.Name].OperatorCode == GetOperatorConfigurationService().Current.Code);
      }
      return base.ShouldLoadAssembly(assemblyNameToCheck);
    }

    protected override void AfterLoad(IPlugin service)
    {
      // Every loaded plugin receives the helper and is initialized, but only one that CanActivate
      // allows is activated.
      InitializePlugin(service);
      if (IsPluginActive(service))
      {
        ActivatePlugin(service);
      }
    }
    protected override void BeforeUnload(IPlugin service)
    {
      DeactivatePlugin(service);
    }

    protected override void RemoveAssemblyElements(Assembly assembly)
    {
      ClearExportedTypesOf(assembly);
      base.RemoveAssemblyElements(assembly);
    }
    private void ClearExportedTypesOf(Assembly assembly)
    {
      // The loop walks backwards so that RemoveAt never shifts entries it has not yet visited. An
      // exception on one entry is traced and the loop continues.
      for (int index = GetExportedPlugins().Count - 1; index >= 0; index--)
      {
        try
        {
          if (GetExportedPlugins()[index].PluginType.Assembly == assembly)
          {
            GetExportedPlugins().RemoveAt(index);
          }
        }
        catch (Exception exception)
        {
          TraceWriter.WriteException(TraceWriterLevel.Debug, DiagnosticSwitches.DiagnosticSwitch14, exception);
        }
      }
    }
    private void InitializePlugin(IPlugin plugin)
    {
      plugin.PluginHelper = PluginHelper;
      plugin.Initialize();
    }

    private void ReactivatePlugin(IPlugin plugin)
    {
      plugin.Start();
    }
    private void SuspendPlugin(IPlugin plugin)
    {
      plugin.Suspend();
    }
    private void StopPlugin(IPlugin plugin)
    {
      plugin.Stop();
    }

    public void DoForEachPlugin(Procedure<IPlugin> action)
    {
      // The action runs over active plugins only, not over every discovered element.
      ThreadSafeEnumerableExtensions.ForEach(GetLoadedPlugins(), action);
    }
  }
}
