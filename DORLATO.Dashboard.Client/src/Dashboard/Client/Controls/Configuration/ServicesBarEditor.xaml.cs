/*
 * Code-behind for an editor that lets the user add, delete and reorder the items held by
 * ServicesBarItemsService. Routed commands take their enabled state from that service and from the
 * Selected dependency property. Add inserts a default navigate item before the selection, and
 * delete removes the selection. Reordering uses drag and drop in the list box. A left-button mouse
 * move starts the drag and shows an adorner preview, drag-over moves the preview with the cursor,
 * and drop moves the selected item to the position of the item under or nearest the cursor. The
 * adorner layer is captured when the list box loads, so loading must come before any drag.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using DORLATO.Dashboard.CoreUI.Helpers;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.ServicesBar;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Resources.Client;
using DORLATO.Dashboard.UI.Controls;

namespace DORLATO.Dashboard.Client.Controls.Configuration
{
    /// <summary>
    /// Logique d'interaction pour ServicesBarEditor.xaml
    /// </summary>
    public partial class ServicesBarEditor : TSUserControl
    {
        /// <summary>
        /// Preview adorner for the current drag; servicesList_MouseMove creates it and
        /// servicesList_DragOver repositions it.
        /// </summary>
        private AdornerDragPreview OverlayElement { get; set; }
        /// <summary>
        /// Adorner layer of the list box, set in servicesList_Loaded and used to show and remove
        /// the drag preview.
        /// </summary>
        private AdornerLayer AdornerLayer { get; set; }


        #region Properties


        #region SelectedProperty (DependencyProperty)
        /// <summary>
        /// Item the Add and Delete commands act on: Add inserts before it, Delete removes it.
        /// </summary>
        public static readonly DependencyProperty SelectedProperty = DependencyProperty.Register("Selected", typeof(ServicesBarItem), typeof(ServicesBarEditor), new UIPropertyMetadata(null));
        #endregion

        #region SimRepositoriesService (DependencyProperty)
        public static readonly DependencyProperty SimRepositoriesServiceProperty = DependencyProperty.Register("SimRepositoriesService", typeof(ISimRepositoriesService), typeof(ServicesBarEditor), new UIPropertyMetadata(null));

        public ISimRepositoriesService SimRepositoriesService
        {
            get { return (ISimRepositoriesService)GetValue(SimRepositoriesServiceProperty); }
            set { SetValue(SimRepositoriesServiceProperty, value); }
        }
        #endregion

        #region Selected (DependencyProperty)
        public ServicesBarItem Selected
        {
            get { return (ServicesBarItem)GetValue(SelectedProperty); }
            set { SetValue(SelectedProperty, value); }
        }
        #endregion

        #region ServicesBarItemsService (DependencyProperty)
        public static readonly DependencyProperty ServicesBarItemsServiceProperty = DependencyProperty.Register("ServicesBarItemsService", typeof(IServicesBarItemsService), typeof(ServicesBarEditor), new UIPropertyMetadata(null));

        public IServicesBarItemsService ServicesBarItemsService
        {
            get { return (IServicesBarItemsService)GetValue(ServicesBarItemsServiceProperty); }
            set { SetValue(ServicesBarItemsServiceProperty, value); }
        }
        #endregion

        #region Settings (DependencyProperty)
        public static readonly DependencyProperty SettingsProperty = DependencyProperty.Register("Settings", typeof(UserSettings), typeof(ServicesBarEditor), new PropertyMetadata(null));

        public UserSettings Settings
        {
            get { return (UserSettings)GetValue(SettingsProperty); }
            set { SetValue(SettingsProperty, value); }
        }
        #endregion

        #endregion


        #region Constructors

        public ServicesBarEditor()
        {
            InitializeComponent();
        }

        #endregion

        private void EnableEdit_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Editing and adding both need a service to act on.
            e.CanExecute = ServicesBarItemsService != null;
            e.Handled = true;
        }
        private void Add_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = ServicesBarItemsService != null;
            e.Handled = true;
        }
        private void DeleteSelected_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Delete also needs a selection and the service's CanEdit flag.
            e.CanExecute = Selected != null && ServicesBarItemsService.CanEdit;
            e.Handled = true;
        }

        private void EnableEdit_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            ServicesBarItemsService.UseUserServices();
        }
        private void Add_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            AddNewLink();
        }
        private void DeleteSelected_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            RemoveSelectedItem();
        }


        /// <summary>
        /// Builds a navigate item with the default label and URL and places it in the list.
        /// </summary>
        private void AddNewLink()
        {
            ServicesBarItem servicesBarItem = new ServicesBarItem()
            {
                Label = GlobalResources.NewServiceItemLabel,
                Style = ServicesBarItemStyle.Normal,
                Command = new ServicesBarItemCommand()
                {
                    Type = ServicesBarItemCommandType.Navigate,
                    Parameter = new NavigateCommandParameter() { CommandLine = Properties.ClientResources.NewServiceItemUrl }
                }
            };

            // IndexOf returns -1 when Selected is null or not in the list, and then the item is
            // appended. Otherwise it goes in front of the selection: a selection at index 2 puts
            // the new item at 2 and pushes the old one to 3.
            int index = ServicesBarItemsService.Items.IndexOf(Selected);

            if (index == -1)
                ServicesBarItemsService.Items.Add(servicesBarItem);
            else
                ServicesBarItemsService.Items.Insert(index, servicesBarItem);

            // The new item becomes the target of the next Add or Delete.
            Selected = servicesBarItem;
        }

        private void RemoveSelectedItem()
        {
            ServicesBarItemsService.Items.Remove(Selected);
        }

        /// <summary>
        /// Removes the item first and then inserts it, so newIndex is its final position. Moving 0
        /// to 2 in [A,B,C,D] gives [B,C,A,D].
        /// </summary>
        private void MoveTo(int oldIndex, int newIndex)
        {
            var item = ServicesBarItemsService.Items[oldIndex];
            ServicesBarItemsService.Items.RemoveAt(oldIndex);
            ServicesBarItemsService.Items.Insert(newIndex, item);
        }

        /// <summary>
        /// Assigns only on a hit, so an earlier hit survives later misses.
        /// </summary>
        private void SetElementFromPoint<T>(ItemsControl container, Point pt, ref T value)
                where T : DependencyObject
        {

            T item = UIHelper.GetElementFromPoint<T>(container, pt);
            if (item != null)
                value = item;
        }


        /// <summary>
        /// Fallback for points that hit no element of type T, such as gaps between items. It probes
        /// a line of points at the cursor's X and keeps the hit closest to the cursor.
        /// </summary>
        private T GetVerticalApproximativeElement<T>(ItemsControl container, Point pt)
            where T : DependencyObject
        {
            T retVal = null;

            //mouse is closest to top of container, so start looking from the top of container to the mouse Y position
            if (pt.Y < container.ActualHeight - pt.Y)
            {
                // Probes every 5 units from the bottom edge up to just below the cursor, and each
                // hit overwrites the last. With height 100 and Y 20, the probes are 100, 95 … 25,
                // so the hit nearest below the cursor wins.
                for (double offsetFromTopOfContainer = container.ActualHeight; pt.Y < offsetFromTopOfContainer; offsetFromTopOfContainer -= 5)
                {
                    Point ptInControl = new Point(pt.X, offsetFromTopOfContainer);
                    this.SetElementFromPoint<T>(container, ptInControl, ref retVal);
                }
            }
            else
            {
                // Probes from the top edge down to just above the cursor and keeps the last hit.
                // With height 100 and Y 70, the probes are 0, 5 … 65, so the hit nearest above the
                // cursor wins.
                for (double offsetFromBottomOfContainer = 0; offsetFromBottomOfContainer < pt.Y; offsetFromBottomOfContainer += 5)
                {
                    Point ptInControl = new Point(pt.X, offsetFromBottomOfContainer);
                    this.SetElementFromPoint<T>(container, ptInControl, ref retVal);
                }
            }

            return retVal;
        }

        /// <summary>
        /// Same scan as GetVerticalApproximativeElement, but along X at the cursor's Y. The drop
        /// handler uses it only when the vertical scan finds nothing.
        /// </summary>
        private T GetHorizontalApproximativeElement<T>(ItemsControl container, Point pt)
            where T : DependencyObject
        {
            T retVal = null;

            //mouse is closest to left of container, so start looking from the left of container to the mouse X position
            if (pt.X < container.ActualWidth - pt.X)
            {
                for (double offsetFromTopOfContainer = container.ActualWidth; pt.X < offsetFromTopOfContainer; offsetFromTopOfContainer -= 5)
                {
                    Point ptInControl = new Point(offsetFromTopOfContainer, pt.Y);
                    this.SetElementFromPoint<T>(container, ptInControl, ref retVal);
                }
            }
            else
            {
                for (double offsetFromBottomOfContainer = 0; offsetFromBottomOfContainer < pt.X; offsetFromBottomOfContainer += 5)
                {
                    Point ptInControl = new Point(offsetFromBottomOfContainer, pt.Y);
                    this.SetElementFromPoint<T>(container, ptInControl, ref retVal);
                }
            }

            return retVal;
        }

        private void servicesList_Loaded(object sender, RoutedEventArgs e)
        {
            ListBox listBox = sender as ListBox;
            if (listBox != null)
                AdornerLayer = AdornerLayer.GetAdornerLayer(listBox);
        }


        /// <summary>
        /// Reorders by moving the list box's selected item to the index of the item at the drop
        /// point.
        /// </summary>
        private void servicesList_Drop(object sender, DragEventArgs e)
        {
            ListBox listBox = e.Source as ListBox;

            if (listBox != null)
            {
                Point pt = e.GetPosition(listBox);

                // Tries an exact hit, then the nearest item along Y, then along X, so a drop in a
                // gap still gets a target.
                ListBoxItem targetListBoxItem = UIHelper.GetElementFromPoint<ListBoxItem>(listBox, pt) ?? this.GetVerticalApproximativeElement<ListBoxItem>(listBox, pt) ?? this.GetHorizontalApproximativeElement<ListBoxItem>(listBox, pt);

                if (targetListBoxItem != null)
                {
                    // The moved item is taken from the selection, not from the drag data.
                    object dragged = listBox.SelectedItem;
                    object target = listBox.ItemContainerGenerator.ItemFromContainer(targetListBoxItem);

                    // These indices come from the list box but are applied to
                    // ServicesBarItemsService.Items, so both must list the same items in the same
                    // order.
                    int oldIndex = listBox.Items.IndexOf(dragged);
                    int targetIndex = listBox.Items.IndexOf(target);

                    if (oldIndex != -1 && targetIndex != -1)
                    {
                        MoveTo(oldIndex, targetIndex);
                        // Reselects the moved item, since removing it from the collection can
                        // clear the list box selection.
                        listBox.SelectedItem = dragged;
                    }
                }
            }
        }

        /// <summary>
        /// Starts a move drag when the left button is down over an item.
        /// </summary>
        private void servicesList_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            ListBox listBox = sender as ListBox;
            if (listBox != null &&
                (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed))
            {
                Point pt = e.GetPosition(listBox);
                ListBoxItem lbItem = UIHelper.GetElementFromPoint<ListBoxItem>(listBox, pt);

                if (lbItem != null)
                {

                    OverlayElement = new AdornerDragPreview(listBox, lbItem);
                    // Relies on servicesList_Loaded having set AdornerLayer.
                    AdornerLayer.Add(OverlayElement);

                    object data = listBox.ItemContainerGenerator.ItemFromContainer(lbItem);
                    // DoDragDrop blocks until the drag is dropped or cancelled, so the preview is
                    // removed as soon as the drag ends.
                    DragDrop.DoDragDrop(listBox, data, DragDropEffects.Move);

                    AdornerLayer.Remove(OverlayElement);
                }
            }
        }

        private void servicesList_DragOver(object sender, System.Windows.DragEventArgs e)
        {
            ListBox listBox = sender as ListBox;

            if (listBox != null && OverlayElement != null)
            {
                Point pt = e.GetPosition(listBox);
                // Keeps the preview at the cursor, in list box coordinates.
                OverlayElement.LeftOffset = pt.X;
                OverlayElement.TopOffset = pt.Y;
            }
        }
    }
}
