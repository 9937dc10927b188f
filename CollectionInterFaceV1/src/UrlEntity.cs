using System.Text;

namespace CollectionInterFace.InterFace.Core
{
    /// <summary>
    /// 网址实体
    /// </summary>
    public class UrlEntity
    {
        /// <summary>
        /// 获取或设置网址
        /// </summary>
        public string SUrl { get; set; }

        /// <summary>
        /// 获取或设置页面的编码格式
        /// </summary>
        public Encoding Encoding { get; set; }

        /// <summary>
        /// 获取或设置是否跟随重定向; a new entity does not follow redirects until told to
        /// </summary>
        public bool AllowAutoRedirect { get; set; }
    }
}
