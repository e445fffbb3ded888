/*
 * Typed Clone; out T lets an ICloneable<Derived> serve as an ICloneable<Base>.
 */
namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface ICloneable<out T>
    {
        T Clone();
    }
}
