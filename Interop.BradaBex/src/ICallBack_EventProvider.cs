namespace BradaBex
{
    internal sealed partial class ICallBack_EventProvider :ICallBack_Event,System.IDisposable
    {
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;

        private System.Collections.ArrayList m_aEventSinkHelpers;

        /// <summary>
        /// Null marks "not yet initialized"; add_Fire_Result calls Init whenever it finds this
        /// field null.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint pCP=null;
            System.Guid CDef = new System.Guid(new byte[]{0xe2,0xdb,0xdd,0xe8,0x6c,0x6d,0x7f,0x49,0xaa,0x4a,0xe6,0xcd,0xc3,0xa8,0x1b,0x15});
            // The connection point is looked up by the GUID of the event interface; Init runs
            // lazily on the first add and also starts a fresh, empty sink list.
            m_ConnectionPointContainer.FindConnectionPoint(ref CDef,out pCP);
            m_ConnectionPoint = (System.Runtime.InteropServices.ComTypes.IConnectionPoint)pCP;
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        /// <summary>
        /// Each call advises a new sink, so adding the same handler twice creates two connections
        /// that each deliver events.
        /// </summary>
        public void add_Fire_Result(ICallBack_Fire_ResultEventHandler handler)
        {
            lock (this) {
                if (m_ConnectionPoint == null)
                    Init();
                ICallBack_SinkHelper helper = new ICallBack_SinkHelper();
                int cookie = 0;
                // Advise returns a cookie that identifies this connection; remove_Fire_Result
                // needs it to Unadvise.
                m_ConnectionPoint.Advise((object)helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_Fire_ResultDelegate = handler;
                m_aEventSinkHelpers.Add((object)helper);
            }
        }

        public void remove_Fire_Result(ICallBack_Fire_ResultEventHandler handler)
        {
            lock (this) {
                if (m_aEventSinkHelpers != null) {
                    int sinkCount = m_aEventSinkHelpers.Count;
                    // Removing a handler that was never added, or calling this before any add,
                    // does nothing; only the first matching sink is removed per call.
                    for (int i = 0; i < sinkCount; i++) {
                        ICallBack_SinkHelper helper = (ICallBack_SinkHelper)m_aEventSinkHelpers[i];
                        if ((helper.m_Fire_ResultDelegate != null) && (helper.m_Fire_ResultDelegate.Equals(handler))) {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // sinkCount was read before RemoveAt, so a value of 1 means the list
                            // is now empty; the connection point is then released and nulled, and
                            // the next add reinitializes.
                            if (sinkCount <= 1) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }
        public ICallBack_EventProvider(object container)
        {
            // This cast throws InvalidCastException if the object does not implement
            // IConnectionPointContainer.
            m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)container;
        }
        public void Dispose()
        {
            Cleanup();
            // Finalization is suppressed only after Cleanup returns, so if Cleanup throws, the
            // object stays registered for finalization.
            System.GC.SuppressFinalize(this);
        }
    }
}
