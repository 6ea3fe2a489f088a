namespace BMS.ServicesWrapper.Proxy.EVS.MAPI {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="urn://hl7.org/CTSMAPI", ConfigurationName="MinoTia.EVS.CTSMAPI.RuntimeOperations")]
    public interface RuntimeOperations {
        [System.ServiceModel.OperationContractAttribute(Action="urn://hl7.org/CTSMAPI/RuntimeOperations/expandValueSetWithProperties", ReplyAction="urn://hl7.org/CTSMAPI/RuntimeOperations/expandValueSetWithPropertiesResponse")]
        MinoTia.EVS.CTSMAPI.ListOfValueSetExpansionWithProperties expandValueSetWithProperties(MinoTia.HL7.ITS.ST valueSet_name, MinoTia.HL7.ITS.ST language_code, MinoTia.HL7.ITS.BL expandAll, int timeout, int sizeLimit, MinoTia.HL7.ITS.ST[] properties);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn://hl7.org/CTSMAPI/RuntimeOperations/lookupValueSetExansion_WP", ReplyAction="urn://hl7.org/CTSMAPI/RuntimeOperations/lookupValueSetExansion_WPResponse")]
        MinoTia.EVS.CTSMAPI.ValueSetExpansionPage lookupValueSetExansion_WP(MinoTia.HL7.ITS.ST vocabularyDomain_name, MinoTia.HL7.ITS.ST applicationContext_code, MinoTia.HL7.ITS.ST language_code, int timeout, int sizeLimit);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn://hl7.org/CTSMAPI/RuntimeOperations/expandValueSetExpansionContext_WP", ReplyAction="urn://hl7.org/CTSMAPI/RuntimeOperations/expandValueSetExpansionContext_WPResponse")]
        MinoTia.EVS.CTSMAPI.ValueSetExpansionPage expandValueSetExpansionContext_WP(byte[] expansionContext, int sizeLimit);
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
        
        public MinoTia.EVS.CTSMAPI.ListOfValueSetExpansionWithProperties expandValueSetWithProperties(MinoTia.HL7.ITS.ST valueSet_name, MinoTia.HL7.ITS.ST language_code, MinoTia.HL7.ITS.BL expandAll, int timeout, int sizeLimit, MinoTia.HL7.ITS.ST[] properties)
        {
            try
            {
                return _instance.Channel.expandValueSetWithProperties(valueSet_name, language_code, expandAll, timeout, sizeLimit, properties);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                return _instance.Channel.expandValueSetWithProperties(valueSet_name, language_code, expandAll, timeout, sizeLimit, properties);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<RuntimeOperationsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public MinoTia.EVS.CTSMAPI.ValueSetExpansionPage lookupValueSetExansion_WP(MinoTia.HL7.ITS.ST vocabularyDomain_name, MinoTia.HL7.ITS.ST applicationContext_code, MinoTia.HL7.ITS.ST language_code, int timeout, int sizeLimit)
        {
            try
            {
                return _instance.Channel.lookupValueSetExansion_WP(vocabularyDomain_name, applicationContext_code, language_code, timeout, sizeLimit);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                return _instance.Channel.lookupValueSetExansion_WP(vocabularyDomain_name, applicationContext_code, language_code, timeout, sizeLimit);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<RuntimeOperationsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public MinoTia.EVS.CTSMAPI.ValueSetExpansionPage expandValueSetExpansionContext_WP(byte[] expansionContext, int sizeLimit)
        {
            try
            {
                return _instance.Channel.expandValueSetExpansionContext_WP(expansionContext, sizeLimit);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                return _instance.Channel.expandValueSetExpansionContext_WP(expansionContext, sizeLimit);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<RuntimeOperationsClient>(_instance, _endpointConfigurationName);
            }
        }
    }
}
