using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using Integrity;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Interfaces.OperatorConfiguration;
using DORLATO.Dashboard.Plugins.RasConfiguration.Controls;
using DORLATO.Dashboard.Plugins.RasConfiguration.Properties;
using DORLATO.Dashboard.UI.Controls;
namespace Integrity
{
	internal static partial class LookupTables
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		static LookupTables()
		{
			int num = -1816822624 ^ -684641729;
			LookupTables.cache = new LookupTables.IntStringMap(26);
			int skipFrames = 1;
			StackTrace stackTrace = new StackTrace(skipFrames, false);
			skipFrames--;
			StackFrame frame = stackTrace.GetFrame(skipFrames);
			int i = -~-~~-(-~~-~(387017011 + -684641729 ^ num)) ^ -~~-(-~-~~(150676219 - -684641729 - num));
			MethodBase method = (frame == null) ? null : frame.GetMethod();
			if (frame != null)
			{
				i ^= ~-(-~~-(-~-~~(2129886368 ^ -684641729 ^ num)));
			}
			Type declaringType = (method == null) ? null : method.DeclaringType;
			if (declaringType == typeof(RuntimeMethodHandle))
			{
				LookupTables.callerFlags = LookupTables.CallerFlags.RuntimeInvoked | LookupTables.callerFlags;
				i ^= -464879031 + -684641729 + num + skipFrames;
			}
			else if (declaringType == null)
			{
				i ^= -~-~~-~-~-~((-1817014312 ^ -684641729) - num);
				LookupTables.callerFlags |= LookupTables.CallerFlags.NoCaller;
			}
			else if (declaringType.Assembly != typeof(LookupTables).Assembly)
			{
				LookupTables.callerFlags |= LookupTables.CallerFlags.ExternalAssembly;
				i ^= 1189047989 - -684641729 ^ num;
			}
			else
			{
				i ^= ~-(-~~-~-~(-464903877 + -684641729 + num)) - skipFrames;
				LookupTables.callerFlags = LookupTables.CallerFlags.SameAssembly | LookupTables.callerFlags;
			}
			LookupTables.checksum = i + LookupTables.checksum;
		}
		private static int seed;
		private static int checksum;
		private static int offset;
		private static byte[] data;
		private static byte[] keyBytes;
		private static LookupTables.IntStringMap cache;
		private static LookupTables.BinaryStreamReader reader;
		private static LookupTables.CallerFlags callerFlags;
		private static short marker;
		[DefaultMember("Item")]
		internal sealed class IntStringMap
		{
			private IntStringMap.Slot[] slots;
			private int count;
			public IntStringMap()
			{
				this.slots = new IntStringMap.Slot[16];
			}
			public IntStringMap(int capacity)
			{
				int num = 16;
				for (capacity <<= 1; num < capacity && num > 0; num <<= 1)
				{
				}
				if (num < 0)
				{
					num = 16;
				}
				this.slots = new IntStringMap.Slot[num];
			}
			public int GetCount()
			{
				return this.count;
			}
			public string Lookup(int key)
			{
				IntStringMap.Slot[] array = this.slots;
				int num = array.Length;
				int i = key & num - 1;
				string result = null;
				while (true)
				{
					if (array[i].Key == key)
					{
						result = array[i].Value;
						break;
					}
					if (array[i].Value == null)
					{
						break;
					}
					i++;
					if (i >= num)
					{
						i = 0;
					}
				}
				return result;
			}
			public void Add(int key, string value)
			{
				IntStringMap.Slot[] array = this.slots;
				int num = array.Length;
				int num2 = num >> 1;
				int i = key & num - 1;
				while (true)
				{
					int existingKey = array[i].Key;
					bool flag = array[i].Value == null;
					if (existingKey == key || flag)
					{
						array[i].Value = value;
						if (flag)
						{
							array[i].Key = key;
							this.count++;
							if (this.count > num2)
							{
								this.Grow();
							}
						}
						break;
					}
					i++;
					if (i >= num)
					{
						i = 0;
					}
				}
			}
			private void Grow()
			{
				IntStringMap.Slot[] array = this.slots;
				int num = array.Length;
				int num2 = num * 2;
				if (num2 <= 0)
				{
					return;
				}
				IntStringMap.Slot[] array2 = new IntStringMap.Slot[num2];
				int num3 = 0;
				for (int i = 0; i < num; i++)
				{
					string value = array[i].Value;
					if (value != null)
					{
						int key = array[i].Key;
						int num4 = key & num2 - 1;
						while (true)
						{
							if (array2[num4].Value == null)
							{
								array2[num4].Value = value;
								array2[num4].Key = key;
								num3++;
								break;
							}
							num4++;
							if (num4 >= num2)
							{
								num4 = 0;
							}
						}
					}
				}
				this.slots = array2;
				this.count = num3;
			}
			internal struct Slot
			{
				public int Key;
				public string Value;
			}
		}
		private sealed class BinaryStreamReader
		{
			private Stream stream;
			private byte[] buffer;
			public BinaryStreamReader(Stream stream)
			{
				this.stream = stream;
				this.buffer = new byte[4];
			}
			public Stream GetStream()
			{
				return this.stream;
			}
			public short ReadInt16()
			{
				this.Fill(2);
				return (short)((int)this.buffer[0] | (int)this.buffer[1] << 8);
			}
			public int ReadInt32()
			{
				this.Fill(4);
				return this.buffer[0] | this.buffer[1] << 8 | this.buffer[2] << 16 | this.buffer[3] << 24;
			}
			private void ThrowEndOfStream()
			{
				throw new EndOfStreamException();
			}
			private void Fill(int length)
			{
				int num = 0;
				int num2 = 0;
				if (length == 1)
				{
					num2 = this.stream.ReadByte();
					if (num2 == -1)
					{
						this.ThrowEndOfStream();
					}
					this.buffer[0] = (byte)num2;
					return;
				}
				do
				{
					num2 = this.stream.Read(this.buffer, num, length - num);
					if (num2 == 0)
					{
						this.ThrowEndOfStream();
					}
					num += num2;
				}
				while (num < length);
			}
			public void Close()
			{
				Stream stream = this.stream;
				this.stream = null;
				if (stream != null)
				{
					stream.Close();
				}
				this.buffer = null;
			}
			public byte[] ReadBytes(int length)
			{
				if (length < 0)
				{
					throw new ArgumentOutOfRangeException();
				}
				byte[] array = new byte[length];
				int num = 0;
				do
				{
					int num2 = this.stream.Read(array, num, length);
					if (num2 == 0)
					{
						break;
					}
					num += num2;
					length -= num2;
				}
				while (length > 0);
				if (num != array.Length)
				{
					byte[] array2 = new byte[num];
					Buffer.BlockCopy(array, 0, array2, 0, num);
					array = array2;
				}
				return array;
			}
		}
	}
}
namespace DORLATO.Dashboard.Plugins.RasConfiguration.Controls
{
	public class RasConfigurationControl : TSUserControl, IComponentConnector
	{
		internal RasConfigurationControl RootControl;
		
