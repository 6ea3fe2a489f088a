namespace BMS.ServicesWrapper.BMService {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="urn://bms/BedManagerCache", ConfigurationName="BMService.IBedManagerCache")]
    public interface IBedManagerCache {
        
        [System.ServiceModel.OperationContractAttribute(Action="urn://bms/BedManagerCache/UpdateEISCache", ReplyAction="urn://bms/BedManagerCache/UpdateEISCacheResponse")]
        void UpdateEISCache(MinoTia.HL7.ITS.II id, string entityName);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn://bms/BedManagerCache/RemoveEISCache", ReplyAction="urn://bms/BedManagerCache/RemoveEISCacheResponse")]
        void RemoveEISCache(MinoTia.HL7.ITS.II id, string entityName);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn://bms/BedManagerCache/UpdateEVSCache", ReplyAction="urn://bms/BedManagerCache/UpdateEVSCacheResponse")]
        void UpdateEVSCache(string code, string vocabularyDomain);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn://bms/BedManagerCache/RemoveEVSCache", ReplyAction="urn://bms/BedManagerCache/RemoveEVSCacheResponse")]
        void RemoveEVSCache(string code, string vocabularyDomain);
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public class BedManagerCacheClient : System.ServiceModel.ClientBase<IBedManagerCache>, IBedManagerCache, System.IDisposable {

        private BedManagerCacheClient _instance;
        private string _endpointConfigurationName;
        private string _remoteAddress;
        private System.ServiceModel.EndpointAddress _endpointAddress;
        private System.ServiceModel.Channels.Binding _binding;

        private void InitProxyInstance()
        {
            try
            {
                if (_instance != null)
                {
                    if (_instance.State != System.ServiceModel.CommunicationState.Faulted)
                    {
                        _instance.Close();
                    }
                    else
                    {
                        _instance.Abort();
                    }
                }
            }
            catch
            {
            }

            if (_binding != null)
            {
                _instance = new BedManagerCacheClient(_binding, _endpointAddress);
            }
            else
            {
                if (_endpointAddress != null)
                {
                    _instance = new BedManagerCacheClient(_endpointConfigurationName, _endpointAddress);
                }
                else
                {
                    if (_remoteAddress != null)
                    {
                        _instance = new BedManagerCacheClient(_endpointConfigurationName, _remoteAddress);
                    }
                    else
                    {
                        if (_endpointConfigurationName != null)
                        {
                            _instance = new BedManagerCacheClient(_endpointConfigurationName);
                        }
                        else
                        {
                            _instance = new BedManagerCacheClient();
                        }
                    }
                }
            }

        }


        void System.IDisposable.Dispose() { Close(); }
        public void Close()
        {
            try
            {
                if (_instance != null)
                {
                    ((System.ServiceModel.ClientBase<IBedManagerCache>)_instance).Close();
                }

                if (_instance != (object)this)
                {
                    base.Close();    
                }
            }
            catch
            {
                Abort();
            }
        }

        public void Abort()
        {
            try
            {
                if (_instance != null)
                {
                    ((System.ServiceModel.ClientBase<IBedManagerCache>)_instance).Abort();
                }
                if (_instance != (object) this)
                {
                    base.Abort();
                }
            }
            catch
            {
            }
        }

        public BedManagerCacheClient() : base()
        {
            _instance = this;
        }
        
        public BedManagerCacheClient(string endpointConfigurationName) : 
                base(endpointConfigurationName)
        {
            _instance = this;
            _endpointConfigurationName = endpointConfigurationName;
        }
        
        public BedManagerCacheClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
            _instance = this;
            _endpointConfigurationName = endpointConfigurationName;
            _remoteAddress = remoteAddress;
        }
        
        public BedManagerCacheClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
            _instance = this;
            _endpointConfigurationName = endpointConfigurationName;
            _endpointAddress = remoteAddress;
        }
        
        public BedManagerCacheClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress)
        {
            _instance = this;
            _binding = binding;
            _endpointAddress = remoteAddress;
        }
        
        public void UpdateEISCache(MinoTia.HL7.ITS.II id, string entityName)
        {
            try
            {
                _instance.Channel.UpdateEISCache(id, entityName);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                _instance.Channel.UpdateEISCache(id, entityName);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<BedManagerCacheClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public void RemoveEISCache(MinoTia.HL7.ITS.II id, string entityName)
        {
            try
            {
                _instance.Channel.RemoveEISCache(id, entityName);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                _instance.Channel.RemoveEISCache(id, entityName);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<BedManagerCacheClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public void UpdateEVSCache(string code, string vocabularyDomain)
        {
            try
            {
                _instance.Channel.UpdateEVSCache(code, vocabularyDomain);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                _instance.Channel.UpdateEVSCache(code, vocabularyDomain);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<BedManagerCacheClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public void RemoveEVSCache(string code, string vocabularyDomain)
        {
            try
            {
                _instance.Channel.RemoveEVSCache(code, vocabularyDomain);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                _instance.Channel.RemoveEVSCache(code, vocabularyDomain);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<BedManagerCacheClient>(_instance, _endpointConfigurationName);
            }
        }
    }
}
