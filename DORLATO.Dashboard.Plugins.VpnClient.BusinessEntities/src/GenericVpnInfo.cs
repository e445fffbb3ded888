/*
 * Extends the basic VPN info with two launch files, one to connect and one to disconnect. The info
 * counts as valid only if the base check and both files pass.
 */
using System.Xml.Serialization;
using DORLATO.Dashboard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Plugins.VpnClient.BusinessEntities
{
    public class GenericVpnInfo : BasicVpnInfo
    {
        public LaunchFile Connection { get; set; }
        public LaunchFile Disconnection { get; set; }

        public override bool IsValid
        {
            get { return base.IsValid && Connection.IsValid && Disconnection.IsValid; }
        }

        public bool IsProcessHidden
        {
            // Reads only Connection, while the setter writes both files, so the two stay matched
            // when set through this property.
            get { return Connection.IsHidden; }
            set
            {
                Connection.IsHidden = value;
                Disconnection.IsHidden = value;
            }
        }

        public GenericVpnInfo()
        {
            Connection = new LaunchFile();
            Disconnection = new LaunchFile();
        }

        public override BasicVpnInfo Clone()
        {
            GenericVpnInfo clone = base.Clone() as GenericVpnInfo;

            // Gives the clone its own LaunchFile instances from Connection.Clone and
            // Disconnection.Clone in place of whatever base.Clone left there.
            clone.Connection = Connection.Clone();
            clone.Disconnection = Disconnection.Clone();

            return clone;
        }
    }
}
