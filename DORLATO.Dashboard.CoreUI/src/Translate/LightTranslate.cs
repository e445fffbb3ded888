/*
 * Provides a translated string for a resource key and file when XAML is loaded, and rewrites the
 * target property after each culture change. ProvideValue remembers the target object weakly,
 * along with its property, and subscribes to the culture helper's change event. The handler drops
 * that subscription once the target has been collected. Otherwise it looks up the string again and
 * writes it, either as a dependency property through the task manager or as a plain property by
 * reflection. In design mode the key itself is shown.
 */
using System;
using System.Windows;
using System.Windows.Markup;
using System.Reflection;
using DORLATO.Dashboard.Core.Interfaces;
using System.ComponentModel;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.Common;

namespace DORLATO.Dashboard.CoreUI.Translate
{
    /// <summary>
    /// Usage of LightTranslate in xaml:  <button Content="{ctr:LightTranslate Translate}"/>
    /// </summary>
    [MarkupExtensionReturnType(typeof(string))]
    public class LightTranslate : MarkupExtension
    {
        #region Fields

        private static bool? _isInDesignMode;

        #endregion Fields

        #region Public Properties

        /// <summary>
        /// Gets or sets the task manager used to invokes LightTranslations on UI updates
        /// </summary>
        public ITaskManager TaskManager { get; set; }

        /// <summary>
        /// Gets or sets the UI Culture Helper
        /// </summary>
        public IUICultureHelper UICultureHelper { get; set; }

        /// <summary>
        /// Maps the positional argument, as in {LightTranslate SomeKey}, to ResourceKey.
        /// </summary>
        [ConstructorArgument("resourceKey")]
        public string ResourceKey { get; set; }

        public string ResourceFile { get; set; }

        #endregion Public Properties

        #region Protected Properties

        /// <summary>
        /// Weak so that the event subscription, which keeps this extension alive, does not also
        /// keep the target element alive.
        /// </summary>
        protected WeakReference TargetObjectRef { get; set; }

        /// <summary>
        /// Either a DependencyProperty or a PropertyInfo; UpdateElementTranslation branches on
        /// which one it holds.
        /// </summary>
        protected object TargetProperty { get; set; }

        #endregion Protected Properties

        #region Public Constructors

        public LightTranslate(string resourceKey)
        {
            ResourceKey = resourceKey;
            ResourceFile = Properties.GlobalResources.LightTranslateDefaultFile;

            // If the factory has no helpers, both services stay null, and UICultureHelper must be
            // set before a translation is requested outside design mode.
            if (DashBoard.Core.Factory.Instance.Helpers != null)
            {
                TaskManager = DashBoard.Core.Factory.Instance.Helpers.CreateTaskManager();
                UICultureHelper = DashBoard.Core.Factory.Instance.CoreUI.UICultureHelper;
            }
        }

        #endregion Public Constructors

        #region Public Methods

        /// <summary>
        /// Returns a translation
        /// </summary>
        public sealed override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (string.IsNullOrEmpty(this.ResourceKey))
            {
                throw new ArgumentNullException();
            }

            IProvideValueTarget provider = serviceProvider.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget;
            // Without a concrete target object and property, the string is returned once and never
            // refreshed.
            if (provider != null && provider.TargetObject != null && provider.TargetProperty != null)
            {
                this.TargetObjectRef = new WeakReference(provider.TargetObject);
                this.TargetProperty = provider.TargetProperty;

                if (UICultureHelper != null)
                {
                    // Each such call adds one more subscription.
                    UICultureHelper.CurrentCultureInfoChanged += UICultureHelper_CurrentCultureInfoChanged;
                }
            }

            return GetElementTranslation();
        }

        #endregion Public Methods

        #region Private Methods
        /// <summary>
        /// Event handler to be activated when the UICultureHelper changes the current CultureInfo
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UICultureHelper_CurrentCultureInfoChanged(object sender, EventArgs e)
        {
            // Once the target has been collected, the handler unsubscribes itself.
            if (!this.TargetObjectRef.IsAlive)
            {
                UICultureHelper.CurrentCultureInfoChanged -= UICultureHelper_CurrentCultureInfoChanged;
                return;
            }

            UpdateElementTranslation();
        }

        /// <summary>
        /// Reads the default value of IsInDesignModeProperty as registered for FrameworkElement,
        /// which is false at run time.
        /// </summary>
        private static bool GetIsInDesignMode()
        {
            var prop = System.ComponentModel.DesignerProperties.IsInDesignModeProperty;
            return (bool)System.ComponentModel.DependencyPropertyDescriptor
                            .FromProperty(prop, typeof(FrameworkElement))
                            .Metadata.DefaultValue;

        }

        /// <summary>
        /// Update the Element Translation running on the UI Thread
        /// </summary>
        private void UpdateElementTranslation()
        {
            try
            {
                // The lookup runs on the thread that raised the event; only the
                // dependency-property write is handed to TaskManager.InvokeInUI.
                object value = GetElementTranslation();

                DependencyProperty dp = TargetProperty as DependencyProperty;
                if (dp != null)
                {
                    DependencyObject obj = TargetObjectRef.Target as DependencyObject;
                    TaskManager.InvokeInUI(delegate { obj.SetValue(dp, value); });
                }
                else
                {
                    // Plain properties are set by reflection on the current thread.
                    object obj = TargetObjectRef.Target;
                    PropertyInfo pinfo = TargetProperty as PropertyInfo;
                    pinfo.SetValue(obj, value, null);
                }
            }
            catch (Exception ex)
            {
                // Exceptions thrown in this block are traced at Error level under the Translate
                // switch rather than propagated.
                TraceWriter.WriteException(Core.BusinessEntities.TraceWriterLevel.Error, DiagnosticSwitches.Translate, ex);
            }
        }

        protected string GetElementTranslation()
        {
            // In the designer no lookup happens and the key is returned as the text.
            if (!IsInDesignMode)
            {
                return this.UICultureHelper.GetResourceString(ResourceFile, ResourceKey);
            }
            else
                return ResourceKey;
        }

        /// <summary>
        /// Gets whether the current application is in design mode
        /// </summary>
        /// <returns>true if the application is in design mode otherwise false</returns>
        public static bool IsInDesignMode
        {
            get
            {
                if (_isInDesignMode == null)
                {
                    _isInDesignMode = GetIsInDesignMode();
                }

                return _isInDesignMode.Value;
            }
        }

        #endregion Private Methods
    }
}
