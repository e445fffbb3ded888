/*
 * Turns an exception into what the client shows for it: either the exception unchanged or an
 * ExceptionInfo that carries it together with a hint. A RasException is judged by its error code
 * alone. Any other exception gets the serial-port hint if any exception returned by
 * ExceptionsHelper.GetAllExceptions is a SerialPortException. Hint text passes through
 * Root.NotificationHandler.FormatText, so that handler must be set first.
 */
using DORLATO.Dashboard.Client.BusinessEntities;
using System;
using DORLATO.Dashboard.Core.Exceptions;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.Dashboard.Resources.Client;

namespace DORLATO.Dashboard.Client.Helpers
{
    internal class ExceptionsDecorator
    {
        public static object GetDecorated(Exception exception)
        {
            var rasException = exception as RasException;
            if (rasException != null)
            {
                return GetDecoratedRasException(rasException);
            }

            var exceptions = ExceptionsHelper.GetAllExceptions(exception);
            foreach (var ex in exceptions)
            {
                // The first match wins, and the outer exception is wrapped, not the matching one.
                if (ex is SerialPortException)
                {
                    return 
                        GetDecorated(
                            exception, 
                            GlobalResources.SerialPortExceptionHint);
                }
            }

            return exception;
        }

        private static object GetDecoratedRasException(RasException rasException)
        {
            switch (rasException.ErrorCode)
            {
                // Only these listed codes get the unplug hint; any other code returns the
                // exception unwrapped.
                case 618:
                case 633:
                case 680:
                case 692:
                case 9000:
                    return GetDecorated(rasException, GlobalResources.RasUnplugHint);
                default: return rasException;
            }
        }

        private static object GetDecorated(Exception exception, string hint)
        {
            return new ExceptionInfo()
            {
                Exception = exception,
                Hint = Root.NotificationHandler.FormatText(hint),
            };
        }
    }
}
