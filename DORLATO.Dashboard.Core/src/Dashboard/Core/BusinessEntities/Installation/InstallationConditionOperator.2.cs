/*
 * Operators for an installation condition, as flags so Not can join Equal or In, e.g. Not | In =
 * 0x6; None is 0.
 */
using System;
using System.Xml.Serialization;

namespace DORLATO.DashBoard.Core.BusinessEntities.Installation
{
    [Flags]
    public enum InstallationConditionOperator
    {
        None = 0,
        Equal = 0x1,
        In = 0x2,
        Not = 0x4
    }
}
