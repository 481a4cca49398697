/*
 * Abstract base for one station's data: plane position, depth, measured value and a validity flag.
 * Each is a virtual property over a protected field, so subclasses can override the storage or add
 * checks. TinIsolineProcessor reads XPos, YPos, Value and IsValid when it writes stations into its
 * temporary point layer.
 */
using ESRI.ArcGIS.Geometry;

namespace IXVOTEC.TELVOZO.GGMS.IsolineBuilder
{
    /// <summary>
    /// 匹配站点的等值线数据信息
    /// </summary>
    public abstract class IsoNodeValueBaseInfo
    {
        #region 构造函数
        protected IsoNodeValueBaseInfo()
        {
        }
        #endregion

        #region "抽象属性定义"
        /// <summary>
        /// 站点水深
        /// </summary>
        public virtual double Depth
        {
            get { return m_Depth; }
            set { m_Depth = value; }
        }
        /// <summary>
        /// 站点数据值
        /// </summary>
        public virtual double Value
        {
            get { return m_Value; }
            set { m_Value = value; }
        }
        /// <summary>
        /// 站点X坐标
        /// </summary>
        public virtual double XPos
        {
            get { return m_XPos; }
            set { m_XPos = value; }
        }
        /// <summary>
        /// 站点Y坐标
        /// </summary>
        public virtual double YPos
        {
            get { return m_YPos; }
            set { m_YPos = value; }
        }
        /// <summary>
        /// 数据值是否有效
        /// </summary>
        public virtual bool IsValid
        {
            // Defaults to false, so a station is left out of TIN building until something sets
            // this to true; a NaN Value is also left out even when the station is valid.
            get { return m_IsValid; }
            set { m_IsValid = value; }
        }
        #endregion
        protected double m_XPos = 0f;
        protected double m_YPos = 0f;
        protected double m_Depth = 0f;
        protected double m_Value = 0f;
        /// <summary>
        /// 数据值是否有效
        /// </summary>
        protected bool m_IsValid = false;
    }
}
