/*
 * Runs a Windows Forms admin window for an IIS filter. It registers or removes the filter through
 * Setup, edits the filter's rate settings in Data\data.xml, and edits blocked-IP, allowed-IP and
 * exempt-domain lists kept as text files under Data. Main handles /INSTALL and /UNINSTALL without
 * showing a window, allows only one running copy, and then shows the form. anticc_Load asks the
 * IIS metabase whether a filter named anticc exists, then ReadConfigFile and ReadConfigSelf fill
 * the controls. The static fields hold the loaded values, and WriteConfigFile and WriteConfigSelf
 * rebuild them from the controls. A third tab scans a site's W3C log with the same rate rule, and
 * flagged IPs can go to the blocked list or to IPSec rules through netsh.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.DirectoryServices;
using System.Xml;

namespace anticcfirewall
{
	public class anticc : System.Windows.Forms.Form
	{
		/// <summary>
		/// Directory that holds the registered filter, taken from its metabase FilterPath. It falls
		/// back to the startup directory when no filter is found or when Main runs an install or
		/// uninstall.
		/// </summary>
		internal static string FilterPath;
		/// <summary>
		/// True when anticc_Load finds the anticc filter in the metabase, or after the enable
		/// button succeeds. The enable and disable buttons act only in the matching state.
		/// </summary>
		internal static bool IsInstall;

		/// <summary>
		/// Startup directory, set in anticc_Load. Every Data\ path is built from it, so the config
		/// readers and writers depend on Load having run first.
		/// </summary>
		private static string CurrentDirectory;
		/// <summary>
		/// Wrapper around the settings DataSet. WriteConfigFile reuses the instance that
		/// ReadConfigFile created.
		/// </summary>
		private static anticcfirewall.Config ConfigFile;
		/// <summary>
		/// Length of the rate window in milliseconds. It is loaded from data.xml (default 3000) and
		/// used by the log analysis.
		/// </summary>
		private static int AntiCCSecond;
		/// <summary>
		/// Hits allowed per IP and page within one window (default 2). A hit beyond this count
		/// flags the IP.
		/// </summary>
		private static int AntiCCRefresh;
		/// <summary>
		/// Protected extensions joined with '|', each with its leading dot. It is lowercased when
		/// read from data.xml.
		/// </summary>
		private static string AntiCCPostfix;
		/// <summary>
		/// Blocked, allowed and exempt-domain lists as text. They are joined with '|' while loaded
		/// and written out with CRLF between entries.
		/// </summary>
		private static string IpBlackList;
		private static string IpAllowList;
		private	static string FreeDomainList;
		/// <summary>
		/// Log folder for the filter's reports. Each log button rebuilds it from the startup path
		/// before use.
		/// </summary>
		private static string ReportPath;
	

		#region 窗口代码

		private System.ComponentModel.IContainer components;
		
		/// <summary>
		/// Only builds the controls. Loading settings happens in anticc_Load, which
		/// InitializeComponent attaches to the Load event.
		/// </summary>
		public anticc()
		{
			InitializeComponent();
    }

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		 
		// NOTE: The following procedure is required by the Windows Form Designer
    // It can be modified using the Windows Form Designer.  
    // Do not modify it using the code editor.

		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.Label label72;
		private System.Windows.Forms.Label label54;
		private System.Windows.Forms.Label label53;
		private System.Windows.Forms.Label label52;
		/// <summary>
		/// Allowed hit count, range 1 to 10. Its value is read only when the settings are saved.
		/// </summary>
		private System.Windows.Forms.NumericUpDown numericUpDown_防CC攻击_刷新次数;
		/// <summary>
		/// Window in milliseconds, range 100 to 10000 in steps of 100. Like the count, it is read
		/// only on save.
		/// </summary>
		private System.Windows.Forms.NumericUpDown numericUpDown_防CC攻击_每个秒数;
		private System.Windows.Forms.ListBox listBox_防CC攻击_页面类型;
		private System.Windows.Forms.TextBox textBox_防CC攻击_页面类型;
		private System.Windows.Forms.Button button_防CC攻击_清空;
		private System.Windows.Forms.Button button_防CC攻击_删除;
		private System.Windows.Forms.Button button_防CC攻击_添加;
		private System.Windows.Forms.Button button_防CC攻击_默认;
		private System.Windows.Forms.Button button_启用防火墙;
		private System.Windows.Forms.Button button_停用防火墙;
		private System.Windows.Forms.Button button_保存设置;
		private System.Windows.Forms.GroupBox groupBox_防御CC设置;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox groupBox_防御CC管理;
		private System.Windows.Forms.Button button_重启IIS服务;
		private System.Windows.Forms.Label label_防护设置_当前状态;
		private System.Windows.Forms.Label label27;
		private System.Windows.Forms.GroupBox groupBox_查看日志;
		private System.Windows.Forms.Button button_日志记录_打开CC攻击日志目录;
		private System.Windows.Forms.Button button_日志记录_清空CC攻击日志;
		private System.Windows.Forms.Button button_日志记录_查看CC攻击日志;
		private System.Windows.Forms.Label label_日志记录_选择日期;
		private System.Windows.Forms.DateTimePicker dateTimePicker_日志记录_选择日期;
		private System.Windows.Forms.Label label_日志记录_清空状态;
		private System.Windows.Forms.Button button_注册信息;
		private System.Windows.Forms.TabControl tabControl_防CC专版;
		private System.Windows.Forms.TabPage tabPage_防CC系统管理;
		private System.Windows.Forms.TabPage tabPage_防攻击自定义;
		private System.Windows.Forms.Button button_IP黑名单_允许IP到禁止IP;
		private System.Windows.Forms.Button button_IP黑名单_禁止IP到允许IP;
		private System.Windows.Forms.GroupBox groupBox17;
		private System.Windows.Forms.Label label57;
		private System.Windows.Forms.ListBox listBox_IP黑名单_自由域名;
		private System.Windows.Forms.TextBox textBox_IP黑名单_自由域名;
		private System.Windows.Forms.Button button_IP黑名单_自由域名_清空;
		private System.Windows.Forms.Button button_IP黑名单_自由域名_删除;
		private System.Windows.Forms.Button button_IP黑名单_自由域名_添加;
		private System.Windows.Forms.GroupBox groupBox16;
		private System.Windows.Forms.Label label56;
		private System.Windows.Forms.ListBox listBox_IP黑名单_允许IP;
		private System.Windows.Forms.TextBox textBox_IP黑名单_允许IP;
		private System.Windows.Forms.Button button_IP黑名单_允许IP_清空;
		private System.Windows.Forms.Button button_IP黑名单_允许IP_删除;
		private System.Windows.Forms.Button button_IP黑名单_允许IP_添加;
		private System.Windows.Forms.GroupBox groupBox15;
		private System.Windows.Forms.Label label55;
		private System.Windows.Forms.ListBox listBox_IP黑名单_禁止IP;
		private System.Windows.Forms.TextBox textBox_IP黑名单_禁止IP;
		private System.Windows.Forms.Button button_IP黑名单_禁止IP_保存;
		private System.Windows.Forms.Button button_IP黑名单_禁止IP_清空;
		private System.Windows.Forms.Button button_IP黑名单_禁止IP_删除;
		private System.Windows.Forms.Button button_IP黑名单_禁止IP_添加;
		private System.Windows.Forms.Button button_IP黑名单_自由域名_保存;
		private System.Windows.Forms.Button button_IP黑名单_允许IP_保存;
		private System.Windows.Forms.TabPage tabPag_分析网站日志;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox comboBox_分析日志_网站列表;
		private System.Windows.Forms.ComboBox comboBox_分析日志_日志列表;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.ListBox listBox_分析网站日志_恶意IP列表;
		private System.Windows.Forms.Button button_分析网站日志_IPSEC;
		private System.Windows.Forms.Button button_分析网站日志_清空IP列表;
		private System.Windows.Forms.Button button_分析网站日志_删除选中IP;
		private System.Windows.Forms.Button button_分析网站日志_保存到禁止IP;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Button button_分析网站日志_开始分析;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;
		/// <summary>
		/// Designer layout with three tabs: management and settings, the three IP and domain lists,
		/// and log analysis. Other code relies on several of its settings. The numeric boxes'
		/// Minimum and Maximum bound what ReadConfigFile may assign, since a value outside them
		/// throws. The page-type box starts as "." so it always carries a dot. Both combo boxes are
		/// sorted drop-down lists, so their index 0 is the alphabetically first entry.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(anticc));
			this.label15 = new System.Windows.Forms.Label();
			this.label72 = new System.Windows.Forms.Label();
			this.label54 = new System.Windows.Forms.Label();
			this.label53 = new System.Windows.Forms.Label();
			this.label52 = new System.Windows.Forms.Label();
			this.numericUpDown_防CC攻击_刷新次数 = new System.Windows.Forms.NumericUpDown();
			this.numericUpDown_防CC攻击_每个秒数 = new System.Windows.Forms.NumericUpDown();
			this.listBox_防CC攻击_页面类型 = new System.Windows.Forms.ListBox();
			this.textBox_防CC攻击_页面类型 = new System.Windows.Forms.TextBox();
			this.button_防CC攻击_清空 = new System.Windows.Forms.Button();
			this.button_防CC攻击_删除 = new System.Windows.Forms.Button();
			this.button_防CC攻击_添加 = new System.Windows.Forms.Button();
			this.button_防CC攻击_默认 = new System.Windows.Forms.Button();
			this.button_启用防火墙 = new System.Windows.Forms.Button();
			this.button_停用防火墙 = new System.Windows.Forms.Button();
			this.button_保存设置 = new System.Windows.Forms.Button();
			this.groupBox_防御CC设置 = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox_防御CC管理 = new System.Windows.Forms.GroupBox();
			this.button_注册信息 = new System.Windows.Forms.Button();
			this.label_防护设置_当前状态 = new System.Windows.Forms.Label();
			this.label27 = new System.Windows.Forms.Label();
			this.button_重启IIS服务 = new System.Windows.Forms.Button();
			this.groupBox_查看日志 = new System.Windows.Forms.GroupBox();
			this.label_日志记录_清空状态 = new System.Windows.Forms.Label();
			this.button_日志记录_打开CC攻击日志目录 = new System.Windows.Forms.Button();
			this.button_日志记录_清空CC攻击日志 = new System.Windows.Forms.Button();
			this.button_日志记录_查看CC攻击日志 = new System.Windows.Forms.Button();
			this.label_日志记录_选择日期 = new System.Windows.Forms.Label();
			this.dateTimePicker_日志记录_选择日期 = new System.Windows.Forms.DateTimePicker();
			this.tabControl_防CC专版 = new System.Windows.Forms.TabControl();
			this.tabPage_防CC系统管理 = new System.Windows.Forms.TabPage();
			this.tabPage_防攻击自定义 = new System.Windows.Forms.TabPage();
			this.button_IP黑名单_允许IP到禁止IP = new System.Windows.Forms.Button();
			this.button_IP黑名单_禁止IP到允许IP = new System.Windows.Forms.Button();
			this.groupBox17 = new System.Windows.Forms.GroupBox();
			this.button_IP黑名单_自由域名_保存 = new System.Windows.Forms.Button();
			this.label57 = new System.Windows.Forms.Label();
			this.listBox_IP黑名单_自由域名 = new System.Windows.Forms.ListBox();
			this.textBox_IP黑名单_自由域名 = new System.Windows.Forms.TextBox();
			this.button_IP黑名单_自由域名_清空 = new System.Windows.Forms.Button();
			this.button_IP黑名单_自由域名_删除 = new System.Windows.Forms.Button();
			this.button_IP黑名单_自由域名_添加 = new System.Windows.Forms.Button();
			this.groupBox16 = new System.Windows.Forms.GroupBox();
			this.button_IP黑名单_允许IP_保存 = new System.Windows.Forms.Button();
			this.label56 = new System.Windows.Forms.Label();
			this.listBox_IP黑名单_允许IP = new System.Windows.Forms.ListBox();
			this.textBox_IP黑名单_允许IP = new System.Windows.Forms.TextBox();
			this.button_IP黑名单_允许IP_清空 = new System.Windows.Forms.Button();
			this.button_IP黑名单_允许IP_删除 = new System.Windows.Forms.Button();
			this.button_IP黑名单_允许IP_添加 = new System.Windows.Forms.Button();
			this.groupBox15 = new System.Windows.Forms.GroupBox();
			this.label55 = new System.Windows.Forms.Label();
			this.listBox_IP黑名单_禁止IP = new System.Windows.Forms.ListBox();
			this.textBox_IP黑名单_禁止IP = new System.Windows.Forms.TextBox();
			this.button_IP黑名单_禁止IP_保存 = new System.Windows.Forms.Button();
			this.button_IP黑名单_禁止IP_清空 = new System.Windows.Forms.Button();
			this.button_IP黑名单_禁止IP_删除 = new System.Windows.Forms.Button();
			this.button_IP黑名单_禁止IP_添加 = new System.Windows.Forms.Button();
			this.tabPag_分析网站日志 = new System.Windows.Forms.TabPage();
			this.comboBox_分析日志_日志列表 = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.comboBox_分析日志_网站列表 = new System.Windows.Forms.ComboBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.label5 = new System.Windows.Forms.Label();
			this.listBox_分析网站日志_恶意IP列表 = new System.Windows.Forms.ListBox();
			this.button_分析网站日志_IPSEC = new System.Windows.Forms.Button();
			this.button_分析网站日志_清空IP列表 = new System.Windows.Forms.Button();
			this.button_分析网站日志_删除选中IP = new System.Windows.Forms.Button();
			this.button_分析网站日志_保存到禁止IP = new System.Windows.Forms.Button();
			this.button_分析网站日志_开始分析 = new System.Windows.Forms.Button();
			this.label4 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_防CC攻击_刷新次数)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_防CC攻击_每个秒数)).BeginInit();
			this.groupBox_防御CC设置.SuspendLayout();
			this.groupBox_防御CC管理.SuspendLayout();
			this.groupBox_查看日志.SuspendLayout();
			this.tabControl_防CC专版.SuspendLayout();
			this.tabPage_防CC系统管理.SuspendLayout();
			this.tabPage_防攻击自定义.SuspendLayout();
			this.groupBox17.SuspendLayout();
			this.groupBox16.SuspendLayout();
			this.groupBox15.SuspendLayout();
			this.tabPag_分析网站日志.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// label15
			// 
			this.label15.AutoSize = true;
			this.label15.Location = new System.Drawing.Point(96, 46);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(101, 12);
			this.label15.TabIndex = 54;
			this.label15.Text = "注:1000毫秒＝1秒";
			// 
			// label72
			// 
			this.label72.AutoSize = true;
			this.label72.Location = new System.Drawing.Point(211, 22);
			this.label72.Name = "label72";
			this.label72.Size = new System.Drawing.Size(53, 12);
			this.label72.TabIndex = 53;
			this.label72.Text = "允许刷新";
			// 
			// label54
			// 
			this.label54.AutoSize = true;
			this.label54.Location = new System.Drawing.Point(52, 72);
			this.label54.Name = "label54";
			this.label54.Size = new System.Drawing.Size(77, 12);
			this.label54.TabIndex = 52;
			this.label54.Text = "保护页面类型";
			// 
			// label53
			// 
			this.label53.AutoSize = true;
			this.label53.Location = new System.Drawing.Point(176, 22);
			this.label53.Name = "label53";
			this.label53.Size = new System.Drawing.Size(29, 12);
			this.label53.TabIndex = 51;
			this.label53.Text = "毫秒";
			// 
			// label52
			// 
			this.label52.AutoSize = true;
			this.label52.Location = new System.Drawing.Point(15, 22);
			this.label52.Name = "label52";
			this.label52.Size = new System.Drawing.Size(77, 12);
			this.label52.TabIndex = 50;
			this.label52.Text = "最大刷新每隔";
			// 
			// numericUpDown_防CC攻击_刷新次数
			// 
			this.numericUpDown_防CC攻击_刷新次数.Location = new System.Drawing.Point(268, 17);
			this.numericUpDown_防CC攻击_刷新次数.Maximum = new System.Decimal(new int[] {
																										 10,
																										 0,
																										 0,
																										 0});
			this.numericUpDown_防CC攻击_刷新次数.Minimum = new System.Decimal(new int[] {
																									   1,
																									   0,
																									   0,
																									   0});
			this.numericUpDown_防CC攻击_刷新次数.Name = "numericUpDown_防CC攻击_刷新次数";
			this.numericUpDown_防CC攻击_刷新次数.Size = new System.Drawing.Size(43, 21);
			this.numericUpDown_防CC攻击_刷新次数.TabIndex = 49;
			this.numericUpDown_防CC攻击_刷新次数.Value = new System.Decimal(new int[] {
																									 2,
																									 0,
																									 0,
																									 0});
			this.numericUpDown_防CC攻击_刷新次数.ValueChanged += new System.EventHandler(this.numericUpDown_防CC攻击_刷新次数_ValueChanged);
			// 
			// numericUpDown_防CC攻击_每个秒数
			// 
			this.numericUpDown_防CC攻击_每个秒数.Increment = new System.Decimal(new int[] {
																										   100,
																										   0,
																										   0,
																										   0});
			this.numericUpDown_防CC攻击_每个秒数.Location = new System.Drawing.Point(98, 17);
			this.numericUpDown_防CC攻击_每个秒数.Maximum = new System.Decimal(new int[] {
																										  10000,
																										  0,
																										  0,
																										  0});
			this.numericUpDown_防CC攻击_每个秒数.Minimum = new System.Decimal(new int[] {
																										  100,
																										  0,
																										  0,
																										  0});
			this.numericUpDown_防CC攻击_每个秒数.Name = "numericUpDown_防CC攻击_每个秒数";
			this.numericUpDown_防CC攻击_每个秒数.Size = new System.Drawing.Size(72, 21);
			this.numericUpDown_防CC攻击_每个秒数.TabIndex = 48;
			this.numericUpDown_防CC攻击_每个秒数.Value = new System.Decimal(new int[] {
																									  3000,
																									  0,
																									  0,
																									  0});
			this.numericUpDown_防CC攻击_每个秒数.ValueChanged += new System.EventHandler(this.numericUpDown_防CC攻击_每个秒数_ValueChanged);
			// 
			// listBox_防CC攻击_页面类型
			// 
			this.listBox_防CC攻击_页面类型.FormattingEnabled = true;
			this.listBox_防CC攻击_页面类型.ItemHeight = 12;
			this.listBox_防CC攻击_页面类型.Location = new System.Drawing.Point(134, 96);
			this.listBox_防CC攻击_页面类型.Name = "listBox_防CC攻击_页面类型";
			this.listBox_防CC攻击_页面类型.Size = new System.Drawing.Size(51, 136);
			this.listBox_防CC攻击_页面类型.TabIndex = 47;
			this.listBox_防CC攻击_页面类型.SelectedIndexChanged += new System.EventHandler(this.listBox_防CC攻击_页面类型_SelectedIndexChanged);
			// 
			// textBox_防CC攻击_页面类型
			// 
			this.textBox_防CC攻击_页面类型.Location = new System.Drawing.Point(134, 67);
			this.textBox_防CC攻击_页面类型.Name = "textBox_防CC攻击_页面类型";
			this.textBox_防CC攻击_页面类型.Size = new System.Drawing.Size(51, 21);
			this.textBox_防CC攻击_页面类型.TabIndex = 46;
			this.textBox_防CC攻击_页面类型.Text = ".";
			this.textBox_防CC攻击_页面类型.TextChanged += new System.EventHandler(this.textBox_防CC攻击_页面类型_TextChanged);
			// 
			// button_防CC攻击_清空
			// 
			this.button_防CC攻击_清空.Location = new System.Drawing.Point(191, 125);
			this.button_防CC攻击_清空.Name = "button_防CC攻击_清空";
			this.button_防CC攻击_清空.Size = new System.Drawing.Size(60, 23);
			this.button_防CC攻击_清空.TabIndex = 45;
			this.button_防CC攻击_清空.Text = "清空";
			this.button_防CC攻击_清空.UseVisualStyleBackColor = true;
			this.button_防CC攻击_清空.Click += new System.EventHandler(this.button_防CC攻击_清空_Click);
			// 
			// button_防CC攻击_删除
			// 
			this.button_防CC攻击_删除.Location = new System.Drawing.Point(191, 96);
			this.button_防CC攻击_删除.Name = "button_防CC攻击_删除";
			this.button_防CC攻击_删除.Size = new System.Drawing.Size(60, 23);
			this.button_防CC攻击_删除.TabIndex = 44;
			this.button_防CC攻击_删除.Text = "删除";
			this.button_防CC攻击_删除.UseVisualStyleBackColor = true;
			this.button_防CC攻击_删除.Click += new System.EventHandler(this.button_防CC攻击_删除_Click);
			// 
			// button_防CC攻击_添加
			// 
			this.button_防CC攻击_添加.Location = new System.Drawing.Point(191, 67);
			this.button_防CC攻击_添加.Name = "button_防CC攻击_添加";
			this.button_防CC攻击_添加.Size = new System.Drawing.Size(60, 23);
			this.button_防CC攻击_添加.TabIndex = 43;
			this.button_防CC攻击_添加.Text = "添加";
			this.button_防CC攻击_添加.UseVisualStyleBackColor = true;
			this.button_防CC攻击_添加.Click += new System.EventHandler(this.button_防CC攻击_添加_Click);
			// 
			// button_防CC攻击_默认
			// 
			this.button_防CC攻击_默认.Location = new System.Drawing.Point(191, 154);
			this.button_防CC攻击_默认.Name = "button_防CC攻击_默认";
			this.button_防CC攻击_默认.Size = new System.Drawing.Size(60, 23);
			this.button_防CC攻击_默认.TabIndex = 55;
			this.button_防CC攻击_默认.Text = "默认";
			this.button_防CC攻击_默认.UseVisualStyleBackColor = true;
			this.button_防CC攻击_默认.Click += new System.EventHandler(this.button_防CC攻击_默认_Click);
			// 
			// button_启用防火墙
			// 
			this.button_启用防火墙.Location = new System.Drawing.Point(42, 71);
			this.button_启用防火墙.Name = "button_启用防火墙";
			this.button_启用防火墙.Size = new System.Drawing.Size(93, 23);
			this.button_启用防火墙.TabIndex = 56;
			this.button_启用防火墙.Text = "启用防火墙";
			this.button_启用防火墙.UseVisualStyleBackColor = true;
			this.button_启用防火墙.Click += new System.EventHandler(this.button_启用防火墙_Click);
			// 
			// button_停用防火墙
			// 
			this.button_停用防火墙.Location = new System.Drawing.Point(42, 102);
			this.button_停用防火墙.Name = "button_停用防火墙";
			this.button_停用防火墙.Size = new System.Drawing.Size(93, 23);
			this.button_停用防火墙.TabIndex = 57;
			this.button_停用防火墙.Text = "停用防火墙";
			this.button_停用防火墙.UseVisualStyleBackColor = true;
			this.button_停用防火墙.Click += new System.EventHandler(this.button_停用防火墙_Click);
			// 
			// button_保存设置
			// 
			this.button_保存设置.Location = new System.Drawing.Point(42, 133);
			this.button_保存设置.Name = "button_保存设置";
			this.button_保存设置.Size = new System.Drawing.Size(93, 23);
			this.button_保存设置.TabIndex = 58;
			this.button_保存设置.Text = "保存设置";
			this.button_保存设置.UseVisualStyleBackColor = true;
			this.button_保存设置.Click += new System.EventHandler(this.button_保存设置_Click);
			// 
			// groupBox_防御CC设置
			// 
			this.groupBox_防御CC设置.Controls.Add(this.label1);
			this.groupBox_防御CC设置.Controls.Add(this.button_防CC攻击_添加);
			this.groupBox_防御CC设置.Controls.Add(this.button_防CC攻击_删除);
			this.groupBox_防御CC设置.Controls.Add(this.button_防CC攻击_清空);
			this.groupBox_防御CC设置.Controls.Add(this.button_防CC攻击_默认);
			this.groupBox_防御CC设置.Controls.Add(this.label15);
			this.groupBox_防御CC设置.Controls.Add(this.label72);
			this.groupBox_防御CC设置.Controls.Add(this.label54);
			this.groupBox_防御CC设置.Controls.Add(this.label53);
			this.groupBox_防御CC设置.Controls.Add(this.textBox_防CC攻击_页面类型);
			this.groupBox_防御CC设置.Controls.Add(this.label52);
			this.groupBox_防御CC设置.Controls.Add(this.listBox_防CC攻击_页面类型);
			this.groupBox_防御CC设置.Controls.Add(this.numericUpDown_防CC攻击_刷新次数);
			this.groupBox_防御CC设置.Controls.Add(this.numericUpDown_防CC攻击_每个秒数);
			this.groupBox_防御CC设置.Location = new System.Drawing.Point(31, 22);
			this.groupBox_防御CC设置.Name = "groupBox_防御CC设置";
			this.groupBox_防御CC设置.Size = new System.Drawing.Size(404, 246);
			this.groupBox_防御CC设置.TabIndex = 59;
			this.groupBox_防御CC设置.TabStop = false;
			this.groupBox_防御CC设置.Text = "自动防御CC设置";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(317, 22);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(17, 12);
			this.label1.TabIndex = 56;
			this.label1.Text = "次";
			// 
			// groupBox_防御CC管理
			// 
			this.groupBox_防御CC管理.Controls.Add(this.button_注册信息);
			this.groupBox_防御CC管理.Controls.Add(this.label_防护设置_当前状态);
			this.groupBox_防御CC管理.Controls.Add(this.label27);
			this.groupBox_防御CC管理.Controls.Add(this.button_重启IIS服务);
			this.groupBox_防御CC管理.Controls.Add(this.button_启用防火墙);
			this.groupBox_防御CC管理.Controls.Add(this.button_停用防火墙);
			this.groupBox_防御CC管理.Controls.Add(this.button_保存设置);
			this.groupBox_防御CC管理.Location = new System.Drawing.Point(464, 22);
			this.groupBox_防御CC管理.Name = "groupBox_防御CC管理";
			this.groupBox_防御CC管理.Size = new System.Drawing.Size(182, 246);
			this.groupBox_防御CC管理.TabIndex = 60;
			this.groupBox_防御CC管理.TabStop = false;
			this.groupBox_防御CC管理.Text = "固盾防CC系统管理";
			// 
			// button_注册信息
			// 
			this.button_注册信息.Location = new System.Drawing.Point(42, 195);
			this.button_注册信息.Name = "button_注册信息";
			this.button_注册信息.Size = new System.Drawing.Size(93, 23);
			this.button_注册信息.TabIndex = 62;
			this.button_注册信息.Text = "注册信息";
			this.button_注册信息.UseVisualStyleBackColor = true;
			this.button_注册信息.Click += new System.EventHandler(this.button_注册信息_Click);
			// 
			// label_防护设置_当前状态
			// 
			this.label_防护设置_当前状态.AutoSize = true;
			this.label_防护设置_当前状态.Location = new System.Drawing.Point(88, 35);
			this.label_防护设置_当前状态.Name = "label_防护设置_当前状态";
			this.label_防护设置_当前状态.Size = new System.Drawing.Size(47, 12);
			this.label_防护设置_当前状态.TabIndex = 60;
			this.label_防护设置_当前状态.Text = "label28";
			// 
			// label27
			// 
			this.label27.AutoSize = true;
			this.label27.Location = new System.Drawing.Point(23, 35);
			this.label27.Name = "label27";
			this.label27.Size = new System.Drawing.Size(59, 12);
			this.label27.TabIndex = 61;
			this.label27.Text = "当前状态:";
			// 
			// button_重启IIS服务
			// 
			this.button_重启IIS服务.Location = new System.Drawing.Point(42, 164);
			this.button_重启IIS服务.Name = "button_重启IIS服务";
			this.button_重启IIS服务.Size = new System.Drawing.Size(93, 23);
			this.button_重启IIS服务.TabIndex = 59;
			this.button_重启IIS服务.Text = "重启IIS服务";
			this.button_重启IIS服务.UseVisualStyleBackColor = true;
			this.button_重启IIS服务.Click += new System.EventHandler(this.button_重启IIS服务_Click);
			// 
			// groupBox_查看日志
			// 
			this.groupBox_查看日志.Controls.Add(this.label_日志记录_清空状态);
			this.groupBox_查看日志.Controls.Add(this.button_日志记录_打开CC攻击日志目录);
			this.groupBox_查看日志.Controls.Add(this.button_日志记录_清空CC攻击日志);
			this.groupBox_查看日志.Controls.Add(this.button_日志记录_查看CC攻击日志);
			this.groupBox_查看日志.Controls.Add(this.label_日志记录_选择日期);
			this.groupBox_查看日志.Controls.Add(this.dateTimePicker_日志记录_选择日期);
			this.groupBox_查看日志.Location = new System.Drawing.Point(31, 284);
			this.groupBox_查看日志.Name = "groupBox_查看日志";
			this.groupBox_查看日志.Size = new System.Drawing.Size(615, 98);
			this.groupBox_查看日志.TabIndex = 61;
			this.groupBox_查看日志.TabStop = false;
			this.groupBox_查看日志.Text = "查看日志";
			// 
			// label_日志记录_清空状态
			// 
			this.label_日志记录_清空状态.AutoSize = true;
			this.label_日志记录_清空状态.Location = new System.Drawing.Point(256, 49);
			this.label_日志记录_清空状态.Name = "label_日志记录_清空状态";
			this.label_日志记录_清空状态.Size = new System.Drawing.Size(0, 12);
			this.label_日志记录_清空状态.TabIndex = 44;
			// 
			// button_日志记录_打开CC攻击日志目录
			// 
			this.button_日志记录_打开CC攻击日志目录.Location = new System.Drawing.Point(324, 67);
			this.button_日志记录_打开CC攻击日志目录.Name = "button_日志记录_打开CC攻击日志目录";
			this.button_日志记录_打开CC攻击日志目录.Size = new System.Drawing.Size(105, 23);
			this.button_日志记录_打开CC攻击日志目录.TabIndex = 43;
			this.button_日志记录_打开CC攻击日志目录.Text = "打开CC日志目录";
			this.button_日志记录_打开CC攻击日志目录.UseVisualStyleBackColor = true;
			this.button_日志记录_打开CC攻击日志目录.Click += new System.EventHandler(this.button_日志记录_打开CC攻击日志目录_Click);
			// 
			// button_日志记录_清空CC攻击日志
			// 
			this.button_日志记录_清空CC攻击日志.Location = new System.Drawing.Point(196, 67);
			this.button_日志记录_清空CC攻击日志.Name = "button_日志记录_清空CC攻击日志";
			this.button_日志记录_清空CC攻击日志.Size = new System.Drawing.Size(105, 23);
			this.button_日志记录_清空CC攻击日志.TabIndex = 42;
			this.button_日志记录_清空CC攻击日志.Text = "清空CC攻击日志";
			this.button_日志记录_清空CC攻击日志.UseVisualStyleBackColor = true;
			this.button_日志记录_清空CC攻击日志.Click += new System.EventHandler(this.button_日志记录_清空CC攻击日志_Click);
			// 
			// button_日志记录_查看CC攻击日志
			// 
			this.button_日志记录_查看CC攻击日志.Location = new System.Drawing.Point(77, 67);
			this.button_日志记录_查看CC攻击日志.Name = "button_日志记录_查看CC攻击日志";
			this.button_日志记录_查看CC攻击日志.Size = new System.Drawing.Size(105, 23);
			this.button_日志记录_查看CC攻击日志.TabIndex = 36;
			this.button_日志记录_查看CC攻击日志.Text = "查看CC攻击日志";
			this.button_日志记录_查看CC攻击日志.UseVisualStyleBackColor = true;
			this.button_日志记录_查看CC攻击日志.Click += new System.EventHandler(this.button_日志记录_查看CC攻击日志_Click);
			// 
			// label_日志记录_选择日期
			// 
			this.label_日志记录_选择日期.AutoSize = true;
			this.label_日志记录_选择日期.Location = new System.Drawing.Point(15, 35);
			this.label_日志记录_选择日期.Name = "label_日志记录_选择日期";
			this.label_日志记录_选择日期.Size = new System.Drawing.Size(53, 12);
			this.label_日志记录_选择日期.TabIndex = 34;
			this.label_日志记录_选择日期.Text = "选择日期";
			// 
			// dateTimePicker_日志记录_选择日期
			// 
			this.dateTimePicker_日志记录_选择日期.Location = new System.Drawing.Point(77, 31);
			this.dateTimePicker_日志记录_选择日期.Name = "dateTimePicker_日志记录_选择日期";
			this.dateTimePicker_日志记录_选择日期.Size = new System.Drawing.Size(105, 21);
			this.dateTimePicker_日志记录_选择日期.TabIndex = 35;
			// 
			// tabControl_防CC专版
			// 
			this.tabControl_防CC专版.Controls.Add(this.tabPage_防CC系统管理);
			this.tabControl_防CC专版.Controls.Add(this.tabPage_防攻击自定义);
			this.tabControl_防CC专版.Controls.Add(this.tabPag_分析网站日志);
			this.tabControl_防CC专版.Location = new System.Drawing.Point(12, 12);
			this.tabControl_防CC专版.Name = "tabControl_防CC专版";
			this.tabControl_防CC专版.SelectedIndex = 0;
			this.tabControl_防CC专版.Size = new System.Drawing.Size(717, 428);
			this.tabControl_防CC专版.TabIndex = 62;
			// 
			// tabPage_防CC系统管理
			// 
			this.tabPage_防CC系统管理.Controls.Add(this.groupBox_查看日志);
			this.tabPage_防CC系统管理.Controls.Add(this.groupBox_防御CC管理);
			this.tabPage_防CC系统管理.Controls.Add(this.groupBox_防御CC设置);
			this.tabPage_防CC系统管理.Location = new System.Drawing.Point(4, 21);
			this.tabPage_防CC系统管理.Name = "tabPage_防CC系统管理";
			this.tabPage_防CC系统管理.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage_防CC系统管理.Size = new System.Drawing.Size(709, 403);
			this.tabPage_防CC系统管理.TabIndex = 0;
			this.tabPage_防CC系统管理.Text = "防CC系统管理";
			this.tabPage_防CC系统管理.UseVisualStyleBackColor = true;
			// 
			// tabPage_防攻击自定义
			// 
			this.tabPage_防攻击自定义.Controls.Add(this.button_IP黑名单_允许IP到禁止IP);
			this.tabPage_防攻击自定义.Controls.Add(this.button_IP黑名单_禁止IP到允许IP);
			this.tabPage_防攻击自定义.Controls.Add(this.groupBox17);
			this.tabPage_防攻击自定义.Controls.Add(this.groupBox16);
			this.tabPage_防攻击自定义.Controls.Add(this.groupBox15);
			this.tabPage_防攻击自定义.Location = new System.Drawing.Point(4, 21);
			this.tabPage_防攻击自定义.Name = "tabPage_防攻击自定义";
			this.tabPage_防攻击自定义.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage_防攻击自定义.Size = new System.Drawing.Size(709, 403);
			this.tabPage_防攻击自定义.TabIndex = 1;
			this.tabPage_防攻击自定义.Text = "防攻击自定义";
			this.tabPage_防攻击自定义.UseVisualStyleBackColor = true;
			// 
			// button_IP黑名单_允许IP到禁止IP
			// 
			this.button_IP黑名单_允许IP到禁止IP.Location = new System.Drawing.Point(224, 208);
			this.button_IP黑名单_允许IP到禁止IP.Name = "button_IP黑名单_允许IP到禁止IP";
			this.button_IP黑名单_允许IP到禁止IP.Size = new System.Drawing.Size(37, 23);
			this.button_IP黑名单_允许IP到禁止IP.TabIndex = 34;
			this.button_IP黑名单_允许IP到禁止IP.Text = "<<<";
			this.button_IP黑名单_允许IP到禁止IP.UseVisualStyleBackColor = true;
			this.button_IP黑名单_允许IP到禁止IP.Click += new System.EventHandler(this.button_IP黑名单_允许IP到禁止IP_Click);
			// 
			// button_IP黑名单_禁止IP到允许IP
			// 
			this.button_IP黑名单_禁止IP到允许IP.Location = new System.Drawing.Point(224, 179);
			this.button_IP黑名单_禁止IP到允许IP.Name = "button_IP黑名单_禁止IP到允许IP";
			this.button_IP黑名单_禁止IP到允许IP.Size = new System.Drawing.Size(37, 23);
			this.button_IP黑名单_禁止IP到允许IP.TabIndex = 33;
			this.button_IP黑名单_禁止IP到允许IP.Text = ">>>";
			this.button_IP黑名单_禁止IP到允许IP.UseVisualStyleBackColor = true;
			this.button_IP黑名单_禁止IP到允许IP.Click += new System.EventHandler(this.button_IP黑名单_禁止IP到允许IP_Click);
			// 
			// groupBox17
			// 
			this.groupBox17.Controls.Add(this.button_IP黑名单_自由域名_保存);
			this.groupBox17.Controls.Add(this.label57);
			this.groupBox17.Controls.Add(this.listBox_IP黑名单_自由域名);
			this.groupBox17.Controls.Add(this.textBox_IP黑名单_自由域名);
			this.groupBox17.Controls.Add(this.button_IP黑名单_自由域名_清空);
			this.groupBox17.Controls.Add(this.button_IP黑名单_自由域名_删除);
			this.groupBox17.Controls.Add(this.button_IP黑名单_自由域名_添加);
			this.groupBox17.Location = new System.Drawing.Point(490, 21);
			this.groupBox17.Name = "groupBox17";
			this.groupBox17.Size = new System.Drawing.Size(200, 366);
			this.groupBox17.TabIndex = 32;
			this.groupBox17.TabStop = false;
			this.groupBox17.Text = "自由域名";
			// 
			// button_IP黑名单_自由域名_保存
			// 
			this.button_IP黑名单_自由域名_保存.Location = new System.Drawing.Point(148, 116);
			this.button_IP黑名单_自由域名_保存.Name = "button_IP黑名单_自由域名_保存";
			this.button_IP黑名单_自由域名_保存.Size = new System.Drawing.Size(46, 23);
			this.button_IP黑名单_自由域名_保存.TabIndex = 36;
			this.button_IP黑名单_自由域名_保存.Text = "保存";
			this.button_IP黑名单_自由域名_保存.UseVisualStyleBackColor = true;
			this.button_IP黑名单_自由域名_保存.Click += new System.EventHandler(this.button_IP黑名单_自由域名_保存_Click);
			// 
			// label57
			// 
			this.label57.AutoSize = true;
			this.label57.Location = new System.Drawing.Point(6, 344);
			this.label57.Name = "label57";
			this.label57.Size = new System.Drawing.Size(161, 12);
			this.label57.TabIndex = 35;
			this.label57.Text = "此列表域名不受IP限制影响！";
			// 
			// listBox_IP黑名单_自由域名
			// 
			this.listBox_IP黑名单_自由域名.FormattingEnabled = true;
			this.listBox_IP黑名单_自由域名.ItemHeight = 12;
			this.listBox_IP黑名单_自由域名.Location = new System.Drawing.Point(6, 59);
			this.listBox_IP黑名单_自由域名.Name = "listBox_IP黑名单_自由域名";
			this.listBox_IP黑名单_自由域名.Size = new System.Drawing.Size(130, 280);
			this.listBox_IP黑名单_自由域名.TabIndex = 34;
			this.listBox_IP黑名单_自由域名.SelectedIndexChanged += new System.EventHandler(this.listBox_IP黑名单_自由域名_SelectedIndexChanged);
			// 
			// textBox_IP黑名单_自由域名
			// 
			this.textBox_IP黑名单_自由域名.Location = new System.Drawing.Point(6, 23);
			this.textBox_IP黑名单_自由域名.Name = "textBox_IP黑名单_自由域名";
			this.textBox_IP黑名单_自由域名.Size = new System.Drawing.Size(130, 21);
			this.textBox_IP黑名单_自由域名.TabIndex = 33;
			this.textBox_IP黑名单_自由域名.TextChanged += new System.EventHandler(this.textBox_IP黑名单_自由域名_TextChanged);
			// 
			// button_IP黑名单_自由域名_清空
			// 
			this.button_IP黑名单_自由域名_清空.Location = new System.Drawing.Point(148, 85);
			this.button_IP黑名单_自由域名_清空.Name = "button_IP黑名单_自由域名_清空";
			this.button_IP黑名单_自由域名_清空.Size = new System.Drawing.Size(46, 23);
			this.button_IP黑名单_自由域名_清空.TabIndex = 30;
			this.button_IP黑名单_自由域名_清空.Text = "清空";
			this.button_IP黑名单_自由域名_清空.UseVisualStyleBackColor = true;
			this.button_IP黑名单_自由域名_清空.Click += new System.EventHandler(this.button_IP黑名单_自由域名_清空_Click);
			// 
			// button_IP黑名单_自由域名_删除
			// 
			this.button_IP黑名单_自由域名_删除.Location = new System.Drawing.Point(148, 54);
			this.button_IP黑名单_自由域名_删除.Name = "button_IP黑名单_自由域名_删除";
			this.button_IP黑名单_自由域名_删除.Size = new System.Drawing.Size(46, 23);
			this.button_IP黑名单_自由域名_删除.TabIndex = 29;
			this.button_IP黑名单_自由域名_删除.Text = "删除";
			this.button_IP黑名单_自由域名_删除.UseVisualStyleBackColor = true;
			this.button_IP黑名单_自由域名_删除.Click += new System.EventHandler(this.button_IP黑名单_自由域名_删除_Click);
			// 
			// button_IP黑名单_自由域名_添加
			// 
			this.button_IP黑名单_自由域名_添加.Location = new System.Drawing.Point(148, 23);
			this.button_IP黑名单_自由域名_添加.Name = "button_IP黑名单_自由域名_添加";
			this.button_IP黑名单_自由域名_添加.Size = new System.Drawing.Size(46, 23);
			this.button_IP黑名单_自由域名_添加.TabIndex = 28;
			this.button_IP黑名单_自由域名_添加.Text = "添加";
			this.button_IP黑名单_自由域名_添加.UseVisualStyleBackColor = true;
			this.button_IP黑名单_自由域名_添加.Click += new System.EventHandler(this.button_IP黑名单_自由域名_添加_Click);
			// 
			// groupBox16
			// 
			this.groupBox16.Controls.Add(this.button_IP黑名单_允许IP_保存);
			this.groupBox16.Controls.Add(this.label56);
			this.groupBox16.Controls.Add(this.listBox_IP黑名单_允许IP);
			this.groupBox16.Controls.Add(this.textBox_IP黑名单_允许IP);
			this.groupBox16.Controls.Add(this.button_IP黑名单_允许IP_清空);
			this.groupBox16.Controls.Add(this.button_IP黑名单_允许IP_删除);
			this.groupBox16.Controls.Add(this.button_IP黑名单_允许IP_添加);
			this.groupBox16.Location = new System.Drawing.Point(267, 21);
			this.groupBox16.Name = "groupBox16";
			this.groupBox16.Size = new System.Drawing.Size(205, 366);
			this.groupBox16.TabIndex = 31;
			this.groupBox16.TabStop = false;
			this.groupBox16.Text = "允许IP";
			// 
			// button_IP黑名单_允许IP_保存
			// 
			this.button_IP黑名单_允许IP_保存.Location = new System.Drawing.Point(152, 116);
			this.button_IP黑名单_允许IP_保存.Name = "button_IP黑名单_允许IP_保存";
			this.button_IP黑名单_允许IP_保存.Size = new System.Drawing.Size(46, 23);
			this.button_IP黑名单_允许IP_保存.TabIndex = 36;
			this.button_IP黑名单_允许IP_保存.Text = "保存";
			this.button_IP黑名单_允许IP_保存.UseVisualStyleBackColor = true;
			this.button_IP黑名单_允许IP_保存.Click += new System.EventHandler(this.button_IP黑名单_允许IP_保存_Click);
			// 
			// label56
			// 
			this.label56.AutoSize = true;
			this.label56.Location = new System.Drawing.Point(6, 344);
			this.label56.Name = "label56";
			this.label56.Size = new System.Drawing.Size(149, 12);
			this.label56.TabIndex = 35;
			this.label56.Text = "所有限制功能对此IP无效！";
			// 
			// listBox_IP黑名单_允许IP
			// 
			this.listBox_IP黑名单_允许IP.FormattingEnabled = true;
			this.listBox_IP黑名单_允许IP.ItemHeight = 12;
			this.listBox_IP黑名单_允许IP.Location = new System.Drawing.Point(6, 59);
			this.listBox_IP黑名单_允许IP.Name = "listBox_IP黑名单_允许IP";
			this.listBox_IP黑名单_允许IP.Size = new System.Drawing.Size(130, 280);
			this.listBox_IP黑名单_允许IP.TabIndex = 34;
			this.listBox_IP黑名单_允许IP.SelectedIndexChanged += new System.EventHandler(this.listBox_IP黑名单_允许IP_SelectedIndexChanged);
			// 
			// textBox_IP黑名单_允许IP
			// 
			this.textBox_IP黑名单_允许IP.Location = new System.Drawing.Point(6, 23);
			this.textBox_IP黑名单_允许IP.Name = "textBox_IP黑名单_允许IP";
			this.textBox_IP黑名单_允许IP.Size = new System.Drawing.Size(130, 21);
			this.textBox_IP黑名单_允许IP.TabIndex = 33;
			this.textBox_IP黑名单_允许IP.TextChanged += new System.EventHandler(this.textBox_IP黑名单_允许IP_TextChanged);
			// 
			// button_IP黑名单_允许IP_清空
			// 
			this.button_IP黑名单_允许IP_清空.Location = new System.Drawing.Point(152, 85);
			this.button_IP黑名单_允许IP_清空.Name = "button_IP黑名单_允许IP_清空";
			this.button_IP黑名单_允许IP_清空.Size = new System.Drawing.Size(46, 23);
			this.button_IP黑名单_允许IP_清空.TabIndex = 30;
			this.button_IP黑名单_允许IP_清空.Text = "清空";
			this.button_IP黑名单_允许IP_清空.UseVisualStyleBackColor = true;
			this.button_IP黑名单_允许IP_清空.Click += new System.EventHandler(this.button_IP黑名单_允许IP_清空_Click);
			// 
			// button_IP黑名单_允许IP_删除
			// 
			this.button_IP黑名单_允许IP_删除.Location = new System.Drawing.Point(152, 54);
			this.button_IP黑名单_允许IP_删除.Name = "button_IP黑名单_允许IP_删除";
			this.button_IP黑名单_允许IP_删除.Size = new System.Drawing.Size(46, 23);
			this.button_IP黑名单_允许IP_删除.TabIndex = 29;
			this.button_IP黑名单_允许IP_删除.Text = "删除";
			this.button_IP黑名单_允许IP_删除.UseVisualStyleBackColor = true;
			this.button_IP黑名单_允许IP_删除.Click += new System.EventHandler(this.button_IP黑名单_允许IP_删除_Click);
			// 
			// button_IP黑名单_允许IP_添加
			// 
			this.button_IP黑名单_允许IP_添加.Location = new System.Drawing.Point(152, 23);
			this.button_IP黑名单_允许IP_添加.Name = "button_IP黑名单_允许IP_添加";
			this.button_IP黑名单_允许IP_添加.Size = new System.Drawing.Size(46, 23);
			this.button_IP黑名单_允许IP_添加.TabIndex = 28;
			this.button_IP黑名单_允许IP_添加.Text = "添加";
			this.button_IP黑名单_允许IP_添加.UseVisualStyleBackColor = true;
			this.button_IP黑名单_允许IP_添加.Click += new System.EventHandler(this.button_IP黑名单_允许IP_添加_Click);
			// 
			// groupBox15
			// 
			this.groupBox15.Controls.Add(this.label55);
			this.groupBox15.Controls.Add(this.listBox_IP黑名单_禁止IP);
			this.groupBox15.Controls.Add(this.textBox_IP黑名单_禁止IP);
			this.groupBox15.Controls.Add(this.button_IP黑名单_禁止IP_保存);
			this.groupBox15.Controls.Add(this.button_IP黑名单_禁止IP_清空);
			this.groupBox15.Controls.Add(this.button_IP黑名单_禁止IP_删除);
			this.groupBox15.Controls.Add(this.button_IP黑名单_禁止IP_添加);
			this.groupBox15.Location = new System.Drawing.Point(18, 21);
			this.groupBox15.Name = "groupBox15";
			this.groupBox15.Size = new System.Drawing.Size(200, 366);
			this.groupBox15.TabIndex = 30;
			this.groupBox15.TabStop = false;
			this.groupBox15.Text = "禁止IP";
			// 
			// label55
			// 
			this.label55.AutoSize = true;
			this.label55.Location = new System.Drawing.Point(6, 344);
			this.label55.Name = "label55";
			this.label55.Size = new System.Drawing.Size(137, 12);
			this.label55.TabIndex = 35;
			this.label55.Text = "限制此列表IP禁止访问！";
			// 
			// listBox_IP黑名单_禁止IP
			// 
			this.listBox_IP黑名单_禁止IP.FormattingEnabled = true;
			this.listBox_IP黑名单_禁止IP.ItemHeight = 12;
			this.listBox_IP黑名单_禁止IP.Location = new System.Drawing.Point(6, 59);
			this.listBox_IP黑名单_禁止IP.Name = "listBox_IP黑名单_禁止IP";
			this.listBox_IP黑名单_禁止IP.Size = new System.Drawing.Size(130, 280);
			this.listBox_IP黑名单_禁止IP.TabIndex = 34;
			this.listBox_IP黑名单_禁止IP.SelectedIndexChanged += new System.EventHandler(this.listBox_IP黑名单_禁止IP_SelectedIndexChanged);
			// 
			// textBox_IP黑名单_禁止IP
			// 
			this.textBox_IP黑名单_禁止IP.Location = new System.Drawing.Point(7, 23);
			this.textBox_IP黑名单_禁止IP.Name = "textBox_IP黑名单_禁止IP";
			this.textBox_IP黑名单_禁止IP.Size = new System.Drawing.Size(130, 21);
			this.textBox_IP黑名单_禁止IP.TabIndex = 33;
			this.textBox_IP黑名单_禁止IP.TextChanged += new System.EventHandler(this.textBox_IP黑名单_禁止IP_TextChanged);
			// 
			// button_IP黑名单_禁止IP_保存
			// 
			this.button_IP黑名单_禁止IP_保存.Location = new System.Drawing.Point(148, 116);
			this.button_IP黑名单_禁止IP_保存.Name = "button_IP黑名单_禁止IP_保存";
			this.button_IP黑名单_禁止IP_保存.Size = new System.Drawing.Size(46, 23);
			this.button_IP黑名单_禁止IP_保存.TabIndex = 31;
			this.button_IP黑名单_禁止IP_保存.Text = "保存";
			this.button_IP黑名单_禁止IP_保存.UseVisualStyleBackColor = true;
			this.button_IP黑名单_禁止IP_保存.Click += new System.EventHandler(this.button_IP黑名单_禁止IP_保存_Click);
			// 
			// button_IP黑名单_禁止IP_清空
			// 
			this.button_IP黑名单_禁止IP_清空.Location = new System.Drawing.Point(148, 85);
			this.button_IP黑名单_禁止IP_清空.Name = "button_IP黑名单_禁止IP_清空";
			this.button_IP黑名单_禁止IP_清空.Size = new System.Drawing.Size(46, 23);
			this.button_IP黑名单_禁止IP_清空.TabIndex = 30;
			this.button_IP黑名单_禁止IP_清空.Text = "清空";
			this.button_IP黑名单_禁止IP_清空.UseVisualStyleBackColor = true;
			this.button_IP黑名单_禁止IP_清空.Click += new System.EventHandler(this.button_IP黑名单_禁止IP_清空_Click);
			// 
			// button_IP黑名单_禁止IP_删除
			// 
			this.button_IP黑名单_禁止IP_删除.Location = new System.Drawing.Point(148, 54);
			this.button_IP黑名单_禁止IP_删除.Name = "button_IP黑名单_禁止IP_删除";
			this.button_IP黑名单_禁止IP_删除.Size = new System.Drawing.Size(46, 23);
			this.button_IP黑名单_禁止IP_删除.TabIndex = 29;
			this.button_IP黑名单_禁止IP_删除.Text = "删除";
			this.button_IP黑名单_禁止IP_删除.UseVisualStyleBackColor = true;
			this.button_IP黑名单_禁止IP_删除.Click += new System.EventHandler(this.button_IP黑名单_禁止IP_删除_Click);
			// 
			// button_IP黑名单_禁止IP_添加
			// 
			this.button_IP黑名单_禁止IP_添加.Location = new System.Drawing.Point(148, 23);
			this.button_IP黑名单_禁止IP_添加.Name = "button_IP黑名单_禁止IP_添加";
			this.button_IP黑名单_禁止IP_添加.Size = new System.Drawing.Size(46, 23);
			this.button_IP黑名单_禁止IP_添加.TabIndex = 28;
			this.button_IP黑名单_禁止IP_添加.Text = "添加";
			this.button_IP黑名单_禁止IP_添加.UseVisualStyleBackColor = true;
			this.button_IP黑名单_禁止IP_添加.Click += new System.EventHandler(this.button_IP黑名单_禁止IP_添加_Click);
			// 
			// tabPag_分析网站日志
			// 
			this.tabPag_分析网站日志.Controls.Add(this.label8);
			this.tabPag_分析网站日志.Controls.Add(this.label4);
			this.tabPag_分析网站日志.Controls.Add(this.button_分析网站日志_开始分析);
			this.tabPag_分析网站日志.Controls.Add(this.groupBox2);
			this.tabPag_分析网站日志.Controls.Add(this.comboBox_分析日志_日志列表);
			this.tabPag_分析网站日志.Controls.Add(this.label3);
			this.tabPag_分析网站日志.Controls.Add(this.label2);
			this.tabPag_分析网站日志.Controls.Add(this.comboBox_分析日志_网站列表);
			this.tabPag_分析网站日志.Location = new System.Drawing.Point(4, 21);
			this.tabPag_分析网站日志.Name = "tabPag_分析网站日志";
			this.tabPag_分析网站日志.Padding = new System.Windows.Forms.Padding(3);
			this.tabPag_分析网站日志.Size = new System.Drawing.Size(709, 403);
			this.tabPag_分析网站日志.TabIndex = 2;
			this.tabPag_分析网站日志.Text = "分析网站日志";
			this.tabPag_分析网站日志.UseVisualStyleBackColor = true;
			// 
			// comboBox_分析日志_日志列表
			// 
			this.comboBox_分析日志_日志列表.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox_分析日志_日志列表.Location = new System.Drawing.Point(135, 45);
			this.comboBox_分析日志_日志列表.MaxDropDownItems = 20;
			this.comboBox_分析日志_日志列表.Name = "comboBox_分析日志_日志列表";
			this.comboBox_分析日志_日志列表.Size = new System.Drawing.Size(507, 20);
			this.comboBox_分析日志_日志列表.Sorted = true;
			this.comboBox_分析日志_日志列表.TabIndex = 59;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(23, 50);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(107, 12);
			this.label3.TabIndex = 58;
			this.label3.Text = "2.选择要分析日志:";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(23, 15);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(107, 12);
			this.label2.TabIndex = 57;
			this.label2.Text = "1.选择被攻击网站:";
			// 
			// comboBox_分析日志_网站列表
			// 
			this.comboBox_分析日志_网站列表.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox_分析日志_网站列表.Location = new System.Drawing.Point(134, 11);
			this.comboBox_分析日志_网站列表.MaxDropDownItems = 20;
			this.comboBox_分析日志_网站列表.Name = "comboBox_分析日志_网站列表";
			this.comboBox_分析日志_网站列表.Size = new System.Drawing.Size(149, 20);
			this.comboBox_分析日志_网站列表.Sorted = true;
			this.comboBox_分析日志_网站列表.TabIndex = 56;
			this.comboBox_分析日志_网站列表.SelectedIndexChanged += new System.EventHandler(this.comboBox_分析日志_网站列表_SelectedIndexChanged);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.label7);
			this.groupBox2.Controls.Add(this.label6);
			this.groupBox2.Controls.Add(this.label5);
			this.groupBox2.Controls.Add(this.listBox_分析网站日志_恶意IP列表);
			this.groupBox2.Controls.Add(this.button_分析网站日志_IPSEC);
			this.groupBox2.Controls.Add(this.button_分析网站日志_清空IP列表);
			this.groupBox2.Controls.Add(this.button_分析网站日志_删除选中IP);
			this.groupBox2.Controls.Add(this.button_分析网站日志_保存到禁止IP);
			this.groupBox2.Location = new System.Drawing.Point(17, 97);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(686, 287);
			this.groupBox2.TabIndex = 61;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "检测出恶意IP";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(6, 344);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(137, 12);
			this.label5.TabIndex = 35;
			this.label5.Text = "限制此列表IP禁止访问！";
			// 
			// listBox_分析网站日志_恶意IP列表
			// 
			this.listBox_分析网站日志_恶意IP列表.FormattingEnabled = true;
			this.listBox_分析网站日志_恶意IP列表.ItemHeight = 12;
			this.listBox_分析网站日志_恶意IP列表.Location = new System.Drawing.Point(6, 30);
			this.listBox_分析网站日志_恶意IP列表.Name = "listBox_分析网站日志_恶意IP列表";
			this.listBox_分析网站日志_恶意IP列表.Size = new System.Drawing.Size(130, 244);
			this.listBox_分析网站日志_恶意IP列表.TabIndex = 34;
			// 
			// button_分析网站日志_IPSEC
			// 
			this.button_分析网站日志_IPSEC.Location = new System.Drawing.Point(148, 52);
			this.button_分析网站日志_IPSEC.Name = "button_分析网站日志_IPSEC";
			this.button_分析网站日志_IPSEC.Size = new System.Drawing.Size(94, 23);
			this.button_分析网站日志_IPSEC.TabIndex = 31;
			this.button_分析网站日志_IPSEC.Text = "新建IPSEC策略";
			this.button_分析网站日志_IPSEC.UseVisualStyleBackColor = true;
			this.button_分析网站日志_IPSEC.Click += new System.EventHandler(this.button_分析网站日志_IPSEC_Click);
			// 
			// button_分析网站日志_清空IP列表
			// 
			this.button_分析网站日志_清空IP列表.Location = new System.Drawing.Point(148, 112);
			this.button_分析网站日志_清空IP列表.Name = "button_分析网站日志_清空IP列表";
			this.button_分析网站日志_清空IP列表.Size = new System.Drawing.Size(94, 23);
			this.button_分析网站日志_清空IP列表.TabIndex = 30;
			this.button_分析网站日志_清空IP列表.Text = "清空IP列表";
			this.button_分析网站日志_清空IP列表.UseVisualStyleBackColor = true;
			this.button_分析网站日志_清空IP列表.Click += new System.EventHandler(this.button_分析网站日志_清空IP列表_Click);
			// 
			// button_分析网站日志_删除选中IP
			// 
			this.button_分析网站日志_删除选中IP.Location = new System.Drawing.Point(148, 81);
			this.button_分析网站日志_删除选中IP.Name = "button_分析网站日志_删除选中IP";
			this.button_分析网站日志_删除选中IP.Size = new System.Drawing.Size(94, 23);
			this.button_分析网站日志_删除选中IP.TabIndex = 29;
			this.button_分析网站日志_删除选中IP.Text = "删除选中IP";
			this.button_分析网站日志_删除选中IP.UseVisualStyleBackColor = true;
			this.button_分析网站日志_删除选中IP.Click += new System.EventHandler(this.button_分析网站日志_删除选中IP_Click);
			// 
			// button_分析网站日志_保存到禁止IP
			// 
			this.button_分析网站日志_保存到禁止IP.Location = new System.Drawing.Point(148, 23);
			this.button_分析网站日志_保存到禁止IP.Name = "button_分析网站日志_保存到禁止IP";
			this.button_分析网站日志_保存到禁止IP.Size = new System.Drawing.Size(94, 23);
			this.button_分析网站日志_保存到禁止IP.TabIndex = 28;
			this.button_分析网站日志_保存到禁止IP.Text = "保存到禁止IP";
			this.button_分析网站日志_保存到禁止IP.UseVisualStyleBackColor = true;
			this.button_分析网站日志_保存到禁止IP.Click += new System.EventHandler(this.button_分析网站日志_保存到禁止IP_Click);
			// 
			// button_分析网站日志_开始分析
			// 
			this.button_分析网站日志_开始分析.Location = new System.Drawing.Point(136, 71);
			this.button_分析网站日志_开始分析.Name = "button_分析网站日志_开始分析";
			this.button_分析网站日志_开始分析.Size = new System.Drawing.Size(65, 23);
			this.button_分析网站日志_开始分析.TabIndex = 62;
			this.button_分析网站日志_开始分析.Text = "开始分析";
			this.button_分析网站日志_开始分析.UseVisualStyleBackColor = true;
			this.button_分析网站日志_开始分析.Click += new System.EventHandler(this.button_分析网站日志_开始分析_Click);
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(23, 76);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(95, 12);
			this.label4.TabIndex = 63;
			this.label4.Text = "3.开始分析日志:";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(248, 30);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(239, 12);
			this.label6.TabIndex = 36;
			this.label6.Text = "注:保存到\"防攻击自定义\"中的禁止IP列表。";
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(248, 57);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(395, 12);
			this.label7.TabIndex = 37;
			this.label7.Text = "注:把恶意IP列表添加到\"本地安全设置\"中的\"IP安全策略\"-\"GodAntiCC\"。";
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(220, 76);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(275, 12);
			this.label8.TabIndex = 38;
			this.label8.Text = "注:分析日志防CC，为辅助增强功能。【可选功能】";
			// 
			// anticc
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(738, 448);
			this.Controls.Add(this.tabControl_防CC专版);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "anticc";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "固盾网站防御CC攻击专版  技术支持QQ12345678　http://galvaria.example ";
			this.Load += new System.EventHandler(this.anticc_Load);
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_防CC攻击_刷新次数)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_防CC攻击_每个秒数)).EndInit();
			this.groupBox_防御CC设置.ResumeLayout(false);
			this.groupBox_防御CC设置.PerformLayout();
			this.groupBox_防御CC管理.ResumeLayout(false);
			this.groupBox_防御CC管理.PerformLayout();
			this.groupBox_查看日志.ResumeLayout(false);
			this.groupBox_查看日志.PerformLayout();
			this.tabControl_防CC专版.ResumeLayout(false);
			this.tabPage_防CC系统管理.ResumeLayout(false);
			this.tabPage_防攻击自定义.ResumeLayout(false);
			this.groupBox17.ResumeLayout(false);
			this.groupBox17.PerformLayout();
			this.groupBox16.ResumeLayout(false);
			this.groupBox16.PerformLayout();
			this.groupBox15.ResumeLayout(false);
			this.groupBox15.PerformLayout();
			this.tabPag_分析网站日志.ResumeLayout(false);
			this.tabPag_分析网站日志.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		#region 程序入口

		/// <summary>
		/// Entry point. /INSTALL or /UNINSTALL, matched in any letter case, runs Setup and
		/// suppresses the window. Any other first argument falls through and the form opens as
		/// usual.
		/// </summary>
		[STAThread]
    static void Main(string[] args) 
    {
			bool loadForm=true;
			if(args.Length!=0)
			{
				string RetMessage="";

				switch(args[0].ToUpper())
				{
					case "/INSTALL":
					{
						loadForm=false;
						// FilterPath is fixed to the program's own folder before Setup runs,
						// because in this mode no metabase lookup is done.
						FilterPath=Application.StartupPath;
						RetMessage=Setup.InstallGodIisFireWall();
						if(RetMessage.Length!=0)
						{
							MessageBox.Show("安装过程中发生意外，请手动启用防火墙。\r\n\r\n错误信息为 '"+RetMessage+"'","安装失败",MessageBoxButtons.OK ,MessageBoxIcon.Error);	
						}
					}
						break;
					case "/UNINSTALL":
					{
						loadForm=false;
						FilterPath=Application.StartupPath;
						RetMessage=Setup.UninstallGodIisFireWall();
						if(RetMessage.Length!=0)
						{
							MessageBox.Show("卸载过程中发生意外，请手动停止防火墙。\r\n\r\n错误信息为 '"+RetMessage+"'","卸载失败",MessageBoxButtons.OK ,MessageBoxIcon.Error);	
						}
					}
						break;
				}
			}

			// The count includes this process, so a length of 1 means no other copy with the same
			// process name is running. With a second copy, an install or uninstall requested above
			// has still run; only the window is refused.
			Process currentProc=Process.GetCurrentProcess();
			Process[] procStart=Process.GetProcessesByName(currentProc.ProcessName);
			if (procStart.Length==1)
			{
				// Version 5.2 is the only OS version that skips this notice. Any other version
				// just shows it, and startup continues.
				if(Environment.OSVersion.Version.Major != 5 || Environment.OSVersion.Version.Minor != 2)
				{
					MessageBox.Show("程序只在Windows 2003中测试通过！\r\n如有异常请联系技术QQ 12345678","提示",MessageBoxButtons.OK ,MessageBoxIcon.Information);	
				}

				// The .NET 2.0 folder is looked for under the system root, whatever its drive.
				// Unlike the OS check, a failure here ends startup, even in /INSTALL mode after
				// setup has already run.
				if(!System.IO.Directory.Exists(Environment.GetEnvironmentVariable("SystemRoot")+"\\Microsoft.NET\\Framework\\v2.0.50727"))
				{
					MessageBox.Show("程序只在Windows 2003+.Net 2.0中测试通过！\r\n如有异常请联系技术QQ 12345678","提示",MessageBoxButtons.OK ,MessageBoxIcon.Information);	
					return;
				}

				// Both calls must come before the first window is created;
				// SetCompatibleTextRenderingDefault throws if a window already exists.
				Application.EnableVisualStyles();
				Application.SetCompatibleTextRenderingDefault(false);
				if(loadForm)
					Application.Run(new anticc());
			}
			else
			{
				MessageBox.Show("程序已经运行！","提示",MessageBoxButtons.OK ,MessageBoxIcon.Information);	
			}
		}
		#endregion


		#region 主要代码
		
		private void anticc_Load(object sender, System.EventArgs e)
		{
			CurrentDirectory=Application.StartupPath;
		    if(System.IO.File.Exists(CurrentDirectory+"\\GodIisFireWall.tlb"))
			{
				// This uses the Hours component of the TimeSpan, not its total. For example, 26
				// hours elapsed gives Hours = 2 and the branch runs, while 24.5 hours gives Hours
				// = 0 and it does not.
				DateTime fileTime=System.IO.File.GetLastAccessTime(CurrentDirectory+"\\GodIisFireWall.tlb"),now=System.DateTime.Now;
				if((now-fileTime).Hours>1)
				{
					bool rs=RegForm.IsReg;
				}
			}

			//判断是否已安装和安装目录位置
			DirectoryEntry parent=new DirectoryEntry("IIS://localhost/W3SVC/Filters");
			// Children.Find throws when no IIsFilter named anticc exists. Reading FilterPath also
			// throws if that property is absent. Either case lands in the catch, which marks the
			// filter as not installed.
			try
			{
				DirectoryEntry child=parent.Children.Find("anticc","IIsFilter") ;
				// FilterPath in the metabase is the full path of the filter file; only its folder
				// is kept.
				anticc.FilterPath=new System.IO.FileInfo(child.Properties["FilterPath"].Value.ToString()).Directory.FullName;
				anticc.IsInstall=true;

				child.Close();
				parent.Close();
			}
			catch
			{
				parent.Close();
				anticc.FilterPath=Application.StartupPath;
				anticc.IsInstall=false;
			}

			//设置防火墙状态
			if(IsInstall)
			{
				label_防护设置_当前状态.ForeColor=Color.Green;
				label_防护设置_当前状态.Text="防火墙已启用";
			}
			else
			{
				label_防护设置_当前状态.ForeColor=Color.Red;
				label_防护设置_当前状态.Text="防火墙未启用";
			}

			// The settings are read before the lists. Both read files under CurrentDirectory,
			// which is set at the top of this method.
			ReadConfigFile();
			ReadConfigSelf();
		}

		//添加禁止IP
		private void button_IP黑名单_禁止IP_添加_Click(object sender, System.EventArgs e)
		{
			if(textBox_IP黑名单_禁止IP.Text=="")
			{
				return;
			}

			System.Text.RegularExpressions.Regex regIP=new System.Text.RegularExpressions.Regex(@"^(\d{1,2}|1\d\d|2[0-4]\d|25[0-5])\.(\d{1,2}|1\d\d|2[0-4]\d|25[0-5])\.(\d{1,2}|1\d\d|2[0-4]\d|25[0-5])\.(\d{1,2}|1\d\d|2[0-4]\d|25[0-5])$");
			
			if(!regIP.IsMatch(textBox_IP黑名单_禁止IP.Text))
			{
				MessageBox.Show("IP格式不正确！","错误",MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
				return;
			}

			if(listBox_IP黑名单_禁止IP.Items.Contains(textBox_IP黑名单_禁止IP.Text))
			{
				MessageBox.Show("已存在该IP！","错误",MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
				return;
			}
			
			//这个IP，如果存在于允许IP列表 则提示是否强制移到禁止IP列表
			if(listBox_IP黑名单_允许IP.Items.Contains(textBox_IP黑名单_禁止IP.Text))
			{
				// A Yes moves the address from the allowed list to the blocked list. A No leaves
				// both lists and the text box unchanged. Either way the method ends here.
				DialogResult MsgRes=MessageBox.Show("已存在'允许IP'中！点击【是】，强制添加该IP到禁止IP列表！","固盾提示",MessageBoxButtons.YesNo,MessageBoxIcon.Exclamation);
				if(MsgRes==DialogResult.Yes)
				{
					// Add returns the new item's index, and selecting it raises
					// SelectedIndexChanged, which enables the delete button.
					listBox_IP黑名单_禁止IP.SelectedIndex = listBox_IP黑名单_禁止IP.Items.Add(textBox_IP黑名单_禁止IP.Text);
					listBox_IP黑名单_允许IP.Items.Remove(textBox_IP黑名单_禁止IP.Text);
					textBox_IP黑名单_禁止IP.Text="";
				}
				return;
			}

			listBox_IP黑名单_禁止IP.SelectedIndex = listBox_IP黑名单_禁止IP.Items.Add(textBox_IP黑名单_禁止IP.Text);
			textBox_IP黑名单_禁止IP.Text="";
		}
		
		//添加允许IP
		private void button_IP黑名单_允许IP_添加_Click(object sender, System.EventArgs e)
		{
			if(textBox_IP黑名单_允许IP.Text=="")
			{
				return;
			}

			// Same anchored dotted-quad test as the blocked list. The whole text must be the
			// address.
			System.Text.RegularExpressions.Regex regIP=new System.Text.RegularExpressions.Regex(@"^(\d{1,2}|1\d\d|2[0-4]\d|25[0-5])\.(\d{1,2}|1\d\d|2[0-4]\d|25[0-5])\.(\d{1,2}|1\d\d|2[0-4]\d|25[0-5])\.(\d{1,2}|1\d\d|2[0-4]\d|25[0-5])$");
			
			if(!regIP.IsMatch(textBox_IP黑名单_允许IP.Text))
			{
				MessageBox.Show("IP格式不正确！","错误",MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
				return;
			}

			if(listBox_IP黑名单_允许IP.Items.Contains(textBox_IP黑名单_允许IP.Text))
			{
				MessageBox.Show("已存在该IP！","错误",MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
				return;
			}

			// This mirrors the blocked-list check, so an address ends up in only one of the two
			// lists when added through these buttons.
			if(listBox_IP黑名单_禁止IP.Items.Contains(textBox_IP黑名单_允许IP.Text))
			{
				DialogResult MsgRes=MessageBox.Show("已存在'禁止IP'中！点击【是】，强制添加该IP到允许IP列表！","固盾提示",MessageBoxButtons.YesNo,MessageBoxIcon.Exclamation);
				if(MsgRes==DialogResult.Yes)
				{
					listBox_IP黑名单_允许IP.SelectedIndex = listBox_IP黑名单_允许IP.Items.Add(textBox_IP黑名单_允许IP.Text);
					listBox_IP黑名单_禁止IP.Items.Remove(textBox_IP黑名单_允许IP.Text);
					textBox_IP黑名单_允许IP.Text="";
				}
				return;
			}

			listBox_IP黑名单_允许IP.SelectedIndex = listBox_IP黑名单_允许IP.Items.Add(textBox_IP黑名单_允许IP.Text);
			textBox_IP黑名单_允许IP.Text="";
		}

		//添加自由域名
		private void button_IP黑名单_自由域名_添加_Click(object sender, System.EventArgs e)
		{
			if(textBox_IP黑名单_自由域名.Text=="")
			{
				return;
			}

			// This is also anchored. The whole text must be two or more dot-separated labels.
			System.Text.RegularExpressions.Regex regDomain=new System.Text.RegularExpressions.Regex(@"^[a-zA-Z0-9][-a-zA-Z0-9]{0,62}(\.[a-zA-Z0-9][-a-zA-Z0-9]{0,62})+\.?$");
			
			// Accepts two or more labels of 1 to 63 letters, digits or hyphens, each starting with
			// a letter or digit. For example, "a-b.c" passes, while "localhost" and "-a.b" fail.
			if(!regDomain.IsMatch(textBox_IP黑名单_自由域名.Text))
			{
				MessageBox.Show("域名格式不正确！","错误",MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
				return;
			}

			if(listBox_IP黑名单_自由域名.Items.Contains(textBox_IP黑名单_自由域名.Text))
			{
				MessageBox.Show("已存在该域名！","错误",MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
				return;
			}

			listBox_IP黑名单_自由域名.SelectedIndex = listBox_IP黑名单_自由域名.Items.Add(textBox_IP黑名单_自由域名.Text);
			textBox_IP黑名单_自由域名.Text="";
		}

		//删除禁止IP
		private void button_IP黑名单_禁止IP_删除_Click(object sender, System.EventArgs e)
		{
			// Nothing is removed when no row is selected.
			if(listBox_IP黑名单_禁止IP.SelectedIndex!=-1)
			{
				listBox_IP黑名单_禁止IP.Items.RemoveAt(listBox_IP黑名单_禁止IP.SelectedIndex);
			}
		}

		//删除允许IP
		private void button_IP黑名单_允许IP_删除_Click(object sender, System.EventArgs e)
		{
			if(listBox_IP黑名单_允许IP.SelectedIndex!=-1)
			{
				listBox_IP黑名单_允许IP.Items.RemoveAt(listBox_IP黑名单_允许IP.SelectedIndex);
			}
		}

		//删除自由域名
		private void button_IP黑名单_自由域名_删除_Click(object sender, System.EventArgs e)
		{
			if(listBox_IP黑名单_自由域名.SelectedIndex!=-1)
			{
				listBox_IP黑名单_自由域名.Items.RemoveAt(listBox_IP黑名单_自由域名.SelectedIndex);
			}
		}

		//清空禁止IP列表
		private void button_IP黑名单_禁止IP_清空_Click(object sender, System.EventArgs e)
		{
			listBox_IP黑名单_禁止IP.Items.Clear();
		}

		//清空允许IP列表
		private void button_IP黑名单_允许IP_清空_Click(object sender, System.EventArgs e)
		{
			listBox_IP黑名单_允许IP.Items.Clear();
		}

		//清空自由域名列表
		private void button_IP黑名单_自由域名_清空_Click(object sender, System.EventArgs e)
		{
			listBox_IP黑名单_自由域名.Items.Clear();
		}

		//禁止转换为允许IP
		private void button_IP黑名单_禁止IP到允许IP_Click(object sender, System.EventArgs e)
		{

			if(listBox_IP黑名单_禁止IP.SelectedIndex==-1)
			{
				return;
			}
			
			// SelectedItem is copied into the target before RemoveAt runs, while the source's
			// SelectedIndex still points at the row being moved.
			listBox_IP黑名单_允许IP.SelectedIndex = listBox_IP黑名单_允许IP.Items.Add(listBox_IP黑名单_禁止IP.SelectedItem);
			listBox_IP黑名单_禁止IP.Items.RemoveAt(listBox_IP黑名单_禁止IP.SelectedIndex);
		}

		//允许转换为禁止IP
		private void button_IP黑名单_允许IP到禁止IP_Click(object sender, System.EventArgs e)
		{

			if(listBox_IP黑名单_允许IP.SelectedIndex==-1)
			{
				return;
			}
			
			listBox_IP黑名单_禁止IP.SelectedIndex = listBox_IP黑名单_禁止IP.Items.Add(listBox_IP黑名单_允许IP.SelectedItem);
			listBox_IP黑名单_允许IP.Items.RemoveAt(listBox_IP黑名单_允许IP.SelectedIndex);
		}

		//如果列表框未选择项删除删除按纽
		private void listBox_IP黑名单_禁止IP_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// This keeps the delete button enabled only while a row is selected.
			if(listBox_IP黑名单_禁止IP.SelectedIndex==-1)
			{
				button_IP黑名单_禁止IP_删除.Enabled=false;
				return;
			}
			button_IP黑名单_禁止IP_删除.Enabled=true;
		}

		//如果列表框未选择项删除删除按纽
		private void listBox_IP黑名单_允许IP_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(listBox_IP黑名单_允许IP.SelectedIndex==-1)
			{
				button_IP黑名单_允许IP_删除.Enabled=false;
				return;
			}
			button_IP黑名单_允许IP_删除.Enabled=true;
		}

		//如果列表框未选择项删除删除按纽
		private void listBox_IP黑名单_自由域名_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(listBox_IP黑名单_自由域名.SelectedIndex==-1)
			{
				button_IP黑名单_自由域名_删除.Enabled=false;
				return;
			}
			button_IP黑名单_自由域名_删除.Enabled=true;
		}

		//保存允许IP设置
		private void button_IP黑名单_允许IP_保存_Click(object sender, System.EventArgs e)
		{
			// All three save buttons call WriteConfigSelf, which rewrites all three list files,
			// not just the one for this button.
			WriteConfigSelf();
		}

		//保存禁止IP设置
		private void button_IP黑名单_禁止IP_保存_Click(object sender, System.EventArgs e)
		{
			// Only the blocked list adds the reminder that IIS must be restarted.
			WriteConfigSelf();
			MessageBox.Show("禁止IP保存成功后需要重启IIS才能生效！","提示！",MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
		}

		//保存自由域名设置
		private void button_IP黑名单_自由域名_保存_Click(object sender, System.EventArgs e)
		{
			WriteConfigSelf();
		}


		//禁止IP文本变化事件
		private void textBox_IP黑名单_禁止IP_TextChanged(object sender, System.EventArgs e)
		{
		}

		//允许IP文本变化事件
		private void textBox_IP黑名单_允许IP_TextChanged(object sender, System.EventArgs e)
		{
		}

		//自由域名文本变化事件
		private void textBox_IP黑名单_自由域名_TextChanged(object sender, System.EventArgs e)
		{
		}

		//防CC页面类型添加
		private void button_防CC攻击_添加_Click(object sender, System.EventArgs e)
		{
			// TextChanged keeps a leading dot in the box, so a lone "." means nothing has been
			// typed.
			if(textBox_防CC攻击_页面类型.Text==".")
			{
				return;
			}

			// The pattern is unanchored: some character followed by a word character anywhere in
			// the text. Because the text begins with a dot, ".asp" passes and ".-" fails.
			System.Text.RegularExpressions.Regex pageType=new System.Text.RegularExpressions.Regex(@".\w");
			
			if(!pageType.IsMatch(textBox_防CC攻击_页面类型.Text))
			{
				MessageBox.Show("文件后缀格式不正确！","错误",MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
				return;
			}

			if(listBox_防CC攻击_页面类型.Items.Contains(textBox_防CC攻击_页面类型.Text))
			{
				MessageBox.Show("该后缀已存在！","错误",MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
				return;
			}

			// Clearing the box triggers TextChanged, which turns "" back into "." for the next
			// entry.
			listBox_防CC攻击_页面类型.SelectedIndex=listBox_防CC攻击_页面类型.Items.Add(textBox_防CC攻击_页面类型.Text);
			textBox_防CC攻击_页面类型.Text="";
		}
		//防CC页面类型删除
		private void button_防CC攻击_删除_Click(object sender, System.EventArgs e)
		{
			if(listBox_防CC攻击_页面类型.SelectedIndex!=-1)
			{
				listBox_防CC攻击_页面类型.Items.RemoveAt(listBox_防CC攻击_页面类型.SelectedIndex);
			}
		}
		//防CC页面类型清空
		private void button_防CC攻击_清空_Click(object sender, System.EventArgs e)
		{
			listBox_防CC攻击_页面类型.Items.Clear();
		}
		//防CC页面类型设置默认值
		private void button_防CC攻击_默认_Click(object sender, System.EventArgs e)
		{
			// This replaces the current list with a fixed set. Nothing is saved until the save
			// button is pressed.
			string DefaultPostfix=".asp|.asa|.php|.jsp|.aspx";
			string[] Post=DefaultPostfix.Split(new char[]{'|'});
			listBox_防CC攻击_页面类型.Items.Clear();
			for(int i=0;i<Post.Length;i++)
			{
				if(Post[i]!="")
				{
					if(listBox_防CC攻击_页面类型.Items.Contains(Post[i]))
					{
						MessageBox.Show("已存在该扩展名!","提示!",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
						return;
					}
					listBox_防CC攻击_页面类型.Items.Add(Post[i]);
				}
			}
		}

		//启用防火墙
		private void button_启用防火墙_Click(object sender, System.EventArgs e)
		{
			//判断是否安装
			if(!IsInstall)
			{
				// Setup returns an empty string on success and an error message otherwise.
				string rs=Setup.InstallGodIisFireWall();
				if(rs=="")
				{
					anticc.IsInstall=true;
					label_防护设置_当前状态.Visible=true;
					label_防护设置_当前状态.Text="防火墙已启用";
					label_防护设置_当前状态.ForeColor=Color.Green;
					label_防护设置_当前状态.ForeColor=Color.Green;
				}
				else
				{
					MessageBox.Show(rs,"失败！",MessageBoxButtons.OK,MessageBoxIcon.Error);
				}
			}
		}

		//停用防火墙
		private void button_停用防火墙_Click(object sender, System.EventArgs e)
		{
			// Uninstall runs only while IsInstall is true. A failure leaves the flag and the label
			// unchanged.
			if(IsInstall)
			{
				string rs=Setup.UninstallGodIisFireWall();
				if(rs=="")
				{
					anticc.IsInstall=false;
					label_防护设置_当前状态.Text="防火墙未启用";
					label_防护设置_当前状态.ForeColor=Color.Red;
					label_防护设置_当前状态.ForeColor=Color.Red;
				}
				else
				{
					MessageBox.Show(rs,"失败！",MessageBoxButtons.OK,MessageBoxIcon.Error);
				}
			}
		}

		//保存设置
		private void button_保存设置_Click(object sender, System.EventArgs e)
		{
			// Saving is refused once today's date passes a fixed cutoff. The other buttons are not
			// gated by this check.
			if(DateTime.Today.Date>DateTime.Parse("2009-6-3"))
			{
				MessageBox.Show("已过试用期配置不能更改,请注册后使用！","提示",MessageBoxButtons.OK ,MessageBoxIcon.Information);
				return;
			}
			WriteConfigFile();
		}

		//重启IIS服务
		private void button_重启IIS服务_Click(object sender, System.EventArgs e)
		{
			try
			{
				// iisreset is started hidden and not waited for, so the success message means only
				// that the process started. The catch covers a failure to start it.
				System.Diagnostics.ProcessStartInfo pinfo=new System.Diagnostics.ProcessStartInfo("iisreset");
				pinfo.WindowStyle=ProcessWindowStyle.Hidden;
				System.Diagnostics.Process.Start(pinfo);
				MessageBox.Show("已通知IIS重启！","成功",MessageBoxButtons.OK ,MessageBoxIcon.Information);
			}
			catch
			{
				MessageBox.Show("重新启动IIS失败,请手动重启！","失败",MessageBoxButtons.OK ,MessageBoxIcon.Information);
			}
		}

		//注册信息
		private void button_注册信息_Click(object sender, System.EventArgs e)
		{
			// TopMost is cleared so the new window, which is shown without blocking, can appear
			// above this one.
			this.TopMost=false;
			RegForm pRegForm=new RegForm();
			pRegForm.Show();
		}

		//防CC页面类型 验证
		private void textBox_防CC攻击_页面类型_TextChanged(object sender, System.EventArgs e)
		{
			// Trim strips dots at both ends, then a single dot is put back. For example, "php",
			// ".php" and "..php." all become ".php". Setting Text raises TextChanged again, but
			// the second pass yields the same text.
			textBox_防CC攻击_页面类型.Text="."+textBox_防CC攻击_页面类型.Text.Trim(new char[]{'.'});
			// Setting Text moves the caret to the start, so it is put back at the end for
			// continued typing.
			textBox_防CC攻击_页面类型.SelectionStart=textBox_防CC攻击_页面类型.Text.Length;
		}
		//防CC页面类型表切换
		private void listBox_防CC攻击_页面类型_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		}
		//CC防御时间
		private void numericUpDown_防CC攻击_每个秒数_ValueChanged(object sender, System.EventArgs e)
		{
		}

		//CC防御次数
		private void numericUpDown_防CC攻击_刷新次数_ValueChanged(object sender, System.EventArgs e)
		{

		}


		//查看日志
		private void button_日志记录_查看CC攻击日志_Click(object sender, System.EventArgs e)
		{
			// Reports are one XML file per day, named by the picked date as yyyyMMdd.xml.
			// Process.Start opens the file with its associated program.
			this.TopMost=false;
			ReportPath=Application.StartupPath+"\\Data\\LogFiles\\AntiCCLog\\";

			string CCreportPath=ReportPath+dateTimePicker_日志记录_选择日期.Value.ToString("yyyyMMdd")+".xml";
			if(!File.Exists(CCreportPath))
			{
				MessageBox.Show("选择日期没有日志文件！","提示",MessageBoxButtons.OK ,MessageBoxIcon.Information);
				return;
			}
			
			try
			{
				System.Diagnostics.Process.Start(CCreportPath);
			}
			catch
			{
				MessageBox.Show("请检查浏览器是否正常！","提示",MessageBoxButtons.OK ,MessageBoxIcon.Information);
				return;
			}
		}
		
		private void button_日志记录_清空CC攻击日志_Click(object sender, System.EventArgs e)
		{
			ReportPath=Application.StartupPath+"\\Data\\LogFiles\\AntiCCLog\\";
			if(!Directory.Exists(ReportPath))
			{
				MessageBox.Show("日志目录不存在！","提示",MessageBoxButtons.OK ,MessageBoxIcon.Information);
				return;
			}

			// Only *.xml files in the folder itself are deleted; subfolders and other files are
			// left alone.
			string [] FileNameList=Directory.GetFiles(ReportPath,"*.xml");
			for(int i=0;i<FileNameList.Length;i++)
			{
				if(File.Exists(FileNameList[i]))
				{
					File.Delete(FileNameList[i]);
				}
			}
			this.label_日志记录_清空状态.Text="已清空防CC攻击日志！";
			this.label_日志记录_清空状态.ForeColor=Color.Green;
		}

		//打开攻击日志目录
		private void button_日志记录_打开CC攻击日志目录_Click(object sender, System.EventArgs e)
		{
			this.TopMost=false;

			ReportPath=Application.StartupPath+"\\Data\\LogFiles\\AntiCCLog\\";
			if(!Directory.Exists(ReportPath))
			{
				MessageBox.Show("日志目录不存在！","提示",MessageBoxButtons.OK ,MessageBoxIcon.Information);
				return;
			}

			// Starting a folder path opens it in the shell's file browser.
			System.Diagnostics.Process.Start(ReportPath);
		}

		//分析日志－－选择一个站点
		private void comboBox_分析日志_网站列表_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// This runs when ReadConfigFile sets SelectedIndex to 0 and again on every site
			// change. The log list is cleared first so logs from the previous site never stay
			// listed.
			comboBox_分析日志_日志列表.Items.Clear();
			// The item is the site's metabase key. Enumlogfiles returns null on any error, and
			// that case is handled here the same way as a site with no logs.
			string[] logPath=Enumlogfiles(comboBox_分析日志_网站列表.SelectedItem.ToString());
			if( logPath!=null && logPath.Length>0)
			{
				comboBox_分析日志_日志列表.Items.AddRange(logPath);
				// Entries are full paths, and the list is sorted, so index 0 is the alphabetically
				// first file.
				comboBox_分析日志_日志列表.SelectedIndex=0;
			}
			else
			{
				MessageBox.Show("所选网站没有访问日志，若使用分析功能\r\n请在IIS信息管理中，打开站点【属性】-选中‘启用日志记录’！","保存成功！",MessageBoxButtons.OK,MessageBoxIcon.Information);
			}
		}

		//分析日志－－开始分析
		private void button_分析网站日志_开始分析_Click(object sender, System.EventArgs e)
		{
			// The rule uses AntiCCSecond, AntiCCRefresh and AntiCCPostfix as last loaded or saved.
			// Edits on the settings tab that have not been saved do not affect this analysis.
			if(comboBox_分析日志_日志列表.SelectedIndex==-1)
			{
				MessageBox.Show("请先选择要分析的日志！","提示",MessageBoxButtons.OK,MessageBoxIcon.Information);
				return;
			}

			// W3C 扩展格式：#Fields: 行给出各列的顺序，其余以 # 开头的行跳过
			string[] logLines=ReadTextFile(comboBox_分析日志_日志列表.SelectedItem.ToString()).Replace("\r\n","\n").Split(new char[]{'\n'});
			int date=-1,time=-1,clientIP=-1,uriStem=-1;
			//每个IP和页面：本轮第一次访问的时间和本轮的访问次数
			System.Collections.Hashtable firstTime=new System.Collections.Hashtable();
			System.Collections.Hashtable refresh=new System.Collections.Hashtable();
			// The hashtables are new for each run and the result list is cleared, so each analysis
			// starts from nothing.
			listBox_分析网站日志_恶意IP列表.Items.Clear();
			for(int i=0;i<logLines.Length;i++)
			{
				string[] fields=logLines[i].Trim().Split(new char[]{' '});
				if(fields[0]=="#Fields:")
				{
					// fields[0] is the "#Fields:" token itself, so a data column's index is its
					// position in the header minus one. For example, "#Fields: date time c-ip
					// cs-uri-stem" gives date 0, time 1, c-ip 2 and cs-uri-stem 3.
					date=Array.IndexOf(fields,"date")-1;
					time=Array.IndexOf(fields,"time")-1;
					clientIP=Array.IndexOf(fields,"c-ip")-1;
					uriStem=Array.IndexOf(fields,"cs-uri-stem")-1;
					continue;
				}
				// Before any header is seen, all four indices are -1. A header missing one of the
				// four names gives -2. Both cases make the minimum negative, so the line is
				// skipped. A line too short to hold the largest needed index is skipped as well.
				if(logLines[i].StartsWith("#") || Math.Min(Math.Min(date,time),Math.Min(clientIP,uriStem))<0 || fields.Length<=Math.Max(Math.Max(date,time),Math.Max(clientIP,uriStem)))
				{
					continue;
				}

				//和筛选器相同的页面类型检查
				string page=fields[uriStem];
				int lastPoint=page.LastIndexOf('.');
				// The check needs a dot after the last slash, so "/a.b/c" is skipped. The
				// extension with its dot is lowercased and searched with a trailing '|' in the
				// '|'-terminated list. For example, "/x.ASP" matches ".asp|" in ".asp|.php|".
				if(lastPoint<=page.LastIndexOf('/') || (AntiCCPostfix+"|").IndexOf(page.Substring(lastPoint).ToLower()+"|")==-1)
				{
					continue;
				}

				//允许每隔 AntiCCSecond 毫秒刷新 AntiCCRefresh 次
				DateTime visitTime=DateTime.Parse(fields[date]+" "+fields[time]);
				// Hits are counted separately for each client IP and page pair, so one IP
				// requesting two different pages fills two separate counters.
				string key=fields[clientIP]+"|"+page;
				// The window is anchored at the first hit of the current round, not at the latest
				// hit. With 3000 ms and 2 allowed, hits at 0, 1 and 2 s count 1, 2, 3 and the
				// third flags the IP. A hit at 3.5 s would instead reset the count to 1 with a new
				// start time.
				if(firstTime.ContainsKey(key) && (visitTime-(DateTime)firstTime[key]).TotalMilliseconds<AntiCCSecond)
				{
					refresh[key]=(int)refresh[key]+1;
				}
				else
				{
					firstTime[key]=visitTime;
					refresh[key]=1;
				}
				// Each IP is listed once, even if it exceeds the limit on several pages or in
				// several rounds.
				if((int)refresh[key]>AntiCCRefresh && !listBox_分析网站日志_恶意IP列表.Items.Contains(fields[clientIP]))
				{
					listBox_分析网站日志_恶意IP列表.Items.Add(fields[clientIP]);
				}
			}
		}

		//分析日志－－新建IPSec策略
		private void button_分析网站日志_IPSEC_Click(object sender, System.EventArgs e)
		{
			// The loop builds netsh commands in dependency order: policy, block action, one filter
			// per listed IP toward this host, the rule joining them, and finally assignment.
			if(listBox_分析网站日志_恶意IP列表.Items.Count==0)
			{
				return;
			}

			//策略、阻止的筛选器操作、每个恶意IP到本机的筛选器、连接它们的规则，最后指派策略
			System.Collections.ArrayList commands=new System.Collections.ArrayList();
			commands.Add("ipsec static add policy name=GodAntiCC");
			commands.Add("ipsec static add filteraction name=GodAntiCCBlock action=block");
			for(int i=0;i<listBox_分析网站日志_恶意IP列表.Items.Count;i++)
			{
				commands.Add("ipsec static add filter filterlist=GodAntiCCList srcaddr="+listBox_分析网站日志_恶意IP列表.Items[i].ToString()+" dstaddr=me");
			}
			commands.Add("ipsec static add rule name=GodAntiCCRule policy=GodAntiCC filterlist=GodAntiCCList filteraction=GodAntiCCBlock");
			commands.Add("ipsec static set policy name=GodAntiCC assign=y");

			try
			{
				// Each netsh process is waited for before the next one starts, because later
				// commands refer to names created by earlier ones. The catch covers a failure to
				// start netsh.
				for(int i=0;i<commands.Count;i++)
				{
					System.Diagnostics.ProcessStartInfo pinfo=new System.Diagnostics.ProcessStartInfo("netsh",commands[i].ToString());
					pinfo.WindowStyle=ProcessWindowStyle.Hidden;
					System.Diagnostics.Process.Start(pinfo).WaitForExit();
				}
				MessageBox.Show("已添加到IP安全策略GodAntiCC！","成功",MessageBoxButtons.OK ,MessageBoxIcon.Information);
			}
			catch
			{
				MessageBox.Show("新建IPSEC策略失败,请手动添加！","失败",MessageBoxButtons.OK ,MessageBoxIcon.Information);
			}
		}

		//分析日志－－删除选中IP
		private void button_分析网站日志_删除选中IP_Click(object sender, System.EventArgs e)
		{
			if(listBox_分析网站日志_恶意IP列表.SelectedIndex!=-1)
			{
				listBox_分析网站日志_恶意IP列表.Items.RemoveAt(listBox_分析网站日志_恶意IP列表.SelectedIndex);
			}
		}

		//分析日志－－清空IP列表
		private void button_分析网站日志_清空IP列表_Click(object sender, System.EventArgs e)
		{
			listBox_分析网站日志_恶意IP列表.Items.Clear();
		}

		//分析日志－－保存到禁止IP
		private void button_分析网站日志_保存到禁止IP_Click(object sender, System.EventArgs e)
		{
			// Items already in the blocked list are skipped. WriteConfigSelf then saves all three
			// list files at once.
			for(int i=0;i<listBox_分析网站日志_恶意IP列表.Items.Count;i++)
			{
				if(!listBox_IP黑名单_禁止IP.Items.Contains(listBox_分析网站日志_恶意IP列表.Items[i]))
				{
					listBox_IP黑名单_禁止IP.Items.Add(listBox_分析网站日志_恶意IP列表.Items[i]);
				}
			}
			WriteConfigSelf();
		}


		//读取配置文件
		private void ReadConfigFile()
		{
			// Config.ReadConfigFile leaves ConfigDataSet null when data.xml cannot be loaded. That
			// case is handled with built-in defaults.
			ConfigFile=new Config();
			ConfigFile.ReadConfigFile(CurrentDirectory+"\\Data\\data.xml");

			if(ConfigFile.ConfigDataSet==null)
			{
				ConfigFile=new Config();
				MessageBox.Show("配置文件不存在，程序载入默认配置！\r\n设置完成后，请点击'保存设置'。","提示",MessageBoxButtons.OK ,MessageBoxIcon.Exclamation);
				AntiCCPostfix=".asp|.jsp|.php|.aspx";
				AntiCCSecond=3000;
				AntiCCRefresh=2;

			}
			else
			{
				// The settings live in the first row of the Basic table: milliseconds, count and
				// extension list, in that order. The int casts need the first two columns to hold
				// Int32 values.
				object[] data=ConfigFile.ConfigDataSet.Tables["Basic"].Rows[0].ItemArray;
				AntiCCSecond=(int)data[0];
				AntiCCRefresh=(int)data[1];					
				AntiCCPostfix=((string)data[2]).ToLower();
			}

			// Empty pieces from stray '|' separators and repeated extensions are dropped when
			// filling the list.
			if(AntiCCPostfix!=null)
			{
				string[] Postfix=AntiCCPostfix.Split(new char[]{'|'});
				listBox_防CC攻击_页面类型.Items.Clear();
				for(int i=0;i<Postfix.Length;i++)
				{
					if(Postfix[i]!="" && !listBox_防CC攻击_页面类型.Items.Contains(Postfix[i]))
					{
						listBox_防CC攻击_页面类型.Items.Add(Postfix[i]);
					}
				}
			}

			// NumericUpDown throws if the value is outside its Minimum and Maximum. Stored values
			// must therefore be 100–10000 ms and 1–10 hits.
			numericUpDown_防CC攻击_每个秒数.Value = AntiCCSecond;
			numericUpDown_防CC攻击_刷新次数.Value = AntiCCRefresh;

			//读取站点名称
			string[] siteList=EnumSite();
			if(siteList!=null && siteList.Length>0)
			{
				comboBox_分析日志_网站列表.Items.AddRange(siteList);
				// Selecting index 0 raises SelectedIndexChanged, which fills the log list for the
				// first site.
				comboBox_分析日志_网站列表.SelectedIndex=0;
			}
		}

		//写入设置
		private void WriteConfigFile()
		{
			// The extensions are joined with a trailing separator, which is then trimmed. For
			// example, [".asp", ".php"] gives ".asp|.php|" and then ".asp|.php".
			AntiCCPostfix="";
			for(int i=0;i<listBox_防CC攻击_页面类型.Items.Count;i++)
			{
				AntiCCPostfix+=listBox_防CC攻击_页面类型.Items[i].ToString()+"|";
			}
			AntiCCPostfix=AntiCCPostfix.Trim(new char[]{'|'});
			// The decimal values convert to whole numbers here. The step of 100 and whole-number
			// entry keep them integral.
			AntiCCRefresh=(int)numericUpDown_防CC攻击_刷新次数.Value;
			AntiCCSecond=(int)numericUpDown_防CC攻击_每个秒数.Value;

			//写入配置文件
			ConfigFile.ConfigDataSet.Tables["Basic"].Rows.Clear();
			// The Basic table is reduced to exactly one row, which is the row ReadConfigFile reads
			// back.
			ConfigFile.ConfigDataSet.Tables["Basic"].Rows.Add(new object[3]{AntiCCSecond,AntiCCRefresh,AntiCCPostfix});
			ConfigFile.ConfigDataSet.AcceptChanges();

			try
			{
				// The XML is written to memory first, so data.xml is replaced only when WriteXml
				// has succeeded.
				System.IO.MemoryStream memoryStream=new System.IO.MemoryStream();
				System.Xml.XmlTextWriter writer=new System.Xml.XmlTextWriter(memoryStream,System.Text.Encoding.Default);
				writer.WriteStartDocument();
				ConfigFile.ConfigDataSet.WriteXml(writer);
				writer.Flush();
				System.IO.File.WriteAllBytes(CurrentDirectory+"\\Data\\data.xml",memoryStream.ToArray());
				MessageBox.Show("配置已更新，重启IIS后\r\n新的设置生效！","成功！",MessageBoxButtons.OK,MessageBoxIcon.Information);
			}
			catch
			{
				MessageBox.Show("更新配置出错！","错误！",MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
			}
		}

		//读取自定义配置
		private void ReadConfigSelf()
		{
			// Missing list files are created empty, so the first read returns "" and a later save
			// has a file to overwrite.
			if(!System.IO.File.Exists(CurrentDirectory+"\\Data\\IpAllowList.txt"))
			{
				System.IO.File.Create(CurrentDirectory+"\\Data\\IpAllowList.txt").Close();
			}
			if(!System.IO.File.Exists(CurrentDirectory+"\\Data\\IpBlackList.txt"))
            {
				System.IO.File.Create(CurrentDirectory+"\\Data\\IpBlackList.txt").Close();
			}
			if (!System.IO.File.Exists(CurrentDirectory + "\\Data\\FreeDomainList.txt"))
			{
				System.IO.File.Create(CurrentDirectory + "\\Data\\FreeDomainList.txt").Close();  
			}


			// ReadTextFile returns "" for a file it cannot open, so an unreadable file looks the
			// same as an empty list.
			IpAllowList=ReadTextFile(CurrentDirectory+"\\Data\\IpAllowList.txt");
			IpBlackList=ReadTextFile(CurrentDirectory+"\\Data\\IpBlackList.txt");
			FreeDomainList = ReadTextFile(CurrentDirectory + "\\Data\\FreeDomainList.txt");


			// One entry per CRLF-separated line becomes '|'-separated. For example, "a\r\nb\r\n"
			// becomes "a|b|", and the trailing empty piece is skipped below.
			IpAllowList=IpAllowList.Replace("\r\n","|");
			IpBlackList=IpBlackList.Replace("\r\n","|");
			FreeDomainList=FreeDomainList.Replace("\r\n","|");


			// A list box is cleared and refilled only when its file had content. Entries are taken
			// in file order, with empty and repeated entries dropped.
			if(IpBlackList!=null && IpBlackList!="")
			{
				string[] IpBlack=IpBlackList.Split(new char[]{'|'});
				listBox_IP黑名单_禁止IP.Items.Clear();
				for(int i=0;i<IpBlack.Length;i++)
				{
					if(IpBlack[i]!="" && !listBox_IP黑名单_禁止IP.Items.Contains(IpBlack[i]))
					{
						listBox_IP黑名单_禁止IP.Items.Add(IpBlack[i]);
					}
				}
			}

			if(IpAllowList!=null && IpAllowList!="")
			{
				string[] IpAllow=IpAllowList.Split(new char[]{'|'});
				listBox_IP黑名单_允许IP.Items.Clear();
				for(int i=0;i<IpAllow.Length;i++)
				{
					if(IpAllow[i]!="" && !listBox_IP黑名单_允许IP.Items.Contains(IpAllow[i]))
					{
						listBox_IP黑名单_允许IP.Items.Add(IpAllow[i]);
					}
				}
			}

			if(FreeDomainList!=null && FreeDomainList!="")
			{
				string[] FreeDomain=FreeDomainList.Split(new char[]{'|'});
				listBox_IP黑名单_自由域名.Items.Clear();
				for(int i=0;i<FreeDomain.Length;i++)
				{
					if(FreeDomain[i]!="" && !listBox_IP黑名单_自由域名.Items.Contains(FreeDomain[i]))
					{
						listBox_IP黑名单_自由域名.Items.Add(FreeDomain[i]);
					}
				}
			}
		}

		//写入自定义配置文件
		private void WriteConfigSelf()
		{
			// Every item gets a trailing '|', which becomes CRLF below, so every entry, the last
			// one included, ends with a line break. ReadConfigSelf reads that layout back.
			IpAllowList="";
			for(int i=0;i<listBox_IP黑名单_允许IP.Items.Count;i++)
			{
				IpAllowList+=listBox_IP黑名单_允许IP.Items[i].ToString()+"|";
			}

			IpBlackList="";
			for(int i=0;i<listBox_IP黑名单_禁止IP.Items.Count;i++)
			{
				IpBlackList+=listBox_IP黑名单_禁止IP.Items[i].ToString()+"|";
			}

			FreeDomainList="";
			for(int i=0;i<listBox_IP黑名单_自由域名.Items.Count;i++)
			{
				FreeDomainList+=listBox_IP黑名单_自由域名.Items[i].ToString()+"|";
			}
		

			// Each file is then overwritten, not appended, with its list as it currently stands.
			IpAllowList=IpAllowList.Replace("|","\r\n");
			IpBlackList=IpBlackList.Replace("|","\r\n");
			FreeDomainList=FreeDomainList.Replace("|","\r\n");

			try
			{
				// The files are rewritten in order. WriteTextFile catches its own errors and
				// returns false; any false shows the failure message.
				bool saved=WriteTextFile(CurrentDirectory+"\\Data\\IpAllowList.txt",IpAllowList,false);
				saved&=WriteTextFile(CurrentDirectory+"\\Data\\IpBlackList.txt",IpBlackList,false);
				saved&=WriteTextFile(CurrentDirectory + "\\Data\\FreeDomainList.txt", FreeDomainList, false);
				if(!saved)
				{
					throw new System.IO.IOException();
				}

				MessageBox.Show("已保存当前设置！","保存成功！",MessageBoxButtons.OK,MessageBoxIcon.Information);
			}
			catch
			{
				MessageBox.Show("抱歉,当前设置未保存！","保存失败！",MessageBoxButtons.OK,MessageBoxIcon.Information);
			}
		}

		//读文件
		public static byte[] ReadBinFile(string FileName)
		{
			// Returns null when the file cannot be opened, for example when it is missing. Other
			// readers are allowed to share the file while it is read.
			System.IO.FileStream fs;
			try
			{
				fs=new System.IO.FileStream(FileName,System.IO.FileMode.Open,System.IO.FileAccess.Read,System.IO.FileShare.Read);
			}
			catch
			{
				return null;
			}
			System.IO.BinaryReader br=new BinaryReader(fs);
			// The buffer is sized to the file length, and the whole file is read with a single
			// Read call.
			byte[] b=new byte[fs.Length];
			br.Read(b,0,b.Length);
			br.Close();
			fs.Close();
			return b;
		}

		//读文本文件
		public static string ReadTextFile(string FileName)
		{
			byte[] b=ReadBinFile(FileName);
			if(b==null)
			{
				return "";
			}
			// Encoding.Default is the system ANSI code page, the same encoding WriteTextFile uses,
			// so the list files round-trip.
			return System.Text.Encoding.Default.GetString(b,0,b.Length);
		}

		//写文件
		public static bool WriteTextFile(string FileName,string Content,bool Append)
		{
			try
			{
				// With Append false, the file is replaced or created. Any error, such as a missing
				// Data folder, returns false instead of throwing.
				System.IO.StreamWriter sw=new System.IO.StreamWriter(FileName,Append,Encoding.Default);
				sw.Write(Content);
				sw.Close();
				return true;
			}
			catch
			{
				return false;
			}
		}

		//默认追加写文件
		public static bool WriteTextFile(string FileName,string Content)
		{
			// This overload appends by default.
			return WriteTextFile(FileName,Content,true);
		}

		//追加写文件
		public static void AppendTextToFile(string FilePath, string AppendText) 
		{ 
			// File.AppendText creates the file if it does not exist and writes UTF-8. Unlike
			// WriteTextFile, errors here reach the caller.
			System.IO.StreamWriter sw = System.IO.File.AppendText(FilePath); 
			sw.Write(AppendText); 
			sw.Close(); 
		}

		//枚举站点
		public static string[] EnumSite()
		{
			// Only children whose schema class is IIsWebServer count as sites. Their Name is the
			// metabase key that Enumlogfiles expects.
			DirectoryEntry iis=new DirectoryEntry("IIS://localhost/W3SVC");
			string siteList="";
			foreach(DirectoryEntry site in iis.Children)
			{
				if(site.SchemaClassName=="IIsWebServer")
				{
					siteList+=site.Name+"|";
				}
			}
			iis.Close();

			if(siteList!="")
			{
				// Names are joined with '|' and split again. The method returns null rather than
				// an empty array when no site is found.
				return siteList.Trim(new char[]{'|'}).Split(new char[]{'|'});
			}

			return null;
		}

		//枚举日志
		public static string[] Enumlogfiles(string SiteSid)		
		{
			// A missing site, a missing LogFileDirectory value or a missing folder all end in the
			// catch and return null.
			try
			{
				DirectoryEntry de=new DirectoryEntry("IIS://localhost/W3SVC/"+SiteSid);
				string logDir=de.Properties["LogFileDirectory"].Value.ToString();
				de.Close();
				// Logs for a site live in a subfolder named "W3SVC" plus the site key under
				// LogFileDirectory, or under IIS's default folder when LogFileDirectory is empty.
				logDir=logDir+"\\W3SVC"+SiteSid;
				if(logDir=="\\W3SVC"+SiteSid)
				{
					logDir=Environment.GetEnvironmentVariable("SystemRoot")+"\\system32\\LogFiles\\W3SVC"+SiteSid;
				}
				// Only *.log files directly in that folder are returned, as full paths.
				return Directory.GetFiles(logDir,"*.log");
			}
			catch
			{
				return null;
			}
		}


		#endregion


	}
}
