/*
 * Defines what a page uses to drive an editor control: Init binds it to infrastructure and a
 * presenter before the refresh and value calls, and Terminate releases it.
 */
using System;

using BasicComponents.BasicDeviceModel.Presentation;
using BasicComponents.BasicDeviceModel.Communication;
using DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport;

namespace DradeNia.DDInterpreter.StandardUserInterfaces.Pages
{
    internal interface IEditor
    {
        void Init(IUserInterfaceInfrastructure infrastructure, IPrimitiveItemPresenter presenter);
        void Terminate();
        void RefreshContent();
        void RefreshState(ItemState newState);
        bool Enabled { get; set; }
        bool Readonly { get; set; }
        void TrySetValue(string value);
        event EventHandler EditorTextChanged;
    }
}
