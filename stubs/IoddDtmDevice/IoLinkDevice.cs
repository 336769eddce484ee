// Stands in for the IO-Link device that the IODD DTM reaches through its master: it answers the
// interpreter's connect, read, write, process data and event requests and keeps what is written.
using System;
using System.Collections.Generic;
using System.Threading;
using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport;
using DradeNia.DDInterpreter.ComUtilities;

namespace IoddDtmDevice
{
    /// <summary>
    /// An IO-Link device behind <see cref="ICommunicationService"/>. Parameters are hex strings kept
    /// by index and subindex; index 0 holds the direct parameter page with the vendor and device id.
    /// Responses are sent from a worker thread, as a DTM answers from its communication thread.
    /// </summary>
    public class IoLinkDevice : ICommunicationService, ICommunicationRequestProvider
    {
        private readonly object _sync = new object();
        private readonly Dictionary<Tuple<ushort, byte>, string> _parameters = new Dictionary<Tuple<ushort, byte>, string>();
        private readonly List<Tuple<EventType, EventMode, ushort>> _pendingEvents = new List<Tuple<EventType, EventMode, ushort>>();
        private ICommunicationResponseProvider _responseProvider;
        private Guid _communicationReference;
        private bool _subscribed;
        private Guid _subscriptionInvokeId;
        private readonly ManualResetEvent _preparedToTerminate = new ManualResetEvent(false);

        public IoLinkDevice(ushort vendorId, uint deviceId)
        {
            // Direct parameter page 1: octets 7..8 vendor id, 9..11 device id.
            var page = new byte[16];
            page[7] = (byte)(vendorId >> 8);
            page[8] = (byte)vendorId;
            page[9] = (byte)(deviceId >> 16);
            page[10] = (byte)(deviceId >> 8);
            page[11] = (byte)deviceId;
            SetParameter(0, 0, BitConverter.ToString(page).Replace("-", string.Empty));
            ProcessDataIn = string.Empty;
            ProcessDataOut = string.Empty;
        }

        /// <summary>Process data the device sends (hex).</summary>
        public string ProcessDataIn { get; set; }

        /// <summary>Process data the device received last (hex).</summary>
        public string ProcessDataOut { get; set; }

        public bool IsConnected { get; private set; }

        public void SetParameter(ushort index, byte subIndex, string hexValue)
        {
            lock (_sync)
            {
                _parameters[Tuple.Create(index, subIndex)] = hexValue;
            }
        }

        public string GetParameter(ushort index, byte subIndex)
        {
            lock (_sync)
            {
                string value;
                return _parameters.TryGetValue(Tuple.Create(index, subIndex), out value) ? value : null;
            }
        }

        /// <summary>
        /// The device reports an event; while the interpreter is subscribed it is sent at once,
        /// otherwise it waits for the next read of the appeared events.
        /// </summary>
        public void RaiseEvent(ushort code, EventType type, EventMode mode)
        {
            bool push;
            lock (_sync)
            {
                _pendingEvents.Add(Tuple.Create(type, mode, code));
                push = _subscribed && IsConnected;
            }
            if (push)
            {
                // Pushed events answer the subscription: they carry its invoke id.
                ResponseItem2 response = CreateResponse(null);
                response.InvokeId = _subscriptionInvokeId;
                Respond(response, r => { AddPendingEvents(r); _responseProvider.ReadAppearedEventsResponse(r); });
            }
        }

        #region ICommunicationService

        public ICommunicationRequestProvider PrepareCommunication()
        {
            return this;
        }

        public void OnPreparedToTerminateCommunication()
        {
            _preparedToTerminate.Set();
        }

        /// <summary>
        /// Waits until the interpreter reports that it has finished its communication, after the
        /// DTM asked it to prepare the termination; false when that did not happen in time.
        /// </summary>
        public bool WaitUntilPreparedToTerminate(TimeSpan timeout)
        {
            return _preparedToTerminate.WaitOne(timeout);
        }

        #endregion

        #region ICommunicationRequestProvider

