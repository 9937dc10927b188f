using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Xml.XPath;
using HtmlAgilityPack;
using CollectionInterFace.InterFace.Core;
using CollectionInterFace.InterFace.V1;

namespace CollectionInterFace.InterFace.Kernel.V1
{
    /// <summary>
    /// 规则的基类: the helpers every rule fetches and reads pages with
    /// </summary>
    public abstract class MainKernel_V1
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="theMainObject">主程序对象</param>
        protected MainKernel_V1(MainInterFace_V1 theMainObject)
        {
        }

        /// <summary>
        /// 获取默认的网址实体: UTF-8, redirects not followed
        /// </summary>
        protected UrlEntity Main_GetDefaultUrlEntity()
        {
            return new UrlEntity { Encoding = Encoding.UTF8 };
        }

        /// <summary>
        /// 获取网页的根节点, decoded as UTF-8
        /// </summary>
        protected HtmlNode Main_GetWebFileToHtmlNode(string sUrl)
        {
            return Main_GetWebFileToHtmlNode(sUrl, Encoding.UTF8);
        }

        /// <summary>
        /// 获取网页的根节点, decoded in the given encoding, following redirects
        /// </summary>
        protected HtmlNode Main_GetWebFileToHtmlNode(string sUrl, Encoding encoding)
        {
            return Main_GetWebFileToHtmlNode(new UrlEntity { SUrl = sUrl, Encoding = encoding, AllowAutoRedirect = true });
        }

        /// <summary>
        /// 获取网页的根节点. The request goes through the machine's default proxy setting. A page
        /// that cannot be fetched gives an empty document, never null.
        /// </summary>
        protected HtmlNode Main_GetWebFileToHtmlNode(UrlEntity etUrl)
        {
            HtmlDocument htmlDocument = new HtmlDocument();
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(etUrl.SUrl);
                request.AllowAutoRedirect = etUrl.AllowAutoRedirect;
                using (WebResponse response = request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream(), etUrl.Encoding))
                {
                    htmlDocument.LoadHtml(reader.ReadToEnd());
                }
            }
            catch (Exception)
            {
                // A bad address, a refused connection or an error status all leave the document empty.
                htmlDocument.LoadHtml("");
            }
            return htmlDocument.DocumentNode;
        }

        /// <summary>
        /// 获取节点数据: the first match's text or attribute value with all white space taken out;
        /// "" when nothing matches
        /// </summary>
        protected string Main_GetElementDataToString(HtmlNode node, string sXPath)
        {
            return Regex.Replace(Main_GetElementTextToString(node, sXPath), @"\s", "");
        }

        /// <summary>
        /// 获取节点属性: the first match's attribute value as written; "" when nothing matches
        /// </summary>
        protected string Main_GetElementDataToString(HtmlNode node, string sXPath, string sAttribute)
        {
            HtmlNode matchNode = node.SelectSingleNode(sXPath);
            return matchNode == null ? "" : matchNode.GetAttributeValue(sAttribute, "");
        }

        /// <summary>
        /// 获取节点文本: the first match's text or attribute value kept whole; "" when nothing matches
        /// </summary>
        protected string Main_GetElementTextToString(HtmlNode node, string sXPath)
        {
            XPathNavigator navigator = node.CreateNavigator().SelectSingleNode(sXPath);
            return navigator == null ? "" : navigator.Value;
        }

        /// <summary>
        /// 获取QQ: the value that the XPath selects, such as the chat link of an href
        /// </summary>
        protected string Main_GetSimpleQQ(HtmlNode node, string sXPath)
        {
            return Main_GetElementTextToString(node, sXPath);
        }

        /// <summary>
        /// 截取文本: the text between the first sStart and the next sEnd; "" when either is missing
        /// </summary>
        protected string Main_CutText(string sText, string sStart, string sEnd)
        {
            int iStart = sText.IndexOf(sStart, StringComparison.Ordinal);
            if (iStart < 0)
            {
                return "";
            }
            iStart += sStart.Length;
            int iEnd = sText.IndexOf(sEnd, iStart, StringComparison.Ordinal);
            return iEnd < 0 ? "" : sText.Substring(iStart, iEnd - iStart);
        }

        /// <summary>
        /// 网址编码, UTF-8
        /// </summary>
        protected string Main_UrlEncoding(string sText)
        {
            return Main_UrlEncoding(sText, Encoding.UTF8);
        }

        /// <summary>
        /// 网址编码 in the given encoding, in lower case: 科技 in GB2312 gives %bf%c6%bc%bc
        /// </summary>
        protected string Main_UrlEncoding(string sText, Encoding encoding)
        {
            return HttpUtility.UrlEncode(sText, encoding);
        }
    }
}
