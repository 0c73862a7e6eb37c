/*
 * Event handlers and helpers that keep a configuration form's grids in step with the configuration
 * objects behind them. Each grid's Tag holds either a CConfigSetting or a SortedList that carries
 * it under "configsettingref", together with "currentindex", "controlnameprepend" and
 * "updatecontrolid". On event grids, each row's Tag holds a CConfigEntry. When the row changes,
 * the values in the edit controls are pulled into the row being left and then filled from the row
 * being entered. Data grids react to edits, combo picks and row deletes by setting the text of the
 * control named under "updatecontrolid" to "Change" and flagging the toolbar. The rest fills a
 * rule-set selector, builds SNMP OID tooltips, finds controls by name, puts images on buttons and
 * runs a one-shot refresh.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.Collections;
using System.Data.OleDb;
using System.IO;

using telvizo.configuration;

namespace telvizo.configuration.client
{
    public partial class frmConfig : Form
    {
        private struct FilenamePreviewSegment
        {
            public int Start;
            public int Length;
            public Color Color;
        }

        /// <summary>
        /// Writes an edited cell back into the CConfigEntry held in that row's Tag. Column 0 is a
        /// checkbox cell named "chk" plus the setting name, and its value becomes the entry's bool
        /// "nEnabled". Column 1 is a text cell named "txt" plus the setting name, and its value
        /// becomes the entry's display name. The wait cursor set here is always reset in finally.
        /// </summary>
        private void dgEvent_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // While m_bLoaded is false the form is still filling the grid, so values written
                // then are not counted as edits.
                if (!this.m_bLoaded)
                {
                    return;
                }

                Globals.myMainForm.Cursor = Cursors.WaitCursor;
                DataGridView myControlRef = (DataGridView)sender;
                // A selected row with no entry in its Tag has nothing to write to. The return
                // still passes through finally, so the cursor is reset.
                if (myControlRef.SelectedRows == null || myControlRef.SelectedRows[0].Tag == null)
                {
                    return;
                }

                CConfigSetting myConfigSetting = null;
                Hashtable myConfigSettings = null;
                int currentRowIndex = -1;
                // The type is compared by its name string. Any Tag that is not a SortedList is
                // taken to be the setting itself.
                if (myControlRef.Tag.GetType().ToString() != "System.Collections.SortedList")
                {
                    myConfigSetting = (CConfigSetting)myControlRef.Tag;
                }
                else
                {
                    SortedList mySortedList = (SortedList)myControlRef.Tag;
                    myConfigSetting = (CConfigSetting)mySortedList["configsettingref"];
                    currentRowIndex = (int)mySortedList["currentindex"];
                }

                // Only the multi and enum setting kinds expose child settings. Any other kind
                // leaves myConfigSettings null.
                if (myConfigSetting.GetType().ToString() == "telvizo.configuration.client.CConfigSettingMulti")
                {
                    myConfigSettings = ((CConfigSettingMulti)myConfigSetting).GetConfigSettings();
                }
                else if (myConfigSetting.GetType().ToString() == "telvizo.configuration.client.CConfigSettingEnum")
                {
                    myConfigSettings = ((CConfigSettingEnum)myConfigSetting).GetConfigSettings();
                }

                DataGridViewRow myRow = myControlRef.Rows[e.RowIndex];
                CConfigEntry myConfigEntry = (CConfigEntry)myRow.Tag;
                string szTagName = myConfigSetting.GetConfigSettingName();
                if (myConfigEntry != null)
                {
                    if (e.ColumnIndex == 0)
                    {
                        // The cell is found by name, so the column names must follow the "chk" or
                        // "txt" plus setting name pattern. A null value fails the bool cast, and
                        // the catch logs it without flagging a change.
                        bool bChecked = (bool)myRow.Cells["chk" + szTagName].Value;
                        myConfigEntry.SetConfigurationValueBool(null, "nEnabled", bChecked);
                    }
                    else if (e.ColumnIndex == 1)
                    {
                        string maptoName = (string)myRow.Cells["txt" + szTagName].Value;
                        myConfigEntry.SetDisplayName(maptoName);
                    }
                }

                // This is also reached when the row's entry is null or the column is neither 0 nor
                // 1, so any edit of a tagged row marks the configuration as changed.
                Globals.myMainForm.SetConfigHasChanged(true);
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
        /// When the user clicks a row other than the one stored under "currentindex", the edit
        /// controls' values are saved into the stored row's entry before the selection moves. This
        /// happens only when the setting has child settings and the main form reports its save
        /// button as enabled.
        /// </summary>
        private void dgEvent_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            DataGridView myControlRef = (DataGridView)sender;

            try
            {
                Globals.myMainForm.Cursor = Cursors.WaitCursor;

                // A header row has index -1 and has no entry to save.
                if (e.RowIndex == -1 || myControlRef.Rows[e.RowIndex] == null)
                {
                    return;
                }

                CConfigSetting myConfigSetting = null;
                Hashtable myConfigSettings = null;
                int currentRowIndex = -1;
                if (myControlRef.Tag.GetType().ToString() != "System.Collections.SortedList")
                {
                    myConfigSetting = (CConfigSetting)myControlRef.Tag;
                }
                else
                {
                    SortedList mySortedList = (SortedList)myControlRef.Tag;
                    myConfigSetting = (CConfigSetting)mySortedList["configsettingref"];
                    currentRowIndex = (int)mySortedList["currentindex"];
                    // Clicking the row that is already current leaves nothing to save.
                    if (e.RowIndex == currentRowIndex)
                    {
                        return;
                    }
                }

                if (myConfigSetting.GetType().ToString() == "telvizo.configuration.client.CConfigSettingMulti")
                {
                    myConfigSettings = ((CConfigSettingMulti)myConfigSetting).GetConfigSettings();
                }
                else if (myConfigSetting.GetType().ToString() == "telvizo.configuration.client.CConfigSettingEnum")
                {
                    myConfigSettings = ((CConfigSettingEnum)myConfigSetting).GetConfigSettings();
                }

                if ((e.ColumnIndex != 0 || myControlRef.Rows[e.RowIndex].Cells[e.ColumnIndex].GetType().ToString() != "DataGridViewCheckBoxCell") && myConfigSettings != null)
                {
                    // Values are pulled only while the main form's save toolbar button is enabled.
                    if (Globals.myMainForm.GetToolBarSaveEnabled())
                    {
                        // currentRowIndex stays -1 when the Tag is a plain setting, or when no row
                        // was current on the last selection pass. In either case there is no
                        // source row.
                        if (currentRowIndex != -1)
                        {
                            if (e.RowIndex != currentRowIndex)
                            {
                                DataGridViewRow currentRow = myControlRef.Rows[currentRowIndex];
                                CConfigEntry sourceConfigEntry = (CConfigEntry)currentRow.Tag;
                                // Passes the child settings, the entry of the row being left and
                                // the control-name prefix stored under "controlnameprepend".
                                PullConfigurationValues(myConfigSettings, sourceConfigEntry, (string)((SortedList)myControlRef.Tag)["controlnameprepend"]);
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
                Globals.myMainForm.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// On a selection change, enables or disables the controls in the group box named "gr" plus
        /// the grid's name. It saves those controls into the row stored under "currentindex", then
        /// fills them from the first selected row's entry. Unlike the other handlers, it takes the
        /// Tag to be a SortedList. Any other Tag fails the cast and is caught and logged.
        /// </summary>
        private void dgEvent_SelectionChanged(object sender, EventArgs e)
        {
            DataGridView myControlRef = (DataGridView)sender;
            // currentRowIndexa is the row stored by the previous pass, and currentRowIndex is the
            // row of the grid's current cell now. For example, with 2 stored and the user moving
            // to row 5, row 2's entry is pulled, row 5's entry is filled, and finally stores 5.
            int currentRowIndexa = -1;
            int currentRowIndex = -1;

            try
            {
                Globals.myMainForm.Cursor = Cursors.WaitCursor;
                currentRowIndexa = (int)((SortedList)myControlRef.Tag)["currentindex"];
                if (myControlRef.CurrentCell != null)
                {
                    currentRowIndex = myControlRef.CurrentCell.RowIndex;
                }

                string szCombobox = "gr" + myControlRef.Name;
                // A grid without a matching group box skips the pull and the fill, but finally
                // still updates the stored index.
                if (myControlRef.Parent.Controls[szCombobox] != null)
                {
                    GroupBox myGroupBox = (GroupBox)myControlRef.Parent.Controls[szCombobox];
                    bool bEnable = true;
                    // With no row selected, every control in the group box is disabled.
                    if (myControlRef.SelectedRows == null || myControlRef.SelectedRows.Count == 0)
                    {
                        bEnable = false;
                    }
                    else
                    {

                        CConfigSetting myConfigSetting = null;
                        Hashtable myConfigSettings = null;
                        myConfigSetting = (CConfigSetting)((SortedList)myControlRef.Tag)["configsettingref"];
                        if (myConfigSetting.GetType().ToString() == "telvizo.configuration.client.CConfigSettingMulti")
                        {
                            myConfigSettings = ((CConfigSettingMulti)myConfigSetting).GetConfigSettings();
                        }
                        else if (myConfigSetting.GetType().ToString() == "telvizo.configuration.client.CConfigSettingEnum")
                        {
                            myConfigSettings = ((CConfigSettingEnum)myConfigSetting).GetConfigSettings();
                        }


                        if (currentRowIndexa != -1)
                        {
                            // A stored index can outlive removed rows. For example, 4 stored with
                            // only 3 rows left skips the save.
                            if (myControlRef.Rows.Count > (currentRowIndexa))
                            {
                                if (myControlRef.Rows[currentRowIndexa] != null)
                                {
                                    if (currentRowIndex != currentRowIndexa)
                                    {
                                        // currentRowIndex is -1 when the grid has no current cell,
                                        // so there is no move to save for.
                                        if (Globals.myMainForm.GetToolBarSaveEnabled() && currentRowIndex != -1)
                                        {
                                            DataGridViewRow currentRow = myControlRef.Rows[currentRowIndexa];
                                            CConfigEntry sourceConfigEntry = (CConfigEntry)currentRow.Tag;
                                            PullConfigurationValues(myConfigSettings, sourceConfigEntry, (string)((SortedList)myControlRef.Tag)["controlnameprepend"]);
                                        }
                                    }
                                }
                            }
                        }

                        CConfigEntry sourceConfigEntry2 = null;

                        // The controls always show the entry of the first selected row.
                        sourceConfigEntry2 = (CConfigEntry)myControlRef.SelectedRows[0].Tag;

                        // A row without an entry, such as a newly added one, gets a fresh
                        // CConfigEntry. It is built from this form's entry's config class and the
                        // child settings, and it is stored in the row so later pulls have a
                        // target.
                        if (sourceConfigEntry2 == null)
                        {
                            sourceConfigEntry2 = new CConfigEntry(this.m_myConfigEntry.GetConfigClass(), myConfigSettings);
                            myControlRef.SelectedRows[0].Tag = sourceConfigEntry2;
                        }

                        // The fill must come after the pull, or the previous row's unsaved control
                        // values would be overwritten before they are stored.
                        FillConfigurationValues(myConfigSettings, sourceConfigEntry2, (string)((SortedList)myControlRef.Tag)["controlnameprepend"]);

                    }

                    // Only the group box's direct children are switched. Nested controls follow
                    // their container's Enabled state.
                    foreach (Control myControl in myGroupBox.Controls)
                    {
                        myControl.Enabled = bEnable;
                    }

                }

            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
            finally
            {
                // Runs even after an exception, so the stored index follows the grid's current
                // cell. It is -1 when no cell is current. A pass with a current cell but no selected
                // row (Mono clears the selection before it selects the new row) keeps the row that
                // is being left, so the next pass still saves the controls into it.
                if (myControlRef.Tag.GetType().ToString() == "System.Collections.SortedList"
                    && (currentRowIndex == -1 || myControlRef.SelectedRows.Count > 0))
                {
                    ((SortedList)myControlRef.Tag)["currentindex"] = currentRowIndex;
                }
                Globals.myMainForm.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// For data grids, any cell edit made after loading sets the text of the control named
        /// under "updatecontrolid" to "Change" and calls SetToolBarSaved(true).
        /// </summary>
        private void dgData_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // Values written while the grid is filled are no edits.
                if (!this.m_bLoaded)
                {
                    return;
                }

                DataGridView myControlRef = (DataGridView)sender;
                CConfigSetting myConfigSetting = null;
                if (myControlRef.Tag.GetType().ToString() != "System.Collections.SortedList")
                {
                    myConfigSetting = (CConfigSetting)myControlRef.Tag;
                }
                else
                {
                    SortedList mySortedList = (SortedList)myControlRef.Tag;
                    myConfigSetting = (CConfigSetting)mySortedList["configsettingref"];
                    if (mySortedList["updatecontrolid"] != null)
                    {
                        // The search starts at the form and descends into nested containers. If no
                        // control has that name, only the toolbar is updated.
                        Control myControl = FindControl(this, (string)mySortedList["updatecontrolid"]);
                        if (myControl != null)
                        {
                            myControl.Text = "Change";
                        }
                    }
                }


                Globals.myMainForm.SetToolBarSaved(true);

            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        /// <summary>
        /// DataGridView reuses its editing control, so the handler is removed before it is added.
        /// This keeps exactly one subscription however often the editor is shown. The grid's Tag is
        /// copied so the combo box handler can read the same SortedList.
        /// </summary>
        private void dgData_EditingControlShowingEventHandler(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            try
            {
                DataGridView myControlRef = (DataGridView)sender;
                ComboBox myCombobox = e.Control as ComboBox;
                if (myCombobox != null)
                {
                    myCombobox.Tag = myControlRef.Tag;
                    myCombobox.SelectedIndexChanged -= new EventHandler(this.dgData_ComboBoxSelectedIndexChanged);
                    myCombobox.SelectedIndexChanged += new EventHandler(this.dgData_ComboBoxSelectedIndexChanged);
                }

            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        /// <summary>
        /// Does the same marking as a cell edit, but it runs on each pick in the drop-down, before
        /// the cell commits its value.
        /// </summary>
        private void dgData_ComboBoxSelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                ComboBox myCombobox = (ComboBox)sender;
                CConfigSetting myConfigSetting = null;
                if (myCombobox.Tag.GetType().ToString() != "System.Collections.SortedList")
                {
                    myConfigSetting = (CConfigSetting)myCombobox.Tag;
                }
                else
                {
                    SortedList mySortedList = (SortedList)myCombobox.Tag;
                    myConfigSetting = (CConfigSetting)mySortedList["configsettingref"];
                    if (mySortedList["updatecontrolid"] != null)
                    {
                        Control myControl = FindControl(this, (string)mySortedList["updatecontrolid"]);
                        if (myControl != null)
                        {
                            myControl.Text = "Change";
                        }
                    }
                }


                Globals.myMainForm.SetToolBarSaved(true);

            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }

        }

        /// <summary>
        /// Does the same marking as a cell edit after the user deletes a row.
        /// </summary>
        private void dgData_UserDeletedRow(object sender, DataGridViewRowEventArgs e)
        {
            // Mono raises this for the rows that Rows.Clear removes while the grid is filled.
            if (!this.m_bLoaded)
                return;
            DataGridView myControlRef = (DataGridView)sender;
            CConfigSetting myConfigSetting = null;
            if (myControlRef.Tag.GetType().ToString() != "System.Collections.SortedList")
            {
                myConfigSetting = (CConfigSetting)myControlRef.Tag;
            }
            else
            {
                SortedList mySortedList = (SortedList)myControlRef.Tag;
                myConfigSetting = (CConfigSetting)mySortedList["configsettingref"];
                if (mySortedList["updatecontrolid"] != null)
                {
                    Control myControl = FindControl(this, (string)mySortedList["updatecontrolid"]);
                    if (myControl != null)
                    {
                        myControl.Text = "Change";
                    }
                }
            }

            Globals.myMainForm.SetToolBarSaved(true);
        }

        /// <summary>
        /// When a combobox cell holds a value missing from its column's item list, the value is
        /// added to the list and the exception is suppressed, so stored values outside the list can
        /// still be shown. The case is recognized only by this exact message text. Any other error
        /// is logged without changing ThrowException.
        /// </summary>
        private void dgData_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            try
            {
                DataGridView myControlRef = (DataGridView)sender;
                if (e.Exception.Message == "DataGridViewComboBoxCell value is not valid.")
                {
                    object value = myControlRef.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                    // A value that is already in the list is left alone and the error is not
                    // suppressed.
                    if (!((DataGridViewComboBoxColumn)myControlRef.Columns[e.ColumnIndex]).Items.Contains(value))
                    {
                        ((DataGridViewComboBoxColumn)myControlRef.Columns[e.ColumnIndex]).Items.Add(value);
                        e.ThrowException = false;
                    }
                }
                else
                {
                    CDebugHelper.DebugOutput(e.Exception);
                }
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        /// <summary>
        /// On a right click, moves the current cell to the clicked cell, using column 0 when the
        /// click is on the row header (column -1). If that column has a Tag, the main form's insert
        /// context menu is shown at the mouse position. The column's Tag is handed over through the
        /// menu's Tag, and the "replace with" item is made visible.
        /// </summary>
        private void dgData_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Right)
                {

                    int colindex = 0;
                    if (e.ColumnIndex != -1)
                    {
                        colindex = e.ColumnIndex;
                    }

                    DataGridView myControlRef = (DataGridView)sender;
                    myControlRef.CurrentCell = myControlRef[colindex, e.RowIndex];
                    if (e.Button == MouseButtons.Right)
                    {
                        if (myControlRef.Columns[colindex].Tag != null)
                        {
                            Globals.myMainForm.replaceWithToolStripMenuItem.Visible = true;
                            Globals.myMainForm.ctxInsert.Tag = myControlRef.Columns[colindex].Tag;
                            Globals.myMainForm.ctxInsert.Show(myControlRef, myControlRef.PointToClient(Cursor.Position));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        /// <summary>
        /// Fills the combo box with the display names of the configuration's rule sets. When the
        /// edited entry's parent is a CConfigRule, the rule set that owns that rule is left out.
        /// With no rule sets at all, the combo box is left untouched.
        /// </summary>
        private void FillRuleSetSelector(ComboBox myComboBox)
        {
            if (Globals.myConfiguration.GetConfigsRuleSets().Count > 0)
            {
                string[] myRuleSets = new string[Globals.myConfiguration.GetConfigsRuleSets().Count];
                int i = 0;
                foreach (CConfigRuleSet myRuleSet in Globals.myConfiguration.GetConfigsRuleSets())
                {
                    if (m_myConfigEntry.GetConfigParent().GetType() == typeof(CConfigRule))
                    {
                        if (((CConfigRuleSet)((CConfigRule)m_myConfigEntry.GetConfigParent()).GetConfigParent()).GetDisplayName() == myRuleSet.GetDisplayName())
                        {
                            // The array starts at the full count and loses one slot for each
                            // skipped set, and i does not advance, so no empty slot is left. For
                            // example, with sets A, B and C and the rule in B, the array shrinks
                            // from 3 to 2 and ends as A, C.
                            Array.Resize(ref myRuleSets, myRuleSets.Length - 1);
                            continue;
                        }
                    }

                    myRuleSets[i] = myRuleSet.GetDisplayName();
                    i++;
                }

                myComboBox.Items.Clear();
                myComboBox.Items.AddRange(myRuleSets);
                // The text is always set to the first rule set in the configuration's list.
                myComboBox.Text = ((CConfigRuleSet)Globals.myConfiguration.GetConfigsRuleSets()[0]).GetDisplayName();
            }
        }

        /// <summary>
        /// Builds tooltip text for an OID. It returns an empty string for null input or when the
        /// MIBs fail to load, and the OID itself when no node matches. On a match it returns five
        /// labelled lines: name, long name, variable type, default value and description. MIBs are
        /// loaded once, tracked by Globals.bMibsLoaded, but the XML in Globals.szXmlMibs is parsed
        /// again on every call.
        /// </summary>
        private string GetOidToolTipHelper(string szOidToSearch)
        {
            string szTTMsg = "";

            if (szOidToSearch == null)
            {
                return szTTMsg;
            }

            if (!Globals.bMibsLoaded)
            { // Load Mibs if not already done for snmp trap translation.
                this.Cursor = Cursors.WaitCursor;
                // The wait cursor is shown on this form during the load and is reset on both
                // outcomes.
                if (CMisc.LoadMibs(this, Globals.myMainFormRessources))
                {
                    Globals.bMibsLoaded = true;
                }
                else
                {
                    this.Cursor = Cursors.Default;
                    return szTTMsg;
                }
                this.Cursor = Cursors.Default;
            }

            szTTMsg = szOidToSearch;

            var xmlDoc = new System.Xml.XmlDocument();
            xmlDoc.LoadXml(Globals.szXmlMibs);
            System.Xml.XmlNodeList myXmlNodes;
            myXmlNodes = xmlDoc.GetElementsByTagName("topnode");

            if (myXmlNodes != null)
            {
                CSNMPMibsHelper mySNMPOidInfo = null;

                // Searches each child of the first "topnode" element in order, and the first
                // subtree that yields a match wins.
                foreach (System.Xml.XmlNode mySubNode in myXmlNodes[0])
                {
                    mySNMPOidInfo = CMisc.SearchForMib("", "", szOidToSearch, mySubNode);
                    if (mySNMPOidInfo != null)
                    {
                        break;
                    }
                }

                if (mySNMPOidInfo != null)
                {
                    // The labels come from resources with English fallbacks, and the lines are
                    // joined with CRLF.
                    szTTMsg = CLanguage.GetStringFromRessource("ttSnmpOidName", "OID Name: ", myResources) + mySNMPOidInfo.szPreRenderedOID + "\r\n"
                            + CLanguage.GetStringFromRessource("ttSnmpOidLongName", "OID Long Name: ", myResources) + mySNMPOidInfo.szPreRenderedOIDAsString + "\r\n"
                            + CLanguage.GetStringFromRessource("ttSnmpOidVarType", "Variable Type: ", myResources) + CMisc.GetSnmpVarTypeText(mySNMPOidInfo.nVariableType) + "\r\n"
                            + CLanguage.GetStringFromRessource("ttSnmpOidDefVal", "Default Value: ", myResources) + mySNMPOidInfo.szDefaultValue + "\r\n"
                            + CLanguage.GetStringFromRessource("ttSnmpOidDescription", "Description: ", myResources) + mySNMPOidInfo.szDescription;
                }

            }

            return szTTMsg;
        }

        /// <summary>
        /// Searches the children of myControlBase by Name, in order, descending into any child that
        /// has children of its own. It returns as soon as a child or its subtree gives a match, and
        /// null otherwise.
        /// </summary>
        private Control FindControl(Control myControlBase, string szControlName)
        {
            Control myControl = null;
            foreach (Control myControlT in myControlBase.Controls)
            {
                if (myControlT.Name == szControlName)
                {
                    myControl = myControlT;
                }
                if (myControlT.Controls.Count > 0)
                {
                    myControl = FindControl(myControlT, szControlName);
                }
                if (myControl != null)
                {
                    return myControl;
                }
            }

            return null;
        }

        /// <summary>
        /// Works as a one-shot: it calls FillConfigurationValues with null for both arguments, then
        /// disables the timer so it does not fire again.
        /// </summary>
        private void TimerRefresh_Tick(object sender, EventArgs e)
        {
            FillConfigurationValues(null, null);
            TimerRefresh.Enabled = false;
        }

        /// <summary>
        /// Reads the node's "image" attribute and loads the embedded PNG resource of that name onto
        /// the button, with the image on the left and the text on the right. When bExpandWidth is
        /// true and the button has an image, it is widened by the image's width, for example 80
        /// plus 16 gives 96. Errors are logged.
        /// </summary>
        private void AddImageToButton(Button myButton, System.Xml.XmlNode myXmlNode, bool bExpandWidth = true)
        {
            string imgName = "";
            try
            {
                if (myXmlNode.Attributes.GetNamedItem("image") != null)
                {
                    imgName = myXmlNode.Attributes.GetNamedItem("image").InnerText;
                    if (imgName.Length > 0)
                    {
                        Stream myStream = null;

                        // Images are embedded PNG resources named
                        // "telvizo.configuration.client.Resources." plus the image attribute plus
                        // ".png". A missing resource leaves the button's image as it was.
                        myStream = typeof(frmConfig).Assembly.GetManifestResourceStream("telvizo.configuration.client.Resources." + imgName + ".png");
                        if (myStream != null)
                        {
                            myButton.ImageAlign = ContentAlignment.MiddleLeft;
                            myButton.TextAlign = ContentAlignment.MiddleRight;
                            myButton.Image = Image.FromStream(myStream);
                        }

                        // The check is on the button's Image, not on this load, so a button that
                        // already had an image is also widened when the resource is missing.
                        if (myButton.Image != null & bExpandWidth)
                            myButton.Width += myButton.Image.Width;
                    }
                }
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components owns the tooltip, the refresh timer and the error provider created in
            // InitializeComponent, so they are released here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmConfig));
            TTHelper = new ToolTip(components);
            TimerRefresh = new System.Windows.Forms.Timer(components);
            errorProvider = new System.Windows.Forms.ErrorProvider(components);
            ((System.ComponentModel.ISupportInitialize)(errorProvider)).BeginInit();
            SuspendLayout();
            // 
            // TimerRefresh
            // 
            TimerRefresh.Tick += new System.EventHandler(TimerRefresh_Tick);
            // 
            // errorProvider
            // 
            errorProvider.ContainerControl = this;
            // 
            // frmConfig
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ControlBox = false;
            Load += new System.EventHandler(frmConfig_Load);
            Name = "frmConfig";
            ShowIcon = false;
            ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(errorProvider)).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
