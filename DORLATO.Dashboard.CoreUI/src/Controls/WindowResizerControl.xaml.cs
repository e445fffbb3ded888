/*
 * Resizes the hosting window from edge and corner mouse handlers. On Loaded the control finds its
 * ancestor Window and that window's HwndSource, and on Unloaded it drops both references. Each
 * button handler sends the window a WM_SYSCOMMAND message for one of eight directions, and each
 * move handler sets the matching resize cursor. Both actions depend on CanResize, so nothing
 * happens before Loaded, after Unloaded, while the window is not in Normal state, or when its
 * ResizeMode forbids resizing.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using DORLATO.Dashboard.CoreUI.Helpers;

namespace DORLATO.Dashboard.CoreUI.Controls
{
    /// <summary>
    /// Interaction logic for WindowResizerControl.xaml
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "VisualStudio 2010 Generated Code.")]
    public partial class WindowResizerControl : UserControl
    {
        private const int WM_SYSCOMMAND = 0x0112;

        /// <summary>
        /// These numbers are added to 61440 to build the message's wParam, so changing a value
        /// changes which edge the system resizes.
        /// </summary>
        public enum ResizeDirection
        {
            Left = 1,
            Right = 2,
            Top = 3,
            TopLeft = 4,
            TopRight = 5,
            Bottom = 6,
            BottomLeft = 7,
            BottomRight = 8
        }

        private Window Window { get; set; }
        private HwndSource WindowSourceHandle { get; set; }

        /// <summary>
        /// A non-null WindowSourceHandle implies a non-null Window, because the handle is only
        /// looked up when a Window was found and both are cleared together, so checking the handle
        /// first also guards the Window accesses.
        /// </summary>
        private bool CanResize
        {
            get
            {
                return this.WindowSourceHandle != null && (this.Window.ResizeMode == ResizeMode.CanResize || this.Window.ResizeMode == ResizeMode.CanResizeWithGrip) && this.Window.WindowState == WindowState.Normal;
            }
        }

        /// <summary> Default constructor </summary>
        public WindowResizerControl()
        {
            this.InitializeComponent();

            this.Loaded += WindowResizerControl_Loaded;
            this.Unloaded += WindowResizerControl_Unloaded;
        }

        private void WindowResizerControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Returns null when the control is not inside any Window, which leaves
            // WindowSourceHandle null and keeps resizing disabled.
            this.Window = UIHelper.FindAncestor<Window>(this);

            if (this.Window != null)
                this.WindowSourceHandle = PresentationSource.FromVisual(this.Window) as HwndSource;

            e.Handled = true;
        }

        private void WindowResizerControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Clearing both references makes CanResize false, so a control detached from its
            // window sends no further messages.
            this.WindowSourceHandle = null;
            this.Window = null;

            e.Handled = true;
        }

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        private void ResizeWindow(ResizeDirection direction)
        {
            // For example, ResizeDirection.TopLeft is 4, so wParam becomes 61444, and lParam is
            // always zero.
            if (this.CanResize)
                SendMessage(this.WindowSourceHandle.Handle, WM_SYSCOMMAND, (IntPtr)(61440 + (int)direction), IntPtr.Zero);
        }

        private void DisplayResizeCursor(Cursor cursor)
        {
            // When resizing is not allowed, the plain arrow is shown so that the edge does not
            // suggest a drag.
            this.Cursor = this.CanResize ? cursor : Cursors.Arrow;
        }

        /// <summary>
        /// Each Resize handler reacts to a mouse button event and each DisplayResizeCursor handler
        /// to a mouse event, and pairs differ only in direction and cursor.
        /// </summary>
        private void ResizeLeft(object sender, MouseButtonEventArgs e)
        {
            this.ResizeWindow(ResizeDirection.Left);
        }

        private void DisplayResizeCursorLeft(object sender, MouseEventArgs e)
        {
            this.DisplayResizeCursor(Cursors.SizeWE);
        }

        private void ResizeTop(object sender, MouseButtonEventArgs e)
        {
            this.ResizeWindow(ResizeDirection.Top);
        }

        private void DisplayResizeCursorTop(object sender, MouseEventArgs e)
        {
            this.DisplayResizeCursor(Cursors.SizeNS);
        }

        private void ResizeRight(object sender, MouseButtonEventArgs e)
        {
            this.ResizeWindow(ResizeDirection.Right);
        }

        private void DisplayResizeCursorRight(object sender, MouseEventArgs e)
        {
            this.DisplayResizeCursor(Cursors.SizeWE);
        }

        private void ResizeBottom(object sender, MouseButtonEventArgs e)
        {
            this.ResizeWindow(ResizeDirection.Bottom);
        }

        private void DisplayResizeCursorBottom(object sender, MouseEventArgs e)
        {
            this.DisplayResizeCursor(Cursors.SizeNS);
        }

        private void ResizeTopLeft(object sender, MouseButtonEventArgs e)
        {
            this.ResizeWindow(ResizeDirection.TopLeft);
        }

        private void DisplayResizeCursorTopLeft(object sender, MouseEventArgs e)
        {
            this.DisplayResizeCursor(Cursors.SizeNWSE);
        }

        private void ResizeTopRight(object sender, MouseButtonEventArgs e)
        {
            this.ResizeWindow(ResizeDirection.TopRight);
        }

        /// <summary>
        /// The top-right and bottom-left corners share the NESW cursor, while top-left and
        /// bottom-right use NWSE.
        /// </summary>
        private void DisplayResizeCursorTopRight(object sender, MouseEventArgs e)
        {
            this.DisplayResizeCursor(Cursors.SizeNESW);
        }

        private void ResizeBottomLeft(object sender, MouseButtonEventArgs e)
        {
            this.ResizeWindow(ResizeDirection.BottomLeft);
        }

        private void DisplayResizeCursorBottomLeft(object sender, MouseEventArgs e)
        {
            this.DisplayResizeCursor(Cursors.SizeNESW);
        }

        private void ResizeBottomRight(object sender, MouseButtonEventArgs e)
        {
            this.ResizeWindow(ResizeDirection.BottomRight);
        }

        private void DisplayResizeCursorBottomRight(object sender, MouseEventArgs e)
        {
            this.DisplayResizeCursor(Cursors.SizeNWSE);
        }
    }
}
