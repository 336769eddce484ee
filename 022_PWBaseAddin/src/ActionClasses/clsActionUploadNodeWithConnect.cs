/*
 * Uploads a node, connecting it first when it is not online and, in that case, disconnecting it
 * afterwards. DoStartAction chooses the first step from the node's online state, and StateMachine
 * starts the child action for m_State. Each child's StateChanged handler detaches itself, disposes
 * the child, and then either moves m_State on and calls StateMachine again or ends this action.
 * The steps run strictly one after another: Connect, then Upload, then Disconnect only when this
 * action made the connection itself.
 */
using PWID.Interfaces;
using PWBaseAddin.BaseClasses;


namespace PWBaseAddin.ActionClasses
{
  public class clsActionUploadNodeWithConnect : clsBaseAction
  {
    /// <summary>
    /// Steps of the sequence; Done has no case in StateMachine, so a call in that state starts no
    /// child action.
    /// </summary>
    enum enumState
    {
      Connect,
      Upload,
      Disconnect,
      Done
    }
    #region Fields
    enumState m_State;
    IQuaneVelProjectNode m_ProjectNode;
    /// <summary>
    /// True when the node was already online at start; this action then neither connects nor
    /// disconnects, leaving the connection as it found it.
    /// </summary>
    bool m_InitialConnected;
    /// <summary>
    /// Set only when the upload succeeds, so the final state after the disconnect reflects the
    /// upload rather than the disconnect.
    /// </summary>
    bool m_MainActionSuccess;
    #endregion

    #region Constructor & Destructor
    public clsActionUploadNodeWithConnect(clsPWBaseAddin addin, IQuaneVelProjectNode prjnode)
      : base(addin)
    {
      m_ProjectNode = prjnode;
    }

    protected override bool Dispose(bool disposing)
    {
      m_ProjectNode = null;
      return base.Dispose(disposing);
    }
    #endregion


    #region Properties
    public IQuaneVelProjectNode ProjectNode
    {
      get
      {
        return m_ProjectNode;
      }
    }
    #endregion

    #region Methods
    protected override void DoStartAction()
    {
      // ONLINE_COMM_OK and ONLINE_COMM_DEGRADED count as connected and skip straight to Upload;
      // every other state starts with Connect.
      if (m_ProjectNode.OnlineState == PWID.Enumerations.QuaneVelEnumNodeOnlineState.ONLINE_COMM_OK ||
          m_ProjectNode.OnlineState == PWID.Enumerations.QuaneVelEnumNodeOnlineState.ONLINE_COMM_DEGRADED)
      {
        m_State = enumState.Upload;
        m_InitialConnected = true;
      }
      else
      {
        m_State = enumState.Connect;
      }
      m_MainActionSuccess = false;
      StateMachine();
    }

    /// <summary>
    /// Starts one child action for the current step and returns; the step advances only from the
    /// child's state handlers. The connect and disconnect children get true as their third
    /// argument, and the upload child is built with the two-argument constructor, so its verbose
    /// flag is true.
    /// </summary>
    void StateMachine()
    {
      switch (m_State)
      {
        case enumState.Connect:
          {
            clsActionConnectNode actcon = new clsActionConnectNode(Addin, m_ProjectNode, true);
            actcon.StateChanged += new DelgateStateChangedEvent(ConnectNode_StateChanged);
            actcon.StartAction();
          }
          break;

        case enumState.Upload:
          {
            clsActionUploadNode actup = new clsActionUploadNode(Addin, m_ProjectNode);
            actup.StateChanged += new DelgateStateChangedEvent(UploadNode_StateChanged);
            actup.StartAction();
          }
          break;

        case enumState.Disconnect:
          {
            clsActionDisconnectNode actdis = new clsActionDisconnectNode(Addin, m_ProjectNode, true);
            actdis.StateChanged += new DelgateStateChangedEvent(DisconnectNode_StateChanged);
            actdis.StartAction();
          }
          break;
      }
    }

    void ConnectNode_StateChanged(object sender, enumActionState newstate)
    {
      clsActionConnectNode actcon = sender as clsActionConnectNode;
      // Only the final states listed are handled, and other states such as ACTIVE have no effect.
      // A failed or cancelled connect ends the action with an error without trying to disconnect.
      switch (newstate)
      {
        case enumActionState.DONEERROR:
        case enumActionState.DONECANCEL:
          // clean up
          actcon.StateChanged -= ConnectNode_StateChanged;
          actcon.Dispose();

          // set error state
          SetState(enumActionState.DONEERROR);
          break;

        case enumActionState.DONESUCCESS:
          // clean up
          actcon.StateChanged -= ConnectNode_StateChanged;
          actcon.Dispose();

          // upload now
          m_State = enumState.Upload;
          StateMachine();
          break;
      }
    }

    void UploadNode_StateChanged(object sender, enumActionState newstate)
    {
      clsActionUploadNode actup = sender as clsActionUploadNode;
      switch (newstate)
      {
        case enumActionState.DONEERROR:
        case enumActionState.DONECANCEL:
          // clean up
          actup.StateChanged -= UploadNode_StateChanged;
          actup.Dispose();

          // disconnect now
          if (m_InitialConnected == false)
          {
            m_State = enumState.Disconnect;
            StateMachine();
            return;
          }

          // set error state
          SetState(enumActionState.DONEERROR);
          break;

        case enumActionState.DONESUCCESS:
          // clean up
          actup.StateChanged -= UploadNode_StateChanged;
          actup.Dispose();

          //upload success
          m_MainActionSuccess = true;
          if (m_InitialConnected == false)
          {
            m_State = enumState.Disconnect;
            StateMachine();
            return;
          }

          // end
          SetState(enumActionState.DONESUCCESS);
          break;
      }
    }

    void DisconnectNode_StateChanged(object sender, enumActionState newstate)
    {
      clsActionDisconnectNode actdis = sender as clsActionDisconnectNode;
      // Whatever the disconnect outcome, the final state comes from the upload; for example, a
      // successful upload followed by a failed disconnect gives DONESUCCESS.
      switch (newstate)
      {
        case enumActionState.DONEERROR:
        case enumActionState.DONECANCEL:
          // clean up
          actdis.StateChanged -= DisconnectNode_StateChanged;
          actdis.Dispose();

          // set state
          SetState(m_MainActionSuccess ? enumActionState.DONESUCCESS : enumActionState.DONEERROR);
          break;

        case enumActionState.DONESUCCESS:
          // clean up
          actdis.StateChanged -= DisconnectNode_StateChanged;
          actdis.Dispose();

          // set state
          SetState(m_MainActionSuccess ? enumActionState.DONESUCCESS : enumActionState.DONEERROR);
          break;
      }
    }
    #endregion
  }
}
