using System;
using System.Media;
using System.Timers;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.UI.BusinessEntities;
using DORLATO.Dashboard.UI.Helpers;
using DORLATO.Dashboard.UI.Properties;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace DORLATO.Dashboard.UI.Windows
{
    /// <summary>
    /// Logique d'interaction pour ExtendedPopup.xaml
    /// </summary>
    public partial class ExtendedPopup : Popup, IPopupWindow
    {

        public static readonly DependencyProperty ContentProperty =
            DependencyProperty.Register("Content", typeof(object), typeof(ExtendedPopup), new UIPropertyMetadata(null));

        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(ExtendedPopup), new UIPropertyMetadata(null));

        public static readonly DependencyProperty IsPinnedProperty =
            DependencyProperty.Register("IsPinned", typeof(bool), typeof(ExtendedPopup), new UIPropertyMetadata(false, OnIsPinnedChanged));

        public static readonly DependencyProperty CanPinProperty =
            DependencyProperty.Register("CanPin", typeof(bool), typeof(ExtendedPopup), new UIPropertyMetadata(false));

        public event EventHandler IsPinnedChanged;


        #region properties

        /// <summary>
        /// Indique si les informations de la popup doivent être appliquées.
        /// </summary>
        public bool Result { get; set; }

        protected static ITaskManager TaskManager { get; private set; }

        internal static PopupPositionService PositionService { get; private set; }

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public object Content
        {
            get { return GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        public double Top { get; set; }

        /// <summary>
        /// Left edge of the place taken in the popup columns.
        /// </summary>
        public double Left { get; set; }

        /// <summary>
        /// A pinned popup is not closed by the timeout, and takes the first places of the columns.
        /// </summary>
        public bool IsPinned
        {
            get { return (bool)GetValue(IsPinnedProperty); }
            set { SetValue(IsPinnedProperty, value); }
        }

        public bool CanPin
        {
            get { return (bool)GetValue(CanPinProperty); }
            set { SetValue(CanPinProperty, value); }
        }

        public object PopupContent
        {
            get { return Content; }
            set { Content = value; }
        }

        public string GroupId { get; set; }

        public Guid InstanceId { get; private set; }

        /// <summary>
        /// The place taken in the popup columns for the current opening; null while closed.
        /// </summary>
        private Point? Position { get; set; }
        protected System.Timers.Timer Timer { get; set; }

        protected bool ShouldClose { get; set; }

        public IInputElement CommandsTarget { get; set; }

        #endregion

        // initialize properties that will not be changed next
        static ExtendedPopup()
        {
            // One placement service is shared by all popups and popup windows so they stack without
            // overlapping; its size is the work area of the screen.
            PositionService = Singleton<PopupPositionService>.Instance;
            TaskManager = Factory.Instance.Helpers.CreateTaskManager();
        }



        public ExtendedPopup()
        {
            InstanceId = Guid.NewGuid();
            InitializeComponent();
            // The placement rectangle covers the whole screen, so the points returned by
            // placePopup are read as screen coordinates.
            PlacementRectangle = new Rect(new Point(), PositionService.PixelsPlacementSize);
            this.CustomPopupPlacementCallback += placePopup;
            Timer = new System.Timers.Timer();
            // The timer is armed in OnOpened; on expiry it only asks to close, and a popup under
            // the mouse stays open.
            Timer.Interval = GlobalSettings.Default.PopupTimeout.TotalMilliseconds;
            Timer.Elapsed += Timer_Elapsed;

            // Commands the popup does not handle itself (its links) go to the main window, unless
            // the caller names another target.
            CommandsTarget = Application.Current == null ? null : Application.Current.MainWindow;

            // let the popup handle the commands executed on connectControl
            CommandManager.AddCanExecuteHandler(this, HelpCmdCanExecute);
            CommandManager.AddExecutedHandler(this, HelpCmdExecuted);
        }

        void HelpCmdCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Handled is set even when CanExecute is false, so routing stops at the popup and no
            // outer handler answers.
            e.CanExecute = CommandsTarget != null && e.Command is RoutedCommand;
            e.Handled = true;
        }

        void HelpCmdExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            RoutedCommand command = e.Command as RoutedCommand;

            if (command != null && CommandsTarget != null && command.CanExecute(e.Parameter, CommandsTarget))
            {
                command.Execute(e.Parameter, CommandsTarget);
                e.Handled = true;
            }
        }

        void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Elapsed is raised on a worker thread, while IsMouseOver and IsOpen need the UI
            // thread.
            TaskManager.InvokeInUI(CloseWhenMouseLeave);
        }
        void Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }


        #region overriden popup's methods
        // starts the timer when the popup is displayed
        protected override void OnOpened(EventArgs e)
        {
            base.OnOpened(e);
            if (IsPinned)
            {
                PositionService.RefreshPopups();
            }
            else
            {
                Timer.Start();
            }
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            // ShouldClose is set when the timer expired while the mouse was over the popup;
            // leaving then finishes the close.
            if (ShouldClose)
            {
                CloseWhenMouseLeave();
            }

        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            Position = null;
            // The slot is released off the UI thread; the position lock serialises this against
            // placement of new popups.
            TaskManager.ExecuteBackground(() => PositionService.Remove(this));
        }
        #endregion

        #region Custom popup placement

        void userControl_Opened(object sender, EventArgs e)
        {
            SystemSounds.Beep.Play();
        }
        protected CustomPopupPlacement[] placePopup(Size popupSize, Size targetSize, Point offset)
        {
            // The callback may run more than once for one opening: only the first run takes a
            // slot in the column stack, the others give back the same place.
            if (Position == null)
            {
                Position = TakePosition(popupSize);
            }
            return new[] { new CustomPopupPlacement(Position.Value, PopupPrimaryAxis.None) };
        }

        /// <summary>
        /// Takes a new place for the open popup (the columns were cleared to be filled again).
        /// </summary>
        public void GetNewPosition()
        {
            if (!IsOpen)
            {
                return;
            }

            UIElement child = Child;
            Position = TakePosition(child == null ? new Size() : child.RenderSize);
            // A change of offset makes the popup run its placement again.
            double horizontalOffset = HorizontalOffset;
            HorizontalOffset = horizontalOffset + 1;
            HorizontalOffset = horizontalOffset;
        }

        private Point TakePosition(Size popupSize)
        {
            Point position = PositionService.NextPosition(this, popupSize);
            Left = position.X;
            return position;
        }

        private static void OnIsPinnedChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ((ExtendedPopup)sender).OnIsPinnedChanged();
        }

        /// <summary>
        /// Pinning stops the timeout; unpinning an open popup starts it again. The columns are then
        /// refilled so pinned popups come first.
        /// </summary>
        private void OnIsPinnedChanged()
        {
            if (IsPinned)
            {
                Timer.Stop();
                ShouldClose = false;
            }
            else if (IsOpen)
            {
                Timer.Start();
            }

            IsPinnedChanged?.Invoke(this, EventArgs.Empty);
            if (IsOpen)
            {
                PositionService.RefreshPopups();
            }
        }

        #endregion


        #region internal methods
        // closes the popup if the mouse is not over it
        protected void CloseWhenMouseLeave()
        {
            // A hovered popup is not closed now but marked, and OnMouseLeave closes it later.
            if (IsMouseOver)
            {
                ShouldClose = true;
            }
            else
            {
                Close();
            }
        }

        public void Close()
        {
            IsOpen = false;
            Timer.Stop();
        }
        #endregion

        private void Apply_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        private void Apply_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Result is set before Close so code reacting to the popup's closing sees that the
            // information was applied.
            Result = true;
            Close();
            e.Handled = true;
        }



    }
}
