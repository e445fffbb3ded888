/*
 * Names what was done to a stored setting: nothing, set, error or delete.
 */
namespace DORLATO.DashBoard.Optimizer
{
	public enum PersistanceAction
	{
		Nothing,
		Set,
		Error,
		Delete
	}
}
