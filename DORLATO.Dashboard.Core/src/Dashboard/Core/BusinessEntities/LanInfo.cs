/*
 * Models a wired network connection. It reports a fixed Lan connection type, a placeholder Name
 * and a signal quality fixed at construction, while connection state, statistics and highlighting
 * go through the inherited SetProperty. Identity rests on AdapterInfo: Equals and GetHashCode both
 * use it and fall back to reference identity when no adapter is attached, so the two stay
 * consistent for instances kept in hash-based collections.
 */
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.DashBoard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    /// <summary>
    /// Class representing a ethernet information 
    /// </summary>
    /// <remarks>
    /// An adapter is a generic ethernet connection, 
    /// the kind provided by the network controller and LAN-on-Motherboard.
    /// The main property is <see cref="Adapter"/>.
    /// </remarks>
    public class LanInfo : NotifyObject, INetworkInformation
    {
        #region Private Members
        private DashBoard.Core.BusinessEntities.ConnectionState _connectionState;
        private ConnectionStats _currentStats;
        private bool _isHighlighted;
        #endregion

        #region Properties
        /// <summary>
        /// Adapter information
        /// </summary>
        public Adapter AdapterInfo { get; set; }

        /// <summary>
        /// Gets or sets the current stats.
        /// </summary>
        public ConnectionStats CurrentStats
        {
            get
            {
                return this._currentStats;
            }

            set
            {
                this.SetProperty("CurrentStats", ref this._currentStats, value);
            }
        }

        /// <summary>
        /// Gets or sets the state of the connection.
        /// </summary>
        public DashBoard.Core.BusinessEntities.ConnectionState ConnectionState
        {
            get { return this._connectionState; }
            // Passes null as the fourth argument, in the place where other setters in these
            // entities pass a change handler.
            set { this.SetProperty("ConnectionState", ref this._connectionState, value, null); }
        }

        /// <summary>
        /// Indicates whether the ethernet is highlighted.
        /// </summary>
        public bool IsHighlighted
        {
            get { return this._isHighlighted; }
            set { this.SetProperty("IsHighlighted", ref this._isHighlighted, value); }
        }

        /// <summary>
        /// Gets or sets the name of the related adapter.
        /// </summary>
        public string Name
        {
            // The name is never stored: reads always return an empty string and the setter
            // discards the value. Callers going through the network information interface
            // therefore get no adapter name from this type.
            get { return string.Empty; }
            set { }
        }

        /// <summary>
        /// Contains the values that represent the quality for the current, the minimum and the maximum 
        /// </summary>
        public SignalStrength SignalQuality { get; set; }

        /// <summary>
        /// Define the connection type of this information : here it is Ethernet
        /// </summary>
        public MainConnectionType ConnectionType
        {
            get { return MainConnectionType.Lan; }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the LanInfo class.
        /// </summary>
        public LanInfo()
        {
            // Current starts at 0 and Maximum at -1, tagged as Lan. The object is only replaced by
            // assigning SignalQuality, since that is a plain auto-property.
            this.SignalQuality = new SignalStrength
            {
                Current = 0,
                Maximum = -1,
                SignalType = MainConnectionType.Lan
            };
        }
        #endregion

        #region Methods/functions

        /// <summary>
        /// Determines whether the specified Object is equal to the current Object
        /// </summary>
        /// <param name="obj">The Object to compare with the current Object.</param>
        /// <returns>true if the specified Object is equal to the current Object; otherwise, false.</returns>
        /// <remarks>This method determines equality using <see cref="AdapterInfo"/></remarks>
        public override bool Equals(object obj)
        {
            LanInfo lanInfoItem = obj as LanInfo;
            if (lanInfoItem == null)
            {
                // Not same type
                return false;
            }
            // With no adapter on either side there is nothing to compare, so two such instances
            // are equal only when they are the same object. This matches GetHashCode falling back
            // to the inherited hash.
            if ((lanInfoItem.AdapterInfo == null) && (this.AdapterInfo == null))
            {
                return object.ReferenceEquals(this, lanInfoItem);
            }
            else
            { 
                // Reached when at least one side has an adapter. The result is whatever Adapter's
                // == operator gives, and a pair with one null adapter and one set adapter also
                // goes through that operator.
                return lanInfoItem.AdapterInfo == this.AdapterInfo; 
            }
        }

        /// <summary>
        /// Returns a hash code for this instance
        /// </summary>
        /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
        /// <remarks>This method uses <see cref="AdapterInfo"/></remarks>
        public override int GetHashCode()
        {
            // Mirrors Equals: instances without an adapter use the inherited hash, the others use
            // their adapter's hash. Equal instances therefore hash alike, as long as AdapterInfo
            // is not changed while the object sits in a hash set or dictionary.
            if (this.AdapterInfo == null)
            {
                return base.GetHashCode();
            }
            else
            { 
                return this.AdapterInfo.GetHashCode(); 
            }
        }

        #endregion
    }
}
