/*
 * Holds an XML fragment as text: it reads an element's inner XML verbatim and writes it back
 * unescaped inside the serializer's element.
 */
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace SOLRIREL.UpdateManager.Serializer.Classes
{
	public class clsRawString : IXmlSerializable
	{
		public string Value { get; set; }

		public XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
			Value = reader.ReadInnerXml();
		}

		public void WriteXml(XmlWriter writer)
		{
			writer.WriteRaw(Value);
		}
	}
}
