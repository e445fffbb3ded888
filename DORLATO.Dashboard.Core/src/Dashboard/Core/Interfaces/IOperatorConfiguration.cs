/*
 * Describes one operator as a read-only bundle: name and code strings, a default flag, logo and
 * default pub bitmaps, sub-configurations for messages, URLs, account info, SMS, Wifi and RAS, and
 * service bar items.
 */
using System.Drawing;
using System.IO;
using DORLATO.DashBoard.Core.BusinessEntities;
using DORLATO.DashBoard.Core.BusinessEntities.ServicesBar;
using DORLATO.DashBoard.Core.BusinessEntities.Installation;

namespace DORLATO.DashBoard.Core.Interfaces
{
    public interface IOperatorConfiguration
    {
        string Name { get; }

        string Code { get; }

        bool IsDefault { get; }
        
        Bitmap Logo { get; }

        Bitmap DefaultPub { get; }
        
        IOperatorMessages Messages { get; }
        
        IOperatorUrls Urls { get; }

        IOperatorAccountInfo AccountInfo { get; }
        
        ISmsConfiguration SmsConfiguration { get; }        

        IWifiConfiguration WifiConfiguration { get; }
        
        IRasConfiguration RasConfiguration { get; }

        ServicesBarItem[] ServicesBarItems { get; }

        /// <summary>
        /// Builds a UserProfile from the contents of the given stream.
        /// </summary>
        UserProfile DeserializeProfile(Stream o);
    }
}
