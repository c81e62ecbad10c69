namespace PermissionLevel
{
    /// <summary>
    /// The dialog that both PermissionManagementPropertyEditor classes open: edits the step's site URL,
    /// document URL, permission levels and user names (the last two ';'-separated) in the descriptor.
    /// </summary>
    public class SetPermissions : System.Windows.Forms.Form
    {
        /// <summary>
        /// The keys under which both descriptors store the values, and the labels of their boxes.
        /// </summary>
        private static readonly string[] keys = { "SiteUrl", "DocUrl", "PermissionsLevels", "UserNames" };
        private static readonly string[] labels = { "Site URL", "Document URL", "Permission levels (;)", "User names (;)" };

        private readonly System.Windows.Forms.TextBox[] boxes = new System.Windows.Forms.TextBox[keys.Length];

        public SetPermissions(Ascentn.Workflow.Base.WFAgilePartDescriptor descriptor)
        {
            this.Text = "Set Permissions";
            this.ClientSize = new System.Drawing.Size(480, 170);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;

            for (int i = 0; i < keys.Length; i++)
            {
                this.Controls.Add(new System.Windows.Forms.Label { Text = labels[i], Left = 10, Top = 15 + 30 * i, Width = 140 });
                boxes[i] = new System.Windows.Forms.TextBox { Name = keys[i], Text = descriptor[keys[i]] as string, Left = 150, Top = 12 + 30 * i, Width = 320 };
                this.Controls.Add(boxes[i]);
            }

            // OK stores the four values and closes; Cancel closes and changes nothing.
            System.Windows.Forms.Button ok = new System.Windows.Forms.Button { Text = "OK", Left = 310, Top = 135, DialogResult = System.Windows.Forms.DialogResult.OK };
            ok.Click += delegate
            {
                for (int i = 0; i < keys.Length; i++)
                    descriptor[keys[i]] = boxes[i].Text;
            };
            System.Windows.Forms.Button cancel = new System.Windows.Forms.Button { Text = "Cancel", Left = 395, Top = 135, DialogResult = System.Windows.Forms.DialogResult.Cancel };
            this.Controls.Add(ok);
            this.Controls.Add(cancel);
            this.AcceptButton = ok;
            this.CancelButton = cancel;
        }
    }
}
