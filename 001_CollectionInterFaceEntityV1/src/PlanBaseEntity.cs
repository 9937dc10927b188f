namespace CollectionInterFace.Entity.V1
{
    /// <summary>
    /// 计划基础实体
    /// </summary>
    public class PlanBaseEntity
    {
        /// <summary>
        /// Both parts are created here, so a new instance can be read without null checks.
        /// </summary>
        public PlanBaseEntity()
        {
            etKeyWord = new KeyWordEntity();

            etRuleFile = new RuleFileEntity();
        }

        /// <summary>
        /// 获取或设置关键词的实体
        /// </summary>
        public KeyWordEntity etKeyWord { get; set; }

        /// <summary>
        /// 获取或设置规则文件的实体
        /// </summary>
        public RuleFileEntity etRuleFile { get; set; }
    }
}
