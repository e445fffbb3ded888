using System.Linq;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    /// <summary>
    /// Represent an acquisition of the RasPhonebookEntry structure, loaded from the
    /// Windows Connection Manager Phonebook
    /// </summary>
    public class RasProperties
    {
        public bool IsPap { get; set; }        
        public bool IsChap { get; set; }
        public       bool IsMsChapV2 { get; set; }

        public string Name { get; set; }
        // Windows connection manager entry name

        public string PortName { get; set; }
        public string AccessPointName { get; set; }
        // ISP Access point name. This is normally empty, left to compatibility purposes        

        public string PhoneNumber { get; set; }
        // Phone number that must be dialed in order to access the dial network
        
        public DialProperties DialProperties { get; set; }
        public Networking Networking { get; set; }


        /// <summary>
        /// The nested objects are created here, so callers never see them as null.
        /// </summary>
        public RasProperties()
        {
            IsPap = true;
            IsChap = true;
            IsMsChapV2 = true;
            DialProperties = new DialProperties();
            Networking = new Networking();
        }
    }
}
