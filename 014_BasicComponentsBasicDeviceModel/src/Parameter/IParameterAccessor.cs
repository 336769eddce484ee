/*
 * COM-visible dual interface through which an object exposes the IParameter it refers to.
 */
using System.Runtime.InteropServices;

namespace BasicComponents.BasicDeviceModel.Parameter
{
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[Guid("D6CF0141-ABA8-436a-81D0-3D108698535A")]
	public interface IParameterAccessor
	{
		IParameter Parameter { get; }
	}
}
