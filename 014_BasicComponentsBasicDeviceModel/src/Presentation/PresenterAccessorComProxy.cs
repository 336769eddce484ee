/*
 * COM-creatable class that implements IPresenterAccessor by forwarding every member to an inner
 * accessor given to Init and dropped by Terminate. With ClassInterfaceType.None, COM clients see
 * only IPresenterAccessor and not the Init and Terminate methods.
 */
using System.Runtime.InteropServices;
using BasicComponents.BasicDeviceModel.Presentation;

namespace BasicComponents.BasicDeviceModel.Presentation
{
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	[ProgId("DradeNia.DDInterpreter.StandardUserInterfaces.PresenterAccessorComProxy")]
	[Guid("97226583-1A06-4f11-9F2A-E94F2E456333")]
	public class PresenterAccessorComProxy : IPresenterAccessor
	{
		private IPresenterAccessor _realObject;

		/// <summary>
		/// Before Init, or after Terminate sets the field to null, each forwarding member throws
		/// NullReferenceException.
		/// </summary>
		public void Init(IPresenterAccessor realObject)
		{
			_realObject = realObject;
		}

		public void Terminate()
		{
			_realObject = null;
		}

		public string AccessControlToken
		{
			get { return _realObject.AccessControlToken; }
		}

		public EditorType EditorType
		{
			get { return _realObject.EditorType; }
		}

		public bool SafeMode
		{
			get { return _realObject.SafeMode; }
			set { _realObject.SafeMode = value; }
		}

		public void RefreshState()
		{
			_realObject.RefreshState();
		}
	}
}
