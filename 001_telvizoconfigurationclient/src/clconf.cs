using System;
using System.Runtime.InteropServices;

namespace telvizo.configuration.client
{
	#region Enumerations
	/// <summary>
	/// AccessModes: Used to configurate access to stored configs.
	/// </summary>
	public enum AccessModes
	{
		/// <summary>
		/// Windows Registry
		/// </summary>
		Registry = 0,
		/// <summary>
		/// XML or other file format
		/// </summary>
		File = 1,
	}
	
	/// <summary>
	/// ActionGroups: used to group actions into logical and optical groups.
	/// </summary>
	public enum ActionGroups
	{
		/// <summary>
		/// Actions that store a message.
		/// </summary>
		Storing = 0,
		/// <summary>
		/// Actions that forward a message to another destination.
		/// </summary>
		Forwarding = 1,
		/// <summary>
		/// Actions that are used for internal reasons.
		/// </summary>
		Internal = 2,
		/// <summary>
		/// Actions that do not fit in any other category.
		/// </summary>
		Other = 3
	}
	

	/// <summary>
	/// ACTIONTYPES: Lists all ACTION supported by this version of the client.
	/// This is only to make the whole project type-safer. Types are
	/// stored in the database, so its'a bi-directional deal.
	/// </summary>
	public enum ACTIONTYPES
	{
		/// <summary>
		/// Used to discard messages.
		/// </summary>
		Discard = 1,
		/// <summary>
		/// Used to log messages to an OLEDB data store.
		/// </summary>
		WriteOledb = 1025,
        /// <summary>
        /// Used to log messages to an ODBC data store.
        /// </summary>
        WriteOdbc = 1000,
        /// <summary>
        /// Used to forward messages to syslog servers
        /// </summary>
        SendSyslog = 1001,
		/// <summary>
		/// Used to forward messages to SMTP mail servers
		/// </summary>
		SendMail = 1002,
		/// <summary>
		/// Used to log messages to a text file
		/// </summary>
		WriteFile = 1003,
        /// <summary>
        /// Used to log messages to the Windows Event Log
        /// </summary>
        WriteEventLog = 1004,
        /// <summary>
        /// Destination for Windows NetSend
        /// </summary>
        NetSend = 1008,
		/// <summary>
		/// Used to spawn a command line program
		/// </summary>
		SpawnProcess = 1009,
		/// <summary>
		/// Used to forward messages to a SETP server
		/// </summary>
		SendSETP = 1011,
		/// <summary>
		/// Used to set/change the message content
		/// </summary>
		SetProperty = 1012,
		/// <summary>
		/// Used to set/change the "reported by" content of an event.
		/// </summary>
		SetStatus = 1013,
		/// <summary>
		/// Used to call a set of rules (filters)
		/// </summary>
		CallRuleSet = 1014,
		/// <summary>
		/// Used to execute a command line program after message processing.
		/// </summary>
		PostProcess = 1015,
		/// <summary>
		/// Used to play a sound file.
		/// </summary>
		PlaySound = 1016,
		/// <summary>
		/// Used to send a message to a serial port.
		/// </summary>
		SendSerial = 1017,
		/// <summary>
		/// Used to send an SNMP TRAP.
		/// </summary>
		SendSNMP = 1021,
		/// <summary>
		/// Used to control an NT Service
		/// </summary>
		ControlNTService = 1022,
		/// <summary>
		/// Used to compute a status variable.
		/// </summary>
		ComputeStatusVar = 1023,
		/// <summary>
		/// Used to export data to an XML web-service
		/// </summary>
		HttpRequest = 1024,
		/// <summary>
		/// Used to send a message to a destination using RELP
		/// </summary>
		SendRelp = 1027,
		/// <summary>
		/// Sends a message to a Microsoft Message Queue
		/// </summary>
		SendMSQueue = 1028,
		/// <summary>
		/// Removes fields from the event using regular expressions
		/// </summary>
		LogNorm = 1029,
		/// <summary>
		/// Used to forward messages to unix-style syslog daemons
		/// </summary>
		SyslogQueue = 1030,
		/// <summary>
		/// Used to resolve a hostname
		/// </summary>
		ResolveHostname = 1026,
		/// <summary>
        /// Used to send a message to a destination using DTLS
		/// </summary>
        SendDTLS = 1031,
    }
    #endregion
    
