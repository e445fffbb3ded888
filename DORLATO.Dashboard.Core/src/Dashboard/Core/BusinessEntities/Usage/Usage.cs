namespace DORLATO.Dashboard.Core.BusinessEntities.Usage
{
    /// <summary>
    /// Used by <see cref="Common.CoreApplicationDataNames.CurrentUsage"/> and <see cref="Common.CoreApplicationDataNames.TotalUsage"/> 
    /// </summary>
    public class Usage : ConnectionsInfoByRoamingSituation<UsageStats>
    {
    }
}
