/*
 * Holds the inputs for isoline creation and the node values it works from. GridIsolineCreateInfo
 * pairs a two-dimensional grid of GridDataNodeValueInfo nodes with a grid spacing and an origin
 * taken from the envelope's lower-left corner. RasterIsolineCreateInfo carries one of three
 * sources: a two-dimensional node table, a flat node list, or an existing raster layer with a flag
 * to use it. RasterIsolineProcessor reads these to choose its path. GridDataNodeValueInfo is a
 * node with position, value and validity, filled to a different degree by each constructor.
 * ICreateIsolineHost lets a caller supply values and receive drawing requests, and
 * EnumIsolineInterpolate names the interpolation choices.
 */
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Carto;

namespace IXVOTEC.TELVOZO.GGMS.IsolineBuilder
{
    /// <summary>
    /// Callback contract: the host returns a node value for any coordinate and takes point and text
    /// drawing requests in that same coordinate space.
    /// </summary>
    public interface ICreateIsolineHost
    {
        IsoNodeValueBaseInfo CalcNodeValue(Double XPos, Double YPos);
        void DrawPoint(Double X, Double Y);
        void DrawText(String text, Double XPOS, Double YPOS);
    }
    /// <summary>
    /// Grid-based creation info; the grid origin is fixed at construction from the envelope and
    /// cannot be changed afterwards.
    /// </summary>
    public class GridIsolineCreateInfo : IsolineCreateInfo
    {
        /// <summary>
        /// Holds the caller's array reference, so later edits to that array are seen here.
        /// </summary>
        private GridDataNodeValueInfo[,] m_NodeValueInfoTable = null;
        private Double m_GridSpace = 0D;
        private Double m_GridSpacePlus = 0D;
        /// <summary>
        /// Set only in the constructor, from IsoNodeEnvelope.LowerLeft; there is no setter.
        /// </summary>
        private Double m_GridStartXPos = 0D;
        private Double m_GridStartYPos = 0D;
        private Double m_SmoothMaxAllowableOffset = 0D;

        public GridIsolineCreateInfo(Double FromIsoValue,
            Double ToIsoValue,
            Double IsoValueInterval,
            IPolygon ValidBound,
            GridDataNodeValueInfo[,] NodValueInfoTable,
            Double GridSpace,
            IEnvelope IsoNodeEnvelope,
            Double SmoothMaxAllowableOffset)
            :
            base(FromIsoValue,
                ToIsoValue,
                IsoValueInterval,
                ValidBound,
                IsoNodeEnvelope)
        {
            this.m_NodeValueInfoTable = NodValueInfoTable;
            this.m_GridSpace = GridSpace;
            // A null IsoNodeEnvelope throws here, because LowerLeft is read at once.
            this.m_GridStartXPos = IsoNodeEnvelope.LowerLeft.X;
            this.m_GridStartYPos = IsoNodeEnvelope.LowerLeft.Y;
            this.m_SmoothMaxAllowableOffset = SmoothMaxAllowableOffset;
        }

        public GridDataNodeValueInfo[,] NodeValueInfoTable
        {
            get { return m_NodeValueInfoTable; }
            set { m_NodeValueInfoTable = value; }
        }
        public Double GridSpace
        {
            get { return m_GridSpace; }
            set { m_GridSpace = value; }
        }
        /// <summary>
        /// Not set by the constructor, so this stays 0 until it is assigned through the property.
        /// </summary>
        public Double GridSpacePlus
        {
            get { return m_GridSpacePlus; }
            set { m_GridSpacePlus = value; }
        }
        public Double GridStartXPos
        {
            get { return m_GridStartXPos; }
        }
        public Double GridStartYPos
        {
            get { return m_GridStartYPos; }
        }
        public Double SmoothMaxAllowableOffset
        {
            get { return m_SmoothMaxAllowableOffset; }
        }

    }
    /// <summary>
    /// RasterIsolineProcessor uses ExistRasterLayer when IsUseExistRaster is true. Otherwise it
    /// writes nodes from lstSrcIsoNodeValueBaseInfo when that list is non-null, and from
    /// NodeValueInfoTable when it is null.
    /// </summary>
    public class RasterIsolineCreateInfo : IsolineCreateInfo
    {
        /// <summary>
        /// Chains to the constructor that takes an interpolation method, passing Krige.
        /// </summary>
        public RasterIsolineCreateInfo(Double FromIsoValue,
            Double ToIsoValue,
            Double IsoValueInterval,
            IPolygon ValidBound,
            IEnvelope IsoNodeEnvelope,
            IsoNodeValueBaseInfo[,] NodValueInfoTable)
            : this (FromIsoValue,
                ToIsoValue,
                IsoValueInterval,
                ValidBound,
                IsoNodeEnvelope,
                NodValueInfoTable,
                EnumIsolineInterpolate.Krige)
        { 
        }

