/*
 * Scrapes a company directory site for the host collection kernel in three stages. First a keyword
 * becomes the list of search-result page URLs, then each result page yields company URLs, then
 * each company URL fills a CompanyInfoEntity. Each stage writes its output into the entity it is
 * handed (lstSearchUrl, lstCompanyUrl or the company fields), and the kernel feeds one stage's
 * output into the next. Every page is fetched, and keywords are URL-encoded, as GB2312 through the
 * inherited Main_* helpers. Install sets per-rule options, Init and Contiune do nothing, and the
 * recovery hook accepts every company.
 */
namespace Rule {
	using System;
	using System.Data;
	using System.Text;
	using System.Web;
	using System.Net.Mail;
	using HtmlAgilityPack;//添加  引用   HtmlAgilityPack  包
	using CollectionInterFace.InterFace.V1;
	using CollectionInterFace.Entity.V1;
	using CollectionInterFace.InterFace.Kernel.V1;

	/// <summary>
	/// 采集工作流
	/// 执行初始化安装有：Rule_Install
	/// 执行初始化时，初始化执行：Rule_Init
	/// 采集工作流持续不断的时候执行： Rule_Contiune
	/// 采集工作流事件：当恢复采集结束的时候需要导入客户端的时候，执行此函数 Rule_OnRecoverAddCompany
	/// 类相应关联类：InitEntity 、 MainInterFace_V1
	/// </summary>
	public class CollectionWork : MainKernel_V1, RuleInterFace_V1 {
		/// <summary>
		/// The host object goes straight to the kernel base, whose Main_* helpers do all fetching
		/// and node-text extraction below.
		/// </summary>
		public CollectionWork( MainInterFace_V1 theMainObject ) : base( theMainObject ) { }

		/// <summary>
		/// 规则安装函数
		/// </summary>
		public void Rule_Install( CollectionInterFace.Entity.V1.InitEntity etInit ) {
			//首页数据量较少
			etInit.etRuleOtherInfo.iEstimate_PageDataCount = 20;
            // Turns on the kernel's IsReplaceOx00to0x20 option for this rule, next to the estimate
            // of 20 records per page.
            etInit.etRuleAdvancedEntity.IsReplaceOx00to0x20 = true;
		}
		/// <summary>
		/// 规则初始化函数
		/// </summary>
		public void Rule_Init() {

		}
		/// <summary>
		/// 规则采集导入客户端
		/// </summary>
		public void Rule_Contiune() { }

		/// <summary>
		/// 当恢复采集结束的时候需要导入客户端的时候，执行此函数 Rule_OnRecoverAddCompany
		/// </summary>
		public Boolean Rule_OnRecoverAddCompany( CollectionInterFace.Entity.V1.CompanyInfoEntity etCompanyInfo ) {
			// Accepts every recovered company unchanged, without looking at the entity.
			return true;
		}


		/// <summary>
		/// 服务端调试代码-用于调试规则
		/// </summary>
		public void Rule_Test() {
			// Builds the smallest object graph the search stage reads (SearchInfoEntity →
			// etPlanBase → etKeyWord → sKeyWord) and runs the three stages in pipeline order on
			// sample input. Results are left in the local entities.
			SearchInfoEntity etSearchInfo = new SearchInfoEntity();
			PlanBaseEntity etPlanInfo = new PlanBaseEntity();
			KeyWordEntity etKeyWord = new KeyWordEntity();
			etKeyWord.sKeyWord = "科技";
			etPlanInfo.etKeyWord = etKeyWord;
			etSearchInfo.etPlanBase = etPlanInfo;
			Rule_GetSearchUrlArray(etSearchInfo);
			SearchPlanEntity etTaskPlan = new SearchPlanEntity();
			// A fixed listing page stands in for one of the URLs the search stage would have
			// produced.
			etTaskPlan.sSearchUrl = "http://www.bmlink.com/company/search/p3.html?key=%bf%c6%bc%bc";
			Rule_GetTaskUrlArray(etTaskPlan);
			CompanyInfoEntity etCompanyInfo = new CompanyInfoEntity( "" );
			etCompanyInfo.sCompanyUrl = "http://sample-company.example/";
			Rule_GetCompanyInfoEntity(etCompanyInfo);
		}

