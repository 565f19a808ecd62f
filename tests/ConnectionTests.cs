/*
 * Checks what the console shows after the key abcde and secret secret12 are entered. One test uses
 * the proxy that answers every request, and the other uses a proxy port that nothing listens on.
 */
namespace CalsaNia.Tests;

public class ConnectionTests
{
    [Fact]
    public void ReachableShowsTheConnectionWithTheMaskedSecret()
    {
        using var run = ProgramRun.StartWithCredentials(ProgramRun.Internet);
        run.WaitFor("Unable to reach Elevate API endpoint. Retrying!");
        // Only the success message may follow the retry notice, with no further failure in
        // between.
        Assert.DoesNotContain("Unable", run.WaitFor("Connection Established!"));
        run.WaitFor("Connected via Key: [abcde] with API Secret: [secre#############]");
        run.WaitFor("Calls: [0]");
        run.WaitFor("Waiting for caller notification...");
    }

    [Fact]
    public void UnreachableStartsOver()
    {
        using var run = ProgramRun.StartWithCredentials(ProgramRun.NoInternet);
        run.WaitFor("Unable to reach Elevate API endpoint. Retrying!");
        // No success may come before the no-Internet message, and the program must then begin
        // configuring again.
        Assert.DoesNotContain("Connection Established!", run.WaitFor("Unable to reach Elevate API endpoint. No Internet!"));
        run.WaitFor("Configuring Elevate");
    }
}
