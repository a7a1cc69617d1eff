/*
 * Tests the site-log analysis tab of the anticc window on a fixed log for site 1. Each test gets a
 * fresh window from Window.Open, which resets the program's data and writes SiteLog as the site's
 * IIS log, and the window is disposed afterwards. One test follows a flooding address from
 * analysis into the blacklist, its file and the recorded netsh IPsec commands. The other checks
 * that no analysis runs without a chosen log.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace anticcfirewall.Tests
{
	public class AnalysisTests : IDisposable
	{
		//列的顺序和 IIS 替身不同；data.xml：AntiCCSecond 3000，AntiCCRefresh 2
		private const string SiteLog =
			"#Version: 1.0\r\n" +
			"#Fields: date time s-ip cs-method cs-uri-stem c-ip sc-status\r\n" +
			"2026-12-13 08:00:00 10.0.0.100 GET /index.asp 10.0.0.1 200\r\n" +
			"2026-12-13 08:00:00 10.0.0.100 GET /index.asp 10.0.0.2 200\r\n" +
			"2026-12-13 08:00:00 10.0.0.100 GET /logo.gif 10.0.0.3 200\r\n" +
			"2026-12-13 08:00:00 10.0.0.100 GET /logo.gif 10.0.0.3 200\r\n" +
			"2026-12-13 08:00:01 10.0.0.100 GET /index.asp 10.0.0.1 200\r\n" +
			"2026-12-13 08:00:01 10.0.0.100 GET /logo.gif 10.0.0.3 200\r\n" +
			"2026-12-13 08:00:02 10.0.0.100 GET /index.asp 10.0.0.1 200\r\n" +
			"2026-12-13 08:00:02 10.0.0.100 GET /logo.gif 10.0.0.3 200\r\n" +
			"2026-12-13 08:00:03 10.0.0.100 GET /index.asp 10.0.0.2 200\r\n" +
			"2026-12-13 08:00:06 10.0.0.100 GET /index.asp 10.0.0.2 200\r\n" +
			"2026-12-13 08:00:09 10.0.0.100 GET /index.asp 10.0.0.2 200\r\n";

		private anticc form = Window.Open(SiteLog);

		public void Dispose()
		{
			form.Dispose();
		}

		[Fact]
		public void FloodingAddressIsFoundBlockedAndSentToNetsh()
		{
			ListBox found = Window.Get<ListBox>(form, "listBox_分析网站日志_恶意IP列表");
			Assert.Empty(Window.Click(form, "button_分析网站日志_开始分析"));
			Assert.Equal(new object[] { "10.0.0.1" }, found.Items.Cast<object>());
			Window.Click(form, "button_分析网站日志_保存到禁止IP");
			Assert.Equal(new object[] { "10.0.0.1" }, Window.Get<ListBox>(form, "listBox_IP黑名单_禁止IP").Items.Cast<object>());
			Assert.Equal("10.0.0.1\r\n", File.ReadAllText(Window.Data("IpBlackList.txt")));
			Assert.Equal(new[] { "成功" }, Window.Click(form, "button_分析网站日志_IPSEC"));
			string netsh = File.ReadAllText(Path.Combine(Window.Dir, "netsh.log"));
			Assert.Contains("netsh ipsec static add filter filterlist=GodAntiCCList srcaddr=10.0.0.1 dstaddr=me\n", netsh);
			Assert.Contains("netsh ipsec static set policy name=GodAntiCC assign=y\n", netsh);
			Assert.DoesNotContain("10.0.0.2", netsh);
		}

		[Fact]
		public void WithoutAChosenLogNothingIsAnalysed()
		{
			// Emptying the log list leaves no log chosen, so the handler only raises a 提示 dialog.
			Window.Get<ComboBox>(form, "comboBox_分析日志_日志列表").Items.Clear();
			Assert.Equal(new[] { "提示" }, Window.Click(form, "button_分析网站日志_开始分析"));
			Assert.Empty(Window.Get<ListBox>(form, "listBox_分析网站日志_恶意IP列表").Items);
		}
	}
}