	#region New Yaml Helper Structure

	/// <summary>
	/// Kind of node in a minimal YAML structure: a mapping, a sequence or a scalar.
	/// </summary>
	public enum CMinimalYamlKind
	{
		Mapping,
		Sequence,
		Scalar
	}

	#endregion New Yaml Helper Structure

	/// <summary>
	/// ClientSeverity: used to denote the error type.
	/// </summary>
	public enum ClientSeverity
	{
		/// <summary>
		/// Informational error
		/// </summary>
		information,
		/// <summary>
		/// Warning
		/// </summary>
		warning,
		/// <summary>
		/// Critical error
		/// </summary>
		error,
	}
	
	/// <summary>
	/// How to compare values to a filter.
	/// </summary>
	public enum COMPARETYPES
	{
		/// <summary>
		/// Both values must be equal.
		/// </summary>
		CT_EQUAL = 0,
		/// <summary>
		/// Both values must NOT be equal
		/// </summary>
		CT_NOT_EQUAL = 1,
		/// <summary>
		/// Greater must be greater
		/// </summary>
		CT_GREATER = 2,
		/// <summary>
		/// Lower must be lower.
		/// </summary>
		CT_LOWER = 3,
		/// <summary>
		/// Range match.
		/// </summary>
		CT_RANGE_MATCH = 4,
        /// <summary>
        /// Only for backward compatibility.
        /// </summary>
        CT_IS_FULL_EQUAL = 5,
        /// <summary>
        /// Only for backward compatibility.
        /// </summary>
        CT_IS_NOT_FULL_EQUAL = 6,
        /// <summary>
        /// The filter value is a regular expression.
        /// </summary>
        CT_REGEX = 7,
	}

	/// <summary>
	/// Scope of a configuration export.
	/// </summary>
	public enum ConfigExportScope
	{
		/// <summary>
		/// Export everything.
		/// </summary>
		Full = 0,
		/// <summary>
		/// Export everything except the license.
		/// </summary>
		FullWithoutLicense = 1,
		/// <summary>
		/// Export everything except the general settings.
		/// </summary>
		FullWithoutGeneral = 2
	}

	/// <summary>
	/// Scope of a configuration import.
	/// </summary>
	public enum ConfigImportScope
	{
		/// <summary>
		/// Import everything.
		/// </summary>
		Full = 0,
		/// <summary>
		/// Import services and rule sets only.
		/// </summary>
		ServicesAndRuleSetsOnly = 1,
		/// <summary>
		/// Import everything but keep the current license.
		/// </summary>
		FullPreserveLicense = 2
	}

	/// <summary>
	/// Different types of configuration settings.
	/// </summary>
	public enum ConfigSettingType
	{
		/// <summary>
		/// [not supported yet]
		/// <para>Defines a group in the setup page.</para>
		/// </summary>
		Group = 0,
		/// <summary>
		/// <para>Displays a textbox with a string value.</para>
		/// </summary>
		String = 1,
		/// <summary>
		/// <para>The value is numeric-only. Values can appear somewhat like 20;30,60.</para>
		/// </summary>
		Int = 2,
		/// <summary>
		/// <para>The value is either Yes ot No.</para>
		/// </summary>
		Bool = 3,
		/// <summary>
		/// [future versions]
		/// <para>Binary value.</para>
		/// </summary>
		Binary = 4,
		/// <summary>
		/// <para>A Port value</para>
		/// </summary>
		Port = 5,
		/// <summary>
		/// [setup only]
		/// <para>A comment</para>
		/// </summary>
		Comment = 6,
		/// <summary>
		/// [future versions]
		/// <para>A multi-select option</para>
		/// </summary>
		Multi = 7,
		/// <summary>
		/// [setup only]
		/// <para>Enumeration</para>
		/// </summary>
		Enum = 8,
		/// <summary>
		/// <para>A Int64 value</para>
		/// </summary>
		Int64 = 9
	}

