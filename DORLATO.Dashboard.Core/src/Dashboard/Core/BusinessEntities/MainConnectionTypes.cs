using System.Collections.Generic;
using DORLATO.DashBoard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    /// <summary>
    /// An ordered list of connection types, as kept in the user settings (the connections shown,
    /// or the connections in order of priority). A named class so XmlSerializer can store it.
    /// </summary>
    public class MainConnectionTypes : List<MainConnectionType>
    {
    }
}
