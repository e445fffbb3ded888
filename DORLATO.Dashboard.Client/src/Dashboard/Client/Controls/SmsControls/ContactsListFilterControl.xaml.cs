/*
 * Code-behind for a WPF filter control. When TempFilter changes, the change handler passes
 * UpdateViewFilter to TaskManager.ExecuteLatest, along with a half-second interval and the current
 * PhoneContactsView. UpdateViewFilter then copies TempFilter into that view's Filter. Both
 * properties start null.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using DORLATO.Dashboard.Client.BusinessEntities.SmsControlView;
using DORLATO.Dashboard.Client.Helpers;

namespace DORLATO.Dashboard.Client.Controls.SmsControls
{
    /// <summary>
    /// Control du filtre d'une liste de contact.
    /// </summary>
    public partial class ContactsListFilterControl
    {
        #region DependencyProperty

        /// <summary>
        /// The static change callback is the only way the instance learns of new filter text;
        /// without it, Filter would never be updated.
        /// </summary>
        public static readonly DependencyProperty TempFilterProperty =
            DependencyProperty.Register("TempFilter", typeof(string), typeof(ContactsListFilterControl),
                new PropertyMetadata(null, TempFilterChanged));

        public static readonly DependencyProperty PhoneContactsViewProperty =
            DependencyProperty.Register("PhoneContactsView", typeof(PhoneContactsView),
                typeof(ContactsListFilterControl), new PropertyMetadata(null));

        public PhoneContactsView PhoneContactsView
        {
            get { return (PhoneContactsView)GetValue(PhoneContactsViewProperty); }
            set { SetValue(PhoneContactsViewProperty, value); }
        }

        public string TempFilter
        {
            get { return (string)GetValue(TempFilterProperty); }
            set { SetValue(TempFilterProperty, value); }
        }

        #endregion DependencyProperty

        #region Constructeurs

        /// <summary>
        /// Constructeur par défaut
        /// </summary>
        public ContactsListFilterControl()
        {
            InitializeComponent();
        }

        #endregion Constructeurs

        #region Methods

        private static void TempFilterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as ContactsListFilterControl;

            if(control != null)
                control.OnFilterChanged();
        }

        private void OnFilterChanged()
        {
            TaskManager.ExecuteLatest(TimeSpan.FromSeconds(0.5), PhoneContactsView, UpdateViewFilter);
        }

        private void UpdateViewFilter()
        {
            // PhoneContactsView is read again when the callback runs, so the filter goes to
            // whichever view is set at that moment, and nothing happens if it is null.
            if (PhoneContactsView != null)
            {
                // Null and empty TempFilter values are passed on unchanged.
                PhoneContactsView.Filter = TempFilter;
            }
        } 

        #endregion Methods
    }
}
