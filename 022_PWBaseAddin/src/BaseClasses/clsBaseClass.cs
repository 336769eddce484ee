using System;
using System.Threading;

namespace PWBaseAddin.BaseClasses
{
	/// <summary>
	///  Base class for all QuaneVel classes
	/// </summary>
	public abstract class clsBaseClass : IDisposable
	{
		int m_Disposed = 0;

		protected clsBaseClass()
		{
		}

		~clsBaseClass()
		{
			// The finalizer calls Dispose(false) without setting m_Disposed, so IsDisposed stays
			// false here.
			Dispose(false);
		}

		#region IDisposable

		public void Dispose()
		{
			//dispose if not already disposed
			if (Interlocked.Exchange(ref m_Disposed, 1) == 0)
			{
				// Finalization is suppressed only when the override reports success; otherwise the
				// finalizer still runs later.
				if (Dispose(true))
				{
					GC.SuppressFinalize(this);
				}
			}
		}

		#endregion
		
		protected virtual Boolean Dispose(Boolean disposing)
		{
			//nothing by default
			return true;
		}

        /// <summary>
        /// returns true, if object is already disposed
        /// </summary>
        public Boolean IsDisposed
        {
            get { return m_Disposed != 0; }
        }
	}
}
