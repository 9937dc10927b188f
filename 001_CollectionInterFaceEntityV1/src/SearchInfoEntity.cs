using System.Collections.Generic;

namespace CollectionInterFace.Entity.V1
{
    /// <summary>
    /// 搜索信息实体
    /// </summary>
    public class SearchInfoEntity
    {
        /// <summary>
        /// The list is created here, so a rule can add to a new instance at once.
        /// </summary>
        public SearchInfoEntity()
        {
            lstSearchUrl = new List<string>();
        }

        /// <summary>
        /// 获取或设置计划基础的实体
        /// </summary>
        public PlanBaseEntity etPlanBase { get; set; }

        /// <summary>
        /// 获取或设置采集网址列表
        /// </summary>
        public List<string> lstSearchUrl { get; set; }
    }
}