        public void ConnectRequest(ICommunicationResponseProvider responseProvider)
        {
            if (responseProvider == null)
            {
                throw new ArgumentNullException("responseProvider");
            }
            _responseProvider = responseProvider;
            _communicationReference = Guid.NewGuid();
            IsConnected = true;
            Respond(CreateResponse(null), r => _responseProvider.ConnectResponse(r));
        }

        public void DisconnectRequest(IRequestItem requestItem)
        {
            IsConnected = false;
            _subscribed = false;
            Respond(CreateResponse(requestItem), r => _responseProvider.DisconnectResponse(r));
        }

        public void Abort(IRequestItem requestItem)
        {
            IsConnected = false;
            Respond(CreateResponse(requestItem), r => _responseProvider.AbortResponse(r));
        }

        public void ReadRequest(IRequestItem requestItem)
        {
            ResponseItem2 response = CreateResponse(requestItem);
            string value = GetParameter(requestItem.Index, requestItem.SubIndex);
            if (value == null)
            {
                // IO-Link service error: index not available.
                response.ErrorCode = 0x80;
                response.AdditionalCode = 0x11;
            }
            else
            {
                response.CommunicationData = value;
            }
            Respond(response, r => _responseProvider.ReadResponse(r));
        }

        public void WriteRequest(IRequestItem requestItem)
        {
            SetParameter(requestItem.Index, requestItem.SubIndex, requestItem.CommunicationData);
            Respond(CreateResponse(requestItem), r => _responseProvider.WriteResponse(r));
        }

        public void ReadProcessDataInRequest(IRequestItem requestItem)
        {
            ResponseItem2 response = CreateResponse(requestItem);
            response.CommunicationData = ProcessDataIn;
            Respond(response, r => _responseProvider.ReadProcessDataInResponse(r));
        }

        public void ReadProcessDataOutRequest(IRequestItem requestItem)
        {
            ResponseItem2 response = CreateResponse(requestItem);
            response.CommunicationData = ProcessDataOut;
            Respond(response, r => _responseProvider.ReadProcessDataOutResponse(r));
        }

        public void WriteProcessDataOutRequest(IRequestItem requestItem)
        {
            ProcessDataOut = requestItem.CommunicationData;
            Respond(CreateResponse(requestItem), r => _responseProvider.WriteProcessDataOutResponse(r));
        }

        public void ReadAppearedEventsRequest(IRequestItem requestItem)
        {
            ResponseItem2 response = CreateResponse(requestItem);
            AddPendingEvents(response);
            Respond(response, r => _responseProvider.ReadAppearedEventsResponse(r));
        }

        public void SubscribeRequest(IRequestItem requestItem)
        {
            _subscriptionInvokeId = requestItem.InvokeId;
            _subscribed = true;
            Respond(CreateResponse(requestItem), r => _responseProvider.SubscribeResponse(r));
        }

        public void UnsubscribeRequest(IRequestItem requestItem)
        {
            _subscribed = false;
            Respond(CreateResponse(requestItem), r => _responseProvider.UnsubscribeResponse(r));
        }

        #endregion

        private ResponseItem2 CreateResponse(IRequestItem requestItem)
        {
            var response = new ResponseItem2
            {
                CommunicationReference = _communicationReference,
                CommunicationData = string.Empty,
                ProcessDataValid = true,
                ProcessDataValidInput = true,
                ProcessDataValidOutput = true
            };
            if (requestItem != null)
            {
                response.InvokeId = requestItem.InvokeId;
                response.Index = requestItem.Index;
                response.SubIndex = requestItem.SubIndex;
            }
            return response;
        }

        private void AddPendingEvents(ResponseItem2 response)
        {
            lock (_sync)
            {
                foreach (var pending in _pendingEvents)
                {
                    response.AddEventData(EventInstance.Application, pending.Item1, pending.Item2, pending.Item3);
                }
                _pendingEvents.Clear();
            }
        }

        private static void Respond(ResponseItem2 response, Action<ResponseItem2> send)
        {
            ThreadPool.QueueUserWorkItem(_ => send(response));
        }
    }
}
