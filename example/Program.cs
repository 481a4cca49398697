/*
 * Reads an Esri ASCII grid into a node table and runs the library's grid, raster and TIN isoline
 * creators over it with the same from, to and interval values. Each creator is called once with
 * false and once with true, and both results are printed. The clip boundary is a rectangle inset a
 * fifth from each side of the node extent. One GridHost instance serves as ICreateIsolineHost for
 * every creator and shares the node table and its layout with ReadGrid: first index east, second
 * index north, and [0,0] at the south-west cell centre.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geometry;
using IXVOTEC.TELVOZO.GGMS.IsolineBuilder;

namespace IsolineExample
{
    /// <summary>
    /// 示例的网格等值线生成处理器：双线性插值求值，统计绘制的等值点
    /// </summary>
    internal class GridHost : ICreateIsolineHost
    {
        private readonly GridDataNodeValueInfo[,] m_Nodes;
        private readonly double m_CellSize;
        internal int m_DrawnPointCount = 0;

        internal GridHost(GridDataNodeValueInfo[,] Nodes, double CellSize)
        {
            m_Nodes = Nodes;
            m_CellSize = CellSize;
        }

        /// <summary>
        /// Finds the cell holding the point and blends its four corner nodes. It needs at least two
        /// nodes along each axis, since i + 1 and j + 1 must index a node.
        /// </summary>
        public IsoNodeValueBaseInfo CalcNodeValue(double XPos, double YPos)
        {
            // Fractional node offsets from node [0,0], the south-west cell centre. With that node
            // at x 0.5 and cell size 1, XPos 2.3 gives u 1.8, then i 1 and a local u of 0.8.
            double u = (XPos - m_Nodes[0, 0].XPos) / m_CellSize;
            double v = (YPos - m_Nodes[0, 0].YPos) / m_CellSize;
            // Clamping to 0..length-2 keeps all four corners inside the table. A point beyond the
            // outer nodes keeps the edge cell and gets u or v outside 0..1, so its value is
            // extrapolated linearly.
            int i = Math.Max(0, Math.Min(m_Nodes.GetLength(0) - 2, (int)Math.Floor(u)));
            int j = Math.Max(0, Math.Min(m_Nodes.GetLength(1) - 2, (int)Math.Floor(v)));
            u -= i;
            v -= j;
            GridDataNodeValueInfo[] Corners = { m_Nodes[i, j], m_Nodes[i + 1, j], m_Nodes[i, j + 1], m_Nodes[i + 1, j + 1] };
            // The weights sum to 1. With u 0.8 and v 0, the value is 0.2 of corner 0 plus 0.8 of
            // corner 1.
            double Value = Corners[0].Value * (1 - u) * (1 - v) + Corners[1].Value * u * (1 - v) + Corners[2].Value * (1 - u) * v + Corners[3].Value * u * v;
            // The raw NODATA numbers of invalid corners still enter Value. Only the flag, true
            // just when all four corners are valid, marks the result as usable.
            return new GridDataNodeValueInfo(XPos, YPos, Value, Corners.All(pNode => pNode.IsValid));
        }

        public void DrawPoint(double X, double Y)
        {
            m_DrawnPointCount++;
        }

        public void DrawText(string text, double XPOS, double YPOS)
        {
        }
    }

    /// <summary>
    /// 示例：读入 Esri ASCII 格网，以网格、栅格和三角网三种方法生成等值线并打印
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length != 4)
            {
                Console.Error.WriteLine("usage: IsolineExample <grid.asc> <from> <to> <interval>");
                return 1;
            }
            string GridFile = Path.GetFullPath(args[0]);
            // Invariant culture makes "2.5" parse alike on every locale; an unparsable argument
            // throws and ends the program.
            double From = double.Parse(args[1], CultureInfo.InvariantCulture);
            double To = double.Parse(args[2], CultureInfo.InvariantCulture);
            double Interval = double.Parse(args[3], CultureInfo.InvariantCulture);

            double CellSize;
            GridDataNodeValueInfo[,] Nodes = ReadGrid(GridFile, out CellSize);
            // The last node in both dimensions is the north-east cell centre, so the envelope
            // spans cell centres, half a cell inside the grid's outer edges.
            GridDataNodeValueInfo pLast = Nodes[Nodes.GetLength(0) - 1, Nodes.GetLength(1) - 1];
            IEnvelope pEnvelope = new EnvelopeClass();
            pEnvelope.PutCoords(Nodes[0, 0].XPos, Nodes[0, 0].YPos, pLast.XPos, pLast.YPos);
            // Insets a fifth on each side, so an X range of 0..100 gives 20..80, the middle 60
            // percent.
            double InsetX = (pEnvelope.XMax - pEnvelope.XMin) / 5;
            double InsetY = (pEnvelope.YMax - pEnvelope.YMin) / 5;
            // The corner order south-west, north-west, north-east, south-east traces the rectangle
            // clockwise; the ring is not closed explicitly.
            double[] BoundX = { pEnvelope.XMin + InsetX, pEnvelope.XMin + InsetX, pEnvelope.XMax - InsetX, pEnvelope.XMax - InsetX };
            double[] BoundY = { pEnvelope.YMin + InsetY, pEnvelope.YMax - InsetY, pEnvelope.YMax - InsetY, pEnvelope.YMin + InsetY };
            IPolygon pBound = new PolygonClass();
            object Missing = Type.Missing;
            for (int k = 0; k < 4; k++)
            {
                IPoint pCorner = new PointClass();
                pCorner.PutCoords(BoundX[k], BoundY[k]);
                ((IPointCollection)pBound).AddPoint(pCorner, ref Missing, ref Missing);
            }
            GridHost pHost = new GridHost(Nodes, CellSize);

            GridIsolineCreateInfo pGridInfo = new GridIsolineCreateInfo(From, To, Interval, pBound, Nodes, CellSize, pEnvelope, 0);
            pGridInfo.GridSpacePlus = CellSize;
            GridIsolineCreator pGridCreator = new GridIsolineCreator(pGridInfo, pHost);
            pGridCreator.Create(false);
            Print("grid", pGridCreator.ResultInfo);
            pGridCreator.Create(pGridInfo, true);
            Print("grid, clipped", pGridCreator.ResultInfo);
            // Printed only here, so it shows the DrawPoint calls of the two grid runs; later
            // creators share the host and keep incrementing it.
            Console.WriteLine("points drawn: " + pHost.m_DrawnPointCount);

            IRasterLayer pRasterLayer = new RasterLayerClass();
            pRasterLayer.CreateFromFilePath(GridFile);
            RasterIsolineCreator pRasterCreator = new RasterIsolineCreator(pHost);
            // Printing order follows the dictionary's enumeration, which .NET does not guarantee
            // to match insertion order.
            Dictionary<string, RasterIsolineCreateInfo> RasterWays = new Dictionary<string, RasterIsolineCreateInfo>
            {
                { "raster from node table", new RasterIsolineCreateInfo(From, To, Interval, pBound, pEnvelope, Nodes) },
                { "raster from node list", new RasterIsolineCreateInfo(From, To, Interval, pBound, pEnvelope, Nodes.Cast<IsoNodeValueBaseInfo>().ToList()) },
                { "raster from raster layer", new RasterIsolineCreateInfo(From, To, Interval, pBound, true, pRasterLayer) },
            };
            foreach (KeyValuePair<string, RasterIsolineCreateInfo> RasterWay in RasterWays)
            {
                Print(RasterWay.Key, pRasterCreator.CreateIsoLines(RasterWay.Value, false));
                Print(RasterWay.Key + ", clipped", pRasterCreator.CreateIsoLines(RasterWay.Value, true));
            }

            TinIsolineCreator pTinCreator = new TinIsolineCreator(new TinIsolineCreateInfo(From, To, Interval, pBound, pEnvelope, Nodes), pHost);
            pTinCreator.Create(false);
            Print("tin", pTinCreator.ResultInfo);
            pTinCreator.Create(pTinCreator.CreateInfo, true);
            Print("tin, clipped", pTinCreator.ResultInfo);
            return 0;
        }

        /// <summary>
        /// 读 Esri ASCII 格网为结点表：第一维沿X，第二维沿Y，结点在像元中心，无值结点无效
        /// </summary>
        private static GridDataNodeValueInfo[,] ReadGrid(string GridFile, out double CellSize)
        {
            // A null separator splits on any whitespace, so header and values form one token
            // stream whatever the line breaks.
            string[] Words = File.ReadAllText(GridFile).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            Dictionary<string, double> Header = new Dictionary<string, double>(StringComparer.OrdinalIgnoreCase);
            // Assumes exactly six header pairs in the first twelve tokens, in any order and case.
            // All of ncols, nrows, xllcorner, yllcorner, cellsize and NODATA_value must be there,
            // or a later lookup throws.
            for (int k = 0; k < 12; k += 2)
                Header[Words[k]] = double.Parse(Words[k + 1], CultureInfo.InvariantCulture);
            int Cols = (int)Header["ncols"];
            int Rows = (int)Header["nrows"];
            CellSize = Header["cellsize"];
            GridDataNodeValueInfo[,] Nodes = new GridDataNodeValueInfo[Cols, Rows];
            for (int r = 0; r < Rows; r++)
            {
                for (int c = 0; c < Cols; c++)
                {
                    // File rows run north to south. With 3 columns, row 1 column 2 is token 12 + 3
                    // + 2 = 17.
                    double Value = double.Parse(Words[12 + r * Cols + c], CultureInfo.InvariantCulture);
                    // Row r goes to Y index Rows-1-r so that the second index grows northward.
                    // With 4 rows, file row 0 becomes index 3, at yllcorner plus 3.5 cells.
                    Nodes[c, Rows - 1 - r] = new GridDataNodeValueInfo(Header["xllcorner"] + (c + 0.5) * CellSize, Header["yllcorner"] + (Rows - r - 0.5) * CellSize,
                        Value, Value != Header["NODATA_value"]);
                }
            }
            return Nodes;
        }

        private static void Print(string Title, SortedList<double, List<IsolineResultInfo>> Result)
        {
            Console.WriteLine("== " + Title + " ==");
            foreach (KeyValuePair<double, List<IsolineResultInfo>> IsoLines in Result)
            {
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "iso value {0}: {1} line(s)", IsoLines.Key, IsoLines.Value.Count));
                foreach (IsolineResultInfo pIsoline in IsoLines.Value)
                {
                    // Every result line must be a point collection with at least one point,
                    // because the first and last points are read unconditionally.
                    IPointCollection pPoints = (IPointCollection)pIsoline.ResultLine;
                    IPoint pFirst = pPoints.get_Point(0);
                    IPoint pLast = pPoints.get_Point(pPoints.PointCount - 1);
                    Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  {0} points ({1:F1}, {2:F1}) -> ({3:F1}, {4:F1}) length {5:F1} clipped {6}",
                        pPoints.PointCount, pFirst.X, pFirst.Y, pLast.X, pLast.Y, pIsoline.ResultLine.Length, pIsoline.IsClippinged));
                }
            }
        }
    }
}
