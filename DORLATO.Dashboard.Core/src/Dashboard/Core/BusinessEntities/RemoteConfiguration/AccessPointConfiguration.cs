/*
 * Remote configuration section carrying a suggested APN string.
 */
namespace DORLATO.Dashboard.Core.BusinessEntities.RemoteConfiguration
{
	public class AccessPointConfiguration : BaseConfiguration
	{
		public string SuggestedApn { get; set; }
	}
}
