/*
 * Defines the parameterless, void handler signature used by the IUiHostWindow.UiCloseRequest
 * event.
 */
namespace Fdt.ClrExtension
{
	public delegate void UiCloseRequestEventHandler();
}
