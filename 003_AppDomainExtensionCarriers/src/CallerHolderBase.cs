/*
 * Caller-side holders are passed by reference and never expire on a lease, so they live until
 * Disconnect is called.
 */
using System;
using System.Runtime.Remoting;

namespace AppDomainExtension.Carriers
{
    internal class CallerHolderBase : MarshalByRefObject
    {
        public void Disconnect () { RemotingServices.Disconnect (this); }

        public override object InitializeLifetimeService () { return null; }
    }
}
