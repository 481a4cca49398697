/*
 * Turns station values into isolines with the ArcObjects 3D surface API. It writes valid stations
 * to a temporary point shapefile, builds a TIN from them using the value field as height, contours
 * the TIN into a second shapefile, then groups the contour lines by value and smooths them. Work
 * files live in Temp\Tin\ under the application base directory, which is wiped at the start of
 * every run. If a TIN is passed to the constructor, the station steps are skipped and only
 * contouring runs. Member fields carry state between the steps, so CreateIsoline's call order is
 * required.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;

using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.GeoAnalyst; 
using ESRI.ArcGIS.DataSourcesFile;

namespace IXVOTEC.TELVOZO.GGMS.IsolineBuilder
{  // 三角网等值线生成处理器
    internal class TinIsolineProcessor
    {
        //临时文件
        private const string CShapeFileDir = @"Temp\Tin\";
        private const string CPointFileName = "TinPoint";
        private const string CContourFileName = "TinContour";
        private const string CObjectIDFieldName = "OBJECTID";
        private const string CShapeFieldName = "SHAPE";
        private const string CDepthFieldName = "DEPTH";
        private const string CContourFieldName = "CONTOUR";
        /// <summary>
        /// Contour rounds values to this many decimals, and the grouping loop rounds its level the
        /// same way so that the two can be compared with ==.
        /// </summary>
        private const int CContourDigits = 6;

        /// <summary>
        /// 临时文件目录
        /// </summary>
        private String m_ShapeFileDir = AppDomain.CurrentDomain.BaseDirectory + CShapeFileDir;
        /// <summary>
        /// 站位点集临时要素类
        /// </summary>
        private IFeatureClass m_pIsolineFeatClass = null;
        /// <summary>
        /// 等值线结果信息
        /// </summary>
        private SortedList<double, List<IsolineResultInfo>> m_ResultInfo = new SortedList<double, List<IsolineResultInfo>>();
        /// <summary>
        /// 三角网等值线生成信息
        /// </summary>
        private TinIsolineCreateInfo m_CreateInfo = null;
        /// <summary>
        /// 等值线三角网
        /// </summary>
        private ITin m_pIsolineTin = null;

        /// <summary>
        /// 三角网等值线生成处理器
        /// </summary>
        internal TinIsolineProcessor(TinIsolineCreateInfo CreateInfo)
        {
            m_CreateInfo = CreateInfo;
        }
        /// <summary>
        /// 三角网等值线生成处理器
        /// </summary>
        internal TinIsolineProcessor(ITin ResultTin, double FromIsoValue, double ToIsoValue, double IsoValueInterval, IPolygon ValidBound)
        {
            // With a ready TIN no station table is needed. The four-argument info derives its
            // envelope from ValidBound and leaves the point layer spatial reference null, and the
            // contour shapefile then uses that null reference.
            m_pIsolineTin = ResultTin;
            m_CreateInfo = new TinIsolineCreateInfo(FromIsoValue, ToIsoValue, IsoValueInterval, ValidBound);
        }

        /// <summary>
        /// 生成等值线数据
        /// </summary>
        internal SortedList<double, List<IsolineResultInfo>> CreateIsoline()
        {
            //删除旧的临时文件目录
            if (Directory.Exists(m_ShapeFileDir))
            {
                // Removes shapefiles left from an earlier run, since CreateFeatureClass is called
                // with the same fixed names each time; CreateTempFeatureClass creates the folder
                // again.
                Directory.Delete(m_ShapeFileDir, true);
            }
            //没有传入三角网时，由站位数据创建
            if (null == m_pIsolineTin)
            {
                // Order matters: the point feature class must exist before stations are stored,
                // and the TIN is built from that class.
                CreateLocalShapeFile();
                SaveIsolinePoint();
                CreateIsolineTin();
            }
            CreateAllIsoline();
            SmoothIsoline();
            return m_ResultInfo;
        }

        /// <summary>
        /// 创建本地临时数据文件
        /// </summary>
        /// <returns></returns>
        private bool CreateLocalShapeFile()
        {
            m_pIsolineFeatClass = CreateTempFeatureClass(CPointFileName, esriGeometryType.esriGeometryPoint, CDepthFieldName);
            return true;
        }
        /// <summary>
        /// 在临时目录中创建要素类（OID、Shape和一个数值字段）
        /// </summary>
        /// <returns></returns>
        private IFeatureClass CreateTempFeatureClass(String FileName, esriGeometryType GeometryType, String ValueFieldName)
        {
            Directory.CreateDirectory(m_ShapeFileDir);
            IWorkspaceFactory workspaceFactory = new ShapefileWorkspaceFactoryClass();
            IFeatureWorkspace pTempShpWorkspace = (IFeatureWorkspace)(workspaceFactory.OpenFromFile(m_ShapeFileDir, 0));

            IFields pFds = new FieldsClass();
            IFieldsEdit pFdsEdit = (IFieldsEdit)pFds;
            IFieldEdit pFd = new FieldClass();
            pFd.Name_2 = CObjectIDFieldName;
            pFd.Type_2 = esriFieldType.esriFieldTypeOID;
            pFdsEdit.AddField(pFd);
            IGeometryDefEdit pShpDefEdit = new GeometryDefClass();
            pShpDefEdit.GeometryType_2 = GeometryType;
            pShpDefEdit.SpatialReference_2 = m_CreateInfo.PointLayerSpatialRefrence;
            pFd = new FieldClass();
            pFd.Name_2 = CShapeFieldName;
            pFd.Type_2 = esriFieldType.esriFieldTypeGeometry;
            pFd.GeometryDef_2 = pShpDefEdit;
            pFdsEdit.AddField(pFd);
            pFd = new FieldClass();
            pFd.Name_2 = ValueFieldName;
            pFd.Type_2 = esriFieldType.esriFieldTypeDouble;
            pFdsEdit.AddField(pFd);

            return pTempShpWorkspace.CreateFeatureClass(FileName, pFds, null, null, esriFeatureType.esriFTSimple, CShapeFieldName, string.Empty);
        }
        /// <summary>
        /// 保存站位数据
        /// </summary>
        /// <returns></returns>
        private bool SaveIsolinePoint()
        {
            // The DEPTH field receives each station's Value, not its Depth, and that field becomes
            // the TIN height below.
            int fieldIndex = m_pIsolineFeatClass.Fields.FindField(CDepthFieldName);
            // foreach over a two-dimensional array visits every element row by row; a null element
            // throws at IsValid.
            foreach (IsoNodeValueBaseInfo NodeValueInfo in m_CreateInfo.NodeValueInfoTable)
            {
                //如果当前点无效，则不加入
                if (NodeValueInfo.IsValid && !double.IsNaN(NodeValueInfo.Value))
                {
                    IFeature pFeature = m_pIsolineFeatClass.CreateFeature();
                    pFeature.set_Value(fieldIndex, NodeValueInfo.Value);
                    IPoint pPoint = new PointClass();
                    pPoint.PutCoords(NodeValueInfo.XPos, NodeValueInfo.YPos);
                    pFeature.Shape = pPoint as IGeometry;
                    pFeature.Store();
                }
            }
            return true;
        }
        /// <summary>
        /// 创建等值线TIN
        /// </summary>
        /// <returns></returns>
        private bool CreateIsolineTin()
        {
            ITinEdit pTinEdit = new TinClass();
            // The TIN extent comes from IsoNodeEnvelope, which the info either took as given or
            // derived from ValidBound.
            pTinEdit.InitNew(m_CreateInfo.IsoNodeEnvelope);
            //以埋深字段为高程
            IField pHeightField = m_pIsolineFeatClass.Fields.get_Field(m_pIsolineFeatClass.Fields.FindField(CDepthFieldName));
            object pbUseShapeZ = false;
            // The stations are added as mass points, with heights taken from the field rather than
            // from shape Z, since the stored points are plain 2D.
            pTinEdit.AddFromFeatureClass(m_pIsolineFeatClass, null, pHeightField, null, esriTinSurfaceType.esriTinMassPoint, ref pbUseShapeZ);
            m_pIsolineTin = pTinEdit as ITin;
            return true;
        }
        /// <summary>
        /// 生成所有等值线
        /// </summary>
        /// <returns></returns>
        private bool CreateAllIsoline()
        {
            //按起始值和间隔生成三角网表面的全部等值线
            IFeatureClass pContourFeatClass = CreateTempFeatureClass(CContourFileName, esriGeometryType.esriGeometryPolyline, CContourFieldName);
            ISurface pSurface = m_pIsolineTin as ISurface;
            // Contour writes levels spaced by the interval relative to FromIsoValue into the
            // CONTOUR field. Only the levels from FromIsoValue up to ToIsoValue are picked out by
            // the loop below.
            pSurface.Contour(m_CreateInfo.FromIsoValue, m_CreateInfo.IsoValueInterval, pContourFeatClass, CContourFieldName, CContourDigits);
            int fieldIndex = pContourFeatClass.Fields.FindField(CContourFieldName);

            m_ResultInfo = new SortedList<double, List<IsolineResultInfo>>();
            // Levels advance with decimal addition, so repeated steps land on exact decimals. For
            // example, From 0.1, interval 0.2 and To 1.0 give 0.1, 0.3, 0.5, 0.7 and 0.9, and then
            // 1.1 ends the loop. The interval must be positive; at 0 the level never advances.
            for (double IsoValue = m_CreateInfo.FromIsoValue;
                IsoValue <= m_CreateInfo.ToIsoValue;
                IsoValue = IsoValue.ComDoubleAdd(m_CreateInfo.IsoValueInterval))
            {
                // A level of exactly 0 gets no entry in the result.
                if (IsoValue == 0)
                    continue;
                List<IsolineResultInfo> lstIsoResultInfo = new List<IsolineResultInfo>();
                IFeatureCursor pCursor = pContourFeatClass.Search(null, false);
                IFeature pFeature = pCursor.NextFeature();
                while (null != pFeature)
                {
                    //取出当前等值的等值线
                    if (Convert.ToDouble(pFeature.get_Value(fieldIndex)) == Math.Round(IsoValue, CContourDigits))
                    {
                        // ShapeCopy gives a geometry independent of the feature, so setting Z here
                        // does not change the shapefile.
                        IPolyline pIsoLine = pFeature.ShapeCopy as IPolyline;
                        IZAware pZAware = pIsoLine as IZAware;
                        pZAware.ZAware = true;
                        IZ pZ = pIsoLine as IZ;
                        pZ.SetConstantZ(IsoValue);
                        lstIsoResultInfo.Add(new IsolineResultInfo(pIsoLine, IsoValue, true, false));
                    }
                    pFeature = pCursor.NextFeature();
                }
                // Levels strictly increase, so Add never meets a duplicate key; a level with no
                // contour still gets an empty list.
                m_ResultInfo.Add(IsoValue, lstIsoResultInfo);
            }
            return true;
        }
        /// <summary>
        /// 等值线光滑处理
        /// </summary>
        /// <returns></returns>
        private bool SmoothIsoline()
        {
            foreach (List<IsolineResultInfo> lstIsoResultInfo in m_ResultInfo.Values)
            {
                foreach (IsolineResultInfo pIsolineResult in lstIsoResultInfo)
                {
                    // Smoothing edits each polyline in place after its Z was set, and it happens
                    // before any clipping in TinIsolineCreator.
                    pIsolineResult.ResultLine.Smooth(0);
                }
            }
            return true;
        }
    }
}
