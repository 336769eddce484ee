/*
 * Builds the block-parameter objects that a user interface presents for one device. The
 * constructor rejects a null device and records the session, function, scope and application mode.
 * InitBlocksParameters then creates the root menu and, unless the device is terminated, the
 * identification, parameter, process-data, observation, condition and diagnostic objects in
 * dependency order. Which of these objects are published through the Current…BlockParam properties
 * depends on whether the device has a process and on the user-interface function; only
 * MainOperation publishes the full set. Hierarchy completion runs last, and only for views that
 * ended up published.
 */
using System;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Monitoring;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.ProcessDataInfo;
using DradeNia.DDInterpreter.BusinessLogic.ProfileSupport;
using DradeNia.DDInterpreter.BusinessLogic.StorageSupport;
using DradeNia.DDInterpreter.BusinessLogic.XmlSupport;
using DradeNia.DDInterpreter.Constants;
using BusinessLogicUtility = DradeNia.DDInterpreter.BusinessLogic.Utility.Utility;

namespace DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport
{
   internal partial class PresentationProvider : IPresentationProvider
   {
      #region block parameters

      private DeviceCondition _deviceCondition;
      private DeviceIdentification _deviceIdentification;
      private DeviceObservation _deviceObservation;
      private DeviceParameters _deviceParameters;
      private DeviceProcessDataInfo _deviceProcessDataInfo;
      private readonly IDevice _device;
      private DeviceVariants _deviceVariants;
      private DiagnosticArea _diagnosticArea;
      private ObservationArea _observationArea;
      private ParameterArea _parameterArea;
      private ProcessDataArea _processDataArea;

      #endregion block parameters

      #region private data

      private RootMenu _rootMenu;
      private readonly UserInterfaceFunction _userInterfaceFunction;

      #endregion private data

      #region internal methods

      internal PresentationProvider (ISessionInfrastructure sessionInfrastructure, UserInterfaceFunction userInterfaceFunction, UserInterfaceScope userInterfaceSourceScope, IDevice device)
      {
         if (device == null)
         {
            throw new ArgumentNullException ("device");
         }

         SessionInfrastructure = sessionInfrastructure;
         _userInterfaceFunction = userInterfaceFunction;
         SourceScope = userInterfaceSourceScope;
         _device = device;
         // ApplicationMode must be set before InitBlocksParameters, which passes it to the
         // identification, process-data and diagnostic objects.
         ApplicationMode = _device.GetApplicationMode ();
         InitBlocksParameters ();
      }

      #endregion internal methods

      #region private methods

