using System.Collections.Generic;

namespace CollectionInterFace.Entity.V1
{
    /// <summary>
    /// 搜索计划实体
    /// </summary>
    public class SearchPlanEntity
    {
        /// <summary>
        /// The list is created here, so a rule can add to a new instance at once.
        /// </summary>
        public SearchPlanEntity()
        {
            lstCompanyUrl = new List<string>();
        }

        /// <summary>
        /// 获取或设置搜索网址
        /// </summary>
        public string sSearchUrl { get; set; }

        /// <summary>
        /// 获取或设置企业网址列表
        /// </summary>
        public List<string> lstCompanyUrl { get; set; }
    }
}
