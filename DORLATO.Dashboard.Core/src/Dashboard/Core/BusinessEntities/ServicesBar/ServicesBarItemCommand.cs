/*
 * A services-bar command whose Type, written as an XML attribute, decides which kind of parameter
 * object it carries. Both setters go through SetProperty, and the Type setter passes OnTypeChanged
 * along so that changing the type can replace Parameter with a fresh parameter of the matching
 * kind.
 */
using System.Xml.Serialization;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Core.BusinessEntities.ServicesBar
{
    public class ServicesBarItemCommand : NotifyObject, ICloneable<ServicesBarItemCommand>
    {
        ServicesBarItemCommandType _type;
        ServicesBarItemCommandParameter _parameter;

        [XmlAttribute]
        public ServicesBarItemCommandType Type
        {
            get { return _type; }
            set { SetProperty("Type", ref _type, value, OnTypeChanged); }
        }
        public ServicesBarItemCommandParameter Parameter
        {
            get { return _parameter; }
            set { SetProperty("Parameter", ref _parameter, value); }
        }

        public ServicesBarItemCommand Clone()
        {
            // MemberwiseClone is shallow, so the clone shares the same Parameter object as the
            // original rather than getting its own.
            return (ServicesBarItemCommand)MemberwiseClone();
        }

        /// <summary>
        /// Only Navigate, Show and ManageVpn assign a new parameter; any other type leaves whatever
        /// Parameter was already set.
        /// </summary>
        private void OnTypeChanged(ServicesBarItemCommandType value)
        {
            switch (value)
            {
                case ServicesBarItemCommandType.Navigate:
                    Parameter = new NavigateCommandParameter();
                    break;
                case ServicesBarItemCommandType.Show:
                    Parameter = new ShowCommandParameter();
                    break;
                case ServicesBarItemCommandType.ManageVpn:
                    Parameter = new VpnCommandParameter();
                    break;
            }
        }
    }
}
