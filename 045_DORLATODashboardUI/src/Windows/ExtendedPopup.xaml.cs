using System;
using System.Media;
using System.Timers;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using DORLATO.DashBoard.Core;
using DORLATO.DashBoard.Core.BusinessEntities;
using DORLATO.DashBoard.Core.Interfaces;
using DORLATO.DashBoard.Client.Properties;

namespace DORLATO.DashBoard.Client
{
    /// <summary>
    /// Logique d'interaction pour ExtendedPopup.xaml
    /// </summary>
    public partial class ExtendedPopup
    {

        public static readonly DependencyProperty ContentProperty =
            DependencyProperty.Register("Content", typeof(object), typeof(ExtendedPopup), new UIPropertyMetadata(null));

        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(ExtendedPopup), new UIPropertyMetadata(null));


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
        protected System.Timers.Timer Timer { get; set; }

        protected bool ShouldClose { get; set; }

        public IInputElement CommandsTarget { get; set; }

        #endregion

        // initialize properties that will not be changed next
        static ExtendedPopup()
        {
            // One placement service is shared by all popups so they stack without overlapping; its
            // size is the primary screen only.
            PositionService = new PopupPositionService
                                  {
                                      PlacementSize = new Size(SystemParameters.FullPrimaryScreenWidth, SystemParameters.FullPrimaryScreenHeight)
                                  };
            TaskManager = Factory.Instance.Library.CreateTaskManager();
        }



        public ExtendedPopup()
        {
            InitializeComponent();
            // The placement rectangle covers the whole screen, so the points returned by
            // placePopup are read as screen coordinates.
            PlacementRectangle = new Rect(new Point(), PositionService.PlacementSize);
            this.CustomPopupPlacementCallback += placePopup;
            Timer = new System.Timers.Timer();
            // The timer is armed in OnOpened; on expiry it only asks to close, and a popup under
            // the mouse stays open.
            Timer.Interval = Settings.Default.PopupTimeout.TotalMilliseconds;
            Timer.Elapsed += Timer_Elapsed;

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
            Timer.Start();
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
            // Each call reserves a slot in the column stack; the placement callback may run more
            // than once for one opening.
            var position = PositionService.NextPosition(this, popupSize);
            return new[] { new CustomPopupPlacement(position, PopupPrimaryAxis.None) };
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

        void Close()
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
