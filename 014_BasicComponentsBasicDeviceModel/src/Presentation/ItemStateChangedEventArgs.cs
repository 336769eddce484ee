/*
 * Event data carrying the new ItemState, set once in the constructor and exposed read-only.
 */
using System;

namespace BasicComponents.BasicDeviceModel.Presentation
{
	public class ItemStateChangedEventArgs : EventArgs
	{
		private readonly ItemState _newState;

		public ItemStateChangedEventArgs(ItemState newState)
		{
			_newState = newState;
		}

		public ItemState NewState
		{
			get { return _newState; }
		}
	}
}
