/*
 * A WPF user control that applies a chosen SettingsStore when the Optimize command runs, first to
 * the dashboard user settings and then to the registry. For each setting it reads the current
 * value, and writes or deletes only where that value differs. It raises a change or error event
 * and records the old value in a backup store. Status moves from Start through Progress to End,
 * Errors collects the exceptions of the latest run, and a non-empty backup is appended to
 * BackupStores.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Collections.ObjectModel;
using DORLATO.DashBoard.Optimizer.Properties;

namespace DORLATO.DashBoard.Optimizer
{
    /// <summary>
    /// Interaction logic for SettingsStoresControl.xaml
    /// </summary>
    public partial class SettingsStoresControl : UserControl
    {
        public SettingsStoresControl()
        {
            InitializeComponent();
            // Errors gets its own collection per instance because the dependency property default
            // is null, and OnStart clears it without a null check.
            Errors = new ObservableCollection<Exception>();
        }

        private void Optimize_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The command is enabled whenever a parameter is present, even if it is not a
            // SettingsStore; Executed then ignores it.
            e.CanExecute = e.Parameter != null;
            e.Handled = true;
        }

        private void Optimize_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var store = e.Parameter as SettingsStore;

            if (store != null)
                ApplyStore(store);

            e.Handled = true;
        }

        /// <summary>
        /// Defaults to Nothing until the first run.
        /// </summary>
        public static readonly DependencyProperty StatusProperty =
                DependencyProperty.Register("Status",
                                            typeof(OperationStatus),
                                            typeof(SettingsStoresControl),
                                            new UIPropertyMetadata(OperationStatus.Nothing));

        public OperationStatus Status
        {
            get { return (OperationStatus)GetValue(StatusProperty); }
            set { SetValue(StatusProperty, value); }
        }

        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text",
                                        typeof(string),
                                        typeof(SettingsStoresControl),
                                        new UIPropertyMetadata(null));

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public static readonly DependencyProperty StoresProperty =
            DependencyProperty.Register("Stores",
                                        typeof(IList<SettingsStore>),
                                        typeof(SettingsStoresControl),
                                        new UIPropertyMetadata(null));

        public IList<SettingsStore> Stores
        {
            get { return (IList<SettingsStore>)GetValue(StoresProperty); }
            set { SetValue(StoresProperty, value); }
        }

        public static readonly DependencyProperty BackupStoresProperty =
            DependencyProperty.Register("BackupStores",
                                        typeof(IList<SettingsStore>),
                                        typeof(SettingsStoresControl),
                                        new UIPropertyMetadata(null));

        public IList<SettingsStore> BackupStores
        {
            get { return (IList<SettingsStore>)GetValue(BackupStoresProperty); }
            set { SetValue(BackupStoresProperty, value); }
        }

        /// <summary>
        /// A plain property, not a dependency property, so it cannot be a binding target; it names
        /// each backup store.
        /// </summary>
        public string BackupName { get; set; }

        public static readonly DependencyProperty ErrorsProperty =
            DependencyProperty.Register("Errors",
                                        typeof(IList<Exception>),
                                        typeof(SettingsStoresControl),
                                        new UIPropertyMetadata(null));

        public IList<Exception> Errors
        {
            get { return (IList<Exception>)GetValue(ErrorsProperty); }
            set { SetValue(ErrorsProperty, value); }
        }

        private void ApplyStore(SettingsStore store)
        {
            var registryService = new RegistrySettingsService();
            var dashBoardUserService = new DashBoardUserSettingsService();
            // A backup is built only when BackupStores is set; otherwise the null lists tell the
            // generic ApplyStore to skip recording old values.
            var backup = BackupStores != null ? new SettingsStore() { Name = this.BackupName } : null;
            var dashBoardBackup = backup != null ? backup.DashBoard : null;
            var registryBackup = backup != null ? backup.Registry : null;

            OnStart();
            try
            {
                ApplyStore(store.DashBoard, dashBoardUserService, dashBoardBackup,
                    DashBoardUserSettingChanges, DashBoardUserSettingError);
                ApplyStore(store.Registry, registryService, registryBackup,
                    RegistrySettingChanges, RegistrySettingError); 
                // A backup is kept only if at least one setting actually changed, so runs that
                // change nothing add no empty entry.
                if (backup != null)
                {
                    if ((backup.DashBoard.Count > 0) || (backup.Registry.Count > 0))
                        BackupStores.Add(backup);
                }
            }
            finally
            {
                // OnEnd runs in finally so that Status reaches End and End fires even if applying
                // throws.
                OnEnd();
            }
        }

        /// <summary>
        /// Brackets the loop with the helper's Start and Stop. Each setting's failure is caught and
        /// reported, so one bad setting does not stop the rest.
        /// </summary>
        private void ApplyStore<T>(IList<Setting<T>> store, SettingsUpdaterService<T> dbService, IList<Setting<T>> backup,
            EventHandler<SettingAction<T>> changeEvent, EventHandler<ErrorSettingAction<T>> errorEvent)
        {
            dbService.Helper.Start();

            foreach (var setting in store)
            {
                T oldValue;

                try
                {
                    // CanChange fills oldValue with the value read before the change, and that
                    // value becomes the backup; unchanged settings are reported as Nothing.
                    if (dbService.CanChange(setting, out oldValue))
                    {
                        var action = dbService.Change(setting);
                        OnChange(changeEvent, action, setting);
                        if (backup != null)
                            AddSetting(backup, setting, oldValue);
                    }
                    else
                        OnChange(changeEvent, PersistanceAction.Nothing, setting);
                }
                catch (Exception ex)
                {
                    OnChangeError(errorEvent, PersistanceAction.Error, setting, ex);
                }
            }

            dbService.Helper.Stop();
        }

        private void AddSetting<T>(IList<Setting<T>> store, Setting<T> setting, T oldValue)
        {
            // Creates the backup with the same runtime type as the setting, so a derived Setting
            // class is kept; this needs a public parameterless constructor.
            var backup = (Setting<T>)Activator.CreateInstance(setting.GetType());
            backup.Path = setting.Path;
            backup.Name = setting.Name;
            backup.Value = oldValue;

            store.Add(backup);
        }

        public event EventHandler Start;
        public event EventHandler<SettingAction<DashBoardUserValue>> DashBoardUserSettingChanges;
        public event EventHandler<ErrorSettingAction<DashBoardUserValue>> DashBoardUserSettingError;
        public event EventHandler<SettingAction<RegistryValue>> RegistrySettingChanges;
        public event EventHandler<ErrorSettingAction<RegistryValue>> RegistrySettingError;
        public event EventHandler End;

        private void OnStart()
        {
            this.Status = OperationStatus.Start;
            // Clearing here means Errors holds only the exceptions of the current run.
            Errors.Clear();

            if (Start != null)
                Start(this, EventArgs.Empty);
        }

        private void OnEnd()
        {
            this.Status = OperationStatus.End;

            if (End != null)
                End(this, EventArgs.Empty);
        }

        /// <summary>
        /// Calls the handler only when there are subscribers; the action tells them whether the
        /// setting was set, deleted or left unchanged.
        /// </summary>
        private void OnChange<T>(EventHandler<SettingAction<T>> @event, PersistanceAction action, Setting<T> setting)
        {
            // Every reported setting, including unchanged ones, sets Status to Progress.
            Status = OperationStatus.Progress;

            if (@event != null)
                @event(this, new SettingAction<T> { Action = action, Setting = setting });
        }

        private void OnChangeError<T>(EventHandler<ErrorSettingAction<T>> @event, PersistanceAction action, Setting<T> setting, Exception exception)
        {
            Status = OperationStatus.Progress;

            // The exception is recorded in Errors before the error event is raised.
            Errors.Add(exception);

            if (@event != null)
                @event(this, new ErrorSettingAction<T> { Action = action, Setting = setting, Error = exception });
        }
    }
}
