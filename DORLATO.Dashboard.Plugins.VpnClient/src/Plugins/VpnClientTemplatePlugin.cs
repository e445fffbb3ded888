/*
 * Builds, on the UI thread, a resource dictionary holding one data template that displays each T
 * item with a new C control, whose data-context property (picked by the subclass) is bound to that
 * item. Initialize queues the build only while Extension is still null, and the dictionary becomes
 * the plug-in's Extension. The start, suspend and stop hooks do nothing, and the plug-in always
 * reports itself enabled.
 */
using System.Windows;
using System.Windows.Data;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Library;

namespace DORLATO.Dashboard.Plugins.VpnClient.Plugins
{
    public abstract class VpnClientTemplatePlugin<T, C> : Plugin
    {
        public VpnClientTemplatePlugin()
        {
            SupportedOperators.Add(Constants.Dorlato);
        }

        public override void Initialize()
        {
            if (Extension == null)
            {
                //When the UI is accessible.
                PluginHelper.TaskManager.InvokeInUI(DoInitialize);
            }
        }

        /// <summary>
        /// Enabled unless a plug-in's own setting says otherwise.
        /// </summary>
        protected override bool IsEnabled
        {
            get { return true; }
        }

        protected override void OnPluginStarted()
        {
        }

        protected override void OnPluginSuspended()
        {
        }

        protected override void OnPluginStopped()
        {
        }

        private void DoInitialize()
        {
            Extension = (ResourceDictionary)Dictionary();
        }

        private ResourceDictionary Dictionary()
        {
            Binding bind = new Binding(".");
            // Each time the template is applied, the factory creates a fresh C instance.
            FrameworkElementFactory factory = new FrameworkElementFactory(typeof(C));
            // A "." path binds to the current data context, so the subclass's property on C
            // receives the T item itself.
            factory.SetBinding(DataContextDependencyProperty, bind);

            // Keyed by DataTemplateKey, the template is applied implicitly wherever a T is shown
            // under these resources.
            DataTemplate dataTemplate = new DataTemplate { DataType = typeof(T), VisualTree = factory };

            //we use resourcedictionary to match in the app with datatemplate
            ResourceDictionary resources = new ResourceDictionary();
            resources.BeginInit();
            resources.Add(new DataTemplateKey(dataTemplate.DataType), dataTemplate);
            resources.EndInit();

            return resources;
        }

        /// <summary>
        /// Read while the template is built, so it must already return a property on C.
        /// </summary>
        public abstract DependencyProperty DataContextDependencyProperty { get; }
    }
}
