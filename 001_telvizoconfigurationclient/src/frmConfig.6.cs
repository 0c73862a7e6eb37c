/*
 * Handles button, link, trackbar and grid events on the configuration form. The handlers export
 * post-process rules to an XML file, pick an SNMP OID, reset or reload file and event log
 * positions, rescan and prune event log channels, open syslog test tools, and rebuild link and
 * preview labels. Each handler finds its target through the sender's Tag, which holds a SortedList
 * of IDs, a string ID or a TextBox. It also uses m_myConfigControls, which maps setting IDs to the
 * controls built for them. Setting definitions come from m_myConfigClass, stored values come from
 * m_myConfigEntry, and edits are reported to the main form through SetConfigHasChanged(true). Long
 * operations switch the main form to the wait cursor and restore the default cursor in a finally
 * block, while exceptions go to CDebugHelper.DebugOutput instead of reaching the user.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Resources;
using System.Security.Principal;
using System.Windows.Forms;
using System.Xml;

namespace telvizo.configuration.client
{
    public partial class frmConfig : System.Windows.Forms.Form
    {
        #region postprocess
        /// <summary>
        /// Writes the rows of a post-process rule grid to a file the user chooses. The button's Tag
        /// is a SortedList whose "configsettingdatagrid" entry names the grid in
        /// m_myConfigControls. The grid's own Tag SortedList holds the CConfigSettingGroup under
        /// "configsettingref", which supplies the nSyntax_ setting. Nothing happens when the grid
        /// is missing, has no rows, or the dialog is cancelled.
        /// </summary>
        private void btnDataProcessSave_Click(object sender, System.EventArgs e)
        {
            try
            {
                SortedList ctlDetailsList = (SortedList)((Button)sender).Tag;
                DataGridView dgData = null;
                // Both lookups must succeed; a missing key or an unregistered control leaves
                // dgData null, and the handler ends without any message.
                if (ctlDetailsList["configsettingdatagrid"] != null && m_myConfigControls[(string)ctlDetailsList["configsettingdatagrid"]] != null) dgData = (DataGridView)m_myConfigControls[(string)ctlDetailsList["configsettingdatagrid"]];

                // Rows.Count includes the placeholder new row when the grid allows adding rows, so
                // a grid holding only that row still passes and produces a file with an empty root
                // element.
                if(dgData != null && dgData.Rows.Count > 0)
                {
                    SortedList ctlSortedList = (SortedList)dgData.Tag;
                    CConfigSettingGroup myConfigSettingRef = (CConfigSettingGroup)ctlSortedList["configsettingref"];
                    // show dialog to ask for filename
                    SaveFileDialog saveFileDialog = new SaveFileDialog{
                        Filter = @"PostProcess Templates(*.fxm)|*.fxm|All Files (*.*)|*.*",
                        OverwritePrompt = false};

                    // With OverwritePrompt turned off, choosing an existing file replaces it
                    // without confirmation, because XmlDocument.Save overwrites its target.
                    if(saveFileDialog.ShowDialog(this) == DialogResult.OK)
                    {
                        string szFilename = saveFileDialog.FileName;
                        if(szFilename.Length > 0)
                        {
                            // export as is, no encryption...
                            string szExportResult = "";
                            // Looked up once before the loop; every row's syntax cell is
                            // translated against this same setting.
                            CConfigSettingInt myConfigSettingIntSyntax = (CConfigSettingInt)myConfigSettingRef.GetConfigSettingByID("nSyntax_");
                            XmlDocument myXMLDoc = new System.Xml.XmlDocument();
                            // The result has a single PPRules root with one Rule element per data
                            // row. The rule's text is the row's szParsValue_ cell, and its
                            // Property and Syntax attributes come from szProperty_ and the
                            // translated nSyntax_ cell.
                            XmlNode myRoot = myXMLDoc.CreateNode(XmlNodeType.Element, "PPRules", "");
                            myXMLDoc.AppendChild(myRoot);
                            // This inner try turns any failure while building or saving into
                            // szExportResult, so it is shown to the user instead of only being
                            // logged. Examples are a cell holding a non-string value or a path
                            // that cannot be written.
                            try
                            {
                                foreach(DataGridViewRow row in dgData.Rows)
                                {
                                    // Skips the grid's empty input row so it does not become an
                                    // empty Rule element.
                                    if(row.IsNewRow == false)
                                    {
                                        XmlNode myNDTRule = myXMLDoc.CreateNode(XmlNodeType.Element, "Rule", "");
                                        myNDTRule.InnerText = (string)row.Cells["szParsValue_"].Value;
                                        // A rule text of exactly one space is replaced by the
                                        // fixed string on this line before saving, so that value
                                        // is stored as that text rather than bare whitespace.
                                        if (myNDTRule.InnerText == " ") myNDTRule.InnerText = "&#032;";

                                        XmlAttribute myNdtProperty = myXMLDoc.CreateAttribute("Property");
                                        myNdtProperty.Value = (string)row.Cells["szProperty_"].Value;
                                        XmlAttribute myNdtSyntax = myXMLDoc.CreateAttribute("Syntax");
                                        // The attribute takes the string that
                                        // GetCellComboBoxIntDataValueByIndex returns for this
                                        // combo cell and the nSyntax_ setting.
                                        myNdtSyntax.Value = GetCellComboBoxIntDataValueByIndex((DataGridViewComboBoxCell)row.Cells["nSyntax_"], myConfigSettingIntSyntax);
                                        myNDTRule.Attributes.Append(myNdtProperty);
                                        myNDTRule.Attributes.Append(myNdtSyntax);
                                        myRoot.AppendChild(myNDTRule);
                                    }
                                }
                                // The document is saved only after every row has been appended, so
                                // an exception inside the loop leaves any existing file on disk
                                // untouched.
                                myXMLDoc.Save(szFilename);
                            }
                            catch(Exception ex)
                            {
                                szExportResult = ex.ToString();
                            }
                            // An empty szExportResult means success. The success message shows the
                            // chosen file name, while the failure message appends the full
                            // exception text on a new line.
                            if(szExportResult.Length > 0)
                            {
                                CMisc.MyMessageBox(Globals.myMainForm,
                                    CLanguage.GetStringFromRessource("szPostProcessExportTitle", "szPostProcessExportTitle", myResources),
                                    CLanguage.GetStringFromRessource("szPostProcessExportFailure", "szPostProcessExportFailure", myResources) + "\r\n" + szExportResult,
                                    false, "", MessageBoxIcon.Error, System.Windows.Forms.MessageBoxButtons.OK);
                            }
                            else
                            {
                                CMisc.MyMessageBox(Globals.myMainForm,
                                    CLanguage.GetStringFromRessource("szPostProcessExportTitle", "szPostProcessExportTitle", myResources),
                                    CLanguage.GetStringFromRessource("szPostProcessExportSuccess", "szPostProcessExportSuccess", myResources) + "\r\n" + saveFileDialog.FileName,
                                    false, "", MessageBoxIcon.Information, System.Windows.Forms.MessageBoxButtons.OK);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches failures outside the export block, such as a Tag that is not the
                // expected SortedList or a control that is not a DataGridView; these are only
                // logged.
                CDebugHelper.DebugOutput(ex);
            }
        }

        #endregion

        #region snmptype

        /// <summary>
        /// Opens the MIB browser seeded with the OID currently in the TextBox held in the button's
        /// Tag, then writes the chosen OID back into that box.
        /// </summary>
        private void btnBrowseOID_Click(object sender, System.EventArgs e)
        {
            try
            {
                Globals.myMainForm.Cursor = Cursors.WaitCursor;
                Button btnSender = (Button)sender;
                if (btnSender.Tag != null)
                {
                    // Compares the exact runtime type name, so a Tag holding a TextBox subclass or
                    // any other object is ignored.
                    if (btnSender.Tag.GetType().ToString() == "System.Windows.Forms.TextBox")
                    {
                        TextBox myOIDEntry = (TextBox)btnSender.Tag;
                        frmMibBrowser myBrowser = new frmMibBrowser
                        {
                            szInitOid = myOIDEntry.Text
                        };
                        // The browser is modal, so the code below runs only after it closes.
                        myBrowser.ShowDialog(this);

                        // The browser reports its choice through its own Tag as a string; a null
                        // Tag leaves the text box and the toolbar state unchanged.
                        if (myBrowser.Tag != null)
                        {
                            string szOid = (string)myBrowser.Tag;
                            myOIDEntry.Text = szOid;
                            Globals.myMainForm.SetToolBarSaved(true);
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
                // Runs on every path, including the type mismatch and exceptions, so the wait
                // cursor set above is always reset.
                Globals.myMainForm.Cursor = Cursors.Default;
            }
        }

        #endregion snmptype

        #region filemon
        /// <summary>
        /// The V1 and V2 reload and reset buttons all keep the last-position TextBox in their Tag.
        /// That TextBox's own Tag SortedList provides the setting under "configsettingref", and
        /// ReloadLastRecord receives both to refresh the box.
        /// </summary>
        private void btnReloadLastRecordV1_Click(object sender, System.EventArgs e)
        {
            try
            {
                TextBox txtLastPos = (TextBox)((Button)sender).Tag;
                SortedList ctlSortedList = (System.Collections.SortedList)txtLastPos.Tag;
                CConfigSetting myConfigSetting = (CConfigSetting)ctlSortedList["configsettingref"];
                ReloadLastRecord(txtLastPos, myConfigSetting);
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        /// <summary>
        /// Sets only the text box text to "0". This handler does not write a configuration entry
        /// itself or call SetConfigHasChanged.
        /// </summary>
        private void btnResetLastRecordV1_Click(object sender, System.EventArgs e)
        {
            try
            {
                TextBox txtLastPos = (TextBox)((Button)sender).Tag;
                // The casts still run first, so a button whose Tag chain is not TextBox then
                // SortedList throws and is logged before the text is reset.
                SortedList ctlSortedList = (System.Collections.SortedList)txtLastPos.Tag;
                CConfigSetting myConfigSetting = (CConfigSetting)ctlSortedList["configsettingref"];
                txtLastPos.Text = "0";
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        /// <summary>
        /// Behaves exactly like btnReloadLastRecordV1_Click: same Tag chain and the same
        /// ReloadLastRecord call.
        /// </summary>
        private void btnReloadLastRecordV2_Click(object sender, System.EventArgs e)
        {
            try
            {
                TextBox txtLastPos = (TextBox)((Button)sender).Tag;
                SortedList ctlSortedList = (System.Collections.SortedList)txtLastPos.Tag;
                CConfigSetting myConfigSetting = (CConfigSetting)ctlSortedList["configsettingref"];
                ReloadLastRecord(txtLastPos, myConfigSetting);
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        /// <summary>
        /// Behaves exactly like the V1 reset: it sets the text box to "0" after the same Tag casts.
        /// </summary>
        private void btnResetLastRecordV2_Click(object sender, System.EventArgs e)
        {
            try
            {
                TextBox txtLastPos = (TextBox)((Button)sender).Tag;
                SortedList ctlSortedList = (System.Collections.SortedList)txtLastPos.Tag;
                CConfigSetting myConfigSetting = (CConfigSetting)ctlSortedList["configsettingref"];
                txtLastPos.Text = "0";
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        #endregion filemon

        #region eventlog
        /// <summary>
        /// Rebuilds the channel list of an event log grid by running the setting's init routine.
        /// When there are unsaved changes, it first warns that unchecked event log types may remove
        /// configured channels.
        /// </summary>
        private void btnEventLogScan_Click(object sender, System.EventArgs e)
        {
            try
            {
                try
                {
                    // The warning appears only when the main form reports changes.
                    // CMisc.MyMessageBox receives the key "nScanEventLogChannels" and a fixed
                    // dialog size of 520 by 400.
                    if (Globals.myMainForm.GetConfigChanged())
                    {
                        DialogResult myReturn = DialogResult.OK;
                        myReturn = CMisc.MyMessageBox(this, CLanguage.GetStringFromRessource("szEventLogScanTitle", "Scan for new EventLog Channels", myXmlResources, myResources),
                            CLanguage.GetStringFromRessource("szEventLogScanMessage", "You are about to scan for EventLog Channels. Please note that configured channels can be REMOVED" +
                            " if you unchecked one of the EventLog Types. Do you want to continue?", myXmlResources, myResources), true, "nScanEventLogChannels",
                            MessageBoxIcon.Warning, MoreModes.None, "", "", MessageBoxButtons.YesNo, 520, 400);
                        // Any result other than OK leaves before anything is rebuilt, and the
                        // outer finally still resets the cursor.
                        if (myReturn != DialogResult.OK) return;
                    }
                    // The button's Tag is the setting ID. It serves both as the key into
                    // m_myConfigControls and as the argument to
                    // m_myConfigClass.GetConfigSettingByID.
                    string ctlID = (string)((Button)sender).Tag;
                    DataGridView dgControl = (DataGridView)m_myConfigControls[ctlID];
                    // Selection is cleared before the rows are rebuilt; a missing grid skips only
                    // this step.
                    if (dgControl != null) dgControl.ClearSelection();
                    Hashtable cSortedSettings = null;
                    string cSortedSettingsMainKey = "";
                    Globals.myMainForm.Cursor = Cursors.WaitCursor;
                    // The cast requires the ID to refer to a multi-value setting; otherwise the
                    // InvalidCastException is logged and nothing is rebuilt.
                    CConfigSettingMulti myConfigSettingMulti = (CConfigSettingMulti)m_myConfigClass.GetConfigSettingByID(ctlID);
                    // The settings table and main key are fetched before the init routine runs and
                    // are then used to repopulate the grid.
                    cSortedSettings = myConfigSettingMulti.GetConfigSettings();
                    cSortedSettingsMainKey = myConfigSettingMulti.GetConfigSettingName();
                    CConfigInit myConfigInit = null;

                    // The setting's init function name chooses the channel initializer. Any other
                    // name leaves myConfigInit null, so only the grid refresh and the change flag
                    // below run.
                    switch (myConfigSettingMulti.GetInitFunction())
                    {
                        case "eventchannelsv1":
                            myConfigInit = new CConfigInitEventChannelsV1();
                            break;
                        case "eventchannelsv2":
                            myConfigInit = new CConfigInitEventChannelsV2();
                            // The V2 initializer reads its admin and debug options from checkboxes
                            // found by name through FindControl. A missing checkbox leaves that
                            // property as the initializer was constructed.
                            Control myControlAdmin = FindControl(this, "bShowEvtChannelAdmin");
                            if (myControlAdmin != null)
                            {
                                ((CConfigInitEventChannelsV2)myConfigInit).bShowEvtChannelAdmin = ((CheckBox)myControlAdmin).Checked;
                            }
                            Control myControlDebug = FindControl(this, "bShowEvtChannelDebug");
                            if (myControlDebug != null)
                            {
                                ((CConfigInitEventChannelsV2)myConfigInit).bShowEvtChannelDebug = ((CheckBox)myControlDebug).Checked;
                            }
                            break;
                    }
                    // InitConfigSettings receives the stored values in m_myConfigEntry together
                    // with this multi-value setting.
                    if (myConfigInit != null) myConfigInit.InitConfigSettings(m_myConfigEntry, myConfigSettingMulti);
                    // The grid is refilled from the setting's table under its main key. The
                    // configuration is then flagged as changed on every successful pass, whatever
                    // the scan found.
                    SetConfigMultiSortedList(dgControl, cSortedSettings, cSortedSettingsMainKey);
                    Globals.myMainForm.SetConfigHasChanged(true);
                }
                catch (Exception ex)
                {
                    CDebugHelper.DebugOutput(ex);
                }
            }
            finally
            {
                Globals.myMainForm.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Asks the channel initializer to remove configured event log channels through
        /// CleanupConfigSettings, reports the count it returns, then refreshes the grid.
        /// </summary>
        private void btnEventLogRemoveDead_Click(object sender, System.EventArgs e)
        {
            try
            {
                string ctlID = (string)((Button)sender).Tag;
                DataGridView dgControl = (DataGridView)m_myConfigControls[ctlID];
                if (dgControl != null) dgControl.ClearSelection();
                Hashtable cSortedSettings = null;
                string cSortedSettingsMainKey = "";
                try
                {
                    Globals.myMainForm.Cursor = Cursors.WaitCursor;
                    CConfigSettingMulti myConfigSettingMulti = (CConfigSettingMulti)m_myConfigClass.GetConfigSettingByID(ctlID);
                    cSortedSettings = myConfigSettingMulti.GetConfigSettings();
                    cSortedSettingsMainKey = myConfigSettingMulti.GetConfigSettingName();
                    CConfigInit myConfigInit = null;

                    // Uses the same initializer selection and V2 checkbox options as
                    // btnEventLogScan_Click.
                    switch (myConfigSettingMulti.GetInitFunction())
                    {
                        case "eventchannelsv1":
                            myConfigInit = new CConfigInitEventChannelsV1();
                            break;
                        case "eventchannelsv2":
                            myConfigInit = new CConfigInitEventChannelsV2();
                            Control myControlAdmin = FindControl(this, "bShowEvtChannelAdmin");
                            if (myControlAdmin != null)
                            {
                                ((CConfigInitEventChannelsV2)myConfigInit).bShowEvtChannelAdmin = ((CheckBox)myControlAdmin).Checked;
                            }
                            Control myControlDebug = FindControl(this, "bShowEvtChannelDebug");
                            if (myControlDebug != null)
                            {
                                ((CConfigInitEventChannelsV2)myConfigInit).bShowEvtChannelDebug = ((CheckBox)myControlDebug).Checked;
                            }
                            break;
                    }
                    // When no initializer matches, no message is shown, but the grid is still
                    // refreshed and the configuration flagged as changed.
                    if (myConfigInit != null)
                    {
                        // The returned count is appended on its own line below the localized
                        // message; a result of 3, for example, shows "3" on the second line.
                        int RemovedEventLogChannels = myConfigInit.CleanupConfigSettings(m_myConfigEntry, myConfigSettingMulti);
                        // Show messagebox for EventLogChannels cleanup
                        CMisc.MyMessageBox(Globals.myMainForm,
                            CLanguage.GetStringFromRessource("szEventLogRemoveDeadTitle", "Removed not existing Channels", myResources),
                            CLanguage.GetStringFromRessource("szEventLogRemoveDeadMessage", "Successfully removed the following amount of non-existing Event Log channels: ", myResources)
                            + "\r\n" + RemovedEventLogChannels.ToString(),
                            false, "", MessageBoxIcon.Information, System.Windows.Forms.MessageBoxButtons.OK);
                    }
                    SetConfigMultiSortedList(dgControl, cSortedSettings, cSortedSettingsMainKey);
                    Globals.myMainForm.SetConfigHasChanged(true);
                }
                catch (Exception ex)
                {
                    CDebugHelper.DebugOutput(ex);
                }
                finally
                {
                    // The inner finally restores the cursor. The outer catch only sees failures
                    // from the Tag cast or the control lookup, which happen before the cursor
                    // changes.
                    Globals.myMainForm.Cursor = Cursors.Default;
                }
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        /// <summary>
        /// Sets the first cell of every grid row to true, treating column 0 as the selection
        /// checkbox column.
        /// </summary>
        private void btnEventLogSelectAll_Click(object sender, System.EventArgs e)
        {
            try
            {
                string ctlID = (string)((Button)sender).Tag;
                // A missing grid makes dgControl null, so the foreach throws and the exception is
                // logged.
                DataGridView dgControl = (DataGridView)m_myConfigControls[ctlID];
                int iCount = 0;
                foreach (DataGridViewRow ctlRow in dgControl.Rows)
                {
                    ctlRow.Cells[0].Value = true;
                    iCount++;
                }
                // The change flag is raised only when more than one row was visited; with exactly
                // one row the cell is set but the configuration is not marked changed.
                if (iCount > 1)
                {
                    Globals.myMainForm.SetConfigHasChanged(true);
                }
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        /// <summary>
        /// Mirror of the select-all handler: it sets column 0 to false in every row and follows the
        /// same more-than-one-row rule for the change flag.
        /// </summary>
        private void btnEventLogDeSelectAll_Click(object sender, System.EventArgs e)
        {
            try
            {
                string ctlID = (string)((Button)sender).Tag;
                DataGridView dgControl = (DataGridView)m_myConfigControls[ctlID];
                int iCount = 0;
                foreach (DataGridViewRow ctlRow in dgControl.Rows)
                {
                    ctlRow.Cells[0].Value = false;
                    iCount++;
                }
                if (iCount > 1)
                {
                    Globals.myMainForm.SetConfigHasChanged(true);
                }
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        /// <summary>
        /// Reloads live values from the service, then refreshes the control whose ID is in the
        /// button's Tag.
        /// </summary>
        private void btnEventLogReload_Click(object sender, System.EventArgs e)
        {
            try
            {
                Globals.myMainForm.Cursor = Cursors.WaitCursor;
                // Processes pending window messages so the wait cursor is shown before the load
                // starts.
                Application.DoEvents();
                // Service data values are fetched only when the configuration class is of type
                // Service; other types go straight to refreshing the control.
                if (m_myConfigEntry.GetConfigClass().GetConfigType() == ConfigType.Service) Globals.myConfiguration.LoadServiceDataValues(m_myConfigEntry);
                string ctlID = (string)((Button)sender).Tag;
                if (m_myConfigControls[ctlID] != null)
                {
                    // Dispatch uses the exact runtime type name. A DataGridView only has its
                    // selection cleared, and any other control type matches neither branch.
                    if (m_myConfigControls[ctlID].GetType().ToString() == "System.Windows.Forms.DataGridView")
                    {
                        DataGridView dgControl = (DataGridView)m_myConfigControls[ctlID];
                        dgControl.ClearSelection();
                    }
                    else if (m_myConfigControls[ctlID].GetType().ToString() == "System.Windows.Forms.TextBox")
                    {
                        // FillConfigurationValues receives a one-entry table that maps this ID to
                        // its setting, so only that text box is refilled from m_myConfigEntry.
                        Hashtable ctlSortedList = new Hashtable();
                        ctlSortedList.Add(ctlID, m_myConfigClass.GetConfigSettingByID(ctlID));
                        FillConfigurationValues(ctlSortedList, m_myConfigEntry);
                    }
                }
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
            finally
            {
                Globals.myMainForm.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Resets the last-record value in every child entry that belongs to an event log grid's
        /// multi-value setting. The button's Tag SortedList supplies the grid's setting ID, the ID
        /// of the value to reset, and that value's type.
        /// </summary>
        private void btnEventLogResetLastRecords_Click(object sender, System.EventArgs e)
        {
            try
            {
                SortedList ctlSortedList = (System.Collections.SortedList)((Button)sender).Tag;
                string myDataGridID = (string)ctlSortedList["configsettingdatagridid"];
                string myResetLastRecordID = (string)ctlSortedList["configsettingresetsettingid"];
                string myResetLastRecordType = (string)ctlSortedList["configsettingresetsettingtype"];

                DataGridView dgControl = (DataGridView)m_myConfigControls[myDataGridID];
                if (dgControl != null) dgControl.ClearSelection();
                Hashtable cSortedSettings = null;
                string cSortedSettingsMainKey = "";
                try
                {
                    Globals.myMainForm.Cursor = Cursors.WaitCursor;
                    CConfigSettingMulti myConfigSettingMulti = (CConfigSettingMulti)m_myConfigClass.GetConfigSettingByID(myDataGridID);
                    cSortedSettings = myConfigSettingMulti.GetConfigSettings();
                    cSortedSettingsMainKey = myConfigSettingMulti.GetConfigSettingName();

                    int icount = 0;
                    // Child values live in the parent entry's configuration table under keys made
                    // of the main key, a colon and a sub key.
                    foreach (string key in m_myConfigEntry.GetConfigurationValues().Keys)
                    {
                        // The colon in the prefix stops a main key from matching a longer name
                        // that only starts with it; main key "A" matches "A:x" but not "AB:x".
                        if (key.StartsWith(cSortedSettingsMainKey + ":"))
                        {
                            // For the key "A:x", IndexOf finds the first colon and myKey becomes
                            // "x".
                            string myKey = key.Substring(key.IndexOf(':') + 1);
                            CConfigEntry myConfigEntry = (CConfigEntry)m_myConfigEntry.GetConfigurationValues()[key];
                            // The type "int" stores the integer 0; any other type string,
                            // including null, stores the text "0".
                            if (myResetLastRecordType == "int")
                                myConfigEntry.SetConfigurationValue(myResetLastRecordID, 0);
                            else
                                myConfigEntry.SetConfigurationValue(myResetLastRecordID, "0");
                            // Flags the child entry so its data values count as changed.
                            myConfigEntry.SetDataValuesChanged(true);
                        }
                        // icount increases for every key in the table, matching or not, so any
                        // non-empty table raises the form's change flag.
                        icount++;
                    }
                    if (icount > 0)
                    {
                        Globals.myMainForm.SetConfigHasChanged(true);
                    }
                }
                catch (Exception ex)
                {
                    // An error whose message starts with ERROR_INVALID_CONFIGSETTINGID is dropped
                    // without logging; every other error is logged.
                    if (ex.Message.StartsWith("ERROR_INVALID_CONFIGSETTINGID"))
                        cSortedSettings = null;
                    else
                        CDebugHelper.DebugOutput(ex);
                }
                finally
                {
                    Globals.myMainForm.Cursor = Cursors.Default;
                }
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        #endregion eventlog

        #region filemon

        /// <summary>
        /// File monitor counterpart of btnEventLogResetLastRecords_Click. It resets the
        /// last-position value in every child entry of the grid's multi-value setting, using the
        /// same Tag keys and the same int-or-string rule.
        /// </summary>
        private void btnFileMonResetAllLastPos_Click(object sender, System.EventArgs e)
        {
            try
            {
                SortedList ctlSortedList = (System.Collections.SortedList)((Button)sender).Tag;
                string myDataGridID = (string)ctlSortedList["configsettingdatagridid"];
                string myResetLastRecordID = (string)ctlSortedList["configsettingresetsettingid"];
                string myResetLastRecordType = (string)ctlSortedList["configsettingresetsettingtype"];

                DataGridView dgControl = (DataGridView)m_myConfigControls[myDataGridID];
                // Unlike the event log handler, there is no null check here. A missing grid throws
                // before any entry is reset, and the outer catch logs the exception.
                dgControl.ClearSelection();
                Hashtable cSortedSettings = null;
                string cSortedSettingsMainKey = "";
                try
                {
                    Globals.myMainForm.Cursor = Cursors.WaitCursor;
                    CConfigSettingMulti myConfigSettingMulti = (CConfigSettingMulti)m_myConfigClass.GetConfigSettingByID(myDataGridID);
                    cSortedSettings = myConfigSettingMulti.GetConfigSettings();
                    cSortedSettingsMainKey = myConfigSettingMulti.GetConfigSettingName();
                    
                    int icount = 0;
                    // Key matching, the value type, icount and the change flag work exactly as in
                    // btnEventLogResetLastRecords_Click.
                    foreach (string key in m_myConfigEntry.GetConfigurationValues().Keys)
                    {
                        if(key.StartsWith(cSortedSettingsMainKey + ":"))
                        {
                            string myKey = key.Substring(key.IndexOf(':') + 1);
                            CConfigEntry myConfigEntry = (CConfigEntry)m_myConfigEntry.GetConfigurationValues()[key];
                            if (myResetLastRecordType == "int")
                                myConfigEntry.SetConfigurationValue(myResetLastRecordID, 0);
                            else
                                myConfigEntry.SetConfigurationValue(myResetLastRecordID, "0");
                            myConfigEntry.SetDataValuesChanged(true);
                        }
                        icount++;
                    }
                    if (icount > 0)
                    {
                        Globals.myMainForm.SetConfigHasChanged(true);
                    }
                }
                catch (Exception ex)
                {
                    if (ex.Message.StartsWith("ERROR_INVALID_CONFIGSETTINGID"))
                        cSortedSettings = null;
                    else
                        CDebugHelper.DebugOutput(ex);
                }
                finally
                {
                    Globals.myMainForm.Cursor = Cursors.Default;
                }
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        /// <summary>
        /// Sets the single last-position text box registered under the reset setting ID to "0",
        /// whatever the configured type is.
        /// </summary>
        private void btnFileMonResetLastPos_Click(object sender, System.EventArgs e)
        {
            try
            {
                SortedList ctlSortedList = (System.Collections.SortedList)((Button)sender).Tag;
                string myResetLastRecordID = (string)ctlSortedList["configsettingresetsettingid"];
                string myResetLastRecordType = (string)ctlSortedList["configsettingresetsettingtype"];

                TextBox myResetLastRecordTextBox = (TextBox)m_myConfigControls[myResetLastRecordID];
                // When no control is registered under that ID, nothing is changed.
                if (myResetLastRecordTextBox != null) myResetLastRecordTextBox.Text = "0";
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }

        }

        #endregion filemon

        #region syslog

        /// <summary>
        /// Opens a non-modal passive syslog test window filled from the listener settings on this
        /// form. Each value keeps the default set below when its control is absent: port 514, a
        /// newline separator, and the fixed server text.
        /// </summary>
        private void btnPassiveSyslogTest_Click(object sender, System.EventArgs e)
        {
            try
            {
                string szSyslogServer        = "0.0.0.0";
                string szMsgSep              = "\n";
                int    nSyslogPort           = 514;
                bool   bEnableCommunicate    = false;
                string szMessageToSend       = "";
                string szMessageExpected     = "";
                if (m_myConfigControls["szMyIPAddress"] != null)    szSyslogServer              = ((ComboBox)m_myConfigControls["szMyIPAddress"]).Text;
                // int.Parse throws on an empty or non-numeric port. The catch logs the exception,
                // and the test window is not opened.
                if (m_myConfigControls["nListenPort"] != null)      nSyslogPort                 = int.Parse(((TextBox)m_myConfigControls["nListenPort"]).Text);
                if (m_myConfigControls["szTCPMsgSep"] != null)      szMsgSep                    = ((TextBox)m_myConfigControls["szTCPMsgSep"]).Text;
                // The expression evaluates to the checkbox's Checked state; the message texts
                // below are read only when it is true.
                if (m_myConfigControls["nEnableCommunicate"] != null)bEnableCommunicate         = (((CheckBox)m_myConfigControls["nEnableCommunicate"]).Checked ? 1 : 0) == 0 ? false : true;
                if (bEnableCommunicate)
                {
                    if (m_myConfigControls["szMessageToSend"] != null)  szMessageToSend         = ((TextBox)m_myConfigControls["szMessageToSend"]).Text;
                    if (m_myConfigControls["szMessageExpected"] != null)szMessageExpected       = ((TextBox)m_myConfigControls["szMessageExpected"]).Text;
                }
                frmToolsPassiveSyslog myToolsPassiveSyslog = new frmToolsPassiveSyslog();
                myToolsPassiveSyslog.SetSyslogServer(szSyslogServer);
                myToolsPassiveSyslog.SetSyslogPort(nSyslogPort);
                myToolsPassiveSyslog.SetMsgSep(szMsgSep);
                // The message texts reach the tool only when communication is enabled.
                if(bEnableCommunicate)
                {
                    myToolsPassiveSyslog.SetSendMsg(szMessageExpected);
                    myToolsPassiveSyslog.SetExpectedMsg(szMessageToSend);
                }
                CMisc.SetFormStartPosition(myToolsPassiveSyslog, Globals.myMainForm);
                // Showing the window with this form as owner keeps it above this form without
                // blocking it.
                myToolsPassiveSyslog.Show(this);
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        /// <summary>
        /// Opens the syslog sender tool with the protocol, target, separator and TLS options read
        /// from this form. Defaults are used for any control that is absent.
        /// </summary>
        private void btnButtonSendSyslog_Click(object sender, System.EventArgs e)
        {
            try
            {
                int nProtocolType = 1;
                string szSyslogServer = "0.0.0.0";
                string szMsgSep = "\n";
                int nSyslogPort = 514;
                bool bUseTls = false;
                int nTlsMode = 0;
                string szTlsCa = "";
                string szTlsCert = "";
                string szTlsKey = "";
                // Errors whose messages start with ERROR_INVALID_NUMBER or ERROR_RADIO_NOT_CHECKED
                // are ignored without logging, and the protocol type stays 1. Other errors are
                // logged, and the tool still opens.
                if (m_myConfigControls["nProtocolType"] != null)
                {
                    // Get ComboBox Values
                    try { nProtocolType = GetConfigValueInt((ComboBox)m_myConfigControls["nProtocolType"], null, null); }
                    catch (Exception ex)
                    {
                        if (!ex.Message.StartsWith("ERROR_INVALID_NUMBER") && !ex.Message.StartsWith("ERROR_RADIO_NOT_CHECKED"))
                        {
                            CDebugHelper.DebugOutput(ex);
                        }
                    }
                }
                if (m_myConfigControls["szMyIPAddress"] != null)    szSyslogServer  = ((ComboBox)m_myConfigControls["szMyIPAddress"]).Text;
                // As in the passive test, a non-numeric port aborts the whole handler before the
                // tool is created.
                if (m_myConfigControls["nListenPort"] != null)      nSyslogPort     = int.Parse(((TextBox)m_myConfigControls["nListenPort"]).Text);
                if (m_myConfigControls["szTCPMsgSep"] != null)      szMsgSep        = ((TextBox)m_myConfigControls["szTCPMsgSep"]).Text;
                if (m_myConfigControls["nUseSSL"] != null)          bUseTls         = ((CheckBox)m_myConfigControls["nUseSSL"]).Checked;
                // SelectedIndex is -1 when nothing is selected, and that value is passed on as the
                // TLS mode.
                if (m_myConfigControls["nTLSMode"] != null)         nTlsMode        = ((ComboBox)m_myConfigControls["nTLSMode"]).SelectedIndex;
                if (m_myConfigControls["szTLSCAFile"] != null)      szTlsCa         = ((TextBox)m_myConfigControls["szTLSCAFile"]).Text;
                if (m_myConfigControls["szTLSCertFile"] != null)    szTlsCert       = ((TextBox)m_myConfigControls["szTLSCertFile"]).Text;
                if (m_myConfigControls["szTLSKeyFile"] != null)     szTlsKey        = ((TextBox)m_myConfigControls["szTLSKeyFile"]).Text;
                frmToolsSendSyslog myToolsSendSyslog = new frmToolsSendSyslog();
                myToolsSendSyslog.SetProtocolType(nProtocolType);
                myToolsSendSyslog.SetSyslogServer(szSyslogServer);
                myToolsSendSyslog.SetSyslogPort(nSyslogPort);
                myToolsSendSyslog.SetMsgSep(szMsgSep);
                myToolsSendSyslog.SetUseTls(bUseTls);
                myToolsSendSyslog.SetTlsMode(nTlsMode);
                // Each pair of backslashes in the stored path text is collapsed to one before it
                // is passed on, so a path with doubled separators reaches the tool with single
                // ones.
                myToolsSendSyslog.SetCommonCA(szTlsCa.Replace(@"\\", @"\"));
                myToolsSendSyslog.SetCertificate(szTlsCert.Replace(@"\\", @"\"));
                myToolsSendSyslog.SetKey(szTlsKey.Replace(@"\\", @"\"));
                CMisc.SetFormStartPosition(myToolsSendSyslog, Globals.myMainForm);
                myToolsSendSyslog.Show(this);
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        #endregion syslog


        #region communication

        /// <summary>
        /// Shows the slider value together with its unit as a tooltip for time-based integer
        /// settings.
        /// </summary>
        private void trackBar_ValueChanged(object sender, System.EventArgs e)
        {
            try
            {
                var trackBar = (TrackBar)sender;
                var configSetting = (CConfigSetting)trackBar.Tag;
                string valueText = trackBar.Value.ToString();
                // Only setting type 2 is handled; for every other type the tooltip is left
                // unchanged.
                if (configSetting.GetConfigSettingType() == 2)  // TimeBased CconfigSetting!!
                {
                    // If the unit helper returns "sec", a slider value of 30 produces the tooltip
                    // "30 sec".
                    valueText = valueText + " " + ((CConfigSettingInt)configSetting).GetConfigSettingUnitHelper();
                    TTHelper.SetToolTip(trackBar, valueText);
                }
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        #endregion communication

        #region diverse

        /// <summary>
        /// Link handling is delegated to CMisc.HandleLinkLableClick, which receives the label
        /// itself as well as the event arguments.
        /// </summary>
        private void lblLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            CMisc.HandleLinkLableClick(sender, e, (LinkLabel)sender);
        }

        /// <summary>
        /// Rebuilds a URL label from host, port, path and optional SSL controls. Their IDs are
        /// stored in the label's Tag SortedList under "host", "port", "url" and "ssl".
        /// </summary>
        private void lblLink_TextChanged(object sender, System.EventArgs e)
        {
            try
            {
                SortedList ctlDetails = (SortedList)((LinkLabel)sender).Tag;
                // Any of these IDs may be missing; the lookup then yields null and that part of
                // the address is skipped.
                TextBox txtHost = (TextBox)m_myConfigControls[ctlDetails["host"]];
                TextBox txtPort = (TextBox)m_myConfigControls[ctlDetails["port"]];
                TextBox txtUrl = (TextBox)m_myConfigControls[ctlDetails["url"]];

                LinkLabel myLink = (LinkLabel)sender;
                string myLinkLableText = "";
                // With an SSL checkbox, the scheme follows its state and that scheme's default
                // port is omitted. Unchecked with port "8080" appends ":8080", while checked with
                // port "443" appends nothing.
                if (ctlDetails["ssl"] != null)
                {
                    CheckBox chkSsl = (CheckBox)m_myConfigControls[ctlDetails["ssl"]];
                    myLinkLableText = chkSsl.Checked == false ? "http://" : "https://";
                    if (txtHost != null)
                    {
                        myLinkLableText = myLinkLableText + txtHost.Text;
                    }
                    if (txtPort != null)
                    {
                        if ((chkSsl.Checked == false && txtPort.Text != "80") || (chkSsl.Checked == true && txtPort.Text != "443"))
                            myLinkLableText = myLinkLableText + ":" + txtPort.Text;
                    }
                }
                else
                {
                    // Without an SSL checkbox, the scheme is always plain http and only port "80"
                    // is omitted.
                    myLinkLableText = "http://";
                    if (txtHost != null)
                    {
                        myLinkLableText = myLinkLableText + txtHost.Text;
                    }
                    if (txtPort != null)
                    {
                        // The comparison is on the text, so "080" or " 80" still shows the port.
                        if (txtPort.Text != "80")
                            myLinkLableText = myLinkLableText + ":" + txtPort.Text;
                    }
                }
                if (txtUrl != null)
                {
                    // The path text is appended exactly as typed, without adding a separator.
                    myLinkLableText = myLinkLableText + txtUrl.Text;
                }
                myLink.Text = myLinkLableText;

                // A single link covering the whole text means a click anywhere on the label opens
                // the composed address.
                myLink.Links.Clear();
                myLink.Links.Add(0, myLinkLableText.Length, myLinkLableText);

            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        /// <summary>
        /// Redraws a colored sample line in a RichTextBox from the post-process rule grid named
        /// under "datagrid" in the box's Tag SortedList.
        /// </summary>
        private void lblPostProcess_TextChanged(object sender, System.EventArgs e)
        {
            try
            {
                SortedList ctlSortedList = (SortedList)((RichTextBox)sender).Tag;
                DataGridView dgPostProcessRules = (DataGridView)m_myConfigControls[ctlSortedList["datagrid"]];
                RichTextBox lblPostProcess = (RichTextBox)sender;
                // Cleared first, so each call rebuilds the entire preview rather than appending to
                // the previous one.
                lblPostProcess.Text = "";
                foreach (DataGridViewRow ctlRow in dgPostProcessRules.Rows)
                {
                    string szPostProcessValue = "";
                    // Cells are read by position: column 1 holds the syntax combo and column 2 the
                    // parse value. Null cells become empty strings.
                    if (((DataGridViewTextBoxCell)ctlRow.Cells[0]).Value != null) szPostProcessValue = ((DataGridViewTextBoxCell)ctlRow.Cells[0]).Value.ToString();
                    string szPostProcessSyntax = "";
                    if (((DataGridViewComboBoxCell)ctlRow.Cells[1]).Value != null) szPostProcessSyntax = ((DataGridViewComboBoxCell)ctlRow.Cells[1]).Value.ToString();
                    string szPostProcessParsValue = "";
                    if (((DataGridViewTextBoxCell)ctlRow.Cells[2]).Value != null) szPostProcessParsValue = ((DataGridViewTextBoxCell)ctlRow.Cells[2]).Value.ToString();

                    // The syntax is matched against localized display names fetched from the
                    // resources on every row. A syntax that matches none of them appends nothing
                    // for that row.
                    string szInteger = CLanguage.GetStringFromRessource("szInteger", "szInteger", myXmlResources, myResources);
                    if (szPostProcessSyntax == szInteger)
                        AppendTextRichTextBox(lblPostProcess, @"12345", Color.DarkGreen);
                    else if (szPostProcessSyntax == CLanguage.GetStringFromRessource("szIPv4", "szIPv4", myXmlResources, myResources))
                        AppendTextRichTextBox(lblPostProcess, @"192.168.0.1", Color.DarkBlue);
                    else if (szPostProcessSyntax == CLanguage.GetStringFromRessource("szCharMatch", "szCharMatch", myXmlResources, myResources))
                        AppendTextRichTextBox(lblPostProcess, szPostProcessParsValue, Color.DarkMagenta);
                    else if (szPostProcessSyntax == CLanguage.GetStringFromRessource("szROM", "szROM", myXmlResources, myResources))
                        AppendTextRichTextBox(lblPostProcess, @"$R$E$M$A$I$N$D$E$R$$$M$S$G$$$$$$$$$$$$$$$", Color.DarkRed);
                    else if (szPostProcessSyntax == CLanguage.GetStringFromRessource("szWord", "szWord", myXmlResources, myResources))
                        AppendTextRichTextBox(lblPostProcess, @"aWord", Color.DarkOrange);
                    else if (szPostProcessSyntax == CLanguage.GetStringFromRessource("szUpTo", "szUpTo", myXmlResources, myResources))
                        AppendTextRichTextBox(lblPostProcess, szPostProcessParsValue, Color.DarkViolet);
                    else if (szPostProcessSyntax == CLanguage.GetStringFromRessource("szIsoTimestamp", "szIsoTimestamp", myXmlResources, myResources))
                        AppendTextRichTextBox(lblPostProcess, Convert.ToDateTime(DateTime.Now).ToString("yyyy-MM-dd hh:mm:tt"), Color.DarkCyan);
                    else if (szPostProcessSyntax == CLanguage.GetStringFromRessource("szUnixTimestamp", "szUnixTimestamp", myXmlResources, myResources))
                        AppendTextRichTextBox(lblPostProcess, Convert.ToDateTime(DateTime.Now).ToString("mmm dd hh:mm:ss"), Color.DarkCyan);
                }
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }

        }

        /// <summary>
        /// Appends colored text without recoloring existing text. The caret moves to the end with a
        /// zero-length selection so the color applies only to the inserted text. The selection
        /// color is then reset to the box's ForeColor for anything appended afterwards.
        /// </summary>
        private void AppendTextRichTextBox(RichTextBox box, string text, Color color)
        {
            box.SelectionStart = box.TextLength;
            box.SelectionLength = 0;
            box.SelectionColor = color;
            box.AppendText(text);
            box.SelectionColor = box.ForeColor;
        }

        /// <summary>
        /// Sets the wait cursor only once the form has loaded. The outer finally resets the default
        /// cursor before returning, including on the early return when m_bLoaded is false.
        /// </summary>
        private void dgEvent_CellClick(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            try
            {
                try
                {
                    if (m_bLoaded == false) return;
                    Globals.myMainForm.Cursor = Cursors.WaitCursor;
                }
                catch (Exception ex)
                {
                    CDebugHelper.DebugOutput(ex);
                }
            }
            finally
            {
                Globals.myMainForm.Cursor = Cursors.Default;
            }
        }

        #endregion diverse
    }
}
