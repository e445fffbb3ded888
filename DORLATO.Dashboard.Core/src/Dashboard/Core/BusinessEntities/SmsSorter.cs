/*
 * Compares Sms items by DateTimeOffSet, newest first by default. InternalCompare builds the
 * ascending order and handles nulls and identical references, and Compare negates that result when
 * Direction is Descending.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
     public class SmsSorter : Comparer<Sms>
     {
        #region Public Properties

        public ListSortDirection Direction { get; set; }

        #endregion

        #region Constructors

        public SmsSorter()
        {
            Direction = ListSortDirection.Descending;
        }

        #endregion

        #region Public Methods

        public override int Compare(Sms x, Sms y)
        {
            int result = InternalCompare(x, y);

            if (Direction == ListSortDirection.Ascending)
            {
                return result;
            }
            else
            {
                // Negating flips the order, while equal items still give 0.
                return -1 * result;
            }
        }

        #endregion

        #region Private Methods

        private int InternalCompare(Sms x, Sms y)
        {
            if (ReferenceEquals(x, y))
            {
                return 0;
            }

            // In ascending order a null item sorts before any non-null one, and in descending
            // order after it.
            if (y == null)
            {
                return 1;
            }

            if (x == null)
            {
                return -1;
            }

            int result;

            if (AreDifferent(x.DateTimeOffSet, y.DateTimeOffSet, out result))
            {
                return result;
            }

            // Equal values
            return 0;
        }

        /// <summary>
        /// Stores the ascending comparison in result and returns true when the values differ. A
        /// null x sorts first, and a null y is handed to x's own CompareTo.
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

            return (result != 0);
        }

        #endregion
    }
}
