namespace QuaneVel
{
    /// <summary>
    /// Compile-time constants, inlined wherever they are used.
    /// </summary>
    internal static class PWVersion
    {
        public const string CVERSION = "6.0.0.26";
        public const string CCOMPANY = "QuaneVel Consortium e.V.";
        public const string CPRODUCT = "QuaneVel 5.0";
        public const string CCOPYRIGHT = "Copyright © QuaneVel Consortium e.V.";
    }
}
