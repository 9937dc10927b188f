/*
 * Bundles three settings entities behind one object, and the constructor fills all three in when
 * the object is created.
 */
namespace CollectionInterFace.Entity.V1
{
    public class InitEntity
    {
        /// <summary>
        /// Builds all three members up front, so a new instance never returns null for them unless
        /// a setter later assigns null.
        /// </summary>
        public InitEntity()
        {
            etRuleOtherInfo = new RuleOtherInfo();

            etSearchVisible = new SearchVisibleEntity();

            etRuleAdvancedEntity = new RuleAdvancedEntity();
        }

        /// <summary>
        /// 获取或设置GetInit接口获取到的其他信息的实体
        /// </summary>
        public RuleOtherInfo etRuleOtherInfo { get; set; }

        /// <summary>
        /// 获取或设置搜索框的实体
        /// </summary>
        public SearchVisibleEntity etSearchVisible { get; set; }

        /// <summary>
        /// 获取或设置高级选项的实体
        /// </summary>
        public RuleAdvancedEntity etRuleAdvancedEntity { get; set; }
    }
}
