using System.Collections.Generic;
using System.Text;

namespace CollectionInterFace.Entity.V1
{
    /// <summary>
    /// 高级选项的实体
    /// </summary>
    public class RuleAdvancedEntity
    {
        /// <summary>
        /// Sets the framework defaults.
        /// </summary>
        public RuleAdvancedEntity()
        {
            IMaxCollectionWorkThreadCount = 500;

            IsDeleteScript = true;

            lstReplaceIp = new List<ReplaceIpEntity>();
        }

        /// <summary>
        /// 获取或设置采集用的最大线程数量[框架默认500]
        /// </summary>
        public int IMaxCollectionWorkThreadCount { get; set; }

        /// <summary>
        /// 获取或设置采集速度[1-10]
        /// </summary>
        public int ISpeedLevel { get; set; }

        /// <summary>
        /// 获取或设置是否删除脚本[框架默认true]
        /// </summary>
        public bool IsDeleteScript { get; set; }

        /// <summary>
        /// 获取或设置是否把0x00替换为0x20
        /// </summary>
        public bool IsReplaceOx00to0x20 { get; set; }

        /// <summary>
        /// 获取替换ip池
        /// </summary>
        public List<ReplaceIpEntity> lstReplaceIp { get; private set; }

        /// <summary>
        /// 添加一条替换ip池的实体
        /// </summary>
        public void AddReplaceIp(string sKey, string sValue, Encoding encoding)
        {
            lstReplaceIp.Add(new ReplaceIpEntity { sKey = sKey, sValue = sValue, encoding = encoding });
        }
    }
}
