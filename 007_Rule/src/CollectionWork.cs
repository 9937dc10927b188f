/*
 * Scrapes company listings and contact details from soqi.com pages, using the base kernel's
 * page-fetch and XPath helpers. Rule_GetSearchUrlArray turns a keyword into a list of numbered
 * search-page URLs. Rule_GetTaskUrlArray reads one such page and collects its company URLs.
 * Rule_GetCompanyInfoEntity loads a company's main page and contact page to fill the entity's
 * fields. Each step identifies a page's layout by marker strings in its HTML, and TryInt32 falls
 * back to 0 when a page number cannot be parsed.
 */
using System;
using System.Text;
using System.Windows.Forms;
using CollectionInterFace.Entity.V1;
using CollectionInterFace.InterFace.Kernel.V1;
using CollectionInterFace.InterFace.V1;
using System.Text.RegularExpressions;
using HtmlAgilityPack;

using System.IO;
using System.Data;
using System.Net;

namespace Rule
{
    internal class CollectionWork : MainKernel_V1, RuleInterFace_V1
    {
        #region 类初始
        /// <summary>
        /// 类初始
        /// </summary>
        /// <param name="theMainObject">MainInterFace对象</param>
        public CollectionWork(MainInterFace_V1 theMainObject)
            : base(theMainObject)
        {
        }
        #endregion

        #region 架构接口
        #region 规则安装
        /// <summary>
        /// 规则安装接口
        /// </summary>
        /// <param name="etInit">初始信息</param>
        public void Rule_Install(InitEntity etInit)
        {
            // The estimated number of records per listing page is set once, at install time.
            etInit.etRuleOtherInfo.iEstimate_PageDataCount = 15;
        }
        #endregion

        #region 规则初始
        /// <summary>
        /// 规则初始接口
        /// </summary>
        public void Rule_Init()
        {
        }
        #endregion

        #region 重新启动后重新添加公司
        public bool Rule_OnRecoverAddCompany(CompanyInfoEntity etCompanyInfo)
        {
            // Every company re-added after a restart is accepted without any check.
            return true;
        }
        #endregion

        #region 继续
        /// <summary>
        /// 继续接口
        /// </summary>
        public void Rule_Contiune()
        {
        }
        #endregion

        public void Rule_Test()
        {
            // Runs the company-detail scrape against one fixed company URL; the filled entity is
            // neither returned nor shown.
            CompanyInfoEntity etCompanyInfo1 = new CompanyInfoEntity("");
            etCompanyInfo1.sCompanyUrl = "http://nongye.soqi.com/COMDwYBVwYNDwEREWX/";
            Rule_GetCompanyInfoEntity(etCompanyInfo1);
        }

        #region 取初始任务位置
        /// <summary>
        /// 取初始任务位置接口
        /// </summary>
        /// <param name="etSearchPlan">查找方案类</param>
        public void Rule_GetTaskUrlArray(SearchPlanEntity etSearchPlan)
        {

            HtmlNode html = Main_GetWebFileToHtmlNode(etSearchPlan.sSearchUrl, Encoding.UTF8);
            HtmlNodeCollection companyNodes = null;
            // Only a page containing both "index-main" and "index-left" is read as a result list;
            // any other page adds no URLs.
            if (html.InnerHtml.Contains("index-main") && html.InnerHtml.Contains("index-left"))
            {
                companyNodes = html.SelectNodes("//li[@class='list-list']/div/div/h2/a");
            }
            else
            {
                return;
            }

            if (companyNodes != null)
            {
                for (int index = 0; index < companyNodes.Count; index++)
                {
                    HtmlNode theNode = companyNodes[index];
                    // Every matched anchor is expected to carry an href attribute.
                    string sUrl = theNode.Attributes["href"].Value;
                    if (sUrl.Contains("http://") || sUrl.Contains("https://"))
                    {
                        etSearchPlan.lstCompanyUrl.Add(sUrl);
                    }
                    else
                    {
                        etSearchPlan.lstCompanyUrl.Add("http://www.soqi.com/" + sUrl);
                    }
                }
            }
        }
        #endregion

