using System;
using System.Collections.Generic;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Library;
using DORLATO.DashBoard.Core.EventArguments;

namespace DORLATO.Dashboard.Library
{
    /// <summary>
    /// Tells a consumer about the active plug-ins of one group: those already active when it
    /// registers, then each one activated or deactivated later. A plug-in is handed over as its
    /// Extension when that is a T, otherwise as itself when it is a T; others are ignored.
    /// </summary>
    internal sealed class PluginsListener<T> : MinimalService, IPluginsListener<T>
        where T : class
    {
        private readonly object syncRoot = new object();
        private readonly List<IPlugin> announced = new List<IPlugin>();
        private IPluginsService pluginsService;
        private IThreadsHelper threadsHelper;
        private string groupName;
        private Procedure<T> onAdded;
        private Function<T, bool> onRemoved;

        public override string FriendlyName
        {
            get { return "Plugins listener"; }
        }

        public string GroupName
        {
            get { return groupName; }
        }

        public IPluginsService PluginsService
        {
            get { return pluginsService; }
        }

        public void SetPluginsService(IPluginsService value)
        {
            pluginsService = value;
        }

        public IThreadsHelper GetThreadsHelper()
        {
            return threadsHelper;
        }

        /// <summary>
        /// The callbacks run on the plug-in service's threads; they are registered for culture
        /// changes through this helper.
        /// </summary>
        public void SetThreadsHelper(IThreadsHelper value)
        {
            threadsHelper = value;
        }

        /// <summary>
        /// Starts telling the consumer about the plug-ins of the group; a previous registration
        /// is dropped first.
        /// </summary>
        public void Register(string group, Procedure<T> added, Function<T, bool> removed)
        {
            Unregister();

            lock (syncRoot)
            {
                groupName = group;
                onAdded = added;
                onRemoved = removed;
            }

            pluginsService.PluginAdded += OnPluginAdded;
            pluginsService.PluginRemoved += OnPluginRemoved;
            pluginsService.DoForEachPlugin(Add);
        }

        /// <summary>
        /// Stops telling the consumer; the plug-ins it was told about are not removed.
        /// </summary>
        public void Unregister()
        {
            if (pluginsService != null)
            {
                pluginsService.PluginAdded -= OnPluginAdded;
                pluginsService.PluginRemoved -= OnPluginRemoved;
            }

            lock (syncRoot)
            {
                announced.Clear();
                onAdded = null;
                onRemoved = null;
            }
        }

        public void Dispose()
        {
            Unregister();
            Stop();
        }

        private void OnPluginAdded(object sender, ElementEventArgs<IPlugin> e)
        {
            Add(e.Element);
        }

        private void OnPluginRemoved(object sender, ElementEventArgs<IPlugin> e)
        {
            Remove(e.Element);
        }

        private void Add(IPlugin plugin)
        {
            T element;
            Procedure<T> callback;
            lock (syncRoot)
            {
                element = GetElement(plugin);
                callback = onAdded;
                if (element == null || callback == null || announced.Contains(plugin))
                {
                    return;
                }

                announced.Add(plugin);
            }

            RegisterThread();
            callback(element);
        }

        private void Remove(IPlugin plugin)
        {
            T element;
            Function<T, bool> callback;
            lock (syncRoot)
            {
                if (!announced.Remove(plugin))
                {
                    return;
                }

                element = GetElement(plugin);
                callback = onRemoved;
            }

            if (element != null && callback != null)
            {
                RegisterThread();
                callback(element);
            }
        }

        private T GetElement(IPlugin plugin)
        {
            if (plugin == null || !string.Equals(plugin.GroupName, groupName, StringComparison.Ordinal))
            {
                return null;
            }

            return (plugin.Extension as T) ?? (plugin as T);
        }

        private void RegisterThread()
        {
            if (threadsHelper != null)
            {
                threadsHelper.RegisterCurrentThreadForCultureChanges();
            }
        }
    }
}
