/*
 * Implements a collection rule for a framework host: it builds paginated company-search URLs for a
 * keyword, pulls company links from each result page, and fills a CompanyInfoEntity from each
 * company's detail page. Rule_GetSearchUrlArray and Rule_GetTaskUrlArray both send their requests
 * through one shared UrlEntity, overwriting its URL and encoding each time. Settings a method
 * changes on it, such as AllowAutoRedirect, stay in place for later calls.
 * Rule_GetCompanyInfoEntity fetches by URL string and does not use that entity. Rule_Install only
 * sets tuning values on the InitEntity it receives.
 */
using System;
using System.Collections.Generic;
using System.Text;
using HtmlAgilityPack;
using CollectionInterFace.Entity;
using CollectionInterFace.Entity.V1;
using CollectionInterFace.InterFace.Core;
using CollectionInterFace.InterFace.Kernel.V1;
using CollectionInterFace.InterFace.V1;


namespace Rule
{
    /// <summary>
    /// 采集工作类
    /// </summary>
	public class CollectionWork : MainKernel_V1, RuleInterFace_V1
	{
        //全局Url实体
        private UrlEntity etUrl = null;


        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="theMainObject">规则主接口 RuleInterFace--初始化实体中初始化</param>
        public CollectionWork(MainInterFace_V1 theMainObject)
            : base(theMainObject)
        {
            // The host's default URL entity is fetched once here and reused for every request in
            // the two URL-building methods.
            etUrl = Main_GetDefaultUrlEntity();
        }


        #region 采集规则自定义函数
        /// <summary>
        /// 规则安装前置
        /// 设定规则内部"规则数据QueryDataEntity的属性"的默认值
        /// </summary>
        public void Rule_Install(InitEntity etInit)
        {
            //[可选]设置采集用的最大线程数量[框架默认500]
            etInit.etRuleAdvancedEntity.IMaxCollectionWorkThreadCount = 30;

            //[可选]设置采集速度[1-10]
            etInit.etRuleAdvancedEntity.ISpeedLevel = 5;

            //[可选]是否删除脚本[框架默认true]
            etInit.etRuleAdvancedEntity.IsDeleteScript = false;

            //[可选]设定预估资料量[框架默认-1]
            etInit.etRuleOtherInfo.iEstimate_PageDataCount = 30;

            etInit.etRuleAdvancedEntity.AddReplaceIp("", "亲，慢慢来，请先坐下来喝口水", Encoding.GetEncoding("GB2312"));
        }


        /// <summary>
        /// 规则初始化处理
        /// </summary>
        public void Rule_Init()
        {

        }


        /// <summary>
        /// 规则(主窗体)继续
        /// </summary>
        public void Rule_Contiune()
        {

        }


        /// <summary>
        /// 载入计划后还原公司详细信息
        /// </summary>
        public bool Rule_OnRecoverAddCompany(CompanyInfoEntity etCompanyInfo)
        {
            // Nothing is restored, and every company is reported as recovered.
            return true;
        }


        /// <summary>
        /// 测试方法[当DEBUG=true时，此方法被执行]
        /// </summary>
        public void Rule_Test()
        {
        }


        /// <summary>
        /// [当 RunAllUrlArrayCompleted 事件触发前调用]
        /// </summary>
        /// <param name="etSearchPlan"></param>
        public void Rule_GetTaskUrlArray(SearchPlanEntity etSearchPlan)
        {
            etUrl.SUrl = etSearchPlan.sSearchUrl;
            etUrl.Encoding = Encoding.UTF8;
            HtmlNode myNode = Main_GetWebFileToHtmlNode(etUrl);

            // Each matched anchor is taken as one company link, and its href is stored unchanged;
            // Rule_GetCompanyInfoEntity later puts "http:" in front of it, so the href is read as
            // scheme-relative.
            HtmlNodeCollection lstNode = myNode.SelectNodes("//div[@class='search-list-company']/ul/li/div/a");
            if (lstNode == null)
            {
                // SelectNodes returns null when nothing matches, and in that case lstCompanyUrl is
                // left as it was.
                return;
            }
            for (int i = 0; i < lstNode.Count; i++)
            {
                HtmlNode swapNode = lstNode[i];
                etSearchPlan.lstCompanyUrl.Add(swapNode.Attributes["href"].Value);
            }
        }


