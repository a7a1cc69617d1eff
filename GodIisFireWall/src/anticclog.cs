/*
 * Keeps one day's anti-CC hit records in an in-memory DataSet and stores it as an XML file. The
 * constructor builds four tables: the single total rows AllURL and AllSite, whose hidden key
 * columns nest the detail tables URL and Site under them in the XML. Monitor reads and writes URL
 * rows through GetURLRequest and ModifURLRequest, keyed by PhysicalPath. ReadDetailLog or
 * DateChange must set the file path before Save writes anything. DateChange saves the current
 * file, then empties the URL table and switches to the new path.
 */
using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Data;

namespace anticcfirewall
{
    public class AntiCClog
    {
        /// <summary>
        /// Empty until ReadDetailLog or DateChange runs; Save does nothing while it is null or
        /// empty.
        /// </summary>
        private string anticclogfilepath;

        //统计数据XML数据集
        private DataSet AntiCCLogDataSet = new DataSet("Request");

        public AntiCClog()
        {
            #region 构架数据结构
            //基础行构架
            DataTable[] AntiCCLogDataTableSet = new DataTable[4];
            //基础列构架
            DataColumn[] AntiCCLogColumnsSet = new DataColumn[4];
            //关联构架
            DataRelation[] AntiCCLogDataRelationSet = new DataRelation[2];

            //行结构
            AntiCCLogDataTableSet[0] = new DataTable("AllURL");
            //列标签
            AntiCCLogColumnsSet[0] = new DataColumn("ALLURL_URL_ID", System.Type.GetType("System.Int32"), "0", MappingType.Hidden);
            //基础行中添加列
            AntiCCLogDataTableSet[0].Columns.Add(AntiCCLogColumnsSet[0]);
            //用于记录AntiCC总计信息的行
            AntiCCLogDataTableSet[0].Rows.Add(AntiCCLogDataTableSet[0].NewRow());

            //行结构
            AntiCCLogDataTableSet[1] = new DataTable("AllSite");
            //列标签
            AntiCCLogColumnsSet[1] = new DataColumn("ALLSITE_SITE_ID", System.Type.GetType("System.Int32"), "1", MappingType.Hidden);
            //基础行中添加列
            AntiCCLogDataTableSet[1].Columns.Add(AntiCCLogColumnsSet[1]);
            //用于记录HeadOff总计信息的行
            AntiCCLogDataTableSet[1].Rows.Add(AntiCCLogDataTableSet[1].NewRow());

            //详细行结构
            AntiCCLogDataTableSet[2] = new DataTable("URL");
            //详细列标签
            AntiCCLogColumnsSet[2] = new DataColumn("ALLURL_URL_ID", System.Type.GetType("System.Int32"));
            // Hidden, so it is not written to the XML, and defaulting to 0, the AllURL expression
            // value, which ties every new URL row to the single AllURL row.
            AntiCCLogColumnsSet[2].ColumnMapping = MappingType.Hidden;
            AntiCCLogColumnsSet[2].DefaultValue = 0;
            //基础行中添加列
            AntiCCLogDataTableSet[2].Columns.Add(AntiCCLogColumnsSet[2]);
            //详细列，URL文件路径列
            DataColumn[] AntiCCLogDetailColumnsSet = new DataColumn[8];
            // Holds Monitor's path|IP key; since it is the read-only primary key, it is set once
            // when the row is added.
            AntiCCLogDetailColumnsSet[0] = new DataColumn("PhysicalPath", System.Type.GetType("System.String"));
            AntiCCLogDetailColumnsSet[0].ColumnMapping = MappingType.Attribute;
            AntiCCLogDetailColumnsSet[0].Unique = true;
            AntiCCLogDetailColumnsSet[0].AllowDBNull = false;
            AntiCCLogDetailColumnsSet[0].ReadOnly = true;
            AntiCCLogDetailColumnsSet[1] = new DataColumn("SiteNumber", System.Type.GetType("System.Int32"));
            AntiCCLogDetailColumnsSet[2] = new DataColumn("ClientRefresh", System.Type.GetType("System.Int32"));
            AntiCCLogDetailColumnsSet[3] = new DataColumn("ClientIP", System.Type.GetType("System.String"));
            AntiCCLogDetailColumnsSet[4] = new DataColumn("Second", System.Type.GetType("System.Int32"));
            AntiCCLogDetailColumnsSet[5] = new DataColumn("ReFresh", System.Type.GetType("System.Int32"));
            AntiCCLogDetailColumnsSet[6] = new DataColumn("VisitTime", System.Type.GetType("System.DateTime"));
            AntiCCLogDetailColumnsSet[7] = new DataColumn("HeadOff", System.Type.GetType("System.Boolean"));
            //行中添加列
            AntiCCLogDataTableSet[2].Columns.AddRange(AntiCCLogDetailColumnsSet);
            // Column 0 is the hidden key, so the detail columns sit at indexes 1 to 8, which
            // AddURLRequest, ModifURLRequest and GetURLRequest use by number.
            AntiCCLogDataTableSet[2].PrimaryKey = new DataColumn[] { AntiCCLogDetailColumnsSet[0] };

            //详细行结构
            AntiCCLogDataTableSet[3] = new DataTable("Site");
            //详细列标签
            AntiCCLogColumnsSet[3] = new DataColumn("ALLSITE_SITE_ID", System.Type.GetType("System.Int32"));
            AntiCCLogColumnsSet[3].ColumnMapping = MappingType.Hidden;
            // Site follows the same pattern: a hidden key defaulting to 1, the AllSite expression
            // value.
            AntiCCLogColumnsSet[3].DefaultValue = 1;
            //基础行中添加列
            AntiCCLogDataTableSet[3].Columns.Add(AntiCCLogColumnsSet[3]);
            //详细列，URL文件路径列
            DataColumn[] AntiCCLogHeadOffCauseColumnsSet = new DataColumn[8];
            AntiCCLogHeadOffCauseColumnsSet[0] = new DataColumn("Number", System.Type.GetType("System.Int32"));
            AntiCCLogHeadOffCauseColumnsSet[0].ColumnMapping = MappingType.Attribute;
            AntiCCLogHeadOffCauseColumnsSet[0].Unique = true;
            AntiCCLogHeadOffCauseColumnsSet[0].AllowDBNull = false;
            AntiCCLogHeadOffCauseColumnsSet[0].ReadOnly = true;
            AntiCCLogHeadOffCauseColumnsSet[1] = new DataColumn("Degree", System.Type.GetType("System.Int32"));
            AntiCCLogHeadOffCauseColumnsSet[2] = new DataColumn("FlowRate", System.Type.GetType("System.Int64"));
            AntiCCLogHeadOffCauseColumnsSet[3] = new DataColumn("OverFlow", System.Type.GetType("System.Boolean"));
            AntiCCLogHeadOffCauseColumnsSet[4] = new DataColumn("HeadOff", System.Type.GetType("System.Boolean"));
            AntiCCLogHeadOffCauseColumnsSet[5] = new DataColumn("HeadOffCause", System.Type.GetType("System.Int32"));
            AntiCCLogHeadOffCauseColumnsSet[6] = new DataColumn("Log", System.Type.GetType("System.Boolean"));
            AntiCCLogHeadOffCauseColumnsSet[7] = new DataColumn("LogCause", System.Type.GetType("System.Int32"));

            //行中添加列
            AntiCCLogDataTableSet[3].Columns.AddRange(AntiCCLogHeadOffCauseColumnsSet);
            AntiCCLogDataTableSet[3].PrimaryKey = new DataColumn[] { AntiCCLogHeadOffCauseColumnsSet[0] };

            //添加构架行
            AntiCCLogDataSet.Tables.AddRange(AntiCCLogDataTableSet);
            //设置关联
            AntiCCLogDataRelationSet[0] = new DataRelation("ALLURL_URL_ID", AntiCCLogColumnsSet[0], AntiCCLogColumnsSet[2], false);
            // Nested relations write URL rows inside the AllURL element and Site rows inside
            // AllSite; createConstraints is false, so no foreign key is enforced.
            AntiCCLogDataRelationSet[0].Nested = true;
            AntiCCLogDataRelationSet[1] = new DataRelation("ALLSITE_SITE_ID", AntiCCLogColumnsSet[1], AntiCCLogColumnsSet[3], false);
            AntiCCLogDataRelationSet[1].Nested = true;

            AntiCCLogDataSet.Relations.AddRange(AntiCCLogDataRelationSet);
            #endregion
            //释放资源
            for (int i = 0; i < AntiCCLogDataTableSet.Length; i++)
            {
                AntiCCLogDataTableSet[i].Dispose();
            }
            for (int i = 0; i < AntiCCLogColumnsSet.Length; i++)
            {
                AntiCCLogColumnsSet[i].Dispose();
            }
            for (int i = 0; i < AntiCCLogDetailColumnsSet.Length; i++)
            {
                AntiCCLogDetailColumnsSet[i].Dispose();
            }
            for (int i = 0; i < AntiCCLogHeadOffCauseColumnsSet.Length; i++)
            {
                AntiCCLogHeadOffCauseColumnsSet[i].Dispose();
            }
        }

