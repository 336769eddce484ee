/*
 * Holds one device response (invoke and communication ids, index and subindex, error and
 * additional codes, three process-data validity flags, event data, communication data and any
 * exception) with private setters, so its values are fixed once built. The copy constructor
 * rebuilds it from any IResponseItem, giving it its own list of new EventData objects;
 * TransactionItemAccounting.HandleResponse uses that to detach a received response from the
 * caller's instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport {
    internal sealed class ResponseItem : IResponseItem {
        /// <summary>
        /// Backs both event views; it may be null, because CreateList passes a null source through
        /// unchanged.
        /// </summary>
        private readonly List<IEventData> _eventData;

        /// <summary>
        /// Keeps the given event list reference as it is, so the caller still shares that list;
        /// only the copy constructor below builds a separate one.
        /// </summary>
        internal ResponseItem(Guid invokeId, Guid communicationReference, ushort index, byte subindex, byte errorCode,
                              byte additionalCode,
                              bool processDataValid, bool processDataValidInput, bool processDataValidOutput,
                              List<IEventData> eventData, string communicationData, Exception exception) {
            InvokeId = invokeId;
            CommunicationReference = communicationReference;
            Index = index;
            SubIndex = subindex;
            ErrorCode = errorCode;
            AdditionalCode = additionalCode;
            ProcessDataValid = processDataValid;
            ProcessDataValidInput = processDataValidInput;
            ProcessDataValidOutput = processDataValidOutput;
            _eventData = eventData;
            CommunicationData = communicationData;
            Exception = exception;
        }

        internal ResponseItem(IResponseItem responseItem)
            : this(responseItem.InvokeId, responseItem.CommunicationReference, responseItem.Index, responseItem.SubIndex,
                   responseItem.ErrorCode, responseItem.AdditionalCode, responseItem.ProcessDataValid,
                   responseItem.ProcessDataValidInput, responseItem.ProcessDataValidOutput,
                   CreateList(responseItem.EventData), responseItem.CommunicationData, responseItem.Exception) {}

        /// <summary>
        /// Returns null for a null source so a missing event collection stays missing; otherwise it
        /// presizes the list to the source count and wraps each element, in enumeration order, in a
        /// new EventData built from it.
        /// </summary>
        private static List<IEventData> CreateList(ICollection<IEventData> eventDataCollection) {
            if (eventDataCollection == null) {
                return null;
            }

            List<IEventData> events = new List<IEventData>(eventDataCollection.Count);

            foreach (IEventData item in eventDataCollection) {
                events.Add(new EventData(item));
            }

            return events;
        }

        #region IResponseItem Members

        public byte AdditionalCode { get; private set; }

        public string CommunicationData { get; private set; }

        public Guid CommunicationReference { get; private set; }

        public byte ErrorCode { get; private set; }

        public ICollection<IEventData> EventData {
            get { return _eventData; }
        }

        /// <summary>
        /// Returns the same list as EventData through the non-generic interface, so it is null
        /// whenever the typed view is null.
        /// </summary>
        public ICollection EventDataUntyped {
            get { return _eventData; }
        }

        public Exception Exception { get; private set; }

        public ushort Index { get; private set; }

        public Guid InvokeId { get; private set; }

        public bool ProcessDataValid { get; private set; }

        public bool ProcessDataValidInput { get; private set; }

        public bool ProcessDataValidOutput { get; private set; }

        public byte SubIndex { get; private set; }

        #endregion
    }
}
