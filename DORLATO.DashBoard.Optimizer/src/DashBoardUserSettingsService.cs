/*
 * Specializes the generic settings updater for dashboard values by supplying their converter and
 * their file-backed persistence helper.
 */
using System;

namespace DORLATO.DashBoard.Optimizer
{
	class DashBoardUserSettingsService : SettingsUpdaterService<DashBoardUserValue>
	{
		public DashBoardUserSettingsService()
		{
			Converter = new DashBoardUserValueConverter();
			Helper = new DashBoardUserSettingsHelper();
		}
	}
}
