using BMS.Utils;
using EVSProxy = BMS.ServicesWrapper.Proxy.EVS;

namespace BMS.ServicesWrapper.EVS
{
    /// <summary>
    /// The vocabulary wrappers and the pooled clients of the vocabulary service.
    /// </summary>
    public static class EVSFactory
    {
        private static readonly IEVSWrapper _instance = new EVSWrapper(false);
        private static readonly IEVSWrapper _instanceWindows = new EVSWrapper(true);

        /// <summary>
        /// The wrapper over the default clients.
        /// </summary>
        public static IEVSWrapper Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// The wrapper over the Windows-authenticated clients.
        /// </summary>
        public static IEVSWrapper InstanceWindows
        {
            get { return _instanceWindows; }
        }

        /// <summary>
        /// A client of the message browse service from the pool.
        /// </summary>
        public static EVSProxy.MAPI.BrowserOperationsClient CTSMessageBrowse
        {
            get { return ProxyManager.GetProxy<EVSProxy.MAPI.BrowserOperationsClient>("CTSMessageBrowse"); }
        }

        /// <summary>
        /// A client of the message browse service from the pool (Windows-authenticated endpoint).
        /// </summary>
        public static EVSProxy.MAPI.BrowserOperationsClient CTSMessageBrowseWindows
        {
            get { return ProxyManager.GetProxy<EVSProxy.MAPI.BrowserOperationsClient>("CTSMessageBrowseWindows"); }
        }

        /// <summary>
        /// A client of the message runtime service from the pool.
        /// </summary>
        public static EVSProxy.MAPI.RuntimeOperationsClient CTSMessageRuntime
        {
            get { return ProxyManager.GetProxy<EVSProxy.MAPI.RuntimeOperationsClient>("CTSMessageRuntime"); }
        }

        /// <summary>
        /// A client of the message runtime service from the pool (Windows-authenticated endpoint).
        /// </summary>
        public static EVSProxy.MAPI.RuntimeOperationsClient CTSMessageRuntimeWindows
        {
            get { return ProxyManager.GetProxy<EVSProxy.MAPI.RuntimeOperationsClient>("CTSMessageRuntimeWindows"); }
        }

        /// <summary>
        /// A client of the vocabulary runtime service from the pool.
        /// </summary>
        public static EVSProxy.VAPI.RuntimeOperationsClient CTSVocabularyRuntime
        {
            get { return ProxyManager.GetProxy<EVSProxy.VAPI.RuntimeOperationsClient>("CTSVocabularyRuntime"); }
        }

        /// <summary>
        /// A client of the vocabulary runtime service from the pool (Windows-authenticated endpoint).
        /// </summary>
        public static EVSProxy.VAPI.RuntimeOperationsClient CTSVocabularyRuntimeWindows
        {
            get { return ProxyManager.GetProxy<EVSProxy.VAPI.RuntimeOperationsClient>("CTSVocabularyRuntimeWindows"); }
        }

        /// <summary>
        /// A client of the vocabulary browse service from the pool.
        /// </summary>
        public static EVSProxy.VAPI.BrowserOperationsClient CTSVocabularyBrowse
        {
            get { return ProxyManager.GetProxy<EVSProxy.VAPI.BrowserOperationsClient>("CTSVocabularyBrowse"); }
        }

        /// <summary>
        /// A client of the vocabulary browse service from the pool (Windows-authenticated endpoint).
        /// </summary>
        public static EVSProxy.VAPI.BrowserOperationsClient CTSVocabularyBrowseWindows
        {
            get { return ProxyManager.GetProxy<EVSProxy.VAPI.BrowserOperationsClient>("CTSVocabularyBrowseWindows"); }
        }

        /// <summary>
        /// A client of the vocabulary edit service from the pool.
        /// </summary>
        public static EVSProxy.Edit.CTSEditVocabularyClient CTSEditVocabulary
        {
            get { return ProxyManager.GetProxy<EVSProxy.Edit.CTSEditVocabularyClient>("CTSEditVocabulary"); }
        }

        /// <summary>
        /// A client of the vocabulary edit service from the pool (Windows-authenticated endpoint).
        /// </summary>
        public static EVSProxy.Edit.CTSEditVocabularyClient CTSEditVocabularyWindows
        {
            get { return ProxyManager.GetProxy<EVSProxy.Edit.CTSEditVocabularyClient>("CTSEditVocabularyWindows"); }
        }

        /// <summary>
        /// A client of the message edit service from the pool.
        /// </summary>
        public static EVSProxy.Edit.MessageEditClient MessageEdit
        {
            get { return ProxyManager.GetProxy<EVSProxy.Edit.MessageEditClient>("MessageEdit"); }
        }

        /// <summary>
        /// A client of the message edit service from the pool (Windows-authenticated endpoint).
        /// </summary>
        public static EVSProxy.Edit.MessageEditClient MessageEditWindows
        {
            get { return ProxyManager.GetProxy<EVSProxy.Edit.MessageEditClient>("MessageEditWindows"); }
        }
    }
}
