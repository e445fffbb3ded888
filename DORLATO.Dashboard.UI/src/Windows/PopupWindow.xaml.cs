/*
 * Implements a borderless, topmost popup that sizes itself to its content and asks a shared
 * position service where to appear. Placement is computed when the window loads and whenever
 * GetNewPosition is called, unless the user has dragged it away from the last computed spot;
 * closing the window removes it from the service. Opened is raised when the window becomes
 * visible, and is deferred until Loaded if the window has not loaded yet. Pin changes are
 * forwarded as a plain IsPinnedChanged event.
 */
using System;
using System.Windows;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.UI.BusinessEntities;
using DORLATO.Dashboard.UI.Helpers;
using DORLATO.Dashboard.UI.Properties;

namespace DORLATO.Dashboard.UI.Windows
{
    /// <summary>
    /// Interaction logic for PopupWindow.xaml
    /// </summary>
    public partial class PopupWindow : BaseWindow, IPopupWindow
    {
        public static readonly DependencyProperty PopupContentProperty = DependencyProperty.Register("PopupContent", typeof(object), typeof(PopupWindow), new PropertyMetadata());        
        public object PopupContent
        {
            get { return (object)GetValue(PopupContentProperty); }
            set { SetValue(PopupContentProperty, value); }
        }

        /// <summary>
        /// Temporarily fix to Pinn and Unpin button's incorrect status
        /// </summary>
        public event EventHandler IsPinnedChanged;
        /// <summary>
        /// Defaults to false, and every change of value runs OnIsPinnedChanged, which raises
        /// IsPinnedChanged.
        /// </summary>
        public static readonly DependencyProperty IsPinnedProperty =
           DependencyProperty.Register("IsPinned", typeof(bool), typeof(PopupWindow), new UIPropertyMetadata(false, OnIsPinnedChanged));
        public bool IsPinned
        {
            get { return (bool)GetValue(IsPinnedProperty); }
            set { SetValue(IsPinnedProperty, value); }
        }

        /// <summary>
        /// Static dependency-property callback that forwards to the instance so the instance event
        /// can be raised.
        /// </summary>
        private static void OnIsPinnedChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            (sender as PopupWindow)?.OnIsPinnedChanged();
        }
        private void OnIsPinnedChanged()
        {
            IsPinnedChanged?.Invoke(this, EventArgs.Empty);
        }

        public static readonly DependencyProperty CanPinProperty =
           DependencyProperty.Register("CanPin", typeof(bool), typeof(PopupWindow), new PropertyMetadata(false));
        public bool CanPin
        {
            get { return (bool)GetValue(CanPinProperty); }
            set { SetValue(CanPinProperty, value); }
        }


        /// <summary>
        /// used by ui tool
        /// </summary>
        public bool IsOpen
        {
            get { return IsVisible; }
            set { Visibility = value? Visibility.Visible : Visibility.Collapsed; }
        }
        public event EventHandler Opened;

        /// <summary>
        /// cannot find a way to remove this code
        /// because IsVisibleChanged raised after open, events sequence is open event, visiblechanged, loaded
        /// </summary>   
        private void PopupWindow_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Only the change to visible matters; becoming hidden raises nothing.
            if (IsVisible)
            {
                // If Loaded has not fired yet, the flag hands Opened over to PopupWindow_Loaded so
                // that handlers see a loaded window.
                if (IsLoaded)
                    RaiseOpenedEvent();
                else
                    RaiseOpenedEventWhenLoaded = true;
            }
        }
        private void RaiseOpenedEvent()
        {
            Opened?.Invoke(this, EventArgs.Empty);
        }

        public bool Result { get; set; } //used in droplist only!

        public PopupWindow()
        {
            Topmost = true;
            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
            SizeToContent = SizeToContent.WidthAndHeight;
            // Each window gets its own behaviour helper, while the position service is one shared
            // instance for all popups.
            PopupBehaviorHelper = new PopupBehaviorHelper(this);
            PositionService = Singleton<PopupPositionService>.Instance;
            IsVisibleChanged += PopupWindow_IsVisibleChanged;
            Loaded += PopupWindow_Loaded;

            InitializeComponent();
        }

        protected bool RaiseOpenedEventWhenLoaded { get; private set; }
        protected Point? CalculatedPosition { get; private set; }
        public PopupPositionService PositionService { get; private set; }
        private PopupBehaviorHelper PopupBehaviorHelper { get; set; }

        private void PopupWindow_Loaded(object sender, RoutedEventArgs e)
        {
            GetNewPosition(); //Defect 22688: First load popup is not in the postion of parent control.
            // Raises the Opened event that IsVisibleChanged deferred, then clears the flag so a
            // later Loaded does not raise it again.
            if (RaiseOpenedEventWhenLoaded)
            {
                RaiseOpenedEvent();
                RaiseOpenedEventWhenLoaded = false;
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // Removes the window from the shared position service so the service stops tracking
            // it.
            PositionService.Remove(this);
        }
        public void GetNewPosition()
        {
            if (ChangePositionIsNotAllowed()) return;

            // Asks the shared service for a spot based on the current rendered size; the result is
            // stored so a later drag can be detected.
            var next = PositionService.NextPosition(this, RenderSize);
            Left = next.X;
            Top = next.Y;

            CalculatedPosition = next;
        }
        private bool ChangePositionIsNotAllowed()
        {
            // Before the first calculation there is nothing to compare against, so positioning is
            // allowed.
            if (CalculatedPosition == null) return false;
            var pos = CalculatedPosition.Value;
            // True means the user has dragged the popup. For example, with a computed X of 100,
            // Left now 130 and a horizontal threshold of 20, 30 > 20, so the popup stays where it
            // was moved.
            return
                (Math.Abs(pos.X - Left) > GlobalSettings.Default.PopupHorizontalDragThreshold
                || Math.Abs(pos.Y - Top) > GlobalSettings.Default.PopupVerticalDragThreshold);
        }

        #region IPopupWindow Members

        /// <summary>
        /// These explicit implementations simply forward to the inherited Window members.
        /// </summary>
        double IPopupWindow.Top
        {
            get
            {
                return Top;
            }
            set
            {
                Top = value;
            }
        }

        double IPopupWindow.Left
        {
            get
            {
                return Left;
            }
            set
            {
                Left = value;
            }
        }

        double IPopupWindow.ActualWidth
        {
            get
            {
                return ActualWidth;
            }
        }

        double IPopupWindow.ActualHeight
        {
            get
            {
                return ActualHeight;
            }
        }

        event EventHandler IPopupWindow.Closed
        {
            add
            {
                Closed += value;
            }
            remove
            {
                Closed -= value;
            }
        }

        #endregion
    }
}
