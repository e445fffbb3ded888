/*
 * Returns a nullable support metric for a key. Because TKey is contravariant, a plugin that
 * supports a base key type also serves derived key types.
 */
namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface IPluginSupport<in TKey>
    {
        int? GetSupportMetric(TKey key);
    }
}
