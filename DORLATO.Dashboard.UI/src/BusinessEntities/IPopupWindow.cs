/*
 * Abstracts a popup window so positioning and behaviour code can move, size, pin, open and close
 * it, and react to its lifecycle and mouse events, without depending on the window class.
 */
using System;
using DORLATO.Dashboard.Core.Interfaces;
using System.Windows.Input;

namespace DORLATO.Dashboard.UI.BusinessEntities
{
    public interface IPopupWindow : IWindowIdentifier
    {
        double Top { get; set; }
        double Left { get; set; }
        double Width { get; set; }
        double Height { get; set; }
        double ActualWidth { get; }
        double ActualHeight { get; }

        bool Result { get; set; }

        bool IsMouseOver { get; }
        bool IsPinned { get; set; }
        bool CanPin { get; set; }

        bool IsOpen { get; set; }
        object PopupContent { get; set; }

        event EventHandler IsPinnedChanged;
        event EventHandler Opened;
        event EventHandler Closed;
        event MouseEventHandler MouseLeave;

        /// <summary>
        /// Asks for the popup to be placed again at a freshly computed position.
        /// </summary>
        void GetNewPosition();
        void Close();
    }
}
