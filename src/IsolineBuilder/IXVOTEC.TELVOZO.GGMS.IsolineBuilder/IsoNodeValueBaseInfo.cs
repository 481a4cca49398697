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
