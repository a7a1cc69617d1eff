/*
 * Exercises the request filter directly, without the window or IIS. Each test owns a temporary
 * folder whose Data subfolder holds a copy of data.xml. Because Initialize gets a DLL path in that
 * folder, the filter reads its lists and writes its day logs there. Dispose releases the filter
 * before deleting the folder.
 */
using System;
using System.IO;
using System.Threading;
using Xunit;

namespace anticcfirewall.Tests
{
	//像 IIS 筛选器那样调用 DataProcessing：Initialize 传入一个测试自己的文件夹中的 DLL 路径
	public class FilterTests : IDisposable
	{
		private readonly string dir = Path.Combine(Path.GetTempPath(), "anticc-" + Guid.NewGuid().ToString("N"));
		private _DataProcessing filter = new DataProcessing();

		public FilterTests()
		{
			Directory.CreateDirectory(Path.Combine(dir, "Data"));
			File.Copy(Window.Data("data.xml"), Path.Combine(Path.Combine(dir, "Data"), "data.xml"));
		}

		public void Dispose()
		{
			filter.Dispose();
			Directory.Delete(dir, true);
		}

		private string Data(string name)
		{
			return Path.Combine(Path.Combine(dir, "Data"), name);
		}

		private bool Initialize()
		{
			return filter.Initialize(dir + "\\GodIisFireWall.dll");
		}

		private string Request(string page, string address, string server, out bool headOff)
		{
			// The physical path keeps the \\?\ prefix; the day-log test expects it to be logged
			// without the prefix.
			return filter.Monitor("1", "\\\\?\\C:\\web\\" + page, "/" + page, address, server, out headOff);
		}

		private bool Blocked(string page, string address)
		{
			bool headOff;
			Request(page, address, "www.example.com", out headOff);
			return headOff;
		}

		[Fact]
		public void InitializeFailsWithoutDataXml()
		{
			File.Delete(Data("data.xml"));
			Assert.False(Initialize());
		}

		[Fact]
		public void AllowedAddressAndFreeDomainPass()
		{
			File.WriteAllText(Data("IpBlackList.txt"), "10.0.0.6\r\n10.0.0.7\r\n");
			File.WriteAllText(Data("IpAllowList.txt"), "10.0.0.6\r\n");
			File.WriteAllText(Data("FreeDomainList.txt"), "free.example.com\r\n");
			Assert.True(Initialize());
			bool headOff;
			Assert.Equal("", Request("index.asp", "10.0.0.6", "www.example.com", out headOff));
			Assert.False(headOff);
			Assert.Equal("", Request("index.asp", "10.0.0.7", "free.example.com", out headOff));
			Assert.False(headOff);
		}

		[Fact]
		public void BlacklistedAddressGetsTheBlockPage()
		{
			File.WriteAllText(Data("IpBlackList.txt"), "10.0.0.6\r\n10.0.0.7\r\n");
			Assert.True(Initialize());
			bool headOff;
			string page = Request("index.asp", "10.0.0.7", "www.example.com", out headOff);
			Assert.True(headOff);
			Assert.Contains("您的IP地址: 10.0.0.7", page);
			Assert.False(Blocked("index.asp", "10.0.0.8"));
		}

		//data.xml：AntiCCSecond 3000，AntiCCRefresh 2
		[Fact]
		public void RepeatsPastTheRefreshLimitBlockTheAddress()
		{
			Assert.True(Initialize());
			for (int i = 0; i < 6; i++)
			{
				Assert.False(Blocked("logo.gif", "10.0.0.9"));
				Thread.Sleep(200);
			}
			// The six logo.gif requests above and these three index.asp requests, 200 ms apart,
			// all pass and write no blacklist file.
			for (int i = 0; i < 3; i++)
			{
				Assert.False(Blocked("index.asp", "10.0.0.9"));
				Thread.Sleep(200);
			}
			Assert.False(File.Exists(Data("IpBlackList.txt")));
			Assert.False(Blocked("index.asp", "10.0.0.9"));
			Assert.Equal("10.0.0.9\r\n", File.ReadAllText(Data("IpBlackList.txt")));
			Thread.Sleep(200);
			Assert.True(Blocked("index.asp", "10.0.0.9"));
			Assert.False(Blocked("index.asp", "10.0.0.10"));
		}

		[Fact]
		public void DayLogIsWrittenAndReadBackByTheNextStart()
		{
			Assert.True(Initialize());
			for (int i = 0; i < 5; i++)
			{
				Blocked("index.asp", "10.0.0.9");
				Thread.Sleep(200);
			}
			filter.Dispose();
			string log = File.ReadAllText(Data("LogFiles/AntiCCLog/" + DateTime.Today.ToString("yyyyMMdd") + ".xml"));
			Assert.Contains("PhysicalPath=\"C:\\web\\index.asp|10.0.0.9\"", log);
			// Removing the blacklist file makes the block after the restart depend on the day log
			// read back at Initialize.
			File.Delete(Data("IpBlackList.txt"));
			// The class Dispose then releases this second filter; the first was already disposed
			// above.
			filter = new DataProcessing();
			Assert.True(Initialize());
			bool headOff;
			Assert.Contains("疑似CC攻击", Request("index.asp", "10.0.0.9", "www.example.com", out headOff));
			Assert.True(headOff);
		}

		//再次启动时读入的当天日志，网站行仍在 AllSite 之下
		[Fact]
		public void DayLogKeepsSiteRowsUnderAllSite()
		{
			string log = Data("LogFiles/AntiCCLog/" + DateTime.Today.ToString("yyyyMMdd") + ".xml");
			Directory.CreateDirectory(Path.GetDirectoryName(log));
			// A day log that already holds a Site row under AllSite must keep that structure after
			// one more request.
			File.WriteAllText(log, "<Request><AllURL /><AllSite><Site Number=\"1\"><Degree>2</Degree></Site></AllSite></Request>");
			Assert.True(Initialize());
			Blocked("index.asp", "10.0.0.9");
			Assert.Contains("<AllSite><Site Number=\"1\">", File.ReadAllText(log));
		}

		[Fact]
		public void EmptyArgumentLetsTheRequestThrough()
		{
			File.WriteAllText(Data("IpBlackList.txt"), "10.0.0.7\r\n");
			Assert.True(Initialize());
			bool headOff;
			Assert.Equal("", filter.Monitor("1", "\\\\?\\C:\\web\\index.asp", "/index.asp", "10.0.0.7", "", out headOff));
			Assert.False(headOff);
		}
	}
}
