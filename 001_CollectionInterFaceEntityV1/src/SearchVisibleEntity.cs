namespace CollectionInterFace.Entity.V1
{
    /// <summary>
    /// 搜索框的实体
    /// </summary>
    public class SearchVisibleEntity
    {
    }
}
