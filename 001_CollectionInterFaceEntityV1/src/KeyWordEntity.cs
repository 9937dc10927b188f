namespace CollectionInterFace.Entity.V1
{
    /// <summary>
    /// 关键词实体
    /// </summary>
    public class KeyWordEntity
    {
        /// <summary>
        /// 获取或设置关键词
        /// </summary>
        public string sKeyWord { get; set; }
    }
}
