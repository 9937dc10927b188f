// Stand-in for the six company-directory sites: renders each site's pages from companies.txt, in the
// site's layout and charset, holding only what the rules read.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using System.Web;

namespace StandIn
{
    /// <summary>
    /// Answers an address of one of the six sites; an unknown address gets a 404.
    /// </summary>
    public class Sites
    {
        private static readonly Encoding gb2312 = Encoding.GetEncoding("GB2312");

        private static readonly Encoding gbk = Encoding.GetEncoding("GBK");

        private readonly List<Company> lstCompany;

        public Sites(List<Company> lstCompany)
        {
            this.lstCompany = lstCompany;
        }

        public Reply Answer(Uri uri)
        {
            string sHost = uri.Host;
            string sPath = uri.AbsolutePath;
            if (sHost == "m.1688.com")
            {
                return Ali(sPath, HttpUtility.ParseQueryString(uri.Query, Encoding.UTF8));
            }
            if (sHost == "www.bmlink.com")
            {
                return Bmlink(sPath, HttpUtility.ParseQueryString(uri.Query, gb2312));
            }
            if (sHost.EndsWith("co188.com"))
            {
                return Co188(sHost, sPath, HttpUtility.ParseQueryString(uri.Query, gb2312));
            }
            if (sHost == "cn.diytrade.com")
            {
                return Diytrade(sPath, HttpUtility.ParseQueryString(uri.Query, Encoding.UTF8));
            }
            if (sHost == "cn.made-in-china.com")
            {
                return MadeInChina(sPath, HttpUtility.ParseQueryString(uri.Query, gbk));
            }
            if (sHost.EndsWith("soqi.com"))
            {
                return Soqi(sPath, HttpUtility.ParseQueryString(uri.Query, Encoding.UTF8));
            }
            return NotFound();
        }

        private static Reply NotFound()
        {
            return new Reply { iStatus = 404, sBody = "not found" };
        }

        private static Reply Html(Encoding encoding, string sBody)
        {
            return new Reply { encoding = encoding, sBody = "<html><body>" + sBody + "</body></html>" };
        }

        private static int PageOf(NameValueCollection query, string sName)
        {
            int iPage;
            return int.TryParse(query[sName], out iPage) ? iPage : 1;
        }

        /// <summary>
        /// The company whose id is sId, or null.
        /// </summary>
        private Company Find(string sId)
        {
            return lstCompany.FirstOrDefault(c => c.sId == sId);
        }

        /// <summary>
        /// One row a label and its value, in the layout sFormat gives.
        /// </summary>
        private static string Rows(string sFormat, string[,] arrLabel)
        {
            string sRows = "";
            for (int i = 0; i < arrLabel.GetLength(0); i++)
            {
                sRows += string.Format(sFormat, arrLabel[i, 0], arrLabel[i, 1]);
            }
            return sRows;
        }

        private static string Each(List<Company> lstCompany, Func<Company, string> render)
        {
            return string.Concat(lstCompany.Select(render));
        }

        /// <summary>
        /// m.1688.com, UTF-8, 30 a page; the keyword travels as the hex of its UTF-8 bytes.
        /// </summary>
        private Reply Ali(string sPath, NameValueCollection query)
        {
            if (sPath == "/page/search.html")
            {
                string sToken = Convert.ToHexString(Encoding.UTF8.GetBytes(query["keywords"] ?? "")).ToLower();
                return Html(Encoding.UTF8, "<a href=\"//m.1688.com/gongsi_search/-" + sToken + ".html\">公司</a>");
            }
            if (sPath.StartsWith("/gongsi_search/-"))
            {
                string sKeyWord = Encoding.UTF8.GetString(Convert.FromHexString(sPath.Substring(16, sPath.Length - 21)));
                List<Company> lstFound = Company.Search(lstCompany, sKeyWord);
                return Html(Encoding.UTF8, "<input id=\"page_info_msg\" value=\"" + Company.PageCount(lstFound, 30)
                    + "\"/><div class=\"search-list-company\"><ul>" + Each(Company.Page(lstFound, PageOf(query, "beginPage"), 30),
                    c => "<li><div><a href=\"//m.1688.com/winport/" + c.sId + ".html\">" + c.sName + "</a></div></li>") + "</ul></div>");
            }
            Company company = sPath.StartsWith("/winport/company/") ? Find(sPath.Substring(17).Replace(".html", "")) : null;
            if (company == null)
            {
                return NotFound();
            }
            // Every company gets the same ISO9001 certification and a registration number built
            // from "91", its zip code and its id, where the real site shows each company's own
            // entries.
            string sLabels = Rows("<p><em>{0}</em><span>{1}</span></p>", new[,] { { "公司名称", company.sName }, { "地址", company.sAddress }, { "经营模式", company.sBusiness },
                { "注册地", company.sCity }, { "员工人数", company.sStaff }, { "主营产品", company.sProduct }, { "成立日期", company.sFounded }, { "质量认证", "ISO9001" },
                { "注册号", "91" + company.sZipCode + company.sId }, { "登记机关", company.sCity + "市市场监督管理局" } });
            return Html(Encoding.UTF8, "<div id=\"scroller\"><div></div><div></div><div><ul><li><div><span>" + company.sLinkMan
                + "</span></div></li></ul></div>" + sLabels + "<div class=\"archive-sheet-item phone\">" + company.sTel
                + "</div><div class=\"archive-sheet-item phone\">" + company.sMobile + "</div></div>");
        }

