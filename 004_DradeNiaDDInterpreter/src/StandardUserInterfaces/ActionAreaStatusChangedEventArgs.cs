using System;
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.StandardUserInterfaces
{
    /// <summary>
    /// Argument to indicate a status change of the ActionArea.
    /// </summary>
    [ComVisible(false)]
    public class ActionAreaStatusChangedEventArgs : EventArgs
    {
    }
}
