using System;
using System.Collections;
using System.Diagnostics;

namespace telvizo.configuration.client
{
	/// <summary>
	/// Initializes the configuration with one entry per event log channel that the machine's
	/// EventLog lists (the V2 event log service), and removes entries of channels that are gone.
	/// </summary>
	public class CConfigInitEventChannelsV2 : CConfigInit
	{
		public CConfigInitEventChannelsV2()
		{
		}

		#region Try To Connect
		/// <summary>
		/// Throws when the event logs of the machine cannot be listed.
		/// </summary>
		public override void TryConnection(String szServerName)
		{
			EventLog.GetEventLogs(szServerName);
		}
		#endregion

		#region Init
		public override void InitConfigSettings(CConfigEntry myConfigBaseEntry, CConfigSettingMulti myMultiSetting)
		{
			try
			{
				// The channels listed here are the classic (administrative) logs; there are no debug
				// or analytic channels among them for bShowEvtChannelDebug to add.
				foreach (string szChannel in GetChannelNames())
				{
					CConfigEntry myConfigEntry = new CConfigEntry(myConfigBaseEntry.GetConfigClass(), myMultiSetting.GetConfigSettings());
					myConfigEntry.SetDisplayName(szChannel);
					myConfigBaseEntry.SetConfigurationValue(myMultiSetting.GetConfigSettingName() + ":" + szChannel, myConfigEntry, true);
				}
			}
			catch (Exception ex)
			{
				CDebugHelper.DebugOutput(ex);
			}
		}
		#endregion

		/// <summary>
		/// Removes the entries whose channel no longer exists and returns how many were removed.
		/// </summary>
		public override int CleanupConfigSettings(CConfigEntry myConfigBaseEntry, CConfigSettingMulti myMultiSetting)
		{
			ArrayList aChannels = new ArrayList(GetChannelNames());
			string szPrefix = myMultiSetting.GetConfigSettingName() + ":";
			ArrayList aDeadKeys = new ArrayList();

			foreach (string szKey in myConfigBaseEntry.GetConfigurationValues().Keys)
			{
				if (szKey.StartsWith(szPrefix) && !aChannels.Contains(szKey.Substring(szPrefix.Length)))
					aDeadKeys.Add(szKey);
			}

			foreach (string szKey in aDeadKeys)
				myConfigBaseEntry.GetConfigurationValues().Remove(szKey);

			return aDeadKeys.Count;
		}

		private static string[] GetChannelNames()
		{
			EventLog[] aLogs = EventLog.GetEventLogs();
			string[] aNames = new string[aLogs.Length];
			for (int i = 0; i < aLogs.Length; i++)
				aNames[i] = aLogs[i].Log;
			return aNames;
		}
	}
}
