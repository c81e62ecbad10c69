/*
 * Starts the stub SharePoint server once for the step tests and drives both workflow steps against
 * it the way the engine does. Parameters go in as NameValue pairs, the step's descriptor-marked
 * method is found by reflection, and the console output is captured. Each test checks the levels
 * through Farm.Levels and the line the step prints.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Ascentn.Workflow.Base;
using Xunit;

/// <summary>The SharePoint stand-in server, started with stubs/SharePoint/start on a free port.</summary>
public class Server : IDisposable
{
    public readonly string Url;
    private readonly Process start;

    /// <summary>
    /// Resets the farm, then starts the script on the chosen port and polls the WSDL every half
    /// second. After 120 retries, about a minute, the WebException propagates and the fixture
    /// fails.
    /// </summary>
    public Server()
    {
        Farm.Reset();
        int port = FreePort();
        Url = "http://127.0.0.1:" + port;
        start = Process.Start(new ProcessStartInfo("bash", System.IO.Path.Combine(Farm.Root, "stubs", "SharePoint", "start") + " " + port) { UseShellExecute = false });
        using (WebClient client = new WebClient())
            for (int tries = 0; ; tries++)
                try { client.DownloadString(Url + "/_vti_bin/service.asmx?wsdl"); break; }
                catch (WebException) when (tries < 120) { Thread.Sleep(500); }
    }

    /// <summary>
    /// Binding to port 0 lets the operating system pick an unused port, which is read back and
    /// released, either for the server or as an address where nothing listens.
    /// </summary>
    public static int FreePort()
    {
        TcpListener free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        int port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        return port;
    }

    /// <summary>
    /// Sends kill to the script's process and waits for that command, then waits for the script
    /// itself to exit.
    /// </summary>
    public void Dispose()
    {
        Process.Start("kill", start.Id.ToString()).WaitForExit();
        start.WaitForExit();
    }
}

/// <summary>Both workflow steps against the stand-in server, as the engine calls them.</summary>
public class StepTests : IClassFixture<Server>
{
    private readonly Server server;

    /// <summary>
    /// The fixture is shared by the whole class, so the farm is reset here to undo what the
    /// previous test wrote through the server.
    /// </summary>
    public StepTests(Server server)
    {
        this.server = server;
        Farm.Reset();
    }

    /// <summary>
    /// Exactly one method of the step must carry AgilePartDescriptorAttribute. It receives a new
    /// process instance, the work item, null and the three parameters, and its console output is
    /// returned.
    /// </summary>
    static string Run(WFAgilePart step, string docUrl, string userNames, string permissions, bool synchronous = true)
    {
        NameValue[] parameters = { new NameValue("DocUrl", docUrl), new NameValue("UserNames", userNames), new NameValue("PermissionsLevels", permissions) };
        WFAutomaticWorkItem w = new WFAutomaticWorkItem { Name = "step", Synchronous = synchronous };
        return Farm.Output(() => step.GetType().GetMethods().Single(m => m.IsDefined(typeof(AgilePartDescriptorAttribute), false))
            .Invoke(step, new object[] { new WFProcessInstance(), w, null, parameters }));
    }

    [Fact]
    public void PermissionLevelGrantsTheLevelsOnTheDocument()
    {
        string output = Run(new PermissionLevel.PermissionLevel(), server.Url + "/sites/hr/Shared Documents/Policy.docx", @"HR\dave", "Design;Read");

        Assert.Equal("Design;Read", Farm.Levels("Shared Documents", 1, @"HR\dave"));
        Assert.Equal("Work item 'step' succeeded.", output.Trim());
    }

    [Fact]
    public void RemovePermissionLevelTakesTheLevelOffTheListItem()
    {
        string output = Run(new RemovePermissionLevel.RemovePermissionLevel(), server.Url + "/sites/hr/Lists/Tasks/DispForm.aspx?ID=1", @"HR\bob", "Read");

        Assert.Equal("Contribute", Farm.Levels("Tasks", 1, @"HR\bob"));
        Assert.Equal("Work item 'step' succeeded.", output.Trim());
    }

    [Fact]
    public void AnAsynchronousWorkItemDoesTheWorkAndMarksNoSuccess()
    {
        // With Synchronous false both steps still change the levels, but no success line is
        // printed, so the joined output is empty.
        string output = Run(new PermissionLevel.PermissionLevel(), server.Url + "/sites/hr/Lists/Tasks/DispForm.aspx?ID=1", @"HR\dave", "Read", false)
            + Run(new RemovePermissionLevel.RemovePermissionLevel(), server.Url + "/sites/hr/Shared Documents/Handbook.docx", @"HR\carol", "Read", false);

        Assert.Equal("Read", Farm.Levels("Tasks", 1, @"HR\dave"));
        Assert.Equal("Design", Farm.Levels("Shared Documents", 2, @"HR\carol"));
        Assert.Equal("", output);
    }

    [Fact]
    public void ADocumentWhereNothingListensEndsInHandleException()
    {
        // A just-released port has nothing listening, so both steps fail to connect.
        string docUrl = "http://127.0.0.1:" + Server.FreePort() + "/sites/hr/Shared Documents/Policy.docx";

        Assert.StartsWith("Work item 'step' failed: ", Run(new PermissionLevel.PermissionLevel(), docUrl, @"HR\dave", "Read"));
        Assert.StartsWith("Work item 'step' failed: ", Run(new RemovePermissionLevel.RemovePermissionLevel(), docUrl, @"HR\bob", "Read"));
    }

    [Fact]
    public void TheItemPermissionsProxyListsTheWebsThrough001()
    {
        PermissionLevel.WSItemPermissions.ItemPermissions proxy = new PermissionLevel.WSItemPermissions.ItemPermissions { Url = server.Url + "/sites/hr/_vti_bin/RemoveItemPermission.asmx" };
        string[] webs = { server.Url + "/sites/hr", server.Url + "/sites/hr/team" };
        Assert.Equal(webs, proxy.GetAllWebLocations(server.Url + "/sites/hr"));

        object[] result = null;
        // The async call reports through the Completed event, so the test waits on the event for
        // up to a minute.
        ManualResetEvent completed = new ManualResetEvent(false);
        proxy.GetAllWebLocationsCompleted += (sender, e) => { result = e.Result; completed.Set(); };
        proxy.GetAllWebLocationsAsync(server.Url + "/sites/hr");
        Assert.True(completed.WaitOne(60000));
        Assert.Equal(webs, result);
    }
}