        /// <summary>
        /// www.bmlink.com, GB2312, 20 a page; company pages are https.
        /// </summary>
        private Reply Bmlink(string sPath, NameValueCollection query)
        {
            List<Company> lstFound = Company.Search(lstCompany, query["key"]);
            if (sPath == "/company/search.aspx")
            {
                return Html(gb2312, "<div class=\"page\">共" + lstFound.Count + "条 1/" + Company.PageCount(lstFound, 20) + "记录</div>");
            }
            if (sPath.StartsWith("/company/search/p"))
            {
                return Html(gb2312, "<ul class=\"m-ilist5 clearfix\">" + Each(Company.Page(lstFound, int.Parse(sPath.Substring(17).Replace(".html", "")), 20),
                    c => "<li><div><p class=\"company\"><a href=\"//www.bmlink.com/c/" + c.sId + "\">" + c.sName + "</a></p></div></li>") + "</ul>");
            }
            string[] arrPart = sPath.Split('/');
            Company company = arrPart.Length == 4 && arrPart[1] == "c" ? Find(arrPart[2]) : null;
            if (company == null)
            {
                return NotFound();
            }
            if (arrPart[3] == "contact")
            {
                return Html(gb2312, "<div class=\"leftSider\"><div class=\"title\"><h3>" + company.sName + "</h3></div></div><div class=\"card\"><div class=\"cardName\"><h3>"
                    + company.sLinkMan + "</h3><a class=\"qq\" href=\"http://wpa.qq.com/msgrd?v=3&uin=" + company.sQQ + "&site=qq&menu=yes\">QQ</a></div><dl class=\"cardInfo\"><dt>电  话："
                    + company.sTel + "</dt><dd>手机：" + company.sMobile + "</dd><dd>传真：" + company.sFax + "</dd><dt class=\"area\">地址：" + company.sAddress + "</dt></dl></div>");
            }
            string sRows = Rows("<li><p>{0}</p><p>{1}</p></li>", new[,] { { "主营行业", company.sIndustry }, { "主营产品", company.sProduct }, { "经营模式", company.sBusiness }, { "成立年份", company.sFounded },
                { "注 册 地", company.sCity }, { "员工人数", company.sStaff }, { "厂房面积", company.sArea }, { "年营业额", company.sTurnover } });
            return Html(gb2312, "<div class=\"about\"><div class=\"cb\"><p>" + company.sProfile + "</p></div></div><div class=\"company_jj\"><ul class=\"tableType\">" + sRows + "</ul></div>");
        }

        /// <summary>
        /// s.co188.com, GB2312, 20 a page. Companies with an odd id have a shop page; the others
        /// keep their details on their own [id].biz.co188.com site.
        /// </summary>
        private Reply Co188(string sHost, string sPath, NameValueCollection query)
        {
            if (sPath == "/search/company")
            {
                List<Company> lstFound = Company.Search(lstCompany, query["keyword"]);
                return Html(gb2312, "<div class=\"msearch_hits\">找到 " + lstFound.Count + " 个企业</div>" + Each(Company.Page(lstFound, PageOf(query, "pageNow"), 20),
                    c => "<div class=\"qy_intro\"><a href=\"/search/companyItem?srcid=" + c.sId + "&amp;s_phrase=true\">" + c.sName + "</a></div>"));
            }
            Company company = Find(sPath == "/search/companyItem" ? query["srcid"] : sHost.Replace(".biz.co188.com", ""));
            if (company == null)
            {
                return NotFound();
            }
            if (sPath == "/search/companyItem" && int.Parse(company.sId) % 2 == 1)
            {
                return Html(gb2312, "<div class=\"shop_msg1\"><span><strong>" + company.sName + "</strong></span></div><div class=\"shop_content_right35_top clear\"><h2>"
                    + company.sName + "</h2><div class=\"zixun\"><span>" + company.sLinkMan + "</span></div></div><div class=\"shop_content_right35_bottom\">联系人："
                    + company.sLinkMan + "<br/>手机号码：" + company.sMobile + "</div><div class=\"shop_content_left3\"><ul><li><span>电话：" + company.sTel
                    + "</span></li><li><span>电子邮箱：" + company.sEmail + "</span></li><li><span>地址：" + company.sAddress + "</span></li><li><span>邮编："
                    + company.sZipCode + "</span></li></ul></div>");
            }
            if (sPath == "/search/companyItem")
            {
                return Html(gb2312, "<a href=\"http://" + company.sId + ".biz.co188.com\">" + company.sName + "</a>");
            }
            if (sPath == "/company.html")
            {
                return Html(gb2312, "<div class=\"shop_content_left2_c\">" + company.sProfile + "</div>");
            }
            if (sPath == "/branch_3.html")
            {
                return Html(gb2312, "<div class=\"shop_content_left1\"><h1>" + company.sName + "</h1></div><div class=\"kefu\"><span>" + company.sLinkMan
                    + "</span></div><div class=\"shop_contact_b\">公司电话：" + company.sTel + "<br/>手机号码：" + company.sMobile + "<br/>电子邮件：" + company.sEmail
                    + "<br/>企业QQ：" + company.sQQ + "<br/>公司地址：" + company.sAddress + "<br/>邮编：" + company.sZipCode + "</div>");
            }
            return NotFound();
        }

