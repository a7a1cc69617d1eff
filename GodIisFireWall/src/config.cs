/*
 * Describes and loads the firewall's settings: a data set Config with one table Basic of three
 * columns, read from XML. Initialize reads the first row by column position, so the order here
 * (seconds, refresh count, extension list) must stay the same. A missing or unreadable file leaves
 * ConfigDataSet null, which is how callers detect failure.
 */
using System;
using System.IO;
using System.Data;

namespace anticcfirewall
{
    public class Config
    {
        private string configfilepath;

        public DataSet ConfigDataSet = new DataSet("Config");

        public Config()
        {
            #region 构架数据结构
            //包含的行构架
            DataTable[] ConfigDataTableSet = new DataTable[1];
            //行结构
            ConfigDataTableSet[0] = new DataTable("Basic");
            //列结构
            DataColumn[] ConfigColumnsSet = new DataColumn[3];
            //列标签
            ConfigColumnsSet[0] = new DataColumn("AntiCCSecond", System.Type.GetType("System.Int32"));
            //列标签
            ConfigColumnsSet[1] = new DataColumn("AntiCCRefresh", System.Type.GetType("System.Int32"));
            //列标签
            ConfigColumnsSet[2] = new DataColumn("AntiCCPostfix", System.Type.GetType("System.String"));
            //基础行中添加列
            ConfigDataTableSet[0].Columns.AddRange(ConfigColumnsSet);
            //添加构架行
            ConfigDataSet.Tables.AddRange(ConfigDataTableSet);
            #endregion
            //释放资源
            for (int i = 0; i < ConfigDataTableSet.Length; i++)
            {
                ConfigDataTableSet[i].Dispose();
            }
            for (int i = 0; i < ConfigColumnsSet.Length; i++)
            {
                ConfigColumnsSet[i].Dispose();
            }
        }

        /// <summary>
        /// Builds the empty schema first, then loads the file into it.
        /// </summary>
        public Config(string ConfigFilePath) : this()
        {
            ReadConfigFile(ConfigFilePath);
        }

        public void ReadConfigFile(string ConfigFilePath)
        {
            //读取配置数据XML文档
            try
            {
                configfilepath = System.IO.Path.GetFullPath(ConfigFilePath);
                if (System.IO.File.Exists(configfilepath))
                {
                    // IgnoreSchema keeps the columns built above, so XML data that does not fit
                    // them is dropped.
                    ConfigDataSet.ReadXml(configfilepath, XmlReadMode.IgnoreSchema);
                }
                else
                {
                    throw new Exception("配置文件不存在");
                }
            }
            catch
            {
                // Dispose() below checks for null, so it is still safe to call after this.
                ConfigDataSet.Dispose();
                ConfigDataSet = null;
            }
        }

        //释放资源
        public void Dispose()
        {
            {
                if (ConfigDataSet != null)
                {
                    ConfigDataSet.Dispose();
                }
            }
        }
    }
}
