/*
 * Builds and owns everything one session needs, then exposes it through the session interface.
 * Init must run first and creates the parts in a fixed order: language service, unit resolver,
 * settings, session infrastructure, plug-in service, stamp check, device object model,
 * communication manager. Each later part relies on fields set by earlier steps. The device
 * description file is tried first as an IODD 1.0.1 document and then as IODD 1.1; the matching
 * branch loads the standard definitions, resolves references, replaces process data unions,
 * registers units and instantiates the Device. Communication calls are delegated to the manager,
 * and Terminate releases the parts and clears their fields.
 */
#region Using Directives

using System;
using System.Xml;
using System.IO;
using System.Xml.Serialization;
using DradeNia.DDInterpreter.BusinessLogic.DDManagement;
using XSDObjectModel_IODD_1_0_1 = DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1;
using XSDObjectModel_IODD_1_1 = DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_1;
using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Factory;
using System.Globalization;
using System.Xml.Schema;
using DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport;

#endregion

namespace DradeNia.DDInterpreter.BusinessLogic
{
    /// <summary>
    /// An IO-Link Session
    /// </summary>
    internal sealed class Session : ISession
    {
        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        internal Session()
        {
            // The id is fixed here, before Init, so it can be handed out even if Init later fails;
            // the field is readonly and cannot change afterwards.
            _id = Guid.NewGuid();
        }
        #endregion Constructors

        #region Properties

        #region ICommunicationTaskService Members
        /// <summary>
        /// Read through the manager, so this is usable only between a successful Init and
        /// Terminate; outside that span the manager field is null.
        /// </summary>
        public DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.ICommunicationTaskService CommunicationTaskService
        {
            get
            {
                return this.CommunicationManager.CommunicationTaskService;
            }
        }
        #endregion

        /// <summary>
        /// After a successful Init this is never null: a null result from device instantiation
        /// makes the SetUserRole call in Init throw, and Init then fails.
        /// </summary>
        public DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.IDevice Device
        {
            get
            {
                return _device;
            }
        }


        /// <summary>
        /// Exposes the concrete manager field through its interface for internal callers.
        /// </summary>
        internal DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.ICommunicationManager CommunicationManager
        {
            get
            {
                return _communicationManager;
            }
        }

        #region IEventMonitorService Members
        /// <summary>
        /// Delegates to the manager in the same way as CommunicationTaskService.
        /// </summary>
        public DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.IEventMonitorService EventMonitorService
        {
            get
            {
                return this.CommunicationManager.EventMonitorService;
            }
        }
        #endregion

        /// <summary>
        /// The <see cref="DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport.IUserInterfacePlugInService"/> of 
        /// the <see cref="Session"/>
        /// </summary>
        public DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport.IUserInterfacePlugInService UserInterfacePlugInService { get; private set; }

        /// <summary>
        /// Id
        /// </summary>
        public Guid Id
        {
            get
            {
                return _id;
            }
        }

        #region ISession Members
        /// <summary>
        /// Any failure from the manager is logged as Fatal with its message and rethrown as a
        /// SessionException that keeps the original as inner exception, so callers deal with one
        /// exception type.
        /// </summary>
        public void InitializeCommunication()
        {
            try
            {
                _communicationManager.InitializeCommunication();
            }
            catch (Exception e)
            {
                _sessionInfrastructure.InterpreterInfrastructure.LoggingService.LogMessage(LoggingLevel.Fatal, string.Empty, GetType().FullName, e.Message, string.Empty);
                throw new SessionException(e.Message, e);
            }
        }

        /// <summary>
        /// Same log-and-wrap pattern as InitializeCommunication.
        /// </summary>
        public void PrepareToTerminateCommunicationRequest()
        {
            try
            {
                _communicationManager.PrepareToTerminateCommunicationRequest();
            }
            catch (Exception e)
            {
                _sessionInfrastructure.InterpreterInfrastructure.LoggingService.LogMessage(LoggingLevel.Fatal, string.Empty, GetType().FullName, e.Message, string.Empty);
                throw new SessionException(e.Message, e);
            }
        }

        public ISessionInfrastructure SessionInfrastructure
        {
            get
            {
                return _sessionInfrastructure;
            }
        }