        private IsoNodeValueBaseInfo[,] m_NodeValueInfoTable = null;
        private Boolean m_IsUseExistRaster = false;
        private IRasterLayer m_pExistRasterLayer = null;
        /// <summary>
        /// RasterIsolineProcessor drops closed contours shorter than four times this value; with
        /// the default 0 nothing is dropped, and at 50 any closed loop under 200 is discarded.
        /// </summary>
        private Double m_SrcNodeSpace = 0D;

        /// <summary>
        /// When non-null, RasterIsolineProcessor reads nodes from this list instead of
        /// NodeValueInfoTable.
        /// </summary>
        private List<IsoNodeValueBaseInfo> m_lstSrcIsoNodeValueBaseInfo = null;
        public RasterIsolineCreateInfo(Double FromIsoValue,
            Double ToIsoValue,
            Double IsoValueInterval,
            IPolygon ValidBound,
            IEnvelope IsoNodeEnvelope,
            IsoNodeValueBaseInfo[,] NodeValueInfoTable,
            EnumIsolineInterpolate InterpolateMethod)
            :
            base(FromIsoValue,
                ToIsoValue,
                IsoValueInterval,
                ValidBound, 
                IsoNodeEnvelope, 
                InterpolateMethod)
        {
            this.m_NodeValueInfoTable = NodeValueInfoTable;
        }

        /// <summary>
        /// Existing-raster setup: chains to the five-argument constructor, so no envelope is passed
        /// and both node sources stay null; only this constructor sets the raster flag and layer.
        /// </summary>
        public RasterIsolineCreateInfo(Double FromIsoValue,
            Double ToIsoValue,
            Double IsoValueInterval,
            IPolygon ValidBound,
            Boolean IsUseExistRaster,
            IRasterLayer pExistRasterLayer)
            : this(FromIsoValue, ToIsoValue, IsoValueInterval, ValidBound, EnumIsolineInterpolate.Krige)
        {
            this.m_IsUseExistRaster = IsUseExistRaster;
            this.m_pExistRasterLayer = pExistRasterLayer;
        }

        public RasterIsolineCreateInfo(Double FromIsoValue,
            Double ToIsoValue,
            Double IsoValueInterval,
            IPolygon ValidBound,
            EnumIsolineInterpolate InterpolateMethod)
            :
base(FromIsoValue,
ToIsoValue,
IsoValueInterval,
ValidBound,
InterpolateMethod)
        { 
        }

        /// <summary>
        /// List-based setup: NodeValueInfoTable stays null, and the processor reads the list
        /// because it is non-null.
        /// </summary>
        public RasterIsolineCreateInfo(Double FromIsoValue,
            Double ToIsoValue,
            Double IsoValueInterval,
            IPolygon ValidBound,
            IEnvelope IsoNodeEnvelope,
            List<IsoNodeValueBaseInfo> lstIsoNodeValueBaseInfo)
            :
            base(FromIsoValue,
                ToIsoValue,
                IsoValueInterval,
                ValidBound,
                IsoNodeEnvelope,
                EnumIsolineInterpolate.Krige)
        {
            m_lstSrcIsoNodeValueBaseInfo = lstIsoNodeValueBaseInfo;
        }

