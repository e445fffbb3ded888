/*
 * Orders wifi entries by a chain of keys: connection state, then HasProfile, then current signal
 * quality, then authentication algorithm, then SSID. Each key is compared with CompareTo, and the
 * first difference decides. InternalCompare always yields the ascending order, and Compare flips
 * it unless Direction is Ascending.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DORLATO.DashBoard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    /// <summary>
    /// Helps in the sorting of the wifi list
    /// </summary>
    public class WifiPrioritySorter : Comparer<WifiInfo>
    {
        #region Public Properties
        /// <summary>
        /// The direction
        /// </summary>
        public ListSortDirection Direction { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        ///  Initializes a new instance of the <see cref="WifiPrioritySorter"/> class.
        /// </summary>
        public WifiPrioritySorter()
        {
            // Descending by default, so entries that compare greater on the first differing key
            // come first.
            this.Direction = ListSortDirection.Descending;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Compares the specified x.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns>A value indicating whether the first argument should be placed after the second</returns>
        public override int Compare(WifiInfo x, WifiInfo y)
        {
            int result = this.InternalCompare(x, y);
            if (Direction == ListSortDirection.Ascending)
            {
                return result;
            }

            // Negates the ascending result, which also moves null entries from the front of the
            // list to the end.
            return -1 * result;
        }
        #endregion

        #region Private Methods
        private int InternalCompare(WifiInfo x, WifiInfo y)
        {
            // The same reference, including both being null, counts as equal without looking at
            // any properties.
            if (object.ReferenceEquals(x, y))
            {
                return 0;
            }

            if (y == null)
            {
                return 1;
            }

            // In ascending order, nulls sort before any entry.
            if (x == null)
            {
                return -1;
            }

            int result;
            if (this.AreDifferent(x.ConnectionState, y.ConnectionState, out result))
            {
                return result;
            }

            if (this.AreDifferent(x.HasProfile, y.HasProfile, out result))
            {
                return result;
            }

            // Reads SignalQuality on both entries, so each entry must have one.
            if (this.AreDifferent(x.SignalQuality.Current, y.SignalQuality.Current, out result))
            {
                return result;
            }

            if (this.AreDifferent(x.AuthAlgorithm, y.AuthAlgorithm, out result))
            {
                return result;
            }

            if (this.AreDifferent(x.Ssid, y.Ssid, out result))
            {
                return result;
            }

            return 0;
        }

        /// <summary>
        /// Takes both values as IComparable, which boxes value types. A null x is less than any
        /// non-null y and equal to a null y; a non-null x against a null y is left to x.CompareTo.
        /// Returns true when the values differ, with their order placed in result.
        /// </summary>
        private bool AreDifferent(IComparable x, IComparable y, out int result)
        {
            if (x == null)
            {
                result = (y == null) ? 0 : -1;
            }
            else
            {
                result = x.CompareTo(y);
            }

            return result != 0;
        }
        #endregion
    }
}
