/*
 * A WPF user control that exposes a list of PubItem entries and a display duration as dependency
 * properties, so markup can bind to them. When a binding transfer updates the target on listBox1
 * and the list has items, the indexSB storyboard starts on that list box. Image load failures go
 * to the application's notification handler as an alert window.
 */
namespace DORLATO.DashBoard.Client.BEViewers
{
	using System;
	using System.Collections.Generic;
	using System.Windows;
	using System.Windows.Controls;
	using DORLATO.DashBoard.Core.BusinessEntities;
	using System.Windows.Data;
    using DORLATO.DashBoard.Core.Interfaces;

	public partial class PubControl : UserControl
	{
		#region Public Properties

		/// <summary>
		/// The default is two minutes, parsed from "00:02:00", and applies when no value is set or
		/// bound.
		/// </summary>
		public static readonly DependencyProperty PubDurationProperty = DependencyProperty.Register("PubDuration", typeof(Duration), typeof(PubControl), new UIPropertyMetadata(new Duration(TimeSpan.Parse("00:02:00"))));

		public IList<PubItem> PubItems
		{
			get { return (IList<PubItem>)GetValue(PubItemsProperty); }
			set { SetValue(PubItemsProperty, value); }
		}

		public static readonly DependencyProperty PubItemsProperty = DependencyProperty.Register("PubItems", typeof(IList<PubItem>), typeof(PubControl), new UIPropertyMetadata(null));

		public Duration PubDuration
		{
			get { return (Duration)GetValue(PubDurationProperty); }
			set { SetValue(PubDurationProperty, value); }
		}

		#endregion

        #region constructeurs

        public PubControl()
		{
			InitializeComponent();
		}

		#endregion

		#region Private Methods

		private void listBox1_TargetUpdated(object sender, DataTransferEventArgs e)
		{
			// The storyboard is skipped when the list is null or empty, so there is nothing to
			// animate.
			if ((PubItems != null) && (PubItems.Count > 0))
			{
				indexSB.Begin(listBox1);
			}
		}

		private void Image_ImageFailed(object sender, ExceptionRoutedEventArgs e)
		{
            Root.NotificationHandler.Handle(e.ErrorException, ShowType.AlertWindow);
		}

		#endregion
	}
}
