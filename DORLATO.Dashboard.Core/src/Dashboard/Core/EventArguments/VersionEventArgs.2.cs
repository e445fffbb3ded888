/*
 * Event data that carries an update description of type T plus an IsAutomatic flag; being
 * CancelEventArgs, a handler can set Cancel.
 */
using DORLATO.DashBoard.Core.BusinessEntities;
using System.ComponentModel;

namespace DORLATO.DashBoard.Core.EventArguments
{
    public class VersionEventArgs<T> : CancelEventArgs where T : UpdateInfo
    {
        public T Info
        {
            get;
            set;
        }

        public bool IsAutomatic
        {
            get;
            set;
        }
    }
}
