namespace BMS.ServicesWrapper.Proxy.EVS.Edit {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="urn://hl7.org/CTSVAPI", ConfigurationName="MinoTia.EVS.CTSVAPI.CTSEditVocabulary")]
    public interface CTSEditVocabulary {
        [System.ServiceModel.OperationContractAttribute(Action="urn://hl7.org/CTSVAPI/CTSEditVocabulary/InsertConceptWithExpand", ReplyAction="urn://hl7.org/CTSVAPI/CTSEditVocabulary/InsertConceptWithExpandResponse")]
        void InsertConceptWithExpand(MinoTia.EVS.CTSVAPI.CompleteCodedConceptDescription[] concepts, bool[] expand);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn://hl7.org/CTSVAPI/CTSEditVocabulary/DeleteConceptWithExpand", ReplyAction="urn://hl7.org/CTSVAPI/CTSEditVocabulary/DeleteConceptWithExpandResponse")]
        void DeleteConceptWithExpand(MinoTia.EVS.CTSVAPI.ConceptId[] conceptIds);
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class CTSEditVocabularyClient : System.ServiceModel.ClientBase<CTSEditVocabulary>, CTSEditVocabulary, System.IDisposable {

        private CTSEditVocabularyClient _instance;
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
                _instance = new CTSEditVocabularyClient(_binding, _endpointAddress);
            }
            else
            {
                if (_endpointAddress != null)
                {
                    _instance = new CTSEditVocabularyClient(_endpointConfigurationName, _endpointAddress);
                }
                else
                {
                    if (_remoteAddress != null)
                    {
                        _instance = new CTSEditVocabularyClient(_endpointConfigurationName, _remoteAddress);
                    }
                    else
                    {
                        if (_endpointConfigurationName != null)
                        {
                            _instance = new CTSEditVocabularyClient(_endpointConfigurationName);
                        }
                        else
                        {
                            _instance = new CTSEditVocabularyClient();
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
                    ((System.ServiceModel.ClientBase<CTSEditVocabulary>)_instance).Close();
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
                    ((System.ServiceModel.ClientBase<CTSEditVocabulary>)_instance).Abort();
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

        public CTSEditVocabularyClient() : base()
        {
            _instance = this;
        }
        
        public CTSEditVocabularyClient(string endpointConfigurationName) : 
                base(endpointConfigurationName)
        {
            _instance = this;
            _endpointConfigurationName = endpointConfigurationName;
        }
        
        public CTSEditVocabularyClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
            _instance = this;
            _endpointConfigurationName = endpointConfigurationName;
            _remoteAddress = remoteAddress;
        }
        
        public CTSEditVocabularyClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
            _instance = this;
            _endpointConfigurationName = endpointConfigurationName;
            _endpointAddress = remoteAddress;
        }
        
        public CTSEditVocabularyClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress)
        {
            _instance = this;
            _binding = binding;
            _endpointAddress = remoteAddress;
        }
        
        public void InsertConceptWithExpand(MinoTia.EVS.CTSVAPI.CompleteCodedConceptDescription[] concepts, bool[] expand)
        {
            try
            {
                _instance.Channel.InsertConceptWithExpand(concepts, expand);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                _instance.Channel.InsertConceptWithExpand(concepts, expand);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<CTSEditVocabularyClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public void DeleteConceptWithExpand(MinoTia.EVS.CTSVAPI.ConceptId[] conceptIds)
        {
            try
            {
                _instance.Channel.DeleteConceptWithExpand(conceptIds);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                _instance.Channel.DeleteConceptWithExpand(conceptIds);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<CTSEditVocabularyClient>(_instance, _endpointConfigurationName);
            }
        }
    }
}
