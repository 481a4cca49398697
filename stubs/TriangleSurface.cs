// Stand-in for ArcObjects: the triangulated surface behind TinClass, the natural-neighbour interpolation and the contour tracer
// of ISurface.Contour (TIN) and ISurfaceOp.Contour (raster). Delaunay triangles and line merging come from NetTopologySuite;
// 等值线在每个三角形内线性插值求得。
using System;
using System.Collections.Generic;
using System.Linq;
using ESRI.ArcGIS.Geometry;
using NetTopologySuite.Geometries;
using NetTopologySuite.Operation.Linemerge;
using NetTopologySuite.Triangulate;

namespace ESRI.ArcGIS.Geodatabase
{
    /// <summary>
    /// 三角形表面（三角形为 x0,y0,z0,x1,y1,z1,x2,y2,z2）
    /// </summary>
    internal static class TriangleSurface
    {
        /// <summary>
        /// 点（x,y,z）的 Delaunay 三角剖分；同一位置的点只取最后一个
        /// </summary>
        internal static List<double[]> Triangulate(IEnumerable<double[]> Points)
        {
            Dictionary<Coordinate, double> Heights = new Dictionary<Coordinate, double>();
            foreach (double[] Point in Points)
                Heights[new Coordinate(Point[0], Point[1])] = Point[2];
            if (Heights.Count < 3) return new List<double[]>();
            DelaunayTriangulationBuilder pBuilder = new DelaunayTriangulationBuilder();
            pBuilder.SetSites(Heights.Keys.ToList());
            return pBuilder.GetTriangles(GeometryUtil.Factory).Geometries
                .Select(pTriangle => pTriangle.Coordinates.Take(3).SelectMany(c => new[] { c.X, c.Y, Heights[c] }).ToArray())
                .ToList();
        }

        /// <summary>
        /// 基准值加整数倍间隔、落在 [Min, Max] 内的全部等值
        /// </summary>
        internal static IEnumerable<double> Levels(double Min, double Max, double Base, double Interval)
        {
            for (double k = Math.Ceiling((Min - Base) / Interval); Base + k * Interval <= Max; k++)
                yield return Base + k * Interval;
        }

        /// <summary>
        /// 追踪某一等值的全部等值线（顶点值不小于等值视为在其上方）
        /// </summary>
        internal static List<PolylineClass> Trace(IEnumerable<double[]> Triangles, double Level)
        {
            HashSet<(double, double, double, double)> Segments = new HashSet<(double, double, double, double)>();
            LineMerger pMerger = new LineMerger();
            foreach (double[] Triangle in Triangles)
            {
                List<Coordinate> Crossings = new List<Coordinate>();
                for (int i = 0; i < 3; i++)
                {
                    int j = (i + 1) % 3;
                    if ((Triangle[3 * i + 2] >= Level) != (Triangle[3 * j + 2] >= Level))
                        Crossings.Add(Cross(Triangle, i, j, Level));
                }
                if (Crossings.Count != 2 || Crossings[0].Equals2D(Crossings[1])) continue;
                Crossings.Sort();
                if (!Segments.Add((Crossings[0].X, Crossings[0].Y, Crossings[1].X, Crossings[1].Y))) continue;
                pMerger.Add(GeometryUtil.Factory.CreateLineString(Crossings.ToArray()));
            }
            return pMerger.GetMergedLineStrings().Select(pLine => PolylineClass.FromLines(new[] { (LineString)pLine })).ToList();
        }

        /// <summary>
        /// 边上的等值点：总从坐标较小的端点插值，相邻三角形求得的点完全相同
        /// </summary>
        private static Coordinate Cross(double[] Triangle, int i, int j, double Level)
        {
            if (Triangle[3 * j] < Triangle[3 * i] || (Triangle[3 * j] == Triangle[3 * i] && Triangle[3 * j + 1] < Triangle[3 * i + 1]))
            {
                int k = i;
                i = j;
                j = k;
            }
            double t = (Level - Triangle[3 * i + 2]) / (Triangle[3 * j + 2] - Triangle[3 * i + 2]);
            return new Coordinate(Triangle[3 * i] + t * (Triangle[3 * j] - Triangle[3 * i]), Triangle[3 * i + 1] + t * (Triangle[3 * j + 1] - Triangle[3 * i + 1]));
        }
    }
}
