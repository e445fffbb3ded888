/*
 * Declares an empty sealed class with no members or behavior.
 */
using MbnApi;

namespace Broadband.Connectivity
{
    internal sealed class ServiceStub
    {
    }
}
