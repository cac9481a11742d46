/*
 * Tests Settings and Services against the registry. Covered are per-user writes and reads that
 * combine the machine Settings key, the per-user key and the machine Backup key. Dismissables, raw
 * reads, package info and the application data paths are covered too. Each test has a per-instance
 * prefix and a Scratch in a using block, through which keys under Scratch.ACE are made writable or
 * set. FactoryTests checks that the Localisations and QueueServers factories return a new object
 * on each call.
 */
using System;
using System.IO;
using Microsoft.Win32;
using VELVIVEX.LOG.Foundation;
using VELVIVEX.LOG.Foundation.Private;
using Xunit;

namespace VELVIVEX.Tests
{
    public class SettingsTests
    {
        private readonly string prefix = "Test" + Guid.NewGuid().ToString("N");

        /// <summary>
        /// Values under test sit at the prefix followed by Display, e.g. Scratch.ACE + \Settings\ +
        /// prefix + \Display.
        /// </summary>
        private string[] Prefixes { get { return new[] { prefix, "Display" }; } }

        private void Own(Scratch scratch, RegistryKey root, string area)
        {
            // Hands the per-user key for this area and prefix to Scratch before Settings writes
            // there.
            scratch.Own(root, Scratch.ACE + area + "\\" + prefix);
        }

        [Fact]
        public void AWrittenSettingReadsBackAndCanBeDeleted()
        {
            using (Scratch scratch = new Scratch())
            {
                Own(scratch, Registry.CurrentUser, @"\Settings");
                Settings.WriteSetting(Prefixes, "Rotation", "90");
                Assert.Equal("90", Settings.ReadSetting(Prefixes, "Rotation"));

                Settings.DeleteSetting(Prefixes, "Rotation");
                // The deleted value reads as null, and so does any value under a prefix path that
                // has no key.
                Assert.Null(Settings.ReadSetting(Prefixes, "Rotation"));
                Assert.Null(Settings.ReadSetting(new[] { prefix, "Nowhere" }, "Rotation"));
            }
        }

