// Stand-in for ArcObjects (ESRI.ArcGIS.Carto): ArcGIS Engine is a Windows COM runtime that no package registry serves.
// 栅格图层从 Esri ASCII 格网文件创建。
using ESRI.ArcGIS.DataSourcesRaster;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.Carto
{
    public interface IRasterLayer
    {
        IRaster Raster { get; }
        void CreateFromFilePath(string sPath);
    }

    /// <summary>
    /// 栅格图层
    /// </summary>
    public class RasterLayerClass : IRasterLayer
    {
        public IRaster Raster { get; private set; }

        public void CreateFromFilePath(string sPath)
        {
            Raster = RasterClass.Read(sPath);
        }
    }
}
