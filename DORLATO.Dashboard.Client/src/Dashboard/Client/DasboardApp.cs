/*
 * Defines the window display modes and a shared WindowStyleInfo holding the current Mode and
 * whether transparency is allowed. Changes are raised through NotifyObject's SetPropertyStruct.
 * The static constructor builds one instance, exposed as Instance, which starts in Full mode with
 * transparency on.
 */
using System;
using System.Windows;
using DORLATO.DashBoard.Core.BusinessEntities;
using DORLATO.DashBoard.Core.Interfaces;

using DORLATO.DashBoard.Core;
namespace DORLATO.DashBoard.Client
{
	#region Enum
	internal enum WindowMode
	{
		Normal,
		MobileDataConnectionCard,
		Full
	}
	#endregion	   

	internal class WindowStyleInfo : NotifyObject
	{
		private static WindowStyleInfo _instance;

		static WindowStyleInfo()
		{
			_instance = new WindowStyleInfo();
		}

		public static WindowStyleInfo Instance
		{
			get { return _instance; }
		}

		public WindowStyleInfo()
		{
			AllowsTransparency = true;
			Mode = WindowMode.Full;
		}

		private WindowMode _mode;
		public WindowMode Mode
		{
			get { return _mode; }
			set { SetPropertyStruct("Mode", ref _mode, value); }
		}
	   
		private bool _allowsTransparency;
		public bool AllowsTransparency
		{
			get { return _allowsTransparency; }
			set { SetPropertyStruct("AllowsTransparency", ref _allowsTransparency, value); }
		}
   
		/// <summary>
		/// Transparency is allowed only for WindowStyle.None; for example, SingleBorderWindow sets
		/// AllowsTransparency to false.
		/// </summary>
		private void OnWindowStyleChanged(WindowStyle value)
		{
			AllowsTransparency = (value == WindowStyle.None);
		}
	}
}