        //添加成员
        private void AddURLRequest(string PhysicalPath, int SiteNumber, int ClientRefresh, string ClientIP, int Second, int ReFresh, DateTime VisitTime, bool HeadOff)
        {
            // Index 0 keeps its default 0; values fill indexes 1 to 8 in column order. A duplicate
            // PhysicalPath would throw on Add, which ModifURLRequest avoids by searching first.
            DataRow NewRow = AntiCCLogDataSet.Tables[2].NewRow();
            NewRow[1] = PhysicalPath;
            NewRow[2] = SiteNumber;
            NewRow[3] = ClientRefresh;
            NewRow[4] = ClientIP;
            NewRow[5] = Second;
            NewRow[6] = ReFresh;
            NewRow[7] = VisitTime;
            NewRow[8] = HeadOff;
            AntiCCLogDataSet.Tables[2].Rows.Add(NewRow);
        }

        //查找成员
        private DataRow SearchURLRequest(string PhysicalPath)
        {
            // Find uses the PhysicalPath primary key and returns null when no row matches.
            return AntiCCLogDataSet.Tables[2].Rows.Find(PhysicalPath);
        }

        //CC日志打开，但不产生新日志文件
        public void ReadDetailLog(string AntiCCLogFilePath)
        {
            try
            {
                // The path is stored before the existence check, so when the file is missing, Save
                // later creates it here.
                anticclogfilepath = Path.GetFullPath(AntiCCLogFilePath);
                //检查文件是否存在，如果存在将打开日志文件
                if (File.Exists(anticclogfilepath))
                {
                    // The placeholder total rows are removed so that the AllURL and AllSite rows
                    // read from the file do not sit beside them.
                    AntiCCLogDataSet.Tables[0].Rows[0].Delete();
                    AntiCCLogDataSet.Tables[1].Rows[0].Delete();
                    AntiCCLogDataSet.ReadXml(anticclogfilepath, XmlReadMode.IgnoreSchema);
                    // The AllSite key stays 1, the Site rows' default, so the rows read from the
                    // file stay nested under it.
                    AntiCCLogDataSet.Tables[1].Columns[0].Expression = "1";
                    // Afterwards each of the two total tables keeps exactly one row: one is added
                    // if the file had none, and any beyond the first are deleted.
                    if (AntiCCLogDataSet.Tables[0].Rows.Count == 0)
                    {
                        AntiCCLogDataSet.Tables[0].Rows.Add(AntiCCLogDataSet.Tables[0].NewRow());
                    }
                    else
                    {
                        for (int i = 1; i < AntiCCLogDataSet.Tables[0].Rows.Count; i++)
                        {
                            AntiCCLogDataSet.Tables[0].Rows[i].Delete();
                        }
                    }
                    if (AntiCCLogDataSet.Tables[1].Rows.Count == 0)
                    {
                        AntiCCLogDataSet.Tables[1].Rows.Add(AntiCCLogDataSet.Tables[1].NewRow());
                    }
                    else
                    {
                        for (int i = 1; i < AntiCCLogDataSet.Tables[1].Rows.Count; i++)
                        {
                            AntiCCLogDataSet.Tables[1].Rows[i].Delete();
                        }
                    }
                }
                else
                {
                    // A missing file goes to the catch with the total rows still in place, so the
                    // log starts empty.
                    throw new Exception("AntiCCLog日志文件不存在");
                }
            }
            catch
            {
                // A damaged file fails ReadXml after the total rows were deleted; put them back.
                if (AntiCCLogDataSet.Tables[0].Rows.Count == 0)
                {
                    AntiCCLogDataSet.Tables[0].Rows.Add(AntiCCLogDataSet.Tables[0].NewRow());
                }
                if (AntiCCLogDataSet.Tables[1].Rows.Count == 0)
                {
                    AntiCCLogDataSet.Tables[1].Rows.Add(AntiCCLogDataSet.Tables[1].NewRow());
                }
            }
        }

