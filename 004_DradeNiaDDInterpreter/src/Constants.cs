using System;
using System.Collections;

namespace DradeNia.DDInterpreter
{
    /// <summary>
    /// Provides general constants of the Interpreter.
    /// </summary>
    public static class Constants
    {
        #region Constants

        /// <summary>
        /// Interval in milliseconds; 10000 fits in ushort, whose maximum is 65535.
        /// </summary>
        public const ushort DataSetStateCalculationIntervalInMs = 10000;

        /// <summary>Id of the Device</summary>
        public const uint DeviceDefaultId = 999999;

        /// <summary>Appendix of the standard IODD 1.0.1 text file.</summary>
        public const string Iodd_1_0_1_Appendix = " IODD1.0.1";

        /// <summary>Name of the standard schema IODD 1.0.1.</summary>
        public const string Iodd_1_0_1_SchemaFilename = "IODD1.0.1.xsd";

        /// <summary>Name of the standard definitions IODD 1.0.1.</summary>
        public const string Iodd_1_0_1_StandardDefinitionsFilename = "IODD-StandardDefinitions1.0.1.xml";

        /// <summary>Name of the standard unit definitions IODD 1.0.1.</summary>
        public const string Iodd_1_0_1_StandardUnitDefinitionsFilename = "IODD-StandardUnitDefinitions1.0.1.xml";

        /// <summary>Appendix of the standard IODD 1.1 text file.</summary>
        public const string Iodd_1_1_Appendix = " IODD1.1";

        /// <summary>Name of the standard schema IODD 1.1.</summary>
        public const string Iodd_1_1_SchemaFilename = "IODD1.1.xsd";

        /// <summary>Name of the standard definitions IODD 1.1.</summary>
        public const string Iodd_1_1_StandardDefinitionsFilename = "IODD-StandardDefinitions1.1.xml";

        /// <summary>Name of the standard unit definitions IODD 1.1.</summary>
        public const string Iodd_1_1_StandardUnitDefinitionsFilename = "IODD-StandardUnitDefinitions1.1.xml";

        /// <summary>Filename of the languages file.</summary>
        public const string LanguageFileName = "InterpreterLanguageSupport.xml";

        /// <summary>Filename of the languages schema file.</summary>
        public const string LanguageSchemaName = "LanguageSchema.xsd";

        /// <summary>Id of the process data input</summary>
        public const string ProcessDataInputId = "ProcessDataInput";
        /// <summary>Id of the process data menu</summary>
        public const string ProcessDataMenuId = "ProcessDataMenu";
        /// <summary>Id of the process data output</summary>
        public const string ProcessDataOutputId = "ProcessDataOutput";

        /// <summary>The id of the standard variable 'Detailed Device Status'.</summary>
        public const string VariableIdVDetailedDeviceStatus = "V_DetailedDeviceStatus";

        /// <summary>The Id of the variable 'DeviceAccessLocks'</summary>
        public const string VariableIdVDeviceAccessLocks = "V_DeviceAccessLocks";

        /// <summary>The id of the standard variable 'Direct Parameters Page 1'.</summary>
        public const string VariableIdVDirectParameters1 = "V_DirectParameters_1";

        /// <summary>The id of the standard variable 'Direct Parameters Page 2'.</summary>
        public const string VariableIdVDirectParameters2 = "V_DirectParameters_2";

        /// <summary>The Id of the variable 'OffsetTime'</summary>
        public const string VariableIdVOffsetTime = "V_OffsetTime";

        /// <summary>The id of the standard variable 'Product ID'.</summary>
        public const string VariableIdVProductId = "V_ProductID";

        /// <summary>The id of the standard variable 'System Command'.</summary>
        public const string VariableIdVSystemCommand = "V_SystemCommand";

        /// <summary>The id of the standard variable 'V_ProcessDataInput'.</summary>
        public const string VariableIdVProcessDataInput = "V_ProcessDataInput";
        /// <summary>The variable index of the standard variable 'V_ProcessDataInput'.</summary>
        public const ushort VariableIndexVProcessDataInput = 40;
        /// <summary>The text id of the standard text 'V_ProcessDataInput'.</summary>
        public const string TextIdVProcessDataInput = "STD_TN_V_ProcessDataInput";

