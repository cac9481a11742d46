/*
 * Parses name=value arguments into a configuration and publishes a Runtime component holding it.
 * It then writes and reads back a setting, loads a branding image and prints operating-system
 * facts, before unpublishing and shutting communications down.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using VELVIVEX.CLI.Component.Runtime;
using VELVIVEX.LOG.Foundation;
using VELVIVEX.LOG.Foundation.Private;
using VELVIVEX.ResourceManagement.Foundation.Implementation;

namespace VELVIVEX.Example
{
    /// <summary>
    /// The start-up part of the program around the libraries, on the configuration given on the
    /// command line as name=value pairs, e.g. GraphicsProductType=Fusion.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Sends Trace output, and so every log entry, to the console.
            Trace.Listeners.Add(new ConsoleTraceListener());

            Dictionary<string, string> configuration = new Dictionary<string, string>();
            foreach (string arg in args)
            {
                int equals = arg.IndexOf('=');
                // -1 means no '=' and 0 an empty name, and both end with exit code 2; only the
                // first '=' splits, so "a=b=c" gives value "b=c", and a repeated name keeps its
                // last value.
                if (equals <= 0)
                {
                    Console.Error.WriteLine("usage: Example.exe name=value ...");
                    return 2;
                }
                configuration[arg.Substring(0, equals)] = arg.Substring(equals + 1);
            }

            // Local and with an empty extra name, so this process serves under the plain "ACE"
            // port.
            Communications.Initialize(true, "");
            Communications.PublishObject(new RuntimeComponent(configuration), "Runtime");
            try
            {
                string[] prefixes = { "Example" };
                Settings.WriteSetting(prefixes, "LastStart", DateTime.Now.ToString("s"));
                Console.WriteLine("Setting LastStart: " + Settings.ReadSetting(prefixes, "LastStart"));

                Image banner = new ResourceManagerImplementation().GetImage("DashboardBanner");
                Console.WriteLine("DashboardBanner: " + (banner == null ? "none" : banner.Width + "x" + banner.Height));

                Console.WriteLine("OS: " + Utilities.OSVersion + " (" + Utilities.OSVersionStringInfo + ")");
                Console.WriteLine("Restricted user: " + Utilities.RestrictedUser + ", remote session: " + Utilities.RemoteSession);
            }
            finally
            {
                // Runs even when a step above throws.
                Communications.UnPublishObject("Runtime");
                Communications.Destroy();
            }
            return 0;
        }
    }
}