		private bool contentLoaded;
		
		private IRasHelper rasHelper;
		
		public RasConfigurationControl()
		{
			this.InitializeComponent();
			this.SetRasHelper(DashBoard.Core.Factory.Instance.Helpers.CreateRasHelper());
		}
		
		public static readonly DependencyProperty RasPropertiesProperty = DependencyProperty.Register(LookupTables.y(1411719624), typeof(RasProperties), typeof(RasConfigurationControl), new UIPropertyMetadata((PropertyChangedCallback)null));
		
		public static readonly DependencyProperty RasConfigurationProperty = DependencyProperty.Register(LookupTables.y(1411719676), typeof(IRasConfiguration), typeof(RasConfigurationControl), new UIPropertyMetadata(null, new PropertyChangedCallback(RasConfigurationControl.OnRasConfigurationChanged)));
		
		public static readonly DependencyProperty CurrentDongleProperty = DependencyProperty.Register(LookupTables.y(1411719651), typeof(CompositeDevice), typeof(RasConfigurationControl), new UIPropertyMetadata(null, new PropertyChangedCallback(RasConfigurationControl.OnCurrentDongleChanged)));
		
		public static readonly DependencyProperty IsValidProperty = DependencyProperty.Register(LookupTables.y(1411719575), typeof(bool), typeof(RasConfigurationControl), new UIPropertyMetadata(true));
		
		public static readonly DependencyProperty DongleServiceProperty = DependencyProperty.Register(LookupTables.y(1411719557), typeof(IDongleService), typeof(RasConfigurationControl), new UIPropertyMetadata((PropertyChangedCallback)null));
		
		public static readonly DependencyProperty SettingsProperty = DependencyProperty.Register(LookupTables.y(1411719593), typeof(UserSettings), typeof(RasConfigurationControl), new PropertyMetadata((PropertyChangedCallback)null));
		
		private IRasHelper GetRasHelper()
		{
			return this.rasHelper;
		}
		
		private void SetRasHelper(IRasHelper helper)
		{
			this.rasHelper = helper;
		}
		
		public IDongleService DongleService
		{
			get
			{
				return (IDongleService)base.GetValue(RasConfigurationControl.DongleServiceProperty);
			}
			set
			{
				base.SetValue(RasConfigurationControl.DongleServiceProperty, value);
			}
		}
		
