/*
 * Shared base of the full and light converters. Convert turns a list of connection types into UI
 * content, calling the subclass's GetContent for each type in order. A Generic entry makes the
 * result a PluginsCompositeCollection tied to GroupName.
 */
using DORLATO.DashBoard.Core.BusinessEntities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls;

using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.CoreUI.Collections;

namespace DORLATO.Dashboard.Client.Controls.Networks
{
    abstract class MainConnectionTypeConverter
    {
        public string GroupName { get; set; }

        protected abstract object GetContent(MainConnectionType type);

        public IList Convert(IList<MainConnectionType> connectionsTypes)
        {
            if (connectionsTypes == null)
                return new Control[0];

            IList result;
            if (connectionsTypes.Contains(MainConnectionType.Generic))
                result = new PluginsCompositeCollection() { PluginsGroup = this.GroupName };
            else
                result = new List<Object>();

            // i is the insert position. It advances after an insert, or past an item already
            // present: if the result already held two items, [Generic, Wifi] would step past the
            // first of them for Generic's null and insert Wifi at index 1.
            Int32 i = 0;
            foreach (MainConnectionType connectionType in connectionsTypes)
            {
                object control = GetContent(connectionType);

                if (control != null)
                    result.Insert(i, control);

                if (i < result.Count)
                    i++;
            }
            return result;
        }
    }
}
