namespace MinoTia.Security.Authorization.PolicyAdministrationPoint {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Runtime.Serialization.DataContractAttribute(Name="User", Namespace="http://schemas.datacontract.org/2004/07/MinoTia.Security.Authorization.Po" +
        "licyAdministrationPoint")]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MinoTia.Security.Authorization.PolicyAdministrationPoint.Role))]
    public partial class User : MinoTia.Security.Authorization.PolicyAdministrationPoint.DefinitionBase {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string login;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Login {
            get {
                return this.login;
            }
            set {
                if ((object.ReferenceEquals(this.login, value) != true)) {
                    this.login = value;
                    this.RaisePropertyChanged("Login");
                }
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Role", Namespace="http://schemas.datacontract.org/2004/07/MinoTia.Security.Authorization.Po" +
        "licyAdministrationPoint")]
    [System.SerializableAttribute()]
    public partial class Role : MinoTia.Security.Authorization.PolicyAdministrationPoint.User {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string descriptionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string highLevelSecurityDescriptionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string lowLevelSecurityDescriptionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string nameField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="description")]
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.descriptionField, value) != true)) {
                    this.descriptionField = value;
                    this.RaisePropertyChanged("Description");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string highLevelSecurityDescription {
            get {
                return this.highLevelSecurityDescriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.highLevelSecurityDescriptionField, value) != true)) {
                    this.highLevelSecurityDescriptionField = value;
                    this.RaisePropertyChanged("highLevelSecurityDescription");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string lowLevelSecurityDescription {
            get {
                return this.lowLevelSecurityDescriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.lowLevelSecurityDescriptionField, value) != true)) {
                    this.lowLevelSecurityDescriptionField = value;
                    this.RaisePropertyChanged("lowLevelSecurityDescription");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="name")]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                if ((object.ReferenceEquals(this.nameField, value) != true)) {
                    this.nameField = value;
                    this.RaisePropertyChanged("Name");
                }
            }
        }
    }
    
    [System.Runtime.Serialization.DataContractAttribute(Name="AdministrationException", Namespace="http://schemas.datacontract.org/2004/07/MinoTia.Security.Authorization.Po" +
        "licyAdministrationPoint")]
    [System.SerializableAttribute()]
    public partial class AdministrationException : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Task", Namespace="http://schemas.datacontract.org/2004/07/MinoTia.Security.Authorization.Po" +
        "licyAdministrationPoint")]
    [System.SerializableAttribute()]
    public partial class Task : MinoTia.Security.Authorization.PolicyAdministrationPoint.User {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string descriptionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string nameField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string description {
            get {
                return this.descriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.descriptionField, value) != true)) {
                    this.descriptionField = value;
                    this.RaisePropertyChanged("description");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string name {
            get {
                return this.nameField;
            }
            set {
                if ((object.ReferenceEquals(this.nameField, value) != true)) {
                    this.nameField = value;
                    this.RaisePropertyChanged("name");
                }
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Operation", Namespace="http://schemas.datacontract.org/2004/07/MinoTia.Security.Authorization.Po" +
        "licyAdministrationPoint")]
    [System.SerializableAttribute()]
    public partial class Operation : MinoTia.Security.Authorization.PolicyAdministrationPoint.User {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string descriptionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string nameField;
        
        private string squareGuidField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string description {
            get {
                return this.descriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.descriptionField, value) != true)) {
                    this.descriptionField = value;
                    this.RaisePropertyChanged("description");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string name {
            get {
                return this.nameField;
            }
            set {
                if ((object.ReferenceEquals(this.nameField, value) != true)) {
                    this.nameField = value;
                    this.RaisePropertyChanged("name");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string squareGuid {
            get {
                return this.squareGuidField;
            }
            set {
                if ((object.ReferenceEquals(this.squareGuidField, value) != true)) {
                    this.squareGuidField = value;
                    this.RaisePropertyChanged("squareGuid");
                }
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Runtime.Serialization.DataContractAttribute(Name="EntityType", Namespace="http://schemas.datacontract.org/2004/07/MinoTia.Security.Authorization.Po" +
        "licyAdministrationPoint")]
    [System.SerializableAttribute()]
    public partial class EntityType : MinoTia.Security.Authorization.PolicyAdministrationPoint.TableBase {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.Guid> IdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string descriptionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string nameField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public new System.Nullable<System.Guid> Id {
            get {
                return this.IdField;
            }
            set {
                if ((this.IdField.Equals(value) != true)) {
                    this.IdField = value;
                    this.RaisePropertyChanged("Id");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string description {
            get {
                return this.descriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.descriptionField, value) != true)) {
                    this.descriptionField = value;
                    this.RaisePropertyChanged("description");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string name {
            get {
                return this.nameField;
            }
            set {
                if ((object.ReferenceEquals(this.nameField, value) != true)) {
                    this.nameField = value;
                    this.RaisePropertyChanged("name");
                }
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Runtime.Serialization.DataContractAttribute(Name="TableBase", Namespace="http://schemas.datacontract.org/2004/07/MinoTia.Security.Authorization.Po" +
        "licyAdministrationPoint")]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MinoTia.Security.Authorization.PolicyAdministrationPoint.EntityType))]
    public partial class TableBase : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.Guid> idField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.Guid> Id {
            get {
                return this.idField;
            }
            set {
                if ((this.idField.Equals(value) != true)) {
                    this.idField = value;
                    this.RaisePropertyChanged("Id");
                }
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Subscription", Namespace="http://schemas.datacontract.org/2004/07/MinoTia.Security.Authorization.Po" +
        "licyAdministrationPoint")]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MinoTia.Security.Authorization.PolicyAdministrationPoint.SubscriptionEventArgs))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MinoTia.Security.Authorization.PolicyAdministrationPoint.SubscriptionValidationEventArgs))]
    public partial class Subscription : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.Guid> IdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string addressField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string engineField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.Guid> Id {
            get {
                return this.IdField;
            }
            set {
                if ((this.IdField.Equals(value) != true)) {
                    this.IdField = value;
                    this.RaisePropertyChanged("Id");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string address {
            get {
                return this.addressField;
            }
            set {
                if ((object.ReferenceEquals(this.addressField, value) != true)) {
                    this.addressField = value;
                    this.RaisePropertyChanged("address");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string engine {
            get {
                return this.engineField;
            }
            set {
                if ((object.ReferenceEquals(this.engineField, value) != true)) {
                    this.engineField = value;
                    this.RaisePropertyChanged("engine");
                }
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SubscriptionEventArgs", Namespace="http://schemas.datacontract.org/2004/07/MinoTia.Security.Authorization.Po" +
        "licyAdministrationPoint")]
    [System.SerializableAttribute()]
    public partial class SubscriptionEventArgs : MinoTia.Security.Authorization.PolicyAdministrationPoint.Subscription {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private string descriptionField;
        
        private string machineField;
        
        private string statusField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string description {
            get {
                return this.descriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.descriptionField, value) != true)) {
                    this.descriptionField = value;
                    this.RaisePropertyChanged("description");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string machine {
            get {
                return this.machineField;
            }
            set {
                if ((object.ReferenceEquals(this.machineField, value) != true)) {
                    this.machineField = value;
                    this.RaisePropertyChanged("machine");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string status {
            get {
                return this.statusField;
            }
            set {
                if ((object.ReferenceEquals(this.statusField, value) != true)) {
                    this.statusField = value;
                    this.RaisePropertyChanged("status");
                }
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SubscriptionValidationEventArgs", Namespace="http://schemas.datacontract.org/2004/07/MinoTia.Security.Authorization.Po" +
        "licyAdministrationPoint")]
    [System.SerializableAttribute()]
    public partial class SubscriptionValidationEventArgs : MinoTia.Security.Authorization.PolicyAdministrationPoint.Subscription {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private bool pingSuccessField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool pingSuccess {
            get {
                return this.pingSuccessField;
            }
            set {
                if ((this.pingSuccessField.Equals(value) != true)) {
                    this.pingSuccessField = value;
                    this.RaisePropertyChanged("pingSuccess");
                }
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Role_Resource", Namespace="http://schemas.datacontract.org/2004/07/MinoTia.Security.Authorization.Po" +
        "licyAdministrationPoint")]
    [System.SerializableAttribute()]
    public partial class Role_Resource : MinoTia.Security.Authorization.PolicyAdministrationPoint.User {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Role_Operation", Namespace="http://schemas.datacontract.org/2004/07/MinoTia.Security.Authorization.Po" +
        "licyAdministrationPoint")]
    [System.SerializableAttribute()]
    public partial class Role_Operation : MinoTia.Security.Authorization.PolicyAdministrationPoint.User {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Runtime.Serialization.DataContractAttribute(Name="DefinitionBase", Namespace="http://schemas.datacontract.org/2004/07/MinoTia.Security.Authorization.Po" +
        "licyAdministrationPoint")]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MinoTia.Security.Authorization.PolicyAdministrationPoint.User))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MinoTia.Security.Authorization.PolicyAdministrationPoint.Role))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MinoTia.Security.Authorization.PolicyAdministrationPoint.AdministrationException))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MinoTia.Security.Authorization.PolicyAdministrationPoint.Task))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MinoTia.Security.Authorization.PolicyAdministrationPoint.Operation))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MinoTia.Security.Authorization.PolicyAdministrationPoint.EntityType))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MinoTia.Security.Authorization.PolicyAdministrationPoint.TableBase))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MinoTia.Security.Authorization.PolicyAdministrationPoint.Subscription))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MinoTia.Security.Authorization.PolicyAdministrationPoint.SubscriptionEventArgs))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MinoTia.Security.Authorization.PolicyAdministrationPoint.SubscriptionValidationEventArgs))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MinoTia.Security.Authorization.PolicyAdministrationPoint.Role_Resource))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MinoTia.Security.Authorization.PolicyAdministrationPoint.Role_Operation))]
    public partial class DefinitionBase : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Runtime.Serialization.DataContractAttribute(Name="UserGroup", Namespace="http://schemas.datacontract.org/2004/07/MinoTia.Security.Authorization.Po" +
        "licyAdministrationPoint")]
    [System.SerializableAttribute()]
    public partial class UserGroup : MinoTia.Security.Authorization.PolicyAdministrationPoint.Role {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
    }
}

