/*
 * Property-grid editor that opens the SetPermissions form for the descriptor being edited.
 * GetEditStyle asks for modal editing whenever an instance is present, and EditValue then shows
 * the form with that descriptor.
 */
namespace PermissionLevel
{
    public class PermissionManagementPropertyEditor : System.Drawing.Design.UITypeEditor
    {
        private System.Windows.Forms.Design.IWindowsFormsEditorService service;

        /// <summary>
        /// Allows the Properties grid to show a modal form to edit the property value
        /// </summary>
        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, System.IServiceProvider provider, object val)
        {
            try
            {
                if (context != null && context.Instance != null && provider != null)
                {
                    // The editor service is only checked for presence; the form itself is shown
                    // with ShowDialog rather than through the service.
                    this.service = (System.Windows.Forms.Design.IWindowsFormsEditorService)provider.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService));
                    if (this.service != null)
                    {
                        using (System.Windows.Forms.Form frmConfig = new SetPermissions((PermissionLevelDescriptor)context.Instance))
                            frmConfig.ShowDialog();

                    }
                }
                // The returned value is always empty text, whether or not the form was shown.
                // Errors are displayed in a message box instead of reaching the grid.
                return "";
            }
            catch (System.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
                return "";
            }
        }

        /// <summary>
        /// Sets this editor to display a modal form on a properties control
        /// </summary>
        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            if (context != null && context.Instance != null) return System.Drawing.Design.UITypeEditorEditStyle.Modal;
            return base.GetEditStyle(context);
        }
    }
}
