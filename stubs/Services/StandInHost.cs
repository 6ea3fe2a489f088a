// Starts and stops the stand-ins of the remote services: every stand-in in this assembly is served on
// the addresses of the caller's WCF client endpoints (localhost).
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Configuration;

namespace BMS.StandIns
{
    /// <summary>
    /// Starts and stops the stand-in services on the addresses of the caller's configuration.
    /// </summary>
    public static class StandInHost
    {
        private static readonly List<ServiceHost> _hosts = new List<ServiceHost>();

        /// <summary>
        /// Opens one host per stand-in class that serves an endpoint of the caller's
        /// system.serviceModel/client section, with one endpoint per distinct address.
        /// </summary>
        public static void StartAll()
        {
            lock (_hosts)
            {
                if (_hosts.Count > 0)
                    return;
                var client = (ClientSection)ConfigurationManager.GetSection("system.serviceModel/client");
                var standIns = typeof(StandInHost).Assembly.GetTypes()
                    .Where(t => t.IsClass && !t.IsAbstract && t.GetCustomAttributes(typeof(ServiceBehaviorAttribute), false).Length > 0);
                foreach (var standIn in standIns)
                {
                    ServiceHost host = null;
                    var addresses = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                    foreach (ChannelEndpointElement endpoint in client.Endpoints)
                    {
                        var contract = standIn.GetInterfaces().FirstOrDefault(i => ContractName(i) == endpoint.Contract);
                        if (contract == null || !addresses.Add(contract.FullName + " " + endpoint.Address))
                            continue;
                        if (host == null)
                            host = new ServiceHost(Activator.CreateInstance(standIn));
                        host.AddServiceEndpoint(contract, Binding(), endpoint.Address);
                    }
                    if (host == null)
                        continue;
                    host.Open();
                    _hosts.Add(host);
                }
            }
        }

        /// <summary>
        /// Closes every host that StartAll opened.
        /// </summary>
        public static void StopAll()
        {
            lock (_hosts)
            {
                foreach (var host in _hosts)
                {
                    try { host.Close(); }
                    catch { host.Abort(); }
                }
                _hosts.Clear();
            }
        }

        /// <summary>
        /// The running instance of stand-in class T.
        /// </summary>
        public static T Get<T>() where T : class
        {
            lock (_hosts)
            {
                return _hosts.Select(h => h.SingletonInstance).OfType<T>().FirstOrDefault();
            }
        }

        private static string ContractName(Type contract)
        {
            var attribute = (ServiceContractAttribute)contract.GetCustomAttributes(typeof(ServiceContractAttribute), false).FirstOrDefault();
            return attribute == null ? null : (attribute.ConfigurationName ?? contract.FullName);
        }

        private static BasicHttpBinding Binding()
        {
            var binding = new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue, MaxBufferSize = int.MaxValue };
            binding.ReaderQuotas = System.Xml.XmlDictionaryReaderQuotas.Max;
            return binding;
        }
    }
}
