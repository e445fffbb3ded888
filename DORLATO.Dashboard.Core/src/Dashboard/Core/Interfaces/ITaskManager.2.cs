/*
 * Schedules work in the background, optionally after a delay and keyed by a token object, and runs
 * procedures in the user interface; unhandled exceptions are passed to OnUnhandledException.
 */
using System;

namespace DORLATO.DashBoard.Core.Interfaces
{
    public interface ITaskManager 
    {
        void ExecuteBackground(TimeSpan delay, object onceToken, Procedure method);        

        /// <summary>
        /// Delegate overloads take their arguments as a params array, for methods other than a
        /// parameterless Procedure.
        /// </summary>
        void ExecuteBackground(TimeSpan delay, object onceToken, Delegate method, params object[] args);

        void ExecuteBackground(object onceToken, Procedure method);        

        void ExecuteBackground(object onceToken, Delegate method, params object[] args);

        void ExecuteBackground(Procedure method);        

        void ExecuteLatest(TimeSpan delay, object onceToken, Procedure method);

        void ExecuteOnce(object onceToken, Delegate method, params object[] args);

        void ExecuteOnce(object onceToken, Procedure method);

        void ExecuteOnce(TimeSpan delay, object onceToken, Delegate method, params object[] args);

        void InvokeInUI(Procedure procedure);

        void InvokeInBackgroundUI(Procedure procedure);
        
        void OnUnhandledException(Exception e);

    }
}
