/*
 * Help topics valued 0 (ItemHelp) to 5 (ItemValueHelp2). The aliases name the part of the item,
 * e.g. MinValue equals ItemMinValueHelp (3) and StringValue equals ItemValueHelp2 (5).
 */
using System;
using System.Runtime.InteropServices;

namespace BasicComponents.BasicDeviceModel.Presentation
{
	[ComVisible(true)]
	[Guid("395B81AD-4D4A-44ba-9446-9B387F19D08F")]
	public enum HelpScope
	{
		ItemHelp,
		ItemValueHelp,
		ItemDefaultValueHelp,
		ItemMinValueHelp,
		ItemMaxValueHelp,
		ItemValueHelp2,
		// Other spellings of the members above.
		DefaultValue = ItemDefaultValueHelp,
		DisplayValue = ItemValueHelp,
		MaxValue = ItemMaxValueHelp,
		MinValue = ItemMinValueHelp,
		Name = ItemHelp,
		StringValue = ItemValueHelp2
	}
}
