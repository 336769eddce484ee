/*
 * Decides what a user-interface page may show from a fixed UserInterfaceFunction and a changeable
 * UserInterfaceScope. MainOperation passes every menu through; other functions get at most their
 * own one, and the rest return null. Menu sets exist only in the Combined scope, while device
 * identification comes from the global device function or the combined scope. The object itself
 * acts as the about-info and event menu. HasPresentation reports whether the chosen function has
 * anything to show.
 */
using System;
using System.Globalization;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation;

namespace DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport
{
	internal class PresentationProvider : IPresentationProvider, IAboutInfoMenu, IEventMenu
	{
		internal PresentationProvider(
			ISessionInfrastructure sessionInfrastructure,
			UserInterfaceFunction function,
			UserInterfaceScope currentScope,
			IDevice device)
		{
			this._sessionInfrastructure = sessionInfrastructure;
			this._function = function;
			this._currentScope = currentScope;
			this._device = device;
		}

		/// <summary>
		/// Any scope other than Global or Combined yields null identification info.
		/// </summary>
		internal IDeviceIdentificationInfo CurrentDeviceIdentificationInfo
		{
			get
			{
				switch (this._currentScope)
				{
					case UserInterfaceScope.Global:
						return this._device.DeviceFunction.DeviceIdentificationInfo;
					case UserInterfaceScope.Combined:
						return this._device.DeviceFunction.CombinedScope.DeviceIdentificationInfo;
				}

				return null;
			}
		}

		/// <summary>
		/// Only the Combined scope has a menu set. In any other scope, the identification,
		/// parameter, observation and diagnosis menus all come back null.
		/// </summary>
		internal IMenuSet CurrentMenuSet
		{
			get
			{
				switch (this._currentScope)
				{
					case UserInterfaceScope.Combined:
						return this._device.DeviceFunction.CombinedScope.UserInterfaceInfo.CurrentMenuSet;
				}

				return null;
			}
		}

		/// <summary>
		/// Write-only. A new scope affects every later read of the scope-dependent properties.
		/// </summary>
		internal UserInterfaceScope CurrentScope
		{
			set { this._currentScope = value; }
		}

		#region IAboutInfoMenu Member

		/// <summary>
		/// Chooses a localized format text by this type's full name plus ".FDTVersionFormat" or
		/// ".NonFDTVersionFormat", then fills {0} to {3} with Major, Minor, Build and Revision.
		/// With Major 2, Minor 5 and the format text "{0}.{1}", the result is "2.5".
		/// </summary>
		string IAboutInfoMenu.VersionInfo
		{
			get
			{
				string format;
				Version v = this.GetType().Assembly.GetName().Version;

				if (this._sessionInfrastructure.Settings.InterpreterScenario == InterpreterScenario.Fdt)
				{
					string formatKey = this.GetType().FullName + ".FDTVersionFormat";
					string rawFormat = this._sessionInfrastructure.LanguageService.GetText(formatKey);
					format = string.Format(
						CultureInfo.InvariantCulture,
						rawFormat,
						v.Major, v.Minor, v.Build, v.Revision
						);
				}
				else
				{
					string formatKey = this.GetType().FullName + ".NonFDTVersionFormat";
					string rawFormat = this._sessionInfrastructure.LanguageService.GetText(formatKey);
					format = string.Format(
						CultureInfo.InvariantCulture,
						rawFormat,
						v.Major, v.Minor, v.Build, v.Revision
						);
				}
				return format;
			}
		}

		#endregion

		#region IEventMenu Member

		string IEventMenu.Id
		{
			// The event menu this object stands in for has an empty ID and name text.
			get { return string.Empty; }
		}

		string IEventMenu.NameTxt
		{
			get { return string.Empty; }
		}

		#endregion

		#region IPresentationProvider Member

		/// <summary>
		/// Only Info and MainOperation pages get the about info, which is this object itself.
		/// </summary>
		IAboutInfoMenu IPresentationProvider.AboutInfoMenu
		{
			get
			{
				switch (this._function)
				{
					case UserInterfaceFunction.Info:
					case UserInterfaceFunction.MainOperation:
						return this;
				}

				return null;
			}
		}

		IDeviceIdentificationInfo IPresentationProvider.DeviceIdentificationInfo
		{
			get { return this.CurrentDeviceIdentificationInfo; }
		}

		IMenu IPresentationProvider.DiagnosisMenu
		{
			get
			{
				// A missing menu set wins over the function check. Otherwise only the Diagnosis
				// and MainOperation functions receive the diagnosis menu.
				IMenuSet menuSet = this.CurrentMenuSet;
				if (menuSet != null)
				{
					switch (this._function)
					{
						case UserInterfaceFunction.Diagnosis:
						case UserInterfaceFunction.MainOperation:
							return menuSet.DiagnosisMenu;
					}

					return null;
				}
				return null;
			}
		}

