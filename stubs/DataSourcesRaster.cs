// Stand-in for ArcObjects (ESRI.ArcGIS.DataSourcesRaster): ArcGIS Engine is a Windows COM runtime that no package registry serves.
// 栅格以 Esri ASCII 格网文件读写；栅格工作空间即文件夹。
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.DataSourcesRaster
{
    public interface IRasterWorkspace
    {
        IRasterDataset OpenRasterDataset(string Name);
    }

    /// <summary>
    /// 栅格工作空间工厂：文件夹即工作空间
    /// </summary>
    public class RasterWorkspaceFactoryClass : IWorkspaceFactory
    {
        public IWorkspace OpenFromFile(string fileName, int hWnd)
        {
            // No existence check is made, so any path opens, unlike ArcObjects, which fails for a
            // path that is not a workspace.
            return new RasterWorkspace(fileName);
        }

        public bool IsWorkspace(string fileName)
        {
            return Directory.Exists(fileName);
        }
    }

    internal class RasterWorkspace : IWorkspace, IRasterWorkspace
    {
        internal readonly string m_Folder;

        internal RasterWorkspace(string Folder)
        {
            m_Folder = Folder;
        }

        public IRasterDataset OpenRasterDataset(string Name)
        {
            return RasterClass.Read(Path.Combine(m_Folder, Name));
        }
    }

    /// <summary>
    /// 单波段栅格：第0行在北，无值像元为 NaN
    /// </summary>
    internal class RasterClass : IRaster, IRasterDataset, IGeoDataset, ISaveAs
    {
        private const double CNoDataValue = -9999;
        private readonly double m_XMin;
        private readonly double m_YMin;
        private readonly double m_CellSize;
        private readonly double[,] m_Values;
        private List<double[]> m_Triangles = null;

        internal RasterClass(double XMin, double YMin, double CellSize, double[,] Values)
        {
            m_XMin = XMin;
            m_YMin = YMin;
            m_CellSize = CellSize;
            m_Values = Values;
        }

        internal IEnumerable<double> ValidValues
        {
            get { return m_Values.Cast<double>().Where(v => !double.IsNaN(v)); }
        }

        /// <summary>
        /// 像元中心相连的三角形（每四个相邻像元中心分成两个三角形，含无值像元的三角形跳过）；栅格不变，只构建一次
        /// </summary>
        internal List<double[]> Triangles()
        {
            if (m_Triangles != null) return m_Triangles;
            List<double[]> Triangles = new List<double[]>();
            for (int r = 0; r + 1 < m_Values.GetLength(0); r++)
            {
                for (int c = 0; c + 1 < m_Values.GetLength(1); c++)
                {
                    double[] Triangle1 = Centre(r, c).Concat(Centre(r, c + 1)).Concat(Centre(r + 1, c)).ToArray();
                    double[] Triangle2 = Centre(r, c + 1).Concat(Centre(r + 1, c + 1)).Concat(Centre(r + 1, c)).ToArray();
                    Triangles.AddRange(new[] { Triangle1, Triangle2 }.Where(t => !t.Any(double.IsNaN)));
                }
            }
            m_Triangles = Triangles;
            return Triangles;
        }

        private double[] Centre(int Row, int Col)
        {
            return new[] { m_XMin + (Col + 0.5) * m_CellSize, m_YMin + (m_Values.GetLength(0) - Row - 0.5) * m_CellSize, m_Values[Row, Col] };
        }

        /// <summary>
        /// 以 Esri ASCII 格网文件保存到工作空间文件夹
        /// </summary>
        public void SaveAs(string fileName, IWorkspace workspace, string format)
        {
            // The format argument is ignored and the output is always an Esri ASCII grid, whereas
            // ArcObjects writes the format named, such as TIFF or GRID.
            using (StreamWriter pWriter = new StreamWriter(Path.Combine(((RasterWorkspace)workspace).m_Folder, fileName)))
            {
                pWriter.WriteLine(string.Format(CultureInfo.InvariantCulture, "ncols {0}\nnrows {1}\nxllcorner {2:R}\nyllcorner {3:R}\ncellsize {4:R}\nNODATA_value {5}",
                    m_Values.GetLength(1), m_Values.GetLength(0), m_XMin, m_YMin, m_CellSize, CNoDataValue));
                for (int r = 0; r < m_Values.GetLength(0); r++)
                    pWriter.WriteLine(string.Join(" ", Enumerable.Range(0, m_Values.GetLength(1))
                        .Select(c => (double.IsNaN(m_Values[r, c]) ? CNoDataValue : m_Values[r, c]).ToString("R", CultureInfo.InvariantCulture))));
            }
        }

        /// <summary>
        /// 读 Esri ASCII 格网文件（xllcorner/yllcorner 表头）
        /// </summary>
        internal static RasterClass Read(string FilePath)
        {
            string[] Words = File.ReadAllText(FilePath).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            Dictionary<string, double> Header = new Dictionary<string, double>(StringComparer.OrdinalIgnoreCase);
            int Index = 0;
            while (char.IsLetter(Words[Index][0]))
            {
                Header[Words[Index]] = double.Parse(Words[Index + 1], CultureInfo.InvariantCulture);
                Index += 2;
            }
            double NoData;
            if (!Header.TryGetValue("NODATA_value", out NoData)) NoData = double.NaN;
            double[,] Values = new double[(int)Header["nrows"], (int)Header["ncols"]];
            for (int r = 0; r < Values.GetLength(0); r++)
            {
                for (int c = 0; c < Values.GetLength(1); c++)
                {
                    double Value = double.Parse(Words[Index++], CultureInfo.InvariantCulture);
                    Values[r, c] = Value == NoData ? double.NaN : Value;
                }
            }
            // Headers with xllcenter/yllcenter, which the Esri ASCII format allows and ArcObjects
            // reads, fail at this lookup in this stub.
            return new RasterClass(Header["xllcorner"], Header["yllcorner"], Header["cellsize"], Values);
        }
    }
}
