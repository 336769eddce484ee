using System.Collections.Generic;
using PWID.Classes;
using PWID.Enumerations;
using PWID.Interfaces;
using PWBaseAddin.BaseClasses;
using IxmeLix5;

// the frame creates the add-in class this attribute names (product id as in part 030)
[assembly: PWID.Interfaces.QuaneVelAddin(typeof(PWErrorMonitor.clsAddin), "6330D498-5B26-4D8E-B808-80D3C61AB1BC", PWErrorMonitor.modGlobalConsts.CCLASSID_ADDIN)]

namespace PWErrorMonitor
{
  /// <summary>
  /// The add-in the frame creates: its View menu entry opens the error monitor window, or closes
  /// it while it is open.
  /// </summary>
  public class clsAddin : clsPWBaseAddin
  {
    private const string CUIERRORMONITORLOAD = "###ERRORMONITORLOAD###";
    private const string CUIERRORMONITORUNLOAD = "###ERRORMONITORUNLOAD###";

    private clsLanguage m_MainLanguage;
    private string m_MonitorWndId = "";

    public clsAddin()
      : base(modGlobalConsts.CCLASSID_ADDIN, QuaneVelEnumAddinTyp.ATBase)
    {
    }

    public clsLanguage MainLanguage
    {
      get { return m_MainLanguage; }
    }

    /// <summary>
    /// The frame's UI kernel, whose GUI thread invoker the monitor window uses.
    /// </summary>
    public IQuaneVelUIKernel PWPO
    {
      get { return UIKernel; }
    }

    /// <summary>
    /// Id of the open monitor window, "" while none is open; each change rebuilds the View menu.
    /// </summary>
    public string MonitorWndId
    {
      get { return m_MonitorWndId; }
      set
      {
        m_MonitorWndId = value ?? "";
        OnMenuChangedEvent(QuaneVelEnumMenuTyp.MTView, null);
      }
    }

    protected override bool InitializeObject()
    {
      m_MainLanguage = new clsLanguage(UIKernel.SystemInformation, "PWERRORMONITORLNG", "PWHLPENG.CHM", "ENG", "English", 1033);
      modGlobalVariables.SOLRIRELError = UIKernel.QuaneVelKernel.ErrorHandler;
      return base.InitializeObject();
    }

    protected override void OnLanguage()
    {
      m_MainLanguage.SetLanguageLcid(Language, false);
    }

    protected override void SetMenu(List<QuaneVelMenuItem> menu, QuaneVelEnumMenuTyp typ, IQuaneVelProjectNode node)
    {
      if (typ == QuaneVelEnumMenuTyp.MTView)
      {
        bool open = m_MonitorWndId != "";
        menu.Add(new QuaneVelMenuItem(!open, m_MainLanguage.GetString("clsAddin", "MenuErrorMonitor", "&Fehler-Monitor"), open, true, null, null,
          QuaneVelEnumUserinterfaceType.AUTWindow, open ? CUIERRORMONITORUNLOAD : CUIERRORMONITORLOAD));
      }
    }

    protected override QuaneVelUserInterfaceInformation GetUserInterfaceControlName(QuaneVelEnumUserinterfaceType typ, string typinfo)
    {
      if (typ == QuaneVelEnumUserinterfaceType.AUTWindow && typinfo == CUIERRORMONITORLOAD)
        return new QuaneVelUserInterfaceInformation(typeof(ctrlErrorMonitor).FullName);
      return base.GetUserInterfaceControlName(typ, typinfo);
    }

    protected override string OnStartApplication(QuaneVelEnumUserinterfaceType typ, string typinfo)
    {
      if (typ == QuaneVelEnumUserinterfaceType.AUTWindow && typinfo == CUIERRORMONITORUNLOAD && m_MonitorWndId != "")
      {
        IQuaneVelWindow wnd = UIKernel.GetWindow(m_MonitorWndId);
        if (wnd != null)
          wnd.BeginUnload(clsGuid.GetGuid(false), null, null);
      }
      return "";
    }
  }
}
