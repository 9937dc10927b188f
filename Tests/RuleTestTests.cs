using Runner;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The rules' own debug runs, started after install and init as the host starts them.
    /// </summary>
    public class RuleTestTests
    {
        [Theory]
        [InlineData("003")]
        [InlineData("004")]
        [InlineData("007")]
        public void RuleTestRunsToItsEnd(string sRule)
        {
            RuleHost host = Rules.Load(sRule);
            host.Install();
            host.etRule.Rule_Init();

            host.etRule.Rule_Test();
        }
    }
}
