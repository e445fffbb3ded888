/*
 * Main window that keeps two collections of settings stores, optimisations and backups, each
 * persisted as XML in its own file, and logs what the optimisation control reports. The
 * constructor loads both files and falls back to a built-in default optimisation store. It then
 * subscribes to CollectionChanged, so every add, remove or replace rewrites the whole collection
 * to its file. Control events are formatted into lines and passed to TraceAction, which writes
 * them to the trace and to the Actions collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Microsoft.Win32;

namespace DORLATO.DashBoard.Optimizer
{
	/// <summary>
	/// Interaction logic for MainWindow.xaml
	/// </summary>
	public partial class MainWindow
	{
		public static readonly System.Windows.DependencyProperty ActionsProperty = System.Windows.DependencyProperty.Register("Actions", typeof(System.Collections.ObjectModel.ObservableCollection<string>), typeof(MainWindow), new System.Windows.UIPropertyMetadata(null));

		public static readonly System.Windows.DependencyProperty BackupsProperty = System.Windows.DependencyProperty.Register("Backups", typeof(System.Collections.ObjectModel.ObservableCollection<DORLATO.DashBoard.Optimizer.SettingsStore>), typeof(MainWindow), new System.Windows.UIPropertyMetadata(null));

		public static readonly System.Windows.DependencyProperty OptimisationsProperty = System.Windows.DependencyProperty.Register("Optimisations", typeof(System.Collections.Generic.IList<DORLATO.DashBoard.Optimizer.SettingsStore>), typeof(MainWindow), new System.Windows.UIPropertyMetadata(null));

		public string OptimisationsFilePath { get; set; }
		public string BackupsFilePath { get; set; }

		public System.Collections.ObjectModel.ObservableCollection<SettingsStore> Optimisations { get { return (System.Collections.ObjectModel.ObservableCollection<SettingsStore>)GetValue(OptimisationsProperty); } set { SetValue(OptimisationsProperty, value); } }

		public ObservableCollection<SettingsStore> Backups { get { return (ObservableCollection<SettingsStore>)GetValue(BackupsProperty); } set { SetValue(BackupsProperty, value); } }

		public System.Collections.Generic.IList<string> Actions { get { return (System.Collections.Generic.IList<string>)GetValue(ActionsProperty); } set { SetValue(ActionsProperty, value); } }

		public MainWindow()
		{
			InitializeComponent();

			Actions = new ObservableCollection<string>();

			OptimisationsFilePath = Properties.Settings.Default.OptimisationsFile;
			// Backups go under the user's local application data folder, while optimisations use
			// the configured path as given.
			BackupsFilePath = GetBackupFilePath();
			Optimisations = LoadOptimisations();
			Backups = Load(BackupsFilePath);

			// The handlers are attached after loading, so the default store added in
			// LoadOptimisations is not saved until the collection next changes.
			Optimisations.CollectionChanged += Optimisations_CollectionChanged;
			Backups.CollectionChanged += Backups_CollectionChanged;
		}

		private static string GetBackupFilePath()
		{
			string localAppdata = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
			string accountDir = Path.Combine(localAppdata, @"DORLATO\DashBoard.Optimizer");
			string backupFilePath = Path.Combine(accountDir, Properties.Settings.Default.BackupsFile);
			return backupFilePath;
		}

		private ObservableCollection<SettingsStore> LoadOptimisations()
		{
			var optimizations = Load(OptimisationsFilePath);

			// An empty result covers both a missing and an unreadable file; in either case a
			// default store is built from OptimizedSettings.
			if (optimizations.Count == 0)
			{
				var store = new SettingsStore { Name = "Optimisations XP" };
				store.DashBoard.AddRange(OptimizedSettings.DashBoardValues);
				store.Registry.AddRange(OptimizedSettings.RegistryValues);
				optimizations.Add(store);
			}

			return optimizations;
		}

		private void Optimisations_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{

			Save(OptimisationsFilePath, Optimisations);
		}

		private void Backups_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			Save(BackupsFilePath, Backups);
		}

		/// <summary>
		/// Any exception, such as a missing file or malformed XML, yields an empty collection, and
		/// the next save then overwrites that file.
		/// </summary>
		private ObservableCollection<SettingsStore> Load(string fileName)
		{
			var serializer = new XmlSerializer(typeof(ObservableCollection<SettingsStore>));

			try
			{
				using (var fileStream = File.Open(fileName, FileMode.Open))
					return (ObservableCollection<SettingsStore>)serializer.Deserialize(fileStream);
			}
			catch
			{
				return new ObservableCollection<SettingsStore>();
			}
		}

		private void Save(string fileName, IList<SettingsStore> stores)
		{
			// GetFullPath resolves a relative name, like the default Optimisations.xml, against
			// the current directory; CreateDirectory makes any missing folders and does nothing if
			// they already exist.
			string file = Path.GetFullPath(fileName);
			string dir = Path.GetDirectoryName(file);
			Directory.CreateDirectory(dir);

			// The serializer is built for the runtime type, which for both callers is the
			// ObservableCollection type that Load deserializes.
			var serializer = new XmlSerializer(stores.GetType());
			// FileMode.Create truncates an existing file, so each save fully replaces the previous
			// contents.
			using (var fileStream = File.Open(file, FileMode.Create))
				serializer.Serialize(fileStream, stores);
		}

		private void optimisationControl_Start(object sender, EventArgs e)
		{
			TraceAction("Start");
		}

		private void optimisationControl_DashBoardUserSettingChanges(object sender, SettingAction<DashBoardUserValue> e)
		{
			string value;
			// A setting without a Value, such as one built by AddDeleteValue, is logged as (null).
			if (e.Setting.Value != null)
				value = ToString(e.Setting.Value.CurrentValue);
			else
				value = "(null)";

			string str = string.Format("  Action = {0} | {1} : {2}", e.Action, e.Setting.Name, value);
			TraceAction(str);
		}

		private void optimisationControl_RegistrySettingChanges(object sender, SettingAction<RegistryValue> e)
		{
			string value;
			if (e.Setting.Value != null)
				value = ToString(e.Setting.Value.CurrentValue);
			else
				value = "(null)";

			string str = string.Format("  Action = {0} | {1} : {2}", e.Action, e.Setting.Name, value);
			TraceAction(str);
		}

		private void optimisationControl_DashBoardUserSettingError(object sender, ErrorSettingAction<DashBoardUserValue> e)
		{
			string str = string.Format("  Action = {0} | {1} : {2}", e.Action, e.Setting.Name, e.Error.Message);
			TraceAction(str);
		}

		private void optimisationControl_RegistrySettingError(object sender, ErrorSettingAction<RegistryValue> e)
		{
			string str = string.Format("  Action = {0} | {1} : {2}", e.Action, e.Setting.Name, e.Error.Message);
			TraceAction(str); 
		}

		private void optimisationControl_End(object sender, EventArgs e)
		{
			TraceAction("End");
		}

		/// <summary>
		/// Formats values for the log: a string array {"a","b"} becomes { "a" ; "b"}, bytes
		/// {0x0A,0xFF} become 0A-FF, and anything else goes through Convert.ToString.
		/// </summary>
		private string ToString(object o)
		{
			string[] array = o as string[];
			if (array != null)
				return "{ \"" + string.Join("\" ; \"", array) + "\"}";

			byte[] bytes = o as byte[];
			if (bytes != null)
				return BitConverter.ToString(bytes);

			return Convert.ToString(o);
		}

		/// <summary>
		/// Every logged line goes both to TraceWriter and to the Actions collection.
		/// </summary>
		private void TraceAction(string action)
		{
			TraceWriter.WriteLine(action);
			Actions.Add(action);
		}
	}
}
