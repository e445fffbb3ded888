/*
 * Base for SMS screen views; sorting places them by Priority, lowest first, and uses the derived
 * Equals to settle ties.
 */
using System;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Client.BusinessEntities.SmsControlView
{
    public abstract class BaseSmsView : NotifyObject, IComparable
    {
        public ISimService SimService { get; set; }
        public abstract Int32 Priority { get; }

        /// <summary>
        /// A non-view argument returns 1. Otherwise the Priority difference is returned, so chat
        /// (0) before new SMS (1) gives -1. With equal priorities, Equals-true gives 0 and anything
        /// else gives 1.
        /// </summary>
        public Int32 CompareTo(Object obj)
        {
            BaseSmsView smsView = obj as BaseSmsView;
            if (smsView == null)
                return 1;

            var result = this.Priority - smsView.Priority;

            if (result != 0)
                return result;

            if (this.Equals(smsView))
                return 0;

            return 1;
        }
    }
}
