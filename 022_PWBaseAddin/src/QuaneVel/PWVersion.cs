namespace QuaneVel
{
  /// <summary>
  /// Version and product strings as constants, shared by the add-in.
  /// </summary>
  static class PWVersion
  {
    public const string CVERSION = "6.0.0.26";
    public const string CCOMPANY = "QuaneVel Consortium e.V.";
    public const string CPRODUCT = "QuaneVel 5.0";
    public const string CCOPYRIGHT = "Copyright © QuaneVel Consortium e.V.";
  }
}
