namespace BasicComponents.BaseServices
{
	/// <summary>
	/// Resolves a unit reference to its abbreviation and description.
	/// </summary>
	public interface IUnitService
	{
		string GetUnit(string unitReference);

		string GetDescription(string unitReference);
	}
}
