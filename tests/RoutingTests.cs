/*
 * Waits for a call to be routed. It checks the page the program reports opening, the caller lookup
 * and the call counter going from 0 to 1.
 */
using System.Text.RegularExpressions;

namespace CalsaNia.Tests;

public class RoutingTests
{
    [Fact]
    public void OpensTheCallersCrmPageAndCountsTheCall()
    {
        using var run = ProgramRun.StartWithCredentials(ProgramRun.Internet);
        // The 60 and 150 second limits allow longer than the default 30 for these messages.
        run.WaitFor("Calls: [0]", 60);
        run.WaitFor("Please wait, system is routing...", 150);
        var routed = run.WaitFor("Calls: [1]");
        var page = Regex.Match(routed, @"Browser opened https://crm\.example/office/\?wwopt=crm_record_phone&wwopv=(\d{10})&wwid=ACCOUNT_ID_PLACEHOLDER\n");
        Assert.True(page.Success, routed);
        Assert.InRange(int.Parse(page.Groups[1].Value[..3]), 200, 987);
        Assert.Contains("Querying Customer... OK", routed);
        run.WaitFor("Waiting for caller notification...");
    }
}
