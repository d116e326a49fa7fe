/*
 * Runs an IInvokable's Invoke through a MarshalByRefObject and returns its result, so the call can
 * cross application-domain boundaries.
 */
using System;

namespace MarketingPlatform.Client.Common
{
    public class ProxyObject : MarshalByRefObject
    {
        public T Invoke<T>(IInvokable<T> invokable)
        {
            return invokable.Invoke();
        }
    }
}