        /// <summary>
        /// cn.diytrade.com, UTF-8, 30 a page; search pages are https, company pages site-relative.
        /// A product search (qc=prd) lists the companies' products, not the companies.
        /// </summary>
        private Reply Diytrade(string sPath, NameValueCollection query)
        {
            if (sPath.StartsWith("/china/suppliers/0-s-c-") && sPath.EndsWith("/Search.html"))
            {
                List<Company> lstFound = Company.Search(lstCompany, query["qs"]);
                if (query["qc"] == "prd")
                {
                    return Html(Encoding.UTF8, "<ul class=\"prodItems\">" + Each(lstFound, c => "<li><h3>" + c.sProduct + "</h3></li>") + "</ul>");
                }
                return Html(Encoding.UTF8, "<div class=\"statusBox md ui-helper-clearfix\"><span>找到<b>" + lstFound.Count + "</b>家公司</span></div><ul class=\"comItems\">"
                    + Each(Company.Page(lstFound, int.Parse(sPath.Substring(23, sPath.Length - 35)), 30),
                    c => "<li><div><h3><a href=\"/china/cs/" + c.sId + "/main.html\">" + c.sName + "</a></h3></div></li>") + "</ul>");
            }
            string[] arrPart = sPath.Split('/');
            Company company = arrPart.Length == 5 && arrPart[2] == "cs" && arrPart[4] == "main.html" ? Find(arrPart[3]) : null;
            if (company == null)
            {
                return NotFound();
            }
            string sRows = Rows("<tr><th>{0}︰</th><td>{1}</td></tr>", new[,] { { "公司名称", company.sName }, { "国家/地区", "<h3>中国" + company.sCity + "</h3>" }, { "公司地址", company.sAddress },
                { "邮政编码", company.sZipCode }, { "电话", company.sTel }, { "传真", company.sFax }, { "联系人", company.sLinkMan + " (" + company.sPosition + ")" },
                { "手机", company.sMobile }, { "主营行业", "<h3>" + company.sIndustry + "</h3>" }, { "经营性质", company.sBusiness },
                { "成立年份", company.sFounded }, { "员工人数", company.sStaff } });
            return Html(Encoding.UTF8, "<div><div><h4>公司信息</h4></div><div class=\"cnt comInfoContainer\"><table class=\"comInfoTable\">" + sRows
                + "</table></div></div><div class=\"cnt comPageDesc\">" + company.sProfile + "</div>");
        }

