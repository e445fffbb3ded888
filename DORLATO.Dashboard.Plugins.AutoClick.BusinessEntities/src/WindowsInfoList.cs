/*
 * A named list type for window descriptions that adds nothing to List.
 */
using System.Collections.Generic;

namespace DORLATO.Dashboard.Plugins.AutoClick.BusinessEntities {
	public class WindowsInfoList : List<WindowInfo> { }
}
