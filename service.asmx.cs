/*
 * A SharePoint web service that lists the webs of a site collection, lists a site's role
 * definition names, and removes chosen roles from users on documents. SetRoleDefinitions splits
 * its semicolon-separated inputs and runs a delegate with elevated privileges. For each document,
 * the delegate opens an SPSite and SPWeb and resolves the list item with GetListItem. It then
 * gives the item unique permissions with BreakRoleInheritanceToDoc and calls RemoveRoleFromDoc for
 * each user. writeToLogFile appends numbered trace lines to one fixed file throughout.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.Services;
using System.Web.Security;
using Microsoft.SharePoint;


[WebService(Namespace = "http://tempuri.org/")]
[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
public class Service : System.Web.Services.WebService
{
    public Service()
    {
    }

    [WebMethod]
    public string HelloWorld()
    {
        return "Hello World";
    }


    /// <summary>
    /// The method is used to write a message in the log file
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public static void writeToLogFile(string logMessage)
    {
        // Each entry is written as "<DateTime.Now>: <message>" followed by a blank line. The
        // Synchronized attribute on this static method locks on the type, so concurrent requests
        // write one entry at a time.
        string text = string.Empty;
        string path = @"C:\Temp\log.txt";
        text = String.Format("{0}: {1}", DateTime.Now, logMessage);
        System.IO.StreamWriter objWriter;
        // A new StreamWriter creates the file when it is absent; otherwise AppendText adds to the
        // end so earlier entries are kept.
        if (!System.IO.File.Exists(path))
            objWriter = new System.IO.StreamWriter(path);
        else
            objWriter = System.IO.File.AppendText(path);
        objWriter.WriteLine(text);
        objWriter.WriteLine();
        objWriter.Close();
    }

    /// <summary>
    /// The method is used to remove user permissions from documents
    /// </summary>
    [WebMethod]
    public void SetRoleDefinitions(string docUrls, string userNames, string permissions)
    {
        Microsoft.SharePoint.SPSecurity.CodeToRunElevated elevatedPrivileges = null;

        #region "def"
        // site and web are declared outside the delegate so the finally block can dispose
        // whichever pair the delegate opened last.
        SPSite site = null;
        SPWeb web = null;

        string[] arrayDocs;
        string[] arrayUsers;
        string[] arrayPermissions;

        #endregion

        writeToLogFile("1");


        try
        {
            writeToLogFile("2");
            if (elevatedPrivileges == null)
            {

                elevatedPrivileges = delegate()
                    {
                        writeToLogFile("3");
                        // Split never returns an empty array, so the length check below passes
                        // even for an empty string. Blank entries are skipped by the trim checks
                        // instead; for example, "a;;b" yields three entries and the middle one is
                        // skipped. Permission names are not trimmed and must match role names
                        // exactly.
                        arrayDocs = docUrls.Split(';');
                        arrayUsers = userNames.Split(';');
                        arrayPermissions = permissions.Split(';');

                        if (arrayDocs.Length > 0 && arrayUsers.Length > 0)
                        {
                            for (int i = 0; i < arrayDocs.Length; i++)
                            {
                                if (string.IsNullOrEmpty(arrayDocs[i].ToString().Trim()))
                                    continue;

                                // Each document gets its own SPSite and SPWeb, so the previous
                                // document's pair is disposed before new ones are opened. At most
                                // one pair is open at a time.
                                if (web != null)
                                    web.Dispose();
                                if (site != null)
                                    site.Dispose();

                                site = new SPSite(arrayDocs[i].ToString());
                                web = site.OpenWeb();

                                // Both flags let the later item.Update calls proceed without a
                                // form digest check.
                                site.AllowUnsafeUpdates = true;
                                web.AllowUnsafeUpdates = true;

                                SPListItem item = GetListItem(arrayDocs[i].ToString(), web);
                                if (item != null)
                                {

                                    for (int j = 0; j < arrayUsers.Length; j++)
                                    {
                                        // This runs for every user entry, including blank ones.
                                        // Once the first call has given the item unique
                                        // assignments, later calls find HasUniqueRoleAssignments
                                        // true and do nothing.
                                        BreakRoleInheritanceToDoc(item);

                                        if (string.IsNullOrEmpty(arrayUsers[j].ToString().Trim()))
                                            continue;

                                        RemoveRoleFromDoc(web, item, arrayUsers[j], arrayPermissions);
                                    }
                                }
                            }
                        }
                    };
                // The delegate runs as the application pool account. The SPSite objects it creates
                // inside carry those rights, which is why they are opened within it.
                Microsoft.SharePoint.SPSecurity.RunWithElevatedPrivileges(elevatedPrivileges);

            }
        }
        catch (Exception)
        {
            // Rethrowing keeps the original stack trace, and the finally block still disposes the
            // objects.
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
    /// Reads the role names bound to the user's own assignment, then deletes that whole assignment.
    /// It drops the names listed in roles and re-adds each remaining name as a new assignment.
    /// Example: the user has Contribute and Read and roles is ["Read"]. The assignment is removed,
    /// Finalrole becomes [Contribute], and only Contribute is re-added.
    /// </summary>
    private void RemoveRoleFromDoc(SPWeb web, SPListItem item,string userName,string[] roles)
    {
        List<string> UserPermissions = new List<string>();
        UserPermissions.Add("Full Control");
        UserPermissions.Add("Design");
        UserPermissions.Add("Contribute");
        UserPermissions.Add("View Only");
        UserPermissions.Add("Read");

        writeToLogFile("5");
        // EnsureUser resolves the login name to an SPUser, adding the user to the web if needed.
        SPUser user = web.EnsureUser(userName);
        SPRoleAssignment roleAssignment;
        try
        {
            roleAssignment = item.RoleAssignments.GetAssignmentByPrincipal(user);//variable = the specific role asignment for the user
        }
        catch (ArgumentException)
        {
            return; // the user has no permissions of its own on the item
        }
        List<string> UserRoles = new List<string>();
        SPPrincipal principle = roleAssignment.Member;
        writeToLogFile(principle.LoginName);
        for (int i = 0; i < roleAssignment.RoleDefinitionBindings.Count; i++)
        {
            writeToLogFile("inside for    " + principle.LoginName);
            UserRoles.Add(roleAssignment.RoleDefinitionBindings[i].Name);
            writeToLogFile("Name   ="+roleAssignment.RoleDefinitionBindings[i].Name.ToString());
            writeToLogFile("Order =  "+roleAssignment.RoleDefinitionBindings[i].Order.ToString());
        }
        // Removing by member deletes the entire assignment, with all of its role bindings.
        item.RoleAssignments.Remove(roleAssignment.Member);
        item.Update();
        foreach (string role in roles)
        {
            if (UserRoles.Contains(role))
            {
                writeToLogFile("inside if role in roles  this role will be removed   "+role);
                // A requested "Limited Access" stays in UserRoles here, but it is skipped later
                // when roles are re-added.
                if (role != "Limited Access")
                {
                    UserRoles.Remove(role);
                }
            }
        }
        // Finalrole is a snapshot taken before the loop below appends more names to UserRoles.
        // Those later names therefore are never re-added.
        List<string> Finalrole = new List<string>();
        foreach (string role in UserRoles)
        {
            writeToLogFile("after removing roles from userRoles   " + role);
            Finalrole.Add(role);
        }

        
        item.BreakRoleInheritance(true);
        SPRoleAssignmentCollection collRA = item.RoleAssignments;
        // Iterating from the end keeps Remove(i) from shifting the indexes still to be visited.
        // Any assignment whose member has the user's login name is deleted. An exception on one
        // entry is logged, and the loop moves to the next entry.
        for (int i = collRA.Count - 1; i >= 0; i--)
        {
            writeToLogFile("removing all roles ");
            try
            {
                for (int n = 0; n < collRA[i].RoleDefinitionBindings.Count; n++)
                {
                    writeToLogFile("inside for  removing all roles  "+ principle.LoginName);
                    UserRoles.Add(collRA[i].RoleDefinitionBindings[n].Name);
                    writeToLogFile("Name   =" + collRA[i].RoleDefinitionBindings[n].Name.ToString());
                    writeToLogFile("Order =  " + collRA[i].RoleDefinitionBindings[n].Order.ToString());
                }
                if (collRA[i].Member.LoginName == principle.LoginName)
                    collRA.Remove(i);
            }
            catch (Exception ex)
            {
                writeToLogFile("Exception  =" + ex.Message);
            }
        }

        SPUserCollection users = web.Users;
        SPUser user1 = users[userName];

        // Each kept role becomes its own assignment for the user. The item is saved after each one
        // is added.
        foreach (string role in Finalrole)
        {
            writeToLogFile("Number of roles in final array   " + Finalrole.Count.ToString());
            if(role != "Limited Access")
            {
                writeToLogFile("Adding roles again ");
                writeToLogFile(role);
                SPRoleDefinition roleDefine = web.RoleDefinitions[role];
                SPRoleAssignment roleAssign = new SPRoleAssignment(user);
                roleAssign.RoleDefinitionBindings.Add(roleDefine);
                writeToLogFile("Adding role again  ="+ roleDefine.Name);

                item.RoleAssignments.Add(roleAssign);
                item.Update();
            }
        }
    
    }


    /// <summary>
    /// Looks up the web's role definition of the given built-in type and binds it to the principal
    /// on the item, then saves the item. It then writes to the console and blocks on Console.Read.
    /// </summary>
    private static void GrantPermission(SPListItem CurrentListItem, SPWeb oSPWeb, SPRoleType SPRoleType, SPPrincipal SPPrincipal)
    {
        //Getting Role
        SPRoleDefinition oSPRoleDefinition = oSPWeb.RoleDefinitions.GetByType(SPRoleType);

        //Assigning Role
        SPRoleAssignment oSPRoleAssignment = new SPRoleAssignment(SPPrincipal);
        oSPRoleAssignment.RoleDefinitionBindings.Add(oSPRoleDefinition);
        CurrentListItem.RoleAssignments.Add(oSPRoleAssignment);
        CurrentListItem.Update();

        Console.WriteLine("All Permissions Removed");
        Console.Read();
    }

    /// <summary>
    /// Inheritance is broken only while the item still inherits. Passing true copies the parent's
    /// assignments, so current access stays in place before individual assignments are edited.
    /// </summary>
    private void BreakRoleInheritanceToDoc(SPListItem item)
    {
        if (item.HasUniqueRoleAssignments == true)
        {
        }
        else item.BreakRoleInheritance(true);
    }

    /// <summary>
    /// Handles two URL forms. Example: for
    /// "/sites/a/Lists/My%20Tasks/DispForm.aspx?ID=7&amp;Source=x", skipping "Lists/" and cutting
    /// at the next "/" gives "My%20Tasks", which becomes "My Tasks". The text after "?ID=" up to
    /// "&amp;" gives 7. Any URL without "Lists" after position 0 (the match is case-sensitive) is
    /// treated as a file URL.
    /// </summary>
    private SPListItem GetListItem(string docUrl, SPWeb web)
    {
        SPListItem item = null;

        if (docUrl.IndexOf("Lists") > 0)
        {
            string tmp = docUrl.Substring(docUrl.IndexOf("Lists") + 6);
            tmp = tmp.Substring(0, tmp.IndexOf("/"));
            tmp = tmp.Replace("%20", " ");


            string itemId = docUrl.Substring(docUrl.IndexOf("?ID=") + 4).Split('&')[0];

            SPList list = web.Lists[tmp];
            item = list.GetItemById(Convert.ToInt32(itemId));
        }
        else
        {
            SPFile file = web.GetFile(docUrl.ToString());
            item = file.Item;
        }
        return item;
    }


    /// <summary>
    /// ArrayList GetAllWebLocations(string url)
    /// The method that return the urls of all webs in the site collection
    /// </summary>
    [WebMethod]
    public ArrayList GetAllWebLocations(string url)
    {
        // An empty url returns an empty list without opening a site.
        ArrayList arrWeb = new ArrayList();
        if (!url.Equals(""))
        {
            using (SPSite osite = new SPSite(url))
            {
                SPWebCollection collection = osite.AllWebs;
                // AllWebs opens each web; the using block disposes each one once its Url has been
                // read.
                foreach (SPWeb web in collection)
                {
                    using (web)
                    {
                        arrWeb.Add(web.Url);
                    }
                }
            }
        }
        return arrWeb;
    }

    /// <summary>
    /// ArrayList GetWebSiteRoles(string url)
    /// The method that return all roles of specific site
    /// </summary>
    [WebMethod]
    public ArrayList GetWebSiteRoles(string url)
    {
        ArrayList arrRoles = new ArrayList();
        // An empty url returns an empty list. Otherwise the result holds the names of the web's
        // role definitions, leaving out "Limited Access".
        if (!url.Equals(""))
        {
            using (SPSite osite = new SPSite(url))
            {
                using (SPWeb web = osite.OpenWeb())
                {
                    SPRoleDefinitionCollection collection = web.RoleDefinitions;
                    foreach (SPRoleDefinition role in collection)
                    {
                        if (role.Name != "Limited Access")
                        {
                            arrRoles.Add(role.Name);
                        }
                    }
                }
            }
        }
        return arrRoles;
    }
}