	/// <summary>
	/// Types of configuration blocks
	/// </summary>
	public enum ConfigType
	{
		/// <summary>
		/// [MTA/MAA Configuration]
		/// <para>Settings in the general tree.</para>
		/// </summary>
		General = 0,
		/// <summary>
		/// <para>Represents an action.</para>
		/// </summary>
		Action = 1,
		/// <summary>
		/// <para>Represents a service.</para>
		/// </summary>
		Service = 2,
		/// <summary>
		/// <para>Represents a filter set.</para>
		/// </summary>
		Filters = 3,
		/// <summary>
		/// <para>Represents a comment.</para>
		/// </summary>
		Comments = 4
	}

	/// <summary>
	/// How debug output is loaded.
	/// </summary>
	public enum DebugLoadMode
	{
		/// <summary>
		/// Start from scratch.
		/// </summary>
		Init = 0,
		/// <summary>
		/// Append to existing output.
		/// </summary>
		Append = 1
	}

	/// <summary>
	/// Licensed features.
	/// </summary>
	public enum FEATURES
	{
		/// <summary>
		/// Syslog server over TCP.
		/// </summary>
		SYSLOGSERVERTCP = 1,
		/// <summary>
		/// Syslog server using RFC 3195.
		/// </summary>
		SYSLOGSERVERRFC3195 = 2,
		/// <summary>
		/// SETP server over SSL.
		/// </summary>
		SETPSERVERSSL = 3,
		/// <summary>
		/// Syslog sender over TCP.
		/// </summary>
		SYSLOGSENDERTCP = 4,
		/// <summary>
		/// Syslog sender using RFC 3195.
		/// </summary>
		SYSLOGSENDERRFC3195 = 5,
		/// <summary>
		/// SETP sender over SSL.
		/// </summary>
		SETPSENDERSSL = 6,
		/// <summary>
		/// Post processing.
		/// </summary>
		POSTPROCESS = 7,
		/// <summary>
		/// Remote event log access.
		/// </summary>
		EVTLOGREMOTE = 8,
		/// <summary>
		/// Clearing of event logs.
		/// </summary>
		EVTLOGCLEAR = 9
	}

	/// <summary>
	/// How an item is inserted.
	/// </summary>
	public enum InsertModes
	{
		/// <summary>
		/// Insert as new item.
		/// </summary>
		Insert = 0,
		/// <summary>
		/// Replace the existing item.
		/// </summary>
		Replace = 1
	}

	/// <summary>
	/// Kind of license key banner to display.
	/// </summary>
	public enum LicenseKeyBannerKind
	{
		/// <summary>
		/// No banner.
		/// </summary>
		None = 0,
		/// <summary>
		/// No license data present.
		/// </summary>
		NoLicenseData = 1,
		/// <summary>
		/// The key is invalid or not for this product.
		/// </summary>
		KeyInvalidOrNotForProduct = 2,
		/// <summary>
		/// The key is for a different version.
		/// </summary>
		KeyWrongVersion = 3
	}

	/// <summary>
	/// How the "more" element is displayed.
	/// </summary>
	public enum MoreModes
	{
		/// <summary>
		/// As a link.
		/// </summary>
		Link = 0,
		/// <summary>
		/// As a button.
		/// </summary>
		Button = 1,
		/// <summary>
		/// Not displayed.
		/// </summary>
		None = 2
	}

	/// <summary>
	/// Network mask classes.
	/// </summary>
	public enum NetMaskTypes
	{
		/// <summary>
		/// Class A network.
		/// </summary>
		ClassA = 0,
		/// <summary>
		/// Class B network.
		/// </summary>
		ClassB = 1,
		/// <summary>
		/// Class C network.
		/// </summary>
		ClassC = 2
	}

