/*
 * Drives GridIsolineCreator over node tables with known answers. The cone field checks ring radii,
 * clipping, an invalid node and a level list crossing zero, and a two-by-two saddle grid with
 * unequal x and y spacing checks exact crossing positions. Each test runs Create and reads
 * ResultInfo, keyed by isovalue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ESRI.ArcGIS.Geometry;
using Xunit;

namespace IXVOTEC.TELVOZO.GGMS.IsolineBuilder.Tests
{
    public class GridIsolineCreatorTests
    {
        private static GridIsolineCreateInfo CreateInfo(ConeField Field, double From, double To, double Interval)
        {
            // GridSpacePlus is also set to the cell size here; the saddle test, whose rows are 50
            // m apart, sets it to 50.
            GridIsolineCreateInfo pCreateInfo = new GridIsolineCreateInfo(From, To, Interval, Field.m_pBound, Field.m_Nodes, ConeField.CCellSize, Field.m_pEnvelope, 0);
            pCreateInfo.GridSpacePlus = ConeField.CCellSize;
            return pCreateInfo;
        }

        [Fact]
        public void ConeGivesOneClosedLinePerValueAtItsRadius_ClippedLinesAreCutAtTheBound()
        {
            // Peak 100 and slope 0.1 put 60, 70 and 80 at radii 400, 300 and 200 m.
            ConeField Field = new ConeField(100, 0.1);
            GridIsolineCreateInfo pCreateInfo = CreateInfo(Field, 60, 80, 10);
            GridIsolineCreator pCreator = new GridIsolineCreator(pCreateInfo, Field);

            Assert.True(pCreator.Create(false));
            Assert.Equal(new double[] { 60, 70, 80 }, pCreator.ResultInfo.Keys);
            foreach (KeyValuePair<double, List<IsolineResultInfo>> IsoLines in pCreator.ResultInfo)
                Field.AssertRing(IsoLines.Value, IsoLines.Key, 10);

            // Same creator rerun with clipping on: 60 crosses all four sides of the bound, while
            // 80 stays whole and closed.
            Assert.True(pCreator.Create(pCreateInfo, true));
            Field.AssertClipped(pCreator.ResultInfo[60], 4);
            Field.AssertClipped(pCreator.ResultInfo[80], 1);
            Assert.True(pCreator.ResultInfo[80][0].ResultLine.IsClosed);
        }

        [Fact]
        public void InvalidNodeGivesNoCrossingsOnItsEdges()
        {
            ConeField Field = new ConeField(100, 0.1);
            // Node (1500, 2900) is 341 m from the centre. The 70 ring crosses x = 1500 near y
            // 2859, in a cell that has this node as a corner, so that line must break and come out
            // open.
            GridDataNodeValueInfo pInvalidNode = Field.m_Nodes[5, 9];
            pInvalidNode.IsValid = false;
            GridIsolineCreator pCreator = new GridIsolineCreator(CreateInfo(Field, 60, 80, 10), Field);

            pCreator.Create(false);

            Assert.NotEmpty(Field.m_DrawnPoints);
            Assert.DoesNotContain(Field.m_DrawnPoints, pPoint =>
                (Math.Abs(pPoint.X - pInvalidNode.XPos) < 1e-6 && Math.Abs(pPoint.Y - pInvalidNode.YPos) < ConeField.CCellSize) ||
                (Math.Abs(pPoint.Y - pInvalidNode.YPos) < 1e-6 && Math.Abs(pPoint.X - pInvalidNode.XPos) < ConeField.CCellSize));
            Assert.False(pCreator.ResultInfo[70].Single().ResultLine.IsClosed);
        }

        [Fact]
        public void ValueAfterTheSkippedZeroHoldsOnlyItsOwnLine()
        {
            // Peak 20, slope 0.05: 10 lies at radius 200, −10 at 600 (past every side of the node
            // range), and 0 would be a 400 m ring. Asserting a single ring under 10 shows the
            // skipped 0 line did not land there.
            ConeField Field = new ConeField(20, 0.05);
            GridIsolineCreator pCreator = new GridIsolineCreator(CreateInfo(Field, -10, 10, 10), Field);

            pCreator.Create(false);

            Assert.Equal(new double[] { -10, 10 }, pCreator.ResultInfo.Keys);
            Field.AssertRing(pCreator.ResultInfo[10], 10, 10);
        }

        /// <summary>
        /// 鞍点场：一个100×50米的网格，一对对角结点高于10，另一对低于10，中心高于10
        /// </summary>
        private class SaddleField : ICreateIsolineHost
        {
            internal static double Value(double XPos, double YPos)
            {
                // U and V map the cell onto −1…1, so nodes (1000, 2000) and (1100, 2050) get 10.5,
                // the other two get 8.5, and the centre gets 10.5.
                double U = (XPos - 1000) / 50 - 1;
                double V = (YPos - 2000) / 25 - 1;
                return 10.5 + U * V - V * V;
            }

            public IsoNodeValueBaseInfo CalcNodeValue(double XPos, double YPos)
            {
                return new GridDataNodeValueInfo(XPos, YPos, Value(XPos, YPos), true);
            }

            public void DrawPoint(double X, double Y)
            {
            }

            public void DrawText(string text, double XPOS, double YPOS)
            {
            }
        }

        [Fact]
        public void YSpacingPlacesLastRowCrossingsAndTheSaddleCentre()
        {
            GridDataNodeValueInfo[,] Nodes = new GridDataNodeValueInfo[2, 2];
            for (int i = 0; i < 2; i++)
                for (int j = 0; j < 2; j++)
                    Nodes[i, j] = new GridDataNodeValueInfo(1000 + i * 100, 2000 + j * 50, SaddleField.Value(1000 + i * 100, 2000 + j * 50), true);
            IEnvelope pEnvelope = new EnvelopeClass();
            pEnvelope.PutCoords(1000, 2000, 1100, 2050);
            GridIsolineCreateInfo pCreateInfo = new GridIsolineCreateInfo(10, 10, 10, null, Nodes, 100, pEnvelope, 0);
            pCreateInfo.GridSpacePlus = 50;
            GridIsolineCreator pCreator = new GridIsolineCreator(pCreateInfo, new SaddleField());

            // Crossings split edges linearly: the left edge 10.5→8.5 gives y = 2000 + 0.25 × 50 =
            // 2012.5, and the right edge 8.5→10.5 gives 2000 + 0.75 × 50 = 2037.5; a y step of 100
            // would move both.
            pCreator.Create(false);

            //两条线各切去一个低结点，高结点经中心相连
            Assert.Equal(new[] { "1000,2012.5 1075,2050", "1025,2000 1100,2037.5" }, pCreator.ResultInfo[10]
                .Select(pIsoline => string.Join(" ", ConeField.Points(pIsoline).OrderBy(pPoint => pPoint.X).Select(pPoint => FormattableString.Invariant($"{pPoint.X},{pPoint.Y}"))))
                .OrderBy(Line => Line));
        }
    }
}