        /// <summary>The id of the standard variable 'V_ProcessDataOutput'.</summary>
        public const string VariableIdVProcessDataOutput = "V_ProcessDataOutput";
        /// <summary>The variable index of the standard variable 'V_ProcessDataOutput'.</summary>
        public const ushort VariableIndexVProcessDataOutput = 41;
        /// <summary>The text id of the standard text 'V_ProcessDataOutput'.</summary>
        public const string TextIdVProcessDataOutput = "STD_TN_V_ProcessDataOutput";

        /// <summary>The variable index of the standard variable 'Detailed Device Status'.</summary>
        public const ushort VariableIndexVDetailedDeviceStatus = 37;

        /// <summary>The variable index of the standard variable 'Direct Parameters Page 1'.</summary>
        public const ushort VariableIndexVDirectParameters1 = 0;

        /// <summary>The variable index of the standard variable 'Direct Parameters Page 2'.</summary>
        public const ushort VariableIndexVDirectParameters2 = 1;

        /// <summary>The variable index of the standard variable 'OffsetTime'.</summary>
        public const ushort VariableIndexVOffsetTime = 48;

        /// <summary>Filename of the standard vendor default / device default DD.</summary>
        public const string VendorDefaultDeviceDefaultDD = "VendorDefault-DeviceDefault-20100125-IODD1.0.1.xml";

        /// <summary>Id of Vendor Default / Device Default</summary>
        public const ushort VendorDefaultId = 0xFFFF;

        /// <summary>Appendix of the Vendor name (e.g. in IODD Finder)</summary>
        public const string VendorNameAppendix = " (IODDs)";

        public static bool IsVSystemCommandStandardValue(byte value)
        {
            // True only for the four values 0x80 through 0x83, bounds included.
            return value >= 0x80 && value <= 0x83;
        }
        #endregion Constants

        #region AdditionalSettings

        /// <summary>
        ///Additional settings.
        /// </summary>
        public static class AdditionalSettings
        {
            /// <summary>
            ///Site CommunicationManager
            ///</summary>
            public static class CommunicationManager
            {
                /// <summary>
                ///Option for omitting deviceId verification during createObject.
                ///Values: 0 - verifying deviceId (default behaviour), 1 - omitting deviceId verification
                /// </summary>
                public const string OmitDeviceIdentityVerification = "CommunicationManager.OmitDeviceIdentityVerification";

                /// <summary>
                /// Process data items synchronization interval.
                /// Minimum: 200ms
                /// Default value : 3000ms.
                /// </summary>
                public const string ProcessDataItemsSynchronizationInterval = "CommunicationManager.ProcessDataItemsSynchronizationInterval";

                /// <summary>
                /// Default value of CommunicationManager.ProcessDataItemsSynchronizationInterval.
                /// </summary>
                public const ushort ProcessDataItemsSynchronizationIntervalInMs = 3000;

                /// <summary>
                /// Variables synchronization interval.
                /// Minimum: 500ms
                /// Default value : 5000ms.
                /// </summary>
                public const string VariablesSynchronizationInterval = "CommunicationManager.VariablesSynchronizationInterval";

                /// <summary>
                /// Default value of CommunicationManager.VariablesSynchronizationInterval.
                /// </summary>
                public const ushort VariablesSynchronizationIntervalInMs = 5000;

                /// <summary>
                /// Specifies in which way the cache for the direct access is managed.
                /// The value is interpreted as an integer.
                /// All values will be accepted. V_SystemCommand is not written:
                /// 0 - Direct Read first access -> read Device, afterwards update always in Write monitor command
                /// 1 - Monitor: read device once, write cache
                /// other - Direct Read/Write (Standard)
                /// </summary>
                public const string DirectWriteUsageMode = "CommunicationManager.DirectWriteUsageMode";

                /// <summary>
                /// Reads the LocalSynchronizationInterval from the dictionary.
                /// If the value is missing a default value is used.
                /// </summary>
                /// <param name="additionalSettings">The additional settings.</param>
                /// <returns>The LocalSynchronizationInterval in milliseconds.</returns>
                public static ushort ReadProcessDataItemsSynchronizationInterval(IDictionary additionalSettings)
                {
                    if (additionalSettings == null)
                    {
                        throw new ArgumentNullException("additionalSettings");
                    }

                    // The default applies when the key is missing; a present key is parsed
                    // instead.
                    ushort result = ProcessDataItemsSynchronizationIntervalInMs;
                    if (additionalSettings.Contains(ProcessDataItemsSynchronizationInterval))
                    {
                        ushort parsedResult;
                        // Only string values are parsed: a non-string value gives null, TryParse
                        // fails, and the default is used. Text above 65535 also fails and falls
                        // back to 3000.
                        result = ushort.TryParse(additionalSettings[ProcessDataItemsSynchronizationInterval] as string, out parsedResult) ? parsedResult : ProcessDataItemsSynchronizationIntervalInMs;

                        //ensure int values from 200 to 65535
                        if (result < 200)
                        {
                            // Raised to the 200 ms minimum; for example "50" gives 200, and "0"
                            // gives 200 as well. No upper limit applies beyond the ushort range.
                            result = 200;
                        }
                    }

                    return result;
                }