        /// <summary>
        /// The settings object is the same instance handed to the session infrastructure in Init,
        /// so its Settings property also reports the new code.
        /// </summary>
        public void SetLanguage(uint newLanguageCode)
        {
            _settings.LanguageCode = newLanguageCode;
           _languageService.SetLanguage(newLanguageCode);
        }

        public void SetUserRole(UserRole newUserRole)
        {
            // A role change is refused while any user interface is connected; the exception is
            // thrown before anything is modified, so settings and device keep the old role.
            if (_plugInService.ConnectedUserInterfacesCount > 0)
            {
                throw new InterpreterException(Resources.CannotChangeUserRole);
            }

            _settings.UserRole = newUserRole;
            // The device is null before Init completes and after Terminate; in that case only the
            // stored setting changes.
            if (null != _device)
            {
                _device.SetUserRole(newUserRole);
            }
        }

        /// <summary>
        /// Same log-and-wrap pattern as InitializeCommunication.
        /// </summary>
        public void TerminateCommunication()
        {
            try
            {
                _communicationManager.TerminateCommunication();
            }
            catch (Exception e)
            {
                _sessionInfrastructure.InterpreterInfrastructure.LoggingService.LogMessage(LoggingLevel.Fatal, string.Empty, GetType().FullName, e.Message, string.Empty);
                throw new SessionException(e.Message, e);
            }
        }

        #endregion
        #endregion Properties

        #region Methods

        #region Internal
        #region Init
        /// <summary>
        /// Init
        /// 
        /// </summary>
        internal void Init(ISessionEnvironment sessionEnvironment, ISessionCreateContext context)
        {
            try
            {
                // Language support
                _languageService = new LanguageService();
                // The language must be set before the unit resolver is built on this service and
                // before any text is looked up.
                _languageService.SetLanguage(context.LanguageCode);

                // Unit support
                _unitCodeResolver = new UnitCodeResolver(_languageService);

                // Settings
                _settings = Settings.Clone(SessionService.Infrastructure.DefaultSettings);
                // Values from the creation context override those taken from the infrastructure's
                // default settings.
                _settings.LanguageCode = context.LanguageCode;
                _settings.UserRole = context.UserRole;
                _settings.SetAdditionalSettings(context.AdditionalSettings);

                // ConfigFolderPath comes from the settings, so this must follow the settings
                // setup.
                _languageService.AddLanguageFile(Path.Combine(_settings.ConfigFolderPath, "InterpreterLanguageSupport.xml"));
                
                // Session infrastructure
                if (string.IsNullOrEmpty(context.DDFileName))
                {
                    // A null or empty name falls back to a fixed default file name; the context
                    // object itself is changed, so the caller also sees the substituted name.
                    context.DDFileName = @"VendorDefault-DeviceDefault-20100125-IODD1.0.1.xml";
                }
                _sessionInfrastructure = new SessionInfrastructure();
                // The infrastructure searches DDFolderPath and its subfolders for this file name
                // and stores the first containing folder, or an empty string when none has it. A
                // missing root folder throws DirectoryNotFoundException, which is rethrown below.
                _sessionInfrastructure.Init(SessionService.Infrastructure, _languageService, _unitCodeResolver, sessionEnvironment.PersistenceService, _settings, context.DDFileName);

                _plugInService = new UserInterfacePlugInService();
                // The plug-in service receives this session, so the session must already hold its
                // infrastructure.
                _plugInService.Init(this);

                ILoggingService loggingService = _sessionInfrastructure.InterpreterInfrastructure.LoggingService;
                loggingService.LogMessage(LoggingLevel.Info, loggingService.GetMetaInfo("S"), GetType().FullName, _settings.InterpreterScenario.ToString(), string.Empty);

                // In the test scenario the public property returns a COM proxy wrapping the
                // plug-in service; otherwise it returns the service itself. The private field
                // always holds the real service, and SetUserRole and Terminate use that field.
                if (_settings.InterpreterScenario == InterpreterScenario.TestScenario)
                {
                    UserInterfacePlugInServiceComProxy userInterfacePlugInServiceComProxy = new UserInterfacePlugInServiceComProxy();
                    userInterfacePlugInServiceComProxy.Init(_plugInService);
                    UserInterfacePlugInService = userInterfacePlugInServiceComProxy;
                }
                else
                {
                    UserInterfacePlugInService = _plugInService;
                }

                // The stamp is checked before any parsing; a bad stamp stops Init here unless the
                // additional settings ask to ignore it.
                CheckIoddStamp();


                // DeviceObjectModel
                _device = InstantiateDeviceObjectModel(_sessionInfrastructure.DDFileName);
                // If neither schema accepted the file, the device is null and this call throws;
                // the general catch below then reports it as an invalid device description.
                _device.SetUserRole(context.UserRole);

                // DeviceCommunication
                _communicationManager = new DeviceCommunication.CommunicationManager();
                // The manager is created last, after the device exists, and receives this session.
                _communicationManager.Initialize(this, sessionEnvironment.CommunicationService);
            }
            // Exception handling
            catch (InterpreterException ie)
            {
                // Already well-known errors -> simply pass the exception.
                _sessionInfrastructure.InterpreterInfrastructure.LoggingService.LogException(ie, GetType().FullName);
                // Known interpreter errors are logged and rethrown unchanged.
                throw;
            }
            // Directory was not found 
            catch (DirectoryNotFoundException dnfe)
            {
                _sessionInfrastructure.InterpreterInfrastructure.LoggingService.LogException(dnfe, GetType().FullName);
                // A missing folder is logged and rethrown with its original stack.
                throw;
            }
            catch (FileLoadException)
            {
                // Rethrown as is, without logging.
                throw;
            }
            catch (Exception e)
            {
                // Every other failure becomes an InterpreterException. Its text is looked up under
                // the class's full name plus ".InvalidIODDException" and formatted with the DD
                // file name, with the original as inner exception. The inner catch logs that new
                // exception, or any failure while building it, and rethrows it.
                try
                {
                    string resourceName = _sessionInfrastructure.LanguageService.GetText(GetType().FullName + ".InvalidIODDException");
                    throw new InterpreterException(String.Format(CultureInfo.InvariantCulture, resourceName, new string[] { _sessionInfrastructure.DDFileName }), e);
                }
                catch (Exception ee)
                {
                    _sessionInfrastructure.InterpreterInfrastructure.LoggingService.LogException(ee, GetType().FullName);
                    throw;
                }
            }
        }
        #endregion Init

