/*
 * COM-visible presenter for a single primitive item, with every value exposed as a string:
 * current, default, device replica, display, min and max. It also offers allowed discrete values,
 * a validation regular expression, an editor type and a reporter.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using BasicComponents.BasicDeviceModel.Communication;
using BasicComponents.BasicDeviceModel.Presentation;

namespace BasicComponents.BasicDeviceModel.Presentation
{
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[Guid("E30992BB-9E34-4c37-AC52-5849467B3D5F")]
	public interface IPrimitiveItemPresenter : IItemPresenter
	{
		/// <summary>
		/// This collection is non-generic, so its elements arrive as object.
		/// </summary>
		ICollection AllowedDiscreteValuesUntyped { get; }
		string DefaultValue { get; }
		string DeviceReplicationValue { get; }
		string DisplayValue { get; }
		EditorType EditorType { get; }
		string GetInputValidationRegExp { get; }
		string MaxValue { get; }
		string MinValue { get; }
		IPrimitiveItemReporter Reporter { get; }
		/// <summary>
		/// SetValue and TrySetValue both take the new value as a string, and neither returns a
		/// result.
		/// </summary>
		void SetValue(string value);
		void TrySetValue(string value);
		string Value { get; }
	}
}