	/// <summary>
	/// OEM license flags.
	/// </summary>
	public enum OEMTYPES
	{
		/// <summary>
		/// Values are powers of two so several OEM flags can be combined in one integer, for
		/// example 1 | 8 = 9 for all services plus event log monitoring.
		/// </summary>
		OEM_ALLSERVICES = 1,
		OEM_ALLACTIONS = 2,
		OEM_FILEMON = 4,
		OEM_EVENTLOGMON = 8,
		OEM_PROBESERVICES = 16,
		OEM_ACTIONSYSLOGONLY = 32,
		OEM_RESERVED2 = 64,
		OEM_RESERVED3 = 128,
		OEM_RESERVED4 = 256,
		OEM_RESERVED5 = 512,
		OEM_RESERVED6 = 1024,
		OEM_RESERVED7 = 2048,
		OEM_RESERVED8 = 4096,
		OEM_RESERVED9 = 8192,
		OEM_RESERVED10 = 16384,
		/// <summary>
		/// This is the highest single bit, 32768; all flags together fit in 16 bits.
		/// </summary>
		OEM_EVAL3MONTH = 32768
	}

	/// <summary>
	/// Logical operations used in filters.
	/// </summary>
	public enum OPERATIONS
	{
		/// <summary>
		/// The numeric values are part of the stored filter format, so existing members must keep
		/// their numbers.
		/// </summary>
		OP_AND = 0,
		OP_OR = 1,
		OP_NOT = 2,
		OP_XOR = 3,
		OP_EVAL = 4,
		OP_TRUE = 5,
		OP_FALSE = 6
	}

	/// <summary>
	/// Operating system versions.
	/// </summary>
	public enum OSType
	{
		/// <summary>
		/// Newer versions get higher numbers, so ordered comparisons work for known versions;
		/// unknown is -1 and sorts below all of them.
		/// </summary>
		unknown = -1,
		winNT = 0,
		win2000 = 1,
		winXP = 2,
		win2003 = 3,
		winVista = 4,
		win2008 = 5,
		win7 = 6,
		win2008r2 = 7,
		win2012 = 8,
		win8 = 9,
		win2012r2 = 10,
		win10 = 11
	}

	/// <summary>
	/// Types of filter properties.
	/// </summary>
	public enum PROPERTYTYPES
	{
		/// <summary>
		/// PT_NOTNEEDED is -1 so that it lies outside the range of real property types, which start
		/// at 0.
		/// </summary>
		PT_NOTNEEDED = -1,
		PT_INT = 0,
		PT_STRING = 1,
		PT_BOOL = 2,
		PT_TIME = 3,
		PT_WDAY = 4,
		PT_ENUM_IUT = 5,
		PT_DISKSPACE = 6,
		PT_STATUS = 7,
		PT_EXTPROP = 8,
		PT_FILEEXISTS = 9,
		PT_EXTPROPINT = 10,
		PT_EXTPROPIP = 11
	}

	/// <summary>
	/// Lists all services supported by this version of the client.
	/// </summary>
	public enum SERVICETYPES
	{
		/// <summary>
		/// Numbers are stored with services and have gaps, so a new member needs a free, unused
		/// value rather than the next in line.
		/// </summary>
		Syslog = 1,
		Heartbeat = 2,
		ClassicEventLogMonitor = 3,
		SNMPTrapReceiver = 4,
		FileMonitor = 5,
		PingProbe = 8,
		PortProbe = 9,
		NTServiceMonitor = 10,
		DiskSpaceMonitor = 11,
		DatabaseMonitor = 12,
		SerialPortMonitor = 13,
		CPUMonitor = 14,
		MonitorWareEchoReply = 16,
		SMTPProbe = 17,
		FTPProbe = 18,
		HTTPProbe = 19,
		POP3Probe = 20,
		IMAPProbe = 21,
		NNTPProbe = 22,
		WindowsEventLogMonitor = 23,
		SMTPListener = 24,
		SNMPMonitor = 25,
		RelpListener = 26,
		PassiveSyslogListener = 27,
		DTLSListener = 28,
		/// <summary>
		/// These two use values far above the normal range, so they never collide with the regular
		/// service numbers.
		/// </summary>
		MonitorWareEchoRequest = 1999998,
		SETPListener = 1999999
	}