namespace MinoTia.Security.Authorization.PolicyAdministrationPoint {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="PolicyAdministrationPoint.IAdministrativeFunctions")]
    public interface IAdministrativeFunctions {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAdministrativeFunctions/AddRole", ReplyAction="http://tempuri.org/IAdministrativeFunctions/AddRoleResponse")]
        string AddRole(string name, string description);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAdministrativeFunctions/DeleteRole", ReplyAction="http://tempuri.org/IAdministrativeFunctions/DeleteRoleResponse")]
        string DeleteRole(string id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAdministrativeFunctions/UpdateRole", ReplyAction="http://tempuri.org/IAdministrativeFunctions/UpdateRoleResponse")]
        bool UpdateRole(string id, string name, string description);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAdministrativeFunctions/UpdateTask", ReplyAction="http://tempuri.org/IAdministrativeFunctions/UpdateTaskResponse")]
        bool UpdateTask(string id, string name, string description);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAdministrativeFunctions/UpdateOperation", ReplyAction="http://tempuri.org/IAdministrativeFunctions/UpdateOperationResponse")]
        bool UpdateOperation(string id, string name, string description);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAdministrativeFunctions/IsChild", ReplyAction="http://tempuri.org/IAdministrativeFunctions/IsChildResponse")]
        bool IsChild(string id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAdministrativeFunctions/AssignUser", ReplyAction="http://tempuri.org/IAdministrativeFunctions/AssignUserResponse")]
        void AssignUser(string userId, string roleId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAdministrativeFunctions/DeassignUser", ReplyAction="http://tempuri.org/IAdministrativeFunctions/DeassignUserResponse")]
        void DeassignUser(string userId, string roleId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAdministrativeFunctions/GrantPermission", ReplyAction="http://tempuri.org/IAdministrativeFunctions/GrantPermissionResponse")]
        void GrantPermission(string resourceId, string actionId, string roleId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAdministrativeFunctions/RevokePermission", ReplyAction="http://tempuri.org/IAdministrativeFunctions/RevokePermissionResponse")]
        void RevokePermission(string resourceId, string actionId, string roleId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAdministrativeFunctions/GetRoles", ReplyAction="http://tempuri.org/IAdministrativeFunctions/GetRolesResponse")]
        System.Collections.Generic.List<MinoTia.Security.Authorization.PolicyAdministrationPoint.Role> GetRoles(bool assignedOnly);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAdministrativeFunctions/GetUserRoles", ReplyAction="http://tempuri.org/IAdministrativeFunctions/GetUserRolesResponse")]
        System.Collections.Generic.List<MinoTia.Security.Authorization.PolicyAdministrationPoint.Role> GetUserRoles(MinoTia.Security.Authorization.PolicyAdministrationPoint.User user);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAdministrativeFunctions/GetOperations", ReplyAction="http://tempuri.org/IAdministrativeFunctions/GetOperationsResponse")]
        System.Collections.Generic.List<MinoTia.Security.Authorization.PolicyAdministrationPoint.Operation> GetOperations();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAdministrativeFunctions/GetTasks", ReplyAction="http://tempuri.org/IAdministrativeFunctions/GetTasksResponse")]
        System.Collections.Generic.List<MinoTia.Security.Authorization.PolicyAdministrationPoint.Task> GetTasks();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAdministrativeFunctions/AddOperation", ReplyAction="http://tempuri.org/IAdministrativeFunctions/AddOperationResponse")]
        string AddOperation(string name, string description);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAdministrativeFunctions/DeleteOperation", ReplyAction="http://tempuri.org/IAdministrativeFunctions/DeleteOperationResponse")]
        void DeleteOperation(string id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAdministrativeFunctions/AddTask", ReplyAction="http://tempuri.org/IAdministrativeFunctions/AddTaskResponse")]
        string AddTask(string name, string description);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAdministrativeFunctions/DeleteTask", ReplyAction="http://tempuri.org/IAdministrativeFunctions/DeleteTaskResponse")]
        void DeleteTask(string id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAdministrativeFunctions/AssignOperations", ReplyAction="http://tempuri.org/IAdministrativeFunctions/AssignOperationsResponse")]
        void AssignOperations(System.Collections.Generic.List<string> operationIds, string taskId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAdministrativeFunctions/DeassignOperations", ReplyAction="http://tempuri.org/IAdministrativeFunctions/DeassignOperationsResponse")]
        void DeassignOperations(System.Collections.Generic.List<string> operationIds, string taskId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAdministrativeFunctions/GetTaskDefinition", ReplyAction="http://tempuri.org/IAdministrativeFunctions/GetTaskDefinitionResponse")]
        System.Collections.Generic.List<MinoTia.Security.Authorization.PolicyAdministrationPoint.DefinitionBase> GetTaskDefinition(string taskId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAdministrativeFunctions/GetRoleDefinition", ReplyAction="http://tempuri.org/IAdministrativeFunctions/GetRoleDefinitionResponse")]
        System.Collections.Generic.List<MinoTia.Security.Authorization.PolicyAdministrationPoint.DefinitionBase> GetRoleDefinition(string roleId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAdministrativeFunctions/GetRolesDefinitionIntersect", ReplyAction="http://tempuri.org/IAdministrativeFunctions/GetRolesDefinitionIntersectResponse")]
        System.Collections.Generic.List<MinoTia.Security.Authorization.PolicyAdministrationPoint.DefinitionBase> GetRolesDefinitionIntersect(System.Collections.Generic.List<string> roleIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAdministrativeFunctions/GetRoleByName", ReplyAction="http://tempuri.org/IAdministrativeFunctions/GetRoleByNameResponse")]
        MinoTia.Security.Authorization.PolicyAdministrationPoint.Role GetRoleByName(string name);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAdministrativeFunctions/GetRoleByNameExcludingId", ReplyAction="http://tempuri.org/IAdministrativeFunctions/GetRoleByNameExcludingIdResponse")]
        MinoTia.Security.Authorization.PolicyAdministrationPoint.Role GetRoleByNameExcludingId(string name, System.Guid id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAdministrativeFunctions/GetTaskByName", ReplyAction="http://tempuri.org/IAdministrativeFunctions/GetTaskByNameResponse")]
        MinoTia.Security.Authorization.PolicyAdministrationPoint.Task GetTaskByName(string name);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAdministrativeFunctions/GetTaskByNameExcludingId", ReplyAction="http://tempuri.org/IAdministrativeFunctions/GetTaskByNameExcludingIdResponse")]
        MinoTia.Security.Authorization.PolicyAdministrationPoint.Task GetTaskByNameExcludingId(string name, System.Guid id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAdministrativeFunctions/GetOperationByName", ReplyAction="http://tempuri.org/IAdministrativeFunctions/GetOperationByNameResponse")]
        MinoTia.Security.Authorization.PolicyAdministrationPoint.Operation GetOperationByName(string name);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAdministrativeFunctions/GetOperationByNameExcludingId", ReplyAction="http://tempuri.org/IAdministrativeFunctions/GetOperationByNameExcludingIdResponse")]
        MinoTia.Security.Authorization.PolicyAdministrationPoint.Operation GetOperationByNameExcludingId(string name, System.Guid id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAdministrativeFunctions/GetPermissionsByResourceType", ReplyAction="http://tempuri.org/IAdministrativeFunctions/GetPermissionsByResourceTypeResponse")]
        System.Collections.Generic.List<MinoTia.Security.Authorization.PolicyAdministrationPoint.DefinitionBase> GetPermissionsByResourceType(string resourceType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAdministrativeFunctions/GetPolicy", ReplyAction="http://tempuri.org/IAdministrativeFunctions/GetPolicyResponse")]
        System.Collections.Generic.List<MinoTia.Security.Authorization.PolicyAdministrationPoint.Role> GetPolicy(string resourceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAdministrativeFunctions/GetBulkPolicies", ReplyAction="http://tempuri.org/IAdministrativeFunctions/GetBulkPoliciesResponse")]
        System.Collections.Generic.List<MinoTia.Security.Authorization.PolicyAdministrationPoint.Role_Resource> GetBulkPolicies(string resourceIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAdministrativeFunctions/InsertResource", ReplyAction="http://tempuri.org/IAdministrativeFunctions/InsertResourceResponse")]
        void InsertResource(string resource, string resourceType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAdministrativeFunctions/GetRoleUsers", ReplyAction="http://tempuri.org/IAdministrativeFunctions/GetRoleUsersResponse")]
        System.Collections.Generic.List<MinoTia.Security.Authorization.PolicyAdministrationPoint.User> GetRoleUsers(System.Guid roleId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAdministrativeFunctions/AssignRole", ReplyAction="http://tempuri.org/IAdministrativeFunctions/AssignRoleResponse")]
        void AssignRole(System.Guid roleId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAdministrativeFunctions/DeassignRole", ReplyAction="http://tempuri.org/IAdministrativeFunctions/DeassignRoleResponse")]
        void DeassignRole(System.Guid roleId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAdministrativeFunctions/GetConnectedRolesAndOperations", ReplyAction="http://tempuri.org/IAdministrativeFunctions/GetConnectedRolesAndOperationsResponse")]
        System.Collections.Generic.List<MinoTia.Security.Authorization.PolicyAdministrationPoint.Role_Operation> GetConnectedRolesAndOperations(string resourceID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAdministrativeFunctions/ClearPermissionsForResource", ReplyAction="http://tempuri.org/IAdministrativeFunctions/ClearPermissionsForResourceResponse")]
        void ClearPermissionsForResource(string resourceID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAdministrativeFunctions/DeletePermissionForResourceAndOperation", ReplyAction="http://tempuri.org/IAdministrativeFunctions/DeletePermissionForResourceAndOperat" +
            "ionResponse")]
        void DeletePermissionForResourceAndOperation(string resourceID, string roleGUID, string actionGUID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAdministrativeFunctions/DeletePermissionsForResourcesAndOperati" +
            "ons", ReplyAction="http://tempuri.org/IAdministrativeFunctions/DeletePermissionsForResourcesAndOperationsR" +
            "esponse")]
        void DeletePermissionsForResourcesAndOperations(string[] resourceIDs, string[] roleGUIDs, string[] actionGUIDs);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAdministrativeFunctions/InsertPermissionForResourceAndOperati" +
            "on", ReplyAction="http://tempuri.org/IAdministrativeFunctions/InsertPermissionForResourceAndOperationResp" +
            "onse")]
        void InsertPermissionForResourceAndOperation(string resourceID, string roleGUID, string actionGUID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAdministrativeFunctions/InsertPermissionsForResourcesAndOpera" +
            "tions", ReplyAction="http://tempuri.org/IAdministrativeFunctions/InsertPermissionsForResourcesAndOperation" +
            "sResponse")]
        void InsertPermissionsForResourcesAndOperations(string[] resourceIDs, string[] roleGUIDs, string[] actionGUIDs);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAdministrativeFunctions/SyncronizeAllSubscribers", ReplyAction="http://tempuri.org/IAdministrativeFunctions/SyncronizeAllSubscribersResponse")]
        void SyncronizeAllSubscribers(System.Collections.Generic.List<string> subscriptionIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAdministrativeFunctions/GetSubscriptions", ReplyAction="http://tempuri.org/IAdministrativeFunctions/GetSubscriptionsResponse")]
        System.Collections.Generic.List<MinoTia.Security.Authorization.PolicyAdministrationPoint.Subscription> GetSubscriptions();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAdministrativeFunctions/GetCurrentDomain", ReplyAction="http://tempuri.org/IAdministrativeFunctions/GetCurrentDomainResponse")]
        string GetCurrentDomain();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAdministrativeFunctions/GetUserDefinedRoles", ReplyAction="http://tempuri.org/IAdministrativeFunctions/GetUserDefinedRolesResponse")]
        System.Collections.Generic.List<MinoTia.Security.Authorization.PolicyAdministrationPoint.Role> GetUserDefinedRoles(bool assignedOnly);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAdministrativeFunctions/SetCurrentDomain", ReplyAction="http://tempuri.org/IAdministrativeFunctions/SetCurrentDomainResponse")]
        void SetCurrentDomain(string newDomain);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAdministrativeFunctions/GetAvailableDomains", ReplyAction="http://tempuri.org/IAdministrativeFunctions/GetAvailableDomainsResponse")]
        System.Collections.Generic.List<string> GetAvailableDomains();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAdministrativeFunctions/GetAvailableDomainsForUser", ReplyAction="http://tempuri.org/IAdministrativeFunctions/GetAvailableDomainsForUserResponse")]
        System.Collections.Generic.List<string> GetAvailableDomainsForUser(string userId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAdministrativeFunctions/GetAllUserRoles", ReplyAction="http://tempuri.org/IAdministrativeFunctions/GetAllUserRolesResponse")]
        System.Collections.Generic.List<string> GetAllUserRoles();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAdministrativeFunctions/GetCallerIsSuperUser", ReplyAction="http://tempuri.org/IAdministrativeFunctions/GetCallerIsSuperUserResponse")]
        bool GetCallerIsSuperUser();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAdministrativeFunctions/GetUserGroupId", ReplyAction="http://tempuri.org/IAdministrativeFunctions/GetUserGroupIdResponse")]
        string GetUserGroupId(string userRoleName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAdministrativeFunctions/ChangeUserPassword", ReplyAction="http://tempuri.org/IAdministrativeFunctions/ChangeUserPasswordResponse")]
        void ChangeUserPassword(string domainname, string username, string oldpassword, string newpassword);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAdministrativeFunctions/RefreshCache", ReplyAction="http://tempuri.org/IAdministrativeFunctions/RefreshCacheResponse")]
        void RefreshCache();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAdministrativeFunctions/GetEntityTypes", ReplyAction="http://tempuri.org/IAdministrativeFunctions/GetEntityTypesResponse")]
        System.Collections.Generic.List<MinoTia.Security.Authorization.PolicyAdministrationPoint.EntityType> GetEntityTypes();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAdministrativeFunctions/GetActionEntityTypes", ReplyAction="http://tempuri.org/IAdministrativeFunctions/GetActionEntityTypesResponse")]
        System.Collections.Generic.List<MinoTia.Security.Authorization.PolicyAdministrationPoint.EntityType> GetActionEntityTypes(string actionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAdministrativeFunctions/AddActionEntityType", ReplyAction="http://tempuri.org/IAdministrativeFunctions/AddActionEntityTypeResponse")]
        void AddActionEntityType(string entityTypeId, string actionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAdministrativeFunctions/DeleteActionEntityType", ReplyAction="http://tempuri.org/IAdministrativeFunctions/DeleteActionEntityTypeResponse")]
        void DeleteActionEntityType(string entityTypeId, string actionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAdministrativeFunctions/GetDomains", ReplyAction="http://tempuri.org/IAdministrativeFunctions/GetDomainsResponse")]
        System.Collections.Generic.List<string> GetDomains();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAdministrativeFunctions/GetUserBySid", ReplyAction="http://tempuri.org/IAdministrativeFunctions/GetUserBySidResponse")]
        MinoTia.Security.Authorization.PolicyAdministrationPoint.UserGroup GetUserBySid(string userSid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAdministrativeFunctions/GetUserByUserName", ReplyAction="http://tempuri.org/IAdministrativeFunctions/GetUserByUserNameResponse")]
        MinoTia.Security.Authorization.PolicyAdministrationPoint.UserGroup GetUserByUserName(string userName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAdministrativeFunctions/SearchUsers", ReplyAction="http://tempuri.org/IAdministrativeFunctions/SearchUsersResponse")]
        System.Collections.Generic.List<MinoTia.Security.Authorization.PolicyAdministrationPoint.UserGroup> SearchUsers(string domain, string searchText);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAdministrativeFunctions/GetUsersForGroups", ReplyAction="http://tempuri.org/IAdministrativeFunctions/GetUsersForGroupsResponse")]
        System.Collections.Generic.List<MinoTia.Security.Authorization.PolicyAdministrationPoint.UserGroup> GetUsersForGroups(System.Collections.Generic.List<MinoTia.Security.Authorization.PolicyAdministrationPoint.UserGroup> groups);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public interface IAdministrativeFunctionsChannel : MinoTia.Security.Authorization.PolicyAdministrationPoint.IAdministrativeFunctions, System.ServiceModel.IClientChannel {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public class AdministrativeFunctionsClient : System.ServiceModel.ClientBase<MinoTia.Security.Authorization.PolicyAdministrationPoint.IAdministrativeFunctions>, MinoTia.Security.Authorization.PolicyAdministrationPoint.IAdministrativeFunctions, System.IDisposable {

        private AdministrativeFunctionsClient _instance;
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
                _instance = new AdministrativeFunctionsClient(_binding, _endpointAddress);
            }
            else
            {
                if (_endpointAddress != null)
                {
                    _instance = new AdministrativeFunctionsClient(_endpointConfigurationName, _endpointAddress);
                }
                else
                {
                    if (_remoteAddress != null)
                    {
                        _instance = new AdministrativeFunctionsClient(_endpointConfigurationName, _remoteAddress);
                    }
                    else
                    {
                        if (_endpointConfigurationName != null)
                        {
                            _instance = new AdministrativeFunctionsClient(_endpointConfigurationName);
                        }
                        else
                        {
                            _instance = new AdministrativeFunctionsClient();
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
                    ((System.ServiceModel.ClientBase<MinoTia.Security.Authorization.PolicyAdministrationPoint.IAdministrativeFunctions>)_instance).Close();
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
                    ((System.ServiceModel.ClientBase<MinoTia.Security.Authorization.PolicyAdministrationPoint.IAdministrativeFunctions>)_instance).Abort();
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

        public AdministrativeFunctionsClient() : base()
        {
            _instance = this;
        }
        
        public AdministrativeFunctionsClient(string endpointConfigurationName) : 
                base(endpointConfigurationName)
        {
            _instance = this;
            _endpointConfigurationName = endpointConfigurationName;
        }
        
        public AdministrativeFunctionsClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
            _instance = this;
            _endpointConfigurationName = endpointConfigurationName;
            _remoteAddress = remoteAddress;
        }
        
        public AdministrativeFunctionsClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
            _instance = this;
            _endpointConfigurationName = endpointConfigurationName;
            _endpointAddress = remoteAddress;
        }
        
        public AdministrativeFunctionsClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress)
        {
            _instance = this;
            _binding = binding;
            _endpointAddress = remoteAddress;
        }
        
        public string AddRole(string name, string description)
        {
            try
            {
                return _instance.Channel.AddRole(name, description);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                return _instance.Channel.AddRole(name, description);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<AdministrativeFunctionsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public string DeleteRole(string id)
        {
            try
            {
                return _instance.Channel.DeleteRole(id);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                return _instance.Channel.DeleteRole(id);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<AdministrativeFunctionsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public bool UpdateRole(string id, string name, string description)
        {
            try
            {
                return _instance.Channel.UpdateRole(id, name, description);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                return _instance.Channel.UpdateRole(id, name, description);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<AdministrativeFunctionsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public bool UpdateTask(string id, string name, string description)
        {
            try
            {
                return _instance.Channel.UpdateTask(id, name, description);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                return _instance.Channel.UpdateTask(id, name, description);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<AdministrativeFunctionsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public bool UpdateOperation(string id, string name, string description)
        {
            try
            {
                return _instance.Channel.UpdateOperation(id, name, description);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                return _instance.Channel.UpdateOperation(id, name, description);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<AdministrativeFunctionsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public bool IsChild(string id)
        {
            try
            {
                return _instance.Channel.IsChild(id);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                return _instance.Channel.IsChild(id);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<AdministrativeFunctionsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public void AssignUser(string userId, string roleId)
        {
            try
            {
                _instance.Channel.AssignUser(userId, roleId);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                _instance.Channel.AssignUser(userId, roleId);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<AdministrativeFunctionsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public void DeassignUser(string userId, string roleId)
        {
            try
            {
                _instance.Channel.DeassignUser(userId, roleId);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                _instance.Channel.DeassignUser(userId, roleId);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<AdministrativeFunctionsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public void GrantPermission(string resourceId, string actionId, string roleId)
        {
            try
            {
                _instance.Channel.GrantPermission(resourceId, actionId, roleId);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                _instance.Channel.GrantPermission(resourceId, actionId, roleId);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<AdministrativeFunctionsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public void RevokePermission(string resourceId, string actionId, string roleId)
        {
            try
            {
                _instance.Channel.RevokePermission(resourceId, actionId, roleId);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                _instance.Channel.RevokePermission(resourceId, actionId, roleId);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<AdministrativeFunctionsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public System.Collections.Generic.List<MinoTia.Security.Authorization.PolicyAdministrationPoint.Role> GetRoles(bool ReturnPermissions)
        {
            try
            {
                return _instance.Channel.GetRoles(ReturnPermissions);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                return _instance.Channel.GetRoles(ReturnPermissions);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<AdministrativeFunctionsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public System.Collections.Generic.List<MinoTia.Security.Authorization.PolicyAdministrationPoint.Role> GetUserRoles(MinoTia.Security.Authorization.PolicyAdministrationPoint.User user)
        {
            try
            {
                return _instance.Channel.GetUserRoles(user);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                return _instance.Channel.GetUserRoles(user);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<AdministrativeFunctionsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public System.Collections.Generic.List<MinoTia.Security.Authorization.PolicyAdministrationPoint.Operation> GetOperations()
        {
            try
            {
                return _instance.Channel.GetOperations();
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                return _instance.Channel.GetOperations();
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<AdministrativeFunctionsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public System.Collections.Generic.List<MinoTia.Security.Authorization.PolicyAdministrationPoint.Task> GetTasks()
        {
            try
            {
                return _instance.Channel.GetTasks();
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                return _instance.Channel.GetTasks();
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<AdministrativeFunctionsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public string AddOperation(string name, string description)
        {
            try
            {
                return _instance.Channel.AddOperation(name, description);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                return _instance.Channel.AddOperation(name, description);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<AdministrativeFunctionsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public void DeleteOperation(string id)
        {
            try
            {
                _instance.Channel.DeleteOperation(id);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                _instance.Channel.DeleteOperation(id);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<AdministrativeFunctionsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public string AddTask(string name, string description)
        {
            try
            {
                return _instance.Channel.AddTask(name, description);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                return _instance.Channel.AddTask(name, description);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<AdministrativeFunctionsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public void DeleteTask(string id)
        {
            try
            {
                _instance.Channel.DeleteTask(id);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                _instance.Channel.DeleteTask(id);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<AdministrativeFunctionsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public void AssignOperations(System.Collections.Generic.List<string> operationIds, string taskId)
        {
            try
            {
                _instance.Channel.AssignOperations(operationIds, taskId);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                _instance.Channel.AssignOperations(operationIds, taskId);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<AdministrativeFunctionsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public void DeassignOperations(System.Collections.Generic.List<string> operationIds, string taskId)
        {
            try
            {
                _instance.Channel.DeassignOperations(operationIds, taskId);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                _instance.Channel.DeassignOperations(operationIds, taskId);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<AdministrativeFunctionsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public System.Collections.Generic.List<MinoTia.Security.Authorization.PolicyAdministrationPoint.DefinitionBase> GetTaskDefinition(string taskId)
        {
            try
            {
                return _instance.Channel.GetTaskDefinition(taskId);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                return _instance.Channel.GetTaskDefinition(taskId);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<AdministrativeFunctionsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public System.Collections.Generic.List<MinoTia.Security.Authorization.PolicyAdministrationPoint.DefinitionBase> GetRoleDefinition(string roleId)
        {
            try
            {
                return _instance.Channel.GetRoleDefinition(roleId);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                return _instance.Channel.GetRoleDefinition(roleId);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<AdministrativeFunctionsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public System.Collections.Generic.List<MinoTia.Security.Authorization.PolicyAdministrationPoint.DefinitionBase> GetRolesDefinitionIntersect(System.Collections.Generic.List<string> roleIds)
        {
            try
            {
                return _instance.Channel.GetRolesDefinitionIntersect(roleIds);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                return _instance.Channel.GetRolesDefinitionIntersect(roleIds);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<AdministrativeFunctionsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public MinoTia.Security.Authorization.PolicyAdministrationPoint.Role GetRoleByName(string name)
        {
            try
            {
                return _instance.Channel.GetRoleByName(name);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                return _instance.Channel.GetRoleByName(name);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<AdministrativeFunctionsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public MinoTia.Security.Authorization.PolicyAdministrationPoint.Role GetRoleByNameExcludingId(string name, System.Guid id)
        {
            try
            {
                return _instance.Channel.GetRoleByNameExcludingId(name, id);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                return _instance.Channel.GetRoleByNameExcludingId(name, id);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<AdministrativeFunctionsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public MinoTia.Security.Authorization.PolicyAdministrationPoint.Task GetTaskByName(string name)
        {
            try
            {
                return _instance.Channel.GetTaskByName(name);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                return _instance.Channel.GetTaskByName(name);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<AdministrativeFunctionsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public MinoTia.Security.Authorization.PolicyAdministrationPoint.Task GetTaskByNameExcludingId(string name, System.Guid id)
        {
            try
            {
                return _instance.Channel.GetTaskByNameExcludingId(name, id);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                return _instance.Channel.GetTaskByNameExcludingId(name, id);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<AdministrativeFunctionsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public MinoTia.Security.Authorization.PolicyAdministrationPoint.Operation GetOperationByName(string name)
        {
            try
            {
                return _instance.Channel.GetOperationByName(name);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                return _instance.Channel.GetOperationByName(name);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<AdministrativeFunctionsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public MinoTia.Security.Authorization.PolicyAdministrationPoint.Operation GetOperationByNameExcludingId(string name, System.Guid id)
        {
            try
            {
                return _instance.Channel.GetOperationByNameExcludingId(name, id);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                return _instance.Channel.GetOperationByNameExcludingId(name, id);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<AdministrativeFunctionsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public System.Collections.Generic.List<MinoTia.Security.Authorization.PolicyAdministrationPoint.DefinitionBase> GetPermissionsByResourceType(string resourceType)
        {
            try
            {
                return _instance.Channel.GetPermissionsByResourceType(resourceType);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                return _instance.Channel.GetPermissionsByResourceType(resourceType);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<AdministrativeFunctionsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public System.Collections.Generic.List<MinoTia.Security.Authorization.PolicyAdministrationPoint.Role> GetPolicy(string resourceId)
        {
            try
            {
                return _instance.Channel.GetPolicy(resourceId);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                return _instance.Channel.GetPolicy(resourceId);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<AdministrativeFunctionsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public System.Collections.Generic.List<MinoTia.Security.Authorization.PolicyAdministrationPoint.Role_Resource> GetBulkPolicies(string resourceIds)
        {
            try
            {
                return _instance.Channel.GetBulkPolicies(resourceIds);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                return _instance.Channel.GetBulkPolicies(resourceIds);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<AdministrativeFunctionsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public void InsertResource(string resource, string resourceType)
        {
            try
            {
                _instance.Channel.InsertResource(resource, resourceType);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                _instance.Channel.InsertResource(resource, resourceType);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<AdministrativeFunctionsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public System.Collections.Generic.List<MinoTia.Security.Authorization.PolicyAdministrationPoint.User> GetRoleUsers(System.Guid roleId)
        {
            try
            {
                return _instance.Channel.GetRoleUsers(roleId);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                return _instance.Channel.GetRoleUsers(roleId);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<AdministrativeFunctionsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public void AssignRole(System.Guid roleId)
        {
            try
            {
                _instance.Channel.AssignRole(roleId);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                _instance.Channel.AssignRole(roleId);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<AdministrativeFunctionsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public void DeassignRole(System.Guid roleId)
        {
            try
            {
                _instance.Channel.DeassignRole(roleId);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                _instance.Channel.DeassignRole(roleId);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<AdministrativeFunctionsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public System.Collections.Generic.List<MinoTia.Security.Authorization.PolicyAdministrationPoint.Role_Operation> GetConnectedRolesAndOperations(string resourceID)
        {
            try
            {
                return _instance.Channel.GetConnectedRolesAndOperations(resourceID);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                return _instance.Channel.GetConnectedRolesAndOperations(resourceID);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<AdministrativeFunctionsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public void ClearPermissionsForResource(string resourceID)
        {
            try
            {
                _instance.Channel.ClearPermissionsForResource(resourceID);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                _instance.Channel.ClearPermissionsForResource(resourceID);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<AdministrativeFunctionsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public void DeletePermissionForResourceAndOperation(string resourceID, string roleGUID, string actionGUID)
        {
            try
            {
                _instance.Channel.DeletePermissionForResourceAndOperation(resourceID, roleGUID, actionGUID);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                _instance.Channel.DeletePermissionForResourceAndOperation(resourceID, roleGUID, actionGUID);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<AdministrativeFunctionsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public void DeletePermissionsForResourcesAndOperations(string[] resourceIDs, string[] roleGUIDs, string[] actionGUIDs)
        {
            try
            {
                _instance.Channel.DeletePermissionsForResourcesAndOperations(resourceIDs, roleGUIDs, actionGUIDs);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                _instance.Channel.DeletePermissionsForResourcesAndOperations(resourceIDs, roleGUIDs, actionGUIDs);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<AdministrativeFunctionsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public void InsertPermissionForResourceAndOperation(string resourceID, string roleGUID, string actionGUID)
        {
            try
            {
                _instance.Channel.InsertPermissionForResourceAndOperation(resourceID, roleGUID, actionGUID);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                _instance.Channel.InsertPermissionForResourceAndOperation(resourceID, roleGUID, actionGUID);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<AdministrativeFunctionsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public void InsertPermissionsForResourcesAndOperations(string[] resourceIDs, string[] roleGUIDs, string[] actionGUIDs)
        {
            try
            {
                _instance.Channel.InsertPermissionsForResourcesAndOperations(resourceIDs, roleGUIDs, actionGUIDs);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                _instance.Channel.InsertPermissionsForResourcesAndOperations(resourceIDs, roleGUIDs, actionGUIDs);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<AdministrativeFunctionsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public void SyncronizeAllSubscribers(System.Collections.Generic.List<string> subscriptionIds)
        {
            try
            {
                _instance.Channel.SyncronizeAllSubscribers(subscriptionIds);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                _instance.Channel.SyncronizeAllSubscribers(subscriptionIds);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<AdministrativeFunctionsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public System.Collections.Generic.List<MinoTia.Security.Authorization.PolicyAdministrationPoint.Subscription> GetSubscriptions()
        {
            try
            {
                return _instance.Channel.GetSubscriptions();
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                return _instance.Channel.GetSubscriptions();
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<AdministrativeFunctionsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public string GetCurrentDomain()
        {
            try
            {
                return _instance.Channel.GetCurrentDomain();
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                return _instance.Channel.GetCurrentDomain();
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<AdministrativeFunctionsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public System.Collections.Generic.List<MinoTia.Security.Authorization.PolicyAdministrationPoint.Role> GetUserDefinedRoles(bool assignedOnly)
        {
            try
            {
                return _instance.Channel.GetUserDefinedRoles(assignedOnly);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                return _instance.Channel.GetUserDefinedRoles(assignedOnly);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<AdministrativeFunctionsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public void SetCurrentDomain(string newDomain)
        {
            try
            {
                _instance.Channel.SetCurrentDomain(newDomain);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                _instance.Channel.SetCurrentDomain(newDomain);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<AdministrativeFunctionsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public System.Collections.Generic.List<string> GetAvailableDomains()
        {
            try
            {
                return _instance.Channel.GetAvailableDomains();
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                return _instance.Channel.GetAvailableDomains();
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<AdministrativeFunctionsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public System.Collections.Generic.List<string> GetAvailableDomainsForUser(string userId)
        {
            try
            {
                return _instance.Channel.GetAvailableDomainsForUser(userId);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                return _instance.Channel.GetAvailableDomainsForUser(userId);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<AdministrativeFunctionsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public System.Collections.Generic.List<string> GetAllUserRoles()
        {
            try
            {
                return _instance.Channel.GetAllUserRoles();
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                return _instance.Channel.GetAllUserRoles();
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<AdministrativeFunctionsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public bool GetCallerIsSuperUser()
        {
            try
            {
                return _instance.Channel.GetCallerIsSuperUser();
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                return _instance.Channel.GetCallerIsSuperUser();
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<AdministrativeFunctionsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public string GetUserGroupId(string userRoleName)
        {
            try
            {
                return _instance.Channel.GetUserGroupId(userRoleName);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                return _instance.Channel.GetUserGroupId(userRoleName);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<AdministrativeFunctionsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public void ChangeUserPassword(string domainname, string username, string oldpassword, string newpassword)
        {
            try
            {
                _instance.Channel.ChangeUserPassword(domainname, username, oldpassword, newpassword);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                _instance.Channel.ChangeUserPassword(domainname, username, oldpassword, newpassword);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<AdministrativeFunctionsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public void RefreshCache()
        {
            try
            {
                _instance.Channel.RefreshCache();
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                _instance.Channel.RefreshCache();
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<AdministrativeFunctionsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public System.Collections.Generic.List<MinoTia.Security.Authorization.PolicyAdministrationPoint.EntityType> GetEntityTypes()
        {
            try
            {
                return _instance.Channel.GetEntityTypes();
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                return _instance.Channel.GetEntityTypes();
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<AdministrativeFunctionsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public System.Collections.Generic.List<MinoTia.Security.Authorization.PolicyAdministrationPoint.EntityType> GetActionEntityTypes(string actionId)
        {
            try
            {
                return _instance.Channel.GetActionEntityTypes(actionId);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                return _instance.Channel.GetActionEntityTypes(actionId);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<AdministrativeFunctionsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public void AddActionEntityType(string entityTypeId, string actionId)
        {
            try
            {
                _instance.Channel.AddActionEntityType(entityTypeId, actionId);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                _instance.Channel.AddActionEntityType(entityTypeId, actionId);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<AdministrativeFunctionsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public void DeleteActionEntityType(string entityTypeId, string actionId)
        {
            try
            {
                _instance.Channel.DeleteActionEntityType(entityTypeId, actionId);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                _instance.Channel.DeleteActionEntityType(entityTypeId, actionId);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<AdministrativeFunctionsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public System.Collections.Generic.List<string> GetDomains()
        {
            try
            {
                return _instance.Channel.GetDomains();
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                return _instance.Channel.GetDomains();
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<AdministrativeFunctionsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public MinoTia.Security.Authorization.PolicyAdministrationPoint.UserGroup GetUserBySid(string userSid)
        {
            try
            {
                return _instance.Channel.GetUserBySid(userSid);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                return _instance.Channel.GetUserBySid(userSid);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<AdministrativeFunctionsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public MinoTia.Security.Authorization.PolicyAdministrationPoint.UserGroup GetUserByUserName(string userName)
        {
            try
            {
                return _instance.Channel.GetUserByUserName(userName);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                return _instance.Channel.GetUserByUserName(userName);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<AdministrativeFunctionsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public System.Collections.Generic.List<MinoTia.Security.Authorization.PolicyAdministrationPoint.UserGroup> SearchUsers(string domain, string searchText)
        {
            try
            {
                return _instance.Channel.SearchUsers(domain, searchText);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                return _instance.Channel.SearchUsers(domain, searchText);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<AdministrativeFunctionsClient>(_instance, _endpointConfigurationName);
            }
        }
        
        public System.Collections.Generic.List<MinoTia.Security.Authorization.PolicyAdministrationPoint.UserGroup> GetUsersForGroups(System.Collections.Generic.List<MinoTia.Security.Authorization.PolicyAdministrationPoint.UserGroup> groups)
        {
            try
            {
                return _instance.Channel.GetUsersForGroups(groups);
            }
            catch(System.Exception x)
            {
                if (!BMS.Utils.ProxyManager.CheckThrownException(x))
                {
                    throw;
                }
                InitProxyInstance();
                return _instance.Channel.GetUsersForGroups(groups);
            }
            finally
            {
                BMS.Utils.ProxyManager.ReturnProxy<AdministrativeFunctionsClient>(_instance, _endpointConfigurationName);
            }
        }
    }
}
