/*
 * Wraps an info object of type T as a VPN profile that mirrors its name, device and connection
 * state. Setting Info moves the PropertyChanged and StateChanged subscriptions to the new object
 * and copies its State, so the profile's State and StateChanged event follow the info. Only Name
 * and Device property changes are raised again on the profile. Cloning copies the profile, clears
 * the copy's listeners and gives it its own cloned Info.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Plugins.VpnClient.BusinessEntities
{
    public class BasicVpnProfile<T> : NotifyObject, IVpnProfile, IValidatedElement, ICloneable<IVpnProfile>
        where T : BasicVpnInfo, new()
    {
        private T _info;
        public T Info
        {
            get { return _info; }
            set { SetProperty("Info", ref _info, value, OnInfoChanging, OnInfoChanged); }
        }

        [XmlIgnore]
        public IVpnClient VpnClient { get; set; }

        [XmlIgnore]
        public string Name { get { return Info.Name; } set { Info.Name = value; } }

        [XmlIgnore]
        public DeviceInfo Device { get { return Info.Device; } }

        private ConnectionState _state;
        [XmlIgnore]
        public ConnectionState State
        {
            get { return _state; }
            set { SetProperty("State", ref _state, value, OnStateChanged); }
        }

        [XmlIgnore]
        public virtual string Gateway { get { return null; } }

        public BasicVpnProfile()
        {
            // Going through the Info setter rather than the field subscribes to the new info's
            // events and copies its state straight away.
            Info = new T();
        }

        #region IVpnProfile Members

        IVpnProfile ICloneable<IVpnProfile>.Clone()
        {
            return InternalClone();
        }

        protected virtual IVpnProfile InternalClone()
        {
            BasicVpnProfile<T> clone = ((BasicVpnProfile<T>)MemberwiseClone());
            // MemberwiseClone also copies the event delegates, so the clone's listeners are
            // cleared first; otherwise the original's subscribers would hear the clone's changes.
            clone.ClearPropertyChangedHandlers();
            clone.StateChanged = null;

            // Assigned through the setter so the clone subscribes to its own info copy and takes
            // its State from it.
            clone.Info = Info.Clone() as T;
            return clone;
        }

        #endregion

        #region Monitor State

        private void OnInfoChanging(BasicVpnInfo value)
        {
            if (value != null)
            {
                value.PropertyChanged -= Info_PropertyChanged;
                value.StateChanged -= Info_StateChanged;
            }
        }

        private void OnInfoChanged(BasicVpnInfo value)
        {
            if (value != null)
            {
                value.PropertyChanged += Info_PropertyChanged;
                value.StateChanged += Info_StateChanged;
            }

            ForceUpdateState(value);
        }

        private void Info_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Name and Device are raised again, because these profile properties read through
            // to Info; state changes arrive separately via StateChanged.
            switch(e.PropertyName)
            {
                case "Name":
                case "Device":
                    OnPropertyChanged(e.PropertyName);
                    break;
            }
        }

        private void Info_StateChanged(object sender, EventArgs e)
        {
            // Reads State from the current Info rather than from sender.
            ForceUpdateState();
        }

        public void ForceUpdateState()
        {
            ForceUpdateState(Info);
        }

        /// <summary>
        /// With no Info the profile reports Error rather than keeping a stale state.
        /// </summary>
        private void ForceUpdateState(BasicVpnInfo info)
        {
            if (info != null)
                State = info.State;
            else
                State = ConnectionState.Error;
        }

        public event EventHandler StateChanged;

        private void OnStateChanged(ConnectionState value)
        {
            EventHandler handler = StateChanged;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        #endregion

        #region IValidatedElement Members

        /// <summary>
        /// The base check defers entirely to the info's own validation, and derived profiles may
        /// override it.
        /// </summary>
        public virtual bool IsValid { get { return Info.IsValid; } }

        #endregion
    }
}