        #region Terminate
        /// <summary>
        /// Terminate
        /// 
        /// </summary>
        internal void Terminate()
        {
            // The communication manager is released first and the language service last. Each
            // field is nulled, so a second Terminate skips parts already released. Settings and
            // the unit resolver are not cleared.
            if (null != _communicationManager)
            {
                _communicationManager.Terminate();
                _communicationManager = null;
            }

            if (null != _plugInService)
            {
                _plugInService.Terminate();
                _plugInService = null;
            }

            if (null != _device)
            {
                _device.Terminate();
                _device = null;
            }

            if (null != _sessionInfrastructure)
            {
                _sessionInfrastructure.Terminate();
                _sessionInfrastructure = null;
            }

            if (null != _languageService)
            {
                _languageService.Terminate();
                _languageService = null;
            }
        }
        #endregion Terminate

        #endregion Internal
        #region Private
        #region States
        private void CheckIoddStamp()
        {
            CRCChecker checker = new CRCChecker();

            // The folder comes from the infrastructure's recursive search; if the file was not
            // found, that folder is empty and the path is just the file name.
            string ddFilePath = Path.Combine(_sessionInfrastructure.DDFileParentFolderPath, _sessionInfrastructure.DDFileName);
            CRCChecker.ResultCode result = checker.CheckCRC(ddFilePath);

            switch (result)
            {
                // All of these results get the same handling; only ok, or a code not listed here,
                // lets Init continue without a message.
                case (CRCChecker.ResultCode.noStamp):
                case (CRCChecker.ResultCode.crcError):
                case (CRCChecker.ResultCode.fileNotFound):
                case (CRCChecker.ResultCode.accessDenied):
                case (CRCChecker.ResultCode.pathNotFound):
                case (CRCChecker.ResultCode.langExist):
                case (CRCChecker.ResultCode.emptyfile):
                case (CRCChecker.ResultCode.noLanguage):
                case (CRCChecker.ResultCode.fileTypeError):               
                    string resource = string.Format("{0}.InvalidIODDStamp", GetType().FullName);
                    string message = _sessionInfrastructure.LanguageService.GetText(resource);
                    // The localized text is used as a format string: {0} receives the DD file name
                    // and {1} the result code.
                    string arg = string.Format(CultureInfo.InvariantCulture, message, _sessionInfrastructure.DDFileName, result);

                    // When the additional settings contain "Session.IgnoreDDStamp", the problem is
                    // only logged as Fatal and Init continues; otherwise it is thrown as an
                    // InterpreterException.
                    if (_sessionInfrastructure.Settings.AdditionalSettings.Contains("Session.IgnoreDDStamp"))
                    {
                        ILoggingService loggingService = _sessionInfrastructure.InterpreterInfrastructure.LoggingService;
                        loggingService.LogMessage(LoggingLevel.Fatal, loggingService.GetMetaInfo("S"), GetType().FullName, arg, string.Empty);
                    }
                    else
                    {
                        throw new InterpreterException(arg);
                    }
                    break;
                case (CRCChecker.ResultCode.ok):
                    break;
            }


        }

