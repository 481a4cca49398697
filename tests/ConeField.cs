/*
 * Builds a cone-shaped field whose value falls linearly with distance from a centre that lies off
 * the node lattice. The field is served three ways: as a 12×12 node table, as a host that creators
 * call back for node values and drawn points, and as an Esri ASCII grid file. Radius inverts
 * Value, so each isoline vertex can be checked against the circle where the cone equals that
 * isovalue.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using ESRI.ArcGIS.Geometry;
using Xunit;

// 临时文件目录在各处理器之间共用，测试不并行
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IXVOTEC.TELVOZO.GGMS.IsolineBuilder.Tests
{
    /// <summary>
    /// 测试用锥形场：12×12个结点，间距100米，峰顶不在结点上；制作范围为结点范围四边各内缩五分之一
    /// </summary>
    internal class ConeField : ICreateIsolineHost
    {
        /// <summary>
        /// Node spacing in metres; nodes run from x 1000 to 2100 and y 2000 to 3100, the same range
        /// that m_pEnvelope is given.
        /// </summary>
        internal const double CCellSize = 100;
        /// <summary>
        /// The peak at (1537, 2561) is off every node, so no node reaches the peak value.
        /// </summary>
        internal const double CCentreX = 1537;
        internal const double CCentreY = 2561;

        private readonly double m_Peak;
        private readonly double m_Slope;
        /// <summary>
        /// Indexed [i, j] with node (i, j) at x = 1000 + 100 i, y = 2000 + 100 j; tests change
        /// single entries to make nodes invalid or NaN.
        /// </summary>
        internal readonly GridDataNodeValueInfo[,] m_Nodes = new GridDataNodeValueInfo[12, 12];
        internal readonly IEnvelope m_pEnvelope = new EnvelopeClass();
        /// <summary>
        /// Square 1220–1880 by 2220–2880, whose sides are 317 to 343 m from the centre. A
        /// radius-200 ring stays inside it, while a radius-400 ring crosses all four sides and
        /// leaves four arcs facing the corners.
        /// </summary>
        internal readonly IPolygon m_pBound = new PolygonClass();
        internal readonly List<IPoint> m_DrawnPoints = new List<IPoint>();

        /// <param name="Peak">峰顶值</param>
        /// <param name="Slope">每米下降的值</param>
        internal ConeField(double Peak, double Slope)
        {
            m_Peak = Peak;
            m_Slope = Slope;
            for (int i = 0; i < 12; i++)
                for (int j = 0; j < 12; j++)
                    m_Nodes[i, j] = new GridDataNodeValueInfo(1000 + i * CCellSize, 2000 + j * CCellSize, Value(1000 + i * CCellSize, 2000 + j * CCellSize), true);
            m_pEnvelope.PutCoords(1000, 2000, 2100, 3100);
            object Missing = Type.Missing;
            foreach (double[] Corner in new[] { new[] { 1220.0, 2220.0 }, new[] { 1220.0, 2880.0 }, new[] { 1880.0, 2880.0 }, new[] { 1880.0, 2220.0 } })
            {
                IPoint pCorner = new PointClass();
                pCorner.PutCoords(Corner[0], Corner[1]);
                ((IPointCollection)m_pBound).AddPoint(pCorner, ref Missing, ref Missing);
            }
        }

        internal double Value(double XPos, double YPos)
        {
            return m_Peak - m_Slope * SpatialOpUtil.GetDisBetweenTwoPoint(XPos, CCentreX, YPos, CCentreY);
        }

        internal double Radius(double IsoValue)
        {
            // Inverse of Value: Peak 100, Slope 0.1 and isovalue 60 give (100 − 60) / 0.1 = 400 m.
            return (m_Peak - IsoValue) / m_Slope;
        }

        public IsoNodeValueBaseInfo CalcNodeValue(double XPos, double YPos)
        {
            // Computes the cone value afresh and marks it valid, whatever was done to the matching
            // entry in m_Nodes.
            return new GridDataNodeValueInfo(XPos, YPos, Value(XPos, YPos), true);
        }

        public void DrawPoint(double X, double Y)
        {
            IPoint pPoint = new PointClass();
            pPoint.PutCoords(X, Y);
            m_DrawnPoints.Add(pPoint);
        }

        public void DrawText(string text, double XPOS, double YPOS)
        {
        }

        /// <summary>
        /// 结点写成 Esri ASCII 格网文件（结点在像元中心，无效或NaN结点为无值）
        /// </summary>
        internal string WriteAsciiGrid()
        {
            string FilePath = Path.Combine(Path.GetTempPath(), "cone-" + Guid.NewGuid().ToString("N") + ".asc");
            // xllcorner and yllcorner lie half a cell (50 m) left of and below the first node, so
            // each node is a cell centre.
            List<string> Lines = new List<string> { "ncols 12", "nrows 12", "xllcorner 950", "yllcorner 1950", "cellsize 100", "NODATA_value -9999" };
            // ASCII grid rows run north to south, so row j = 11 (y = 3100) is written first;
            // round-trip invariant text keeps full precision.
            for (int j = 11; j >= 0; j--)
                Lines.Add(string.Join(" ", Enumerable.Range(0, 12).Select(i => m_Nodes[i, j].IsValid && !double.IsNaN(m_Nodes[i, j].Value) ? m_Nodes[i, j].Value.ToString("R", CultureInfo.InvariantCulture) : "-9999")));
            File.WriteAllLines(FilePath, Lines);
            return FilePath;
        }

        internal static List<IPoint> Points(IsolineResultInfo pIsoline)
        {
            IPointCollection pPoints = (IPointCollection)pIsoline.ResultLine;
            return Enumerable.Range(0, pPoints.PointCount).Select(i => pPoints.get_Point(i)).ToList();
        }

        /// <summary>
        /// 该值只有一条未裁剪的闭合等值线，各点都在该值的半径上
        /// </summary>
        internal void AssertRing(List<IsolineResultInfo> Isolines, double IsoValue, double Tolerance)
        {
            // Assert.Single fails on zero or several lines, so a ring split into pieces or a stray
            // extra line for this value fails too.
            IsolineResultInfo pIsoline = Assert.Single(Isolines);
            Assert.True(pIsoline.ResultLine.IsClosed);
            Assert.False(pIsoline.IsClippinged);
            Assert.Equal(IsoValue, pIsoline.IsoValue);
            foreach (IPoint pPoint in Points(pIsoline))
                Assert.InRange(SpatialOpUtil.GetDisBetweenTwoPoint(pPoint.X, CCentreX, pPoint.Y, CCentreY), Radius(IsoValue) - Tolerance, Radius(IsoValue) + Tolerance);
        }

        /// <summary>
        /// 裁剪后的等值线都在制作范围内并标为已裁剪；与范围相交的环被切成 Pieces 段，端点在边界上
        /// </summary>
        internal void AssertClipped(List<IsolineResultInfo> Isolines, int Pieces)
        {
            Assert.Equal(Pieces, Isolines.Count);
            foreach (IsolineResultInfo pIsoline in Isolines)
            {
                Assert.True(pIsoline.IsClippinged);
                List<IPoint> pPoints = Points(pIsoline);
                foreach (IPoint pPoint in pPoints)
                {
                    Assert.InRange(pPoint.X, 1220 - 1e-6, 1880 + 1e-6);
                    Assert.InRange(pPoint.Y, 2220 - 1e-6, 2880 + 1e-6);
                }
                // A single piece is a ring wholly inside the bound with no ends on it, so only cut
                // pieces get the end check.
                if (Pieces > 1)
                {
                    foreach (IPoint pEnd in new[] { pPoints[0], pPoints[pPoints.Count - 1] })
                        Assert.True(new[] { pEnd.X - 1220, 1880 - pEnd.X, pEnd.Y - 2220, 2880 - pEnd.Y }.Min() < 1e-6);
                }
            }
        }
    }
}
