/*
 * Bridges BaseServices persistence registration to the interpreter's persistence service.
 * Registering an item wraps it in a PersistableFacade, records the pair in a dictionary keyed by
 * the original item, registers the wrapper with the target and subscribes to the item's
 * ContentDirty event. That dictionary lets unregistration pass the same wrapper back to the target
 * and lets dirty events be routed to the right wrapper. Load and save triggers are forwarded by id
 * unchanged.
 */
using System.Collections.Generic;

namespace DradeNia.DDInterpreter.BusinessLogic
{
	class PersistenceServiceFacade : BasicComponents.BaseServices.IPersistenceService
	{
		#region private data

		readonly Dictionary<BasicComponents.BaseServices.IPersistable, PersistableFacade> _registeredPersistables;

		readonly IPersistenceService _target;

		#endregion

		#region constructors/destructors

		public PersistenceServiceFacade(IPersistenceService persistenceService)
		{
			_target = persistenceService;
			_registeredPersistables = new Dictionary<BasicComponents.BaseServices.IPersistable, PersistableFacade>();
		}

		#endregion

		#region IPersistenceService Members

		/// <summary>
		/// An item already in the dictionary is left as it is, so registering twice neither adds a
		/// second wrapper nor a second event subscription; a null item makes the dictionary lookup
		/// throw.
		/// </summary>
		public void RegisterPersistableItem(BasicComponents.BaseServices.IPersistable persistableItem)
		{
			var facade = new PersistableFacade(persistableItem);
			if (!_registeredPersistables.ContainsKey(persistableItem))
			{
				_registeredPersistables.Add(persistableItem, facade);
				_target.RegisterPersitableItem(facade);
				// One handler serves all items; a dirty event from an item notifies the
				// listeners of that item's wrapper only.
				persistableItem.ContentDirty += SignalContentDirty;
			}
		}

		public void TriggerPersistableItemLoadData(string id)
		{
			_target.TriggerPersistableItemLoadData(id);
		}

		public void TriggerPersistableItemSaveData(string id)
		{
			_target.TriggerPersistableItemSaveData(id);
		}

		/// <summary>
		/// The stored wrapper is unregistered from the target before the entry is removed, because
		/// the target knows the wrapper and not the original item.
		/// </summary>
		public void UnregisterPersistableItem(BasicComponents.BaseServices.IPersistable persistableItem)
		{
			if (persistableItem == null)
				throw new System.ArgumentNullException("persistableItem");
			if (_registeredPersistables.ContainsKey(persistableItem))
			{
				_target.UnregisterPersistableItem(_registeredPersistables[persistableItem]);
				_registeredPersistables.Remove(persistableItem);
				persistableItem.ContentDirty -= SignalContentDirty;
			}
		}

		/// <summary>
		/// A sender that is not a persistable item or is no longer registered is ignored.
		/// </summary>
		private void SignalContentDirty(object sender, System.EventArgs e)
		{
			var item = sender as BasicComponents.BaseServices.IPersistable;
			PersistableFacade facade;
			if (item != null && _registeredPersistables.TryGetValue(item, out facade))
			{
				facade.SignalContentDirty();
			}
		}
		#endregion
	}
}
