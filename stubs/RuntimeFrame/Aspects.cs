// Stand-in for the container engine (RuntimeFrame): the runtime settings aspect and the aspect
// base class that the interop parts (032, 033, 034) derive from.
using System;
using System.Collections.Generic;

namespace OEMFDTContainer.Runtime
{
    /// <summary>Named settings of the runtime (for example InteropLogPath, FdtProxyCommPath).</summary>
    public partial interface ISettingsAspect
    {
        string GetSetting(string name, string defaultValue);
    }

    /// <summary>Settings held in memory, set by the frame that starts the runtime.</summary>
    public partial class RuntimeSettings : ISettingsAspect
    {
        private readonly Dictionary<string, string> _values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public void SetSetting(string name, string value) => _values[name] = value;

        public string GetSetting(string name, string defaultValue) => _values.TryGetValue(name, out var value) ? value : defaultValue;
    }
}
