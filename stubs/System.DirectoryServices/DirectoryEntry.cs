// 替身：IIS 6 元数据库。Windows 上 System.DirectoryServices 通过 ADSI 读写 IIS://localhost/... 的键；
// 这里只实现本项目调用的成员，把 IIS://localhost/ 下的键保存在一个 XML 文件中，
// 文件路径由环境变量 IIS_METABASE 给出。键为 <Key Name=".." Class="..">，其余属性即键的属性。
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Xml;

namespace System.DirectoryServices
{
	public class DirectoryEntry
	{
		internal XmlDocument Metabase;
		internal XmlElement Key;

		public DirectoryEntry(string path)
		{
			Metabase=new XmlDocument();
			Metabase.Load(Environment.GetEnvironmentVariable("IIS_METABASE"));
			Key=Metabase.DocumentElement;
			string[] names=path.Substring("IIS://localhost".Length).Split(new char[]{'/'},StringSplitOptions.RemoveEmptyEntries);
			for(int i=0;i<names.Length;i++)
			{
				// A missing key throws here in the constructor, whereas the real DirectoryEntry
				// binds lazily and throws on first use.
				Key=DirectoryEntries.FindKey(Key,names[i],null);
			}
		}

		internal DirectoryEntry(XmlDocument metabase,XmlElement key)
		{
			Metabase=metabase;
			Key=key;
		}

		public string Name
		{
			get { return Key.GetAttribute("Name"); }
		}

		public string SchemaClassName
		{
			get { return Key.GetAttribute("Class"); }
		}

		public DirectoryEntries Children
		{
			get { return new DirectoryEntries(this); }
		}

		public PropertyCollection Properties
		{
			get { return new PropertyCollection(Key); }
		}

		//写回元数据库文件
		public void CommitChanges()
		{
			Metabase.Save(Environment.GetEnvironmentVariable("IIS_METABASE"));
		}

		/// <summary>
		/// Does nothing here; the real Close releases the underlying ADSI object.
		/// </summary>
		public void Close()
		{
		}
	}

	public class DirectoryEntries : IEnumerable
	{
		private DirectoryEntry Parent;

		internal DirectoryEntries(DirectoryEntry parent)
		{
			Parent=parent;
		}

		//键名不分大小写；找不到时返回 null
		private static XmlElement Lookup(XmlElement parent,string name,string schemaClassName)
		{
			foreach(XmlElement key in parent.SelectNodes("Key"))
			{
				if(string.Compare(key.GetAttribute("Name"),name,true)==0 && (schemaClassName==null || key.GetAttribute("Class")==schemaClassName))
				{
					return key;
				}
			}
			return null;
		}

		//找不到时和 ADSI 一样抛出异常
		internal static XmlElement FindKey(XmlElement parent,string name,string schemaClassName)
		{
			XmlElement key=Lookup(parent,name,schemaClassName);
			if(key==null)
			{
				throw new COMException("系统找不到指定的路径: "+name,unchecked((int)0x80070003));
			}
			return key;
		}

		public DirectoryEntry Find(string name,string schemaClassName)
		{
			return new DirectoryEntry(Parent.Metabase,FindKey(Parent.Key,name,schemaClassName));
		}

		//新键在 CommitChanges 时写入文件
		public DirectoryEntry Add(string name,string schemaClassName)
		{
			if(Lookup(Parent.Key,name,null)!=null)
			{
				throw new COMException("当文件已存在时，无法创建该文件: "+name,unchecked((int)0x800700B7));
			}
			XmlElement key=Parent.Metabase.CreateElement("Key");
			key.SetAttribute("Name",name);
			key.SetAttribute("Class",schemaClassName);
			Parent.Key.AppendChild(key);
			return new DirectoryEntry(Parent.Metabase,key);
		}

		public void Remove(DirectoryEntry entry)
		{
			Parent.Key.RemoveChild(entry.Key);
			Parent.CommitChanges();
		}

		public IEnumerator GetEnumerator()
		{
			ArrayList children=new ArrayList();
			foreach(XmlElement key in Parent.Key.SelectNodes("Key"))
			{
				children.Add(new DirectoryEntry(Parent.Metabase,key));
			}
			return children.GetEnumerator();
		}
	}

	public class PropertyCollection
	{
		private XmlElement Key;

		internal PropertyCollection(XmlElement key)
		{
			Key=key;
		}

		public PropertyValueCollection this[string propertyName]
		{
			get { return new PropertyValueCollection(Key,propertyName); }
		}
	}

	public class PropertyValueCollection
	{
		private XmlElement Key;
		private string PropertyName;

		internal PropertyValueCollection(XmlElement key,string propertyName)
		{
			Key=key;
			PropertyName=propertyName;
		}

		//未设置的属性为 null
		public object Value
		{
			get { return Key.HasAttribute(PropertyName)?Key.GetAttribute(PropertyName):null; }
			// Values are stored as strings, and null becomes an empty string; the real setter
			// keeps the value's type and clears the property on null.
			set { Key.SetAttribute(PropertyName,Convert.ToString(value)); }
		}
	}
}
