namespace CollectionInterFace.Entity.V1
{
    /// <summary>
    /// 经度纬度的点
    /// </summary>
    public class PointDouble
    {
    }
}
