namespace DORLATO.Dashboard.Core.BusinessEntities.ServicesBar
{
    /// <summary>Parameters for the Vpn.</summary>
    public class VpnCommandParameter : ServicesBarItemCommandParameter
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the action.
        /// </summary>
        /// <value>Vpn action.</value>
        public VpnAction Action { get; set; }
        #endregion
    }
}
