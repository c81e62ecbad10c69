using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

// The tests share the farm file, the console and the server: one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A working copy of the sample farm, which SHAREPOINT_FARM names.</summary>
static class Farm
{
    public static readonly string Root = FindRoot(AppDomain.CurrentDomain.BaseDirectory);
    public static readonly string Path = System.IO.Path.GetTempFileName();

    static Farm()
    {
        Environment.SetEnvironmentVariable("SHAREPOINT_FARM", Path);
    }

    static string FindRoot(string folder)
    {
        return File.Exists(System.IO.Path.Combine(folder, "Security.slnx")) ? folder : FindRoot(Directory.GetParent(folder).FullName);
    }

    /// <summary>Puts the sample farm in place of what the last test left.</summary>
    public static void Reset()
    {
        File.Copy(System.IO.Path.Combine(Root, "stubs", "SharePoint", "farm.xml"), Path, true);
    }

    /// <summary>The member's levels on item id of the list, null when the item gives the member none.</summary>
    public static string Levels(string list, int id, string member)
    {
        XElement item = XDocument.Load(Path).Descendants("list").Single(l => (string)l.Attribute("title") == list)
            .Elements("item").Single(i => (int)i.Attribute("id") == id);
        if ((string)item.Attribute("inherits") != "false")
            item = item.Parent.Parent;
        return item.Elements("assignment").Where(a => (string)a.Attribute("member") == member).Select(a => (string)a.Attribute("levels")).SingleOrDefault();
    }

    /// <summary>What the engine writes while the action runs.</summary>
    public static string Output(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try { action(); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }
}