        /// <summary>
        /// Returns a Device from the first schema version that accepts the file: 1.0.1 is tried
        /// first, then 1.1, and null is returned when neither parser yields a model.
        /// </summary>
        private Device InstantiateDeviceObjectModel(string ddFileName)
        {
            string ddFilePath = Path.Combine(_sessionInfrastructure.DDFileParentFolderPath, ddFileName);

            XSDObjectModel_IODD_1_0_1.IODevice ddObjectModel_IODD_1_0_1 = ParseIODD_1_0_1DeviceDescription(ddFilePath);
            if (null != ddObjectModel_IODD_1_0_1)
            {
                // Standard and unit definitions are loaded by fixed file names from
                // DDSchemaFolderPath, chosen to match the version of the device description.
                XSDObjectModel_IODD_1_0_1.IODDStandardDefinitionsT ddStandardDefinitionsObjectModel_IODD_1_0_1 = ParseIODD_1_0_1StandardDefinitions("IODD-StandardDefinitions1.0.1.xml");
                XSDObjectModel_IODD_1_0_1.IODDStandardUnitDefinitionsT ddStandardUnitDefinitionsObjectModel_IODD_1_0_1 = ParseIODD_1_0_1StandardUnitDefinitions("IODD-StandardUnitDefinitions1.0.1.xml");

                // Set the current DD in memory for use in language service.
                FileInfo ddFile = new FileInfo(ddFilePath);
                // The language service is given the device description and both definition files
                // with their locations, so texts referenced by them can be resolved.
                _languageService.InitDeviceDescription(ddObjectModel_IODD_1_0_1, ddFile);

                FileInfo ddStandardDefinitionsFile = new FileInfo(Path.Combine(_settings.DDSchemaFolderPath, "IODD-StandardDefinitions1.0.1.xml"));
                _languageService.InitStandardDefinitions(ddStandardDefinitionsObjectModel_IODD_1_0_1, ddStandardDefinitionsFile);

                FileInfo ddStandardUnitDefinitionsFile = new FileInfo(Path.Combine(_settings.DDSchemaFolderPath, "IODD-StandardUnitDefinitions1.0.1.xml"));
                _languageService.InitStandardUnitDefinitions(ddStandardUnitDefinitionsObjectModel_IODD_1_0_1, ddStandardUnitDefinitionsFile);

                //
                // Reference resolver.
                //
                ReferenceResolver_IODD_1_0_1 referenceResolver = new ReferenceResolver_IODD_1_0_1();
                // For 1.0.1 only the device description's references are resolved.
                referenceResolver.ResolveReferences(ddObjectModel_IODD_1_0_1);

                //
                // Replace process data unions
                //
                ProcessDataUnionReplacer_IODD_1_0_1 startProcessDataUnionReplacer = new ProcessDataUnionReplacer_IODD_1_0_1();
                startProcessDataUnionReplacer.ReplaceProcessDataUnions(ddObjectModel_IODD_1_0_1);

                //
                // Resolve unit codes.
                //
                _unitCodeResolver.ParseUnitCollection(ddStandardUnitDefinitionsObjectModel_IODD_1_0_1.UnitCollection);

                //
                // Instantiation of object model.
                // Afterwards the XMLDeviceDescription object model will not be used anymore.
                //
                Instantiator_IODD_1_0_1 instantiator_IODD_1_0_1 = new Instantiator_IODD_1_0_1(_sessionInfrastructure);
                // The instantiator receives the session infrastructure and builds the Device from
                // the device description and the standard definitions.
                return instantiator_IODD_1_0_1.Instantiate(ddObjectModel_IODD_1_0_1, ddStandardDefinitionsObjectModel_IODD_1_0_1);
            }

            XSDObjectModel_IODD_1_1.IODevice ddObjectModel_IODD_1_1 = ParseIODD_1_1DeviceDescription(ddFilePath);
            if (null != ddObjectModel_IODD_1_1)
            {
                XSDObjectModel_IODD_1_1.IODDStandardDefinitionsT ddStandardDefinitionsObjectModel_IODD_1_1 = ParseIODD_1_1StandardDefinitions("IODD-StandardDefinitions1.1.xml");
                XSDObjectModel_IODD_1_1.IODDStandardUnitDefinitionsT ddStandardUnitDefinitionsObjectModel_IODD_1_1 = ParseIODD_1_1StandardUnitDefinitions("IODD-StandardUnitDefinitions1.1.xml");

                // Set the current DD in memory for use in language service.
                FileInfo ddFile = new FileInfo(ddFilePath);
                _languageService.InitDeviceDescription(ddObjectModel_IODD_1_1, ddFile);

                FileInfo ddStandardDefinitionsFile = new FileInfo(Path.Combine(_settings.DDSchemaFolderPath, "IODD-StandardDefinitions1.1.xml"));
                _languageService.InitStandardDefinitions(ddStandardDefinitionsObjectModel_IODD_1_1, ddStandardDefinitionsFile);

                FileInfo ddStandardUnitDefinitionsFile = new FileInfo(Path.Combine(_settings.DDSchemaFolderPath, "IODD-StandardUnitDefinitions1.1.xml"));
                _languageService.InitStandardUnitDefinitions(ddStandardUnitDefinitionsObjectModel_IODD_1_1, ddStandardUnitDefinitionsFile);

                //
                // Reference resolver.
                //
                ReferenceResolver_IODD_1_1 referenceResolver = new ReferenceResolver_IODD_1_1();
                // Unlike the 1.0.1 branch, the 1.1 branch also resolves references inside the
                // standard definitions, and does so before the device description.
                referenceResolver.ResolveReferences(ddStandardDefinitionsObjectModel_IODD_1_1);
                referenceResolver.ResolveReferences(ddObjectModel_IODD_1_1);

                //
                // Replace process data unions
                //
                ProcessDataUnionReplacer_IODD_1_1 startProcessDataUnionReplacer = new ProcessDataUnionReplacer_IODD_1_1();
                startProcessDataUnionReplacer.ReplaceProcessDataUnions(ddObjectModel_IODD_1_1);

                //
                // Resolve unit codes.
                //
                _unitCodeResolver.ParseUnitCollection(ddStandardUnitDefinitionsObjectModel_IODD_1_1.UnitCollection);

                //
                // Instantiation of object model.
                // Afterwards the XMLDeviceDescription object model will not be used anymore.
                //
                Instantiator_IODD_1_1 instantiator_IODD_1_1 = new Instantiator_IODD_1_1(_sessionInfrastructure);
                return instantiator_IODD_1_1.Instantiate(ddObjectModel_IODD_1_1, ddStandardDefinitionsObjectModel_IODD_1_1);
            }

            // Reached when neither parser returned a model.
            return null;
        }

