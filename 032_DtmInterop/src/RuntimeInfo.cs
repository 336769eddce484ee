/*
 * Holds this assembly's simple name, read once when the type initializes, for use as the log event
 * source.
 */
using System.Reflection;
using OEMFDTContainer.Runtime;
using OEMFDTContainer.Runtime.Exceptions;
using System.Runtime.Versioning;

internal sealed class RuntimeInfo
{
    public static readonly string AssemblyName = Assembly.GetExecutingAssembly().GetName().Name;
}