		/// <summary>
		/// 过滤企业任务详细页
		/// </summary>
		/// <param name="etSearchPlan"></param>
		public void Rule_GetTaskUrlArray(SearchPlanEntity etSearchPlan) {
			// Results are read from anchors inside p.company paragraphs of the m-ilist5 list. Each
			// href is appended in page order, and existing entries are kept.
			HtmlNode theHtmlNode = base.Main_GetWebFileToHtmlNode(etSearchPlan.sSearchUrl, Encoding.GetEncoding("GB2312"));
			HtmlNodeCollection hc = theHtmlNode.SelectNodes("//ul[@class='m-ilist5 clearfix']/li/div/p[@class='company']/a");
			// If nothing matches, for example on an empty result page, the list is left as it was.
			if(hc == null) { return; }
			for(int i = 0;i < hc.Count;i++) {
				HtmlNode tmphc = hc[i];
				String url = tmphc.Attributes["href"].Value;
				etSearchPlan.lstCompanyUrl.Add("https:" + url);
			}
		}

		/// <summary>
		/// 计算任务列表
		/// </summary>
		/// <param name="etSearchInfo">搜索列表实体</param>
		public void Rule_GetSearchUrlArray(SearchInfoEntity etSearchInfo) {
			// A null keyword is treated as empty, and a blank keyword adds no URLs.
			String sKeyWords = (etSearchInfo.etPlanBase.etKeyWord.sKeyWord ?? "").Trim();
			if(sKeyWords == null || sKeyWords.Trim() == "") { return; }
			HtmlNode mainNode = base.Main_GetWebFileToHtmlNode( "http://www.bmlink.com/company/search.aspx?key=" + base.Main_UrlEncoding(sKeyWords, Encoding.GetEncoding("GB2312")), Encoding.GetEncoding("GB2312"));
			// The page count is read from the pager text. It is the number between the first "/"
			// and the first "记录" marker, so "1/12记录" gives k=1, kk=4, "12记录" after the first
			// Substring, then "12". Both markers must be present, "/" must come first, and the
			// text between them must be an integer, or Substring or Convert.ToInt32 throws.
			String pageStr = base.Main_GetElementTextToString(mainNode, "//div[@class='page']");
			string pageCount = "0";
			int k = pageStr.IndexOf( "/" );
			int kk = pageStr.IndexOf( "记录" );
			pageCount = pageStr.Substring( k + 1 ).Substring( 0 , kk - k - 1 );
			int page_count = Convert.ToInt32( pageCount );
			// Adds one URL per page, numbered 1 through page_count, so a count of 12 adds p1 to
			// p12. A count of 0 adds none.
			for(int i = 1;i <= page_count;i++) {
				etSearchInfo.lstSearchUrl.Add( "http://www.bmlink.com/company/search/p" + i + ".html?key=" + base.Main_UrlEncoding(sKeyWords, Encoding.GetEncoding("GB2312")));
			}
		}

