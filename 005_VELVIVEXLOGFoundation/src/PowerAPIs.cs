/*
 * Declares P/Invoke entry points into powrprof.dll for reading, writing, enumerating and switching
 * Windows power schemes and their settings, plus enums that carry the native constants those calls
 * take or return. The class is abstract and holds only static members, so callers use it as a
 * holder of externs and never create an instance. Most functions return a Win32 error code as an
 * int, where zero means success, and hand results back through ref parameters or a caller-supplied
 * unmanaged buffer. Scheme, subgroup and setting GUIDs go by ref so the native side receives a
 * pointer to the 16-byte value.
 */
namespace VELVIVEX.LOG.Foundation
{
    using System;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    /// <summary>
    /// A Power API abstraction.
    /// </summary>
    public abstract class PowerAPIs
    {
        /// <summary>
        /// Returns whether the current user may write power scheme settings; the native result is a
        /// one-byte BOOLEAN.
        /// </summary>
        [DllImport("powrprof.dll", EntryPoint = "CanUserWritePwrScheme")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool CanUserWritePwrScheme();

        /// <summary>
        /// Returns a Win32 error code, zero on success; on success ActivePolicyGuid points to a
        /// GUID allocated by the system, not by the caller, so it is read with
        /// Marshal.PtrToStructure and released with LocalFree.
        /// </summary>
        [DllImport("powrprof.dll", EntryPoint = "PowerGetActiveScheme")]
        public static extern int PowerGetActiveScheme(IntPtr UserRootPowerKey, ref IntPtr ActivePolicyGuid);

        /// <summary>
        /// Makes the scheme with the given GUID the active one; UserRootPowerKey is reserved and is
        /// passed as IntPtr.Zero.
        /// </summary>
        [DllImport("powrprof.dll", EntryPoint = "PowerSetActiveScheme")]
        public static extern int PowerSetActiveScheme(IntPtr UserRootPowerKey, ref Guid ActivePolicyGuid);

        [DllImport("powrprof.dll", EntryPoint = "PowerDeleteScheme")]
        public static extern int PowerDeleteScheme(IntPtr UserRootPowerKey, ref Guid ActivePolicyGuid);

        /// <summary>
        /// Copies SourceSchemeGuid into a new scheme; as with PowerGetActiveScheme,
        /// DestinationSchemeGuid starts as IntPtr.Zero and receives a pointer to a system-allocated
        /// GUID, which is why it is an IntPtr and not a Guid.
        /// </summary>
        [DllImport("powrprof.dll", EntryPoint = "PowerDuplicateScheme")]
        public static extern int PowerDuplicateScheme(IntPtr UserRootPowerKey, ref Guid SourceSchemeGuid, ref IntPtr DestinationSchemeGuid);

        /// <summary>
        /// This overload passes subgroup and setting as raw pointers, so IntPtr.Zero can be given
        /// for both to read the scheme's own name. Call once with Buffer set to IntPtr.Zero to
        /// learn the size in bytes through BufferSize, allocate that much, then call again; the
        /// text is UTF-16 with a terminating null.
        /// </summary>
        [DllImport("powrprof.dll", EntryPoint = "PowerReadFriendlyName")]
        public static extern int PowerReadFriendlyName(IntPtr RootSystemPowerKey, ref Guid SchemePersonalityGuid, IntPtr SubGroupOfPowerSettingsGuid, IntPtr PowerSettingGuid, IntPtr Buffer, ref int BufferSize);

        /// <summary>
        /// This overload names a specific subgroup or setting by GUID and follows the same
        /// size-then-fill buffer steps.
        /// </summary>
        [DllImport("powrprof.dll", EntryPoint = "PowerReadFriendlyName")]
        public static extern int PowerReadFriendlyName(IntPtr RootSystemPowerKey, ref Guid SchemePersonalityGuid, ref Guid SubGroupOfPowerSettingsGuid, ref Guid PowerSettingGuid, IntPtr Buffer, ref int BufferSize);

        /// <summary>
        /// BufferSize is passed by value and counts the bytes of the UTF-16 name including its
        /// terminating null, so a 5-character name needs (5 + 1) * 2 = 12.
        /// </summary>
        [DllImport("powrprof.dll", EntryPoint = "PowerWriteFriendlyName")]
        public static extern int PowerWriteFriendlyName(IntPtr RootSystemPowerKey, ref Guid SchemePersonalityGuid, IntPtr SubGroupOfPowerSettingsGuid, IntPtr PowerSettingGuid, IntPtr Buffer, int BufferSize);

        /// <summary>
        /// AccessFlags chooses whether Index walks schemes, subgroups or settings; Index is raised
        /// from 0 until a nonzero result ends the list, and each successful call writes one 16-byte
        /// GUID into Buffer. Raw pointers here let IntPtr.Zero stand for the scheme or subgroup
        /// when listing schemes.
        /// </summary>
        [DllImport("powrprof.dll", EntryPoint = "PowerEnumerate")]
        public static extern int PowerEnumerate(IntPtr RootSystemPowerKey, IntPtr SchemePersonalityGuid, IntPtr SubGroupOfPowerSettingsGuid, POWER_DATA_ACCESSOR AccessFlags, int Index, IntPtr Buffer, ref int BufferSize);

        /// <summary>
        /// Overload with scheme and subgroup given by GUID, for walking the settings inside one
        /// subgroup of one scheme.
        /// </summary>
        [DllImport("powrprof.dll", EntryPoint = "PowerEnumerate")]
        public static extern int PowerEnumerate(IntPtr RootSystemPowerKey, ref Guid SchemePersonalityGuid, ref Guid SubGroupOfPowerSettingsGuid, POWER_DATA_ACCESSOR AccessFlags, int Index, IntPtr Buffer, ref int BufferSize);

        /// <summary>
        /// Unlike most calls here, the int returned is the setting's attribute flags, not an error
        /// code.
        /// </summary>
        [DllImport("powrprof.dll", EntryPoint = "PowerReadSettingAttributes")]
        public static extern int PowerReadSettingAttributes(ref Guid SubGroupGuid, ref Guid PowerSettingGuid);

        [DllImport("powrprof.dll", EntryPoint = "PowerSettingAccessCheck")]
        public static extern int PowerSettingAccessCheck(POWER_DATA_ACCESSOR AccessFlags, ref Guid SubGroupOfPowerSettingsGuid);

        [DllImport("powrprof.dll", EntryPoint = "ReadCurrentAndDefaultPowerSettings")]
        public static extern int ReadCurrentAndDefaultPowerSettings(IntPtr RootSystemPowerKey, ref Guid SchemePersonalityGuid, ref Guid SubGroupOfPowerSettingsGuid, POWER_DATA_ACCESSOR AccessFlags, long Index, IntPtr Buffer, ref long BufferSize);

        /// <summary>
        /// Returns an NTSTATUS code rather than a Win32 error; the layout of OutputBuffer depends
        /// on InformationLevel, and both buffer sizes are in bytes.
        /// </summary>
        [DllImport("powrprof.dll", EntryPoint = "CallNtPowerInformation")]
        public static extern int CallNtPowerInformation(POWER_INFORMATION_LEVEL InformationLevel, IntPtr InputBuffer, int InBufferSize, IntPtr OutputBuffer, int OutBufferSize);

        /// <summary>
        /// Returns the role directly as the enum declared below, with no error code to check.
        /// </summary>
        [DllImport("powrprof.dll", EntryPoint = "PowerDeterminePlatformRole")]
        public static extern POWER_PLATFORM_ROLE PowerDeterminePlatformRole();

        /// <summary>
        /// Together with PowerReadValueMin and PowerReadValueIncrement this gives the bounds and
        /// step of a range-valued setting through the ref int, each call returning a Win32 error
        /// code.
        /// </summary>
        [DllImport("powrprof.dll", EntryPoint = "PowerReadValueMax")]
        public static extern int PowerReadValueMax(IntPtr RootPowerKey, ref Guid SubGroupOfPowerSettingsGuid, ref Guid PowerSettingGuid, ref int ValueMaximum);

        [DllImport("powrprof.dll", EntryPoint = "PowerReadValueMin")]
        public static extern int PowerReadValueMin(IntPtr RootPowerKey, ref Guid SubGroupOfPowerSettingsGuid, ref Guid PowerSettingGuid, ref int ValueMinimum);

        [DllImport("powrprof.dll", EntryPoint = "PowerReadValueIncrement")]
        public static extern int PowerReadValueIncrement(IntPtr RootPowerKey, ref Guid SubGroupOfPowerSettingsGuid, ref Guid PowerSettingGuid, ref int ValueIncrement);

        /// <summary>
        /// AC is the value used on mains power and DC the value used on battery, so changing a
        /// setting for both states needs this call and PowerWriteDCValueIndex.
        /// </summary>
        [DllImport("powrprof.dll", EntryPoint = "PowerWriteACValueIndex")]
         public static extern int PowerWriteACValueIndex(IntPtr RootPowerKey, ref Guid SchemeGuid, ref Guid SubGroupOfPowerSettingsGuid, ref Guid PowerSettingGuid, int AcValueIndex);

        [DllImport("powrprof.dll", EntryPoint = "PowerWriteDCValueIndex")]
        public static extern int PowerWriteDCValueIndex(IntPtr RootPowerKey, ref Guid SchemeGuid, ref Guid SubGroupOfPowerSettingsGuid, ref Guid PowerSettingGuid, int DcValueIndex);

        /// <summary>
        /// Reads the data for one entry of a setting's option list, chosen by PossibleSettingIndex;
        /// Type receives the registry data type of what lands in Buffer, sized the same way as the
        /// friendly-name calls.
        /// </summary>
        [DllImport("powrprof.dll", EntryPoint = "PowerReadPossibleValue")]
        public static extern int PowerReadPossibleValue(IntPtr RootPowerKey, ref Guid SubGroupOfPowerSettingsGuid, ref Guid PowerSettingGuid, ref int Type, int PossibleSettingIndex, IntPtr Buffer, ref int BufferSize);

        /// <summary>
        /// Reads the value currently set in the scheme for AC; the DefaultIndex variants below read
        /// the default instead, and the DC variants the battery values.
        /// </summary>
        [DllImport("powrprof.dll", EntryPoint = "PowerReadACValueIndex")]
        public static extern int PowerReadACValueIndex(IntPtr RootPowerKey, ref Guid SchemeGuid, ref Guid SubGroupOfPowerSettingsGuid, ref Guid PowerSettingGuid, ref int AcValueIndex);

        [DllImport("powrprof.dll", EntryPoint = "PowerReadACDefaultIndex")]
        public static extern int PowerReadACDefaultIndex(IntPtr RootPowerKey, ref Guid SchemeGuid, ref Guid SubGroupOfPowerSettingsGuid, ref Guid PowerSettingGuid, ref int AcDefaultIndex);

        [DllImport("powrprof.dll", EntryPoint = "PowerReadDCValueIndex")]
        public static extern int PowerReadDCValueIndex(IntPtr RootPowerKey, ref Guid SchemeGuid, ref Guid SubGroupOfPowerSettingsGuid, ref Guid PowerSettingGuid, ref int DcValueIndex);

        [DllImport("powrprof.dll", EntryPoint = "PowerReadDCDefaultIndex")]
        public static extern int PowerReadDCDefaultIndex(IntPtr RootPowerKey, ref Guid SchemeGuid, ref Guid SubGroupOfPowerSettingsGuid, ref Guid PowerSettingGuid, ref int DcDefaultIndex);

        /// <summary>
        /// What PowerEnumerate and PowerSettingAccessCheck address.
        /// </summary>
        public enum POWER_DATA_ACCESSOR
        {
            /// <summary>
            /// These numbers are passed straight to powrprof, so they must stay equal to the native
            /// constants; renumbering would make each call address a different kind of object.
            /// </summary>
            ACCESS_SCHEME = 16,
            ACCESS_SUBGROUP = 17,
            ACCESS_INDIVIDUAL_SETTING = 18
        }

        /// <summary>
        /// The information levels that CallNtPowerInformation answers.
        /// </summary>
        public enum POWER_INFORMATION_LEVEL
        {
            /// <summary>
            /// Each level is sent as its number and fixes the structure CallNtPowerInformation
            /// expects in its buffers.
            /// </summary>
            SystemBatteryState = 5,
            ProcessorInformation = 11,
            SystemPowerInformation = 12,
            LastWakeTime = 14,
            LastSleepTime = 15,
            SystemExecutionState = 16
        }

        /// <summary>
        /// The OEM's preferred power management profile (PowerDeterminePlatformRole).
        /// </summary>
        public enum POWER_PLATFORM_ROLE
        {
            /// <summary>
            /// The native result is cast to this enum, so a role the list lacks still comes through
            /// as a bare number with no named member.
            /// </summary>
            PlatformRoleUnspecified = 0,
            PlatformRoleDesktop = 1,
            PlatformRoleMobile = 2,
            PlatformRoleWorkstation = 3,
            PlatformRoleEnterpriseServer = 4,
            PlatformRoleSOHOServer = 5,
            PlatformRoleAppliancePC = 6,
            PlatformRolePerformanceServer = 7,
            PlatformRoleSlate = 8
        }

        /// <summary>
        /// Device Power Policy Event
        /// </summary>
        public enum DPPEEventType
        {
            /// <summary>
            /// THis event can be sent when certain system power setting change take effect: 
            /// Display     GUID_MONITOR_POWER_ON          GUID_VIDEO_SUBGROUP     GUID_VIDEO_POWERDOWN_TIMEOUT, 
            ///             GUID_VIDEO_CURRENT_MONITOR_BRIGHTNESS               GUID_ENABLE_ALLSESSION_DISPLAYS
            /// MainProcessor   GUID_PROCESSOR_FREQUENCY_LIMIT  GUID_PROCESSOR_SETTINGS_SUBGROUP
            /// System States   GUID_SYSTEM_AWAYMODE GUID_SYSTEM_BUTTON_SUBGROUP
            ///                 GUID_STANDBY_TIMEOUT
            ///                 GUID_LOCK_CONSOLE_ON_WAKE
            /// Hibernate   GUID_HIBERNATE_TIMEOUT
            ///             GUID_HIBERNATE_FASTS4_POLICY
            /// Hard Disk   GUID_DISK_BURST_IGNORE_THRESHOLD    GUID_DISK_IDLE_TIMEOUT
            ///             GUID_DISK_ADAPTIVE_POWERDOWN    GUID_DISK_BURST_IGNORE_THRESHOLD
            /// Power Buttons and Lid   GUID_POWERBUTTON_ACTION GUID_SLEEPBUTTON_ACTION
            ///                         GUID_LIDCLOSE_ACTION    GUID_LIDOPEN_POWERSTATE
            /// Power Settings  GUID_ENERGY_SAVER_BATTERY_THRESHOLD
            ///                 GUID_ENERGY_SAVER_BRIGHTNESS GUID_ENERGY_SAVER_POLICY 
            ///                 GUID_ENERGY_SAVER_STATUS
            /// </summary>
            PBT_POWERSETTINGCHANGE = 0x8013,

            /// <summary>
            /// This event is sent when the status of the system power supply changes or when the system is rebooted.
            /// </summary>
            PBT_APMPOWERSTATUSCHANGE = 0x0A
        }

        /// <summary>
        /// The ACLineStatus member contains the AC power status. 
        /// </summary>
        public enum ACLineStatus : byte
        {
            /// <summary>
            /// Off line.
            /// </summary>
            Battery = 0,

            /// <summary>
            /// On line.
            /// </summary>
            AC = (byte)1,

            /// <summary>
            /// Unknown.
            /// </summary>
            Unknown = 0xFF
        }
    }
}
