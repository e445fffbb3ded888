/*
 * Pairs one window's description with descriptions of elements inside it.
 */
namespace DORLATO.Dashboard.Plugins.AutoClick.BusinessEntities {
	public class WindowInfo {
        public ElementInfo Window { get; set; }

        public ElementInfo[] Children { get; set; }
	}
}
