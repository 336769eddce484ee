/*
 * Holds the combined data of one device function: variables, process data, error and event infos,
 * menus and identification info, each handed in through a Set method. SetVariableCollection and
 * SetProcessDataCollection also register the contained parameters with the base's
 * ParameterManager. The menu-variable properties walk the current menu set on each read and
 * collect the distinct variables behind its presenters. SetVariableCollection must run before
 * CreateIdentificationInformation, and SetUserInterfaceInfo must run before any menu-variable
 * property is read, because those fields are used without a null check.
 */
namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel
{
   using System;
   using BasicComponents.BasicDeviceModel;
   using BasicComponents.BasicDeviceModel.Parameter;
   using BasicComponents.BasicDeviceModel.Presentation;
   using Parameter;
   using Presentation;

   internal class DeviceFunctionScope : DeviceModelScope, IDeviceFunctionScope
   {
      private DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation.DeviceIdentificationInfo _deviceIdentificationInfo;
      private ErrorTypeInfoCollection _errorTypeInfoCollection;
      private EventInfoCollection _eventInfoCollection;
      private DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.ProcessDataCollection _processDataCollection;
      private ProcessDataInfoMenu _processDataInfoMenu;
      private DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation.ProcessDataMenu _processDataMenu;
      private readonly ISessionInfrastructure _sessionInfrastructure;

      private UserInterfaceInfo _userInterfaceInfo;

      private VariableCollection _variableCollection;

      public DeviceFunctionScope(ISessionInfrastructure sessionInfrastructure, IDeviceModelInfrastructure deviceModelInfrastructure, string id)
         : base(deviceModelInfrastructure, id)
      {
         _sessionInfrastructure = sessionInfrastructure;
         // The error-type collection starts empty rather than null, so ErrorTypeInfos returns a
         // collection even before SetErrorTypeInfoCollection runs. The other collection fields
         // stay null until their setters are called.
         _errorTypeInfoCollection = new ErrorTypeInfoCollection();
      }

      /// <summary>
      /// Kind of setter!
      /// </summary>
      public void CreateIdentificationInformation(IDeviceIdentity deviceIdentity, IConnectionInfoCollection connectionInfoCollection)
      {
         string ddFileName = _sessionInfrastructure.DDFileName;
         string ddFileParentFolderPath = _sessionInfrastructure.DDFileParentFolderPath;

         StringType productIdVariable;
         // Requires SetVariableCollection to have run, since a null collection makes this line
         // throw NullReferenceException.
         if (_variableCollection.ContainsKey("V_ProductID"))
         {
            // If the entry exists but is not a StringType, the as-cast yields null and the info is
            // built without a product ID, with nothing logged.
            productIdVariable = _variableCollection["V_ProductID"] as StringType;

            _deviceIdentificationInfo = new DeviceIdentificationInfo(deviceIdentity, ddFileName, ddFileParentFolderPath, productIdVariable, connectionInfoCollection);
         }
         else
         {
            // Without V_ProductID the info is still created, with a null product variable, and a
            // Fatal message naming the missing variable is logged. No exception is raised.
            _deviceIdentificationInfo = new DeviceIdentificationInfo(deviceIdentity, ddFileName, ddFileParentFolderPath, null, connectionInfoCollection);

            ILoggingService loggingService = _sessionInfrastructure.InterpreterInfrastructure.LoggingService;
            string outputText = string.Format(System.Globalization.CultureInfo.InvariantCulture, Resources.VariableNotAvailable, "V_ProductID");
            loggingService.LogMessage(LoggingLevel.Fatal, loggingService.GetMetaInfo("S"), GetType().FullName, outputText, string.Empty);
         }
      }

      public void Initialize()
      {
      }

      public void SetErrorTypeInfoCollection(ErrorTypeInfoCollection errorTypeInfoCollection)
      {
         _errorTypeInfoCollection = errorTypeInfoCollection;
      }

      public void SetEventInfoCollection(EventInfoCollection eventInfoCollection)
      {
         _eventInfoCollection = eventInfoCollection;
      }

      public void SetProcessDataCollection(DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.ProcessDataCollection processDataCollection)
      {
         _processDataCollection = processDataCollection;

         // Each process data may have an input side, an output side or both. Only the non-null
         // sides are registered, so one with neither adds nothing. Each side must derive from
         // ParameterBase, or the cast throws InvalidCastException.
         foreach (DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.IProcessData processData in _processDataCollection)
         {
            if (processData.InputProcessData != null)
            {
               ParameterBase inputProcessData = (ParameterBase)processData.InputProcessData;
               ParameterManager.AddParameter(inputProcessData);
            }
            if (processData.OutputProcessData != null)
            {
               ParameterBase outputProcessData = (ParameterBase)processData.OutputProcessData;
               ParameterManager.AddParameter(outputProcessData);
            }
         }
      }

      public void SetProcessDataInfoMenu(ProcessDataInfoMenu processDataInfoMenu)
      {
         _processDataInfoMenu = processDataInfoMenu;
      }

      public void SetProcessDataMenu(DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation.ProcessDataMenu processDataMenu)
      {
         _processDataMenu = processDataMenu;
      }

      public void SetUserInterfaceInfo(UserInterfaceInfo userInterfaceInfo)
      {
         _userInterfaceInfo = userInterfaceInfo;
      }

      public void SetVariableCollection(VariableCollection variableCollection)
      {
         _variableCollection = variableCollection;

         // Every variable is registered with the parameter manager. A variable not derived from
         // ParameterBase throws InvalidCastException at the cast, which leaves the earlier
         // variables registered and the field already replaced.
         foreach (IVariable variable in _variableCollection)
         {
            ParameterBase parameter = (ParameterBase)variable;
            ParameterManager.AddParameter(parameter);
         }
      }

      /// <summary>
      /// Session Factory must set new state in case of command receipt!
      /// </summary>
      internal void SetUserRole(UserRole newUserRole)
      {
         // Only the process-data menu's access rights follow the new role. Before
         // SetProcessDataMenu has run, the change is ignored.
         if (_processDataMenu != null)
         {
            _processDataMenu.AdjustAccessRights(newUserRole);
         }
      }


      /// <summary>
      /// Each read of this and the other menu-variable properties builds a fresh collection, so the
      /// result reflects the menu set that is current at that moment.
      /// </summary>
      public IVariableCollection DiagnosisMenuVariables
      {
         get { return CreateDiagnosisVariableCollection(); }
      }

      public IErrorTypeInfoCollection ErrorTypeInfos
      {
         get { return _errorTypeInfoCollection; }
      }

      public IEventInfoCollection EventInfos
      {
         get { return _eventInfoCollection; }
      }

      public IVariableCollection IdentificationMenuVariables
      {
         get { return CreateIdentificationVariableCollection(); }
      }

      public IVariableCollection ObservationMenuVariables
      {
         get { return CreateObservationVariableCollection(); }
      }

      public IVariableCollection ParameterMenuVariables
      {
         get { return CreateParameterVariableCollection(); }
      }

      public IProcessDataInfoMenu ProcessDataInfoMenu
      {
         get { return _processDataInfoMenu; }
      }

      public IProcessDataMenu ProcessDataMenu
      {
         get { return _processDataMenu; }
      }

      public IProcessDataCollection ProcessDatas
      {
         get { return _processDataCollection; }
      }

      public IUserInterfaceInfo UserInterfaceInfo
      {
         get { return _userInterfaceInfo; }
      }

      public IVariableCollection Variables
      {
         get { return _variableCollection; }
      }

      public IDeviceIdentificationInfo DeviceIdentificationInfo
      {
         get { return _deviceIdentificationInfo; }
      }

      private IVariableCollection CreateDiagnosisVariableCollection()
      {
         var variableCollection = new VariableCollection();

         // Throws NullReferenceException if SetUserInterfaceInfo has not run. A missing diagnosis
         // menu, or one that is not a presenter group, gives an empty collection.
         IMenuSet menuSet = _userInterfaceInfo.CurrentMenuSet;
         if (menuSet.DiagnosisMenu != null)
         {
            var itemPresenterGroup = menuSet.DiagnosisMenu as IItemPresenterGroup;
            if (itemPresenterGroup != null)
            {
               FillPresenterVariables(itemPresenterGroup.OrderedChildPresenterGroupsAndPresenters, variableCollection);
            }
         }
         return variableCollection;
      }

      private IVariableCollection CreateIdentificationVariableCollection()
      {
         var variableCollection = new VariableCollection();

         // Same walk as the diagnosis version, over the identification menu.
         IMenuSet menuSet = _userInterfaceInfo.CurrentMenuSet;
         if (menuSet.IdentificationMenu != null)
         {
            var itemPresenterGroup = menuSet.IdentificationMenu as IItemPresenterGroup;
            if (itemPresenterGroup != null)
            {
               FillPresenterVariables(itemPresenterGroup.OrderedChildPresenterGroupsAndPresenters, variableCollection);
            }
         }
         return variableCollection;
      }

      private IVariableCollection CreateObservationVariableCollection()
      {
         var variableCollection = new VariableCollection();

         // Same walk as the diagnosis version, over the observation menu.
         IMenuSet menuSet = _userInterfaceInfo.CurrentMenuSet;
         if (menuSet.ObservationMenu != null)
         {
            var itemPresenterGroup = menuSet.ObservationMenu as IItemPresenterGroup;
            if (itemPresenterGroup != null)
            {
               FillPresenterVariables(itemPresenterGroup.OrderedChildPresenterGroupsAndPresenters, variableCollection);
            }
         }
         return variableCollection;
      }

      private IVariableCollection CreateParameterVariableCollection()
      {
         var variableCollection = new VariableCollection();

         // Same walk as the diagnosis version, over the parameter menu.
         IMenuSet menuSet = _userInterfaceInfo.CurrentMenuSet;
         if (menuSet.ParameterMenu != null)
         {
            var itemPresenterGroup = menuSet.ParameterMenu as IItemPresenterGroup;
            if (itemPresenterGroup != null)
            {
               FillPresenterVariables(itemPresenterGroup.OrderedChildPresenterGroupsAndPresenters, variableCollection);
            }
         }
         return variableCollection;
      }

      /// <summary>
      /// Walks the presenters recursively, depth first. Primitive and complex presenters are leaves
      /// whose variable is added, nested presenter groups are descended into, and other presenter
      /// kinds are skipped. A variable already present by Id is not added again, so two record
      /// items of the same record variable shown in one menu yield a single entry keyed by the
      /// record's Id.
      /// </summary>
      private static void FillPresenterVariables(IItemPresenterCollection itemPresenterGroup, VariableCollection variableCollection)
      {
         foreach (IItemPresenter itemPresenter in itemPresenterGroup)
         {
            if (itemPresenter is IPrimitiveItemPresenter || itemPresenter is IComplexItemPresenter)
            {
               IVariable variable = FindVariableOfPresenter(itemPresenter);
               if (variable != null && !variableCollection.ContainsKey(variable.Id))
               {
                  variableCollection.Add(variable.Id, variable);
               }
            }
            else
            {
               var childItemPresenterGroup = itemPresenter as IItemPresenterGroup;
               if (childItemPresenterGroup != null)
               {
                  FillPresenterVariables(childItemPresenterGroup.OrderedChildPresenterGroupsAndPresenters, variableCollection);
               }
            }
         }
      }

      /// <summary>
      /// Maps a presenter to the variable it shows. A direct variable is returned as it is, and a
      /// record item or array element yields its parent when that parent is a variable. Anything
      /// else returns null, which the caller skips. A presenter that is not a parameter accessor
      /// throws InvalidOperationException, and the error leaves the menu-variable property being
      /// read.
      /// </summary>
      private static IVariable FindVariableOfPresenter(IItemPresenter presenter)
      {
         var parameterAccessor = presenter as IParameterAccessor;
         if (!(presenter is IParameterAccessor))
         {
            throw new InvalidOperationException("Presenter is not a parameter accessor!");
         }

         IParameter parameter = parameterAccessor.Parameter;

         var variable = parameter as IVariable;
         if (variable != null)
         {
            return variable;
         }

         var recordItem = parameter as IRecordItem;
         if (recordItem != null)
         {
            variable = recordItem.Parent as IVariable;
            if (variable != null)
            {
               return variable;
            }
         }

         var arrayElement = parameter as IArrayElement;
         if (arrayElement != null)
         {
            variable = arrayElement.Parent as IVariable;
            if (variable != null)
            {
               return variable;
            }
         }
         return null;
      }
   }
}
