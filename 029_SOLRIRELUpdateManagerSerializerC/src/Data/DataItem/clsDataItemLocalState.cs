/*
 * Records the outcome of the most recent operation as an XML element whose LastError attribute
 * holds the message.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using PWID;
using IxmeLix5;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem
{
	/// <summary>
	/// Dataitem for local states information
	/// </summary>
	[XmlRoot(ElementName = CELEMENT_NAME)]
	public class clsDataItemLocalState : clsDataItemBase
	{
		#region Recordname

		public const string CELEMENT_NAME = "LOCALSTATE";

		#endregion

		#region Constructors

		public clsDataItemLocalState()
		{
		}
		#endregion

		#region Public methods

		/// <summary>
		/// Always stamps LastUpdate with the current time; a null exception clears LastError to
		/// empty, otherwise its Message is stored.
		/// </summary>
		public void SetException(Exception ex)
		{
			this.LastUpdate = DateTime.Now;
			if (ex != null)
			{
				this.LastError = ex.Message;
			}
			else
			{
				this.LastError = "";
			}
		}
		#endregion

		#region Public properties

		[XmlAttribute]
		[DefaultValue("")]
		public string LastError { get;set;}
		#endregion
	}
}
