/*
 * Holds the shared services and settings that the user interface classes read, exposed as
 * read-only properties. Init fills them all at once, and Terminate sets the reference fields back
 * to null but leaves ForceSafeMode and StatusProvider unchanged. StatusProvider is assigned
 * separately through its internal setter.
 */
using DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport;
using System.ComponentModel;

namespace DradeNia.DDInterpreter.StandardUserInterfaces
{
    internal class UserInterfaceInfrastructure : IUserInterfaceInfrastructure
    {
        private string _accessControlScope;
        private bool _forceSafeMode;
        private ILanguageService _languageService;
        private ILoggingService _loggingService;
        private IMessageService _messageService;
        private BusinessLogic.ISettings _settings;
        private ISynchronizeInvoke _synchronizer;

        public string AccessControlScope
        {
            get { return _accessControlScope; }
        }

        public bool ForceSafeMode
        {
            get { return _forceSafeMode; }
        }

        public ILanguageService LanguageService
        {
            get { return _languageService; }
        }

        public ILoggingService LoggingService
        {
            get { return _loggingService; }
        }

        public IMessageService MessageService
        {
            get { return _messageService; }
        }

        public BusinessLogic.ISettings Settings
        {
            get { return _settings; }
        }

        public IStatusProvider StatusProvider { get; internal set; }

        public ISynchronizeInvoke Synchronizer
        {
            get { return _synchronizer; }
        }

        /// <summary>
        /// Must run before any consumer reads these properties; UserInterfaceCustomizer, for
        /// instance, reads Settings in its constructor.
        /// </summary>
        internal void Init(ILanguageService languageService, ILoggingService loggingService, BusinessLogic.ISettings settings, string accessControlScope, ISynchronizeInvoke synchronizer, IMessageService messageService, bool forceSafeMode)
        {
            _loggingService = loggingService;
            _languageService = languageService;
            _settings = settings;
            _accessControlScope = accessControlScope;
            _synchronizer = synchronizer;
            _messageService = messageService;
            _forceSafeMode = forceSafeMode;
        }

        internal void Terminate()
        {
            // After this, each property backed by these fields returns null to any consumer that
            // still holds this object.
            _loggingService = null;
            _languageService = null;
            _settings = null;
            _accessControlScope = null;
            _synchronizer = null;
            _messageService = null;
        }
    }
}