        public IsoNodeValueBaseInfo[,] NodeValueInfoTable
        {
            get { return m_NodeValueInfoTable; }
            set { m_NodeValueInfoTable = value; }
        }
        public Boolean IsUseExistRaster
        {
            get { return m_IsUseExistRaster; }
        }
        public IRasterLayer ExistRasterLayer
        {
            get { return m_pExistRasterLayer; }
        }
        public Double SrcNodeSpace
        {
            get { return m_SrcNodeSpace; }
            set { m_SrcNodeSpace = value; }
        }

        public List<IsoNodeValueBaseInfo> lstSrcIsoNodeValueBaseInfo
        {
            get { return m_lstSrcIsoNodeValueBaseInfo; }
            set { m_lstSrcIsoNodeValueBaseInfo = value; }
        }
    }
    /// <summary>
    /// Each constructor fills a different subset of fields; anything not passed keeps its default
    /// (0, false or null). D1, D2 and AxisPos can only be set through the last constructor.
    /// </summary>
    public class GridDataNodeValueInfo : IsoNodeValueBaseInfo
    {
        private Int32 m_D1;
        private Int32 m_D2;
        private Int32 m_AxisPos;
        private IPolygon m_pPolygon;
        private Int32 m_intValue;
        //是否在有效区域内
        private Boolean m_IsWithinValidArea = false;

        public GridDataNodeValueInfo(Double XPos, Double YPos, Double Value, Boolean IsValid)
        {
            this.m_Value = Value;
            this.m_XPos = XPos;
            this.m_YPos = YPos;
            this.m_IsValid = IsValid;
        }

        public GridDataNodeValueInfo(Double XPos, Double YPos, Double Value)
        {
            this.m_Value = Value;
            this.m_XPos = XPos;
            this.m_YPos = YPos;
            this.m_IsValid = IsValid;
        }

        public GridDataNodeValueInfo(Double XPos, Double YPos, Double Value, Double Depth)
        {
            this.m_Value = Value;
            this.m_XPos = XPos;
            this.m_YPos = YPos;
            this.m_Depth = Depth;
        }

        public GridDataNodeValueInfo(Double XPos, Double YPos, Double Value, Double Depth, Boolean IsValid, Boolean IsWhthinValidArea)
        {
            this.m_Value = Value;
            this.m_XPos = XPos;
            this.m_YPos = YPos;
            this.m_Depth = Depth;
            this.m_IsValid = IsValid;
            this.m_IsWithinValidArea = IsWhthinValidArea;
        }

        public GridDataNodeValueInfo(Double XPos, Double YPos, Double Value, Int32 D1, Int32 D2, Int32 AxisPos)
        {
            this.m_Value = Value;
            this.m_XPos = XPos;
            this.m_YPos = YPos;
            this.m_D1 = D1;
            this.m_D2 = D2;
            this.m_AxisPos = AxisPos;
        }
        public override Double Value
        {
            get { return m_Value; }
            set { m_Value = value; }
        }
        public override Double XPos
        {
            get { return m_XPos; }
            set { m_XPos = value; }
        }
        public override Double YPos
        {
            get { return m_YPos; }
            set { m_YPos = value; }
        }
        /// <summary>
        /// Builds a new point from the stored coordinates on every read, so changing the returned
        /// point does not move the node.
        /// </summary>
        public IPoint esriPoint
        {
            get
            {
                IPoint pPnt = new PointClass();
                pPnt.PutCoords(m_XPos, m_YPos);
                return pPnt;
            }
        }
        public IPolygon esriPolygon
        {
            get { return m_pPolygon; }
            set { m_pPolygon = value; }
        }
        public Int32 intValue
        {
            get { return m_intValue; }
            set { m_intValue = value; }
        }
        public Int32 D1
        {
            get { return m_D1; }
        }
        public Int32 D2
        {
            get { return m_D2; }
        }
        public Int32 AxisPos
        {
            get { return m_AxisPos; }
        }
        public override Boolean IsValid
        {
            get { return m_IsValid; }
            set { m_IsValid = value; }
        }
        public Boolean IsWithinValidArea
        {
            get { return m_IsWithinValidArea; }
            set { m_IsWithinValidArea = value; }
        }
    }
    /// <summary>
    /// Constructors in this file that take no method argument pass Krige.
    /// </summary>
    public enum EnumIsolineInterpolate
    {
        Krige = 0,
        IDW = 1,
    }
}
