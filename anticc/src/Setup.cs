/*
 * Adds and removes the ISAPI filter named anticc under the IIS metabase key W3SVC/Filters. Install
 * creates an IIsFilter child whose FilterPath is GodIisFireWall.dll in anticc.FilterPath, then
 * appends the name to FilterLoadOrder. Uninstall deletes the child and rebuilds the load order
 * without it. Both return an empty string on success and the exception message on failure.
 */
using System;
using System.DirectoryServices;

namespace anticcfirewall
{
	public class Setup
	{
		//安装防火墙：在IIS中添加ISAPI筛选器anticc，成功返回""，否则返回错误信息
		public static string InstallGodIisFireWall()
		{
			try
			{
				DirectoryEntry filters=new DirectoryEntry("IIS://localhost/W3SVC/Filters");
				DirectoryEntry filter=filters.Children.Add("anticc","IIsFilter");
				filter.Properties["FilterPath"].Value=anticc.FilterPath+"\\GodIisFireWall.dll";
				filter.CommitChanges();

				//加入筛选器加载顺序
				string loadOrder=Convert.ToString(filters.Properties["FilterLoadOrder"].Value);
				filters.Properties["FilterLoadOrder"].Value=(loadOrder=="")?"anticc":loadOrder+",anticc";
				filters.CommitChanges();

				filter.Close();
				filters.Close();
				return "";
			}
			catch(Exception err)
			{
				return err.Message;
			}
		}

		//卸载防火墙：从IIS中删除ISAPI筛选器anticc，成功返回""，否则返回错误信息
		public static string UninstallGodIisFireWall()
		{
			try
			{
				DirectoryEntry filters=new DirectoryEntry("IIS://localhost/W3SVC/Filters");
				filters.Children.Remove(filters.Children.Find("anticc","IIsFilter"));

				//从筛选器加载顺序中去掉
				string[] loadOrder=Convert.ToString(filters.Properties["FilterLoadOrder"].Value).Split(new char[]{','});
				string newOrder="";
				for(int i=0;i<loadOrder.Length;i++)
				{
					if(loadOrder[i].Trim()!="anticc" && loadOrder[i].Trim()!="")
					{
						// Entries are kept untrimmed, so "a, anticc,b" yields "a,b," and the trim
						// below removes the trailing comma.
						newOrder+=loadOrder[i]+",";
					}
				}
				filters.Properties["FilterLoadOrder"].Value=newOrder.Trim(new char[]{','});
				filters.CommitChanges();

				filters.Close();
				return "";
			}
			catch(Exception err)
			{
				return err.Message;
			}
		}
	}
}
