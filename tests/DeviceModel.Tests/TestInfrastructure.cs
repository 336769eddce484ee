/*
 * Gives tests the host side of a device model. TestHost creates a DeviceModelInfrastructure and,
 * in its constructor, initialises it with a real LanguageService, passing itself in the logging,
 * unit, message and persistence slots. It records logged exceptions and message box texts in lists
 * and gives fixed answers for units. Persistable items are kept by Id: a save trigger copies an
 * item's content string into Store, and a load trigger feeds that string back. TestDeviceModel
 * gives a device model a combined scope named "CombinedData".
 */
using System;
using System.Collections.Generic;
using BasicComponents.BaseServices;
using BasicComponents.BasicDeviceModel;

namespace DeviceModel.Tests
{
    /// <summary>
    /// The host side of the device model: the real language service plus recording services.
    /// </summary>
    internal class TestHost : ILoggingService, IUnitService, IMessageService, IPersistenceService
    {
        public readonly DeviceModelInfrastructure Infrastructure = new DeviceModelInfrastructure();
        public readonly LanguageService Language = new LanguageService();
        public readonly List<Exception> Exceptions = new List<Exception>();
        public readonly List<string> Messages = new List<string>();
        /// <summary>
        /// Keyed by item Id. The indexer assigns rather than adds, so registering a second item
        /// with the same Id replaces the first.
        /// </summary>
        public readonly Dictionary<string, IPersistable> Registered = new Dictionary<string, IPersistable>();
        /// <summary>
        /// Saved content per item Id, filled by TriggerPersistableItemSaveData and read by
        /// TriggerPersistableItemLoadData.
        /// </summary>
        public readonly Dictionary<string, string> Store = new Dictionary<string, string>();

        public TestHost()
        {
            // Field initialisers have already run, so Language and this are ready when Init
            // receives them; the same object fills four service slots.
            Infrastructure.Init(Language, this, this, this, this);
        }

        public string GetMetaInfo(string infoType) { return string.Empty; }
        /// <summary>
        /// Every level and context is reported as enabled, yet LogMessage discards its text; only
        /// LogException records anything.
        /// </summary>
        public bool IsLoggerEnabled(LoggingLevel level, string sourceContext) { return true; }
        public void LogException(Exception exception, string sourceContext) { Exceptions.Add(exception); }
        public void LogMessage(LoggingLevel level, string source, string sourceContext, string message, string details) { }

        /// <summary>
        /// Every unit reference yields "mA" and "milliampere", whatever reference is asked for.
        /// </summary>
        public string GetUnit(string unitReference) { return "mA"; }
        public string GetDescription(string unitReference) { return "milliampere"; }

        public bool CanOpenPrivateDialog { get { return false; } }
        public void ProgressMessage(string title, string message, uint percent, bool show) { }
        /// <summary>
        /// Records only the message text and always answers OK.
        /// </summary>
        public MessageBoxResult ShowMessageBox(MessageBoxType type, string title, string message)
        {
            Messages.Add(message);
            return MessageBoxResult.OK;
        }
        /// <summary>
        /// Buttons and the default result are ignored; delegating lets both overloads record into
        /// Messages.
        /// </summary>
        public MessageBoxResult ShowMessageBox(MessageBoxType type, string title, string message, MessageBoxButton buttons, MessageBoxDefaultResult defaultResult)
        {
            return ShowMessageBox(type, title, message);
        }

        public void RegisterPersistableItem(IPersistable persistableItem) { Registered[persistableItem.Id] = persistableItem; }
        public void UnregisterPersistableItem(IPersistable persistableItem) { Registered.Remove(persistableItem.Id); }
        /// <summary>
        /// Both dictionary lookups throw KeyNotFoundException for an Id that was never registered
        /// or never saved.
        /// </summary>
        public void TriggerPersistableItemSaveData(string id) { Store[id] = Registered[id].SaveContentToString(); }
        public void TriggerPersistableItemLoadData(string id) { Registered[id].LoadContentFromString(Store[id]); }
    }

    /// <summary>
    /// A device model as a host builds one: a combined scope that is registered for persistence.
    /// </summary>
    internal class TestDeviceModel : BasicComponents.BasicDeviceModel.DeviceModel
    {
        public TestDeviceModel(IDeviceModelInfrastructure infrastructure)
            : base(infrastructure)
        {
            // Set right after the base constructor, so the scope exists before any test touches
            // the model.
            CombinedScope = new DeviceModelScope(infrastructure, "CombinedData");
        }
    }
}
