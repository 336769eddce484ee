using System;
using System.Collections.Generic;
using PWID.Classes;
using PWID.Enumerations;
using PWID.EventArgs;
using PWBaseAddin.BaseClasses;
using IxmeLix5;

// the frame creates the add-in class this attribute names (product id as in part 030)
[assembly: PWID.Interfaces.QuaneVelAddin(typeof(PWErrorMsg.clsAddin), "6330D498-5B26-4D8E-B808-80D3C61AB1BC", PWErrorMsg.modGlobalConsts.CCLASSID_ADDIN)]

namespace PWErrorMsg
{
  /// <summary>
  /// The add-in the frame creates: it opens an error message window for each error the frame's
  /// error handler adds, unless the user chose to ignore that error's source.
  /// </summary>
  public class clsAddin : clsPWBaseAddin
  {
    private clsLanguage m_MainLanguage;
    private readonly List<string> m_IgnoreSources = new List<string>();

    public clsAddin()
      : base(modGlobalConsts.CCLASSID_ADDIN, QuaneVelEnumAddinTyp.ATBase)
    {
    }

    public clsLanguage MainLanguage
    {
      get { return m_MainLanguage; }
    }

    /// <summary>
    /// Errors of this source open no further message window.
    /// </summary>
    public void AddIgnoreSource(string sourceId)
    {
      lock (m_IgnoreSources)
      {
        if (!m_IgnoreSources.Contains(sourceId ?? ""))
          m_IgnoreSources.Add(sourceId ?? "");
      }
    }

    public bool IsSourceIgnored(string sourceId)
    {
      lock (m_IgnoreSources)
      {
        return m_IgnoreSources.Contains(sourceId ?? "");
      }
    }

    protected override bool InitializeObject()
    {
      m_MainLanguage = new clsLanguage(UIKernel.SystemInformation, "PWERRORMSGLNG", "PWHLPENG.CHM", "ENG", "English", 1033);
      modGlobalVariables.SOLRIRELError = UIKernel.QuaneVelKernel.ErrorHandler;
      modGlobalVariables.SOLRIRELError.AddEvent += Error_Add;
      return base.InitializeObject();
    }

    protected override bool UnloadObject()
    {
      if (modGlobalVariables.SOLRIRELError != null)
        modGlobalVariables.SOLRIRELError.AddEvent -= Error_Add;
      modGlobalVariables.SOLRIRELError = null;
      return base.UnloadObject();
    }

    protected override void OnLanguage()
    {
      m_MainLanguage.SetLanguageLcid(Language, false);
    }

    private void Error_Add(object sender, QuaneVelEventActionErrorDescriptorArgs e)
    {
      QuaneVelErrorDescriptor err = e.ErrorDescriptor;
      if (err == null || IsSourceIgnored(err.Source != null ? err.Source.Id : ""))
        return;
      UIKernel.BeginShowModalWindow(clsGuid.GetGuid(false), this, QuaneVelEnumUserinterfaceType.AUTModalDialog,
        modGlobalConsts.CUIERRORMESSAGE + "|" + err.Id, null, null, null);
    }

    protected override QuaneVelUserInterfaceInformation GetUserInterfaceControlName(QuaneVelEnumUserinterfaceType typ, string typinfo)
    {
      if (typinfo != null && typinfo.StartsWith(modGlobalConsts.CUIERRORMESSAGE))
        return new QuaneVelUserInterfaceInformation(typeof(ctrlErrorMsg).FullName);
      return base.GetUserInterfaceControlName(typ, typinfo);
    }
  }
}
