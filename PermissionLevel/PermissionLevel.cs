/*
 * Workflow automatic activity that assigns SharePoint permission levels to a document.
 * SetPermissionManagement copies the activity parameters into the instance fields through
 * GetPermissionManagementProperties. It then asks GetServerSiteUrl to look up, through the
 * SiteData service, the URL that the document URL belongs to. Finally it calls SetRoleDefinitions
 * on the item-permissions service hosted under that URL. Both service proxies authenticate with
 * the process's default credentials.
 */
namespace PermissionLevel
{
    [Ascentn.Workflow.Base.AgilePart( "SharePoint Integration" )]
    public class PermissionLevel : Ascentn.Workflow.Base.WFAgilePart
    {

        #region [..Private variables..]

        /// <summary>
        /// These hold the values read by GetPermissionManagementProperties; they start empty and
        /// keep their last value when a parameter is missing.
        /// </summary>
        private string strSiteURL = "";
        private string strDocURL = "";
        private string strPermissions = "";
        private string strUserNames = "";

        #endregion


        [System.ComponentModel.Description("Setting Permission Levels to the documents")]
        [Ascentn.Workflow.Base.AgilePartDescriptor(typeof(PermissionLevelDescriptor))]
        public void SetPermissionManagement(Ascentn.Workflow.Base.WFProcessInstance pi, Ascentn.Workflow.Base.WFAutomaticWorkItem w,
                                            Ascentn.Workflow.Base.IWFAPI api, Ascentn.Workflow.Base.NameValue[] parameters)
        {
            try
            {
                GetPermissionManagementProperties(ToHashtable(parameters));
              
                WSItemPermissions.ItemPermissions oWS = new WSItemPermissions.ItemPermissions();
                oWS.Credentials = System.Net.CredentialCache.DefaultCredentials;

                // Getting the SiteURL
                string strURl = GetServerSiteUrl(strDocURL);

                oWS.Url = strURl + "/_vti_bin/APItemPermissions.asmx";

                oWS.SetRoleDefinitions(strDocURL, strUserNames, strPermissions);

                // If the activity is Synchronous mark that the activity is complete  
                if (w.Synchronous) 
                    MarkSuccess(api, pi, w, parameters);
            }
            catch (System.Exception ex)
            {
                // Any failure, including the lookup in GetServerSiteUrl or a failed parameter
                // cast, is passed to the base class handler instead of escaping the activity.
                HandleException(api, pi, w, parameters, ex);
            }

        }

        public string GetServerSiteUrl(string fullUrl)
        {
            string absUrl = string.Empty;

            try
            {
                string httpsHeaderPart = "https://";

                SiteDataWS.SiteData siteDataService = new SiteDataWS.SiteData();
                siteDataService.Credentials = System.Net.CredentialCache.DefaultCredentials;

                string str = fullUrl;

                if (str.IndexOf("/", httpsHeaderPart.Length - 1) > 0)
                {
                    str = str.Substring(0, str.IndexOf("/", httpsHeaderPart.Length - 1));
                }

                if (fullUrl.ToLower().Contains(".asmx") || fullUrl.ToLower().Contains(".aspx"))
                {
                    int i = fullUrl.LastIndexOf('/');
                    string tempStr = fullUrl.Substring(0, fullUrl.Length - (fullUrl.Length - i));

                    siteDataService.Url = tempStr + "/_vti_bin/SiteData.asmx";

                }
                else
                {
                    siteDataService.Url = fullUrl + "/_vti_bin/SiteData.asmx";
                }

                string spWebURl = string.Empty;
                // The full URL is still passed as the lookup argument; the second out value
                // becomes the method's result and the first is discarded.
                siteDataService.GetSiteAndWeb(fullUrl, out spWebURl, out absUrl);
             }
            catch (System.Exception)
            {
                throw;
            }

            return absUrl;
        }

        public void GetPermissionManagementProperties(System.Collections.Hashtable parameters)
        {
            try
            {
                // A missing or null key leaves the field unchanged, while a value that is not a
                // string makes the cast throw.
                strSiteURL = parameters["SiteUrl"] != null ? (string)parameters["SiteUrl"] : strSiteURL;
                strDocURL = parameters["DocUrl"] != null ? (string)parameters["DocUrl"] : strDocURL;
                strPermissions = parameters["PermissionsLevels"] != null ? (string)parameters["PermissionsLevels"] : strPermissions;
                strUserNames = parameters["UserNames"] != null ? (string)parameters["UserNames"] : strUserNames;
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }
   }


}
