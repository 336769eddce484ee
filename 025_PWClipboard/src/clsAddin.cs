using System.Collections.Generic;
using PWID.Classes;
using PWID.Enumerations;
using PWID.Interfaces;
using PWBaseAddin.BaseClasses;
using IxmeLix5;

// the frame creates the add-in class this attribute names (product id as in part 030)
[assembly: PWID.Interfaces.QuaneVelAddin(typeof(PWClipboard.clsAddin), "6330D498-5B26-4D8E-B808-80D3C61AB1BC", PWClipboard.modGlobalConsts.CCLASSID_ADDIN)]

namespace PWClipboard
{
  /// <summary>
  /// The add-in the frame creates: a View menu entry shows the clipboard window, or hides it again
  /// while it is shown.
  /// </summary>
  public class clsAddin : clsPWBaseAddin
  {
    private const string CUICLIPBOARD = "###CLIPBOARD###";

    private string m_ClipboardWndId = "";

    public clsAddin() : base(modGlobalConsts.CCLASSID_ADDIN, QuaneVelEnumAddinTyp.ATBase) { }

    public clsLanguage MainLanguage { get; private set; }

    public IQuaneVelUIKernel PWPOUiKernel => UIKernel;

    /// <summary>
    /// Id of the shown clipboard window ("" when hidden); the View menu follows it.
    /// </summary>
    public string ClipboardWndId
    {
      get => m_ClipboardWndId;
      set { m_ClipboardWndId = value ?? ""; OnMenuChangedEvent(QuaneVelEnumMenuTyp.MTView, null); }
    }

    protected override bool InitializeObject()
    {
      MainLanguage = new clsLanguage(UIKernel.SystemInformation, "PWCLIPBOARDLNG", "PWHLPENG.CHM", "ENG", "English", 1033);
      modGlobalVariables.SOLRIRELError = UIKernel.QuaneVelKernel.ErrorHandler;
      return base.InitializeObject();
    }

    protected override void OnLanguage() => MainLanguage.SetLanguageLcid(Language, false);

    protected override void SetMenu(List<QuaneVelMenuItem> menu, QuaneVelEnumMenuTyp typ, IQuaneVelProjectNode node)
    {
      if (typ != QuaneVelEnumMenuTyp.MTView)
        return;
      string caption = MainLanguage.GetString("clsAddin", "MenuClipboard", "&Clipboard");
      menu.Add(new QuaneVelMenuItem(m_ClipboardWndId == "", caption, m_ClipboardWndId != "", true, null, null, QuaneVelEnumUserinterfaceType.AUTWindow, CUICLIPBOARD));
    }

    /// <summary>
    /// Names the window's control while it is hidden; while shown there is none to open, and the
    /// frame's start request hides it.
    /// </summary>
    protected override QuaneVelUserInterfaceInformation GetUserInterfaceControlName(QuaneVelEnumUserinterfaceType typ, string typinfo)
    {
      if (typinfo == CUICLIPBOARD && m_ClipboardWndId == "")
        return new QuaneVelUserInterfaceInformation(typeof(ctrlClipboard).FullName);
      return base.GetUserInterfaceControlName(typ, typinfo);
    }

    protected override string OnStartApplication(QuaneVelEnumUserinterfaceType typ, string typinfo)
    {
      IQuaneVelWindow wnd = m_ClipboardWndId == "" ? null : UIKernel.GetWindow(m_ClipboardWndId);
      if (typinfo == CUICLIPBOARD && wnd != null)
        wnd.BeginUnload(clsGuid.GetGuid(), null, null);
      return "";
    }
  }
}
