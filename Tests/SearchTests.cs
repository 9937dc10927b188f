/*
 * Checks stage 1 for each rule. The keyword goes into a PlanBaseEntity through
 * RuleHost.GetSearchUrls, and the rule must return one address per result page. Each site places
 * the page number differently in the address (beginPage, pN.html, pageNow, 0-s-c-N, page=N, p=N),
 * so the last address is compared exactly.
 */
using System.Collections.Generic;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Stage 1: a keyword gives every result page, at each site's page size.
    /// </summary>
    public class SearchTests
    {
        /// <summary>
        /// The keyword 科技 fills two pages on every site except 007, which gives three. The last
        /// entry is read at index iPageCount - 1, so a list shorter than expected fails the count
        /// check first.
        /// </summary>
        [Theory]
        [InlineData("002", 2, "http://m.1688.com/gongsi_search/-e7a791e68a80.html?spm=a26g8.7662816.0.0.OCwq4B&sortType=pmSort&beginPage=2")]
        [InlineData("003", 2, "http://www.bmlink.com/company/search/p2.html?key=%bf%c6%bc%bc")]
        [InlineData("004", 2, "http://s.co188.com/search/company?keyword=%bf%c6%bc%bc&pageNow=2&s_phrase=true")]
        [InlineData("005", 2, "https://cn.diytrade.com/china/suppliers/0-s-c-2/Search.html?qs=%e7%a7%91%e6%8a%80&qc=comp")]
        [InlineData("006", 2, " http://cn.made-in-china.com/companysearch.do?propertyValues=&action=hunt&senior=0&certFlag=0&order=0&style=b&page=2&comProvince=nolimit&comCity=&size=30&viewType=&word=%bf%c6%bc%bc&from=hunt&comServiceType=&chooseUniqfield=0")]
        [InlineData("007", 3, "http://www.soqi.com/zhi?wd=%e7%a7%91%e6%8a%80&p=3")]
        public void KeywordGivesEveryResultPage(string sRule, int iPageCount, string sLastUrl)
        {
            List<string> lstSearchUrl = Rules.Load(sRule).GetSearchUrls("科技");

            Assert.Equal(iPageCount, lstSearchUrl.Count);
            Assert.Equal(sLastUrl, lstSearchUrl[iPageCount - 1]);
        }

        /// <summary>
        /// A keyword that matches nothing gives no addresses at all, not even a single empty first
        /// page.
        /// </summary>
        [Theory]
        [InlineData("002")]
        [InlineData("003")]
        [InlineData("004")]
        [InlineData("005")]
        [InlineData("006")]
        [InlineData("007")]
        public void KeywordWithNoMatchGivesNoPage(string sRule)
        {
            Assert.Empty(Rules.Load(sRule).GetSearchUrls("不存在"));
        }

        /// <summary>
        /// Only rules 003, 004 and 006 are required to treat a blank keyword (" ") as giving no
        /// page.
        /// </summary>
        [Theory]
        [InlineData("003")]
        [InlineData("004")]
        [InlineData("006")]
        public void EmptyKeywordGivesNoPage(string sRule)
        {
            Assert.Empty(Rules.Load(sRule).GetSearchUrls(" "));
        }

        /// <summary>
        /// For rule 007, a keyword that names a category gives that category's listing address
        /// instead of a keyword-search address, here as a single page.
        /// </summary>
        [Fact]
        public void Rule007KeywordNamingACategoryGivesTheCategoryPages()
        {
            Assert.Equal(new[] { "http://www.soqi.com/fenlei/nongye/all/?p=1" }, Rules.Load("007").GetSearchUrls("农业"));
        }
    }
}
