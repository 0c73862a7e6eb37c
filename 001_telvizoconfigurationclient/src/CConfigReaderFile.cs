/*
 * Reads and writes the ".cfg" line format that CConfigReaderFactory picks for non-YAML files.
 * ReadItems turns a file into a tree of CfgItem settings and blocks. LoadConfigurationFile walks
 * that tree, following IncludeConfig lines recursively, and hands each block to a loader that
 * looks up its definition class and fills entries through LoadSettingItems, FindSetting and
 * SetConfigFromFile. Anything unknown is collected in m_aSkippedItems, which is cleared at the
 * start of each load and shown once at its end. Saving runs the other way: the data files are
 * written first, then AppendSettings, AppendRuleSet and AppendFilter build the text, using Escape
 * so that Unescape reads it back the same.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Resources;
using System.Text;

namespace telvizo.configuration.client
{
    /// <summary>
    /// Loads and saves the ".cfg" configuration file: a line format of "#" comment lines (the
    /// version header), "IncludeConfig=&lt;file or pattern&gt;" lines, "name=value" settings and
    /// nested blocks "BeginGeneral &lt;name&gt;", "BeginService &lt;type&gt; &lt;name&gt;",
    /// "BeginMulti &lt;multi setting&gt;:&lt;instance&gt;", "BeginRuleSet &lt;name&gt;",
    /// "BeginRule &lt;name&gt;", "BeginAction &lt;type&gt; &lt;name&gt;" and "BeginFilter", each
    /// closed by "End&lt;block&gt;". Values and names stand as written (e.g. C:\temp); those with
    /// line breaks or edge blanks are in double quotes with \-escapes. Booleans are "on"/"off".
    /// The data values of a service go to "&lt;szMyGuid&gt;.dat" in the data directory, in the
    /// same format. Unknown items are skipped, recorded and warned about.
    /// </summary>
    public class CConfigReaderFile : CConfigReader
    {
        /// <summary>
        /// Include nesting is counted from 0 for the main file, so the check in
        /// LoadConfigurationFile allows files down to depth 10 and throws at depth 11.
        /// </summary>
        private const int MaxConfigFileDepth = 10;
        private const string DataFileExtension = ".dat";

        /// <summary>
        /// Controls which parts are written on save (as in the YAML reader).
        /// </summary>
        public ConfigExportScope ExportScope { get; set; } = ConfigExportScope.Full;

        /// <summary>
        /// Kept as given; the load uses its directory as the base for relative IncludeConfig paths,
        /// and the save writes the backup and the split files beside it.
        /// </summary>
        private readonly string m_szConfigFile;
        /// <summary>
        /// Already normalized and made absolute relative to the configuration file by the
        /// constructor, so data files do not depend on the process's current directory.
        /// </summary>
        private readonly string m_szDataDirectory;
        /// <summary>
        /// Filled by RecordSkippedConfigItem during a load and cleared at its start, so the warning
        /// lists only the items of the last load.
        /// </summary>
        private readonly List<string> m_aSkippedItems = new List<string>();

        /// <summary>
        /// A line of the file: a "name=value" setting, or a block with its own items.
        /// </summary>
        private class CfgItem
        {
            /// <summary>
            /// For "BeginService 5 Mail" this is "Service"; for "Port=25" it is "Port" with the
            /// surrounding blanks trimmed.
            /// </summary>
            public string szKey;            // setting name, or the block's keyword without "Begin"
            /// <summary>
            /// Unescaped but not trimmed, so trailing blanks of an unquoted value are kept.
            /// </summary>
            public string szValue;          // setting value, or the rest of the Begin line
            /// <summary>
            /// The loaders test this for null to tell a setting line from a block.
            /// </summary>
            public List<CfgItem> aItems;    // null for a setting
            /// <summary>
            /// One-based file line number, used only in the texts of skipped items and errors.
            /// </summary>
            public int iLine;
        }

        public CConfigReaderFile(string szConfigFile, string szDataDirectory, CConfiguration myConfiguration)
        {
            // The path is stored as given; LoadConfiguration takes Path.GetDirectoryName of it as
            // the base for relative includes.
            m_szConfigFile = szConfigFile;
            // Normalizing first turns an empty value into "." and converts backslashes on
            // non-Windows systems, so the rooted test below sees the form of this machine.
            m_szDataDirectory = NormalizeDataDirectory(szDataDirectory);
            // A relative data directory (".\" when the caller found no directory in the name) is
            // taken relative to the configuration file.
            if (!Path.IsPathRooted(m_szDataDirectory) && !string.IsNullOrEmpty(szConfigFile))
                m_szDataDirectory = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(szConfigFile)), m_szDataDirectory);
            // The base class needs the configuration for ServicesTypes, ActionTypes and every
            // loader.
            SetConfigurationReference(myConfiguration);
        }

        /// <summary>
        /// Turns the Windows style data directory of the callers (e.g. ".\\" or "D:\\data\\") into
        /// this machine's form; an empty one is the current directory.
        /// </summary>
        public static string NormalizeDataDirectory(string szDataDirectory)
        {
            // Null, empty and all-blank input all give ".", which the constructor then resolves
            // against the configuration file's directory.
            if (string.IsNullOrEmpty(szDataDirectory) || szDataDirectory.Trim().Length == 0)
                return ".";
            // Surrounding blanks are dropped before separators are converted, so " .\\data "
            // becomes ".\\data" on Windows.
            szDataDirectory = szDataDirectory.Trim();
            // On Windows the text is kept as is; elsewhere ".\\data\\" becomes "./data/".
            if (Path.DirectorySeparatorChar != '\\')
                szDataDirectory = szDataDirectory.Replace('\\', Path.DirectorySeparatorChar);
            return szDataDirectory;
        }

        #region Unknown items
        /// <summary>
        /// Called at the start of LoadConfiguration so that each load's warning lists only its own
        /// items.
        /// </summary>
        public void ResetSkippedUnknownConfigItems()
        {
            m_aSkippedItems.Clear();
        }

        public void RecordSkippedConfigItem(string szKind, string szName, string szDetail)
        {
            // The text has the form kind 'name' (detail), for example: Setting 'Foo'
            // (main.cfg:12); the detail is left out when empty.
            string szItem = szKind + " '" + szName + "'" + (string.IsNullOrEmpty(szDetail) ? "" : " (" + szDetail + ")");
            m_aSkippedItems.Add(szItem);
            // Each skipped item is also sent to the debug output at once, even when no window will
            // show the summary.
            CDebugHelper.DebugOutput("Skipped unknown configuration item: " + szItem, "CConfigReaderFile", "Warning");
        }

        /// <summary>
        /// Shows one warning listing the skipped items of the last load, when a window is open.
        /// </summary>
        public void ShowUnknownConfigItemsWarningIfNeeded()
        {
            // Without a main or splash window there is nowhere to show the dialog, so the items
            // then reach only the debug output.
            if (m_aSkippedItems.Count == 0 || (Globals.myMainForm == null && Globals.mySplashForm == null))
                return;

            StringBuilder sb = new StringBuilder();
            sb.Append(CLanguage.GetStringFromRessource("szUnknownConfigItemsText", "The following configuration items are unknown to this version and were skipped:", Globals.myMainFormRessources));
            sb.Append("\r\n");
            // At most 20 items are listed; with 23 items the dialog shows the first 20 and then a
            // line "... (3)".
            for (int i = 0; i < m_aSkippedItems.Count && i < 20; i++)
                sb.Append("\r\n").Append(m_aSkippedItems[i]);
            if (m_aSkippedItems.Count > 20)
                sb.Append("\r\n... (" + (m_aSkippedItems.Count - 20).ToString() + ")");

            // Shown once per load, from the finally block of LoadConfiguration.
            CMisc.ShowWarnDialog(CLanguage.GetStringFromRessource("szUnknownConfigItems", "Unknown configuration items", Globals.myMainFormRessources), sb.ToString());
        }
        #endregion

        #region Load
        /// <summary>
        /// Fills the live lists of the configuration; a failure is reported and turned into false
        /// rather than thrown on.
        /// </summary>
        public override bool LoadConfiguration()
        {
            bool bRetVal = true;
            try
            {
                // The skipped list is cleared before the load flag is lowered, so the warning in
                // the finally block covers only this load.
                ResetSkippedUnknownConfigItems();
                StartConfigurationLoad();
                // The main file is loaded at depth 0, with its own directory as the base for
                // relative includes.
                LoadConfigurationFile(Path.GetDirectoryName(m_szConfigFile), m_szConfigFile,
                    m_myConfiguration.GetConfigsRuleSets(), m_myConfiguration.GetConfigsServices(), m_myConfiguration.GetConfigsGeneral());
            }
            catch (Exception ex)
            {
                // The dialog is shown only with a main window; during startup the exception
                // reaches only the debug output.
                if (Globals.myMainForm != null)
                {
                    CMisc.ShowErrorDialog(
                        CLanguage.GetStringFromRessource("szErrorLoadingConfiguration", "szErrorLoadingConfiguration", (ResourceManager)Globals.myMainFormRessources),
                        CLanguage.GetStringFromRessource("szErrorLoadingConfigurationText", "szErrorLoadingConfigurationText", (ResourceManager)Globals.myMainFormRessources) + ex.ToString(),
                        null);
                }
                CDebugHelper.DebugOutput(ex);
                bRetVal = false;
            }
            finally
            {
                // The finally block runs after a failure too, so missing general entries are still
                // added, any skipped items are still shown, and Globals.bConfigurationLoaded is
                // set back to true whether or not the load succeeded.
                m_myConfiguration.EnsureMissingGeneralEntries();
                ShowUnknownConfigItemsWarningIfNeeded();
                EndConfigurationLoad();
            }
            return bRetVal;
        }

        /// <summary>
        /// Loads a configuration file, and the files it includes, into the given lists. General
        /// sections are merged by name into aConfigGeneral; the globals of License and Debug are
        /// only set when that is the live general list.
        /// </summary>
        public void LoadConfigurationFile(string szConfigPath, string szMyConfigFile, ArrayList aConfigRuleSets, ArrayList aConfigServices, ArrayList aConfigGeneral, int iDepth = 0)
        {
            // This limit also stops a file that includes itself, directly or through others, after
            // 11 levels.
            if (iDepth > MaxConfigFileDepth)
                throw new Exception(szMyConfigFile + ": include configuration depth exceeds maximum of " + MaxConfigFileDepth.ToString() + ".");

            // ReadItems reads the whole file and checks that its Begin and End lines pair up
            // before anything is applied, so a malformed file adds nothing from itself.
            foreach (CfgItem item in ReadItems(szMyConfigFile))
            {
                // IncludeConfig is matched without regard to case, unlike the block keywords.
                if (item.aItems == null && item.szKey.Equals("IncludeConfig", StringComparison.OrdinalIgnoreCase))
                {
                    // Each included file resolves its own includes against its own directory, and
                    // loads into the same lists at the point of the include line, so the file
                    // order is kept.
                    foreach (string szIncluded in ExpandIncludeMatches(szConfigPath, item.szValue))
                        LoadConfigurationFile(Path.GetDirectoryName(szIncluded), szIncluded, aConfigRuleSets, aConfigServices, aConfigGeneral, iDepth + 1);
                }
                else if (item.aItems != null && item.szKey == "General")
                    LoadGeneralBlock(item, aConfigGeneral, szMyConfigFile);
                else if (item.aItems != null && item.szKey == "Service")
                    LoadServiceBlock(item, aConfigServices, szMyConfigFile);
                else if (item.aItems != null && item.szKey == "RuleSet")
                    LoadRuleSetBlock(item, aConfigRuleSets, szMyConfigFile);
                else
                    RecordUnknownItem(item, szMyConfigFile);
            }
        }

        /// <summary>
        /// Gives the files an IncludeConfig value names, relative to the including file's
        /// directory; wildcards are looked at only in the file-name part.
        /// </summary>
        private static IEnumerable<string> ExpandIncludeMatches(string szConfigPath, string szPattern)
        {
            // The include value is normalized like a data directory, so backslash paths written on
            // Windows still resolve on other systems.
            szPattern = NormalizeDataDirectory(szPattern);
            string szFullPattern = Path.IsPathRooted(szPattern) ? szPattern : Path.Combine(string.IsNullOrEmpty(szConfigPath) ? "." : szConfigPath, szPattern);
            string szFileName = Path.GetFileName(szFullPattern);
            // Without "*" or "?" a single named file is used, and a file that does not exist is
            // passed over without any error or record.
            if (szFileName.IndexOf('*') < 0 && szFileName.IndexOf('?') < 0)
            {
                if (File.Exists(szFullPattern))
                    yield return szFullPattern;
                yield break;
            }

            string szDirectory = Path.GetDirectoryName(szFullPattern);
            // Directory.GetFiles applies the wildcard, and it throws when the directory itself
            // does not exist, which aborts the load.
            string[] aFiles = Directory.GetFiles(string.IsNullOrEmpty(szDirectory) ? "." : szDirectory, szFileName);
            // Sorting by ordinal makes "x_service1.cfg" to "x_service9.cfg" load in a fixed order
            // whatever the file system returns; note that "x_service10.cfg" sorts before
            // "x_service2.cfg".
            Array.Sort(aFiles, StringComparer.Ordinal);
            foreach (string szFile in aFiles)
                yield return szFile;
        }

        private void RecordUnknownItem(CfgItem item, string szFile)
        {
            // A block is shown with its Begin line, e.g. Block 'BeginFoo bar' (main.cfg:7); a
            // plain line is shown by its key alone.
            RecordSkippedConfigItem(item.aItems != null ? "Block" : "Line", item.aItems != null ? "Begin" + item.szKey + " " + item.szValue : item.szKey, Path.GetFileName(szFile) + ":" + item.iLine.ToString());
        }

        /// <summary>
        /// General sections merge by definition rather than adding entries, so the same section in
        /// several included files ends with the values read last.
        /// </summary>
        private void LoadGeneralBlock(CfgItem block, ArrayList aConfigGeneral, string szFile)
        {
            string szName = block.szValue;
            // The name after BeginGeneral picks the definition "<General type text>.<name>"; a
            // name with no definition is recorded and its whole block skipped.
            CConfigClass myGeneralClass = (CConfigClass)m_myConfiguration.GetConfigDefs()[CConfiguration.ConfigTypeText[(int)ConfigType.General] + "." + szName];
            if (myGeneralClass == null)
            {
                RecordSkippedConfigItem("General", szName, Path.GetFileName(szFile) + ":" + block.iLine.ToString());
                return;
            }

            CConfigEntry myEntry = null;
            // The loop does not stop at the first match, so if the list holds several entries of
            // this class the last one is filled.
            foreach (CConfigEntry myGeneral in aConfigGeneral)
            {
                if (myGeneral.GetConfigClass().GetConfigID() == myGeneralClass.GetConfigID())
                    myEntry = myGeneral;
            }
            if (myEntry == null)
            {
                // A section not yet in the list gets a new entry carrying the class's settings.
                myEntry = new CConfigEntry(myGeneralClass, myGeneralClass.GetConfigSettings());
                aConfigGeneral.Add(myEntry);
            }

            // Only non-data settings are taken here; general sections have no data file.
            LoadSettingItems(block.aItems, myEntry, myGeneralClass.GetConfigSettings(), false, szFile);

            // Compared by reference: a caller that loads into lists of its own does not change the
            // License and Debug globals.
            if (aConfigGeneral == m_myConfiguration.GetConfigsGeneral())
            {
                if (szName == "License")
                    m_myConfiguration.SetLicenseVariables(myEntry);
                else if (szName == "Debug")
                    m_myConfiguration.SetDebugVariables(myEntry);
            }
        }

        private void LoadServiceBlock(CfgItem block, ArrayList aConfigServices, string szFile)
        {
            string szName;
            // The Begin line holds the numeric service type and the display name, mapped through
            // ServicesTypes (nISType default value to definition name).
            CConfigClass myServiceClass = GetTypedClass(block, ServicesTypes, ConfigType.Service, out szName, szFile);
            if (myServiceClass == null)
                return;

            CConfigEntry myServiceEntry = new CConfigEntry(myServiceClass, myServiceClass.GetConfigSettings());
            myServiceEntry.SetDisplayName(szName);
            LoadSettingItems(block.aItems, myServiceEntry, myServiceClass.GetConfigSettings(), false, szFile);
            // The entry is attached to the configuration after its settings are loaded and before
            // it joins the list.
            myServiceEntry.SetConfigParent(m_myConfiguration);
            aConfigServices.Add(myServiceEntry);

            // The data file is found by szMyGuid, so it can only be read once the settings of the
            // block have set that value.
            if (!string.IsNullOrEmpty(myServiceEntry.GetConfigurationValueString("szMyGuid", false)))
                LoadDataValuesFromDataFiles(myServiceEntry);
        }

        /// <summary>
        /// The class of a "&lt;type&gt; &lt;name&gt;" block (service or action); null, recorded, when
        /// the type number is unknown.
        /// </summary>
        private CConfigClass GetTypedClass(CfgItem block, Hashtable htTypes, ConfigType myConfigType, out string szName, string szFile)
        {
            // Without a blank the whole value is the type and the name stays empty; "5 My Server"
            // gives type "5" and name "My Server", since only the first blank splits.
            string szType = block.szValue;
            szName = "";
            int iSpace = block.szValue.IndexOf(' ');
            if (iSpace >= 0)
            {
                szType = block.szValue.Substring(0, iSpace);
                szName = block.szValue.Substring(iSpace + 1);
            }

            int iType;
            CConfigClass myConfigClass = null;
            // A type that is not a number, or a number that no loaded definition declares, leaves
            // the class null.
            if (int.TryParse(szType, out iType) && htTypes.Contains(iType))
                myConfigClass = (CConfigClass)m_myConfiguration.GetConfigDefs()[CConfiguration.ConfigTypeText[(int)myConfigType] + "." + (string)htTypes[iType]];
            if (myConfigClass == null)
                RecordSkippedConfigItem(block.szKey, szName, "type " + szType + ", " + Path.GetFileName(szFile) + ":" + block.iLine.ToString());
            return myConfigClass;
        }

        private void LoadRuleSetBlock(CfgItem block, ArrayList aConfigRuleSets, string szFile)
        {
            // Rule sets are never merged: each BeginRuleSet adds a new rule set, even when the
            // name repeats.
            CConfigRuleSet myRuleSet = new CConfigRuleSet(block.szValue);
            foreach (CfgItem item in block.aItems)
            {
                if (item.aItems == null && item.szKey == "Comments")
                {
                    // An empty Comments line leaves the rule set's comments as they were.
                    if (item.szValue.Length > 0)
                        myRuleSet.SetComments(item.szValue);
                }
                else if (item.aItems != null && item.szKey == "Rule")
                    LoadRuleBlock(item, myRuleSet, szFile);
                else
                    RecordUnknownItem(item, szFile);
            }
            myRuleSet.SetConfigParent(m_myConfiguration);
            aConfigRuleSets.Add(myRuleSet);
        }

        private void LoadRuleBlock(CfgItem block, CConfigRuleSet myRuleSet, string szFile)
        {
            // The rule is created and added to the rule set first; the lines below then fill it
            // in.
            CConfigRule myRule = myRuleSet.CreateAndAddRule(block.szValue);
            // Both occurrence values are kept as text until the whole block is read, since the two
            // lines may appear in any order.
            string szOccurrencesCount = null, szOccurrencesTime = null;
            int iVal;

            foreach (CfgItem item in block.aItems)
            {
                if (item.aItems != null)
                {
                    // An action whose type is unknown has already been recorded by GetTypedClass
                    // and is left out of the rule.
                    if (item.szKey == "Action")
                    {
                        CConfigEntry myAction = LoadActionBlock(item, szFile);
                        if (myAction != null)
                            myRule.AddAction(myAction);
                    }
                    else if (item.szKey == "Filter")
                        myRule.SetRootFilter(LoadFilterBlock(item, szFile));
                    else
                        RecordUnknownItem(item, szFile);
                    continue;
                }

                string szVal = item.szValue;
                switch (item.szKey)
                {
                    // For these numeric rule values a text that does not parse leaves the rule's
                    // value unchanged and is not recorded; filter numbers instead go through
                    // ParseInt, which throws.
                    case "FilterVersion": if (int.TryParse(szVal, out iVal)) myRule.SetFilterVersion(iVal); break;
                    case "ThreatNotFoundFilters": myRule.SetThreatNotFoundFilters(ParseBool(szVal)); break;
                    case "OccurrencesCount": szOccurrencesCount = szVal; break;
                    case "OccurrencesTime": szOccurrencesTime = szVal; break;
                    // The presence of the line alone enables the minimum wait time, matching the
                    // writer, which writes it only when enabled.
                    case "MinimumWaitTime":
                        if (int.TryParse(szVal, out iVal))
                        {
                            myRule.SetMinimumWaitTimeEnabled(true);
                            myRule.SetMinimumWaitTime(iVal);
                        }
                        break;
                    case "GlobalCondProperty": myRule.SetGlobalCondPropertyEnabled(ParseBool(szVal)); break;
                    case "GlobalCondPropertyString": myRule.SetGlobalCondProperty(szVal); break;
                    case "ProcessRuleMode": if (int.TryParse(szVal, out iVal)) myRule.SetProcessRuleMode(iVal); break;
                    case "ProcessRuleDate": if (int.TryParse(szVal, out iVal)) myRule.SetProcessRuleDate(iVal); break;
                    case "Comments": if (szVal.Length > 0) myRule.SetComments(szVal); break;
                    default: RecordUnknownItem(item, szFile); break;
                }
            }

            // Occurrences are on only when both values are given, as the writer does.
            if (szOccurrencesCount != null && szOccurrencesTime != null)
            {
                myRule.SetOccurrences(true);
                // Occurrences are switched on even when a value does not parse; that value is then
                // left at its default.
                if (int.TryParse(szOccurrencesCount, out iVal)) myRule.SetOccurrencesCount(iVal);
                if (int.TryParse(szOccurrencesTime, out iVal)) myRule.SetOccurrencesTime(iVal);
            }
        }

        private CConfigEntry LoadActionBlock(CfgItem block, string szFile)
        {
            string szName;
            CConfigClass myActionClass = GetTypedClass(block, ActionTypes, ConfigType.Action, out szName, szFile);
            if (myActionClass == null)
                return null;

            CConfigEntry myActionEntry = new CConfigEntry(myActionClass, myActionClass.GetConfigSettings());
            myActionEntry.SetDisplayName(szName);
            LoadSettingItems(block.aItems, myActionEntry, myActionClass.GetConfigSettings(), false, szFile);
            return myActionEntry;
        }

        /// <summary>
        /// Filters nest: each child Filter block is loaded recursively and added under its parent
        /// in file order.
        /// </summary>
        private CConfigFilter LoadFilterBlock(CfgItem block, string szFile)
        {
            CConfigFilter myFilter = new CConfigFilter();
            foreach (CfgItem item in block.aItems)
            {
                if (item.aItems != null)
                {
                    if (item.szKey == "Filter")
                        myFilter.AddChildFilter(LoadFilterBlock(item, szFile));
                    else
                        RecordUnknownItem(item, szFile);
                    continue;
                }

                string value = item.szValue;
                switch (item.szKey)
                {
                    case "szComments": myFilter.SetComments(value); break;
                    case "PropertyName": myFilter.SetPropertyName(value); break;
                    case "PropertyValue": myFilter.SetPropertyValue(value); break;
                    // The operation, property type, value type and compare operation are stored as
                    // text and handed to CConfigFilter, which converts them.
                    case "nOperationType": myFilter.SetOperationTypeAsText(value); break;
                    case "PropertyType": myFilter.SetPropertyTypeAsText(value); break;
                    case "PropertyValueType": myFilter.SetPropertyValueTypeAsText(value); break;
                    case "CompareOperation": myFilter.SetCompareOperationAsText(value); break;
                    // ParseInt throws, so one non-numeric range or option value aborts the whole
                    // load through the catch of LoadConfiguration.
                    case "nRangeStart": myFilter.SetRangeStart(ParseInt(value, item, szFile)); break;
                    case "nRangeEnd": myFilter.SetRangeEnd(ParseInt(value, item, szFile)); break;
                    case "nOptionalValue": myFilter.SetOptionalValue(ParseInt(value, item, szFile)); break;
                    case "nSaveIntoProperty": myFilter.SetSaveIntoProperty(ParseInt(value, item, szFile)); break;
                    case "szSaveIntoPropertyName": myFilter.SetSaveIntoPropertyName(value); break;
                    default: RecordUnknownItem(item, szFile); break;
                }
            }
            return myFilter;
        }

        private static bool ParseBool(string szValue)
        {
            string szBool = (szValue ?? "").Trim().ToLowerInvariant();
            // Accepts the same true words as a bool setting in SetConfigFromFile; any other text,
            // including an empty one, counts as false.
            return szBool == "on" || szBool == "true" || szBool == "yes" || szBool == "1";
        }

        private static int ParseInt(string szValue, CfgItem item, string szFile)
        {
            int iValue;
            if (!int.TryParse(szValue, out iValue))
                throw new Exception(szFile + ":" + item.iLine.ToString() + ": '" + item.szKey + "' is not a number: " + szValue);
            return iValue;
        }

        /// <summary>
        /// Applies "name=value" lines and "BeginMulti" blocks to an entry. bDataValues: only data
        /// settings are taken (a data file), else only the other settings.
        /// </summary>
        private void LoadSettingItems(List<CfgItem> aItems, CConfigEntry myConfigEntry, Hashtable htSettings, bool bDataValues, string szFile)
        {
            // Used for both the configuration file and the data file; bDataValues decides which
            // half of the settings each may set.
            foreach (CfgItem item in aItems)
            {
                if (item.aItems != null)
                {
                    if (item.szKey == "Multi")
                        LoadMultiBlock(item, myConfigEntry, htSettings, bDataValues, szFile);
                    else
                        RecordUnknownItem(item, szFile);
                    continue;
                }

                CConfigSetting mySetting;
                // A data setting found in the configuration file, or a non-data setting found in a
                // data file, is recorded as skipped rather than applied.
                if (!FindSetting(htSettings, item.szKey, out mySetting) || mySetting.GetIsDataSetting() != bDataValues)
                {
                    RecordSkippedConfigItem("Setting", item.szKey, Path.GetFileName(szFile) + ":" + item.iLine.ToString());
                    continue;
                }
                // The key from the file is the stored ID, so a group member is saved as e.g.
                // "Host2" while its setting is "Host"; values that do not parse are logged and
                // keep the default, not thrown on.
                SetConfigFromFile(myConfigEntry, mySetting, item.szKey, item.szValue, true, false);
            }
        }

        /// <summary>
        /// Finds the setting of a name: a setting of the table, or a member of a group numbered
        /// from 1 (e.g. "Host2" for the group member "Host").
        /// </summary>
        private static bool FindSetting(Hashtable htSettings, string szName, out CConfigSetting mySetting)
        {
            // A direct match is only accepted for settings that carry a value of their own; a
            // group, multi or enum named directly returns false.
            mySetting = (CConfigSetting)htSettings[szName];
            if (mySetting != null)
                return mySetting.GetConfigSettingType() != CConfigSetting.CONFIGSETTINGTYPE_GROUP
                    && mySetting.GetConfigSettingType() != CConfigSetting.CONFIGSETTINGTYPE_MULTI
                    && mySetting.GetConfigSettingType() != CConfigSetting.CONFIGSETTINGTYPE_ENUM;

            // Otherwise every group's members are tried as prefixes of the name.
            foreach (DictionaryEntry de in htSettings)
            {
                CConfigSettingGroup myGroup = de.Value as CConfigSettingGroup;
                if (myGroup == null)
                    continue;
                foreach (DictionaryEntry deMember in myGroup.GetConfigSettings())
                {
                    string szMember = ((CConfigSetting)deMember.Value).GetConfigSettingName();
                    int iIndex;
                    // The suffix must be a positive number written without extra signs or leading
                    // zeros: "Host2" matches member "Host" with index 2, while "Host", "Host0",
                    // "Host02" and "Host+2" do not.
                    if (szName.Length > szMember.Length && szName.StartsWith(szMember)
                        && int.TryParse(szName.Substring(szMember.Length), out iIndex) && iIndex > 0
                        && iIndex.ToString() == szName.Substring(szMember.Length))
                    {
                        mySetting = (CConfigSetting)deMember.Value;
                        return true;
                    }
                }
            }
            // Names matching neither way are recorded as skipped by the caller.
            return false;
        }

        private void LoadMultiBlock(CfgItem block, CConfigEntry myConfigEntry, Hashtable htSettings, bool bDataValues, string szFile)
        {
            // The Begin value has the form "<multi setting>:<instance>"; without a colon, or with
            // it first, there is no setting name and the block is recorded.
            int iColon = block.szValue.IndexOf(':');
            CConfigSettingMulti myMulti = iColon > 0 ? htSettings[block.szValue.Substring(0, iColon)] as CConfigSettingMulti : null;
            if (myMulti == null)
            {
                RecordUnknownItem(block, szFile);
                return;
            }

            // Only the first colon splits, so an instance name may itself contain colons.
            string szInstance = block.szValue.Substring(iColon + 1);
            // The full "<setting>:<instance>" text is the value key; reusing an existing entry
            // lets a data file fill the same instance the configuration file created.
            CConfigEntry myMultiEntry = myConfigEntry.GetConfigurationValues()[block.szValue] as CConfigEntry;
            if (myMultiEntry == null)
            {
                myMultiEntry = new CConfigEntry(myConfigEntry.GetConfigClass(), myMulti.GetConfigSettings());
                myConfigEntry.SetConfigurationValue(block.szValue, myMultiEntry, true);
            }
            // The display name is the instance part, e.g. "Application" for
            // "szChannels:Application".
            myMultiEntry.SetDisplayName(szInstance);
            // Data or non-data filtering is passed down, so the settings inside follow the same
            // rule as the parent.
            LoadSettingItems(block.aItems, myMultiEntry, myMulti.GetConfigSettings(), bDataValues, szFile);
        }

        /// <summary>
        /// Sets a setting from its text: numbers that don't parse keep the default (or throw with
        /// bThrowOnError), booleans are "on"/"off" (also true/false, yes/no, 1/0), an empty string
        /// keeps the default unless the setting allows it.
        /// </summary>
        public void SetConfigFromFile(CConfigEntry myConfigEntry, CConfigSetting mySetting, string szID, string szValue, bool bCreateIfMissing, bool bThrowOnError)
        {
            // A null text is treated as empty, so for a string setting it is only stored when
            // empty strings are allowed.
            if (szValue == null)
                szValue = "";

            switch (mySetting.GetConfigSettingType())
            {
                case CConfigSetting.CONFIGSETTINGTYPE_STRING:
                    CConfigSettingString myStringSetting = (CConfigSettingString)mySetting;
                    // An empty text leaves the setting at its default unless the setting allows
                    // empty strings.
                    if (szValue.Length > 0 || myStringSetting.GetAllowEmptyString())
                        myConfigEntry.SetConfigurationValue(szID, szValue, bCreateIfMissing);
                    break;

                case CConfigSetting.CONFIGSETTINGTYPE_COMMENT:
                case CConfigSetting.CONFIGSETTINGTYPE_BUTTON:
                    // Comment and button settings store the text as is, empty or not.
                    myConfigEntry.SetConfigurationValue(szID, szValue, bCreateIfMissing);
                    break;

                case CConfigSetting.CONFIGSETTINGTYPE_INT:
                case CConfigSetting.CONFIGSETTINGTYPE_PORT:
                    int iValue;
                    // Blanks around the number are trimmed before parsing; " 25 " gives 25, "25x"
                    // keeps the default.
                    if (int.TryParse(szValue.Trim(), out iValue))
                        myConfigEntry.SetConfigurationValue(szID, iValue, bCreateIfMissing);
                    else
                        InvalidValue(szID, szValue, bThrowOnError);
                    break;

                case CConfigSetting.CONFIGSETTINGTYPE_INT64:
                    Int64 iValue64;
                    if (Int64.TryParse(szValue.Trim(), out iValue64))
                        myConfigEntry.SetConfigurationValue(szID, iValue64, bCreateIfMissing);
                    else
                        InvalidValue(szID, szValue, bThrowOnError);
                    break;

                case CConfigSetting.CONFIGSETTINGTYPE_BOOL:
                    // Case and surrounding blanks are ignored: " On " and "YES" both read as true,
                    // "maybe" keeps the default.
                    string szBool = szValue.Trim().ToLowerInvariant();
                    if (szBool == "on" || szBool == "true" || szBool == "yes" || szBool == "1")
                        myConfigEntry.SetConfigurationValue(szID, true, bCreateIfMissing);
                    else if (szBool == "off" || szBool == "false" || szBool == "no" || szBool == "0")
                        myConfigEntry.SetConfigurationValue(szID, false, bCreateIfMissing);
                    else
                        InvalidValue(szID, szValue, bThrowOnError);
                    break;

                default:
                    // Groups, multis and enums hold no value of their own.
                    InvalidValue(szID, szValue, bThrowOnError);
                    break;
            }
        }

        private static void InvalidValue(string szID, string szValue, bool bThrowOnError)
        {
            // The text says the default was kept, which is what the callers get when the value is
            // not stored.
            string szMessage = "Invalid value '" + szValue + "' for setting " + szID + ", default kept.";
            // LoadSettingItems passes false, so during a file load an invalid value is only
            // logged.
            if (bThrowOnError)
                throw new Exception(szMessage);
            CDebugHelper.DebugOutput(szMessage, "SetConfigFromFile", "Warning");
        }

        /// <summary>
        /// Reads a file into its items; "Begin..."/"End..." lines must pair up.
        /// </summary>
        private static List<CfgItem> ReadItems(string szFile)
        {
            // The whole file is read as UTF-8 and parsed before any value is applied.
            string[] aLines = File.ReadAllLines(szFile, Encoding.UTF8);
            List<CfgItem> aRoot = new List<CfgItem>();
            Stack<CfgItem> stBlocks = new Stack<CfgItem>();
            List<CfgItem> aCurrent = aRoot;

            for (int i = 0; i < aLines.Length; i++)
            {
                // Only leading blanks and tabs are removed, so indentation is free while trailing
                // blanks of a value remain.
                string szLine = aLines[i].TrimStart(' ', '\t');
                // Lines starting with "#" (such as the header AppendHeader writes) or ";" are
                // comments, as are blank lines.
                if (szLine.Length == 0 || szLine.StartsWith("#") || szLine.StartsWith(";"))
                    continue;

                int iEquals = szLine.IndexOf('=');
                int iSpace = szLine.IndexOf(' ');
                string szWord = iSpace < 0 ? szLine : szLine.Substring(0, iSpace);

                // A word that starts with "Begin" opens a block only when no "=" comes before its
                // first blank: "BeginService 5 A=B" opens a Service block with value "5 A=B",
                // while "BeginX=1" is a setting named "BeginX".
                if (szWord.StartsWith("Begin") && szWord.Length > 5 && (iEquals < 0 || (iSpace >= 0 && iSpace < iEquals)))
                {
                    CfgItem block = new CfgItem { szKey = szWord.Substring(5), szValue = iSpace < 0 ? "" : Unescape(szLine.Substring(iSpace + 1)), aItems = new List<CfgItem>(), iLine = i + 1 };
                    aCurrent.Add(block);
                    stBlocks.Push(block);
                    // New items now go into this block until its End line.
                    aCurrent = block.aItems;
                }
                else if (szWord.StartsWith("End") && szWord.Length > 3 && iEquals < 0)
                {
                    // An End line must close the innermost open block: "EndRule" while a Filter is
                    // open throws with the file and line.
                    if (stBlocks.Count == 0 || stBlocks.Peek().szKey != szWord.Substring(3))
                        throw new Exception(szFile + ":" + (i + 1).ToString() + ": '" + szWord + "' without a matching Begin" + szWord.Substring(3));
                    stBlocks.Pop();
                    // Closing returns to the enclosing block, or to the top level when none is
                    // open.
                    aCurrent = stBlocks.Count > 0 ? stBlocks.Peek().aItems : aRoot;
                }
                else if (iEquals > 0)
                    aCurrent.Add(new CfgItem { szKey = szLine.Substring(0, iEquals).Trim(), szValue = Unescape(szLine.Substring(iEquals + 1)), iLine = i + 1 });
                else
                    aCurrent.Add(new CfgItem { szKey = szLine.Trim(), szValue = "", iLine = i + 1 });
            }

            // An unclosed block is reported at the line of the innermost block still open.
            if (stBlocks.Count > 0)
                throw new Exception(szFile + ":" + stBlocks.Peek().iLine.ToString() + ": Begin" + stBlocks.Peek().szKey + " without End" + stBlocks.Peek().szKey);
            return aRoot;
        }

        /// <summary>
        /// A value is taken as written, unless it is in double quotes: then \\, \", \n, \r and
        /// \t inside stand for the characters.
        /// </summary>
        private static string Unescape(string szValue)
        {
            // An unquoted value, or one with a quote at only one end, is returned unchanged, so
            // C:\temp keeps its backslash.
            if (szValue.Length < 2 || szValue[0] != '"' || szValue[szValue.Length - 1] != '"')
                return szValue;
            StringBuilder sb = new StringBuilder();
            for (int i = 1; i < szValue.Length - 1; i++)
            {
                char c = szValue[i];
                // A backslash just before the closing quote has no character to escape and is kept
                // as written.
                if (c == '\\' && i + 1 < szValue.Length - 1)
                {
                    char e = szValue[++i];
                    // Known escapes give line feed, carriage return and tab; any other escaped
                    // character stands for itself, so \\ gives \ and \" gives ".
                    sb.Append(e == 'n' ? '\n' : e == 'r' ? '\r' : e == 't' ? '\t' : e);
                }
                else
                    sb.Append(c);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Quotes the values that would not read back as written: line breaks, a leading quote,
        /// leading or trailing blanks.
        /// </summary>
        private static string Escape(string szValue)
        {
            szValue = szValue ?? "";
            // A value is written as is unless it has a line break, starts with a quote, or has
            // leading or trailing white space, since Trim also removes tabs.
            if (szValue.IndexOfAny(new char[] { '\n', '\r' }) < 0 && !szValue.StartsWith("\"") && szValue.Trim() == szValue)
                return szValue;
            // Backslashes are doubled first so the escapes added after them are not doubled again;
            // " a" becomes "\" a\"", which Unescape turns back into " a".
            return "\"" + szValue.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n").Replace("\r", "\\r").Replace("\t", "\\t") + "\"";
        }
        #endregion

        #region Data files
        /// <summary>
        /// Data files are named by the service's szMyGuid in the data directory, so renaming the
        /// service keeps its file.
        /// </summary>
        private string GetDataFileName(CConfigEntry myServiceEntry)
        {
            string szGuid = myServiceEntry.GetConfigurationValueString("szMyGuid", false);
            // A service without szMyGuid has no data file; both the load and the save then do
            // nothing.
            if (string.IsNullOrEmpty(szGuid))
                return null;
            return Path.Combine(m_szDataDirectory, szGuid + DataFileExtension);
        }

        public override bool LoadServiceDataValues(CConfigEntry myServiceEntry)
        {
            try
            {
                // Exceptions, such as a malformed data file, are logged and give false instead of
                // reaching the caller.
                LoadDataValuesFromDataFiles(myServiceEntry);
                return true;
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
                return false;
            }
        }

        /// <summary>
        /// Reads the service's data file, if there is one, into its data settings.
        /// </summary>
        public void LoadDataValuesFromDataFiles(CConfigEntry myServiceEntry)
        {
            string szDataFile = GetDataFileName(myServiceEntry);
            // A missing data file is not an error: the data settings keep their defaults.
            if (szDataFile == null || !File.Exists(szDataFile))
                return;

            // The service's class settings are used with bDataValues true, so only data settings
            // (also inside multi instances) are taken from the file.
            LoadSettingItems(ReadItems(szDataFile), myServiceEntry, myServiceEntry.GetConfigClass().GetConfigSettings(), true, szDataFile);
            // Reading the file sets values, so the changed flag is cleared afterwards to mark the
            // entry as matching the file.
            myServiceEntry.SetDataValuesChanged(false);
        }

        /// <summary>
        /// Writes the data settings of a service (and of its multi instances) into its data file.
        /// A service without szMyGuid or without data settings gets none.
        /// </summary>
        public void SaveDataValuesIntoDataFiles(CConfigEntry myServiceEntry)
        {
            string szDataFile = GetDataFileName(myServiceEntry);
            if (szDataFile == null)
                return;

            StringBuilder sb = new StringBuilder();
            // The settings are built in memory first; when there is nothing to write, the method
            // returns without creating or touching the file.
            if (!AppendSettings(sb, myServiceEntry, myServiceEntry.GetConfigClass().GetConfigSettings(), true, ""))
                return;

            // The data directory is created when missing, and nothing happens if it exists.
            Directory.CreateDirectory(m_szDataDirectory);
            StringBuilder sbFile = new StringBuilder();
            AppendHeader(sbFile);
            sbFile.Append(sb.ToString());
            // UTF-8 without a byte order mark, the same as the configuration file.
            File.WriteAllText(szDataFile, sbFile.ToString(), new UTF8Encoding(false));
            myServiceEntry.SetDataValuesChanged(false);
        }
        #endregion

        #region Save
        public string[] GetVersionHeaderComments()
        {
            // Written as "#" lines, which ReadItems skips, so changing these texts does not affect
            // loading.
            return new string[] {
                Globals.szAppName + " configuration",
                "Version: " + typeof(CConfigReaderFile).Assembly.GetName().Version.ToString(),
                "Saved: " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
            };
        }

        private void AppendHeader(StringBuilder sb)
        {
            foreach (string szLine in GetVersionHeaderComments())
                sb.Append("# ").Append(szLine).Append('\n');
        }

        /// <summary>
        /// Copies an existing file to "&lt;file&gt;.bak"; false when that fails.
        /// </summary>
        public bool SaveConfigurationBackupConfigFile(string szConfigFile)
        {
            try
            {
                // Copying replaces any earlier backup; with no file yet there is nothing to back
                // up and the result is true.
                if (File.Exists(szConfigFile))
                    File.Copy(szConfigFile, szConfigFile + ".bak", true);
                return true;
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
                if (Globals.myMainForm != null)
                    CMisc.ShowErrorDialog(CLanguage.GetStringFromRessource("szErrorSavingConfiguration", "szErrorSavingConfiguration", Globals.myMainFormRessources), ex.Message);
                // When the backup fails, SaveConfiguration stops before writing anything.
                return false;
            }
        }

        public override bool SaveConfiguration()
        {
            // The backup comes first, so the previous file survives even if the write below fails
            // part way.
            if (!SaveConfigurationBackupConfigFile(m_szConfigFile))
                return false;

            try
            {
                // Data files are written before the configuration file; an exception in any of
                // them leaves the configuration file unwritten and the save returns false.
                foreach (CConfigEntry myConfigEntry in m_myConfiguration.GetConfigsServices())
                    SaveDataValuesIntoDataFiles(myConfigEntry);

                StringBuilder sb = new StringBuilder();
                AppendHeader(sb);

                // FullWithoutGeneral writes no general sections at all; FullWithoutLicense leaves
                // out only the License section.
                if (ExportScope != ConfigExportScope.FullWithoutGeneral)
                {
                    foreach (CConfigEntry myGeneral in m_myConfiguration.GetConfigsGeneral())
                    {
                        // The section name is the definition ID without its type prefix, e.g.
                        // "License", as LoadGeneralBlock expects after BeginGeneral.
                        string szName = myGeneral.GetConfigClass().GetConfigID().Replace(CConfiguration.ConfigTypeText[0] + ".", "");
                        if (szName == "License" && ExportScope == ConfigExportScope.FullWithoutLicense)
                            continue;
                        sb.Append("BeginGeneral ").Append(Escape(szName)).Append('\n');
                        AppendSettings(sb, myGeneral, myGeneral.GetConfigClass().GetConfigSettings(), false, "  ");
                        sb.Append("EndGeneral\n");
                    }
                }

                // Split files are numbered from 1 separately for services and for rule sets.
                int i = 1;
                foreach (CConfigEntry myService in m_myConfiguration.GetConfigsServices())
                {
                    // The type number written on the Begin line is the class default of nISType,
                    // the same key ServicesTypes maps back to the definition on load.
                    int iServiceType = ((CConfigSettingInt)myService.GetConfigClass().GetConfigSettingByID("nISType")).GetConfigSettingDefaultValue();
                    // The type and display name are stored into the entry before its settings are
                    // written, so the written settings match the Begin line.
                    myService.SetConfigurationValue("nISType", iServiceType);
                    myService.SetConfigurationValue("szISName", myService.GetDisplayName());
                    StringBuilder sbService = new StringBuilder();
                    sbService.Append("BeginService ").Append(iServiceType).Append(' ').Append(Escape(myService.GetDisplayName())).Append('\n');
                    AppendSettings(sbService, myService, myService.GetConfigClass().GetConfigSettings(), false, "  ");
                    sbService.Append("EndService\n");
                    // The block goes either straight into the configuration text or into a split
                    // file, leaving an IncludeConfig line in its place.
                    AppendBlockOrSplitFile(sb, sbService, Properties.Settings.Default.bSplitConfigurationForServices, "service", i++);
                }

                i = 1;
                foreach (CConfigRuleSet myRuleSet in m_myConfiguration.GetConfigsRuleSets())
                {
                    StringBuilder sbRuleSet = new StringBuilder();
                    AppendRuleSet(sbRuleSet, myRuleSet);
                    AppendBlockOrSplitFile(sb, sbRuleSet, Properties.Settings.Default.bSplitConfigurationForRuleSets, "ruleset", i++);
                }

                // Written in one call after the whole text is built, UTF-8 without a byte order
                // mark.
                File.WriteAllText(m_szConfigFile, sb.ToString(), new UTF8Encoding(false));

                // The globals are refreshed only when general sections were written.
                if (ExportScope != ConfigExportScope.FullWithoutGeneral)
                    m_myConfiguration.RefreshLicenseAndDebugGlobals();
                return true;
            }
            catch (Exception e)
            {
                CDebugHelper.DebugOutput(e);
                if (Globals.myMainForm != null)
                {
                    CMisc.ShowErrorDialog(
                        CLanguage.GetStringFromRessource("szErrorSavingConfiguration", "szErrorSavingConfiguration", (ResourceManager)Globals.myMainFormRessources),
                        e.ToString(),
                        null);
                }
                return false;
            }
        }

        /// <summary>
        /// With the option "split the configuration" a service or rule set goes into a file of its
        /// own beside the configuration file ("&lt;name&gt;_service1.cfg"), which the configuration
        /// file includes in its place.
        /// </summary>
        private void AppendBlockOrSplitFile(StringBuilder sb, StringBuilder sbBlock, bool bSplit, string szKind, int iNumber)
        {
            if (!bSplit)
            {
                sb.Append(sbBlock.ToString());
                return;
            }
            // The name is made from the configuration file's base name, kind and number:
            // "main.cfg" gives "main_service1.cfg" or "main_ruleset2.cfg".
            string szSplitFile = Path.GetFileNameWithoutExtension(m_szConfigFile) + "_" + szKind + iNumber.ToString() + ".cfg";
            StringBuilder sbFile = new StringBuilder();
            AppendHeader(sbFile);
            sbFile.Append(sbBlock.ToString());
            // The split file goes into the configuration file's directory, where
            // ExpandIncludeMatches looks for the relative name on load.
            File.WriteAllText(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(m_szConfigFile)), szSplitFile), sbFile.ToString(), new UTF8Encoding(false));
            // Only the file name is written, so the configuration and its split files can be moved
            // together.
            sb.Append("IncludeConfig=").Append(szSplitFile).Append('\n');
        }

        private void AppendRuleSet(StringBuilder sb, CConfigRuleSet myRuleSet)
        {
            // Indentation is two blanks per level; the reader ignores it, and it only shows the
            // nesting.
            sb.Append("BeginRuleSet ").Append(Escape(myRuleSet.GetRuleSetName())).Append('\n');
            if (!string.IsNullOrEmpty(myRuleSet.GetComments()))
                AppendValue(sb, "  ", "Comments", myRuleSet.GetComments());

            foreach (CConfigRule myRule in myRuleSet.GetRules())
            {
                const string szIndent = "    ";
                sb.Append("  BeginRule ").Append(Escape(myRule.GetRuleName())).Append('\n');
                AppendValue(sb, szIndent, "ThreatNotFoundFilters", myRule.GetThreatNotFoundFilters() ? "on" : "off");
                AppendValue(sb, szIndent, "GlobalCondProperty", myRule.GetGlobalCondPropertyEnabled() ? "on" : "off");
                AppendValue(sb, szIndent, "GlobalCondPropertyString", myRule.GetGlobalCondProperty());
                // The filter version is written only above 1, so a rule read back without the line
                // keeps the rule's default.
                if (myRule.GetFilterVersion() > 1)
                    AppendValue(sb, szIndent, "FilterVersion", myRule.GetFilterVersion().ToString());
                // Both occurrence values are written together, because the reader enables
                // occurrences only when it sees both lines.
                if (myRule.GetOccurrences())
                {
                    AppendValue(sb, szIndent, "OccurrencesCount", myRule.GetOccurrencesCount().ToString());
                    AppendValue(sb, szIndent, "OccurrencesTime", myRule.GetOccurrencesTime().ToString());
                }
                // Written only when enabled, since the reader enables the wait time whenever the
                // line is present.
                if (myRule.GetMinimumWaitTimeEnabled())
                    AppendValue(sb, szIndent, "MinimumWaitTime", myRule.GetMinimumWaitTime().ToString());
                AppendValue(sb, szIndent, "ProcessRuleMode", myRule.GetProcessRuleMode().ToString());
                AppendValue(sb, szIndent, "ProcessRuleDate", myRule.GetProcessRuleDate().ToString());
                if (!string.IsNullOrEmpty(myRule.GetComments()))
                    AppendValue(sb, szIndent, "Comments", myRule.GetComments());

                foreach (CConfigEntry myAction in myRule.GetActions())
                {
                    // Action type numbers come from the class default of nActionType, the same key
                    // ActionTypes uses on load.
                    int iActionType = ((CConfigSettingInt)myAction.GetConfigClass().GetConfigSettingByID("nActionType")).GetConfigSettingDefaultValue();
                    sb.Append(szIndent).Append("BeginAction ").Append(iActionType).Append(' ').Append(Escape(myAction.GetDisplayName())).Append('\n');
                    AppendSettings(sb, myAction, myAction.GetConfigClass().GetConfigSettings(), false, szIndent + "  ");
                    sb.Append(szIndent).Append("EndAction\n");
                }

                // A rule without a root filter gets no Filter block, and the reader then leaves it
                // without one.
                if (myRule.GetRootFilter() != null)
                    AppendFilter(sb, myRule.GetRootFilter(), szIndent);
                sb.Append("  EndRule\n");
            }
            sb.Append("EndRuleSet\n");
        }

        private void AppendFilter(StringBuilder sb, CConfigFilter myFilter, string szIndent)
        {
            string szInner = szIndent + "  ";
            sb.Append(szIndent).Append("BeginFilter\n");
            // The four text fields are always written, while the optional texts and a range start
            // or end of 0 are left out, and the reader keeps their defaults.
            AppendValue(sb, szInner, "nOperationType", myFilter.GetOperationTypeAsText());
            AppendValue(sb, szInner, "PropertyType", myFilter.GetPropertyTypeAsText());
            AppendValue(sb, szInner, "PropertyValueType", myFilter.GetPropertyValueTypeAsText());
            AppendValue(sb, szInner, "CompareOperation", myFilter.GetCompareOperationAsText());
            AppendValue(sb, szInner, "nOptionalValue", myFilter.GetOptionalValue().ToString());
            AppendValue(sb, szInner, "nSaveIntoProperty", myFilter.GetSaveIntoProperty().ToString());
            if (!string.IsNullOrEmpty(myFilter.GetComments()))
                AppendValue(sb, szInner, "szComments", myFilter.GetComments());
            if (!string.IsNullOrEmpty(myFilter.GetPropertyName()))
                AppendValue(sb, szInner, "PropertyName", myFilter.GetPropertyName());
            if (!string.IsNullOrEmpty(myFilter.GetPropertyValue()))
                AppendValue(sb, szInner, "PropertyValue", myFilter.GetPropertyValue());
            if (myFilter.GetRangeStart() != 0)
                AppendValue(sb, szInner, "nRangeStart", myFilter.GetRangeStart().ToString());
            if (myFilter.GetRangeEnd() != 0)
                AppendValue(sb, szInner, "nRangeEnd", myFilter.GetRangeEnd().ToString());
            if (!string.IsNullOrEmpty(myFilter.GetSaveIntoPropertyName()))
                AppendValue(sb, szInner, "szSaveIntoPropertyName", myFilter.GetSaveIntoPropertyName());

            // Children are written recursively, two blanks deeper, after the parent's own values.
            foreach (CConfigFilter myChild in myFilter.GetChildFilterList())
                AppendFilter(sb, myChild, szInner);
            sb.Append(szIndent).Append("EndFilter\n");
        }

        private static void AppendValue(StringBuilder sb, string szIndent, string szName, string szValue)
        {
            // Every value goes through Escape, so a multi-line comment becomes one quoted line.
            sb.Append(szIndent).Append(szName).Append('=').Append(Escape(szValue)).Append('\n');
        }

        /// <summary>
        /// Writes the settings of an entry in name order: the data settings only (bDataValues) or
        /// the others; group members numbered 1..count, multi instances as "BeginMulti" blocks.
        /// Returns whether anything was written.
        /// </summary>
        private bool AppendSettings(StringBuilder sb, CConfigEntry myConfigEntry, Hashtable htSettings, bool bDataValues, string szIndent)
        {
            bool bWritten = false;
            // Settings are sorted by name (ordinal), so the same configuration always gives the
            // same file text.
            SortedList slSettings = new SortedList(StringComparer.Ordinal);
            foreach (DictionaryEntry de in htSettings)
                slSettings[((CConfigSetting)de.Value).GetConfigSettingName()] = de.Value;

            foreach (DictionaryEntry de in slSettings)
            {
                CConfigSetting mySetting = (CConfigSetting)de.Value;
                string szID = mySetting.GetConfigSettingName();
                switch (mySetting.GetConfigSettingType())
                {
                    case CConfigSetting.CONFIGSETTINGTYPE_GROUP:
                        CConfigSettingGroup myGroup = (CConfigSettingGroup)mySetting;
                        // The group's counter setting gives how many numbered copies exist; with a
                        // count of 2 and members Host and Port this writes Host1, Port1, Host2,
                        // Port2.
                        int iCount = myConfigEntry.GetConfigurationValueInt(myGroup.GetCounterSetting().GetConfigSettingName());
                        for (int i = 1; i <= iCount; i++)
                        {
                            SortedList slMembers = new SortedList(StringComparer.Ordinal);
                            foreach (DictionaryEntry deMember in myGroup.GetConfigSettings())
                                slMembers[((CConfigSetting)deMember.Value).GetConfigSettingName()] = deMember.Value;
                            foreach (DictionaryEntry deMember in slMembers)
                            {
                                CConfigSetting myMember = (CConfigSetting)deMember.Value;
                                if (myMember.GetIsDataSetting() != bDataValues)
                                    continue;
                                string szMemberID = myMember.GetConfigSettingName() + i.ToString();
                                AppendValue(sb, szIndent, szMemberID, GetSettingValueAsText(myConfigEntry, myMember, szMemberID));
                                bWritten = true;
                            }
                        }
                        break;

                    case CConfigSetting.CONFIGSETTINGTYPE_MULTI:
                        SortedList slInstances = new SortedList(StringComparer.Ordinal);
                        foreach (DictionaryEntry deValue in myConfigEntry.GetConfigurationValues())
                        {
                            // Multi instances are the entry's values whose key starts with
                            // "<setting>:" and that hold a CConfigEntry, as LoadMultiBlock stores
                            // them.
                            if (((string)deValue.Key).StartsWith(szID + ":") && deValue.Value is CConfigEntry)
                                slInstances[deValue.Key] = deValue.Value;
                        }
                        foreach (DictionaryEntry deInstance in slInstances)
                        {
                            StringBuilder sbInstance = new StringBuilder();
                            // In a data pass an instance with no data values is left out; in a
                            // configuration pass even an empty instance is written, so it still
                            // exists after a reload.
                            if (!AppendSettings(sbInstance, (CConfigEntry)deInstance.Value, ((CConfigSettingMulti)mySetting).GetConfigSettings(), bDataValues, szIndent + "  ") && bDataValues)
                                continue;
                            // The key written on the Begin line is "<setting>:<instance>", the
                            // form LoadMultiBlock splits at the first colon.
                            sb.Append(szIndent).Append("BeginMulti ").Append(Escape((string)deInstance.Key)).Append('\n');
                            sb.Append(sbInstance.ToString());
                            sb.Append(szIndent).Append("EndMulti\n");
                            bWritten = true;
                        }
                        break;

                    case CConfigSetting.CONFIGSETTINGTYPE_ENUM:
                        // Enum settings are not written at all.
                        break;

                    default:
                        // Each pass writes only its own half, data or non-data, matching the check
                        // in LoadSettingItems.
                        if (mySetting.GetIsDataSetting() != bDataValues)
                            break;
                        AppendValue(sb, szIndent, szID, GetSettingValueAsText(myConfigEntry, mySetting, szID));
                        bWritten = true;
                        break;
                }
            }
            return bWritten;
        }

        private static string GetSettingValueAsText(CConfigEntry myConfigEntry, CConfigSetting mySetting, string szID)
        {
            switch (mySetting.GetConfigSettingType())
            {
                case CConfigSetting.CONFIGSETTINGTYPE_BOOL:
                    // Booleans are written as on/off, which SetConfigFromFile reads back.
                    return myConfigEntry.GetConfigurationValueBool(szID) ? "on" : "off";
                case CConfigSetting.CONFIGSETTINGTYPE_INT:
                case CConfigSetting.CONFIGSETTINGTYPE_PORT:
                    return myConfigEntry.GetConfigurationValueInt(szID).ToString();
                case CConfigSetting.CONFIGSETTINGTYPE_INT64:
                    return myConfigEntry.GetConfigurationValueInt64(szID).ToString();
                default:
                    // Any other type is written as its string value, and a missing value as an
                    // empty string.
                    return myConfigEntry.GetConfigurationValueString(szID, false) ?? string.Empty;
            }
        }
        #endregion
    }
}
