/*
 * Tests Utilities on a machine that is not Windows, where the programs it launches are scripts in
 * stubs/bin. Those scripts append each call to the file named by STUB_LOG. Launch tests poll that
 * log until it holds the expected number of lines, then compare it. Registry cleanups and package
 * lookups run against keys set through Scratch, and trace output is captured with TraceCapture.
 */
using System;
using System.IO;
using System.Threading;
using Microsoft.Win32;
using VELVIVEX.LOG.Foundation;
using VELVIVEX.LOG.Foundation.Private;
using Xunit;

namespace VELVIVEX.Tests
{
    public class UtilitiesTests
    {
        /// <summary>
        /// Puts stubs/bin first on PATH and gives the file that its scripts record their calls in.
        /// </summary>
        private static string StubLog(Scratch scratch)
        {
            // Four levels up from the base directory. PATH persists for the process, so stubs/bin
            // is put in front only if it is not already first.
            string stubs = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "stubs", "bin"));
            string path = Environment.GetEnvironmentVariable("PATH");
            if (!path.StartsWith(stubs + Path.PathSeparator))
            {
                Environment.SetEnvironmentVariable("PATH", stubs + Path.PathSeparator + path);
            }
            string log = Path.Combine(scratch.Folder, "calls.log");
            // Pointed at a file in this test's own scratch folder, so each test reads only its own
            // calls.
            Environment.SetEnvironmentVariable("STUB_LOG", log);
            return log;
        }

        private static string WaitForCalls(string log, int lines)
        {
            // Polls every 50 ms, at most 100 times, about 5 seconds. It reads the log even if too
            // few lines arrived, and throws if the file was never created.
            for (int i = 0; i < 100 && (!File.Exists(log) || File.ReadAllLines(log).Length < lines); i++)
            {
                Thread.Sleep(50);
            }
            return File.ReadAllText(log);
        }

        [Fact]
        public void TheOSFactsOfAMachineThatIsNotWindows()
        {
            // Off Windows the type is Others and none of the OS feature flags is set.
            Assert.Equal(Utilities.OSType.Others, Utilities.OSVersion);
            Assert.Equal(Environment.OSVersion.VersionString, Utilities.OSVersionStringInfo);
            Assert.False(Utilities.OSTypeBelowXP);
            Assert.False(Utilities.OSTypeLHOrAbove);
            Assert.False(Utilities.GDIRotationSupported);
            Assert.False(Utilities.RemoteSession);
        }

        [Fact]
        public void BrowseHandsTheURLToTheBrowser()
        {
            using (Scratch scratch = new Scratch())
            {
                string log = StubLog(scratch);
                // Browse(null) starts nothing, so the log holds exactly one line. The URL is
                // passed as one argument, ampersands included.
                Utilities.Browse(null);
                Utilities.Browse("http://localhost/help?page=1&x=2");
                Assert.Equal("xdg-open http://localhost/help?page=1&x=2\n", WaitForCalls(log, 1));
            }
        }

        [Fact]
        public void RebootRunsShutdownForcedOrNot()
        {
            using (Scratch scratch = new Scratch())
            {
                string log = StubLog(scratch);
                Assert.True(Utilities.RebootSystem(true));
                // Waiting for the first line before the second call keeps the lines in call order;
                // the forced call adds /f.
                WaitForCalls(log, 1);
                Assert.True(Utilities.RebootSystem(false));
                Assert.Equal("shutdown /r /t 0 /f\nshutdown /r /t 0\n", WaitForCalls(log, 2));
            }
        }

        [Fact]
        public void AFailedStartIsLoggedNotThrown()
        {
            string path = Environment.GetEnvironmentVariable("PATH");
            // No program can be found on this PATH, so both starts fail. RebootSystem returns
            // false, and both failures go to the trace instead of throwing.
            Environment.SetEnvironmentVariable("PATH", "/nonexistent");
            try
            {
                using (TraceCapture trace = new TraceCapture())
                {
                    Assert.False(Utilities.RebootSystem(true));
                    Utilities.Browse("http://localhost/");
                    Assert.Contains("Reboot", trace.Text);
                    Assert.Contains("Browse", trace.Text);
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }

        [Fact]
        public void PRWInstalledIsThePackageLocation()
        {
            using (Scratch scratch = new Scratch())
            {
                // Empty string while the package key is missing; once it exists, its Location with
                // a trailing backslash.
                Assert.Equal("", Utilities.IsPRWInstalled());
                scratch.Set(Registry.LocalMachine, Scratch.ACE + @"\Packages\PRW", "Location", @"C:\PRW");
                Assert.Equal(@"C:\PRW\", Utilities.IsPRWInstalled());
            }
        }

        [Fact]
        public void TheCleanUpsDeleteTheStaleKeyAndTheDanglingValue()
        {
            const string Video = @"SYSTEM\CurrentControlSet\Control\Video";
            const string DeviceMap = @"HARDWARE\DEVICEMAP\VIDEO";
            using (Scratch scratch = new Scratch())
            {
                // {bbbb} has no device map entry, so the first cleanup deletes it. \Device\Video1
                // points at the missing {cccc}, so the second cleanup deletes that value and keeps
                // MaxObjectNumber.
                scratch.Set(Registry.LocalMachine, Video + @"\{aaaa}\0000", "Device", "attached");
                scratch.Set(Registry.LocalMachine, Video + @"\{bbbb}\0000", "Device", "unattached");
                scratch.Set(Registry.LocalMachine, DeviceMap, @"\Device\Video0", @"\Registry\Machine\" + Video + @"\{aaaa}\0000");
                scratch.Set(Registry.LocalMachine, DeviceMap, @"\Device\Video1", @"\Registry\Machine\" + Video + @"\{cccc}\0000");
                scratch.Set(Registry.LocalMachine, DeviceMap, "MaxObjectNumber", 1);

                Utilities.CleanUnattachedDevicesModeInRegistery();
                using (RegistryKey video = Registry.LocalMachine.OpenSubKey(Video))
                {
                    Assert.Equal(new[] { "{aaaa}" }, video.GetSubKeyNames());
                }

                Utilities.CleanAllFailedAttachedDevices();
                using (RegistryKey deviceMap = Registry.LocalMachine.OpenSubKey(DeviceMap))
                {
                    string[] names = deviceMap.GetValueNames();
                    // Sorted first, because registry value order is not relied on.
                    Array.Sort(names);
                    Assert.Equal(new[] { @"\Device\Video0", "MaxObjectNumber" }, names);
                }
            }
        }

        [Fact]
        public void AppDataFilesAreFoundUnderTheACEPaths()
        {
            string name = "test-" + Guid.NewGuid().ToString("N") + ".txt";
            Directory.CreateDirectory(Services.LocalAppDataPath);
            Directory.CreateDirectory(Services.RoamingAppDataPath);
            // Written under both paths and deleted in finally, even when an assertion fails.
            File.WriteAllText(Services.LocalAppDataPath + name, "x");
            File.WriteAllText(Services.RoamingAppDataPath + name, "x");
            try
            {
                Assert.True(Utilities.LocalAppDataFileExists(name));
                Assert.True(Utilities.RoamingAppDataFileExists(name));
                Assert.False(Utilities.LocalAppDataFileExists("missing-" + name));
                Assert.False(Utilities.RoamingAppDataFileExists("missing-" + name));
            }
            finally
            {
                File.Delete(Services.LocalAppDataPath + name);
                File.Delete(Services.RoamingAppDataPath + name);
            }
        }

        [Fact]
        public void EnumAllOSModeLogsALinePerScreen()
        {
            using (TraceCapture trace = new TraceCapture())
            {
                Utilities.EnumAllOSMode();
                int screens = System.Windows.Forms.Screen.AllScreens.Length;
                Assert.True(screens > 0);
                // Splitting on "bits per pixel" yields one more piece than the number of
                // occurrences. That count must equal the number of screens.
                Assert.Equal(screens, trace.Text.Split(new[] { "bits per pixel" }, StringSplitOptions.None).Length - 1);
                Assert.Contains("MessageTabularDataCalled by: VELVIVEX.LOG.Foundation.Implementation.Utility::EnumAllModes", trace.Text);
            }
        }
    }
}
