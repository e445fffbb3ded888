using System.Collections.ObjectModel;
using System.Windows;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.CoreUI.Helpers;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace DORLATO.Dashboard.CoreUI.Collections
{
    /// <summary>
    /// A list of UI items that also holds the extensions of the plug-ins of one group: each
    /// plug-in of PluginsGroup that comes adds its extension at the end of the list, and is taken
    /// out again when it goes. Items put in by the owner stay where they were put.
    /// </summary>
    public class PluginsCompositeCollection : ObservableCollection<object>
    {
        private string pluginsGroup;

        /// <summary>
        /// Null when the application has no library factory (no plug-ins then).
        /// </summary>
        private IPluginsListener<object> PluginsListener { get; set; }

        /// <summary>
        /// The plug-ins group whose extensions are shown. Changing it stops listening to the
        /// former group.
        /// </summary>
        public string PluginsGroup
        {
            get { return this.pluginsGroup; }
            set
            {
                if (this.pluginsGroup == value)
                {
                    return;
                }

                if (this.PluginsListener != null)
                {
                    this.PluginsListener.Unregister();
                    this.PluginsListener.Dispose();
                    this.PluginsListener = null;
                }

                this.pluginsGroup = value;

                if (value != null && Factory.Instance.Library != null)
                {
                    this.PluginsListener = Factory.Instance.Library.CreatePluginsListener<object>();
                    this.PluginsListener.Register(value, this.OnPluginAdded, this.OnPluginRemoved);
                }
            }
        }

        /// <summary>
        /// Plug-ins come and go on background threads; the list is changed on the UI thread,
        /// where it is bound. The view of a former main window (before a switch of style) may
        /// still show the extension: an element has one parent.
        /// </summary>
        private void OnPluginAdded(object extension)
        {
            if (extension != null)
            {
                UIInvoker.InvokeInApp(delegate
                    {
                        UIHelper.ChangeParent(extension as DependencyObject, null);
                        this.Add(extension);
                    });
            }
        }

        private bool OnPluginRemoved(object extension)
        {
            return UIInvoker.InvokeInApp(() => this.Remove(extension));
        }
    }
}
