/*
 * Scrapes a supplier directory site into the host's entities through three steps.
 * Rule_GetSearchUrlArray turns a keyword into the list of result-page URLs. Rule_GetTaskUrlArray
 * turns one result page into company profile URLs. Rule_GetCompanyInfoEntity fills one company
 * record from its profile page. All fetching and parsing go through the inherited Main_ helpers,
 * and each step passes its results on only by adding to lists or setting fields on the entity it
 * receives.
 */
using System;
using System.Text;
using HtmlAgilityPack;
using CollectionInterFace.InterFace.V1;
using CollectionInterFace.InterFace.Kernel.V1;
using CollectionInterFace.Entity.V1;

namespace Rule
{
    /// <summary>
    /// The host calls these interface hooks. The install, init, continue and test hooks do nothing,
    /// and the recover hook always accepts the company.
    /// </summary>
    public class CollectionWork : MainKernel_V1, RuleInterFace_V1
    {
        public CollectionWork(MainInterFace_V1 theMainObject)
            : base(theMainObject)
        {

        }

        /// <summary>
        /// 安装接口调用方法
        /// </summary>
        public void Rule_Install(InitEntity etInit)
        {

        }

        /// <summary>
        /// 采集初始化化接口调用方法
        /// </summary>
        public void Rule_Init()
        {

        }

        /// <summary>
        /// 恢复采集调用方法
        /// </summary>
        public void Rule_Contiune()
        {

        }

        /// <summary>
        /// 恢复采集界面
        /// </summary>
        public bool Rule_OnRecoverAddCompany(CompanyInfoEntity etCompanyInfo)
        {
            return true;
        }

        /// <summary>
        /// 测试用
        /// </summary>
        public void Rule_Test()
        {
        }

        /// <summary>
        /// 获取任务页面
        /// </summary>
        public void Rule_GetTaskUrlArray(SearchPlanEntity etSearchPlan)
        {
            HtmlNode htmlNode = Main_GetWebFileToHtmlNode(etSearchPlan.sSearchUrl, Encoding.UTF8);
            // Selects the link inside each company heading of the result list; the href values are
            // site-relative paths.
            HtmlNodeCollection htmlNodeCollection = htmlNode.SelectNodes("//ul[@class='comItems']/li/div/h3/a");
            // SelectNodes returns null, not an empty collection, when the page has no company links.
            if (htmlNodeCollection == null)
            {
                return;
            }
            for (int i = 0; i < htmlNodeCollection.Count; i++)
            {
                HtmlNode linkNode = htmlNodeCollection[i];
                // Prefixes the site root, because the href holds only a path.
                etSearchPlan.lstCompanyUrl.Add("http://cn.diytrade.com" + linkNode.Attributes["href"].Value);
            }
        }

        /// <summary>
        /// 获取搜索页面
        /// </summary>
        public void Rule_GetSearchUrlArray(SearchInfoEntity etSearchInfo)
        {
            // Records UTF-8 in the plan's rule settings so that later steps can read the page
            // encoding from the plan.
            etSearchInfo.etPlanBase.etRuleFile.etRuleOther.encoding = Encoding.UTF8;
            HtmlNode htmlNode = Main_GetWebFileToHtmlNode("https://cn.diytrade.com/china/suppliers/0-s-c-1/Search.html?ns=1&qc=comp&qs=" + Main_UrlEncoding(etSearchInfo.etPlanBase.etKeyWord.sKeyWord), Encoding.UTF8);
            // Reads the total hit count from the first bold element in the status bar;
            // Convert.ToInt32 needs that text to be a plain integer.
            int iResultCount = Convert.ToInt32(htmlNode.SelectSingleNode("//div[@class='statusBox md ui-helper-clearfix']/span/b[1]").InnerText);
            // Ceiling division at 30 results per page: 61 hits gives 2 with remainder 1, so 3
            // pages; 60 gives exactly 2; 0 hits adds no URLs.
            int iPageCount = iResultCount / 30;
            int iPageMod = iResultCount % 30;
            if (iPageMod > 0)
            {
                iPageCount++;
            }
            for (int i = 0; i < iPageCount; i++)
            {
                // Page numbers in the path are 1-based, so loop index i maps to page i + 1.
                etSearchInfo.lstSearchUrl.Add("https://cn.diytrade.com/china/suppliers/0-s-c-" + (i + 1) + "/Search.html?qs=" + Main_UrlEncoding(etSearchInfo.etPlanBase.etKeyWord.sKeyWord) + "&qc=comp");
            }
        }

        /// <summary>
        /// 获取公司资料页面
        /// </summary>
        public void Rule_GetCompanyInfoEntity(CompanyInfoEntity etCompanyInfo)
        {
            HtmlNode htmlNode = Main_GetWebFileToHtmlNode(etCompanyInfo.sCompanyUrl, Encoding.UTF8);
            // Finds the details table under the block whose h4 heading holds the company-info
            // label.
            HtmlNode infoTableNode = htmlNode.SelectSingleNode("//div[h4[text()='公司信息']]/..//div[@class='cnt comInfoContainer']/table[@class='comInfoTable']");
            // Each field is matched by its row header text, including the full-width colon, so
            // labels must match the page exactly.
            etCompanyInfo.sCompanyName = Main_GetElementDataToString(infoTableNode, "tr[th[text()='公司名称︰']]/td");
            etCompanyInfo.sCity = Main_GetElementDataToString(infoTableNode, "tr[th[text()='国家/地区︰']]/td/h3");
            etCompanyInfo.sAddress = Main_GetElementDataToString(infoTableNode, "tr[th[text()='公司地址︰']]/td");
            etCompanyInfo.sZipCode = Main_GetElementDataToString(infoTableNode, "tr[th[text()='邮政编码︰']]/td");
            etCompanyInfo.sTel = Main_GetElementDataToString(infoTableNode, "tr[th[text()='电话︰']]/td");
            etCompanyInfo.sFax = Main_GetElementDataToString(infoTableNode, "tr[th[text()='传真︰']]/td");
            string name_position = Main_GetElementDataToString(infoTableNode, "tr[th[text()='联系人︰']]/td").Replace("&nbsp", "");
            // For "Name(Manager)", the split keeps "Name" and Main_CutText takes "Manager" from
            // between the parentheses. With no "(" the whole text becomes the contact name.
            etCompanyInfo.sLinkMan = name_position.Split('(')[0];
            etCompanyInfo.sPosition = Main_CutText(name_position, "(", ")"); 
            etCompanyInfo.sMobile = Main_GetElementDataToString(infoTableNode, "tr[th[text()='手机︰']]/td");
            etCompanyInfo.sWebSite = Main_GetElementDataToString(infoTableNode, "tr[th[text()='公司网址︰']]/td/a");
            etCompanyInfo.sIndustry = Main_GetElementDataToString(infoTableNode, "tr[th[text()='主营行业︰']]/td/h3");
            etCompanyInfo.sBusiness = Main_GetElementDataToString(infoTableNode, "tr[th[text()='经营性质︰']]/td");
            etCompanyInfo.sCompanyCreateTime = Main_GetElementDataToString(infoTableNode, "tr[th[text()='成立年份︰']]/td");
            etCompanyInfo.sStaffNumber = Main_GetElementDataToString(infoTableNode, "tr[th[text()='员工人数︰']]/td");           
            // The description sits outside the details table, so it is searched from the page
            // root.
            etCompanyInfo.sCompanyInfo = Main_GetElementDataToString(htmlNode, "//div[@class='cnt comPageDesc']");

        }
    }
}
