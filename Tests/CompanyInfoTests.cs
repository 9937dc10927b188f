/*
 * Checks stage 3 for each rule by turning a fixed company address into a CompanyInfoEntity and
 * comparing chosen fields with the expected text. Each case goes through RuleHost.GetCompanyInfo,
 * which sets sCompanyUrl and then lets the rule fill the rest. The tests also cover three other
 * outcomes: a field the rule never assigns stays null, a page that cannot be fetched gives empty
 * strings, and a rule can leave a whole record unfilled.
 */
using CollectionInterFace.Entity.V1;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Stage 3: a company address gives the company's record, each field as the rule reads it.
    /// </summary>
    public class CompanyInfoTests
    {
        /// <summary>
        /// Passes "" as the search address, since no test here reads sSearchUrl.
        /// </summary>
        private static CompanyInfoEntity Collect(string sRule, string sCompanyUrl)
        {
            return Rules.Load(sRule).GetCompanyInfo(sCompanyUrl, "");
        }

        [Fact]
        public void Rule002ReadsTheProfileAndJoinsThePhones()
        {
            CompanyInfoEntity etCompany = Collect("002", "//m.1688.com/winport/101.html");

            Assert.Equal("杭州云帆科技有限公司", etCompany.sCompanyName);
            Assert.Equal("浙江省杭州市西湖区文三路12号", etCompany.sAddress);
            Assert.Equal("王建国", etCompany.sLinkMan);
            Assert.Equal("0571-88000707,13801010303", etCompany.sTel);
            Assert.Equal("ISO9001", etCompany.sAuthenticationSystem);
            // The expected registration info is the registration number and the registering
            // authority run together with no separator.
            Assert.Equal("91310000101杭州市市场监督管理局", etCompany.sRegeditInfo);
            Assert.Equal("http://m.1688.com/winport/101.html", etCompany.sWebSite);
        }

        /// <summary>
        /// Rule 003 fills fields from both the contact page and the company page. Telephone, mobile
        /// and fax go to separate fields, and the product list is joined with a comma.
        /// </summary>
        [Fact]
        public void Rule003ReadsTheContactAndCompanyPages()
        {
            CompanyInfoEntity etCompany = Collect("003", "https://www.bmlink.com/c/101");

            Assert.Equal("杭州云帆科技有限公司", etCompany.sCompanyName);
            Assert.Equal("王建国", etCompany.sLinkMan);
            Assert.Equal("0571-88000707", etCompany.sTel);
            Assert.Equal("13801010303", etCompany.sMobile);
            Assert.Equal("0571-87000707", etCompany.sFax);
            Assert.Equal("浙江省杭州市西湖区文三路12号", etCompany.sAddress);
            Assert.Equal("801313", etCompany.sQQ);
            Assert.Equal("专业从事电子元器件、传感器的研发与销售。", etCompany.sCompanyInfo);
            Assert.Equal("电子", etCompany.sIndustry);
            Assert.Equal("电子元器件,传感器", etCompany.sProduct);
            Assert.Equal("杭州", etCompany.sRegeditCity);
        }

        /// <summary>
        /// Rule 004's shop-page case expects sQQ to be null, not "". The rule never assigns that
        /// field here, so it keeps the property's default.
        /// </summary>
        [Fact]
        public void Rule004ReadsTheShopPage()
        {
            CompanyInfoEntity etCompany = Collect("004", "http://s.co188.com/search/companyItem?srcid=101&amp;s_phrase=true");

            Assert.Equal("杭州云帆科技有限公司", etCompany.sCompanyName);
            Assert.Equal("王建国", etCompany.sLinkMan);
            Assert.Equal("0571-88000707", etCompany.sTel);
            Assert.Equal("13801010303", etCompany.sMobile);
            Assert.Equal("info101@example.com", etCompany.sEmail);
            Assert.Equal("310000", etCompany.sZipCode);
            Assert.Null(etCompany.sQQ);
        }

        /// <summary>
        /// When company 102 has no shop page, rule 004 reads the company's own site instead. In
        /// that case sWebSite is the site address on its own subdomain, not the search-item
        /// address.
        /// </summary>
        [Fact]
        public void Rule004ReadsTheCompanySiteWhenThereIsNoShopPage()
        {
            CompanyInfoEntity etCompany = Collect("004", "http://s.co188.com/search/companyItem?srcid=102&amp;s_phrase=true");

            Assert.Equal("上海星辰科技有限公司", etCompany.sCompanyName);
            Assert.Equal("专业从事管理软件、系统集成的研发与销售。", etCompany.sCompanyInfo);
            Assert.Equal("李明", etCompany.sLinkMan);
            Assert.Equal("021-88000714", etCompany.sTel);
            Assert.Equal("13801020306", etCompany.sMobile);
            Assert.Equal("801326", etCompany.sQQ);
            Assert.Equal("上海市浦东新区张江路13号", etCompany.sAddress);
            Assert.Equal("201203", etCompany.sZipCode);
            Assert.Equal("http://102.biz.co188.com", etCompany.sWebSite);
        }

        /// <summary>
        /// Rule 005 splits one contact entry into a name (sLinkMan) and a job title (sPosition).
        /// sCity holds the country and the city joined, as "中国杭州".
        /// </summary>
        [Fact]
        public void Rule005ReadsTheInfoTableAndSplitsTheContact()
        {
            CompanyInfoEntity etCompany = Collect("005", "http://cn.diytrade.com/china/cs/101/main.html");

            Assert.Equal("杭州云帆科技有限公司", etCompany.sCompanyName);
            Assert.Equal("王建国", etCompany.sLinkMan);
            Assert.Equal("经理", etCompany.sPosition);
            Assert.Equal("0571-88000707", etCompany.sTel);
            Assert.Equal("13801010303", etCompany.sMobile);
            Assert.Equal("中国杭州", etCompany.sCity);
            Assert.Equal("电子", etCompany.sIndustry);
            Assert.Equal("专业从事电子元器件、传感器的研发与销售。", etCompany.sCompanyInfo);
        }

        /// <summary>
        /// For a showroom address, sWebSite is the company address itself.
        /// </summary>
        [Fact]
        public void Rule006ReadsAShowroomCompany()
        {
            CompanyInfoEntity etCompany = Collect("006", "http://cn.made-in-china.com/showroom/co102");

            Assert.Equal("上海星辰科技有限公司", etCompany.sCompanyName);
            Assert.Equal("上海", etCompany.sCity);
            Assert.Equal("李明", etCompany.sLinkMan);
            Assert.Equal("021-88000714", etCompany.sTel);
            Assert.Equal("管理软件,系统集成", etCompany.sProduct);
            Assert.Equal("50-100人", etCompany.sStaffNumber);
            Assert.Equal("专业从事管理软件、系统集成的研发与销售。", etCompany.sCompanyInfo);
            Assert.Equal("http://cn.made-in-china.com/showroom/co102", etCompany.sWebSite);
        }

        [Fact]
        public void Rule006ReadsAnOldStyleCompany()
        {
            CompanyInfoEntity etCompany = Collect("006", "http://co101.cn.made-in-china.com");

            Assert.Equal("杭州云帆科技有限公司", etCompany.sCompanyName);
            Assert.Equal("王建国", etCompany.sLinkMan);
            Assert.Equal("0571-88000707", etCompany.sTel);
            Assert.Equal("0571-87000707", etCompany.sFax);
            Assert.Equal("贸易型", etCompany.sBusiness);
            Assert.Equal("100万元", etCompany.sAnnualTurnover);
            Assert.Equal("500平方米", etCompany.sFactoryArea);
            Assert.Equal("http://cn.made-in-china.com/showroom/co101-contact.html", etCompany.sWebSite);
        }

        /// <summary>
        /// Rule 007 takes the mobile from the company's contact page, not from the main page.
        /// </summary>
        [Fact]
        public void Rule007TakesTheMobileFromTheContactPage()
        {
            CompanyInfoEntity etCompany = Collect("007", "http://dianzi.soqi.com/COM101/");

            Assert.Equal("杭州云帆科技有限公司", etCompany.sCompanyName);
            Assert.Equal("王建国", etCompany.sLinkMan);
            Assert.Equal("13801010303", etCompany.sMobile);
            Assert.Equal("0571-88000707", etCompany.sTel);
            Assert.Equal("801313", etCompany.sQQ);
            Assert.Equal("浙江省杭州市西湖区文三路12号", etCompany.sAddress);
        }

        /// <summary>
        /// A page that cannot be fetched still gives a record. Main_GetWebFileToHtmlNode returns an
        /// empty document, and the kernel's read helpers give "" when nothing matches, so name and
        /// phone are expected as "". sMobile is expected to stay null because it is never assigned.
        /// </summary>
        [Fact]
        public void APageThatCannotBeFetchedLeavesEveryFieldEmpty()
        {
            CompanyInfoEntity etCompany = Collect("007", "http://dianzi.soqi.com/COM999/");

            Assert.Equal("", etCompany.sCompanyName);
            Assert.Equal("", etCompany.sTel);
            Assert.Null(etCompany.sMobile);
        }

        /// <summary>
        /// For an address that is not one of its sites, rule 003 is expected to fill nothing, not
        /// even the name, so sCompanyName stays null.
        /// </summary>
        [Fact]
        public void Rule003LeavesACompanyWithoutPhonesUnfilled()
        {
            CompanyInfoEntity etCompany = Collect("003", "http://sample-company.example/");

            Assert.Null(etCompany.sCompanyName);
        }
    }
}
