namespace PWErrorMsg
{
  internal sealed class modGlobalConsts
  {
    /// <summary>
    /// REG_QUANEVEL and CREGPATH hold the same registry path; keep them equal if either changes.
    /// </summary>
    public const string REG_QUANEVEL = "Software\\QuaneVel\\QuaneVel 4.0\\";
    public const string CREGPATH = "Software\\QuaneVel\\QuaneVel 4.0\\";
    public const string CSETTINGS = "Settings";
    public const string CUIERRORMESSAGE = "####ERRORMESSAGE####";
    public const string CCLASSID_DEBUG = "{794D7D91-4621-4dc9-9752-BF536920B7B8}";
    public const string CCLASSID_ADDIN = "{D9A8E21A-4043-49a9-86BC-2F14FBB2EA4D}";
    public const string CCLASSID_BASE_CONTROL = "{0D591169-3649-45ef-A5AA-46D683F76504}";
  }
}
