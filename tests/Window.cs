/*
 * Helpers shared by the window and analysis tests, working in the program's own folder and in the
 * metabase file named by IIS_METABASE. Reset returns the lists, logs and metabase to a known
 * state, and Open shows a new anticc form. Click runs a button's private handler by reflection
 * while Dialogs closes each dialog it raises and records the title. All tests share these files,
 * so parallel runs are turned off.
 */
using System;
using System.IO;
using System.Reflection;
using System.Collections.Generic;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace anticcfirewall.Tests
{
	//驱动管理窗口：还原程序文件夹中的数据，打开窗口，调用按钮处理程序并关闭其间弹出的对话框
	static class Window
	{
		public static readonly string Dir = Application.StartupPath;
		public static readonly string Metabase = Environment.GetEnvironmentVariable("IIS_METABASE");
		public const string LogHeader = "#Fields: date time c-ip cs-method cs-uri-stem sc-status\r\n";

		public static string Data(string name)
		{
			return Path.Combine(Path.Combine(Dir, "Data"), name);
		}

		//还原 Data\ 中的列表和日志、网站1的IIS日志（内容为 siteLog）、netsh 记录和元数据库样本
		public static void Reset(string siteLog)
		{
			foreach (string name in new string[] { "IpBlackList.txt", "IpAllowList.txt", "FreeDomainList.txt" })
				File.Delete(Data(name));
			File.Delete(Path.Combine(Dir, "netsh.log"));
			foreach (string dir in new string[] { Data("LogFiles"), Path.Combine(Dir, "LogFiles") })
				if (Directory.Exists(dir))
					Directory.Delete(dir, true);
			string siteLogDir = Path.Combine(Path.Combine(Dir, "LogFiles"), "W3SVC1");
			Directory.CreateDirectory(siteLogDir);
			File.WriteAllText(Path.Combine(siteLogDir, "ex261213.log"), siteLog);
			// @LOGDIR@ in the sample becomes Dir\LogFiles, the folder that now holds
			// W3SVC1\ex261213.log.
			File.WriteAllText(Metabase, File.ReadAllText(Path.Combine(Dir, "metabase.sample.xml")).Replace("@LOGDIR@", Path.Combine(Dir, "LogFiles")));
		}

		//和 Main 一样创建窗口，显示时运行 anticc_Load
		public static anticc Open()
		{
			anticc form = new anticc();
			form.Show();
			return form;
		}

		public static anticc Open(string siteLog)
		{
			Reset(siteLog);
			return Open();
		}

		public static T Get<T>(Form form, string name) where T : Control
		{
			// Find searches nested controls too; a name with no match throws on [0].
			return (T)form.Controls.Find(name, true)[0];
		}

		//调用 button 的 Click 处理程序，返回其间弹出的对话框的标题
		public static List<string> Click(Form form, string button)
		{
			return Dialogs(form, delegate
			{
				typeof(anticc).GetMethod(button + "_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { form, EventArgs.Empty });
			});
		}

		public static List<string> Dialogs(Form form, Action action)
		{
			List<string> dialogs = new List<string>();
			Timer timer = new Timer();
			timer.Interval = 100;
			// A WinForms timer ticks only through a message loop, so ticks run inside a dialog's
			// modal loop and close one form other than form each time.
			timer.Tick += delegate
			{
				foreach (Form open in Application.OpenForms)
				{
					if (open != form)
					{
						dialogs.Add(open.Text);
						open.Close();
						break;
					}
				}
			};
			timer.Start();
			try
			{
				action();
			}
			finally
			{
				timer.Stop();
				timer.Dispose();
			}
			return dialogs;
		}
	}
}
