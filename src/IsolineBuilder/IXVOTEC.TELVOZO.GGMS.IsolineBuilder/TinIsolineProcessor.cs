using System;
using System.Collections.Generic;
using System.Collections;

using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.GeoAnalyst; 

namespace IXVOTEC.TELVOZO.GGMS.IsolineBuilder
{  // 三角网等值线生成处理器
    internal class TinIsolineProcessor
    {
        /// <summary>
        /// 三角网等值线生成信息
        /// </summary>
        private TinIsolineCreateInfo m_CreateInfo = null;
        /// <summary>
        /// 等值线三角网
        /// </summary>
        private ITin m_pIsolineTin = null;

        /// <summary>
        /// 三角网等值线生成处理器
        /// </summary>
        internal TinIsolineProcessor(TinIsolineCreateInfo CreateInfo)
        {
            m_CreateInfo = CreateInfo;
        }
        /// <summary>
        /// 三角网等值线生成处理器
        /// </summary>
        internal TinIsolineProcessor(ITin ResultTin, double FromIsoValue, double ToIsoValue, double IsoValueInterval, IPolygon ValidBound)
        {
            m_pIsolineTin = ResultTin;
            m_CreateInfo = new TinIsolineCreateInfo(FromIsoValue, ToIsoValue, IsoValueInterval, ValidBound);
        }

        /// <summary>
        /// 生成等值线数据
        /// </summary>
        internal SortedList<double, List<IsolineResultInfo>> CreateIsoline()
        {
            throw (new Exception("The method or operation is not implemented."));
        }

        /// <summary>
        /// 创建本地临时数据文件
        /// </summary>
        /// <returns></returns>
        private bool CreateLocalShapeFile()
        {
            throw (new Exception("The method or operation is not implemented."));
        }
        /// <summary>
        /// 保存站位数据
        /// </summary>
        /// <returns></returns>
        private bool SaveIsolinePoint()
        {
            throw (new Exception("The method or operation is not implemented."));
        }
        /// <summary>
        /// 创建等值线TIN
        /// </summary>
        /// <returns></returns>
        private bool CreateIsolineTin()
        {
            throw (new Exception("The method or operation is not implemented."));
        }
        /// <summary>
        /// 生成所有等值线
        /// </summary>
        /// <returns></returns>
        private bool CreateAllIsoline()
        {
            throw (new Exception("The method or operation is not implemented."));
        }
        /// <summary>
        /// 等值线双线化
        /// </summary>
        /// <returns></returns>
        private bool SmoothIsoline()
        {
            throw (new Exception("The method or operation is not implemented."));
        }
    }
}
