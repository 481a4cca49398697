/*
 * Holds one output isoline: its polyline, the isoline value it belongs to, a validity flag, and
 * whether it has already been cut to the valid bound. Producers set the polyline's Z to the same
 * number as IsoValue and group these objects by value in a SortedList keyed on IsoValue.
 */
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.DataSourcesRaster;
using ESRI.ArcGIS.DataSourcesFile;

namespace IXVOTEC.TELVOZO.GGMS.IsolineBuilder
{
    /// <summary>
    /// 等值线制作信息处理器
    /// </summary>
    public class IsolineResultInfo
    {
        /// <summary>
        /// 等值线矢量要素
        /// </summary>
        protected IPolyline m_pResultLine = null;
        /// <summary>
        /// 等值线值
        /// </summary>
        protected double m_IsoValue = 0;
        /// <summary>
        /// 是否有效
        /// </summary>
        protected bool m_IsValid = false;
        /// <summary>
        /// 是否已经裁剪
        /// </summary>
        protected bool m_IsClippinged = false;

        /// <summary>
        /// 等值线输出信息
        /// </summary>
        public IsolineResultInfo(IPolyline ResultLine, double IsoValue, bool IsValid, bool IsClippinged)
        {
            // TinIsolineProcessor creates these with IsValid true and clipped false.
            // TinIsolineCreator's clip step creates new objects with both flags true rather than
            // changing the existing ones.
            m_pResultLine = ResultLine;
            m_IsoValue = IsoValue;
            m_IsValid = IsValid;
            m_IsClippinged = IsClippinged;
        }

        /// <summary>
        /// 等值线矢量要素
        /// </summary>
        public IPolyline ResultLine
        {
            get
            {
                return m_pResultLine;
            }
            set
            {
                // Only the line can be replaced after construction; the value and the flags stay
                // as constructed even if the new line differs from the old one.
                m_pResultLine = value;
            }
        }
        /// <summary>
        /// 等值线值
        /// </summary>
        public double IsoValue
        {
            get
            {
                return m_IsoValue;
            }
        }
        /// <summary>
        /// 是否有效
        /// </summary>
        public bool IsValid
        {
            get
            {
                return m_IsValid;
            }
        }
        /// <summary>
        /// 是否已经裁剪
        /// </summary>
        public bool IsClippinged
        {
            get
            {
                return m_IsClippinged;
            }
        }
    }
}
