/*
 * Turns the event list of a parsed IODD 1.0.1 device description into an EventInfoCollection keyed
 * by event code. Instantiate reads the EventCollection under ProfileBody.DeviceFunction and
 * converts each entry through InstantiateEvent. It adds each result under the code formatted as an
 * invariant-culture string. Every EventInfo receives the language service of the session
 * infrastructure passed to the constructor.
 */
using System;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation;
using OD = DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1;
using Convert=System.Convert;
using System.Globalization;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Factory.Instantiators
{
    /// <summary>
    /// Instantiates an <see cref="Presentation.EventInfoCollection"/> object.
    /// </summary>
    internal class EventInfoCollectionInstantiator_IODD_1_0_1
    {
        #region fields
        /// <summary>
        /// Source of the language service that is handed to every EventInfo this instantiator
        /// creates.
        /// </summary>
        private readonly ISessionInfrastructure _sessionInfrastructure;
        #endregion

        #region construction
        public EventInfoCollectionInstantiator_IODD_1_0_1 (ISessionInfrastructure sessionInfrastructure)
        {
            _sessionInfrastructure = sessionInfrastructure;
        }
        #endregion

        #region methods
        internal EventInfoCollection Instantiate(OD.IODevice deviceToInstantiate)
        {
            var returnValue = new EventInfoCollection();

            var deviceEvents = GetEventCollection (deviceToInstantiate);
            // A device without an event collection yields an empty collection rather than null;
            // only EventCollection itself is checked, so ProfileBody and DeviceFunction must be
            // present or GetEventCollection throws.
            if (deviceEvents != null)
            {
                foreach (var eventVal in deviceEvents.Event)
                {
                    var eventInstance = InstantiateEvent(eventVal);
                    // The key is the numeric code formatted with the invariant culture, so code
                    // 16912 is stored under "16912" whatever the current thread culture is.
                    returnValue.Add(Convert.ToString(eventInstance.Code, CultureInfo.InvariantCulture), eventInstance);
                }
            }            

            return returnValue;
        }

        private static OD.EventCollectionT GetEventCollection(OD.IODevice ioDevice)
        {
            return ioDevice.ProfileBody.DeviceFunction.EventCollection;
        }

        private Presentation.EventInfo InstantiateEvent(OD.EventT eventT)
        {
            var returnValue = new Presentation.EventInfo (_sessionInfrastructure.LanguageService);
            returnValue.Code = eventT.code;
            // Name and Description are optional in the source; when either is absent the
            // corresponding key keeps its default value.
            if (eventT.Name != null)
            {
                returnValue.NameKey = eventT.Name.textId;
            }
            if (eventT.Description != null)
            {
                returnValue.DescriptionKey = eventT.Description.textId;
            }
            // modeSpecified tells whether the mode attribute was present at all; if it was not, or
            // the mode is neither SingleShot nor AppearDisappear, Mode keeps its default.
            if (eventT.modeSpecified)
            {
                if (eventT.mode == OD.EventTMode.SingleShot)
                {
                    returnValue.Mode = Presentation.EventMode.Single;
                }
                else if (eventT.mode == OD.EventTMode.AppearDisappear)
                {
                    returnValue.Mode = Presentation.EventMode.MultipleAppearDisappear;
                }
            }
            // Type follows the same rule: it is set only for a present type attribute of Message,
            // Warning or Error, and otherwise keeps its default.
            if (eventT.typeSpecified)
            {
                if (eventT.type == OD.EventTType.Message)
                {
                    returnValue.Type = Presentation.EventType.Message;
                }
                else if (eventT.type == OD.EventTType.Warning)
                {
                    returnValue.Type = Presentation.EventType.Warning;
                }
                else if (eventT.type == OD.EventTType.Error)
                {
                    returnValue.Type = Presentation.EventType.Error;
                }
            }

            return returnValue;
        }
        #endregion
    }
}
