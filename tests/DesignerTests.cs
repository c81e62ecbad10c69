/*
 * Tests both steps' property editors and descriptors without a real property grid. Grid acts as
 * the type-descriptor context and as the editor service. Edit hooks Application.Idle so that a
 * test's answer reaches the SetPermissions dialog while the editor's EditValue call is still
 * blocked in ShowDialog. The tests check that OK copies the four boxes into the descriptor under
 * their keys and that Cancel leaves the descriptor as it was. They also check that the edit style
 * depends on there being an instance, and the order and wording of Validate's messages.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Ascentn.Workflow.Base;
using Xunit;

/// <summary>The steps' descriptors, and the designer's "..." button on their SetPermissions property.</summary>
public class DesignerTests
{
    /// <summary>What the property grid hands the editor: the edited descriptor and its editor service.</summary>
    class Grid : ITypeDescriptorContext, IWindowsFormsEditorService
    {
        public object Instance { get; set; }
        public IContainer Container { get { return null; } }
        public PropertyDescriptor PropertyDescriptor { get { return null; } }
        public bool OnComponentChanging() { return true; }
        public void OnComponentChanged() { }
        /// <summary>
        /// The grid returns itself only for IWindowsFormsEditorService. So the editor's dialog goes
        /// through ShowDialog below as a real modal window, and any other service asked for comes
        /// back null.
        /// </summary>
        public object GetService(Type serviceType) { return serviceType == typeof(IWindowsFormsEditorService) ? this : null; }
        public void CloseDropDown() { }
        public void DropDownControl(Control control) { }
        public DialogResult ShowDialog(Form dialog) { return dialog.ShowDialog(); }
    }

    /// <summary>
    /// The dialog names each text box after its key, so these strings both find the boxes through
    /// Controls[key] and read the stored values back from the descriptor.
    /// </summary>
    static readonly string[] keys = { "SiteUrl", "DocUrl", "PermissionsLevels", "UserNames" };

    /// <summary>Opens the dialog through the editor, as the "..." button does, and answers it.</summary>
    static void Edit(UITypeEditor editor, WFAgilePartDescriptor descriptor, Action<Form> answer)
    {
        // The handler starts as null so that the delegate can refer to itself and unsubscribe.
        EventHandler idle = null;
        idle = delegate
        {
            Form dialog = Application.OpenForms.OfType<PermissionLevel.SetPermissions>().FirstOrDefault();
            // Idle can fire before the modal dialog exists or is shown, so the handler waits until
            // a visible SetPermissions form is open.
            if (dialog == null || !dialog.Visible)
                return;
            // Unsubscribing before answering keeps the handler from firing again on later idle
            // events or in a later test.
            Application.Idle -= idle;
            answer(dialog);
        };
        Application.Idle += idle;
        Grid grid = new Grid { Instance = descriptor };
        // EditValue returns only after the answer clicks OK or Cancel. The modal loop that
        // ShowDialog runs raises the Idle events that deliver the answer.
        Assert.Equal("", editor.EditValue(grid, grid, "{Configuration}"));
    }

    [Theory]
    [InlineData(typeof(PermissionLevel.PermissionManagementPropertyEditor), typeof(PermissionLevel.PermissionLevelDescriptor))]
    [InlineData(typeof(RemovePermissionLevel.PermissionManagementPropertyEditor), typeof(RemovePermissionLevel.RemovePermissionLevelDescriptor))]
    public void TheDialogsOkStoresTheFourValuesInTheDescriptor(Type editor, Type descriptorType)
    {
        WFAgilePartDescriptor descriptor = (WFAgilePartDescriptor)Activator.CreateInstance(descriptorType);
        string shown = null;

        Edit((UITypeEditor)Activator.CreateInstance(editor), descriptor, dialog =>
        {
            shown = dialog.Controls["DocUrl"].Text;
            foreach (string key in keys)
                dialog.Controls[key].Text = "new " + key;
            ((Button)dialog.AcceptButton).PerformClick();
        });

        // A new descriptor already holds "${DocUrl}" as DocUrl, so the dialog shows it before any
        // edit.
        Assert.Equal("${DocUrl}", shown);
        Assert.Equal(keys.Select(key => "new " + key), keys.Select(key => descriptor[key]));
    }

    [Fact]
    public void TheDialogsCancelChangesNothing()
    {
        PermissionLevel.PermissionLevelDescriptor descriptor = new PermissionLevel.PermissionLevelDescriptor();

        Edit(new PermissionLevel.PermissionManagementPropertyEditor(), descriptor, dialog =>
        {
            dialog.Controls["UserNames"].Text = @"HR\bob";
            ((Button)dialog.CancelButton).PerformClick();
        });

        // Cancel leaves UserNames at the new descriptor's empty default, although the box was
        // changed.
        Assert.Equal("", descriptor.UserNames);
    }

    [Theory]
    [InlineData(typeof(PermissionLevel.PermissionManagementPropertyEditor))]
    [InlineData(typeof(RemovePermissionLevel.PermissionManagementPropertyEditor))]
    public void TheEditorIsModalOnlyWithAnInstance(Type editorType)
    {
        UITypeEditor editor = (UITypeEditor)Activator.CreateInstance(editorType);

        Assert.Equal(UITypeEditorEditStyle.Modal, editor.GetEditStyle(new Grid { Instance = new object() }));
        // Without an instance, and with no context at all, the editor offers no "..." button.
        Assert.Equal(UITypeEditorEditStyle.None, editor.GetEditStyle(new Grid()));
        Assert.Equal(UITypeEditorEditStyle.None, editor.GetEditStyle(null));
    }

    [Theory]
    [InlineData(typeof(PermissionLevel.PermissionLevelDescriptor))]
    [InlineData(typeof(RemovePermissionLevel.RemovePermissionLevelDescriptor))]
    public void ValidatePassesWithAllFourValuesAndRejectsTheFirstBlankOne(Type descriptorType)
    {
        WFAgilePartDescriptor descriptor = (WFAgilePartDescriptor)Activator.CreateInstance(descriptorType);
        descriptor.DisplayName = "Step 1";
        // A fresh descriptor fails validation, and the message names the step by its DisplayName.
        Assert.Contains("'Step 1'", Assert.Throws<InvalidOperationException>(() => descriptor.Validate()).Message);
        descriptor["PermissionsLevels"] = "Read";
        descriptor["UserNames"] = @"HR\bob";
        descriptor.Validate();

        descriptor["UserNames"] = "";
        descriptor["SiteUrl"] = "";
        // UserNames and SiteUrl are both blank here, so the message shows that SiteUrl is checked
        // first. An empty string counts as blank.
        Assert.Equal("SiteURL can not be blank, 'Step 1'", Assert.Throws<InvalidOperationException>(() => descriptor.Validate()).Message);
        descriptor["SiteUrl"] = null;
        Assert.Equal("DocumentLibraryName value can not be blank, 'Step 1'", Assert.Throws<InvalidOperationException>(() => descriptor.Validate()).Message);
    }
}
