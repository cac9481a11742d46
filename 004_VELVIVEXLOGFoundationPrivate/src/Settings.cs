/*
 * Provides a static front for registry-backed settings, dismissables and package records. The
 * static constructor fills the shared Services.settingDomainServices with an object from
 * Services.LoadAssembly, and the public methods check it with Services.CheckServices and then
 * forward to the protected abstract hooks that the loaded subclass implements. Reads fall back in
 * a fixed order: the system hive under the base path, then the user hive, then the Backup subtree
 * in the system hive. Writes and deletes touch only the user hive. Each key path is the base path
 * followed by a section suffix.
 */
using System;
using System.Collections.Generic;
using VELVIVEX.LOG.Foundation;

namespace VELVIVEX.LOG.Foundation.Private
{
	#region Managed Setting Service
	public abstract class Settings : Services
	{
		/// <summary>
		/// The suffixes begin with a backslash so they can be appended straight onto the base path;
		/// Backup_Name goes before a section suffix, giving base + "\Backup" + "\Settings".
		/// </summary>
		private static readonly string	Backup_Name				= "\\Backup";
		private static readonly string	Dismissables_Name	= "\\Dismissables";
		private static readonly string	Settings_Name		= "\\Settings";
		private static readonly string	Packages_Name		= "\\Packages";
		/// <summary>
		/// These are the value names that ReadPackage looks up under the package's key.
		/// </summary>
		private static readonly string PackageInfo_Name_Name="Name";
		private static readonly string PackageInfo_Location_Name="Location";
		private static readonly string PackageInfo_FingerPrint_Name="FingerPrint";

		/// <summary>
		/// C# runs this before the first use of any static member, so the shared instance is loaded
		/// before any public method runs; the `as` cast leaves the field null if the loaded object
		/// is not a Settings.
		/// </summary>
		static Settings()
		{
			Services.settingDomainServices = Services.LoadAssembly(
				"LOG.Foundation.Implementation",
				".dll",
				"VELVIVEX.LOG.Foundation.Implementation.Setting" ,
				true) as Settings ;
		}

		/// <summary>
		/// The first non-null string from system, then user, then backup is passed to Services.TRUE
		/// to get the bool; if all three miss, TRUE receives null.
		/// </summary>
		public static bool ReadDismissable(string[] Prefixes, string Name)
		{
			Services.CheckServices(Services.settingDomainServices);
			string temp = (Services.settingDomainServices as Settings).
				ReadRegistryFromSystem(@"Software\PRIRETIA\ACE"+Dismissables_Name, Prefixes, Name);

			if (temp == null)
			{
				temp = (Services.settingDomainServices as Settings).
					ReadRegistryFromUser(@"Software\PRIRETIA\ACE"+Dismissables_Name, Prefixes, Name);

				if (temp == null)
				{
					temp = (Services.settingDomainServices as Settings).
						ReadRegistryFromSystem(@"Software\PRIRETIA\ACE"+Backup_Name+Dismissables_Name, Prefixes, Name);
				}
			}

			return Services.TRUE(temp);
		}

		/// <summary>
		/// This uses the same three-step lookup as ReadDismissable but only reports whether any
		/// location holds the value, whatever that value is.
		/// </summary>
		public static bool DismissibleFound(string[] Prefixes, string Name)
		{
			Services.CheckServices(Services.settingDomainServices);
			string temp = (Services.settingDomainServices as Settings).
				ReadRegistryFromSystem(@"Software\PRIRETIA\ACE"+Dismissables_Name, Prefixes, Name);

			if (temp == null)
			{
				temp = (Services.settingDomainServices as Settings).
					ReadRegistryFromUser(@"Software\PRIRETIA\ACE"+Dismissables_Name, Prefixes, Name);

				if (temp == null)
				{
					temp = (Services.settingDomainServices as Settings).
						ReadRegistryFromSystem(@"Software\PRIRETIA\ACE"+Backup_Name+Dismissables_Name, Prefixes, Name);
				}
			}

			return temp != null;
		}

		/// <summary>
		/// The value is stored as bool.ToString() ("True"/"False") in the user hive only; because
		/// reads check the system hive first, a system value shadows this write.
		/// </summary>
		public static void WriteDismissable(string[] Prefixes, string Name, bool Value)
		{
			Services.CheckServices(Services.settingDomainServices);
			(Services.settingDomainServices as Settings).WriteRegistryFromUser(
				@"Software\PRIRETIA\ACE"+Dismissables_Name,
				Prefixes, Name, Value.ToString());
		}

		public static void WipeAllDismissables()
		{
			Services.CheckServices(Services.settingDomainServices);
			(Services.settingDomainServices as Settings).WipeAllDismissablesImpl();
		}

