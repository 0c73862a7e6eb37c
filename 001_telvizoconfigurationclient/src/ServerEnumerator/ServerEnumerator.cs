namespace ServerEnumerator
{
	/// <summary>
	/// How a network resource is displayed.
	/// </summary>
	public enum ResourceDisplayType
	{
		/// <summary>
		/// Values match the native resource display type constants and must not be renumbered.
		/// </summary>
		RESOURCEDISPLAYTYPE_GENERIC = 0,
		RESOURCEDISPLAYTYPE_DOMAIN = 1,
		RESOURCEDISPLAYTYPE_SERVER = 2,
		RESOURCEDISPLAYTYPE_SHARE = 3,
		RESOURCEDISPLAYTYPE_FILE = 4,
		RESOURCEDISPLAYTYPE_GROUP = 5,
		RESOURCEDISPLAYTYPE_NETWORK = 6,
		RESOURCEDISPLAYTYPE_ROOT = 7,
		RESOURCEDISPLAYTYPE_SHAREADMIN = 8,
		RESOURCEDISPLAYTYPE_DIRECTORY = 9,
		RESOURCEDISPLAYTYPE_TREE = 10,
		RESOURCEDISPLAYTYPE_NDSCONTAINER = 11
	}

	/// <summary>
	/// Scope of a network resource enumeration.
	/// </summary>
	public enum ResourceScope
	{
		/// <summary>
		/// Values match the native scope constants passed to network enumeration.
		/// </summary>
		RESOURCE_CONNECTED = 1,
		RESOURCE_GLOBALNET = 2,
		RESOURCE_REMEMBERED = 3,
		RESOURCE_RECENT = 4,
		RESOURCE_CONTEXT = 5
	}

	/// <summary>
	/// Type of a network resource.
	/// </summary>
	public enum ResourceType
	{
		/// <summary>
		/// Values match the native resource type constants.
		/// </summary>
		RESOURCETYPE_ANY = 0,
		RESOURCETYPE_DISK = 1,
		RESOURCETYPE_PRINT = 2,
		RESOURCETYPE_RESERVED = 3
	}

	/// <summary>
	/// Usage of a network resource.
	/// </summary>
	public enum ResourceUsage
	{
		RESOURCEUSAGE_CONNECTABLE = 1,
		RESOURCEUSAGE_CONTAINER = 2,
		RESOURCEUSAGE_NOLOCALDEVICE = 4,
		RESOURCEUSAGE_SIBLING = 8,
		RESOURCEUSAGE_ATTACHED = 16,
		/// <summary>
		/// ALL is 19, the bitwise OR of connectable 1, container 2 and attached 16.
		/// </summary>
		RESOURCEUSAGE_ALL = 19
	}
}
