/*
 * A signal reading with a scale maximum and a change notice. Setting Current also announces
 * NotifyValue, whose getter returns the object itself, so bindings to the whole object refresh
 * when the level moves. A change of Maximum raises only its own notice.
 */
using DORLATO.Dashboard.Core.Common;
using DORLATO.DashBoard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    public class SignalStrength : NotifyObject
    {
        #region Fields
        private long _maximum;
        private long _current;
        #endregion

        #region Properties

        public MainConnectionType SignalType { get; set; }

        public long Maximum
        {
            get { return _maximum; }
            set
            {
                SetProperty("Maximum", ref _maximum, value);
            }
        }

        public long Current
        {
            get { return _current; }
            set
            {
                SetProperty("Current", ref _current, value, OnCurrentChanged);
            }
        }

        public SignalStrength NotifyValue
        {
            get { return this; }
        }

        #endregion

        #region Methods

        private void OnCurrentChanged(long value)
        {
            OnPropertyChanged("NotifyValue");
        }

        #endregion
    }
}
