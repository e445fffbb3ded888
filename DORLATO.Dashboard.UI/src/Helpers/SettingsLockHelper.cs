/*
 * Provides attached properties that disable, and optionally collapse, a UI element while its named
 * user setting is locked by administrator configuration. Setting LockName subscribes the element
 * to the settings service's SettingsLockedChanged event and evaluates the lock at once. The
 * handler is stored in a private attached property, so a later LockName change can unsubscribe it.
 * Clearing LockName unlocks the element.
 */
using System;
using System.Windows;
using DORLATO.Dashboard.Settings.Helpers;

namespace DORLATO.Dashboard.UI.Helpers
{
    public static class SettingsLockHelper
    {
        /// <summary>
        /// Holds the handler for each element, so OnLockNameChanged can remove exactly the delegate
        /// it added.
        /// </summary>
        static readonly DependencyProperty LockHandlerProperty = DependencyProperty.RegisterAttached("LockHandler", typeof(EventHandler), typeof(UIElement), new PropertyMetadata(null));

        static EventHandler GetLockHandler(DependencyObject obj)
        {
            return (EventHandler)obj.GetValue(LockHandlerProperty);
        }

        static void SetLockHandler(DependencyObject obj, EventHandler value)
        {
            obj.SetValue(LockHandlerProperty, value);
        }

        public static readonly DependencyProperty LockNameProperty =
            DependencyProperty.RegisterAttached("LockName", typeof(string), typeof(SettingsLockHelper), new PropertyMetadata(null, OnLockNameChanged));

        public static string GetLockName(DependencyObject obj)
        {
            return (string)obj.GetValue(LockNameProperty);
        }

        public static void SetLockName(DependencyObject obj, string value)
        {
            obj.SetValue(LockNameProperty, value);
        }

        /// <summary>
        /// This property has no change callback, so a new value is applied only on the next
        /// LockName change or SettingsLockedChanged event.
        /// </summary>
        public static readonly DependencyProperty CollapseOnLockProperty =
            DependencyProperty.RegisterAttached("CollapseOnLock", typeof(bool), typeof(SettingsLockHelper), new PropertyMetadata(false));

        public static bool GetCollapseOnLock(DependencyObject obj)
        {
            return (bool)obj.GetValue(CollapseOnLockProperty);
        }

        public static void SetCollapseOnLock(DependencyObject obj, bool value)
        {
            obj.SetValue(CollapseOnLockProperty, value);
        }

        static void OnLockNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            UIElement uiElement = d as UIElement;
            // With no Library, the property value is stored but nothing is subscribed, locked or
            // unlocked.
            if (uiElement == null || DashBoard.Core.Factory.Instance.Library == null)
                return;

            if (e.OldValue != null)
            {
                var h = GetLockHandler(uiElement);
                DashBoard.Core.Factory.Instance.Library.Services.UserSettings.SettingsLockedChanged -= h;
            }

            string settingName = e.NewValue as string;
            if (settingName != null)
            {
                // The lambda captures the element and the setting name, so the settings service
                // keeps the element referenced until LockName changes.
                EventHandler handler = (object s, EventArgs ee) => UpdateLock(uiElement, settingName);
                DashBoard.Core.Factory.Instance.Library.Services.UserSettings.SettingsLockedChanged += handler;
                SetLockHandler(uiElement, handler);
                UpdateLock(uiElement, settingName);
            }
            else
            {
                bool collapseOnLock = GetCollapseOnLock(uiElement);
                Unlock(uiElement, collapseOnLock);
            }
        }

        static void UpdateLock(UIElement uiElement, string settingName)
        {
            bool collapse = GetCollapseOnLock(uiElement);
            // The first helper that refuses the setting locks the element. The element is unlocked
            // only when all helpers allow the setting, which includes the case of no helpers.
            foreach (AdminConfigurationHelper helper in AdminConfigurationHelper.AdminHelpers)
            {
                if (!helper.CanUpdate(settingName))
                {
                    Lock(uiElement, collapse);
                    return;
                }
            }
            Unlock(uiElement, collapse);
        }

        static void Lock(UIElement uiElement, bool collapse)
        {
            uiElement.IsEnabled = false;
            if (collapse)
                uiElement.Visibility = Visibility.Collapsed;
        }

        static void Unlock(UIElement uiElement, bool show)
        {
            uiElement.IsEnabled = true;
            // The CollapseOnLock flag arrives as show, so only elements that collapse on lock are
            // made visible again; others keep their Visibility.
            if (show)
                uiElement.Visibility = Visibility.Visible;
        }
    }
}
