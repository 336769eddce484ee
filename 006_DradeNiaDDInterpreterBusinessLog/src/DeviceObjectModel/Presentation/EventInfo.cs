/*
 * Holds one event's code, optional mode and type, and language keys for its name and description.
 * Display texts are produced by looking the keys up through the language service and filling the
 * text's format placeholders with current values. The values come from the primitive item
 * reporters in the order they were added: the first fills {0}, the second {1}, and so on. Texts
 * are rebuilt on every read, so they reflect the reporters' latest values.
 */
using BasicComponents.BasicDeviceModel;
using BasicComponents.BasicDeviceModel.Presentation;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation
{
    // Implementation of IEventInfo.
    internal class EventInfo : IEventInfo
    {
        private EventMode _eventMode;
        /// <summary>
        /// These flags let HasEventMode and HasEventType tell whether the internal setters ever
        /// ran, which the enum fields alone cannot show.
        /// </summary>
        private bool _eventModeSet;
        private EventType _eventType;
        private bool _eventTypeSet;
        private readonly ILanguageService _languageService;
        private readonly List<IPrimitiveItemReporter> _primitiveItemReporters;
        // column 3 PrimitiveItemReporters (0..n)

        public EventInfo(ILanguageService languageService)
        {
            _primitiveItemReporters = new List<IPrimitiveItemReporter>();
            _languageService = languageService;
        }

        // column 3 PrimitiveItemReporters (0..n)
        public void AddPrimitiveItemReporter(IPrimitiveItemReporter primitiveItemReporter)
        {
            _primitiveItemReporters.Add(primitiveItemReporter);
        }

        public string DescriptionKey { get; set; }

        public string NameKey { get; set; }

        public uint Code { get; internal set; }

        /// <summary>
        /// Empty when no description key is set. A format failure, such as a {2} placeholder with
        /// only two reporters, is rethrown as InstantiatorException with the original exception
        /// attached.
        /// </summary>
        public string DescriptionTxt
        {
            get
            {
                if (DescriptionKey != null)
                {
                    var description = _languageService.GetText(DescriptionKey);
                    try
                    {
                        description = string.Format(CultureInfo.InvariantCulture, description, GetValueArray());
                    }
                    catch (Exception e)
                    {
                        throw new InstantiatorException("\"" + _languageService.GetText(NameKey) + "\" should be formatted with " + GetValueArray().Length + " values.", e);
                    }
                    return description;
                }
                return string.Empty;
            }
        }

        public bool HasEventMode
        {
            get { return _eventModeSet; }
        }

        public bool HasEventType
        {
            get { return _eventTypeSet; }
        }

        public EventMode Mode
        {
            get { return _eventMode; }
            internal set
            {
                _eventModeSet = true;
                _eventMode = value;
            }
        }

        /// <summary>
        /// Formats the looked-up name with the same reporter values as the description; for
        /// example, text "Level {0}" with one reporter reporting "3" gives "Level 3".
        /// </summary>
        public string NameTxt
        {
            get
            {
                var name = _languageService.GetText(NameKey);
                try
                {
                    name = string.Format(CultureInfo.InvariantCulture, name, GetValueArray());
                }
                catch (Exception e)
                {
                    throw new InstantiatorException("\"" + _languageService.GetText(NameKey) + "\" should be formatted with " + GetValueArray().Length + " values.", e);
                }
                return name;
            }
        }

        public EventType Type
        {
            get { return _eventType; }
            internal set
            {
                _eventTypeSet = true;
                _eventType = value;
            }
        }

        /// <summary>
        /// Reads each reporter's ReportValue at call time; with no reporters the array is empty,
        /// and only placeholder-free text then formats without error.
        /// </summary>
        private string[] GetValueArray()
        {
            var valueArray = new string[_primitiveItemReporters.Count];

            for (var i = 0; i < _primitiveItemReporters.Count; i++)
            {
                valueArray[i] = _primitiveItemReporters[i].ReportValue;
            }
            return valueArray;
        }
    }
}
