using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Cysaren.TreeSize.Model;
using Cysaren.TreeSize.Properties;

namespace Cysaren.TreeSize
{
    /// <summary>
    /// The settings that every part reads. They are kept between runs in the file
    /// TreeSize.settings beside the program, one "Name=Value" line per setting; the first use loads
    /// the defaults and then that file.
    /// </summary>
    public static class GlobalSettings
    {
        #region Fields
        private const string cFileName = "TreeSize.settings";

        private static string m_RootPath;
        private static ViewType m_SortBy;
        private static SortDirection m_SortDirection;
        private static ViewType m_DisplayViewType;
        private static UnitType m_DisplayUnitType;
        private static UnitType m_DetailsUnitType;
        private static int m_DecimalPlaces;
        private static int m_ClusterSize;
        private static bool m_FollowLinks;
        private static List<TreeSizeColumnData> m_ColumnData;
        #endregion

        #region Construction
        static GlobalSettings()
        {
            // The root of the file system: "\" on the device.
            RootPath = Path.DirectorySeparatorChar.ToString();
            LoadDefaultSettings();
            Load();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the folder that the first scan reads.
        /// </summary>
        public static string RootPath
        {
            get { return m_RootPath; }
            set { m_RootPath = value; }
        }

        /// <summary>
        /// Gets or sets the value the tree is sorted by.
        /// </summary>
        public static ViewType SortBy
        {
            get { return m_SortBy; }
            set { m_SortBy = value; }
        }

        /// <summary>
        /// Gets or sets the direction the tree is sorted in.
        /// </summary>
        public static SortDirection SortDirection
        {
            get { return m_SortDirection; }
            set { m_SortDirection = value; }
        }

        /// <summary>
        /// Gets or sets the value the node texts show.
        /// </summary>
        public static ViewType DisplayViewType
        {
            get { return m_DisplayViewType; }
            set { m_DisplayViewType = value; }
        }

        /// <summary>
        /// Gets or sets the unit of the node texts and the top files.
        /// </summary>
        public static UnitType DisplayUnitType
        {
            get { return m_DisplayUnitType; }
            set { m_DisplayUnitType = value; }
        }

        /// <summary>
        /// Gets or sets the unit of the details page.
        /// </summary>
        public static UnitType DetailsUnitType
        {
            get { return m_DetailsUnitType; }
            set { m_DetailsUnitType = value; }
        }

        /// <summary>
        /// Gets or sets the number of decimal places, 0 to 3.
        /// </summary>
        public static int DecimalPlaces
        {
            get { return m_DecimalPlaces; }
            set { m_DecimalPlaces = value; }
        }

        /// <summary>
        /// Gets or sets the bytes of one cluster; the size on disk rounds up to whole clusters.
        /// </summary>
        public static int ClusterSize
        {
            get { return m_ClusterSize; }
            set { m_ClusterSize = value; }
        }

        /// <summary>
        /// Gets or sets whether a scan follows links.
        /// </summary>
        public static bool FollowLinks
        {
            get { return m_FollowLinks; }
            set { m_FollowLinks = value; }
        }

        /// <summary>
        /// Gets the columns in their order: the details page shows a line per visible column, the
        /// top files list shows them as its columns, one of width 0 hidden.
        /// </summary>
        public static List<TreeSizeColumnData> ColumnData
        {
            get { return m_ColumnData; }
        }

        private static string FileName
        {
            get { return Path.Combine(Path.GetDirectoryName(typeof(GlobalSettings).Assembly.Location), cFileName); }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Puts back the defaults of every setting but RootPath, which nothing in the window chooses.
        /// </summary>
        public static void LoadDefaultSettings()
        {
            SortBy = ViewType.Allocated;
            SortDirection = SortDirection.Descending;
            DisplayViewType = ViewType.Size;
            DisplayUnitType = UnitType.Mixed;
            DetailsUnitType = UnitType.Mixed;
            DecimalPlaces = 1;
            ClusterSize = 4096;
            FollowLinks = false;

            m_ColumnData = new List<TreeSizeColumnData>();
            AddColumn(ViewType.Name, Resources.DetailsListHeader_Name, HorizontalAlignment.Left, 80, true);
            AddColumn(ViewType.FullPath, Resources.DetailsListHeader_FullPath, HorizontalAlignment.Left, 0, true);
            AddColumn(ViewType.Size, Resources.DetailsListHeader_Size, HorizontalAlignment.Right, 60, true);
            AddColumn(ViewType.Allocated, Resources.DetailsListHeader_SizeOnDisk, HorizontalAlignment.Right, 0, true);
            AddColumn(ViewType.Wasted, Resources.DetailsListHeader_Wasted, HorizontalAlignment.Right, 0, true);
            AddColumn(ViewType.Percent, Resources.DetailsListHeader_Percent, HorizontalAlignment.Right, 0, true);
            AddColumn(ViewType.Files, Resources.DetailsListHeader_Files, HorizontalAlignment.Right, 0, true);
            AddColumn(ViewType.Folders, Resources.DetailsListHeader_Folders, HorizontalAlignment.Right, 0, true);
            // A single file has no average size, so the column is left out.
            AddColumn(ViewType.AverageFileSize, Resources.DetailsListHeader_AverageFileSize, HorizontalAlignment.Right, 0, false);
            AddColumn(ViewType.LastAccessDate, Resources.DetailsListHeader_LastAccessDate, HorizontalAlignment.Left, 0, true);
            AddColumn(ViewType.LastChangeDate, Resources.DetailsListHeader_LastChangeDate, HorizontalAlignment.Left, 0, true);
            AddColumn(ViewType.CreationDate, Resources.DetailsListHeader_CreationDate, HorizontalAlignment.Left, 0, true);
            AddColumn(ViewType.Attributes, Resources.DetailsListHeader_Attributes, HorizontalAlignment.Left, 0, true);
            AddColumn(ViewType.DirectoryLevel, Resources.DetailsListHeader_DirectoryLevel, HorizontalAlignment.Right, 0, true);
            AddColumn(ViewType.PathWithoutName, Resources.DetailsListHeader_PathWithoutName, HorizontalAlignment.Left, 150, true);
            AddColumn(ViewType.Error, Resources.DetailsListHeader_Error, HorizontalAlignment.Left, 0, true);
        }

        /// <summary>
        /// Reads the settings file; a missing or unreadable file, or a line it cannot read, leaves
        /// the values as they are.
        /// </summary>
        public static void Load()
        {
            string[] lLines;
            try
            {
                lLines = File.ReadAllLines(FileName);
            }
            catch (Exception)
            {
                return;
            }
            foreach (string lLine in lLines)
            {
                int lIndex = lLine.IndexOf('=');
                if (lIndex > 0)
                {
                    try
                    {
                        SetValue(lLine.Substring(0, lIndex).Trim(), lLine.Substring(lIndex + 1).Trim());
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Writes the settings file.
        /// </summary>
        public static void Save()
        {
            string[] lLines = new string[]
            {
                "RootPath=" + RootPath,
                "SortBy=" + SortBy,
                "SortDirection=" + SortDirection,
                "DisplayViewType=" + DisplayViewType,
                "DisplayUnitType=" + DisplayUnitType,
                "DetailsUnitType=" + DetailsUnitType,
                "DecimalPlaces=" + DecimalPlaces.ToString(CultureInfo.InvariantCulture),
                "ClusterSize=" + ClusterSize.ToString(CultureInfo.InvariantCulture),
                "FollowLinks=" + FollowLinks
            };
            File.WriteAllLines(FileName, lLines);
        }
        #endregion

        #region Private Methods
        private static void AddColumn(ViewType pViewType, string pHeaderText, HorizontalAlignment pAlignment, int pWidth, bool pIsVisible)
        {
            m_ColumnData.Add(new TreeSizeColumnData(pViewType, pHeaderText, pAlignment, pWidth, pIsVisible));
        }

        private static void SetValue(string pName, string pValue)
        {
            switch (pName)
            {
                case "RootPath":
                    RootPath = pValue;
                    break;
                case "SortBy":
                    SortBy = (ViewType)Enum.Parse(typeof(ViewType), pValue, true);
                    break;
                case "SortDirection":
                    SortDirection = (SortDirection)Enum.Parse(typeof(SortDirection), pValue, true);
                    break;
                case "DisplayViewType":
                    DisplayViewType = (ViewType)Enum.Parse(typeof(ViewType), pValue, true);
                    break;
                case "DisplayUnitType":
                    DisplayUnitType = (UnitType)Enum.Parse(typeof(UnitType), pValue, true);
                    break;
                case "DetailsUnitType":
                    DetailsUnitType = (UnitType)Enum.Parse(typeof(UnitType), pValue, true);
                    break;
                case "DecimalPlaces":
                    DecimalPlaces = int.Parse(pValue, CultureInfo.InvariantCulture);
                    break;
                case "ClusterSize":
                    ClusterSize = int.Parse(pValue, CultureInfo.InvariantCulture);
                    break;
                case "FollowLinks":
                    FollowLinks = bool.Parse(pValue);
                    break;
            }
        }
        #endregion
    }
}
