/*
 * Groups three lists for Wi-Fi profiles, visible networks and connections. Each list starts empty
 * and has a private setter, so callers change the contents but never replace a list.
 */
using System.Collections.Generic;
using DORLATO.DashBoard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    public class WifiLists
    {
        public List<WifiProfile> Profiles { get; private set; }

        //summary	
        //	Visible networks.
        //
        public List<WifiInfo> Networks { get; private set; }

        public List<WifiConnection> Connections { get; private set; }

        public WifiLists()
        {
            Profiles = new List<WifiProfile>();
            Networks = new List<WifiInfo>();
            Connections = new List<WifiConnection>();
        }
    }
}
