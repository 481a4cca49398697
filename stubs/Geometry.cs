// Stand-in for ArcObjects (ESRI.ArcGIS.Geometry): ArcGIS Engine is a Windows COM runtime that no package registry serves.
// 只含本项目及其示例调用的成员；相交与相离判断交给 NetTopologySuite。
using System;
using System.Collections.Generic;
using System.Linq;
using NetTopologySuite.Geometries;
using NetTopologySuite.Operation.Linemerge;
using NtsGeometry = NetTopologySuite.Geometries.Geometry;

namespace ESRI.ArcGIS.Geometry
{
    /// <summary>
    /// 空间参考（替身不做坐标变换）
    /// </summary>
    public interface ISpatialReference
    {
    }

    public enum esriGeometryType
    {
        esriGeometryPoint = 1,
        esriGeometryPolyline = 3,
    }

    public enum esriGeometryDimension
    {
        esriGeometry1Dimension = 2,
    }

    public interface IGeometry
    {
        bool IsEmpty { get; }
    }

    public interface IPoint : IGeometry
    {
        double X { get; set; }
        double Y { get; set; }
        double Z { get; set; }
        void PutCoords(double X, double Y);
    }

    public interface IZAware
    {
        bool ZAware { get; set; }
    }

    public interface IZ
    {
        void SetConstantZ(double zValue);
    }

    public interface IPointCollection
    {
        int PointCount { get; }
        IPoint get_Point(int i);
        void AddPoint(IPoint inPoint, ref object before, ref object after);
    }

    public interface IGeometryCollection
    {
        int GeometryCount { get; }
        IGeometry get_Geometry(int Index);
        void AddGeometry(IGeometry inGeometry, ref object before, ref object after);
    }

    public interface IPolyline : IGeometry
    {
        bool IsClosed { get; }
        double Length { get; }
        ISpatialReference SpatialReference { get; set; }
        void SnapToSpatialReference();
        void Smooth(double maxAllowableOffset);
    }

    public interface IPolygon : IGeometry
    {
        IEnvelope Envelope { get; }
    }

    public interface IEnvelope : IGeometry
    {
        double XMin { get; }
        double YMin { get; }
        double XMax { get; }
        double YMax { get; }
        IPoint LowerLeft { get; }
        void PutCoords(double XMin, double YMin, double XMax, double YMax);
    }

    public interface ITopologicalOperator
    {
        IGeometry Intersect(IGeometry other, esriGeometryDimension resultDimension);
        void Simplify();
    }

    public interface IRelationalOperator
    {
        bool Disjoint(IGeometry other);
    }

    /// <summary>
    /// 点
    /// </summary>
    public class PointClass : IPoint, IZAware
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        public bool ZAware { get; set; }
        public bool IsEmpty
        {
            // A new point here has X, Y and Z of 0 and is not empty, whereas a new ArcObjects
            // point is empty with NaN coordinates.
            get { return double.IsNaN(X) || double.IsNaN(Y); }
        }

