/*
 * Lists the phases of an operation: none, start, progress and end.
 */
using System;

namespace DORLATO.DashBoard.Optimizer
{
	public enum OperationStatus
	{
		Nothing,
		Start,
		Progress,
		End
	}
}
