/*
 * Runs as a workflow step that removes permission levels from a SharePoint document.
 * RemovePermissionManagement copies the step parameters into the string fields and finds the
 * document's site through the SiteData service in GetServerSiteUrl. It then points the
 * item-permissions service at that site and calls SetRoleDefinitions with the document URL, user
 * names and permission levels. Any failure is passed to HandleException.
 */
using System;
using System.Collections;
using Ascentn.Workflow.Base;
using Ascentn.Workflow.DataProvider;
namespace RemovePermissionLevel
{
    /// <summary>
    /// This part is used to remove permission levels from a document.
    /// </summary>
    [AgilePart("SharePoint Integration")]
    public class RemovePermissionLevel : WFAgilePart
    {
        string strSiteURL = "";
        string strDocURL = "";
        string strPermissions = "";
        string strUserNames = "";

        /// <summary>
        /// Removes permission levels.
        /// </summary>
        [System.ComponentModel.Description("Removing Permission Levels from the documents")]
        [AgilePartDescriptor(typeof(RemovePermissionLevelDescriptor))]
        public void RemovePermissionManagement(WFProcessInstance pi, WFAutomaticWorkItem w, IWFAPI api, NameValue[] parameters)
        {
            try
            {                
                // Fields keep their earlier values when a key is missing, so the parameters must
                // be read here before strDocURL is used below.
                GetPermissionManagementProperties(WFAgilePart.ToHashtable(parameters));
                 PermissionLevel.WSItemPermissions.ItemPermissions objRemoveItemPermissions = new PermissionLevel.WSItemPermissions.ItemPermissions();
                objRemoveItemPermissions.UseDefaultCredentials = true;

                System.Net.ICredentials iCre = WFSystem.GetSystemUserCredential();
                string siteUrl = GetServerSiteUrl(strDocURL);
                // The endpoint is built from the site that contains the document, so the call goes
                // to that site's _vti_bin folder.
                objRemoveItemPermissions.Url = siteUrl + "/_vti_bin/RemoveItemPermission.asmx";
               objRemoveItemPermissions.SetRoleDefinitions(strDocURL, strUserNames, strPermissions);

                // Only synchronous work items are marked successful by this method.
                if (w.Synchronous)                
                    // Mark the item for success.
                    WFAgilePart.MarkSuccess(api, pi, w, parameters);
                    
            }
            catch (Exception exp)
            {
                HandleException(api, pi, w, parameters, exp);
            }
        }

        /// <summary>
        /// Asks the SiteData service for the URL of the site that contains fullUrl. If fullUrl
        /// contains .aspx or .asmx in any letter case, the service is addressed under fullUrl with
        /// its last segment removed; otherwise it is appended straight to fullUrl. GetSiteAndWeb
        /// returns the site URL as its second out value, and exceptions are rethrown unchanged.
        /// </summary>
        public string GetServerSiteUrl(string fullUrl)
        {
            string strSiteUrl = string.Empty;
            try
            {
                string strHeaderdHTTP = "https://";

                PermissionLevel.SiteDataWS.SiteData objSDWS = new PermissionLevel.SiteDataWS.SiteData();
                objSDWS.Credentials = System.Net.CredentialCache.DefaultCredentials;



                string strFullUrl = fullUrl;
                if (strFullUrl.IndexOf("/", strHeaderdHTTP.Length - 1) > 0)
                {
                    strFullUrl = strFullUrl.Substring(0, strFullUrl.IndexOf("/", strHeaderdHTTP.Length - 1));
                }
                if (fullUrl.ToLower().Contains(".asmx") || fullUrl.ToLower().Contains(".aspx") )
                {
                    // Length minus (Length minus index) equals the index, so this keeps everything
                    // before the last slash; for example, a/b/page.aspx gives a/b.
                    int indexOfPrevUrl = fullUrl.LastIndexOf('/');
                    string previousUrl = fullUrl.Substring(0, fullUrl.Length - (fullUrl.Length - indexOfPrevUrl));
                    objSDWS.Url = previousUrl + "/_vti_bin/SiteData.asmx"; 
                }
                else
                {
                    objSDWS.Url = fullUrl + "/_vti_bin/SiteData.asmx";  
                }
                string siteId = string.Empty;
                objSDWS.GetSiteAndWeb(fullUrl, out siteId, out strSiteUrl);            
            }
            catch (Exception)
            {
                throw;
            }

            return strSiteUrl;
        }

        /// <summary>
        /// Each key overwrites its field only when present and non-null; a non-string value makes
        /// the cast throw, and that exception is rethrown.
        /// </summary>
        public void GetPermissionManagementProperties(Hashtable parameters)
        {
            try
            {
                strSiteURL = (parameters["SiteUrl"] != null) ? (string)parameters["SiteUrl"] : strSiteURL;
                strDocURL = (parameters["DocUrl"] != null) ? (string)parameters["DocUrl"] : strDocURL;
                strPermissions = (parameters["PermissionsLevels"] != null) ? (string)parameters["PermissionsLevels"] : strPermissions;
                strUserNames = (parameters["UserNames"] != null) ? (string)parameters["UserNames"] : strUserNames;
            }
            catch (Exception exp)
            {
                throw exp;
            }
        }
    }

}
