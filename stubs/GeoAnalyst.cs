// Stand-in for ArcObjects (ESRI.ArcGIS.GeoAnalyst, Spatial Analyst): ArcGIS Engine is a Windows COM runtime that no package registry serves.
// NaturalNeighbor 的替身：在点的 Delaunay 三角形上线性插值（不是真正的自然邻域插值），凸包以外的像元无值。
using System;
using System.Collections.Generic;
using System.Linq;
using ESRI.ArcGIS.DataSourcesRaster;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.GeoAnalyst
{
    public enum esriRasterEnvSettingEnum
    {
        esriRasterEnvValue,
    }

    public interface IRasterAnalysisEnvironment
    {
        ISpatialReference OutSpatialReference { get; set; }
        void SetCellSize(esriRasterEnvSettingEnum envType, ref object cellSizeProvider);
        void SetExtent(esriRasterEnvSettingEnum envType, ref object extentProvider, ref object snapRasterData);
    }

    public interface IInterpolationOp2
    {
        IGeoDataset NaturalNeighbor(IGeoDataset GeoDataset);
    }

    public interface IFeatureClassDescriptor
    {
        void Create(IFeatureClass pFeatureClass, IQueryFilter pQueryFilter, string FieldName);
    }

    public interface IRasterRadius
    {
        void SetVariable(int numPoints, ref object maxDistance);
    }

    public interface ISurfaceOp
    {
        IGeoDataset Contour(IGeoDataset GeoDataset, double interval, ref object @base);
    }

    /// <summary>
    /// 要素类和其中参与计算的字段
    /// </summary>
    public class FeatureClassDescriptorClass : IFeatureClassDescriptor, IGeoDataset
    {
        internal FeatureClass m_pFeatureClass;
        internal string m_FieldName;

        public void Create(IFeatureClass pFeatureClass, IQueryFilter pQueryFilter, string FieldName)
        {
            // The query filter is ignored, so every feature takes part; ArcObjects uses only the
            // features the filter selects.
            m_pFeatureClass = (FeatureClass)pFeatureClass;
            m_FieldName = FieldName;
        }
    }

    /// <summary>
    /// 搜索半径（自然邻域插值不使用）
    /// </summary>
    public class RasterRadiusClass : IRasterRadius
    {
        public void SetVariable(int numPoints, ref object maxDistance)
        {
        }
    }

    /// <summary>
    /// 插值：按分析环境的像元大小和范围生成栅格
    /// </summary>
    public class RasterInterpolationOpClass : IInterpolationOp2, IRasterAnalysisEnvironment
    {
        private double m_CellSize;
        private IEnvelope m_pExtent;

        public ISpatialReference OutSpatialReference { get; set; }

        public void SetCellSize(esriRasterEnvSettingEnum envType, ref object cellSizeProvider)
        {
            // Only numbers work here, whereas ArcObjects also accepts a raster as the cell size
            // provider.
            m_CellSize = Convert.ToDouble(cellSizeProvider);
        }

        public void SetExtent(esriRasterEnvSettingEnum envType, ref object extentProvider, ref object snapRasterData)
        {
            // The snap raster is ignored and only an envelope is accepted, whereas ArcObjects also
            // takes a raster dataset as extent provider and snaps to the snap raster.
            m_pExtent = (IEnvelope)extentProvider;
        }

        /// <summary>
        /// 每个像元中心取所在 Delaunay 三角形的线性插值
        /// </summary>
        public IGeoDataset NaturalNeighbor(IGeoDataset GeoDataset)
        {
            FeatureClassDescriptorClass pDescriptor = (FeatureClassDescriptorClass)GeoDataset;
            int Rows = Math.Max(1, (int)Math.Ceiling((m_pExtent.YMax - m_pExtent.YMin) / m_CellSize));
            int Cols = Math.Max(1, (int)Math.Ceiling((m_pExtent.XMax - m_pExtent.XMin) / m_CellSize));
            double[,] Values = new double[Rows, Cols];
            for (int r = 0; r < Rows; r++)
                for (int c = 0; c < Cols; c++)
                    Values[r, c] = double.NaN;
            foreach (double[] t in TriangleSurface.Triangulate(pDescriptor.m_pFeatureClass.PointValues(pDescriptor.m_FieldName)))
            {
                double Det = (t[4] - t[7]) * (t[0] - t[6]) + (t[6] - t[3]) * (t[1] - t[7]);
                if (Det == 0) continue;
                int FromCol = Math.Max(0, (int)Math.Ceiling((new[] { t[0], t[3], t[6] }.Min() - m_pExtent.XMin) / m_CellSize - 0.5));
                int ToCol = Math.Min(Cols - 1, (int)Math.Floor((new[] { t[0], t[3], t[6] }.Max() - m_pExtent.XMin) / m_CellSize - 0.5));
                int FromRow = Math.Max(0, (int)Math.Ceiling(Rows - 0.5 - (new[] { t[1], t[4], t[7] }.Max() - m_pExtent.YMin) / m_CellSize));
                int ToRow = Math.Min(Rows - 1, (int)Math.Floor(Rows - 0.5 - (new[] { t[1], t[4], t[7] }.Min() - m_pExtent.YMin) / m_CellSize));
                for (int r = FromRow; r <= ToRow; r++)
                {
                    for (int c = FromCol; c <= ToCol; c++)
                    {
                        double x = m_pExtent.XMin + (c + 0.5) * m_CellSize;
                        double y = m_pExtent.YMin + (Rows - r - 0.5) * m_CellSize;
                        double w0 = ((t[4] - t[7]) * (x - t[6]) + (t[6] - t[3]) * (y - t[7])) / Det;
                        double w1 = ((t[7] - t[1]) * (x - t[6]) + (t[0] - t[6]) * (y - t[7])) / Det;
                        double w2 = 1 - w0 - w1;
                        if (w0 >= -1e-9 && w1 >= -1e-9 && w2 >= -1e-9)
                            Values[r, c] = w0 * t[2] + w1 * t[5] + w2 * t[8];
                    }
                }
            }
            return new RasterClass(m_pExtent.XMin, m_pExtent.YMin, m_CellSize, Values);
        }
    }

    /// <summary>
    /// 栅格表面分析
    /// </summary>
    public class RasterSurfaceOpClass : ISurfaceOp
    {
        /// <summary>
        /// 基准值加整数倍间隔、落在栅格值域内的全部等值线，作为折线要素类返回
        /// </summary>
        public IGeoDataset Contour(IGeoDataset GeoDataset, double interval, ref object @base)
        {
            RasterClass pRaster = (RasterClass)GeoDataset;
            // The output has no fields, so unlike Spatial Analyst's contour output, no feature
            // carries its contour value as an attribute.
            FeatureClass pContours = new FeatureClass(new FieldsClass());
            List<double[]> Triangles = pRaster.Triangles();
            if (Triangles.Count == 0) return pContours;
            foreach (double Level in TriangleSurface.Levels(pRaster.ValidValues.Min(), pRaster.ValidValues.Max(), Convert.ToDouble(@base), interval))
            {
                foreach (PolylineClass pLine in TriangleSurface.Trace(Triangles, Level))
                {
                    IFeature pFeature = pContours.CreateFeature();
                    pFeature.Shape = pLine;
                    pFeature.Store();
                }
            }
            return pContours;
        }
    }
}
