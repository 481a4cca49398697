/*
 * Runs RasterIsolineCreator on the cone field supplied as a node table, a flat node list and a
 * raster layer read from an ASCII grid file, expecting the same rings and clipping from each. A
 * second test checks that invalid and NaN nodes stay out of the result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ESRI.ArcGIS.Carto;
using Xunit;

namespace IXVOTEC.TELVOZO.GGMS.IsolineBuilder.Tests
{
    public class RasterIsolineCreatorTests
    {
        /// <summary>
        /// Compared exactly with the result keys, so stepping from 0.6 by 0.1 must yield these
        /// literals without rounding drift.
        /// </summary>
        private static readonly double[] CIsoValues = { 0.6, 0.7, 0.8, 0.9, 1.0, 1.1 };

        private static RasterIsolineCreateInfo CreateInfo(ConeField Field, string Way)
        {
            switch (Way)
            {
                case "node table":
                    return new RasterIsolineCreateInfo(0.6, 1.1, 0.1, Field.m_pBound, Field.m_pEnvelope, Field.m_Nodes);
                case "node list":
                    return new RasterIsolineCreateInfo(0.6, 1.1, 0.1, Field.m_pBound, Field.m_pEnvelope, Field.m_Nodes.Cast<IsoNodeValueBaseInfo>().ToList());
                default:
                    string GridFile = Field.WriteAsciiGrid();
                    IRasterLayer pRasterLayer = new RasterLayerClass();
                    pRasterLayer.CreateFromFilePath(GridFile);
                    // Deleted straight after loading, so this case passes only if the layer holds
                    // its data once CreateFromFilePath returns.
                    File.Delete(GridFile);
                    return new RasterIsolineCreateInfo(0.6, 1.1, 0.1, Field.m_pBound, true, pRasterLayer);
            }
        }

        [Theory]
        [InlineData("node table")]
        [InlineData("node list")]
        [InlineData("raster layer")]
        public void ConeGivesClosedLinesAtTheirRadius_ClippedInsideTheBound_NoneOutsideTheRange(string Way)
        {
            ConeField Field = new ConeField(1, 0.001);
            RasterIsolineCreator pCreator = new RasterIsolineCreator(Field);

            SortedList<double, List<IsolineResultInfo>> pResult = pCreator.CreateIsoLines(CreateInfo(Field, Way), false);

            Assert.Equal(CIsoValues, pResult.Keys);
            foreach (double IsoValue in new[] { 0.6, 0.7, 0.8 })
                Field.AssertRing(pResult[IsoValue], IsoValue, 39.13);
            // 1.0 is the peak value, which no node reaches, and 1.1 lies above it, so both lists
            // stay empty.
            Assert.Empty(pResult[1.0]);
            Assert.Empty(pResult[1.1]);

            pResult = pCreator.CreateIsoLines(CreateInfo(Field, Way), true);
            Field.AssertClipped(pResult[0.6], 4);
            Field.AssertClipped(pResult[0.8], 1);
        }

        [Fact]
        public void InvalidAndNaNNodesDoNotReachTheRaster()
        {
            ConeField Field = new ConeField(1, 0.001);
            // Node (1500, 2800) lies 242 m from the centre, between the 0.8 and 0.7 rings, yet the
            // 0.7 ring must still close.
            Field.m_Nodes[5, 8].Value = double.NaN;
            // Node (1700, 2400) gets 5 but is invalid; if it reached the raster, a line at 1.1
            // would circle it.
            Field.m_Nodes[7, 4].Value = 5;
            Field.m_Nodes[7, 4].IsValid = false;
            RasterIsolineCreator pCreator = new RasterIsolineCreator(Field);

            SortedList<double, List<IsolineResultInfo>> pResult = pCreator.CreateIsoLines(CreateInfo(Field, "node table"), false);

            Assert.True(Assert.Single(pResult[0.7]).ResultLine.IsClosed);
            Assert.Empty(pResult[1.1]);
        }
    }
}
