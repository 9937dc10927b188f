/*
 * Implements a scraping rule for a GB2312-encoded company directory, built on the fetch and parse
 * helpers inherited from MainKernel_V1. Rule_GetSearchUrlArray turns a keyword into one search URL
 * per result page, Rule_GetTaskUrlArray reads one such page and collects company detail links, and
 * Rule_GetCompanyInfoEntity fetches a detail link and fills the company entity. Each step writes
 * into the entity passed to it rather than returning a value, and Rule_Test calls the three in
 * that order with fixed inputs. When a detail page lacks the expected name block, the company's
 * own subdomain pages are read instead.
 */
using System;
using System.Text;
using HtmlAgilityPack;
using CollectionInterFace.InterFace.Kernel;
using CollectionInterFace;
using CollectionInterFace.InterFace.V1;
using CollectionInterFace.Entity.V1;
using CollectionInterFace.InterFace.Kernel.V1;

namespace Rule
{
    public class CollectionWork : MainKernel_V1, RuleInterFace_V1
    {
      /// <summary>
      /// All page fetching and text extraction go through the base class, which is built from the
      /// main object passed in here.
      /// </summary>
      public CollectionWork(MainInterFace_V1 theMainObject) : base(theMainObject){}

      /// <summary>
      /// The page-size estimate of 20 matches the 20 records per page assumed by the pagination
      /// arithmetic in Rule_GetSearchUrlArray; the flag IsReplaceOx00to0x20 is switched on for this
      /// rule.
      /// </summary>
      public void Rule_Install(InitEntity  etInit)
        {
            etInit.etRuleOtherInfo.iEstimate_PageDataCount = 20;
            etInit.etRuleAdvancedEntity.IsReplaceOx00to0x20 = true;
        }

        public void Rule_Init()
        {
        
        }

        public void Rule_Contiune()
        {

        }

        /// <summary>
        /// Always returns true, so no recovered company is ever rejected by this rule.
        /// </summary>
        public bool Rule_OnRecoverAddCompany(CompanyInfoEntity etCompanyInfo)
        {
            return true;
        }

        public void Rule_Test()
        {

         // Builds only the nested entities needed to reach etKeyWord.sKeyWord, since
         // Rule_GetSearchUrlArray reads the keyword through etPlanBase.
         SearchInfoEntity etSearchInfo=new SearchInfoEntity();
          PlanBaseEntity etPlanBase=new PlanBaseEntity ();
          KeyWordEntity etKeyWord= new KeyWordEntity ();

          etKeyWord.sKeyWord = "科技";  
          etPlanBase.etKeyWord = etKeyWord;
          etSearchInfo.etPlanBase = etPlanBase;
          Rule_GetSearchUrlArray(etSearchInfo);



            # region 生成搜索计划
            SearchPlanEntity etSearchPlan = new SearchPlanEntity();
            etSearchPlan.sSearchUrl = "http://s.co188.com/search/company?keyword=%BF%C6%BC%BC&pageNow=3&s_phrase=true";
            Rule_GetTaskUrlArray(etSearchPlan);

          CompanyInfoEntity etCompanyInfo = new CompanyInfoEntity("");
          etCompanyInfo.sCompanyUrl = "http://s.co188.com/search/companyItem?srcid=671615&amp;code=d5bd1aaa18175ba0835ae4b7be6d4ed5&amp;timestamp=1479802158408&amp;word=%BF%C6%BC%BC";
          Rule_GetCompanyInfoEntity(etCompanyInfo);
            # endregion
        }

        public void Rule_GetTaskUrlArray(SearchPlanEntity etSearchPlan)
        {
            HtmlNode aSourceCodeNode;

            // Every page of the directory is decoded as GB2312.
            aSourceCodeNode = Main_GetWebFileToHtmlNode(etSearchPlan.sSearchUrl, Encoding.GetEncoding("GB2312"));
            HtmlNodeCollection aCompanyUrl = aSourceCodeNode.SelectNodes("//div[@class='qy_intro']/a");
            if (aCompanyUrl != null)
            {
                foreach (HtmlNode hCompanyUrl in aCompanyUrl)
                {
                    // The href values are relative to the site, so the host is prefixed to make
                    // each link absolute.
                    etSearchPlan.lstCompanyUrl.Add("http://s.co188.com" + hCompanyUrl.Attributes["href"].Value);
                }
            }

        }

