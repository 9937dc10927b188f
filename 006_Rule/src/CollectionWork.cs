/*
 * Scrapes company listings from a Chinese business directory site and fills the host's entities
 * with what it finds. Rule_GetSearchUrlArray turns a keyword into one search URL per results page
 * in etSearchInfo.lstSearchUrl. Rule_GetTaskUrlArray reads one search page from
 * etSearchPlan.sSearchUrl and appends company links to lstCompanyUrl. Rule_GetCompanyInfoEntity
 * fetches a company's pages and writes the fields it finds onto the CompanyInfoEntity. Every page
 * is fetched through the base class's Main_GetWebFileToHtmlNode and decoded as GBK.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Xml.Xsl;
using CollectionInterFace.InterFace.Kernel.V1;
using CollectionInterFace.InterFace.V1;
using CollectionInterFace.Entity.V1;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using HtmlAgilityPack;

namespace Rule
{
    /// <summary>
    /// 功能:  中国制造网公司、中国制造网同行业排名  。89020
    /// 备注:  中国制造网公司:http://cn.made-in-china.com/product-search/`*`英文`*`    中国制造:http://www.made-in-china.cn/product-search/`*`英文`*`
    /// </summary>
    public class CollectionWork : MainKernel_V1, RuleInterFace_V1
    {
        /// <summary>
        /// 构造函数,不要改变.
        /// </summary>
        /// <param name="theMainObject"> 主窗口对象. </param>
        public CollectionWork(MainInterFace_V1 theMainObject)
            : base(theMainObject)
        {
        }

        //---------------------------------------------------------------------------------------------
        #region  采集接口

        /// <summary>
        /// 不能删除
        /// 软件安装时的初始化，初始化规则 类公用的参数；
        /// </summary>
        /// <param name="etInit"></param> 
        public void  Rule_Install(InitEntity etInit)
        {

            // 规则中类中参数初始换
            etInit.etRuleOtherInfo.iEstimate_PageDataCount = 20;
        }

        /// <summary>
        /// 软件启动时，有规则被使用时，初始化规则 对象公用的参数；
        /// </summary>
        public void  Rule_Init()
        {

        }

        /// <summary>
        /// 不可以删除
        /// 软件正常启动时，有规则被使用时，程序自动回调函数，传递了所有数据信息。可以利用其中的数据
        /// 重新初始化规则中的方法
        /// </summary>
        public void Rule_Contiune()
        {

        }

        /// <summary>
        /// 添加企业信息时的回调函数，用来规则编写制定规则，过滤采集的企业信息
        /// </summary>
        /// <param name="etCompanyInfo"></param>
        /// <returns></returns>
        public bool Rule_OnRecoverAddCompany(CompanyInfoEntity etCompanyInfo)
        {
            // No filtering is applied, so every company passed in is accepted.
            return true;
        }



        /// <summary>
        /// 内部测试方法
        /// </summary>
        public void Rule_Test()
        {
        }


        /// <summary>
        /// 获取企业Url列表
        /// </summary>
        /// <param name="etSearchPlan">查询企业的Url和搜索Url</param>
        public void Rule_GetTaskUrlArray(SearchPlanEntity etSearchPlan)
        {

            // The search page is decoded as GBK, the same encoding used for the keyword when the
            // search URLs were built.
            HtmlNode htNode = Main_GetWebFileToHtmlNode(etSearchPlan.sSearchUrl, Encoding.GetEncoding("gbk"));
            // Each match is the company link anchor of one result row; if none match, SelectNodes
            // returns null and no company is added.
            HtmlNodeCollection companyNodes = htNode.SelectNodes("//ul[@class='co-lst']/li/div[1]/label/a");
            if (companyNodes == null)
            {
                return;
            }
            // Links are appended in page order, and duplicates already in lstCompanyUrl are not
            // checked.
            for (int iCompanyIndex = 0; iCompanyIndex < companyNodes.Count; iCompanyIndex++)
            {


                HtmlNode node = companyNodes[iCompanyIndex];
                // The href value is stored exactly as found, with no trimming or resolving against
                // the page URL.
                etSearchPlan.lstCompanyUrl.Add(node.Attributes["href"].Value);
            }

        }


        /// <summary>
        /// 获取搜索的Url列表
        /// </summary>
        /// <param name="etSearchInfo"></param>
        public void Rule_GetSearchUrlArray(SearchInfoEntity etSearchInfo)
        {
            // A null keyword becomes an empty string and is trimmed before encoding. The keyword
            // is URL-encoded as GBK so that Chinese words match the site's encoding.
            string sKeyWord = Main_UrlEncoding((etSearchInfo.etPlanBase.etKeyWord.sKeyWord ?? "").Trim(), Encoding.GetEncoding("gbk"));

            // An empty encoded keyword leaves lstSearchUrl unchanged.
            if (sKeyWord == null || sKeyWord.Trim().Equals(""))
            {
                return;
            }
            // Page 1 is fetched with size=30 only to read the total hit count shown on it.
            HtmlNode htNode = Main_GetWebFileToHtmlNode(@"http://cn.made-in-china.com/companysearch.do?propertyValues=&action=hunt&senior=0&certFlag=0&order=0&style=b&page=1&comProvince=nolimit&comCity=&size=30&viewType=&word=" + sKeyWord + "&from=hunt&comServiceType=&chooseUniqfield=0", Encoding.GetEncoding("gbk"));
            // Convert.ToInt32 throws a FormatException if the span text is not a plain integer.
            // The result is held in a double so that the division below keeps its fraction.
            double count = Convert.ToInt32(htNode.SelectSingleNode("//div[@class='lst-lead-node']/span").InnerText);

            // The number of pages is rounded up. For example, 65 hits gives 65/30 = 2.17, which
            // becomes 3 pages, while 60 hits gives exactly 2.
            count = Convert.ToInt32(Math.Ceiling(count / 30));

            // iPageIndex is zero-based, but the site's page parameter starts at 1, so
            // page=1..count is emitted.
            for (int iPageIndex = 0; iPageIndex < count; iPageIndex++)
            {

                // This URL must keep the same size=30 as the count request, or the page total
                // computed above no longer matches.
                etSearchInfo.lstSearchUrl.Add(@" http://cn.made-in-china.com/companysearch.do?propertyValues=&action=hunt&senior=0&certFlag=0&order=0&style=b&page=" + (iPageIndex + 1) + "&comProvince=nolimit&comCity=&size=30&viewType=&word=" + sKeyWord + "&from=hunt&comServiceType=&chooseUniqfield=0");
            }
        }

        /// <summary>
        /// 获取某企业的公司信息
        /// </summary>
        /// <param name="etCompanyInfo"></param>
        public void Rule_GetCompanyInfoEntity(CompanyInfoEntity etCompanyInfo)
        {
            string sUrl = etCompanyInfo.sCompanyUrl.Trim();

            #region new模式

            // URLs containing "showroom" take the newer layout, where the URL itself is the base
            // for every page. Any other URL is treated as a company subdomain.
            if (sUrl.Contains("showroom"))
            {
                //公司主营产品  是  公司信息中的这一部分。公司信息全用一个xpath取出来
                //没有联系方式页面采集  sLinkMan    sCity  sFax      sZipCode   公司简介   主营产品    联系方式
                string showroomUrl = sUrl;
                string contactUrl = sUrl + @"-contact.html";
                // The company-info page is the base URL with "-companyinfo.html" appended.
                string companyInfoUrl = sUrl + @"-companyinfo.html";
                HtmlNode companyInfHtml = Main_GetWebFileToHtmlNode(companyInfoUrl, Encoding.GetEncoding("gbk"));
                HtmlNode showroomHtml = Main_GetWebFileToHtmlNode(showroomUrl, Encoding.GetEncoding("gbk"));
                
                // Profile, products, business scope, business model and staff count come from the
                // company-info page. The showroom page supplies the contact fields.
                etCompanyInfo.sCompanyInfo = Main_GetElementTextToString(companyInfHtml, "//div[@class='boxCont']/p");
                // Table rows are located by the text in their th header, so the order of the rows
                // does not affect the result.
                etCompanyInfo.sProduct = Main_GetElementDataToString(companyInfHtml, "//table/tr[th[contains(text(),'主营产品')]]/td ");
                etCompanyInfo.sIndustry = Main_GetElementDataToString(companyInfHtml, "//table/tr[th[contains(text(),'业务范围')]]/td");
                etCompanyInfo.sBusiness = Main_GetElementDataToString(companyInfHtml, "//table/tr[th[contains(text(),'经营模式')]]/td");
                etCompanyInfo.sStaffNumber = Main_GetElementDataToString(companyInfHtml, "//table/tr[th[contains(text(),'员工人数')]]/td");

                etCompanyInfo.sCompanyName = Main_GetElementDataToString(showroomHtml, "//table/tr[th[contains(text(),'公司名称')]]/td");
                etCompanyInfo.sCity = Main_GetElementDataToString(showroomHtml, "//table/tr[th[contains(text(),'所在城市')]]/td");
                etCompanyInfo.sLinkMan = Main_GetElementDataToString(showroomHtml, "//table/tr[th[contains(text(),'联系人')]]/td");
                etCompanyInfo.sTel = Main_GetElementDataToString(showroomHtml, "//table/tr[th[contains(text(),'联系电话')]]/td");
                etCompanyInfo.sFax = Main_GetElementDataToString(showroomHtml, "//table/tr[th[contains(text(),'传真')]]/td");
                etCompanyInfo.sAddress = Main_GetElementDataToString(showroomHtml, "//table/tr[th[contains(text(),'地址')]]/td");
                etCompanyInfo.sZipCode = Main_GetElementDataToString(showroomHtml, "//table/tr[th[contains(text(),'邮编')]]/td");
                // The website is the href of the first link in the top navigation bar.
                etCompanyInfo.sWebSite = Main_GetElementDataToString(showroomHtml, "//div[@class='top_nav']/a[1]/@href");
                
            }
            #endregion new模式
            #region old模式
            else //old模式
            {
                string sCompanyID = sUrl.Replace(@"http://", "").Replace(@".cn.made-in-china.com", "");
                // The ID is rebuilt into showroom page URLs, so both layouts read the same kinds
                // of pages.
                string contactUrl = @"http://cn.made-in-china.com/showroom/" + sCompanyID + @"-contact.html";
                string companyInfoUrl = @"http://cn.made-in-china.com/showroom/" + sCompanyID + @"-companyinfo.html";


                // Both pages are fetched before the access check below, so a denied request still
                // costs two downloads.
                HtmlNode contactHtml = Main_GetWebFileToHtmlNode(contactUrl, Encoding.GetEncoding("gbk"));
                HtmlNode companyInfoHtml = Main_GetWebFileToHtmlNode(companyInfoUrl, Encoding.GetEncoding("gbk"));
                // A page containing "拒绝访问" (access denied) ends the method and leaves every field
                // of etCompanyInfo unchanged.
                if (contactHtml.InnerText.Contains("拒绝访问"))
                {
                    return;
                }

                // The contact fields are read from the card markup of the contact page.
                etCompanyInfo.sCompanyName = Main_GetElementDataToString(contactHtml, "//dl[@class='card-company-info']/dd/h3");
                etCompanyInfo.sLinkMan = Main_GetElementDataToString(contactHtml, "//div[@class='card-name js-hidden4sem']");
                etCompanyInfo.sTel = Main_GetElementDataToString(contactHtml, "//dl[@class='js-hidden4sem']/dt[contains(text(),'电话')]/following-sibling::dd/p");
                etCompanyInfo.sFax = Main_GetElementDataToString(contactHtml, "//dl[@class='js-hidden4sem']/dt[contains(text(),'传真')]/following-sibling::dd");
                etCompanyInfo.sAddress = Main_GetElementDataToString(contactHtml, "//dl[@class='js-hidden4sem']/dt[contains(text(),'地址')]/following-sibling::dd");
                // The contact page URL is stored as the website, because this layout reads no
                // separate site link.
                etCompanyInfo.sWebSite = contactUrl;
                etCompanyInfo.sCompanyInfo = Main_GetElementTextToString(companyInfoHtml, "//div[@class='companyInf js-companyInf']");
                // The fields are taken by row position in the info table: row 1 is products, row 3
                // is business model, row 5 is staff, row 6 is turnover and row 7 is factory area.
                // If the rows are reordered, wrong values land in these fields.
                etCompanyInfo.sBusiness = Main_GetElementDataToString(companyInfoHtml, "//div[@class='boxCont']/table/tr[3]/td ");
                etCompanyInfo.sProduct = Main_GetElementDataToString(companyInfoHtml, "//div[@class='boxCont']/table/tr[1]/td");
                etCompanyInfo.sStaffNumber = Main_GetElementDataToString(companyInfoHtml, "//div[@class='boxCont']/table/tr[5]/td ");                
                etCompanyInfo.sAnnualTurnover = Main_GetElementDataToString(companyInfoHtml, "//div[@class='boxCont']/table/tr[6]/td");
                etCompanyInfo.sFactoryArea = Main_GetElementDataToString(companyInfoHtml, "//div[@class='boxCont']/table/tr[7]/td");
            }
            #endregion old模式
        }
        #endregion 采集接口
        //------------------------------------华丽分割线-------------------------------------
    }

}