        /// <summary>
        /// cn.made-in-china.com, GBK, [size] a page. Companies with an even id are listed by their
        /// showroom link, the others by their old [id].cn.made-in-china.com address.
        /// </summary>
        private Reply MadeInChina(string sPath, NameValueCollection query)
        {
            if (sPath == "/companysearch.do")
            {
                List<Company> lstFound = Company.Search(lstCompany, query["word"]);
                int iSize = PageOf(query, "size");
                return Html(gbk, "<div class=\"lst-lead-node\"><span>" + lstFound.Count + "</span></div><ul class=\"co-lst\">" + Each(Company.Page(lstFound, PageOf(query, "page"), iSize),
                    c => "<li><div><label><a href=\"" + (int.Parse(c.sId) % 2 == 0 ? "http://cn.made-in-china.com/showroom/co" + c.sId : "http://co" + c.sId + ".cn.made-in-china.com")
                    + "\">" + c.sName + "</a></label></div></li>") + "</ul>");
            }
            string sName = sPath.StartsWith("/showroom/co") ? sPath.Substring(12) : "";
            Company company = Find(sName.Split('-')[0]);
            if (company == null)
            {
                return NotFound();
            }
            if (sName.EndsWith("-companyinfo.html"))
            {
                // One page serves both layouts: the description twice, and the table rows in the order the old layout counts them.
                string sRows = Rows("<tr><th>{0}</th><td>{1}</td></tr>", new[,] { { "主营产品", company.sProduct }, { "业务范围", company.sIndustry }, { "经营模式", company.sBusiness }, { "成立年份", company.sFounded },
                    { "员工人数", company.sStaff }, { "年营业额", company.sTurnover }, { "厂房面积", company.sArea } });
                return Html(gbk, "<div class=\"companyInf js-companyInf\">" + company.sProfile + "</div><div class=\"boxCont\"><p>" + company.sProfile + "</p><table>" + sRows + "</table></div>");
            }
            if (sName.EndsWith("-contact.html"))
            {
                return Html(gbk, "<dl class=\"card-company-info\"><dd><h3>" + company.sName + "</h3></dd></dl><div class=\"card-name js-hidden4sem\">" + company.sLinkMan
                    + "</div><dl class=\"js-hidden4sem\"><dt>电话：</dt><dd><p>" + company.sTel + "</p></dd><dt>传真：</dt><dd>" + company.sFax + "</dd><dt>地址：</dt><dd>"
                    + company.sAddress + "</dd></dl>");
            }
            string sShowroomRows = Rows("<tr><th>{0}：</th><td>{1}</td></tr>", new[,] { { "公司名称", company.sName }, { "所在城市", company.sCity }, { "联系人", company.sLinkMan }, { "联系电话", company.sTel },
                { "传真", company.sFax }, { "地址", company.sAddress }, { "邮编", company.sZipCode } });
            return Html(gbk, "<div class=\"top_nav\"><a href=\"http://cn.made-in-china.com/showroom/co" + company.sId + "\">首页</a></div><table>" + sShowroomRows + "</table>");
        }

        /// <summary>
        /// www.soqi.com, UTF-8, 15 a page. A keyword that names an industry redirects to that
        /// category, whose /all/ pages list its companies; companies live on [category].soqi.com.
        /// </summary>
        private Reply Soqi(string sPath, NameValueCollection query)
        {
            List<Company> lstFound;
            string sLastPage;
            if (sPath == "/zhi")
            {
                string sKeyWord = query["wd"] ?? "";
                Company category = lstCompany.FirstOrDefault(c => c.sIndustry == sKeyWord);
                if (category != null)
                {
                    return new Reply { iStatus = 302, sLocation = "http://www.soqi.com/fenlei/" + category.sSlug };
                }
                lstFound = Company.Search(lstCompany, sKeyWord);
                sLastPage = "zhi?wd=" + HttpUtility.UrlEncode(sKeyWord) + "&amp;p=";
            }
            else if (sPath.StartsWith("/fenlei/"))
            {
                string[] arrPart = sPath.Split('/');
                if (arrPart.Length == 3)
                {
                    return Html(Encoding.UTF8, "<div class=\"l_content1\"><a href=\"/fenlei/" + arrPart[2] + "/all/\">全部</a></div>");
                }
                lstFound = lstCompany.Where(c => c.sSlug == arrPart[2]).ToList();
                sLastPage = "?p=";
            }
            else
            {
                Company company = Find(sPath.Split('/')[1].Replace("COM", ""));
                if (company == null)
                {
                    return NotFound();
                }
                if (sPath.EndsWith("/connect.html"))
                {
                    return Html(Encoding.UTF8, "<meta name=\"keywords\" content=\"" + company.sName + "," + company.sLinkMan + "," + company.sMobile + "\"/>");
                }
                return Html(Encoding.UTF8, "<div class=\"col-md-6\"><h1>" + company.sName + "</h1><ul><li>联系人：<a>" + company.sLinkMan + "</a></li><li>电话："
                    + company.sTel + "</li><li>传真：" + company.sFax + "</li><li>QQ：" + company.sQQ + "</li><li>邮箱：" + company.sEmail + "</li><li>邮编："
                    + company.sZipCode + "</li><li>地址：" + company.sAddress + "</li></ul></div>");
            }
            int iPageCount = Company.PageCount(lstFound, 15);
            return Html(Encoding.UTF8, "<div class=\"index-main\"><div class=\"index-left\"><ul>" + Each(Company.Page(lstFound, PageOf(query, "p"), 15),
                c => "<li class=\"list-list\"><div><div><h2><a href=\"http://" + c.sSlug + ".soqi.com/COM" + c.sId + "/\">" + c.sName + "</a></h2></div></div></li>")
                + "</ul>" + (iPageCount > 0 ? "<a href=\"" + sLastPage + iPageCount + "\">尾页</a>" : "") + "</div></div>");
        }
    }
}
