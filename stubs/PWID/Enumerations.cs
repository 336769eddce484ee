// Stand-in for the frame application's add-in interface assembly (PWID): its enumerations,
// with the members the add-ins use. Message types and returns keep the Win32 MB_/ID values.
namespace PWID.Enumerations
{
    public enum QuaneVelEnumAddinTyp { ATBase = 0, ATCatalogue = 1, ATProject = 2, ATService = 3 }

    public enum QuaneVelEnumObjectTyp { OT_ROOT = 0, ADDIN = 1, IQuaneVelControl = 2, PROJECTNODE = 3, CATALOGUENODE = 4, CLIPBOARDNODE = 5 }

    public enum QuaneVelEnumMenuTyp { MTFile = 0, MTEdit = 1, MTView = 2, MTDevice = 3, MTExtras = 4, MTHelp = 5, MTContext = 6, FDIDeviceCatalogue = 7 }

    public enum QuaneVelEnumUserinterfaceType { Undefined = 0, AUTWindow = 1, AUTModalDialog = 2, ADDINABOUT = 3, ADDINOPTIONS = 4, UpdateManagerGuiSelect = 5, WPF = 6 }

    public enum QuaneVelEnumWindowDisplayTyp { Docked = 0, Modal = 1, Floating = 2 }

    [System.Flags]
    public enum QuaneVelEnumMessageTypes
    {
        MB_OK = 0x0, OKCANCEL = 0x1, ABORTRETRYIGNORE = 0x2, YESNOCANCEL = 0x3, YESNO = 0x4, RETRYCANCEL = 0x5,
        ICONHAND = 0x10, ICONQUESTION = 0x20, ICONWARNING = 0x30, ICONASTERISK = 0x40, MB_ICONINFORMATION = 0x40,
        DEFBUTTON2 = 0x100, DEFBUTTON3 = 0x200,
        DEFAULT_DESKTOP_ONLY = 0x20000, RIGHT = 0x80000, RTL_READING = 0x100000, SERVICE_NOTIFICATION = 0x200000,
        OkIcnFalIcn = 0x10
    }

    public enum QuaneVelEnumMessageReturn { OK = 1, CANCEL = 2, ABORT = 3, RETRY = 4, IGNORE = 5, YES = 6, NO = 7 }

    public enum QuaneVelEnumSaveMode { OK = 0, OKCancel = 1, NoSave = 2 }

    public enum QuaneVelEnumErrorMode { Verbose = 0, Silent = 1 }

    public enum QuaneVelEnumNodeOnlineState { OFFLINE = 0, OFFLINE_ADDRESS = 1, OFFLINE_CHECKSUM = 2, ONLINE_COMM_OK = 3, ONLINE_COMM_DEGRADED = 4 }

    public enum QuaneVelEnumUserRole { OperatorRole = 0, ServiceRole = 1, SpecialistRole = 2, FitterRole = 3, EngineerRole = 4, ExpertRole = 5 }

    public enum QuaneVelEnumProjectNodeTyp { RootNodeTyp = 0, DeviceNodeTyp = 1, FdtChannel = 2, BusesLogicalNodeTyp = 3 }

    public enum QuaneVelEnumDeviceUseCase { ParameterUseCase = 0, DiagnosisUseCase = 1 }

    public enum QuaneVelEnumDebugTyp { INFO = 0, ERROR = 1, DIAGNOSIS = 2 }

    public enum QuaneVelEnumProjectNodeDiagnosisState
    {
        Unknown = 0, OK, NOK, FUNC, PARAM, OFSP, NotSupported, CommunicationError, Error, OutOfSpecification,
        TransmissionError, UnknownValue, FunctionalTest, OffSpecification, Maintenance,
        Active, Passive, CheckFunction, Failure, MaintenanceRequired
    }

    public enum QuaneVelEnumUpdateInfoType { UNDEFINED = 0, None = 1, Device = 2 }

    public enum QuaneVelEnumUpdateInfoDownloadState { UNDEFINED = 0, DOWNLOADING = 1, PAUSED = 2, DOWNLOADED = 3 }

    public enum QuaneVelEnumUpdateInfoInstallState { UNDEFINED = 0, NOTSINSTALLED = 1, OLDERVERSION = 2, EQUALVERSION = 3, NEWERVERSION = 4 }
}
