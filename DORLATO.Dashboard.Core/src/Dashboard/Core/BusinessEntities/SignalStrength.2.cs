/*
 * Change-notifying signal reading that holds a maximum and a current level for one switch type.
 */
using NotifyObject = DORLATO.Dashboard.Core.BusinessEntities.NotifyObject;

namespace DORLATO.DashBoard.Core.BusinessEntities
{
    public class SignalStrength : NotifyObject
    {
        #region Properties

        public SwitchType SignalType { get; set; }

        private long _maximum;
        public long Maximum
        {
            get
            {
                return _maximum;
            }
            set
            {
                this.SetPropertyStruct("Maximum", ref _maximum, value);
            }
        }

        private long _current;
        public long Current
        {
            get
            {
                return _current;
            }
            set
            {
                // Along with its own notification, a change to Current also raises one for
                // NotifyValue, so bindings to the whole object refresh; changes to Maximum do not.
                this.SetPropertyStruct("Current", ref _current, value, OnCurrentChanged);
            }
        }

        /// <summary>
        /// Returns the instance itself, which gives bindings a single property whose change notice
        /// signals a new Current.
        /// </summary>
        public SignalStrength NotifyValue
        {
            get { return this; }
        }

        #endregion


        #region Value Changed handlers

        void OnCurrentChanged(long value)
        {
            OnPropertyChanged("NotifyValue");
        }

        #endregion Value Changed handlers
    }
}
