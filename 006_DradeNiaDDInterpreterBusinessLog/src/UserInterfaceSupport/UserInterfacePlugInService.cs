/*
 * Admits and tracks the user interfaces attached to one session. Init must run first: it creates a
 * registry keyed by user-interface Id and a constraint table that records, for every scope, which
 * function is already connected there. CanConnectUserInterface applies the admission rules.
 * ConnectUserInterface builds and initialises a UserInterfaceManager and records it in both
 * tables, and DisconnectUserInterface removes those records and terminates the manager. Every
 * public operation logs an exception through the session's logging service and then rethrows it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using DradeNia.DDInterpreter.BusinessLogic;
using DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport;
using static DradeNia.DDInterpreter.Constants;

namespace DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport
{
   /// <summary>
   /// Implementation of a user interface plug in service
   /// </summary>
   internal class UserInterfacePlugInService : IUserInterfacePlugInService, IUserInterfaceEnvironment
   {
      #region Private data

      private ILoggingService _loggingService;
      private IDictionary<string, IUserInterfaceManager> _registeredUserInterfaces;
      private Session _session;
      /// <summary>
      /// Maps each scope to the functions connected in it and the Id holding each one; Diagnosis
      /// connections are never entered here.
      /// </summary>
      private IDictionary<UserInterfaceScope, IDictionary<UserInterfaceFunction, string>> _userInterfaceConstraintTable;

      #endregion Private data

      #region IUserInterfacePlugInService Members

      public Boolean CanConnectUserInterface (UserInterfaceFunction function, UserInterfaceScope scope)
      {
         try
         {
            // Obsolete functions are refused outright. A function value that
            // IsObsoleteUserInterfaceFunction does not list throws instead, and that exception is
            // logged and rethrown below.
            if (IsObsoleteUserInterfaceFunction (function))
            {
               return false;
            }

            // Diagnosis returns before the constraint and presentation checks, so any number of
            // Diagnosis interfaces may connect in any scope.
            if (function == UserInterfaceFunction.Diagnosis)
            {
               // We have no constraints for detailed device status views
               return true;
            }

            // We cannot connect a user interface for a function, when a user interface with the same function is connected already.
            // All user interface functions except the detailed device status are singletons.
            if (_userInterfaceConstraintTable [scope].ContainsKey (function))
            {
               return false;
            }

            // We cannot connect when a device configuration is connected already
            if (_userInterfaceConstraintTable [scope].ContainsKey (UserInterfaceFunction.MainOperation))
            {
               // Once MainOperation is recorded for a scope, every other non-Diagnosis function is
               // refused there, while Diagnosis connections, never being in the table, do not stop
               // MainOperation from connecting.
               return false;
            }

            // We cannot connect a device configuration when another user interfaces are connected already
            if (function == UserInterfaceFunction.MainOperation && _userInterfaceConstraintTable [scope].Count > 0)
            {
               return false;
            }

            // This provider is built only to ask whether the function and scope have anything to
            // present; it is discarded, and the manager created on connect builds its own.
            var pp = new PresentationProvider (_session.SessionInfrastructure, function, scope, _session.Device);

            if (!pp.HasPresentation())
            {
               return false;
            }

            return true;
         }
         catch (Exception exc)
         {
            _session.SessionInfrastructure.InterpreterInfrastructure.LoggingService.LogException (exc, GetType ().FullName);
            // A bare throw rethrows the original exception with its stack trace after it has been
            // logged.
            throw;
         }
      }

      public IUserInterfaceManager ConnectUserInterface (IUserInterface userInterface, UserInterfaceFunction function, UserInterfaceScope scope)
      {
         try
         {
            // The admission check runs before the null check, so a refused function and scope is
            // reported as an InterpreterException even when no user interface is given.
            if (!CanConnectUserInterface (function, scope))
            {
               throw new InterpreterException (String.Format (CultureInfo.InvariantCulture, "Cannot connect user interface for function {0} and scope {1}", function, scope));
            }

            if (userInterface == null)
            {
               throw new ArgumentNullException ("userInterface");
            }
            String key = userInterface.Id;

            // Construct new user interface manager
            var uim = new UserInterfaceManager ();
            // The manager is fully initialised, including its event subscriptions, before it is
            // registered under the interface's Id.
            uim.Init (_session.Device, _session.SessionInfrastructure, _session.CommunicationManager, userInterface, function, scope);

            // Add user interface to user interface registry
            _registeredUserInterfaces.Add (key, uim);

            // For a detailed device status, we don't need a constraint
            if (function != UserInterfaceFunction.Diagnosis)
            {
               // Add an entry to the constraint table
               _userInterfaceConstraintTable [scope] [function] = key;
            }

            return uim;
         }
         catch (Exception exc)
         {
            _session.SessionInfrastructure.InterpreterInfrastructure.LoggingService.LogException (exc, GetType ().FullName);
            throw;
         }
      }

      public void DisconnectUserInterface (IUserInterface userInterface)
      {
         try
         {
            if (userInterface == null)
            {
               throw new ArgumentNullException ("userInterface");
            }
            String key = userInterface.Id;

            if (_registeredUserInterfaces.ContainsKey (key))
            {
               // Remove constraint table entry if any
               var userInterfaceManager = (UserInterfaceManager) _registeredUserInterfaces [key];
               // Scope and function are read back from the manager itself, so the constraint entry
               // removed is the one recorded when it connected.
               UserInterfaceScope scope = ((IUserInterfaceManager) userInterfaceManager).StatusProvider.CurrentScope;
               UserInterfaceFunction function = ((IUserInterfaceManager) userInterfaceManager).UserInterfaceFunction;

               if (function != UserInterfaceFunction.Diagnosis)
               {
                  _userInterfaceConstraintTable [scope].Remove (function);
               }
               // Terminate runs after the constraint entry has been removed, so once this call
               // returns another interface for the same function and scope can connect.
               userInterfaceManager.Terminate ();
            }

            // remove user interface since it has disconnected
            _registeredUserInterfaces.Remove (key);
         }
         catch (Exception exc)
         {
            _session.SessionInfrastructure.InterpreterInfrastructure.LoggingService.LogException (exc, GetType ().FullName);
            throw;
         }
      }

      public IUserInterfaceEnvironment UserInterfaceEnvironment
      {
         // The service itself also serves as the environment; its three properties read through
         // the session.
         get { return this; }
      }

      #endregion IUserInterfacePlugInService Members

      #region IUserInterfaceEnvironment Members

      IInterpreterInfrastructure IUserInterfaceEnvironment.InterpreterInfrastructure
      {
         get { return _session.SessionInfrastructure.InterpreterInfrastructure; }
      }

      ILanguageService IUserInterfaceEnvironment.LanguageService
      {
         get { return _session.SessionInfrastructure.LanguageService; }
      }

      ISettings IUserInterfaceEnvironment.Settings
      {
         get { return _session.SessionInfrastructure.Settings; }
      }

      #endregion IUserInterfaceEnvironment Members

      #region Internal methods

      internal int ConnectedUserInterfacesCount { get { return _registeredUserInterfaces.Count; } }

      internal void Init (Session session)
      {
         _registeredUserInterfaces = new Dictionary<String, IUserInterfaceManager> ();
         // Every value of UserInterfaceScope gets an empty function table, so the scope lookups in
         // the other methods find an entry for each defined scope.
         _userInterfaceConstraintTable = new Dictionary<UserInterfaceScope, IDictionary<UserInterfaceFunction, string>> ();
         // Set up user interface constraint table
         foreach (UserInterfaceScope scope in Enum.GetValues (typeof (UserInterfaceScope)))
         {
            _userInterfaceConstraintTable [scope] = new Dictionary<UserInterfaceFunction, String> ();
         }

         _session = session;
         _loggingService = _session.SessionInfrastructure.InterpreterInfrastructure.LoggingService;
         _loggingService.LogMessage (LoggingLevel.Info, _loggingService.GetMetaInfo ("S"), GetType ().FullName, "User interface plug in service initialized", String.Empty);
      }

      internal void Terminate ()
      {
         // Interfaces that are still registered are only reported with a warning; they are neither
         // terminated nor removed.
         if (_registeredUserInterfaces.Count != 0)
         {
            _loggingService.LogMessage (LoggingLevel.Warning, _loggingService.GetMetaInfo ("S"), GetType ().FullName, "Terminating user interface plug in service while user interfaces are still registered!", String.Empty);
         }

         // The logging service is kept so that the final message below can still be written after
         // the session is released.
         _session = null;
         _loggingService.LogMessage (LoggingLevel.Info, _loggingService.GetMetaInfo ("S"), GetType ().FullName, "User interface plug in service terminated", String.Empty);
      }

      private bool IsObsoleteUserInterfaceFunction (UserInterfaceFunction function)
      {
         // Eight functions count as obsolete and Diagnosis and MainOperation are accepted; any
         // other value falls out of the switch to the ArgumentOutOfRangeException below.
         switch (function)
         {
            case UserInterfaceFunction.EventDiagnosis:
            case UserInterfaceFunction.Identification:
            case UserInterfaceFunction.ParameterManager:
            case UserInterfaceFunction.ProcessVariableView:
            case UserInterfaceFunction.ProcessVariableViewResponseData:
            case UserInterfaceFunction.ProcessVariableViewRequestData:
            case UserInterfaceFunction.SequenceDetailedView:
            case UserInterfaceFunction.Teach:
               return true;
            case UserInterfaceFunction.Diagnosis:
            case UserInterfaceFunction.MainOperation:
               return false;
         }

         throw new ArgumentOutOfRangeException ("function");
      }

      #endregion Internal methods
   }
}
