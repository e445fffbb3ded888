/*
 * Each of the five events has a matching On method that takes the same IWindowIdentifier the event
 * carries, so windows and popups report themselves by passing their own identifier.
 */
namespace DORLATO.Dashboard.Core.Interfaces
{
    using System;

    using EventArguments;
    using DORLATO.DashBoard.Core.EventArguments;

    /// <summary>
    /// Relays show, close and pin notifications from windows to the event subscribers.
    /// </summary>
    public interface INotificationWindowsService : IService
    {
        event EventHandler<ElementEventArgs<IWindowIdentifier>> WindowShown;
        event EventHandler<ElementEventArgs<IWindowIdentifier>> WindowClosed;
        event EventHandler<ElementEventArgs<IWindowIdentifier>> PopupShown;
        event EventHandler<ElementEventArgs<IWindowIdentifier>> PopupClosed;
        /// <summary>
        /// Only popups have a pinned event; windows report just being shown and closed.
        /// </summary>
        event EventHandler<ElementEventArgs<IWindowIdentifier>> PopupPinned;

        void OnWindowShown(IWindowIdentifier sender);

        void OnWindowClosed(IWindowIdentifier sender);

        void OnPopupShown(IWindowIdentifier sender);

        void OnPopupClosed(IWindowIdentifier sender);

        void OnPopupPinned(IWindowIdentifier sender);
    }
}