		/// <summary>
		/// Returns null when none of the three locations holds Name.
		/// </summary>
		public static string ReadSetting(string[] Prefixes, string Name)
		{
			Services.CheckServices(Services.settingDomainServices);
			string temp = (Services.settingDomainServices as Settings).
				ReadRegistryFromSystem(@"Software\PRIRETIA\ACE"+Settings_Name, Prefixes, Name);

			if (temp == null)
			{
				temp = (Services.settingDomainServices as Settings).
					ReadRegistryFromUser(@"Software\PRIRETIA\ACE"+Settings_Name, Prefixes, Name);

				if (temp == null)
				{
					temp = (Services.settingDomainServices as Settings).
						ReadRegistryFromSystem(@"Software\PRIRETIA\ACE"+Backup_Name+Settings_Name, Prefixes, Name);
				}
			}

			return temp;
		}

		/// <summary>
		/// Merges three lists by Name with precedence system &gt; user &gt; backup; for example,
		/// system {A=1}, user {A=2,B=3} and backup {B=4,C=5} give [A=1,B=3,C=5].
		/// </summary>
		public static RegistrySetting [] ReadSettings(string[] Prefixes)
		{
			RegistrySetting [] records = null;
	
			Services.CheckServices(Services.settingDomainServices);

			List<RegistrySetting> list 		= new List<RegistrySetting>();

			RegistrySetting [] rsSystem			= (Services.settingDomainServices as Settings).
				ReadRegistriesFromSystem(@"Software\PRIRETIA\ACE"+Settings_Name, Prefixes);
			
			RegistrySetting [] rsUser			= (Services.settingDomainServices as Settings).
				ReadRegistriesFromUser(@"Software\PRIRETIA\ACE"+Settings_Name, Prefixes);
			
			RegistrySetting [] rsSystemBackup	= (Services.settingDomainServices as Settings).
				ReadRegistriesFromSystem(@"Software\PRIRETIA\ACE"+Backup_Name+Settings_Name, Prefixes);

			if (rsSystem != null && 0 < rsSystem.Length)
			{
				for (int i = 0 ; i < rsSystem.Length ; i++)
				{
					list.Add(rsSystem[i]);
				}
			}

			if (rsUser != null && 0 < rsUser.Length)
			{
				// With nothing in the list yet, the user entries are copied as a block without
				// name comparisons.
				if (rsSystem == null || rsSystem.Length == 0)
				{
					for (int i = 0 ; i < rsUser.Length ; i++)
					{
						list.Add(rsUser[i]);
					}
				}
				else
				{
					for (int i = 0 ; i < rsUser.Length ; i++)
					{
						bool add=true;
						// The linear scan compares with the case-sensitive string == against
						// everything already in the list, including entries added earlier in this
						// same loop.
						for (int j = 0 ; j < list.Count ; j++)
						{
							if (rsUser[i].Name == list[j].Name)
							{
								add=false;
								break;
							}
						}
						if (add)
						{
							list.Add(rsUser[i]);
						}
					}
				}
			}

			if (rsSystemBackup != null && 0 < rsSystemBackup.Length)
			{
				// Backup entries are copied wholesale only when both earlier sources were empty;
				// otherwise each one is checked against the names already merged.
				if ((rsSystem == null || rsSystem.Length == 0) &&
					(rsUser == null || rsUser.Length == 0))
				{
					for (int i = 0 ; i < rsSystemBackup.Length ; i++)
					{
						list.Add(rsSystemBackup[i]);
					}
				}
				else
				{
					for (int i = 0 ; i < rsSystemBackup.Length ; i++)
					{
						bool add=true;
						for (int j = 0 ; j < list.Count ; j++)
						{
							if (rsSystemBackup[i].Name == list[j].Name)
							{
								add=false;
								break;
							}
						}
						if (add)
						{
							list.Add(rsSystemBackup[i]);
						}
					}
				}
			}
			
			// Callers get null rather than an empty array when no source returned anything.
			if (0 < list.Count)
			{
				records = new RegistrySetting[list.Count];
				list.CopyTo(records);
			}
			
			return records;
		}

		/// <summary>
		/// Writes go to the user hive only, so ReadSetting still returns a system-hive value for
		/// the same Name if one exists.
		/// </summary>
		public static void WriteSetting(string[] Prefixes, string Name, string Value)
		{
			Services.CheckServices(Services.settingDomainServices);
			(Services.settingDomainServices as Settings).
				WriteRegistryFromUser(@"Software\PRIRETIA\ACE"+Settings_Name, Prefixes, Name, Value);
		}

		/// <summary>
		/// Only the user copy is removed; afterwards ReadSetting can still return a system or
		/// backup value.
		/// </summary>
		public static void DeleteSetting(string[] Prefixes, string Name)
		{
			Services.CheckServices(Services.settingDomainServices);
			(Services.settingDomainServices as Settings).
				DeleteRegistryFromUser(@"Software\PRIRETIA\ACE"+Settings_Name, Prefixes, Name);
		}

