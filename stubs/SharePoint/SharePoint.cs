// Stand-in for SharePoint's server object model (Microsoft.SharePoint), not SharePoint: only the members
// that 001 and 003 call, on a farm kept in the XML file that SHAREPOINT_FARM names (farm.xml is
// a sample). URLs in the file are server-relative; absolute URLs take the scheme, host and port of the
// URL that the caller opened. Every change is written back to the file at once.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.SharePoint
{
    public static class SPSecurity
    {
        public delegate void CodeToRunElevated();

        public static void RunWithElevatedPrivileges(CodeToRunElevated secureCode)
        {
            // Runs the delegate at once under the caller's own identity. SharePoint instead runs
            // it as the application pool's account, so access checks do not change here.
            secureCode();
        }
    }

    public enum SPRoleType { None, Guest, Reader, Contributor, WebDesigner, Administrator, Editor }

    public class SPSite : IDisposable
    {
        private readonly string farmPath = Environment.GetEnvironmentVariable("SHAREPOINT_FARM");
        private readonly XDocument farm;
        private readonly string path;
        internal readonly string Authority;
        internal readonly XElement Element;

        /// <summary>Opens the site collection that holds the URL; throws when none does.</summary>
        public SPSite(string requestUrl)
        {
            Uri uri = new Uri(requestUrl);
            Authority = uri.GetLeftPart(UriPartial.Authority);
            path = Uri.UnescapeDataString(uri.AbsolutePath);
            farm = XDocument.Load(farmPath);
            Element = Deepest(farm.Root.Elements("site"), path);
            if (Element == null)
                throw new System.IO.FileNotFoundException("No site collection holds " + requestUrl);
        }

        /// <summary>
        /// Stored but never read. In SharePoint, updates made during a GET request without this
        /// flag fail with a security validation error.
        /// </summary>
        public bool AllowUnsafeUpdates { get; set; }

        public string Url
        {
            get { return Authority + (string)Element.Attribute("url"); }
        }

        public SPWebCollection AllWebs
        {
            get { return new SPWebCollection(Element.Descendants("web").Select(web => new SPWeb(this, web))); }
        }

        /// <summary>The deepest web that holds the URL that the site was opened with.</summary>
        public SPWeb OpenWeb()
        {
            return new SPWeb(this, Deepest(Element.Descendants("web"), path));
        }

        /// <summary>Of the elements whose url attribute holds the server-relative URL, the one with the longest url.</summary>
        internal static XElement Deepest(IEnumerable<XElement> elements, string serverRelativeUrl)
        {
            return elements.Where(e => Holds((string)e.Attribute("url"), serverRelativeUrl))
                .OrderByDescending(e => ((string)e.Attribute("url")).Length).FirstOrDefault();
        }

        private static bool Holds(string url, string serverRelativeUrl)
        {
            url = url.TrimEnd('/');
            return serverRelativeUrl.Equals(url, StringComparison.OrdinalIgnoreCase)
                || serverRelativeUrl.StartsWith(url + "/", StringComparison.OrdinalIgnoreCase);
        }

        internal void Save()
        {
            farm.Save(farmPath);
        }

        /// <summary>
        /// Does nothing, since the stub holds no resources; SharePoint's Dispose releases the
        /// site's unmanaged resources.
        /// </summary>
        public void Dispose() { }
    }

    public class SPWebCollection : IEnumerable
    {
        private readonly List<SPWeb> webs;

        internal SPWebCollection(IEnumerable<SPWeb> webs) { this.webs = webs.ToList(); }

        public IEnumerator GetEnumerator() { return webs.GetEnumerator(); }
    }

    public class SPWeb : IDisposable
    {
        internal readonly SPSite Site;
        internal readonly XElement Element;

        internal SPWeb(SPSite site, XElement element)
        {
            Site = site;
            Element = element;
        }

        public bool AllowUnsafeUpdates { get; set; }

        public string Url
        {
            get { return Site.Authority + (string)Element.Attribute("url"); }
        }

        /// <summary>The web's own levels, else those of the nearest web above it that has some.</summary>
        public SPRoleDefinitionCollection RoleDefinitions
        {
            get { return new SPRoleDefinitionCollection(Element.AncestorsAndSelf("web").First(web => web.Elements("level").Any()).Elements("level")); }
        }

        public SPUserCollection Users
        {
            get { return new SPUserCollection(Element); }
        }

        public SPListCollection Lists
        {
            get { return new SPListCollection(this); }
        }

        /// <summary>Returns the user, adding it to the web's users when missing.</summary>
        public SPUser EnsureUser(string logonName)
        {
            if (Find(Element.Elements("user"), "login", logonName) == null)
            {
                // Any logon name is added to the web as given. SharePoint's EnsureUser first
                // resolves the name against the authentication provider and throws when no such
                // user exists.
                Element.Add(new XElement("user", new XAttribute("login", logonName)));
                Site.Save();
            }
            return new SPUser(logonName);
        }

        /// <summary>The document at an absolute or server-relative URL, in one of the web's lists.</summary>
        public SPFile GetFile(string strUrl)
        {
            XElement item = Find(Element.Elements("list").Elements("item"), "url", ServerRelative(strUrl));
            return new SPFile(item == null ? null : new SPListItem(this, item));
        }

        /// <summary>A document, or a list item at a URL such as ".../Lists/Tasks/DispForm.aspx?ID=1".</summary>
        internal SPListItem GetItem(string url)
        {
            int id = url.IndexOf("?ID=", StringComparison.Ordinal);
            if (id < 0)
                return GetFile(url).Item;
            XElement list = SPSite.Deepest(Element.Elements("list"), ServerRelative(url));
            return new SPList(this, list).GetItemById(int.Parse(url.Substring(id + 4)));
        }

        private string ServerRelative(string url)
        {
            return Uri.UnescapeDataString(new Uri(new Uri(Site.Authority), url).AbsolutePath);
        }

        internal static XElement Find(IEnumerable<XElement> elements, string attribute, string value)
        {
            return elements.FirstOrDefault(e => string.Equals((string)e.Attribute(attribute), value, StringComparison.OrdinalIgnoreCase));
        }

        public void Dispose() { }
    }

    public class SPListCollection
    {
        private readonly SPWeb web;

        internal SPListCollection(SPWeb web) { this.web = web; }

        public SPList this[string strListName]
        {
            get
            {
                XElement list = SPWeb.Find(web.Element.Elements("list"), "title", strListName);
                if (list == null)
                    throw new ArgumentException("No list " + strListName);
                return new SPList(web, list);
            }
        }
    }

    public class SPList
    {
        private readonly SPWeb web;
        private readonly XElement element;

        internal SPList(SPWeb web, XElement element)
        {
            this.web = web;
            this.element = element;
        }

        public SPListItem GetItemById(int id)
        {
            XElement item = SPWeb.Find(element.Elements("item"), "id", id.ToString());
            if (item == null)
                throw new ArgumentException("No item " + id);
            return new SPListItem(web, item);
        }
    }

    public class SPFile
    {
        internal SPFile(SPListItem item) { Item = item; }

        /// <summary>The document's item, null when there is no document at the URL.</summary>
        public SPListItem Item { get; }
    }

    public class SPListItem
    {
        private readonly SPWeb web;
        private readonly XElement element;

        internal SPListItem(SPWeb web, XElement element)
        {
            this.web = web;
            this.element = element;
        }

        public bool HasUniqueRoleAssignments
        {
            get { return (string)element.Attribute("inherits") == "false"; }
        }

        /// <summary>The item's own assignments, or the web's while the item inherits.</summary>
        public SPRoleAssignmentCollection RoleAssignments
        {
            // An inheriting item reads the web's assignments directly. SharePoint items inherit
            // from their list, which here is no level of inheritance at all.
            get { return new SPRoleAssignmentCollection(web, HasUniqueRoleAssignments ? element : web.Element); }
        }

        public void BreakRoleInheritance(bool copyRoleAssignments)
        {
            if (HasUniqueRoleAssignments)
                return;
            element.SetAttributeValue("inherits", "false");
            if (copyRoleAssignments)
                element.Add(web.Element.Elements("assignment").Select(assignment => new XElement(assignment)));
            web.Site.Save();
        }

        public void Update()
        {
            web.Site.Save();
        }
    }

    public class SPPrincipal
    {
        internal SPPrincipal(string loginName) { LoginName = loginName; }

        public string LoginName { get; }
    }

    public class SPUser : SPPrincipal
    {
        internal SPUser(string loginName) : base(loginName) { }
    }

    public class SPUserCollection
    {
        private readonly XElement web;

        internal SPUserCollection(XElement web) { this.web = web; }

        public SPUser this[string loginName]
        {
            get
            {
                if (SPWeb.Find(web.Elements("user"), "login", loginName) == null)
                    throw new ArgumentException("No user " + loginName);
                return new SPUser(loginName);
            }
        }
    }

    public class SPRoleDefinition
    {
        internal SPRoleDefinition(XElement level)
        {
            Name = (string)level.Attribute("name");
            Order = (int)level.Attribute("order");
        }

        public string Name { get; }
        public int Order { get; }
    }

    public class SPRoleDefinitionCollection : IEnumerable
    {
        private readonly List<XElement> levels;

        internal SPRoleDefinitionCollection(IEnumerable<XElement> levels) { this.levels = levels.ToList(); }

        /// <summary>Throws for a level that the web does not have.</summary>
        public SPRoleDefinition this[string name]
        {
            get
            {
                XElement level = SPWeb.Find(levels, "name", name);
                if (level == null)
                    throw new ArgumentException("No permission level " + name);
                return new SPRoleDefinition(level);
            }
        }

        /// <summary>The level whose type attribute names the role type.</summary>
        public SPRoleDefinition GetByType(SPRoleType roleType)
        {
            return new SPRoleDefinition(levels.First(level => (string)level.Attribute("type") == roleType.ToString()));
        }

        public IEnumerator GetEnumerator()
        {
            return levels.Select(level => new SPRoleDefinition(level)).GetEnumerator();
        }
    }

    public class SPRoleDefinitionBindingCollection : IEnumerable
    {
        private readonly List<SPRoleDefinition> bindings = new List<SPRoleDefinition>();

        public int Count
        {
            get { return bindings.Count; }
        }

        public SPRoleDefinition this[int index]
        {
            get { return bindings[index]; }
        }

        public void Add(SPRoleDefinition roleDefinition)
        {
            bindings.Add(roleDefinition);
        }

        public void Remove(SPRoleDefinition roleDefinition)
        {
            bindings.RemoveAll(binding => binding.Name == roleDefinition.Name);
        }

        public IEnumerator GetEnumerator() { return bindings.GetEnumerator(); }
    }

    /// <summary>A member and its levels; changes reach the farm through SPRoleAssignmentCollection.Add, or Update
    /// for an assignment read from a collection.</summary>
    public class SPRoleAssignment
    {
        internal SPRoleAssignmentCollection Collection;

        public SPRoleAssignment(SPPrincipal principal)
        {
            Member = principal;
            RoleDefinitionBindings = new SPRoleDefinitionBindingCollection();
        }

        public SPPrincipal Member { get; }
        public SPRoleDefinitionBindingCollection RoleDefinitionBindings { get; }

        public void Update()
        {
            Collection.Write(this);
        }
    }

    public class SPRoleAssignmentCollection
    {
        private readonly SPWeb web;
        private readonly XElement holder;

        internal SPRoleAssignmentCollection(SPWeb web, XElement holder)
        {
            this.web = web;
            this.holder = holder;
        }

        public int Count
        {
            get { return holder.Elements("assignment").Count(); }
        }

        public SPRoleAssignment this[int index]
        {
            get { return ToAssignment(holder.Elements("assignment").ElementAt(index)); }
        }

        /// <summary>Adds the assignment's levels to the member's assignment, which it creates when missing.</summary>
        public void Add(SPRoleAssignment roleAssignment)
        {
            XElement assignment = Find(roleAssignment.Member);
            if (assignment == null)
                holder.Add(assignment = new XElement("assignment", new XAttribute("member", roleAssignment.Member.LoginName), new XAttribute("levels", "")));
            IEnumerable<string> levels = Levels(assignment).Concat(roleAssignment.RoleDefinitionBindings.Cast<SPRoleDefinition>().Select(level => level.Name));
            assignment.SetAttributeValue("levels", string.Join(";", levels.Distinct()));
            web.Site.Save();
        }

        public void Remove(SPPrincipal principal)
        {
            XElement assignment = Find(principal);
            if (assignment != null)
                assignment.Remove();
            web.Site.Save();
        }

        public void Remove(int index)
        {
            holder.Elements("assignment").ElementAt(index).Remove();
            web.Site.Save();
        }

        /// <summary>Throws when the principal has no assignment here.</summary>
        public SPRoleAssignment GetAssignmentByPrincipal(SPPrincipal principal)
        {
            XElement assignment = Find(principal);
            if (assignment == null)
                throw new ArgumentException(principal.LoginName + " has no permissions here");
            return ToAssignment(assignment);
        }

        /// <summary>Replaces the member's levels with the assignment's.</summary>
        internal void Write(SPRoleAssignment roleAssignment)
        {
            Find(roleAssignment.Member).SetAttributeValue("levels", string.Join(";", roleAssignment.RoleDefinitionBindings.Cast<SPRoleDefinition>().Select(level => level.Name)));
            web.Site.Save();
        }

        private XElement Find(SPPrincipal principal)
        {
            return SPWeb.Find(holder.Elements("assignment"), "member", principal.LoginName);
        }

        private static IEnumerable<string> Levels(XElement assignment)
        {
            return ((string)assignment.Attribute("levels")).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
        }

        private SPRoleAssignment ToAssignment(XElement assignment)
        {
            SPRoleAssignment roleAssignment = new SPRoleAssignment(new SPUser((string)assignment.Attribute("member"))) { Collection = this };
            foreach (string level in Levels(assignment))
                roleAssignment.RoleDefinitionBindings.Add(web.RoleDefinitions[level]);
            return roleAssignment;
        }
    }
}
