/*
 * Extends service data types with serializable members that announce changes. Role holds a list of
 * permission strings; Role_Resource holds an extension and a list of roles; DefinitionBase holds
 * an id and extension data. Each data-member setter stores a value only when it is a different
 * reference and then raises PropertyChanged with the property's name. TableBase, Subscription and
 * DefinitionBase each declare the PropertyChanged event and the RaisePropertyChanged helper that
 * fires it.
 */
namespace MinoTia.Security.Authorization.PolicyAdministrationPoint {
    
    
    public partial class Role {
        
        /// <summary>
        /// OptionalField marks the field as optional for serializer versioning, so a stream that
        /// lacks it still deserializes and leaves the field null.
        /// </summary>
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Collections.Generic.List<string> PermissionsField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<string> Permissions {
            get {
                return this.PermissionsField;
            }
            set {
                // The comparison is by reference: a new list with the same items is still stored
                // and raises the event, while assigning the instance already held does nothing.
                if ((object.ReferenceEquals(this.PermissionsField, value) != true)) {
                    this.PermissionsField = value;
                    this.RaisePropertyChanged("Permissions");
                }
            }
        }
    }
    
    public partial class TableBase {
        
        /// <summary>
        /// The field: target puts NonSerialized on the event's generated delegate field, so
        /// subscribers are not carried along when the object is serialized.
        /// </summary>
        [field:System.NonSerializedAttribute()]
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            // Copying the handler into a local first means that a subscriber removed on another
            // thread between the null check and the call cannot cause a null invocation.
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    public partial class Subscription {
        
        [field:System.NonSerializedAttribute()]
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    public partial class Role_Resource {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ExtensionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Collections.Generic.List<MinoTia.Security.Authorization.PolicyAdministrationPoint.Role> RoleListField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Extension {
            get {
                return this.ExtensionField;
            }
            set {
                // Strings are compared by reference too: if "A" is held and a separately built "A"
                // is assigned, it is stored and "Extension" is raised again.
                if ((object.ReferenceEquals(this.ExtensionField, value) != true)) {
                    this.ExtensionField = value;
                    this.RaisePropertyChanged("Extension");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<MinoTia.Security.Authorization.PolicyAdministrationPoint.Role> RoleList {
            get {
                return this.RoleListField;
            }
            set {
                // Replacing the list raises RoleList, but adding or removing roles in the held
                // list raises nothing.
                if ((object.ReferenceEquals(this.RoleListField, value) != true)) {
                    this.RoleListField = value;
                    this.RaisePropertyChanged("RoleList");
                }
            }
        }
    }
    
    public partial class DefinitionBase {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string IdField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                // Unlike the other setters, this one neither compares the values nor raises
                // PropertyChanged.
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Id {
            get {
                return this.IdField;
            }
            set {
                if ((object.ReferenceEquals(this.IdField, value) != true)) {
                    this.IdField = value;
                    this.RaisePropertyChanged("Id");
                }
            }
        }
        
        /// <summary>
        /// DefinitionBase declares its own event and raiser, following the same pattern as
        /// TableBase and Subscription.
        /// </summary>
        [field:System.NonSerializedAttribute()]
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
