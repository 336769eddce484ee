/*
 * Removes project nodes by id from the kernel's project, one after another. DoStartAction checks
 * the id list and the project, sets the index to zero and calls DeleteNextNode, which starts
 * BeginRemoveProjectNode for the current id. Each completion in Project_RemoveProjectNode advances
 * the index and calls DeleteNextNode again. Only one removal is in flight at a time, and the first
 * failure stops the chain with DONEERROR, leaving the later ids untouched.
 */
using System;
using System.Collections.Generic;

using PWID.Interfaces;
using PWID.Exceptions;

using PWBaseAddin.BaseClasses;


namespace PWBaseAddin.ActionClasses
{
  public class clsActionRemoveDevices : clsBaseAction
  {
    #region Fields
    IQuaneVelProject m_Project;
    /// <summary>
    /// Position in m_DeviceList of the node being removed; it moves forward only after a successful
    /// removal.
    /// </summary>
    int m_CurrentDeviceIndex;
    List<string> m_DeviceList = null;
    #endregion

    #region Constructor & Destructor
    public clsActionRemoveDevices(clsPWBaseAddin addin, params string[] projectnodeids)
      : base(addin)
    {
      // Called with no ids, this gives an empty list, which DoStartAction rejects.
      m_DeviceList = new List<string>(projectnodeids);
    }

    protected override bool Dispose(bool disposing)
    {
      m_Project = null;
      m_DeviceList = null;

      return base.Dispose(disposing);
    }
    #endregion


    #region Methods & Functions

    protected override void DoStartAction()
    {
      bool status = false;

      // ---------------------------------
      // DeviceList == null
      // ---------------------------------
      status = true;
      if (m_DeviceList == null || m_DeviceList.Count == 0)
      {
        SetException(new QuaneVelExceptionInternalError("No device list defined"));
        SetState(enumActionState.DONEERROR);
        status = false;
      }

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

      if (status)
      {
        m_CurrentDeviceIndex = 0;
        DeleteNextNode();
      }
    }

    void Project_RemoveProjectNode(IAsyncResult result)
    {
      bool delstatus = false;

      try
      {
        // A false return and an exception both leave delstatus false and end the chain.
        delstatus = m_Project.EndRemoveProjectNode(result);
        if (delstatus == false && Exception == null)
        {
          SetException(new QuaneVelExceptionInternalError("RemoveProjectNode returned false"));
        }
      }
      catch (Exception ex)
      {
        SetException(ex);
      }

      if (delstatus)
      {
        // delete OK, go and delete next node
        m_CurrentDeviceIndex++;
        // The chain continues through the callback. For example, with three ids the removals run
        // at indexes 0, 1 and 2, and the call at index 3 finds the list done and sets DONESUCCESS.
        DeleteNextNode();
      }
      else
      {
        // error
        SetState(enumActionState.DONEERROR);
        m_Project = null;
      }
    }

    /// <summary>
    /// Either finishes the action once the index has passed the last id, or starts removing the id
    /// at the current index. m_Project is cleared on every ending path.
    /// </summary>
    void DeleteNextNode()
    {
      // done?
      if (m_CurrentDeviceIndex >= m_DeviceList.Count)
      {
        // done
        SetState(enumActionState.DONESUCCESS);

        m_Project = null;
        return;
      }

      // Delte Node

      if (m_Project.BeginRemoveProjectNode("{" + Guid.NewGuid().ToString().ToUpper() + "}", m_DeviceList[m_CurrentDeviceIndex].ToString(), new AsyncCallback(Project_RemoveProjectNode), null) == null)
      {
        SetException(new QuaneVelExceptionInternalError("RemoveProjectNode start failed: Begin function returned null"));
        SetState(enumActionState.DONEERROR);
        m_Project = null;
      }
    }
    #endregion
  }
}
