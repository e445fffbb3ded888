/*
 * Orders ElementImportance values by their underlying integer. The order is highest first unless
 * Direction is set to Ascending, and the sorter can be passed to List.Sort or any API that takes a
 * Comparer.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    public class ElementImportanceSorter : Comparer<ElementImportance>
    {
        #region Public Properties

        public ListSortDirection Direction { get; set; }

        #endregion

        #region Constructors

        public ElementImportanceSorter()
        {
            Direction = ListSortDirection.Descending;
        }
        #endregion

        #region Public Methods

        public override int Compare(ElementImportance x, ElementImportance y)
        {
            if (Direction == ListSortDirection.Ascending)
            {
                // Casting to int and subtracting gives the sign that Comparer expects. For
                // example, values 3 and 1 give 2 when ascending and -2 when descending.
                return (int)x - (int)y;
            }
            else
            {
                return (int)y - (int)x;
            }
        }

        #endregion        
    }
}
