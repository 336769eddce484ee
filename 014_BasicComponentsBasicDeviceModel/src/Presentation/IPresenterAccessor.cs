using System.Runtime.InteropServices;

namespace BasicComponents.BasicDeviceModel.Presentation
{
	/// <summary>
	/// Dual COM interface implemented by the consumer of a presenter.
	/// </summary>
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[Guid("BEAFDDA8-500A-422f-ACB0-E74A66BB2F51")]
	public interface IPresenterAccessor
	{
		string AccessControlToken { get; }
		EditorType EditorType { get; }
		/// <summary>
		/// Both readable and writable, so the presenter side can read it and the consumer can
		/// change it.
		/// </summary>
		bool SafeMode { get; set; }

		/// <summary>
		/// refetches the item state from the underlying Presenter instance.
		/// </summary>
		void RefreshState();
	}
}
