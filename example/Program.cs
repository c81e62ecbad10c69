// Plays the workflow engine's and the designer's part for the two steps (not the engine itself):
//   run PermissionLevel|RemovePermissionLevel DOC_URL USER_NAMES PERMISSION_LEVELS
//   design PermissionLevel|RemovePermissionLevel
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Ascentn.Workflow.Base;

static class Program
{
    [STAThread]
    static int Main(string[] args)
    {
        // As the designer does: the step's method is the one that names its descriptor.
        Type part = typeof(PermissionLevel.PermissionLevel).Assembly.GetTypes().Single(t => t.Name == args[1] && t.IsSubclassOf(typeof(WFAgilePart)));
        MethodInfo step = part.GetMethods().Single(m => m.IsDefined(typeof(AgilePartDescriptorAttribute)));
        WFAgilePartDescriptor descriptor = (WFAgilePartDescriptor)Activator.CreateInstance(step.GetCustomAttribute<AgilePartDescriptorAttribute>().DescriptorType);
        descriptor.DisplayName = args[1];
        PropertyInfo[] properties = new[] { "SiteUrl", "DocUrl", "UserNames", "Permissions" }.Select(descriptor.GetType().GetProperty).ToArray();

        if (args[0] == "design")
        {
            Form window = new Form { Text = args[1], Width = 500, Height = 400 };
            window.Controls.Add(new PropertyGrid { SelectedObject = descriptor, Dock = DockStyle.Fill });
            Application.Run(window);
            foreach (PropertyInfo property in properties)
                Console.WriteLine("{0}: {1}", property.Name, property.GetValue(descriptor));
        }
        else
        {
            // DocUrl, UserNames and Permissions from DOC_URL, USER_NAMES and PERMISSION_LEVELS.
            for (int i = 1; i < properties.Length; i++)
                properties[i].SetValue(descriptor, args[i + 1]);
        }

        try
        {
            descriptor.Validate();
            Console.WriteLine("Valid.");
        }
        catch (InvalidOperationException e)
        {
            Console.WriteLine(e.Message);
            return 1;
        }
        if (args[0] == "run")
        {
            NameValue[] parameters = descriptor.Names.Cast<string>().Select(name => new NameValue(name, descriptor[name])).ToArray();
            step.Invoke(Activator.CreateInstance(part), new object[] { new WFProcessInstance(), new WFAutomaticWorkItem { Name = step.Name, Synchronous = true }, null, parameters });
        }
        return 0;
    }
}
