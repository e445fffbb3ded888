/*
 * Code-behind for a user control whose constructor builds its XAML content and whose click
 * handlers all have empty bodies, so pressing any wired button changes no state here.
 */
using System.Windows;
using System.Windows.Controls;
using DORLATO.DashBoard.Core;
using DORLATO.DashBoard.Core.BusinessEntities;
using DORLATO.DashBoard.Core.Interfaces;
using Microsoft.Win32;

namespace DORLATO.DashBoard.Client {
    /// <summary>
    /// Interaction logic for TestControl.xaml
    /// </summary>
    public partial class TestControl : TSUserControl {
        public TestControl() {
            this.InitializeComponent();
        }

        #region Internal handlers

        /// <summary>
        /// Handler names must match the Click attributes in the markup that reference them, so
        /// renaming or deleting one needs the same change in the XAML.
        /// </summary>
        private void button1_Click(object sender, RoutedEventArgs e) {
        }

        private void button2_Click(object sender, RoutedEventArgs e) {
        }

        private void button3_Click(object sender, RoutedEventArgs e) {
        }

        private void button4_Click(object sender, RoutedEventArgs e) {
        }

        private void button5_Click(object sender, RoutedEventArgs e) {
        }

        /// <summary>
        /// The _1 suffixed handlers are separate methods from button1_Click through button4_Click,
        /// so the markup can wire either name.
        /// </summary>
        private void button1_Click_1(object sender, RoutedEventArgs e) {
        }

        private void button2_Click_1(object sender, RoutedEventArgs e) {
        }

        private void button3_Click_1(object sender, RoutedEventArgs e) {
        }

        private void button4_Click_1(object sender, RoutedEventArgs e) {
        }

        private void Button_Click(object sender, RoutedEventArgs e) {
        }

        /// <summary>
        /// Each of these takes the routed-event signature that a Button Click handler requires.
        /// </summary>
        private void Inform_Click(object sender, RoutedEventArgs e) {
        }
        private void Ask_Click(object sender, RoutedEventArgs e) {
        }
        private void Warn_Click(object sender, RoutedEventArgs e) {
        }
        private void Popup_Click(object sender, RoutedEventArgs e) {
        }
        private void Sms_Click(object sender, RoutedEventArgs e) {
        }

        #endregion
    }
}
