/*
 * Action states: 0 at start (NONE equals INITIALIZED), ACTIVE while running, then three final
 * outcomes.
 */
namespace PWBaseAddin.BaseClasses
{
  public enum enumActionState
  {
    INITIALIZED = 0,
    NONE = INITIALIZED,
    ACTIVE = 5,
    DONESUCCESS = 10,
    DONECANCEL = 15,
    DONEERROR = 20
  };
}
