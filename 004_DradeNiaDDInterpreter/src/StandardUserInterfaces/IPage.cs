using System;
using BasicComponents.BasicDeviceModel.Presentation;
using DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport;

namespace DradeNia.DDInterpreter.StandardUserInterfaces
{
    /// <summary>
    /// Interface used by internal user interface to manage pages of the internal page control.
    /// </summary>
    public interface IPage
    {
        /// <summary>
        /// Is raised if the <see cref="State"/> has been changed by the page.
        /// </summary>
        event EventHandler StateChanged;

        /// <summary>
        /// Accessor to the current page state.
        /// </summary>
        ItemState State { get; }

        /// <summary>
        /// Id of the data provider the page is connected with.
        /// </summary>
        string Id { get; }
        /// <summary>
        /// Caption of the corresponding select button / page tab.
        /// </summary>
        string CaptionTxt { get; }

        /// <summary>
        /// The user interface function.
        /// </summary>
        UserInterfaceFunction Function { get; }

        /// <summary>
        /// Causes the page to reinitialize and requests new data from the added
        /// value providers.
        /// </summary>
        void Rebuild();
    }
}