	/// <summary>
	/// Groups services into logical groups.
	/// </summary>
	public enum ServiceGroups
	{
		/// <summary>
		/// Used only to group services for display; the numbers carry no stored meaning here.
		/// </summary>
		Basic = 0,
		Network = 1,
		Probes = 2,
		FileAndSystem = 3,
		Other = 4
	}
	
	/// <summary>
	/// Types of MIB object data types.
	/// </summary>
	public enum SNMPTYPES
	{
		/// <summary>
		/// An unknown data type.
		/// </summary>
		TYPE_OTHER = 0,
		/// <summary>
		/// An object Id.
		/// </summary>
		TYPE_OBJID = 1,
		/// <summary>
		/// An octet string.
		/// </summary>
		TYPE_OCTETSTR = 2,
		/// <summary>
		/// An interger.
		/// </summary>
		TYPE_INTEGER = 3,
		/// <summary>
		/// An network address.
		/// </summary>
		TYPE_NETADDR = 4,
		/// <summary>
		/// An IP adress.
		/// </summary>
		TYPE_IPADDR = 5,
		/// <summary>
		/// An counter.
		/// </summary>
		TYPE_COUNTER = 6,
		/// <summary>
		/// An gauge.
		/// </summary>
		TYPE_GAUGE = 7,
		/// <summary>
		/// Timeticks.
		/// </summary>
		TYPE_TIMETICKS = 8,
		/// <summary>
		/// Opaque.
		/// </summary>
		TYPE_OPAQUE = 9,
		/// <summary>
		/// Null.
		/// </summary>
		TYPE_NULL = 10,
		/// <summary>
		/// Coutner64.
		/// </summary>
		TYPE_COUNTER64 = 11,
		/// <summary>
		/// Bit string.
		/// </summary>
		TYPE_BITSTRING = 12,
		/// <summary>
		/// NSAP address.
		/// </summary>
		TYPE_NSAPADDRESS = 13,
		/// <summary>
		/// unsigned integer
		/// </summary>
		TYPE_UINTEGER = 14,
		/// <summary>
		/// Unsigned32.
		/// </summary>
		TYPE_UNSIGNED32 = 15,
		/// <summary>
		/// Integer32.
		/// </summary>
		TYPE_INTEGER32 = 16,
		/// <summary>
		/// TrapType.
		/// </summary>
		TYPE_TRAPTYPE = 20,
		/// <summary>
		/// NotificationType.
		/// </summary>
		TYPE_NOTIFTYPE = 21,
		/// <summary>
		/// Object group.
		/// </summary>
		TYPE_OBJGROUP = 22,
		/// <summary>
		/// Notification group.
		/// </summary>
		TYPE_NOTIFGROUP = 23,
		/// <summary>
		/// Module Id.
		/// </summary>
		TYPE_MODID = 24,
		/// <summary>
		/// Agent capabilities.
		/// </summary>
		TYPE_AGENTCAP = 25,
		/// <summary>
		/// module compliance infos.
		/// </summary>
		TYPE_MODCOMP = 26
	}

	#region Event Log Enums
	/// <summary>
	/// Event Log Entry Type
	/// </summary>
	public enum EventLogEntryTypeEx
	{
		/// <summary>
		/// The log entry is an error
		/// </summary>
		Error = 1,
		/// <summary>
		/// The log entry is a warning.
		/// </summary>
		Warning = 2,
		/// <summary>
		/// The log entry is informational.
		/// </summary>
		Information = 4,
		/// <summary>
		/// The log entry is an audit success.
		/// </summary>
		SuccessAudit = 8,
		/// <summary>
		/// The log entry is an audit failure.
		/// </summary>
		FailureAudit = 16,
		/// <summary>
		/// The log entry is a critical error
		/// </summary>
		Critical = 32,
		/// <summary>
		/// The log entry is verbose.
		/// </summary>
		Verbose = 64,
		/// <summary>
		/// All types.
		/// </summary>
		AllTypes = 127
    }

