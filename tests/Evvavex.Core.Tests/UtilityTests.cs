using System.Text.RegularExpressions;
using Xunit;

// PluginManager, Utility and log4net hold process-wide state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Evvavex.Core.Tests
{
    public class UtilityTests
    {
        [Fact]
        public void LocalContactIdsAreConsecutive()
        {
            string first = Utility.GenerateUniqueLocalContactUID();
            string second = Utility.GenerateUniqueLocalContactUID();

            Assert.Matches(new Regex(@"^Outlook\d{4,}$"), first);
            Assert.Equal(int.Parse(first.Substring(7)) + 1, int.Parse(second.Substring(7)));
        }
    }
}
