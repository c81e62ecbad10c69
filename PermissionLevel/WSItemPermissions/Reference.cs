namespace PermissionLevel.WSItemPermissions {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.3053")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ItemPermissionsSoap", Namespace="http://tempuri.org/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(object[]))]
    public class ItemPermissions : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback SetRoleDefinitionsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAllWebLocationsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetWebSiteRolesOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;

        /// <remarks/>
        public ItemPermissions() {
            this.Url = global::PermissionLevel.Properties.Settings.Default.PermissionLevel_WSItemPermissions_ItemPermissions;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        /// <remarks/>
        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        /// <remarks/>
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        /// <remarks/>
        public event SetRoleDefinitionsCompletedEventHandler SetRoleDefinitionsCompleted;
        
        /// <remarks/>
        public event GetAllWebLocationsCompletedEventHandler GetAllWebLocationsCompleted;
        
        /// <remarks/>
        public event GetWebSiteRolesCompletedEventHandler GetWebSiteRolesCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/SetRoleDefinitions", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SetRoleDefinitions(string docUrls, string userNames, string permissions) {
            this.Invoke("SetRoleDefinitions", new object[] {
                        docUrls,
                        userNames,
                        permissions});
        }
        
        /// <remarks/>
        public void SetRoleDefinitionsAsync(string docUrls, string userNames, string permissions) {
            this.SetRoleDefinitionsAsync(docUrls, userNames, permissions, null);
        }
        
        /// <remarks/>
        public void SetRoleDefinitionsAsync(string docUrls, string userNames, string permissions, object userState) {
            if ((this.SetRoleDefinitionsOperationCompleted == null)) {
                this.SetRoleDefinitionsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetRoleDefinitionsOperationCompleted);
            }
            this.InvokeAsync("SetRoleDefinitions", new object[] {
                        docUrls,
                        userNames,
                        permissions}, this.SetRoleDefinitionsOperationCompleted, userState);
        }
        
        private void OnSetRoleDefinitionsOperationCompleted(object arg) {
            if ((this.SetRoleDefinitionsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetRoleDefinitionsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetAllWebLocations", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public object[] GetAllWebLocations(string url) {
            object[] results = this.Invoke("GetAllWebLocations", new object[] {
                        url});
            return ((object[])(results[0]));
        }
        
        /// <remarks/>
        public void GetAllWebLocationsAsync(string url) {
            this.GetAllWebLocationsAsync(url, null);
        }
        
        /// <remarks/>
        public void GetAllWebLocationsAsync(string url, object userState) {
            if ((this.GetAllWebLocationsOperationCompleted == null)) {
                this.GetAllWebLocationsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAllWebLocationsOperationCompleted);
            }
            this.InvokeAsync("GetAllWebLocations", new object[] {
                        url}, this.GetAllWebLocationsOperationCompleted, userState);
        }
        
        private void OnGetAllWebLocationsOperationCompleted(object arg) {
            if ((this.GetAllWebLocationsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAllWebLocationsCompleted(this, new GetAllWebLocationsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetWebSiteRoles", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public object[] GetWebSiteRoles(string url) {
            object[] results = this.Invoke("GetWebSiteRoles", new object[] {
                        url});
            return ((object[])(results[0]));
        }
        
        /// <remarks/>
        public void GetWebSiteRolesAsync(string url) {
            this.GetWebSiteRolesAsync(url, null);
        }
        
        /// <remarks/>
        public void GetWebSiteRolesAsync(string url, object userState) {
            if ((this.GetWebSiteRolesOperationCompleted == null)) {
                this.GetWebSiteRolesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetWebSiteRolesOperationCompleted);
            }
            this.InvokeAsync("GetWebSiteRoles", new object[] {
                        url}, this.GetWebSiteRolesOperationCompleted, userState);
        }
        
        private void OnGetWebSiteRolesOperationCompleted(object arg) {
            if ((this.GetWebSiteRolesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetWebSiteRolesCompleted(this, new GetWebSiteRolesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.3053")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GetWebSiteRolesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal GetWebSiteRolesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public object[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((object[])(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.3053")]
    public delegate void SetRoleDefinitionsCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.3053")]
    public delegate void GetAllWebLocationsCompletedEventHandler(object sender, GetAllWebLocationsCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.3053")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GetAllWebLocationsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal GetAllWebLocationsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public object[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((object[])(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.3053")]
    public delegate void GetWebSiteRolesCompletedEventHandler(object sender, GetWebSiteRolesCompletedEventArgs e);
}
