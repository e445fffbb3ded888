/*
 * Base service whose lifecycle follows IsActive: Start and Stop only flip the flag, and the setter
 * hands OnIsActiveChanged to SetPropertyStruct, which dispatches to OnStarted or OnStopped by the
 * new value. Derived classes override these hooks and call base to keep the trace line.
 */
using NotifyObject = DORLATO.Dashboard.Core.BusinessEntities.NotifyObject;
using DORLATO.DashBoard.Core.BusinessEntities;
using DORLATO.DashBoard.Core.Interfaces;

namespace DORLATO.DashBoard.Core
{
    public abstract class MinimalService:NotifyObject, IService
    {
        #region IService implementation

        public abstract string FriendlyName { get; }

        private bool _isActive;
        public bool IsActive
        {
            get { return _isActive; }
            // The protected setter lets derived classes set the flag directly, which also runs the
            // hooks.
            protected set { SetPropertyStruct("IsActive", ref _isActive, value, OnIsActiveChanged); }
        }

        public void Start()
        {
            // Guarded so that a repeated Start does not set the property again.
            if (!IsActive)
                IsActive = true;
        }

        public void Stop()
        {
            if (IsActive)
                IsActive = false;
        }
        #endregion

        #region Internal implementation

        void OnIsActiveChanged(bool value)
        {
            if (value)
                OnStarted();
            else
                OnStopped();
        }

        protected virtual void OnStarted()
        {
            TraceWriter.WriteLine(DiagnosticSwitches.BaseService, FriendlyName + " Started.");
        }

        protected virtual void OnStopped()
        {
            TraceWriter.WriteLine(DiagnosticSwitches.BaseService, FriendlyName + " Stopped");
        }

        #endregion

    }
}
