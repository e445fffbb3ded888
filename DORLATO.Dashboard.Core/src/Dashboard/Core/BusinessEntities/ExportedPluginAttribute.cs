/*
 * An assembly-level attribute, repeatable, that declares a plugin type with its importance, group
 * name and the operators it works with. The constructor copies its arguments into settable
 * properties, and the debugger shows each entry as importance, then type.
 */
using System;
using System.Diagnostics;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    [DebuggerDisplay("[{Importance}] {PluginType}")]
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true, Inherited = false)]
    public sealed class ExportedPluginAttribute : Attribute
    {
        #region Public Properties

        public Type PluginType { get; set; }

        public ElementImportance Importance { get; set; }

        public string GroupName { get; set; }

        public string[] CompatiblesOperators { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Because of params, callers may list any number of operator names; when none are given,
        /// the array is empty.
        /// </summary>
        public ExportedPluginAttribute(Type type, ElementImportance importance, string groupName,
            params string[] compatiblesOperators)
        {
            PluginType = type;
            Importance = importance;
            GroupName = groupName;
            CompatiblesOperators = compatiblesOperators;
        }

        #endregion
    }
}
