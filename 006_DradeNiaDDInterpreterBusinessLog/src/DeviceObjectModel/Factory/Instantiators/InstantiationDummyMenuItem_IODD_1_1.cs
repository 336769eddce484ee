/*
 * Placeholder menu item that carries a record item reference, a variable reference, or both from
 * the IODD 1.1 UI model. Each Is property reports whether its reference is non-null.
 */
using DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_1;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Factory.Instantiators
{
    public class InstantiationDummyMenuItem_IODD_1_1 : IMenuItem
    {
        internal bool IsUIRecordItemRefT
        {
            get { return UIRecordItemRefT != null; }
        }

        internal bool IsUIVariableRefT
        {
            get { return UIVariableRefT != null; }
        }

        internal UIRecordItemRefT UIRecordItemRefT { get; set; }

        internal UIVariableRefT UIVariableRefT { get; set; }
    }
}