		public CompositeDevice CurrentDongle
		{
			get
			{
				return (CompositeDevice)base.GetValue(RasConfigurationControl.CurrentDongleProperty);
			}
			set
			{
				base.SetValue(RasConfigurationControl.CurrentDongleProperty, value);
			}
		}
		
		public IRasConfiguration RasConfiguration
		{
			get
			{
				return (IRasConfiguration)base.GetValue(RasConfigurationControl.RasConfigurationProperty);
			}
			set
			{
				base.SetValue(RasConfigurationControl.RasConfigurationProperty, value);
			}
		}
		
		public RasProperties RasProperties
		{
			get
			{
				return (RasProperties)base.GetValue(RasConfigurationControl.RasPropertiesProperty);
			}
			set
			{
				base.SetValue(RasConfigurationControl.RasPropertiesProperty, value);
			}
		}
		
		public UserSettings Settings
		{
			get
			{
				return (UserSettings)base.GetValue(RasConfigurationControl.SettingsProperty);
			}
			set
			{
				base.SetValue(RasConfigurationControl.SettingsProperty, value);
			}
		}
		
		public bool IsValid
		{
			get
			{
				return (bool)base.GetValue(RasConfigurationControl.IsValidProperty);
			}
			set
			{
				base.SetValue(RasConfigurationControl.IsValidProperty, value);
			}
		}
		
		private static void OnRasConfigurationChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
		{
			RasConfigurationControl rasConfigurationControl = dependencyObject as RasConfigurationControl;
			if (rasConfigurationControl != null)
			{
				rasConfigurationControl.LoadRasProperties();
			}
		}
		
		private static void OnCurrentDongleChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
		{
			RasConfigurationControl rasConfigurationControl = dependencyObject as RasConfigurationControl;
			if (rasConfigurationControl == null)
			{
				return;
			}
			rasConfigurationControl.LoadRasProperties();
		}
		
		private void LoadRasProperties()
		{
			if (this.RasConfiguration == null)
			{
				this.RasProperties = null;
				return;
			}
			this.RasProperties = this.GetRasHelper().GetConnectionProperties(this.RasConfiguration.MobileConnectivityName);
			if (this.RasProperties == null)
			{
				this.RasProperties = new RasProperties();
				this.RasProperties.Name = this.RasConfiguration.MobileConnectivityName;
				this.RasProperties.PhoneNumber = this.RasConfiguration.DialNumber;
			}
		}
		
		private bool HasAuthenticationProtocol()
		{
			return this.RasProperties != null && (this.RasProperties.IsChap || this.RasProperties.IsMsChapV2 || this.RasProperties.IsPap);
		}
		
		private void SaveCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = (this.RasConfiguration != null && this.HasAuthenticationProtocol() && this.RasProperties.Networking.IsValid);
			e.Handled = true;
		}
		
