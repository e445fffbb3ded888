/*
 * Event arguments that carry an element of type T, through ElementEventArgs, together with the
 * ActionStatus result of an action on it. Both constructors simply defer to the base.
 */
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.DashBoard.Core.EventArguments;

namespace DORLATO.Dashboard.Core.EventArguments
{
    public class ActionStatusElementEventArgs<T> : ElementEventArgs<T>
    {
        #region Public Properties
        
        public ActionStatus Result { get; set; }

        #endregion

        #region Constructors

        public ActionStatusElementEventArgs()
            : base()
        { }

        public ActionStatusElementEventArgs(T element)
            : base(element)
        { }

        #endregion
    }
}
