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
            GridIsolineCreateInfo pCreateInfo = new GridIsolineCreateInfo(From, To, Interval, Field.m_pBound, Field.m_Nodes, ConeField.CCellSize, Field.m_pEnvelope, 0);
            pCreateInfo.GridSpacePlus = ConeField.CCellSize;
            return pCreateInfo;
        }

        [Fact]
        public void ConeGivesOneClosedLinePerValueAtItsRadius_ClippedLinesAreCutAtTheBound()
        {
            ConeField Field = new ConeField(100, 0.1);
            GridIsolineCreateInfo pCreateInfo = CreateInfo(Field, 60, 80, 10);
            GridIsolineCreator pCreator = new GridIsolineCreator(pCreateInfo, Field);

            Assert.True(pCreator.Create(false));
            Assert.Equal(new double[] { 60, 70, 80 }, pCreator.ResultInfo.Keys);
            foreach (KeyValuePair<double, List<IsolineResultInfo>> IsoLines in pCreator.ResultInfo)
                Field.AssertRing(IsoLines.Value, IsoLines.Key, 10);

            Assert.True(pCreator.Create(pCreateInfo, true));
            Field.AssertClipped(pCreator.ResultInfo[60], 4);
            Field.AssertClipped(pCreator.ResultInfo[80], 1);
            Assert.True(pCreator.ResultInfo[80][0].ResultLine.IsClosed);
        }

        [Fact]
        public void InvalidNodeGivesNoCrossingsOnItsEdges()
        {
            ConeField Field = new ConeField(100, 0.1);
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
            ConeField Field = new ConeField(20, 0.05);
            GridIsolineCreator pCreator = new GridIsolineCreator(CreateInfo(Field, -10, 10, 10), Field);

            pCreator.Create(false);

            Assert.Equal(new double[] { -10, 10 }, pCreator.ResultInfo.Keys);
            Field.AssertRing(pCreator.ResultInfo[10], 10, 10);
        }
    }
}
