/*
 * A settable phone number and its read-only formatted form.
 */
using DORLATO.DashBoard.Core.BusinessEntities;

namespace DORLATO.DashBoard.Core.Interfaces
{
    public interface IUserNumber
    {
        string Number { get; set; }

        string FormattedNumber { get; }
    }
}
