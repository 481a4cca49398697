// Stand-in for ArcObjects (ESRI.ArcGIS.esriSystem): ArcGIS Engine is a Windows COM runtime that no package registry serves.
// ExtensionManagerClass stands in for the licence server: it always refuses (no extension licence is ever granted).
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.esriSystem
{
    public interface UID
    {
        object Value { get; set; }
    }

    /// <summary>
    /// 组件标识
    /// </summary>
    public class UIDClass : UID
    {
        public object Value { get; set; }
    }

    public enum esriExtensionState
    {
        esriESEnabled = 1,
    }

    public interface IExtensionConfig
    {
        esriExtensionState State { get; set; }
    }

    public interface IExtensionManagerAdmin
    {
        void AddExtension(UID pID, ref object initializationData);
    }

    public interface IExtensionManager
    {
        object FindExtension(object nameOrID);
    }

    /// <summary>
    /// 扩展模块管理器（许可服务器替身：总是拒绝）
    /// </summary>
    public class ExtensionManagerClass : IExtensionManagerAdmin, IExtensionManager
    {
        public void AddExtension(UID pID, ref object initializationData)
        {
            throw new COMException("No licence is available for extension " + pID.Value);
        }

        public object FindExtension(object nameOrID)
        {
            return null;
        }
    }
}
