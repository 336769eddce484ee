// Stand-in for the FDT .NET common components: progress reports cross AppDomain boundaries
// (003's progress callback carriers), so they are serializable.
using System;

namespace Fdt
{
    [Serializable]
    public partial class ProgressInfo
    {
    }

    [Serializable]
    public partial class ProgressInfo<T>
    {
    }
}
