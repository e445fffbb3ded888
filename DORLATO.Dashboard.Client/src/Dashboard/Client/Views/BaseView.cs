/*
 * Base class for dashboard views that reacts to changes of its Services and SettingsHelper
 * dependency properties and opens SMS panes. Replacing Services unregisters the plugins listener
 * for the old value and, on a background task, registers it for the editor-template plugin group,
 * whose resource dictionaries are merged into or removed from the application resources on the UI
 * thread. The SMS helpers read the current SIM repository and the chat-view setting to choose how
 * the pane opens. Disposal clears both properties and disposes the listener.
 */
using DORLATO.Dashboard.Client.Interfaces;
using DORLATO.Dashboard.Client.Controls.SmsControls;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.Collections;
using DORLATO.Dashboard.Core.BusinessEntities.ServicesBar;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Settings.ApplicationScope;
using DORLATO.Dashboard.UI.Controls;
using System;
using System.Windows;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace DORLATO.Dashboard.Client.Views
{
    public class BaseView : TSUserControl, IMainView, IDisposable
    {
        /// <summary>
        /// Its callback forwards to the virtual OnSettingsHelperChanged, which is empty here so
        /// derived views can override it.
        /// </summary>
        public static readonly DependencyProperty SettingsHelperProperty = DependencyProperty.Register("SettingsHelper", typeof(ISettingsHelper), typeof(BaseView), new PropertyMetadata(null, SettingsHelperChanged));
        public static readonly DependencyProperty ServicesProperty = DependencyProperty.Register("Services", typeof(IServices), typeof(BaseView), new UIPropertyMetadata(null, ServicesChanged));

        # region Properties

        public IServices Services
        {
            get { return (IServices)GetValue(ServicesProperty); }
            set { SetValue(ServicesProperty, value); }
        }

        public ISettingsHelper SettingsHelper
        {
            get { return (ISettingsHelper)GetValue(SettingsHelperProperty); }
            set { SetValue(SettingsHelperProperty, value); }
        }

        /// <summary>
        /// Null when the factory had no library at construction time; every use in this class
        /// checks for null first.
        /// </summary>
        protected IPluginsListener<ResourceDictionary> PluginsListener
        {
            get;
            set;
        }

        #endregion

        # region Constructor

        public BaseView()
        {
            if (Factory.Instance.Library != null)
            {
                this.PluginsListener = Factory.Instance.Library.CreatePluginsListener<ResourceDictionary>();
            }
        }

        /// <summary>
        /// Passes false, so the finalizer thread never touches the dependency properties or the
        /// listener.
        /// </summary>
        ~BaseView()
        {
            this.Dispose(false);
        }
        #endregion

        # region Events

        /// <summary>
        /// Static callback required by the metadata; it forwards old and new values to the
        /// instance's virtual handler and ignores senders that are not a BaseView.
        /// </summary>
        private static void ServicesChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            BaseView view = sender as BaseView;

            if (view != null)
            {
                view.OnServicesChanged(e.OldValue as IServices, e.NewValue as IServices);
            }
        }

        private static void SettingsHelperChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            BaseView view = sender as BaseView;

            if (view != null)
            {
                view.OnSettingsHelperChanged(e.OldValue as ISettingsHelper, e.NewValue as ISettingsHelper);
            }
        }

        /// <summary>
        /// Old value first, then new: replacing services unregisters the listener before
        /// registering it again, while setting null only unregisters.
        /// </summary>
        protected virtual void OnServicesChanged(IServices oldValue, IServices newValue)
        {
            if (oldValue != null)
            {
                this.RemoveEventsNotifications(oldValue);
            }

            if (newValue != null)
            {
                this.ListenEvents(newValue);
            }
        }

        protected virtual void OnSettingsHelperChanged(ISettingsHelper oldValue, ISettingsHelper newValue)
        {
        }

        protected virtual void ListenEvents(IServices services)
        {
            if (this.PluginsListener != null)
            {
                this.InitializePlugins(this.PluginsListener);
            }
        }

        protected virtual void RemoveEventsNotifications(IServices services)
        {
            if (this.PluginsListener != null)
            {
                this.PluginsListener.Unregister();
            }
        }

        /// <summary>
        /// Registration runs on a background task and may finish after this method returns; the add
        /// and remove callbacks marshal back to the UI thread.
        /// </summary>
        private void InitializePlugins(IPluginsListener<ResourceDictionary> pluginsListener)
        {
            TaskManager.ExecuteBackground(delegate
                {
                    pluginsListener.Register(PluginsGroups.Default.EditorTemplate, AddTemplatesPlugin, RemoveTemplatesPlugin);

                });
        }

        /// <summary>
        /// Application resources must be changed on the UI thread, hence the merge is wrapped in
        /// InvokeInUI.
        /// </summary>
        private static void AddTemplatesPlugin(ResourceDictionary resourceDictionary)
        {
            TaskManager.InvokeInUI(delegate
            {
                System.Windows.Application.Current.Resources.MergedDictionaries.Add(resourceDictionary);
            });
        }

        /// <summary>
        /// Returns the result of MergedDictionaries.Remove, which is false when the dictionary was
        /// not merged.
        /// </summary>
        private static bool RemoveTemplatesPlugin(ResourceDictionary resourceDictionary)
        {
            return TaskManager.InvokeInUI<bool>(delegate 
                    { 
                       return System.Windows.Application.Current.Resources.MergedDictionaries.Remove(resourceDictionary); 
                    }
             );
        }
        #endregion 

        /// <summary>
        /// Empty in the base class; derived views override it to respond to a ShowCommandType.
        /// </summary>
        public virtual void Show(ShowCommandType type)
        {
        }

        /// <summary>
        /// Does nothing without a current SIM repository; otherwise opens the first unread inbox
        /// message (null if all are read) either in chat view or in the inbox list, depending on
        /// UseSmsChatView.
        /// </summary>
        protected void ShowInbox(SmsControl smsPane)
        {
            SimRepository rep = Services.DongleService.SimService.SimRepositoriesService.Current;

            if (rep != null)
            {
                ISmsGroup group = rep.SmsStore.Inbox;
                DORLATO.Dashboard.Core.BusinessEntities.Sms firstUnreadSms = GetFirstUnreadSms(group);

                if (this.SettingsHelper.Settings.UseSmsChatView)
                {
                    smsPane.ViewChat(firstUnreadSms);
                }
                else
                {
                    smsPane.ViewSms(group, firstUnreadSms);
                }
            }
        }

        /// <summary>
        /// Returns the first message for which IsUnreadSms holds, or null when TryGetFirst finds
        /// none.
        /// </summary>
        internal static Sms GetFirstUnreadSms(ISmsGroup group)
        {
            Sms sms;

            if (group.SmsCollection.TryGetFirst(IsUnreadSms, out sms))
            {
                return sms;
            }

            return null;
        }

        private static bool IsUnreadSms(Sms sms)
        {
            return !sms.IsRead;
        }

        /// <summary>
        /// Passing null to ViewChat opens the chat view with no preselected message.
        /// </summary>
        protected void ShowWriteSms(SmsControl smsPane)
        {
            SimRepository rep = Services.DongleService.SimService.SimRepositoriesService.Current;

            if (rep != null)
            {
                if (this.SettingsHelper.Settings.UseSmsChatView)
                {
                    smsPane.ViewChat(null);
                }
                else
                {
                    smsPane.ViewNewSms();
                }
            }
        }

        /// <summary>
        /// Clearing Services fires ServicesChanged, which unregisters the plugins listener before
        /// it is disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.Services = null;
                this.SettingsHelper = null;

                if (this.PluginsListener != null)
                {
                    this.PluginsListener.Dispose();
                }
            }
        }

        /// <summary>
        /// Suppressing finalization stops the finalizer from running Dispose(false) after cleanup.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
