namespace BMS.ServicesWrapper.Proxy.EVS.VAPI {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="urn://hl7.org/CTSVAPI", ConfigurationName="MinoTia.EVS.CTSVAPI.RuntimeOperations")]
    public interface RuntimeOperations {
        [System.ServiceModel.OperationContractAttribute(Action="urn://hl7.org/CTSVAPI/RuntimeOperations/lookupCodeSystemInfo", ReplyAction="urn://hl7.org/CTSVAPI/RuntimeOperations/lookupCodeSystemInfoResponse")]
        MinoTia.EVS.CTSVAPI.CodeSystemInfo lookupCodeSystemInfo(string codeSystem_id, string codeSystem_version);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn://hl7.org/CTSVAPI/RuntimeOperations/isConceptIdValid", ReplyAction="urn://hl7.org/CTSVAPI/RuntimeOperations/isConceptIdValidResponse")]
        bool isConceptIdValid(MinoTia.EVS.CTSVAPI.ConceptId concept_id, bool activeConceptsOnly);
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class RuntimeOperationsClient : System.ServiceModel.ClientBase<RuntimeOperations>, RuntimeOperations, System.IDisposable {

        private RuntimeOperationsClient _instance;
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
                _instance = new RuntimeOperationsClient(_binding, _endpointAddress);
            }
            else
            {
                if (_endpointAddress != null)
                {
                    _instance = new RuntimeOperationsClient(_endpointConfigurationName, _endpointAddress);
                }
                else
                {
                    if (_remoteAddress != null)
                    {
                        _instance = new RuntimeOperationsClient(_endpointConfigurationName, _remoteAddress);
                    }
                    else
                    {
                        if (_endpointConfigurationName != null)
                        {
                            _instance = new RuntimeOperationsClient(_endpointConfigurationName);
                        }
                        else
                        {
                            _instance = new RuntimeOperationsClient();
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
                    ((System.ServiceModel.ClientBase<RuntimeOperations>)_instance).Close();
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
                    ((System.ServiceModel.ClientBase<RuntimeOperations>)_instance).Abort();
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

        public RuntimeOperationsClient() : base()
        {
            _instance = this;
        }
        
        public RuntimeOperationsClient(string endpointConfigurationName) : 
                base(endpointConfigurationName)
        {
            _instance = this;
            _endpointConfigurationName = endpointConfigurationName;
        }
        
        public RuntimeOperationsClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
            _instance = this;
            _endpointConfigurationName = endpointConfigurationName;
            _remoteAddress = remoteAddress;
        }
        
        public RuntimeOperationsClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
            _instance = this;
            _endpointConfigurationName = endpointConfigurationName;
            _endpointAddress = remoteAddress;
        }
        
        public RuntimeOperationsClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress)
        {
            _instance = this;
            _binding = binding;
            _endpointAddress = remoteAddress;
        }
        
        public MinoTia.EVS.CTSVAPI.CodeSystemInfo lookupCodeSystemInfo(string codeSystem_id, string codeSystem_version)
        {
            try
            {
                return _instance.Channel.lookupCodeSystemInfo(codeSystem_id, codeSystem_version);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                return _instance.Channel.lookupCodeSystemInfo(codeSystem_id, codeSystem_version);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<RuntimeOperationsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public bool isConceptIdValid(MinoTia.EVS.CTSVAPI.ConceptId concept_id, bool activeConceptsOnly)
        {
            try
            {
                return _instance.Channel.isConceptIdValid(concept_id, activeConceptsOnly);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                return _instance.Channel.isConceptIdValid(concept_id, activeConceptsOnly);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<RuntimeOperationsClient>(_instance, _endpointConfigurationName);
            }
        }
    }
}
