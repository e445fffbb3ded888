/*
 * Holds a device's identity, its links to parent, first child and next sibling by element id, and
 * its current state, with the state properties raising change notification through NotifyObject.
 * Equals and GetHashCode key on Id, so a fresh snapshot of the same device matches the stored one.
 * UpdateProps then copies the new state onto it and reports whether anything changed. Clone gives
 * a shallow copy.
 */
using System;
using System.Xml.Serialization;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.DashBoard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    [Serializable]
    public class DeviceInfo : NotifyObject, ICloneable<DeviceInfo>
    {
        #region Public Properties

        /// <summary>
        /// Only Description, Manufacturer, Type and FriendlyName lack XmlIgnore, so they are the
        /// only public properties XML serialization writes or reads.
        /// </summary>
        [XmlIgnore]
        public String Id { get; set; }

        [XmlIgnore]
        public UInt32 ElementId { get; set; }

        [XmlIgnore]
        public UInt32? Parent { get; set; }

        [XmlIgnore]
        public UInt32? FirstChild { get; set; }

        [XmlIgnore]
        public UInt32? NextSibling { get; set; }

        [XmlIgnore]
        public string InstanceId { get; set; }

        public string Description { get; set; }

        public string Manufacturer { get; set; }

        public DeviceType Type { get; set; }

        private string _friendlyName;
        public string FriendlyName
        {
            get { return _friendlyName; }
            set { SetProperty(ref _friendlyName, value, "FriendlyName"); }
        }
    
        private InstallState _installState;
        [XmlIgnore]
        public InstallState InstallState
        {
            get { return _installState; }

            set { SetProperty("InstallState", ref _installState, value); }
        }

        private DeviceStatus _status;
        [XmlIgnore]
        public DeviceStatus Status
        {
            get { return _status; }

            set { SetProperty("Status", ref _status, value); }
        }

        private DeviceProblem _problem;
        [XmlIgnore]
        public DeviceProblem Problem
        {
            get { return _problem; }

            set { SetProperty("Problem", ref _problem, value); }
        }

        private string _regValue;
        [XmlIgnore]
        public string RegValue
        {
            get { return _regValue; }

            set { SetProperty("RegValue", ref _regValue, value); }
        }
        #endregion

        #region Public Methods

        public override bool Equals(object obj)
        {
            DeviceInfo device = obj as DeviceInfo;
            if (device == null)
            {
                return false;
            }

            // Two instances without an Id are equal only when they are the same object, so devices
            // not yet identified never match each other.
            if (Id == null && device.Id == null)
            {
                return ReferenceEquals(device, this);
            }
            return device.Id == Id &&
                device.Type == Type;
        }

        /// <summary>
        /// The hash uses Id alone, which stays consistent with Equals because equal instances share
        /// an Id; every Id-less instance hashes to 0.
        /// </summary>
        public override Int32 GetHashCode()
        {
            if (Id == null)
            {
                return 0;
            }

            return Id.GetHashCode();
        }

        /// <summary>
        /// Copies only the mutable state, never Id, Type or the tree links, and returns true when
        /// any field differed, so callers can skip a refresh; a null newDevice throws. Each changed
        /// property except Description goes through SetProperty and raises its own notification, so
        /// a Description change shows only in the return value.
        /// </summary>
        public bool UpdateProps(DeviceInfo newDevice)
        {
            bool hasChanges = false;

            if (InstallState != newDevice.InstallState)
            {
                InstallState = newDevice.InstallState;
                hasChanges = true;
            }
            if (Status != newDevice.Status)
            {
                Status = newDevice.Status;
                hasChanges = true;
            }
            if (Problem != newDevice.Problem)
            {
                Problem = newDevice.Problem;
                hasChanges = true;
            }
            if (RegValue != newDevice.RegValue)
            {
                RegValue = newDevice.RegValue;
                hasChanges = true;
            }
            if (FriendlyName != newDevice.FriendlyName)
            {
                FriendlyName = newDevice.FriendlyName;
                hasChanges = true;
            }
            if (Description != newDevice.Description)
            {
                Description = newDevice.Description;
                hasChanges = true;
            }
            return hasChanges;
        }

        /// <summary>
        /// MemberwiseClone copies fields one by one, so the clone shares every reference held by
        /// this instance.
        /// </summary>
        public DeviceInfo Clone()
        {
            return (DeviceInfo)this.MemberwiseClone();
        }


        /// <summary>
        /// Return if the status of the device is compliant with what we're expecting.
        ///     If the status is DeviceProblem.None, it means that there are no problems 
        ///     with the device. If there is any other status, then the device isn't ready.
        /// </summary>
        public virtual bool IsReady()
        {
            return Problem == DeviceProblem.None;
        }

        #endregion
    }
}
