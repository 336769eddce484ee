/*
 * Maps item states before a tree row uses them. The base StateMapper returns its input unchanged.
 * StateCompressor folds Unselected, Selected, Focused, BlockRead, BlockWrite and
 * ParamUploadStateSynchronousMode into Unselected, keeps Disabled, and throws for any other value.
 */
namespace DradeNia.DDInterpreter.StandardUserInterfaces.Pages
{

    internal abstract class StateMapper
    {

        /// <summary>
        /// Identity mapping; a row given this mapper reports presenter states exactly as they
        /// arrive.
        /// </summary>
        internal virtual BasicComponents.BasicDeviceModel.Presentation.ItemState State(BasicComponents.BasicDeviceModel.Presentation.ItemState state)
        {
            return state;
        }
    }

    internal class StateCompressor : StateMapper
    {

        internal override BasicComponents.BasicDeviceModel.Presentation.ItemState State(BasicComponents.BasicDeviceModel.Presentation.ItemState state)
        {
            switch (state)
            {
                case BasicComponents.BasicDeviceModel.Presentation.ItemState.Unselected:
                case BasicComponents.BasicDeviceModel.Presentation.ItemState.Selected:
                case BasicComponents.BasicDeviceModel.Presentation.ItemState.Focused:
                case BasicComponents.BasicDeviceModel.Presentation.ItemState.BlockRead:
                case BasicComponents.BasicDeviceModel.Presentation.ItemState.BlockWrite:
                case BasicComponents.BasicDeviceModel.Presentation.ItemState.ParamUploadStateSynchronousMode:
                    return BasicComponents.BasicDeviceModel.Presentation.ItemState.Unselected;

                case BasicComponents.BasicDeviceModel.Presentation.ItemState.Disabled:
                    return BasicComponents.BasicDeviceModel.Presentation.ItemState.Disabled;

                default:
                    // Any value not listed above fails here, for example an integer cast to
                    // ItemState; the TreeListRow.State getter does not catch this.
                    throw new System.ArgumentOutOfRangeException("state");
            }
        }
    }
}
