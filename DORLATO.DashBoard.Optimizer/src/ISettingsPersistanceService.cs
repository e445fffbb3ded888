/*
 * Contract for a settings store: Start and Stop bracket the per-setting Read, Write and Delete
 * calls.
 */
namespace DORLATO.DashBoard.Optimizer
{
	public interface ISettingsPersistanceService<T>
	{
		void Start();
		void Stop();
		T Read(Setting<T> setting);
		void Write(Setting<T> element);
		void Delete(Setting<T> element);
	}
}
