/*
 * Holds the state of one flash operation: target path, kind, composite device, password rules and
 * info; a new instance starts Pending.
 */
using System;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
	public class FlashInfo
	{
		public String Path { get; set; }
		public FlashType Type { get; set; }
		public CompositeDevice CompositeDevice { get; set; }

		public FlashState State { get; set; }
		public PasswordRules PasswordRules { get; set; }
		public PasswordInfo PasswordInfo { get; set; }

		public FlashInfo()
		{
			State = FlashState.Pending;
		}
	}
}
