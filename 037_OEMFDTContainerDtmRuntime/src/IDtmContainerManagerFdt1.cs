/*
 * Declares a manager that starts and loads DTM containers and looks them up by Guid system tag.
 * LoadDtmAndExecute passes the loaded container to an action, or to a function whose value comes
 * back wrapped in a FuncResult. TryGetDtmAndExecute also takes an optional alternative action that
 * has no argument.
 */
using OEMFDTContainer.DtmRuntime.Data;
using OEMFDTContainer.Runtime;
using System;

namespace OEMFDTContainer.DtmRuntime
{
	public interface IDtmContainerManagerFdt1 : IDtmContainerManagerBase, IDtmContainerManagerFdt1Extra
	{
		IDtmRuntimeListItem GetDtmListItem(Guid dtmSystemTag);

		Guid StartNewDtm(IDtmData data, IDtmContainerFdt1 dtmContainerFdt1);

		Guid StartNewDtm(IDtmData data, IDtmContainerFdt1 dtmContainerFdt1, DTMStateMachineEnum dtmState, FDTVersion fdtVersion);

		IDtmContainerFdt1 LoadDtm(Guid dtmSystemTag, DTMStateMachineEnum dtmState, FDTVersion fdtVersion);

		void LoadDtmAndExecute(Guid dtmSystemTag, Action<IDtmContainerFdt1> action);

		FuncResult<TResult> LoadDtmAndExecute<TResult>(Guid dtmSystemTag, Func<IDtmContainerFdt1, TResult> function);

		void TryGetDtmAndExecute(Guid dtmSystemTag, Action<IDtmContainerFdt1> action, Action actionAlt = null);

		void PostponeDtmCollection();
	}
}
