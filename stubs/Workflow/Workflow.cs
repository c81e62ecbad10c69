// Stand-in for the workflow engine's library (Ascentn.Workflow.Base), not the engine: only the types
// that the steps PermissionLevel and RemovePermissionLevel call. example/ plays the engine.
using System;
using System.Collections;

namespace Ascentn.Workflow.Base
{
    [AttributeUsage(AttributeTargets.Class)]
    public class AgilePartAttribute : Attribute
    {
        public AgilePartAttribute(string category) { }
    }

    /// <summary>Names the descriptor that the designer creates for a step method.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class AgilePartDescriptorAttribute : Attribute
    {
        public AgilePartDescriptorAttribute(Type descriptorType) { DescriptorType = descriptorType; }

        public Type DescriptorType { get; }
    }

    public class NameValue
    {
        public NameValue(string name, object value) { Name = name; Value = value; }

        public string Name { get; }
        public object Value { get; }
    }

    public interface IWFAPI { }

    public interface IWFProcessInstance { }

    public class WFProcessInstance : IWFProcessInstance { }

    public class WFWorkItem
    {
        public string Name { get; set; }
    }

    public class WFAutomaticWorkItem : WFWorkItem
    {
        public bool Synchronous { get; set; }
    }

    public class WFAgilePart
    {
        public static Hashtable ToHashtable(NameValue[] parameters)
        {
            Hashtable table = new Hashtable();
            foreach (NameValue parameter in parameters)
                table[parameter.Name] = parameter.Value;
            return table;
        }

        /// <summary>Writes the outcome to standard output, as the engine's log would.</summary>
        public static void MarkSuccess(IWFAPI api, IWFProcessInstance pi, WFWorkItem w, NameValue[] parameters)
        {
            Console.WriteLine("Work item '{0}' succeeded.", w.Name);
        }

        public static void HandleException(IWFAPI api, IWFProcessInstance pi, WFWorkItem w, NameValue[] parameters, Exception e)
        {
            Console.WriteLine("Work item '{0}' failed: {1}", w.Name, e.Message);
        }
    }

    /// <summary>The values that the designer stores for a step and hands to it as NameValue[].</summary>
    public class WFAgilePartDescriptor
    {
        private readonly Hashtable values = new Hashtable();

        public object this[string name]
        {
            get { return values[name]; }
            set { values[name] = value; }
        }

        [System.ComponentModel.Browsable(false)]
        public ICollection Names
        {
            get { return values.Keys; }
        }

        public string DisplayName { get; set; }

        public virtual void Validate() { }
    }
}

namespace Ascentn.Workflow.Base.Design
{
    // The designer's namespace, which 004 names in a using; an empty namespace is not compiled into the assembly.
    internal static class DesignNamespace { }
}

namespace Ascentn.Workflow.DataProvider
{
    public static class WFSystem
    {
        public static System.Net.ICredentials GetSystemUserCredential()
        {
            return System.Net.CredentialCache.DefaultCredentials;
        }
    }
}