        [Fact]
        public void SystemWinsOverUserAndUserOverTheSystemBackup()
        {
            using (Scratch scratch = new Scratch())
            {
                string key = prefix + @"\Display";
                // B and C first exist only in Backup, so B reads "backup". A user write of B then
                // wins over it, and a machine Settings value of A beats the user's A.
                scratch.Set(Registry.LocalMachine, Scratch.ACE + @"\Backup\Settings\" + key, "B", "backup");
                scratch.Set(Registry.LocalMachine, Scratch.ACE + @"\Backup\Settings\" + key, "C", "backup");
                Assert.Equal("backup", Settings.ReadSetting(Prefixes, "B"));

                Own(scratch, Registry.CurrentUser, @"\Settings");
                Settings.WriteSetting(Prefixes, "A", "user");
                Settings.WriteSetting(Prefixes, "B", "user");
                Assert.Equal("user", Settings.ReadSetting(Prefixes, "B"));

                scratch.Set(Registry.LocalMachine, Scratch.ACE + @"\Settings\" + key, "A", "system");
                Assert.Equal("system", Settings.ReadSetting(Prefixes, "A"));

                // Merges the three sources in that same order; the result here is A from system, B
                // from user and C from backup only. A path with no keys gives null, not an empty
                // array.
                RegistrySetting[] merged = Settings.ReadSettings(Prefixes);
                Assert.Equal(new[] { "A=system", "B=user", "C=backup" },
                    Array.ConvertAll(merged, s => s.Name + "=" + s.Value));
                Assert.Null(Settings.ReadSettings(new[] { prefix, "Nowhere" }));
            }
        }

        [Fact]
        public void DismissablesFollowTheSameOrderAndCanBeWiped()
        {
            using (Scratch scratch = new Scratch())
            {
                Assert.False(Settings.DismissibleFound(Prefixes, "Tip"));
                Assert.False(Settings.ReadDismissable(Prefixes, "Tip"));

                scratch.Own(Registry.CurrentUser, Scratch.ACE + @"\Dismissables");
                // Writing false makes the entry found but still false. A machine True then
                // overrides it, and a value only in the Backup key is read as well.
                Settings.WriteDismissable(Prefixes, "Tip", false);
                Assert.True(Settings.DismissibleFound(Prefixes, "Tip"));
                Assert.False(Settings.ReadDismissable(Prefixes, "Tip"));

                scratch.Set(Registry.LocalMachine, Scratch.ACE + @"\Dismissables\" + prefix + @"\Display", "Tip", "True");
                Assert.True(Settings.ReadDismissable(Prefixes, "Tip"));

                scratch.Set(Registry.LocalMachine, Scratch.ACE + @"\Backup\Dismissables\" + prefix + @"\Display", "Hint", "True");
                Assert.True(Settings.ReadDismissable(Prefixes, "Hint"));

                Settings.WriteDismissable(Prefixes, "Other", true);
                // Removes the whole per-user Dismissables key, not just its values.
                Settings.WipeAllDismissables();
                Assert.False(Settings.DismissibleFound(Prefixes, "Other"));
                Assert.Null(Registry.CurrentUser.OpenSubKey(Scratch.ACE + @"\Dismissables"));
            }
        }

        [Fact]
        public void ReadRegistryReadsTheUserHiveOrTheSystem()
        {
            using (Scratch scratch = new Scratch())
            {
                string key = @"Software\" + prefix;
                scratch.Set(Registry.CurrentUser, key, "Where", "user");
                scratch.Set(Registry.LocalMachine, key, "Where", "machine");
                scratch.Set(Registry.LocalMachine, key, "Count", 3);
                // HKEYTYPE selects the hive. The DWORD 3 comes back as the string "3", and a value
                // set in only one hive is null in the other.
                Assert.Equal("user", Settings.ReadRegistry(HKEYTYPE.CurrentUser, key, "Where"));
                Assert.Equal("machine", Settings.ReadRegistry(HKEYTYPE.LocalMachine, key, "Where"));
                Assert.Equal("3", Settings.ReadRegistry(HKEYTYPE.LocalMachine, key, "Count"));
                Assert.Null(Settings.ReadRegistry(HKEYTYPE.CurrentUser, key, "Count"));
            }
        }

        [Fact]
        public void APackageIsReadWithOrWithoutItsLanguage()
        {
            using (Scratch scratch = new Scratch())
            {
                string key = Scratch.ACE + @"\Packages\" + prefix;
                scratch.Set(Registry.LocalMachine, key, "Name", "Package");
                scratch.Set(Registry.LocalMachine, key, "Location", @"C:\Pkg");
                scratch.Set(Registry.LocalMachine, key + @"\de", "Location", @"C:\Pkg\de\");
                scratch.Set(Registry.LocalMachine, key + @"\de", "FingerPrint", "42");

                // Without a language the package key itself is read. Location gains a trailing
                // backslash, and a missing FingerPrint reads as "".
                PackageInfo package = Settings.ReadPackage(prefix);
                Assert.Equal("Package", package.Name);
                Assert.Equal(@"C:\Pkg\", package.Location);
                Assert.Equal("", package.FingerPrint);

                // With a language the subkey is read, so Name, which exists only on the parent
                // key, comes back empty.
                PackageInfo german = Settings.ReadPackage(prefix, "de");
                Assert.Equal(@"C:\Pkg\de\", german.Location);
                Assert.Equal("42", german.FingerPrint);
                Assert.Equal("", german.Name);

                // A null prefix or a null language throws ArgumentNullException.
                Assert.Throws<ArgumentNullException>(() => Settings.ReadPackage(null));
                Assert.Throws<ArgumentNullException>(() => Settings.ReadPackage(prefix, null));
            }
        }

        [Fact]
        public void TheACEPathsLieUnderTheApplicationDataFolders()
        {
            string separator = Path.DirectorySeparatorChar.ToString();
            // Each path ends with the separator, so callers append a file name directly.
            Assert.Equal(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PRIRETIA", "ACE") + separator, Services.LocalAppDataPath);
            Assert.Equal(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "PRIRETIA", "ACE") + separator, Services.RoamingAppDataPath);
            Assert.Equal(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "PRIRETIA", "ACE") + separator, Services.CommonAppDataPath);
        }
    }

    public class FactoryTests
    {
        [Fact]
        public void EachFactoryGivesANewObject()
        {
            // NewILocalisationKey keeps the given array itself rather than a copy, as Assert.Same
            // shows, yet each call still returns a new key.
            Assert.NotSame(Localisations.NewILocalisationCache(), Localisations.NewILocalisationCache());
            string[] parts = { "Display", "Title" };
            ILocalisationKey key = Localisations.NewILocalisationKey(parts);
            Assert.Same(parts, ((VELVIVEX.LOG.Foundation.Implementation.LocalisationKey)key).Keys);
            Assert.NotSame(key, Localisations.NewILocalisationKey(parts));
            Assert.NotSame(QueueServers.NewIQueueServer(), QueueServers.NewIQueueServer());
        }
    }
}
