/*
 * Runs a derived action's work on the GUI thread and tracks its progress as a state value reported
 * to listeners. StartAction moves a NONE action to ACTIVE and queues DoStartAction through the
 * addin's UI kernel, which must implement IQuaneVelGUIThreadInvoker. Derived classes report later
 * states through SetState and failures through SetException. Dispose forces DONECANCEL and
 * detaches StateChanged subscribers.
 */
using System;
using PWID;
using PWID.Interfaces;
using PWID.Enumerations;
using PWID.Exceptions;


namespace PWBaseAddin.BaseClasses
{
	/// <summary>
	/// Base class for actions, which should run on the GUI thread
	/// </summary>
	public abstract class clsBaseAction : clsPWBaseClass
	{
		/// <summary>
		/// StartAction proceeds only while this holds NONE. SetState writes it under m_LockObject.
		/// </summary>
		private enumActionState m_State;

		private Exception m_Exception = null;

        private object m_LockObject = new object();

		private clsPWBaseAddin m_Addin;

		public delegate void DelgateStateChangedEvent(object sender, enumActionState newstate);

		public event DelgateStateChangedEvent StateChanged;

        /// <summary>
        /// Called before state is changed
        /// </summary>
        public event DelgateStateChangedEvent BeforeStateChanged;
		
		public clsBaseAction(clsPWBaseAddin addin)
		{
			m_Addin = addin;
		}

		protected override Boolean Dispose(Boolean disposing)
		{
			// Assigned directly rather than through SetState, so disposing raises no state events.
			m_State = enumActionState.DONECANCEL;
			m_Addin = null;
			StateChanged = null;

			return base.Dispose(disposing);
		}

		public bool StartAction()
		{
			bool bret = false;

			if (IsDisposed == false)
			{
				if (m_Addin != null)
				{
					// Guards against a second start. Once SetState(ACTIVE) has run, later calls
					// return false unless a derived class sets the state back to NONE.
					if (m_State == enumActionState.NONE)
					{
						IQuaneVelGUIThreadInvoker invoker = m_Addin.UIKernel as IQuaneVelGUIThreadInvoker;
						if (invoker != null)
						{
							bret = true;
							// ACTIVE is set before queuing, so listeners see it before
							// DoStartAction can run on the GUI thread.
							SetState(enumActionState.ACTIVE);
							invoker.BeginInvoke(new InvokeDelegate(DoStartAction));
						}
						else
						{
							// Without an invoker the action fails at once: the exception is
							// recorded, State stays NONE and false is returned.
							SetException(new QuaneVelExceptionInternalError("IQuaneVelGUIThreadInvoker not available!"));
						}
					}
				}
			}
			return bret;
		}

		protected abstract void DoStartAction();

		public virtual bool CancelAction()
		{
			//overwrite this, if your action can be cancelled
			return false;
		}
		
		protected virtual void SetState(enumActionState state)
		{

            // BeforeStateChanged receives the new state while State still returns the old one.
            if (BeforeStateChanged != null)
                BeforeStateChanged(this, state);

			lock (m_LockObject)
			{
				m_State = state;
			}
			
			if (StateChanged != null)
			{
				StateChanged(this, m_State);
			}
		}

		public enumActionState State
		{
			get { return m_State; }
		}

		[Obsolete("Property ErrorText is deprecated, please use Property Exception instead.")]
		public string ErrorText
		{
			get 
			{
				string err = "";
				if (m_Exception != null)
					err = m_Exception.Message;
				return err; }
		}

		public Exception Exception
		{
			get { return m_Exception ; }
		}

		[Obsolete("Function SetErrorText is deprecated, please use SetException instead.")]
		protected virtual void SetErrorText(string errorstr)
		{
			m_Exception = new Exception("ERROR: " + errorstr);
		}

		protected virtual void SetException(Exception exception)
		{
			if (exception != null)
			{
				// Only the innermost exception is kept, so a wrapper around an IOException stores
				// the IOException itself.
				while (exception.InnerException != null)
				{
					exception = exception.InnerException;
				}
			}
			m_Exception = exception;
		}

		private delegate void InvokeDelegate();

		public clsPWBaseAddin Addin
		{
			get { return m_Addin; }
		}

		public object Tag
		{
			get;
			set;
		}
	}
}
