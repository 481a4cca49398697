/*
 * Produces TIN-based isolines. Create checks for a TinIsolineCreateInfo and hands it to a new
 * TinIsolineProcessor, which builds the surface and contours; then, if asked, Create cuts every
 * line to the info's ValidBound. The result is a SortedList from isoline value to the lines at
 * that value, replaced wholesale on each run. Create(IsolineCreateInfo, bool) stores the given
 * info before delegating to Create(bool), so later runs without an argument reuse it. The host is
 * only kept for the CreateHost property.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using System.ComponentModel;
namespace IXVOTEC.TELVOZO.GGMS.IsolineBuilder
{
    /// <summary>
    /// 三角网等值线生成处理器
    /// </summary>
    public class TinIsolineCreator : IIsolineCreator
    {
        public event ProgressChangedEventHandler OnProgressChange;

        /// <summary>
        /// 三角网等值线制作信息处理器
        /// </summary>
        private TinIsolineCreateInfo m_CreateInfo = null;
        /// <summary>
        /// 等值线结果信息
        /// </summary>
        private SortedList<double, List<IsolineResultInfo>> m_ResultInfo = new SortedList<double, List<IsolineResultInfo>>();

        ///////
        ///进度信息
        ///////
        /// <summary>
        /// 总进度（为100）
        /// </summary>
        private int m_TotalProgress = 100;
        /// <summary>
        /// 当前进度
        /// </summary>
        private int m_CurProgress = 0;
        /// <summary>
        /// 进度步长
        /// </summary>
        private int m_ProgressInterval = 5;
        /// <summary>
        /// 是否取消等值线制作
        /// </summary>
        private bool m_IsCancel = false;

        //======
        /// <summary>
        /// 三角网等值线处理器
        /// </summary>
        private TinIsolineProcessor m_TinProcessor = null;
        /// <summary>
        /// 网格等值线生成处理器
        /// </summary>
        private ICreateIsolineHost m_CreateHost = null;

        #region "构造函数"
        /// <summary>
        /// 三角网等值线创建器
        /// </summary>
        /// <param name="CreateHost">三角网等值线生成处理器</param>
        public TinIsolineCreator(ICreateIsolineHost CreateHost)
        {
            m_CreateHost = CreateHost;
        }
        /// <summary>
        /// 三角网等值线创建器
        /// </summary>
        /// <param name="CreateInfo">三角网等值线制作信息处理器</param>
        /// <param name="CreateHost">三角网等值线生成处理器</param>
        public TinIsolineCreator(TinIsolineCreateInfo CreateInfo, ICreateIsolineHost CreateHost)
        {
            m_CreateInfo = CreateInfo;
            m_CreateHost = CreateHost;
        }
        #endregion

        /// <summary>
        /// 等值线结果集合
        /// </summary>
        public SortedList<double, List<IsolineResultInfo>> ResultInfo
        {
            get { return m_ResultInfo; }
        }
        /// <summary>
        /// 等值线制作信息
        /// </summary>
        public IsolineCreateInfo CreateInfo
        {
            get { return m_CreateInfo; }
        }
        /// <summary>
        /// 是否取消等值线制作
        /// </summary>
        public bool IsCancel
        {
            get { return m_IsCancel; }
            set { m_IsCancel = value; }
        }
        /// <summary>
        /// 总进度（为100）
        /// </summary>
        public int TotalProgress
        {
            get { return m_TotalProgress; }
        }
        /// <summary>
        /// 当前进度
        /// </summary>
        public int CurProgress
        {
            get { return m_CurProgress; }
        }
        /// <summary>
        /// 进度步长
        /// </summary>
        public int ProgressInterval
        {
            get { return m_ProgressInterval; }
            set { m_ProgressInterval = value; }
        }
        /// <summary>
        /// 网格等值线生成处理器
        /// </summary>
        public ICreateIsolineHost CreateHost
        {
            get { return m_CreateHost; }
        }

        #region "生成等值线方法"
        /// <summary>
        /// 生成三角网等值线
        /// </summary>
        /// <param name="IsClip">是否需要裁剪</param>
        public bool Create(bool IsClip)
        {
            // Checked first because the processor reads the info throughout: the station table,
            // the envelope, the values and the spatial reference.
            if (m_CreateInfo == null) throw new Exception("等值线生成信息没有设置");

            m_TinProcessor = new TinIsolineProcessor(m_CreateInfo);
            // The processor wipes and rebuilds its temporary shapefile folder on every run and
            // returns lines that are already smoothed, so the clipping below works on smoothed
            // geometry.
            m_ResultInfo = m_TinProcessor.CreateIsoline();
            if (IsClip)
                ClipCurIsoline();
            return true;
        }
        /// <summary>
        /// 生成三角网等值线
        /// </summary>
        /// <param name="CreateInfo">等值线制作信息处理器</param>
        /// <param name="IsClip">是否需要裁剪</param>
        public bool Create(IsolineCreateInfo CreateInfo, bool IsClip)
        {
            // The type test comes before the cast, so a wrong info type raises this message
            // instead of an InvalidCastException; a null argument also fails the is-test and ends
            // up here.
            if (!(CreateInfo is TinIsolineCreateInfo)) throw new Exception("必须传入三角网等值线生成信息");

            // Stored before running, so it remains the CreateInfo even if the run then throws.
            m_CreateInfo = (TinIsolineCreateInfo)CreateInfo;

            // The creator runs in the same way on each path, because the info-taking overload runs
            // through the parameterless one.
            return Create(IsClip);
        }
        #endregion

        /// <summary>
        /// 按制作范围裁剪等值线（与范围分离的等值线丢弃）
        /// </summary>
        private bool ClipCurIsoline()
        {
            // Builds a new collection instead of editing m_ResultInfo while enumerating it. Each
            // value keeps its key even when no line survives, in which case it maps to an empty
            // list.
            SortedList<double, List<IsolineResultInfo>> pClipedResultInfo = new SortedList<double, List<IsolineResultInfo>>();
            foreach (KeyValuePair<double, List<IsolineResultInfo>> pIsoInfo in m_ResultInfo)
            {
                List<IsolineResultInfo> lstIsoResultInfo = new List<IsolineResultInfo>();
                foreach (IsolineResultInfo pIsolineResult in pIsoInfo.Value)
                {
                    IRelationalOperator pRelaOper = pIsolineResult.ResultLine as IRelationalOperator;
                    // Lines that lie wholly outside the bound are skipped without being
                    // intersected.
                    if (pRelaOper.Disjoint(m_CreateInfo.ValidBound))
                        continue;
                    ITopologicalOperator pTopoOperator = pIsolineResult.ResultLine as ITopologicalOperator;
                    // Intersecting in dimension 1 keeps only the parts of the line inside the
                    // polygon. One input can come back as several parts; for example, a contour
                    // that leaves the bound and re-enters yields two.
                    IGeometryCollection pClipedLines = pTopoOperator.Intersect(m_CreateInfo.ValidBound, esriGeometryDimension.esriGeometry1Dimension) as IGeometryCollection;
                    for (int i = 0; i < pClipedLines.GeometryCount; i++)
                    {
                        // Each part becomes its own polyline and result entry; passing
                        // Missing.Value as before/after appends the part at the end.
                        IGeometryCollection pClipedLine = new PolylineClass();
                        object Before = System.Reflection.Missing.Value;
                        pClipedLine.AddGeometry(pClipedLines.get_Geometry(i), ref Before, ref Before);
                        IZAware pZAware = pClipedLine as IZAware;
                        // Z awareness is switched on first so SetConstantZ takes effect, giving
                        // every vertex the isoline value as the processor did for the unclipped
                        // lines.
                        pZAware.ZAware = true;
                        IZ pZ = pClipedLine as IZ;
                        pZ.SetConstantZ(pIsoInfo.Key);
                        lstIsoResultInfo.Add(new IsolineResultInfo(pClipedLine as IPolyline, pIsoInfo.Key, true, true));
                    }
                }
                pClipedResultInfo.Add(pIsoInfo.Key, lstIsoResultInfo);
            }
            m_ResultInfo = pClipedResultInfo;
            return true;
        }
    }
}
