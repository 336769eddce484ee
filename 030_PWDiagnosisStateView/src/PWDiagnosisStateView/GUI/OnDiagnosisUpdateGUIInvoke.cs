/*
 * Declares a parameterless void delegate type for GUI invocation.
 */
namespace PWDiagnosisStateView.GUI
{
    delegate void OnDiagnosisUpdateGUIInvoke();
}
