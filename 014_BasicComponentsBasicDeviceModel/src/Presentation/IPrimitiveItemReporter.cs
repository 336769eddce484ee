/*
 * COM-visible dual interface exposing one read-only string, ReportValue.
 */
using System.Runtime.InteropServices;

namespace BasicComponents.BasicDeviceModel.Presentation
{
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[Guid("3E6256AC-77AF-4022-B887-70CCB71B1CE5")]
	public interface IPrimitiveItemReporter
	{
		string ReportValue { get; }
	}
}
