using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace DORLATO.Dashboard.Plugins.VpnClient.Controls
{
    /// <summary>
    /// A pair found by a template plug-in: the client type and the template that shows it.
    /// </summary>
    public class DeterminedTag<TKey, TValue>
    {
        public string Name { get; set; }
        public TKey Key { get; set; }
        public TValue Value { get; set; }
    }

    /// <summary>
    /// Picks the template of the reader-template plug-in that matches the client's type.
    /// </summary>
    public class ClientTemplateSelector : DataTemplateSelector
    {
        public ClientTemplateSelector()
        {
            Tags = new List<DeterminedTag<Type, DataTemplate>>();
        }

        public List<DeterminedTag<Type, DataTemplate>> Tags { get; private set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item != null)
            {
                foreach (DeterminedTag<Type, DataTemplate> tag in Tags)
                {
                    if (tag.Key.IsInstanceOfType(item))
                    {
                        return tag.Value;
                    }
                }
            }
            return base.SelectTemplate(item, container);
        }
    }

    public static class DeterminedTagExtensions
    {
        public static DeterminedTag<TKey, TValue> ToDeterminedTag<TKey, TValue>(this DictionaryEntry entry, string name)
        {
            return new DeterminedTag<TKey, TValue> { Name = name, Key = (TKey)entry.Key, Value = (TValue)entry.Value };
        }
    }
}
