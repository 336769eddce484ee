using System.Diagnostics;

namespace IxmeLix5
{
    /// <summary>Measures the time since construction or the last SetStart.</summary>
    public partial class clsPerformanceTime
    {
        private readonly Stopwatch m_Watch = Stopwatch.StartNew();

        public void SetStart() { m_Watch.Restart(); }

        public double TimeElapstMS { get { return m_Watch.Elapsed.TotalMilliseconds; } }
    }
}
