/*
 * Exposes LibraryFactory.CurrentVersion as a read-only ApplicationVersion property on a user
 * control, read fresh on each access.
 */
using System;
using System.Windows;
using DORLATO.DashBoard.Library;
using DORLATO.DashBoard.Client;

namespace DORLATO.DashBoard.Client.BEViewers
{
    public partial class AppVersion : System.Windows.Controls.UserControl
    {
        public Version ApplicationVersion
        {
            get { return LibraryFactory.CurrentVersion; }
        }

        public AppVersion()
        {
            InitializeComponent();
        }
    }
}