    /// <summary>
    /// The different event jobs that can be run.
    /// </summary>
    public enum EventJobs
    {
        /// <summary>
        /// Simply view a log.
        /// </summary>
        NoJob = 0,
        /// <summary>
        /// Allows to review a event log with viewing filters.
        /// </summary>
        ViewEventLog = 1,
        /// <summary>
        /// Prompt user for a search term and let it search.
        /// </summary>
        SearchEventLog = 2,
        /// <summary>
        /// Allows to find static related events from the eventid.net website.
        /// </summary>
        FindRelated = 3
    }
    #endregion

    #region Event Log Filters
    /// <summary>
    /// FilterTimePresets: the standard time presets in the filter dialog box.
    /// </summary>
    public enum FilterTimePresets
	{
		/// <summary>
		/// Any time
		/// </summary>
		AnyTime = 0,
		/// <summary>
		/// From last log entry in the logfile backwards, one hour.
		/// </summary>
		LastHour = 1,
		/// <summary>
		/// From last log entry in the logfile backwards, 12 hours.
		/// </summary>
		Last12Hours = 2,
		/// <summary>
		/// From last log entry in the logfile backwards, 24 hours.
		/// </summary>
		Last24Hours = 3,
		/// <summary>
		/// From last log entry in the logfile backwards, 7 days.
		/// </summary>
		Last7Days = 4,
		/// <summary>
		/// From last log entry in the logfile backwards, 30 days.
		/// </summary>
		Last30Days = 5,
		/// <summary>
		/// A custom time range that is defined/chosen by the user.
		/// </summary>
		CustomRange = 6
	}
	#endregion

	#region COM Interop MALLOC
	/// <summary>
	/// Callback signature for the folder browse dialog; the delegate must stay referenced while the
	/// dialog runs or the native side calls a collected delegate.
	/// </summary>
	internal delegate int BrowseCallBackProc(IntPtr hwnd, int msg, IntPtr lp, IntPtr wp);

	/// <summary>
	/// Field order and types must match the native browse info structure exactly, because it is
	/// marshalled by layout.
	/// </summary>
	internal struct BrowseInfo
	{
		public IntPtr hwndOwner;        // HWND of the dialog's owner
		public IntPtr pidlRoot;         // root of the shell namespace tree we want displayed in our dialog
		[MarshalAs(UnmanagedType.LPTStr)] public string displayName;     // Important!!! pass in a buffer at least _MAX_PATH_ (260) large
		[MarshalAs(UnmanagedType.LPTStr)] public string title;           // the dialog's title/caption
		public int flags;                // type of things to display and other options
		[MarshalAs(UnmanagedType.FunctionPtr)] public BrowseCallBackProc callback;       // provides a way for the app to be notified of user's actions
		public IntPtr lparam;             // app-defined value
	}

	/// <summary>
	/// The GUID is that of the COM IMalloc interface; the method order must match its vtable, so
	/// members may not be reordered.
	/// </summary>
	[ComImport,GuidAttribute("00000002-0000-0000-C000-000000000046"),InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IMalloc
	{
		/// <summary>
		/// PreserveSig returns the raw native result instead of turning HRESULTs into exceptions.
		/// </summary>
		[PreserveSig()]
		IntPtr Alloc(IntPtr cb);
		
		[PreserveSig()]
		IntPtr Realloc(IntPtr pv, IntPtr cb);
		
		[PreserveSig()]
		void Free(IntPtr pv);
		
		[PreserveSig()]
		IntPtr GetSize(IntPtr pv);
		
		[PreserveSig()]
		Int32 DidAlloc(IntPtr pv);
		
		[PreserveSig()]
		void HeapMinimize();
	}
	#endregion
}
