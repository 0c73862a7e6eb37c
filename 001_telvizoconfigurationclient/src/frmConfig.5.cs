/*
 * Moves configuration values between the form's controls and the configuration entries, in both
 * directions: the Set methods fill text boxes, combo boxes and grid rows from stored values, and
 * the Get methods read the controls back, check them and write them into entries. Control kinds
 * are told apart by comparing the runtime type name as a string, so only those exact types are
 * handled and subclasses fall to the default branch. Grid-based settings store their rows either
 * as "base:key" sub-entries or as numbered values such as name1, name2, with a counter. The field
 * m_bLoaded is cleared while grids are being rebuilt and set again afterwards.
 * InitControlsByTemplate applies a "field;value" list to the controls through the same Set
 * methods.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Resources;
using System.Windows.Forms;

namespace telvizo.configuration.client
{
    /// <summary>
    /// Displays the whole configuration as WYSIWYG
    /// </summary>
    public partial class frmConfig : System.Windows.Forms.Form
    {
        /// <summary>
        /// Reads a 64-bit integer from a text box, a grid combo box cell or a grid text box cell.
        /// Text that does not parse gives 0, because Int64.TryParse sets its output to 0 on
        /// failure. The starting value of -1 is only returned for an unhandled control type. When a
        /// setting is passed, its CheckConfigValueValid is called with the parse result, the parsed
        /// number and the raw text. The method's return value is always the parsed number, whatever
        /// that call reports.
        /// </summary>
        private Int64 GetConfigValueInt64(object myControl, CConfigSettingInt64 myConfigSetting = null, CConfigEntry myConfigEntry = null)
        {
            Int64 iReturnValue = -1;

            // This matches on the exact type name, so a control derived from TextBox would go to
            // the default branch and return -1.
            switch (myControl.GetType().ToString())
            {
                case "System.Windows.Forms.TextBox":
                    TextBox myUITextBox = (TextBox)myControl;
                    bool bRes = false;
                    // For example, "12345" gives 12345 with bRes true, while "12a" gives 0 with
                    // bRes false.
                    bRes = Int64.TryParse(myUITextBox.Text, out iReturnValue);
                    if (myConfigSetting != null)
                    {
                        bRes = myConfigSetting.CheckConfigValueValid(bRes, iReturnValue, myUITextBox.Text, myUITextBox.Name, myResources, myXmlResources);
                    }

                    break;
                case "System.Windows.Forms.DataGridViewComboBoxCell":
                    System.Windows.Forms.DataGridViewComboBoxCell myUIComboBoxCell = (System.Windows.Forms.DataGridViewComboBoxCell)myControl;
                    bool bRes1 = true;
                    // A combo box cell shows a localized display string, so it is mapped back to
                    // its stored data value first. If nothing matches, the empty string comes
                    // back, TryParse fails and the result is 0.
                    string szValue = GetCellComboBoxIntDataValueByIndex(myUIComboBoxCell, myConfigSetting);

                    bRes1 = Int64.TryParse(szValue, out iReturnValue);
                    if (myConfigSetting != null)
                    {
                        // The setting's own name is passed as the name for the check, because a
                        // grid cell has no control name the way a TextBox does.
                        bRes = myConfigSetting.CheckConfigValueValid(bRes1, iReturnValue, szValue, myConfigSetting.GetConfigSettingName(), myResources, myXmlResources);
                    }
                    break;
                case "System.Windows.Forms.DataGridViewTextBoxCell":
                    System.Windows.Forms.DataGridViewTextBoxCell myUITextBoxCell = (System.Windows.Forms.DataGridViewTextBoxCell)myControl;
                    bool bRes2 = true;
                    string szCellValue = "";
                    // Value is preferred and FormattedValue is the fallback. If both are null, the
                    // cell counts as empty text, and an empty cell reads as 0.
                    if (myUITextBoxCell.Value != null)
                        szCellValue = myUITextBoxCell.Value.ToString();
                    else if (myUITextBoxCell.FormattedValue != null)
                        szCellValue = myUITextBoxCell.FormattedValue.ToString();

                    bRes2 = Int64.TryParse(szCellValue, out iReturnValue);
                    if (myConfigSetting != null)
                    {
                        bRes = myConfigSetting.CheckConfigValueValid(bRes2, iReturnValue, szCellValue, myConfigSetting.GetConfigSettingName(), myResources, myXmlResources);
                    }

                    break;
                default:
                    // An unsupported control is only logged as a warning, and the caller gets -1.
                    CDebugHelper.DebugOutput("Failed to get data from control'" + myControl.GetType().ToString() + "! UNKNOWN", "GetConfigValueINT64", "Warning");
                    break;
            }
            return iReturnValue;
        }
        /// <summary>
        /// Writes a port number into a text box as decimal text. Any other control type is ignored
        /// without a message, and exceptions are logged, not rethrown.
        /// </summary>
        private void SetConfigValuePort(System.Windows.Forms.Control myControl, int iValue, CConfigSettingPort myConfigSetting)
        {
            try
            {
                switch (myControl.GetType().ToString())
                {
                    case "System.Windows.Forms.TextBox":
                        ((TextBox)myControl).Text = iValue.ToString();
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }
        /// <summary>
        /// Puts a string into a text box or combo box. For a text box whose Tag is a SortedList
        /// that names an encryption setting, the value is passed through
        /// CMisc.TelvizoDescryptString first, but only when the stored configuration says that
        /// setting is on. A null Tag makes the type check throw; the catch logs it and the text is
        /// left as it was.
        /// </summary>
        private void SetConfigValueString(System.Windows.Forms.Control myControl, string szValue, CConfigSettingString myConfigSetting)
        {
            try
            {
                switch (myControl.GetType().ToString())
                {
                    case "System.Windows.Forms.TextBox":
                        TextBox myUITextBox = (TextBox)myControl;
                        // The Tag carries per-control metadata as a SortedList with string keys.
                        // The keys read here are "encryptionsettingid" and "encryptionsettingref".
                        if (myUITextBox.Tag.GetType().ToString() == "System.Collections.SortedList")
                        {
                            System.Collections.SortedList myTB = (System.Collections.SortedList)myUITextBox.Tag;
                            string szEncryptionBoxName = (string)myTB["encryptionsettingid"];
                            CConfigSetting myEncryptionBoxConfigSetting = (CConfigSetting)myTB["encryptionsettingref"];
                            if (myEncryptionBoxConfigSetting != null)
                            {
                                // The decision is made from the stored entry value of the
                                // encryption setting, not from its checkbox, because on load the
                                // checkbox may not hold the saved state yet.
                                bool bEncrypted = m_myConfigEntry.GetConfigurationValueBool(szEncryptionBoxName);
                                if(bEncrypted)
                                    szValue = CMisc.TelvizoDescryptString(szValue);
                            }
                        }
                        myUITextBox.Text = szValue;
                        break;
                    case "System.Windows.Forms.ComboBox":
                        // A combo box is matched against the setting's data values. If nothing
                        // matches, the raw string is shown as its text.
                        SetComboBoxIndexByStringDataValue((ComboBox)myControl, ((CConfigSettingString)myConfigSetting).GetDataValues(), szValue);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        /// <summary>
        /// Reads a string back from a text box or combo box and, for text boxes with SortedList
        /// metadata, also does the work that has to happen on save. It encrypts the value when the
        /// linked checkbox is ticked, rejects values that must be unique but are already used
        /// elsewhere, and copies the value into matching service entries. Any other control type
        /// throws "INVALID FORM TYPE".
        /// </summary>
        private string GetConfigValueString(System.Windows.Forms.Control myControl)
        {
            string szReturnValue = "";

            switch (myControl.GetType().ToString())
            {
                case "System.Windows.Forms.TextBox":
                    TextBox myUITextBox = (TextBox)myControl;
                    szReturnValue = myUITextBox.Text;

                    // As in SetConfigValueString, a TextBox with a null Tag throws here. Unlike
                    // there, this method has no catch, so the exception reaches the caller.
                    if (myUITextBox.Tag.GetType().ToString() == "System.Collections.SortedList")
                    {
                        System.Collections.SortedList myTB =(System.Collections.SortedList)myUITextBox.Tag;
                        string szEncryptionBoxName = (string)myTB["encryptionsettingid"];
                        CConfigSetting myEncryptionBoxConfigSetting = (CConfigSetting)myTB["encryptionsettingref"];
                        if (myEncryptionBoxConfigSetting != null)
                        {
                            // Encryption follows the live checkbox in m_myConfigControls, so the
                            // value is saved in the form the user has just chosen. The uniqueness
                            // check and the propagation below run after this step, so they see the
                            // stored form of the value.
                            if (m_myConfigControls[szEncryptionBoxName] != null)
                            {
                                CheckBox myCB = (CheckBox)m_myConfigControls[szEncryptionBoxName];
                                if (myCB.Checked)
                                    szReturnValue = CMisc.TelvizoEncryptString(szReturnValue);
                            }
                        }

                        // The "uniquesetting" flag is read only when the key exists, so a
                        // SortedList without it skips the check.
                        if (myTB["uniquesetting"] != null && (bool)myTB["uniquesetting"])
                        {
                            string szUniqueConfigID = (string)myTB["configsettingid"];

                            // Uniqueness is checked only among entries of the same kind: service
                            // entries are compared with all services, and action entries with the
                            // actions of every rule in every rule set.
                            if (m_myConfigClass.GetConfigType() == ConfigType.Service)
                            {
                                foreach (CConfigEntry item in Globals.myConfiguration.GetConfigsServices())
                                {
                                    if (szReturnValue == item.GetConfigurationValueString(szUniqueConfigID))
                                    {
                                        // The entry being edited is skipped, so saving an
                                        // unchanged value does not conflict with itself.
                                        if (m_myConfigEntry == item)
                                            continue;

                                        CMisc.MyMessageBox(Globals.myMainForm,
                                            CLanguage.GetStringFromRessource("szErrorInTextBox", "szErrorInTextBox", myResources),
                                            CLanguage.GetStringFromRessource("szErrorValueIsNotUnique", "szErrorValueIsNotUnique", myResources) + "\r\n\r\n" +
                                            CLanguage.GetStringFromRessource("szErrorTextBoxName", "szErrorTextBoxName", myResources) + CLanguage.GetStringFromRessource(myUITextBox.Name, myUITextBox.Name, myXmlResources, myResources) + "\r\n",
                                            false, "", System.Windows.Forms.MessageBoxIcon.Error);
                                        // The user is shown the error first, and then this
                                        // exception aborts the save. Callers see it by its message
                                        // text.
                                        throw new Exception("ERROR_VALUE_NOT_UNIQUE");
                                    }
                                }
                            }
                            else if (m_myConfigClass.GetConfigType() == ConfigType.Action)
                            {
                                // Actions are nested three levels deep, as rule sets, then rules,
                                // then actions, and every action in the whole configuration is
                                // searched.
                                foreach (CConfigRuleSet myRuleSet in Globals.myConfiguration.GetConfigsRuleSets())
                                {
                                    foreach (CConfigRule myRule in myRuleSet.GetRules())
                                    {
                                        foreach (CConfigEntry item in myRule.GetActions())
                                        {
                                            // Here the self-check comes before the value
                                            // comparison; in the service branch above it comes
                                            // after. Either order has the same effect.
                                            if (m_myConfigEntry == item)
                                                continue;

                                            if (szReturnValue == item.GetConfigurationValueString(szUniqueConfigID))
                                            {

                                                CMisc.MyMessageBox(Globals.myMainForm,
                                                    CLanguage.GetStringFromRessource("szErrorInTextBox", "szErrorInTextBox", myResources),
                                                    CLanguage.GetStringFromRessource("szErrorValueIsNotUnique", "szErrorValueIsNotUnique", myResources) + "\r\n\r\n" +
                                                    CLanguage.GetStringFromRessource("szErrorTextBoxName", "szErrorTextBoxName", myResources) + CLanguage.GetStringFromRessource(myUITextBox.Name, myUITextBox.Name, myXmlResources, myResources) + "\r\n",
                                                    false, "", System.Windows.Forms.MessageBoxIcon.Error);
                                                throw new Exception("ERROR_VALUE_NOT_UNIQUE");
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // When "updateservicetype" is present, the value is also copied into the
                        // "updateservicesetting" setting of every service whose config class ID
                        // contains that type string. This happens as a side effect of reading the
                        // control.
                        if (myTB["updateservicetype"] != null)
                        {
                            string szServiceType = (string)myTB["updateservicetype"];
                            string SzServiceSetting = (string)myTB["updateservicesetting"];

                            foreach (CConfigEntry CConfigEntryService in Globals.myConfiguration.GetConfigsServices())
                            {
                                // Contains is a substring match, so a type string such as "mail"
                                // would match every class ID that includes it, not only an equal
                                // one.
                                if (CConfigEntryService.GetConfigClass().GetConfigID().Contains(szServiceType))
                                {
                                    CConfigEntryService.SetConfigurationValueString(null, SzServiceSetting, szReturnValue);
                                }
                            }
                        }


                    }

                    break;
                case "System.Windows.Forms.ComboBox":
                    // A combo box returns its visible text, not a data value mapped from the
                    // selection.
                    szReturnValue = ((ComboBox)myControl).Text;
                    break;
                default:
                    throw new Exception("INVALID FORM TYPE");
            }
            return szReturnValue;
        }
        /// <summary>
        /// Saves the grid row the user has selected back into the CConfigEntry kept in that row's
        /// Tag. PullConfigurationValues copies the detail controls for the settings in htSettings
        /// into that entry. If the first column is a checkbox column, the row's enabled flag is
        /// also written as "nEnabled". Errors are logged and not passed on.
        /// </summary>
        private void GetConfigValueMulti(System.Windows.Forms.Control myControl, CConfigSettingMulti myMultiSettings)
        {
            try
            {
                Hashtable htSettings = myMultiSettings.GetConfigSettings();
                string szSettingsBaseName = myMultiSettings.GetConfigSettingName();

                switch (myControl.GetType().ToString())
                {
                    case "System.Windows.Forms.DataGridView":
                        System.Windows.Forms.DataGridView myDataGridView = (System.Windows.Forms.DataGridView)myControl;
                        // With no row selected, nothing is saved. Only the first selected row is
                        // used.
                        if (myDataGridView.SelectedRows != null && myDataGridView.SelectedRows.Count > 0)
                        {
                            bool bShowEnabled = false;
                            // A checkbox in column 0 is how the grid signals that its rows can be
                            // switched on and off. SetConfigMultiSortedList uses the same test
                            // when filling the grid.
                            if (myDataGridView.Columns[0].GetType().ToString() == "System.Windows.Forms.DataGridViewCheckBoxColumn")
                                bShowEnabled = true;


                            System.Windows.Forms.DataGridViewRow myDataGridRow = myDataGridView.SelectedRows[0];
                            CConfigEntry myConfigEntry = (CConfigEntry)myDataGridRow.Tag;
                            string szRowTag = (string)myDataGridRow.Cells["txt"+szSettingsBaseName].Value;

                            PullConfigurationValues(htSettings, myConfigEntry, szSettingsBaseName);

                            
                            if (bShowEnabled)
                            {
                                // The cast assumes the checkbox cell holds a bool. A null value
                                // would throw, and the catch would log it after the other values
                                // had already been pulled.
                                bool bEnabled = (bool)myDataGridRow.Cells["chk" + szSettingsBaseName].Value;
                                myConfigEntry.SetConfigurationValueBool(null, "nEnabled", bEnabled);
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }
        /// <summary>
        /// Works like GetConfigValueMulti for enumeration grids: it pulls the detail controls into
        /// the entry of the first selected row. There is no enabled column and no try/catch, so
        /// exceptions reach the caller.
        /// </summary>
        private void GetConfigValueEnum(System.Windows.Forms.Control myControl, CConfigSettingEnum myEnumSettings)
        {
            Hashtable htSettings = myEnumSettings.GetConfigSettings();
            string szSettingsBaseName = myEnumSettings.GetConfigSettingName();

            switch (myControl.GetType().ToString())
            {
                case "System.Windows.Forms.DataGridView":
                    System.Windows.Forms.DataGridView myDataGridView = (System.Windows.Forms.DataGridView)myControl;
                    if (myDataGridView.SelectedRows != null && myDataGridView.SelectedRows.Count > 0)
                    {
                        System.Windows.Forms.DataGridViewRow myDataGridRow = myDataGridView.SelectedRows[0];
                        CConfigEntry myConfigEntry = (CConfigEntry)myDataGridRow.Tag;
                        string szRowTag = (string)myDataGridRow.Cells["txt" + szSettingsBaseName].Value;

                        PullConfigurationValues(htSettings, myConfigEntry, szSettingsBaseName);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Writes every grid row into the entry as numbered settings and then sets the group's
        /// counter setting to the number of rows. For example, with a setting "szHost" and three
        /// filled rows, it stores szHost1, szHost2 and szHost3 and sets the counter to 3. A
        /// conversion failure is rethrown, so the caller can stop the save.
        /// </summary>
        private void GetConfigValueGroup(System.Windows.Forms.Control myControl, CConfigSettingGroup myGroupSettings, CConfigEntry myConfigEntry)
        {
            Hashtable htSettings = myGroupSettings.GetConfigSettings();
            int iRows = myConfigEntry.GetConfigurationValueInt(myGroupSettings.GetCounterSetting().GetConfigSettingName());

            switch (myControl.GetType().ToString())
            {
                case "System.Windows.Forms.DataGridView":
                    System.Windows.Forms.DataGridView myDataGridView = (System.Windows.Forms.DataGridView)myControl;

                    // j is 1-based and goes up only for real rows, because the placeholder new row
                    // leaves the loop with continue before j++. The counter stored at the end,
                    // j-1, is therefore the number of data rows.
                    int j = 1;
                    foreach (System.Windows.Forms.DataGridViewRow myRow in myDataGridView.Rows)
                    {
                        if (myRow.IsNewRow)
                            continue;

                        // The cells are looked up by setting name, so each group setting needs a
                        // grid column with the same name.
                        foreach (CConfigSetting mySetting in htSettings.Values)
                        {
                            System.Windows.Forms.DataGridViewCell myCurrentCell = myRow.Cells[mySetting.GetConfigSettingName()];

                            switch (mySetting.GetConfigSettingType())
                            {
                                case (int)ConfigSetting.SETTING_BOOL:
                                    bool bValue = false;

                                    try
                                    {
                                        switch (myCurrentCell.GetType().ToString())
                                        {
                                            case "System.Windows.Forms.DataGridViewCheckBoxCell":
                                                if (myCurrentCell.Value != null)
                                                    bValue = (bool)myCurrentCell.Value;
                                                break;

                                            default:
                                                // A bool setting must be shown in a checkbox cell.
                                                // Any other cell type fails, and the catch below
                                                // replaces this with "ERROR_UNKNOWN".
                                                throw new Exception("ERROR_INVALID_NUMBER");
                                        }

                                        // The final true argument is passed through to
                                        // SetConfigurationValue on every write in this method.
                                        myConfigEntry.SetConfigurationValue(mySetting.GetConfigSettingName()+j.ToString(), bValue, true);
                                    }
                                    catch (Exception ex)
                                    {
                                        CDebugHelper.DebugOutput(ex);
                                        throw new Exception("ERROR_UNKNOWN");
                                    }
                                    break;
                                case (int)ConfigSetting.SETTING_INT:
                                case (int)ConfigSetting.SETTING_PORT:
                                    int iValue = 0;
                                    try
                                    {
                                        // Int and port settings share one path. The cell is read
                                        // through GetConfigValueInt, and any failure is logged and
                                        // then rethrown.
                                        iValue = GetConfigValueInt(myCurrentCell, mySetting, myConfigEntry);
                                        myConfigEntry.SetConfigurationValue(mySetting.GetConfigSettingName() + j.ToString(), iValue, true);
                                    }
                                    catch (Exception ex)
                                    {
                                        CDebugHelper.DebugOutput(ex);
                                        throw ex;
                                    }
                                    break;
                                case (int)ConfigSetting.SETTING_INT64:
                                    Int64 iValueInt64 = 0;
                                    try
                                    {
                                        iValueInt64 = GetConfigValueInt64(myCurrentCell, (CConfigSettingInt64)mySetting, myConfigEntry);
                                        myConfigEntry.SetConfigurationValue(mySetting.GetConfigSettingName() + j.ToString(), iValueInt64, true);
                                    }
                                    catch (Exception ex)
                                    {
                                        CDebugHelper.DebugOutput(ex);
                                        throw ex;
                                    }
                                    break;
                                case (int)ConfigSetting.SETTING_STRING:
                                    {
                                        string szValue = "";
                                        // String cells use Value first and FormattedValue second,
                                        // the same rule as GetConfigValueInt64. An empty cell is
                                        // stored as an empty string.
                                        if (myCurrentCell.Value != null)
                                            szValue = myCurrentCell.Value.ToString();
                                        else if (myCurrentCell.FormattedValue != null)
                                            szValue = myCurrentCell.FormattedValue.ToString();
                                        myConfigEntry.SetConfigurationValue(mySetting.GetConfigSettingName() + j.ToString(), szValue, true);
                                    }
                                    break;
                                default:
                                    CDebugHelper.DebugOutput("GetConfigValueGroup unknown config type" + mySetting.GetConfigSettingType().ToString(), "GetConfigValueGroup", "Warning");
                                    break;
                            }

                        }
                        j++;
                    }

                    // The counter is written after all rows are stored. With an empty grid, j is
                    // still 1 and the counter becomes 0.
                    myConfigEntry.SetConfigurationValueInt(myGroupSettings.GetCounterSetting(), myGroupSettings.GetCounterSetting().GetConfigSettingName(), j-1);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Rebuilds a grid from the sub-entries stored under keys of the form "base:key". Each
        /// matching key becomes one row whose Tag holds the sub-entry and whose text cell shows the
        /// part after the colon. The grid can then be sorted, and the detail controls are filled
        /// from the selected row. Errors are logged, and the grid is left with whatever rows were
        /// added before the error.
        /// </summary>
        private void SetConfigMultiSortedList(System.Windows.Forms.Control myControl, Hashtable myConfigSettings, string szConfigBaseName)
        {
            try
            {
                switch (myControl.GetType().ToString())
                {
                    case "System.Windows.Forms.DataGridView":
                        System.Windows.Forms.DataGridView myDataGridView = (System.Windows.Forms.DataGridView)myControl;
                        // Clearing first means that calling this again replaces the rows instead
                        // of adding duplicates.
                        myDataGridView.Rows.Clear();

                        bool bShowEnabled = false;
                        if (myDataGridView.Columns[0].GetType().ToString() == "System.Windows.Forms.DataGridViewCheckBoxColumn")
                            bShowEnabled = true;

                        try
                        {
                            foreach (string szName in m_myConfigEntry.GetConfigurationValues().Keys)
                            {
                                // m_bLoaded stays false while rows are added and is set back to
                                // true only in the finally block, so it is true again even if
                                // filling fails.
                                m_bLoaded = false;
                                if (szName.StartsWith(szConfigBaseName+":"))
                                {
                                    // The key is taken from after the first colon: "Users:alice"
                                    // becomes "alice", and "Users:a:b" becomes "a:b".
                                    string szKeyValue = szName.Substring(szName.IndexOf(':') + 1);
                                    CConfigEntry myConfig = (CConfigEntry)m_myConfigEntry.GetConfigurationValues()[szName];

                                    int iDataGridIndex = myDataGridView.Rows.Add();
                                    System.Windows.Forms.DataGridViewRow myDataGridViewRow = myDataGridView.Rows[iDataGridIndex];
                                    myDataGridViewRow.Tag = myConfig;

                                    if (bShowEnabled)
                                    {
                                        bool bEnabled = myConfig.GetConfigurationValueBool("nEnabled");
                                        myDataGridViewRow.Cells["chk" + szConfigBaseName].Value = bEnabled;
                                    }

                                    myDataGridViewRow.Cells["txt" + szConfigBaseName].Value = szKeyValue;
                                }
                            }
                            // Sorting is controlled by application settings. Only the exact mode
                            // string "desc" sorts in descending order; any other value sorts
                            // ascending.
                            if (Properties.Settings.Default.bAutoSortDataGrids)
                            {
                                ListSortDirection myDir = ListSortDirection.Ascending;
                                if (Properties.Settings.Default.szAutoSortDataGridsMode == "desc")
                                    myDir = ListSortDirection.Descending;

                                
                                // When there is more than one column, column 1 is used, which is
                                // the text column when column 0 holds the enabled checkbox.
                                if (myDataGridView.Columns.Count > 1)
                                    myDataGridView.Sort(myDataGridView.Columns[1], myDir);
                                else
                                    myDataGridView.Sort(myDataGridView.Columns[0], myDir);
                            }
                        }
                        catch (Exception ex)
                        {
                            CDebugHelper.DebugOutput(ex);
                        }
                        finally
                        {
                            // If a row ends up selected, its entry fills the detail controls. If
                            // the grid is empty or nothing is selected, the selection-changed
                            // handler is called directly with a null event argument.
                            if (myDataGridView.Rows.Count > 0 && myDataGridView.SelectedRows.Count > 0)
                            {
                                CConfigEntry myConfigEntry = (CConfigEntry)myDataGridView.SelectedRows[0].Tag;
                                if (myConfigEntry != null)
                                    FillConfigurationValues(myConfigSettings, myConfigEntry, szConfigBaseName);
                            }
                            else
                                dgEvent_SelectionChanged(myDataGridView, null);

                            m_bLoaded = true;
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        /// <summary>
        /// Fills an enumeration grid from the "base:key" sub-entries of the given entry, not of
        /// m_myConfigEntry. It adds all rows at once and fills the detail controls from the first
        /// matching entry. It makes two passes: the first counts the matching keys and the second
        /// fills the rows.
        /// </summary>
        private void SetConfigEnumSortedList(System.Windows.Forms.Control myControl, CConfigEntry myConfigEntry, Hashtable myConfigSettings, string szConfigBaseName)
        {
            try
            {
                switch (myControl.GetType().ToString())
                {
                    case "System.Windows.Forms.DataGridView":
                        System.Windows.Forms.DataGridView myDataGridView = (System.Windows.Forms.DataGridView)myControl;

                        try
                        {
                            myDataGridView.Rows.Clear();
                            int iCount = 0;
                            foreach (string szName in myConfigEntry.GetConfigurationValues().Keys)
                            {
                                if (szName.StartsWith(szConfigBaseName + ":"))
                                    iCount++;
                            }
                            if (iCount > 0)
                            {
                                // Rows.Add(count) returns the index of the last row it added, so
                                // subtracting count-1 gives the first. For example, adding 3 rows
                                // to an empty grid returns 2, and 2-(3-1) gives index 0.
                                int iDataGridIndex = myDataGridView.Rows.Add(iCount);
                                iDataGridIndex = iDataGridIndex - (iCount - 1);
                                m_bLoaded = false;

                                bool bFirst = true;
                                // The second pass has to visit the keys in the same order as the
                                // first, so that the rows fill in sequence and the count matches
                                // the rows that were added.
                                foreach (string szName in myConfigEntry.GetConfigurationValues().Keys)
                                {
                                    if (szName.StartsWith(szConfigBaseName + ":"))
                                    {
                                        string szKeyValue = szName.Substring(szName.IndexOf(':') + 1);
                                        CConfigEntry myConfig = (CConfigEntry)myConfigEntry.GetConfigurationValues()[szName];

                                        myDataGridView.Rows[iDataGridIndex].Tag = myConfig;
                                        myDataGridView.Rows[iDataGridIndex].Cells["txt" + szConfigBaseName].Value = szKeyValue;

                                        // Only the first entry found is shown in the detail
                                        // controls. No selection is set here, so the grid's
                                        // current row may differ from the entry on display.
                                        if (bFirst)
                                        {
                                            FillConfigurationValues(myConfigSettings, myConfig, szConfigBaseName);
                                            bFirst = false;
                                        }
                                        iDataGridIndex++;
                                    }

                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            CDebugHelper.DebugOutput(ex);
                        }
                        finally
                        {
                            // m_bLoaded is cleared only when at least one row exists, but it is
                            // set to true here in every case.
                            m_bLoaded = true;
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }
        /// <summary>
        /// Builds iCount grid rows from the numbered values name1 to nameN in m_myConfigEntry. It
        /// is the reverse of GetConfigValueGroup. When a value is missing, which shows up as an
        /// exception whose message starts with "ERROR_INVALID_CONFIGSETTINGID", the setting's
        /// default is used. Other read errors are logged and the cell gets false, 0 or an empty
        /// string. Each row's Tag is set to the whole settings Hashtable.
        /// </summary>
        private void SetConfigGroupSortedList(System.Windows.Forms.Control myControl, Hashtable myConfigSettings, int iCount)
        {
            try
            {
                switch (myControl.GetType().ToString())
                {
                    case "System.Windows.Forms.DataGridView":
                        System.Windows.Forms.DataGridView myDataGridView = (System.Windows.Forms.DataGridView)myControl;
                        myDataGridView.Rows.Clear();

                        // With iCount 0 or less, no rows are added and the grid is left empty
                        // after the Clear.
                        for (int j = 1; j <= iCount; j++)
                        {

                            int iDataGridIndex = myDataGridView.Rows.Add();
                            System.Windows.Forms.DataGridViewRow myDataGridViewRow = myDataGridView.Rows[iDataGridIndex];
                            System.Windows.Forms.DataGridViewCell mylastcell = null;

                            myDataGridViewRow.Tag = myConfigSettings;
                            foreach (CConfigSetting mySetting in myConfigSettings.Values)
                            {
                                switch (mySetting.GetConfigSettingType())
                                {
                                    case (int)ConfigSetting.SETTING_BOOL:
                                        bool bValue=false;

                                        
                                        try
                                        {
                                            bValue = m_myConfigEntry.GetConfigurationValueBool(mySetting.GetConfigSettingName() + j.ToString());
                                        }
                                        catch (Exception ex)
                                        {
                                            if (ex.Message.StartsWith("ERROR_INVALID_CONFIGSETTINGID"))
                                                bValue = ((CConfigSettingBool)mySetting).GetConfigSettingDefaultValue();
                                            else
                                                CDebugHelper.DebugOutput(ex);
                                        }
                                        mylastcell = myDataGridViewRow.Cells[mySetting.GetConfigSettingName()];
                                        switch (mylastcell.GetType().ToString())
                                        {
                                            case "System.Windows.Forms.DataGridViewCheckBoxCell":
                                                mylastcell.Value = bValue;
                                                break;

                                            default:
                                                // This is thrown out of the row loop to the outer
                                                // catch, so an unsupported bool cell stops the rows
                                                // that follow from being filled.
                                                throw new Exception("ERROR_NOT_IMPLEMENTED");
                                        }
                                        
                                        break;
                                    case (int)ConfigSetting.SETTING_INT:
                                    case (int)ConfigSetting.SETTING_PORT:
                                        int iValue = 0;
                                        try
                                        {
                                            iValue = m_myConfigEntry.GetConfigurationValueInt(mySetting.GetConfigSettingName() + j.ToString());
                                        }
                                        catch (Exception ex)
                                        {
                                            if (ex.Message.StartsWith("ERROR_INVALID_CONFIGSETTINGID"))
                                                iValue = ((CConfigSettingInt)mySetting).GetConfigSettingDefaultValue();
                                            else
                                                CDebugHelper.DebugOutput(ex);
                                        }
                                        mylastcell = myDataGridViewRow.Cells[mySetting.GetConfigSettingName()];
                                        switch (mylastcell.GetType().ToString())
                                        {
                                            case "System.Windows.Forms.DataGridViewComboBoxCell":
                                                // Combo box cells are set to the matching item.
                                                // Other cells get the number as text.
                                                SetCellComboBoxIndexByIntDataValue((System.Windows.Forms.DataGridViewComboBoxCell)myDataGridViewRow.Cells[mySetting.GetConfigSettingName()], mySetting.GetDataDisplayValues(), mySetting.GetDataValues(), iValue);
                                                break;

                                            default:
                                                myDataGridViewRow.Cells[mySetting.GetConfigSettingName()].Value = iValue.ToString();
                                                break;
                                        }
                                        break;
                                    case (int)ConfigSetting.SETTING_INT64:
                                        Int64 iInt64Value = 0;
                                        try
                                        {
                                            // The 64-bit setting is read through
                                            // GetConfigurationValueInt, and its default through
                                            // the int setting type. The cell then follows the same
                                            // combo box or text choice as the int case.
                                            iInt64Value = m_myConfigEntry.GetConfigurationValueInt(mySetting.GetConfigSettingName() + j.ToString());
                                        }
                                        catch (Exception ex)
                                        {
                                            if (ex.Message.StartsWith("ERROR_INVALID_CONFIGSETTINGID"))
                                                iInt64Value = ((CConfigSettingInt)mySetting).GetConfigSettingDefaultValue();
                                            else
                                                CDebugHelper.DebugOutput(ex);
                                        }
                                        mylastcell = myDataGridViewRow.Cells[mySetting.GetConfigSettingName()];
                                        switch (mylastcell.GetType().ToString())
                                        {
                                            case "System.Windows.Forms.DataGridViewComboBoxCell":
                                                SetCellComboBoxIndexByInt64DataValue((System.Windows.Forms.DataGridViewComboBoxCell)myDataGridViewRow.Cells[mySetting.GetConfigSettingName()], mySetting.GetDataDisplayValues(), mySetting.GetDataValues(), iInt64Value);
                                                break;

                                            default:
                                                myDataGridViewRow.Cells[mySetting.GetConfigSettingName()].Value = iInt64Value.ToString();
                                                break;
                                        }
                                        break;
                                    case (int)ConfigSetting.SETTING_STRING:
                                        string szValue = "";
                                        try
                                        {
                                            // String values are put into the cell as they are,
                                            // whatever type the cell has.
                                            szValue = m_myConfigEntry.GetConfigurationValueString(mySetting.GetConfigSettingName() + j.ToString());
                                        }
                                        catch (Exception ex)
                                        {
                                            if (ex.Message.StartsWith("ERROR_INVALID_CONFIGSETTINGID"))
                                                szValue = ((CConfigSettingString)mySetting).GetConfigSettingDefaultValue();
                                            else
                                                CDebugHelper.DebugOutput(ex);
                                        }
                                        myDataGridViewRow.Cells[mySetting.GetConfigSettingName()].Value = szValue;
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }

                        // The grid's Tag has to be a SortedList. Any other non-null Tag makes this
                        // cast throw, and the outer catch logs it after the rows have been filled.
                        System.Collections.SortedList myTagList = (System.Collections.SortedList)myDataGridView.Tag;
                        bool bSortData = true;
                        // Sorting by column 0 is on by default. It is off only when
                        // "configsettingsorting" is exactly "disabled", and it is skipped for an
                        // empty grid.
                        if (myTagList["configsettingsorting"]!=null && (string)myTagList["configsettingsorting"]=="disabled")
                            bSortData=false;
                        if(bSortData && iCount > 0)
                            myDataGridView.Sort(myDataGridView.Columns[0], System.ComponentModel.ListSortDirection.Ascending);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        /// <summary>
        /// Selects the combo box item whose position matches the first equal entry in aValues, so
        /// aValues is expected to be in the same order as the items. If nothing matches, aValues is
        /// null or an error is logged, the search string is put into the text instead.
        /// </summary>
        private void SetComboBoxIndexByStringDataValue(System.Windows.Forms.ComboBox myComboBox, string[] aValues, string szSearchFor)
        {
            try
            {
                if (aValues != null)
                {
                    for (int i = 0; i < aValues.Length; i++)
                    {
                        if (aValues[i] == szSearchFor)
                        {
                            myComboBox.SelectedIndex = i;
                            return;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
            myComboBox.Text = szSearchFor;
        }
        /// <summary>
        /// Selects the combo box item whose stored number equals iSearchFor. For example, with
        /// aValues {"0","60000"} and 60000, index 1 is selected. Without aValues, the DataSource is
        /// read as an ArrayList of TimeShortcut and matched by Milliseconds. If nothing matches,
        /// the selection is cleared and the number is shown as text.
        /// </summary>
        private void SetComboBoxIndexByInt64DataValue(System.Windows.Forms.ComboBox myComboBox, string[] aValues, Int64 iSearchFor)
        {
            try
            {
                if (aValues != null)
                {
                    for (int i = 0; i < aValues.Length; i++)
                    {
                        // Int64.Parse throws on text that is not a number. That FormatException
                        // goes to the general catch and ends the search, so later entries are not
                        // checked.
                        if (Int64.Parse(aValues[i].ToString()) == iSearchFor)
                        {
                            myComboBox.SelectedIndex = i;
                            return;
                        }
                    }
                }
                else
                {
                    if (myComboBox.DataSource != null)
                    {
                        ArrayList arrayList = (ArrayList)myComboBox.DataSource;
                        for (int i = 0; i < arrayList.Count; i++)
                        {
                            if (((TimeShortcut)arrayList[i]).Milliseconds == iSearchFor)
                            {
                                myComboBox.SelectedIndex = i;
                                return;
                            }
                        }
                    }
                }
            }
            catch (System.ArgumentOutOfRangeException)
            {
                TimerRefresh.Enabled = true;
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
            // SelectedIndex is cleared before Text is set, so no stale selection stays behind the
            // typed value.
            myComboBox.SelectedIndex = -1;
            myComboBox.Text = iSearchFor.ToString();
        }
        /// <summary>
        /// Works like the Int64 version but for int values. Here int.Parse also throws
        /// OverflowException for numbers beyond the int range, which the general catch logs.
        /// </summary>
        private void SetComboBoxIndexByIntDataValue(System.Windows.Forms.ComboBox myComboBox, string[] aValues, int iSearchFor)
        {
            try
            {
                if (aValues != null)
                {
                    for (int i = 0; i < aValues.Length; i++)
                    {
                        if (int.Parse(aValues[i].ToString()) == iSearchFor)
                        {
                            myComboBox.SelectedIndex = i;
                            return;
                        }
                    }
                }
                else
                {
                    if (myComboBox.DataSource != null)
                    {
                        ArrayList arrayList = (ArrayList)myComboBox.DataSource;
                        for (int i = 0; i < arrayList.Count; i++)
                        {
                            if (((TimeShortcut)arrayList[i]).Milliseconds == iSearchFor)
                            {
                                myComboBox.SelectedIndex = i;
                                return;
                            }
                        }
                    }
                }
            }
            catch (System.ArgumentOutOfRangeException)
            {
                TimerRefresh.Enabled = true;
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
            myComboBox.SelectedIndex = -1;
            myComboBox.Text = iSearchFor.ToString();
        }
        /// <summary>
        /// Sets a grid combo box cell to the item at the index of the first data value equal to
        /// iSearchFor. This assumes the cell's Items are in the same order as aValues. If nothing
        /// matches, the number is stored as text.
        /// </summary>
        private void SetCellComboBoxIndexByIntDataValue(System.Windows.Forms.DataGridViewComboBoxCell myDataCell, string[] aDisplayValues, string[] aValues, int iSearchFor)
        {
            try
            {
                if (aValues != null)
                {
                    for (int i = 0; i < aValues.Length; i++)
                    {
                        if (int.Parse(aValues[i].ToString()) == iSearchFor)
                        {
                            // Items[i] throws if the cell has fewer items than aValues. The catch
                            // logs that, and the fallback sets the number as text.
                            myDataCell.Value = myDataCell.Items[i];
                            return;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
            myDataCell.Value = iSearchFor.ToString();
        }
        /// <summary>
        /// Like the int cell version, except that a match stores the localized display string for
        /// that index instead of the item object.
        /// </summary>
        private void SetCellComboBoxIndexByInt64DataValue(System.Windows.Forms.DataGridViewComboBoxCell myDataCell, string[] aDisplayValues, string[] aValues, Int64 iSearchFor)
        {
            try
            {
                if (aValues != null)
                {
                    for (int i = 0; i < aValues.Length; i++)
                    {
                        if (Int64.Parse(aValues[i].ToString()) == iSearchFor)
                        {
                            myDataCell.Value = CLanguage.GetStringFromRessource(aDisplayValues[i], aDisplayValues[i], myXmlResources, myResources);
                            return;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
            myDataCell.Value = iSearchFor.ToString();
        }
        /// <summary>
        /// Maps a grid combo box cell back to its data value. The cell's Value, or else its
        /// FormattedValue, is compared with each localized display string, and the data value at
        /// the same index is returned. For example, with display keys localized to "Off" and "On",
        /// values {"0","1"} and the cell showing "On", it returns "1". No match gives "", and so
        /// does a null setting, because the exception is logged.
        /// </summary>
        private string GetCellComboBoxIntDataValueByIndex(System.Windows.Forms.DataGridViewComboBoxCell myDataCell, CConfigSetting myConfigSetting)
        {
            try
            {
                string[] myValues = myConfigSetting.GetDataValues();
                string[] myDisplayValues = myConfigSetting.GetDataDisplayValues();
                string szValue = "";

                if (myDataCell.Value != null)
                    szValue = myDataCell.Value.ToString();
                else if (myDataCell.FormattedValue != null)
                    szValue = myDataCell.FormattedValue.ToString();

                if (myValues != null)
                {
                    for (int i = 0; i < myValues.Length; i++)
                    {
                        // The display array is indexed with the data array's length, so both
                        // arrays need the same number of entries. A shorter display array throws
                        // and the method returns "".
                        if (szValue == CLanguage.GetStringFromRessource(myDisplayValues[i], myDisplayValues[i], myXmlResources, myResources))
                            return myValues[i];
                    }
                }
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }

            return "";
        }


        /// <summary>
        /// Does the same mapping for a standalone combo box, using its Text. The setting comes from
        /// the Tag, either under the key "configsettingref" when the Tag is a SortedList or as the
        /// Tag itself. A null Tag returns "" at once.
        /// </summary>
        private string GetComboBoxIntDataValueByIndex(System.Windows.Forms.ComboBox myComboBox)
        {
            try
            {
                CConfigSetting myConfigSetting=null;
                if (myComboBox.Tag != null)
                {
                    if (myComboBox.Tag.GetType().ToString() == "System.Collections.SortedList")
                    {
                        System.Collections.SortedList myCS = (System.Collections.SortedList)myComboBox.Tag;
                        myConfigSetting = (CConfigSetting)myCS["configsettingref"];
                    }
                    else
                    {
                        // Any Tag that is not a SortedList is cast to CConfigSetting. Another type
                        // throws here, and the method returns "" after logging.
                        myConfigSetting = (CConfigSetting)myComboBox.Tag;
                    }
                }
                else
                    return "";

                string[] myValues = myConfigSetting.GetDataValues();
                string[] myDisplayValues = myConfigSetting.GetDataDisplayValues();

                if (myValues != null)
                {
                    for (int i = 0; i < myValues.Length; i++)
                    {
                        if (myComboBox.Text == CLanguage.GetStringFromRessource(myDisplayValues[i], myDisplayValues[i], myXmlResources, myResources))
                            return myValues[i];
                    }
                }
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }

            return "";
        }

        /// <summary>
        /// handles Javascript commands of configuration
        /// </summary>
        /// <param name="szTemplate"></param>
        public void InitControlsByTemplate(string szTemplate)
        {
            // The template is a flat list of field and value pairs separated by semicolons, such
            // as "nPort;8080;bActive;true". Each field is looked up both as a setting of the
            // config class and as a control, and the value is applied through the matching Set
            // method. A parse error or a field without a value after it throws to the catch, which
            // logs it and skips the pairs that follow.
            try
            {
                string[] aControls = szTemplate.Split(';');
                // The form is disabled while values are applied. The finally block enables it
                // again even when an error stops the loop.
                this.Enabled = false;
                // string.Split always returns at least one element, so this test is always true.
                // An empty template gives one empty field, which then has no value.
                if (aControls.Length > 0)
                {
                    for (int i = 0; i < aControls.Length; i++)
                    {
                        string szField = aControls[i].Trim();
                        // The index is advanced inside the loop so that each pass uses two
                        // elements, the field and its value. A trailing semicolon adds an empty
                        // final element, which is read as one more field without a value.
                        i++;
                        string szValue = aControls[i].Trim();

                        CConfigSetting myControlSetting = m_myConfigClass.GetConfigSettingByID(szField);
                        System.Windows.Forms.Control myControl = (System.Windows.Forms.Control)m_myConfigControls[szField];

                        // Fields that the config class does not know are ignored without a
                        // message.
                        if (myControlSetting != null)
                        {
                            switch (myControlSetting.GetConfigSettingType())
                            {
                                case (int)ConfigSetting.SETTING_BOOL:
                                    bool bValue = bool.Parse(szValue);
                                    // When no control is registered under the field name itself,
                                    // the bool value picks a control registered as field+".1" or
                                    // field+".0".
                                    if (myControl == null)
                                    {
                                        if (bValue)
                                            myControl = (System.Windows.Forms.Control)m_myConfigControls[szField + ".1"];
                                        else
                                            myControl = (System.Windows.Forms.Control)m_myConfigControls[szField + ".0"];
                                    }
                                    if(myControl!=null)
                                        SetConfigValueBool(myControl, bValue);
                                    break;
                                case (int)ConfigSetting.SETTING_INT:
                                    int iValue = int.Parse(szValue);
                                    if (myControl == null)
                                    {
                                        // Int values can also pick a control registered as
                                        // field+"."+value. For example, field "nMode" with value
                                        // "2" looks up "nMode.2".
                                        myControl = (System.Windows.Forms.Control)m_myConfigControls[szField + "." + szValue];
                                    }
                                    if (myControl != null)
                                        SetConfigValueInt(myControl, iValue, (CConfigSettingInt)myControlSetting);
                                    break;
                                case (int)ConfigSetting.SETTING_INT64:
                                    // Int64, port and string values are applied only when a
                                    // control is registered under the field name itself; there is
                                    // no fallback lookup with a suffix.
                                    Int64 iInt64Value = Int64.Parse(szValue);
                                    if (myControl != null)
                                        SetConfigValueInt64(myControl, iInt64Value, (CConfigSettingInt64)myControlSetting);
                                    break;
                                case (int)ConfigSetting.SETTING_PORT:
                                    int iPortValue = int.Parse(szValue);
                                    if (myControl != null)
                                        SetConfigValuePort(myControl, iPortValue, (CConfigSettingPort)myControlSetting);
                                    break;
                                case (int)ConfigSetting.SETTING_STRING:
                                    if (myControl != null)
                                        SetConfigValueString(myControl, szValue, (CConfigSettingString)myControlSetting);
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
            finally
            {
                // This runs after success and after a logged error alike, so the form never stays
                // disabled.
                this.Enabled = true;
                // Settings that the template's boxes enable are switched on now that the form is.
                UpdateDependentControls();
                
                // The toolbar's saved state is set with true once the template has been applied,
                // including when applying it stopped early.
                Globals.myMainForm.SetToolBarSaved(true);
            }
        }

        /// <summary>
        /// Checks if the config contains a tooltip, and applies it
        /// </summary>
        /// <param name="myControl">Control</param>
        /// <param name="szStringID">Name of the control</param>
        private void CheckAndAddTooltip(System.Windows.Forms.Control myControl, string szStringID)
        {
            // The resource key is the string ID with ".tooltip" added, and null is passed as the
            // fallback. A tooltip is attached only when a non-null string comes back.
            string szTooltip = CLanguage.GetStringFromRessource(szStringID + ".tooltip",null, myXmlResources, myResources);


            if (szTooltip != null)
                TTHelper.SetToolTip(myControl, szTooltip);
        }

    }

}
