/*
 * Shows one error taken from the shared error handler. OnInitialized reads an id from UiTypInfo,
 * finds the descriptor with that Id in the handler's Collection, and fills the message, source
 * label, icon and window caption from it. It stores the descriptor's source id in m_ErrorSrcId,
 * and the OK click passes that id to the addin's AddIgnoreSource when the checkbox is set, then
 * unloads the window. OnInitialized must run before OnLanguage or the OK click, because both use
 * m_Source, which it sets.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;
using PWID.Classes;
using PWID.Interfaces;
using IxmeLix5;

namespace PWErrorMsg
{
  public partial class ctrlErrorMsg : ctrlPWBase
  {
    private clsAddin m_Source;
    private string m_ErrorSrcId;
    private clsControlLanguageHelper m_Language;

    public ctrlErrorMsg()
    {
      InitializeComponent();
    }

    private void SetLanguage()
    {
      // The control's type name is the resource section for the caption text and, here, also its
      // key, with a fixed fallback text.
      string typeName = Versioned.TypeName(this);
      m_Language.Update();
      Wnd.BeginSetCaption(clsGuid.GetGuid(false), m_Source.MainLanguage.GetString(typeName, typeName, "QuaneVel Fehler"), null, null);
    }

    protected override bool OnInitialized()
    {
      bool result = false;
      try
      {
        PWDebug.TraceIn();
        if (base.OnInitialized())
        {
          string errorId = "";
          QuaneVelErrorDescriptor found = null;
          m_Source = Source as clsAddin;
          // Must be created before SetLanguage, which calls Update on it.
          m_Language = new clsControlLanguageHelper(m_Source.MainLanguage, this, null);
          SetLanguage();
          if (UiTypInfo != null)
          {
            errorId = UiTypInfo;
          }
          // errorId goes by reference to NextString with a pipe separator, and the value it leaves
          // is what gets matched against descriptor Ids.
          clsStringUtil.NextString(ref errorId, "|");

          using (IEnumerator<QuaneVelErrorDescriptor> enumerator = modGlobalVariables.SOLRIRELError.Collection.GetEnumerator())
          {
            while (enumerator.MoveNext())
            {
              QuaneVelErrorDescriptor descriptor = enumerator.Current;
              // Null and empty compare equal, so a descriptor with a null Id matches an empty
              // errorId.
              if ((descriptor.Id ?? string.Empty) == (errorId ?? string.Empty))
              {
                found = descriptor;
                break;
              }
            }
          }

          if (found != null)
          {
            txtMsg.Text = found.Description;
            if (found.Source != null)
            {
              m_ErrorSrcId = found.Source.Id;
            }
            // Project nodes take priority over information objects; other sources only get their
            // type name as the label.
            if (found.Source is IQuaneVelProjectNode)
            {
              IQuaneVelProjectNode node = (IQuaneVelProjectNode)found.Source;
              // Replaces the caption that SetLanguage set just before.
              Wnd.BeginSetCaption(clsGuid.GetGuid(false), m_Source.MainLanguage.GetString(Versioned.TypeName(this), "DTMError", "DTM Fehler"), null, null);
              lblSource.Text = node.Caption;
              if (node.Icon != null)
              {
                imgListTemp.Images.Add(node.Icon);
                // Each path adds at most one icon, so index 0 is the one just added.
                imgSource.Image = imgListTemp.Images[0];
              }
            }
            else if (found.Source is IQuaneVelInfomation)
            {
              IQuaneVelInfomation info = (IQuaneVelInfomation)found.Source;
              lblSource.Text = info.Name;
              if (info.Icon != null)
              {
                imgListTemp.Images.Add(info.Icon);
                imgSource.Image = imgListTemp.Images[0];
              }
            }
            else if (found.Source != null)
            {
              lblSource.Text = Versioned.TypeName(found.Source);
            }
          }
          else
          {
            m_ErrorSrcId = "";
            // With no descriptor there is no source to ignore, so the checkbox is disabled.
            chkError.Enabled = false;
            txtMsg.Text = "Undefined error item: " + errorId;
          }
          // Puts the caret at the start with nothing selected.
          txtMsg.Select(0, 0);
          result = true;
        }
        PWDebug.TraceOut(null);
      }
      catch (Exception ex)
      {
        PWDebug.ShowException(ex);
      }
      return result;
    }

    protected override bool OnUnload()
    {
      bool result = false;
      try
      {
        PWDebug.TraceIn();
        if (base.OnUnload())
        {
          m_Source = null;
          result = true;
        }
        PWDebug.TraceOut(null);
      }
      catch (Exception ex)
      {
        PWDebug.ShowException(ex);
      }
      return result;
    }

    protected override void OnLanguage()
    {
      try
      {
        PWDebug.TraceIn();
        base.OnLanguage();
        m_Source.MainLanguage.SetLanguageLcid(Language, false);
        SetLanguage();
        PWDebug.TraceOut(null);
      }
      catch (Exception ex)
      {
        PWDebug.ShowException(ex);
      }
    }

    protected override void OnLoad(EventArgs e)
    {
      try
      {
        PWDebug.TraceIn();
        // Both Enter and Escape go through btOK_Click, so closing the dialog always passes the
        // ignore check.
        ParentForm.AcceptButton = btOK;
        ParentForm.CancelButton = btOK;
        PWDebug.TraceOut(null);
      }
      catch (Exception ex)
      {
        PWDebug.ShowException(ex);
      }
      base.OnLoad(e);
    }

    private void btOK_Click(object sender, EventArgs e)
    {
      try
      {
        PWDebug.TraceIn();
        if (Conversions.ToBoolean(clsCheckbox.GetCheckbox(chkError, true, false)))
        {
          // If no descriptor was found, m_ErrorSrcId is empty.
          m_Source.AddIgnoreSource(m_ErrorSrcId);
        }
        Wnd.BeginUnload(clsGuid.GetGuid(false), null, null);
        PWDebug.TraceOut(null);
      }
      catch (Exception ex)
      {
        PWDebug.ShowException(ex);
      }
    }
  }
}
