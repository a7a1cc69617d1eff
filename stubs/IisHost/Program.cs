// 替身：IIS 6 和它的 ISAPI 筛选器。这里没有 IIS：本程序从替身元数据库中读取筛选器 anticc，
// 像 IIS 筛选器那样创建 DalveRa.DataProcessing，Initialize 一次，每个请求 Monitor，最后 Dispose。
// 标准输入每行一个请求：SiteNumber、PhysicalPath、HttpUrl、REMOTE_ADDR、SERVER_NAME，以制表符分隔。
// 每个请求输出一行：被阻止时为 403、阻止原因和 URL，否则为 200 和 URL；
// 并像 IIS 那样以 W3C 扩展格式追加到 <LogFileDirectory>\W3SVC<网站>\ex<yyMMdd>.log。
using System;
using System.IO;
using System.Text;
using System.DirectoryServices;
using anticcfirewall;

namespace IisHost
{
	class Program
	{
		static void Main()
		{
			Console.OutputEncoding=new UTF8Encoding(false);
			_DataProcessing filter=null;
			DirectoryEntry filters=new DirectoryEntry("IIS://localhost/W3SVC/Filters");
			string loadOrder=","+Convert.ToString(filters.Properties["FilterLoadOrder"].Value).Replace(" ","")+",";
			foreach(DirectoryEntry child in filters.Children)
			{
				if(loadOrder.IndexOf(",anticc,")==-1 || child.Name!="anticc" || child.SchemaClassName!="IIsFilter")
				{
					continue;
				}
				string filterPath=child.Properties["FilterPath"].Value.ToString();
				// IIS loads the DLL named by FilterPath; this host never loads it and only passes
				// the path to Initialize.
				filter=new DataProcessing();
				if(!filter.Initialize(filterPath))
				{
					Console.WriteLine("筛选器 anticc 未能加载（"+filterPath+"），请求不经过滤");
					filter=null;
				}
			}

			string line;
			while((line=Console.ReadLine())!=null)
			{
				string[] request=line.Split('\t');
				if(request.Length<5)
				{
					continue;
				}
				bool headOff=false;
				string page=(filter==null)?"":filter.Monitor(request[0],request[1],request[2],request[3],request[4],out headOff);
				if(headOff)
				{
					//阻止页面中 [阻止原因] 的位置
					int start=page.IndexOf("<strong>原因:</strong><b>")+"<strong>原因:</strong><b>".Length;
					Console.WriteLine("403 "+page.Substring(start,page.IndexOf("</b>",start)-start)+" "+request[2]);
				}
				else
				{
					Console.WriteLine("200 "+request[2]);
				}
				Log(request[0],request[3],request[2],headOff?403:200);
			}
			if(filter!=null)
			{
				filter.Dispose();
			}
		}

		//W3C 扩展日志格式
		static void Log(string site,string clientIp,string url,int status)
		{
			DirectoryEntry server=new DirectoryEntry("IIS://localhost/W3SVC/"+site);
			string logDir=server.Properties["LogFileDirectory"].Value+"\\W3SVC"+site;
			Directory.CreateDirectory(logDir);
			DateTime now=DateTime.UtcNow;
			string logFile=logDir+"\\ex"+now.ToString("yyMMdd")+".log";
			string text=File.Exists(logFile)?"":"#Fields: date time c-ip cs-method cs-uri-stem sc-status\r\n";
			// Every entry is logged as GET, whereas IIS logs each request's real method.
			text+=now.ToString("yyyy-MM-dd HH:mm:ss")+" "+clientIp+" GET "+url.Split('?')[0]+" "+status+"\r\n";
			File.AppendAllText(logFile,text);
		}
	}
}
