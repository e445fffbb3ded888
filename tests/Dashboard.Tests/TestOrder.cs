using System.Collections.Generic;
using System.Linq;
using Xunit;
using Xunit.Abstractions;

[assembly: TestCollectionOrderer("Dashboard.Tests.TestOrder", "Dashboard.Tests")]

namespace Dashboard.Tests
{
    /// <summary>
    /// The test classes run in the order of their names, the same at each run: several of them
    /// load the plug-ins of out/app/Plugins/, which the test host loads once, by the first to ask.
    /// </summary>
    public sealed class TestOrder : ITestCollectionOrderer
    {
        public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> testCollections)
        {
            return testCollections.OrderBy(c => c.DisplayName, System.StringComparer.Ordinal);
        }
    }
}
