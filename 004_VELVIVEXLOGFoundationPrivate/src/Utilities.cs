using System;
using System.IO;

namespace VELVIVEX.LOG.Foundation.Private
{
	#region Managed Utilitis Service
	/// <summary>
	/// Static entry points for OS and system operations. Each one forwards to an implementation
	/// loaded when the type is initialized.
	/// </summary>
	public abstract class Utilities : Services
	{
		public static readonly int PRIRETIAVendorID=0x1002;

		public enum OSType
		{
			Others = -1,
			Win2K,
			XP,
			Vista,
			Win7,
			Win8,
			WinB
		}

		#region Pubilc Methods
		/// <summary>
		/// Get current OS Type
		/// </summary>
		public static OSType OSVersion
		{
			get
			{
				Services.CheckServices(Services.utilityDomainServices);
				return (Services.utilityDomainServices as Utilities).GetOSVersionImpl();
			}
		}

		/// <summary>
		/// Get the OS Version String Info
		/// </summary>
		public static string OSVersionStringInfo
		{
			get
			{
				Services.CheckServices(Services.utilityDomainServices);
				return (Services.utilityDomainServices as Utilities).GetOSVersionStringInfo();
			}
		}
		
		/// <summary>
		/// Open the anyURL
		/// </summary>
		/// <param name="AnyURL"></param>
		public static void Browse(string AnyURL)
		{
			// A null URL is ignored silently, before the service check, so it never fails even
			// when the implementation is missing.
			if (AnyURL != null) 
			{
				Services.CheckServices(Services.utilityDomainServices);
				(Services.utilityDomainServices as Utilities).BrowseMe(AnyURL);
			}
		}

		/// <summary>
		/// Reboot the system
		/// </summary>
		/// <param name="ForceAppsClosed"></param>
		/// <returns></returns>
		public static bool RebootSystem(bool ForceAppsClosed=true)
		{
			Services.CheckServices(Services.utilityDomainServices);
			return (Services.utilityDomainServices as Utilities).RebootMe(ForceAppsClosed);
		}

		/// <summary>
		/// Check if the PRW is installed
		/// </summary>
		/// <returns></returns>
		public static string IsPRWInstalled()
		{
			Services.CheckServices(Services.utilityDomainServices);
			return (Services.utilityDomainServices as Utilities).CheckIfPRWInstalled();
		}

		/// <summary>
		/// Check if specified file exists in ACE Local Application Data Path
		/// </summary>
		/// <param name="fileName"></param>
		/// <returns></returns>
		public static bool LocalAppDataFileExists(string fileName)
		{
			bool isExists = false;

			try
			{
				// The name is joined to the base path by plain concatenation, so the separator
				// must come from the path or the name. Any exception is logged and reported as
				// false.
				if (File.Exists(Services.localACEPath + fileName))
				{
					isExists = true;
				}
			}
			catch (Exception ex)
			{
				LogMessages.Exception(ex);
			}

			return isExists;
		}

		/// <summary>
		/// Check if specified file exists in ACE Roaming Application Data Path
		/// </summary>
		/// <param name="fileName"></param>
		/// <returns></returns>
		public static bool RoamingAppDataFileExists(string fileName)
		{
			bool isExists = false;

			try
			{
				// Same rules as the local check, applied to the roaming path.
				if (File.Exists(Services.roamingACEPath + fileName))
				{
					isExists = true;
				}
			}
			catch (Exception ex)
			{
				LogMessages.Exception(ex);
			}

			return isExists;
		}

		/// <summary>
		/// Check if the Logged on user is a restricted user
		/// </summary>
		public static bool RestrictedUser
		{
			get
			{
				Services.CheckServices(Services.utilityDomainServices);
				return (Services.utilityDomainServices as Utilities).IsRestrictedUser();
			}
		}

		/// <summary>
		/// Check if it is a remote session
		/// </summary>
		public static bool RemoteSession
		{
			get
			{
				Services.CheckServices(Services.utilityDomainServices);
				return (Services.utilityDomainServices as Utilities).IsRemoteSession();
			}
		}

		/// <summary>
		/// Enumerate all the OS modes.
		/// </summary>
		public static void EnumAllOSMode()
		{
			Services.CheckServices(Services.utilityDomainServices);
			(Services.utilityDomainServices as Utilities).EnumAllModes();
		}

		/// <summary>
		/// If the OS is below Win XP.
		/// </summary>
		public static bool OSTypeBelowXP
		{
			get
			{
				Services.CheckServices(Services.utilityDomainServices);
				return (Services.utilityDomainServices as Utilities).IsOSTypeBelowXP();
			}
		}

		/// <summary>
		/// If the OS is Win Longhorn or above.
		/// </summary>
		public static bool OSTypeLHOrAbove
		{
			get
			{
				Services.CheckServices(Services.utilityDomainServices);
				return (Services.utilityDomainServices as Utilities).IsOSTypeLHOrAbove();
			}
		}

		/// <summary>
		/// Clean up all unattached devices in registry.
		/// </summary>
		public static void CleanUnattachedDevicesModeInRegistery()
		{
			Services.CheckServices(Services.utilityDomainServices);
			(Services.utilityDomainServices as Utilities).CleanUnattachedDevicesInRegistery();
		}
		
		/// <summary>
		/// Clean up all attached but failed devices in registry
		/// </summary>
		public static void CleanAllFailedAttachedDevices()
		{
			Services.CheckServices(Services.utilityDomainServices);
			(Services.utilityDomainServices as Utilities).CleanFailedAttachedDevices();
		}
		
		/// <summary>
		/// Support Rotation
		/// </summary>
		public static bool GDIRotationSupported
		{
			get
			{
				Services.CheckServices(Services.utilityDomainServices);
				return (Services.utilityDomainServices as Utilities).IsGDIRotationSupport();
			}
		}

		#endregion

		static Utilities()
		{
			// Loaded in the same way as Settings, from the same assembly. If the cast fails, the
			// field is left null.
			utilityDomainServices = Services.LoadAssembly("LOG.Foundation.Implementation",".dll","VELVIVEX.LOG.Foundation.Implementation.Utility", true) as Utilities;
		}

		#region Abstract Method Declaration. 
		protected abstract OSType GetOSVersionImpl();
		protected abstract string GetOSVersionStringInfo();
		protected abstract void BrowseMe(string AnyURL);
		protected abstract bool VerifyCurrentOSVersion(int nFlag, int dwMajor, int dwMinor);
		protected abstract bool RebootMe(bool ForceAppsClosed);
		protected abstract string CheckIfPRWInstalled();
		
		protected abstract bool IsRestrictedUser();
		protected abstract bool IsRemoteSession();
		protected abstract void EnumAllModes();
		protected abstract bool IsOSTypeBelowXP();
		protected abstract bool IsOSTypeLHOrAbove();
		protected abstract void CleanUnattachedDevicesInRegistery();
		protected abstract void CleanFailedAttachedDevices();
		
		/// <summary>
		/// Check if GDI rotation is supported
		/// </summary>
		/// <returns></returns>
		protected abstract bool IsGDIRotationSupport();
		#endregion
	}
	#endregion
}
