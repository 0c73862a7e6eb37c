/*
 * Holds the loaded configuration definitions and the configured entries, and routes loading and
 * saving through a reader that it picks from the access mode. Definitions are kept in two sorted
 * lists keyed by config ID. Entries are kept in three lists: general, services and rule sets. The
 * service methods reorder, insert and remove entries and then report the change to the main form.
 * Applying the license or debug entry copies its values into static globals. Most methods catch
 * exceptions and pass them to CDebugHelper, which appends Error-facility messages to a log file in
 * the current working directory.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

using System.Windows.Forms;
using System.ServiceProcess;

namespace telvizo.configuration.client
{
    #region CConfiguration

    /// <summary>
    /// m_ConfigReader is not serialized, so a deserialized instance starts without a reader;
    /// SaveConfiguration creates one on demand, and LoadServiceDataValues does nothing until one
    /// exists.
    /// </summary>
    [Serializable()]
    public class CConfiguration
    {
        /// <summary>
        /// Keyed by config ID such as "General.License"; SortedList.Add throws on a duplicate key,
        /// and AddConfigDefinition catches and logs that, so the first definition loaded for an ID
        /// wins.
        /// </summary>
        private SortedList m_lConfigDefs;
        private SortedList m_lConfigDefsReadOnly;

        private ArrayList m_aConfigGeneral;
        private ArrayList m_aConfigServices;
        private ArrayList m_aConfigRuleSets;

        private bool m_bConfigHasChanged;

        /// <summary>
        /// Entries marked here are consumed one at a time by TryConsumeResetEntryStaleMultiCleanup;
        /// marking the same entry twice still leaves a single mark.
        /// </summary>
        private readonly HashSet<CConfigEntry> m_resetEntriesNeedingStaleMultiCleanup = new HashSet<CConfigEntry>();

        [NonSerialized]
        private CConfigReader m_ConfigReader;
        #region Get Section
        /// <summary>
        /// These getters return the live collections, so anything a caller adds or removes changes
        /// this configuration directly.
        /// </summary>
        public SortedList GetConfigDefs()
        {
            return m_lConfigDefs;
        }
        public SortedList GetConfigDefsReadOnly()
        {
            return m_lConfigDefsReadOnly;
        }
        public ArrayList GetConfigsGeneral()
        {
            return m_aConfigGeneral;
        }
        public ArrayList GetConfigsServices()
        {
            return m_aConfigServices;
        }
        public ArrayList GetConfigsRuleSets()
        {
            return m_aConfigRuleSets;
        }
        /// <summary>
        /// This function searches a rule set with the specified name.
        /// </summary>
        /// <returns>The found rule set or null..</returns>
        public CConfigRuleSet FindRuleSetByName(string szRuleSetName)
        {
            // Linear scan with a case-sensitive, ordinal string compare; the first rule set whose
            // name matches is returned, and null is returned when none matches.
            CConfigRuleSet oCFR = null;
            foreach (CConfigRuleSet oCFL in m_aConfigRuleSets)
            {
                if (oCFL.GetRuleSetName() == szRuleSetName)
                {
                    oCFR = oCFL;
                    break;
                }
            }
            return oCFR;
        }
        /// <summary>
        /// This function searches a service with the specified name.
        /// </summary>
        /// <returns>The found service or null..</returns>
        public CConfigEntry FindServiceByName(string szServiceName)
        {
            // Matches on the display name rather than the config ID, and returns the first match
            // only.
            CConfigEntry oCFR = null;
            foreach (CConfigEntry oCFE in m_aConfigServices)
            {
                if (oCFE.GetDisplayName() == szServiceName)
                {
                    oCFR = oCFE;
                    break;
                }
            }
            return oCFR;
        }
		/// <summary>
		/// Finds a general config (e.g. por "General.License") Introduced for License handling.
		/// </summary>
		/// <returns>The found config or null..</returns>
		public CConfigEntry FindConfigGeneral(string szConfigID)
		{
			// Compares against the config ID of the entry's class, so the argument takes the
			// "Type.Name" form, e.g. "General.Debug".
			foreach (CConfigEntry _Config in m_aConfigGeneral)
			{
				if (_Config.GetConfigClass().GetConfigID() == szConfigID)
					return _Config;
			}
			return null;
		}
		/// <summary>
		/// Ensures the general configs (license, general, debug, engine, queue manager and,
		/// if defined, permitted) exist when a profile file omits them.
		/// </summary>
		public void EnsureMissingGeneralEntries()
		{
			// Only the License entry refreshes the license globals, and only the Debug entry
			// refreshes the debug globals. Missing entries are appended in this order after any
			// that already exist.
			EnsureMissingGeneralEntry("General.License", true, false);
			EnsureMissingGeneralEntry("General.General", false, false);
			EnsureMissingGeneralEntry("General.Debug", false, true);
			EnsureMissingGeneralEntry("General.Engine", false, false);
			EnsureMissingGeneralEntry("General.QueueManager", false, false);
			// Permitted is added only when its definition was loaded, matching
			// InitGeneralSettings.
			if ((CConfigClass)GetConfigDefs()["General.Permitted"] != null)
				EnsureMissingGeneralEntry("General.Permitted", false, false);
		}
		/// <summary>
		/// Does nothing if the entry already exists or its definition was never loaded. Unlike
		/// InitGeneralSettings, it creates the entry with null settings instead of the class's
		/// default settings.
		/// </summary>
		private void EnsureMissingGeneralEntry(string szConfigID, bool refreshLicenseGlobals, bool refreshDebugGlobals)
		{
			if (FindConfigGeneral(szConfigID) != null)
				return;

			CConfigClass oClass = (CConfigClass)m_lConfigDefs[szConfigID];
			if (oClass == null)
				return;

			CConfigEntry oEntry = new CConfigEntry(oClass, null);
			m_aConfigGeneral.Add(oEntry);
			if (refreshLicenseGlobals)
				SetLicenseVariables(oEntry);
			if (refreshDebugGlobals)
				SetDebugVariables(oEntry);
		}
        #endregion

        /// <summary>
        /// This field is separate from the main form's change flag, which the load, save and
        /// service methods update instead.
        /// </summary>
        public bool GetConfigHasChanged()
        {
            return m_bConfigHasChanged;
        }
        public void SetConfigHasChanged(bool bNew)
        {
            m_bConfigHasChanged = bNew;
        }

        #region Constructor
        /// <summary>
        /// Everything starts empty; definitions must be added through AddConfigDefinition before
        /// InitGeneralSettings or loading can build entries from them.
        /// </summary>
        public CConfiguration()
        {
            // Configuration definitions
            m_lConfigDefs = new SortedList();
            m_lConfigDefsReadOnly = new SortedList();

            m_aConfigGeneral = new ArrayList();
            m_aConfigServices = new ArrayList();
            m_aConfigRuleSets = new ArrayList();

            // The Config has not yet Changed.
            m_bConfigHasChanged = false;
        }
        #endregion Constructor

        #region DefineConfigTypes
        /// <summary>
        /// Indexed by the numeric value of ConfigType when a failed definition's ID is built for
        /// the error log.
        /// </summary>
        public static string[] ConfigTypeText = { "General",
                                                  "Action",
                                                  "Service",
                                                  "Filters",
                                                  "Comments" };

        public static string[] ServiceGroupsText = { "Basic",
                                                     "Network",
                                                     "Probes",
                                                     "FileAndSystem",
                                                     "Other" };

        public static string[] ActionGroupsText =  { "Storing",
                                                     "Forwarding",
                                                     "Internal",
                                                     "Other" };
        #endregion

        #region AddConfigDefinition
        // This functions loads a configuration Definition File Passed in szConfigDef
        public void AddConfigDefinition(string szConfigDef, ConfigType myConfigType)
        {
            // Any exception from parsing the definition or from a duplicate ID is logged and
            // swallowed, so a failed definition is simply absent from m_lConfigDefs afterwards.
            try
            {
                CConfigClass oCCC = new CConfigClass(szConfigDef, myConfigType);
                if (oCCC != null)
                {
                    m_lConfigDefs.Add(oCCC.GetConfigID(), oCCC);
                }
            }
            catch (Exception ex)
            {
                // Rebuilds the ID for the log entry. For example, szConfigDef "Debug" with a type
                // whose value is 0 gives "General.Debug".
                string szID = ConfigTypeText[(int)myConfigType] + "." + szConfigDef;
                CDebugHelper.DebugOutput("AddConfigDefinition failed to load config. ConfigID="+ szID +", " + ex.ToString(), "CConfiguration.AddConfigDefinition", "Error");
                CDebugHelper.DebugOutput(ex);
            }
        }
        #endregion

        #region AddConfigDefinitionReadOnly
        // This functions loads a read only configuration Definition File Passed in szConfigDef
        public void AddConfigDefinitionReadOnly(string szConfigDef, ConfigType myConfigType)
        {
            try
            {
                CConfigClass oCCC = new CConfigClass(szConfigDef, myConfigType);
                if (oCCC != null)
                {
                    // Read-only definitions go into their own list, so FindConfigGeneral and the
                    // general-entry setup never see them.
                    m_lConfigDefsReadOnly.Add(oCCC.GetConfigID(), oCCC);
                }
            }
            catch (Exception ex)
            {
                string szID = ConfigTypeText[(int)myConfigType] + "." + szConfigDef;
                CDebugHelper.DebugOutput("AddConfigDefinitionReadOnly failed to load config. ConfigID=" + szID + ", " + ex.ToString(), "CConfiguration.AddConfigDefinitionReadOnly", "Error");
                CDebugHelper.DebugOutput(ex);
            }
        }
        #endregion

        #region ResetConfig
        /// <summary>
        /// Clears the entries but keeps every definition, so a following load can rebuild the
        /// entries against the same classes. The change flag is left as it was.
        /// </summary>
        public void ResetConfiguration()
        {
            try
            {
                m_aConfigGeneral.Clear();
                m_aConfigServices.Clear();
                m_aConfigRuleSets.Clear();
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }

        }

		/// <summary>
		/// Keeps the general entries, so license and debug settings survive while services and rule
		/// sets are replaced.
		/// </summary>
		public void ClearServicesAndRuleSets()
		{
			try
			{
                m_aConfigServices.Clear();
                m_aConfigRuleSets.Clear();
			}
			catch (Exception ex)
			{
				CDebugHelper.DebugOutput(ex);
			}
        }
        #endregion

        #region ReplaceGeneralLicenseEntry
        // Replaces the existing license entry with the given backup and re-applies the license values
        public void ReplaceGeneralLicenseEntry(CConfigEntry licenseBackup)
        {
            // A null backup is ignored and the current license entry stays in place.
            if (licenseBackup == null)
                return;

            try
            {
                // Replaces the entry in place at the same index, so the order of the general
                // entries is kept. If no License entry exists, nothing is stored and the license
                // globals are not refreshed.
                for (int nIndex = 0; nIndex < m_aConfigGeneral.Count; nIndex++)
                {
                    CConfigEntry oEntry = (CConfigEntry)m_aConfigGeneral[nIndex];
                    if (oEntry.GetConfigClass().GetConfigID() == "General.License")
                    {
                        m_aConfigGeneral[nIndex] = licenseBackup;
                        SetLicenseVariables(licenseBackup);
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }
        #endregion ReplaceGeneralLicenseEntry

        #region RefreshLicenseAndDebugGlobals
        /// <summary>
        /// Re-applies the globals from whatever entries are present now; each refresh is skipped
        /// when its entry is missing.
        /// </summary>
        public void RefreshLicenseAndDebugGlobals()
        {
            try
            {
                CConfigEntry oLicense = FindConfigGeneral("General.License");
                if (oLicense != null)
                    SetLicenseVariables(oLicense);

                CConfigEntry oDebug = FindConfigGeneral("General.Debug");
                if (oDebug != null)
                    SetDebugVariables(oDebug);
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }
        #endregion RefreshLicenseAndDebugGlobals

        #region InitGeneralSettings
        // Creates the general config entries with their default settings
        public void InitGeneralSettings()
        {
            // Each listed definition must be loaded: a missing one yields a null oClass, and the
            // call on it throws. Entries are appended to whatever the general list already holds.
            string[] aGeneralIDs = { "General.License",
                                     "General.General",
                                     "General.Debug",
                                     "General.Engine",
                                     "General.QueueManager" };

            foreach (string szConfigID in aGeneralIDs)
            {
                CConfigClass oClass = (CConfigClass)m_lConfigDefs[szConfigID];
                m_aConfigGeneral.Add(new CConfigEntry(oClass, oClass.GetConfigSettings()));
            }

            // Permitted settings are optional
            if ((CConfigClass)GetConfigDefs()["General.Permitted"] != null)
            {
                CConfigClass oPermitted = (CConfigClass)m_lConfigDefs["General.Permitted"];
                m_aConfigGeneral.Add(new CConfigEntry(oPermitted, oPermitted.GetConfigSettings()));
            }
        }
        #endregion InitGeneralSettings

        #region LoadConfiguration
        /// <summary>
        /// InitConfigReader always replaces the reader, the splash form is attached before reading
        /// starts, and the main form's change flag is reset only if the load did not throw.
        /// </summary>
        public void LoadConfiguration(frmSplashLoader frmSplash = null)
        {
            try
            {
                // Init config reader depending on configuration
                InitConfigReader();
                if (frmSplash != null) m_ConfigReader.SetSplashLoader(frmSplash);


                // Load configuration from medium
                m_ConfigReader.LoadConfiguration();

                if (Globals.myMainForm != null) Globals.myMainForm.SetConfigHasChanged(false);
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }
        #endregion

        #region LoadServiceDataValues
        /// <summary>
        /// Skipped when no reader exists yet, for example before the first load or after
        /// deserialization.
        /// </summary>
        public void LoadServiceDataValues(CConfigEntry myServiceEntry)
        {
            try
            {
                if (m_ConfigReader != null)
                    m_ConfigReader.LoadServiceDataValues(myServiceEntry);
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }
        #endregion

        public void InitConfigReader()
        {
            m_ConfigReader = null;

            // Access mode 0 selects the registry reader, with both key paths built as root key +
            // "\" + sub-key. Any other value goes to the factory with the config file and data
            // directory. Either reader gets this instance to fill in.
            if (Globals.iAccessMode == 0)
                m_ConfigReader = new CConfigReaderRegistry(Globals.szRegRootKey + "\\" + Globals.szRegBaseKey,
                        Globals.szRegRootKey + "\\" + Globals.szRegDataKey, this);
            else
                m_ConfigReader = CConfigReaderFactory.Create(Globals.szFileConfig, Globals.szDataDirectory, this);
        }

        #region StaleMultiCleanup
        /// <summary>
        /// A null entry is ignored.
        /// </summary>
        public void MarkResetEntryNeedsStaleMultiCleanup(CConfigEntry myConfigEntry)
        {
            if (myConfigEntry != null)
                m_resetEntriesNeedingStaleMultiCleanup.Add(myConfigEntry);
        }

        /// <summary>
        /// Returns true only for the first call after the entry was marked, because Remove clears
        /// the mark; later calls return false until it is marked again.
        /// </summary>
        internal bool TryConsumeResetEntryStaleMultiCleanup(CConfigEntry myConfigEntry)
        {
            if (myConfigEntry == null)
                return false;

            return m_resetEntriesNeedingStaleMultiCleanup.Remove(myConfigEntry);
        }
        #endregion StaleMultiCleanup

        #region SaveConfiguration
        public void SaveConfiguration()
        {
            try
            {
                // An existing reader is reused, so saving writes through the same reader that
                // loaded the configuration; one is created only when none exists yet.
                if (m_ConfigReader == null)
                    InitConfigReader();

                // Save configuration to medium
                m_ConfigReader.SaveConfiguration();

                if (Globals.myMainForm != null) Globals.myMainForm.SetConfigHasChanged(false);
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }
        #endregion SaveConfiguration


        #region ServiceMoveup
        /// <summary>
        /// Example: with [A, B, C], moving C finds index 2, removes it to give [A, B], then inserts
        /// it at 1 to give [A, C, B]. The first entry (index 0) and an entry not in the list (index
        /// -1) return false and leave the list unchanged.
        /// </summary>
        public bool ServiceMoveUp(CConfigEntry myService)
        {
            bool bResult = false;
            int nPos;

            nPos = m_aConfigServices.IndexOf(myService);
            if (nPos > 0)
            {
                m_aConfigServices.RemoveAt(nPos);
                m_aConfigServices.Insert(nPos - 1, myService);
                bResult = true;

                if (Globals.myMainForm != null) Globals.myMainForm.SetConfigHasChanged(true);
            }
            
            return bResult;
        }
        #endregion ServiceMoveup

        #region ServiceMoveDown
        /// <summary>
        /// Example: with [A, B, C], moving A finds index 0, which is less than 2; removing it gives
        /// [B, C], and inserting at 1 gives [B, A, C]. The last entry fails the check and returns
        /// false.
        /// </summary>
        public bool ServiceMoveDown(CConfigEntry myService)
        {
            bool bResult = false;
            int nPos;

            nPos = m_aConfigServices.IndexOf(myService);
            if (nPos < m_aConfigServices.Count - 1)
            {
                m_aConfigServices.RemoveAt(nPos);
                m_aConfigServices.Insert(nPos + 1, myService);
                bResult = true;

                if (Globals.myMainForm != null) Globals.myMainForm.SetConfigHasChanged(true);
            }

            return bResult;
        }
        #endregion ServiceMoveDown

        #region ServiceInsert
        /// <summary>
        /// With a before-entry, the new service takes that entry's index and pushes it one place
        /// later; without one, it goes to index 0. The parent is then set to this configuration.
        /// </summary>
        public void ServiceInsert(CConfigEntry newService, CConfigEntry beforeService)
        {
            int nPos = 0;

            // Check if item shall be inserted before
            // another item - if not, insert it
            // at the beginning of the services.
            if (beforeService != null)
                nPos = m_aConfigServices.IndexOf(beforeService);


            // Insert servise entry
            m_aConfigServices.Insert(nPos, newService);
            // set new config parent for service
            newService.SetConfigParent(this);

            if (Globals.myMainForm != null) Globals.myMainForm.SetConfigHasChanged(true);
        }
        #endregion ServiceInsert

        #region ServiceDelete
        /// <summary>
        /// ArrayList.Remove drops only the first occurrence and does nothing if the entry is
        /// absent; the main form is still marked as changed in either case.
        /// </summary>
        public void ServiceDelete(CConfigEntry myService)
        {
            m_aConfigServices.Remove(myService);

            if (Globals.myMainForm != null) Globals.myMainForm.SetConfigHasChanged(true);
        }
        #endregion ServiceDelete

        #region SetDebugVariables
        public void SetDebugVariables(CConfigEntry myDebugConfig)
        {
            // Copies the debug switch, log file name and circular-logging value into Globals,
            // which debug output elsewhere reads.
            Globals.bDebugEnabled = (bool)myDebugConfig.GetConfigurationValueBool("nEnableDebugOutput");
            Globals.szDebugFileName = myDebugConfig.GetConfigurationValueString("szDebugFileName");
            Globals.nCircularLogging = myDebugConfig.GetConfigurationValueInt("nCircularLogging");
        }
        #endregion SetDebugVariables

        #region SetLicenseVariables
        public void SetLicenseVariables(CConfigEntry myLicenseConfig)
        {
            // The licensee name and all five keys must be stored before CheckRegisterStatus runs,
            // because that check reads them from CLicense.
            CLicense.LicenseName = myLicenseConfig.GetConfigurationValueString("szLicensee");
            CLicense.nLicenseKey1 = myLicenseConfig.GetConfigurationValueInt("nLicenseKey1");
            CLicense.nLicenseKey2 = myLicenseConfig.GetConfigurationValueInt("nLicenseKey2");
            CLicense.nLicenseKey3 = myLicenseConfig.GetConfigurationValueInt("nLicenseKey3");
            CLicense.nLicenseKey4 = myLicenseConfig.GetConfigurationValueInt("nLicenseKey4");
            CLicense.nLicenseKey5 = myLicenseConfig.GetConfigurationValueInt("nLicenseKey5");

            // Re-check Registrationn status
            Globals.myLicenseHelper.CheckRegisterStatus();

            // The label is refreshed only when the main form exists, so this method also works
            // before the UI is built.
            if (Globals.myMainForm != null)
                Globals.myMainForm.UpdateLicenseLabel();
        }
        #endregion SetLicenseVariables
    }
    #endregion

    #region CDebugHelper
    public class CDebugHelper
    {
        public static StreamWriter fwDebug;

        #region DebugOutput
        /// <summary>
        /// Uses the name of the method that threw as the position, or "Unknown" when that is not
        /// available. The facility is always "Error", so every exception reaches the log file.
        /// </summary>
        public static void DebugOutput(Exception ex)
        {
            // Add some Debug Output
            if (ex.TargetSite != null)
                DebugOutput("Unhandled Exception: " + ex.ToString(),
                            ex.TargetSite.Name, "Error");
            else
                DebugOutput("Unhandled Exception: " + ex.ToString(),
                            "Unknown", "Error");
        }

        public static void DebugOutput(string szDebug, string szPosition, string szFacility)
        {
            // Builds position, facility and message separated by tabs and pipes, e.g.
            // "Load\t\t|\tError\t\t|\tmsg".
            string szTotalMsg = szPosition + "\t\t|\t" + szFacility + "\t\t|\t" + szDebug;

            try
            {
                // Only the "Error" facility is written; messages such as the "Info" ones are
                // discarded. Any failure while writing is swallowed.
                if (szFacility == "Error")
                {
                    WriteToErrorLog(szTotalMsg);
                }
            }
            catch (Exception)
            {

            }


        }

        /// <summary>
        /// Writes a line to configload_errors.log in the current working directory (e.g. for silent installs where MessageBox is not used).
        /// </summary>
        private static void WriteToErrorLog(string szMsg)
        {
            try
            {
                // The path depends on the process's current working directory when each message is
                // written, so the file moves if that directory changes.
                string szPath = System.IO.Path.Combine(Environment.CurrentDirectory, "configload_errors.log");
                // Locking on the type serializes appends from different threads in this process,
                // so lines do not interleave.
                lock (typeof(CDebugHelper))
                {
                    // Each line holds a local timestamp to the second, a tab, then the message.
                    File.AppendAllText(szPath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\t" + szMsg + Environment.NewLine);
                }
            }
            catch
            {
                // ignore errors writing to log file (e.g. disk full, permission)
            }
        }
        #endregion

    }
    #endregion
}
