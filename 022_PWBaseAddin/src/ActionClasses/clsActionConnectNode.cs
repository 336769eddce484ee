/*
 * Runs a node connect as an asynchronous action. DoStartAction finds the kernel's project and
 * starts the Begin call with a fresh invoke id. The completion callback then ends the call and
 * sets the final state. m_Project is shared between start and callback, and clearing it marks the
 * request as handled. The Begin/End pair is virtual, so a subclass can reuse this flow for another
 * node call.
 */
using System;

using PWID.Interfaces;
using PWID.Exceptions;

using PWBaseAddin.BaseClasses;


namespace PWBaseAddin.ActionClasses
{
  /// <summary>
  /// Connects one project node through the kernel's project interface.
  /// </summary>
  public class clsActionConnectNode : clsBaseAction
  {
    readonly IQuaneVelProjectNode m_Node;
    readonly bool m_Verbose;
    IQuaneVelProject m_Project;

    public clsActionConnectNode(clsPWBaseAddin addin, IQuaneVelProjectNode node, bool verbose)
      : base(addin)
    {
      m_Node = node;
      m_Verbose = verbose;
    }

    #region Methods & Functions

    protected override void DoStartAction()
    {
      // A missing UI kernel or kernel leaves m_Project null. The action then ends in DONEERROR
      // without calling the kernel.
      IQuaneVelKernel kernel = Addin.UIKernel != null ? Addin.UIKernel.QuaneVelKernel : null;
      m_Project = kernel != null ? kernel.Project : null;
      if (m_Node == null || m_Project == null)
      {
        SetException(new QuaneVelExceptionInternalError(m_Node == null ? "No project node defined" : "QuaneVel Project collection not found"));
        SetState(enumActionState.DONEERROR);
        return;
      }

      // The invoke id is an uppercase GUID wrapped in braces, such as "{0F8A...}". A null result
      // from Begin means nothing was started, so m_Project is cleared and any later callback does
      // nothing.
      if (BeginNodeAction(m_Project, "{" + Guid.NewGuid().ToString().ToUpper() + "}", m_Node.Id, m_Verbose, new AsyncCallback(Project_ConnectNode)) == null)
      {
        SetException(new QuaneVelExceptionInternalError(GetType().Name + " start failed: Begin function returned null"));
        SetState(enumActionState.DONEERROR);
        m_Project = null;
      }
    }

    /// <summary>
    /// The kernel call this action makes; clsActionDisconnectNode overrides the pair.
    /// </summary>
    protected virtual IAsyncResult BeginNodeAction(IQuaneVelProject project, string invokeid, string nodeid, bool verbose, AsyncCallback callback)
    {
      return project.BeginConnectNode(invokeid, nodeid, verbose, callback, null);
    }

    protected virtual bool EndNodeAction(IQuaneVelProject project, IAsyncResult result)
    {
      return project.EndConnectNode(result);
    }

    private void Project_ConnectNode(IAsyncResult result)
    {
      // The project is taken and cleared before End is called, so completion is handled once. When
      // start had already failed, the callback sets no state.
      IQuaneVelProject pj = m_Project;
      m_Project = null;

      if (pj != null)
      {
        try
        {
          if (EndNodeAction(pj, result))
          {
            SetState(enumActionState.DONESUCCESS);
          }
          else
          {
            // An exception already recorded is kept. Only when none exists is a generic "returned
            // false" error set.
            if (Exception == null)
            {
              SetException(new QuaneVelExceptionInternalError(GetType().Name + " returned false"));
            }
            SetState(enumActionState.DONEERROR);
          }
        }
        catch (Exception ex)
        {
          // Exceptions from End become the action's error instead of leaving the callback.
          SetException(ex);
          SetState(enumActionState.DONEERROR);
        }
      }
    }
    #endregion
  }
}
