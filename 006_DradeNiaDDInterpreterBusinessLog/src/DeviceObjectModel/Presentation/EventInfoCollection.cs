/*
 * Keyed collection of event infos whose keys are event codes written as invariant-culture decimal
 * strings.
 */
using System.Globalization;
using BasicComponents.BasicDeviceModel.Presentation;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation
{
    // Implementation of IEventInfoCollection.
    internal class EventInfoCollection : DictionaryBase<string, EventInfo, IEventInfo, IEventInfoCollection>, IEventInfoCollection
    {
        /// <summary>
        /// Looks an event up by numeric code, e.g. 42 becomes key "42", returning null instead of
        /// throwing when the key is absent.
        /// </summary>
        public IEventInfo GetEventInfo(ushort code)
        {
            var id = code.ToString(CultureInfo.InvariantCulture);
            return ContainsKey(id) ? this[code.ToString(CultureInfo.InvariantCulture)] : null;
        }
    }
}
