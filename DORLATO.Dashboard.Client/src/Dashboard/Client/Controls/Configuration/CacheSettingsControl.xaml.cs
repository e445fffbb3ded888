/*
 * A WPF user control for managing cached items, using the IServices instance held in its Services
 * dependency property. The delete command is enabled only for a string parameter. When run, it
 * asks the user to confirm, deletes that item through the generic settings helper, and then
 * refreshes the cacheItems list from its binding. Services must be set before a confirmed
 * deletion, since it is dereferenced directly.
 */
using DORLATO.Dashboard.Client.Common;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Resources.Client;
using DORLATO.Dashboard.UI.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace DORLATO.Dashboard.Client.Controls.Configuration
{
    /// <summary>
    /// Cache settings control.
    /// </summary>
    public partial class CacheSettingsControl : TSUserControl
    {
        #region Dependency properties
        /// <summary>
        /// Services dependency property.
        /// </summary>
        public static readonly DependencyProperty ServicesProperty = DependencyProperty.Register("Services", typeof(IServices), typeof(CacheSettingsControl), new PropertyMetadata(null));


        /// <summary>
        /// Gets or sets services.
        /// </summary>
        public IServices Services
        {
            // Returns null until a value is set, because the registered default is null.
            get { return (IServices)GetValue(ServicesProperty); }
            set { SetValue(ServicesProperty, value); }
        }
        #endregion


        #region Constructors
        /// <summary>
        /// Default constructor.
        /// </summary>
        public CacheSettingsControl()
            : base()
        {
            // Loads the companion XAML and creates named elements such as cacheItems, which the
            // delete handler refreshes.
            InitializeComponent();
        }
        #endregion


        #region Commands event handling
        private void DeleteCacheItem_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Null and non-string parameters both leave the command disabled.
            e.CanExecute = e.Parameter != null && e.Parameter is string;
            // Marking the query handled stops it from bubbling on to handlers higher in the tree.
            e.Handled = true;
        }

        private void DeleteCacheItem_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // If the user declines, nothing is deleted, but the event is still marked handled
            // below.
            if (Ask(WindowIdentifiers.CacheDelete, GlobalResources.DeleteCacheItemConfirmation, true))
            {
                string cacheItem = e.Parameter as string;
                Services.GenericSettingsHelper.Delete(cacheItem);
                // Makes the list re-read its bound source so that the deleted item no longer
                // appears.
                cacheItems.GetBindingExpression(ItemsControl.ItemsSourceProperty).UpdateTarget();
            }

            e.Handled = true;
        }
        #endregion
    }
}
