/*
 * Wraps a BaseServices persistable item so it can be registered with the interpreter's persistence
 * service. Id, dirty state, loading, saving and ResetDirty are forwarded to the wrapped item,
 * while listeners are kept in the wrapper's own list. SignalContentDirty is called from outside
 * when the wrapped item reports a change, and it notifies every registered listener in
 * registration order.
 */
using System.Collections.Generic;

namespace DradeNia.DDInterpreter.BusinessLogic
{
	class PersistableFacade : IPersistable
	{
		#region private data

		readonly List<IPersistableNotificationListener> _notificationListeners;
		readonly BasicComponents.BaseServices.IPersistable _target;

		#endregion

		#region constructors/destructors

		public PersistableFacade(BasicComponents.BaseServices.IPersistable target)
		{
			_target = target;
			_notificationListeners = new List<IPersistableNotificationListener>();
		}

		#endregion

		#region IPersistable Members

		public string Id
		{
			get { return _target.Id; }
		}

		public bool IsContentDirty
		{
			get
			{
				return _target.IsContentDirty;
			}
		}

		public void LoadContentFromString(string data)
		{
			_target.LoadContentFromString(data);
		}

		/// <summary>
		/// Null and already registered listeners are ignored, so each listener is notified at most
		/// once per signal.
		/// </summary>
		public void RegisterNotificationListener(IPersistableNotificationListener notificationListener)
		{
			if (notificationListener != null && !_notificationListeners.Contains(notificationListener))
				_notificationListeners.Add(notificationListener);
		}

		public void ResetDirty()
		{
			_target.ResetDirty();
		}

		public string SaveContentToString()
		{
			return _target.SaveContentToString();
		}

		/// <summary>
		/// Null or unknown listeners are ignored rather than rejected.
		/// </summary>
		public void UnregisterNotificationListener(IPersistableNotificationListener notificationListener)
		{
			if (notificationListener != null && _notificationListeners.Contains(notificationListener))
				_notificationListeners.Remove(notificationListener);
		}

		#endregion

		#region internal API

		internal void SignalContentDirty()
		{
			foreach (var notificationListener in _notificationListeners)
			{
				notificationListener.OnContentDirty();
			}
		}
		#endregion
	}
}
