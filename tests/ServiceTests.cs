/*
 * Tests the SetRoleDefinitions, GetAllWebLocations and GetWebSiteRoles web methods of
 * RemoveItemPermission and Service by calling them in-process, then reads the resulting levels
 * back from the farm file with Farm.Levels. Each theory runs the same checks against both types
 * through a reflection helper.
 */
using System;
using System.Collections;
using System.IO;
using Xunit;

/// <summary>The web methods of 001 (RemoveItemPermission) and 003 (Service), in-process on the sample farm.</summary>
public class ServiceTests
{
    const string Site = "http://localhost/sites/hr";
    const string Policy = Site + "/Shared%20Documents/Policy.docx";
    const string Handbook = Site + "/Shared Documents/Handbook.docx";
    const string Task = Site + "/Lists/Tasks/DispForm.aspx?ID=1";

    /// <summary>
    /// xUnit builds a new instance for every test and theory row, so each one starts from the
    /// sample farm and not from an earlier test's edits.
    /// </summary>
    public ServiceTests()
    {
        Farm.Reset();
    }

    /// <summary>
    /// Creates a fresh instance and invokes the named method by reflection, so any exception it
    /// throws arrives wrapped in TargetInvocationException.
    /// </summary>
    static object Call(Type service, string method, params object[] arguments)
    {
        return service.GetMethod(method).Invoke(Activator.CreateInstance(service), arguments);
    }

    [Fact]
    public void RemoveItemPermissionTakesTheNamedLevelsOffADocumentAndAListItem()
    {
        // Both URLs are passed in one semicolon-separated string, and Policy carries an encoded
        // space, yet both items are expected to change.
        new RemoveItemPermission().SetRoleDefinitions(Policy + ";" + Task, @"HR\bob", "Read");

        Assert.Equal("Contribute", Farm.Levels("Shared Documents", 1, @"HR\bob"));
        Assert.Equal("Full Control", Farm.Levels("Shared Documents", 1, @"HR\alice"));
        Assert.Equal("Contribute", Farm.Levels("Tasks", 1, @"HR\bob"));
        Assert.Equal("Read", Farm.Levels("Tasks", 1, @"HR\carol"));
    }

    [Fact]
    public void ServiceTakesTheNamedLevelsAndKeepsTheUsersOtherLevels()
    {
        // Deleting the log first means the Contains check can only match text written during this
        // test.
        File.Delete(@"C:\Temp\log.txt");

        new Service().SetRoleDefinitions(Handbook, @"HR\carol", "Design");
        new Service().SetRoleDefinitions(Task, @"HR\bob", "Read");

        Assert.Equal("Read", Farm.Levels("Shared Documents", 2, @"HR\carol"));
        Assert.Equal("Full Control", Farm.Levels("Shared Documents", 2, @"HR\alice"));
        Assert.Equal("Contribute", Farm.Levels("Tasks", 1, @"HR\bob"));
        Assert.Equal("Read", Farm.Levels("Tasks", 1, @"HR\carol"));
        Assert.Contains("this role will be removed   Design", File.ReadAllText(@"C:\Temp\log.txt"));
    }

    [Theory]
    [InlineData(typeof(RemoveItemPermission))]
    [InlineData(typeof(Service))]
    public void EachUserLosesTheLevelsAndAUserWithoutPermissionsOnTheItemIsPassed(Type service)
    {
        // The URL has &Source=x after ID=1, and alice has no assignment on the task item, yet the
        // call is expected to finish for all three users.
        Call(service, "SetRoleDefinitions", Task + "&Source=x", @"HR\alice;HR\bob;HR\carol", "Read");

        Assert.Null(Farm.Levels("Tasks", 1, @"HR\alice"));
        Assert.Equal("Contribute", Farm.Levels("Tasks", 1, @"HR\bob"));
        Assert.NotEqual("Read", Farm.Levels("Tasks", 1, @"HR\carol"));
    }

    [Theory]
    [InlineData(typeof(RemoveItemPermission), Task, "Owner")]
    [InlineData(typeof(Service), Site + "/Lists/Missing/DispForm.aspx?ID=1;" + Task, "Read")]
    public void AFailureFailsTheCallAndLeavesTheUsersLevelsAsTheyWere(Type service, string docUrls, string permissions)
    {
        // For Service, the missing list comes before the task URL, so the unchanged
        // Contribute;Read also covers the URL after the failing one.
        Assert.Throws<System.Reflection.TargetInvocationException>(() => Call(service, "SetRoleDefinitions", docUrls, @"HR\bob", permissions));

        Assert.Equal("Contribute;Read", Farm.Levels("Tasks", 1, @"HR\bob"));
    }

    [Theory]
    [InlineData(typeof(RemoveItemPermission))]
    [InlineData(typeof(Service))]
    public void GetAllWebLocationsListsEveryWebOfTheSiteCollection(Type service)
    {
        // A page inside the team web yields the root web, then the team web. An empty URL yields
        // an empty list, not an exception.
        Assert.Equal(new object[] { Site, Site + "/team" }, ((ArrayList)Call(service, "GetAllWebLocations", Site + "/team/default.aspx")).ToArray());
        Assert.Empty((ArrayList)Call(service, "GetAllWebLocations", ""));
    }

    [Theory]
    [InlineData(typeof(RemoveItemPermission))]
    [InlineData(typeof(Service))]
    public void GetWebSiteRolesListsTheWebsLevelsButLimitedAccess(Type service)
    {
        Assert.Equal(new object[] { "Full Control", "Design", "Contribute", "Read" }, ((ArrayList)Call(service, "GetWebSiteRoles", Site + "/team")).ToArray());
        Assert.Empty((ArrayList)Call(service, "GetWebSiteRoles", ""));
    }

    [Fact]
    public void HelloWorld()
    {
        Assert.Equal("Hello World", new Service().HelloWorld());
    }
}
