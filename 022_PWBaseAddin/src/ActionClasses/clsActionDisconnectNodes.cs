using System;
using System.Collections.Generic;

using PWID.Interfaces;
using PWID.Exceptions;

using PWBaseAddin.BaseClasses;


namespace PWBaseAddin.ActionClasses
{
  /// <summary>
  /// Disconnects the given nodes one at a time, skipping those whose state means a disconnect is
  /// not needed.
  /// </summary>
  public class clsActionDisconnectNodes : clsBaseAction
  {
    #region Fields
    IQuaneVelProject m_Project;
    int m_CurrentDeviceIndex;
    List<string> m_DeviceList = null;
    #endregion

    #region Constructor & Destructor
    public clsActionDisconnectNodes(clsPWBaseAddin addin, params string[] projectnodes)
      : base(addin)
    {
      m_DeviceList = new List<string>(projectnodes);
    }

    protected override bool Dispose(bool disposing)
    {
      m_Project = null;
      m_DeviceList = null;

      return base.Dispose(disposing);
    }
    #endregion


    #region Properties
    public List<string> DeviceList
    {
      get
      {
        return m_DeviceList;
      }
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
      // An empty list is an error rather than an immediate success.
      if (m_DeviceList == null || m_DeviceList.Count==0)
      {
        SetException(new QuaneVelExceptionInternalError("No device list defined"));
        SetState(enumActionState.DONEERROR);
        status = false;
      }

      // ---------------------------------
      // Get Project from QuaneVel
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
      // Disconnect
      // ---------------------------------
      if (status)
      {
        m_CurrentDeviceIndex = 0;
        DisconnectNextNode();
      }
    }

    /// <summary>
    /// A false result or an exception stops the chain; the nodes already disconnected stay
    /// disconnected.
    /// </summary>
    void Project_DisconnectProjectNode(IAsyncResult result)
    {
      bool dcstatus = false;

      try
      {
        dcstatus = m_Project.EndDisconnectNode(result);
        if (dcstatus == false && Exception == null)
        {
          SetException(new QuaneVelExceptionInternalError("RemoveProjectNode returned false"));
        }
      }
      catch (Exception ex)
      {
        SetException(ex);
      }

      if (dcstatus)
      {
        // disconnect OK, go and disconnect next node
        m_CurrentDeviceIndex++;
        DisconnectNextNode();
      }
      else
      {
        // error
        SetState(enumActionState.DONEERROR);

        m_Project = null;
      }
    }

    /// <summary>
    /// This method recurses for every skipped node, so a long run of skipped nodes makes the call
    /// stack deeper.
    /// </summary>
    void DisconnectNextNode()
    {
      // done?
      if (m_CurrentDeviceIndex >= m_DeviceList.Count)
      {
        // done
        SetState(enumActionState.DONESUCCESS);

        m_Project = null;
        return;
      }

      // Check node state
      IQuaneVelProjectNode node = m_Project.GetProjectNode(m_DeviceList[m_CurrentDeviceIndex]);
      if (node != null)
      {
        // Nodes in ONLINE_COMM_OK or OFFLINE_ADDRESS are skipped and not disconnected.
        if (node.OnlineState == PWID.Enumerations.QuaneVelEnumNodeOnlineState.ONLINE_COMM_OK ||
            node.OnlineState == PWID.Enumerations.QuaneVelEnumNodeOnlineState.OFFLINE_ADDRESS)
        {
          // skip to next
          m_CurrentDeviceIndex++;
          DisconnectNextNode();
          return;
        }
      }

      // --------------------------
      // Disconnect Node
      // --------------------------
      string nodeid = node != null ? node.Id : m_DeviceList[m_CurrentDeviceIndex];
      // The false argument is passed unchanged. A null async result ends the chain, because no
      // callback will follow.
      if (m_Project.BeginDisconnectNode("{" + Guid.NewGuid().ToString().ToUpper() + "}", nodeid, false, new AsyncCallback(Project_DisconnectProjectNode), null) == null)
      {
        SetException(new QuaneVelExceptionInternalError("DisconnectProjectNode start failed: Begin function returned null"));
        SetState(enumActionState.DONEERROR);
        m_Project = null;
      }
    }
    #endregion
  }
}