        public void PutCoords(double X, double Y)
        {
            this.X = X;
            this.Y = Y;
        }
    }

    /// <summary>
    /// 折线的一段路径（由 IGeometryCollection.get_Geometry 给出）
    /// </summary>
    internal class PathClass : IGeometry
    {
        internal readonly List<IPoint> m_Points;

        internal PathClass(List<IPoint> Points)
        {
            m_Points = Points;
        }

        public bool IsEmpty
        {
            get { return m_Points.Count == 0; }
        }
    }

    /// <summary>
    /// 折线：由若干路径组成
    /// </summary>
    public class PolylineClass : IPolyline, IPointCollection, IGeometryCollection, IZAware, IZ, ITopologicalOperator, IRelationalOperator
    {
        private readonly List<List<IPoint>> m_Paths = new List<List<IPoint>>();

        public bool ZAware { get; set; }
        public ISpatialReference SpatialReference { get; set; }

        public bool IsEmpty
        {
            get { return PointCount == 0; }
        }
        public int PointCount
        {
            get { return m_Paths.Sum(pPath => pPath.Count); }
        }
        public int GeometryCount
        {
            get { return m_Paths.Count; }
        }
        /// <summary>
        /// 起点与终点重合即为闭合
        /// </summary>
        public bool IsClosed
        {
            get
            {
                if (IsEmpty) return false;
                IPoint pFrom = get_Point(0);
                IPoint pTo = get_Point(PointCount - 1);
                return PointCount > 2 && pFrom.X == pTo.X && pFrom.Y == pTo.Y;
            }
        }
        public double Length
        {
            get
            {
                double Length = 0;
                foreach (List<IPoint> pPath in m_Paths)
                    for (int i = 1; i < pPath.Count; i++)
                        Length += Math.Sqrt((pPath[i].X - pPath[i - 1].X) * (pPath[i].X - pPath[i - 1].X) + (pPath[i].Y - pPath[i - 1].Y) * (pPath[i].Y - pPath[i - 1].Y));
                return Length;
            }
        }

        public IPoint get_Point(int i)
        {
            // Returns the stored point itself, so changing it moves the vertex. ArcObjects returns
            // a copy that must be written back with UpdatePoint.
            return m_Paths.SelectMany(pPath => pPath).ElementAt(i);
        }

        /// <summary>
        /// 点加入最后一段路径（没有路径时新建一段）
        /// </summary>
        public void AddPoint(IPoint inPoint, ref object before, ref object after)
        {
            // Before and after are ignored and the point always goes at the end, while ArcObjects
            // inserts at the position they name.
            if (m_Paths.Count == 0) m_Paths.Add(new List<IPoint>());
            m_Paths[m_Paths.Count - 1].Add(inPoint);
        }

        public IGeometry get_Geometry(int Index)
        {
            return new PathClass(m_Paths[Index]);
        }

        /// <summary>
        /// 加入一段路径
        /// </summary>
        public void AddGeometry(IGeometry inGeometry, ref object before, ref object after)
        {
            m_Paths.Add(new List<IPoint>(((PathClass)inGeometry).m_Points));
        }

        public void SetConstantZ(double zValue)
        {
            foreach (IPoint pPoint in m_Paths.SelectMany(pPath => pPath))
                pPoint.Z = zValue;
        }

        /// <summary>
        /// 替身不模拟曲线，也没有分辨率：顶点保持不变
        /// </summary>
        public void Smooth(double maxAllowableOffset)
        {
        }

        /// <summary>
        /// 替身的空间参考没有分辨率：坐标保持不变
        /// </summary>
        public void SnapToSpatialReference()
        {
        }

        /// <summary>
        /// 去掉相邻重复的顶点和不足两点的路径
        /// </summary>
        public void Simplify()
        {
            foreach (List<IPoint> pPath in m_Paths)
                for (int i = pPath.Count - 1; i > 0; i--)
                    if (pPath[i].X == pPath[i - 1].X && pPath[i].Y == pPath[i - 1].Y) pPath.RemoveAt(i);
            m_Paths.RemoveAll(pPath => pPath.Count < 2);
        }

        /// <summary>
        /// 与另一几何求交，结果为折线，每段路径是本折线落在其内的一段
        /// </summary>
        public IGeometry Intersect(IGeometry other, esriGeometryDimension resultDimension)
        {
            // The result dimension is ignored and the result is always a polyline, whereas
            // ArcObjects returns, for example, a multipoint for the zero dimension.
            NtsGeometry pResult = GeometryUtil.ToNts(this).Intersection(GeometryUtil.ToNts(other));
            LineMerger pMerger = new LineMerger();
            pMerger.Add(pResult);
            return FromLines(pMerger.GetMergedLineStrings().Cast<LineString>());
        }

        public bool Disjoint(IGeometry other)
        {
            return GeometryUtil.ToNts(this).Disjoint(GeometryUtil.ToNts(other));
        }

        internal PolylineClass Copy()
        {
            PolylineClass pCopy = new PolylineClass();
            pCopy.ZAware = ZAware;
            pCopy.SpatialReference = SpatialReference;
            foreach (List<IPoint> pPath in m_Paths)
                pCopy.m_Paths.Add(pPath.Select(pPoint => (IPoint)new PointClass { X = pPoint.X, Y = pPoint.Y, Z = pPoint.Z }).ToList());
            return pCopy;
        }

        internal NtsGeometry ToNts()
        {
            LineString[] pLines = m_Paths.Where(pPath => pPath.Count > 1)
                .Select(pPath => GeometryUtil.Factory.CreateLineString(pPath.Select(pPoint => new Coordinate(pPoint.X, pPoint.Y)).ToArray()))
                .ToArray();
            return pLines.Length == 1 ? pLines[0] : GeometryUtil.Factory.CreateMultiLineString(pLines);
        }

        internal static PolylineClass FromLines(IEnumerable<LineString> Lines)
        {
            PolylineClass pPolyline = new PolylineClass();
            foreach (LineString pLine in Lines)
                pPolyline.m_Paths.Add(pLine.Coordinates.Select(c => (IPoint)new PointClass { X = c.X, Y = c.Y }).ToList());
            return pPolyline;
        }
    }

    /// <summary>
    /// 多边形：单个外环（首尾不必重复）
    /// </summary>
    public class PolygonClass : IPolygon, IPointCollection
    {
        private readonly List<IPoint> m_Points = new List<IPoint>();

        public bool IsEmpty
        {
            get { return m_Points.Count == 0; }
        }
        public int PointCount
        {
            get { return m_Points.Count; }
        }
        public IEnvelope Envelope
        {
            get
            {
                IEnvelope pEnvelope = new EnvelopeClass();
                // An empty polygon throws here from Min, while ArcObjects returns an empty
                // envelope.
                pEnvelope.PutCoords(m_Points.Min(p => p.X), m_Points.Min(p => p.Y), m_Points.Max(p => p.X), m_Points.Max(p => p.Y));
                return pEnvelope;
            }
        }

        public IPoint get_Point(int i)
        {
            return m_Points[i];
        }

        public void AddPoint(IPoint inPoint, ref object before, ref object after)
        {
            m_Points.Add(inPoint);
        }

        internal NtsGeometry ToNts()
        {
            List<Coordinate> pRing = m_Points.Select(p => new Coordinate(p.X, p.Y)).ToList();
            if (!pRing[0].Equals2D(pRing[pRing.Count - 1])) pRing.Add(pRing[0].Copy());
            return GeometryUtil.Factory.CreatePolygon(pRing.ToArray());
        }
    }

    /// <summary>
    /// 矩形范围
    /// </summary>
    public class EnvelopeClass : IEnvelope
    {
        public double XMin { get; private set; }
        public double YMin { get; private set; }
        public double XMax { get; private set; }
        public double YMax { get; private set; }
        public bool IsEmpty
        {
            // A new envelope has all coordinates 0 and so is not empty, whereas a new ArcObjects
            // envelope is empty until coordinates are set.
            get { return XMax < XMin || YMax < YMin; }
        }
        public IPoint LowerLeft
        {
            get
            {
                IPoint pPoint = new PointClass();
                pPoint.PutCoords(XMin, YMin);
                return pPoint;
            }
        }

        public void PutCoords(double XMin, double YMin, double XMax, double YMax)
        {
            this.XMin = XMin;
            this.YMin = YMin;
            this.XMax = XMax;
            this.YMax = YMax;
        }
    }

    /// <summary>
    /// 与 NetTopologySuite 之间的转换
    /// </summary>
    internal static class GeometryUtil
    {
        internal static readonly GeometryFactory Factory = new GeometryFactory();

        internal static NtsGeometry ToNts(IGeometry pGeometry)
        {
            if (pGeometry is PolylineClass) return ((PolylineClass)pGeometry).ToNts();
            // Anything but this stub's polylines and polygons, such as an envelope, fails this
            // cast, whereas ArcObjects' Intersect and Disjoint accept envelopes.
            return ((PolygonClass)pGeometry).ToNts();
        }
    }
}
