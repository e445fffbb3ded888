/*
 * Extends IVpnClient with a settable Profile whose type can be cloned, validated and created with
 * a parameterless constructor.
 */
using DORLATO.Dashboard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Core.Interfaces
{
	public interface IVpnClientWithProfile<T> : IVpnClient
		where T : class, ICloneable<T>, IValidatedElement, new()
	{
		T Profile { get; set; }
	}
}
