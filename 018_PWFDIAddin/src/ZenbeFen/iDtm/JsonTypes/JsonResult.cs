/*
 * Shapes of the tool's JSON output for list, add and remove, read with Newtonsoft.Json. The add
 * and remove results create empty lists in their constructors, so a key missing from the JSON
 * leaves an empty list, and the callers' Count checks depend on that. JsonResultList has no
 * constructor, so its packages field stays null when that key is absent.
 */
using System.Collections.Generic;

namespace ZenbeFen.iDtm.JsonTypes
{
    public enum LogLevel
    {
        Error,
        Warn,
        Info,
        Debug
    }
    public abstract class JsonResult
    {
    }

    public sealed class JsonResultList : JsonResult
    {
        public string header;

        public List<LogMessage> messages;

        public List<JsonDeviceType> packages;
    }


    public sealed class JsonResultAdd : JsonResult
    {
        public List<LogMessage> messages;

        public List<JsonDeviceType> added;

        public List<JsonFailingDetails> failed;

        public JsonResultAdd()
        {
            messages = new List<LogMessage>();
            added = new List<JsonDeviceType>();
            failed = new List<JsonFailingDetails>();
        }

        public class JsonFailingDetails
        {
            /// <summary>
            /// Only error and errorDetails are read by the add command, and only from the first
            /// entry.
            /// </summary>
            public string package;
            public string error;
            public string errorId;
            public string errorDetails;
        }

    }

    public class JsonResultRemove : JsonResult
    {
        public List<LogMessage> messages;

        public List<JsonResultRemoveSuccessDetails> removed;
        public List<JsonResultRemoveFailedDetails> failed;

        public JsonResultRemove()
        {
            messages = new List<LogMessage>();
            removed = new List<JsonResultRemoveSuccessDetails>();
            failed = new List<JsonResultRemoveFailedDetails>();
        }
        public class JsonResultRemoveSuccessDetails
        {
            /// <summary>
            /// Matched against DeviceTypeGuid when the remove command reports failures.
            /// </summary>
            public string EddGuid;
        }
        public class JsonResultRemoveFailedDetails
        {
            public string EddGuid;
            public string failure;
        }

    }
    public class LogMessage
    {
        public string level;
        public string text;

        public LogMessage(LogLevel level, string text)
        {
            // Stores the level as its name, e.g. LogLevel.Warn becomes "Warn".
            this.level = level.ToString();
            this.text = text;
        }
    }
}