        #region 取查找列表
        /// <summary>
        /// 取查找列表接口
        /// </summary>
        /// <param name="etSearchInfo">查找条件类</param>
        public void Rule_GetSearchUrlArray(SearchInfoEntity etSearchInfo)
        {
            string sSearchUrlBase = "http://www.soqi.com/zhi?wd=" + Main_UrlEncoding(etSearchInfo.etPlanBase.etKeyWord.sKeyWord, Encoding.UTF8);
            HtmlNode html = Main_GetWebFileToHtmlNode(sSearchUrlBase, Encoding.UTF8);
            int pageNum = 0;
            // The keyword search can return one of two layouts: a result list, or a category page
            // recognised by "fenlei" and "l_content1".
            if (html.InnerHtml.Contains("index-main") && html.InnerHtml.Contains("index-left"))
            {
                // The href of the "尾页" (last page) link is split on '='. For "zhi?wd=x&p=12" the
                // parts are "zhi?wd", "x&p" and "12", so the page count comes from the third part.
                // For "?p=12" there are two parts, so it comes from the second. Any other part
                // count leaves pageNum at 0, and no URLs are added.
                string[] strTotalPages = Main_GetElementDataToString(html, "//a[contains(text(),'尾页')]", "href").Split(new char[] { '=' });
                if (strTotalPages.Length == 2)
                {
                    pageNum = TryInt32(strTotalPages[1]);
                }
                else if (strTotalPages.Length == 3)
                {
                    pageNum = TryInt32(strTotalPages[2]);
                }

                // Pages are numbered from 1, so a pageNum of 3 adds URLs ending in p=1, p=2 and
                // p=3.
                for (int i = 1; i <= pageNum; i++)
                    etSearchInfo.lstSearchUrl.Add("http://www.soqi.com/zhi?wd=" + Main_UrlEncoding(etSearchInfo.etPlanBase.etKeyWord.sKeyWord, Encoding.UTF8) + "&p=" + i);
            }
            else if (html.InnerHtml.Contains("fenlei") && html.InnerHtml.Contains("l_content1"))
            {
                string sResponseUrl = "";
                string sAllUrl = "";
                // A separate request follows the search URL, and ResponseUri reports the address
                // finally reached after any redirect.
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(new Uri(sSearchUrlBase));
                using (WebResponse response = request.GetResponse())
                {
                    sResponseUrl = response.ResponseUri.ToString();
                }
                if (string.IsNullOrWhiteSpace(sResponseUrl))
                {
                    // With no response address, one page is assumed, but sAllUrl stays empty, so
                    // the only URL added is "?p=1".
                    pageNum = 1;
                }
                else
                {
                    // The "/all/" listing under the reached address is fetched to find its
                    // last-page link.
                    sAllUrl = sResponseUrl + "/all/";
                    HtmlNode allHtml = Main_GetWebFileToHtmlNode(sAllUrl, Encoding.UTF8);
                    string[] strAllPages = Main_GetElementDataToString(allHtml, "//a[contains(text(),'尾页')]", "href").Split(new char[] { '=' });
                    if (strAllPages.Length >= 2)
                    {
                        // The count comes from the text after the first '=', so "?p=7" gives 7.
                        // With a second '=', that text holds more than digits, and TryInt32 yields
                        // 0.
                        pageNum = TryInt32(strAllPages[1]);
                    }
                }

                for (int i = 1; i <= pageNum; i++)
                    etSearchInfo.lstSearchUrl.Add(sAllUrl + "?p=" + i);
            }
        }
        #endregion

        #region 取公司信息
        /// <summary>
        /// 取公司信息接口
        /// </summary>
        /// <param name="etCompanyInfo">公司信息类</param>
        public void Rule_GetCompanyInfoEntity(CompanyInfoEntity etCompanyInfo)
        {
            HtmlNode companyHtml = Main_GetWebFileToHtmlNode(etCompanyInfo.sCompanyUrl, Encoding.UTF8);
            // The contact page is formed by appending "connect.html" directly to the company URL,
            // so that URL must end with '/'.
            HtmlNode contactHtml = Main_GetWebFileToHtmlNode(etCompanyInfo.sCompanyUrl + "connect.html", Encoding.UTF8);

            etCompanyInfo.sCompanyName = Main_GetElementDataToString(companyHtml, "//div[@class='col-md-6']/h1");

            // A mobile number is taken from the contact page's meta keywords: the first
            // comma-separated entry that fully matches the pattern.
            string[] keyWords = Main_GetElementDataToString(contactHtml, "//meta[@name='keywords']", "content").Split(new char[] { ',' });
            // The pattern accepts 11-digit numbers starting with 1 followed by an allowed
            // two-digit prefix; for example, "13812345678" matches. It is anchored, so an entry
            // with surrounding spaces does not match.
            string sMobilePattern = "^1(3[0-9]|4[57]|5[0-35-9]|7[0135678]|8[0-9])\\d{8}$";
            foreach (string sKey in keyWords)
            {
                if (Regex.IsMatch(sKey, sMobilePattern))
                {
                    etCompanyInfo.sMobile = sKey;
                    break;
                }
            }

            // Each field is read from the list item whose text contains its label, then the label
            // with its full-width colon is removed, so "电话：12345" leaves "12345".
            etCompanyInfo.sTel = Main_GetElementDataToString(companyHtml, "//div[@class='col-md-6']/ul/li[contains(text(),'电话')]").Replace("电话：", "");
            etCompanyInfo.sFax = Main_GetElementDataToString(companyHtml, "//div[@class='col-md-6']/ul/li[contains(text(),'传真')]").Replace("传真：", "");
            // The contact name is read from the anchor inside the item, so there is no label to
            // strip.
            etCompanyInfo.sLinkMan = Main_GetElementDataToString(companyHtml, "//div[@class='col-md-6']/ul/li[contains(text(),'联系人')]/a");
            etCompanyInfo.sQQ = Main_GetElementDataToString(companyHtml, "//div[@class='col-md-6']/ul/li[contains(text(),'QQ')]").Replace("QQ：", "");
            etCompanyInfo.sEmail = Main_GetElementDataToString(companyHtml, "//div[@class='col-md-6']/ul/li[contains(text(),'邮箱')]").Replace("邮箱：", "");
            etCompanyInfo.sZipCode = Main_GetElementDataToString(companyHtml, "//div[@class='col-md-6']/ul/li[contains(text(),'邮编')]").Replace("邮编：", "");
            // The company page URL itself is stored as the website.
            etCompanyInfo.sWebSite = etCompanyInfo.sCompanyUrl;
            etCompanyInfo.sAddress = Main_GetElementDataToString(companyHtml, "//div[@class='col-md-6']/ul/li[contains(text(),'地址')]").Replace("地址：", "");
        }
        #endregion
        #endregion


        #region TryInt32
        /// <summary>
        /// Returns 0 for any string Convert.ToInt32 rejects, such as "abc" or a number beyond the
        /// int range. A count of 0 makes the page loops add no URLs.
        /// </summary>
        public int TryInt32(string num)
        {
            int result;
            try
            {
                result = Convert.ToInt32(num);
            }
            catch (Exception)
            {
                result = 0;
            }
            return result;
        }
        #endregion
    }
}
