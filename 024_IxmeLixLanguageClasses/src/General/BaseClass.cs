/*
 * Gives subclasses a dispose pattern in which Dispose() calls the overridable Dispose(bool) at
 * most once, guarded by an atomic flag. The finalizer calls it with false, and finalization is
 * suppressed only when the override returns true.
 */
using System;
using System.Threading;

namespace IxmeLix.Language.Classes.General
{
    public abstract class BaseClass : IDisposable
    {
        private int m_Disposed;

        public BaseClass() { }
        ~BaseClass()
        {
            DoDispose(false);
        }

        public void Dispose()
        {
            if ((Interlocked.Exchange(ref m_Disposed, 1) == 0) && DoDispose(true))
            {
                GC.SuppressFinalize(this);
            }
        }

        protected virtual bool Dispose(bool disposing)
        {
            return true;
        }

        internal bool IsDisposed
        {
            get
            {
                return (m_Disposed != 0);
            }
        }

        private bool DoDispose(bool flag)
        {
            return Dispose(flag);
        }
    }
}
