/*
 * Holds the interop object, an optional connection handle and the callback passed to native code,
 * and raises ConnectionStateChanged for the helper that owns it. The constructor caches the native
 * callback delegate and subscribes to system power-mode changes.
 */
using System;
using System.Collections.Concurrent;
using System.Security.Principal;
using Microsoft.Win32;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.DashBoard.Core.EventArguments;
using DORLATO.Dashboard.Plugins.Mobile.Gobi.CommandsHelpers.Interop;

namespace DORLATO
{
    /// <summary>
    /// Implements the NDIS Interop API calls.
    /// </summary>
    // Class NdisInteropState
	internal sealed partial class NdisInteropState
    {
        #region --- Fields ---

        private readonly NdisConnectionCallback _NativeConnectionStateCallback;

        #endregion

        #region --- Events ---

        public event EventHandler<ElementEventArgs<ConnectionStatus>> ConnectionStateChanged;

        #endregion

        public NdisInteropState()
        {
            // The readonly field keeps the delegate referenced for the object's lifetime, so
            // native code that holds it does not call a collected delegate.
            _NativeConnectionStateCallback = _NativeConnectionStateChanged;

            SystemEvents.PowerModeChanged += _SystemEvents_PowerModeChanged;
        }
    }

    // Class NdisInteropState
    internal sealed partial class NdisInteropState
    {
        #region --- Fields ---

        INdisInterop _InteropHelper;
        uint? _connectionHandler;

        #endregion
	}
}
