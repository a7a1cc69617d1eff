/*
 * Screens each web request for a COM host. Initialize must succeed first: it loads the anti-CC
 * settings from Data\data.xml, the IP blacklist, the blocking page and one AntiCClog, which every
 * later Monitor call shares. Monitor lets a request through on an allowed client IP or an allowed
 * server name, and blocks a blacklisted IP. For paths whose extension is in the configured list,
 * it counts repeat hits per path-and-IP key in the AntiCClog and blocks a key once its stored
 * HeadOff flag is set. A non-empty return is the page to send, with HeadOff true; an empty string
 * with HeadOff false means let the request proceed. Failures caught inside these methods are
 * written to Data\Error.log along with the stage held in ProcessSign.
 */
using System;
using System.IO;
using System.Text;
using System.Data;
using System.Web;
using System.Runtime.InteropServices;

namespace anticcfirewall
{
    /// <summary>
    /// Exposed to COM under the ProgId above with an IDispatch-only class interface, so late-bound
    /// callers reach Initialize, Monitor and Dispose by name through _DataProcessing.
    /// </summary>
    [ProgId("DalveRa.DataProcessing")]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class DataProcessing : _DataProcessing
    {
        //应用程序所在路径
        private string AppPath;
        //阻止页面
        private string HeadOffPage;
        //防止CC攻击日志文件对象
        private AntiCClog AntiCCLogFile;
        //当天日期
        private DateTime Today;
        //防CC攻击参数
        private int AntiCCSecond;
        /// <summary>
        /// AntiCCSecond is a window in milliseconds, since Monitor compares it with
        /// TotalMilliseconds. AntiCCRefresh is the hit count at which a key gets flagged.
        /// </summary>
        private int AntiCCRefresh;
        /// <summary>
        /// Lower-case extension list in which each entry ends in '|', e.g. ".asp|.aspx|".
        /// </summary>
        private string AntiCCPostfix;
        //当前用户附加参数
        private int ClientRefresh;
        //黑名单列表
        private string IpBlackList;
        //IP允许列表
        private string IpAllowList;
        //自由域名列表
        private string FreeDomainList;

        //初始化
        public bool Initialize(string AppPath)
        {
            //进度标识
            string ProcessSign = "";
            try
            {
                //检查操作系统版本
                ProcessSign = "获取系统版本";
                // Only OS version 5.2 goes on; any other major or minor number makes Initialize
                // return false before anything is loaded.
                if ((Environment.OSVersion.Version.Major == 5) && (Environment.OSVersion.Version.Minor == 2))
                {
                    ;
                }
                else
                {
                    return false;
                }

                //启动时初始化
                ProcessSign = "打开配置文件";
                //应用程序所在路径
                this.AppPath = AppPath.Substring(0, AppPath.LastIndexOf('\\'));
                //配置数据File
                Config ConfigData = new Config(this.AppPath + "\\Data\\data.xml");
                // By now the argument has been cut at its last backslash, so C:\fw\fw.dll gives
                // the folder C:\fw that all Data paths build on. Config nulls its data set when
                // data.xml is missing or fails to load.
                if (ConfigData.ConfigDataSet == null)
                {
                    return false;
                }
                ProcessSign = "读取配置文件";
                DataTable ConfigTable = ConfigData.ConfigDataSet.Tables[0];
                // Only the first row of the first table is read; a table with no rows throws here,
                // and Initialize returns false with this stage logged.
                object[] ConfigRow = ConfigTable.Rows[0].ItemArray;
                //防CC攻击参数
                AntiCCSecond = (Int32)ConfigRow[0];
                AntiCCRefresh = (Int32)ConfigRow[1];
                // The trailing '|' makes every entry end in '|', as Monitor's lookup key does, so
                // ".ASP|.aspx" becomes ".asp|.aspx|".
                AntiCCPostfix = ((string)ConfigRow[2]) + "|";
                AntiCCPostfix = AntiCCPostfix.ToLower();
                // The three values are already copied into fields, so the configuration data set
                // can be released.
                ConfigData.Dispose();

                //IP黑名单
                if (File.Exists(this.AppPath + "\\Data\\IpBlackList.txt"))
                {
                    // The blacklist is read only here, so addresses that Monitor appends to
                    // IpBlackList.txt are not matched until Initialize runs again.
                    IpBlackList = ReadTextFile(this.AppPath + "\\Data\\IpBlackList.txt");
                    // Each CRLF-separated line becomes a '|'-separated entry; a trailing newline
                    // leaves an empty last entry, which never equals a non-empty client address.
                    IpBlackList = IpBlackList.Replace("\r\n", "|");
                }

                //创建日志文件夹
                ProcessSign = "建立日志目录";
                if (!Directory.Exists(this.AppPath + "\\Data\\LogFiles\\AntiCCLog"))
                {
                    Directory.CreateDirectory(this.AppPath + "\\Data\\LogFiles\\AntiCCLog");
                }
                //抓CC日志File
                ProcessSign = "创建AntiCCLog对象";
                // The log starts with no file path; Monitor's first call loads or sets today's
                // file.
                AntiCCLogFile = new AntiCClog();

                //阻止页面
                HeadOffPage =
@"<!DOCTYPE html PUBLIC ""-//W3C//DTD XHTML 1.0 Transitional//EN""
""http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd"">
<html xmlns=""http://www.w3.org/1999/xhtml"" lang=""gb2312"" xml:lang=""gb2312"">
<head>
    <title>示例IIS网站防火墙</title>
    <style type=""text/css"">
		<!--
		body {
			margin: 0px;
			scrollbar-base-color: #F5FBFF;
			scrollbar-arrow-color: #7AC4EA;
			font: 12px Tahoma, Verdana;
			background-color: #FFFFFF;
			color: #333333;
		}
		td {
			font: 12px Tahoma, Verdana;
		}
		a {
			text-decoration: none;
			color: #154BA0;
		}
		a:hover {
			text-decoration: underline;
		}
		.header {
			font: 12px Arial, Tahoma !important;
			font-weight: bold !important;
			font: 11px Arial, Tahoma;
			font-weight: bold;
			color: #154BA0;
			background: #C0E4F7;
			height: 30px;
			padding-left: 10px;
		}
		.header td {
			padding-left: 10px;
		}
		.header a {
			color: #154BA0;
		}
		.mainborder {
			clear: both;
			height: 8px;
			font-size: 0px;
			line-height: 0px;
			padding: 0px;
			background-color: #154BA0;
		}
		.headerline {
			font-size: 0px;
			line-height: 0px;
			padding: 0px;
			background: #F5FBFF;
		}
		.footerline div {
			background-color: #FFFFFF;
			position: relative;
			float: right;
			right: 40px;
		}

		.spaceborder {
			width: 100%;
			border: 1px solid #7AC4EA;
			padding: 1px;
			clear: both;
		}
		.maintable{
			width: 95%;
			font: 12px Tahoma, Verdana;
		}
		ul {
			font-size: 12px;
			color: #666666;
			margin-left: 12px;
		}
		li {
			margin-left: 22px;
		}
		pre {
			font-size: 12px;
			font-family: Courier, Courier New;
			font-weight: normal;
			color:#000000;
		}
		.code {
			background: #EFEFEF;
			border: 1px solid #CCCCCC;
		}
		.title {
			font-size: 16px;
			border-bottom: 1px dashed #999999;
			font-weight:bold; color:#333399;
		}
		.subtitle {
			font-size: 14px;
			font-weight: bold;
			color: #000000;
		}
		input, select, textarea {
		font: 12px Tahoma, Verdana;
		color: #333333;
		font-weight: normal;
		background-color: #F5FBFF;
		border: 1px solid #7AC4EA;
		}
		.checkbox, .radio {
		border: 0px;
		background: none;
		vertical-align: middle;
		height: 16px;
		}
		input {
		height: 21px;
		}
		.submitbutton {
		margin-top: 8px !important;
		margin-top: 6px;
		margin-bottom: 5px;
		text-align: left;
		}
		.bold {
		font-weight: bold;
		}
		.altbg1	{
		background: #F5FBFF;
		font: 12px Tahoma, Verdana;
		}
		td.altbg1 {
		border-bottom: 1px solid #BBE9FF;
		}
		.altbg2 {
		background: #FFFFFF;
		font: 12px Tahoma, Verdana;
		}
		td.altbg2 {
		border-bottom: 1px solid #BBE9FF;
		}
.STYLE1 {font-size: 14px}
.STYLE2 {font-size: 12px}
.STYLE3 {font-size: 12; font-weight: bold; color: #000000; }
.STYLE4 {font-size: 12}
		-->
		</style>
</head>
<body>
    <div class=""mainborder"">
    </div>
    <div class=""headerline"" style=""height: 6px"">
    </div>
    <center>
        <div class=""maintable"">
            <br>
            <div class=""spaceborder"">
                <table cellspacing=""0"" cellpadding=""4"" width=""100%"" align=""center"">
                    <tr>
                        <td class=""header"" colspan=""2"">
                            <div align=""left"" class=""STYLE1"">
                                示例IIS网站防火墙 提示:</div>
                        </td>
                    </tr>
                    <tr>
                        <td bgcolor=""#F8F8F8"" align=""left"">
                            <strong>原因:</strong><b>[阻止原因]</b><b><font color=""red"">停止继续访问！</font></b></td>
                        <td bgcolor=""#F8F8F8"" align=""center"">
                            &nbsp;</td>
                    </tr>
                </table>
            </div>
            <br>
            <table width=""100%"" cellpadding=""0"" cellspacing=""0"" border=""0"">
                <tr>
                    <td>
                        <div align=""left"">
                            服务器网站反黑 防挂马 访问<a href=""http://www.securitysite.example"">示例安全网</a><br />
                            示例IIS网站防火墙:防注入、防攻击、防恶意下载、非法信息监控。<br />
                            售前咨询:QQ 10000001 技术支持:QQ 10000002 10000003</div>
                    </td>
                </tr>
            </table>
        </div>
    </center>
    <tr>
        <td colspan=""3"" style=""padding: 1"">
            <table cellspacing=""0"" cellpadding=""4"" width=""100%"">
                <tr bgcolor=""#F5FBFF"">
                    <td align=""center"" class=""smalltxt"">
                        <font color=""#666666"">Copyright &copy; 2009-2012 Example Software Incorporated. All rights reserved.
                            <a href=""http://www.securitysite.example"" style=""color: #888888; text-decoration: none"">示例IIS网站防火墙</a>.</font></td>
                </tr>
                <tr style=""font-size: 0px; line-height: 0px; spacing: 0px; padding: 0px; background-color: #698CC3"">
            </table>
        </td>
    </tr>
    </table><div class=""mainborder"" style=""height: 6px"">
    </div>
</body>
</html>";

                return true;
            }
            catch (Exception err)      //异常处理
            {
                try
                {
                    // The stage names how far Initialize got; the inner catch keeps a failing log
                    // write from escaping, so the caller still gets false.
                    AppendTextToFile(this.AppPath + "\\Data\\Error.log", DateTime.Now.ToString("yyyy年MM月dd日 HH:mm:ss") + " - 初始化错误 - " + ProcessSign + " [ " + err.Message + " ]\r\n");
                }
                catch { }
                return false;
            }
        }

        //分析AspRequest并以通知IIS的方式返回神防火墙动态库是否满足输出阻止页面 IIS 通知
        public string Monitor(string SiteNumber, string PhysicalPath, string HttpUrl, string REMOTE_ADDR, string SERVER_NAME, out bool HeadOff)
        {
            //进度标识
            string ProcessSign;
            //分析通知是否满足处理请求的条件
            if((SiteNumber.Length > 0)
                && (PhysicalPath.Length > 0)
                && (HttpUrl.Length > 0)
                && (REMOTE_ADDR.Length > 0)
                && (SERVER_NAME.Length > 0)){
                HeadOff = false;
            }else{
                // Any empty argument lets the request through with no checks.
                HeadOff = false;
                return "";
            }

            ProcessSign = "";
            HttpUrl = HttpUtility.UrlDecode(HttpUrl);
            try
            {
                //检查IP允许表
                if (File.Exists(AppPath + "\\Data\\IpAllowList.txt"))
                {
                    // The allow list is re-read from disk on every call, so edits take effect
                    // without a restart; an exact string match on the client address ends all
                    // checks.
                    IpAllowList = ReadTextFile(AppPath + "\\Data\\IpAllowList.txt");
                    IpAllowList = IpAllowList.Replace("\r\n", "|");
                    ProcessSign = "检查IP允许列表";
                    string[] IpAllowArr = IpAllowList.Split('|');
                    for (int i = 0; i < IpAllowArr.Length; i++)
                    {
                        if (REMOTE_ADDR == IpAllowArr[i])
                        {
                            HeadOff = false;
                            return "";
                        }
                    }
                }
                //检查自由域名列表
                if (File.Exists(AppPath + "\\Data\\FreeDomainList.txt"))
                {
                    // The same applies to server names: an exact SERVER_NAME match skips the
                    // blacklist and anti-CC checks.
                    FreeDomainList = ReadTextFile(AppPath + "\\Data\\FreeDomainList.txt");
                    FreeDomainList = FreeDomainList.Replace("\r\n", "|");
                    ProcessSign = "检查自由域名列表";
                    string[] FreeDomainArr = FreeDomainList.Split('|');
                    for (int i = 0; i < FreeDomainArr.Length; i++)
                    {
                        if (SERVER_NAME == FreeDomainArr[i])
                        {
                            HeadOff = false;
                            return "";
                        }
                    }
                }

                //检查IP黑名单数组
                ProcessSign = "检查IP黑名单列表";
                // Matches are whole strings, so entries hold single addresses; the reason text
                // shows the matched address.
                if (!string.IsNullOrEmpty(IpBlackList))
                {
                    string[] IpArr = IpBlackList.Split('|');
                    for (int i = 0; i < IpArr.Length; i++)
                    {
                        if (REMOTE_ADDR == IpArr[i])
                        {
                            HeadOff = true;
                            return HeadOffPage.Replace("[阻止原因]", "根据管理员设置，判断您的IP存在攻击行为！IP受限,您的IP地址: " + IpArr[i]);
                        }
                    }
                }

                //检查日志文件
                ProcessSign = "更新所有日志";
                // Today starts as DateTime.MinValue, so the first call always lands here; after
                // that it runs once each time the calendar date moves forward.
                if (Today.CompareTo(DateTime.Today) < 0)       //日志不是最新的
                {
                    int Year = Today.Year;
                    //更新日志日期
                    Today = DateTime.Today;
                    string AntiCCLogFilePath = (AppPath + @"\Data\LogFiles\AntiCCLog\" + DateTime.Today.ToString("yyyyMMdd") + ".xml");
                    // Year 1 marks the first call since Initialize: the day's existing log file,
                    // if any, is loaded so counts carry over. On later date changes, the previous
                    // day's log is saved and its URL rows are emptied instead.
                    if (Year == 1)
                    {
                        AntiCCLogFile.ReadDetailLog(AntiCCLogFilePath);
                    }
                    else
                    {
                        AntiCCLogFile.DateChange(AntiCCLogFilePath);
                    }
                }
                //合法化数据
                ProcessSign = "合法化源数据";
                // A non-numeric site number throws into the catch, which lets the request pass.
                int SitesNumber = Int32.Parse(SiteNumber);

                // Drops the first four characters; a path shorter than four throws into the catch.
                PhysicalPath = PhysicalPath.Substring(4);
                HeadOff = false;
                //检查防CC攻击
                ProcessSign = "检查防CC攻击";
                if (AntiCCPostfix.Length > 0)
                {
                    bool DoAntiCC = false;
                    // The postfix starts at the last dot, which must come after the last
                    // backslash, so dots in folder names are ignored.
                    int LastPoint = PhysicalPath.LastIndexOf('.');
                    string ThePostfix = "";
                    // E.g. D:\www\a.b\Index.ASP gives ".asp|", while D:\www\a.b\readme gives no
                    // postfix.
                    if (LastPoint > PhysicalPath.LastIndexOf("\\"))
                    {
                        ThePostfix = PhysicalPath.Substring(LastPoint).ToLower() + "|";
                    }
                    // No extension ends the checks and lets the request pass; a path ending in a
                    // dot gives ".|" and goes on.
                    if (ThePostfix.Length < 2)
                    {
                        HeadOff = false;
                        return "";
                    }
                    // Because the postfix starts with '.' and both it and every entry end in '|',
                    // ".asp|" is found in ".asp|.aspx|" but ".as|" is not.
                    if (AntiCCPostfix.LastIndexOf(ThePostfix) > -1)
                    {
                        DoAntiCC = true;
                    }
                    if (DoAntiCC)
                    {
                        bool AntiCCHeadOff;
                        DateTime VisitTime;
                        // The key joins path and client IP, so each address is counted separately
                        // per file; an unseen key comes back as count 0, visit time now and not
                        // flagged.
                        AntiCCLogFile.GetURLRequest(PhysicalPath + "|" + REMOTE_ADDR, out ClientRefresh, out VisitTime, out AntiCCHeadOff);
                        // A HeadOff flag saved by an earlier request blocks this one.
                        if (AntiCCHeadOff)
                        {
                            HeadOff = true;
                            return HeadOffPage.Replace("[阻止原因]", "根据管理员设置,判断当前疑似CC攻击！");
                        }
                        // Reaching the limit sets HeadOff and appends the IP to the blacklist
                        // file, but this request still passes, since HeadOff is reset before the
                        // final return. The flag is saved with the key below, so the next request
                        // is blocked. A failed blacklist write is ignored.
                        if (ClientRefresh > AntiCCRefresh - 1)
                        {
                            HeadOff = true;
                            try
                            {
                                AppendTextToFile(AppPath + "\\Data\\IpBlackList.txt", REMOTE_ADDR + "\r\n");
                            }
                            catch { ;}
                        }
                        //访问发生者IP请求无障碍
                        TimeSpan MakeCC = DateTime.Now - VisitTime;
                        // The window runs from the stored VisitTime, which stays fixed while hits
                        // land inside it. With AntiCCSecond 3000 and AntiCCRefresh 5, a first hit
                        // stores count 0, and hits 500, 1000, 1500, 2000 and 2500 ms later raise
                        // it to 1 through 5. The next hit reads 5, which is more than 4, so the
                        // key is flagged.
                        if ((MakeCC.TotalMilliseconds < AntiCCSecond) && (MakeCC.TotalMilliseconds > 100))
                        {
                            //刷新
                            ClientRefresh = (ClientRefresh + 1);
                            AntiCCLogFile.ModifURLRequest(PhysicalPath + "|" + REMOTE_ADDR, SitesNumber, ClientRefresh, SERVER_NAME, AntiCCSecond, AntiCCRefresh, VisitTime, HeadOff);
                            // Each counted hit rewrites the whole day's log file.
                            AntiCCLogFile.Save();
                        }
                        else
                        {
                            // Outside the window, or within 100 ms of the stored time, the window
                            // restarts at now but the count is stored unchanged. Counts therefore
                            // only grow until a date change empties the URL table.
                            VisitTime = DateTime.Now;
                            AntiCCLogFile.ModifURLRequest(PhysicalPath + "|" + REMOTE_ADDR, SitesNumber, ClientRefresh, SERVER_NAME, AntiCCSecond, AntiCCRefresh, VisitTime, HeadOff);
                            AntiCCLogFile.Save();
                        }
                    }
                }

                //只监控不过滤

                //返回正常操作类型
                HeadOff = false;
                return "";
            }
            catch (Exception err)
            {
                try
                {
                    // Any runtime failure is logged with its stage, and the request is let through
                    // rather than blocked.
                    AppendTextToFile(AppPath + "\\Data\\Error.log", DateTime.Now.ToString("yyyy年MM月dd日 HH:mm:ss") + " - 运行中错误 - " + ProcessSign + " [ " + err.Message + " ]\r\n");
                }
                catch { ;}
                HeadOff = false;
                return "";
            }
        }

        //释放
        public void Dispose()
        {
            //结束时释放
            try
            {
                // Counts are already written by Save after each update, so this only releases the
                // log's data set.
                if (AntiCCLogFile != null)
                {
                    AntiCCLogFile.Dispose();
                }
            }
            catch (Exception err)
            {
                try
                {
                    AppendTextToFile(AppPath + "\\Data\\Error.log", DateTime.Now.ToString("yyyy年MM月dd日 HH:mm:ss") + " - 结束时错误 - " + "释放资源" + " [ " + err.Message + " ]\r\n");
                }
                catch { ;}
            }
        }

        //读取二进制文件
        public static byte[] ReadBinFile(string FileName)
        {
            FileStream fs;
            try
            {
                // A failure to open returns null instead of throwing; other readers may share the
                // file while it is open.
                fs = new FileStream(FileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            }
            catch
            {
                return null;
            }
            BinaryReader br = new BinaryReader(fs);
            byte[] Content = new byte[fs.Length];
            br.Read(Content, 0, Content.Length);
            //关闭文件
            br.Close();
            fs.Close();
            return Content;
        }

        //读取文本文件
        public static string ReadTextFile(string FileName)
        {
            byte[] Content = ReadBinFile(FileName);
            if (Content == null)
            {
                return "";
            }
            // Encoding.Default is the system ANSI code page on .NET Framework, so the list files
            // are read in that encoding; a file that cannot be opened reads as "".
            return Encoding.Default.GetString(Content, 0, Content.Length);
        }

        //写入文本文件
        public static bool WriteTextFile(string FileName, string Content, bool Append)
        {
            // Any failure to create or write the file comes back as false rather than an
            // exception.
            try
            {
                //写出文件
                StreamWriter TextFile = new StreamWriter(FileName, Append, Encoding.Default);
                TextFile.Write(Content);
                TextFile.Close();
                return true;
            }
            catch
            {
                return false;
            }
        }

        //重载写入文本文件
        public static bool WriteTextFile(string FileName, string Content)
        {
            // Without the flag, the text is appended.
            return WriteTextFile(FileName, Content, true);
        }

        //增加文本到文件
        public static void AppendTextToFile(string FilePath, string AppendText)
        {
            // File.AppendText creates the file if needed and writes UTF-8; unlike WriteTextFile it
            // throws on failure, so callers wrap it in try/catch.
            StreamWriter TextFile = File.AppendText(FilePath);
            TextFile.Write(AppendText);
            TextFile.Close();
        }
    }
}
