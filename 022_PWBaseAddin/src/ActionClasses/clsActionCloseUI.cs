/*
 * Closes either a window or a control asynchronously and turns the outcome into the action's final
 * state. DoStartAction uses the window if one was given, otherwise the control, and starts its
 * BeginUnload with Window_Unload as the callback. Window_Unload then calls the matching EndUnload
 * and sets DONESUCCESS or DONEERROR. Each constructor fills only one of m_Window or m_Ctrl, and
 * both methods check the window first, so the same target is begun and ended.
 */
using System;

using PWID.Interfaces;
using PWID.Exceptions;

using PWBaseAddin.BaseClasses;


namespace PWBaseAddin.ActionClasses
{
  public class clsActionCloseUI : clsBaseAction
  {
    #region Fields
    /// <summary>
    /// Target when the action is built from a window; m_Ctrl stays null in that case, and the
    /// reverse holds for the control constructor.
    /// </summary>
    IQuaneVelWindow m_Window;
    IQuaneVelControl m_Ctrl;
    /// <summary>
    /// Reaches BeginUnload only on the IQuaneVelWindow1 path; the plain window and control calls
    /// take no such flag.
    /// </summary>
    bool m_Verbose = true;
    #endregion

    #region Constructor & Destructor
    public clsActionCloseUI(clsPWBaseAddin addin, IQuaneVelWindow window, bool verbose)
      : base(addin)
    {
      m_Window = window;
      m_Verbose = verbose;
    }

    public clsActionCloseUI(clsPWBaseAddin addin, IQuaneVelControl ctrl, bool verbose)
      : base(addin)
    {
      m_Ctrl = ctrl;
      m_Verbose = verbose;
    }

    protected override bool Dispose(bool disposing)
    {
      m_Window = null;

      return base.Dispose(disposing);
    }
    #endregion


    #region Properties
    public IQuaneVelWindow Window
    {
      get
      {
        return m_Window;
      }
    }
    #endregion

    #region Methods & Functions

    protected override void DoStartAction()
    {
      // status true means the action has already ended with an error, so the unload step below is
      // skipped.
      bool status = false;

      // ----------------------------
      // no window defined!?
      // ----------------------------
      if (m_Window == null && m_Ctrl == null)
      {
        // something wrong
        SetException(new QuaneVelExceptionInternalError("No widnow defined"));
        SetState(enumActionState.DONEERROR);
        status = true;
      }

      // -------------------
      // Close Window
      // -------------------
      if (status == false)
      {
        IAsyncResult result = null;
        if (m_Window != null)
        {
          // A window that also implements IQuaneVelWindow1 gets the overload that takes m_Verbose;
          // any other window uses the basic BeginUnload. Each call gets a fresh uppercase GUID
          // wrapped in braces as its identifier.
          if (m_Window is IQuaneVelWindow1)
          {
            result = ((IQuaneVelWindow1)m_Window).BeginUnload("{" + Guid.NewGuid().ToString().ToUpper() + "}", m_Verbose, new AsyncCallback(Window_Unload), null);
          }
          else
          {
            result = m_Window.BeginUnload("{" + Guid.NewGuid().ToString().ToUpper() + "}", new AsyncCallback(Window_Unload), null);
          }
        }
        else
        {
          if (m_Ctrl != null)
          {
            result = m_Ctrl.BeginUnload(new AsyncCallback(Window_Unload), null);
          }
        }
        // A null result means no unload was started, so there is nothing for Window_Unload to end,
        // and the action is finished with an error here.
        if (result == null)
        {
          SetException(new QuaneVelExceptionInternalError("BeginUnload returned null"));
          SetState(enumActionState.DONEERROR);
          status = true;
        }
      }
    }

    /// <summary>
    /// Completion callback that ends the unload on the same target DoStartAction began it on. A
    /// false return with no exception already recorded is reported as a user cancel. An exception
    /// from EndUnload is recorded and also counts as failure.
    /// </summary>
    private void Window_Unload(IAsyncResult result)
    {
      bool ok = false;
      try
      {
        if (m_Window != null)
        {
          ok = m_Window.EndUnload(result);
        }
        else
        {
          if (m_Ctrl != null)
          {
            ok = m_Ctrl.EndUnload(result);
          }
        }

        if (ok == false && Exception == null)
        {
          SetException(new QuaneVelExceptionUserCancel("Unload returned false"));
        }
      }
      catch (Exception ex)
      {
        SetException(ex);
        ok = false;
      }

      // ------------------------------
      // Window unload ?
      // ------------------------------
      if (ok)
      {
        // done -> Change state
        SetState(enumActionState.DONESUCCESS);
      }
      else
      {
        // terminate with error
        SetState(enumActionState.DONEERROR);
      }
    }
    #endregion
  }
}
