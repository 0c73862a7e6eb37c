/*
 * Fills a multi-setting with one configuration entry per event log channel, using the channel
 * names found as subkeys of the eventlog service key in the local machine registry. Each entry is
 * stored on the base entry under the setting name, a colon and the channel name.
 */
using System;
using Microsoft.Win32;
using System.Windows.Forms;

namespace telvizo.configuration.client
{
	/// <summary>
	/// Initializes the configuration with one entry per local event log channel
	/// </summary>
	public class CConfigInitEventChannelsV1 : CConfigInit
	{
		#region Standard Methods
		
		public CConfigInitEventChannelsV1()
		{
		}

		#endregion

		#region Try To Connect
		public override void TryConnection(String szServerName)
		{
		}
		#endregion

		#region Init

		public override void InitConfigSettings(CConfigEntry myConfigBaseEntry, CConfigSettingMulti myMultiSetting)
		{
			
			try
			{
				RegistryKey myKey;

				// If the key cannot be opened, OpenSubKey returns null, the next call throws, and
				// the catch below leaves the settings unchanged.
				myKey = Registry.LocalMachine.OpenSubKey("SYSTEM\\CurrentControlSet\\services\\eventlog");

				// Get all entries and save them into configuration
				String[] szEvtChLogList = myKey.GetSubKeyNames();
				if (szEvtChLogList.Length > 0)
				{
					for (int i = 0; i < szEvtChLogList.Length; i ++)
					{
						CConfigEntry myConfigEntry = new CConfigEntry(myConfigBaseEntry.GetConfigClass(), myMultiSetting.GetConfigSettings());
						myConfigEntry.SetDisplayName(szEvtChLogList[i]);
						// Overwrite some values
						if (szEvtChLogList[i] == "Security")
						{
							// Only the Security channel gets these two options switched on.
							myConfigEntry.SetConfigurationValue("nTryConvSIDtoObj", true, true);
							myConfigEntry.SetConfigurationValue("nTryConvertDsClasses", true, true);
						}

						// For example, setting name "Channels" and channel "Application" give the
						// index "Channels:Application".
						String szNewIndex = myMultiSetting.GetConfigSettingName() + ":" + szEvtChLogList[i];
						myConfigBaseEntry.SetConfigurationValue(szNewIndex, myConfigEntry, true);
					}
				}
			} 
			catch(Exception ex) 
			{
				CDebugHelper.DebugOutput(ex);
			}
			
		}

		#endregion


		public override int CleanupConfigSettings(CConfigEntry myConfigBaseEntry, CConfigSettingMulti myMultiSetting)
		{
			throw new Exception("UNSUPPORTED");
		}

	}
}
