/*
 * An IPluginSupport<string> that exposes the current AdsUpdateInfo.
 */
using DORLATO.Dashboard.Core.BusinessEntities.Updates;

namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface IAdsConfigurationService :  IPluginSupport<string>
    {
        AdsUpdateInfo Info { get; }
    }
}
