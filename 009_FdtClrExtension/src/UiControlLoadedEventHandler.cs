/*
 * Defines the parameterless, void handler signature used by the IUiHostWindow.UiControlLoaded
 * event.
 */
namespace Fdt.ClrExtension
{
	public delegate void UiControlLoadedEventHandler();
}
