// Stand-in for ArcObjects (ESRI.ArcGIS.DataSourcesFile): ArcGIS Engine is a Windows COM runtime that no package registry serves.
// Shapefile 工作空间：要素类按文件夹和名称保存在本进程的内存中，不写 .shp 文件。
using System.Collections.Concurrent;
using System.IO;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.DataSourcesFile
{
    /// <summary>
    /// Shapefile 工作空间工厂：文件夹即工作空间
    /// </summary>
    public class ShapefileWorkspaceFactoryClass : IWorkspaceFactory
    {
        public IWorkspace OpenFromFile(string fileName, int hWnd)
        {
            if (!Directory.Exists(fileName)) throw new DirectoryNotFoundException(fileName);
            return new ShapefileWorkspace(fileName);
        }

        public bool IsWorkspace(string fileName)
        {
            return Directory.Exists(fileName);
        }
    }

    internal class ShapefileWorkspace : IWorkspace, IFeatureWorkspace
    {
        private static readonly ConcurrentDictionary<string, FeatureClass> s_FeatureClasses = new ConcurrentDictionary<string, FeatureClass>();
        private readonly string m_Folder;

        internal ShapefileWorkspace(string Folder)
        {
            m_Folder = Folder;
        }

        public IFeatureClass CreateFeatureClass(string Name, IFields Fields, UID CLSID, UID EXTCLSID, esriFeatureType FeatureType, string ShapeFieldName, string ConfigKeyword)
        {
            FeatureClass pFeatureClass = new FeatureClass((FieldsClass)Fields);
            // An existing name is silently replaced here, whereas ArcObjects refuses to create a
            // feature class whose name already exists.
            s_FeatureClasses[Path.GetFullPath(Path.Combine(m_Folder, Name))] = pFeatureClass;
            return pFeatureClass;
        }

        public IFeatureClass OpenFeatureClass(string Name)
        {
            return s_FeatureClasses[Path.GetFullPath(Path.Combine(m_Folder, Name))];
        }
    }
}
