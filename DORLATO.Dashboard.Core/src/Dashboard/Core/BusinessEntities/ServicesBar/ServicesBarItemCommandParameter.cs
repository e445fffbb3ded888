/*
 * The XmlInclude attributes let XmlSerializer read and write the four listed derived types through
 * a property typed as this base class. Clone is a shallow MemberwiseClone, so reference-typed
 * values in a subclass are shared between copy and source. ShowCommandParameter adds the element
 * to show.
 */
using System.Xml.Serialization;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Core.BusinessEntities.ServicesBar
{
    [XmlInclude(typeof(VpnCommandParameter))]
    [XmlInclude(typeof(NavigateCommandParameter))]
    [XmlInclude(typeof(ShowCommandParameter))]
    [XmlInclude(typeof(NavigateOrLaunchCommandParameter))]
    public class ServicesBarItemCommandParameter : ICloneable<ServicesBarItemCommandParameter>
    {
        #region Methods (1)

        // Public Methods (1) 

        public virtual ServicesBarItemCommandParameter Clone()
        {
            return (ServicesBarItemCommandParameter) MemberwiseClone();
        }

        #endregion Methods
    }

    public class ShowCommandParameter : ServicesBarItemCommandParameter
    {
        #region Properties (1)

        // Public Properties (1) 

        public ShowCommandType Element { get; set; }

        #endregion Properties
    }
}