        //日志因日期发生了变化而对日志进行了处理，
        //主要是产生新的日志文件，替换原有的日志文件
        public void DateChange(string AntiCCLogFilePath)
        {
            //存储原有的日志文件
            Save();
            //再清除日志中的记录，但留下新添加的数据
            AntiCCLogDataSet.Tables[2].Clear();
            //指定日志文件位置
            anticclogfilepath = Path.GetFullPath(AntiCCLogFilePath);
        }

        //添加已存在的
        public bool ModifURLRequest(string PhysicalPath, int SiteNumber, int ClientRefresh, string ClientIP, int Second, int ReFresh, DateTime VisitTime, bool HeadOff)
        {
            //查找是否添加过
            DataRow SearchRow;
            SearchRow = SearchURLRequest(PhysicalPath);
            if (SearchRow == null)      //没有找到相应的记录
            {
                // A new key is added with the given values and reported as a change.
                AddURLRequest(PhysicalPath, SiteNumber, ClientRefresh, ClientIP, Second, ReFresh, VisitTime, HeadOff);
                return true;
            }
            else     //修改相应的记录项目
            {
                // PhysicalPath at index 1 is read-only and stays as found; the other columns are
                // overwritten in order.
                SearchRow[2] = SiteNumber;
                SearchRow[3] = ClientRefresh;
                SearchRow[4] = ClientIP;
                SearchRow[5] = Second;
                SearchRow[6] = ReFresh;
                SearchRow[7] = VisitTime;
                SearchRow[8] = HeadOff;
            }
            //检查是否反生了变化
            if (SearchRow.RowState != DataRowState.Unchanged)
            {
                // Rows added since the last AcceptChanges also differ from Unchanged, so they
                // report true too.
                return true;
            }
            return false;
        }

