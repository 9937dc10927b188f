/*
 * Checks that Rule_Install leaves each rule's settings in a fresh InitEntity. RuleAdvancedEntity
 * sets 500 threads, script deletion on, and an empty replace-ip list before the rule runs, so any
 * differing value comes from the rule itself.
 */
using CollectionInterFace.Entity.V1;
using Xunit;

namespace Tests
{
    public class InstallTests
    {
        /// <summary>
        /// The columns are the expected page estimate, threads, speed, delete-script flag,
        /// replace-0x00 flag, and replace-ip count. Only 002 changes the defaults: it sets 30
        /// threads, speed 5, script deletion off, and one replace-ip entry. Every other rule
        /// expects speed 0 because it never sets ISpeedLevel.
        /// </summary>
        [Theory]
        [InlineData("002", 30, 30, 5, false, false, 1)]
        [InlineData("003", 20, 500, 0, true, true, 0)]
        [InlineData("004", 20, 500, 0, true, true, 0)]
        [InlineData("005", 20, 500, 0, true, false, 0)]
        [InlineData("006", 20, 500, 0, true, false, 0)]
        [InlineData("007", 15, 500, 0, true, false, 0)]
        public void InstallLeavesTheRuleSettings(string sRule, int iEstimate, int iThreads, int iSpeed, bool isDeleteScript, bool isReplace0x00, int iReplaceIpCount)
        {
            InitEntity etInit = Rules.Load(sRule).Install();

            Assert.Equal(iEstimate, etInit.etRuleOtherInfo.iEstimate_PageDataCount);
            Assert.Equal(iThreads, etInit.etRuleAdvancedEntity.IMaxCollectionWorkThreadCount);
            Assert.Equal(iSpeed, etInit.etRuleAdvancedEntity.ISpeedLevel);
            Assert.Equal(isDeleteScript, etInit.etRuleAdvancedEntity.IsDeleteScript);
            Assert.Equal(isReplace0x00, etInit.etRuleAdvancedEntity.IsReplaceOx00to0x20);
            Assert.Equal(iReplaceIpCount, etInit.etRuleAdvancedEntity.lstReplaceIp.Count);
        }

        /// <summary>
        /// Rule 002's only replace-ip entry has an empty key, and its Encoding reports WebName
        /// "gb2312".
        /// </summary>
        [Fact]
        public void Rule002KeepsItsReplaceIpTextInGb2312()
        {
            ReplaceIpEntity etReplaceIp = Rules.Load("002").Install().etRuleAdvancedEntity.lstReplaceIp[0];

            Assert.Equal("", etReplaceIp.sKey);
            Assert.Equal("亲，慢慢来，请先坐下来喝口水", etReplaceIp.sValue);
            Assert.Equal("gb2312", etReplaceIp.encoding.WebName);
        }
    }
}