		IEventMenu IPresentationProvider.EventMenu
		{
			get
			{
				// Only Events and MainOperation pages get this object as their event menu.
				switch (this._function)
				{
					case UserInterfaceFunction.Events:
					case UserInterfaceFunction.MainOperation:
						return this;
				}

				return null;
			}
		}

		IMenu IPresentationProvider.IdentificationMenu
		{
			get
			{
				IMenuSet menuSet = this.CurrentMenuSet;
				if (menuSet != null)
				{
					switch (this._function)
					{
						case UserInterfaceFunction.Identification:
						case UserInterfaceFunction.MainOperation:
							return menuSet.IdentificationMenu;
					}

					return null;
				}
				return null;
			}
		}

		IMenu IPresentationProvider.ObservationMenu
		{
			get
			{
				IMenuSet menuSet = this.CurrentMenuSet;
				if (menuSet != null)
				{
					switch (this._function)
					{
						case UserInterfaceFunction.Observation:
						case UserInterfaceFunction.MainOperation:
							return menuSet.ObservationMenu;
					}

					return null;
				}
				return null;
			}
		}

		IMenu IPresentationProvider.ParameterMenu
		{
			get
			{
				IMenuSet menuSet = this.CurrentMenuSet;
				if (menuSet != null)
				{
					switch (this._function)
					{
						case UserInterfaceFunction.Parameter:
						case UserInterfaceFunction.MainOperation:
							return menuSet.ParameterMenu;
					}

					return null;
				}
				return null;
			}
		}

		IProcessDataInfoMenu IPresentationProvider.ProcessDataInfoMenu
		{
			get
			{
				switch (this._function)
				{
					case UserInterfaceFunction.ProcessDataInfo:
					case UserInterfaceFunction.MainOperation:

						// Always taken from the combined scope, whatever the current scope is.
						IProcessDataInfoMenu mnu = this._device.DeviceFunction.CombinedScope.ProcessDataInfoMenu;

						// A menu with neither an input nor an output submenu is treated as absent.
						if (mnu != null &&
						    mnu.ProcessDataInputMenu == null &&
						    mnu.ProcessDataOutputMenu == null)
						{
							mnu = null;
						}

						return mnu;
				}

				return null;
			}
		}

		IProcessDataMenu IPresentationProvider.ProcessDataMenu
		{
			get
			{
				switch (this._function)
				{
					case UserInterfaceFunction.ProcessData:
					case UserInterfaceFunction.MainOperation:

						// Like the info menu, this comes from the combined scope, and an empty
						// menu is turned into null.
						IProcessDataMenu mnu = this._device.DeviceFunction.CombinedScope.ProcessDataMenu;

						if (mnu != null &&
						    mnu.ProcessDataInputMenu == null &&
						    mnu.ProcessDataOutputMenu == null)
						{
							mnu = null;
						}

						return mnu;
				}

				return null;
			}
		}

		#endregion

		/// <summary>
		/// Single-menu functions count as present only when their menu getter returns non-null.
		/// MainOperation, Info and Custom are always present, and any other value is not.
		/// </summary>
		internal bool HasPresentation()
		{
			switch (this._function)
			{
				case UserInterfaceFunction.Identification:
					return ((IPresentationProvider)this).IdentificationMenu != null;
				case UserInterfaceFunction.Parameter:
					return ((IPresentationProvider)this).ParameterMenu != null;
				case UserInterfaceFunction.Observation:
					return ((IPresentationProvider)this).ObservationMenu != null;
				case UserInterfaceFunction.Diagnosis:
					return ((IPresentationProvider)this).DiagnosisMenu != null;
				case UserInterfaceFunction.ProcessData:
					return ((IPresentationProvider)this).ProcessDataMenu != null;
				case UserInterfaceFunction.ProcessDataInfo:
					return ((IPresentationProvider)this).ProcessDataInfoMenu != null;
				case UserInterfaceFunction.Events:
					return ((IPresentationProvider)this).EventMenu != null;
				case UserInterfaceFunction.MainOperation:
					return true;
				case UserInterfaceFunction.Info:
					return true;
				case UserInterfaceFunction.Custom:
					return true;
			}

			return false;
		}

		#region Fields

		private readonly IDevice _device;
		private readonly UserInterfaceFunction _function;
		private readonly ISessionInfrastructure _sessionInfrastructure;
		private UserInterfaceScope _currentScope;

		#endregion
	}
}
