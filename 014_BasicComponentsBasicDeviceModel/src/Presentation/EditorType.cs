/*
 * Editor kinds valued 0 to 3. Button, DirectWrite and Writable all equal Trigger (3), so a switch
 * can list only one of those names.
 */
using System;
using System.Runtime.InteropServices;

namespace BasicComponents.BasicDeviceModel.Presentation
{
	[ComVisible(true)]
	[Guid("57B3A1E9-104C-4cc7-B999-7302BE4D8CC3")]
	public enum EditorType
	{
		Text,
		Selection,
		SelectionOrText,
		Trigger,
		// Other spellings of the members above.
		Button = Trigger,
		Combo = SelectionOrText,
		DirectWrite = Trigger,
		SelectionOrTextEditor = SelectionOrText,
		TextEditor = Text,
		TextOnly = Text,
		Writable = Trigger
	}
}
