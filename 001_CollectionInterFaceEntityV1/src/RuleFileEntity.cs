namespace CollectionInterFace.Entity.V1
{
    /// <summary>
    /// 规则文件的实体
    /// </summary>
    public class RuleFileEntity
    {
        /// <summary>
        /// The other information is created here, so a new instance can be read without null checks.
        /// </summary>
        public RuleFileEntity()
        {
            etRuleOther = new RuleOtherInfo();
        }

        /// <summary>
        /// 获取或设置规则的其他信息
        /// </summary>
        public RuleOtherInfo etRuleOther { get; set; }
    }
}
