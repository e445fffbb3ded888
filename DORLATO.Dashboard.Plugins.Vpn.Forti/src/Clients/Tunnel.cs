/*
 * Describes one named tunnel with a user name and a connection state. Identity rests on the name
 * alone, because Equals and GetHashCode both use only Name, so a copy still matches its source.
 */
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;
using System;

namespace DORLATO.Dashboard.Plugins.Vpn.Forti.Clients
{
    public class Tunnel : NotifyObject, ICloneable<Tunnel>
    {
        string _UserName;
        ConnectionState _State;
        string _Name;

        //Connection name
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        //Username
        public string UserName
        {
            get { return _UserName; }
            set { SetProperty("UserName", ref _UserName, value); }
        }

        //Connection state
        public ConnectionState State
        {
            get { return _State; }
            set { SetProperty("State", ref _State, value); }
        }

        public override bool Equals(object obj)
        {
            Tunnel other = obj as Tunnel;
            // UserName and State are ignored. Two tunnels named "A" with different users are
            // equal, and two tunnels with null names are also equal.
            return other != null && other.Name == Name;
        }

        public override int GetHashCode()
        {
            if (Name == null)
                return 0;
            return Name.GetHashCode();
        }

        public Tunnel Clone()
        {
            // A shallow copy is enough here, because the fields are strings and a ConnectionState
            // value.
            return (Tunnel)MemberwiseClone();
        }
    }
}
