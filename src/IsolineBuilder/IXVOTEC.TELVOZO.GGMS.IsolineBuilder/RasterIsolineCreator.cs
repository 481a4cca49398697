/*
 * Front end for raster isoline generation: it runs a RasterIsolineProcessor on a given creation
 * info and keeps the last result. Unlike the grid and TIN creators, it does not implement
 * IIsolineCreator and has no progress or cancel state. The creation info and host passed to the
 * constructors are only exposed through properties. CreateIsoLines works from its own argument and
 * does not pass the host on.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Carto;

namespace IXVOTEC.TELVOZO.GGMS.IsolineBuilder
{
    /// <summary>
    /// 栅格等值线生成器
    /// </summary>
    public class RasterIsolineCreator
    {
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
        /// 网格等值线生成处理器
        /// </summary>
        public ICreateIsolineHost CreateHost
        {
            get { return m_CreateHost; }
        }

        /// <summary>
        /// 栅格等值线生成信息
        /// </summary>
        private RasterIsolineCreateInfo m_CreateInfo = null;
        /// <summary>
        /// 等值线结果信息
        /// </summary>
        private SortedList<double, List<IsolineResultInfo>> m_ResultInfo = new SortedList<double, List<IsolineResultInfo>>();
        /// <summary>
        /// 栅格等值线处理器
        /// </summary>
        private RasterIsolineProcessor m_RasterProcessor = null;
        /// <summary>
        /// 网格等值线生成处理器
        /// </summary>
        private ICreateIsolineHost m_CreateHost = null;

        #region "构造函数"
        /// <summary>
        /// 栅格等值线生成器
        /// </summary>
        /// <param name="CreateHost">网格等值线生成处理器</param>
        public RasterIsolineCreator(ICreateIsolineHost CreateHost)
        {
            // CreateInfo returns null for the whole life of an object built this way, since
            // CreateIsoLines does not store its argument.
            m_CreateHost = CreateHost;
        }
        /// <summary>
        /// 栅格等值线生成器
        /// </summary>
        /// <param name="CreateInfo">栅格等值线生成信息</param>
        /// <param name="CreateHost">网格等值线生成处理器</param>
        public RasterIsolineCreator(RasterIsolineCreateInfo CreateInfo, ICreateIsolineHost CreateHost)
        {
            m_CreateInfo = CreateInfo;
            m_CreateHost = CreateHost;
        }
        #endregion

        #region "等值线制作方法"
        /// <summary>
        /// 制作等值线
        /// </summary>
        /// <param name="pCreateInfo">等值线制作信息</param>
        /// <param name="IsNeedClip">是否需要裁剪</param>
        /// <returns></returns>
        public SortedList<double, List<IsolineResultInfo>> CreateIsoLines(RasterIsolineCreateInfo pCreateInfo, bool IsNeedClip)
        {
            try
            {
                RasterIsolineProcessor pRasterProcessor = new RasterIsolineProcessor(pCreateInfo);
                SortedList<double, List<IsolineResultInfo>> pIsoInfo = pRasterProcessor.CreateIsoline(IsNeedClip);
                // The field is assigned only after the processor succeeds, so an exception leaves
                // the previous result in ResultInfo; the same list object is both stored and
                // returned.
                m_ResultInfo = pIsoInfo;
                return pIsoInfo;
            }
            catch (Exception ex)
            {
                // Any exception from building or running the processor propagates to the caller.
                throw ex;
            }
        } 
        #endregion

    }
}
