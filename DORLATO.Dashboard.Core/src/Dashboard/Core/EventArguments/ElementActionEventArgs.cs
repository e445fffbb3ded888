/*
 * Event arguments that carry an element of type T together with a DataObjectMethodType saying
 * which kind of data action, such as insert or delete, is involved.
 */
using System.ComponentModel;
using DORLATO.DashBoard.Core.EventArguments;

namespace DORLATO.Dashboard.Core.EventArguments
{
    public class ElementActionEventArgs<T> : ElementEventArgs<T>
    {
        #region Public Properties
        
        public DataObjectMethodType ActionType{ get; set; }
       
        #endregion

        #region Constructors

        public ElementActionEventArgs()
            : base()
        { }

        #endregion        
    }
}
