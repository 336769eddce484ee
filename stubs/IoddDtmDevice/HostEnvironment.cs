// Stands in for the IODD DTM (native COM host of the interpreter): the environment, session
// environment, create context and persistence service a DTM fills before it starts a session.
using System;
using System.Collections;
using System.Collections.Generic;
using DradeNia.DDInterpreter;
using DradeNia.DDInterpreter.BusinessLogic;
using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport;

namespace IoddDtmDevice
{
    /// <summary>Interpreter environment of the DTM: logger, message boxes and configuration folder.</summary>
    public class HostEnvironment : IInterpreterEnvironment
    {
        public HostEnvironment(string configFolderPath, HostMessageService messages = null)
        {
            ConfigFolderPath = configFolderPath;
            Log = new HostLoggingService();
            Messages = messages ?? new HostMessageService();
        }

        public string ConfigFolderPath { get; private set; }

        public HostLoggingService Log { get; private set; }

        public HostMessageService Messages { get; private set; }

        public ILoggingService LoggingService { get { return Log; } }

        public IMessageService MessageService { get { return Messages; } }
    }

    /// <summary>Keeps every logged message; writes them to the console when asked to.</summary>
    public class HostLoggingService : ILoggingService
    {
        private readonly List<string> _entries = new List<string>();

        public bool WriteToConsole { get; set; }

        public IList<string> Entries
        {
            get { lock (_entries) { return _entries.ToArray(); } }
        }

        public string GetMetaInfo(string infoType)
        {
            return infoType + "@" + DateTime.Now.ToString("HH:mm:ss.fff");
        }

        public bool IsLoggerEnabled(LoggingLevel level, string sourceContext)
        {
            return true;
        }

        public void LogException(Exception exception, string sourceContext)
        {
            Add(sourceContext + ": " + exception);
        }

        public void LogMessage(LoggingLevel level, string source, string sourceContext, string message, string details)
        {
            Add(level + " " + sourceContext + ": " + message + (string.IsNullOrEmpty(details) ? string.Empty : " (" + details + ")"));
        }

        private void Add(string entry)
        {
            lock (_entries)
            {
                _entries.Add(entry);
            }
            if (WriteToConsole)
            {
                Console.Error.WriteLine(entry);
            }
        }
    }

    /// <summary>
    /// Message boxes of the host: each message is kept; a test that sets <see cref="Answer"/>
    /// answers every message with it, otherwise <see cref="Ask"/> answers (a host without a
    /// window: nobody, None).
    /// </summary>
    public class HostMessageService : IMessageService
    {
        private readonly List<string> _messages = new List<string>();

        /// <summary>The fixed answer a test gives to every message; null when nobody set it.</summary>
        public MessageBoxResult? Answer { get; set; }

        public IList<string> Messages
        {
            get { lock (_messages) { return _messages.ToArray(); } }
        }

        /// <summary>Whether the interpreter may open its own dialogs (file dialogs); false unless the host sets it.</summary>
        public bool CanOpenPrivateDialog { get; set; }

        public MessageBoxResult ShowMessageBox(MessageBoxType type, string title, string message)
        {
            return ShowMessageBoxEx(type, title, message, MessageBoxButton.Ok, MessageBoxDefaultResult.Ok);
        }

        public MessageBoxResult ShowMessageBoxEx(MessageBoxType type, string title, string message, MessageBoxButton button, MessageBoxDefaultResult defaultResult)
        {
            lock (_messages)
            {
                _messages.Add(type + ": " + title + ": " + message);
            }
            return Answer ?? Ask(type, title, message, button, defaultResult);
        }

        /// <summary>Asks the user; a host without a window has nobody to ask.</summary>
        protected virtual MessageBoxResult Ask(MessageBoxType type, string title, string message, MessageBoxButton button, MessageBoxDefaultResult defaultResult)
        {
            return MessageBoxResult.None;
        }

        public void ProgressMessage(string title, string message, uint percent, bool show)
        {
        }
    }

    /// <summary>What the DTM hands to a new session: the device link and its data store.</summary>
    public class SessionEnvironment : ISessionEnvironment
    {
        public SessionEnvironment(ICommunicationService communicationService, IPersistenceService persistenceService)
        {
            CommunicationService = communicationService;
            PersistenceService = persistenceService;
        }

        public ICommunicationService CommunicationService { get; private set; }

        public IPersistenceService PersistenceService { get; private set; }
    }

    /// <summary>The DTM's choices for a new session.</summary>
    public class SessionCreateContext : ISessionCreateContext
    {
        private readonly Hashtable _additionalSettings = new Hashtable();

        public SessionCreateContext(string ddFileName, UserRole userRole, uint languageCode)
        {
            DDFileName = ddFileName;
            UserRole = userRole;
            LanguageCode = languageCode;
        }

        public UserRole UserRole { get; set; }

        public uint LanguageCode { get; set; }

        public string DDFileName { get; set; }

        public IDictionary AdditionalSettings
        {
            get { return _additionalSettings; }
        }
    }

    /// <summary>
    /// The DTM's data set store: a registered item saves its content here and loads it back from
    /// here, keyed by its id, as the DTM keeps it in the project.
    /// </summary>
    public class PersistenceService : IPersistenceService
    {
        private readonly Dictionary<string, IPersistable> _items = new Dictionary<string, IPersistable>();
        private readonly Dictionary<string, string> _store = new Dictionary<string, string>();

        public IDictionary<string, string> Store
        {
            get { return _store; }
        }

        public void RegisterPersitableItem(IPersistable item)
        {
            _items[item.Id] = item;
        }

        public void UnregisterPersistableItem(IPersistable item)
        {
            _items.Remove(item.Id);
        }

        public void TriggerPersistableItemSaveData(string id)
        {
            IPersistable item = _items[id];
            _store[id] = item.SaveContentToString();
            item.ResetDirty();
        }

        public void TriggerPersistableItemLoadData(string id)
        {
            string content;
            if (_store.TryGetValue(id, out content))
            {
                _items[id].LoadContentFromString(content);
            }
        }
    }
}
