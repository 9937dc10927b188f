namespace CollectionInterFace.InterFace.V1
{
    /// <summary>
    /// 主程序接口: the host's main object, handed to every rule's constructor
    /// </summary>
    public interface MainInterFace_V1
    {
    }
}
