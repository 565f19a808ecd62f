using System;
using System.Diagnostics;
using System.Net;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace CalsaNia {
    [StandardModule]
    sealed class Main {
        [STAThread]
        public static void Run() {
            string text = default;
            int num = 0;
            Console.Title = "CaldeNix - Integration API";
            Console.Clear();
            Console.Write("Initializing" + text);
            text = ".";
            Console.Write(text);
            System.Threading.Thread.Sleep(1000);
            Console.Write(text);
            System.Threading.Thread.Sleep(1000);
            Console.Clear();
            text = ".";
            Console.Write("Configuring Elevate" + text);
            Console.Write(text);
            System.Threading.Thread.Sleep(1000);
            Console.Write(text);
            System.Threading.Thread.Sleep(1000);
            System.Threading.Thread.Sleep(1000);
            Console.Write(text);
            System.Threading.Thread.Sleep(1000);
            while (true)
            {
                Console.Clear();
                string key = "";
                string secret = "";
                // The prompt is needed if either stored value is empty. The non-short-circuit |
                // evaluates both comparisons.
                bool prompt = Operators.CompareString(global::CalsaNia.My.MySettingsProperty.Settings.key, "", false) == 0 | Operators.CompareString(global::CalsaNia.My.MySettingsProperty.Settings.secret, "", false) == 0;
                if (!prompt)
                {
                    key = global::CalsaNia.My.MySettingsProperty.Settings.key;
                    secret = global::CalsaNia.My.MySettingsProperty.Settings.secret;
                    // Stored values shorter than these minimums (key 5, secret 8) are treated as
                    // missing, and the user is asked again.
                    prompt = key.Length < 5 || secret.Length < 8;
                }

                if (prompt)
                {
                    do
                    {
                        Console.Write("Please Enter Elevate API Key: ");
                        Console.ForegroundColor = ConsoleColor.Green;
                        key = Console.ReadLine();
                        Console.ForegroundColor = ConsoleColor.Gray;
                        Console.WriteLine("");
                        Console.Write("Please Enter Elevate API Secret: ");
                        Console.ForegroundColor = ConsoleColor.Cyan;
                        secret = Console.ReadLine();
                        Console.ForegroundColor = ConsoleColor.Gray;
                    }
                    while (key.Length < 5 || secret.Length < 8);
                    global::CalsaNia.My.MySettingsProperty.Settings.key = key;
                    global::CalsaNia.My.MySettingsProperty.Settings.secret = secret;
                    // Save persists the user-scoped values, so later runs skip the prompt when
                    // both still meet the length rule.
                    global::CalsaNia.My.MySettingsProperty.Settings.Save();
                }

                Console.WriteLine("");
                Console.WriteLine("");
                text = ".";
                Console.Write("Configuring Elevate" + text);
                Console.Write(text);
                System.Threading.Thread.Sleep(1000);
                Console.Write(text);
                System.Threading.Thread.Sleep(1000);
                System.Threading.Thread.Sleep(1000);
                Console.Write(text);
                System.Threading.Thread.Sleep(1000);
                Console.WriteLine("");
                // On the first pass num is 0, so the retry message always shows once and the loop
                // restarts; on the second pass num is 1 and the check is skipped. After that, num
                // is reset and reused as the call counter.
                if (num <= 0)
                {
                    Console.ForegroundColor = ConsoleColor.Red;
                    Console.WriteLine("Unable to reach Elevate API endpoint. Retrying!");
                    Console.ForegroundColor = ConsoleColor.Gray;
                    num = checked(num + 1);
                    System.Threading.Thread.Sleep(2500);
                    continue;
                }
                num = 0;
                while (true)
                {
                    try
                    {
                        using (WebClient webClient = new WebClient())
                        {
                            // The stream is opened only to prove the host is reachable. Any
                            // failure throws into the catch, and disposing closes the connection.
                            using (webClient.OpenRead("http://www.google.com"))
                            {
                            }
                        }

                        Console.Clear();
                        Console.ForegroundColor = ConsoleColor.Green;
                        Console.WriteLine("Connection Established!");
                        Console.WriteLine("");
                        Console.ForegroundColor = ConsoleColor.DarkCyan;
                        Console.Write("Connected via Key: [");
                        Console.ForegroundColor = ConsoleColor.Cyan;
                        Console.Write(key);
                        Console.ForegroundColor = ConsoleColor.DarkCyan;
                        Console.Write("] with API Secret: [");
                        Console.ForegroundColor = ConsoleColor.Cyan;
                        // Substring(0, 5) needs at least 5 characters. The length rule above
                        // guarantees at least 8, so only the first five are shown.
                        Console.Write(secret.Substring(0, 5) + "#############");
                        Console.ForegroundColor = ConsoleColor.DarkCyan;
                        Console.Write("]");
                        Console.Write("\t");
                        Console.Write("\t");
                        Console.Write("\t");
                        Console.ForegroundColor = ConsoleColor.Gray;
                        Console.Write("Calls: [");
                        Console.ForegroundColor = ConsoleColor.Yellow;
                        // num counts the simulated calls since the last successful connection
                        // check.
                        Console.Write(num);
                        Console.ForegroundColor = ConsoleColor.Gray;
                        Console.Write("]");
                        Console.WriteLine("");
                        System.Threading.Thread.Sleep(3000);
                        Console.WriteLine("");
                        Console.ForegroundColor = ConsoleColor.White;
                        Console.WriteLine("Waiting for caller notification...");
                        Console.ForegroundColor = ConsoleColor.Gray;
                        Console.WriteLine("");
                    }
                    catch (Exception projectError)
                    {
                        // This mirrors the exception into the Visual Basic Err object and clears
                        // it again before leaving the catch.
                        ProjectData.SetProjectError(projectError);
                        Console.ForegroundColor = ConsoleColor.Red;
                        Console.WriteLine("Unable to reach Elevate API endpoint. No Internet!");
                        Console.ForegroundColor = ConsoleColor.Gray;
                        num = checked(num + 1);
                        ProjectData.ClearProjectError();
                        // The catch has already raised num above 0, so the outer loop re-prompts
                        // or reloads the settings and then goes straight to the connectivity check
                        // without the forced retry.
                        break;
                    }

                    var delayRandomizer = new Random();
                    // Waits between 15 and just under 120 seconds, because the upper bound of Next
                    // is exclusive.
                    System.Threading.Thread.Sleep(delayRandomizer.Next(15000, 120000));
                    var numberRandomizer = new Random();
                    // The prefix is 200–987, and the next part is 1111111–9999998. For example,
                    // 415 and 5551234 give "4155551234", always ten digits.
                    string generatedPhoneNumber = Conversions.ToString(numberRandomizer.Next(200, 988));
                    generatedPhoneNumber += Conversions.ToString(numberRandomizer.Next(1111111, 9999999));
                    Console.ForegroundColor = ConsoleColor.White;
                    string webLink = "https://crm.example/office/?wwopt=crm_record_phone&wwopv=" + Strings.Trim(generatedPhoneNumber) + "&wwid=ACCOUNT_ID_PLACEHOLDER";
                    Console.WriteLine("Please wait, system is routing...");
                    System.Threading.Thread.Sleep(1);
                    // With the .NET Framework default of UseShellExecute, a URL opens in the
                    // default browser. Mono on Unix cannot shell-execute a URL, so there xdg-open
                    // hands it to the default browser.
                    if (Environment.OSVersion.Platform == PlatformID.Unix)
                    {
                        Process.Start("xdg-open", webLink)?.Dispose();
                    }
                    else
                    {
                        Process.Start(webLink)?.Dispose();
                    }
                    Console.WriteLine("");
                    Console.WriteLine("");
                    Console.WriteLine("Querying Customer... OK");
                    Console.WriteLine("");
                    System.Threading.Thread.Sleep(1000);
                    // The increased count is shown in the Calls field on the next pass of the
                    // inner loop.
                    num = checked(num + 1);
                }
            }
        }
    }
}
