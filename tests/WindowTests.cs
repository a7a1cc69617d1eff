/*
 * Tests the anticc management window through the Window helpers. Each test opens a fresh form,
 * mostly after a reset with only the W3C header as site log, and the class disposes whatever form
 * the field holds. The tests cover the loaded settings, page-type editing, the refused save, the
 * three lists, enabling and disabling the filter from the window and through /install, clearing
 * the CC log, the IIS restart, the registration dialog and Config on a missing file.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace anticcfirewall.Tests
{
	public class WindowTests : IDisposable
	{
		private anticc form;

		public void Dispose()
		{
			if (form != null)
				form.Dispose();
		}

		[Fact]
		public void LoadShowsSettingsStateAndSites()
		{
			form = Window.Open(Window.LogHeader);
			Assert.Equal(3000, Window.Get<NumericUpDown>(form, "numericUpDown_防CC攻击_每个秒数").Value);
			Assert.Equal(2, Window.Get<NumericUpDown>(form, "numericUpDown_防CC攻击_刷新次数").Value);
			Assert.Equal(new object[] { ".asp", ".jsp", ".php", ".aspx" }, Window.Get<ListBox>(form, "listBox_防CC攻击_页面类型").Items.Cast<object>());
			Assert.Equal("防火墙未启用", Window.Get<Label>(form, "label_防护设置_当前状态").Text);
			Assert.Equal("1", Window.Get<ComboBox>(form, "comboBox_分析日志_网站列表").SelectedItem);
		}

		[Fact]
		public void PageTypesGetOneDotRefuseRepeatsAndRestoreDefaults()
		{
			form = Window.Open(Window.LogHeader);
			TextBox text = Window.Get<TextBox>(form, "textBox_防CC攻击_页面类型");
			ListBox list = Window.Get<ListBox>(form, "listBox_防CC攻击_页面类型");
			text.Text = "..cgi.";
			Assert.Empty(Window.Click(form, "button_防CC攻击_添加"));
			// Leading and trailing dots collapse to one leading dot, so "..cgi." is added as
			// ".cgi" after the four loaded types.
			Assert.Equal(".cgi", list.Items[4]);
			text.Text = "asp";
			// asp is normalised to .asp, which is already listed, so an 错误 dialog appears and the
			// count stays at five.
			Assert.Equal(new[] { "错误" }, Window.Click(form, "button_防CC攻击_添加"));
			Assert.Equal(5, list.Items.Count);
			Window.Click(form, "button_防CC攻击_默认");
			// The defaults differ from the loaded list: .asa is added and the order changes.
			Assert.Equal(new object[] { ".asp", ".asa", ".php", ".jsp", ".aspx" }, list.Items.Cast<object>());
		}

		[Fact]
		public void SaveSettingsIsRefusedAfterTrial()
		{
			form = Window.Open(Window.LogHeader);
			byte[] before = File.ReadAllBytes(Window.Data("data.xml"));
			Window.Get<NumericUpDown>(form, "numericUpDown_防CC攻击_刷新次数").Value = 5;
			Assert.Equal(new[] { "提示" }, Window.Click(form, "button_保存设置"));
			// The unchanged bytes show that the 提示 dialog came instead of a write to data.xml.
			Assert.Equal(before, File.ReadAllBytes(Window.Data("data.xml")));
		}

		[Fact]
		public void IpListsRefuseBadTextSaveAndLoadAgain()
		{
			form = Window.Open(Window.LogHeader);
			Window.Get<TextBox>(form, "textBox_IP黑名单_禁止IP").Text = "not an address";
			Assert.Equal(new[] { "错误" }, Window.Click(form, "button_IP黑名单_禁止IP_添加"));
			Window.Get<TextBox>(form, "textBox_IP黑名单_禁止IP").Text = "1.2.3.4";
			Window.Click(form, "button_IP黑名单_禁止IP_添加");
			Window.Get<TextBox>(form, "textBox_IP黑名单_禁止IP").Text = "1.2.3.5";
			Window.Click(form, "button_IP黑名单_禁止IP_添加");
			Window.Get<TextBox>(form, "textBox_IP黑名单_允许IP").Text = "5.6.7.8";
			Window.Click(form, "button_IP黑名单_允许IP_添加");
			Window.Get<TextBox>(form, "textBox_IP黑名单_自由域名").Text = "www.example.com";
			Window.Click(form, "button_IP黑名单_自由域名_添加");
			// One save writes all three lists, one item per CRLF-terminated line; the rejected
			// text is not among them.
			Window.Click(form, "button_IP黑名单_禁止IP_保存");
			Assert.Equal("1.2.3.4\r\n1.2.3.5\r\n", File.ReadAllText(Window.Data("IpBlackList.txt")));
			Assert.Equal("5.6.7.8\r\n", File.ReadAllText(Window.Data("IpAllowList.txt")));
			Assert.Equal("www.example.com\r\n", File.ReadAllText(Window.Data("FreeDomainList.txt")));
			form.Dispose();
			// Open without Reset keeps the saved files, so the new form loads them into its lists.
			form = Window.Open();
			Assert.Equal(new object[] { "1.2.3.4", "1.2.3.5" }, Window.Get<ListBox>(form, "listBox_IP黑名单_禁止IP").Items.Cast<object>());
			Assert.Equal(new object[] { "5.6.7.8" }, Window.Get<ListBox>(form, "listBox_IP黑名单_允许IP").Items.Cast<object>());
			Assert.Equal(new object[] { "www.example.com" }, Window.Get<ListBox>(form, "listBox_IP黑名单_自由域名").Items.Cast<object>());
		}

		[Fact]
		public void EnableThenDisableWritesAndRemovesTheFilter()
		{
			form = Window.Open(Window.LogHeader);
			Label state = Window.Get<Label>(form, "label_防护设置_当前状态");
			Window.Click(form, "button_启用防火墙");
			Assert.Equal("防火墙已启用", state.Text);
			string metabase = File.ReadAllText(Window.Metabase);
			// A load order of just anticc means the reset sample had an empty or missing
			// FilterLoadOrder, following Setup's install.
			Assert.Contains("FilterLoadOrder=\"anticc\"", metabase);
			Assert.Contains("<Key Name=\"anticc\" Class=\"IIsFilter\" FilterPath=\"" + Window.Dir + "\\GodIisFireWall.dll\"", metabase);
			Window.Click(form, "button_停用防火墙");
			Assert.Equal("防火墙未启用", state.Text);
			metabase = File.ReadAllText(Window.Metabase);
			// Removing the only entry leaves an empty load order, not a missing property.
			Assert.Contains("FilterLoadOrder=\"\"", metabase);
			Assert.DoesNotContain("IIsFilter\"", metabase);
		}

		[Fact]
		public void InstallSwitchWritesTheFilterWithoutAWindow()
		{
			Window.Reset(Window.LogHeader);
			MethodInfo main = typeof(anticc).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
			// Main is a private static method that takes the arguments. With /install it raises no
			// dialog, and passing a null form makes Dialogs record any form that opens.
			Assert.Empty(Window.Dialogs(null, delegate { main.Invoke(null, new object[] { new string[] { "/install" } }); }));
			Assert.Empty(Application.OpenForms);
			form = Window.Open();
			Assert.Equal("防火墙已启用", Window.Get<Label>(form, "label_防护设置_当前状态").Text);
			// FilterPath, the folder that the filter's DLL path is built from, is the program
			// folder.
			Assert.Equal(Window.Dir, typeof(anticc).GetField("FilterPath", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
		}

		[Fact]
		public void ClearCCLogDeletesTheDayFiles()
		{
			form = Window.Open(Window.LogHeader);
			string logDir = Window.Data("LogFiles/AntiCCLog");
			Directory.CreateDirectory(logDir);
			File.WriteAllText(Path.Combine(logDir, "20261212.xml"), "<Request />");
			File.WriteAllText(Path.Combine(logDir, "20261213.xml"), "<Request />");
			Window.Click(form, "button_日志记录_清空CC攻击日志");
			Assert.Empty(Directory.GetFiles(logDir, "*.xml"));
			Assert.Equal("已清空防CC攻击日志！", Window.Get<Label>(form, "label_日志记录_清空状态").Text);
		}

		[Fact]
		public void RestartIisRunsIisreset()
		{
			form = Window.Open(Window.LogHeader);
			Assert.Equal(new[] { "成功" }, Window.Click(form, "button_重启IIS服务"));
		}

		[Fact]
		public void RegInfoOpensRegFormUnregistered()
		{
			form = Window.Open(Window.LogHeader);
			Window.Click(form, "button_注册信息");
			// The registration form is still open after Click returns, so it was not shown
			// modally; the test reads its label and closes it itself.
			Form reg = Application.OpenForms.Cast<Form>().Single(open => open.Text == "注册信息");
			string state = Window.Get<Label>(reg, "label_注册信息_注册状态").Text;
			reg.Close();
			Assert.Equal("本软件未注册。", state);
		}

		[Fact]
		public void ConfigOfAMissingFileIsNull()
		{
			// A missing file leaves ConfigDataSet null rather than throwing.
			Assert.Null(new Config(Window.Data("missing.xml")).ConfigDataSet);
		}
	}
}
