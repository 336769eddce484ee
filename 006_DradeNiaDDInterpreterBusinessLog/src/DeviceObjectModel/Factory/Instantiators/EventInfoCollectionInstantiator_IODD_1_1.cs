/*
 * Builds a device's event collection from the EventCollection of a parsed IODD 1.1 document,
 * merging two sources. References to standard events get their name, description and type from the
 * standard definitions, matched by code. Device-specific event descriptions are read directly. All
 * standard references are added before the device events, each keyed by its code as an
 * invariant-culture string. A device without an EventCollection yields an empty collection.
 */
using System;
using System.Globalization;
using DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_1;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Factory.Instantiators
{
    internal class EventInfoCollectionInstantiator_IODD_1_1
    {
        private readonly ISessionInfrastructure _sessionInfrastructure;

        public EventInfoCollectionInstantiator_IODD_1_1(ISessionInfrastructure sessionInfrastructure)
        {
            _sessionInfrastructure = sessionInfrastructure;
        }


        internal EventInfoCollection Instantiate(IODevice deviceToInstantiate, IODDStandardDefinitionsT standardDefinitions)
        {
            var eventInfoCollection = new EventInfoCollection();

            var deviceEvents = GetEventCollection(deviceToInstantiate);
            if (deviceEvents != null)
            {
                // StdEventRef and Event are checked separately, so a device may declare either
                // kind, both or neither.
                if (deviceEvents.StdEventRef != null)
                {
                    foreach (var stdEventRef in deviceEvents.StdEventRef)
                    {
                        var eventInfo = InstantiateEvent(stdEventRef, standardDefinitions);
                        // The key is the code in invariant culture, so code 16912 is stored as
                        // "16912" whatever the current culture is.
                        eventInfoCollection.Add(Convert.ToString(eventInfo.Code, CultureInfo.InvariantCulture), eventInfo);
                    }
                }
                if (deviceEvents.Event != null)
                {
                    foreach (var @event in deviceEvents.Event)
                    {
                        var eventInfo = InstantiateEvent(@event);
                        eventInfoCollection.Add(Convert.ToString(eventInfo.Code, CultureInfo.InvariantCulture), eventInfo);
                    }
                }
            }

            return eventInfoCollection;
        }

        /// <summary>
        /// Assumes DeviceFunction is present; only the EventCollection itself may be null, which
        /// Instantiate handles.
        /// </summary>
        private static EventCollectionT GetEventCollection(IODevice ioDevice)
        {
            return ioDevice.ProfileBody.DeviceFunction.EventCollection;
        }

        /// <summary>
        /// Scans the standard events linearly for the first one whose code equals the reference's
        /// code, copies its name, description and type, then stops. If no standard event matches,
        /// the returned EventInfo carries only the code.
        /// </summary>
        private EventInfo InstantiateEvent(StdEventRefT eventT, IODDStandardDefinitionsT standardDefinitions)
        {
            var newEvent = new EventInfo(_sessionInfrastructure.LanguageService){Code = eventT.code};

            foreach (var standardEvent in standardDefinitions.EventCollection.Event)
            {
                if (newEvent.Code != standardEvent.code) continue;

                // The matching standard event's Name element is dereferenced without a check, so
                // the standard definitions must supply it.
                newEvent.NameKey = standardEvent.Name.textId;

                // The description is copied only when both the element and its text id exist;
                // otherwise DescriptionKey keeps its initial value.
                if (standardEvent.Description != null &&
                    standardEvent.Description.textId != null)
                {
                    newEvent.DescriptionKey = standardEvent.Description.textId;
                }

                // Maps the schema enum onto the model's EventType; any other value leaves Type
                // unchanged.
                switch (standardEvent.type)
                {
                    case EventDescTType.Notification:
                        newEvent.Type = EventType.Notification;
                        break;
                    case EventDescTType.Warning:
                        newEvent.Type = EventType.Warning;
                        break;
                    case EventDescTType.Error:
                        newEvent.Type = EventType.Error;
                        break;
                }

                break;
            }
            return newEvent;
        }

        /// <summary>
        /// A device-defined event supplies its own text ids; here the description is copied
        /// whenever the element exists, even if its text id is null.
        /// </summary>
        private EventInfo InstantiateEvent(EventDescT eventT)
        {
            var newEvent = new EventInfo(_sessionInfrastructure.LanguageService){Code = eventT.code};
            if (eventT.Name != null)
            {
                newEvent.NameKey = eventT.Name.textId;
            }
            if (eventT.Description != null)
            {
                newEvent.DescriptionKey = eventT.Description.textId;
            }

            switch (eventT.type)
            {
                case EventDescTType.Notification:
                    newEvent.Type = EventType.Notification;
                    break;
                case EventDescTType.Warning:
                    newEvent.Type = EventType.Warning;
                    break;
                case EventDescTType.Error:
                    newEvent.Type = EventType.Error;
                    break;
            }
            return newEvent;
        }
    }
}
