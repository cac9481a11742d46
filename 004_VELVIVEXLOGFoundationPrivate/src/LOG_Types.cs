/*
 * Declares the plain data shapes and enums that the settings code passes around: registry
 * name/value pairs, package records, hive kinds and resource kinds.
 */
namespace VELVIVEX.LOG.Foundation.Private
{
	public enum HKEYTYPE
	{
		Unknown = -1,
		ClassesRoot,
		CurrentConfig,
		CurrentUser,
		DynData,
		LocalMachine,
		PerformanceData,
		Users
	}

	public struct PackageInfo
	{
		public string Name;
		public string Location;
		public string FingerPrint;
	}

	public struct RegistrySetting
	{
		public string Name;
		public string Value;
	}

	public enum ResTypeEnum
	{
		ASSEM_REF,
		ASSEM_REF_STREAM,
		FILE_REF,
		REAL_OBJ
	}
}
