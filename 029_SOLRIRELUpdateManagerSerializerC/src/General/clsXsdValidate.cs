/*
 * Checks an XML file against the root element name, namespace and XSD declared by a
 * clsDataFileBase subclass, collecting problems as text messages. The static factory creates T to
 * read those settings and reports missing configuration. Only if nothing is missing so far does it
 * run Validate on a private instance. Validate reads the file once: the first element must match
 * the expected name and namespace, and with an XSD each schema warning or error is added through
 * the callback. An empty list means the file passed.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Schema;

namespace SOLRIREL.UpdateManager.Serializer.Classes.General
{
	public class clsXsdValidate
	{
		private string m_XmlFile;
		private List<string> m_ErrorList;
		public static List<string> FactoryValidateXmlFile<T>(string filename)
			where T: Data.DataFile.clsDataFileBase
		{
			return FactoryValidateXmlFile<T>(filename, false);
		}
		/// <summary>
		/// With onlynamespace true, no XSD is looked up and only the root name and namespace are
		/// checked. T needs a parameterless constructor, and any exception becomes a single
		/// "Exception:" message.
		/// </summary>
		public static List<string> FactoryValidateXmlFile<T>(string filename, bool onlynamespace)
			where T : Data.DataFile.clsDataFileBase
		{
			List<string> retval = new List<string>();
			try
			{
				T myobject = (T)System.Activator.CreateInstance(typeof(T));
				string namespacename = myobject.DefaultNamespace;
				if (string.IsNullOrEmpty(namespacename))
					retval.Add("No namespace defined for type class.");
				else
				{
					string xsdfilename = null;
					string mainelementname = myobject.RootElementName;
					if (!onlynamespace)
					{
						xsdfilename = myobject.XsdFile;
						if (string.IsNullOrEmpty(xsdfilename))
							retval.Add("No xsd file defined for type class.");
						else
						{
							if (string.IsNullOrEmpty(Statics.XsdPath))
								retval.Add("XSD validation not possible (XsdPath not configured).");
							else
							{
								// Path.Combine puts a relative XsdFile under XsdPath, while an
								// absolute XsdFile replaces the path.
								xsdfilename = Path.Combine(Statics.XsdPath, xsdfilename);
								if (!File.Exists(xsdfilename))
									retval.Add("XSD validation not possible (XsdFile <" + xsdfilename + "> not found).");
							}
						}
					}
					if (retval.Count == 0)
					{
						if (!File.Exists(filename))
							retval.Add("XML-File not found (" + filename + ").");
						else
						{
							var myxsdvalidate = new clsXsdValidate(filename, xsdfilename, namespacename, mainelementname);
							var validateretval = myxsdvalidate.Validate();
							if (validateretval.Count > 0)
								retval.AddRange(validateretval);
						}
					}
				}
			}
			catch(System.Exception ex)
			{
				retval.Add("Exception: " + ex.Message);
			}
			return retval;
		}

		
		private string m_XsdFile= "";
		private string m_NamespaceName = "";
		private string m_MainElementName = "";
		private clsXsdValidate(string xmlfile, string xsdfile, string namespacename, string mainelementname)
		{
			m_XmlFile = xmlfile;
			m_XsdFile = xsdfile;
			m_NamespaceName = namespacename;
			m_MainElementName = mainelementname;
		}

		private List<string> Validate()
		{
			// Reset on each call, since the callback appends to this field.
			m_ErrorList = new List<string>();
			bool firstelement = false;
			XmlReaderSettings settings = null;
			if(!string.IsNullOrEmpty(m_XsdFile))
			{
				var schemas = new XmlSchemaSet();
				var schema = schemas.Add(m_NamespaceName, m_XsdFile);

				settings = new XmlReaderSettings();
				settings.Schemas.Add(schema);
				settings.ValidationEventHandler += XsdValidationCallBack;
				settings.ValidationType = ValidationType.Schema;
			}
			using (StreamReader sreader = new StreamReader(m_XmlFile))
			{
				using (XmlReader xreader = XmlReader.Create(sreader, settings))
				{
					// With an XSD the loop reads to the end so every schema problem is reported;
					// without one it stops after the first element.
					while(xreader.Read())
					{
						if(!firstelement)
						{
							if(xreader.NodeType==XmlNodeType.Element)
							{
								firstelement = true;
								// Compares LocalName, so the prefix used in the file does not
								// matter, only the namespace URI checked next.
								if(xreader.LocalName!=m_MainElementName)
								{
									m_ErrorList.Add("Validation Error: Mainelment not found (Expected: <" + m_MainElementName + "> Found: <" + xreader.LocalName + ">");
									break;
								}
								if(xreader.NamespaceURI!=m_NamespaceName)
								{
									m_ErrorList.Add("Validation Error: Validation namespace not found (Expected: <" + m_NamespaceName + "> Found: <" + xreader.NamespaceURI + ">");
									break;
								}
								if(string.IsNullOrEmpty(m_XsdFile))
									break;
							}
						}
					}
					xreader.Close();
				}
			}
			return m_ErrorList;
		}

		private void XsdValidationCallBack(object sender, ValidationEventArgs args)
		{
			// Warnings are reported alongside errors, so any schema warning also makes the result
			// non-empty.
			if (args.Severity == XmlSeverityType.Warning)
				m_ErrorList.Add("XSD Validation Warning (Line: " + args.Exception.LineNumber.ToString() + " Col: " + args.Exception.LinePosition.ToString() + "): " + args.Message);
			else
				m_ErrorList.Add("XSD Validation Error (Line: " + args.Exception.LineNumber.ToString() + " Col: " + args.Exception.LinePosition.ToString() + "): " + args.Message);
		}
	}
}
