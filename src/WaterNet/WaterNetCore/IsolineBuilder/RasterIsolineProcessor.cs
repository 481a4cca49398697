/*
 * Turns node values into contour polylines grouped by level. Unless an existing raster layer is
 * requested, CreateIsoline writes every valid node into a temporary Z-aware point shapefile with
 * values scaled by 100. It then interpolates a raster from those points and saves it to a
 * temporary folder. CreateAllIsoline contours that raster, or the existing one, level by level,
 * keeps lines touching ValidBound, optionally clips them, and collects the results. The directory
 * and file-name fields are set by the create methods and read by SaveIsolinePoint and
 * DeleteTempResources, so CreateLocalShapeFile must run before SaveIsolinePoint.
 * DeleteTempResources removes the folders afterwards.
 */
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.DataSourcesRaster;
using ESRI.ArcGIS.DataSourcesFile;
using System.IO;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.GeoAnalyst;
using ESRI.ArcGIS.esriSystem;
 
namespace IXVOTEC.TELVOZO.GGMS.IsolineBuilder
{
    internal class RasterIsolineProcessor
    {
        //属性
        RasterIsolineCreateInfo m_CreateInfo = null;//结果信息

        /// <summary>
        /// Point shapefile built by CreateLocalShapeFile; DeleteTempResources clears the reference.
        /// </summary>
        IFeatureClass m_pIsolineFeatClass = null;//更新点集临时内存文件
        
        /// <summary>
        /// Raster that gets contoured: built by CreateIsolineRaster, taken from the existing layer,
        /// or passed to the second constructor.
        /// </summary>
        IRaster m_pIsolineRaster = null;//返回的栅格
        ISpatialReference m_pSdeSR = null;//矢量空间参考系
        
        //点集文件
        private const string CShapeFileDir = @"Temp\Shape\";
        private const string CObjectIDFieldName = "OBJECTID";
        private const string CShapeFieldName = "SHAPE";
        private const string CDepthFieldName = "DEPTH";

        //影像文件
        private const string CRasterFileDir = @"Temp\Raster\";
        /// <summary>
        /// Node values are multiplied by this before they are stored, and contour levels are scaled
        /// the same way to match: a depth of 1.25 is stored as 125 and contoured at 125.
        /// </summary>
        private const int CMagnifyValue = 100;

        //临时文件
        String m_PointShapeFileDir = String.Empty;
        String m_PointShapeFileName = String.Empty;
        String m_RasterFileDir = String.Empty;
        String m_RasterFileName = String.Empty;

        //构造域
        internal RasterIsolineProcessor(RasterIsolineCreateInfo CreateInfo)
        {
            m_CreateInfo = CreateInfo;
        }

