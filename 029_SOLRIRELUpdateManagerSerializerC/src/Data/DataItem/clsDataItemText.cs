/*
 * Holds free text as the XML text content of a TEXT element, converting line breaks between the
 * in-memory and serialised forms.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem
{
	[XmlRoot(ElementName = CELEMENT_NAME)]
	public class clsDataItemText : clsDataItemBase
	{
		#region Recordname

		public const string CELEMENT_NAME = "TEXT";

		#endregion
		#region Constructors

		public clsDataItemText()
		{
		}
		#endregion
		#region Public properties

		[XmlIgnore]
		public string Text { get; set; }
		#region NONPUBLIC PROPERTIES

		/// <summary>
		/// Writing turns "a\r\nb" into "a\rb"; reading turns each "\n" into "\r\n"; null passes
		/// through unchanged.
		/// </summary>
		[Browsable(false)]
		[XmlText]
		public string TextEncoded
		{
			get
			{
				string str = this.Text;
				if (str != null)
				{
					str = str.Replace("\r\n", "\r");
				}
				return str;
			}
			set
			{
				if (value != null)
				{
					this.Text = value.Replace("\n", "\r\n");
				}
				else
				{
					this.Text = value;
				}
			}
		}

		#endregion
		#endregion
	}
}
