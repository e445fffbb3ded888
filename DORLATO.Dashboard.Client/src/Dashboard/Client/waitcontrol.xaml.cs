/*
 * Shows progress for a stepwise job. Handle sets an initializing state and passes HandleImpl to
 * TaskManager.ExecuteBackground. HandleImpl walks the step sequence, copying each yielded string
 * into State while IsBusy is true. Setting IsClosed stops the walk before the next status is
 * shown.
 */
using System.Collections.Generic;
using System.Windows;

namespace DORLATO.DashBoard.Client
{
    public partial class WaitControl : TSUserControl
    {
        public WaitControl()
        {
            InitializeComponent();
        }
        #region Handling

        /// <summary>
        /// Each yielded string becomes the next status, and the steps run lazily as the sequence is
        /// enumerated, so a step's work happens between two yields.
        /// </summary>
        public delegate IEnumerable<string> ActionSteps<T>(T element);

        public void Handle<T>(T element, ActionSteps<T> actionSteps)
        {
            State = Properties.Resources.Initializing;
            TaskManager.ExecuteBackground(() => HandleImpl(element, actionSteps));
        }
        private void HandleImpl<T>(T element, ActionSteps<T> actionSteps)
        {
            IsBusy = true;
            try
            {
                foreach (var status in actionSteps(element))
                {
                    // Checked after each step has run, so closing skips only the steps still
                    // pending.
                    if (IsClosed) break;
                    State = status;
                }
            }
            finally
            {
                // Busy is cleared even when a step throws partway through the sequence.
                IsBusy = false;
            }
        }
        #endregion

        #region States
        public static readonly DependencyProperty StateProperty = DependencyProperty.Register("State", typeof(string), typeof(WaitControl), new UIPropertyMetadata(null));
        public string State
        {
            get { return (string)GetValue(StateProperty); }
            set { SetValue(StateProperty, value); }
        }

        public static readonly DependencyProperty IsBusyProperty = DependencyProperty.Register("IsBusy", typeof(bool), typeof(WaitControl), new UIPropertyMetadata(false));
        public bool IsBusy
        {
            get { return (bool)GetValue(IsBusyProperty); }
            set { SetValue(IsBusyProperty, value); }
        }

        public bool IsClosed { get; set; }
        #endregion
    }
}
