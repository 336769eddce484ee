using System.Runtime.InteropServices;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel
{
    [ComVisible(true)]
    [Guid("CDDB76A6-CCB7-4176-ADFE-8A298E0BE6DC")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDeviceFunctionScope
    {
        #region Properties

        /// <summary>
        /// Gets the variables.
        /// </summary>
        /// <value>The variables.</value>
        IVariableCollection Variables { [PreserveSig]get; }

        /// <summary>
        /// Gets the process datas.
        /// </summary>
        /// <value>The process datas.</value>
        IProcessDataCollection ProcessDatas { [PreserveSig]get; }

        /// <summary>
        /// Gets the user interface info.
        /// </summary>
        /// <value>The user interface info.</value>
        IUserInterfaceInfo UserInterfaceInfo { [PreserveSig]get; }

        /// <summary>
        /// Gets the device identification info.
        /// </summary>
        /// <value>The device identification info.</value>
        IDeviceIdentificationInfo DeviceIdentificationInfo { [PreserveSig]get; }

        /// <summary>
        /// Gets the process data menu.
        /// </summary>
        /// <value>The process data menu.</value>
        IProcessDataMenu ProcessDataMenu { [PreserveSig]get; }
      
        /// <summary>
        /// Gets the process data info menu.
        /// </summary>
        /// <value>The process data info menu.</value>
        IProcessDataInfoMenu ProcessDataInfoMenu { [PreserveSig]get; }

        /// <summary>
        /// Gets the event infos.
        /// </summary>
        /// <value>The event infos.</value>
        IEventInfoCollection EventInfos { get; }

        /// <summary>
        /// Variables that appear in the identification menu of the device description.
        /// </summary>
        IVariableCollection IdentificationMenuVariables {[PreserveSig] get;}
      
        /// <summary>
        /// Variables that appear in the parameter menu. They are kept apart from Variables, which
        /// holds all variables of the scope.
        /// </summary>
        IVariableCollection ParameterMenuVariables  { [PreserveSig]get;}

        /// <summary>
        /// Variables that appear in the observation menu.
        /// </summary>
        IVariableCollection ObservationMenuVariables { [PreserveSig]get;}

        /// <summary>
        /// Variables that appear in the diagnosis menu.
        /// </summary>
        IVariableCollection DiagnosisMenuVariables { [PreserveSig]get;}

        /// <summary>
        /// Error type infos declared for this scope. EventInfos, just above, is the only member of
        /// the scope that lacks PreserveSig, so its COM failures come back as HRESULTs.
        /// </summary>
        IErrorTypeInfoCollection ErrorTypeInfos { [PreserveSig]get;}
        #endregion
    }
}
