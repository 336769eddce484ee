using System.Runtime.InteropServices;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation;

namespace DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport
{
    /// <summary>
    /// This interface provides methods to access the information that is presented by the graphical
    /// user interface.
    /// </summary>
    [ComVisible(true)]
    [Guid("E98AA797-BD81-4242-9073-8AB839370AF6")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IPresentationProvider
    {
        /// <summary>
        /// Gets the identification info object that contains data to display in the corresponding control (<see cref="IdentificationControl"/>).
        /// </summary>
        /// <remarks>
        /// - This object is created new at any time when the identification control is initialized
        /// - if <see cref="OnIdentificationInfoChanged()"/> is called the control is re-initialized
        /// </remarks>
        IDeviceIdentificationInfo DeviceIdentificationInfo { get; }

        /// <summary>
        /// Gets the identification menu object.
        /// </summary>
        IMenu IdentificationMenu { get; }

        /// <summary>
        /// Gets the parameter menu object.
        /// </summary>
        IMenu ParameterMenu { get; }

        /// <summary>
        /// Gets the observation menu object.
        /// </summary>
        IMenu ObservationMenu { get; }

        /// <summary>
        /// Gets the diagnosis menu object.
        /// </summary>
        IMenu DiagnosisMenu { get; }

        /// <summary>
        /// Gets the process data menu object.
        /// </summary>
        IProcessDataMenu ProcessDataMenu { get; }

        /// <summary>
        /// Gets the process data info menu object.
        /// </summary>
        IProcessDataInfoMenu ProcessDataInfoMenu { get; }

        /// <summary>
        /// Gets the events menu object.
        /// </summary>
        IEventMenu EventMenu { get; }

        /// <summary>
        /// Gets the info menu object.
        /// </summary>
        IAboutInfoMenu AboutInfoMenu { get;}
    }
}
