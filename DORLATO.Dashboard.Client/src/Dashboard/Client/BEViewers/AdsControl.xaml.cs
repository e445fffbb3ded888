/*
 * Rotates through a list of advertisements, exposing one at a time as Current for the XAML to
 * display. Setting AdsItems goes back to the first item and rearms the timer, while changing
 * AdsDuration only rearms it. Each timer tick arrives on a worker thread, so moving to the next
 * item is posted to the dispatcher before any dependency property is written. An image load
 * failure is passed to the inherited Handle as an overlay popup.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using System.Windows;
using DORLATO.Dashboard.Client.Common;
using DORLATO.Dashboard.Client.Controls;
using DORLATO.Dashboard.Client.Helpers;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Interfaces.OperatorConfiguration;
using DORLATO.Dashboard.UI.Controls;
using DORLATO.Dashboard.UI.Windows;

namespace DORLATO.Dashboard.Client.BEViewers
{
    public partial class AdsControl : TSUserControl
    {
        #region Dependency Properties

        /// <summary>
        /// Default display time is 20 seconds per ad, and RearmTimer raises anything under 10
        /// seconds to 10.
        /// </summary>
        public static readonly DependencyProperty AdsDurationProperty =
            DependencyProperty.Register("AdsDuration", typeof(TimeSpan), typeof(AdsControl), new UIPropertyMetadata(TimeSpan.FromSeconds(20), AdsDurationChanged));

        public static readonly DependencyProperty AdsItemsProperty =
            DependencyProperty.Register("AdsItems", typeof(IList<Advertisement>), typeof(AdsControl), new UIPropertyMetadata(null, AdsItemsChanged));

        public static readonly DependencyProperty CurrentProperty =
            DependencyProperty.Register("Current", typeof(Advertisement), typeof(AdsControl), new UIPropertyMetadata());
        
        public static readonly DependencyProperty OperatorConfigurationProperty =
            DependencyProperty.Register("OperatorConfiguration", typeof(CultureAware<IOperatorConfiguration>), typeof(AdsControl), new UIPropertyMetadata());

        #endregion Dependency Properties

        public CultureAware<IOperatorConfiguration> OperatorConfiguration
        {
            get { return (CultureAware<IOperatorConfiguration>)GetValue(OperatorConfigurationProperty); }
            set { SetValue(OperatorConfigurationProperty, value); }
        }

        public IList<Advertisement> AdsItems
        {
            get { return (IList<Advertisement>)GetValue(AdsItemsProperty); }
            set { SetValue(AdsItemsProperty, value); }
        }

        public TimeSpan AdsDuration
        {
            get { return (TimeSpan)GetValue(AdsDurationProperty); }
            set { SetValue(AdsDurationProperty, value); }
        }

        public Advertisement Current
        {
            get { return (Advertisement)GetValue(CurrentProperty); }
            set { SetValue(CurrentProperty, value); }
        }

        /// <summary>
        /// Index into AdsItems of the ad on show. Ticks only increase it, and SelectAdvertisement
        /// wraps it back to 0 once it reaches the count.
        /// </summary>
        public int CurrentIndex { get; private set; }

        public Timer Timer { get; set; }

        /// <summary>
        /// The timer starts out disabled with no interval set, and it only runs once RearmTimer
        /// sees a non-empty AdsItems.
        /// </summary>
        public AdsControl()
        {
            InitializeComponent();
            Timer = new Timer();
            Timer.Elapsed += Timer_Elapsed;
        }

        private static void AdsItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctrl = d as AdsControl;
            if (ctrl != null) ctrl.OnAdsItemsChanged();
        }

        private static void AdsDurationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctrl = d as AdsControl;
            if (ctrl != null) ctrl.OnAdsDurationChanged();
        }

        private void OnAdsItemsChanged()
        {
            // Restarting at 0 keeps the index inside the new list, even when the new list is
            // shorter than the old one.
            CurrentIndex = 0;
            SelectAdvertisement();
            RearmTimer();
        }

        private void OnAdsDurationChanged()
        {
            RearmTimer();
        }

        private void SelectAdvertisement()
        {
            var items = AdsItems;
            if (items != null && items.Count > 0)
            {
                // Example: with 3 items and CurrentIndex at 2, the next tick makes it 3, which
                // wraps to 0 and shows the first ad again.
                if (CurrentIndex >= items.Count) CurrentIndex = 0;
                Current = items[CurrentIndex];
            }
            else
            {
                // A null or empty list clears Current, so no stale ad stays on screen.
                Current = null;
            }
        }

        private void RearmTimer()
        {
            var noItems = (AdsItems == null || AdsItems.Count == 0);
            if (!noItems)
            {
                var time = AdsDuration;
                // Example: an AdsDuration of 5 seconds gives an Interval of 10000 ms, while 30
                // seconds gives 30000 ms.
                if (time.TotalSeconds < 10)
                    time = TimeSpan.FromSeconds(10);
                Timer.Interval = time.TotalMilliseconds;
            }
            // With no items the timer is stopped, so ticks don't keep advancing an empty rotation.
            Timer.Enabled = !noItems;
        }

        private void Timer_Elapsed(object sender, EventArgs e)
        {
            // System.Timers.Timer raises Elapsed on a thread-pool thread. Changing the index
            // writes the Current dependency property, which must happen on the UI thread, so the
            // work is posted to the dispatcher.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                CurrentIndex++;
                SelectAdvertisement();
            }));
        }

        private void Image_ImageFailed(object sender, ExceptionRoutedEventArgs e)
        {
            Handle(WindowIdentifiers.DefaultPopupException, e.ErrorException, ShowType.Overlay);
        }
    }
}
