/*
 * Condition operator flags; Not (4) can combine with Equal or In.
 */
using System;

namespace DORLATO.Dashboard.Core.BusinessEntities.Installation
{
    [Flags]
    public enum InstallationConditionOperator
    {
        None = 0,
        Equal = 1,
        In = 2,
        Not = 4
    }
}
