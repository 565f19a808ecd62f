using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace CalsaNia.Tests;

// Runs the built CalsaNia.exe under mono as a user would: standard input and output redirected,
// Mono's user.config kept under the XDG_DATA_HOME given, and the process killed at the end.
sealed class ProgramRun : IDisposable
{
    public static readonly string Root = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../.."));
    readonly Process process;
    readonly StringBuilder output = new();
    int seen;

    public ProgramRun(string dataHome, string proxy)
    {
        var start = new ProcessStartInfo("mono", Path.Combine(Root, "src/bin/Debug/net48/CalsaNia.exe"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        };
        start.Environment["XDG_DATA_HOME"] = dataHome;
        start.Environment["http_proxy"] = proxy;
        start.Environment["BROWSER"] = Path.Combine(Root, "stubs/browser");
        process = Process.Start(start)!;
        Task.Run(async () =>
        {
            var buffer = new char[4096];
            int read;
            while ((read = await process.StandardOutput.ReadAsync(buffer)) > 0)
                lock (output) output.Append(buffer, 0, read);
        });
    }

    // http_proxy addresses: the stubs/Endpoint.cs stand-in for the Internet, started once for the
    // whole test run, and a loopback port that nothing listens on.
    public static string Internet => endpoint.Value;
    public static readonly string NoInternet = $"http://127.0.0.1:{FreePort()}";

    static readonly Lazy<string> endpoint = new(() =>
    {
        var port = FreePort();
        var start = new ProcessStartInfo("dotnet", $"run {Path.Combine(Root, "stubs/Endpoint.cs")} -- {port}")
        {
            RedirectStandardOutput = true,
        };
        var standIn = Process.Start(start)!;
        AppDomain.CurrentDomain.ProcessExit += (_, _) => standIn.Kill(true);
        if (!standIn.StandardOutput.ReadLineAsync().Wait(TimeSpan.FromSeconds(120)))
            throw new TimeoutException("The endpoint stand-in did not start.");
        return $"http://127.0.0.1:{port}";
    });

    public static string NewDataHome() => Directory.CreateTempSubdirectory("calsania-").FullName;

    // A loopback port that nothing listens on once this returns.
    public static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    // A first run with no saved settings, given the key abcde and the secret secret12.
    public static ProgramRun StartWithCredentials(string proxy, string? dataHome = null)
    {
        var run = new ProgramRun(dataHome ?? NewDataHome(), proxy);
        run.WaitFor("Please Enter Elevate API Key:");
        run.Send("abcde");
        run.Send("secret12");
        return run;
    }

    public void Send(string line) => process.StandardInput.WriteLine(line);

    // Waits for text after what the last wait found, and returns the output between the two.
    public string WaitFor(string text, int seconds = 30)
    {
        var deadline = DateTime.UtcNow.AddSeconds(seconds);
        while (true)
        {
            string all;
            lock (output) all = output.ToString();
            var at = all.IndexOf(text, seen, StringComparison.Ordinal);
            if (at >= 0)
            {
                var between = all[seen..at];
                seen = at + text.Length;
                return between;
            }
            if (DateTime.UtcNow > deadline || process.HasExited)
                throw new TimeoutException($"No \"{text}\" after: {all[seen..]}");
            Thread.Sleep(100);
        }
    }

    public void Dispose()
    {
        process.Kill(true);
        process.WaitForExit();
    }
}
