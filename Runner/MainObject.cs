using CollectionInterFace.InterFace.V1;

namespace Runner
{
    /// <summary>
    /// The runner's main object, handed to the rule as the host hands its own; the rules call no member of it.
    /// </summary>
    public class MainObject : MainInterFace_V1
    {
    }
}
