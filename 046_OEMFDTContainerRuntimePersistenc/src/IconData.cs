/*
 * Keeps an icon together with a string form of it, so the icon can be stored through data contract
 * serialization under member "i".
 */
using System.Drawing;
using System.Runtime.Serialization;
using OEMFDTContainer.Runtime.Utilities;

namespace OEMFDTContainer.Runtime.Persistence.Utilities;

[DataContract]
public class IconData
{
	private Icon _icon;

	[DataMember(Name = "i")]
	private string _iconData;

	/// <summary>
	/// Deserialization fills only _iconData, so the icon is rebuilt from the string on first access
	/// and then cached.
	/// </summary>
	public Icon Icon => _icon ?? (_icon = Utility.DeserializeIcon(_iconData));

	public IconData(Icon icon)
	{
		_icon = icon;
		_iconData = Utility.SerializeIcon(_icon);
	}
}
