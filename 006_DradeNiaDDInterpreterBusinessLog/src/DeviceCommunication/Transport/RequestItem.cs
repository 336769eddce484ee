/*
 * Carries the parameters of one communication request: an invoke id that tags it, a communication
 * reference, an index and subindex, a process-data-valid flag and a payload string. All of them
 * are fixed at construction.
 */
using System;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport
{
  internal sealed class RequestItem : IRequestItem
  {
    #region IRequestItem Members

    public string CommunicationData { get; private set; }
    public Guid CommunicationReference { get; private set; }
    public ushort Index { get; private set; }
    public Guid InvokeId { get; private set; }
    public bool ProcessDataValid { get; private set; }
    public byte SubIndex { get; private set; }

    #endregion

    #region Construction

    /// <summary>
    /// Copies every member of another request item and keeps its InvokeId rather than generating a
    /// new one.
    /// </summary>
    internal RequestItem(IRequestItem requestItem) : this(requestItem.InvokeId, requestItem.CommunicationReference, requestItem.Index, requestItem.SubIndex, requestItem.ProcessDataValid, requestItem.CommunicationData)
    {
    }

    /// <summary>
    /// Generates a fresh InvokeId with Guid.NewGuid, so each item built through this overload gets
    /// its own id.
    /// </summary>
    internal RequestItem(Guid communicationReference, ushort index, byte subindex, bool processDataValid, string communicationData)
      : this(Guid.NewGuid(), communicationReference, index, subindex, processDataValid, communicationData)
    {
    }

    internal RequestItem(Guid invokeId, Guid communicationReference, ushort index, byte subindex, bool processDataValid, string communicationData)
    {
      InvokeId = invokeId;
      CommunicationReference = communicationReference;
      Index = index;
      SubIndex = subindex;
      ProcessDataValid = processDataValid;
      CommunicationData = communicationData;
    }

    #endregion
  }
}
