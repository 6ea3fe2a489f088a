using System;
using System.Collections.Concurrent;
using System.Linq;
using System.ServiceModel;

namespace BMS.Utils
{
    /// <summary>
    /// Pool of service clients per endpoint name.
    /// </summary>
    public static class ProxyManager
    {
        private static readonly ConcurrentDictionary<string, ConcurrentBag<object>> _pool = new ConcurrentDictionary<string, ConcurrentBag<object>>();

        /// <summary>
        /// Takes a usable client of the endpoint from the pool, or creates one.
        /// </summary>
        public static T GetProxy<T>(string endpointName)
        {
            ConcurrentBag<object> bag;
            object proxy;
            if (_pool.TryGetValue(endpointName, out bag))
            {
                while (bag.TryTake(out proxy))
                {
                    CommunicationState state = ((ICommunicationObject)proxy).State;
                    if (state == CommunicationState.Created || state == CommunicationState.Opened)
                        return (T)proxy;
                    Abort(proxy);
                }
            }
            return (T)Activator.CreateInstance(typeof(T), endpointName);
        }

        /// <summary>
        /// Hands a client back to the pool of its endpoint; a broken one is aborted instead.
        /// </summary>
        public static void ReturnProxy<T>(T proxy, string endpointName)
        {
            if (proxy == null || endpointName == null)
                return;
            CommunicationState state = ((ICommunicationObject)proxy).State;
            if (state == CommunicationState.Faulted || state == CommunicationState.Closed || state == CommunicationState.Closing)
            {
                Abort(proxy);
                return;
            }
            ConcurrentBag<object> bag = _pool.GetOrAdd(endpointName, name => new ConcurrentBag<object>());
            if (!bag.Contains(proxy))
                bag.Add(proxy);
        }

        /// <summary>
        /// True when the exception means a broken channel: the client is to be made anew and the call made once more.
        /// </summary>
        public static bool CheckThrownException(Exception ex)
        {
            if (ex is CommunicationObjectAbortedException || ex is CommunicationObjectFaultedException || ex is ObjectDisposedException)
                return true;
            return ex is CommunicationException && !(ex is FaultException);
        }

        private static void Abort(object proxy)
        {
            try
            {
                ((ICommunicationObject)proxy).Abort();
            }
            catch
            {
            }
        }
    }
}
