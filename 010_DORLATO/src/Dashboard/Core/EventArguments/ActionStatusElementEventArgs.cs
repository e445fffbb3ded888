using DORLATO.Dashboard.Core.BusinessEntities;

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
