/*
 * Lets generic code test two setting values for equality.
 */
namespace DORLATO.DashBoard.Optimizer
{
	public interface IValueConverter<T>
	{
		bool AreEqual(T first, T second);
	}
}
