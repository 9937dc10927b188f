using System;
using System.Collections.Generic;
using System.Reflection;
using CollectionInterFace.Entity.V1;
using CollectionInterFace.InterFace.V1;

namespace Runner
{
    /// <summary>
    /// 规则宿主: loads one rule assembly and drives its stages as the host does
    /// </summary>
    public class RuleHost
    {
        /// <summary>
        /// Creates the assembly's Rule.CollectionWork, public or internal, with a new main object.
        /// </summary>
        public RuleHost(string sAssemblyPath)
        {
            Type ruleType = Assembly.LoadFrom(sAssemblyPath).GetType("Rule.CollectionWork", true);
            etRule = (RuleInterFace_V1)Activator.CreateInstance(ruleType, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { new MainObject() }, null);
        }

        /// <summary>
        /// 获取规则
        /// </summary>
        public RuleInterFace_V1 etRule { get; private set; }

        /// <summary>
        /// Runs Rule_Install on a new InitEntity and gives back the settings it left.
        /// </summary>
        public InitEntity Install()
        {
            InitEntity etInit = new InitEntity();
            etRule.Rule_Install(etInit);
            return etInit;
        }

        /// <summary>
        /// Stage 1: the search addresses for a keyword.
        /// </summary>
        public List<string> GetSearchUrls(string sKeyWord)
        {
            SearchInfoEntity etSearchInfo = new SearchInfoEntity();
            etSearchInfo.etPlanBase = new PlanBaseEntity();
            etSearchInfo.etPlanBase.etKeyWord.sKeyWord = sKeyWord;
            etRule.Rule_GetSearchUrlArray(etSearchInfo);
            return etSearchInfo.lstSearchUrl;
        }

        /// <summary>
        /// Stage 2: the company addresses on one search address.
        /// </summary>
        public List<string> GetCompanyUrls(string sSearchUrl)
        {
            SearchPlanEntity etSearchPlan = new SearchPlanEntity();
            etSearchPlan.sSearchUrl = sSearchUrl;
            etRule.Rule_GetTaskUrlArray(etSearchPlan);
            return etSearchPlan.lstCompanyUrl;
        }

        /// <summary>
        /// Stage 3: one company's record.
        /// </summary>
        public CompanyInfoEntity GetCompanyInfo(string sCompanyUrl, string sSearchUrl)
        {
            CompanyInfoEntity etCompanyInfo = new CompanyInfoEntity(sSearchUrl);
            etCompanyInfo.sCompanyUrl = sCompanyUrl;
            etRule.Rule_GetCompanyInfoEntity(etCompanyInfo);
            return etCompanyInfo;
        }
    }
}
