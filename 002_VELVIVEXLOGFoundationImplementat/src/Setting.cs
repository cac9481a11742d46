/*
 * Reads, writes, deletes and lists registry values under HKLM or HKCU, all through four helpers
 * that build the subkey path from a location and prefixes and open the key per call. Missing keys
 * give null on reads and no action on deletes, while writes create the path.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using VELVIVEX.LOG.Foundation.Private;

namespace VELVIVEX.LOG.Foundation.Implementation
{
	/// <summary>
	/// Settings over the registry: the system area is HKLM, the user area HKCU. A key is the
	/// location followed by each prefix.
	/// </summary>
	public class Setting : Settings
	{
		/// <summary>
		/// Example: location "Software\App" with prefixes {"A", "B"} gives "Software\App\A\B";
		/// empty prefixes give the location alone.
		/// </summary>
		private static string KeyName(string location, string[] Prefixes)
		{
			List<string> parts = new List<string>();
			parts.Add(location);
			parts.AddRange(Prefixes);
			return string.Join("\\", parts.ToArray());
		}

		private static string Read(RegistryKey root, string location, string[] Prefixes, string Name)
		{
			using (RegistryKey key = root.OpenSubKey(KeyName(location, Prefixes)))
			{
				// A missing key and a missing value both give null; other value kinds come back
				// through ToString, so a DWORD 5 reads as "5".
				object value = (key == null) ? null : key.GetValue(Name);
				return (value == null) ? null : value.ToString();
			}
		}

		private static void Write(RegistryKey root, string location, string[] Prefixes, string Name, string Value)
		{
			// CreateSubKey opens the key or creates it with any missing parents, so writes need no
			// prior setup of the path.
			using (RegistryKey key = root.CreateSubKey(KeyName(location, Prefixes)))
			{
				key.SetValue(Name, Value);
			}
		}

		private static void Delete(RegistryKey root, string location, string[] Prefixes, string Name)
		{
			// Opened writable because DeleteValue needs it; a missing key or value is no error.
			using (RegistryKey key = root.OpenSubKey(KeyName(location, Prefixes), true))
			{
				if (key != null)
				{
					key.DeleteValue(Name, false);
				}
			}
		}

		private static RegistrySetting[] ReadAll(RegistryKey root, string location, string[] Prefixes)
		{
			using (RegistryKey key = root.OpenSubKey(KeyName(location, Prefixes)))
			{
				if (key == null)
				{
					return null;
				}

				string[] names = key.GetValueNames();
				// One entry per value name in the order GetValueNames returns; a key with no
				// values gives an empty array, a missing key null.
				RegistrySetting[] settings = new RegistrySetting[names.Length];
				for (int i = 0; i < names.Length; i++)
				{
					settings[i].Name = names[i];
					settings[i].Value = key.GetValue(names[i]).ToString();
				}
				return settings;
			}
		}

		protected override void WipeAllDismissablesImpl()
		{
			// With false, a missing Dismissables key is no error; otherwise the whole subtree in
			// the user area is removed.
			Registry.CurrentUser.DeleteSubKeyTree(RegistryACE + "\\Dismissables", false);
		}

		protected override void WriteRegistryFromSystem(string location, string[] Prefixes, string Name, string Value)
		{
			Write(Registry.LocalMachine, location, Prefixes, Name, Value);
		}

		protected override void WriteRegistryFromUser(string location, string[] Prefixes, string Name, string Value)
		{
			Write(Registry.CurrentUser, location, Prefixes, Name, Value);
		}

		protected override string ReadRegistryFromSystem(string location, string[] Prefixes, string Name)
		{
			return Read(Registry.LocalMachine, location, Prefixes, Name);
		}

		protected override string ReadRegistryFromUser(string location, string[] Prefixes, string Name)
		{
			return Read(Registry.CurrentUser, location, Prefixes, Name);
		}

		protected override void DeleteRegistryFromSystem(string location, string[] Prefixes, string Name)
		{
			Delete(Registry.LocalMachine, location, Prefixes, Name);
		}

		protected override void DeleteRegistryFromUser(string location, string[] Prefixes, string Name)
		{
			Delete(Registry.CurrentUser, location, Prefixes, Name);
		}

		protected override RegistrySetting[] ReadRegistriesFromSystem(string location, string[] Prefixes)
		{
			return ReadAll(Registry.LocalMachine, location, Prefixes);
		}

		protected override RegistrySetting[] ReadRegistriesFromUser(string location, string[] Prefixes)
		{
			return ReadAll(Registry.CurrentUser, location, Prefixes);
		}
	}
}
