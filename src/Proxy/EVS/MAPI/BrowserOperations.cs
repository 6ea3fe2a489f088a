namespace BMS.ServicesWrapper.Proxy.EVS.MAPI {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="urn://hl7.org/CTSMAPI", ConfigurationName="MinoTia.EVS.CTSMAPI.BrowserOperations")]
    public interface BrowserOperations {
        [System.ServiceModel.OperationContractAttribute(Action="urn://hl7.org/CTSMAPI/BrowserOperations/getSupportedCodeSystems", ReplyAction="urn://hl7.org/CTSMAPI/BrowserOperations/getSupportedCodeSystemsResponse")]
        MinoTia.EVS.CTSMAPI.CodeSystemDescriptor[] getSupportedCodeSystems(string matchText, string matchAlgorithm_code, int timeout, int sizeLimit);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn://hl7.org/CTSMAPI/BrowserOperations/lookupValueSetForDomain", ReplyAction="urn://hl7.org/CTSMAPI/BrowserOperations/lookupValueSetForDomainResponse")]
        MinoTia.EVS.CTSMAPI.ValueSetDescriptor lookupValueSetForDomain(MinoTia.HL7.ITS.ST vocabularyDomain_name, MinoTia.HL7.ITS.ST applicationContext_code);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn://hl7.org/CTSMAPI/BrowserOperations/lookupValueSetInfo", ReplyAction="urn://hl7.org/CTSMAPI/BrowserOperations/lookupValueSetInfoResponse")]
        MinoTia.EVS.CTSMAPI.FullValueSetDescription lookupValueSetInfo(MinoTia.HL7.ITS.UID valueSet_id, MinoTia.HL7.ITS.ST valueSet_name);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn://hl7.org/CTSMAPI/BrowserOperations/lookupConceptCodesByCodeInValueSet", ReplyAction="urn://hl7.org/CTSMAPI/BrowserOperations/lookupConceptCodesByCodeInValueSetResponse")]
        MinoTia.HL7.ITS.CD[] lookupConceptCodesByCodeInValueSet(string valueSet_id, string matchText, string matchAlgorithm_code, string language_code, bool activeConceptsOnly, int timeout, int sizeLimit);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn://hl7.org/CTSMAPI/BrowserOperations/lookupConceptCodesByDesignationInValueSet", ReplyAction="urn://hl7.org/CTSMAPI/BrowserOperations/lookupConceptCodesByDesignationInValueSetResponse")]
        MinoTia.HL7.ITS.CD[] lookupConceptCodesByDesignationInValueSet(string valueSet_id, string matchText, string matchAlgorithm_code, string language_code, bool activeConceptsOnly, int timeout, int sizeLimit);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn://hl7.org/CTSMAPI/BrowserOperations/lookupConceptCodesByCodeInValueSetWithPaging", ReplyAction="urn://hl7.org/CTSMAPI/BrowserOperations/lookupConceptCodesByCodeInValueSetWithPagingResponse")]
        MinoTia.HL7.ITS.CD[] lookupConceptCodesByCodeInValueSetWithPaging(string valueSet_id, string matchText, string matchAlgorithm_code, string language_code, bool activeConceptsOnly, int timeout, int sizeLimit, int offset, out int nextOffset);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn://hl7.org/CTSMAPI/BrowserOperations/lookupConceptCodesByCodeInValueSetWithProperties", ReplyAction="urn://hl7.org/CTSMAPI/BrowserOperations/lookupConceptCodesByCodeInValueSetWithPropertiesResponse")]
        MinoTia.EVS.CTSMAPI.CDWithProperties[] lookupConceptCodesByCodeInValueSetWithProperties(string valueSet_id, string matchText, string matchAlgorithm_code, string language_code, bool activeConceptsOnly, int timeout, int sizeLimit, string[] properties);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn://hl7.org/CTSMAPI/BrowserOperations/lookupConceptCodesByDesignationInValueSetWithProperties", ReplyAction="urn://hl7.org/CTSMAPI/BrowserOperations/lookupConceptCodesByDesignationInValueSetWithPropertiesResponse")]
        MinoTia.EVS.CTSMAPI.CDWithProperties[] lookupConceptCodesByDesignationInValueSetWithProperties(string valueSet_id, string matchText, string matchAlgorithm_code, string language_code, bool activeConceptsOnly, int timeout, int sizeLimit, string[] properties);
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class BrowserOperationsClient : System.ServiceModel.ClientBase<BrowserOperations>, BrowserOperations, System.IDisposable {

        private BrowserOperationsClient _instance;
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
                _instance = new BrowserOperationsClient(_binding, _endpointAddress);
            }
            else
            {
                if (_endpointAddress != null)
                {
                    _instance = new BrowserOperationsClient(_endpointConfigurationName, _endpointAddress);
                }
                else
                {
                    if (_remoteAddress != null)
                    {
                        _instance = new BrowserOperationsClient(_endpointConfigurationName, _remoteAddress);
                    }
                    else
                    {
                        if (_endpointConfigurationName != null)
                        {
                            _instance = new BrowserOperationsClient(_endpointConfigurationName);
                        }
                        else
                        {
                            _instance = new BrowserOperationsClient();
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
                    ((System.ServiceModel.ClientBase<BrowserOperations>)_instance).Close();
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
                    ((System.ServiceModel.ClientBase<BrowserOperations>)_instance).Abort();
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

        public BrowserOperationsClient() : base()
        {
            _instance = this;
        }
        
        public BrowserOperationsClient(string endpointConfigurationName) : 
                base(endpointConfigurationName)
        {
            _instance = this;
            _endpointConfigurationName = endpointConfigurationName;
        }
        
        public BrowserOperationsClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
            _instance = this;
            _endpointConfigurationName = endpointConfigurationName;
            _remoteAddress = remoteAddress;
        }
        
        public BrowserOperationsClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
            _instance = this;
            _endpointConfigurationName = endpointConfigurationName;
            _endpointAddress = remoteAddress;
        }
        
        public BrowserOperationsClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress)
        {
            _instance = this;
            _binding = binding;
            _endpointAddress = remoteAddress;
        }
        
        public MinoTia.EVS.CTSMAPI.CodeSystemDescriptor[] getSupportedCodeSystems(string matchText, string matchAlgorithm_code, int timeout, int sizeLimit)
        {
            try
            {
                return _instance.Channel.getSupportedCodeSystems(matchText, matchAlgorithm_code, timeout, sizeLimit);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                return _instance.Channel.getSupportedCodeSystems(matchText, matchAlgorithm_code, timeout, sizeLimit);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<BrowserOperationsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public MinoTia.EVS.CTSMAPI.ValueSetDescriptor lookupValueSetForDomain(MinoTia.HL7.ITS.ST vocabularyDomain_name, MinoTia.HL7.ITS.ST applicationContext_code)
        {
            try
            {
                return _instance.Channel.lookupValueSetForDomain(vocabularyDomain_name, applicationContext_code);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                return _instance.Channel.lookupValueSetForDomain(vocabularyDomain_name, applicationContext_code);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<BrowserOperationsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public MinoTia.EVS.CTSMAPI.FullValueSetDescription lookupValueSetInfo(MinoTia.HL7.ITS.UID valueSet_id, MinoTia.HL7.ITS.ST valueSet_name)
        {
            try
            {
                return _instance.Channel.lookupValueSetInfo(valueSet_id, valueSet_name);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                return _instance.Channel.lookupValueSetInfo(valueSet_id, valueSet_name);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<BrowserOperationsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public MinoTia.HL7.ITS.CD[] lookupConceptCodesByCodeInValueSet(string valueSet_id, string matchText, string matchAlgorithm_code, string language_code, bool activeConceptsOnly, int timeout, int sizeLimit)
        {
            try
            {
                return _instance.Channel.lookupConceptCodesByCodeInValueSet(valueSet_id, matchText, matchAlgorithm_code, language_code, activeConceptsOnly, timeout, sizeLimit);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                return _instance.Channel.lookupConceptCodesByCodeInValueSet(valueSet_id, matchText, matchAlgorithm_code, language_code, activeConceptsOnly, timeout, sizeLimit);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<BrowserOperationsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public MinoTia.HL7.ITS.CD[] lookupConceptCodesByDesignationInValueSet(string valueSet_id, string matchText, string matchAlgorithm_code, string language_code, bool activeConceptsOnly, int timeout, int sizeLimit)
        {
            try
            {
                return _instance.Channel.lookupConceptCodesByDesignationInValueSet(valueSet_id, matchText, matchAlgorithm_code, language_code, activeConceptsOnly, timeout, sizeLimit);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                return _instance.Channel.lookupConceptCodesByDesignationInValueSet(valueSet_id, matchText, matchAlgorithm_code, language_code, activeConceptsOnly, timeout, sizeLimit);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<BrowserOperationsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public MinoTia.HL7.ITS.CD[] lookupConceptCodesByCodeInValueSetWithPaging(string valueSet_id, string matchText, string matchAlgorithm_code, string language_code, bool activeConceptsOnly, int timeout, int sizeLimit, int offset, out int nextOffset)
        {
            try
            {
                return _instance.Channel.lookupConceptCodesByCodeInValueSetWithPaging(valueSet_id, matchText, matchAlgorithm_code, language_code, activeConceptsOnly, timeout, sizeLimit, offset, out nextOffset);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                return _instance.Channel.lookupConceptCodesByCodeInValueSetWithPaging(valueSet_id, matchText, matchAlgorithm_code, language_code, activeConceptsOnly, timeout, sizeLimit, offset, out nextOffset);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<BrowserOperationsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public MinoTia.EVS.CTSMAPI.CDWithProperties[] lookupConceptCodesByCodeInValueSetWithProperties(string valueSet_id, string matchText, string matchAlgorithm_code, string language_code, bool activeConceptsOnly, int timeout, int sizeLimit, string[] properties)
        {
            try
            {
                return _instance.Channel.lookupConceptCodesByCodeInValueSetWithProperties(valueSet_id, matchText, matchAlgorithm_code, language_code, activeConceptsOnly, timeout, sizeLimit, properties);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                return _instance.Channel.lookupConceptCodesByCodeInValueSetWithProperties(valueSet_id, matchText, matchAlgorithm_code, language_code, activeConceptsOnly, timeout, sizeLimit, properties);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<BrowserOperationsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public MinoTia.EVS.CTSMAPI.CDWithProperties[] lookupConceptCodesByDesignationInValueSetWithProperties(string valueSet_id, string matchText, string matchAlgorithm_code, string language_code, bool activeConceptsOnly, int timeout, int sizeLimit, string[] properties)
        {
            try
            {
                return _instance.Channel.lookupConceptCodesByDesignationInValueSetWithProperties(valueSet_id, matchText, matchAlgorithm_code, language_code, activeConceptsOnly, timeout, sizeLimit, properties);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                return _instance.Channel.lookupConceptCodesByDesignationInValueSetWithProperties(valueSet_id, matchText, matchAlgorithm_code, language_code, activeConceptsOnly, timeout, sizeLimit, properties);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<BrowserOperationsClient>(_instance, _endpointConfigurationName);
            }
        }
    }
}
