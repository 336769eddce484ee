// Stand-in for the frame application's add-in interfaces (PWID): what an offered update tells
// the frame, as the update manager (028) fills it.
using PWID.Enumerations;

namespace PWID.Interfaces
{
    public partial interface IQuaneVelUpdateInfo
    {
        QuaneVelEnumUpdateInfoType UpdateInfoType { get; }
        string TypeId { get; }
        string Name { get; }
        QuaneVelEnumUpdateInfoInstallState InstallState { get; }
        QuaneVelEnumUpdateInfoDownloadState DownloadState { get; }
        float DownloadProgress { get; }
    }
}
