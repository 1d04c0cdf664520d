namespace Garvatec.Licensing.Internal
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="RegistrationSoap", Namespace="http://www.elnelix.com/WebServices/ReleaseManager")]
    public class RegistrationSoap : System.Web.Services.Protocols.SoapHttpClientProtocol {
        private System.Threading.SendOrPostCallback ValidateRegistrationOperationCompleted;
        
        private System.Threading.SendOrPostCallback AddOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateOperationCompleted;
        
        /// <remarks/>
        public RegistrationSoap() {
        }
        
        /// <remarks/>
        public event ValidateRegistrationCompletedEventHandler ValidateRegistrationCompleted;
        
        /// <remarks/>
        public event AddCompletedEventHandler AddCompleted;
        
        /// <remarks/>
        public event UpdateCompletedEventHandler UpdateCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.elnelix.com/WebServices/ReleaseManager/ValidateRegistration", RequestNamespace="http://www.elnelix.com/WebServices/ReleaseManager", ResponseNamespace="http://www.elnelix.com/WebServices/ReleaseManager", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void ValidateRegistration(string emailAddress, string password) {
            this.Invoke("ValidateRegistration", new object[] {
                        emailAddress,
                        password});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginValidateRegistration(string emailAddress, string password, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ValidateRegistration", new object[] {
                        emailAddress,
                        password}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndValidateRegistration(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void ValidateRegistrationAsync(string emailAddress, string password) {
            this.ValidateRegistrationAsync(emailAddress, password, null);
        }
        
        /// <remarks/>
        public void ValidateRegistrationAsync(string emailAddress, string password, object userState) {
            if ((this.ValidateRegistrationOperationCompleted == null)) {
                this.ValidateRegistrationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnValidateRegistrationOperationCompleted);
            }
            this.InvokeAsync("ValidateRegistration", new object[] {
                        emailAddress,
                        password}, this.ValidateRegistrationOperationCompleted, userState);
        }
        
        private void OnValidateRegistrationOperationCompleted(object arg) {
            if ((this.ValidateRegistrationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ValidateRegistrationCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.elnelix.com/WebServices/ReleaseManager/Add", RequestNamespace="http://www.elnelix.com/WebServices/ReleaseManager", ResponseNamespace="http://www.elnelix.com/WebServices/ReleaseManager", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void Add(string emailAddress, string password, string firstName, string lastName, string company, string phoneNum, bool subscribeToUpdates) {
            this.Invoke("Add", new object[] {
                        emailAddress,
                        password,
                        firstName,
                        lastName,
                        company,
                        phoneNum,
                        subscribeToUpdates});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginAdd(string emailAddress, string password, string firstName, string lastName, string company, string phoneNum, bool subscribeToUpdates, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Add", new object[] {
                        emailAddress,
                        password,
                        firstName,
                        lastName,
                        company,
                        phoneNum,
                        subscribeToUpdates}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndAdd(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void AddAsync(string emailAddress, string password, string firstName, string lastName, string company, string phoneNum, bool subscribeToUpdates) {
            this.AddAsync(emailAddress, password, firstName, lastName, company, phoneNum, subscribeToUpdates, null);
        }
        
        /// <remarks/>
        public void AddAsync(string emailAddress, string password, string firstName, string lastName, string company, string phoneNum, bool subscribeToUpdates, object userState) {
            if ((this.AddOperationCompleted == null)) {
                this.AddOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddOperationCompleted);
            }
            this.InvokeAsync("Add", new object[] {
                        emailAddress,
                        password,
                        firstName,
                        lastName,
                        company,
                        phoneNum,
                        subscribeToUpdates}, this.AddOperationCompleted, userState);
        }
        
        private void OnAddOperationCompleted(object arg) {
            if ((this.AddCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.elnelix.com/WebServices/ReleaseManager/Update", RequestNamespace="http://www.elnelix.com/WebServices/ReleaseManager", ResponseNamespace="http://www.elnelix.com/WebServices/ReleaseManager", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void Update(string emailAddress, string password, string firstName, string lastName, string company, string phoneNum, bool subscribeToUpdates) {
            this.Invoke("Update", new object[] {
                        emailAddress,
                        password,
                        firstName,
                        lastName,
                        company,
                        phoneNum,
                        subscribeToUpdates});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginUpdate(string emailAddress, string password, string firstName, string lastName, string company, string phoneNum, bool subscribeToUpdates, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Update", new object[] {
                        emailAddress,
                        password,
                        firstName,
                        lastName,
                        company,
                        phoneNum,
                        subscribeToUpdates}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndUpdate(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void UpdateAsync(string emailAddress, string password, string firstName, string lastName, string company, string phoneNum, bool subscribeToUpdates) {
            this.UpdateAsync(emailAddress, password, firstName, lastName, company, phoneNum, subscribeToUpdates, null);
        }
        
        /// <remarks/>
        public void UpdateAsync(string emailAddress, string password, string firstName, string lastName, string company, string phoneNum, bool subscribeToUpdates, object userState) {
            if ((this.UpdateOperationCompleted == null)) {
                this.UpdateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateOperationCompleted);
            }
            this.InvokeAsync("Update", new object[] {
                        emailAddress,
                        password,
                        firstName,
                        lastName,
                        company,
                        phoneNum,
                        subscribeToUpdates}, this.UpdateOperationCompleted, userState);
        }
        
        private void OnUpdateOperationCompleted(object arg) {
            if ((this.UpdateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdateCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.elnelix.com/WebServices/ReleaseManager")]
    public class ApplicationInfo {
        
        private string productNameField;
        
        private string applicationNameField;
        
        private string versionField;
        
        private byte[] publicKeyTokenField;
        
        /// <remarks/>
        public string ProductName {
            get {
                return this.productNameField;
            }
            set {
                this.productNameField = value;
            }
        }
        
        /// <remarks/>
        public string ApplicationName {
            get {
                return this.applicationNameField;
            }
            set {
                this.applicationNameField = value;
            }
        }
        
        /// <remarks/>
        public string Version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] PublicKeyToken {
            get {
                return this.publicKeyTokenField;
            }
            set {
                this.publicKeyTokenField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.elnelix.com/WebServices/ReleaseManager")]
    public class ComputerInfo {
        
        private string hostNameField;
        
        private string keyField;
        
        private string dnsDomainNameField;
        
        private string localIpAddressField;
        
        private string localUserField;
        
        private string publicKeyField;
        
        /// <remarks/>
        public string HostName {
            get {
                return this.hostNameField;
            }
            set {
                this.hostNameField = value;
            }
        }
        
        /// <remarks/>
        public string Key {
            get {
                return this.keyField;
            }
            set {
                this.keyField = value;
            }
        }
        
        /// <remarks/>
        public string DnsDomainName {
            get {
                return this.dnsDomainNameField;
            }
            set {
                this.dnsDomainNameField = value;
            }
        }
        
        /// <remarks/>
        public string LocalIpAddress {
            get {
                return this.localIpAddressField;
            }
            set {
                this.localIpAddressField = value;
            }
        }
        
        /// <remarks/>
        public string LocalUser {
            get {
                return this.localUserField;
            }
            set {
                this.localUserField = value;
            }
        }
        
        /// <remarks/>
        public string PublicKey {
            get {
                return this.publicKeyField;
            }
            set {
                this.publicKeyField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void ValidateRegistrationCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void AddCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void UpdateCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
}
