using System.Text;

namespace CollectionInterFace.Entity.V1
{
    /// <summary>
    /// 获取其他信息的实体
    /// </summary>
    public class RuleOtherInfo
    {
        /// <summary>
        /// A rule that never sets an encoding decodes as UTF-8.
        /// </summary>
        public RuleOtherInfo()
        {
            encoding = Encoding.UTF8;
        }

        /// <summary>
        /// 编码格式
        /// </summary>
        public Encoding encoding { get; set; }

        /// <summary>
        /// This is a public field, not a property, preset to 20. Code that reflects over properties
        /// only will miss it.
        /// </summary>
        public int iEstimate_PageDataCount = 20;

        /// <summary>
        /// 规则作者
        /// </summary>
        public string sRuleCreater { get; set; }

        /// <summary>
        /// 规则适合的网站
        /// </summary>
        public string sRuleWebSite { get; set; }

        /// <summary>
        /// 规则描述
        /// </summary>
        public string sRuleDescription { get; set; }
    }
}
