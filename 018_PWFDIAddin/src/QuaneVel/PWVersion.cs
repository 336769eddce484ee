namespace QuaneVel
{
    /// <summary>
    /// Beschreibung der Version von QuaneVel 
    /// </summary>
    static class PWVersion
    {
       /// <summary>
       /// Versionsnummer V.R.B.F von QuaneVel 
       /// </summary>
       public const string CVERSION = "6.0.0.26";

       /// <summary>
       /// Firma
       /// </summary>
       public const string CCOMPANY = "Sample Automation Association";

       /// <summary>
       /// Produktbeschreibung
       /// </summary>
       public const string CPRODUCT = "QuaneVel 5.0";

       /// <summary>
       /// Copyright
       /// </summary>
       public const string CCOPYRIGHT = "Copyright © Sample Automation Association";
    }
}
