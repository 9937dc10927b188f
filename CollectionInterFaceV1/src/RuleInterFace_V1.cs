using CollectionInterFace.Entity.V1;

namespace CollectionInterFace.InterFace.V1
{
    /// <summary>
    /// 规则接口: what the host calls on every rule
    /// </summary>
    public interface RuleInterFace_V1
    {
        /// <summary>
        /// 规则安装: the rule leaves its settings in etInit
        /// </summary>
        void Rule_Install(InitEntity etInit);

        /// <summary>
        /// 规则初始化
        /// </summary>
        void Rule_Init();

        /// <summary>
        /// 规则继续
        /// </summary>
        void Rule_Contiune();

        /// <summary>
        /// 载入计划后还原公司详细信息
        /// </summary>
        bool Rule_OnRecoverAddCompany(CompanyInfoEntity etCompanyInfo);

        /// <summary>
        /// 测试方法, run by the host in debug mode
        /// </summary>
        void Rule_Test();

        /// <summary>
        /// 获取企业网址列表: fills etSearchPlan.lstCompanyUrl
        /// </summary>
        void Rule_GetTaskUrlArray(SearchPlanEntity etSearchPlan);

        /// <summary>
        /// 获取采集网址列表: fills etSearchInfo.lstSearchUrl
        /// </summary>
        void Rule_GetSearchUrlArray(SearchInfoEntity etSearchInfo);

        /// <summary>
        /// 获取公司详细信息: fills the fields of etCompanyInfo
        /// </summary>
        void Rule_GetCompanyInfoEntity(CompanyInfoEntity etCompanyInfo);
    }
}
