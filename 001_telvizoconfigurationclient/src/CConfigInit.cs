using System;
using Microsoft.Win32;
using System.Windows.Forms;

namespace telvizo.configuration.client
{
	/// <summary>
	/// Base class for initializing multi configuration settings with default entries
	/// </summary>
	public abstract class CConfigInit
	{

		/// <summary>
		/// Sets up Filter Event Channels to Admin Only
		/// </summary>
		public bool bShowEvtChannelAdmin = true;

		/// <summary>
		/// Sets up Filter Event Channels to Debug and Analytic Only
		/// </summary>
		public bool bShowEvtChannelDebug = false;

		public CConfigInit()
		{
		}

		/// <summary>
		/// Adds the default entries for a multi setting under the given base entry.
		/// </summary>
		public abstract void InitConfigSettings(CConfigEntry myConfigBaseEntry, CConfigSettingMulti myMultiSetting);

		/// <summary>
		/// Removes entries for a multi setting and returns a count as an int.
		/// </summary>
		public abstract int CleanupConfigSettings(CConfigEntry myConfigBaseEntry, CConfigSettingMulti myMultiSetting);

		public abstract void TryConnection(String szServerName);
	}
}
