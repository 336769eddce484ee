namespace BasicComponents.BaseServices
{
	/// <summary>
	/// Gives the texts of the current language to the device model.
	/// </summary>
	public interface ILanguageService
	{
		int CurrentLanguage { get; }

		string GetText(string textId);
	}
}
