/*
 * Applies fixed layout choices to the managed user interface and then rebuilds it. The constructor
 * caches the interpreter scenario and the user interface function, and these two values drive
 * every later choice. CustomizeAndRebuildUserInterface calls Run on the layout customization if
 * one exists, then calls Rebuild and reports a configuration status change. Run first decides
 * which areas are present, then customizes only those areas. The explicit Customize methods apply
 * the same area settings directly to a single area.
 */
using DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport;

namespace DradeNia.DDInterpreter.StandardUserInterfaces
{
    internal class UserInterfaceCustomizer : IUserInterfaceCustomizer
    {
        private readonly UserInterfaceFunction _function;
        private readonly IUserInterfaceInfrastructure _infrastructure;
        private readonly InterpreterScenario _scenario;

        private ILayoutCustomization _userInterface;

        private readonly IUserInterfaceManager _userInterfaceManager;

        #region Interface IUserInterfaceCustomizer

        void IUserInterfaceCustomizer.CustomizeActionArea(IActionAreaCustomization actionAreaToCustomize)
        {
            // A null area is ignored rather than passed to the private method, which would
            // dereference it.
            if (actionAreaToCustomize != null)
            {
                CustomizeActionArea(actionAreaToCustomize);
            }
        }

        void IUserInterfaceCustomizer.CustomizeAndRebuildUserInterface()
        {
            // Any exception from customizing, rebuilding or notifying is logged under this type's
            // full name and not rethrown, so a failure leaves the interface in whatever state it
            // had reached.
            try
            {
                ILayoutCustomization customizer = _userInterfaceManager.ManagedUserInterface.LayoutCustomization;

                if (customizer != null)
                {
                    Run(customizer);
                }

                // Rebuild runs even when there is no layout customization.
                _userInterfaceManager.ManagedUserInterface.Rebuild();

                if (_userInterfaceManager.ManagedUserInterface.Notification != null)
                {
                    // Notification is optional; when present, it is told the configuration
                    // changed, with null as the second argument.
                    _userInterfaceManager.ManagedUserInterface.Notification.OnStatusChanged(StatusChangeKind.Configuration, null);
                }
            }
            catch (System.Exception ex)
            {
                _infrastructure.LoggingService.LogException(ex, GetType().FullName);
            }
        }

        void IUserInterfaceCustomizer.CustomizeStatusbar(IStatusBarCustomization statusBarToCustomize)
        {
            if (statusBarToCustomize != null)
            {
                CustomizeStatusbar(statusBarToCustomize);
            }
        }

        void IUserInterfaceCustomizer.CustomizeToolbar(IToolBarCustomization toolBarToCustomize)
        {
            if (toolBarToCustomize != null)
            {
                CustomizeToolbar(toolBarToCustomize);
            }
        }

        #endregion Interface IUserInterfaceCustomizer

        internal UserInterfaceCustomizer(IUserInterfaceInfrastructure infrastructure, IUserInterfaceManager userInterfaceManager)
        {
            _infrastructure = infrastructure;
            // Scenario and function are read once here, so the infrastructure's settings must
            // already be set, and later changes to them are not seen.
            _scenario = _infrastructure.Settings.InterpreterScenario;
            _userInterfaceManager = userInterfaceManager;
            _function = _userInterfaceManager.UserInterfaceFunction;
        }

        //customize sections of the user interface, executed by method Run

        private void CustomizeActionArea(IActionAreaCustomization actionAreaToCustomize)
        {
            // Run reaches this only if ActionAreaPresent is true. GeneralCustomization sets that
            // flag to false in every case except DataSetComparison, where the flag is left as it
            // was.
            actionAreaToCustomize.CloseButtonCustomization = ButtonCustomization.Hidden;
        }

        private void CustomizeIdentificationArea(IIdentificationAreaCustomization identificationAreaToCustomize)
        {
            // Animation starts off and is turned on only for the EventMonitor function.
            identificationAreaToCustomize.OfferAnimationEffect = false;

            switch (_function)
            {
                case UserInterfaceFunction.EventMonitor:
                    identificationAreaToCustomize.OfferAnimationEffect = true;
                    break;
            }
        }

        private void CustomizeStatusbar(IStatusBarCustomization statusbarToCustomize)
        {
            // Under the FieldService scenario GeneralCustomization sets StatusBarPresent to false,
            // so Run does not reach this.
            statusbarToCustomize.ConnectionStateCustomization = StatusCustomization.Hidden;
            statusbarToCustomize.CommunicationInProgressCustomization = StatusCustomization.Hidden;
            statusbarToCustomize.CurrentDataSourceAndTargetCustomization = StatusCustomization.Hidden;
            statusbarToCustomize.CurrentSummarizedItemStateCustomization = StatusCustomization.Hidden;
            statusbarToCustomize.CurrentProcessDataStateCustomization = StatusCustomization.Hidden;
            statusbarToCustomize.CurrentEventsStateCustomization = StatusCustomization.Hidden;
            statusbarToCustomize.ProgressIndicatorAndCancelCustomization = StatusCustomization.Hidden;
        }

