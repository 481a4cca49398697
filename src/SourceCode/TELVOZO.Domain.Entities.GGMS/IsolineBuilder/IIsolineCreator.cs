using System.Collections.Generic;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.DataSourcesRaster;
using ESRI.ArcGIS.GeoAnalyst;
using ESRI.ArcGIS.DataSourcesFile;
using System.ComponentModel;

namespace IXVOTEC.TELVOZO.GGMS.IsolineBuilder
{
    /// <summary>
    /// 构建等值线方法接口
    /// </summary>
    public interface IIsolineCreator
    {
        /// <summary>
        /// 返回创建的等值线
        /// </summary>
        SortedList<double, List<IsolineResultInfo>> ResultInfo { get; }
        /// <summary>
        /// 返回创建等值线必要参数
        /// </summary>
        IsolineCreateInfo CreateInfo { get; }
        /// <summary>
        /// 是否取消创建
        /// </summary>
        bool IsCancel { get; set; }
        /// <summary>
        /// 总点数
        /// </summary>
        int TotalProgress { get; }
        /// <summary>
        /// 当前进度
        /// </summary>
        int CurProgress { get; }
        /// <summary>
        /// 进度条改变的点数间隔
        /// </summary>
        int ProgressInterval { get; set; }
        /// <summary>
        /// 返回创建等值线的方法提供者
        /// </summary>
        ICreateIsolineHost CreateHost { get; }
        /// <summary>
        /// 进度改变事件
        /// </summary>
        event ProgressChangedEventHandler OnProgressChange;
        /// <summary>
        /// 创建等值线
        /// </summary>
        /// <param name="IsClip">彩色填充等值线时是否打算覆盖其它等值线，以便将覆盖区剪除</param>
        bool Create(bool IsClip);
        /// <summary>
        /// 创建等值线
        /// </summary>
        /// <param name="CreateInfo">创建参数</param>
        /// <param name="IsClip">彩色填充等值线时是否打算覆盖其它等值线，以便将覆盖区剪除</param>
        bool Create(IsolineCreateInfo CreateInfo, bool IsClip);
    }
}
