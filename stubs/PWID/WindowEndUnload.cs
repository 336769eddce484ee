// Stand-in for the frame application's add-in interface assembly (PWID): members the frame
// add-ins of parts 010, 016, 022, 023, 025 and 030 call beyond those in Interfaces.cs.
using System;

namespace PWID.Interfaces
{
    public partial interface IQuaneVelWindow
    {
        bool EndUnload(IAsyncResult asyncResult);
    }
}