        private void CustomizeToolbar(IToolBarCustomization toolbarToCustomize)
        {
            // Of the toolbar buttons set here, only load and save of interpreter data sets stay
            // shown; all the rest are hidden.
            toolbarToCustomize.ToggleNavigationAreaButtonCustomization = ButtonCustomization.Hidden;
            toolbarToCustomize.ToggleIdentificationAreaButtonCustomization = ButtonCustomization.Hidden;
            toolbarToCustomize.ToggleMinMaxColumnButtonCustomization = ButtonCustomization.Hidden;

            toolbarToCustomize.LoadInterpreterDataSetButtonCustomization = ButtonCustomization.Shown;
            toolbarToCustomize.SaveInterpreterDataSetButtonCustomization = ButtonCustomization.Shown;

            toolbarToCustomize.ImportInterpreterDataSetButtonCustomization = ButtonCustomization.Hidden;
            toolbarToCustomize.ExportInterpreterDataSetButtonCustomization = ButtonCustomization.Hidden;

            toolbarToCustomize.UploadButtonCustomization = ButtonCustomization.Hidden;
            toolbarToCustomize.DownloadButtonCustomization = ButtonCustomization.Hidden;

            toolbarToCustomize.CyclicDynamicVariableReadingButtonCustomization = ButtonCustomization.Hidden;
            toolbarToCustomize.CyclicProcessDataReadingButtonCustomization = ButtonCustomization.Hidden;

            toolbarToCustomize.DeviceReplicationLoadRequestCustomization = ButtonCustomization.Hidden;
            toolbarToCustomize.DownloadDifferencesCustomization = ButtonCustomization.Hidden;

            toolbarToCustomize.ToggleDeviceValueColumnCustomization = ButtonCustomization.Hidden;

            toolbarToCustomize.StartStopEventMonitorButtonCustomization = ButtonCustomization.Hidden;

            toolbarToCustomize.ClearEventHistoryButtonCustomization = ButtonCustomization.Hidden;
            toolbarToCustomize.SaveEventHistoryButtonCustomization = ButtonCustomization.Hidden;
        }

        //general customization of the user interface

        private void GeneralCustomization()
        {
            // For DataSetComparison the presence flags keep the values the layout supplied, and
            // Run still customizes whichever areas those flags enable.
            if (_function == UserInterfaceFunction.DataSetComparison)
            {
                return;
            }

            _userInterface.IdentificationAreaPresent = true;
            _userInterface.ToolBarPresent = true;
            _userInterface.StatusBarPresent = true;
            _userInterface.ActionAreaPresent = false;
            _userInterface.NavigationAreaPresent = true;

            // Example: in FieldService the status bar is switched off after being set on above, so
            // Run skips status bar customization; other scenarios keep all five flags as set
            // above.
            switch (_scenario)
            {
                case InterpreterScenario.FieldService:

                    _userInterface.StatusBarPresent = false;

                    break;
            }
        }

        //customizer run

        private void Run(ILayoutCustomization userInterface)
        {
            _userInterface = userInterface;
            // General customization is bracketed by its Begin and End calls and finishes before
            // detail customization begins; the presence flags settled there decide which areas the
            // detail phase touches.
            _userInterface.BeginGeneralCustomization();

            GeneralCustomization();

            _userInterface.EndGeneralCustomization();
            _userInterface.BeginDetailCustomization();

            // Each area is customized only when it is marked present and the layout exposes a
            // customization object for it.
            if (_userInterface.IdentificationAreaPresent && _userInterface.IdentificationAreaCustomization != null)
            {
                CustomizeIdentificationArea(_userInterface.IdentificationAreaCustomization);
            }

            if (_userInterface.ToolBarPresent && _userInterface.ToolBarCustomization != null)
            {
                CustomizeToolbar(_userInterface.ToolBarCustomization);
            }

            if (_userInterface.StatusBarPresent && _userInterface.StatusBarCustomization != null)
            {
                CustomizeStatusbar(_userInterface.StatusBarCustomization);
            }

            if (_userInterface.ActionAreaPresent && _userInterface.ActionAreaCustomization != null)
            {
                CustomizeActionArea(_userInterface.ActionAreaCustomization);
            }

            _userInterface.EndDetailCustomization();
        }
    }
}
