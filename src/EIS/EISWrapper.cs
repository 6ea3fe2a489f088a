/*
 * Holds the connection choice and concurrency limits shared by the other parts of this partial
 * ward wrapper. The constructor fixes the Windows flag and then creates the cache and two
 * semaphores. Each client property then returns the factory client that matches that flag. Every
 * property and the constructor runs its body inside try/finally, so the exit trace is written
 * whether the body returns or throws.
 */
using System;
using System.Reflection;
using System.Configuration;
using System.Security.Permissions;
using System.Threading;

using MinoTia.Tracing;
using MinoTia.HL7.ITS;

using BMS.Utils;
using BMS.Facade.Data;
using BMS.Facade.Data.Util;
using BMS.ServicesWrapper.Security;

using BMS.ServicesWrapper.Proxy.EIS;
using MinoTia.HL7.ITS.Extension.EIS;

namespace BMS.ServicesWrapper.EIS
{
	internal partial class EISWrapper : IEISWrapper
	{
        /// <summary>
        /// Created in the constructor with a reference to this wrapper; ward reads check it before
        /// querying the entity service.
        /// </summary>
        private EISCache _cache;

		/// <summary>
		/// Returns the Windows or the other factory query client on each access, chosen by
		/// _isWindows.
		/// </summary>
		private QueryFunctionsClient QueryClient
		{
			get
			{
				DateTime entryTime = System.DateTime.UtcNow;
				if (IWTrace.IsEntryEnabled)
					IWTrace.Entry(MethodBase.GetCurrentMethod(), entryTime);

				try
				{
					if (_isWindows)
						return EISFactory.QueryFunctionsClientWindows;
					else
						return EISFactory.QueryFunctionsClient;
				}
				finally
				{
					if (IWTrace.IsExitEnabled)
						IWTrace.Exit(MethodBase.GetCurrentMethod(), DateTime.UtcNow, entryTime);
				}
			}
		}

		/// <summary>
		/// Public, unlike the other client properties, and it uses the same Windows flag to choose
		/// the factory client.
		/// </summary>
		public EntityManagementClient EntityClient
		{
			get
			{
				DateTime entryTime = System.DateTime.UtcNow;
				if (IWTrace.IsEntryEnabled)
					IWTrace.Entry(MethodBase.GetCurrentMethod(), entryTime);

				try
				{
					if (_isWindows)
						return EISFactory.EntityManagementClientWindows;
					else
						return EISFactory.EntityManagementClient;
				}
				finally
				{
					if (IWTrace.IsExitEnabled)
						IWTrace.Exit(MethodBase.GetCurrentMethod(), DateTime.UtcNow, entryTime);
				}
			}
		}

		/// <summary>
		/// Picks the security wrapper from the same factory family as the query clients, so all
		/// calls share one mode.
		/// </summary>
		private ISecurityWrapper SecurityWrapper
		{
			get
			{
				DateTime entryTime = System.DateTime.UtcNow;
				if (IWTrace.IsEntryEnabled)
					IWTrace.Entry(MethodBase.GetCurrentMethod(), entryTime);

				try
				{
				    if (_isWindows)
						return (SecurityFactory.InstanceWindows);
					else
						return (SecurityFactory.Instance);
				}
				finally
				{
					if (IWTrace.IsExitEnabled)
						IWTrace.Exit(MethodBase.GetCurrentMethod(), DateTime.UtcNow, entryTime);
				}
			}
		}
		
        /// <summary>
        /// Set only by the constructor.
        /// </summary>
        bool _isWindows = false;
        /// <summary>
        /// Field initializers run before the constructor body; this setting has no fallback, so a
        /// missing or non-numeric value makes int.Parse throw and construction fail.
        /// </summary>
        int _pageCount = Int32.Parse(ConfigurationManager.AppSettings["BMS_EIS_GET_ENTITY_FILTR_PAGE_SIZE"]);

        /// <summary>
        /// Caps concurrent direct query calls; eisCacheSemaphore caps the queuing of cache-service
        /// notifications.
        /// </summary>
        Semaphore eisSemaphore;
        Semaphore eisCacheSemaphore;


		public EISWrapper(bool isWindows)
		{
			DateTime entryTime = System.DateTime.UtcNow;
			if (IWTrace.IsEntryEnabled)
				IWTrace.Entry(MethodBase.GetCurrentMethod(), entryTime);

			try
			{
				_isWindows = isWindows;
			    _cache = new EISCache(this);

                int maxConcurrentCalls = 0;
                try
                {
                    // int.Parse throws for a missing (null) or non-numeric setting, and the catch
                    // then uses 30.
                    maxConcurrentCalls = int.Parse(ConfigurationManager.AppSettings["BMS_EIS_LongRunningMethodsMaxConcurrentCalls"]);
                }
                catch
                {
                    maxConcurrentCalls = 30;
                }

                // The initial count equals the maximum, so every slot starts free; with 30, thirty
                // callers pass WaitOne and the thirty-first blocks until one calls Release.
                eisSemaphore = new Semaphore(maxConcurrentCalls, maxConcurrentCalls);

                int maxConcurrentCacheCalls = 0;
                try
                {
                    maxConcurrentCacheCalls = int.Parse(ConfigurationManager.AppSettings["BMS_Cache_MaxConcurrentCalls"]);
                }
                catch
                {
                    maxConcurrentCacheCalls = 100;
                }

                eisCacheSemaphore = new Semaphore(maxConcurrentCacheCalls, maxConcurrentCacheCalls);
			}
			finally
			{
				if (IWTrace.IsExitEnabled)
					IWTrace.Exit(MethodBase.GetCurrentMethod(), DateTime.UtcNow, entryTime);
			}
		}
	}
}