        /// <summary>
        /// [当 RunSearchUrlArrayCompleted 事件触发前调用]
        /// --获取采集网址列表
        /// --修改 etSearchKeyInfo.lstSearchUrl
        /// </summary>
        public void Rule_GetSearchUrlArray(SearchInfoEntity etSearchInfo)
        {
            // This first request is a keyword search, used only to find the token for the
            // paginated result URL.
            etUrl.SUrl = "http://m.1688.com/page/search.html?type=company&keywords=" + Main_UrlEncoding(etSearchInfo.etPlanBase.etKeyWord.sKeyWord, Encoding.GetEncoding("UTF-8"));
            etUrl.Encoding = Encoding.GetEncoding("UTF-8");
            HtmlNode myNode = Main_GetWebFileToHtmlNode(etUrl);

            // The text that Main_CutText returns for the markers "search/-" and "." in the first
            // page becomes the path segment of every result-page URL built below.
            string sWord = Main_CutText(myNode.InnerHtml, "search/-", ".");
            etUrl.SUrl = "http://m.1688.com/gongsi_search/-" + sWord + ".html?spm=a26g8.7662816.0.0.OCwq4B&sortType=pmSort&beginPage=1";
            // Redirects stay enabled on the shared etUrl for every later request made through it.
            etUrl.AllowAutoRedirect = true;
            myNode = Main_GetWebFileToHtmlNode(etUrl);
            //获取总量页数
            string sIndex = Main_GetElementDataToString(myNode, "//input[@id='page_info_msg']", "value");
            // A missing or empty page count gives 0, so no search URLs are queued; a non-numeric
            // value makes Convert.ToInt32 throw FormatException.
            int iIndex = !String.IsNullOrEmpty(sIndex) ? Convert.ToInt32(sIndex) : 0;

            // For iIndex = 5 this queues beginPage values 1 to 5.
            for (int i = 1; i <= iIndex; i++)
            {
                etSearchInfo.lstSearchUrl.Add("http://m.1688.com/gongsi_search/-" + sWord + ".html?spm=a26g8.7662816.0.0.OCwq4B&sortType=pmSort&beginPage=" + i);
            }

        }


        /// <summary>
        /// 采集字段规则设定函数
        /// 当 GetCompanyListCompleted 事件触发前调用
        /// </summary>
        public void Rule_GetCompanyInfoEntity(CompanyInfoEntity etCompanyInfo)
        {
            etCompanyInfo.sCompanyUrl = "http:" + etCompanyInfo.sCompanyUrl.Replace("winport/", "winport/company/");
            HtmlNode myNode = Main_GetWebFileToHtmlNode(etCompanyInfo.sCompanyUrl);
            // Each labelled field is read from the first span that follows an em whose text
            // contains the given label.
            etCompanyInfo.sCompanyName = Main_GetElementDataToString(myNode, "//em[contains(text(),'公司名称')]/following-sibling::span[1]");
            etCompanyInfo.sAddress = Main_GetElementDataToString(myNode, "//em[contains(text(),'地址')]/following-sibling::span[1]");
            etCompanyInfo.sBusiness = Main_GetElementDataToString(myNode, "//em[contains(text(),'经营模式')]/following-sibling::span[1]");
            etCompanyInfo.sAuthenticationSystem = Main_GetElementDataToString(myNode, "//em[contains(text(),'质量认证')]/following-sibling::span[1]");
            etCompanyInfo.sRegeditCity = Main_GetElementDataToString(myNode, "//em[contains(text(),'注册地')]/following-sibling::span[1]");
            etCompanyInfo.sLegal = Main_GetElementDataToString(myNode, "//em[contains(text(),'法人代表')]/following-sibling::span[1]");
            etCompanyInfo.sStaffNumber = Main_GetElementDataToString(myNode, "//em[contains(text(),'员工人数')]/following-sibling::span[1]");
            etCompanyInfo.sProduct = Main_GetElementDataToString(myNode, "//em[contains(text(),'主营产品')]/following-sibling::span[1]");
            // The contact name is found by absolute position rather than by label, so it depends
            // on the page layout.
            etCompanyInfo.sLinkMan = Main_GetElementDataToString(myNode, "//*[@id='scroller']/div[3]/ul/li[1]/div/span");
            etCompanyInfo.sCompanyCreateTime = Main_GetElementDataToString(myNode, "//em[contains(text(),'成立日期')]/following-sibling::span[1]");
            etCompanyInfo.sRegeditInfo = Main_GetElementDataToString(myNode, "//em[contains(text(),'注册号')]/following-sibling::span[1]");
            etCompanyInfo.sCompanyType = Main_GetElementDataToString(myNode, "//em[contains(text(),'企业类型')]/following-sibling::span[1]");
            // The registration authority has no field of its own, so it follows the registration number.
            etCompanyInfo.sRegeditInfo += Main_GetElementDataToString(myNode, "//em[contains(text(),'登记机关')]/following-sibling::span[1]");
            // Undoing the earlier replacement gives the shop's main page, and the "http:" prefix
            // is kept.
            etCompanyInfo.sWebSite = etCompanyInfo.sCompanyUrl.Replace("winport/company/", "winport/");
            // Every phone item's text is joined with commas, so "a" and "b" give "a,b"; if no item
            // matches, sTel is left untouched.
            HtmlNodeCollection lstNode = myNode.SelectNodes("//div[@class='archive-sheet-item phone']");
            if (lstNode != null)
            {
                List<string> lstPhone = new List<string>();
                for (int i = 0; i < lstNode.Count; i++)
                {
                    lstPhone.Add(lstNode[i].InnerText);
                }
                etCompanyInfo.sTel = String.Join(",", lstPhone.ToArray());
            }
        }

        #endregion 采集规则自定义函数



        /// <summary>
        /// 时间戳(秒)
        /// </summary>
        public static string GetTimeStamp()
        {
            // TotalSeconds is measured from the Unix epoch in UTC, and Convert.ToInt64 rounds it
            // to the nearest whole second, with ties going to the even value: 1.5 s gives 2, and
            // 2.5 s also gives 2.
            return Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds).ToString();
        }


	}//Class_end
}//Namespace_end
