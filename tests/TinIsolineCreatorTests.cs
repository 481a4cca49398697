/*
 * Checks TinIsolineCreator on the cone field: rings at radii 400, 300 and 200 m before clipping,
 * and four and one pieces after. It also checks that Create refuses a missing or non-TIN create
 * info with a plain Exception and a fixed message.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace IXVOTEC.TELVOZO.GGMS.IsolineBuilder.Tests
{
    public class TinIsolineCreatorTests
    {
        [Fact]
        public void ConeGivesClosedLinesAtTheirRadius_ClippedInsideTheBound()
        {
            ConeField Field = new ConeField(100, 0.1);
            TinIsolineCreator pCreator = new TinIsolineCreator(new TinIsolineCreateInfo(60, 80, 10, Field.m_pBound, Field.m_pEnvelope, Field.m_Nodes), Field);

            Assert.True(pCreator.Create(false));
            Assert.Equal(new double[] { 60, 70, 80 }, pCreator.ResultInfo.Keys);
            foreach (KeyValuePair<double, List<IsolineResultInfo>> IsoLines in pCreator.ResultInfo)
                Field.AssertRing(IsoLines.Value, IsoLines.Key, 10);

            Assert.True(pCreator.Create(pCreator.CreateInfo, true));
            Field.AssertClipped(pCreator.ResultInfo[60], 4);
            Field.AssertClipped(pCreator.ResultInfo[80], 1);
        }

        [Fact]
        public void CreateWithoutCreateInfoIsRefused()
        {
            // xUnit's Assert.Throws<Exception> demands exactly Exception, not a subclass, so the
            // creator must throw that base type.
            Exception pException = Assert.Throws<Exception>(() => new TinIsolineCreator(new ConeField(100, 0.1)).Create(false));
            Assert.Equal("等值线生成信息没有设置", pException.Message);
        }

        [Fact]
        public void CreateWithAnotherKindOfCreateInfoIsRefused()
        {
            ConeField Field = new ConeField(100, 0.1);
            // A raster create info with otherwise matching arguments, so only its kind can cause
            // the refusal.
            RasterIsolineCreateInfo pRasterInfo = new RasterIsolineCreateInfo(60, 80, 10, Field.m_pBound, Field.m_pEnvelope, Field.m_Nodes);

            Exception pException = Assert.Throws<Exception>(() => new TinIsolineCreator(Field).Create(pRasterInfo, false));
            Assert.Equal("必须传入三角网等值线生成信息", pException.Message);
        }
    }
}
