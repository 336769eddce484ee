using System;
using System.Collections.Generic;
using BasicComponents.BasicDeviceModel.Parameter;
using BasicComponents.BasicDeviceModel.Presentation;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;
using DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication
{
    /// <summary>   T support the creation of transmission apartments. </summary>
    internal class TransmissionApartmentSupporter
    {
        /// <summary>   Creates a read apartment for read transmission of parameters of the given task. </summary>
        ///
        /// <param name="primitiveParameterCollection">     Collection of primitive parameters. </param>
        /// <param name="readTransmissionApartmentHost">    Host of the read transmission. </param>
        ///
        /// <returns>   A list of read transmission apartment members. </returns>
        internal static IList<IReadTransmissionApartmentMember> CreateReadTransmissionApartment(ICollection<IParameter> primitiveParameterCollection, IReadTransmissionApartment readTransmissionApartmentHost)
        {
            // Only read-type tasks may build a read apartment; any other task type is a caller
            // error and throws before any transmitter is touched.
            switch (readTransmissionApartmentHost.TaskType)
            {
                case TaskType.UpLoad:
                case TaskType.DeviceReplicationRead:
                case TaskType.ReadSynchronizationForVariables:
                case TaskType.ReadSynchronizationForProcessDataItems:
                    break;
                default:
                    throw new InvalidOperationException("Invalid task type for read transmission apartment creation.");
            }

            var result = new List<IReadTransmissionApartmentMember>();

            foreach (IParameter primitiveParameter in primitiveParameterCollection)
            {
                // Write-only parameters cannot be read from the device, so they never join a read
                // apartment.
                if (primitiveParameter.AccessRights == ParameterAccessRights.WriteOnly)
                {
                    continue;
                }

                // Parameters whose transmitter does not support joint reads are skipped rather
                // than rejected.
                if (!(primitiveParameter.Transmitter is IReadTransmissionApartmentMember transmitter))
                {
                    continue;
                }

                // From the "IO-Link v1.1 Engineering Guideline – Device Tool Interface, Version 1.1.1" document,
                // paragraph 5.6.2.2 “Description of the data flow”:
                // "If the process data byte-stream objects in the *data collection* container are configured as cyclic exchange at Monitoring Process Data
                // (Figure 8, “Get Process Data”), the cyclic part provider has to return the values directly from the data collection container.
                // If the process data byte-stream is configured as occasional exchange, for instance change event, there is no need to cyclically read the process data.
                // In these cases the cyclic part provider has to try to get the values from the device only once to store them in the data collection container
                // and afterwards return the values directly from the data collection container."
                // The above condition means that we shouldn't issue any read-again pulses in the Monitoring mode for variables that have
                // IsCyclic==false and ObtainInitialValue==false attributes since the initial value was already obtained at the first read
                // (after the connection was established).
                if ((readTransmissionApartmentHost.TaskType == TaskType.ReadSynchronizationForVariables ||
                    readTransmissionApartmentHost.TaskType == TaskType.ReadSynchronizationForProcessDataItems) &&
                    !transmitter.IsCyclicReadRecommended)
                {
                    // Non-cyclic items are left out of synchronization reads, so only the first
                    // read after connecting fetches their value.
                    continue;
                }

                // A transmitter may refuse to join; only those that accepted are returned, and
                // only those must later be passed to DestroyReadTransmissionApartment.
                if (transmitter.JoinReadApartment(readTransmissionApartmentHost))
                {
                    result.Add(transmitter);
                }
            }

            return result;
        }

        /// <summary>   Creates a write apartment for write transmission of parameters of the given task. </summary>
        ///
        /// <param name="primitiveParameterCollection">     Collection of primitive parameters. </param>
        /// <param name="writeTransmissionApartmentHost">   Host of the write transmission. </param>
        ///
        /// <returns>   A list of write transmission apartment members. </returns>
        internal static IList<IWriteTransmissionApartmentMember> CreateWriteTransmissionApartment(ICollection<IParameter> primitiveParameterCollection, IWriteTransmissionApartment writeTransmissionApartmentHost)
        {
            // Only write-type tasks may build a write apartment; any other task type throws before
            // any transmitter is touched.
            switch (writeTransmissionApartmentHost.TaskType)
            {
                case TaskType.DownLoad:
                case TaskType.DownLoadDifferences:
                case TaskType.DeviceReplicationWrite:
                case TaskType.WriteSynchronization:
                    break;
                default:
                    throw new InvalidOperationException("Invalid task type for write transmission apartment creation.");
            }

            var result = new List<IWriteTransmissionApartmentMember>();

            foreach (IParameter primitiveParameter in primitiveParameterCollection)
            {
                // Read-only parameters cannot be written, so they never join a write apartment.
                if (primitiveParameter.AccessRights == ParameterAccessRights.ReadOnly)
                {
                    continue;
                }

                if (writeTransmissionApartmentHost.TaskType == TaskType.DownLoadDifferences)
                {
                    // A differences download sends only parameters edited since the last transfer;
                    // every other write task sends all writable ones.
                    if (primitiveParameter.State != ParameterState.DifferentFromDevice)
                    {
                        continue;
                    }
                }

                // Parameters whose transmitter does not support joint writes are skipped rather
                // than rejected.
                if (!(primitiveParameter.Transmitter is IWriteTransmissionApartmentMember transmitter))
                {
                    continue;
                }

                // Only transmitters that accepted the join are returned, so the member count
                // matches what the system command handler sees.
                if (transmitter.JoinWriteApartment(writeTransmissionApartmentHost))
                {
                    result.Add(transmitter);
                }
            }

            return result;
        }

        /// <summary>   Destroys the given read transmission apartment. </summary>
        ///
        /// <param name="readTransmissionApartmentMembers"> [in,out] The read transmission apartment members. </param>
        internal static void DestroyReadTransmissionApartment(IList<IReadTransmissionApartmentMember> readTransmissionApartmentMembers)
        {
            foreach (IReadTransmissionApartmentMember member in readTransmissionApartmentMembers)
            {
                // Every member leaves before the list is cleared, so the same list must not be
                // reused while members still belong to the apartment.
                member.LeaveReadApartment();
            }

            readTransmissionApartmentMembers.Clear();
        }

        /// <summary>   Destroys the given write transmission apartment. </summary>
        ///
        /// <param name="writeTransmissionApartmentMembers">    [in,out] The write transmission apartment
        ///  members. </param>
        internal static void DestroyWriteTransmissionApartment(IList<IWriteTransmissionApartmentMember> writeTransmissionApartmentMembers)
        {
            foreach (IWriteTransmissionApartmentMember member in writeTransmissionApartmentMembers)
            {
                member.LeaveWriteApartment();
            }

            writeTransmissionApartmentMembers.Clear();
        }

        /// <summary>   Extract all parameters that constitute a transmission apartment of a specific task
        ///  from the device variables and the process data collection. </summary>
        ///
        /// <remarks> The method ignores variables and process data items that are reported by the device
        ///  to be not available. </remarks>
        ///
        /// <exception cref="ArgumentOutOfRangeException">   Thrown when the task type is invalid; i.e.
        ///  not part of the task type enumeration. </exception>
        ///
        /// <param name="variableCollection">       The device variable collection. </param>
        /// <param name="processDataCollection">    The process data collection. </param>
        /// <param name="taskType">                 Type of the specific transmission task. </param>
        ///
        /// <returns>   A collection of primitive parameter. </returns>
        internal static ICollection<IParameter> ExtractAllParametersFromCollections(IVariableCollection variableCollection, IProcessDataCollection processDataCollection, TaskType taskType)
        {
            // Download, differences download and write synchronization are rejected here; those
            // tasks take their parameters from the presentation provider instead.
            switch (taskType)
            {
                case TaskType.UpLoad:
                case TaskType.DeviceReplicationRead:
                case TaskType.DeviceReplicationWrite:
                case TaskType.ReadSynchronizationForVariables:
                case TaskType.ReadSynchronizationForProcessDataItems:
                    break;
                default:
                    throw new ArgumentOutOfRangeException("taskType");
            }

            var result = new List<IParameter>();

            // A null entry, or one that is not an IParameter, makes AddParameter throw
            // ArgumentNullException.
            foreach (IVariable variable in variableCollection)
            {
                AddParameter(variable as IParameter, result);
            }

            foreach (IProcessData processData in processDataCollection)
            {
                // Input and output items are each optional; a process data entry with neither adds
                // nothing.
                IProcessDataItem processDataItem = processData.InputProcessData;
                if (processDataItem != null)
                {
                    AddParameter(processDataItem as IParameter, result);
                }

                processDataItem = processData.OutputProcessData;
                if (processDataItem != null)
                {
                    AddParameter(processDataItem as IParameter, result);
                }
            }

            return result;
        }

        /// <summary>   Extract all parameters that constitute a transmission apartment of a specific task
        ///  from the presentation provider. </summary>
        ///
        /// <exception cref="ArgumentNullException">    Thrown when the
        ///  <paramref name="presentationProvider"/> is null. </exception>
        /// <exception cref="ArgumentOutOfRangeException">   Thrown when the
        ///  <paramref name="taskType"/> is invalid; i.e. not part of the task type enumeration. </exception>
        ///
        /// <param name="presentationProvider">     The presentation provider. </param>
        /// <param name="taskType">                 Type of the specific transmission task. </param>
        /// <param name="directWriteUsageMode">     The uint32 of the direct write usage mode. </param>
        ///
        /// <returns>   A collection of primitive parameter. </returns>
        internal static ICollection<IParameter> ExtractAllParametersFromPresentationProvider(IPresentationProvider presentationProvider, TaskType taskType, uint directWriteUsageMode)
        {
            if (presentationProvider == null)
            {
                throw new ArgumentNullException("presentationProvider");
            }

            var result = new List<IParameter>();

            // Only write tasks are served here; parameters are gathered from all five menus, and
            // duplicates across menus are dropped by AddPrimitiveParameter.
            if (taskType == TaskType.DownLoad || taskType == TaskType.DownLoadDifferences || taskType == TaskType.WriteSynchronization)
            {
                ExtractAllParametersFromItemPresenterGroup(presentationProvider.DiagnosisMenu as IItemPresenterGroup, result, taskType, directWriteUsageMode);
                ExtractAllParametersFromItemPresenterGroup(presentationProvider.IdentificationMenu as IItemPresenterGroup, result, taskType, directWriteUsageMode);
                ExtractAllParametersFromItemPresenterGroup(presentationProvider.ObservationMenu as IItemPresenterGroup, result, taskType, directWriteUsageMode);
                ExtractAllParametersFromItemPresenterGroup(presentationProvider.ParameterMenu as IItemPresenterGroup, result, taskType, directWriteUsageMode);
                ExtractAllParametersFromItemPresenterGroup(presentationProvider.ProcessDataMenu as IItemPresenterGroup, result, taskType, directWriteUsageMode);
            }
            else
            {
                throw new ArgumentOutOfRangeException("taskType");
            }

            return result;
        }

        /// <summary>   Extract all parameters that constitute a transmission apartment of a specific task
        ///  from the process data collection. </summary>
        ///
        /// <exception cref="ArgumentOutOfRangeException">   Thrown when the
        ///  <paramref name="taskType"/> type is invalid; i.e. not part of the task type enumeration. </exception>
        ///
        /// <param name="processDataCollection">    The process data collection. </param>
        /// <param name="taskType">                 Type of the specific transmission task. </param>
        ///
        /// <returns>   A collection of primitive parameter. </returns>
        internal static ICollection<IParameter> ExtractAllParametersFromProcessDataCollection(IProcessDataCollection processDataCollection, TaskType taskType)
        {
            // Only the two read synchronization tasks are accepted, even though the same process
            // data items are gathered for other tasks elsewhere.
            if (taskType != TaskType.ReadSynchronizationForVariables &&
                taskType != TaskType.ReadSynchronizationForProcessDataItems)
            {
                throw new ArgumentOutOfRangeException("taskType");
            }

            ICollection<IParameter> result = new List<IParameter>();

            foreach (IProcessData processData in processDataCollection)
            {
                IProcessDataItem processDataItem = processData.InputProcessData;
                if (processDataItem != null)
                {
                    AddParameter(processDataItem as IParameter, result);
                }

                processDataItem = processData.OutputProcessData;
                if (processDataItem != null)
                {
                    AddParameter(processDataItem as IParameter, result);
                }
            }

            return result;
        }

        /// <summary>   Extract all parameters that constitute a transmission apartment of a specific task
        ///  from the variable collection. </summary>
        ///
        /// <remarks> The method ignores variables and process data items that are reported by the device
        ///  to be not available. </remarks>
        ///
        /// <exception cref="ArgumentOutOfRangeException">   Thrown when the
        ///  <paramref name="taskType"/> type is invalid; i.e. not part of the task type enumeration. </exception>
        ///
        /// <param name="variableCollection">   The device variable collection. </param>
        /// <param name="taskType">             Type of the task. </param>
        ///
        /// <returns>   A collection of primitive parameter. </returns>
        internal static ICollection<IParameter> ExtractAllParametersFromVariableCollection(IVariableCollection variableCollection, TaskType taskType)
        {
            // Upload is not accepted here although ExtractAllParametersFromCollections accepts it.
            switch (taskType)
            {
                case TaskType.DeviceReplicationRead:
                case TaskType.DeviceReplicationWrite:
                case TaskType.ReadSynchronizationForVariables:
                case TaskType.ReadSynchronizationForProcessDataItems:
                    break;
                default:
                    throw new ArgumentOutOfRangeException("taskType");
            }

            var result = new List<IParameter>();

            foreach (IVariable variable in variableCollection)
            {
                AddParameter(variable as IParameter, result);
            }

            return result;
        }

        /// <summary>   Adds a parameter. </summary>
        ///
        /// <exception cref="ArgumentNullException">    Thrown when the one or more required arguments are
        ///  null. </exception>
        /// <exception cref="InvalidOperationException">    Thrown when a requested operation is invalid. </exception>
        ///
        /// <param name="parameter">            The parameter. </param>
        /// <param name="primitiveParameters">  [in,out] The primitive parameters. </param>
        private static void AddParameter(IParameter parameter, ICollection<IParameter> primitiveParameters)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException("parameter");
            }

            // A complex parameter is flattened one level into its sub-parameters; the complex
            // parameter itself is never added. A sub-parameter that is itself complex fails the
            // primitive check and throws.
            var complexParameter = parameter as ComplexParameter;
            if (complexParameter != null)
            {
                foreach (var subParameter in complexParameter.SubParameters)
                {
                    AddPrimitiveParameter(subParameter as IParameter, primitiveParameters);
                }
            }
            else
            {
                AddPrimitiveParameter(parameter, primitiveParameters);
            }
        }

        /// <summary>   Adds a primitive parameter. </summary>
        ///
        /// <exception cref="ArgumentNullException">   Thrown when one or more required arguments are
        ///  null. </exception>
        /// <exception cref="InvalidOperationException">    Thrown when a requested operation is invalid. </exception>
        ///
        /// <param name="primitiveParameter">   The primitive parameter. </param>
        /// <param name="primitiveParameters">  The primitive parameters. </param>
        private static void AddPrimitiveParameter(IParameter primitiveParameter, ICollection<IParameter> primitiveParameters)
        {
            if (primitiveParameter == null)
            {
                throw new ArgumentNullException("primitiveParameter");
            }

            // Anything other than a PrimitiveParameter is a structural error and throws instead of
            // being skipped.
            if (!(primitiveParameter is PrimitiveParameter))
            {
                throw new InvalidOperationException("Must be a primitive parameter here!");
            }

            // Parameters without a transmitter cannot be transferred and are silently skipped;
            // Contains keeps each parameter only once, even when several presenters or menus
            // reference it.
            if (primitiveParameter.Transmitter != null && !primitiveParameters.Contains(primitiveParameter))
            {
                primitiveParameters.Add(primitiveParameter);
            }
        }

        /// <summary>   Extract all parameters from item presenter collection. </summary>
        ///
        /// <exception cref="ArgumentNullException">    Thrown when the one or more required arguments are
        ///  null. </exception>
        /// <exception cref="InvalidOperationException">    Thrown when a requested operation is invalid. </exception>
        ///
        /// <param name="itemPresenterCollection">  Collection of item presenters. </param>
        /// <param name="primitiveParameters">      [in,out] The primitive parameters. </param>
        /// <param name="taskType">                 Type of the transmission task. </param>
        /// <param name="directWriteUsageMode">     The uint32 of the direct write usage mode. </param>
        private static void ExtractAllParametersFromItemPresenterCollection(IItemPresenterCollection itemPresenterCollection, ICollection<IParameter> primitiveParameters, TaskType taskType, uint directWriteUsageMode)
        {
            if (itemPresenterCollection == null)
            {
                throw new ArgumentNullException("itemPresenterCollection");
            }

            if (primitiveParameters == null)
            {
                throw new ArgumentNullException("primitiveParameters");
            }

            foreach (IItemPresenter itemPresenter in itemPresenterCollection)
            {
                // Groups and complex presenters are descended recursively, so the whole menu tree
                // is flattened into one collection.
                if (itemPresenter is IItemPresenterGroup groupItemPresenter)
                {
                    ExtractAllParametersFromItemPresenterGroup(groupItemPresenter, primitiveParameters, taskType, directWriteUsageMode);
                    continue;
                }

                if (itemPresenter is IComplexItemPresenter complexItemPresenter)
                {
                    ExtractAllParametersFromItemPresenterCollection(complexItemPresenter.SubPresenters, primitiveParameters, taskType, directWriteUsageMode);
                    continue;
                }

                var primitiveItemPresenter = itemPresenter as IPrimitiveItemPresenter;
                // Every presenter that is neither a group nor complex must be primitive; an
                // unknown presenter type throws.
                if (!(primitiveItemPresenter is IPrimitiveItemPresenter))
                {
                    throw new InvalidOperationException("Only primitive presenters are expected here!");
                }

                var parameterAccessor = primitiveItemPresenter as IParameterAccessor;
                if (parameterAccessor == null)
                {
                    throw new InvalidOperationException("Primitive presenters must have an associated parameter!");
                }

                IParameter parameter = parameterAccessor.Parameter;

                // The system command variable is matched by this exact identifier string.
                var isSystemCommand = parameter.Id == "V_SystemCommand";
                var writeOnly = parameter.AccessRights == ParameterAccessRights.WriteOnly;
                var isDirectWrite = primitiveItemPresenter.EditorType == EditorType.Trigger;

                bool isInfoOnly = false;
                // Mode 1 also treats the system command as info only, mode 2 also treats every
                // write-only parameter as info only, and any other value uses only the direct
                // write editor flag.
                switch (directWriteUsageMode)
                {
                    case 1:
                        {
                            isInfoOnly = isDirectWrite || isSystemCommand;
                        }
                        break;

                    case 2:
                        {
                            isInfoOnly = isDirectWrite || writeOnly;
                        }
                        break;

                    default:
                        {
                            isInfoOnly = isDirectWrite;
                        }
                        break;
                }

                // Download tasks take exactly the parameters that are not info only, and write
                // synchronization takes exactly the info-only ones, so together the two sets cover
                // every primitive presenter.
                if (taskType == TaskType.DownLoad || taskType == TaskType.DownLoadDifferences)
                {
                    if (!isInfoOnly)
                    {
                        // Regular parameter
                        AddPrimitiveParameter(parameter, primitiveParameters);
                    }
                }
                else if (taskType == TaskType.WriteSynchronization)
                {
                    if (isInfoOnly)
                    {
                        // Direct write parameters
                        AddPrimitiveParameter(parameter, primitiveParameters);
                    }
                }
                else
                {
                    // Any other task type reached here throws, even after earlier presenters have
                    // already been added to the collection.
                    throw new ArgumentOutOfRangeException("taskType");
                }
            }
        }

        /// <summary>   Extract all parameters from item presenter group. </summary>
        ///
        /// <exception cref="ArgumentNullException">    Thrown when <paramref name="primitiveParameters"/> are null. </exception>
        ///
        /// <param name="itemPresenterGroup">   Group of item presenters. </param>
        /// <param name="primitiveParameters">  The primitive parameters. </param>
        /// <param name="taskType">             Type of the transmission task. </param>
        /// <param name="directWriteUsageMode">     The uint32 of the direct write usage mode. </param>
        private static void ExtractAllParametersFromItemPresenterGroup(IItemPresenterGroup itemPresenterGroup, ICollection<IParameter> primitiveParameters, TaskType taskType, uint directWriteUsageMode)
        {
            if (primitiveParameters == null)
            {
                throw new ArgumentNullException("primitiveParameters");
            }

            // A menu that is absent or not a group contributes nothing instead of throwing.
            if (itemPresenterGroup == null)
            {
                return;
            }

            ExtractAllParametersFromItemPresenterCollection(itemPresenterGroup.OrderedChildPresenterGroupsAndPresenters, primitiveParameters, taskType, directWriteUsageMode);
        }
    }
}