		private void SaveExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			if (this.GetRasHelper().SetConnectionProperties(this.RasProperties))
			{
				this.DongleService.UpdateConnectionProperties(this.RasProperties, false);
			}
			else
			{
				TraceWriter.WriteLine(TraceWriterLevel.Error, DiagnosticSwitches.Ras, LookupTables.y(1411719516));
			}
			e.Handled = true;
		}
		
		private void ReloadCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = (this.RasConfiguration != null);
			e.Handled = true;
		}
		
		private void ReloadExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			this.LoadRasProperties();
			e.Handled = true;
		}
		
		private void CredentialsCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = (this.RasProperties != null && this.RasProperties.DialProperties != null);
			e.Handled = true;
		}
		
		private void CredentialsExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			ILoginWindow loginWindow = DashBoard.Core.Factory.Instance.WindowsFactory.CreateLoginWindow();
			loginWindow.Username = this.RasProperties.DialProperties.UserName;
			if (loginWindow.ShowModal())
			{
				this.RasProperties.DialProperties.UserName = loginWindow.Username;
				this.RasProperties.DialProperties.Password = loginWindow.Password;
				this.GetRasHelper().SetRasCredentials(this.RasProperties);
				this.DongleService.UpdateConnectionProperties(this.RasProperties, true);
			}
			e.Handled = true;
		}
		
		[DebuggerNonUserCode]
		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		public void InitializeComponent()
		{
			if (this.contentLoaded)
			{
				return;
			}
			this.contentLoaded = true;
			Uri resourceLocator = new Uri(LookupTables.y(1411719530), UriKind.Relative);
			Application.LoadComponent(this, resourceLocator);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerNonUserCode]
		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		void IComponentConnector.Connect(int connectionId, object target)
		{
			int num = connectionId;
			switch (num)
			{
			case 1:
				this.RootControl = (RasConfigurationControl)target;
				return;
			case 2:
				((CommandBinding)target).CanExecute += new CanExecuteRoutedEventHandler(this.SaveCanExecute);
				((CommandBinding)target).Executed += new ExecutedRoutedEventHandler(this.SaveExecuted);
				return;
			case 3:
				((CommandBinding)target).CanExecute += new CanExecuteRoutedEventHandler(this.ReloadCanExecute);
				((CommandBinding)target).Executed += new ExecutedRoutedEventHandler(this.ReloadExecuted);
				return;
			case 4:
				((CommandBinding)target).CanExecute += new CanExecuteRoutedEventHandler(this.CredentialsCanExecute);
				((CommandBinding)target).Executed += new ExecutedRoutedEventHandler(this.CredentialsExecuted);
				return;
			}
			this.contentLoaded = true;
		}
	}
}
namespace DORLATO.Dashboard.Plugins.RasConfiguration.Properties
{
	[GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
	internal sealed class GlobalSettings : ApplicationSettingsBase
	{
		public GlobalSettings()
		{
		}
		
		private static GlobalSettings defaultInstance = ((GlobalSettings)SettingsBase.Synchronized(new GlobalSettings()));
		
		public static GlobalSettings Default
		{
			get
			{
				return GlobalSettings.defaultInstance;
			}
		}
		
		[ApplicationScopedSetting]
		[DefaultSettingValue("RasConfiguration")]
		[DebuggerNonUserCode]
		public string RasConfigurationName
		{
			get
			{
				return (string)this[LookupTables.y(1411720051)];
			}
		}
		
		[DebuggerNonUserCode]
		[ApplicationScopedSetting]
		[DefaultSettingValue("True")]
		public bool IsEnabled
		{
			get
			{
				return (bool)this[LookupTables.y(1411719966)];
			}
		}
	}
}
namespace DORLATO.Dashboard.Plugins.RasConfiguration
{
	public class RasConfigurationPlugin : Dashboard.Core.Library.Plugin
	{
		public RasConfigurationPlugin()
		{
			DashBoard.Core.Factory.Instance.CoreUI.UICultureHelper.TryRegister(RasConfigurationRes.ResourceManager, GlobalSettings.Default.RasConfigurationName);
			base.GroupName = Dashboard.Settings.ApplicationScope.PluginsGroups.Default.MainConfiguration;
			base.SupportedOperators.Add(LookupTables.y(1411719950));
		}
		
		public override string FriendlyName
		{
			get
			{
				return LookupTables.y(1411719676);
			}
		}
		
		protected override bool IsEnabled
		{
			get
			{
				return GlobalSettings.Default.IsEnabled;
			}
		}
		
		public override void Initialize()
		{
			if (base.Extension == null)
			{
				base.PluginHelper.TaskManager.InvokeInUI(new Dashboard.Core.Common.Procedure(this.BuildExtension));
			}
		}
		
		protected override void OnPluginStarted()
		{
		}
		
		protected override void OnPluginSuspended()
		{
		}
		
		protected override void OnPluginStopped()
		{
		}
		
		private void BuildExtension()
		{
			RasConfigurationControl element = this.CreateControl();
			CultureAwareLabel header = new CultureAwareLabel
			{
				ResourceFile = GlobalSettings.Default.RasConfigurationName,
				ResourceKey = LookupTables.y(1411719328)
			};
			TabItem tabItem = new TabItem();
			tabItem.Header = header;
			tabItem.Content = element;
			base.Extension = tabItem;
		}
		
		private RasConfigurationControl CreateControl()
		{
			RasConfigurationControl rasConfigurationControl = new RasConfigurationControl();
			rasConfigurationControl.Settings = base.PluginHelper.Services.UserSettings;
			Binding binding = new Binding();
			binding.Source = base.PluginHelper.Services;
			binding.Path = new PropertyPath(LookupTables.y(1411719557), new object[0]);
			Binding binding2 = new Binding();
			binding2.Source = base.PluginHelper.Services.OperatorConfigurationService;
			binding2.Path = new PropertyPath(LookupTables.y(1411719992), new object[0]);
			Binding binding3 = new Binding();
			binding3.Source = base.PluginHelper.Services.DongleService;
			binding3.Path = new PropertyPath(LookupTables.y(1411719651), new object[0]);
			rasConfigurationControl.SetBinding(RasConfigurationControl.RasConfigurationProperty, binding2);
			rasConfigurationControl.SetBinding(RasConfigurationControl.CurrentDongleProperty, binding3);
			rasConfigurationControl.SetBinding(RasConfigurationControl.DongleServiceProperty, binding);
			return rasConfigurationControl;
		}
	}
}
