/*
 * Receives the ZTE API's event notifications through ICallBack.Fire_Result. Connection-state
 * events are sent to the subscribers kept in the Handlers part, and every other event is only
 * traced.
 */
using BradaBex;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.DashBoard.Core.EventArguments;
using DORLATO.Dashboard.Core.Library;
using DORLATO.Dashboard.Plugins.Mobile.Generic;
using System;

namespace DORLATO
{
    /// <summary>
    /// ZTE API specific implementation of the NDIS Callback.
    /// </summary>
    internal sealed partial class NdisCallback : ICallBack
    {
        #region Fields

        /// <summary>
        /// Null until AddEventHandler is called, and changed only by AddEventHandler and
        /// RemoveEventHandler.
        /// </summary>
        private EventHandler<ElementEventArgs<ConnectionStatus>> ConnectionStateChangedHandler;

        #endregion

        #region ICallBack Members

        /// <summary>
        /// Fires the result.
        /// </summary>
        /// <param name="ndisStatus">The NDIS status.</param>
        /// <param name="errorCode">The error code.</param>
        /// <param name="ptrData">The PTR data.</param>
        public void Fire_Result(int ndisStatus, uint errorCode, ref byte ptrData)
        {
            try
            {
                // Casting an int to an enum never fails, so unknown codes fall through to the
                // default branch.
                ModemEvent status = (ModemEvent)ndisStatus;

                switch (status)
                {
                    case ModemEvent.CONSTATE_EVENT:
                        // The first data byte is passed by value, and it is the state digit.
                        InvokeConnectionStateChangedHandlers(ptrData);
                        break;

                    default:
                        InvokeHandlers(status, ref ptrData, errorCode);
                        break;
                }
            }
            catch(Exception ex)
            {
                // The exception is traced at Critical level and swallowed, so no failure in a
                // handler or conversion reaches the native caller.
                TraceWriter.WriteException(TraceWriterLevel.Critical, DiagnosticSwitches.Ndis, ex);
            }
        }
        #endregion
    }
}
