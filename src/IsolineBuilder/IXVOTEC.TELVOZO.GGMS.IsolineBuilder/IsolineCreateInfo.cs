using ESRI.ArcGIS.Geometry;

namespace IXVOTEC.TELVOZO.GGMS.IsolineBuilder
{
    /// <summary>
    /// 等值线制作的通用信息
    /// </summary>
    public abstract class IsolineCreateInfo
    {
        /// <summary>
        /// 起始制作值
        /// </summary>
        protected double m_FromIsoValue = 0;
        /// <summary>
        /// 截至制作值
        /// </summary>
        protected double m_ToIsoValue = 0;
        /// <summary>
        /// 制作间隔
        /// </summary>
        protected double m_IsoValueInterval = 0;
        /// <summary>
        /// 制作范围
        /// </summary>
        protected IPolygon m_pValidBound = null;
        /// <summary>
        /// 站位的空间范围
        /// </summary>
        protected IEnvelope m_pIsoNodeEnvelope = null;
        /// <summary>
        /// 站位点图层的空间参考
        /// </summary>
        private ISpatialReference m_pPointLayerSpatialReference = null;
        /// <summary>
        /// 插值方法
        /// </summary>
        private EnumIsolineInterpolate m_InterpolateMethod = EnumIsolineInterpolate.Krige;

        #region 构造函数
        /// <summary>
        /// Leaves the defaults: zero start, end and interval, null bound and envelope, Krige
        /// interpolation.
        /// </summary>
        protected IsolineCreateInfo()
        {
        }

        /// <summary>
        /// 等值线制作信息
        /// </summary>
        /// <param name="FromIsoValue">起始制作值</param>
        /// <param name="ToIsoValue">截至制作值</param>
        /// <param name="IsoValueInterval">制作间隔值</param>
        /// <param name="ValidBound">制作范围</param>
        public IsolineCreateInfo(double FromIsoValue, double ToIsoValue, double IsoValueInterval, IPolygon ValidBound)
            : this(FromIsoValue, ToIsoValue, IsoValueInterval, ValidBound, null)
        {
            // The chained constructor stores a null envelope, so the envelope of ValidBound is put
            // in afterwards. With a null ValidBound the envelope stays null.
            if (ValidBound != null)
                m_pIsoNodeEnvelope = ValidBound.Envelope;
        }
        /// <summary>
        /// 等值线制作信息
        /// </summary>
        /// <param name="FromIsoValue">起始制作值</param>
        /// <param name="ToIsoValue">截至制作值</param>
        /// <param name="IsoValueInterval">制作间隔值</param>
        /// <param name="ValidBound">制作范围</param>
        /// <param name="IsoNodeEnvelope">站位的空间范围</param>
        public IsolineCreateInfo(double FromIsoValue, double ToIsoValue, double IsoValueInterval, IPolygon ValidBound, IEnvelope IsoNodeEnvelope)
            : this(FromIsoValue, ToIsoValue, IsoValueInterval, ValidBound, IsoNodeEnvelope, EnumIsolineInterpolate.Krige)
        {
        }
        /// <summary>
        /// 等值线制作信息
        /// </summary>
        /// <param name="FromIsoValue">起始制作值</param>
        /// <param name="ToIsoValue">截至制作值</param>
        /// <param name="IsoValueInterval">制作间隔值</param>
        /// <param name="ValidBound">制作范围</param>
        /// <param name="InterpolateMethod">插值方法</param>
        public IsolineCreateInfo(double FromIsoValue, double ToIsoValue, double IsoValueInterval, IPolygon ValidBound, EnumIsolineInterpolate InterpolateMethod)
            : this(FromIsoValue, ToIsoValue, IsoValueInterval, ValidBound, null, InterpolateMethod)
        {
            // Same fill-in as the four-argument constructor: the envelope comes from ValidBound
            // when one is given.
            if (ValidBound != null)
                m_pIsoNodeEnvelope = ValidBound.Envelope;
        }
        /// <summary>
        /// 等值线制作信息
        /// </summary>
        /// <param name="FromIsoValue">起始制作值</param>
        /// <param name="ToIsoValue">截至制作值</param>
        /// <param name="IsoValueInterval">制作间隔值</param>
        /// <param name="ValidBound">制作范围</param>
        /// <param name="IsoNodeEnvelope">站位的空间范围</param>
        /// <param name="InterpolateMethod">插值方法</param>
        public IsolineCreateInfo(double FromIsoValue, double ToIsoValue, double IsoValueInterval, IPolygon ValidBound, IEnvelope IsoNodeEnvelope, EnumIsolineInterpolate InterpolateMethod)
        {
            // The polygon and envelope are kept by reference, so later edits to the caller's
            // geometry show through here.
            m_FromIsoValue = FromIsoValue;
            m_ToIsoValue = ToIsoValue;
            m_IsoValueInterval = IsoValueInterval;
            m_pValidBound = ValidBound;
            m_pIsoNodeEnvelope = IsoNodeEnvelope;
            m_InterpolateMethod = InterpolateMethod;
        } 
        #endregion

        /// <summary>
        /// 起始制作值
        /// </summary>
        public virtual double FromIsoValue
        {
            get { return m_FromIsoValue; }
        }
        /// <summary>
        /// 截至制作值
        /// </summary>
        public virtual double ToIsoValue
        {
            get { return m_ToIsoValue; }
        }
        /// <summary>
        /// 制作间隔
        /// </summary>
        public virtual double IsoValueInterval
        {
            get { return m_IsoValueInterval; }
        }
        /// <summary>
        /// 制作范围
        /// </summary>
        public virtual IPolygon ValidBound
        {
            get { return m_pValidBound; }
        }
        /// <summary>
        /// 站位的空间范围
        /// </summary>
        public virtual IEnvelope IsoNodeEnvelope
        {
            // The TIN processor uses this as the TIN extent, so it must cover every station that
            // should be triangulated.
            get { return m_pIsoNodeEnvelope; }
        }
        /// <summary>
        /// 站位点图层的空间参考
        /// </summary>
        public virtual ISpatialReference PointLayerSpatialRefrence
        {
            // No constructor sets this, so it is null until assigned. It becomes the spatial
            // reference of the temporary shapefiles.
            get { return m_pPointLayerSpatialReference; }
            set { m_pPointLayerSpatialReference = value; }
        }
        /// <summary>
        /// 插值方法
        /// </summary>
        protected EnumIsolineInterpolate InterpolateMethod
        {
            // Protected, so only subclasses can read the method chosen. It defaults to Krige.
            get { return m_InterpolateMethod; }
        }
    }
}
