using System;
using System.Runtime.InteropServices;
using telvizo.configuration.client;

namespace telvizo.ComputerBrowser
{
	/// <summary>
	/// Lets the user pick a computer from the network neighbourhood with the shell's browse dialog
	/// (shell32, Windows only). Returns the chosen name, or null when the dialog is cancelled.
	/// </summary>
	public class ComputerBrowser
	{
		const int CSIDL_NETWORK = 0x0012;
		const int BIF_BROWSEFORCOMPUTER = 0x1000;
		const int MAX_PATH = 260;

		[DllImport("shell32.dll")]
		static extern int SHGetMalloc(out IMalloc ppMalloc);

		[DllImport("shell32.dll")]
		static extern int SHGetSpecialFolderLocation(IntPtr hwndOwner, int nFolder, out IntPtr ppidl);

		[DllImport("shell32.dll", CharSet = CharSet.Auto)]
		static extern IntPtr SHBrowseForFolder(ref BrowseInfo bi);

		public static string GetComputerName(string szTitle)
		{
			IMalloc myMalloc;
			Marshal.ThrowExceptionForHR(SHGetMalloc(out myMalloc));

			IntPtr pidlRoot;
			Marshal.ThrowExceptionForHR(SHGetSpecialFolderLocation(IntPtr.Zero, CSIDL_NETWORK, out pidlRoot));

			BrowseInfo myBrowseInfo = new BrowseInfo();
			myBrowseInfo.pidlRoot = pidlRoot;
			myBrowseInfo.displayName = new string(' ', MAX_PATH);
			myBrowseInfo.title = szTitle;
			myBrowseInfo.flags = BIF_BROWSEFORCOMPUTER;

			string szComputerName = null;
			IntPtr pidlSelected = SHBrowseForFolder(ref myBrowseInfo);
			if (pidlSelected != IntPtr.Zero)
			{
				szComputerName = myBrowseInfo.displayName;
				myMalloc.Free(pidlSelected);
			}
			myMalloc.Free(pidlRoot);
			return szComputerName;
		}
	}
}
