/*
 * Strips named permission levels from users on SharePoint list items or files, and lists a site
 * collection's web URLs and a web's permission levels. SetRoleDefinitions runs with elevated
 * privileges: for each URL it opens the site and web, resolves the item through GetListItem, makes
 * sure the item has its own permissions through BreakRoleInheritanceToDoc, then calls
 * RemoveRoleFromDoc for each user. The other two web methods return their results as ArrayLists of
 * strings.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Web;
using System.Web.Services;

using Microsoft.SharePoint;
using System.Collections.Generic;


[WebService(Namespace = "http://tempuri.org/")]
[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
[System.ComponentModel.ToolboxItem(false)]
public class RemoveItemPermission : System.Web.Services.WebService
{
    public RemoveItemPermission()
    {
    }

    [WebMethod]
    public void SetRoleDefinitions(string docUrls, string userNames, string permissions)
    {
        // The site and web are declared outside the delegate so the finally block can dispose
        // whichever pair was opened last.
        Microsoft.SharePoint.SPSecurity.CodeToRunElevated elevatedSecurity = null;
        SPSite site = null;
        SPWeb web = null;
        try
        {
            elevatedSecurity = new Microsoft.SharePoint.SPSecurity.CodeToRunElevated
            (delegate
            {
                // Each argument is a semicolon-separated list. Every listed role is removed from
                // every listed user on every listed item.
                string[] strArrDocUrls = docUrls.Split(';');
                string[] strArrUsers = userNames.Split(';');
                string[] strArrPermissions = permissions.Split(';');

                if (strArrDocUrls.Length > 0 && strArrUsers.Length > 0)
                {
                    for (int ind1 = 0; ind1 < strArrDocUrls.Length; ind1++)
                    {
                        if (string.IsNullOrEmpty(strArrDocUrls[ind1].ToString().Trim()))
                        {
                            continue;
                        }

                        // Disposing the previous pair before opening the next means only one site
                        // and web are held open at a time.
                        if (web != null)
                            web.Dispose();
                        if (site != null)
                            site.Dispose();

                        site = new SPSite(strArrDocUrls[ind1].ToString());
                        web = site.OpenWeb();
                        {
                            site.AllowUnsafeUpdates = true;
                            web.AllowUnsafeUpdates = true;

                            SPListItem item;
                            item = GetListItem(strArrDocUrls[ind1].ToString(), web);
                            if (item == null)
                            {
                                continue;
                            }

                            for (int ind2 = 0; ind2 < strArrUsers.Length; ind2++)
                            {
                                // Inheritance is broken before any user is checked, so the item
                                // gets unique permissions even if its user entries are blank.
                                BreakRoleInheritanceToDoc(item);

                                if (string.IsNullOrEmpty(strArrUsers[ind2].ToString().Trim()))
                                {
                                    continue;
                                }
                                RemoveRoleFromDoc(web, item, strArrUsers[ind2], strArrPermissions);
                            }
                        }
                    }
                }
            }
            );
            SPSecurity.RunWithElevatedPrivileges(elevatedSecurity);
        }
        catch (Exception)
        {
            throw;
        }
        finally
        {
            if (web != null)
                web.Dispose();

            if (site != null)
                site.Dispose();
        }
    }
    /// <summary>
    /// Removes each given role except "Limited Access" from the user's direct assignment on the
    /// item. EnsureUser resolves the name to a web user and may add it to the web first.
    /// </summary>
    private void RemoveRoleFromDoc(SPWeb web, SPListItem item, string userName, string[] roles)
    {
        SPUser oUser = web.EnsureUser(userName);
        foreach (string role in roles)
        {
            if (role != "Limited Access")
            {
                SPRoleDefinition roleDef = web.RoleDefinitions[role];
                SPRoleAssignment roleAssign;
                try
                {
                    roleAssign = item.RoleAssignments.GetAssignmentByPrincipal(oUser);
                }
                catch (ArgumentException)
                {
                    // This return leaves the whole method, so no later roles in the list are tried
                    // for this user.
                    return; // the user has no permissions of its own on the item
                }
                roleAssign.RoleDefinitionBindings.Remove(roleDef);
                roleAssign.Update();
            }            
        }
    }
    /// <summary>
    /// Passing true copies the inherited assignments onto the item, so users keep their current
    /// access until roles are removed.
    /// </summary>
    private void BreakRoleInheritanceToDoc(SPListItem item)
    {
        if (item.HasUniqueRoleAssignments)
        {
            return;
        }
        item.BreakRoleInheritance(true);
    }
    /// <summary>
    /// URLs that contain "Lists" after their first character are read as list item forms. Any other
    /// URL is opened as a file and its list item is returned.
    /// </summary>
    private SPListItem GetListItem(string docUrl, SPWeb web)
    {

        SPListItem spItem = null;
        if (docUrl.IndexOf("Lists") > 0)
        {
            // Adding 6 skips "Lists/". For example,
            // ".../Lists/My%20Tasks/DispForm.aspx?ID=7&Source=x" yields list "My Tasks" and ID
            // "7".
            string spList = docUrl.Substring(docUrl.IndexOf("Lists") + 6);
            spList = spList.Substring(0, spList.IndexOf("/"));
            spList = spList.Replace("%20", " ");
            string spId = docUrl.Substring(docUrl.IndexOf("?ID=") + 4).Split('&')[0];

            SPList list = web.Lists[spList];
            spItem = list.GetItemById(Convert.ToInt32(spId));
        }
        else
        {
            SPFile file = web.GetFile(docUrl.ToString());
            spItem = file.Item;
        }
        return spItem;
    }
    [WebMethod]
    public ArrayList GetAllWebLocations(string url)
    {
        ArrayList arrlsSel = new ArrayList();
        // An empty URL returns an empty list without opening a site.
        if (!url.Equals(""))
        {
            using (SPSite site = new SPSite(url))
            {
                SPWebCollection allsubsites = site.AllWebs;
                foreach (SPWeb current in allsubsites)
                {
                    // Each SPWeb from AllWebs is disposed as soon as its URL has been read.
                    using (current)
                    {
                        arrlsSel.Add(current.Url);
                    }
                }
            }

        }
        return arrlsSel;
        
    }
    [WebMethod]
    public ArrayList GetWebSiteRoles(string url)
    {
        ArrayList arrlsSel = new ArrayList();
        if (!url.Equals(""))
        {
            using (SPSite site = new SPSite(url))
            {
                using (SPWeb web = site.OpenWeb())
                {

                    #region "RoleDefinitions"
                    SPRoleDefinitionCollection webRoleDefs = web.RoleDefinitions;
                    foreach (SPRoleDefinition item in webRoleDefs)
                    {
                        // "Limited Access" is left out, matching the role that RemoveRoleFromDoc
                        // skips.
                        if (item.Name != "Limited Access")
                        {
                            arrlsSel.Add(item.Name);
                        }
                    }
                    #endregion

                }
            }
        }
        return arrlsSel;
    }

}
