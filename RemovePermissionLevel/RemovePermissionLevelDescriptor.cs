/*
 * Stores the step's configuration in the base descriptor's keyed store, under the same key names
 * that the runtime step reads back as parameters. The constructor seeds the defaults, and four
 * properties wrap the stored values but are hidden from the property grid. SetPermissions is the
 * visible entry among them: a read-only label whose editor opens the configuration form. Validate
 * rejects the step when any of the four values is empty.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using Ascentn.Workflow.Base;
using Ascentn.Workflow.Base.Design;
using System.ComponentModel.Design;

namespace RemovePermissionLevel
{
    public class RemovePermissionLevelDescriptor : WFAgilePartDescriptor
    {
        /// <summary>
        /// These key strings must match the names RemovePermissionManagement looks up in its
        /// parameter table; changing one here breaks that lookup.
        /// </summary>
        public const string PERMISSION_LEVELS = "PermissionsLevels";
        public const string DOC_URL = "DocUrl";
        public const string SITE_URL = "SiteUrl";
        public const string USERNAMES = "UserNames";
        public const string SETPERMISSIONS = "Setpermissions";

        public RemovePermissionLevelDescriptor()
            : base()
        {
            // The defaults are placeholders such as ${DocUrl}, stored as plain text; this class
            // never expands them.
            this[DOC_URL] = "${DocUrl}";
            this[SITE_URL] = "${SPServer}/${SitePath}";
            this[PERMISSION_LEVELS] = "";
            this[USERNAMES] = "";
            this[SETPERMISSIONS] = "";
           
        }

        [Category("SharePoint Integration")]
        [Editor(typeof(PermissionManagementPropertyEditor), typeof(UITypeEditor)), Description("SharePoint Permissions Management"), ReadOnly(true)]
        public string SetPermissions
        {
            // The returned text is only a label shown in the grid; the real editing happens in the
            // editor, which works on the whole descriptor.
            get { return "{Configuration}"; }
        }

        [Browsable(false)]
        [Description(" SharePoint Site Url, e.g http://Machine_Name:port/sites/SiteName or $SiteUrl ")]
        [Category("SharePoint Integration")]
        [ReadOnly(true)]
        public string SiteUrl
        {
            get
            {
                // A missing key yields the ${SiteUrl} placeholder rather than null, while a stored
                // empty string comes back as empty.
                object prop = this[SITE_URL];
                if (prop == null) return "${SiteUrl}";
                return prop.ToString();
            }
            set { this[SITE_URL] = value; }
        }

        [Browsable(false)]
        [Description(" SharePoint Document Url, e.g http://Machine_Name:port/sites/SiteName/DocLib/doc1.doc or $DocUrl ")]
        [Category("SharePoint Integration")]
        [ReadOnly(true)]
        public string DocUrl
        {
            get
            {
                object prop = this[DOC_URL];
                if (prop == null) return "${DocUrl}";
                return prop.ToString();
            }
            set { this[DOC_URL] = value; }
        }

        [Browsable(false)]
        [Description(" SharePoint Permissions, e.g FullControl ")]
        [Category("SharePoint Integration")]
        [ReadOnly(true)]
        public string Permissions
        {
            get
            {
                object prop = this[PERMISSION_LEVELS];
                // Unlike the URL properties, a missing permission list gives an empty string,
                // which Validate then rejects.
                if (prop == null) return "";
                return prop.ToString();
            }
            set { this[PERMISSION_LEVELS] = value; }
        }

        [Browsable(false)]
        [Description(" SharePoint User Names ")]
        [Category("SharePoint Integration")]
        [ReadOnly(true)]
        public string UserNames
        {
            get
            {
                object prop = this[USERNAMES];
                if (prop == null) return "";
                return prop.ToString();
            }
            set { this[USERNAMES] = value; }
        }
    
        /// <summary>
        /// Checks run in order: site, document, permissions, then user names. The first empty value
        /// throws InvalidOperationException with the descriptor's display name. Because the getters
        /// never return null, the null tests only guard the length checks.
        /// </summary>
        public override void Validate()
        {
            base.Validate();
            string strErr;
            //Validate site Url           
            if (SiteUrl == null || SiteUrl.Length == 0)
            {
                strErr = string.Format("SiteURL can not be blank, '{0}'", this.DisplayName);
                throw new InvalidOperationException(strErr);             
            }

            //Validate Document URL          
            if (DocUrl == null || DocUrl.Length == 0)
            {
                strErr = string.Format("DocumentLibraryName value can not be blank, '{0}'", this.DisplayName);
                throw new InvalidOperationException(strErr);  
             
            }

            //Validate Permission Level          
            if (Permissions == null || Permissions.Length == 0)
            {
                strErr = string.Format("DocumentLibraryName value can not be blank, '{0}'", this.DisplayName);
                throw new InvalidOperationException(strErr);  
            
            }

            //Validate User names
            if (UserNames == null || UserNames.Length == 0)
            {
                strErr = string.Format("DocumentLibraryName value can not be blank, '{0}'", this.DisplayName);
                throw new InvalidOperationException(strErr);  
              
            }      
        }
    }
}
