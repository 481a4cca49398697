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
            // The parameters run x1, x2, y1, y2, not point by point.
            return Math.Sqrt((P1XPos - P2XPos) * (P1XPos - P2XPos) + (P1YPos - P2YPos) * (P1YPos - P2YPos));

        }
        /// <summary>
        /// 两个浮点数相加（按十进制计算，避免二进制误差累积，如0.1加0.2得0.3）
        /// </summary>
        /// <param name="Value">被加数</param>
        /// <param name="AddValue">加数</param>
        /// <returns></returns>
        public static double ComDoubleAdd(this double Value, double AddValue)
        {
            // Converting to decimal keeps at most 15 significant digits: 0.1 + 0.2 gives 0.3, not
            // 0.30000000000000004. NaN, infinity, or magnitudes beyond the decimal range throw
            // OverflowException.
            return (double)((decimal)Value + (decimal)AddValue);
        }
    }
}
