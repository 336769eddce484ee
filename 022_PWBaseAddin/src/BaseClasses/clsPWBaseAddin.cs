/*
 * Adapts a derived addin to the host's asynchronous addin interfaces by turning each Begin/End
 * pair into a call to an overridable hook. Each Begin method creates a clsAsyncResult for the
 * caller's callback and state, packs the arguments into a parameter object and passes both to
 * clsAsyncResultFactory.StartAction with the matching Action_ method. That method casts the state
 * back, calls the hook, and completes the async result with the hook's value or the exception it
 * threw; the End method collects it through the factory. The UI kernel stored by BeginInitialise
 * backs MessageBox and the collection getters.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Threading;
using PWBaseAddin.HelperClasses;
using PWBaseAddin.Controls;
using PWID;
using PWID.Exceptions;
using PWID.EventArgs;
using PWID.Classes;
using PWID.Enumerations;
using PWID.Interfaces;

namespace PWBaseAddin.BaseClasses
{
	/// <summary>
	/// This is the base addin class, which takes care of all the tedious Ilc stuff
	/// </summary>
	public abstract class clsPWBaseAddin : clsPWBaseClass, IQuaneVelAddinKernel, IQuaneVelDescriptor, IQuaneVelControlInformation
	{
		/// <summary>
		/// Set only by the two-argument constructor. The one-argument constructor leaves the enum's
		/// default value.
		/// </summary>
		QuaneVelEnumAddinTyp m_AddinTyp;

		/// <summary>
		/// Assigned in Action_Initialise and cleared in Dispose. While it is null, MessageBox falls
		/// back to a Windows Forms box and both collection getters return null.
		/// </summary>
		IQuaneVelUIKernel m_UIKernel = null;

		/// <summary>
		/// Stays 0 until a BeginSetLanguage request has been handled.
		/// </summary>
		int m_Language;

		/// <summary>
		/// Backing delegate for the explicitly implemented MenuChangedEvent. It is raised only
		/// through OnMenuChangedEvent.
		/// </summary>
		EventHandler<QuaneVelEventMenuChangedArgs> m_MenuChangedEvent;

		#region ctor, dtor

		public clsPWBaseAddin(string id) : base(id)
		{
			// The version comes from the assembly defining the derived addin.
			SetQuaneVelDescriptor(QuaneVelEnumObjectTyp.ADDIN, this.GetType().Assembly.GetName().Version.ToString());

			//set a default guithread, in case the Addin misses it
			if(clsAsyncResultNoResult.GUIThread==null)
			{
				// The constructing thread becomes the GUI thread only when no GUI thread has been
				// set yet. Constructing the first addin on a worker thread would therefore make
				// that worker the default.
				clsAsyncResultNoResult.GUIThread = Thread.CurrentThread;
			}
			
		}
		
		/// <summary>
		/// The one-argument constructor runs first, so the descriptor and default GUI thread are
		/// set before the addin type is stored.
		/// </summary>
		public clsPWBaseAddin(string id, QuaneVelEnumAddinTyp typ) :
			this(id)
		{
			m_AddinTyp = typ;
		}

		protected override bool Dispose(bool disposing)
		{
			// Base cleanup runs first. The kernel reference is then dropped whatever the base
			// returned.
			bool bret = base.Dispose(disposing);

			m_UIKernel = null;

			return bret;
		}
		            

		#endregion

		#region IQuaneVelControlInformation

		private void Action_GetUserInterfaceInfo(object state)
		{
			try
			{
				// The state is the parameter object built in BeginGetUserInterfaceInfo. Result1
				// and Result2 carry the interface type and its type info.
				clsActionParameterResult2<QuaneVelEnumUserinterfaceType, string> paramres = state as clsActionParameterResult2<QuaneVelEnumUserinterfaceType, string>;
				clsAsyncResult<QuaneVelUserInterfaceInformation> async = paramres.AsyncResult as clsAsyncResult<QuaneVelUserInterfaceInformation>;

				Exception ex = null;

				QuaneVelUserInterfaceInformation resultobj = null; ;
				try
				{
					// Exceptions from the hook are caught here, so they are delivered through the
					// async result instead of reaching the outer catch, which discards them.
					resultobj = GetUserInterfaceControlName(paramres.Result1, paramres.Result2);
				}
				catch(Exception exc)
				{
					ex = exc;
				}

				// Each request completes exactly once, with the value on success or with the
				// caught exception otherwise.
				if (ex == null)
				{					
					async.SetAsCompleted(resultobj, false);
				}
				else
				{
					async.SetAsCompleted(ex, false);
				}

			}
			catch (Exception)
			{

			}
		}

		IAsyncResult IQuaneVelControlInformation.BeginGetUserInterfaceInfo(QuaneVelEnumUserinterfaceType typ, string typinfo, AsyncCallback callback, object state)
		{
			// The async result is created first, so the parameter object can carry it to
			// Action_GetUserInterfaceInfo together with the arguments.
			clsAsyncResult<QuaneVelUserInterfaceInformation> res = new clsAsyncResult<QuaneVelUserInterfaceInformation>(callback, state);
			clsActionParameterResult2<QuaneVelEnumUserinterfaceType, string> par = new clsActionParameterResult2<QuaneVelEnumUserinterfaceType, string>(res, "", typ,typinfo);

			return clsAsyncResultFactory.StartAction(par, Action_GetUserInterfaceInfo);

		}

		QuaneVelUserInterfaceInformation IQuaneVelControlInformation.EndGetUserInterfaceInfo(IAsyncResult asyncResult)
		{
            // Uses the same result type as the clsAsyncResult created in
            // BeginGetUserInterfaceInfo.
            return clsAsyncResultFactory.EndAction<QuaneVelUserInterfaceInformation>(asyncResult);
		}



		#endregion

		#region IQuaneVelAddinKernel

		QuaneVelEnumAddinTyp IQuaneVelAddinKernel.AddinTyp
		{
			// Returns the default enum value when the addin was built with the one-argument
			// constructor.
			get { return m_AddinTyp; }
		}

		
		private void Action_GetMenu(object state)
		{
			try
			{
				clsActionParameterResult2<QuaneVelEnumMenuTyp, IQuaneVelProjectNode> paramres = state as clsActionParameterResult2<QuaneVelEnumMenuTyp, IQuaneVelProjectNode>;
				clsAsyncResult<ReadOnlyCollection<QuaneVelMenuItem>> async = paramres.AsyncResult as clsAsyncResult<ReadOnlyCollection<QuaneVelMenuItem>>;

				Exception ex = null;

				List<QuaneVelMenuItem> menu = null;
				try
				{
					// A fresh list per request lets SetMenu simply add items. Zero items completes
					// the request with null rather than an empty collection; three items complete
					// it with a read-only wrapper over those three.
					menu = new List<QuaneVelMenuItem>();
					SetMenu(menu, paramres.Result1, paramres.Result2);
					if (menu.Count == 0)
					{
						menu = null;
					}
				}
				catch (Exception exc)
				{
					ex  = exc;
				}

				if (ex != null)
				{
					async.SetAsCompleted(ex, false);
				}
				else
				{
					if (menu != null)
					{
						// AsReadOnly wraps the list without copying it.
						async.SetAsCompleted(menu.AsReadOnly(), false);
					}
					else
					{
						async.SetAsCompleted(null, false);
					}
				}

			}
			catch (Exception)
			{

			}
		}

		IAsyncResult IQuaneVelAddinKernel.BeginGetMenu(QuaneVelEnumMenuTyp typ, IQuaneVelProjectNode node, AsyncCallback callback, object state)
		{
			clsAsyncResult<ReadOnlyCollection<QuaneVelMenuItem>> res = new clsAsyncResult<ReadOnlyCollection<QuaneVelMenuItem>>(callback, state);
			clsActionParameterResult2<QuaneVelEnumMenuTyp, IQuaneVelProjectNode> par = new clsActionParameterResult2<QuaneVelEnumMenuTyp, IQuaneVelProjectNode>(res, "", typ, node);
			return clsAsyncResultFactory.StartAction(par, Action_GetMenu);
		}

		ReadOnlyCollection<QuaneVelMenuItem> IQuaneVelAddinKernel.EndGetMenu(IAsyncResult asyncResult)
		{
            return clsAsyncResultFactory.EndAction<ReadOnlyCollection<QuaneVelMenuItem>>(asyncResult);
        }
		
		private void Action_Initialise(object state)
		{
			try
			{
				clsActionParameterResult1<IQuaneVelUIKernel> paramres = state as clsActionParameterResult1<IQuaneVelUIKernel>;
				clsAsyncResult<bool> async = paramres.AsyncResult as clsAsyncResult<bool>;

				Exception ex = null;
				Boolean bretval = false; ;

				try
				{
					// The kernel is stored before InitializeObject runs, so an override can
					// already use UIKernel and WPFControlUISupported. It stays stored even if
					// InitializeObject throws.
					m_UIKernel = paramres.Result1;

					//check if WPF Controls are supported
					IQuaneVelUIKernel2 kernel2 = m_UIKernel as IQuaneVelUIKernel2;
					// Kernels that implement only the older IQuaneVelUIKernel report no WPF
					// support.
					if(kernel2 != null)
					{
						WPFControlUISupported = kernel2.WPFUiSupported;
					}
					else
					{
						WPFControlUISupported = false;
					}

					// The hook's return value becomes the result of EndInitialise; the default
					// implementation returns true.
					bretval = InitializeObject();
				}
				catch (Exception exc)
				{
					ex = exc;
				}

				if (ex != null)
				{
					async.SetAsCompleted(ex, false);
				}
				else
				{
					async.SetAsCompleted(bretval, false);
				}
			}
			catch (Exception)
			{

			}
		}

		IAsyncResult IQuaneVelAddinKernel.BeginInitialise(IQuaneVelUIKernel kernel, AsyncCallback callback, object state)
		{
			clsAsyncResult<bool> res = new clsAsyncResult<bool>(callback, state);
			clsActionParameterResult1<IQuaneVelUIKernel> par = new clsActionParameterResult1<IQuaneVelUIKernel>(res, "", kernel);

			return clsAsyncResultFactory.StartAction(par, Action_Initialise);

		}

		bool IQuaneVelAddinKernel.EndInitialise(IAsyncResult asyncResult)
		{
			return clsAsyncResultFactory.EndActionBool(asyncResult);
		}

		private void Action_SetLanguage(object state)
		{
			try
			{
				clsActionParameterResult1<int> paramres = state as clsActionParameterResult1<int>;
				clsAsyncResult<bool> async = paramres.AsyncResult as clsAsyncResult<bool>;

				Exception ex = null;
				Boolean bretval = false; ;

				try
				{
					// The value is stored before OnLanguage runs, so the override reads the new
					// value from Language. The result is true unless OnLanguage throws.
					m_Language = paramres.Result1;
					OnLanguage();
					bretval = true;
				}
				catch (Exception exc)
				{
					ex = exc;
				}

				if (ex != null)
				{
					async.SetAsCompleted(ex, false);
				}
				else
				{
					async.SetAsCompleted(bretval, false);
				}
			}
			catch (Exception)
			{

			}
		}

		IAsyncResult IQuaneVelAddinKernel.BeginSetLanguage(int languageid, AsyncCallback callback, object state)
		{
			clsAsyncResult<bool> res = new clsAsyncResult<bool>(callback, state);
			clsActionParameterResult1<int> par = new clsActionParameterResult1<int>(res, "", languageid);

			return clsAsyncResultFactory.StartAction(par, Action_SetLanguage);
		}

		bool IQuaneVelAddinKernel.EndSetLanguage(IAsyncResult asyncResult)
		{
            return clsAsyncResultFactory.EndActionBool(asyncResult);
		}

		private void Action_StartApplication(object state)
		{
			try
			{
				clsActionParameterResult2<QuaneVelEnumUserinterfaceType, string> paramres = state as clsActionParameterResult2<QuaneVelEnumUserinterfaceType, string>;
				clsAsyncResult<string> async = paramres.AsyncResult as clsAsyncResult<string>;

				Exception ex = null;
                String bretval = "";

				try
				{
					// Whatever string the override returns, "" by default, becomes the async
					// result.
					bretval = OnStartApplication(paramres.Result1, paramres.Result2);
				}
				catch (Exception exc)
				{
					ex = exc;
				}

				if (ex != null)
				{
					async.SetAsCompleted(ex, false);
				}
				else
				{
					async.SetAsCompleted(bretval, false);
				}
			}
			catch (Exception)
			{

			}

		}

		IAsyncResult IQuaneVelAddinKernel.BeginStartApplication(QuaneVelEnumUserinterfaceType typ, string typinfo, AsyncCallback callback, object state)
		{
			clsAsyncResult<string> res = new clsAsyncResult<string>(callback, state);
			clsActionParameterResult2<QuaneVelEnumUserinterfaceType, string> par = new clsActionParameterResult2<QuaneVelEnumUserinterfaceType, string>(res, "", typ, typinfo);

			return clsAsyncResultFactory.StartAction(par, Action_StartApplication);
		}

        string IQuaneVelAddinKernel.EndStartApplication(IAsyncResult asyncResult)
		{
            return clsAsyncResultFactory.EndActionString(asyncResult);
        }

		private void Action_TerminateApplication(object state)
		{
			try
			{
				// Result1 carries the refid passed to BeginTerminateApplication.
				clsActionParameterResult1<String> paramres = state as clsActionParameterResult1<String>;
				clsAsyncResult<bool> async = paramres.AsyncResult as clsAsyncResult<bool>;

				Exception ex = null;
				Boolean bretval = false;

				try
				{
					// The default OnTerminateApplication returns false, so an addin that does not
					// override it reports false here.
					bretval = OnTerminateApplication(paramres.Result1);
				}
				catch (Exception exc)
				{
					ex = exc;
				}

				if (ex != null)
				{
					async.SetAsCompleted(ex, false);
				}
				else
				{
					async.SetAsCompleted(bretval, false);
				}
			}
			catch(Exception)
			{

			}

		}

		IAsyncResult IQuaneVelAddinKernel.BeginTerminateApplication(String refid, AsyncCallback callback, object state)
		{
			clsAsyncResult<bool> res = new clsAsyncResult<bool>(callback, state);
			clsActionParameterResult1<string> par = new clsActionParameterResult1<string>(res, "", refid);

			return clsAsyncResultFactory.StartAction(par, Action_TerminateApplication);
		}

		bool IQuaneVelAddinKernel.EndTerminateApplication(IAsyncResult asyncResult)
		{
            return clsAsyncResultFactory.EndActionBool(asyncResult);
		}

		private void Action_Unload(object state)
		{
			try
			{
				clsActionParameter param = state as clsActionParameter;
				clsAsyncResult<bool> async = param.AsyncResult as clsAsyncResult<bool>;

				Exception ex = null;
				Boolean bretval = false; ;

				try
				{
					// A disposed addin completes with false without calling UnloadObject.
					// Unloading does not dispose the addin.
					if (IsDisposed == false)
					{
						bretval = UnloadObject();
					}
				}
				catch (Exception exc)
				{
					ex = exc;
				}

				if (ex != null)
				{
					async.SetAsCompleted(ex, false);
				}
				else
				{
					async.SetAsCompleted(bretval, false);
				}
			}
			catch(Exception)
			{

			}


		}

		IAsyncResult IQuaneVelAddinKernel.BeginUnload(AsyncCallback callback, object state)
		{
			clsAsyncResult<bool> res = new clsAsyncResult<bool>(callback, state);
			// Unload takes no arguments, so the plain parameter type carries only the async
			// result.
			clsActionParameter par = new clsActionParameter(res, "");

			return clsAsyncResultFactory.StartAction(par, Action_Unload);
		}

		bool IQuaneVelAddinKernel.EndUnload(IAsyncResult asyncResult)
		{
           return clsAsyncResultFactory.EndActionBool(asyncResult);
		}

		

		int IQuaneVelAddinKernel.Language
		{
			// Same field as the public Language property.
			get { return m_Language; }
		}

		event EventHandler<QuaneVelEventMenuChangedArgs> IQuaneVelAddinKernel.MenuChangedEvent
		{
			// Subscription changes lock on this object, so concurrent add and remove calls do not
			// lose handlers.
			add { lock (this) { m_MenuChangedEvent += value; } }
			remove { lock (this) { m_MenuChangedEvent -= value; } }
		}

		protected void OnMenuChangedEvent(QuaneVelEnumMenuTyp typ, IQuaneVelProjectNode projnode)
		{
			// Copying the delegate to a local means a handler removed on another thread after the
			// null check cannot leave a null to invoke.
			EventHandler<QuaneVelEventMenuChangedArgs> eh = m_MenuChangedEvent;

			if (eh != null)
			{
				eh(this, new QuaneVelEventMenuChangedArgs(typ, projnode));
			}
		}


		#endregion

		/// <summary>
		/// Fixes the object type to ADDIN, so a derived addin can change only the version.
		/// </summary>
		protected void SetQuaneVelDescriptor(string version)
		{
			SetQuaneVelDescriptor(QuaneVelEnumObjectTyp.ADDIN, version);
		}

		protected virtual Boolean InitializeObject()
		{
			return true;
		}

		
		/// <summary>
		/// Called by Action_Unload only while the addin is not disposed.
		/// </summary>
		protected virtual Boolean UnloadObject()
		{
			return true;
		}

		protected virtual void OnLanguage()
		{

		}

		protected virtual string OnStartApplication(QuaneVelEnumUserinterfaceType typ, string typinfo)
		{
            return "";
		}

		protected virtual Boolean OnTerminateApplication(string refid)
		{
			return false;
		}

		/// <summary>
		/// Overrides add items to the given empty list. Leaving it empty makes the menu result
		/// null.
		/// </summary>
		protected virtual void SetMenu(List<QuaneVelMenuItem> menu, QuaneVelEnumMenuTyp typ, IQuaneVelProjectNode node)
		{

		}

		protected virtual QuaneVelUserInterfaceInformation GetUserInterfaceControlName(QuaneVelEnumUserinterfaceType typ, string typinfo)
		{
			// By default only ADDINABOUT gets an answer: the about box assembly's file path and
			// the control's full type name, joined by "|". Every other type yields null.
			QuaneVelUserInterfaceInformation info =null;

			if(typ== QuaneVelEnumUserinterfaceType.ADDINABOUT)
			{
				info = new QuaneVelUserInterfaceInformation(Assembly.GetAssembly(typeof(ctrlPWAddinAboutBox)).Location +"|PWBaseAddin.Controls.ctrlPWAddinAboutBox");
			}
			
			return info;
			
		}
        
        /// <summary>
		/// show modal message box
		/// </summary>
		/// <param name="message"></param>
		/// <param name="title"></param>
		/// <param name="typ"></param>
		/// <returns></returns>
		public QuaneVelEnumMessageReturn MessageBox(string message, string title, QuaneVelEnumMessageTypes typ)
		{
			// ABORT is also returned when the kernel gives no async result, or when the dialog
			// ends with a value not mapped below.
			QuaneVelEnumMessageReturn ret = QuaneVelEnumMessageReturn.ABORT;

            if (m_UIKernel != null)
            {
                // Each request gets a fresh brace-wrapped GUID as its id.
                string msid = "{" + Guid.NewGuid().ToString() + "}";

                // No callback or state is passed; the result is collected by the EndShowMessageBox
                // call that follows.
                IAsyncResult asyn = m_UIKernel.BeginShowMessageBox(msid, this, message, title, typ, null, null);
                if (asyn != null)
                {
                    ret = m_UIKernel.EndShowMessageBox(asyn);
                }
            }
            else
            {
                // Without a kernel, the host flags are mapped onto a Windows Forms box. The button
                // set starts at OK; the options, icon and default button start from their zero
                // values.
                System.Windows.Forms.MessageBoxButtons buttons = System.Windows.Forms.MessageBoxButtons.OK;
                System.Windows.Forms.MessageBoxOptions option = new System.Windows.Forms.MessageBoxOptions();
                System.Windows.Forms.MessageBoxIcon icon = new System.Windows.Forms.MessageBoxIcon();
                System.Windows.Forms.MessageBoxDefaultButton defaultbutton = new System.Windows.Forms.MessageBoxDefaultButton();

                if ((typ & QuaneVelEnumMessageTypes.RTL_READING) == QuaneVelEnumMessageTypes.RTL_READING)
                {
                    option |= System.Windows.Forms.MessageBoxOptions.RtlReading;
                }
                if ((typ & QuaneVelEnumMessageTypes.RIGHT) == QuaneVelEnumMessageTypes.RIGHT)
                {
                    option |= System.Windows.Forms.MessageBoxOptions.RightAlign;
                }
                if ((typ & QuaneVelEnumMessageTypes.DEFAULT_DESKTOP_ONLY) == QuaneVelEnumMessageTypes.DEFAULT_DESKTOP_ONLY)
                {
                    option |= System.Windows.Forms.MessageBoxOptions.DefaultDesktopOnly;
                }
                if ((typ & QuaneVelEnumMessageTypes.SERVICE_NOTIFICATION) == QuaneVelEnumMessageTypes.SERVICE_NOTIFICATION)
                {
                    option |= System.Windows.Forms.MessageBoxOptions.ServiceNotification;
                }
                if ((typ & QuaneVelEnumMessageTypes.DEFBUTTON3) == QuaneVelEnumMessageTypes.DEFBUTTON3)
                {
                    defaultbutton = System.Windows.Forms.MessageBoxDefaultButton.Button3;
                }
                // DEFBUTTON2 is tested after DEFBUTTON3, so when both bits are present Button2
                // wins.
                if ((typ & QuaneVelEnumMessageTypes.DEFBUTTON2) == QuaneVelEnumMessageTypes.DEFBUTTON2)
                {
                    defaultbutton = System.Windows.Forms.MessageBoxDefaultButton.Button2;
                }
                // Icons are tested in the order asterisk, warning, question, hand, and the first
                // match is used.
                if ((typ & QuaneVelEnumMessageTypes.ICONASTERISK) == QuaneVelEnumMessageTypes.ICONASTERISK)
                {
                    icon = System.Windows.Forms.MessageBoxIcon.Asterisk;
                }
                else if ((typ & QuaneVelEnumMessageTypes.ICONWARNING) == QuaneVelEnumMessageTypes.ICONWARNING)
                {
                    icon = System.Windows.Forms.MessageBoxIcon.Warning;
                }
                else if ((typ & QuaneVelEnumMessageTypes.ICONQUESTION) == QuaneVelEnumMessageTypes.ICONQUESTION)
                {
                    icon = System.Windows.Forms.MessageBoxIcon.Question;
                }
                else if ((typ & QuaneVelEnumMessageTypes.ICONHAND) == QuaneVelEnumMessageTypes.ICONHAND)
                {
                    icon = System.Windows.Forms.MessageBoxIcon.Hand;
                }
                // Each matching button flag is OR-ed into the set, which starts at OK.
                if ((typ & QuaneVelEnumMessageTypes.RETRYCANCEL) == QuaneVelEnumMessageTypes.RETRYCANCEL)
                {
                    buttons |= System.Windows.Forms.MessageBoxButtons.RetryCancel;
                }
                if ((typ & QuaneVelEnumMessageTypes.YESNO) == QuaneVelEnumMessageTypes.YESNO)
                {
                    buttons |= System.Windows.Forms.MessageBoxButtons.YesNo;
                }
                if ((typ & QuaneVelEnumMessageTypes.YESNOCANCEL) == QuaneVelEnumMessageTypes.YESNOCANCEL)
                {
                    buttons |= System.Windows.Forms.MessageBoxButtons.YesNoCancel;
                }
                if ((typ & QuaneVelEnumMessageTypes.ABORTRETRYIGNORE) == QuaneVelEnumMessageTypes.ABORTRETRYIGNORE)
                {
                    buttons |= System.Windows.Forms.MessageBoxButtons.AbortRetryIgnore;
                }
                if ((typ & QuaneVelEnumMessageTypes.OKCANCEL) == QuaneVelEnumMessageTypes.OKCANCEL)
                {
                    buttons |= System.Windows.Forms.MessageBoxButtons.OKCancel;
                }

                System.Windows.Forms.DialogResult res = System.Windows.Forms.MessageBox.Show(message, title, buttons, icon, defaultbutton, option);

                // Continue and any result without a case here leave ret at ABORT.
                switch (res)
                {
                    case System.Windows.Forms.DialogResult.Abort:
                        ret = QuaneVelEnumMessageReturn.ABORT;
                        break;
                    case System.Windows.Forms.DialogResult.Cancel:
                        ret = QuaneVelEnumMessageReturn.CANCEL;
                        break;
                    case (System.Windows.Forms.DialogResult)11: // Continue (not in .NET Framework 4.8)
                        break;
                    case System.Windows.Forms.DialogResult.Ignore:
                        ret = QuaneVelEnumMessageReturn.IGNORE;
                        break;
                    case System.Windows.Forms.DialogResult.No:
                        ret = QuaneVelEnumMessageReturn.NO;
                        break;
                    case System.Windows.Forms.DialogResult.OK:
                        ret = QuaneVelEnumMessageReturn.OK;
                        break;
                    case System.Windows.Forms.DialogResult.Retry:
                        ret = QuaneVelEnumMessageReturn.RETRY;
                        break;
                    case System.Windows.Forms.DialogResult.Yes:
                        ret = QuaneVelEnumMessageReturn.YES;
                        break;
                    default:
                        break;
                }
            }   
			return ret;            
		}

		/// <summary>
		/// Returns a list of available devices with their info, which can be configured by this addin
		/// Must be called after BeginInitialize/EndInitialize are complete
		/// List entries might change during opertaion, so get the list everytime before download or upload
		/// </summary>
		/// <returns></returns>
		public ReadOnlyCollection<IQuaneVelCatalogueNode> GetDeviceCatalogueCollection()
		{
			// Returns null when disposed, before initialisation, or when the kernel has no
			// QuaneVelKernel.
			ReadOnlyCollection<IQuaneVelCatalogueNode> ret = null;

			if (IsDisposed == false)
			{
				if (m_UIKernel != null)
				{
					// Only the kernel's catalogue collection is returned; nothing is copied or
					// filtered here.
					if (m_UIKernel.QuaneVelKernel != null)
					{
						ret = m_UIKernel.QuaneVelKernel.Catalogue.Collection;
					}
				}
			}

			return ret;
		}
		
		/// <summary>
		/// Returns a list of available ProjectNodes with their info
		/// Must be called after BeginInitialize/EndInitialize are complete
		/// List entries might change during opertaion
		/// </summary>
		/// <returns></returns>
		public ReadOnlyCollection<IQuaneVelProjectNode> GetProjectNodeCollection()
		{
			// The same null rules as GetDeviceCatalogueCollection apply, but the project
			// collection is read.
			ReadOnlyCollection<IQuaneVelProjectNode> ret = null;

			if (IsDisposed == false)
			{
				if (m_UIKernel != null)
				{
					if (m_UIKernel.QuaneVelKernel != null)
					{
						ret = m_UIKernel.QuaneVelKernel.Project.Collection;
					}
				}
			}

			return ret;
		}

		/// <summary>
		/// Current UIKernel
		/// </summary>
		public IQuaneVelUIKernel UIKernel
		{
			get { return m_UIKernel; }
		}

		/// <summary>
		/// Current Language. May change during operartion
		/// </summary>
		public int Language
		{
			get { return m_Language; }
		}

		/// <summary>
		/// Indicates, if WPF Controls are supported by the framework and can be used 
		/// by the addin. WPFControlUISupported will be set, after the addin is initialized.
		/// A typical check in a GetUserInterfaceInfo-Call should look like this
		/// 
		///		if (typ==QuaneVelEnumUserinterfaceType.ADDINOPTIONS)
		///		{
		///			if(WPFControlUISupported)
		///			{
		///				//Initialize and open a wpf usercontrol
		///					....
		///			}
		///			else
		///			{
		///				//Initialize and open a winform usercontrol
		///					....
		///			}
		///		}
		///	
		/// WPFControlUISupported is false in exe version of QuaneVel and in the first versions of the quanevel dll.
		/// Getting the Property, before initialization is done, will deliver false
		/// </summary>
		public bool WPFControlUISupported
		{
			// Written only by Action_Initialise. It is true only when the kernel implements
			// IQuaneVelUIKernel2 and reports WPF support.
			get;
			private set;
		}

		/// <summary>
		/// Hiding the inherited overloads as private keeps derived addins from changing the object
		/// type; they can set only the version through SetQuaneVelDescriptor(string).
		/// </summary>
		private new void SetQuaneVelDescriptor (string id, QuaneVelEnumObjectTyp objecttyp, string version)
		{
			// Both hidden overloads forward to the base class, so the descriptor values are stored
			// only in clsPWBaseClass.
			base.SetQuaneVelDescriptor(id, objecttyp, version);
		}

		private new void SetQuaneVelDescriptor (QuaneVelEnumObjectTyp objecttyp, string version)
		{
			base.SetQuaneVelDescriptor(objecttyp, version);
		}
	}
}
