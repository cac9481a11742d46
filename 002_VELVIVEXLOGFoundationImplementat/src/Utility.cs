/*
 * Answers operating-system questions and performs system actions with managed APIs: version checks
 * compare the major and minor numbers of Environment.OSVersion, browsing and rebooting start
 * processes, and two registry cleanups prune video-device entries under HKLM. Both cleanups use
 * AttachedDevices, which turns the video device map into HKLM-relative key paths to compare or
 * open. Browsing, rebooting and the cleanups log failures instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Security.Principal;
using System.Windows.Forms;
using Microsoft.Win32;
using VELVIVEX.LOG.Foundation.Private;

namespace VELVIVEX.LOG.Foundation.Implementation
{
	/// <summary>
	/// Operating-system facts and actions, with managed calls only.
	/// </summary>
	public class Utility : Utilities
	{
		// Windows' VerifyVersionInfo conditions.
		private const int VER_EQUAL = 1;
		private const int VER_GREATER = 2;
		private const int VER_GREATER_EQUAL = 3;
		private const int VER_LESS = 4;
		private const int VER_LESS_EQUAL = 5;

		private const string VideoKey = @"SYSTEM\CurrentControlSet\Control\Video";
		private const string VideoDeviceMap = @"HARDWARE\DEVICEMAP\VIDEO";
		private const string MachinePrefix = @"\Registry\Machine\";

		private static bool IsWindowsNT
		{
			get { return Environment.OSVersion.Platform == PlatformID.Win32NT; }
		}

		protected override OSType GetOSVersionImpl()
		{
			Version v = Environment.OSVersion.Version;
			// Trace: 5.0 gives Win2K, 5.1 and 5.2 XP, 6.0 to 6.2 Vista plus the minor number, 6.3
			// and every later major WinB; non-NT or a major below 5 gives Others.
			if (!IsWindowsNT || v.Major < 5)
			{
				return OSType.Others;
			}
			if (v.Major == 5)
			{
				return (v.Minor == 0) ? OSType.Win2K : OSType.XP;
			}
			if (v.Major == 6 && v.Minor < 3)
			{
				return (OSType)((int)OSType.Vista + v.Minor);
			}
			return OSType.WinB;
		}

		protected override string GetOSVersionStringInfo()
		{
			return Environment.OSVersion.VersionString;
		}

		protected override void BrowseMe(string AnyURL)
		{
			try
			{
				if (IsWindowsNT)
				{
					Process.Start(AnyURL);
				}
				else
				{
					// Off NT the URL goes to xdg-open, quoted as one argument.
					Start("xdg-open", "\"" + AnyURL + "\"");
				}
			}
			catch (Exception e)
			{
				LogMessages.Exception(e, "Browse");
			}
		}

		protected override bool VerifyCurrentOSVersion(int nFlag, int dwMajor, int dwMinor)
		{
			if (!IsWindowsNT)
			{
				return false;
			}

			Version os = Environment.OSVersion.Version;
			// Only major.minor take part; e.g. OS 6.1 against 6.0 gives order 1, so
			// VER_GREATER_EQUAL is true and VER_EQUAL false.
			int order = new Version(os.Major, os.Minor).CompareTo(new Version(dwMajor, dwMinor));
			switch (nFlag)
			{
				case VER_EQUAL: return order == 0;
				case VER_GREATER: return order > 0;
				case VER_GREATER_EQUAL: return order >= 0;
				case VER_LESS: return order < 0;
				case VER_LESS_EQUAL: return order <= 0;
				// An unknown condition gives false, as does any non-NT platform above.
				default: return false;
			}
		}

		protected override bool RebootMe(bool ForceAppsClosed)
		{
			try
			{
				// /r restarts, /t 0 without delay, /f closes applications by force; true only
				// means the command started.
				Start("shutdown", ForceAppsClosed ? "/r /t 0 /f" : "/r /t 0");
				return true;
			}
			catch (Exception e)
			{
				LogMessages.Exception(e, "Reboot");
				return false;
			}
		}

		private static void Start(string fileName, string arguments)
		{
			ProcessStartInfo info = new ProcessStartInfo(fileName, arguments);
			// Without the shell the file name is run as a program, and Dispose releases the handle
			// without waiting for the process.
			info.UseShellExecute = false;
			Process.Start(info).Dispose();
		}

		protected override string CheckIfPRWInstalled()
		{
			return Settings.ReadPackage("PRW").Location;
		}

		protected override bool IsRestrictedUser()
		{
			// Under UAC an administrator's unelevated process is not in the role, so it counts as
			// restricted.
			return !new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
		}

		protected override bool IsRemoteSession()
		{
			return SystemInformation.TerminalServerSession;
		}

		protected override void EnumAllModes()
		{
			foreach (Screen screen in Screen.AllScreens)
			{
				LogMessage.LogTabularData(string.Format("Screen {0}: {1}, {2} bits per pixel", screen.DeviceName, screen.Bounds, screen.BitsPerPixel));
			}
		}

		protected override bool IsOSTypeBelowXP()
		{
			// False off NT, since VerifyCurrentOSVersion returns false there.
			return VerifyCurrentOSVersion(VER_LESS, 5, 1);
		}

		protected override bool IsOSTypeLHOrAbove()
		{
			return VerifyCurrentOSVersion(VER_GREATER_EQUAL, 6, 0);
		}

		protected override bool IsGDIRotationSupport()
		{
			return VerifyCurrentOSVersion(VER_GREATER_EQUAL, 5, 1);
		}

		/// <summary>
		/// The HKLM key paths that the values of the video device map point at, by value name.
		/// </summary>
		private static Dictionary<string, string> AttachedDevices(RegistryKey deviceMap)
		{
			Dictionary<string, string> attached = new Dictionary<string, string>();
			foreach (string name in deviceMap.GetValueNames())
			{
				string target = deviceMap.GetValue(name) as string;
				if (target != null && target.StartsWith(MachinePrefix, StringComparison.OrdinalIgnoreCase))
				{
					// Example: "\Registry\Machine\SYSTEM\...\Video\{X}\0000" becomes
					// "SYSTEM\...\Video\{X}\0000"; non-string values and other prefixes are
					// skipped.
					attached[name] = target.Substring(MachinePrefix.Length);
				}
			}
			return attached;
		}

		protected override void CleanUnattachedDevicesInRegistery()
		{
			try
			{
				// Video must be writable for DeleteSubKeyTree, while the map is only read; if
				// either key is missing nothing is cleaned.
				using (RegistryKey video = Registry.LocalMachine.OpenSubKey(VideoKey, true))
				using (RegistryKey deviceMap = Registry.LocalMachine.OpenSubKey(VideoDeviceMap))
				{
					if (video == null || deviceMap == null)
					{
						return;
					}

					Dictionary<string, string> attached = AttachedDevices(deviceMap);
					foreach (string device in video.GetSubKeyNames())
					{
						string path = VideoKey + "\\" + device;
						bool found = false;
						foreach (string target in attached.Values)
						{
							// The backslash stops "{A}" from matching a target under "{AB}"; a
							// subkey that no target names or lies under is deleted with its whole
							// tree.
							if (target.Equals(path, StringComparison.OrdinalIgnoreCase) ||
								target.StartsWith(path + "\\", StringComparison.OrdinalIgnoreCase))
							{
								found = true;
								break;
							}
						}
						if (!found)
						{
							video.DeleteSubKeyTree(device);
						}
					}
				}
			}
			catch (Exception e)
			{
				// Deletions made before a failure stay in place.
				LogMessages.Exception(e, "CleanUnattachedDevices");
			}
		}

		protected override void CleanFailedAttachedDevices()
		{
			try
			{
				using (RegistryKey deviceMap = Registry.LocalMachine.OpenSubKey(VideoDeviceMap, true))
				{
					if (deviceMap == null)
					{
						return;
					}

					// AttachedDevices returns a separate dictionary, so deleting map values inside
					// the loop does not disturb the iteration.
					foreach (KeyValuePair<string, string> device in AttachedDevices(deviceMap))
					{
						using (RegistryKey key = Registry.LocalMachine.OpenSubKey(device.Value))
						{
							// A map value whose target key no longer exists is removed.
							if (key == null)
							{
								deviceMap.DeleteValue(device.Key);
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				LogMessages.Exception(e, "CleanFailedAttachedDevices");
			}
		}
	}
}