                /// <summary>
                /// Reads the variables synchronization interval from the dictionary.
                /// If the value is missing a default value is used.
                /// </summary>
                /// <param name="additionalSettings">The additional settings.</param>
                /// <returns>The variables synchronization interval in milliseconds.</returns>
                public static ushort ReadVariablesSynchronizationInterval(IDictionary additionalSettings)
                {
                    if (additionalSettings == null)
                    {
                        throw new ArgumentNullException("additionalSettings");
                    }

                    ushort result = VariablesSynchronizationIntervalInMs;
                    if (additionalSettings.Contains(VariablesSynchronizationInterval))
                    {
                        ushort parsedResult;
                        // A non-string, non-numeric or above-65535 value falls back to the 5000 ms
                        // default.
                        result = ushort.TryParse(additionalSettings[VariablesSynchronizationInterval] as string, out parsedResult) ? parsedResult : VariablesSynchronizationIntervalInMs;

                        //ensure int values from 500 to 65535
                        if (result < 500)
                        {
                            // Raised to the 500 ms minimum; for example "100" gives 500.
                            result = 500;
                        }
                    }

                    return result;
                }

                /// <summary>
                /// Reads the DirectWriteUsageMode from the dictionary.
                /// If the value is missing a default value is used.
                /// </summary>
                /// <param name="additionalSettings">The additional settings.</param>
                /// <returns>The DirectWriteUsageMode.</returns>
                public static uint ReadDirectWriteUsageMode(IDictionary additionalSettings)
                {
                    if (additionalSettings == null)
                    {
                        throw new ArgumentNullException("additionalSettings");
                    }

                    uint value = 0;
                    if (additionalSettings.Contains(DirectWriteUsageMode))
                    {
                        uint parsedValue;
                        // Any uint value is accepted unchanged; a missing or unparsable value
                        // yields 0.
                        value = (uint.TryParse(additionalSettings[DirectWriteUsageMode] as string, out parsedValue) ? parsedValue : 0);
                    }

                    return value;
                }
            }

            /// <summary>
            ///Site ConnectionController
            ///</summary>
            public static class ConnectionController
            {
                /// <summary>
                ///Time until link is checked in seconds if communication was aborted beforehand.
                ///Range 5-300 (0 disables feature)
                ///Default 10
                /// </summary>
                public const string ReconnectInterval = "ConnectionController.ReconnectInterval";

                /// <summary>Reads the ReconnectInterval.</summary>
                /// <param name="additionalSettings">The additional settings.</param>
                /// <returns>The timeout to use in seconds.</returns>
                public static uint ReadReconnectInterval(IDictionary additionalSettings)
                {
                    if (additionalSettings == null)
                    {
                        throw new ArgumentNullException("additionalSettings");
                    }

                    uint value = 10;
                    if (additionalSettings.Contains(ReconnectInterval))
                    {
                        uint parsedValue;
                        // A missing key or an unparsable value gives 10 seconds.
                        value = (uint.TryParse(additionalSettings[ReconnectInterval] as string, out parsedValue) ? parsedValue : 10);

                        // 0 passes through as the value that disables the feature; any other value
                        // outside 5..300 becomes 10. For example, 3 gives 10, 301 gives 10, and
                        // 300 stays 300.
                        if (value > 0) //if value 0 -> disabled, otherwise accept full range between 5 and 300, otherwise interpret as default value 10
                        {
                            if ((value < 5) || (value > 300))
                            {
                                value = 10;
                            }
                        }
                    }

                    return value;
                }
            }
            /// <summary>
            ///Site UserInterfaceManager
            ///</summary>
            public static class UserInterfaceManager
            {
                /// <summary>
                ///Defines how the initial online page task should collaborate with the first click on the parameter or diagnosis page.
                /// Complete list:
                /// <TABLE>
                ///     <TR>
                ///	        <TD><b>Option</b></TD>
                ///	        <TD>/</TD>
                ///	        <TD><b>Description</b></TD>
                ///        </TR>
                ///        <TR>
                ///	        <TD>0</TD>
                ///	        <TD>/</TD>
                ///	        <TD>Behaviour of Interpreter Pre Version 3.2.0: First page navigation is blocked until the initial online action task has been performed.</TD>
                ///        </TR> 
                /// </TABLE>
                /// All other values: The initial online page task and first page navigation task are performed in parallel.
                /// </summary>
                public const string InitialOnlineTasksMode = "UserInterfaceManager.InitialOnlineTasksMode";

