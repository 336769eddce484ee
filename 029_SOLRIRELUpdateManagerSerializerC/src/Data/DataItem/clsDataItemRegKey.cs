/*
 * Reads a registry value named by an XML element's Key and Item attributes. Key is a full path
 * starting with a root hive name; TryReadRegistryItem maps that name to a RegistryKey, moves
 * local-machine paths below Software\Classes to ClassesRoot, opens the rest read-only and returns
 * the value or the caller's default.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

using Microsoft.Win32;
using PWID.Enumerations;
using IxmeLix5;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem
{
	[XmlRoot(ElementName = CELEMENT_NAME)]
	public class clsDataItemRegKey : clsDataItemBase
	{

		static private string[] GetPathParts(string path)
		{
			// Splits at the first backslash only, so "HKEY_USERS\A\B" gives "HKEY_USERS" and
			// "A\B".
			return path.Split("\\".ToCharArray(), 2);
		}

		static public object TryReadRegistryItem(clsDataItemRegKey dataitem, object defvalue)
		{
			object objValue = defvalue;

			// Any failure, including an unknown hive name or a null Key, yields defvalue; a key
			// that does not exist also yields defvalue because OpenSubKey returns null.
			try
			{
				// Key auseinander picken
				string[] strParts = GetPathParts(dataitem.Key);
				RegistryKey objKeyRoot = null;

				// Root-Key feststellen
				switch (strParts[0])
				{
					case "HKEY_CLASSES_ROOT":
						objKeyRoot = Registry.ClassesRoot;
						break;

					case "HKEY_CURRENT_USER":
						objKeyRoot = Registry.CurrentUser;
						break;

					// Left null here so the next step can redirect Software\Classes paths;
					// otherwise LocalMachine is chosen below.
					case "HKEY_LOCAL_MACHINE":
						break;

					case "HKEY_USERS":
						objKeyRoot = Registry.Users;
						break;

					default:
						throw new Exception("Invalid Registry Path");
				}

				// ist der ClassesRoot~Path enthalten?
				if ((objKeyRoot == null) && (1 < strParts.Length) && (strParts[1].StartsWith(@"Software\Classes", StringComparison.OrdinalIgnoreCase)))
				{
					// Registry in den ClassesRoot wandern  
					objKeyRoot = Registry.ClassesRoot;
					// und ~Path bereinigen
					strParts[1] = strParts[1].Remove(0, @"Software\Classes".Length);
					// Example: "HKEY_LOCAL_MACHINE\Software\Classes\Foo" leaves "\Foo" after the
					// prefix is removed, trimmed to "Foo" with ClassesRoot as root; a bare
					// "...\Software\Classes" collapses to one part and an empty sub path.
					if (0 < strParts[1].Length)
					{
						strParts[1] = strParts[1].TrimStart(new char[] { '\\' });
					}
					// falls nur der ClassesRoot_Path enthalten war,  Key eindampfen -> der gesuchte Key ist jetzt der Root!
					if (string.IsNullOrEmpty(strParts[1]))
					{
						strParts = new string[] { strParts[0] };
					}
				}
				else
				{
					if (objKeyRoot == null)
					{
						objKeyRoot = Registry.LocalMachine;
					}
				}

				// Key-Path zusammenbasteln
				string strKeySubPath = "";

				if (1 < strParts.Length)
				{
					strKeySubPath = String.Join(@"\", strParts, 1, strParts.Length - 1);
				}

				RegistryKey objKey = objKeyRoot.OpenSubKey(strKeySubPath, false);

				// Item ueber GetValue liefert bei Abwesenheit defvalue ( normalerweise NULL - wie das Orginal )
				if (objKey != null)
				{
					objValue = objKey.GetValue(dataitem.Item, defvalue);
				}
			}
			catch
			{
				// bei allem Problemen, Defaultvalue liefern
			}
			return objValue;
		}

		#region Recordname

		public const string CELEMENT_NAME = "REGKEY";

		#endregion
		#region Constructors

		public clsDataItemRegKey()
		{
			this.Key = "";
			this.Item = "";
		}
		#endregion
		#region Public properties

		[XmlAttribute]
		public string Key { get; set; }

		[XmlAttribute]
		public string Item { get; set; }

		[XmlAttribute]
		[DefaultValue(enumPlatform.X86)]
		public enumPlatform Platform { get; set; }
		#endregion
	}
}
