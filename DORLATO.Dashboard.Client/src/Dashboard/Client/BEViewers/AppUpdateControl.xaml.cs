/*
 * Displays one application update passed in through the Info dependency property, and exposes an
 * IsExpanded flag that starts as false. Each time Info is replaced, a static change callback scans
 * the new value's file list. It expands the control only when no file is marked for download, and
 * it never sets the flag back to false.
 */
using System.Windows;
using System.Windows.Controls;
using DORLATO.Dashboard.Core.BusinessEntities.Updates;

namespace DORLATO.Dashboard.Client.BEViewers
{
    public partial class AppUpdateControl : UserControl
    {
        public static readonly DependencyProperty IsExpandedProperty =
            DependencyProperty.Register("IsExpanded", typeof(bool), typeof(AppUpdateControl), new UIPropertyMetadata(false));

        public static readonly DependencyProperty InfoProperty =
            DependencyProperty.Register("Info", typeof(ApplicationUpdateInfo), typeof(AppUpdateControl),
            new UIPropertyMetadata(null, InfoChanged));

        public AppUpdateControl()
        {
            InitializeComponent();
        }

        public ApplicationUpdateInfo Info
        {
            get { return (ApplicationUpdateInfo)GetValue(InfoProperty); }
            set { SetValue(InfoProperty, value); }
        }

        public bool IsExpanded
        {
            get { return (bool)GetValue(IsExpandedProperty); }
            set { SetValue(IsExpandedProperty, value); }
        }

        private static void InfoChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ApplicationUpdateInfo info = e.NewValue as ApplicationUpdateInfo;
            // A null Info or a null file list leaves IsExpanded unchanged.
            if (info != null && info.Files != null)
            {
                foreach (FileUpdateInfo item in info.Files)
                {
                    // One file with a selected version to download stops the scan and leaves the
                    // control as it is. Null entries are skipped.
                    if (item != null && item.Selected != null && item.Selected.ShouldDownload)
                    {
                        return;
                    }
                }
                // This point is also reached with an empty file list, so zero files expands the
                // control.
                AppUpdateControl control = d as AppUpdateControl;
                if (control != null)
                {
                    control.IsExpanded = true;
                }
            }
        }
    }
}
