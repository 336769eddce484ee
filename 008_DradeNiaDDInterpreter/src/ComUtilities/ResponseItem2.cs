/*
 * Carries one response for COM and .NET callers. It holds settable response fields, a list of
 * event records and an optional exception. Events enter only through AddEventData, which wraps its
 * arguments in an EventData and appends it. The typed and untyped collection views return that
 * same list, so each side sees what the other added.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport;

namespace DradeNia.DDInterpreter.ComUtilities
{
	/// <summary>
	/// IResponseItem2 implementation that can be hosted by COM.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	[Guid("BB9A7E40-6A2F-40A5-8C80-09FDE2A09D7D")]
    [ProgId("DradeNia.DDInterpreter.ComUtilities.ResponseItem2")]
	public sealed class ResponseItem2 : IResponseItem, IResponseItem2
	{
		public ResponseItem2()
		{
			// The list is created here so both collection views are non-null even when no event is
			// ever added.
			_eventData = new List<IEventData>();
		}

		#region IResponseItem implementation
		
		public byte AdditionalCode { get; set; }
		
		public string CommunicationData { get; set; }
		
		public Guid CommunicationReference { get; set; }
		
		public byte ErrorCode { get; set; }
		
		public ushort Index { get; set; }
		
		public Guid InvokeId { get; set; }
		
		public bool ProcessDataValid { get; set; }
		
		public bool ProcessDataValidInput { get; set; }
		
		public bool ProcessDataValidOutput { get; set; }

		public byte SubIndex { get; set; }
		
		#endregion

        #region IResponseItem2 implementation

		/// <summary>
		/// Needed by .NET.
		/// </summary>
		[ComVisible(false)]
        public ICollection<IEventData> EventData
        {
            get { return _eventData; }
        }

		/// <summary>
		/// Needed by COM.
		/// </summary>
        public ICollection EventDataUntyped
        {
            // Returns the same list object as EventData, seen through the non-generic ICollection,
            // because the generic view is marked ComVisible(false).
            get { return _eventData; }
        }

        /// <summary>
        /// Needed by both .NET and COM.
        /// </summary>
        public Exception Exception { get; private set; }

        #endregion
        
        /// <summary>
		/// Add a IEventData to this IResponseItem.
		/// </summary>
		public void AddEventData(EventInstance eventInstance, EventType eventType, EventMode eventMode, ushort errorCode)
		{
		    IEventData evtData = new EventData
		    {
		        EventInstance = eventInstance,
		        EventType = eventType, 
		        EventMode = eventMode, 
		        ErrorCode = errorCode
		    };
		    // Events keep the order in which they were added, and duplicates are not checked.
		    _eventData.Add(evtData);
		}

        /// <summary>
        /// Needed by COM.
        /// </summary>
        public void SetCommunicationErrorException(string reason)
        {
            // Each call replaces any exception set earlier; the setter is private, so this method
            // is the only way to set it.
            Exception = new CommunicationErrorException(reason);
        }

        readonly List<IEventData> _eventData;
    }
}
