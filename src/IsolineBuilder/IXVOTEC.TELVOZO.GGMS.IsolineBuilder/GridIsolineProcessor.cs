/*
 * Builds contour lines from a grid of node values and returns them grouped by contour value.
 * CreateIsolines first calls CreateIsoPointDataTable, which fills a shared DataTable with every
 * point where a contour value lands on a grid node or crosses a grid edge between two valid nodes.
 * Rows start with Flag 1, meaning not yet used. For each contour value,
 * LinkIsoPointToIsolineByValue takes an unused row as a seed. It walks from point to point with
 * the three GetNextIsoPint finders, each of which sets Flag to 0 on the row it returns, and joins
 * the two walk directions into one ordered point list. CreateIsolines turns each list into a
 * Z-aware polyline, optionally clipped to ValidBound, and smooths it. The host is asked to draw
 * every found point and to give values at cell centres.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using ESRI.ArcGIS.Geometry;
using System.Data;
namespace IXVOTEC.TELVOZO.GGMS.IsolineBuilder
{
    /// <summary>
    /// 格网化等值线生成器
    /// </summary>
    public class GridIsolineProcessor
    {
        /// <summary>
        /// Holds the node table, the grid spacings, the contour value range and interval, and
        /// ValidBound; every method reads its settings from here.
        /// </summary>
        private GridIsolineCreateInfo m_GridIsolineCreateInfo;
        /// <summary>
        /// 线上所有点的属性表
        /// </summary>
        private DataTable m_IsoPointDataTable = null;
        /// <summary>
        /// Host callback. DrawPoint is called for each contour point as the table is built, and
        /// CalcNodeValue gives the surface value at a cell centre when a cell is ambiguous.
        /// </summary>
        private ICreateIsolineHost m_CreateHost = null;
        /// <summary>
        /// Only stores its arguments; no work is done until CreateIsolines is called.
        /// </summary>
        public GridIsolineProcessor(GridIsolineCreateInfo pGridIsolineCreateInfo, ICreateIsolineHost CreateHost)
        {
            m_GridIsolineCreateInfo = pGridIsolineCreateInfo;
            m_CreateHost = CreateHost;
        }
        /// <summary>
        /// 生成等值线
        /// </summary>
        /// <returns>结果字典（key：等值值；value：线段的集合，表示某个等值值下的所有线段）</returns>
        public SortedList<double, List<IsolineResultInfo>> CreateIsolines(bool IsClip)
        {
            // Rebuilt on every call, so all Flags start at 1 again. The finders and the linking
            // step read and change this table, so it must exist before any linking.
            m_IsoPointDataTable = CreateIsoPointDataTable();
            ///结果字典（key：等值值；value：线段的集合，表示某个等值值下的所有线段）
            SortedList<double, List<IsolineResultInfo>> pResultInfo = new SortedList<double, List<IsolineResultInfo>>();

            // Steps from FromIsoValue to ToIsoValue by IsoValueInterval; the loop only ends if the
            // interval is positive. With From = -10, To = 10 and interval 5, the values are -10,
            // -5, 0, 5 and 10, and 0 is then skipped below.
            for (double val = m_GridIsolineCreateInfo.FromIsoValue; val <= m_GridIsolineCreateInfo.ToIsoValue; val += m_GridIsolineCreateInfo.IsoValueInterval)
            {
                // The comparison is exact, so only a value that lands exactly on zero is skipped.
                // The table builder skips the same value, so no points exist for it.
                if (val == 0) continue;
                /// 等值线集合，表示某个等值值下的所有线段
                List<IsolineResultInfo> pIsolineList = new List<IsolineResultInfo>();
                //每个元素表示一条等值线
                List<Dictionary<int, GridDataNodeValueInfo>> LinkIsoPointList = LinkIsoPointToIsolineByValue(val);
                // Each dictionary is one contour line, with its points already in drawing order.
                for (int i = 0; i < LinkIsoPointList.Count; i++)
                {
                    Dictionary<int, GridDataNodeValueInfo> LinkIsoPoint = LinkIsoPointList[i];
                    // A new polyline is used through its point-collection interface so points can
                    // be appended one at a time.
                    IPointCollection pPointCollection = new PolylineClass();
                    for (int j = 0; j < LinkIsoPoint.Count; j++)
                    {
                        // The linking step stores points under keys 0 to Count-1 with no gaps, so
                        // indexing by j walks the line in order.
                        GridDataNodeValueInfo _GridDataNodeValueInfo = LinkIsoPoint[j];
                        IPoint pPoint = new PointClass();
                        // The points must be Z-aware because SetConstantZ is applied to the
                        // finished polyline later; Z is set to 0 here as an initial value.
                        IZAware pZAware = pPoint as IZAware;
                        pZAware.ZAware = true;
                        pPoint.Z = 0;
                        pPoint.X = _GridDataNodeValueInfo.XPos;
                        pPoint.Y = _GridDataNodeValueInfo.YPos;

                        object missing = Type.Missing;

                        // Passing Type.Missing for both the before and after arguments appends the
                        // point at the end of the collection.
                        pPointCollection.AddPoint(pPoint, ref missing, ref missing);
                    }
                    // A line with a single point still passes this check and is handled like any
                    // other.
                    if (pPointCollection.PointCount > 0)
                    {
                        IPolyline polyLine = pPointCollection as IPolyline;
                        if (IsClip)
                        {
                            ///对线进行分析
                            ///    a.获取线与边界相交的部分
                            ///b.边界范围内有多少个线段
                            ///(1)对线进行光滑处理
                            ///(2).转换成Geometry
                            ITopologicalOperator topoOper = polyLine as ITopologicalOperator;
                            // Keeps only the one-dimensional parts of the line that fall inside
                            // ValidBound. A line that leaves and re-enters the bound yields
                            // several parts, and a line wholly outside it yields none.
                            IGeometryCollection pIntersectLineCol = topoOper.Intersect(m_GridIsolineCreateInfo.ValidBound, esriGeometryDimension.esriGeometry1Dimension) as IGeometryCollection;
                            for (int z = 0; z < pIntersectLineCol.GeometryCount; z++)
                            {
                                // Each clipped part is wrapped in its own polyline, so it becomes
                                // a separate result entry with the same value.
                                IGeometryCollection pIntersectSegLineCol = new PolylineClass();
                                IGeometry pGeo = pIntersectLineCol.get_Geometry(z);
                                object missing = Type.Missing;
                                pIntersectSegLineCol.AddGeometry(pGeo, ref missing, ref missing);
                                polyLine = pIntersectSegLineCol as IPolyline;
                                if (polyLine != null && !polyLine.IsEmpty)
                                {
                                    // Smoothing happens after clipping, so only the kept pieces
                                    // are smoothed.
                                    polyLine.Smooth(0);
                                    IZAware pZAware = polyLine as IZAware;
                                    pZAware.ZAware = true;
                                    IZ pIZ = polyLine as IZ;
                                    // Writes the contour value into the Z of every vertex, so the
                                    // geometry itself carries its level.
                                    pIZ.SetConstantZ(val);
                                    // The last constructor argument is true only for clipped
                                    // parts; the unclipped path below passes false.
                                    IsolineResultInfo pIsolineResultInfo = new IsolineResultInfo(polyLine, val, true, true);
                                    pIsolineList.Add(pIsolineResultInfo);
                                }
                            }
                        }
                        else
                        {
                            if (polyLine != null && !polyLine.IsEmpty)
                            {
                                polyLine.Smooth(0);
                                // The point collection is read again from the smoothed polyline
                                // before its point count is checked.
                                pPointCollection = polyLine as IPointCollection;
                                if (pPointCollection.PointCount > 0)
                                {
                                    IZAware pZAware = polyLine as IZAware;
                                    pZAware.ZAware = true;
                                    IZ pIZ = polyLine as IZ;
                                    pIZ.SetConstantZ(val);
                                    // Same result shape as the clipped path, with the last flag
                                    // set to false.
                                    IsolineResultInfo pIsolineResultInfo = new IsolineResultInfo(polyLine, val, true, false);
                                    pIsolineList.Add(pIsolineResultInfo);
                                }
                            }
                        }
                    }
                }
                // Every processed value gets an entry, even an empty list when no line was found.
                // SortedList.Add would throw if the same value were added twice.
                pResultInfo.Add(val, pIsolineList);
            }
            return pResultInfo;
        }
        /// <summary>
        /// 创建每条等值线经过的点
        /// </summary>
        /// <returns></returns>
        private DataTable CreateIsoPointDataTable()
        {
            try
            {
                // The columns are later read by position: 0 XPos, 1 YPos, 2 Value, 3 Flag, 4 D1, 5
                // D2, 6 AxisPos. The rows built below follow that same order.
                DataTable pDataTable = new DataTable();
                pDataTable.Columns.Add("XPos", typeof(double));
                pDataTable.Columns.Add("YPos", typeof(double));
                pDataTable.Columns.Add("Value", typeof(double));
                pDataTable.Columns.Add("Flag", typeof(int));
                pDataTable.Columns.Add("D1", typeof(int));
                pDataTable.Columns.Add("D2", typeof(int));
                // AxisPos 3 is a point on a node. AxisPos 1 is a point between nodes (i,j) and
                // (i,j+1), with X taken from the node. AxisPos 2 is a point between nodes (i,j)
                // and (i+1,j), with Y taken from the node.
                pDataTable.Columns.Add("AxisPos", typeof(int));
                // D1 and D2 in each row store the i and j of the node the point was found from;
                // the finders use them to index back into this table.
                GridDataNodeValueInfo[,] CalNodeValueTable = m_GridIsolineCreateInfo.NodeValueInfoTable;

                // The interpolation below adds GridSpace to X along the first index and
                // GridSpacePlus to Y along the second index.
                double GridSpace = m_GridIsolineCreateInfo.GridSpace;
                double GridSpacePlus = m_GridIsolineCreateInfo.GridSpacePlus;
                // Both loops stop one short of the last index, so i+1 and j+1 are always valid
                // here. The last row and last column are handled after these loops.
                for (int i = 0; i < m_GridIsolineCreateInfo.NodeValueInfoTable.GetLength(0) - 1; i++)
                {
                    for (int j = 0; j < m_GridIsolineCreateInfo.NodeValueInfoTable.GetLength(1) - 1; j++)
                    {
                        for (double val = m_GridIsolineCreateInfo.FromIsoValue; val <= m_GridIsolineCreateInfo.ToIsoValue; val += m_GridIsolineCreateInfo.IsoValueInterval)
                        {
                            if (val == 0) continue;
                            // A node within 1e-5 of the value becomes an AxisPos 3 point. Because
                            // of the else, the two edges leaving that node are not interpolated
                            // for this value.
                            if (CalNodeValueTable[i, j].IsValid && Math.Abs(CalNodeValueTable[i, j].Value - val) < 0.00001)
                            {
                                //VerticalAxis On Node
                                //HorizonAxis On Node
                                object[] _row ={CalNodeValueTable[i,j].XPos
                                ,CalNodeValueTable[i,j].YPos
                                ,val,1,
                                i,
                                j,
                                3};
                                // Flag is 1, which marks the point as not yet placed in any line.
                                pDataTable.Rows.Add(_row); //XPos YPos Value Flag D1 D2             
                                m_CreateHost.DrawPoint((double)_row[0], (double)_row[1]);
                            }
                            else
                            {
                                // Both ends must be valid and must lie strictly on opposite sides
                                // of the value. An end exactly equal to the value is picked up as
                                // a node point when that node itself is visited.
                                if (CalNodeValueTable[i, j].IsValid && CalNodeValueTable[i, j + 1].IsValid && ((CalNodeValueTable[i, j].Value < val && CalNodeValueTable[i, j + 1].Value > val) || (CalNodeValueTable[i, j].Value > val && CalNodeValueTable[i, j + 1].Value < val)))
                                {
                                    // Y is found by linear interpolation. For example, a node at Y
                                    // 100 with value 10, a next node with value 20, contour value
                                    // 15 and GridSpacePlus 2 give 2/(20-10)*(15-10)+100 = 101.
                                    // Swapping the node values gives the same 101.
                                    object[] _row ={CalNodeValueTable[i,j].XPos,
                                    GridSpacePlus/(CalNodeValueTable[i,j+1].Value - CalNodeValueTable[i,j].Value)*(val-CalNodeValueTable[i,j].Value)+CalNodeValueTable[i,j].YPos,
                                    val,1,i,j,
                                    1};
                                    pDataTable.Rows.Add(_row); //XPos YPos Value Flag D1 D2 
                                    m_CreateHost.DrawPoint((double)_row[0], (double)_row[1]);
                                }
                                if (CalNodeValueTable[i, j].IsValid && CalNodeValueTable[i + 1, j].IsValid && ((CalNodeValueTable[i, j].Value < val && CalNodeValueTable[i + 1, j].Value > val) || (CalNodeValueTable[i, j].Value > val && CalNodeValueTable[i + 1, j].Value < val)))
                                {
                                    // X is found by linear interpolation. For example, X 50, node
                                    // values 30 and 10, contour value 25 and GridSpace 4 give
                                    // 4/(10-30)*(25-30)+50 = 51.
                                    object[] _row ={GridSpace/(CalNodeValueTable[i+1,j].Value - CalNodeValueTable[i,j].Value)*(val-CalNodeValueTable[i,j].Value)+CalNodeValueTable[i,j].XPos,
                                    CalNodeValueTable[i,j].YPos,
                                    val,1,i,j,
                                    2};
                                    pDataTable.Rows.Add(_row); //XPos YPos Value Flag D1 D2 
                                    m_CreateHost.DrawPoint((double)_row[0], (double)_row[1]);
                                }
                            }
                        }
                    }
                }
                // nRow and nCol are the last indices in each dimension, which the interior loops
                // never reach.
                int nRow = CalNodeValueTable.GetLength(0) - 1;
                int nCol = CalNodeValueTable.GetLength(1) - 1;
                //行最后一个网格内（竖边X=nRow、横边Y=0施行判断）
                for (double val = m_GridIsolineCreateInfo.FromIsoValue; val <= m_GridIsolineCreateInfo.ToIsoValue; val += m_GridIsolineCreateInfo.IsoValueInterval)
                {
                    if (val == 0) continue;

                    // Along the last row only the AxisPos 1 edges exist, because there is no row
                    // i+1. The node tolerance here is 0.0001, wider than the 0.00001 used in the
                    // interior loops.
                    for (int i = 0; i < CalNodeValueTable.GetLength(1) - 1; i++)
                    {
                        if (CalNodeValueTable[nRow, i].IsValid && Math.Abs(CalNodeValueTable[nRow, i].Value - val) < 0.0001)
                        {
                            object[] _row ={CalNodeValueTable[nRow,i].XPos
                                ,CalNodeValueTable[nRow,i].YPos
                                ,val,1,
                                nRow,
                                i,
                                3};
                            pDataTable.Rows.Add(_row); //XPos YPos Value Flag D1 D2     
                            m_CreateHost.DrawPoint((double)_row[0], (double)_row[1]);
                        }
                        else if (CalNodeValueTable[nRow, i].IsValid && CalNodeValueTable[nRow, i + 1].IsValid && ((CalNodeValueTable[nRow, i].Value < val && CalNodeValueTable[nRow, i + 1].Value > val) || (CalNodeValueTable[nRow, i].Value > val && CalNodeValueTable[nRow, i + 1].Value < val)))
                        {
                            object[] _row ={CalNodeValueTable[nRow,i].XPos,
                                GridSpacePlus/(CalNodeValueTable[nRow,i+1].Value - CalNodeValueTable[nRow,i].Value)*(val-CalNodeValueTable[nRow,i].Value)+CalNodeValueTable[nRow,i].YPos,
                                val,1,nRow,i,
                                1};
                            pDataTable.Rows.Add(_row); //XPos YPos Value Flag D1 D2 
                            m_CreateHost.DrawPoint((double)_row[0], (double)_row[1]);
                        }
                    }

                    //列方向的最后一个网格上
                    for (int i = 0; i < CalNodeValueTable.GetLength(0) - 1; i++)
                    {
                        // Along the last column only the AxisPos 2 edges exist. Neither border
                        // loop reaches the node at (nRow, nCol) itself, because each stops one
                        // short.
                        if (CalNodeValueTable[i, nCol].IsValid && Math.Abs(CalNodeValueTable[i, nCol].Value - val) < 0.0001)
                        {
                            object[] _row ={CalNodeValueTable[i,nCol].XPos
                                ,CalNodeValueTable[i,nCol].YPos
                                ,val,1,
                                i,
                                nCol,
                                3};
                            pDataTable.Rows.Add(_row); //XPos YPos Value Flag D1 D2 
                            m_CreateHost.DrawPoint((double)_row[0], (double)_row[1]);


                        }
                        else if (CalNodeValueTable[i, nCol].IsValid && CalNodeValueTable[i + 1, nCol].IsValid && ((CalNodeValueTable[i, nCol].Value < val && CalNodeValueTable[i + 1, nCol].Value > val) || (CalNodeValueTable[i, nCol].Value > val && CalNodeValueTable[i + 1, nCol].Value < val)))
                        {
                            object[] _row ={GridSpace/(CalNodeValueTable[i+1,nCol].Value - CalNodeValueTable[i,nCol].Value)*(val-CalNodeValueTable[i,nCol].Value)+CalNodeValueTable[i,nCol].XPos,
                                CalNodeValueTable[i,nCol].YPos,
                                val,
                                1,
                                i,
                                nCol,
                                2};
                            pDataTable.Rows.Add(_row); //XPos YPos Value Flag D1 D2 
                            m_CreateHost.DrawPoint((double)_row[0], (double)_row[1]);
                        }
                    }
                }
                return pDataTable;
            }
            catch (System.Exception ex)
            {
                // Any exception during the build makes the method return null instead of a table.
                return null;
            }
        }
        /// <summary>
        /// 通过等值线上的点拼合等值线并且连接顺序
        /// </summary>
        /// <param name="Value">等值值</param>
        /// <returns>每一个元素代表一条等值线，按顺序排好了的点集</returns>
        private List<Dictionary<int, GridDataNodeValueInfo>> LinkIsoPointToIsolineByValue(double Value)
        {
            // This is the shared table, so marking rows here is seen by the finders and by later
            // calls for other values.
            DataTable IsoPointDataTable = m_IsoPointDataTable;
            List<Dictionary<int, GridDataNodeValueInfo>> pResultList = new List<Dictionary<int, GridDataNodeValueInfo>>();
            // Flag=1 limits the pick to points not yet placed in a line. The Value term of the
            // filter is built by joining the contour value into the expression text.
            DataRow[] Rows = IsoPointDataTable.Select("Flag=1 And Value-" + Value + "<1e-5");
            // Each pass marks at least its seed row as used, so the set of matching rows shrinks
            // and the loop ends.
            while (Rows.Length > 0)
            {
                Dictionary<int, GridDataNodeValueInfo> pForePointDic = new Dictionary<int, GridDataNodeValueInfo>();
                //Find Adjact Point
                Dictionary<int, GridDataNodeValueInfo> pAfterPointDic = new Dictionary<int, GridDataNodeValueInfo>();
                //Contains the points from fromPoint to the end of the isoline which and fromPoint belonging to.
                Dictionary<int, GridDataNodeValueInfo> pLinkPoints = new Dictionary<int, GridDataNodeValueInfo>();
                int pointIndex = 0;

                // The seed's coordinates come from columns 0 and 1, and its D1, D2 and AxisPos
                // from columns 4, 5 and 6.
                double xPos = (double)Rows[0].ItemArray[0];
                double yPos = (double)Rows[0].ItemArray[1];
                GridDataNodeValueInfo curGridDataNodeValueInfo = new GridDataNodeValueInfo(xPos, yPos, Value, (int)Rows[0][4], (int)Rows[0][5], (int)Rows[0][6]);
                pForePointDic.Add(pointIndex, curGridDataNodeValueInfo);
                pointIndex++;
                // The seed is marked as used before walking, so no finder can return it as its own
                // neighbour.
                Rows[0][3] = 0;
                GridDataNodeValueInfo curIsoPointInfo = curGridDataNodeValueInfo;
                // This is the forward walk. Each finder marks the row it returns, so no point is
                // visited twice, and the walk ends when a finder returns null.
                while (curIsoPointInfo != null)
                {
                    switch (curIsoPointInfo.AxisPos)
                    {
                        case 1:
                            curIsoPointInfo = GetNextIsoPintWhenCurentPointInVAxis(curIsoPointInfo);
                            break;
                        case 2:
                            curIsoPointInfo = GetNextIsoPintWhenCurentPointInHAxis(curIsoPointInfo);
                            break;
                        case 3:
                            curIsoPointInfo = GetNextIsoPintWhenCurentPointInNode(curIsoPointInfo);
                            break;
                    }
                    // The loop stops at the first null, so keys in pForePointDic stay contiguous
                    // from 0.
                    if (curIsoPointInfo != null)
                        pForePointDic.Add(pointIndex, curIsoPointInfo);
                    pointIndex++;
                }
                pointIndex = 0;
                // The second walk starts from the same seed. Because the first direction's points
                // are already used, it can only go the other way or find nothing.
                curIsoPointInfo = curGridDataNodeValueInfo;
                while (curIsoPointInfo != null)
                {
                    switch (curIsoPointInfo.AxisPos)
                    {
                        case 1:
                            curIsoPointInfo = GetNextIsoPintWhenCurentPointInVAxis(curIsoPointInfo);
                            break;
                        case 2:
                            curIsoPointInfo = GetNextIsoPintWhenCurentPointInHAxis(curIsoPointInfo);
                            break;
                        case 3:
                            curIsoPointInfo = GetNextIsoPintWhenCurentPointInNode(curIsoPointInfo);
                            break;
                    }

                    if (curIsoPointInfo != null)
                        pAfterPointDic.Add(pointIndex, curIsoPointInfo);
                    pointIndex++;
                }
                pointIndex = 0;
                if (pAfterPointDic.Count > 0)
                {
                    // The backward points are reversed and the forward points follow, with the
                    // seed in the middle. For example, fore [S, A, B] and after [C, D] become D,
                    // C, S, A, B.
                    for (int i = pAfterPointDic.Count - 1; i >= 0; i--)
                    {

                        pLinkPoints.Add(pointIndex, pAfterPointDic[i]);
                        pointIndex++;
                    }
                    for (int i = 0; i < pForePointDic.Count; i++)
                    {

                        pLinkPoints.Add(pointIndex, pForePointDic[i]);
                        pointIndex++;
                    }
                    // The two free ends, D and B in that example, are compared. If they are close
                    // enough and the line has more than two points, D is appended again to close
                    // the ring.
                    if (IsIsoLineClosed(pAfterPointDic[pAfterPointDic.Count - 1], pForePointDic[pForePointDic.Count - 1], m_GridIsolineCreateInfo.GridSpace))
                    {
                        if ((pForePointDic.Count + pAfterPointDic.Count) > 2)
                        {
                            pLinkPoints.Add(pointIndex, pAfterPointDic[pAfterPointDic.Count - 1]);

                        }
                    }
                }
                else
                {
                    for (int i = 0; i < pForePointDic.Count; i++)
                    {
                        pLinkPoints.Add(pointIndex, pForePointDic[i]);
                        pointIndex++;
                    }
                    //IsClosed;
                    if (IsIsoLineClosed(pLinkPoints[pLinkPoints.Count - 1], pLinkPoints[0], m_GridIsolineCreateInfo.GridSpace))
                    {
                        // Lines of two points or fewer are never closed.
                        if (pLinkPoints.Count > 2)
                        {
                            pLinkPoints.Add(pointIndex, pLinkPoints[0]);
                        }
                    }
                }
                // The finished list is added, and the table is queried again for any points still
                // unused.
                pResultList.Add(pLinkPoints);
                Rows = IsoPointDataTable.Select("Flag=1 And Value-" + Value + "<1e-5");
            }
            return pResultList;
        }
        /// <summary>
        /// 得到某个等值点所在的轴类型
        /// </summary>
        /// <param name="XPos">X坐标</param>
        /// <param name="YPos">Y坐标</param>
        /// <returns>轴类型，0-普通点  1-垂直轴   2-水平轴  3-网格节点</returns>
        private int GetAxisOfIsoPoint(double XPos, double YPos)
        {
            // Measures the offset from the grid start in whole GridSpace steps, truncated by the
            // int cast, and treats a remainder under 0.0001 as lying on a grid line. It returns 3
            // when both X and Y pass, 1 or 2 when only the single-axis test of that branch passes,
            // and 0 otherwise, matching the AxisPos codes. For example, start 0, GridSpace 10 and
            // X 30.00005 give a remainder of 5e-5, which counts as on a line.
            if (Math.Abs((int)((XPos - m_GridIsolineCreateInfo.GridStartXPos) / m_GridIsolineCreateInfo.GridSpace) * m_GridIsolineCreateInfo.GridSpace - (XPos - m_GridIsolineCreateInfo.GridStartXPos)) < 0.0001 && Math.Abs((int)((YPos - m_GridIsolineCreateInfo.GridStartYPos) / m_GridIsolineCreateInfo.GridSpace) * m_GridIsolineCreateInfo.GridSpace - (YPos - m_GridIsolineCreateInfo.GridStartYPos)) < 0.0001)
            {
                return 3;
            }
            else if (Math.Abs((int)((XPos - m_GridIsolineCreateInfo.GridStartXPos) / m_GridIsolineCreateInfo.GridSpace) * m_GridIsolineCreateInfo.GridSpace - (XPos - m_GridIsolineCreateInfo.GridStartYPos)) < 0.0001)
            {
                return 1;
            }
            else if (Math.Abs((int)((YPos - m_GridIsolineCreateInfo.GridStartYPos) / m_GridIsolineCreateInfo.GridSpace) * m_GridIsolineCreateInfo.GridSpace - (YPos - m_GridIsolineCreateInfo.GridStartYPos)) < 0.0001)
            {
                return 2;
            }
            else
                return 0;
        }
        /// <summary>
        /// Starts From Node
        /// </summary>
        /// <returns></returns>
        private GridDataNodeValueInfo GetNextIsoPintWhenCurentPointInNode(GridDataNodeValueInfo pCurIsoPointInfo)
        {
            // Finds the next point after a point on a node. It tries four cell-sized rectangles
            // around the node in a fixed order and takes the first unused row in table order.
            Double curXPos = pCurIsoPointInfo.XPos;
            Double curYPos = pCurIsoPointInfo.YPos;
            Double val = pCurIsoPointInfo.Value;
            double GridSpace = m_GridIsolineCreateInfo.GridSpace;
            double GridSpacePlus = m_GridIsolineCreateInfo.GridSpacePlus;
            DataTable IsoPointDataTable = m_IsoPointDataTable;
            GridDataNodeValueInfo pGridDataNodeValueInfo = null;
            // The first rectangle covers greater X and greater Y: X from the node to GridSpace
            // beyond it, Y from the node to GridSpacePlus beyond it. Each bound is widened by
            // 0.0001.
            DataRow[] rows = IsoPointDataTable.Select("Flag=1 And Value-" + val + "<1e-5 And XPos>=" + (curXPos - 0.0001) + " And XPos<=" + (curXPos + GridSpace + 0.0001) + " And YPos>=" + (curYPos - 0.0001) + " And YPos<=" + (curYPos + GridSpacePlus + 0.0001));
            if (rows.Length > 0)
            {
                pGridDataNodeValueInfo = new GridDataNodeValueInfo(//XPos 
                    (double)rows[0][0],
                    //YPos
                    (double)rows[0][1],
                    val,
                    (int)rows[0][4],
                    (int)rows[0][5],
                    (int)rows[0][6]);
                rows[0][3] = 0;
                return pGridDataNodeValueInfo;
            }
            else
            {
                // DataTable	为了得到线性顺序的等值线
                rows = IsoPointDataTable.Select("Flag=1 And Value-" + val + "<1e-5 And XPos>=" + (curXPos - GridSpace - 0.0001) + " And XPos<=" + (curXPos + 0.0001) + " And YPos>=" + (curYPos - 0.0001) + " And YPos<=" + (curYPos + GridSpacePlus + 0.0001));
                if (rows.Length > 0)
                {
                    pGridDataNodeValueInfo = new GridDataNodeValueInfo(//XPos 
                        (double)rows[0][0],
                        //YPos
                        (double)rows[0][1],
                        val,
                        (int)rows[0][4],
                        (int)rows[0][5],
                        (int)rows[0][6]);
                    rows[0][3] = 0;
                    return pGridDataNodeValueInfo;
                }

                // The third rectangle covers smaller X and smaller Y. Its upper X bound is
                // curX-0.0001, so points on the node's own vertical line are left to the fourth
                // search.
                rows = IsoPointDataTable.Select("Flag=1 And Value-" + val + "<1e-5 And XPos>=" + (curXPos - GridSpace - 0.0001) + " And XPos<=" + (curXPos - 0.0001) + " And YPos>=" + (curYPos - GridSpacePlus - 0.0001) + " And YPos<=" + (curYPos + 0.0001));
                if (rows.Length > 0)
                {
                    pGridDataNodeValueInfo = new GridDataNodeValueInfo(//XPos 
                        (double)rows[0][0],
                        //YPos
                        (double)rows[0][1],
                        val,
                        (int)rows[0][4],
                        (int)rows[0][5],
                        (int)rows[0][6]);
                    rows[0][3] = 0;
                    return pGridDataNodeValueInfo;
                }
                // The fourth rectangle covers greater X and smaller Y.
                rows = IsoPointDataTable.Select("Flag=1 And Value-" + val + "<1e-5 And XPos>=" + (curXPos - 0.0001) + " And XPos<=" + (curXPos + GridSpace + 0.0001) + " And YPos>=" + (curYPos - GridSpacePlus - 0.0001) + " And YPos<=" + (curYPos + 0.0001));
                if (rows.Length > 0)
                {
                    pGridDataNodeValueInfo = new GridDataNodeValueInfo(//XPos 
                        (double)rows[0][0],
                        //YPos
                        (double)rows[0][1],
                        val,
                        (int)rows[0][4],
                        (int)rows[0][5],
                        (int)rows[0][6]);
                    rows[0][3] = 0;
                    return pGridDataNodeValueInfo;
                }
                // Null here ends the walk in LinkIsoPointToIsolineByValue.
                return pGridDataNodeValueInfo;
            }
        }
        /// <summary>
        /// Starts From VerticalAxis
        /// </summary>
        /// <returns></returns>
        private GridDataNodeValueInfo GetNextIsoPintWhenCurentPointInVAxis(GridDataNodeValueInfo pCurIsoPointInfo)
        {
            // Finds the next point after a point on an AxisPos 1 edge. That edge runs from node
            // (D1,D2) upward by GridSpacePlus, so the candidates lie in the cell on its greater-X
            // side or its smaller-X side.
            GridDataNodeValueInfo[,] NodeValueInfoTable = m_GridIsolineCreateInfo.NodeValueInfoTable;

            //X1                Y1      
            Double curXPos = pCurIsoPointInfo.XPos;
            Double curYPos = pCurIsoPointInfo.YPos;
            //X0            Y0 
            Double nodeXPos = NodeValueInfoTable[pCurIsoPointInfo.D1, pCurIsoPointInfo.D2].XPos;
            Double nodeYPos = NodeValueInfoTable[pCurIsoPointInfo.D1, pCurIsoPointInfo.D2].YPos;
            Double val = pCurIsoPointInfo.Value;
            double GridSpace = m_GridIsolineCreateInfo.GridSpace;
            double GridSpacePlus = m_GridIsolineCreateInfo.GridSpacePlus;
            DataTable IsoPointDataTable = m_IsoPointDataTable;

            GridDataNodeValueInfo pGridDataNodeValueInfo = null;
            // Searches the greater-X cell, whose Y span is the edge's own span from the node.
            DataRow[] rows = IsoPointDataTable.Select("Flag=1 And Value-" + val + "<1e-5 And XPos>=" + (curXPos - 0.0001) + " And XPos<=" + (curXPos + GridSpace + 0.0001) + " And YPos>=" + (nodeYPos - 0.0001) + " And YPos<=" + (nodeYPos + GridSpacePlus + 0.0001));
            // Exactly one unused row means an ordinary crossing, and the line continues there.
            if (rows.Length == 1)
            {
                pGridDataNodeValueInfo = new GridDataNodeValueInfo(//XPos 
                    (double)rows[0][0],
                    //YPos
                    (double)rows[0][1],
                    val,
                    (int)rows[0][4],
                    (int)rows[0][5],
                    (int)rows[0][6]);
                rows[0][3] = 0;
                return pGridDataNodeValueInfo;
            }
            // Three or more rows means the cell holds more than one pass of the line, so the cell
            // centre is used to decide which point to take.
            if (rows.Length >= 3)
            {
                // When the node and the cell centre lie on opposite sides of the value, the chosen
                // point is the AxisPos 2 row on the node's own Y. Otherwise it is the AxisPos 2
                // row on the far Y edge of the cell.
                if ((NodeValueInfoTable[pCurIsoPointInfo.D1, pCurIsoPointInfo.D2].Value < val && GetGridCenterValue(pCurIsoPointInfo, true, true) > val) || (NodeValueInfoTable[pCurIsoPointInfo.D1, pCurIsoPointInfo.D2].Value > val && GetGridCenterValue(pCurIsoPointInfo, true, true) < val))
                {
                    for (int i = 0; i < rows.Length; i++)
                    {
                        // The X limit keeps the pick inside this cell, and the Y test pins it to
                        // the node's row.
                        if ((double)rows[i][0] < NodeValueInfoTable[pCurIsoPointInfo.D1, pCurIsoPointInfo.D2].XPos + GridSpace && (int)rows[i][6] == 2 && Math.Abs((double)rows[i][1] - NodeValueInfoTable[pCurIsoPointInfo.D1, pCurIsoPointInfo.D2].YPos) < 0.0001)
                        {
                            pGridDataNodeValueInfo = new GridDataNodeValueInfo(//XPos 
                                (double)rows[i][0],
                                //YPos
                                (double)rows[i][1],
                                val,
                                (int)rows[i][4],
                                (int)rows[i][5],
                                (int)rows[i][6]);
                            rows[i][3] = 0;
                            return pGridDataNodeValueInfo;
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < rows.Length; i++)
                    {
                        // This branch needs a Y that differs from the node's, which means the
                        // cell's upper horizontal edge.
                        if ((double)rows[i][0] < NodeValueInfoTable[pCurIsoPointInfo.D1, pCurIsoPointInfo.D2].XPos + GridSpace && (int)rows[i][6] == 2 && Math.Abs((double)rows[i][1] - NodeValueInfoTable[pCurIsoPointInfo.D1, pCurIsoPointInfo.D2].YPos) > 0.0001)
                        {
                            pGridDataNodeValueInfo = new GridDataNodeValueInfo(//XPos 
                                (double)rows[i][0],
                                //YPos
                                (double)rows[i][1],
                                val,
                                (int)rows[i][4],
                                (int)rows[i][5],
                                (int)rows[i][6]);
                            rows[i][3] = 0;
                            return pGridDataNodeValueInfo;
                        }
                    }
                }
            }
            else
            {
                // This branch is reached when the greater-X cell has zero or two unused rows. A
                // cell the line has just crossed has zero, because its points are already marked.
                // The smaller-X cell is then searched instead.
                rows = IsoPointDataTable.Select("Flag=1 And Value-" + val + "<1e-5 And XPos>=" + (curXPos - GridSpace - 0.0001) + " And XPos<=" + (curXPos + 0.0001) + " And YPos>=" + (nodeYPos - 0.0001) + " And YPos<=" + (nodeYPos + GridSpacePlus + 0.0001));
                if (rows.Length == 1)
                {
                    pGridDataNodeValueInfo = new GridDataNodeValueInfo(//XPos 
                        (double)rows[0][0],
                        //YPos
                        (double)rows[0][1],
                        val,
                        (int)rows[0][4],
                        (int)rows[0][5],
                        (int)rows[0][6]);
                    rows[0][3] = 0;
                    return pGridDataNodeValueInfo;
                }
                if (rows.Length >= 3)
                {
                    // The centre is taken half a cell toward smaller X, using IsAdd false.
                    if ((NodeValueInfoTable[pCurIsoPointInfo.D1, pCurIsoPointInfo.D2].Value < val && GetGridCenterValue(pCurIsoPointInfo, false, true) > val) || (NodeValueInfoTable[pCurIsoPointInfo.D1, pCurIsoPointInfo.D2].Value > val && GetGridCenterValue(pCurIsoPointInfo, false, true) < val))
                    {
                        for (int i = 0; i < rows.Length; i++)
                        {
                            if ((double)rows[i][0] > NodeValueInfoTable[pCurIsoPointInfo.D1, pCurIsoPointInfo.D2].XPos - GridSpace && (int)rows[i][6] == 2 && Math.Abs((double)rows[i][1] - NodeValueInfoTable[pCurIsoPointInfo.D1, pCurIsoPointInfo.D2].YPos) < 0.0001)
                            {
                                pGridDataNodeValueInfo = new GridDataNodeValueInfo(//XPos 
                                    (double)rows[i][0],
                                    //YPos
                                    (double)rows[i][1],
                                    val,
                                    (int)rows[i][4],
                                    (int)rows[i][5],
                                    (int)rows[i][6]);
                                rows[i][3] = 0;
                                return pGridDataNodeValueInfo;
                            }
                        }
                    }
                    else
                    {
                        for (int i = 0; i < rows.Length; i++)
                        {
                            // This uses the same top-edge rule as the greater-X case, mirrored by
                            // requiring X greater than the node X minus GridSpace.
                            if ((double)rows[i][0] > NodeValueInfoTable[pCurIsoPointInfo.D1, pCurIsoPointInfo.D2].XPos - GridSpace && (int)rows[i][6] == 2 && Math.Abs((double)rows[i][1] - NodeValueInfoTable[pCurIsoPointInfo.D1, pCurIsoPointInfo.D2].YPos) > 0.0001)
                            {
                                pGridDataNodeValueInfo = new GridDataNodeValueInfo(//XPos 
                                    (double)rows[i][0],
                                    //YPos
                                    (double)rows[i][1],
                                    val,
                                    (int)rows[i][4],
                                    (int)rows[i][5],
                                    (int)rows[i][6]);
                                rows[i][3] = 0;
                                return pGridDataNodeValueInfo;
                            }
                        }
                    }

                }
            }
            // This is also null when three or more rows matched but none met the edge test.
            return pGridDataNodeValueInfo;
        }
        /// <summary>
        /// Starts from Horizion Axis
        /// </summary>
        /// <returns></returns>
        private GridDataNodeValueInfo GetNextIsoPintWhenCurentPointInHAxis(GridDataNodeValueInfo pCurIsoPointInfo)
        {
            // Finds the next point after a point on an AxisPos 2 edge. That edge runs from node
            // (D1,D2) by GridSpace in X, so the candidates lie in the cell above or the cell below
            // it in Y.
            GridDataNodeValueInfo[,] NodeValueInfoTable = m_GridIsolineCreateInfo.NodeValueInfoTable;
            Double curXPos = pCurIsoPointInfo.XPos;
            Double curYPos = pCurIsoPointInfo.YPos;
            Double nodeXPos = NodeValueInfoTable[pCurIsoPointInfo.D1, pCurIsoPointInfo.D2].XPos;
            Double nodeYPos = NodeValueInfoTable[pCurIsoPointInfo.D1, pCurIsoPointInfo.D2].YPos;
            Double val = pCurIsoPointInfo.Value;
            double GridSpace = m_GridIsolineCreateInfo.GridSpace;
            double GridSpacePlus = m_GridIsolineCreateInfo.GridSpacePlus;
            DataTable IsoPointDataTable = m_IsoPointDataTable;

            GridDataNodeValueInfo pGridDataNodeValueInfo = null;
            // Searches the cell with greater Y, within the edge's X span.
            DataRow[] rows = IsoPointDataTable.Select("Flag=1 And Value-" + val + "<1e-5 And YPos>=" + (curYPos - 0.0001) + " And YPos<=" + (curYPos + GridSpacePlus + 0.0001) + " And XPos>=" + (nodeXPos - 0.0001) + " And XPos<=" + (nodeXPos + GridSpace + 0.0001));
            if (rows.Length == 1)
            {
                pGridDataNodeValueInfo = new GridDataNodeValueInfo(//XPos 
                    (double)rows[0][0],
                    //YPos
                    (double)rows[0][1],
                    val,
                    (int)rows[0][4],
                    (int)rows[0][5],
                    (int)rows[0][6]);
                rows[0][3] = 0;
                return pGridDataNodeValueInfo;
            }
            if (rows.Length >= 3)
            {
                // When the node and the centre at (+GridSpace/2, +GridSpacePlus/2) lie on opposite
                // sides of the value, the point on the node's own X line is taken. Otherwise the
                // point on the line GridSpace further in X is taken.
                if ((NodeValueInfoTable[pCurIsoPointInfo.D1, pCurIsoPointInfo.D2].Value < val && GetGridCenterValue(pCurIsoPointInfo, true, false) > val) || (NodeValueInfoTable[pCurIsoPointInfo.D1, pCurIsoPointInfo.D2].Value > val && GetGridCenterValue(pCurIsoPointInfo, true, false) < val))
                {
                    for (int i = 0; i < rows.Length; i++)
                    {
                        // The chosen row must share the node's X and lie above the node in Y. The
                        // AxisPos column is not checked in this finder.
                        if (Math.Abs((double)rows[i][0] - NodeValueInfoTable[pCurIsoPointInfo.D1, pCurIsoPointInfo.D2].XPos) < 0.0001 && (double)rows[i][1] > NodeValueInfoTable[pCurIsoPointInfo.D1, pCurIsoPointInfo.D2].YPos)
                        {
                            pGridDataNodeValueInfo = new GridDataNodeValueInfo(//XPos 
                                (double)rows[i][0],
                                //YPos
                                (double)rows[i][1],
                                val,
                                (int)rows[i][4],
                                (int)rows[i][5],
                                (int)rows[i][6]);
                            rows[i][3] = 0;
                            return pGridDataNodeValueInfo;
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < rows.Length; i++)
                    {
                        // The row must have X equal to the node X plus GridSpace, within 0.0001,
                        // and lie above the node in Y.
                        if (Math.Abs((double)rows[i][0] - NodeValueInfoTable[pCurIsoPointInfo.D1, pCurIsoPointInfo.D2].XPos - GridSpace) < 0.0001 && (double)rows[i][1] > NodeValueInfoTable[pCurIsoPointInfo.D1, pCurIsoPointInfo.D2].YPos)
                        {
                            pGridDataNodeValueInfo = new GridDataNodeValueInfo(//XPos 
                                (double)rows[i][0],
                                //YPos
                                (double)rows[i][1],
                                val,
                                (int)rows[i][4],
                                (int)rows[i][5],
                                (int)rows[i][6]);
                            rows[i][3] = 0;
                            return pGridDataNodeValueInfo;
                        }
                    }
                }
            }
            else
            {
                // The cell with smaller Y is searched when the upper cell did not give exactly one
                // row or three or more rows, for example because it was just crossed.
                rows = IsoPointDataTable.Select("Flag=1 And Value-" + val + "<1e-5 And YPos>=" + (curYPos - GridSpacePlus - 0.0001) + " And YPos<=" + (curYPos + 0.0001) + " And XPos>=" + (nodeXPos - 0.0001) + " And XPos<=" + (nodeXPos + GridSpace + 0.0001));
                if (rows.Length == 1)
                {
                    pGridDataNodeValueInfo = new GridDataNodeValueInfo(//XPos 
                        (double)rows[0][0],
                        //YPos
                        (double)rows[0][1],
                        val,
                        (int)rows[0][4],
                        (int)rows[0][5],
                        (int)rows[0][6]);
                    rows[0][3] = 0;
                    return pGridDataNodeValueInfo;
                }
                if (rows.Length >= 3)
                {
                    // The centre used here lies half a cell below the node in Y.
                    if ((NodeValueInfoTable[pCurIsoPointInfo.D1, pCurIsoPointInfo.D2].Value < val && GetGridCenterValue(pCurIsoPointInfo, false, false) > val) || (NodeValueInfoTable[pCurIsoPointInfo.D1, pCurIsoPointInfo.D2].Value > val && GetGridCenterValue(pCurIsoPointInfo, false, false) < val))
                    {
                        for (int i = 0; i < rows.Length; i++)
                        {
                            if (Math.Abs((double)rows[i][0] - NodeValueInfoTable[pCurIsoPointInfo.D1, pCurIsoPointInfo.D2].XPos) < 0.0001 && (double)rows[i][1] < NodeValueInfoTable[pCurIsoPointInfo.D1, pCurIsoPointInfo.D2].YPos)
                            {
                                pGridDataNodeValueInfo = new GridDataNodeValueInfo(//XPos 
                                    (double)rows[i][0],
                                    //YPos
                                    (double)rows[i][1],
                                    val,
                                    (int)rows[i][4],
                                    (int)rows[i][5],
                                    (int)rows[i][6]);
                                rows[i][3] = 0;
                                return pGridDataNodeValueInfo;
                            }
                        }
                    }
                    else
                    {
                        for (int i = 0; i < rows.Length; i++)
                        {
                            // This mirrors the upper case, with the far vertical edge at node X
                            // plus GridSpace and a Y below the node.
                            if (Math.Abs((double)rows[i][0] - NodeValueInfoTable[pCurIsoPointInfo.D1, pCurIsoPointInfo.D2].XPos - GridSpace) < 0.0001 && (double)rows[i][1] < NodeValueInfoTable[pCurIsoPointInfo.D1, pCurIsoPointInfo.D2].YPos)
                            {
                                pGridDataNodeValueInfo = new GridDataNodeValueInfo(//XPos 
                                    (double)rows[i][0],
                                    //YPos
                                    (double)rows[i][1],
                                    val,
                                    (int)rows[i][4],
                                    (int)rows[i][5],
                                    (int)rows[i][6]);
                                rows[i][3] = 0;
                                return pGridDataNodeValueInfo;
                            }
                        }
                    }
                }
            }
            // Null here ends the current walk direction.
            return pGridDataNodeValueInfo;
        }
        /// <summary>
        /// 判断等值线是否闭合
        /// </summary>
        /// <param name="FromPoint"></param>
        /// <param name="ToPoint"></param>
        /// <param name="GridSpace"></param>
        /// <returns></returns>
        private bool IsIsoLineClosed(GridDataNodeValueInfo FromPoint, GridDataNodeValueInfo ToPoint, double GridSpace)
        {
            // Both end points must be within about one GridSpace of each other in X and in Y;
            // GridSpace is used for Y as well. For example, with GridSpace 10, points (20,30) and
            // (12,25) give 7.9999 and 4.9999, so the result is true. Points (20,30) and (5,30)
            // give 14.9999, so the result is false.
            if (Math.Abs(FromPoint.XPos - ToPoint.XPos - 0.0001) <= GridSpace && Math.Abs(FromPoint.YPos - ToPoint.YPos - 0.0001) <= GridSpace)
            {
                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// 获取网格点的值
        /// </summary>
        /// <param name="CurGridDataNodeValueInfo">当前网格点</param>
        /// <param name="IsAdd">是否是加上中心点与节点的坐标的偏移量</param>
        /// <param name="IsVert">垂直轴上的还是水平轴上的点</param>
        /// <returns></returns>
        private double GetGridCenterValue(GridDataNodeValueInfo CurGridDataNodeValueInfo, bool IsAdd, bool IsVert)
        {
            // Builds a point half a cell away from node (D1,D2). With IsVert set, IsAdd chooses
            // +GridSpace/2 or -GridSpace/2 in X and Y is always +GridSpacePlus/2. Without IsVert,
            // X is always +GridSpace/2 and IsAdd chooses the sign of the Y offset. For example,
            // node (100,200), GridSpace 10, GridSpacePlus 8, IsVert true and IsAdd false give
            // (95,204).
            double xPos = 0;
            double yPos = 0;
            if (IsVert == true)
            {
                if (IsAdd == true)
                {
                    xPos = m_GridIsolineCreateInfo.NodeValueInfoTable[CurGridDataNodeValueInfo.D1, CurGridDataNodeValueInfo.D2].XPos + m_GridIsolineCreateInfo.GridSpace / 2;
                    yPos = m_GridIsolineCreateInfo.NodeValueInfoTable[CurGridDataNodeValueInfo.D1, CurGridDataNodeValueInfo.D2].YPos + m_GridIsolineCreateInfo.GridSpacePlus / 2;
                }
                else
                {
                    xPos = m_GridIsolineCreateInfo.NodeValueInfoTable[CurGridDataNodeValueInfo.D1, CurGridDataNodeValueInfo.D2].XPos - m_GridIsolineCreateInfo.GridSpace / 2;
                    yPos = m_GridIsolineCreateInfo.NodeValueInfoTable[CurGridDataNodeValueInfo.D1, CurGridDataNodeValueInfo.D2].YPos + m_GridIsolineCreateInfo.GridSpacePlus / 2;
                }
            }
            else
            {
                if (IsAdd == true)
                {
                    xPos = m_GridIsolineCreateInfo.NodeValueInfoTable[CurGridDataNodeValueInfo.D1, CurGridDataNodeValueInfo.D2].XPos + m_GridIsolineCreateInfo.GridSpace / 2;
                    yPos = m_GridIsolineCreateInfo.NodeValueInfoTable[CurGridDataNodeValueInfo.D1, CurGridDataNodeValueInfo.D2].YPos + m_GridIsolineCreateInfo.GridSpacePlus / 2;
                }
                else
                {
                    xPos = m_GridIsolineCreateInfo.NodeValueInfoTable[CurGridDataNodeValueInfo.D1, CurGridDataNodeValueInfo.D2].XPos + m_GridIsolineCreateInfo.GridSpace / 2;
                    yPos = m_GridIsolineCreateInfo.NodeValueInfoTable[CurGridDataNodeValueInfo.D1, CurGridDataNodeValueInfo.D2].YPos - m_GridIsolineCreateInfo.GridSpacePlus / 2;
                }
            }
            // The host evaluates the surface at that point, and its Value is compared against the
            // contour value by the finders.
            return m_CreateHost.CalcNodeValue(xPos, yPos).Value;
        }
    }
}
