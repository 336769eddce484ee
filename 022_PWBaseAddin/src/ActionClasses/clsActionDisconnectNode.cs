/*
 * Disconnects a node through the same flow as the connect action. Only the Begin/End pair changes.
 * Start checks, the invoke id, the callback and the error states are all inherited.
 */
using System;

using PWID.Interfaces;

using PWBaseAddin.BaseClasses;


namespace PWBaseAddin.ActionClasses
{
  /// <summary>
  /// Disconnects one project node through the kernel's project interface.
  /// </summary>
  public class clsActionDisconnectNode : clsActionConnectNode
  {
    public clsActionDisconnectNode(clsPWBaseAddin addin, IQuaneVelProjectNode node, bool verbose)
      : base(addin, node, verbose)
    {
    }

    /// <summary>
    /// Called from the inherited DoStartAction with the node id and verbose flag given at
    /// construction.
    /// </summary>
    protected override IAsyncResult BeginNodeAction(IQuaneVelProject project, string invokeid, string nodeid, bool verbose, AsyncCallback callback)
    {
      return project.BeginDisconnectNode(invokeid, nodeid, verbose, callback, null);
    }

    protected override bool EndNodeAction(IQuaneVelProject project, IAsyncResult result)
    {
      return project.EndDisconnectNode(result);
    }
  }
}
