/*
 * Menu item that only carries a raw record-item or variable reference from an IODD 1.0.1 menu
 * definition, with flags telling which reference is set.
 */
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation;
using DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Factory.Instantiators
{
    /// <summary>
    /// Helper class for instantiating <see cref="StdMenu"/> elements into a real <see cref="Menu"/>.
    /// </summary>
    public class InstantiationDummyMenuItem_IODD_1_0_1 : IMenuItem
    {
        #region properties
        /// <summary>
        /// Both flags are plain null checks on the properties below, so they are independent:
        /// setting both references makes both true, and setting neither makes both false.
        /// </summary>
        internal bool IsUIRecordItemRefT { get { return this.UIRecordItemRefT != null; } }

        internal bool IsUIVariableRefT { get { return this.UIVariableRefT != null; } }

        internal UIRecordItemRefT UIRecordItemRefT { get; set; }

        internal UIVariableRefT UIVariableRefT { get; set; }
        #endregion
    }
}