                /// <summary>
                ///Reads the initial online task mode of the dictionary. If the value is
                ///missing the default mode 0 is returned.
                /// </summary>
                /// <param name="additionalSettings">The additional settings.</param>
                /// <returns>The initial online task mode.</returns>
                public static uint ReadInitialOnlineTasksMode(IDictionary additionalSettings)
                {
                    if (additionalSettings == null)
                    {
                        throw new ArgumentNullException("additionalSettings");
                    }

                    uint value = 0;
                    if (additionalSettings.Contains(InitialOnlineTasksMode))
                    {
                        uint parsedValue;
                        // A missing or unparsable value yields mode 0; any other number is
                        // returned as is.
                        value = (uint.TryParse(additionalSettings[InitialOnlineTasksMode] as string, out parsedValue) ? parsedValue : 0);
                    }

                    return value;
                }
            }
            /// <summary>
            ///Site EventMonitorController
            ///</summary>
            public static class EventMonitorController
            {
                /// <summary>
                /// Default value of history queue size.
                /// </summary>
                public const ushort HistoryQueueSize = 50;

                /// <summary>
                /// Maximum value of history queue size.
                /// </summary>
                public const ushort HistoryQueueSizeMaximum = 250;

                /// <summary>
                /// Minimum value of history queue size.
                /// </summary>
                public const ushort HistoryQueueSizeMinimum = 10;

                /// <summary>
                ///Size of the event history.
                ///</summary>
                public const string HistoryQueueSizeKey = "EventMonitorController.HistoryQueueSize";

                /// <summary>
                /// Reads and trims the specified history queue size based on the minimum and maximum values above.
                /// </summary>
                /// <param name="additionalSettings">The additional settings.</param>
                /// <returns>The number of history queue size to use.</returns>
                public static ushort ReadHistoryQueueSize(IDictionary additionalSettings)
                {
                    if (additionalSettings == null)
                    {
                        throw new ArgumentNullException("additionalSettings");
                    }

                    ushort result = HistoryQueueSize;
                    if (additionalSettings.Contains(HistoryQueueSizeKey))
                    {
                        ushort parsedResult;
                        // Clamped to 10..250 after parsing; for example "5" gives 10, "1000" gives
                        // 250, and "abc" gives the default 50.
                        result = ushort.TryParse(additionalSettings[HistoryQueueSizeKey] as string, out parsedResult) ? parsedResult : HistoryQueueSize;
                        if (result < HistoryQueueSizeMinimum)
                        {
                            result = HistoryQueueSizeMinimum;
                        }

                        if (result > HistoryQueueSizeMaximum)
                        {
                            result = HistoryQueueSizeMaximum;
                        }
                    }

                    return result;
                }
            }

            /// <summary>
            ///Site Instantiators
            ///</summary>
            public class Instantiators
            {
                /// <summary>
                ///Disables all support for subindex access, when set as additional key.
                /// </summary>
                public const string DisableSubindexAccessSupport = "Instantiators.DisableSubindexAccessSupport";
            }

            /// <summary>
            ///Site TaskCoordinator
            ///</summary>
            public class TaskCoordinator
            {
                /// <summary>
                ///Defines how the online tasks should collaborate.
                /// Complete list:
                /// <TABLE>
                ///     <TR>
                ///	        <TD><b>Option</b></TD>
                ///	        <TD>/</TD>
                ///	        <TD><b>Description</b></TD>
                ///        </TR>
                ///        <TR>
                ///	        <TD>0</TD>
                ///	        <TD>/</TD>
                ///	        <TD>Behaviour of Interpreter Pre Version 3.2.0: Only one online task (e.g. update parameter page) is performed at the same time.</TD>
                ///        </TR> 
                /// </TABLE>
                /// All other values: Online task(s) can be performed in parallel (requires adjusted accessing modules).
                /// </summary>
                public const string ParallelOnlineTasksMode = "TaskCoordinator.ParallelOnlineTasksMode";

