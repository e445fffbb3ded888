/*
 * Holds a named tunnel with a user name and connection state, where UserName and State go through
 * SetProperty for notifications but Name does not.
 */
namespace DORLATO.Dashboard.Plugins.Vpn.Forti.BusinessEntities
{
    using Core.BusinessEntities;
    using Core.Interfaces;

    public class Tunnel : NotifyObject, ICloneable<Tunnel>
    {
        private string _userName;
        private ConnectionState _state;

        public string Name { get; set; }
        public string UserName
        {
            get
            {
                return _userName;
            }

            set
            {
                SetProperty("UserName", ref _userName, value);
            }
        }

        public ConnectionState State
        {
            get { return _state; }
            set { SetProperty("State", ref _state, value); }
        }

        /// <summary>
        /// Equality and hashing use Name alone, so tunnels differing only in UserName or State
        /// compare equal; two null-named tunnels are equal and both hash to 0.
        /// </summary>
        public override bool Equals(object obj)
        {
            var tunnel = obj as Tunnel;
            return tunnel != null && tunnel.Name == Name;
        }

        public override int GetHashCode()
        {
            if (Name == null) return 0;

            return Name.GetHashCode();
        }

        public Tunnel Clone()
        {
            return (Tunnel)MemberwiseClone();
        }
    }
}
