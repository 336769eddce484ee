/*
 * Creates a new project through the kernel's IQuaneVelAction interface. DoStartAction gets the
 * interface from Addin.UIKernel.QuaneVelKernel and calls BeginNewProject with an empty name and
 * the chosen save and error modes. Action_NewProject ends that call and maps its result to
 * DONESUCCESS or DONEERROR. A false result here counts as a user cancel, not an internal error.
 */
using System;

using PWID.Interfaces;
using PWID.Exceptions;
using PWID.Enumerations;

using PWBaseAddin.BaseClasses;


namespace PWBaseAddin.ActionClasses
{
  public class clsActionNewProject : clsBaseAction
  {
    #region Fields
    /// <summary>
    /// OKCancel by default, unlike the load action's OK; the second and third constructors can
    /// override it.
    /// </summary>
    QuaneVelEnumSaveMode m_SaveMode = QuaneVelEnumSaveMode.OKCancel;
    /// <summary>
    /// Stays at the enum default unless the three-argument constructor sets it.
    /// </summary>
    QuaneVelEnumErrorMode m_ErrorMode;
    IQuaneVelAction m_PWAction;
    #endregion

    #region Constructor & Destructor
    public clsActionNewProject(clsPWBaseAddin addin)
      : base(addin)
    {
    }

    public clsActionNewProject(clsPWBaseAddin addin, QuaneVelEnumSaveMode savemode)
      : this(addin)
    {
      m_SaveMode = savemode;
    }

    public clsActionNewProject(clsPWBaseAddin addin, QuaneVelEnumSaveMode savemode, QuaneVelEnumErrorMode errormode)
      : this(addin, savemode)
    {
      m_ErrorMode = errormode;
    }

    protected override bool Dispose(bool disposing)
    {
      m_PWAction = null;

      return base.Dispose(disposing);
    }
    #endregion


    #region Methods & Functions

    protected override void DoStartAction()
    {
      // status is set to true straight away, so the interface lookup is always the first check.
      bool status = false;

      // ---------------------------------
      // Yes - Continue
      // ---------------------------------
      status = true;

      // ---------------------------------
      // Interface IQuaneVelAction
      // ---------------------------------
      if (status)
      {
        if (Addin.UIKernel != null)
        {
          m_PWAction = Addin.UIKernel.QuaneVelKernel as IQuaneVelAction;
        }

        if (m_PWAction == null)
        {
          SetException(new QuaneVelExceptionInternalError("QuaneVelAction interface not found"));
          SetState(enumActionState.DONEERROR);
          status = false;
        }
      }


      // ---------------------------------
      // Call NewProject on QuaneVel
      // ---------------------------------
      if (status)
      {
        // A null async result ends the action at once and is recorded as a user cancel unless an
        // exception is already set.
        if (m_PWAction.BeginNewProject("{" + Guid.NewGuid().ToString().ToUpper() + "}", "", m_SaveMode, m_ErrorMode, new AsyncCallback(Action_NewProject), null) == null)
        {
          if (m_PWAction != null)
          {
            if (Exception == null)
            {
              SetException(new QuaneVelExceptionUserCancel("NewProject returned false"));
            }
            SetState(enumActionState.DONEERROR);
          }
          status = false;
        }
      }
    }

    void Action_NewProject(IAsyncResult result)
    {
      // Taking and clearing the field first means a repeated callback sees null and leaves the
      // state alone.
      IQuaneVelAction prj = m_PWAction;
      m_PWAction = null;

      if (prj != null)
      {
        try
        {
          if (prj.EndNewProject(result))
          {
            SetState(enumActionState.DONESUCCESS);
          }
          else
          {
            if (Exception == null)
            {
              SetException(new QuaneVelExceptionUserCancel("OnNewProject returned false"));
            }
            SetState(enumActionState.DONEERROR);
          }
        }
        catch (Exception ex)
        {
          // An exception from EndNewProject is kept as the action's exception instead of the
          // cancel message.
          SetException(ex);
          SetState(enumActionState.DONEERROR);
        }
      }
    }
    #endregion
  }
}