        //得到成员
        public bool GetURLRequest(string PhysicalPath, out int ClientRefresh, out DateTime VisitTime, out bool HeadOff)
        {
            DataRow SearchRow;
            SearchRow = SearchURLRequest(PhysicalPath);
            if (SearchRow == null)      //没有找到相应的记录
            {
                // A missing key reports count 0, visit time now and not flagged, and returns
                // false.
                ClientRefresh = 0;
                VisitTime = DateTime.Now;
                HeadOff = false;
                return false;
            }
            // Indexes 3, 7 and 8 are ClientRefresh, VisitTime and HeadOff.
            ClientRefresh = (Int32)(SearchRow[3]);
            VisitTime = (DateTime)(SearchRow[7]);
            HeadOff = (bool)(SearchRow[8]);
            return true;
        }

        //向文件保存日志数据
        public void Save()
        {
            // Nothing is written until ReadDetailLog or DateChange has set a file path.
            if (anticclogfilepath != null && anticclogfilepath.Length > 0)
            {
                //设置数据集的内容与原有内容一致
                AntiCCLogDataSet.AcceptChanges();
                //写出文档
                try
                {
                    // FileMode.Create replaces the whole file each time; a write error is
                    // swallowed, after the changes were already accepted above.
                    FileStream AntiCCLogFile = new FileStream(anticclogfilepath, FileMode.Create);
                    XmlTextWriter XmlDataWriter = new XmlTextWriter(AntiCCLogFile, Encoding.Default);
                    XmlDataWriter.WriteStartDocument();
                    // For a file in Data\LogFiles\AntiCCLog, this relative link resolves to
                    // Data\LogStyle.
                    XmlDataWriter.WriteProcessingInstruction("xml-stylesheet", "type='text/xsl' href='../../LogStyle/AntiCCLogStyle.xsl'");
                    AntiCCLogDataSet.WriteXml(XmlDataWriter);
                    AntiCCLogFile.Close();
                }
                catch { }
            }
        }

        //释放资源
        public void Dispose()
        {
            {
                if (AntiCCLogDataSet != null)
                {
                    AntiCCLogDataSet.Dispose();
                }
            }
        }
    }
}
