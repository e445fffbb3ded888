using System;
using System.Collections.Generic;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.DashBoard.Core.EventArguments;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace DORLATO.Dashboard.Library
{
    /// <summary>
    /// Chooses, among the active plug-ins of one group, the one that supports a key best: the
    /// highest support metric wins; a plug-in that answers null or int.MinValue does not support
    /// the key; on a tie the one activated first wins. A plug-in that arrives after a key was
    /// selected may fit it better: the key is selected again.
    /// </summary>
    internal sealed class PluginsSelector<TKey, TType> : ISelector<TKey, TType>
        where TType : class, IPluginSupport<TKey>
    {
        private readonly object syncRoot = new object();
        private readonly List<TType> plugins = new List<TType>();
        private string groupName;
        private IPluginsListener<TType> listener;
        private TType current;
        private TKey selectedKey;
        private bool isSelected;

        public event EventHandler<ElementEventArgs<TType>> CurrentChanged;

        public TType Current
        {
            get { return current; }
        }

        public string GetGroupName()
        {
            return groupName;
        }

        public void SetGroupName(string value)
        {
            groupName = value;
        }

        /// <summary>
        /// Starts following the plug-ins of the group.
        /// </summary>
        public void Initialize()
        {
            if (listener != null)
            {
                return;
            }

            listener = Factory.Instance.Library.CreatePluginsListener<TType>();
            listener.Register(groupName, Add, Remove);
        }

        /// <summary>
        /// The plug-ins of the group known so far.
        /// </summary>
        public IList<TType> GetPlugins()
        {
            lock (syncRoot)
            {
                return new List<TType>(plugins);
            }
        }

        public void Add(TType plugin)
        {
            lock (syncRoot)
            {
                if (!plugins.Contains(plugin))
                {
                    plugins.Add(plugin);
                }
            }

            if (isSelected)
            {
                Select(selectedKey);
            }
        }

        /// <summary>
        /// Forgets a plug-in; when it was the current one, there is no current one any more.
        /// </summary>
        public bool Remove(TType plugin)
        {
            bool removed;
            lock (syncRoot)
            {
                removed = plugins.Remove(plugin);
            }

            if (removed && ReferenceEquals(plugin, current))
            {
                SetCurrent(null);
            }

            return removed;
        }

        public TType Find(TKey key)
        {
            return FindBest(GetPlugins(), key);
        }

        public TType Select(TKey key)
        {
            selectedKey = key;
            isSelected = true;
            TType found = Find(key);
            SetCurrent(found);
            return found;
        }

        /// <summary>
        /// The best plug-in of the list for the key, or null when none supports it.
        /// </summary>
        internal static TType FindBest(IEnumerable<TType> candidates, TKey key)
        {
            TType best = null;
            int bestMetric = int.MinValue;
            foreach (TType candidate in candidates)
            {
                int? metric = candidate.GetSupportMetric(key);
                if (!metric.HasValue || metric.Value == int.MinValue)
                {
                    continue;
                }

                if (best == null || metric.Value > bestMetric)
                {
                    best = candidate;
                    bestMetric = metric.Value;
                }
            }

            return best;
        }

        private void SetCurrent(TType value)
        {
            if (ReferenceEquals(current, value))
            {
                return;
            }

            current = value;
            EventHandler<ElementEventArgs<TType>> handler = CurrentChanged;
            if (handler != null)
            {
                handler(this, new ElementEventArgs<TType>(value));
            }
        }
    }
}
