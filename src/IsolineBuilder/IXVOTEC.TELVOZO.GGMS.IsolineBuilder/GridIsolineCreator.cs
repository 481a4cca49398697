/*
 * Wraps grid isoline generation behind the IIsolineCreator contract. Each Create call builds a
 * fresh GridIsolineProcessor from a creation-info object and the host, runs its CreateIsolines
 * with the clip flag, and replaces the stored result collection with what the processor returns.
 * That result maps each isoline value, in ascending key order, to the list of lines at that value.
 * The cancel flag, the progress fields and the progress event are plain state exposed to callers
 * through properties.
 */
using System.Collections.Generic;
using System.Collections;

using ESRI.ArcGIS.DataSourcesRaster;
using ESRI.ArcGIS.Geometry;
using System.ComponentModel;

namespace IXVOTEC.TELVOZO.GGMS.IsolineBuilder
{
    /// <summary>
    /// 等值线生成处理器
    /// </summary>
    public class GridIsolineCreator : IIsolineCreator
    {
        /// <summary>
        /// 消息处理管道
        /// </summary>
        IIsoCreateMessageChannel m_MessagePath;
        /// <summary>
        /// 等值线制作信息处理器
        /// </summary>
        private GridIsolineCreateInfo m_CreateInfo=null;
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
        /// <summary>
        /// 网格等值线生成处理器
        /// </summary>
        private ICreateIsolineHost m_CreateHost = null;

        public event ProgressChangedEventHandler OnProgressChange;

        /// <summary>
        /// 网格等值线创建器
        /// </summary>
        /// <param name="CreateInfo">网格等值线制作信息处理器</param>
        /// <param name="CreateHost">网格等值线生成处理器</param>
        public GridIsolineCreator(GridIsolineCreateInfo CreateInfo, ICreateIsolineHost CreateHost)
        {
            // Both references are stored as given, with no null check; Create(bool) later passes
            // m_CreateInfo and the host to the processor unchanged.
            m_CreateHost = CreateHost;
            m_CreateInfo = CreateInfo;
        }

        #region "创建等值线方法"
        /// <summary>
        /// 生成网格等值线
        /// </summary>
        public bool Create(bool IsClip)
        {
            // Uses the info supplied at construction, and a new processor is built on every call,
            // so no processor state carries over between runs.
            GridIsolineProcessor pGridProcessor = new GridIsolineProcessor(m_CreateInfo, m_CreateHost);
            // The whole result collection is replaced rather than merged, so ResultInfo reflects
            // only the latest run.
            m_ResultInfo = pGridProcessor.CreateIsolines(IsClip);

            // Returns true whenever the processor call does not throw, so failures reach the
            // caller as exceptions rather than as false.
            return true;
        }

        /// <summary>
        /// 生成网格等值线
        /// </summary>
        /// <param name="CreateInfo">等值线制作信息处理器</param>
        /// <param name="IsClip">是否需要裁剪</param>
        public bool Create(IsolineCreateInfo CreateInfo, bool IsClip)
        {
            // The 'as' cast yields null for any info that is not a GridIsolineCreateInfo, and that
            // null is what the processor receives. The passed info is not stored, so the
            // CreateInfo property still returns the constructor's value afterwards.
            GridIsolineProcessor pGridProcessor = new GridIsolineProcessor(CreateInfo as GridIsolineCreateInfo, m_CreateHost);
            m_ResultInfo = pGridProcessor.CreateIsolines(IsClip);
            return true;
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
            // Still returns the constructor's info after Create(IsolineCreateInfo, bool) has run
            // with a different one.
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
    }
}