      private void InitBlocksParameters ()
      {
         _rootMenu = new RootMenu (SessionInfrastructure, this, OnStateChanged, String.Empty);

         DeviceObjectModel.Monitoring.Process process = _device.Process;
         // Without a process, every process-related property is cleared. With one, the variable,
         // request and response block parameters come from the process, and process-data-in is the
         // process's own block parameter, which MainOperation replaces below with the
         // ProcessDataArea.
         if (process == null)
         {
            CurrentProcessVariableBlockParam = null;
            CurrentProcessVariableRequestBlockParam = null;
            CurrentProcessVariableResponseBlockParam = null;
            CurrentProcessDataInBlockParam = null;
         }
         else
         {
            CurrentProcessVariableBlockParam = process.SelectCurrentProcessVariableBlockParam ();
            CurrentProcessVariableRequestBlockParam = process.SelectCurrentProcessVariableRequestBlockParam ();
            CurrentProcessVariableResponseBlockParam = process.SelectCurrentProcessVariableResponseBlockParam ();
            CurrentProcessDataInBlockParam = process.ProcessDataInBlockParam;
         }

         // On a terminated device every block parameter is cleared, including those just taken
         // from the process, and none of the info properties or area objects below are created.
         if (_device.IsTerminated)
         {
            CurrentObservationBlockParam = null;
            CurrentParameterBlockParam = null;
            CurrentDiagnosisBlockParam = null;
            CurrentIdentificationBlockParam = null;
            CurrentProcessDataInBlockParam = null;
            CurrentProcessVariableBlockParam = null;
            CurrentProcessDataOutBlockParam = null;
            CurrentProcessVariableRequestBlockParam = null;
            CurrentProcessVariableResponseBlockParam = null;
         }
         else
         {
            CurrentDeviceIdentificationInfo = _device.GetDeviceIdentificationInfo ();
            CurrentFactoryAreaLocksInfo = _device.GetFactoryAreaLocksInfo ();

            CurrentDeviceConditionInfo = _device.GetDeviceConditionInfo ();

            _deviceIdentification = new DeviceIdentification (SessionInfrastructure, _device, ApplicationMode);
            _deviceVariants = _deviceIdentification.DeviceVariants;
            CurrentDeviceVariantInfo = _deviceVariants.CurrentDeviceVariantInfo;
            // The lock-state and function-lock infos are the ones linked to whichever variant
            // DeviceVariants reports as current when this runs.
            CurrentDeviceVariantLockStatesInfo = CurrentDeviceVariantInfo.LinkedDeviceVariantLockStatesInfo;
            CurrentDeviceFunctionLocksInfo = CurrentDeviceVariantInfo.LinkedDeviceFunctionLocksInfo;

            // DeviceParameters, DeviceObservation and DeviceCondition are shared inputs.
            // Parameters feed the process-data and parameter areas, observation feeds the
            // observation and parameter areas and CompleteObservation, and condition feeds the
            // parameter and diagnostic areas, so each must exist before the objects that use it.
            _deviceParameters = new DeviceParameters (SessionInfrastructure, _device);

            _processDataArea = new ProcessDataArea (SessionInfrastructure, _device, _deviceParameters, ApplicationMode);

            _deviceObservation = new DeviceObservation (SessionInfrastructure, _device);
            _observationArea = new ObservationArea (SessionInfrastructure, _device, _deviceObservation);

            _processDataArea.CompleteObservation (_deviceObservation);

            _deviceCondition = new DeviceCondition (SessionInfrastructure, _device);

            _parameterArea = new ParameterArea (SessionInfrastructure, _device, _deviceParameters, _deviceObservation, _deviceCondition);

            _diagnosticArea = new DiagnosticArea (SessionInfrastructure, _device, _deviceCondition, ApplicationMode);

            // Only MainOperation assigns block parameters here. ParameterManager and any other
            // function keep the values set before the switch. For example, a Diagnosis provider on
            // a device with a process keeps the process's own block parameters and gets no
            // parameter, observation, diagnosis or identification block parameter.
            switch (_userInterfaceFunction)
            {
               case UserInterfaceFunction.ParameterManager:

                  // nothing to come here because for these function no UserInterfaceManager will be created at all
                  break;


               case UserInterfaceFunction.MainOperation:
                  CurrentObservationBlockParam = _observationArea;
                  CurrentParameterBlockParam = _parameterArea;
                  CurrentDiagnosisBlockParam = _diagnosticArea;
                  CurrentIdentificationBlockParam = _deviceIdentification;
                  // Each process-related value is re-evaluated against the process captured above,
                  // so a device without a process gets null for all five.
                  CurrentProcessDataInBlockParam = process != null ? _processDataArea : null;
                  CurrentProcessVariableBlockParam = process != null ? process.SelectCurrentProcessVariableBlockParam () : null;
                  CurrentProcessDataOutBlockParam = process != null ? process.ProcessDataOutBlockParam : null;
                  CurrentProcessVariableRequestBlockParam = process != null ? process.SelectCurrentProcessVariableRequestBlockParam () : null;
                  CurrentProcessVariableResponseBlockParam = process != null ? process.SelectCurrentProcessVariableResponseBlockParam () : null;
                  break;
            }

            // In this method a parameter block parameter is assigned only in the MainOperation
            // branch, so only then is the parameter hierarchy completed.
            if (CurrentParameterBlockParam != null)
            {
               _deviceParameters.CompleteHierarchy (_parameterArea, null, null);
            }

            // This can also be true outside MainOperation, because process-data-in may still hold
            // the process's own block parameter from before the switch; the ProcessDataArea
            // hierarchy is then completed although that area is not what is published.
            if (CurrentProcessDataInBlockParam != null)
            {
               _processDataArea.CompleteHierarchy ();
            }
         }
      }

      /// <summary>
      /// This event handler is called each time a state has changed in one of the menu trees
      /// </summary>
      /// <param name="sender"> </param>
      /// <param name="e"> </param>
      private void OnStateChanged (object sender, EventArgs e) {}

      #endregion private methods

   }
}
