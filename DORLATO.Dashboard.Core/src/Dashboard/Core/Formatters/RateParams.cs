/*
 * Settings for RateFormatter: the starting unit index, the unit labels, the divisor (1024 by
 * default), rounding, and whether the unit is shown (true by default). The static NullValue
 * placeholder "--" is shared by every instance.
 */
using System.Collections.Generic;
using DORLATO.Dashboard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Core.Formatters
{
    public class RateParams
    {
        #region Public Properties

        public static string NullValue { get; set; }

        public int StartUnit { get; set; }

        public List<CultureAwareLabel> Units { get; set; }

        public int DivideBy { get; set; }

        public bool RoundResult { get; set; }

        public bool ShowUnit { get; set; }

        #endregion
        #region Constructors

        static RateParams()
        {
            NullValue = "--";
        }

        public RateParams()
        {            
            DivideBy = 1024;
            Units = new List<CultureAwareLabel>();
            ShowUnit = true;
        }
        #endregion
    }
}
