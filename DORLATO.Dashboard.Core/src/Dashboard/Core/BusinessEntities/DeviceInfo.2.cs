/*
 * Holds one hardware device's identity, its tree links and its change-notifying state, and also
 * keys a collection of SIM repositories by identity. InstallState, Status, Problem and RegValue
 * raise change notifications through the NotifyObject setters, while the other properties are
 * plain. UpdateProps copies the changeable state from a freshly read DeviceInfo onto an existing
 * one and reports whether anything differed, so a caller can keep one instance per device and
 * refresh it in place.
 */
using NotifyObject = DORLATO.Dashboard.Core.BusinessEntities.NotifyObject;
using System;
using System.Collections.ObjectModel;

namespace DORLATO.DashBoard.Core.BusinessEntities
{
    [Serializable]
    public class DeviceInfo : NotifyObject
    {
        #region Properties

        public string Id { get; set; }
        public uint ElementId { get; set; }
        public uint? Parent { get; set; }
        public uint? FirstChild { get; set; }
        public uint? NextSibling { get; set; }
        public string InstanceId { get; set; }
        public string Description { get; set; }
        public string Manufacturer { get; set; }

        public DeviceType Type { get; set; }

        private InstallState _installState;
        public InstallState InstallState
        {
            get
            {
                return _installState;
            }
            set
            {
                this.SetPropertyStruct("InstallState", ref _installState, value);
            }
        }

        private DeviceStatus _status;
        public DeviceStatus Status
        {
            get
            {
                return _status;
            }
            set
            {
                this.SetPropertyStruct("Status", ref _status, value);
            }
        }

        private DeviceProblem _problem;
        public DeviceProblem Problem
        {
            get
            {
                return _problem;
            }
            set
            {
                this.SetPropertyStruct("Problem", ref _problem, value);
            }
        }

        public string _regValue;
        public string RegValue
        {
            get
            {
                return _regValue;
            }
            set
            {
                this.SetProperty("RegValue", ref _regValue, value);
            }
        }

        #endregion Properties

        #region Validation

        /// <summary>
        /// Two devices are equal when their Id and Type match; description, state and tree links
        /// are ignored, so a fresh reading of the same device compares equal to the stored one.
        /// </summary>
        public override bool Equals(object obj)
        {
            var temp = obj as DeviceInfo;
            if (temp == null) return false;
            return temp.Id == Id && temp.Type == Type;
        }

        /// <summary>
        /// Hashes only Id, which stays consistent with Equals because equal devices share an Id; a
        /// null Id hashes to 0.
        /// </summary>
        public override int GetHashCode()
        {
            if (Id == null)
                return 0;
            return Id.GetHashCode();
        }

        /// <summary>
        /// Each differing field is assigned through its setter, so the notifying properties raise
        /// change events only for real changes. Id, Type, the tree links and Manufacturer are never
        /// copied. Returns true if any of the five compared fields differed; newDevice must not be
        /// null.
        /// </summary>
        public bool UpdateProps(DeviceInfo newDevice)
        {
            var changed = false;
            if (InstallState != newDevice.InstallState)
            {
                InstallState = newDevice.InstallState;
                changed = true;
            }

            if (Status != newDevice.Status)
            {
                Status = newDevice.Status;
                changed = true;
            }

            if (Problem != newDevice.Problem)
            {
                Problem = newDevice.Problem;
                changed = true;
            }

            if (RegValue != newDevice.RegValue)
            {
                RegValue = newDevice.RegValue;
                changed = true;
            }

            if (Description != newDevice.Description)
            {
                Description = newDevice.Description;
                changed = true;
            }

            return changed;
        }
        #endregion Validation
    }

    /// <summary>
    /// Lookup by key uses each repository's Identity, and adding a second repository with the same
    /// Identity throws, as KeyedCollection does for duplicate keys.
    /// </summary>
    [Serializable]
    public class SimRepositories : KeyedCollection<string, SimRepository>
    {
        protected override string GetKeyForItem(SimRepository item)
        {
            return item.Identity;
        }
    }
}
