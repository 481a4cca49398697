using System;

using ESRI.ArcGIS.Geometry;

namespace IXVOTEC.TELVOZO.GGMS.IsolineBuilder
{
    /// <summary>
    /// 空间数据计算类
    /// </summary>
    public static class SpatialOpUtil
    {
        /// <summary>
        /// 计算两点之间距离
        /// </summary>
        /// <param name="P1XPos"></param>
        /// <param name="P2XPos"></param>
        /// <param name="P1YPos"></param>
        /// <param name="P2YPos"></param>
        /// <returns></returns>
        public static double GetDisBetweenTwoPoint(double P1XPos, double P2XPos, double P1YPos, double P2YPos)
        {
            return Math.Sqrt((P1XPos - P2XPos) * (P1XPos - P2XPos) + (P1YPos - P2YPos) * (P1YPos - P2YPos));

        }
    }
}
