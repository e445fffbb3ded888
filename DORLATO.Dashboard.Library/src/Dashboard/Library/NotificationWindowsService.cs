/*
 * Relays window and popup lifecycle notifications without keeping any state. A caller reports a
 * show, close or pin through the matching On method. That method wraps the identifier in
 * ElementEventArgs and raises the matching event, with this service as sender. Nothing happens
 * when no handler is attached.
 */
using System;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Library;
using DORLATO.DashBoard.Core.EventArguments;

namespace DORLATO.Dashboard.Library;
public class NotificationWindowsService : MinimalService, INotificationWindowsService
{
    public NotificationWindowsService()
    {
    }
    /// <summary>
    /// The display name is looked up through StringResolver by a numeric key.
    /// </summary>
    public override string FriendlyName => StringResolver.GetString(-940375599);
    public event EventHandler<ElementEventArgs<IWindowIdentifier>> WindowShown;
    public event EventHandler<ElementEventArgs<IWindowIdentifier>> WindowClosed;
    public event EventHandler<ElementEventArgs<IWindowIdentifier>> PopupShown;
    public event EventHandler<ElementEventArgs<IWindowIdentifier>> PopupClosed;
    public event EventHandler<ElementEventArgs<IWindowIdentifier>> PopupPinned;

    public void OnWindowShown(IWindowIdentifier window)
    {
        // The null-conditional invoke reads the delegate once, so a handler that unsubscribes
        // concurrently cannot cause a null reference here.
        WindowShown?.Invoke(this, new ElementEventArgs<IWindowIdentifier>(window));
    }
    public void OnWindowClosed(IWindowIdentifier window)
    {
        WindowClosed?.Invoke(this, new ElementEventArgs<IWindowIdentifier>(window));
    }
    public void OnPopupShown(IWindowIdentifier popup)
    {
        PopupShown?.Invoke(this, new ElementEventArgs<IWindowIdentifier>(popup));
    }
    public void OnPopupClosed(IWindowIdentifier popup)
    {
        PopupClosed?.Invoke(this, new ElementEventArgs<IWindowIdentifier>(popup));
    }
    public void OnPopupPinned(IWindowIdentifier popup)
    {
        PopupPinned?.Invoke(this, new ElementEventArgs<IWindowIdentifier>(popup));
    }
}