		/// <summary>
		/// Generic Registry Reading
		/// </summary>
		/// <param name="hkeytype"></param>
		/// <param name="path"></param>
		/// <param name="name"></param>
		/// <returns></returns>
		public static string ReadRegistry(HKEYTYPE hkeytype, string path, string name)
		{
			// Only CurrentUser reaches the user hook; every other HKEYTYPE, Unknown included, is
			// read from the system hook. An empty prefix array is passed so that path is used as
			// given.
			string value = null;

			Services.CheckServices(Services.settingDomainServices);
			
			switch(hkeytype)
			{
				case HKEYTYPE.CurrentUser:
					value = (Services.settingDomainServices as Settings).ReadRegistryFromUser(path, new string[] {}, name);
					break;
				default:
					value = (Services.settingDomainServices as Settings).ReadRegistryFromSystem(path, new string[] {}, name);
					break;
			}

			return value;
		}

		/// <summary>
		/// Read the packageinfo
		/// </summary>
		/// <param name="packageName">the name of the package, aka internal name</param>
		/// <returns></returns>
		public static PackageInfo ReadPackage(string packageName)
		{
			return ReadPackage(packageName, string.Empty);
		}
		
		/// <summary>
		/// Read the packageinfo
		/// </summary>
		/// <param name="packageName">the name of the package, aka internal name</param>
		/// <param name="languageCode">the languageCode</param>
		/// <returns></returns>
		public static PackageInfo ReadPackage(string packageName, string languageCode)
		{
			// The fields start as empty strings, so a value missing from the registry comes back
			// as "" rather than null.
			PackageInfo	result	= new PackageInfo();
			result.Name			= string.Empty;
			result.Location		= string.Empty;
			result.FingerPrint	= string.Empty;

			if (packageName == null)
			{
				LogMessages.ReportNullArgumentAndThrowException("packageName");
			}
			if (languageCode == null)
			{
				LogMessages.ReportNullArgumentAndThrowException("languageCode");
			}

			Services.CheckServices(Services.settingDomainServices);

			string[]	prefixes;

			// An empty languageCode gives the one prefix {packageName}; otherwise two are used,
			// e.g. ("Core","en") gives {"Core","en"}.
			if (languageCode.Equals(string.Empty))
			{
				prefixes = new string[1] { packageName };
			}
			else
			{
				prefixes = new string[2] { packageName, languageCode };
			}

			string temp = (Services.settingDomainServices as Settings).
				ReadRegistryFromSystem(@"Software\PRIRETIA\ACE"+Packages_Name,
				prefixes, PackageInfo_Name_Name);
			if (temp != null)
			{
				result.Name = temp;
			}
			temp = (Services.settingDomainServices as Settings).
				ReadRegistryFromSystem(@"Software\PRIRETIA\ACE"+Packages_Name,
				prefixes, PackageInfo_Location_Name);
			if (temp != null)
			{
				// Location is normalised to end in a backslash so file names can be appended
				// directly: "C:\Pkg" becomes "C:\Pkg\".
				if (!temp.EndsWith("\\"))
				{
					temp += "\\";
				}
				result.Location = temp;
			}
			temp = (Services.settingDomainServices as Settings).
				ReadRegistryFromSystem(@"Software\PRIRETIA\ACE"+Packages_Name,
				prefixes, PackageInfo_FingerPrint_Name);
			if (temp != null)
			{
				result.FingerPrint = temp;
			}

			return result;
		}
	
		/// <summary>
		/// These hooks are implemented by the loaded subclass; location is the full key path built
		/// above, and Prefixes and Name are passed through from the public methods unchanged.
		/// </summary>
		protected abstract void WipeAllDismissablesImpl();

		protected abstract void WriteRegistryFromSystem(string location, string[] Prefixes, string Name, string Value);
		
		protected abstract void WriteRegistryFromUser(string location, string[] Prefixes, string Name, string Value);
		
		protected abstract string ReadRegistryFromSystem(string location, string[] Prefixes, string Name) ;
		
		protected abstract string ReadRegistryFromUser(string location, string[] Prefixes, string Name);
		
		protected abstract void DeleteRegistryFromSystem(string location, string[] Prefixes, string Name);
		
		protected abstract void DeleteRegistryFromUser(string location, string[] Prefixes, string Name);
		
		/// <summary>
		/// The result may be null or empty; ReadSettings treats both the same way.
		/// </summary>
		protected abstract RegistrySetting [] ReadRegistriesFromSystem(string location, string[] Prefixes) ;
		
		protected abstract RegistrySetting [] ReadRegistriesFromUser(string location, string[] Prefixes) ;
	}
	#endregion
}