		/// <summary>
		/// 计算企业的详细信息
		/// </summary>
		/// <param name="etCompanyInfo">数据容器</param>
		public void Rule_GetCompanyInfoEntity(CompanyInfoEntity etCompanyInfo) {
			// Both sub-pages are fetched before anything is checked. Contact data comes from the
			// first div.card on /contact, and profile data comes from /company.
			String companyContactUrl = etCompanyInfo.sCompanyUrl + "/contact";
			String companyIndexUrl = etCompanyInfo.sCompanyUrl + "/company";
			HtmlNode contactHtmlNode = base.Main_GetWebFileToHtmlNode(companyContactUrl, Encoding.GetEncoding("GB2312"));
			HtmlNode indexHtmlNode = base.Main_GetWebFileToHtmlNode(companyIndexUrl, Encoding.GetEncoding("GB2312"));
			String sTel = base.Main_GetElementDataToString(contactHtmlNode, "//div[@class='card'][1]/dl[@class='cardInfo']/dt[contains(text(),'电  话')]").Replace("电话：", "");
			String sMobile = base.Main_GetElementDataToString(contactHtmlNode, "//div[@class='card'][1]/dl[@class='cardInfo']/dd[contains(text(),'手')]").Replace("手机：", "");
			// Companies with neither a phone nor a mobile are skipped. The method returns before
			// any field is written, so the entity stays as it arrived.
			if(String.IsNullOrWhiteSpace(sTel) && String.IsNullOrWhiteSpace(sMobile)) return;
			etCompanyInfo.sCompanyName = base.Main_GetElementDataToString(contactHtmlNode, "//div[@class='leftSider']/div[@class='title']/h3");
			etCompanyInfo.sLinkMan = base.Main_GetElementDataToString(contactHtmlNode, "//div[@class='card'][1]/div[@class='cardName']/h3");
			// Honorific suffixes are stripped only while at least two characters remain. "王先生"
			// would become "王", which is too short, so the original is kept.
			String linkMan = etCompanyInfo.sLinkMan.Replace("先生", "").Replace("女士", "");
			etCompanyInfo.sLinkMan = (linkMan.Length <2)?etCompanyInfo.sLinkMan : linkMan;
			etCompanyInfo.sTel = sTel;
			etCompanyInfo.sMobile = sMobile;
			etCompanyInfo.sFax = base.Main_GetElementDataToString(contactHtmlNode, "//div[@class='card'][1]/dl[@class='cardInfo']/dd[contains(text(),'传')]").Replace("传真：","").Replace("中国", "");
			etCompanyInfo.sAddress = base.Main_GetElementDataToString(contactHtmlNode, "//div[@class='card'][1]/dl[@class='cardInfo']/dt[@class='area']").Replace("地址：", "");
			etCompanyInfo.sWebSite = base.Main_GetElementDataToString(contactHtmlNode, "//div[@class='card'][1]/dl[@class='cardInfo']/dt[contains(text(),'网')]").Replace("网址：", "");
			// The sQQ value is the QQ link's href, with the fixed URL prefix and query suffix
			// removed so only the number remains.
			etCompanyInfo.sQQ = base.Main_GetSimpleQQ(contactHtmlNode, "//div[@class='card'][1]/div[@class='cardName']/a[@class='qq']/@href").Replace("http://wpa.qq.com/msgrd?v=3&uin=", "").Replace("&site=qq&menu=yes", "");
			etCompanyInfo.sCompanyInfo = base.Main_GetElementDataToString(indexHtmlNode, "//div[@class='about']/div[@class='cb']/p");
			// Each profile field is the first p after the label p in the company_jj table. A
			// missing label yields whatever Main_GetElementDataToString returns for no match.
			etCompanyInfo.sIndustry = base.Main_GetElementDataToString(indexHtmlNode, "//div[@class='company_jj']/ul[@class='tableType']/li/p[contains(text(),'主营行业')]/following::p[1]");
			etCompanyInfo.sCompanyType = base.Main_GetElementDataToString(indexHtmlNode, "//div[@class='company_jj']/ul[@class='tableType']/li/p[contains(text(),'企业类型')]/following::p[1]");
			etCompanyInfo.sProduct = base.Main_GetElementDataToString(indexHtmlNode, "//div[@class='company_jj']/ul[@class='tableType']/li/p[contains(text(),'主营产品')]/following::p[1]");
			etCompanyInfo.sBusiness = base.Main_GetElementDataToString(indexHtmlNode, "//div[@class='company_jj']/ul[@class='tableType']/li/p[contains(text(),'经营模式')]/following::p[1]");
			etCompanyInfo.sCompanyCreateTime = base.Main_GetElementDataToString(indexHtmlNode, "//div[@class='company_jj']/ul[@class='tableType']/li/p[contains(text(),'成立年份')]/following::p[1]");
			etCompanyInfo.sRegeditCity = base.Main_GetElementDataToString(indexHtmlNode, "//div[@class='company_jj']/ul[@class='tableType']/li/p[contains(text(),'注 册 地')]/following::p[1]");
			etCompanyInfo.sLegal = base.Main_GetElementDataToString(indexHtmlNode, "//div[@class='company_jj']/ul[@class='tableType']/li/p[contains(text(),'法人代表')]/following::p[1]");
			etCompanyInfo.sStaffNumber = base.Main_GetElementDataToString(indexHtmlNode, "//div[@class='company_jj']/ul[@class='tableType']/li/p[contains(text(),'员工人数')]/following::p[1]");
			etCompanyInfo.sFactoryArea = base.Main_GetElementDataToString(indexHtmlNode, "//div[@class='company_jj']/ul[@class='tableType']/li/p[contains(text(),'厂房面积')]/following::p[1]");
			etCompanyInfo.sAnnualTurnover = base.Main_GetElementDataToString(indexHtmlNode, "//div[@class='company_jj']/ul[@class='tableType']/li/p[contains(text(),'年营业额')]/following::p[1]");
			String sRegisterCount = base.Main_GetElementDataToString(indexHtmlNode, "//div[@class='company_jj']/ul[@class='tableType']/li/p[contains(text(),'注册资本')]/following::p[1]");
			String sInCount = base.Main_GetElementDataToString(indexHtmlNode, "//div[@class='company_jj']/ul[@class='tableType']/li/p[contains(text(),'年进口额')]/following::p[1]");
			String sMainMarket = base.Main_GetElementDataToString(indexHtmlNode, "//div[@class='company_jj']/ul[@class='tableType']/li/p[contains(text(),'主要市场')]/following::p[1]");
		}

	}
}