                /// <summary>
                /// Reads the parallel online tasks mode of the dictionary. If the value is
                /// missing the default mode 0 is returned.
                /// </summary>
                /// <param name="additionalSettings">The additional settings.</param>
                /// <returns>The parallel online tasks mode.</returns>
                public static uint ReadParallelOnlineTasksMode(IDictionary additionalSettings)
                {
                    if (additionalSettings == null)
                    {
                        throw new ArgumentNullException("additionalSettings");
                    }

                    uint value = 0;
                    if (additionalSettings.Contains(ParallelOnlineTasksMode))
                    {
                        uint parsedValue;
                        // A missing or unparsable value yields mode 0.
                        value = (uint.TryParse(additionalSettings[ParallelOnlineTasksMode] as string, out parsedValue) ? parsedValue : 0);
                    }

                    return value;
                }
            }

            /// <summary>
            ///Site TaskManagerBase
            ///</summary>
            public class TaskManagerBase
            {
                /// <summary>
                /// Maximum time to connect / retry sending things to port.
                /// </summary>
                public const string TimeToConnect = "TaskManagerBase.TimeToConnect";


                /// <summary>
                /// Reads the retry time out.
                /// </summary>
                /// <param name="additionalSettings">the additional settings</param>
                /// <returns>The reconnect interval plus the time to connect plus 2, in seconds.</returns>
                public static uint ReadRetryTimeOut(IDictionary additionalSettings)
                {
                    if (additionalSettings == null)
                    {
                        throw new ArgumentNullException("additionalSettings");
                    }

                    // The 7-second default is also the lower limit of the clamp below.
                    uint timeToConnect = 7; //in seconds, default value 

                    if (additionalSettings.Contains(TimeToConnect))
                    {
                        uint parsedValue;
                        // Clamped to 7..300 seconds; for example "2" gives 7 and "500" gives 300.
                        timeToConnect = (uint.TryParse(additionalSettings[TimeToConnect] as string, out parsedValue) ? parsedValue : 7);

                        //limit the value to the range from 7 to 300
                        if (timeToConnect > 300)
                        {
                            timeToConnect = 300;
                        }

                        if (timeToConnect < 7)
                        {
                            timeToConnect = 7;
                        }
                    }

                    //ConnectionController.ReconnectInterval+TaskManagerBase.TimeToConnect+2 seconds
                    return ConnectionController.ReadReconnectInterval(additionalSettings) + timeToConnect + 2;
                }
            }

            /// <summary>
            ///Site TransmitterBase
            ///</summary>
            public static class TransmitterBase
            {
                /// <summary>
                ///Indicates if events should be generated for transmission status changes.
                ///</summary>
                public const string TransmissionInProgressChangedEventsEnabled = "TransmitterBase.TransmissionInProgressChangedEventsEnabled";

                /// <summary>
                ///Reads the activation status of the 'Transmission In Progress' event support from the dictionary.
                ///If the value is missing, it is enabled.
                /// </summary>
                /// <param name="additionalSettings">the additional settings</param>
                /// <returns>the status</returns>
                public static bool ReadTransmissionInProgressChangedEventsEnabled(IDictionary additionalSettings)
                {
                    if (additionalSettings == null)
                    {
                        throw new ArgumentNullException("additionalSettings");
                    }

                    bool result = true;

                    if (additionalSettings.Contains(TransmissionInProgressChangedEventsEnabled))
                    {
                        bool parsedResult;
                        // Parsed with bool.TryParse, so only "true"/"false" text counts (case is
                        // ignored); anything else keeps events enabled.
                        result = bool.TryParse(additionalSettings[TransmissionInProgressChangedEventsEnabled] as string, out parsedResult) ? parsedResult : true;
                    }

                    return result;
                }
            }

            /// <summary>
            ///Site ResponseReceiverBackend
            ///</summary>
            public static class ResponseReceiverBackend
            {
                /// <summary>
                ///Time in milliseconds to wait between two response data.
                ///Needed in bad conditions where not enough data are received.
                ///</summary>
                public const string WaitForResponseTimeout = "ResponseReceiverBackend.WaitForResponseTimeout";
            }

            /// <summary>
            ///Site Session
            ///</summary>
            public static class Session
            {
                /// <summary>
                ///Set to 1 of the Device Description Stamp is to be ignored by the Interpreter.
                ///It will be checked against e.g. for first validation of a Data Set's integrity.
                ///</summary>
                public const string IgnoreDDStamp = "Session.IgnoreDDStamp";
            }
        }
        #endregion AdditionalSettings
    }
}
