using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using Microsoft.Win32;

namespace VELVIVEX.Tests
{
    /// <summary>
    /// Collects what is written to System.Diagnostics.Trace while it is open.
    /// </summary>
    public sealed class TraceCapture : TraceListener
    {
        private readonly StringBuilder text = new StringBuilder();

        public TraceCapture()
        {
            Trace.Listeners.Add(this);
        }

        public string Text
        {
            get { lock (text) { return text.ToString(); } }
        }

        public override void Write(string message)
        {
            lock (text) { text.Append(message); }
        }

        public override void WriteLine(string message)
        {
            Write(message + "\n");
        }

        protected override void Dispose(bool disposing)
        {
            Trace.Listeners.Remove(this);
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// Registry keys and folders that a test makes, removed again when it ends.
    /// </summary>
    public sealed class Scratch : IDisposable
    {
        public const string ACE = @"Software\PRIRETIA\ACE";
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "ace-tests-" + Guid.NewGuid().ToString("N"));
        private readonly System.Collections.Generic.List<Tuple<RegistryKey, string>> keys = new System.Collections.Generic.List<Tuple<RegistryKey, string>>();

        public Scratch()
        {
            Directory.CreateDirectory(Folder);
        }

        /// <summary>
        /// Sets a value, creating the key; the key's tree is deleted at the end.
        /// </summary>
        public void Set(RegistryKey root, string keyName, string name, object value)
        {
            using (RegistryKey key = root.CreateSubKey(keyName))
            {
                key.SetValue(name, value);
            }
            Own(root, keyName);
        }

        public void Own(RegistryKey root, string keyName)
        {
            keys.Add(Tuple.Create(root, keyName));
        }

        /// <summary>
        /// Installs a package: HKLM's package key names a folder of its own under Folder.
        /// </summary>
        public string Package(string packageName)
        {
            string location = Path.Combine(Folder, packageName);
            Directory.CreateDirectory(location);
            Set(Registry.LocalMachine, ACE + @"\Packages\" + packageName, "Location", location);
            return location;
        }

        public void Dispose()
        {
            foreach (Tuple<RegistryKey, string> key in keys)
            {
                key.Item1.DeleteSubKeyTree(key.Item2, false);
                // Parents that the test's keys left empty go too.
                string parent = key.Item2;
                while (parent.LastIndexOf('\\') > 0)
                {
                    parent = parent.Substring(0, parent.LastIndexOf('\\'));
                    using (RegistryKey open = key.Item1.OpenSubKey(parent))
                    {
                        if (open == null || open.SubKeyCount > 0 || open.ValueCount > 0) break;
                    }
                    key.Item1.DeleteSubKey(parent);
                }
            }
            Directory.Delete(Folder, true);
        }
    }
}
