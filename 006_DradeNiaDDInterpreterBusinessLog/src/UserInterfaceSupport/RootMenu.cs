/*
 * Builds the top menu of one user interface from the menus a presentation provider offers.
 * Initialize attaches each available child menu, subscribes the state-changed handler to it and
 * creates a fresh edit mode administrator for the access-control token. Terminate undoes all of
 * this, and Rebuild runs Terminate and then Initialize. Initialize must not run twice without a
 * Terminate in between, or the children and subscriptions are added again.
 */
using System;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation;

namespace DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport
{
   /// <summary>
   /// Representation of the menu item "main menu". May also be a root menu if no block parameter is used.
   /// </summary>
   internal class RootMenu : BasicComponents.BasicDeviceModel.Presentation.ItemPresenterGroup
   {
      #region Private data

      private readonly string _accessControlToken;
      private BasicComponents.BasicDeviceModel.Presentation.IEditModeAdministration _editModeAdministration;
      private readonly IPresentationProvider _presentationProvider;
      private readonly EventHandler _stateChangedHandler;

      #endregion Private data

      #region Internal methods

      /// <summary>
      /// The base group is built from the mapped session infrastructure; the handler and token are
      /// only stored here for Initialize to use.
      /// </summary>
      internal RootMenu (ISessionInfrastructure sessionInfrastructure, IPresentationProvider presentationProvider, EventHandler stateChangedHandler, string accessControlToken) :
         base (DeviceObjectModel.InfrastructureMapper.Map (sessionInfrastructure), false)
      {
         _presentationProvider = presentationProvider;
         _stateChangedHandler = stateChangedHandler;
         _accessControlToken = accessControlToken;
      }

      /// <summary>
      /// Null before the first Initialize and after each Terminate.
      /// </summary>
      internal BasicComponents.BasicDeviceModel.Presentation.IEditModeAdministration EditModeAdministration { get { return _editModeAdministration; } }

      internal void Initialize ()
      {
         // Each menu is cast with as, so a menu that is missing or is not an item presenter group
         // arrives as null and AddChildMenu skips it. The call order sets the ordered child list:
         // identification, parameter, observation, diagnosis, process data, process data info.
         BasicComponents.BasicDeviceModel.Presentation.ItemPresenterGroup asIdentificationMenu = _presentationProvider.IdentificationMenu as BasicComponents.BasicDeviceModel.Presentation.ItemPresenterGroup;
         AddChildMenu ("_AsIdentificationMenu", asIdentificationMenu);
         BasicComponents.BasicDeviceModel.Presentation.ItemPresenterGroup asParameterMenu = _presentationProvider.ParameterMenu as BasicComponents.BasicDeviceModel.Presentation.ItemPresenterGroup;
         AddChildMenu ("_AsParameterMenu", asParameterMenu);
         BasicComponents.BasicDeviceModel.Presentation.ItemPresenterGroup asObservationMenu = _presentationProvider.ObservationMenu as BasicComponents.BasicDeviceModel.Presentation.ItemPresenterGroup;
         AddChildMenu ("_AsObservationMenu", asObservationMenu);
         BasicComponents.BasicDeviceModel.Presentation.ItemPresenterGroup asDiagnosisMenu = _presentationProvider.DiagnosisMenu as BasicComponents.BasicDeviceModel.Presentation.ItemPresenterGroup;
         AddChildMenu ("_AsDiagnosisMenu", asDiagnosisMenu);
         BasicComponents.BasicDeviceModel.Presentation.ItemPresenterGroup asProcessDataMenu = _presentationProvider.ProcessDataMenu as BasicComponents.BasicDeviceModel.Presentation.ItemPresenterGroup;
         // The two process-data menus are keyed by their Id alone, while the other four get a
         // suffix appended to their Id.
         AddChildMenu (String.Empty, asProcessDataMenu);
         BasicComponents.BasicDeviceModel.Presentation.ItemPresenterGroup asProcessDataInfoMenu = _presentationProvider.ProcessDataInfoMenu as BasicComponents.BasicDeviceModel.Presentation.ItemPresenterGroup;
         AddChildMenu (String.Empty, asProcessDataInfoMenu);

         // We have to create an edit mode administration object each time we are going to show the UI
         _editModeAdministration = CreateEditModeAdministrator (_accessControlToken);
      }

      internal void Rebuild ()
      {
         // Terminate must come first: it drops the old edit mode administrator and empties both
         // child collections, so Initialize starts from an empty group instead of adding every
         // child and subscription a second time.
         Terminate ();
         Initialize ();
      }

      internal void Terminate ()
      {
         // The edit mode administration object may be still alive, so we have to perform a very special clean up
         DestroyEditModeAdministrator ();

         // From now on, the instance of the edit mode administration presenter is considered as dead
         _editModeAdministration = null;

         // Unregister event handlers
         foreach (BasicComponents.BasicDeviceModel.Presentation.ItemPresenterGroup childCategory in ChildPresenterGroupsInternal)
         {
            // Handlers are removed before the collections are cleared, because after clearing this
            // loop would have nothing to enumerate.
            childCategory.StateChanged -= _stateChangedHandler;
         }

         // Clear collections
         ChildPresenterGroupsInternal.Clear ();
         OrderedChildPresenterGroupsAndPresentersInternal.Clear ();
      }

      #endregion Internal methods

      #region Private methods

      private void AddChildMenu (string keySuffix, BasicComponents.BasicDeviceModel.Presentation.ItemPresenterGroup childMenu)
      {
         if (childMenu != null)
         {
            // The key is the child's Id plus the suffix; for example, a child with Id "P" added
            // with suffix "_AsParameterMenu" is stored under "P_AsParameterMenu".
            ChildPresenterGroupsInternal.Add (childMenu.Id + keySuffix, childMenu);
            OrderedChildPresenterGroupsAndPresentersInternal.Add (childMenu);
            childMenu.StateChanged += _stateChangedHandler;
         }
      }

      #endregion Private methods
   }
}
