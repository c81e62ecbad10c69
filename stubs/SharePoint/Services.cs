// Stand-ins for two of SharePoint's web services, on the object model stand-in (SharePoint.cs):
// SiteData (GetSiteAndWeb only) and the item-permissions service that PermissionLevel (002) calls
// (SetRoleDefinitions only). Not SharePoint's own services.
using System.Web.Services;

namespace Microsoft.SharePoint.SoapServer
{
    [WebService(Namespace = "http://schemas.microsoft.com/sharepoint/soap/")]
    public class SiteData : WebService
    {
        /// <summary>The absolute URLs of the site collection and of the deepest web that hold strUrl.</summary>
        [WebMethod]
        public uint GetSiteAndWeb(string strUrl, out string strSite, out string strWeb)
        {
            using (SPSite site = new SPSite(strUrl))
            using (SPWeb web = site.OpenWeb())
            {
                strSite = site.Url;
                strWeb = web.Url;
            }
            return 0;
        }
    }

    [WebService(Namespace = "http://tempuri.org/")]
    public class ItemPermissions : WebService
    {
        /// <summary>Grants each level to each user on each document or list item, breaking inheritance first.</summary>
        [WebMethod]
        public void SetRoleDefinitions(string docUrls, string userNames, string permissions)
        {
            foreach (string docUrl in Split(docUrls))
            {
                using (SPSite site = new SPSite(docUrl))
                using (SPWeb web = site.OpenWeb())
                {
                    SPListItem item = web.GetItem(docUrl);
                    item.BreakRoleInheritance(true);
                    foreach (string userName in Split(userNames))
                    {
                        SPRoleAssignment assignment = new SPRoleAssignment(web.EnsureUser(userName));
                        foreach (string permission in Split(permissions))
                            assignment.RoleDefinitionBindings.Add(web.RoleDefinitions[permission]);
                        item.RoleAssignments.Add(assignment);
                    }
                }
            }
        }

        private static string[] Split(string values)
        {
            return values.Split(new[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
