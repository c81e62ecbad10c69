/*
 * Gives the descriptor's configuration property a modal editor. GetEditStyle requests a modal
 * button only when the grid supplies an instance, and EditValue then opens the SetPermissions form
 * on that RemovePermissionLevelDescriptor. EditValue returns an empty string on every path, and
 * any exception is shown in a message box instead of propagating.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using Ascentn.Workflow.Base.Design;
using PermissionLevel;

namespace RemovePermissionLevel
{
    public class PermissionManagementPropertyEditor : UITypeEditor
    {
        IWindowsFormsEditorService service;

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object val)
        {
            try
            {
                if (context != null && context.Instance != null && provider != null)
                {
                    service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService)); //get the editorservice to be able to show a DropDown-Editor

                    if (service != null)
                    {
                        // The form receives the descriptor object itself, so its edits are made
                        // there directly; an instance of any other type fails the cast and goes to
                        // the catch.
                        using (SetPermissions frmConfig = new SetPermissions((RemovePermissionLevelDescriptor)context.Instance))
                            frmConfig.ShowDialog();
                    }
                }
                return "";
            }
            catch (System.Exception e)
            {
                MessageBox.Show(e.Message);
            }
            return "";           
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context != null && context.Instance != null)
                return UITypeEditorEditStyle.Modal;
            else
                return base.GetEditStyle(context);
        }
    }
}
