// Stand-in for ArcObjects (ESRI.ArcGIS.Geodatabase): ArcGIS Engine is a Windows COM runtime that no package registry serves.
// 要素类保存在内存中；TIN 由 NetTopologySuite 的 Delaunay 三角剖分构成。
using System;
using System.Collections.Generic;
using System.Linq;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Geodatabase
{
    public enum esriFieldType
    {
        esriFieldTypeDouble = 3,
        esriFieldTypeOID = 6,
        esriFieldTypeGeometry = 7,
    }

    public enum esriFeatureType
    {
        esriFTSimple = 1,
    }

    public enum esriTinSurfaceType
    {
        esriTinMassPoint,
    }

    public interface IGeoDataset
    {
    }

    public interface IQueryFilter
    {
    }

    public interface IWorkspace
    {
    }

    public interface IRaster
    {
    }

    public interface IRasterDataset
    {
    }

    public interface ITin
    {
    }

    public interface IWorkspaceFactory
    {
        IWorkspace OpenFromFile(string fileName, int hWnd);
        bool IsWorkspace(string fileName);
    }

    public interface IFeatureWorkspace
    {
        IFeatureClass CreateFeatureClass(string Name, IFields Fields, UID CLSID, UID EXTCLSID, esriFeatureType FeatureType, string ShapeFieldName, string ConfigKeyword);
        IFeatureClass OpenFeatureClass(string Name);
    }

    public interface ISaveAs
    {
        void SaveAs(string fileName, IWorkspace workspace, string format);
    }

    public interface IGeometryDef
    {
    }

    public interface IGeometryDefEdit : IGeometryDef
    {
        bool HasM_2 { set; }
        bool HasZ_2 { set; }
        esriGeometryType GeometryType_2 { set; }
        ISpatialReference SpatialReference_2 { set; }
    }

    public interface IField
    {
        string Name { get; }
    }

    public interface IFieldEdit : IField
    {
        string Name_2 { set; }
        string AliasName_2 { set; }
        esriFieldType Type_2 { set; }
        IGeometryDef GeometryDef_2 { set; }
    }

    public interface IFields
    {
        IField get_Field(int Index);
        int FindField(string Name);
    }

    public interface IFieldsEdit
    {
        void AddField(IField Field);
    }

    public interface IFeature
    {
        IGeometry Shape { get; set; }
        IGeometry ShapeCopy { get; }
        object get_Value(int Index);
        void set_Value(int Index, object Value);
        void Store();
    }

    public interface IFeatureCursor
    {
        IFeature NextFeature();
    }

    public interface IFeatureClass
    {
        IFields Fields { get; }
        IFeature CreateFeature();
        IFeatureCursor Search(IQueryFilter filter, bool Recycling);
    }

    public interface ITinEdit
    {
        void InitNew(IEnvelope pExtent);
        void AddFromFeatureClass(IFeatureClass pFeatureClass, IQueryFilter pFilter, IField pHeightField, IField pTagValueField, esriTinSurfaceType Type, ref object pbUseShapeZ);
    }

    public interface ISurface
    {
        void Contour(double referenceContourHeight, double interval, IFeatureClass pFeatureClass, string FieldName, int digitsAfterDecimalPoint);
    }

    /// <summary>
    /// 几何定义
    /// </summary>
    public class GeometryDefClass : IGeometryDefEdit
    {
        public bool HasM_2 { get; set; }
        public bool HasZ_2 { get; set; }
        public esriGeometryType GeometryType_2 { get; set; }
        public ISpatialReference SpatialReference_2 { get; set; }
    }

    /// <summary>
    /// 字段
    /// </summary>
    public class FieldClass : IFieldEdit
    {
        public string Name { get; private set; }
        public string Name_2 { set { Name = value; } }
        public string AliasName_2 { get; set; }
        public esriFieldType Type_2 { get; set; }
        public IGeometryDef GeometryDef_2 { get; set; }
    }

    /// <summary>
    /// 字段集合
    /// </summary>
    public class FieldsClass : IFields, IFieldsEdit
    {
        private readonly List<IField> m_Fields = new List<IField>();

        internal int FieldCount
        {
            get { return m_Fields.Count; }
        }

        public IField get_Field(int Index)
        {
            return m_Fields[Index];
        }

        public int FindField(string Name)
        {
            return m_Fields.FindIndex(pField => string.Equals(pField.Name, Name, StringComparison.OrdinalIgnoreCase));
        }

        public void AddField(IField Field)
        {
            m_Fields.Add(Field);
        }
    }

    /// <summary>
    /// 内存中的要素类
    /// </summary>
    internal class FeatureClass : IFeatureClass, IGeoDataset
    {
        private readonly FieldsClass m_pFields;
        private readonly List<Feature> m_Features = new List<Feature>();

        internal FeatureClass(FieldsClass pFields)
        {
            m_pFields = pFields;
        }

        public IFields Fields
        {
            get { return m_pFields; }
        }

        public IFeature CreateFeature()
        {
            return new Feature(this, m_pFields.FieldCount);
        }

        public IFeatureCursor Search(IQueryFilter filter, bool Recycling)
        {
            // The filter is ignored and every stored feature is returned; ArcObjects returns only
            // those the filter selects.
            return new FeatureCursor(m_Features.ToList());
        }

        internal void Add(Feature pFeature)
        {
            m_Features.Add(pFeature);
        }

        /// <summary>
        /// 点要素的坐标和某一字段的值
        /// </summary>
        internal IEnumerable<double[]> PointValues(string FieldName)
        {
            int Index = m_pFields.FindField(FieldName);
            foreach (Feature pFeature in m_Features)
            {
                IPoint pPoint = (IPoint)pFeature.Shape;
                yield return new[] { pPoint.X, pPoint.Y, Convert.ToDouble(pFeature.get_Value(Index)) };
            }
        }
    }

    internal class Feature : IFeature
    {
        private readonly FeatureClass m_pClass;
        private readonly object[] m_Values;
        private bool m_IsStored = false;

        internal Feature(FeatureClass pClass, int FieldCount)
        {
            m_pClass = pClass;
            m_Values = new object[FieldCount];
        }

        public IGeometry Shape { get; set; }

        /// <summary>
        /// 形状的副本（要素类只保存点和折线）
        /// </summary>
        public IGeometry ShapeCopy
        {
            // Anything other than a polyline comes back as the same instance, not a copy, unlike
            // ArcObjects, whose ShapeCopy returns a clone.
            get { return Shape is PolylineClass ? ((PolylineClass)Shape).Copy() : Shape; }
        }

        public object get_Value(int Index)
        {
            // An unset value is null here, where ArcObjects gives DBNull for a null field.
            return m_Values[Index];
        }

        public void set_Value(int Index, object Value)
        {
            m_Values[Index] = Value;
        }

        /// <summary>
        /// 第一次保存时加入要素类
        /// </summary>
        public void Store()
        {
            if (!m_IsStored) m_pClass.Add(this);
            m_IsStored = true;
        }
    }

    internal class FeatureCursor : IFeatureCursor
    {
        private readonly Queue<Feature> m_Features;

        internal FeatureCursor(IEnumerable<Feature> Features)
        {
            m_Features = new Queue<Feature>(Features);
        }

        public IFeature NextFeature()
        {
            return m_Features.Count > 0 ? m_Features.Dequeue() : null;
        }
    }

    /// <summary>
    /// 不规则三角网：结点来自点要素，三角形由 Delaunay 三角剖分得到
    /// </summary>
    public class TinClass : ITin, ITinEdit, ISurface
    {
        private readonly List<double[]> m_Nodes = new List<double[]>();

        public void InitNew(IEnvelope pExtent)
        {
            // The extent is ignored and only the node list is cleared, whereas ArcObjects uses it
            // as the new TIN's extent.
            m_Nodes.Clear();
        }

        /// <summary>
        /// 加入要素类的点（高程取高程字段）
        /// </summary>
        public void AddFromFeatureClass(IFeatureClass pFeatureClass, IQueryFilter pFilter, IField pHeightField, IField pTagValueField, esriTinSurfaceType Type, ref object pbUseShapeZ)
        {
            // The filter, tag field, surface type and use-shape-Z flag are ignored. Heights always
            // come from the height field, even where ArcObjects would take the shape's Z.
            m_Nodes.AddRange(((FeatureClass)pFeatureClass).PointValues(pHeightField.Name));
        }

        /// <summary>
        /// 按基准高程和间隔生成等值线，写入折线要素类
        /// </summary>
        public void Contour(double referenceContourHeight, double interval, IFeatureClass pFeatureClass, string FieldName, int digitsAfterDecimalPoint)
        {
            List<double[]> Triangles = TriangleSurface.Triangulate(m_Nodes);
            if (Triangles.Count == 0) return;
            int Index = pFeatureClass.Fields.FindField(FieldName);
            foreach (double Level in TriangleSurface.Levels(m_Nodes.Min(Node => Node[2]), m_Nodes.Max(Node => Node[2]), referenceContourHeight, interval))
            {
                foreach (PolylineClass pLine in TriangleSurface.Trace(Triangles, Level))
                {
                    IFeature pFeature = pFeatureClass.CreateFeature();
                    pFeature.Shape = pLine;
                    pFeature.set_Value(Index, Math.Round(Level, digitsAfterDecimalPoint));
                    pFeature.Store();
                }
            }
        }
    }
}
