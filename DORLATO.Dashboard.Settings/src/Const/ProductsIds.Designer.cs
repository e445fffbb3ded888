namespace DORLATO.Dashboard.Settings.Const
{
    using DORLATO.Dashboard.Settings.ApplicationScope;

    /// <summary>
    /// Definition of different ids used for some special causes.
    /// </summary>
    public static class ProductsIds
    {
        /// <summary>
        /// Gets the identifiers list of all Balong products not allowed to update rfirmware
        /// </summary>
        public static readonly System.Collections.Generic.IList<string> Balong;

        /// <summary>
        /// Gets the identifiers list of all Samsung N150 products
        /// </summary>
        public static readonly System.Collections.Generic.IList<string> SamsungN150;

        /// <summary>
        /// Gets the wifi idendifier  of the Web-Trotter device.
        /// </summary>
        public static readonly string WifiWebTrotter;

        static ProductsIds()
        {
            var settings = ApplicationScope.ProductsIds.Default;
            Balong = settings.Balong;
            SamsungN150 = settings.SamsungN150;
            WifiWebTrotter = settings.WifiWebTrotter;
        }
    }
}
