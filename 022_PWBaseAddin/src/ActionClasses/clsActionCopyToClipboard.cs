/*
 * Copies a project node to the kernel's clipboard and exposes the clipboard node that results.
 * DoStartAction checks the node, fetches the clipboard from Addin.UIKernel.QuaneVelKernel and
 * starts BeginAddProjectNode. The callback Clipboard_AddProjectNodeNode ends that call, receives
 * an id for the new entry and looks the entry up by id. NewClipboardNode is set only once the add
 * returns a non-empty id, and it is null when the lookup fails, so callers should read it after
 * the action reaches DONESUCCESS.
 */
using System;

using PWID.Interfaces;
using PWID.Exceptions;

using PWBaseAddin.BaseClasses;


namespace PWBaseAddin.ActionClasses
{
  public class clsActionCopyToClipboard : clsBaseAction
  {
    #region Fields
    /// <summary>
    /// Kept from start to callback so the add is ended on the same clipboard it was begun on;
    /// Dispose clears it.
    /// </summary>
    IQuaneVelClipboard m_Clipboard;
    IQuaneVelClipboardNode m_NewClipboardNode;
    IQuaneVelProjectNode m_ProjectNode;
    #endregion

    #region Constructor & Destructor
    public clsActionCopyToClipboard(clsPWBaseAddin addin, IQuaneVelProjectNode projnode)
      : base(addin)
    {
      m_ProjectNode = projnode;
    }

    protected override bool Dispose(bool disposing)
    {
      m_ProjectNode = null;
      m_NewClipboardNode = null;
      m_Clipboard = null;

      return base.Dispose(disposing);
    }
    #endregion


    #region Properties
    public IQuaneVelClipboardNode NewClipboardNode
    {
      get
      {
        return m_NewClipboardNode;
      }
    }
    #endregion

    #region Methods & Functions

    protected override void DoStartAction()
    {
      try
      {
        // status stays true only while every check so far has passed; each failing check ends the
        // action with DONEERROR and skips the later steps.
        bool status = true;
        // ---------------------------------
        // Node == null
        // ---------------------------------
        if (m_ProjectNode == null)
        {
          SetException(new QuaneVelExceptionInternalError("No project node defined"));
          SetState(enumActionState.DONEERROR);
          status = false;
        }

        // ---------------------------------
        // Clipboard from QuaneVel
        // ---------------------------------
        if (status)
        {
          // Reset first, so a missing UIKernel or kernel leaves null and leads to the not-found
          // error below.
          m_Clipboard = null;
          if (Addin.UIKernel != null && Addin.UIKernel.QuaneVelKernel != null)
          {
            m_Clipboard = Addin.UIKernel.QuaneVelKernel.Clipboard;
          }

          if (m_Clipboard == null)
          {
            SetException(new QuaneVelExceptionInternalError("QuaneVel clipboard not found"));
            SetState(enumActionState.DONEERROR);
            status = false;
          }
        }


        // ---------------------------------
        // Copy to Clipboard
        // ---------------------------------
        if (status)
        {
          string guid = "{" + Guid.NewGuid().ToString().ToUpper() + "}";
          IAsyncResult ar = m_Clipboard.BeginAddProjectNode(guid, m_ProjectNode, new AsyncCallback(Clipboard_AddProjectNodeNode), null);
          // A null result counts as a start failure only while the action is still ACTIVE; if the
          // state has already moved on by the time Begin returns, it is left as it is.
          if (ar == null && State == enumActionState.ACTIVE)
          {
            SetException(new QuaneVelExceptionInternalError("No async result returned from Clipboard BeginAddProjectNode"));
            SetState(enumActionState.DONEERROR);
            status = false;
          }
        }
      }
      catch(Exception ex)
      {
        // Any exception while starting, whether from the clipboard lookup or from the Begin call,
        // ends the action with an error.
        SetException(ex);
        SetState(enumActionState.DONEERROR);
      }
    }

    private void Clipboard_AddProjectNodeNode(IAsyncResult result)
    {
      // Local copy of the clipboard; if it is null, the callback does nothing and the state is
      // left unchanged.
      IQuaneVelClipboard cb = m_Clipboard;
      if (cb!=null)
      {
        // newid stays empty both when EndAddProjectNode returns an empty id and when it throws, so
        // both cases reach DONEERROR below.
        string newid = "";

        try
        {
          newid = cb.EndAddProjectNode(result);
          if (newid == "" && Exception == null)
          {
            SetException(new QuaneVelExceptionUserCancel("Add clipboard node not possible"));
          }
        }
        catch (Exception ex)
        {
          SetException(ex);
        }

        if (newid != "")
        {
          // The returned id is resolved to a node; a missing node is treated as an internal error
          // even though the add itself reported an id.
          m_NewClipboardNode = cb.GetClipboardNode(newid);
          if (m_NewClipboardNode == null)
          {
            SetException(new QuaneVelExceptionInternalError("New clipboard node not found"));
            SetState(enumActionState.DONEERROR);
            return;
          }

          SetState(enumActionState.DONESUCCESS);
        }
        else
        {
          SetState(enumActionState.DONEERROR);
        }
      }
    }
    #endregion
      
  }
}
