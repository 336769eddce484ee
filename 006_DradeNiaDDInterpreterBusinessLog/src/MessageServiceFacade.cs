/*
 * Adapts the interpreter's message service to the BaseServices message interface, forwarding calls
 * to a target set through Init and cleared by Terminate. Message box type, buttons and default
 * result are translated into the interpreter's enums before the call, and the interpreter's result
 * is translated back on return. Progress messages and the private dialog flag pass through
 * unchanged. Each adapter starts from a fallback value, so an enum value it does not list maps to
 * that fallback rather than throwing.
 */
using System;

namespace DradeNia.DDInterpreter.BusinessLogic
{
	using BasicComponents.BaseServices;

	class MessageServiceFacade : IMessageService
	{
		#region private data

		private DradeNia.DDInterpreter.IMessageService _target;


		#endregion

		#region IMessageService Members

		public bool CanOpenPrivateDialog
		{
			get { return _target.CanOpenPrivateDialog; }
		}

		public void ProgressMessage(string title, string message, uint percent, bool show)
		{
			_target.ProgressMessage(title, message, percent, show);
		}

		/// <summary>
		/// This overload calls the target's plain ShowMessageBox, leaving buttons and default
		/// result up to the target.
		/// </summary>
		public MessageBoxResult ShowMessageBox(MessageBoxType type, string title, string message)
		{
			return AdaptMessageBoxResult(_target.ShowMessageBox(AdaptMessageBoxType(type), title, message));
		}

		/// <summary>
		/// The overload with buttons and default result forwards to ShowMessageBoxEx after
		/// translating all three enum arguments.
		/// </summary>
		public MessageBoxResult ShowMessageBox(MessageBoxType type, string title, string message, MessageBoxButton buttons, MessageBoxDefaultResult defaultResult)
		{
			return AdaptMessageBoxResult(_target.ShowMessageBoxEx(AdaptMessageBoxType(type),
				title,
				message,
				AdaptMessageBoxButtons(buttons),
				AdaptMessageBoxDefaultResult(defaultResult)));
		}
		#endregion

		#region internal API

		/// <summary>
		/// A null target is rejected; until Init succeeds, every forwarding member would
		/// dereference a null target.
		/// </summary>
		internal void Init(DradeNia.DDInterpreter.IMessageService target)
		{
			if (target == null)
				throw new ArgumentNullException("target");
			_target = target;
		}

		internal void Terminate()
		{
			_target = null;
		}
		#endregion

		#region private helper functions

		/// <summary>
		/// Abort maps to AbortRetryIgnore, so the three-button box is shown; any unlisted value
		/// falls back to Ok.
		/// </summary>
		private static DradeNia.DDInterpreter.MessageBoxButton AdaptMessageBoxButtons(MessageBoxButton buttons)
		{
			var result = DradeNia.DDInterpreter.MessageBoxButton.Ok;
			switch (buttons)
			{
				case MessageBoxButton.Abort: result = DradeNia.DDInterpreter.MessageBoxButton.AbortRetryIgnore; break;
				case MessageBoxButton.OK: result = DradeNia.DDInterpreter.MessageBoxButton.Ok; break;
				case MessageBoxButton.OKCancel: result = DradeNia.DDInterpreter.MessageBoxButton.OkCancel; break;
				case MessageBoxButton.RetryCancel: result = DradeNia.DDInterpreter.MessageBoxButton.RetryCancel; break;
				case MessageBoxButton.YesNo: result = DradeNia.DDInterpreter.MessageBoxButton.YesNo; break;
				case MessageBoxButton.YesNoCancel: result = DradeNia.DDInterpreter.MessageBoxButton.YesNoCancel; break;
			}
			return result;
		}

		/// <summary>
		/// Values map by name, with OK becoming Ok; anything unlisted falls back to Cancel.
		/// </summary>
		private static DradeNia.DDInterpreter.MessageBoxDefaultResult AdaptMessageBoxDefaultResult(MessageBoxDefaultResult defaultResult)
		{
			var result = DradeNia.DDInterpreter.MessageBoxDefaultResult.Cancel;
			switch (defaultResult)
			{
				case MessageBoxDefaultResult.Cancel: result = DradeNia.DDInterpreter.MessageBoxDefaultResult.Cancel; break;
				case MessageBoxDefaultResult.Ignore: result = DradeNia.DDInterpreter.MessageBoxDefaultResult.Ignore; break;
				case MessageBoxDefaultResult.No: result = DradeNia.DDInterpreter.MessageBoxDefaultResult.No; break;
				case MessageBoxDefaultResult.None: result = DradeNia.DDInterpreter.MessageBoxDefaultResult.None; break;
				case MessageBoxDefaultResult.OK: result = DradeNia.DDInterpreter.MessageBoxDefaultResult.Ok; break;
				case MessageBoxDefaultResult.Retry: result = DradeNia.DDInterpreter.MessageBoxDefaultResult.Retry; break;
				case MessageBoxDefaultResult.Yes: result = DradeNia.DDInterpreter.MessageBoxDefaultResult.Yes; break;
			}
			return result;
		}

		/// <summary>
		/// The reverse mapping for the returned value; a result not listed here comes back as None.
		/// </summary>
		private static MessageBoxResult AdaptMessageBoxResult(DradeNia.DDInterpreter.MessageBoxResult result)
		{
			var messageBoxResult = MessageBoxResult.None;
			switch (result)
			{
				case DradeNia.DDInterpreter.MessageBoxResult.Abort: messageBoxResult = MessageBoxResult.Abort; break;
				case DradeNia.DDInterpreter.MessageBoxResult.Cancel: messageBoxResult = MessageBoxResult.Cancel; break;
				case DradeNia.DDInterpreter.MessageBoxResult.Ignore: messageBoxResult = MessageBoxResult.Ignore; break;
				case DradeNia.DDInterpreter.MessageBoxResult.No: messageBoxResult = MessageBoxResult.No; break;
				case DradeNia.DDInterpreter.MessageBoxResult.None: messageBoxResult = MessageBoxResult.None; break;
				case DradeNia.DDInterpreter.MessageBoxResult.Ok: messageBoxResult = MessageBoxResult.OK; break;
				case DradeNia.DDInterpreter.MessageBoxResult.Retry: messageBoxResult = MessageBoxResult.Retry; break;
				case DradeNia.DDInterpreter.MessageBoxResult.Yes: messageBoxResult = MessageBoxResult.Yes; break;
			}
			return messageBoxResult;
		}

		/// <summary>
		/// Error maps to Stop, Info to Information and Warning to Exclamation; YesNoCancel and any
		/// unlisted type become Question.
		/// </summary>
		private static DradeNia.DDInterpreter.MessageBoxType AdaptMessageBoxType(MessageBoxType type)
		{
			var result = DradeNia.DDInterpreter.MessageBoxType.Question;
			switch (type)
			{
				case MessageBoxType.Error: result = DradeNia.DDInterpreter.MessageBoxType.Stop; break;
				case MessageBoxType.Info: result = DradeNia.DDInterpreter.MessageBoxType.Information; break;
				case MessageBoxType.Question: result = DradeNia.DDInterpreter.MessageBoxType.Question; break;
				case MessageBoxType.Warning: result = DradeNia.DDInterpreter.MessageBoxType.Exclamation; break;
				case MessageBoxType.YesNoCancel: result = DradeNia.DDInterpreter.MessageBoxType.Question; break;
			}
			return result;
		}

		#endregion
	}
}
