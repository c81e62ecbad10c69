/*
 * Design-time configuration for the permission-level activity. The base class stores values by
 * key, and the constants here are the same keys that PermissionLevel reads back at run time. The
 * constructor seeds defaults, and the typed properties read and write those keyed entries. The
 * SetPermissions property carries PermissionManagementPropertyEditor, which edits the settings in
 * a modal form. Validate rejects the configuration while any of the four values is empty.
 */
namespace PermissionLevel
{
    public class PermissionLevelDescriptor : Ascentn.Workflow.Base.WFAgilePartDescriptor
    {

        #region [..Parameter Keys..]

        /// <summary>
        /// These strings must match the keys read in
        /// PermissionLevel.GetPermissionManagementProperties, or the runtime fields stay empty.
        /// </summary>
        public const string PERMISSION_LEVELS = "PermissionsLevels";
        public const string DOC_URL = "DocUrl";
        public const string SITE_URL = "SiteUrl";
        public const string USERNAMES = "UserNames";
        public const string SETPERMISSIONS = "Setpermissions";

        #endregion

        public PermissionLevelDescriptor()
            : base()
        {
            // DocUrl and SiteUrl start as non-empty "${...}" text, while permissions and user
            // names start empty. A new descriptor therefore fails Validate until those two are
            // filled.
            this[DOC_URL] = "${DocUrl}";
            this[SITE_URL] = "${SPServer}/${SitePath}";
            this[PERMISSION_LEVELS] = "";
            this[USERNAMES] = "";
            this[SETPERMISSIONS] = "";
           
        }

        /// <summary>
        /// Bound to property grid under the configuration category.
        /// The <see cref="System.Drawing.Design.UITypeEditor"/> attribute associates a UI type editor
        /// to this property.
        /// </summary>
        [System.ComponentModel.Editor(typeof(PermissionManagementPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [System.ComponentModel.ReadOnly(true)]
        [System.ComponentModel.Category("SharePoint Integration")]
        [System.ComponentModel.Description("SharePoint Permissions Management")]
        public string SetPermissions
        {
            get
            {
                // The value is fixed text; the property only carries the editor attribute, and the
                // real settings live in the other keyed entries.
                return "{Configuration}";
            }
        }

        [System.ComponentModel.Category("SharePoint Integration")]
        [System.ComponentModel.Description(" SharePoint Site Url, e.g http://Machine_Name:port/sites/SiteName or $SiteUrl ")]
        [System.ComponentModel.ReadOnly(true)]
        [System.ComponentModel.Browsable(false)]
        public string SiteUrl
        {
            get
            {
                // When the key has no entry the getter returns "${SiteUrl}", which differs from
                // the constructor's default of "${SPServer}/${SitePath}".
                object obj = base[SITE_URL];
                if (obj == null) return "${SiteUrl}";
                return obj.ToString();
            }
            set
            {
                base[SITE_URL] = value;
            }
        }

        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.ReadOnly(true)]
        [System.ComponentModel.Description(" SharePoint Document Url, e.g http://Machine_Name:port/sites/SiteName/DocLib/doc1.doc or $DocUrl ")]
        [System.ComponentModel.Category("SharePoint Integration")]
        public string DocUrl
        {
            get
            {
                object obj = base[DOC_URL];
                // Falls back to "${DocUrl}", the same text the constructor stores.
                if (obj == null) return "${DocUrl}";
                return obj.ToString();
            }
            set
            {
                base[DOC_URL] = value;
            }
        }

        [System.ComponentModel.Description(" SharePoint Permissions, e.g FullControl ")]
        [System.ComponentModel.ReadOnly(true)]
        [System.ComponentModel.Category("SharePoint Integration")]
        [System.ComponentModel.Browsable(false)]
        public string Permissions
        {
            get
            {
                object obj = base[PERMISSION_LEVELS];
                // Permissions and user names fall back to empty text, so an unset entry is caught
                // by Validate.
                if (obj == null) return "";
                return obj.ToString();
            }
            set
            {
                base[PERMISSION_LEVELS] = value;
            }
        }

        [System.ComponentModel.ReadOnly(true)]
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.Description(" SharePoint User Names ")]
        [System.ComponentModel.Category("SharePoint Integration")]
        public string UserNames
        {
            get
            {
                object obj = base[USERNAMES];
                if (obj == null) return "";
                return obj.ToString();
            }
            set
            {
                base[USERNAMES] = value;
            }
        }

        public override void Validate()
        {
            // Base checks run first. Then SiteUrl, DocUrl, Permissions and UserNames are checked
            // in that order, and the first empty one throws InvalidOperationException naming this
            // activity's DisplayName. At most one problem is reported per call.
            base.Validate();
            string strErr;

            if (this.SiteUrl == null || this.SiteUrl.Length == 0)
            {
                strErr = string.Format("SiteURL can not be blank, '{0}'", DisplayName);
                throw new System.InvalidOperationException(strErr);
            }

            if (this.DocUrl == null || this.DocUrl.Length == 0)
            {
                strErr = string.Format("DocumentLibraryName value can not be blank, '{0}'", DisplayName);
                throw new System.InvalidOperationException(strErr);
            }

            if (this.Permissions == null || this.Permissions.Length == 0)
            {
                strErr = string.Format("DocumentLibraryName value can not be blank, '{0}'", DisplayName);
                throw new System.InvalidOperationException(strErr);
            }

            if (this.UserNames == null || this.UserNames.Length == 0)
            {
                strErr = string.Format("DocumentLibraryName value can not be blank, '{0}'", DisplayName);
                throw new System.InvalidOperationException(strErr);
            }

        }
    }
}
