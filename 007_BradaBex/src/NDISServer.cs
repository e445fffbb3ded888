using System.Runtime.InteropServices;

namespace BradaBex
{
    /// <summary>
    /// Coclass interface of NDISServerClass: its default interface INDISServer (same IID) and its
    /// event source ICallBack.
    /// </summary>
    [ComImport()]
    [Guid("55D20C45-41A8-4E9B-8303-6F06FE1131DB")]
    [CoClass(typeof(NDISServerClass))]
    public interface NDISServer : INDISServer, ICallBack_Event
    {
    }

    /// <summary>
    /// Managed event view of the ICallBack connection point, served by ICallBack_EventProvider.
    /// </summary>
    [ComVisible(false)]
    [ComEventInterface(typeof(ICallBack), typeof(ICallBack_EventProvider))]
    public interface ICallBack_Event
    {
        event ICallBack_Fire_ResultEventHandler Fire_Result;
    }

    internal sealed partial class ICallBack_EventProvider
    {
        event ICallBack_Fire_ResultEventHandler ICallBack_Event.Fire_Result
        {
            add { add_Fire_Result(value); }
            remove { remove_Fire_Result(value); }
        }

        ~ICallBack_EventProvider()
        {
            Cleanup();
        }

        /// <summary>
        /// Unadvises every sink still attached and releases the connection point.
        /// </summary>
        private void Cleanup()
        {
            lock (this) {
                try {
                    if (m_ConnectionPoint != null) {
                        foreach (ICallBack_SinkHelper helper in m_aEventSinkHelpers)
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                        Marshal.ReleaseComObject(m_ConnectionPoint);
                        m_ConnectionPoint = null;
                        m_aEventSinkHelpers = null;
                    }
                }
                catch (System.Exception) {
                    // A finalizer must not throw; the COM server may already be gone.
                }
            }
        }
    }
}
