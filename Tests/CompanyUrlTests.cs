/*
 * Checks stage 2 for each rule: one result-page address must give the expected number of company
 * addresses, and the first one must match exactly. Each case goes through RuleHost.GetCompanyUrls,
 * which sets only sSearchUrl and returns whatever the rule added to lstCompanyUrl.
 */
using System.Collections.Generic;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Stage 2: a result page gives its company addresses, completed as each rule completes them.
    /// </summary>
    public class CompanyUrlTests
    {
        /// <summary>
        /// The counts follow each site's page size. For example, the 006 address asks for size=30
        /// and gives 30, while 004 gives 20. The first address must match character for character,
        /// so 002 expects scheme-relative links to stay as written and 003 expects https addresses.
        /// </summary>
        [Theory]
        [InlineData("002", "http://m.1688.com/gongsi_search/-e7a791e68a80.html?spm=a26g8.7662816.0.0.OCwq4B&sortType=pmSort&beginPage=2", 1, "//m.1688.com/winport/131.html")]
        [InlineData("003", "http://www.bmlink.com/company/search/p2.html?key=%bf%c6%bc%bc", 11, "https://www.bmlink.com/c/121")]
        [InlineData("004", "http://s.co188.com/search/company?keyword=%bf%c6%bc%bc&pageNow=1&s_phrase=true", 20, "http://s.co188.com/search/companyItem?srcid=101&amp;s_phrase=true")]
        [InlineData("005", "https://cn.diytrade.com/china/suppliers/0-s-c-2/Search.html?qs=%e7%a7%91%e6%8a%80&qc=comp", 1, "http://cn.diytrade.com/china/cs/131/main.html")]
        [InlineData("006", " http://cn.made-in-china.com/companysearch.do?page=1&size=30&word=%bf%c6%bc%bc", 30, "http://co101.cn.made-in-china.com")]
        [InlineData("007", "http://www.soqi.com/zhi?wd=%e7%a7%91%e6%8a%80&p=3", 1, "http://jixie.soqi.com/COM131/")]
        [InlineData("007", "http://www.soqi.com/fenlei/nongye/all/?p=1", 9, "http://nongye.soqi.com/COM104/")]
        public void ResultPageGivesItsCompanies(string sRule, string sSearchUrl, int iCount, string sFirstUrl)
        {
            List<string> lstCompanyUrl = Rules.Load(sRule).GetCompanyUrls(sSearchUrl);

            Assert.Equal(iCount, lstCompanyUrl.Count);
            Assert.Equal(sFirstUrl, lstCompanyUrl[0]);
        }

        /// <summary>
        /// Both company link forms are kept: entry 0 is the co101 subdomain form and entry 1 is the
        /// showroom form.
        /// </summary>
        [Fact]
        public void Rule006KeepsBothLinkForms()
        {
            List<string> lstCompanyUrl = Rules.Load("006").GetCompanyUrls("http://cn.made-in-china.com/companysearch.do?page=1&size=30&word=%bf%c6%bc%bc");

            Assert.Equal("http://cn.made-in-china.com/showroom/co102", lstCompanyUrl[1]);
        }

        /// <summary>
        /// A page number past the results, and 007's bare category index, must give an empty list,
        /// not an exception.
        /// </summary>
        [Theory]
        [InlineData("005", "https://cn.diytrade.com/china/suppliers/0-s-c-9/Search.html?qs=%e7%a7%91%e6%8a%80&qc=comp")]
        [InlineData("006", "http://cn.made-in-china.com/companysearch.do?page=9&size=30&word=%bf%c6%bc%bc")]
        [InlineData("007", "http://www.soqi.com/fenlei/nongye")]
        public void PageWithoutCompanyLinksGivesNoCompany(string sRule, string sSearchUrl)
        {
            Assert.Empty(Rules.Load(sRule).GetCompanyUrls(sSearchUrl));
        }
    }
}