        /// <summary>
        /// Wraps a raster already produced. The create info is built without an envelope or node
        /// data, and m_pIsolineRaster is preset to the given raster.
        /// </summary>
        internal RasterIsolineProcessor(IRaster pResultRaster, 
            double FromIsoValue, 
            double ToIsoValue, 
            double IsoValueInterval, 
            IPolygon pValidBound, 
            ISpatialReference pSdeSpatialReference)
        {
            m_pIsolineRaster = pResultRaster;
            m_pSdeSR = pSdeSpatialReference;
            m_CreateInfo = new RasterIsolineCreateInfo(FromIsoValue, 
                ToIsoValue, 
                IsoValueInterval, 
                pValidBound, 
                EnumIsolineInterpolate.Krige);
        }
        /// <summary>
        /// Returns contour lines keyed by level. IsNeedClip decides whether lines are cut to
        /// ValidBound or kept whole once they touch it.
        /// </summary>
        public SortedList<double, List<IsolineResultInfo>> CreateIsoline(Boolean IsNeedClip)
        {
            try
            {
                //是否使用存在的影像层
                if (!m_CreateInfo.IsUseExistRaster)
                {
                    //创建独立临时点集文件
                    m_pIsolineFeatClass = CreateLocalShapeFile(m_CreateInfo.PointLayerSpatialRefrence);
                    //保存等值线点集
                    SaveIsolinePoint();

                    //创建Raster等值面
                    m_pIsolineRaster = CreateIsolineRaster(m_pIsolineFeatClass);
                }
                else
                {
                    // Raster values here are used unscaled; CreateAllIsoline then contours at the
                    // plain level rather than level × 100.
                    m_pIsolineRaster = m_CreateInfo.ExistRasterLayer.Raster;
                }
    
                //提取等值线
                SortedList<double, List<IsolineResultInfo>> lstIsoInfo = CreateAllIsoline(m_pIsolineRaster, IsNeedClip);
                return lstIsoInfo;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        //创建临时文件点集
        private IFeatureClass CreateLocalShapeFile(ISpatialReference pSparefrence)
        {
            // Returns null with no create info, and no folder is touched.
            if (null == m_CreateInfo)
                return null;
            try
            {
                //创建文件目录
                m_PointShapeFileDir = AppDomain.CurrentDomain.BaseDirectory + CShapeFileDir;
                //删除旧的点集文件目录
                if (Directory.Exists(m_PointShapeFileDir))
                {
                    // Removes the whole folder, including any shapefile from an earlier run.
                    Directory.Delete(m_PointShapeFileDir, true);
                }
                Directory.CreateDirectory(m_PointShapeFileDir);

                // The name comes from the current time to the second in 12-hour form; the folder
                // was just emptied, so no earlier file there can clash with it.
                m_PointShapeFileName = DateTime.Now.ToString("yy-MM-dd hh-mm-ss");

                IWorkspaceFactory workspaceFactory = new ShapefileWorkspaceFactoryClass();
                IFeatureWorkspace pTempShpWorkspace = (IFeatureWorkspace)(workspaceFactory.OpenFromFile(m_PointShapeFileDir, 0));

                //设置点集图层属性
                IFields pFds = new FieldsClass();
                //  (1)ObjectID：OID字段类型
                IFieldsEdit pFdsEdit = (IFieldsEdit)pFds;
                IFieldEdit pFd = new FieldClass();
                pFd.Name_2 = CObjectIDFieldName;
                pFd.AliasName_2 = "FID";
                pFd.Type_2 = esriFieldType.esriFieldTypeOID;
                pFdsEdit.AddField(pFd);
                //  (2)Shape：空间信息属性
                IGeometryDefEdit pShpDefEdit = new GeometryDefClass();
                pShpDefEdit.HasM_2 = false;
                // Z is enabled so that each point's geometry carries the same scaled value as the
                // DEPTH field.
                pShpDefEdit.HasZ_2 = true;
                pShpDefEdit.GeometryType_2 = esriGeometryType.esriGeometryPoint;
                pShpDefEdit.SpatialReference_2 = pSparefrence;
                pFd = new FieldClass();
                pFd.Name_2 = CShapeFieldName;
                pFd.AliasName_2 = CShapeFieldName;
                pFd.Type_2 = esriFieldType.esriFieldTypeGeometry;
                pFd.GeometryDef_2 = pShpDefEdit;
                
                pFdsEdit.AddField(pFd);
                //  （3）其他字段
                pFd = new FieldClass();
                // DEPTH holds the scaled node value and is the field CreateIsolineRaster
                // interpolates from.
                pFd.Name_2 = CDepthFieldName;
                pFd.AliasName_2 = "埋深";
                pFd.Type_2 = esriFieldType.esriFieldTypeDouble;
                pFdsEdit.AddField(pFd);

                //创建临时Shape文件
                IFeatureClass pShpFeatClass = pTempShpWorkspace.CreateFeatureClass
                        (m_PointShapeFileName, //Shape文件名称
                        pFds,           //字段属性集合
                        null,           //创建类的UID,为空的时候，用默认的IFeature
                        null,           //CLSID表示的外部类
                        esriFeatureType.esriFTSimple, //简单要素
                        CShapeFieldName, //Shape字段名
                        string.Empty);  //配置字符串

                return pShpFeatClass;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        //保存等值线点集
        private Boolean SaveIsolinePoint()
        {
            if (null == m_CreateInfo)
                return false;
            try
            {
                //建立文件工作空间
                IWorkspaceFactory workspaceFactory = new ShapefileWorkspaceFactoryClass();
                // 打开特征工作空间
                IFeatureWorkspace pTempShpWorkspace = (IFeatureWorkspace)(workspaceFactory.OpenFromFile(m_PointShapeFileDir, 0));
                // 打开特征类
                IFeatureClass pTempShpFeatClass = pTempShpWorkspace.OpenFeatureClass(m_PointShapeFileName);

                //查询埋深字段
                int fieldIndex = pTempShpFeatClass.Fields.FindField(CDepthFieldName);
                //写入数据
                if (null == m_CreateInfo.lstSrcIsoNodeValueBaseInfo)
                {
                    for (int i = 0; i < m_CreateInfo.NodeValueInfoTable.GetLength(0); i++)
                    {
                        for (int j = 0; j < m_CreateInfo.NodeValueInfoTable.GetLength(1); j++)
                        {
                            IsoNodeValueBaseInfo NodeValueInfo = m_CreateInfo.NodeValueInfoTable[i, j];
                            //如果当前点无效，则不加入
                            if (NodeValueInfo.IsValid && !double.IsNaN(NodeValueInfo.Value))
                            {
                                // A value of 2.37 becomes 237 and is written to both DEPTH and the
                                // point's Z.
                                Double value = NodeValueInfo.Value * CMagnifyValue;
                                IFeature pFeature = pTempShpFeatClass.CreateFeature();
                                pFeature.set_Value(fieldIndex, value);

                                IPoint pPoint = new PointClass();
                                pPoint.PutCoords(NodeValueInfo.XPos, NodeValueInfo.YPos);
                                IZAware pZAware = pPoint as IZAware;
                                pZAware.ZAware = true;
                                pPoint.Z = value;
                                pFeature.Shape = pPoint as IGeometry;

                                // Each feature is written as soon as it is built.
                                pFeature.Store();
                            }
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < m_CreateInfo.lstSrcIsoNodeValueBaseInfo.Count; i++)
                    {
                        IsoNodeValueBaseInfo NodeValueInfo = m_CreateInfo.lstSrcIsoNodeValueBaseInfo[i];
                        //如果当前点无效，则不加入
                        if (NodeValueInfo.IsValid && !double.IsNaN(NodeValueInfo.Value))
                        {
                            Double value = NodeValueInfo.Value * CMagnifyValue;
                            IFeature pFeature = pTempShpFeatClass.CreateFeature();
                            pFeature.set_Value(fieldIndex, value);

                            IPoint pPoint = new PointClass();
                            pPoint.PutCoords(NodeValueInfo.XPos, NodeValueInfo.YPos);
                            IZAware pZAware = pPoint as IZAware;
                            pZAware.ZAware = true;
                            pPoint.Z = value;
                            pFeature.Shape = pPoint as IGeometry;

                            pFeature.Store();
                        }
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        //创建等值面
        private IRaster CreateIsolineRaster(IFeatureClass pPntFeaClass)
        {
            if (null == m_CreateInfo)
                return null;
            try
            {
                //创建栅格临时目录
                m_RasterFileDir = AppDomain.CurrentDomain.BaseDirectory + CRasterFileDir;
                // Any raster from an earlier run is deleted along with the folder.
                if (Directory.Exists(m_RasterFileDir))
                {
                    Directory.Delete(m_RasterFileDir, true);
                }
                Directory.CreateDirectory(m_RasterFileDir);
                //设置插值空间分析环境
                FunCheckSpatialAnalysisLicense();
                IInterpolationOp2 pInterpolationOp = new RasterInterpolationOpClass();
                IRasterAnalysisEnvironment pEnvironment = (IRasterAnalysisEnvironment)pInterpolationOp;
                // Cell size is a fixed value, not derived from GridSpace or SrcNodeSpace.
                object pCellsize = 39.13;
                pEnvironment.SetCellSize(esriRasterEnvSettingEnum.esriRasterEnvValue, ref pCellsize);//设置单元格大小
                //设置输出栅格数据的坐标系
                pEnvironment.OutSpatialReference = m_CreateInfo.PointLayerSpatialRefrence;
                //设置插值范围
                IEnvelope pGridEnvelope = m_CreateInfo.IsoNodeEnvelope;
                object v0 = pGridEnvelope;//空间坐标对象
                object v1 = System.Reflection.Missing.Value;
                pEnvironment.SetExtent(esriRasterEnvSettingEnum.esriRasterEnvValue, ref v0, ref v1);
                //定义输入数据
                IFeatureClassDescriptor pFeaDesc = new FeatureClassDescriptorClass();
                // The input is the point shapefile, with DEPTH (the scaled value) as the value
                // field.
                pFeaDesc.Create(pPntFeaClass, null, CDepthFieldName);
                //定制插值参数
                object radiusFixed = System.Reflection.Missing.Value;
                IRasterRadius pRasterRadius = new RasterRadiusClass();
                pRasterRadius.SetVariable(12, ref radiusFixed);//搜索点数为12

                // Natural-neighbour interpolation over the scaled points, within the extent, cell
                // size and spatial reference set above.
                IRaster pNewRaster = pInterpolationOp.NaturalNeighbor(pFeaDesc as IGeoDataset) as IRaster;
  
                //保存数据到临时栅格文件目录
                IWorkspaceFactory pWorkspaceFactory = new RasterWorkspaceFactoryClass();
                IWorkspace pWorkspace = pWorkspaceFactory.OpenFromFile(m_RasterFileDir, 0);
                // Saved in GRID format under the fixed name Raster in the temporary folder;
                // DeleteTempResources removes it.
                m_RasterFileName = "Raster";
                ((ISaveAs)pNewRaster).SaveAs(m_RasterFileName, pWorkspace, "GRID");

                return pNewRaster;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        //创建指定等值线的图层
        private SortedList<double, List<IsolineResultInfo>> CreateAllIsoline
            (IRaster pCreateRaster, Boolean IsNeedClip)
        {
            // A null raster yields this empty list.
            SortedList<double, List<IsolineResultInfo>> lstIsoResultInfos = 
                new SortedList<double, List<IsolineResultInfo>>(0);
            if (null == pCreateRaster)
                return lstIsoResultInfos;
            try
            {
                //打开影像
                ISurfaceOp pSurfaceOp = new RasterSurfaceOpClass();
                IGeoDataset pGeoDateset = pCreateRaster as IGeoDataset;
                if (null == pGeoDateset)
                {
                    return new SortedList<double, List<IsolineResultInfo>>();
                }
                // Steps from FromIsoValue to ToIsoValue inclusive, advancing by IsoValueInterval
                // through ComDoubleAdd; with bounds of -1 and 1 and an interval of 0.5, the levels
                // are -1, -0.5, 0.5 and 1.
                for (double IsoValue = m_CreateInfo.FromIsoValue;
                    IsoValue <= m_CreateInfo.ToIsoValue;
                    IsoValue = IsoValue.ComDoubleAdd(m_CreateInfo.IsoValueInterval))
                {
                    // A level of exactly 0 produces no contour and no entry in the result.
                    if (IsoValue == 0)
                        continue;
                    List<IsolineResultInfo> lstIsoResultInfo = new List<IsolineResultInfo>();
                    object obtainedValue;
                    // Matches the scaling of the raster: a built raster stores values × 100, so
                    // level 1.5 is contoured at 150, while an existing raster is contoured at 1.5.
                    if (m_CreateInfo.IsUseExistRaster)
                    {
                        obtainedValue = IsoValue;
                    }
                    else
                    {
                        obtainedValue = IsoValue * CMagnifyValue;
                    }
                    // Contour is called with obtainedValue as its base contour, so the wanted
                    // level is among the lines produced; the second argument is the fixed contour
                    // interval.
                    IGeoDataset contourDataSet = pSurfaceOp.Contour(pGeoDateset,
                        10000,
                        ref obtainedValue);
                    IFeatureClass pFeatClass = contourDataSet as IFeatureClass;
                    IFeatureCursor pCursor = pFeatClass.Search(null, false);
                    IFeature pFeature = pCursor.NextFeature();

                    //循环保存等值线
                    while (null != pFeature
                        && null != pFeature.ShapeCopy
                        && !pFeature.ShapeCopy.IsEmpty)
                    {
                        //将选择集中的要素加入结果集
                        IPolyline pCurIsoLine = pFeature.ShapeCopy as IPolyline;
                        // The spatial reference is set and the line snapped and simplified before
                        // the relational test, so the test against ValidBound runs in the same
                        // reference.
                        pCurIsoLine.SpatialReference = m_CreateInfo.PointLayerSpatialRefrence;
                        pCurIsoLine.SnapToSpatialReference();
                        ITopologicalOperator pTopoOperator = pCurIsoLine as ITopologicalOperator;
                        pTopoOperator.Simplify();
                        //判断边界情况
                        IRelationalOperator pRelaOper = pCurIsoLine as IRelationalOperator;
                        // The cursor must be advanced before continue; otherwise the same feature
                        // would be tested forever.
                        if (pRelaOper.Disjoint(m_CreateInfo.ValidBound))
                        {
                            //如果和边界分离则循环下一个
                            pFeature = pCursor.NextFeature();
                            continue;
                        }
                        //是否需要Clip
                        if (IsNeedClip)
                        {
                            //对等值线根据边界进行边界处理
                            IGeometryCollection pClipedLines = pTopoOperator.Intersect(m_CreateInfo.ValidBound, esriGeometryDimension.esriGeometry1Dimension) as IGeometryCollection;
                            for (Int32 i = 0; i < pClipedLines.GeometryCount; i++)//处理边界处理后的每个要素
                            {
                                //加入到结果集，以提供给Smooth函数操作，得出光滑曲线
                                IGeometryCollection pClipedLine = new PolylineClass();
                                IGeometry pGeometry = pClipedLines.get_Geometry(i);
                                object Before = System.Reflection.Missing.Value;
                                pClipedLine.AddGeometry(pGeometry, ref Before, ref Before);

                                IPolyline pPolyLine = pClipedLine as IPolyline;

                                //判断Polyline是否有效
                                if (null != pPolyLine && !pPolyLine.IsEmpty)
                                {
                                    //防止封闭的过小曲线出现，出现时抛弃
                                    if (pPolyLine.IsClosed && pPolyLine.Length < m_CreateInfo.SrcNodeSpace * 4)
                                    {
                                        //删除过短的曲线
                                    }
                                    else
                                    {
                                        //保存结果
                                        IZAware pZAware = pPolyLine as IZAware;
                                        pZAware.ZAware = true;
                                        IZ pZ = pPolyLine as IZ;
                                        //施加值
                                        pZ.SetConstantZ(IsoValue);

                                        if (!m_CreateInfo.IsUseExistRaster)
                                        {
                                            // Smoothing is applied only to contours from a raster
                                            // built here, not to those from an existing layer.
                                            pPolyLine.Smooth(0);
                                        }
                                        IsolineResultInfo pCurIsolineResult =
                                            new IsolineResultInfo(pPolyLine, IsoValue, true, true);
                                        lstIsoResultInfo.Add(pCurIsolineResult);


                                    }
                                }
                            }
                        }
                        else //不需要Clip
                        {
                            if (null != pCurIsoLine && !pCurIsoLine.IsEmpty)
                            {
                                //防止封闭的过小曲线出现，出现时抛弃
                                if (pCurIsoLine.IsClosed && pCurIsoLine.Length < m_CreateInfo.SrcNodeSpace * 4)
                                {
                                    //删除过短的曲线
                                }
                                else
                                {
                                    //保存结果
                                    IZAware pZAware = pCurIsoLine as IZAware;
                                    pZAware.ZAware = true;
                                    IZ pZ = pCurIsoLine as IZ;
                                    //施加值
                                    pZ.SetConstantZ(IsoValue);
                                    if (!m_CreateInfo.IsUseExistRaster)
                                    {
                                        pCurIsoLine.Smooth(0);
                                    }
                                    IsolineResultInfo pCurIsolineResult =
                                        new IsolineResultInfo(pCurIsoLine, IsoValue, true, false);
                                    lstIsoResultInfo.Add(pCurIsolineResult);

                                }
                            }
                        }
                        pFeature = pCursor.NextFeature();
                    }
                    // Each level is added even when its list is empty; SortedList.Add throws if
                    // the same level key comes up twice.
                    lstIsoResultInfos.Add(IsoValue, lstIsoResultInfo);
                }
                return lstIsoResultInfos;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// Returns null when the path is not a raster workspace or when opening fails.
        /// </summary>
        private IRasterDataset FunGetRasterDataSet(String strPath, String strRasterName)
        {
            try
            {
                IWorkspaceFactory pRasterWPFactory = new RasterWorkspaceFactoryClass();
                if (pRasterWPFactory.IsWorkspace(strPath))
                {
                    IRasterWorkspace pRasWorkspace = (IRasterWorkspace)(pRasterWPFactory.OpenFromFile(strPath, 0));
                    ESRI.ArcGIS.Geodatabase.IRasterDataset pRasterSet = pRasWorkspace.OpenRasterDataset(strRasterName);
                    return pRasterSet;
                }
                return null;
            }
            catch
            {
                return null;
            }

        }
        /// <summary>
        /// Registers the Spatial Analyst extension by its UID and sets it to enabled; any failure
        /// is ignored.
        /// </summary>
        private void FunCheckSpatialAnalysisLicense()
        {
            try
            {
                UID pUID = new UIDClass();
                IExtensionManagerAdmin pExManagerAdmin = new ExtensionManagerClass();
                object obj = new object();

                pUID.Value = "esriGeoAnalyst.SAExtension.1";
                pExManagerAdmin.AddExtension(pUID, ref obj);

                IExtensionManager pExManage = pExManagerAdmin as IExtensionManager;

                IExtensionConfig pExConfig = pExManage.FindExtension(pUID) as IExtensionConfig;
                pExConfig.State = esriExtensionState.esriESEnabled;
            }
            catch (Exception)
            {

            }
        }
        
        //删除等值线创建过程中产生的临时资料
        internal void DeleteTempResources()
        {
            try
            {
                m_pIsolineFeatClass = null;
                if (Directory.Exists(m_PointShapeFileDir))
                    Directory.Delete(m_PointShapeFileDir, true);
                m_pIsolineRaster = null;
                if (Directory.Exists(m_RasterFileDir))
                    Directory.Delete(m_RasterFileDir, true);
            }
            catch (Exception e)
            {
                throw e;
            }
        }
    }
}
