/*
 * Creation info for TIN isolines: it adds a two-dimensional table of station values to the common
 * settings (from/to/interval, valid bound, station envelope and interpolation). The four- and
 * five-argument constructors leave the table null and let the base class take the station envelope
 * from ValidBound.Envelope. The six- and seven-argument constructors use the envelope exactly as
 * passed, null included. TinIsolineProcessor initialises its TIN with that envelope.
 */
using ESRI.ArcGIS.Geometry;

namespace IXVOTEC.TELVOZO.GGMS.IsolineBuilder
{
    /// <summary>
    /// 三角网等值线制作信息
    /// </summary>
    public class TinIsolineCreateInfo : IsolineCreateInfo
    {
        /// <summary>
        /// 等值线制作信息（用于全部计算，程序会根据站位数据匹配范围，因此站位空间范围不需要设置）
        /// </summary>
        public TinIsolineCreateInfo(double FromIsoValue, double ToIsoValue, double IsoValueInterval, IPolygon ValidBound, IEnvelope IsoNodeEnvelope, IsoNodeValueBaseInfo[,] NodValueInfoTable)
            : this(FromIsoValue, ToIsoValue, IsoValueInterval, ValidBound, IsoNodeEnvelope, NodValueInfoTable, EnumIsolineInterpolate.Krige)
        {
        }

        /// <summary>
        /// SaveIsolinePoint visits every element in row-major order and ignores the indices, so
        /// each element must be non-null.
        /// </summary>
        private IsoNodeValueBaseInfo[,] m_NodeValueInfoTable = null;

        #region 构造函数
        /// <summary>
        /// 等值线制作信息（用于全部计算，程序会根据站位数据匹配范围，因此站位空间范围不需要设置）
        /// </summary>
        public TinIsolineCreateInfo(double FromIsoValue, double ToIsoValue, double IsoValueInterval, IPolygon ValidBound, IEnvelope IsoNodeEnvelope, IsoNodeValueBaseInfo[,] NodeValueInfoTable, EnumIsolineInterpolate InterpolateMethod)
            : base(FromIsoValue, ToIsoValue, IsoValueInterval, ValidBound, IsoNodeEnvelope, InterpolateMethod)
        {
            m_NodeValueInfoTable = NodeValueInfoTable;
        }
        /// <summary>
        /// 等值线制作信息
        /// </summary>
        public TinIsolineCreateInfo(double FromIsoValue, double ToIsoValue, double IsoValueInterval, IPolygon ValidBound)
            : this(FromIsoValue, ToIsoValue, IsoValueInterval, ValidBound, EnumIsolineInterpolate.Krige)
        {
        }
        /// <summary>
        /// 等值线制作信息
        /// </summary>
        public TinIsolineCreateInfo(double FromIsoValue, double ToIsoValue, double IsoValueInterval, IPolygon ValidBound, EnumIsolineInterpolate InterpolateMethod)
            : base(FromIsoValue, ToIsoValue, IsoValueInterval, ValidBound, InterpolateMethod)
        {
        } 
        #endregion

        /// <summary>
        /// 测站数据
        /// </summary>
        public IsoNodeValueBaseInfo[,] NodeValueInfoTable
        {
            // Must be assigned before TIN processing builds from stations when one of the
            // constructors without a table was used.
            get { return m_NodeValueInfoTable; }
            set { m_NodeValueInfoTable = value; }
        }
    }
}
