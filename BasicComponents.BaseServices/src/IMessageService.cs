/*
 * Declares the types a device model uses to show message boxes and progress to the user. The enums
 * give the box kind, the button set, the preselected answer and the answer returned.
 */
namespace BasicComponents.BaseServices
{
	public enum MessageBoxType
	{
		Error,
		Info,
		Question,
		Warning,
		YesNoCancel
	}

	public enum MessageBoxButton
	{
		OK,
		OKCancel,
		Abort,
		RetryCancel,
		YesNo,
		YesNoCancel
	}

	/// <summary>
	/// Offers no Abort, unlike MessageBoxResult.
	/// </summary>
	public enum MessageBoxDefaultResult
	{
		None,
		OK,
		Cancel,
		Ignore,
		No,
		Retry,
		Yes
	}

	public enum MessageBoxResult
	{
		None,
		OK,
		Cancel,
		Abort,
		Ignore,
		No,
		Retry,
		Yes
	}

	/// <summary>
	/// Shows messages and progress to the user on behalf of the device model.
	/// </summary>
	public interface IMessageService
	{
		bool CanOpenPrivateDialog { get; }

		void ProgressMessage(string title, string message, uint percent, bool show);

		MessageBoxResult ShowMessageBox(MessageBoxType type, string title, string message);

		/// <summary>
		/// This overload also takes the button set and the preselected answer.
		/// </summary>
		MessageBoxResult ShowMessageBox(MessageBoxType type, string title, string message, MessageBoxButton buttons, MessageBoxDefaultResult defaultResult);
	}
}
