using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Client.Controls.Usage
{
    public partial class UsageControl
    {
        /// <summary>
        /// Asks the operator's consumption service for the current balance; the bound view shows
        /// the answer when it comes.
        /// </summary>
        private void RefreshConsumption()
        {
            IServices services = Services;
            if (services != null && services.ConsumptionService != null)
            {
                services.ConsumptionService.RefreshImmediatly(false);
            }
        }
    }
}
