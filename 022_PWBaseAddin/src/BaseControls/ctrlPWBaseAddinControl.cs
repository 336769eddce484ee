/*
 * Implements a WinForms base control that a host drives through asynchronous Begin/End pairs for
 * initialise, show, language change and unload. Each Begin call wraps its arguments and a
 * completion object in a parameter record and hands it to clsAsyncResultFactory. The factory runs
 * the matching Action method through the GUI thread invoker taken from the source object in
 * BeginInitialise, or on the thread pool when no invoker is known. Each Action method calls a
 * virtual hook that derived controls override, then completes the async result with the hook's
 * value or with the exception it threw. Initialise has to come first: it stores the host window,
 * source object and UI type, and copies the descriptive strings and icons that the explicit
 * interface properties return.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using PWBaseAddin.BaseClasses;
using PWBaseAddin.HelperClasses;
using PWID;
using PWID.Enumerations;
using PWID.EventArgs;
using PWID.Interfaces;

namespace PWBaseAddin.BaseControls
{
    /// <summary>
    /// Derived controls change behaviour only through the On* hooks and the protected setters; the
    /// interface members are explicit, so they are reachable only through the interface types.
    /// </summary>
    public class ctrlPWBaseAddinControl : UserControl, IQuaneVelDescriptor, IQuaneVelInfomation, IQuaneVelControl2, IQuaneVelControl1, IQuaneVelControl
    {
        public ctrlPWBaseAddinControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Besides disposing the designer components, it clears the references to the host window,
        /// source object and thread invoker, whatever the value of disposing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            m_SourceObject = null;
            m_ControlParent = null;
            m_GUIThreadInvoker = null;
            base.Dispose(disposing);
        }


        #region IQuaneVelDescriptor Members


        string IQuaneVelDescriptor.Id
        {
            get
            {
                // "" means SetQuaneVelDescriptor supplied no id. A braced upper-case GUID such as
                // "{3F2504E0-4F89-11D3-9A0C-0305E82C3301}" is then generated once and kept, and
                // DynamicId records that. A null id is returned as null.
                if (m_Id == "")
                {
                    m_Id = "{" + Guid.NewGuid().ToString().ToUpper() + "}";
                    m_DynamicId = true;
                }

                return m_Id;
            }
        }


        QuaneVelEnumObjectTyp IQuaneVelDescriptor.ObjectTyp
        {
            get
            {
                return QuaneVelEnumObjectTyp.IQuaneVelControl;
            }
        }


        /// <summary>
        /// Like Id, an empty value means unset. It is then filled on first read from the version of
        /// Assembly.GetCallingAssembly(), the assembly of the code that reads this property, and
        /// cached. Initialise overwrites it whenever a source object is given.
        /// </summary>
        string IQuaneVelDescriptor.Version
        {
            get
            {
                if (m_Version == "")
                {
                    m_Version = Assembly.GetCallingAssembly().GetName().Version.ToString();
                }

                return m_Version;
            }
        }

        #endregion

        #region IQuaneVelInfomation Members

        /// <summary>
        /// Unternehmen welches die Applikation bereitstellt
        /// </summary>
        string IQuaneVelInfomation.Company
        {
            get { return (m_Company); }
        }

        /// <summary>
        /// Icon des Unternehmens
        /// </summary>
        Icon IQuaneVelInfomation.CompanyIcon
        {
            get { return (m_CompanyIcon); }
        }

        /// <summary>
        /// Beschreibung
        /// </summary>
        string IQuaneVelInfomation.Description
        {
            get { return (m_Description); }
        }

        /// <summary>
        /// Icon
        /// </summary>
        Icon IQuaneVelInfomation.Icon
        {
            get { return (m_Icon); }
        }

        /// <summary>
        /// Name der Applikation
        /// </summary>
        string IQuaneVelInfomation.Name
        {
            get { return (m_Name); }
        }

        #endregion

        #region IQuaneVelControl Members

        public event EventHandler<QuaneVelEventCancelBaseArgs> RequestUnloadEvent;

        /// <summary>
        /// True until the Id getter has generated an id, so the answer depends on call order: read
        /// before Id, it is true even when no id was supplied. An id given through
        /// SetQuaneVelDescriptor keeps it true.
        /// </summary>
        bool IQuaneVelControl2.RestoreModalWindowPosition
        {
            get
            {
                return m_DynamicId == false;
            }
        }



        /// <summary>
        /// Runs through StartAction with the record built in BeginInitialise: Result1 is the host
        /// window, Result2 the descriptor, Result3 the UI type and Result4 its extra info. An
        /// exception from any step, including OnControlInitialise, is caught and stored in the
        /// async result instead of escaping on the worker or GUI thread.
        /// </summary>
        void ActionInitialize(object state)
        {
            bool retValue = false;
            clsActionParameterResult4<IQuaneVelWindow, IQuaneVelDescriptor, QuaneVelEnumUserinterfaceType, string> parameter = (clsActionParameterResult4<IQuaneVelWindow, IQuaneVelDescriptor, QuaneVelEnumUserinterfaceType, string>)state;
            clsAsyncResult<bool> result = (clsAsyncResult<bool>)parameter.AsyncResult;
            Exception ex = null;

            try
            {
                m_ControlParent = parameter.Result1;
                // A descriptor that is not a clsPWBaseAddin leaves SourceObject null. The copy
                // block below is then skipped and the strings keep their previous values, which
                // start out empty.
                m_SourceObject = parameter.Result2 as clsPWBaseAddin;
                m_Typ = parameter.Result3;
                m_TypInfo = parameter.Result4;

                // A Caption set before initialise had no window to go to, so it is sent here. Each
                // send uses a fresh GUID string as invoke id and passes no callback, so completion
                // is not awaited.
                if (m_ControlParent != null && m_Caption != null)
                {
                    // set the caption if available
                    m_ControlParent.BeginSetCaption(Guid.NewGuid().ToString(), m_Caption, null, null);
                }

                if (m_SourceObject != null)
                {
                    IQuaneVelInfomation info = m_SourceObject;
                    IQuaneVelDescriptor desc = m_SourceObject;
                    // An icon set through the Icon property is kept. All other values are replaced
                    // by the source object's, including an id-less version set by
                    // SetQuaneVelDescriptor.
                    if (m_Icon == null)
                        m_Icon = info.Icon;
                    m_CompanyIcon = info.CompanyIcon;
                    m_Company = info.Company;
                    m_Description = info.Description;
                    m_Name = info.Name;
                    m_Version = desc.Version;
                }

                // The hook runs after every field is set, so overrides can use SourceObject,
                // ControlParent, UiTyp and the copied strings.
                retValue = OnControlInitialise();
            }
            catch (Exception e)
            {
                ex = e;
            }

            // ex is an Exception, so this call resolves to the base SetAsCompleted(Exception,
            // bool) overload; the bool overload below stores the hook's return value.
            if (ex != null)
                result.SetAsCompleted(ex, false);
            else
                result.SetAsCompleted(retValue, false);
        }


        /// <summary>
        /// The invoker has to be captured before StartAction because it decides where
        /// ActionInitialize runs. It also stays in m_GUIThreadInvoker for BeginShow,
        /// BeginSetLanguage and BeginUnload. If srcobj is not a clsPWBaseAddin, the previous
        /// invoker is used, null at first, and the action goes to the thread pool.
        /// </summary>
        IAsyncResult IQuaneVelControl.BeginInitialise(IQuaneVelWindow wnd, IQuaneVelDescriptor srcobj, QuaneVelEnumUserinterfaceType typ, string typinfo, AsyncCallback callback, object state)
        {
            var sourceObject = srcobj as clsPWBaseAddin;
            if (sourceObject != null)
            {
                m_GUIThreadInvoker = sourceObject.UIKernel.GUIThreadInvoker;
            }

            return clsAsyncResultFactory.StartAction(new clsActionParameterResult4<IQuaneVelWindow, IQuaneVelDescriptor, QuaneVelEnumUserinterfaceType, string>(new clsAsyncResult<bool>(callback, state), string.Empty, wnd, srcobj, typ, typinfo), ActionInitialize, m_GUIThreadInvoker);
        }

        bool IQuaneVelControl.EndInitialise(IAsyncResult asyncResult)
        {
            return clsAsyncResultFactory.EndActionBool(asyncResult);
        }


        /// <summary>
        /// Completes a result that carries no value: null as the exception means success, otherwise
        /// it holds the exception OnShow threw.
        /// </summary>
        void ActionShow(object state)
        {
            clsAsyncResultNoResult asyncRes = (clsAsyncResultNoResult)((clsActionParameter)state).AsyncResult;
            Exception resultException = null;
            try
            {
                OnShow();
            }
            catch (Exception e)
            {
                resultException = e;
            }

            if (resultException != null)
                asyncRes.SetAsCompleted(resultException, false);
            else
                asyncRes.SetAsCompleted(null, false);
        }

        IAsyncResult IQuaneVelControl1.BeginShow(AsyncCallback callback, object state)
        {
            return clsAsyncResultFactory.StartAction(new clsActionParameter(new clsAsyncResultNoResult(callback, state), string.Empty), ActionShow, m_GUIThreadInvoker);
        }

        void IQuaneVelControl1.EndShow(IAsyncResult asyncResult)
        {
            clsAsyncResultFactory.EndAction(asyncResult);
        }

        /// <summary>
        /// The id is stored before OnLanguage runs so the hook can read it through Language. The
        /// result is true unless the hook throws; m_Language keeps the new id even then.
        /// </summary>
        void ActionSetLanguage(object state)
        {    
            bool retValue = false;
            clsActionParameterResult1<int> parameter = (clsActionParameterResult1<int>)state;
            clsAsyncResult<bool> result = (clsAsyncResult<bool>)parameter.AsyncResult;
            Exception ex = null;

            try
            {
                m_Language = parameter.Result1;
                OnLanguage();
                retValue = true;
            }
            catch (Exception e)
            {
                ex = e;
            }

            if (ex != null)
                result.SetAsCompleted(ex, false);
            else
                result.SetAsCompleted(retValue, false);
        }

        /// <summary>
        /// 0 until the first BeginSetLanguage action has run.
        /// </summary>
        public int Language => m_Language;

        IAsyncResult IQuaneVelControl.BeginSetLanguage(int languageid, AsyncCallback callback, object state)
        {
            return clsAsyncResultFactory.StartAction(new clsActionParameterResult1<int>(new clsAsyncResult<bool>(callback, state), string.Empty, languageid), ActionSetLanguage, m_GUIThreadInvoker);
        }

        bool IQuaneVelControl.EndSetLanguage(IAsyncResult asyncResult)
        {
            return clsAsyncResultFactory.EndActionBool(asyncResult);
        }

        /// <summary>
        /// Only calls OnControlUnload; SourceObject and ControlParent stay set until Dispose.
        /// </summary>
        void ActionUnload(object state)
        {
            bool retValue = false;
            clsAsyncResult<bool> result = (clsAsyncResult<bool>)((clsActionParameter)state).AsyncResult;
            Exception ex = null;

            try
            {
                retValue = OnControlUnload();
            }
            catch (Exception e)
            {
                ex = e;
            }

            if (ex != null)
                result.SetAsCompleted(ex, false);
            else
                result.SetAsCompleted(retValue, false);
        }

        /// <summary>
        /// A clsAsyncResult&lt;bool&gt; goes inside a plain clsActionParameter, because
        /// ActionUnload needs no arguments but EndUnload returns the hook's bool.
        /// </summary>
        IAsyncResult IQuaneVelControl.BeginUnload(AsyncCallback callback, object state)
        {
            return clsAsyncResultFactory.StartAction(new clsActionParameter(new clsAsyncResult<bool>(callback, state), string.Empty), ActionUnload, m_GUIThreadInvoker);
        }

        bool IQuaneVelControl.EndUnload(IAsyncResult asyncResult)
        {
            return clsAsyncResultFactory.EndActionBool(asyncResult);
        }

        /// <summary>
        /// returns the actual control size 
        /// </summary>
        Size IQuaneVelControl.StandardSize
        {
            // Size.Empty means no standard size was set, so the current control Size is returned.
            // Example: a 567x143 control without SetStandardSize reports 567x143 and follows later
            // resizes; after SetStandardSize(new Size(400, 300)) it reports 400x300 whatever its
            // Size.
            get
            {
                if (m_StandardSize.IsEmpty)
                    return Size;
                else
                    return m_StandardSize;
            }
        }

        /// <summary>
        /// event when the standard size has changed
        /// </summary>
        public event EventHandler<QuaneVelEventBaseArgs> StandardSizeChanged;

        /// <summary>
        /// Specifies the control type used for parametrisation
        /// </summary>
        public QuaneVelEnumUserinterfaceType UiTyp
        {
            get
            {
                return m_Typ;
            }
        }

        /// <summary>
        /// Additional type information for parametrisation
        /// </summary>
        public string UiTypInfo
        {
            get
            {
                return m_TypInfo;
            }
        }

        #endregion

        /// <summary>
        /// Used in the derived class to set and notify the standard size of the control
        /// </summary>
        protected void SetStandardSize(Size size)
        {
            // Passing Size.Empty reverts StandardSize to the current Size. The event fires on
            // every call, even when the size is unchanged, and on the calling thread.
            m_StandardSize = size;

            StandardSizeChanged?.Invoke(this, new QuaneVelEventBaseArgs());
        }

        /// <summary>
        /// Used in the derived class to set the id and version
        /// </summary>
        protected void SetQuaneVelDescriptor(string id, string version)
        {
            // Call this before Id is read. An empty id lets the Id getter generate a GUID and set
            // DynamicId, and an empty version lets Version fill in an assembly version. Initialise
            // replaces the version when a source object is given, but never the id.
            m_Id = id;
            m_Version = version;
        }

        /// <summary>
        /// called during BeginInitialise
        /// </summary>
        protected virtual bool OnControlInitialise()
        {
            return true;
        }

        /// <summary>
        /// called during BeginUnload
        /// </summary>
        protected virtual bool OnControlUnload()
        {
            return true;
        }

        /// <summary>
        /// called during the setLanguage call when a new language is set by the framework
        /// </summary>
        protected virtual void OnLanguage()
        {
        }

        /// <summary>
        /// called when the control is shown by the framework
        /// </summary>
        protected virtual void OnShow()
        {
        }


        /// <summary>
        /// QuaneVel 3.0: gets a value if the Id is generated the first time
        /// </summary>
        public bool DynamicId
        {
            get
            {
                return m_DynamicId;
            }
        }

        /// <summary>
        /// source object from base initialise
        /// </summary>
        protected clsPWBaseAddin SourceObject
        {
            get
            {
                return m_SourceObject;
            }
        }

        /// <summary>
        /// control from base initialise
        /// </summary>
        protected IQuaneVelWindow ControlParent
        {
            get
            {
                return m_ControlParent;
            }
        }

        /// <summary>
        /// can be used for setting a caption of the window
        /// </summary>
        protected string Caption
        {
            get
            {
                return m_Caption;
            }
            set
            {
                // Setting null stores null and sends nothing. Without a host window yet, the
                // caption is kept and sent during initialise.
                m_Caption = value;

                if (m_Caption != null && m_ControlParent != null)
                {
                    // set the caption if available
                    m_ControlParent.BeginSetCaption(Guid.NewGuid().ToString(), m_Caption, null, null);
                }
            }
        }

        /// <summary>
        /// to set the returned icon
        /// </summary>
        protected Icon Icon
        {
            get
            {
                return m_Icon;
            }
            set
            {
                // An icon set here before initialise survives it; one set afterwards replaces the
                // icon copied from the source object.
                m_Icon = value;
            }
        }


        //HINWEIS: Die folgende Prozedur ist für den Windows Form-Designer erforderlich.
        //Das Verändern kann mit dem Windows Form-Designer erfolgen.  
        //Verwenden Sie nicht den Code-Editor zur Bearbeitung.
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ctrlPWBaseAddinControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Name = "ctrlPWBaseAddinControl";
            this.ResumeLayout(false);

        }


        /// <summary>
        /// Empty strings mark id and version as not set, and their getters fill them lazily.
        /// </summary>
        private string m_Id = "";
        private string m_Version = "";
        private string m_Company = "";
        private string m_Description = "";
        private string m_Name = "";
        private string m_TypInfo = "";
        private Size m_StandardSize = Size.Empty;
        /// <summary>
        /// Set only by the Id getter, when it generates an id.
        /// </summary>
        private bool m_DynamicId;
        private Icon m_CompanyIcon = null;
        private Icon m_Icon = null;
        private IQuaneVelWindow m_ControlParent = null;
        private clsPWBaseAddin m_SourceObject = null;
        /// <summary>
        /// Taken from the source object in BeginInitialise and reused by every later Begin call;
        /// null makes StartAction use the thread pool.
        /// </summary>
        private IQuaneVelGUIThreadInvoker m_GUIThreadInvoker = null;
        private QuaneVelEnumUserinterfaceType m_Typ;
        private int m_Language;
        private string m_Caption = null;

        private System.ComponentModel.IContainer components;
    }
}
