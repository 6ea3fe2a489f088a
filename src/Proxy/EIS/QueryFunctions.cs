namespace BMS.ServicesWrapper.Proxy.EIS {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="urn://eis/QueryFunctions", ConfigurationName="Proxy.EIS.IQueryFunctions")]
    public interface IQueryFunctions {
        
        [System.ServiceModel.OperationContractAttribute(Action="urn://eis/QueryFunctions/FindEntitiesById", ReplyAction="urn://eis/QueryFunctions/FindEntitiesByIdResponse")]
        System.Collections.Generic.List<MinoTia.HL7.ITS.Extension.EIS.Entity> FindEntitiesById(System.Collections.Generic.List<string> entityIdentifiers, string entityTypeIdentifier, string domainIdentifier, System.Collections.Generic.List<string> outputTraits);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn://eis/QueryFunctions/FindEntitiesByTrait", ReplyAction="urn://eis/QueryFunctions/FindEntitiesByTraitResponse")]
        System.Collections.Generic.List<MinoTia.HL7.ITS.Extension.EIS.Entity> FindEntitiesByTrait(MinoTia.HL7.ITS.Extension.EIS.TraitList inputTraits, System.Collections.Generic.List<string> outputTraits, System.Collections.Generic.List<string> domainIdentifiers, System.Collections.Generic.List<string> entityTypeIdentifiers);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn://eis/QueryFunctions/FindEntitiesByTraitWithPaging", ReplyAction="urn://eis/QueryFunctions/FindEntitiesByTraitWithPagingResponse")]
        System.Collections.Generic.List<MinoTia.HL7.ITS.Extension.EIS.Entity> FindEntitiesByTraitWithPaging(MinoTia.HL7.ITS.Extension.EIS.TraitList inputTraits, System.Collections.Generic.List<string> outputTraits, System.Collections.Generic.List<string> domainIdentifiers, System.Collections.Generic.List<string> entityTypeIdentifiers, string firstResult, int pageSize, out string lastResult);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn://eis/QueryFunctions/GetInformationForEntity", ReplyAction="urn://eis/QueryFunctions/GetInformationForEntityResponse")]
        MinoTia.HL7.ITS.Extension.EIS.Entity GetInformationForEntity(string domainIdentifier, string entityTypeIdentifier, string entityIdentifier);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public interface IQueryFunctionsChannel : IQueryFunctions, System.ServiceModel.IClientChannel {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public class QueryFunctionsClient : System.ServiceModel.ClientBase<IQueryFunctions>, IQueryFunctions, System.IDisposable {

        private QueryFunctionsClient _instance;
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
                _instance = new QueryFunctionsClient(_binding, _endpointAddress);
            }
            else
            {
                if (_endpointAddress != null)
                {
                    _instance = new QueryFunctionsClient(_endpointConfigurationName, _endpointAddress);
                }
                else
                {
                    if (_remoteAddress != null)
                    {
                        _instance = new QueryFunctionsClient(_endpointConfigurationName, _remoteAddress);
                    }
                    else
                    {
                        if (_endpointConfigurationName != null)
                        {
                            _instance = new QueryFunctionsClient(_endpointConfigurationName);
                        }
                        else
                        {
                            _instance = new QueryFunctionsClient();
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
                    ((System.ServiceModel.ClientBase<IQueryFunctions>)_instance).Close();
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
                    ((System.ServiceModel.ClientBase<IQueryFunctions>)_instance).Abort();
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

        public QueryFunctionsClient() : base()
        {
            _instance = this;
        }
        
        public QueryFunctionsClient(string endpointConfigurationName) : 
                base(endpointConfigurationName)
        {
            _instance = this;
            _endpointConfigurationName = endpointConfigurationName;
        }
        
        public QueryFunctionsClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
            _instance = this;
            _endpointConfigurationName = endpointConfigurationName;
            _remoteAddress = remoteAddress;
        }
        
        public QueryFunctionsClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
            _instance = this;
            _endpointConfigurationName = endpointConfigurationName;
            _endpointAddress = remoteAddress;
        }
        
        public QueryFunctionsClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress)
        {
            _instance = this;
            _binding = binding;
            _endpointAddress = remoteAddress;
        }
        
        public System.Collections.Generic.List<MinoTia.HL7.ITS.Extension.EIS.Entity> FindEntitiesById(System.Collections.Generic.List<string> entityIdentifiers, string entityTypeIdentifier, string domainIdentifier, System.Collections.Generic.List<string> outputTraits)
        {
            try
            {
                return _instance.Channel.FindEntitiesById(entityIdentifiers, entityTypeIdentifier, domainIdentifier, outputTraits);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                return _instance.Channel.FindEntitiesById(entityIdentifiers, entityTypeIdentifier, domainIdentifier, outputTraits);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<QueryFunctionsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public System.Collections.Generic.List<MinoTia.HL7.ITS.Extension.EIS.Entity> FindEntitiesByTrait(MinoTia.HL7.ITS.Extension.EIS.TraitList inputTraits, System.Collections.Generic.List<string> outputTraits, System.Collections.Generic.List<string> domainIdentifiers, System.Collections.Generic.List<string> entityTypeIdentifiers)
        {
            try
            {
                return _instance.Channel.FindEntitiesByTrait(inputTraits, outputTraits, domainIdentifiers, entityTypeIdentifiers);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                return _instance.Channel.FindEntitiesByTrait(inputTraits, outputTraits, domainIdentifiers, entityTypeIdentifiers);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<QueryFunctionsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public System.Collections.Generic.List<MinoTia.HL7.ITS.Extension.EIS.Entity> FindEntitiesByTraitWithPaging(MinoTia.HL7.ITS.Extension.EIS.TraitList inputTraits, System.Collections.Generic.List<string> outputTraits, System.Collections.Generic.List<string> domainIdentifiers, System.Collections.Generic.List<string> entityTypeIdentifiers, string firstResult, int pageSize, out string lastResult)
        {
            try
            {
                return _instance.Channel.FindEntitiesByTraitWithPaging(inputTraits, outputTraits, domainIdentifiers, entityTypeIdentifiers, firstResult, pageSize, out lastResult);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                return _instance.Channel.FindEntitiesByTraitWithPaging(inputTraits, outputTraits, domainIdentifiers, entityTypeIdentifiers, firstResult, pageSize, out lastResult);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<QueryFunctionsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public MinoTia.HL7.ITS.Extension.EIS.Entity GetInformationForEntity(string domainIdentifier, string entityTypeIdentifier, string entityIdentifier)
        {
            try
            {
                return _instance.Channel.GetInformationForEntity(domainIdentifier, entityTypeIdentifier, entityIdentifier);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                return _instance.Channel.GetInformationForEntity(domainIdentifier, entityTypeIdentifier, entityIdentifier);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<QueryFunctionsClient>(_instance, _endpointConfigurationName);
            }
        }
    }
}
