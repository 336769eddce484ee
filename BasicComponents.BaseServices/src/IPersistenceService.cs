namespace BasicComponents.BaseServices
{
	/// <summary>
	/// Loads and saves registered persistable items.
	/// </summary>
	public interface IPersistenceService
	{
		void RegisterPersistableItem(IPersistable persistableItem);

		void UnregisterPersistableItem(IPersistable persistableItem);

		void TriggerPersistableItemLoadData(string id);

		void TriggerPersistableItemSaveData(string id);
	}
}
