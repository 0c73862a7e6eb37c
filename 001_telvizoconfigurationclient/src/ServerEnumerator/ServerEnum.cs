/*
 * Walks the Windows network namespace through the mpr.dll enumeration calls and collects every
 * NETRESOURCE whose display type equals the one given to the constructor. Enumerate opens an
 * enumeration handle under a parent, where IntPtr.Zero means the network root. It reads batches of
 * entries into one unmanaged buffer, keeps the matching ones and recurses into any other entry
 * marked as a container. EnumerateBelow copies such an entry into unmanaged memory so it can serve
 * as that parent. Both DoEnumerateServers overloads clear the result list first, and GetEnumerator
 * then iterates over what the last call found.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServerEnumerator
{
	/// <summary>
	/// A network resource as the Windows networking API (mpr.dll) describes it.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
	public struct NETRESOURCE
	{
		/// <summary>
		/// Field order and types must follow the native NETRESOURCE layout, because
		/// Marshal.PtrToStructure and StructureToPtr copy the struct field by field and the four
		/// string fields travel as pointers.
		/// </summary>
		public ResourceScope dwScope;
		public ResourceType dwType;
		public ResourceDisplayType dwDisplayType;
		public ResourceUsage dwUsage;
		public string lpLocalName;
		public string lpRemoteName;
		public string lpComment;
		public string lpProvider;
	}

	/// <summary>
	/// Enumerates the network resources of one display type (domains, servers, ...) through
	/// WNetOpenEnum/WNetEnumResource, descending into containers. Where mpr.dll is missing the
	/// calls throw DllNotFoundException; an error code of the API throws a Win32Exception.
	/// </summary>
	public class ServerEnum : IEnumerable
	{
		/// <summary>
		/// WNetEnumResource returns this code once the handle has no entries left, so it ends the
		/// read loop normally instead of raising a Win32Exception.
		/// </summary>
		private const int ERROR_NO_MORE_ITEMS = 259;
		/// <summary>
		/// Byte size of the unmanaged buffer that receives one batch of entries; every call to
		/// WNetEnumResource is told this size again.
		/// </summary>
		private const int ENUM_BUFFER_SIZE = 16384;

		private ResourceScope m_Scope;
		private ResourceType m_Type;
		private ResourceUsage m_Usage;
		private ResourceDisplayType m_DisplayType;
		/// <summary>
		/// Boxed copies of the matching NETRESOURCE values from the last enumeration; they are
		/// copied out of the unmanaged buffer before that buffer is freed.
		/// </summary>
		private ArrayList m_aFound = new ArrayList();

		/// <summary>
		/// lphEnum receives the handle that WNetEnumResource reads from and that WNetCloseEnum must
		/// release.
		/// </summary>
		[DllImport("mpr.dll", CharSet = CharSet.Auto)]
		private static extern int WNetOpenEnum(ResourceScope dwScope, ResourceType dwType, ResourceUsage dwUsage, IntPtr lpNetResource, out IntPtr lphEnum);

		/// <summary>
		/// lpcCount and lpBufferSize are in/out: they go in as the request and the buffer size, and
		/// come back as the number of entries written and a size.
		/// </summary>
		[DllImport("mpr.dll", CharSet = CharSet.Auto)]
		private static extern int WNetEnumResource(IntPtr hEnum, ref int lpcCount, IntPtr lpBuffer, ref int lpBufferSize);

		[DllImport("mpr.dll")]
		private static extern int WNetCloseEnum(IntPtr hEnum);

		/// <summary>
		/// Only stores the filter; nothing is enumerated until a DoEnumerateServers overload runs,
		/// and the same scope, type and usage apply at every level of the recursion.
		/// </summary>
		public ServerEnum(ResourceScope scope, ResourceType type, ResourceUsage usage, ResourceDisplayType displayType)
		{
			m_Scope = scope;
			m_Type = type;
			m_Usage = usage;
			m_DisplayType = displayType;
		}

		/// <summary>
		/// Enumerates from the root of the network.
		/// </summary>
		public void DoEnumerateServers()
		{
			// Clearing first makes each call replace the previous results instead of adding to
			// them.
			m_aFound.Clear();
			Enumerate(IntPtr.Zero);
		}

		/// <summary>
		/// Enumerates below the given container, e.g. the servers of a domain.
		/// </summary>
		public void DoEnumerateServers(NETRESOURCE myParent)
		{
			m_aFound.Clear();
			EnumerateBelow(myParent);
		}

		private void Enumerate(IntPtr pParent)
		{
			IntPtr hEnum;
			// Any nonzero code throws before the buffer is allocated, so on that path there is
			// neither memory nor a handle to release.
			int nResult = WNetOpenEnum(m_Scope, m_Type, m_Usage, pParent, out hEnum);
			if (nResult != 0)
				throw new Win32Exception(nResult);

			// One buffer is reused for every batch at this level; each recursive call allocates
			// its own, so nested levels never overwrite each other.
			IntPtr pBuffer = Marshal.AllocHGlobal(ENUM_BUFFER_SIZE);
			try
			{
				int nItemSize = Marshal.SizeOf(typeof(NETRESOURCE));
				while (true)
				{
					// A count of -1 asks for as many entries as fit, and the size is set again on
					// every pass because the call may change it.
					int nCount = -1;
					int nBufferSize = ENUM_BUFFER_SIZE;
					nResult = WNetEnumResource(hEnum, ref nCount, pBuffer, ref nBufferSize);
					if (nResult == ERROR_NO_MORE_ITEMS)
						break;
					if (nResult != 0)
						throw new Win32Exception(nResult);

					// Entries lie back to back from the start of the buffer, so entry 2 begins 2 *
					// nItemSize bytes in; ToInt64 lets the same address arithmetic work for 32-bit
					// and 64-bit pointers.
					for (int i = 0; i < nCount; i++)
					{
						NETRESOURCE myItem = (NETRESOURCE)Marshal.PtrToStructure(new IntPtr(pBuffer.ToInt64() + (long)i * nItemSize), typeof(NETRESOURCE));
						// A matching entry is kept and not searched further; any other container,
						// such as a domain while servers are wanted, is searched recursively;
						// entries that are neither are dropped.
						if (myItem.dwDisplayType == m_DisplayType)
							m_aFound.Add(myItem);
						else if ((myItem.dwUsage & ResourceUsage.RESOURCEUSAGE_CONTAINER) == ResourceUsage.RESOURCEUSAGE_CONTAINER)
							EnumerateBelow(myItem);
					}
				}
			}
			finally
			{
				// Runs on the normal end and on exceptions, including those thrown by nested
				// levels, so every level frees its buffer and closes its handle.
				Marshal.FreeHGlobal(pBuffer);
				WNetCloseEnum(hEnum);
			}
		}

		private void EnumerateBelow(NETRESOURCE myParent)
		{
			// WNetOpenEnum takes the parent as a pointer, so the managed struct must first be
			// copied into unmanaged memory.
			IntPtr pParent = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(NETRESOURCE)));
			try
			{
				// false, because the freshly allocated block holds no earlier structure that would
				// need releasing.
				Marshal.StructureToPtr(myParent, pParent, false);
				Enumerate(pParent);
			}
			finally
			{
				// DestroyStructure releases the unmanaged string copies that StructureToPtr made
				// for the string fields; only then is the block itself freed.
				Marshal.DestroyStructure(pParent, typeof(NETRESOURCE));
				Marshal.FreeHGlobal(pParent);
			}
		}

		/// <summary>
		/// Yields the entries from the last DoEnumerateServers call, and nothing before any call
		/// has been made.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return m_aFound.GetEnumerator();
		}
	}
}
