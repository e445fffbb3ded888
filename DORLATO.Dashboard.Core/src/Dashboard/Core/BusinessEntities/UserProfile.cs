/*
 * User data plan, message and an optional percentage.
 */
using System;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    public class UserProfile
    {
        public string DataPlan { get; set; }
        public string Message { get; set; }
        public Nullable<double> Percent { get; set; }
    }
}
