using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport
{
  /// <summary>
  /// Kind of data transfer being synchronized.
  /// </summary>
  [Guid("AFFD0CF9-A214-4f02-80C2-D5DD4AE667D3")]
  [ComVisible(true)]
  public enum DataSynchronizationType
  {
    VariableRead,
    Write,
    ProcessDataRead
  }
}
