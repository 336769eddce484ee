/*
 * Implements the frame's descriptor, information and control interfaces, so subclasses only
 * override the On… hooks. Each Begin method runs its work at once inside Run and returns a result
 * that is already completed. The matching End method reads that result back through
 * AsyncResultFactory. BeginInitialise stores window, source and interface type before
 * OnInitialized runs, and BeginSetLanguage stores the LCID before OnLanguage runs, so the hooks
 * can read these properties. Version and company come from the assembly of the concrete subclass.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PWID.Enumerations;
using PWID.Interfaces;

namespace IxmeLix5
{
    /// <summary>
    /// Base of the add-in controls the frame opens in its windows. The frame's calls run at once on
    /// the calling (GUI) thread: BeginInitialise stores window, source and user-interface type and
    /// calls OnInitialized; BeginSetLanguage stores the LCID and calls OnLanguage; BeginShow calls
    /// OnShow; BeginUnload calls OnUnload. Errors surface from the matching End call.
    /// </summary>
    public partial class ctrlPWBase : UserControl, IQuaneVelDescriptor, IQuaneVelInfomation, IQuaneVelControl, IQuaneVelControl1
    {
        private string m_Id;

        /// <summary>
        /// With this constructor, Wnd, Source, UiTyp and UiTypInfo keep their defaults until
        /// BeginInitialise sets them.
        /// </summary>
        public ctrlPWBase() { }

        /// <summary>
        /// These preset values are overwritten by the ones the frame passes to BeginInitialise.
        /// </summary>
        public ctrlPWBase(IQuaneVelDescriptor source, QuaneVelEnumUserinterfaceType typ, string typinfo)
        {
            Source = source;
            UiTyp = typ;
            UiTypInfo = typinfo;
        }

        public IQuaneVelWindow Wnd { get; private set; }
        public IQuaneVelDescriptor Source { get; private set; }
        public QuaneVelEnumUserinterfaceType UiTyp { get; private set; }
        public string UiTypInfo { get; private set; }
        public int Language { get; private set; }

        protected virtual bool OnInitialized() { return true; }
        protected virtual bool OnUnload() { return true; }
        protected virtual void OnLanguage() { }
        protected virtual void OnShow() { }

        /// <summary>
        /// The id is created on first read and cached, so every later read returns the same value
        /// unless a subclass overrides this property.
        /// </summary>
        protected virtual string IQuaneVelDescriptor_Id { get { return m_Id ?? (m_Id = clsGuid.GetGuid()); } }
        public virtual string IQuaneVelInfomation_Name { get { return Name; } }
        public virtual Icon IQuaneVelInfomation_Icon { get { return null; } }

        string IQuaneVelDescriptor.Id { get { return IQuaneVelDescriptor_Id; } }
        /// <summary>
        /// GetType gives the runtime type, so the version is that of the subclass's assembly, not
        /// necessarily this one's.
        /// </summary>
        string IQuaneVelDescriptor.Version { get { return GetType().Assembly.GetName().Version.ToString(); } }
        QuaneVelEnumObjectTyp IQuaneVelDescriptor.ObjectTyp { get { return QuaneVelEnumObjectTyp.IQuaneVelControl; } }

        string IQuaneVelInfomation.Name { get { return IQuaneVelInfomation_Name; } }
        /// <summary>
        /// The description is the same text as the name.
        /// </summary>
        string IQuaneVelInfomation.Description { get { return IQuaneVelInfomation_Name; } }
        string IQuaneVelInfomation.Company { get { return GetType().Assembly.GetName().Name; } }
        Icon IQuaneVelInfomation.Icon { get { return IQuaneVelInfomation_Icon; } }
        Icon IQuaneVelInfomation.CompanyIcon { get { return null; } }

        /// <summary>
        /// The standard size reported to the frame is the control's current size.
        /// </summary>
        Size IQuaneVelControl.StandardSize { get { return Size; } }

        IAsyncResult IQuaneVelControl.BeginInitialise(IQuaneVelWindow wnd, IQuaneVelDescriptor srcobj, QuaneVelEnumUserinterfaceType typ, string typinfo, AsyncCallback callback, object state)
        {
            return Run(callback, state, () =>
            {
                Wnd = wnd;
                Source = srcobj;
                UiTyp = typ;
                UiTypInfo = typinfo;
                return OnInitialized();
            });
        }

        bool IQuaneVelControl.EndInitialise(IAsyncResult asyncResult) { return AsyncResultFactory.EndActionBool(asyncResult); }

        IAsyncResult IQuaneVelControl.BeginSetLanguage(int languageid, AsyncCallback callback, object state)
        {
            return Run(callback, state, () =>
            {
                Language = languageid;
                OnLanguage();
                return true;
            });
        }

        bool IQuaneVelControl.EndSetLanguage(IAsyncResult asyncResult) { return AsyncResultFactory.EndActionBool(asyncResult); }

        /// <summary>
        /// OnUnload fits Func&lt;bool&gt; as it stands, so its return value becomes the result.
        /// </summary>
        IAsyncResult IQuaneVelControl.BeginUnload(AsyncCallback callback, object state) { return Run(callback, state, OnUnload); }

        bool IQuaneVelControl.EndUnload(IAsyncResult asyncResult) { return AsyncResultFactory.EndActionBool(asyncResult); }

        IAsyncResult IQuaneVelControl1.BeginShow(AsyncCallback callback, object state)
        {
            return Run(callback, state, () => { OnShow(); return true; });
        }

        /// <summary>
        /// The boolean is read and discarded, because the show action always returns true.
        /// </summary>
        void IQuaneVelControl1.EndShow(IAsyncResult asyncResult) { AsyncResultFactory.EndActionBool(asyncResult); }

        private static IAsyncResult Run(AsyncCallback callback, object state, Func<bool> action)
        {
            // Both outcomes complete the result before it is returned, passing true as the second
            // argument of SetAsCompleted.
            var result = new AsyncResult<bool>(callback, state);
            bool value;
            try
            {
                value = action();
            }
            catch (Exception ex)
            {
                // An exception thrown by the hook is stored in the result instead of escaping from
                // the Begin call.
                result.SetAsCompleted(ex, true);
                return result;
            }
            result.SetAsCompleted(value, true);
            return result;
        }
    }
}
