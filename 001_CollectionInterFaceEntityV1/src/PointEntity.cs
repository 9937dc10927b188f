/*
 * Describes a latitude/longitude area by its corner points, rectangle and size, with a found-data
 * flag and an integer state.
 */
namespace CollectionInterFace.Entity.V1
{
    /// <summary>
    /// 点线面的实体
    /// </summary>
    public class PointEntity
    {
        /// <summary>
        /// 经度纬度左上点
        /// </summary>
        public PointDouble ptL { get; set; }

        public PointDouble ptR { get; set; }

        /// <summary>
        /// RectangleF and SizeF are value types, so when unset they hold zeros rather than null.
        /// </summary>
        public System.Drawing.RectangleF rect { get; set; }

        public System.Drawing.SizeF Size { get; set; }

        /// <summary>
        /// byte数组的字符窜
        /// </summary>
        public string sPointString { get; set; }

        /// <summary>
        /// 是否搜到数据了
        /// </summary>
        public bool isTrue { get; set; }

        public int State { get; set; }
    }
}
