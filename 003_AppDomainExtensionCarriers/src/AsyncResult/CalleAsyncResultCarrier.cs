/*
 * Remotable handle identified by a Guid. It lives until Disconnect is called, because returning
 * null from InitializeLifetimeService disables its remoting lease.
 */
using System;
using System.Runtime.Remoting;

namespace AppDomainExtension.Carriers.AsyncResult
{
    internal class CalleAsyncResultCarrier : MarshalByRefObject
    {
        internal CalleAsyncResultCarrier (Guid id) { Id = id; }

        public Guid Id { get; private set; }

        public void Disconnect () { RemotingServices.Disconnect (this); }

        public override object InitializeLifetimeService () { return null; }
    }
}
