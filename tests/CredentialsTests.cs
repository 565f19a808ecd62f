/*
 * Checks how the program asks for the API key and secret. It keeps asking while input is too short
 * and saves accepted values in a user.config under the given data directory. It asks again when a
 * saved value has been shortened.
 */
namespace CalsaNia.Tests;

public class CredentialsTests
{
    [Fact]
    public void AsksUntilValidThenKeepsThemForTheNextRun()
    {
        var dataHome = ProgramRun.NewDataHome();
        using (var run = new ProgramRun(dataHome, ProgramRun.NoInternet))
        {
            run.WaitFor("Configuring Elevate");
            run.WaitFor("Please Enter Elevate API Key:");
            // abc is rejected as a key, but this shows only after the secret is entered, when the
            // key question comes back.
            run.Send("abc");
            run.WaitFor("Please Enter Elevate API Secret:");
            run.Send("secret12");
            // The 5-second limit means the rejected key must bring the question back promptly.
            run.WaitFor("Please Enter Elevate API Key:", 5);
            run.Send("abcde");
            run.WaitFor("Please Enter Elevate API Secret:");
            run.Send("secret12");
            Assert.DoesNotContain("Please Enter", run.WaitFor("Configuring Elevate"));
        }
        // The same dataHome lets this run find the saved values, so it should configure without
        // asking.
        using (var run = new ProgramRun(dataHome, ProgramRun.NoInternet))
        {
            run.WaitFor("Configuring Elevate");
            Assert.DoesNotContain("Please Enter", run.WaitFor("Configuring Elevate"));
        }
    }

    [Fact]
    public void StoredValuesBelowTheMinimumAreAskedForAgain()
    {
        var dataHome = ProgramRun.NewDataHome();
        using (var run = ProgramRun.StartWithCredentials(ProgramRun.NoInternet, dataHome))
        {
            // Reaching the retry notice means the values were accepted, and the user.config
            // located below exists.
            run.WaitFor("Unable to reach Elevate API endpoint. Retrying!");
        }
        var config = Directory.GetFiles(dataHome, "user.config", SearchOption.AllDirectories).Single();
        // Shortening the saved secret from secret12 to secret7 makes the next run ask from the key
        // again.
        File.WriteAllText(config, File.ReadAllText(config).Replace("secret12", "secret7"));
        using (var run = new ProgramRun(dataHome, ProgramRun.NoInternet))
        {
            run.WaitFor("Configuring Elevate");
            run.WaitFor("Please Enter Elevate API Key:");
        }
    }
}
