/*
 * Handles exceptions by show type, with a sound option, a MaxExceptions limit and events for
 * overflow and for an exception being shown.
 */
using System;
using DORLATO.DashBoard.Core.BusinessEntities;
using DORLATO.DashBoard.Core.EventArguments;

namespace DORLATO.DashBoard.Core.Interfaces
{
    public interface IExceptionsHandler
    {
        bool PlaySound { get; set; }

        int MaxExceptions { get; set; }

        void Initialize();

        void Handle(Exception exception, ShowType showType);

        event EventHandler ExceptionOverflow;

        event EventHandler<ElementEventArgs<Object>> ExceptionShowing;
    }
}
