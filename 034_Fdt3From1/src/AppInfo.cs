/*
 * Exposes the running assembly's simple name, used as the log event source.
 */
using System.Reflection;

internal sealed class AppInfo
{
    /// <summary>
    /// Computed once at type initialization and reused afterwards.
    /// </summary>
    public static readonly string AssemblyName = Assembly.GetExecutingAssembly().GetName().Name;
}
