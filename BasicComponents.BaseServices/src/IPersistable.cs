using System;

namespace BasicComponents.BaseServices
{
	/// <summary>
	/// An item whose content the persistence service stores as a string under its id.
	/// </summary>
	public interface IPersistable
	{
		string Id { get; }

		bool IsContentDirty { get; }

		event EventHandler ContentDirty;

		void LoadContentFromString(string data);

		string SaveContentToString();

		void ResetDirty();
	}
}
