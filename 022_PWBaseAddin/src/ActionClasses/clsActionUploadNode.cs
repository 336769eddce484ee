/*
 * Uploads one project node through the kernel's project object. The constructor stores the node
 * and copies its Id. DoStartAction rejects a missing node or one whose online state is
 * OFFLINE_CHECKSUM or OFFLINE_ADDRESS, gets the project from Addin.UIKernel.QuaneVelKernel and
 * calls BeginUploadNode with that id. Project_UploadNode ends the call and sets the final state.
 * The node object is used for the checks and the ProjectNode property, while the upload itself
 * works by id.
 */
using System;

using PWID.Interfaces;
using PWID.Exceptions;
using PWID.Enumerations;

using PWBaseAddin.BaseClasses;


namespace PWBaseAddin.ActionClasses
{
  public class clsActionUploadNode : clsBaseAction
  {
    #region Fields
    /// <summary>
    /// Copied once in the constructor, so the upload uses the id the node had at that time; it
    /// stays empty for a null node.
    /// </summary>
    string m_NodeId = "";
    /// <summary>
    /// Passed to BeginUploadNode; the two-argument constructor sets it to true.
    /// </summary>
    bool m_Verbose = true;
    IQuaneVelProjectNode m_Node;
    IQuaneVelProject m_Project;
    #endregion

    #region Constructor & Destructor
    public clsActionUploadNode(clsPWBaseAddin addin, IQuaneVelProjectNode node)
      : this(addin, node, true)
    {
    }

    public clsActionUploadNode(clsPWBaseAddin addin, IQuaneVelProjectNode node, bool verbose)
      : base(addin)
    {
      m_Node = node;
      if (m_Node != null)
      {
        m_NodeId = m_Node.Id;
      }
      m_Verbose = verbose;
    }

    protected override bool Dispose(bool disposing)
    {
      m_Project = null;
      m_Node = null;

      return base.Dispose(disposing);
    }
    #endregion


    #region Properties
    public IQuaneVelProjectNode ProjectNode
    {
      get
      {
        return m_Node;
      }
    }
    #endregion

    #region Methods & Functions

    protected override void DoStartAction()
    {
      bool status = false;

      // ---------------------------------
      // Check DDT
      // ---------------------------------
      status = true;
      if (m_Node == null)
      {
        SetException(new QuaneVelExceptionInternalError("No project node defined"));
        SetState(enumActionState.DONEERROR);
        status = false;
      }

      // ---------------------------------
      // Check Node-State
      // ---------------------------------
      if (status)
      {
        // Only these two offline states block the upload here; any other state is passed on to the
        // kernel.
        if (m_Node.OnlineState == QuaneVelEnumNodeOnlineState.OFFLINE_CHECKSUM ||
            m_Node.OnlineState == QuaneVelEnumNodeOnlineState.OFFLINE_ADDRESS)
        {
          SetException(new QuaneVelExceptionInternalError("Upload not possible: No Connection"));
          SetState(enumActionState.DONEERROR);
          status = false;
        }
      }

      // ---------------------------------
      // Get ProjectNode QuaneVel
      // ---------------------------------
      if (status)
      {
        if (Addin.UIKernel != null && Addin.UIKernel.QuaneVelKernel != null)
        {
          m_Project = Addin.UIKernel.QuaneVelKernel.Project;
        }

        if (m_Project == null)
        {
          SetException(new QuaneVelExceptionInternalError("QuaneVel Project collection not found"));
          SetState(enumActionState.DONEERROR);
          status = false;
        }
      }

      // ---------------------------------
      // Upload
      // ---------------------------------
      if (status)
      {
        // The third argument is always false. A null async result is reported as a user cancel
        // unless an exception is already recorded.
        if (m_Project.BeginUploadNode("{" + Guid.NewGuid().ToString().ToUpper() + "}", m_NodeId, false, m_Verbose, new AsyncCallback(Project_UploadNode), null) == null)
        {
          if (Exception == null)
          {
            SetException(new QuaneVelExceptionUserCancel("UploadNode returned false"));
          }
          SetState(enumActionState.DONEERROR);
          status = false;
        }
      }
    }

    private void Project_UploadNode(IAsyncResult result)
    {
      // Taking and clearing m_Project first means a repeated callback does nothing.
      IQuaneVelProject pj = m_Project;
      m_Project = null;

      if (pj != null)
      {
        try
        {
          if (pj.EndUploadNode(result))
          {
            SetState(enumActionState.DONESUCCESS);
          }
          else
          {
            if (Exception == null)
            {
              // A false from EndUploadNode is reported as an internal error, whereas a failed
              // start above counts as a user cancel.
              SetException(new QuaneVelExceptionInternalError("UploadNode returned false"));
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