        public void Rule_GetSearchUrlArray(SearchInfoEntity etSearchInfo)
        {

            //测试关键词不能为空
            String sKeyWord = (etSearchInfo.etPlanBase.etKeyWord.sKeyWord ?? "").Trim();
            // A blank keyword leaves lstSearchUrl untouched instead of issuing a search.
            if (sKeyWord == null || sKeyWord.Trim() == "") return;
            HtmlNode aNode;
            aNode = Main_GetWebFileToHtmlNode(@"http://s.co188.com/search/company?keyword=" + Main_UrlEncoding(sKeyWord, Encoding.GetEncoding("GB2312")), Encoding.GetEncoding("GB2312"));
            //搜索计划
            String sRecordCount = Main_GetElementTextToString(aNode, "//div[@class='msearch_hits']");

            //获取关键词记录条数              
            int iRecordCount = Convert.ToInt32(Main_CutText(sRecordCount, "到", "个"));

            //计算关键词记录页数，每页二十条
            int iPageCount = iRecordCount / 20;
            // Rounds the page count up: 45 records give 45 / 20 = 2 with remainder 5, so 3 pages;
            // 40 records give exactly 2; 0 records give no URLs.
            int iPageMod = iRecordCount % 20;
            if (iPageMod > 0)
            {
                iPageCount++;
            }

            for (int j = 0; j < iPageCount; j++)
            {

                // Page numbers in the query string start at 1, hence j + 1.
                etSearchInfo.lstSearchUrl.Add(@"http://s.co188.com/search/company?keyword=" + Main_UrlEncoding(sKeyWord, Encoding.GetEncoding("GB2312")) + "&pageNow=" + (j + 1) + "&s_phrase=true");
            }

        }

