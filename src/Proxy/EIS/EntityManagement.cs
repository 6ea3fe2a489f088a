namespace BMS.ServicesWrapper.Proxy.EIS {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="urn://eis/EntityManagement", ConfigurationName="Proxy.EIS.IEntityManagement")]
    public interface IEntityManagement {
        
        [System.ServiceModel.OperationContractAttribute(Action="urn://eis/EntityManagement/CreateEntity", ReplyAction="urn://eis/EntityManagement/CreateEntityResponse")]
        string CreateEntity(MinoTia.HL7.ITS.Extension.EIS.Entity entity);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn://eis/EntityManagement/UpdateTraitValues", ReplyAction="urn://eis/EntityManagement/UpdateTraitValuesResponse")]
        void UpdateTraitValues(MinoTia.HL7.ITS.Extension.EIS.Entity entity);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public interface IEntityManagementChannel : IEntityManagement, System.ServiceModel.IClientChannel {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public class EntityManagementClient : System.ServiceModel.ClientBase<IEntityManagement>, IEntityManagement, System.IDisposable {

        private EntityManagementClient _instance;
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
                _instance = new EntityManagementClient(_binding, _endpointAddress);
            }
            else
            {
                if (_endpointAddress != null)
                {
                    _instance = new EntityManagementClient(_endpointConfigurationName, _endpointAddress);
                }
                else
                {
                    if (_remoteAddress != null)
                    {
                        _instance = new EntityManagementClient(_endpointConfigurationName, _remoteAddress);
                    }
                    else
                    {
                        if (_endpointConfigurationName != null)
                        {
                            _instance = new EntityManagementClient(_endpointConfigurationName);
                        }
                        else
                        {
                            _instance = new EntityManagementClient();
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
                    ((System.ServiceModel.ClientBase<IEntityManagement>)_instance).Close();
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
                    ((System.ServiceModel.ClientBase<IEntityManagement>)_instance).Abort();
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

        public EntityManagementClient() : base()
        {
            _instance = this;
        }
        
        public EntityManagementClient(string endpointConfigurationName) : 
                base(endpointConfigurationName)
        {
            _instance = this;
            _endpointConfigurationName = endpointConfigurationName;
        }
        
        public EntityManagementClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
            _instance = this;
            _endpointConfigurationName = endpointConfigurationName;
            _remoteAddress = remoteAddress;
        }
        
        public EntityManagementClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
            _instance = this;
            _endpointConfigurationName = endpointConfigurationName;
            _endpointAddress = remoteAddress;
        }
        
        public EntityManagementClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress)
        {
            _instance = this;
            _binding = binding;
            _endpointAddress = remoteAddress;
        }
        
        public string CreateEntity(MinoTia.HL7.ITS.Extension.EIS.Entity entity)
        {
            try
            {
                return _instance.Channel.CreateEntity(entity);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                return _instance.Channel.CreateEntity(entity);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<EntityManagementClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public void UpdateTraitValues(MinoTia.HL7.ITS.Extension.EIS.Entity entity)
        {
            try
            {
                _instance.Channel.UpdateTraitValues(entity);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                _instance.Channel.UpdateTraitValues(entity);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<EntityManagementClient>(_instance, _endpointConfigurationName);
            }
        }
    }
}
