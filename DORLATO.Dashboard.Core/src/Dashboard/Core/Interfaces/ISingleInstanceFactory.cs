/*
 * Creates single-instance helpers: one for the first instance and one general.
 */
namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface ISingleInstanceFactory
    {
        ISingleInstanceHelper CreateFirstInstanceHelper();
        ISingleInstanceHelper CreateSingleInstanceHelper();
    }
}
