/*
 * COM-visible dual interface pairing one value's DisplayValue string with its EngineeringValue
 * string.
 */
using System;
using System.Runtime.InteropServices;

namespace BasicComponents.BasicDeviceModel.Presentation
{
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[Guid("0B31DE55-7CC0-45A8-BA74-E07ADFC7C2C8")]
	public interface IDiscreteValue
	{
		string DisplayValue { get; }
		string EngineeringValue { get; }
	}
}
