using System;

namespace DradeNia.DDInterpreter.StandardUserInterfaces
{
    /// <summary>
    /// Argument class to indicate that the device identification changed.
    /// </summary>
    public class IdentificationAreaInfoChangedEventArgs : EventArgs
    {
    }
}
