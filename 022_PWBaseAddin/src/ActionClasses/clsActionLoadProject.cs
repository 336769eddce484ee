/*
 * Opens a project file through the kernel's IQuaneVelAction interface. DoStartAction checks that
 * the file exists on disk, gets the interface from Addin.UIKernel.QuaneVelKernel and calls
 * BeginOpenProject with the save and error modes. Action_OpenProject ends that call and sets
 * DONESUCCESS or DONEERROR. m_PWAction carries the interface from the start to the callback.
 */
using System;
using System.IO;

using PWID.Interfaces;
using PWID.Exceptions;
using PWID.Enumerations;

using PWBaseAddin.BaseClasses;


namespace PWBaseAddin.ActionClasses
{
  public class clsActionLoadProject : clsBaseAction
  {
    #region Fields
    /// <summary>
    /// Checked with File.Exists, so a relative path is resolved against the process's current
    /// directory.
    /// </summary>
    string m_ProjectName = "";
    /// <summary>
    /// OK unless the second or third constructor passes another save mode.
    /// </summary>
    QuaneVelEnumSaveMode m_SaveMode = QuaneVelEnumSaveMode.OK;
    /// <summary>
    /// Left at the enum's default value unless the four-argument constructor sets it.
    /// </summary>
    QuaneVelEnumErrorMode m_ErrorMode;
    IQuaneVelAction m_PWAction;
    #endregion

    #region Constructor & Destructor
    public clsActionLoadProject(clsPWBaseAddin addin, string projectname)
      : base(addin)
    {
      m_ProjectName = projectname;
    }

    public clsActionLoadProject(clsPWBaseAddin addin, string projectname, QuaneVelEnumSaveMode savemode)
      : this(addin, projectname)
    {
      m_SaveMode = savemode;
    }

    public clsActionLoadProject(clsPWBaseAddin addin, string projectname, QuaneVelEnumSaveMode savemode, QuaneVelEnumErrorMode errormode)
      : this(addin, projectname, savemode)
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
      bool status = false;

      // ---------------------------------
      // File existence
      // ---------------------------------
      status = true;
      // A missing file is reported as a user message naming the path, and the action ends before
      // the kernel is touched.
      if (File.Exists(m_ProjectName) == false)
      {
        // no file!
        SetException(new QuaneVelExceptionUserMessage("Project <" + m_ProjectName + "> does not exist!"));
        SetState(enumActionState.DONEERROR);
        status = false;
      }

      if(status)
      {
        if (Addin.UIKernel != null)
        {
          // The kernel may not implement IQuaneVelAction; the as-cast then leaves the field null
          // and the next check reports it.
          m_PWAction = Addin.UIKernel.QuaneVelKernel as IQuaneVelAction;
        }

        if (m_PWAction == null)
        {
          SetException(new QuaneVelExceptionInternalError("QuaneVelAction interface not found"));
          SetState(enumActionState.DONEERROR);
          status = false;
        }
      }
      
      if (status)
      {
        // A null result means the open never started, so the error is set here rather than in the
        // callback.
        if (m_PWAction.BeginOpenProject("{" + Guid.NewGuid().ToString().ToUpper() + "}", m_ProjectName, m_SaveMode, m_ErrorMode, new AsyncCallback(Action_OpenProject), null) == null)
        {
          SetException(new QuaneVelExceptionInternalError("Unexpected error no async result returned from BeginOpenProject"));
          SetState(enumActionState.DONEERROR);
          status = false;
        }
      }
    }

    void Action_OpenProject(IAsyncResult result)
    {
      // The field is taken and cleared before the call is ended, so a repeated callback finds null
      // and does nothing.
      IQuaneVelAction prj = m_PWAction;
      m_PWAction = null;
      if (prj != null)
      {
        try
        {
          if (prj.EndOpenProject(result))
          {
            SetState(enumActionState.DONESUCCESS);
          }
          else
          {
            // A false result keeps any exception already recorded and adds a generic one only when
            // none is set.
            if(Exception == null)
            {
              SetException(new QuaneVelExceptionInternalError("OpenProject failed"));
            }
            SetState(enumActionState.DONEERROR);
          }
        }
        catch (Exception ex)
        {
          SetException(ex);
          SetState(enumActionState.DONEERROR);
        }
      }
    }

    #endregion
  }
}