        /// <summary>
        /// Returns null unless the file passes validation against IODD1.0.1.xsd and deserializes
        /// into a 1.0.1 IODevice. Failures are never thrown: a deserialization error is silently
        /// swallowed and other errors are logged. A null result lets the caller try the 1.1 format
        /// next.
        /// </summary>
        private XSDObjectModel_IODD_1_0_1.IODevice ParseIODD_1_0_1DeviceDescription(string ddFilePath)
        {
            XSDObjectModel_IODD_1_0_1.IODevice ddObjectModel_IODD_1_0_1 = null;
          
            FileInfo ddFile = new FileInfo(ddFilePath);
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(XSDObjectModel_IODD_1_0_1.IODevice));
            FileStream fileStream = null;
            try
            {
                if (this.ValidateXml(ddFile, _settings.DDSchemaFolderPath, "IODD1.0.1.xsd"))
                {
                    fileStream = new FileStream(ddFile.FullName, FileMode.Open, FileAccess.Read);
                    using (XmlTextReader xmlReader = new XmlTextReader(fileStream))
                    {
                        // Turns off resolution of external resources while reading.
                        xmlReader.XmlResolver = null;
                        // From here the reader's using block owns the stream, so the field is
                        // cleared to keep the finally block from closing it as well.
                        fileStream = null;
                        try
                        {
                            XSDObjectModel_IODD_1_0_1.IODevice ddObjectModel = xmlSerializer.Deserialize(xmlReader) as XSDObjectModel_IODD_1_0_1.IODevice;
                            if (null != ddObjectModel)
                            {
                                ddObjectModel_IODD_1_0_1 = ddObjectModel;
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            catch (Exception e)
            {
                _sessionInfrastructure.InterpreterInfrastructure.LoggingService.LogException(e, GetType().FullName);
            }
            finally
            {
                if (null != fileStream)
                {
                    fileStream.Close();
                }
            }

            return ddObjectModel_IODD_1_0_1;
        }

        /// <summary>
        /// Reads a 1.0.1 standard definitions file without schema validation; any failure is logged
        /// and null is returned.
        /// </summary>
        private XSDObjectModel_IODD_1_0_1.IODDStandardDefinitionsT ParseIODD_1_0_1StandardDefinitions(string fileName)
        {
            XSDObjectModel_IODD_1_0_1.IODDStandardDefinitionsT standardDefinitions_IODD_1_0_1 = null;

            FileInfo ddStandardDefinitionsFile = new FileInfo(Path.Combine(_settings.DDSchemaFolderPath, fileName));
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(XSDObjectModel_IODD_1_0_1.IODDStandardDefinitionsT));
            FileStream fileStream = null;
            try
            {
                fileStream = new FileStream(ddStandardDefinitionsFile.FullName, FileMode.Open, FileAccess.Read);
                XmlTextReader xmlReader = new XmlTextReader(fileStream);
                xmlReader.XmlResolver = null;
                XSDObjectModel_IODD_1_0_1.IODDStandardDefinitionsT ddStandardDefinitions = xmlSerializer.Deserialize(xmlReader) as XSDObjectModel_IODD_1_0_1.IODDStandardDefinitionsT;
                if (null != ddStandardDefinitions)
                {
                    standardDefinitions_IODD_1_0_1 = ddStandardDefinitions;
                }
            }
            catch (Exception e)
            {
                _sessionInfrastructure.InterpreterInfrastructure.LoggingService.LogException(e, GetType().FullName);
            }
            finally
            {
                if (null != fileStream)
                {
                    fileStream.Close();
                }
            }

            return standardDefinitions_IODD_1_0_1;
        }

        /// <summary>
        /// Same pattern as the standard definitions parser, for the unit definitions file.
        /// </summary>
        private XSDObjectModel_IODD_1_0_1.IODDStandardUnitDefinitionsT ParseIODD_1_0_1StandardUnitDefinitions(string fileName)
        {
            XSDObjectModel_IODD_1_0_1.IODDStandardUnitDefinitionsT standardUnitDefinitions_IODD_1_0_1 = null;

            FileInfo ddStandardUnitDefinitionsFile = new FileInfo(Path.Combine(_settings.DDSchemaFolderPath, fileName));
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(XSDObjectModel_IODD_1_0_1.IODDStandardUnitDefinitionsT));
            FileStream fileStream = null;
            try
            {
                fileStream = new FileStream(ddStandardUnitDefinitionsFile.FullName, FileMode.Open, FileAccess.Read);
                XmlTextReader xmlReader = new XmlTextReader(fileStream);
                xmlReader.XmlResolver = null;
                XSDObjectModel_IODD_1_0_1.IODDStandardUnitDefinitionsT ddStandardUnitDefinitions = xmlSerializer.Deserialize(xmlReader) as XSDObjectModel_IODD_1_0_1.IODDStandardUnitDefinitionsT;
                if (null != ddStandardUnitDefinitions)
                {
                    standardUnitDefinitions_IODD_1_0_1 = ddStandardUnitDefinitions;
                }
            }
            catch (Exception e)
            {
                _sessionInfrastructure.InterpreterInfrastructure.LoggingService.LogException(e, GetType().FullName);
            }
            finally
            {
                if (null != fileStream)
                {
                    fileStream.Close();
                }
            }

            return standardUnitDefinitions_IODD_1_0_1;
        }

        /// <summary>
        /// Mirrors the 1.0.1 parser but validates against IODD1.1.xsd.
        /// </summary>
        private XSDObjectModel_IODD_1_1.IODevice ParseIODD_1_1DeviceDescription(string ddFilePath)
        {
            XSDObjectModel_IODD_1_1.IODevice ddObjectModel_IODD_1_1 = null;
            
            FileInfo ddFile = new FileInfo(ddFilePath);
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(XSDObjectModel_IODD_1_1.IODevice));
            FileStream fileStream = null;
            try
            {
                if (this.ValidateXml(ddFile, _settings.DDSchemaFolderPath, "IODD1.1.xsd"))
                {
                    fileStream = new FileStream(ddFile.FullName, FileMode.Open, FileAccess.Read);
                    using (XmlTextReader xmlReader = new XmlTextReader(fileStream))
                    {
                        xmlReader.XmlResolver = null;
                        fileStream = null;
                        try
                        {
                            XSDObjectModel_IODD_1_1.IODevice ddObjectModel =
                                xmlSerializer.Deserialize(xmlReader) as XSDObjectModel_IODD_1_1.IODevice;
                            if (null != ddObjectModel)
                            {
                                ddObjectModel_IODD_1_1 = ddObjectModel;
                            }
                        }
                        catch (Exception)
                        {
                            // This exception does not leave the method: the outer catch logs it
                            // and null is returned, so a failed 1.1 parse is reported only through
                            // the log.
                            throw new InterpreterException(String.Format(CultureInfo.InvariantCulture, Resources.NotValidDeviceDescription, new string[] { ddFile.FullName }));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                _sessionInfrastructure.InterpreterInfrastructure.LoggingService.LogException(e, GetType().FullName);
            }
            finally
            {
                if (null != fileStream)
                {
                    fileStream.Close();
                }
            }

            return ddObjectModel_IODD_1_1;
        }

        /// <summary>
        /// Same pattern as the 1.0.1 standard definitions parser, with the 1.1 object model.
        /// </summary>
        private XSDObjectModel_IODD_1_1.IODDStandardDefinitionsT ParseIODD_1_1StandardDefinitions(string fileName)
        {
            XSDObjectModel_IODD_1_1.IODDStandardDefinitionsT standardDefinitions_IODD_1_1 = null;

            FileInfo ddStandardDefinitionsFile = new FileInfo(Path.Combine(_settings.DDSchemaFolderPath, fileName));
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(XSDObjectModel_IODD_1_1.IODDStandardDefinitionsT));
            FileStream fileStream = null;
            try
            {
                fileStream = new FileStream(ddStandardDefinitionsFile.FullName, FileMode.Open, FileAccess.Read);
                XmlTextReader xmlReader = new XmlTextReader(fileStream);
                xmlReader.XmlResolver = null;
                XSDObjectModel_IODD_1_1.IODDStandardDefinitionsT ddStandardDefinitions = xmlSerializer.Deserialize(xmlReader) as XSDObjectModel_IODD_1_1.IODDStandardDefinitionsT;
                if (null != ddStandardDefinitions)
                {
                    standardDefinitions_IODD_1_1 = ddStandardDefinitions;
                }
            }
            catch (Exception e)
            {
                _sessionInfrastructure.InterpreterInfrastructure.LoggingService.LogException(e, GetType().FullName);
            }
            finally
            {
                if (null != fileStream)
                {
                    fileStream.Close();
                }
            }

            return standardDefinitions_IODD_1_1;
        }

        /// <summary>
        /// Same pattern as the 1.0.1 unit definitions parser, with the 1.1 object model.
        /// </summary>
        private XSDObjectModel_IODD_1_1.IODDStandardUnitDefinitionsT ParseIODD_1_1StandardUnitDefinitions(string fileName)
        {
            XSDObjectModel_IODD_1_1.IODDStandardUnitDefinitionsT standardUnitDefinitions_IODD_1_1 = null;

            FileInfo ddStandardUnitDefinitionsFile = new FileInfo(Path.Combine(_settings.DDSchemaFolderPath, fileName));
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(XSDObjectModel_IODD_1_1.IODDStandardUnitDefinitionsT));
            FileStream fileStream = null;
            try
            {
                fileStream = new FileStream(ddStandardUnitDefinitionsFile.FullName, FileMode.Open, FileAccess.Read);
                XmlTextReader xmlReader = new XmlTextReader(fileStream);
                xmlReader.XmlResolver = null;
                XSDObjectModel_IODD_1_1.IODDStandardUnitDefinitionsT ddStandardUnitDefinitions = xmlSerializer.Deserialize(xmlReader) as XSDObjectModel_IODD_1_1.IODDStandardUnitDefinitionsT;
                if (null != ddStandardUnitDefinitions)
                {
                    standardUnitDefinitions_IODD_1_1 = ddStandardUnitDefinitions;
                }
            }
            catch (Exception e)
            {
                _sessionInfrastructure.InterpreterInfrastructure.LoggingService.LogException(e, GetType().FullName);
            }
            finally
            {
                if (null != fileStream)
                {
                    fileStream.Close();
                }
            }

            return standardUnitDefinitions_IODD_1_1;
        }

        /// <summary>
        /// Returns true only if the whole file reads without error under schema validation. Every
        /// failure, including a missing schema folder, missing file or malformed XML, is logged and
        /// yields false instead of propagating.
        /// </summary>
        private bool ValidateXml(FileSystemInfo xmlFile, string schemaFolderPath, string schemaName)
        {
            try
            {
                DirectoryInfo directoryInfo = new DirectoryInfo(schemaFolderPath);
                if (!directoryInfo.Exists)
                {
                    // Caught by the general catch below, so a missing schema folder only makes
                    // validation return false.
                    throw new DirectoryNotFoundException(string.Format(Resources.SettingsDradeNiaSchemaPathDoesNotExist, schemaFolderPath));
                }

                string schemaFilePath = Path.Combine(schemaFolderPath, schemaName);

                XmlReaderSettings xmlReaderSettings = new XmlReaderSettings();
                // A null target namespace makes the namespace come from the schema file itself.
                xmlReaderSettings.Schemas.Add(null, schemaFilePath);
                xmlReaderSettings.ValidationType = ValidationType.Schema;
                xmlReaderSettings.ConformanceLevel = ConformanceLevel.Fragment;
                xmlReaderSettings.IgnoreWhitespace = true;
                xmlReaderSettings.IgnoreComments = true;
                using (XmlReader xmlReader = XmlReader.Create(xmlFile.FullName, xmlReaderSettings))
                {
                    // Validation happens as nodes are read, so the whole document is consumed.
                    // With no validation event handler set, the first schema error is thrown as
                    // XmlSchemaValidationException.
                    while (xmlReader.Read()) { }
                }
                return true;
            }
            catch (XmlSchemaValidationException xmlEx)
            {
                // Rewrapped so the logged message carries the line and position of the validation
                // error.
                XmlSchemaValidationException xmlSchemaValidationException = new XmlSchemaValidationException("SchemaValidation detected an error in line: " + xmlEx.LineNumber + " position: " + xmlEx.LinePosition, xmlEx);
                _sessionInfrastructure.InterpreterInfrastructure.LoggingService.LogException(xmlSchemaValidationException, GetType().FullName);
                return false;
            }
            catch (Exception e)
            {
                _sessionInfrastructure.InterpreterInfrastructure.LoggingService.LogException(e, GetType().FullName);
                return false;
            }
        }
        #endregion States
        #endregion Private
        #endregion Methods

        #region Fields
        /// <summary>
        /// Held as the concrete type so Init can call Initialize and Terminate can call Terminate;
        /// null before Init and after Terminate.
        /// </summary>
        private DeviceCommunication.CommunicationManager _communicationManager;
        private Device _device;
        /// <summary>
        /// Set only in the constructor.
        /// </summary>
        private readonly Guid _id;
        private LanguageService _languageService;
        /// <summary>
        /// Always the real plug-in service, even when the public property exposes the COM proxy.
        /// </summary>
        private UserInterfacePlugInService _plugInService;
        private SessionInfrastructure _sessionInfrastructure;
        /// <summary>
        /// The same instance is handed to the session infrastructure, so changes made through
        /// SetLanguage and SetUserRole are visible there too.
        /// </summary>
        private Settings _settings;
        private UnitCodeResolver _unitCodeResolver;
        #endregion Fields
    }
}