        public void Rule_GetCompanyInfoEntity(CompanyInfoEntity etCompanyInfo)
        {
            HtmlNode aNode;
            aNode = Main_GetWebFileToHtmlNode(etCompanyInfo.sCompanyUrl, Encoding.GetEncoding("GB2312"));
            // The presence of this name element decides which page layout is parsed: the shop page
            // below, or the subdomain pages in the second branch.
            String sCompanyName = Main_GetElementDataToString(aNode, "//div[@class='shop_msg1']/span/strong"); 
            if (!string.IsNullOrWhiteSpace(sCompanyName))
            {
                String ssTel = Main_GetElementDataToString(aNode, "//div[@class='shop_content_left3']/ul/li/span[contains(text(),'电话')]").Replace("电话：", "");
                String ssMobile = Main_GetElementDataToString(aNode, "//div[@class='shop_content_right35_bottom']/text()[2]").Replace("手机号码：", ""); 
                // Returns before writing any field when the shop page shows neither phone nor
                // mobile, so the entity keeps its earlier values.
                if (string.IsNullOrWhiteSpace(ssTel) && string.IsNullOrWhiteSpace(ssMobile)) return;
                
                etCompanyInfo.sCompanyName = Main_GetElementDataToString(aNode, "//div[@class='shop_content_right35_top clear']/h2");//公司名称
                etCompanyInfo.sLinkMan = Main_GetElementDataToString(aNode, "//div[@class='shop_content_right35_top clear']/div[@class='zixun']/span[1]"); //联系人
                etCompanyInfo.sTel = Main_GetElementDataToString(aNode, "//div[@class='shop_content_left3']/ul/li/span[contains(text(),'电话')]").Replace("电话：", "");//公司电话

                // The phone is trimmed in stages: keep the first entry of a 、-separated list, then
                // drop anything from a full-width bracket, then keep the first of /-separated
                // alternatives.
                string[] anTelList = etCompanyInfo.sTel.Split('、');
                if (anTelList.Length >= 2)
                {
                    etCompanyInfo.sTel = anTelList[0];
                }
               string[] anTelBracket = etCompanyInfo.sTel.Split('（');
                 if (anTelBracket.Length >= 2)
                {
                    etCompanyInfo.sTel = anTelBracket[0];
                }
                 string[] anTelSlash = etCompanyInfo.sTel.Split('/');
                 if (anTelSlash.Length >= 2)
                {
                    etCompanyInfo.sTel = anTelSlash[0];
                }

                 string[] anTel = etCompanyInfo.sTel.Split('-');
                 // With three or more dash parts only the first two are joined without the dash:
                 // "0571-8888-01" becomes "05718888".
                 if (anTel.Length >= 3)
                 {
                     etCompanyInfo.sTel = anTel[0] + anTel[1];
                 }
                

                etCompanyInfo.sMobile = Main_GetElementDataToString(aNode, "//div[@class='shop_content_right35_bottom']/text()[2]").Replace("手机号码：", ""); //公司手机
                // Keeps only the first 11 characters, cutting any trailing text after the number.
                if (etCompanyInfo.sMobile.Length >= 11)
                {
                    etCompanyInfo.sMobile = etCompanyInfo.sMobile.Substring(0, 11);
                }

                etCompanyInfo.sEmail = Main_GetElementDataToString(aNode, "//div[@class='shop_content_left3']/ul/li/span[contains(text(),'电子邮箱')]").Replace("电子邮箱：", "");//邮箱
                etCompanyInfo.sAddress = Main_GetElementDataToString(aNode, "//div[@class='shop_content_left3']/ul/li/span[contains(text(),'地址')]").Replace("地址：", "");//公司地址
                etCompanyInfo.sZipCode = Main_GetElementDataToString(aNode, "//div[@class='shop_content_left3']/ul/li/span[contains(text(),'邮编')]").Replace("邮编：", "");//公司邮编
                etCompanyInfo.sWebSite = Main_GetElementDataToString(aNode, "//div[@class='shop_content_left3']/ul/li/span[contains(text(),'网址')]/a");//公司网址
            }
            // This branch runs only when the first name lookup came back blank.
            if (string.IsNullOrWhiteSpace(sCompanyName))
            {
                // The srcid value from the detail URL becomes the subdomain, so "srcid=671615&"
                // yields the host 671615 plus the .biz domain suffix.
                string ssCompanyPrefix = Main_CutText(etCompanyInfo.sCompanyUrl, "srcid=", "&");
                String ssCompanyUrl = "http://" + ssCompanyPrefix + ".biz.co188.com" + "/company.html";
                String ssContactUrl = "http://" + ssCompanyPrefix + ".biz.co188.com"  + "/branch_3.html";
                HtmlNode ssCompanyNode;
                HtmlNode ssContactNode;
                ssCompanyNode = Main_GetWebFileToHtmlNode(ssCompanyUrl, Encoding.GetEncoding("GB2312"));
                ssContactNode = Main_GetWebFileToHtmlNode(ssContactUrl, Encoding.GetEncoding("GB2312"));
                // The name, contact person and contact details all come from the contact page;
                // only the introduction comes from the company page.
                etCompanyInfo.sCompanyName = Main_GetElementDataToString(ssContactNode, "//div[@class='shop_content_left1']/h1"); //公司名称
                etCompanyInfo.sCompanyInfo = Main_GetElementDataToString(ssCompanyNode, "//div[@class='shop_content_left2_c']");//公司介绍
                etCompanyInfo.sLinkMan = Main_GetElementDataToString(ssContactNode, "//div[@class='kefu']/span[1]"); //联系人
                // Fields are picked by position among the text nodes of the contact block (1
                // phone, 2 mobile, 3 email, 4 QQ, 5 address, 6 zip), so a change in that order on
                // the page shifts every value.
                etCompanyInfo.sTel = Main_GetElementDataToString(ssContactNode, "//div[@class='shop_contact_b']/text()[1]").Replace("公司电话：", ""); //公司电话
                etCompanyInfo.sMobile = Main_GetElementDataToString(ssContactNode, "//div[@class='shop_contact_b']/text()[2]").Replace("手机号码：", ""); //公司手机
                etCompanyInfo.sEmail = Main_GetElementDataToString(ssContactNode, "//div[@class='shop_contact_b']/text()[3]").Replace("电子邮件：", "");//邮箱
                etCompanyInfo.sAddress = Main_GetElementDataToString(ssContactNode, "//div[@class='shop_contact_b']/text()[5]").Replace("公司地址：", "");//公司地址
                etCompanyInfo.sZipCode = Main_GetElementDataToString(ssContactNode, "//div[@class='shop_contact_b']/text()[6]").Replace("邮编：", "");//公司邮编
                etCompanyInfo.sQQ = Main_GetElementDataToString(ssContactNode, "//div[@class='shop_contact_b']/text()[4]").Replace("企业QQ：", "");//公司QQ
                // The website is the built subdomain itself, not a value read from the page.
                etCompanyInfo.sWebSite = "http://" + ssCompanyPrefix + ".biz.co188.com";//公司网址
            }
            
        }

 
    }
}
