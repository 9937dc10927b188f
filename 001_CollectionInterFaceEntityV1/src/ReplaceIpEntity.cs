using System.Text;

namespace CollectionInterFace.Entity.V1
{
    /// <summary>
    /// 替换ip池的实体
    /// </summary>
    public class ReplaceIpEntity
    {
        /// <summary>
        /// Unlike RuleOtherInfo, this type sets no default encoding, so all three members start
        /// null.
        /// </summary>
        public string sKey { get; set; }

        /// <summary>
        /// 获取或设置要传入到方法中的字符
        /// </summary>
        public string sValue { get; set; }

        /// <summary>
        /// 获取或设置要编码格式
        /// </summary>
        public Encoding encoding { get; set; }
    }
}
