/*
 * Holds a route target as host text, mask text and a nullable prefix length.
 */
namespace DORLATO.Dashboard.Service.Router.BusinessEntities
{
	public class RouteDestination
	{
		public string Host { get; set; }

		public string Mask { get; set; }

		public byte? PrefixLength { get; set; }
	}
}
