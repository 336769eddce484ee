/*
 * Base for XML-backed data items that hold typed child items, raw-XML string properties and
 * unrecognised child elements, and write all three back on save. Loading runs through LoadData,
 * which a parent calls once per child node. A registered raw property claims a node first.
 * Otherwise an element name found in the supported-type dictionary is deserialised with
 * XmlSerializer and fed its own children recursively. Any other element not claimed by an
 * XmlElement member is kept as outer XML. SaveData writes raw properties, then typed children,
 * then unknown elements, and relies on that order to find each serialised child node by index.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using IxmeLix5;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem
{
	public abstract class clsDataItemBase : IDisposable
	{
		#region Static
		/// <summary>
		/// Formats ParseDate tries in list order, where the first exact match wins; the full "T"
		/// timestamp comes before the date-only and time-only forms.
		/// </summary>
		private static List<string> m_DateFormatList;
		static clsDataItemBase()
		{
			m_DateFormatList = new List<string>();
			m_DateFormatList.Add("yyyy-MM-ddTHH:mm:ss");
			m_DateFormatList.Add("yyyy-MM-dd HH:mm:ss");
			m_DateFormatList.Add("yyyy-MM-ddTHH:mm");
			m_DateFormatList.Add("yyyy-MM-dd");
			m_DateFormatList.Add("HH:mm:ss");
		}
		/// <summary>
		/// Picks the type registered under name. An entry with an empty key acts as a fallback that
		/// an exact match overrides, since the loop stops at the exact match. For example, keys ""
		/// and "File" with name "Other" select the "" type. The chosen type needs a public
		/// constructor taking the single string name. Returns null when typelist is null or nothing
		/// matches.
		/// </summary>
		public static clsDataItemBase FactoryGetDataItem(Dictionary<string, clsSupportedType> typelist, string name)
		{
			clsDataItemBase retval = null;
			if(typelist!=null)
			{
				Type mytype = null;
				foreach(var item in typelist)
				{
					if(item.Key==name)
					{
						mytype = item.Value.Type;
						break;
					}
					if (item.Key == "")
						mytype = item.Value.Type;
				}
				if(mytype!=null)
				{
					retval = (clsDataItemBase)Activator.CreateInstance(mytype, name);
				}
			}
			return retval;
		}

		public static string GetAttributeValue(XmlElement element, string name, string defvalue)
		{
			return clsXml.GetAttributeValue(element, name, defvalue);
		}
		public static int GetAttributeValue(XmlElement element, string name, int defvalue)
		{
			return clsXml.GetAttributeValue(element, name, defvalue);
		}
		/// <summary>
		/// An empty or missing attribute gives defvalue. NumberStyles.Any with the invariant
		/// culture also accepts thousands separators and surrounding white space, so "1,000" yields
		/// 1000.
		/// </summary>
		public static UInt32 GetAttributeValue(XmlElement element, string name, UInt32 defvalue)
		{
			UInt32 retval = defvalue;
			string mytext = clsXml.GetAttributeValue(element, name, "");
			if (mytext != "")
			{
				// A failed TryParse writes 0 into retval, so defvalue has to be restored
				// explicitly here and in the overloads below.
				if (!UInt32.TryParse(mytext, NumberStyles.Any, CultureInfo.InvariantCulture, out retval))
					retval = defvalue;
			}
			return retval;
		}
		public static long GetAttributeValue(XmlElement element, string name, Int64 defvalue)
		{
			Int64 retval = defvalue;
			string mytext = clsXml.GetAttributeValue(element, name, "");
			if (mytext != "")
			{
				if (!Int64.TryParse(mytext, NumberStyles.Any, CultureInfo.InvariantCulture, out retval))
					retval = defvalue;
			}
			return retval;
		}
		public static float GetAttributeValue(XmlElement element, string name, float defvalue)
		{
			float retval = defvalue;
			string mytext = clsXml.GetAttributeValue(element, name, "");
			if (mytext != "")
			{
				if (!float.TryParse(mytext, NumberStyles.Any, CultureInfo.InvariantCulture, out retval))
					retval = defvalue;
			}
			return retval;
		}
		/// <summary>
		/// Enum names match case-insensitively. Enum.TryParse also accepts numeric strings,
		/// including values no enum member defines.
		/// </summary>
		public static TEnum GetAttributeValue<TEnum>(XmlElement element, string name, TEnum defvalue)
			where TEnum : struct
		{
			TEnum retval = defvalue;
			string mytext = clsXml.GetAttributeValue(element, name, "");
			if (mytext != "")
			{
				if (!Enum.TryParse(mytext, true,out retval))
					retval = defvalue;
			}
			return retval;
		}
		/// <summary>
		/// A missing or empty attribute, or text matching none of the formats, yields defvalue.
		/// </summary>
		public static DateTime? GetAttributeValue(XmlElement element, string name, DateTime? defvalue)
		{
			return ParseDate(clsXml.GetAttributeValue(element, name, ""), defvalue);
		}

		/// <summary>
		/// Returns the outer XML of the first element, with MoveToContent skipping a declaration,
		/// comments or white space before it. Returns null for null or empty input, when there is
		/// no start element, or when reading fails, since all exceptions are swallowed.
		/// </summary>
		protected static string GetXmlStartElement(string xmldata)
		{
			string retval = null;

			if (!string.IsNullOrEmpty(xmldata))
			{
				try
				{
					using (StringReader sreader = new StringReader(xmldata))
					{
						using (XmlReader xreader = XmlReader.Create(sreader))
						{
							xreader.MoveToContent();
							if (xreader.IsStartElement())
								retval = xreader.ReadOuterXml();
						}
					}
				}
				catch { }
			}
			return retval;
		}

		/// <summary>
		/// Tries each format exactly with the invariant culture. A date-only string matches the
		/// fourth format at midnight, and a time-only string takes the current date. Text matching
		/// no format leaves defvalue.
		/// </summary>
		public static DateTime? ParseDate(string text, DateTime? defvalue = null)
		{
			DateTime? retval = defvalue;
			if (!string.IsNullOrEmpty(text))
			{
				foreach (string fmt in m_DateFormatList)
				{
					DateTime datetime;
					if (DateTime.TryParseExact(text, fmt, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out datetime))
					{
						retval = datetime;
						break;
					}
				}
			}
			return retval;
		}

		/// <summary>
		/// Writes a space between date and time, unlike LastUpdateString's "T" form; ParseDate
		/// accepts both forms.
		/// </summary>
		public static void WriteAttributeValue(XmlTextWriter wrt, string name, DateTime? value)
		{
			if (value.HasValue)
				wrt.WriteAttributeString(name, ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss"));
		}
		public static void WriteAttributeValue(XmlTextWriter wrt, string name, string value)
		{
			if (!string.IsNullOrEmpty(value))
				wrt.WriteAttributeString(name, value);
		}
		/// <summary>
		/// Zero counts as absent and writes nothing, so a reader gets 0 back only through its
		/// default value.
		/// </summary>
		public static void WriteAttributeValue(XmlTextWriter wrt, string name, int value)
		{
			if (value != 0)
				wrt.WriteAttributeString(name, value.ToString());
		}
		/// <summary>
		/// Uses the invariant culture, so the decimal point is '.', matching the invariant parse in
		/// the float reader.
		/// </summary>
		public static void WriteAttributeValue(XmlTextWriter wrt, string name, float value)
		{
			if (value != 0)
				wrt.WriteAttributeString(name, value.ToString(CultureInfo.InvariantCulture));
		}
		#endregion



		#region Get/Set

		[XmlAttribute]
		[DefaultValue(null)]
		public string Id { get; set; }
		#endregion

		#region Locale fields
		/// <summary>
		/// Guards m_ItemList in AddItem, the delete methods, Dispose and the generic lookups;
		/// LoadData and ResetData change the list without taking it.
		/// </summary>
		[XmlIgnore]
		protected readonly object LockObject = new object();
		/// <summary>
		/// Maps element names to child types and also serves as the list CheckValidType accepts. It
		/// is null for items built with the parameterless constructor.
		/// </summary>
		private Dictionary<string, clsSupportedType> m_SupportedTypeList = null;
		/// <summary>
		/// Only the constructors that take a supported-type list create this list; otherwise it
		/// stays null, which Dispose checks for.
		/// </summary>
		private List<clsDataItemBase> m_ItemList;
		/// <summary>
		/// Outer XML of child elements LoadData could not place; SaveData appends them unchanged at
		/// the end.
		/// </summary>
		private List<string> m_UnknownItemList;
		/// <summary>
		/// Maps a property name to the element names it accepts, filled by AddRawProperty; the
		/// first name is the one written on save.
		/// </summary>
		private Dictionary<string,List<string>> m_RawList;
		
		/// <summary>
		/// Stays 0 until Dispose runs, then becomes 1; it is swapped atomically so that
		/// Dispose(true) runs once.
		/// </summary>
		private int m_Disposed;
		private DateTime? m_LastUpdate;
		#endregion

		#region Constructors
		protected clsDataItemBase()
		{
			m_RawList = new Dictionary<string, List<string>>();
			m_UnknownItemList = new List<string>();
		}
		protected clsDataItemBase(Dictionary<string, clsSupportedType> supportedtypelist)
			: this()
		{
			m_SupportedTypeList = supportedtypelist;
			m_ItemList = new List<clsDataItemBase>();
		}
		/// <summary>
		/// Copies the child list into a new list, so later adds and removes do not affect item, but
		/// the child objects themselves are shared. Raw-list registrations and unknown elements are
		/// not copied.
		/// </summary>
		protected clsDataItemBase(Dictionary<string, clsSupportedType> supportedtypelist, clsDataItemBase item)
			: this()
		{
			m_SupportedTypeList = supportedtypelist;
			m_ItemList = new List<clsDataItemBase>(item.ItemList);
			Id = item.Id;
			LastUpdate = item.LastUpdate;
		}
		/// <summary>
		/// Passes false, so children are left alone during finalisation.
		/// </summary>
		~clsDataItemBase()
		{
			Dispose(false);
		}
		#endregion
		#region External Methods
		/// <summary>
		/// Rejects any type not in the supported list before adding; the same item can be added
		/// more than once.
		/// </summary>
		public void AddItem(clsDataItemBase item)
		{
			CheckValidType(item.GetType());
			lock (LockObject)
			{
				m_ItemList.Add(item);
			}
		}
		/// <summary>
		/// Registers a public string or List&lt;string&gt; property to be filled from, and written
		/// as, the inner XML of matching child elements. The property must carry XmlIgnore so
		/// XmlSerializer does not handle it as well, and it needs both a getter and a setter.
		/// elementname defaults to the property name. A repeated call for an already registered
		/// property does nothing.
		/// </summary>
		protected void AddRawProperty(string propertyname, string elementname=null, string alternativelementname=null)
		{
			if(!m_RawList.ContainsKey(propertyname))
			{
				var property = this.GetType().GetProperty(propertyname, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
				if(property!=null)
				{
					if(property.PropertyType==typeof(string) || (property.PropertyType.IsGenericType && property.PropertyType.GetGenericTypeDefinition() == typeof(List<>) && property.PropertyType.GetGenericArguments().Length==1 && property.PropertyType.GetGenericArguments()[0]==typeof(string)))
					{
						bool ignoreattribute = false;
						foreach(var attribute in property.GetCustomAttributes(false))
						{
							if(attribute is XmlIgnoreAttribute)
							{
								ignoreattribute = true;
								break;
							}
						}
						if(!ignoreattribute)
							throw new Exception("Property <" + propertyname + "> Attribute XmlIgnore missing.");
						if(!property.CanRead || !property.CanWrite)
							throw new Exception("Property <" + propertyname + "> must be readable and writeable.");
						if (string.IsNullOrEmpty(elementname))
							elementname = propertyname;
						List<string> keyword = new List<string>();
						keyword.Add(elementname);
						if(!string.IsNullOrEmpty(alternativelementname))
							keyword.Add(alternativelementname);
						m_RawList.Add(propertyname, keyword);
					}
					else
						throw new Exception("Property <" + propertyname + "> type not supported.");
				}
				else
					throw new Exception("Property <" + propertyname + "> not found.");
			}
		}
		/// <summary>
		/// Compares the exact runtime type with the registered types. A subclass of a registered
		/// type is rejected, and every type is rejected when no list was given.
		/// </summary>
		private void CheckValidType(Type t)
		{
			bool valid = false;
			if(m_SupportedTypeList!=null)
			{
				foreach (var item in m_SupportedTypeList)
				{
					if (item.Value.Type == t)
					{
						valid = true;
						break;
					}
				}
			}
			if (!valid)
				throw new Exception("Type " + t.ToString() + " not supported by class " + this.GetType().ToString());
		}
		public void DeleteItems(Type t, string id=null)
		{
			CheckValidType(t);
			lock (LockObject)
			{
				// Items are collected first and removed afterwards, because removing inside the
				// foreach over m_ItemList would throw. A null id deletes every item of exactly
				// type t; otherwise only items whose Id equals id are deleted.
				List<clsDataItemBase> deletelist = new List<clsDataItemBase>();
				foreach (clsDataItemBase item in m_ItemList)
				{
					if (item.GetType() == t)
					{
						if((id==null) || (id==item.Id))
							deletelist.Add(item);
					}
				}
				foreach (clsDataItemBase item in deletelist)
				{
					m_ItemList.Remove(item);
					OnItemDeleted(item);
				}
			}
		}

		/// <summary>
		/// Has no type check. An item not in the list is ignored, and OnItemDeleted is not called
		/// for it.
		/// </summary>
		public virtual void DeleteItem(clsDataItemBase item)
		{
			lock (LockObject)
			{
				if (m_ItemList.Contains(item))
				{
					m_ItemList.Remove(item);
					OnItemDeleted(item);
				}
			}
		}

		/// <summary>
		/// Disposes each child, which recurses through its own children, then empties the list. The
		/// return value decides whether Dispose() suppresses finalisation.
		/// </summary>
		public virtual bool Dispose(bool disposing)
		{
			if(disposing)
			{
				lock (LockObject)
				{
					if (m_ItemList != null)
					{
						foreach (clsDataItemBase item in m_ItemList)
							item.Dispose();
						m_ItemList.Clear();
					}
				}
			}
			return true;
		}
		/// <summary>
		/// The type check needs T itself to be registered, but the filter uses "is", so instances
		/// of subclasses of T are returned too. The result is a new list.
		/// </summary>
		public IList<T> GetItems<T>()
			where T: clsDataItemBase
		{
			List<T> retval = new List<T>();
			CheckValidType(typeof(T));
			lock (LockObject)
			{
				foreach (clsDataItemBase item in m_ItemList)
				{
					if (item is T)
						retval.Add(item as T);
				}
			}
			return retval;
		}
		/// <summary>
		/// Returns the first item assignable to T. If there is none and addemptyitem is true, it
		/// creates T through its parameterless constructor and adds it, so this lookup can change
		/// the list.
		/// </summary>
		public T GetItem<T>(bool addemptyitem=true)
			where T : clsDataItemBase
		{
			T retval = null;
			CheckValidType(typeof(T));
			lock (LockObject)
			{
				foreach (clsDataItemBase item in m_ItemList)
				{
					if (item is T)
					{
						retval = item as T;
						break;
					}
				}
				if ((retval == null)&&(addemptyitem))
				{
					retval = (T)Activator.CreateInstance(typeof(T));
					m_ItemList.Add(retval);
				}
			}
			return retval;
		}
		public bool IsItemAvailable<T>()
			where T : clsDataItemBase
		{
			bool retval = false;
			CheckValidType(typeof(T));
			lock (LockObject)
			{
				foreach (clsDataItemBase item in m_ItemList)
				{
					if (item is T)
					{
						retval = true;
						break;
					}
				}
			}
			return retval;
		}

		/// <summary>
		/// Raw properties take precedence over typed items; an element matched by neither, nor by
		/// an XmlElement member, is kept as outer XML.
		/// </summary>
		internal void LoadData(XmlNode element, string defaultnamespace)
		{
			bool loaded = false;
			// Only the first raw entry whose names include element.Name is applied.
			foreach(var rawentry in m_RawList)
			{
				bool valid = false;
				foreach(var item in rawentry.Value)
				{
					if(item==element.Name)
					{
						valid = true;
						break;
					}
				}
				if(valid)
				{
					var property = this.GetType().GetProperty(rawentry.Key, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
					if(property!=null)
					{
						// A string property is overwritten on each match, so the last matching
						// element wins. A List<string> property gains one entry per element.
						if (property.PropertyType == typeof(string))
							property.SetValue(this, element.InnerXml, null);
						else
						if(property.PropertyType.IsGenericType && property.PropertyType.GetGenericTypeDefinition() == typeof(List<>) && property.PropertyType.GetGenericArguments().Length == 1 && property.PropertyType.GetGenericArguments()[0] == typeof(string))
						{
							// The list is read, extended and set back, so a property whose getter
							// returns null receives a new list.
							List<string> rawlist = (List<string>)property.GetValue(this, null);
							if (rawlist == null)
								rawlist = new List<string>();
							rawlist.Add(element.InnerXml);
							property.SetValue(this, rawlist, null);
						}
					}
					loaded = true;
					break;
				}
			}
			if(!loaded)
			{
				// The element's outer XML is deserialised as the registered type using
				// defaultnamespace. Each child node is then passed to the new item's LoadData, so
				// its raw, typed and unknown children are filled the same way. A result that is
				// not a clsDataItemBase is dropped, but the element still counts as loaded.
				if((m_SupportedTypeList!=null)&&(m_SupportedTypeList.Count>0)&&(m_SupportedTypeList.ContainsKey(element.Name)))
				{
					using (StringReader sreader = new StringReader(element.OuterXml))
					{
						var serial = new XmlSerializer(m_SupportedTypeList[element.Name].Type, defaultnamespace);
						var item = serial.Deserialize(sreader) as clsDataItemBase;
						if (item != null)
						{
							foreach(XmlNode node in element.ChildNodes)
								item.LoadData(node, defaultnamespace);
							m_ItemList.Add(item);
						}
					}
					loaded = true;
				}
			}
			// Only element nodes are kept; text, comments and white space that matched nothing are
			// discarded.
			if (!loaded && element.NodeType == XmlNodeType.Element)
			{
				// Elements of XmlElement members were read by the serializer and are written by it.
				foreach (var property in this.GetType().GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public))
					foreach (XmlElementAttribute attribute in property.GetCustomAttributes(typeof(XmlElementAttribute), false))
						loaded |= attribute.ElementName == element.Name;
				if (!loaded)
					m_UnknownItemList.Add(element.OuterXml);
			}
		}
		protected virtual void OnItemDeleted(clsDataItemBase item)
		{ }
		/// <summary>
		/// Clears the list without locking, without disposing the removed children and without
		/// calling OnItemDeleted.
		/// </summary>
		protected virtual void ResetData()
		{
			m_ItemList.Clear();
		}
		internal virtual void SaveData(XmlNode element)
		{
			// Each raw property is written under its first registered element name; null or empty
			// values produce no element.
			foreach(var rawentries in m_RawList)
			{
				var property = this.GetType().GetProperty(rawentries.Key, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
				if (property != null)
				{
					if (property.PropertyType == typeof(string))
					{
						string value = (string)property.GetValue(this, null);
						if (!string.IsNullOrEmpty(value))
						{
							var newnode = element.OwnerDocument.CreateElement(rawentries.Value[0]);
							newnode.InnerXml = value;
							element.AppendChild(newnode);
						}
					}
					else
						if (property.PropertyType.IsGenericType && property.PropertyType.GetGenericTypeDefinition() == typeof(List<>) && property.PropertyType.GetGenericArguments().Length == 1 && property.PropertyType.GetGenericArguments()[0] == typeof(string))
					{
						List<string> rawlist = (List<string>)property.GetValue(this, null);
						if (rawlist != null)
						{
							foreach (var item in rawlist)
							{
								if (!string.IsNullOrEmpty(item))
								{
									var newnode = element.OwnerDocument.CreateElement(rawentries.Value[0]);
									newnode.InnerXml = item;
									element.AppendChild(newnode);
								}
							}
						}
					}
				}
			}

			// Number of child nodes after the raw elements; the n-th serialised item lands at this
			// index plus n.
			int newstartcount = element.ChildNodes.Count;
			// NOTE: Vorher alle Raw-Texte einfügen, damit diese gefunden werden.
			if (m_SupportedTypeList != null)
			{

				List<clsDataItemBase> savelist = new List<clsDataItemBase>();
				// Items are serialised directly into element through a navigator writer. They are
				// grouped in supported-type order, then in list order, and an item whose exact
				// type is not registered is not written.
				using (var wrt = element.CreateNavigator().AppendChild())
				{
					wrt.WriteWhitespace("");
					// The empty namespace mapping stops the serializer from adding its default xsi
					// and xsd declarations.
					var namespaces = new XmlSerializerNamespaces(new[] { XmlQualifiedName.Empty });
					foreach (var type in m_SupportedTypeList)
					{
						foreach (var item in m_ItemList)
						{
							if (item.GetType() == type.Value.Type)
							{
								var serializer = new XmlSerializer(type.Value.Type);
								serializer.Serialize(wrt, item, namespaces);
								savelist.Add(item);
							}
						}
					}
					wrt.Close();
				}
				// NOTE: Die Raw-Elemente stehen ja immer am Anfang, die Childs werden somit
				// sequentiell ab dem gespeicherten startcount eingefügt.
				for (int loop = 0; loop < savelist.Count; loop++)
					savelist[loop].SaveData(element.ChildNodes[loop+ newstartcount]);
			}
			// Unknown elements kept on load come last, after the raw elements and the typed items.
			foreach (var item in m_UnknownItemList)
			{
				// A document fragment lets the stored outer XML be parsed and appended as it was
				// read.
				var newnode = element.OwnerDocument.CreateDocumentFragment();
				newnode.InnerXml = item;
				element.AppendChild(newnode);
			}
		}
		#endregion

		#region External properties
		[XmlIgnore]
		public bool IsDisposed
		{
			get { return m_Disposed != 0; }
		}
		[XmlIgnore]
		public List<clsDataItemBase> ItemList
		{
			// Returns the live list, not a copy, so callers bypass both LockObject and the type
			// check.
			get { return m_ItemList; }
		}
		[XmlIgnore]
		public Nullable<DateTime> LastUpdate
		{
			get { return m_LastUpdate; }
			set { m_LastUpdate = value; }
		}

		/// <summary>
		/// The serialised form of LastUpdate. Null is returned when LastUpdate has no value, so the
		/// attribute is omitted. Setting null, empty or unparsable text clears LastUpdate.
		/// </summary>
		[XmlAttribute(AttributeName="LastUpdate")]
		public string LastUpdateString
		{
			get
			{
				string retval = null;
				if (LastUpdate.HasValue)
					retval = LastUpdate.Value.ToString("yyyy-MM-ddTHH:mm:ss");
				return retval;
			}
			set {
				LastUpdate = ParseDate(value, null);
			}
		}
		#endregion


		#region Dispose Interface
		public void Dispose()
		{
			// Only the first caller gets 0 back, so repeated or concurrent calls run Dispose(true)
			// only once.
			if (Interlocked.Exchange(ref m_Disposed, 1) == 0)
			{
				if(Dispose(true))
					GC.SuppressFinalize(this);
			}
		}
		#endregion


	}
}
