/*
 * Carries configuration values between an entry and the controls of the settings panel. Creator
 * methods, called for each layout XML node, add a label and a value control at the running
 * position held in iNextControlLeft and the ref row height. Each control gets a SortedList tag
 * with its setting and the node's layout attributes, is registered in m_myConfigControls under its
 * optionally prefixed name, and has the shared change handlers hooked up. FillConfigurationValues
 * then writes the entry into those controls with m_bLoaded cleared, so the handlers stay quiet,
 * and PullConfigurationValues reads them back through the entry's typed setters. The change
 * handlers flag the toolbar and keep dependent controls enabled, while the button handlers run
 * dialogs, database, event log and licence checks on the current control values.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace telvizo.configuration.client
{
    /// <summary>
    /// The part of the settings panel that moves values between the controls and the entry: the
    /// remaining field creators, Fill/Pull, the typed get/set helpers and the control handlers.
    /// </summary>
    public partial class frmConfig : System.Windows.Forms.Form
    {
        #region Field creators

        /// <summary>
        /// Adds the caption label of a row and moves iNextControlLeft behind it, with the width
        /// rule the other creators use.
        /// </summary>
        private void AddFieldLabel(CConfigSetting myConfigSetting, Control myControlBase, int iMyHeightReturn)
        {
            // The caption sits at the current insertion point of the row, so it must be added
            // before the value control of that row.
            Label lblMyLabel = new Label();
            // The "lbl" prefix lets SetSettingsEnabled find this caption from the bare setting
            // name and enable or disable it together with its value control.
            lblMyLabel.Name = "lbl" + myConfigSetting.GetConfigSettingName();
            lblMyLabel.Text = CLanguage.GetStringFromRessource(myConfigSetting.GetConfigSettingName(),
                myConfigSetting.GetConfigSettingName(), myXmlResources, myResources);
            lblMyLabel.Location = new System.Drawing.Point(iNextControlLeft, iMyHeightReturn);
            lblMyLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            // The division comes first, so the percentage applies to whole hundreds of pixels: a
            // base 450 wide with a percentage of 30 gives 450 / 100 = 4, then 4 * 30 = 120; the
            // label keeps 120 unless its text needs more.
            if ((myControlBase.Width / 100 * Globals.iDefaultLableWidth) > lblMyLabel.PreferredWidth)
                lblMyLabel.Width = myControlBase.Width / 100 * Globals.iDefaultLableWidth;
            else
                lblMyLabel.Width = lblMyLabel.PreferredWidth;
            lblMyLabel.Height = Globals.iDefaultControlHeight;
            myControlBase.Controls.Add(lblMyLabel);
            // The insertion point moves past the label and one gap, and that is where the value
            // control of the row will start.
            iNextControlLeft = iNextControlLeft + lblMyLabel.Width + Globals.iDefaultControlWidthSpace;
        }

        /// <summary>
        /// The Tag list of a value control: the setting and the layout attributes its handlers read.
        /// </summary>
        private SortedList CreateControlTag(XmlNode myXmlNode, CConfigSetting myConfigSetting)
        {
            // Handlers find the setting through configsettingref, for example
            // GetControlConfigSetting in the key and validation handlers.
            SortedList myControlTag = new SortedList
            {
                {"configsettingid", myConfigSetting.GetConfigSettingName()},
                {"configsettingref", myConfigSetting}
            };
            // Only the attributes present on the node are copied, so handlers test these keys for
            // null rather than for empty text.
            foreach (string szAttribute in new string[] { "updatecontrolid", "triggerbutton", "disablesettings", "enablesettings", "updateservicetype", "updateservicesetting" })
            {
                if (myXmlNode.Attributes.GetNamedItem(szAttribute) != null)
                    myControlTag.Add(szAttribute, myXmlNode.Attributes.GetNamedItem(szAttribute).InnerText);
            }
            // Stored as a bool: "True" or "TRUE" give true, and any other text gives false.
            if (myXmlNode.Attributes.GetNamedItem("uniquesetting") != null)
                myControlTag.Add("uniquesetting", myXmlNode.Attributes.GetNamedItem("uniquesetting").InnerText.ToLower() == "true");
            return myControlTag;
        }

        /// <summary>
        /// A non-empty prefix gives "prefix-name", otherwise the bare name; FillConfigurationValues
        /// and PullConfigurationValues build their lookup keys the same way, so the three must stay
        /// in step.
        /// </summary>
        private static string GetControlName(CConfigSetting myConfigSetting, string szConfigPrepend)
        {
            return szConfigPrepend.Length > 0
                ? szConfigPrepend + "-" + myConfigSetting.GetConfigSettingName()
                : myConfigSetting.GetConfigSettingName();
        }

        /// <summary>
        /// A combo box filling the rest of the row behind its label, named and tagged for the setting.
        /// </summary>
        private ComboBox CreateFieldComboBox(XmlNode myXmlNode, CConfigSetting myConfigSetting, Control myControlBase,
            int iMyHeightReturn, string szConfigPrepend, ComboBoxStyle myStyle)
        {
            // Shared by the list, IP and time creators, which differ only in the style, the items
            // and the extra handlers they add.
            ComboBox cbMyCombo = new ComboBox();
            cbMyCombo.Name = GetControlName(myConfigSetting, szConfigPrepend);
            cbMyCombo.Location = new System.Drawing.Point(iNextControlLeft, iMyHeightReturn);
            cbMyCombo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            // Fills the row from the insertion point up to the right margin, and the Right anchor
            // keeps it stretching with the panel.
            cbMyCombo.Width = myControlBase.Width - iNextControlLeft - Globals.iDefaultControlRightSpace;
            cbMyCombo.Height = Globals.iDefaultControlHeight;
            cbMyCombo.DropDownStyle = myStyle;
            cbMyCombo.Tag = CreateControlTag(myXmlNode, myConfigSetting);
            return cbMyCombo;
        }

        /// <summary>
        /// Adds a row's value control to the panel and to the control list, and moves to the next row.
        /// </summary>
        private void AddFieldControl(Control myControl, Control myControlBase, ref int iMyHeightReturn)
        {
            // Used by the creators that lay out a single value control per row.
            myControlBase.Controls.Add(myControl);
            // The value control is registered under its name, which is the key that Fill, Pull and
            // the change helpers use to find it.
            m_myConfigControls.Add(myControl.Name, myControl);

            // The caller's row position advances past this control plus the row gap, and the left
            // position returns to the margin for the next row's label.
            iMyHeightReturn = iMyHeightReturn + (myControl.Height + Globals.iDefaultControlHeightSpace);
            iNextControlLeft = Globals.iDefaultControlLeft;
        }

        /// <summary>
        /// A drop down list of the setting's display values.
        /// </summary>
        public void CreateFormFieldList(XmlNode myXmlNode, CConfigSetting myConfigSetting, Hashtable myConfigList,
            Control myControlBase, ref int iMyHeightReturn, string szConfigPrepend)
        {
            try
            {
                // The label goes first, because it moves iNextControlLeft to where the combo box
                // must start.
                AddFieldLabel(myConfigSetting, myControlBase, iMyHeightReturn);

                // DropDownList means only listed items can be chosen, nothing can be typed.
                ComboBox cbMyList = CreateFieldComboBox(myXmlNode, myConfigSetting, myControlBase, iMyHeightReturn, szConfigPrepend, ComboBoxStyle.DropDownList);

                // Display values are used if the setting defines them, else the data values; each
                // is passed through the translation, so an item's index, not its text, links it
                // back to a data value.
                string[] aDisplayValues = myConfigSetting.GetDataDisplayValues() != null ? myConfigSetting.GetDataDisplayValues() : myConfigSetting.GetDataValues();
                if (aDisplayValues != null)
                    cbMyList.Items.AddRange(CLanguage.GetStringFromRessource(aDisplayValues, aDisplayValues, myXmlResources, myResources));

                CheckAndAddTooltip(cbMyList, myConfigSetting.GetConfigSettingName());
                // Only selection changes count as edits here, since this style cannot be typed
                // into.
                cbMyList.SelectedIndexChanged += comboBox_SelectedIndexChanged;

                AddFieldControl(cbMyList, myControlBase, ref iMyHeightReturn);
            }
            catch (Exception ex)
            {
                // Errors are written to the debug output and not rethrown.
                CDebugHelper.DebugOutput(ex);
            }
        }

        /// <summary>
        /// An editable drop down offering this machine's IP addresses.
        /// </summary>
        public void CreateFormFieldIP(XmlNode myXmlNode, CConfigSetting myConfigSetting, Hashtable myConfigList,
            Control myControlBase, ref int iMyHeightReturn, string szConfigPrepend)
        {
            try
            {
                AddFieldLabel(myConfigSetting, myControlBase, iMyHeightReturn);

                ComboBox cbMyIP = CreateFieldComboBox(myXmlNode, myConfigSetting, myControlBase, iMyHeightReturn, szConfigPrepend, ComboBoxStyle.DropDown);

                // A null result leaves the list empty; since the style is DropDown, an address
                // that is not listed can still be typed.
                string[] aAddresses = CMisc.GetLocalIPAddresses(-1);
                if (aAddresses != null)
                    cbMyIP.Items.AddRange(aAddresses);

                CheckAndAddTooltip(cbMyIP, myConfigSetting.GetConfigSettingName());
                cbMyIP.SelectedIndexChanged += comboBox_SelectedIndexChanged;
                // TextChanged flags typed addresses as unsaved, which SelectedIndexChanged alone
                // would miss.
                cbMyIP.TextChanged += comboBox_TextChanged;

                AddFieldControl(cbMyIP, myControlBase, ref iMyHeightReturn);
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        /// <summary>
        /// An editable drop down of the time shortcuts within the setting's range. The attribute
        /// unit="seconds" offers the values in seconds instead of milliseconds; a typed number is
        /// taken as it is.
        /// </summary>
        public void CreateFormFieldTime(XmlNode myXmlNode, CConfigSetting myConfigSetting, Hashtable myConfigList,
            Control myControlBase, ref int iMyHeightReturn, string szConfigPrepend)
        {
            try
            {
                AddFieldLabel(myConfigSetting, myControlBase, iMyHeightReturn);

                // A setting that is neither int nor Int64 gets shortcuts bounded only by 0 and
                // int.MaxValue.
                int iMin = 0;
                int iMax = int.MaxValue;
                if (myConfigSetting is CConfigSettingInt)
                {
                    iMin = ((CConfigSettingInt)myConfigSetting).GetConfigSettingMin();
                    iMax = ((CConfigSettingInt)myConfigSetting).GetConfigSettingMax();
                }
                else if (myConfigSetting is CConfigSettingInt64)
                {
                    // Int64 limits are clamped into int range before the cast, so a maximum of
                    // 10,000,000,000 becomes 2,147,483,647 instead of wrapping around.
                    iMin = (int)Math.Max(int.MinValue, ((CConfigSettingInt64)myConfigSetting).GetConfigSettingMin());
                    iMax = (int)Math.Min(int.MaxValue, ((CConfigSettingInt64)myConfigSetting).GetConfigSettingMax());
                }
                // An absent unit attribute, or any unit other than "seconds" in any case, leaves
                // bSeconds false.
                bool bSeconds = myXmlNode.Attributes.GetNamedItem("unit") != null &&
                    myXmlNode.Attributes.GetNamedItem("unit").InnerText.ToLower() == "seconds";

                ComboBox cbMyTime = CreateFieldComboBox(myXmlNode, myConfigSetting, myControlBase, iMyHeightReturn, szConfigPrepend, ComboBoxStyle.DropDown);
                // Items show their DisplayLabel; GetComboBoxValueText maps a chosen shortcut back
                // to its Milliseconds, while typed text is parsed as it stands.
                cbMyTime.DisplayMember = "DisplayLabel";
                cbMyTime.DataSource = CTimeHelper.GetTimeShortcutArray(iMin, iMax, bSeconds);

                CheckAndAddTooltip(cbMyTime, myConfigSetting.GetConfigSettingName());
                cbMyTime.SelectedIndexChanged += comboBox_SelectedIndexChanged;
                cbMyTime.TextChanged += comboBox_TextChanged;
                // textBox_KeyPress never blocks keys in a combo box, so shortcut names stay
                // typeable, and the value is checked only when it is pulled.
                cbMyTime.KeyPress += textBox_KeyPress;

                AddFieldControl(cbMyTime, myControlBase, ref iMyHeightReturn);
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        /// <summary>
        /// A date picker. An int setting holds the date as Unix time, a string setting as yyyy-MM-dd.
        /// </summary>
        public void CreateFormFieldDate(XmlNode myXmlNode, CConfigSetting myConfigSetting, Hashtable myConfigList,
            Control myControlBase, ref int iMyHeightReturn, string szConfigPrepend)
        {
            try
            {
                AddFieldLabel(myConfigSetting, myControlBase, iMyHeightReturn);

                DateTimePicker dtMyDate = new DateTimePicker();
                dtMyDate.Name = GetControlName(myConfigSetting, szConfigPrepend);
                dtMyDate.Location = new System.Drawing.Point(iNextControlLeft, iMyHeightReturn);
                dtMyDate.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                dtMyDate.Format = DateTimePickerFormat.Short;
                dtMyDate.Height = Globals.iDefaultControlHeight;
                // The same tag layout as the other creators, so the change handlers find the
                // setting the same way.
                dtMyDate.Tag = CreateControlTag(myXmlNode, myConfigSetting);

                CheckAndAddTooltip(dtMyDate, myConfigSetting.GetConfigSettingName());
                // The value change reuses textBox_TextChanged, which needs nothing from the sender
                // but the Control and its tag.
                dtMyDate.ValueChanged += textBox_TextChanged;

                AddFieldControl(dtMyDate, myControlBase, ref iMyHeightReturn);
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        /// <summary>
        /// A text box for a string or number setting. "lines" makes it multi-line, and
        /// hasPropertyInsert="true" adds the insert button as on the browse path row.
        /// </summary>
        public void CreateFormFieldText(XmlNode myXmlNode, CConfigSetting myConfigSetting, Hashtable myConfigList,
            Control myControlBase, ref int iMyHeightReturn, string szConfigPrepend)
        {
            try
            {
                AddFieldLabel(myConfigSetting, myControlBase, iMyHeightReturn);

                // Only the text "true", in any case, turns the insert button on.
                bool bHasInsert = myXmlNode.Attributes.GetNamedItem("hasPropertyInsert") != null && myXmlNode.Attributes.GetNamedItem("hasPropertyInsert").InnerText.ToLower() == "true";
                // The tag is created before the box, so the autoreplace key can still be added to
                // it after the box has been given this same list.
                SortedList myControlTag = CreateControlTag(myXmlNode, myConfigSetting);

                TextBox txtMyText = new TextBox();
                txtMyText.Name = GetControlName(myConfigSetting, szConfigPrepend);
                txtMyText.Location = new System.Drawing.Point(iNextControlLeft, iMyHeightReturn);
                txtMyText.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                // With an insert button the box gives up one button width plus one gap on the
                // right, so the button fits inside the right margin.
                txtMyText.Width = myControlBase.Width - iNextControlLeft - Globals.iDefaultControlRightSpace - (bHasInsert ? Globals.iDefaultButtonWidht + Globals.iDefaultControlWidthSpace : 0);
                txtMyText.Height = Globals.iDefaultControlHeight;
                if (myXmlNode.Attributes.GetNamedItem("lines") != null)
                {
                    // Int32.Parse throws on text that is not a number, which ends this row through
                    // the catch below; a value of 1 or less keeps a single-line box.
                    int iLines = Int32.Parse(myXmlNode.Attributes.GetNamedItem("lines").InnerText);
                    if (iLines > 1)
                    {
                        txtMyText.Multiline = true;
                        txtMyText.ScrollBars = ScrollBars.Vertical;
                        // With lines = 4 the box is 4 * iDefaultControlHeight high, and the row
                        // advances by that height below.
                        txtMyText.Height = iLines * Globals.iDefaultControlHeight;
                    }
                }
                txtMyText.Tag = myControlTag;

                CheckAndAddTooltip(txtMyText, myConfigSetting.GetConfigSettingName());

                txtMyText.KeyPress += textBox_KeyPress;
                txtMyText.TextChanged += textBox_TextChanged;
                // Validating checks number settings when the box is left; Validated clears the
                // error mark once the value passes.
                txtMyText.Validating += textBox_Validating;
                txtMyText.Validated += textBox_Validated;
                // The key goes into the list that is already the box's Tag, so
                // textBox_keydown_autoreplace reads it from there.
                if (myXmlNode.Attributes.GetNamedItem("autoreplace") != null)
                {
                    myControlTag.Add("autoreplace", myXmlNode.Attributes.GetNamedItem("autoreplace").InnerText);
                    // KeyUp instead of KeyPress, so that Text already includes the key just typed
                    // when it is copied.
                    txtMyText.KeyUp += textBox_keydown_autoreplace;
                }

                // Added directly rather than through AddFieldControl, because the row height must
                // take the insert button into account.
                myControlBase.Controls.Add(txtMyText);
                m_myConfigControls.Add(txtMyText.Name, txtMyText);

                if (bHasInsert)
                {
                    // 0 means insert, 1 means replace; btnInsertProperty_MouseClick shows the
                    // replace menu item only for 1.
                    int iInsertMode = 0;
                    if (myXmlNode.Attributes.GetNamedItem("PropertyInsertMode") != null && myXmlNode.Attributes.GetNamedItem("PropertyInsertMode").InnerText.ToLower() == "replace")
                        iInsertMode = 1;
                    // The main window's insert menu gets this list as its Tag when the button is
                    // clicked.
                    SortedList myConfigDataList = new SortedList
                    {
                        {"configsettingform", this},
                        {"configsettingcontrol", txtMyText},
                        {"configsettingtextbox", txtMyText},
                        {"configsettinginsertmode", iInsertMode}
                    };
                    Button btnInsert = new Button();
                    btnInsert.Name = "btnInsert" + myConfigSetting.GetConfigSettingName();
                    // The button starts one gap to the right of the box, and its Right anchor
                    // keeps it beside the box while the box stretches.
                    btnInsert.Location = new System.Drawing.Point(iNextControlLeft + txtMyText.Width + Globals.iDefaultControlWidthSpace, iMyHeightReturn);
                    btnInsert.Anchor = AnchorStyles.Right | AnchorStyles.Top;
                    btnInsert.Width = Globals.iDefaultButtonWidht;
                    btnInsert.Height = Globals.iDefaultButtonHeight;
                    btnInsert.Text = CLanguage.GetStringFromRessource("szInsertButton", "Insert", myResources);
                    btnInsert.Tag = myConfigDataList;
                    btnInsert.MouseClick += new System.Windows.Forms.MouseEventHandler(this.btnInsertProperty_MouseClick);
                    myControlBase.Controls.Add(btnInsert);
                }

                // The row advances by the taller of box and button: a 60-pixel multi-line box
                // beside a 23-pixel button moves it by 60 plus the row gap.
                iMyHeightReturn = iMyHeightReturn + (Math.Max(txtMyText.Height, bHasInsert ? Globals.iDefaultButtonHeight : 0) + Globals.iDefaultControlHeightSpace);
                iNextControlLeft = Globals.iDefaultControlLeft;
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        /// <summary>
        /// The event log V1 language field: the same language picker as the V2 field; only the V2
        /// field rejects the LCID 0 (ValidateEventMonitorV2LanguageLcid tests the layout type).
        /// </summary>
        public void CreateFormFieldLangID(XmlNode myXmlNode, CConfigSetting myConfigSetting, Hashtable myConfigList,
            Control myControlBase, ref int iMyHeightReturn, string szConfigPrepend)
        {
            // The V1 field forwards to the V2 creator, so both build the same language control.
            CreateFormFieldLangIDV2(myXmlNode, myConfigSetting, myConfigList, myControlBase, ref iMyHeightReturn, szConfigPrepend);
        }

        /// <summary>
        /// A grid for a group setting: one row per element, one column per sub setting (columns in
        /// the order of the node's children with a configsetting attribute, else the definition's).
        /// </summary>
        public void CreateConfigDatabaseFields(XmlNode myXmlNode, CConfigSetting myConfigSetting, Hashtable myConfigList,
            Control myControlBase, ref int iMyHeightReturn)
        {
            try
            {
                // The cast throws for a setting that is not a group, and the catch below only logs
                // it.
                CConfigSettingGroup myGroupSetting = (CConfigSettingGroup)myConfigSetting;
                DataGridView dgMyData = new DataGridView();
                // The grid is named without a prefix, because this creator takes none; Fill and
                // Pull find it under the bare setting name.
                dgMyData.Name = myConfigSetting.GetConfigSettingName();
                dgMyData.Location = new System.Drawing.Point(iNextControlLeft, iMyHeightReturn);
                dgMyData.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                dgMyData.Width = myControlBase.Width - iNextControlLeft - Globals.iDefaultControlRightSpace;
                // Without a lines attribute the grid is 8 control heights high; with lines = 12 it
                // is 12 control heights high.
                dgMyData.Height = Globals.iDefaultControlHeight * (myXmlNode.Attributes.GetNamedItem("lines") != null ? Int32.Parse(myXmlNode.Attributes.GetNamedItem("lines").InnerText) : 8);
                dgMyData.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
                dgMyData.RowHeadersWidth = 24;

                SortedList myControlTag = CreateControlTag(myXmlNode, myConfigSetting);
                // The sorting text is kept in the tag under "configsettingsorting" for the grid
                // handlers to read.
                if (myXmlNode.Attributes.GetNamedItem("sorting") != null)
                    myControlTag.Add("configsettingsorting", myXmlNode.Attributes.GetNamedItem("sorting").InnerText);
                dgMyData.Tag = myControlTag;

                // Children of the node that carry a configsetting attribute pick the columns and
                // set their order.
                ArrayList aColumns = new ArrayList();
                foreach (XmlNode myChild in myXmlNode.ChildNodes)
                {
                    if (myChild.Attributes != null && myChild.Attributes.GetNamedItem("configsetting") != null)
                        aColumns.Add(myGroupSetting.GetConfigSettingByID(myChild.Attributes.GetNamedItem("configsetting").InnerText));
                }
                // Without such children every sub setting of the group becomes a column, in the
                // order its Values collection yields them.
                if (aColumns.Count == 0)
                    aColumns.AddRange(myGroupSetting.GetConfigSettings().Values);

                bool bHasInsert = myXmlNode.Attributes.GetNamedItem("hasPropertyInsert") != null && myXmlNode.Attributes.GetNamedItem("hasPropertyInsert").InnerText.ToLower() == "true";
                foreach (CConfigSetting mySubSetting in aColumns)
                {
                    DataGridViewColumn myColumn;
                    // Bool gives a check box column; data values together with display values give
                    // a combo column of the translated display texts; anything else, including
                    // data values without display values, gives a text column.
                    if (mySubSetting.GetConfigSettingType() == CConfigSetting.CONFIGSETTINGTYPE_BOOL)
                        myColumn = new DataGridViewCheckBoxColumn();
                    else if (mySubSetting.GetDataValues() != null && mySubSetting.GetDataDisplayValues() != null)
                    {
                        DataGridViewComboBoxColumn myComboColumn = new DataGridViewComboBoxColumn();
                        myComboColumn.Items.AddRange(CLanguage.GetStringFromRessource(mySubSetting.GetDataDisplayValues(), mySubSetting.GetDataDisplayValues(), myXmlResources, myResources));
                        myColumn = myComboColumn;
                    }
                    else
                    {
                        myColumn = new DataGridViewTextBoxColumn();
                        if (bHasInsert)
                            myColumn.Tag = new SortedList
                            {
                                {"configsettingform", this},
                                {"configsettingcontrol", dgMyData},
                                {"configsettingtextbox", myColumn},
                                {"configsettingdatagrid", dgMyData},
                                {"configsettinginsertmode", 0}
                            };
                    }
                    // Columns are named after the setting names, so cells can be addressed by
                    // setting, as btnDataProcessImport_Click does with "szParsValue_" and
                    // "nSyntax_".
                    myColumn.Name = mySubSetting.GetConfigSettingName();
                    myColumn.HeaderText = CLanguage.GetStringFromRessource(mySubSetting.GetConfigSettingName(), mySubSetting.GetConfigSettingName(), myXmlResources, myResources);
                    dgMyData.Columns.Add(myColumn);
                }

                dgMyData.CellValueChanged += dgData_CellValueChanged;
                dgMyData.DataError += dgData_DataError;
                dgMyData.EditingControlShowing += dgData_EditingControlShowingEventHandler;
                dgMyData.UserDeletedRow += dgData_UserDeletedRow;
                dgMyData.CellMouseDown += dgData_CellMouseDown;

                // The grid is registered under its name and the row position advances past it.
                AddFieldControl(dgMyData, myControlBase, ref iMyHeightReturn);
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        /// <summary>
        /// A grid for a multi (or enum) setting, one row per sub entry, and below it the group box
        /// "gr" + name with the sub settings of the selected row, built from the node's children
        /// with the setting name as control prefix. The enabled column is shown when the sub
        /// settings hold nEnabled.
        /// </summary>
        private void CreateMultiSettingGrid(XmlNode myXmlNode, CConfigSetting myConfigSetting, Control myControlBase, ref int iMyHeightReturn)
        {
            string szName = myConfigSetting.GetConfigSettingName();
            // Any setting that is not a Multi is cast as an Enum; any other type throws here, and
            // the catch in CreateFieldEventLogV1 logs it.
            Hashtable htSubSettings = myConfigSetting is CConfigSettingMulti
                ? ((CConfigSettingMulti)myConfigSetting).GetConfigSettings()
                : ((CConfigSettingEnum)myConfigSetting).GetConfigSettings();

            DataGridView dgMyEvent = new DataGridView();
            dgMyEvent.Name = szName;
            dgMyEvent.Location = new System.Drawing.Point(iNextControlLeft, iMyHeightReturn);
            dgMyEvent.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            dgMyEvent.Width = myControlBase.Width - iNextControlLeft - Globals.iDefaultControlRightSpace;
            dgMyEvent.Height = Globals.iDefaultControlHeight * (myXmlNode.Attributes.GetNamedItem("lines") != null ? Int32.Parse(myXmlNode.Attributes.GetNamedItem("lines").InnerText) : 8);
            // Rows cannot be added or deleted by the user, and with one selected row at a time the
            // detail box below shows exactly one sub entry.
            dgMyEvent.AllowUserToAddRows = false;
            dgMyEvent.AllowUserToDeleteRows = false;
            dgMyEvent.MultiSelect = false;
            dgMyEvent.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgMyEvent.RowHeadersVisible = false;
            dgMyEvent.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            // currentindex -1 means no row is selected yet; controlnameprepend equals the grid's
            // own name, which is also the prefix of its detail controls, so ReloadLastRecord can
            // find the grid from a detail control's prefix.
            dgMyEvent.Tag = new SortedList
            {
                {"configsettingid", szName},
                {"configsettingref", myConfigSetting},
                {"currentindex", -1},
                {"controlnameprepend", szName}
            };

            // The enabled column exists only when the sub settings contain nEnabled.
            if (htSubSettings["nEnabled"] != null)
            {
                DataGridViewCheckBoxColumn chkColumn = new DataGridViewCheckBoxColumn();
                chkColumn.Name = "chk" + szName;
                chkColumn.HeaderText = CLanguage.GetStringFromRessource("nEnabled", "Enabled", myXmlResources, myResources);
                // Under Fill sizing, weight 20 against the text column's default weight of 100
                // gives the check box column about 20 / 120, a sixth of the width.
                chkColumn.FillWeight = 20;
                dgMyEvent.Columns.Add(chkColumn);
            }
            DataGridViewTextBoxColumn txtColumn = new DataGridViewTextBoxColumn();
            txtColumn.Name = "txt" + szName;
            txtColumn.HeaderText = CLanguage.GetStringFromRessource(szName, szName, myXmlResources, myResources);
            // The text column is read only; the sub entries are edited in the detail box.
            txtColumn.ReadOnly = true;
            dgMyEvent.Columns.Add(txtColumn);

            dgMyEvent.SelectionChanged += dgEvent_SelectionChanged;
            dgMyEvent.CellValueChanged += dgEvent_CellValueChanged;
            dgMyEvent.CellMouseClick += dgEvent_CellMouseClick;
            dgMyEvent.CellClick += dgEvent_CellClick;
            // The enabled checkbox commits at once, so CellValueChanged follows the click.
            dgMyEvent.CurrentCellDirtyStateChanged += (s, ev) => { if (dgMyEvent.IsCurrentCellDirty) dgMyEvent.CommitEdit(DataGridViewDataErrorContexts.Commit); };

            myControlBase.Controls.Add(dgMyEvent);
            // Registered under the setting name, so FillConfigurationValues finds it in the multi
            // and enum branches.
            m_myConfigControls.Add(dgMyEvent.Name, dgMyEvent);
            iMyHeightReturn = iMyHeightReturn + (dgMyEvent.Height + Globals.iDefaultControlHeightSpace);

            // Without child nodes there are no sub settings to lay out and no detail box is
            // created.
            if (myXmlNode.HasChildNodes)
            {
                GroupBox grDetails = new GroupBox
                {
                    Name = "gr" + szName,
                    Location = new System.Drawing.Point(iNextControlLeft, iMyHeightReturn),
                    Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right,
                    Width = myControlBase.Width - iNextControlLeft - Globals.iDefaultControlRightSpace
                };
                // The box is as high as the rows InitConfigSettingsFromXmlNode lays into it, and
                // its controls carry szName as prefix, so their names become "szName-child".
                grDetails.Height = InitConfigSettingsFromXmlNode(myXmlNode, grDetails, htSubSettings, szName);
                myControlBase.Controls.Add(grDetails);
                iMyHeightReturn = iMyHeightReturn + (grDetails.Height + Globals.iDefaultControlHeightSpace);
            }
            // The next row starts at the left margin again.
            iNextControlLeft = Globals.iDefaultControlLeft;
        }

        public void CreateFieldEventLogV1(XmlNode myXmlNode, CConfigSetting myConfigSetting, Hashtable myConfigList,
            Control myControlBase, ref int iMyHeightReturn, string szConfigPrepend)
        {
            try
            {
                // All four event log and file item creators end up here, so they build the same
                // grid and detail box.
                CreateMultiSettingGrid(myXmlNode, myConfigSetting, myControlBase, ref iMyHeightReturn);
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        /// <summary>
        /// Builds exactly what CreateFieldEventLogV1 builds.
        /// </summary>
        public void CreateFieldEventLogV1Files(XmlNode myXmlNode, CConfigSetting myConfigSetting, Hashtable myConfigList,
            Control myControlBase, ref int iMyHeightReturn, string szConfigPrepend)
        {
            CreateFieldEventLogV1(myXmlNode, myConfigSetting, myConfigList, myControlBase, ref iMyHeightReturn, szConfigPrepend);
        }

        /// <summary>
        /// Builds exactly what CreateFieldEventLogV1 builds.
        /// </summary>
        public void CreateFieldEventLogV2(XmlNode myXmlNode, CConfigSetting myConfigSetting, Hashtable myConfigList,
            Control myControlBase, ref int iMyHeightReturn, string szConfigPrepend)
        {
            CreateFieldEventLogV1(myXmlNode, myConfigSetting, myConfigList, myControlBase, ref iMyHeightReturn, szConfigPrepend);
        }

        /// <summary>
        /// Builds exactly what CreateFieldEventLogV1 builds.
        /// </summary>
        public void CreateConfigFieldFileItems(XmlNode myXmlNode, CConfigSetting myConfigSetting, Hashtable myConfigList,
            Control myControlBase, ref int iMyHeightReturn, string szConfigPrepend)
        {
            CreateFieldEventLogV1(myXmlNode, myConfigSetting, myConfigList, myControlBase, ref iMyHeightReturn, szConfigPrepend);
        }

        /// <summary>
        /// A number box for the last read record, with a reload button (reads the service's data
        /// values again) and a reset button (sets 0, saved with the panel).
        /// </summary>
        private void CreateLastRecordField(XmlNode myXmlNode, CConfigSetting myConfigSetting, Control myControlBase,
            ref int iMyHeightReturn, string szConfigPrepend, EventHandler onReload, EventHandler onReset)
        {
            AddFieldLabel(myConfigSetting, myControlBase, iMyHeightReturn);

            SortedList myControlTag = CreateControlTag(myXmlNode, myConfigSetting);
            // The prefix goes into the tag so ReloadLastRecord can rebuild the control name and
            // find the grid the box belongs to.
            myControlTag.Add("controlnameprepend", szConfigPrepend);

            TextBox txtLastPos = new TextBox();
            txtLastPos.Name = GetControlName(myConfigSetting, szConfigPrepend);
            txtLastPos.Location = new System.Drawing.Point(iNextControlLeft, iMyHeightReturn);
            txtLastPos.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            // The box gives up room for two buttons and two gaps; for example a base 500 wide,
            // left position 200, right space 10, buttons 75 wide and gaps of 5 leave 500 - 200 -
            // 10 - 160 = 130.
            txtLastPos.Width = myControlBase.Width - iNextControlLeft - Globals.iDefaultControlRightSpace - 2 * (Globals.iDefaultButtonWidht + Globals.iDefaultControlWidthSpace);
            txtLastPos.Height = Globals.iDefaultControlHeight;
            txtLastPos.Tag = myControlTag;
            CheckAndAddTooltip(txtLastPos, myConfigSetting.GetConfigSettingName());
            txtLastPos.KeyPress += textBox_KeyPress;
            txtLastPos.TextChanged += textBox_TextChanged;
            txtLastPos.Validating += textBox_Validating;
            txtLastPos.Validated += textBox_Validated;
            // The insertion point moves past the box so the reload button follows it.
            iNextControlLeft += txtLastPos.Width + Globals.iDefaultControlWidthSpace;

            Button btnReload = new Button
            {
                Name = "btnReload" + myConfigSetting.GetConfigSettingName(),
                Location = new System.Drawing.Point(iNextControlLeft, iMyHeightReturn),
                Anchor = AnchorStyles.Top | AnchorStyles.Right,
                Width = Globals.iDefaultButtonWidht,
                Height = Globals.iDefaultButtonHeight,
                Text = CLanguage.GetStringFromRessource("btnReload", "Reload", myXmlResources, myResources),
                Tag = txtLastPos
            };
            btnReload.Click += onReload;
            iNextControlLeft += btnReload.Width + Globals.iDefaultControlWidthSpace;

            Button btnReset = new Button
            {
                Name = "btnReset" + myConfigSetting.GetConfigSettingName(),
                Location = new System.Drawing.Point(iNextControlLeft, iMyHeightReturn),
                Anchor = AnchorStyles.Top | AnchorStyles.Right,
                Width = Globals.iDefaultButtonWidht,
                Height = Globals.iDefaultButtonHeight,
                Text = CLanguage.GetStringFromRessource("btnReset", "Reset", myXmlResources, myResources),
                Tag = txtLastPos
            };
            btnReset.Click += onReset;

            // Only the box is registered, so Fill and Pull see just the number and never touch the
            // buttons.
            myControlBase.Controls.Add(txtLastPos);
            myControlBase.Controls.Add(btnReload);
            myControlBase.Controls.Add(btnReset);
            m_myConfigControls.Add(txtLastPos.Name, txtLastPos);

            // The row advances by the button height plus the gap.
            iMyHeightReturn = iMyHeightReturn + (btnReset.Height + Globals.iDefaultControlHeightSpace);
            iNextControlLeft = Globals.iDefaultControlLeft;
        }

        /// <summary>
        /// Reads the service's data values again and shows the last record of the entry the box
        /// belongs to (the selected row of the grid named by its prefix, else the panel's entry).
        /// </summary>
        private void ReloadLastRecord(TextBox txtLastPos, CConfigSetting myConfigSetting)
        {
            // A key missing from the tag comes back as null from the SortedList.
            string szConfigPrepend = (string)((SortedList)txtLastPos.Tag)["controlnameprepend"];
            // Only service entries reload their data values from the configuration before the
            // value is shown.
            if (m_myConfigEntry.GetConfigClass().GetConfigType() == ConfigType.Service)
                Globals.myConfiguration.LoadServiceDataValues(m_myConfigEntry);
            CConfigEntry myConfigEntry = m_myConfigEntry;
            // A prefix that names a multi grid with a selected row tagged with an entry shows that
            // sub entry; an empty prefix or any other control falls back to the form's entry,
            // through the null that the as cast yields.
            DataGridView dgMulti = m_myConfigControls[szConfigPrepend] as DataGridView;
            if (dgMulti != null && dgMulti.SelectedRows.Count > 0 && dgMulti.SelectedRows[0].Tag != null)
                myConfigEntry = (CConfigEntry)dgMulti.SelectedRows[0].Tag;
            // Filling a table with this one setting refreshes only this box, and since Fill
            // silences the change handlers the reload does not count as an edit.
            FillConfigurationValues(new Hashtable { { myConfigSetting.GetConfigSettingName(), myConfigSetting } }, myConfigEntry, szConfigPrepend);
        }

        public void CreateFieldEventLogV1LastRecord(XmlNode myXmlNode, CConfigSetting myConfigSetting, Hashtable myConfigList,
            Control myControlBase, ref int iMyHeightReturn, string szConfigPrepend)
        {
            try
            {
                // V1 and V2 differ only in the reload and reset handlers they wire to the buttons.
                CreateLastRecordField(myXmlNode, myConfigSetting, myControlBase, ref iMyHeightReturn, szConfigPrepend,
                    btnReloadLastRecordV1_Click, btnResetLastRecordV1_Click);
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        public void CreateFieldEventLogV2LastRecord(XmlNode myXmlNode, CConfigSetting myConfigSetting, Hashtable myConfigList,
            Control myControlBase, ref int iMyHeightReturn, string szConfigPrepend)
        {
            try
            {
                // Same field as the V1 creator, wired to the V2 reload and reset handlers.
                CreateLastRecordField(myXmlNode, myConfigSetting, myControlBase, ref iMyHeightReturn, szConfigPrepend,
                    btnReloadLastRecordV2_Click, btnResetLastRecordV2_Click);
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        #endregion

        #region Fill and pull the configuration values

        /// <summary>
        /// Shows the values of an entry in the controls. Null settings mean the class's settings,
        /// a null entry the form's entry; szConfigPrepend is the control prefix of sub settings.
        /// </summary>
        public void FillConfigurationValues(Hashtable myConfigSettings, CConfigEntry myConfigEntry, string szConfigPrepend = "")
        {
            // With both defaults, Fill(null, null) shows the whole class of the form's entry.
            if (myConfigSettings == null) myConfigSettings = m_myConfigClass.GetConfigSettings();
            if (myConfigEntry == null) myConfigEntry = m_myConfigEntry;

            // Filling must not count as an edit, so the change handlers stay quiet meanwhile.
            bool bLoaded = m_bLoaded;
            // The old state is saved and restored in the finally block, so a nested call, for
            // example from ReloadLastRecord on a loaded form, leaves the form loaded.
            m_bLoaded = false;
            try
            {
                foreach (DictionaryEntry de in myConfigSettings)
                {
                    CConfigSetting mySetting = (CConfigSetting)de.Value;
                    string szID = mySetting.GetConfigSettingName();
                    // Same naming rule as GetControlName, so a sub setting under the prefix "X" is
                    // looked up as "X-id".
                    string szControlName = szConfigPrepend.Length > 0 ? szConfigPrepend + "-" + szID : szID;
                    // A missing control yields null; the single-control types then skip the
                    // setting, while int and bool also reach the "id.index" option buttons and bit
                    // boxes through GetSettingControls.
                    Control myControl = (Control)m_myConfigControls[szControlName];
                    try
                    {
                        switch (mySetting.GetConfigSettingType())
                        {
                            case CConfigSetting.CONFIGSETTINGTYPE_STRING:
                                if (myControl != null)
                                    SetConfigValueString(myControl, myConfigEntry.GetConfigurationValueString(szID), (CConfigSettingString)mySetting);
                                break;
                            case CConfigSetting.CONFIGSETTINGTYPE_INT:
                                // The value is read once and applied to each control of the
                                // setting: a text box shows it, only the option button with that
                                // value becomes checked, and each bit box shows its own bit.
                                int iValue = myConfigEntry.GetConfigurationValueInt(szID);
                                foreach (Control myIntControl in GetSettingControls(szID, szControlName))
                                    SetConfigValueInt(myIntControl, iValue, (CConfigSettingInt)mySetting);
                                break;
                            case CConfigSetting.CONFIGSETTINGTYPE_INT64:
                                if (myControl != null)
                                    SetConfigValueInt64(myControl, myConfigEntry.GetConfigurationValueInt64(szID), (CConfigSettingInt64)mySetting);
                                break;
                            case CConfigSetting.CONFIGSETTINGTYPE_BOOL:
                                bool bValue = myConfigEntry.GetConfigurationValueBool(szID);
                                foreach (Control myBoolControl in GetSettingControls(szID, szControlName))
                                    SetConfigValueBool(myBoolControl, bValue);
                                break;
                            case CConfigSetting.CONFIGSETTINGTYPE_PORT:
                                if (myControl != null)
                                    SetConfigValuePort(myControl, myConfigEntry.GetConfigurationValueInt(szID), (CConfigSettingPort)mySetting);
                                break;
                            case CConfigSetting.CONFIGSETTINGTYPE_MULTI:
                                // The multi grid is filled from the setting's sub settings, not
                                // from myConfigEntry.
                                if (myControl != null)
                                    SetConfigMultiSortedList(myControl, ((CConfigSettingMulti)mySetting).GetConfigSettings(), szID);
                                break;
                            case CConfigSetting.CONFIGSETTINGTYPE_ENUM:
                                if (myControl != null)
                                    SetConfigEnumSortedList(myControl, myConfigEntry, ((CConfigSettingEnum)mySetting).GetConfigSettings(), szID);
                                break;
                            case CConfigSetting.CONFIGSETTINGTYPE_GROUP:
                                if (myControl != null)
                                    SetConfigGroupSortedList(myControl, ((CConfigSettingGroup)mySetting).GetConfigSettings(),
                                        myConfigEntry.GetConfigurationValueInt(((CConfigSettingGroup)mySetting).GetCounterSetting().GetConfigSettingName()));
                                break;
                        }
                        // The grid helpers set m_bLoaded back to true when they are done.
                        m_bLoaded = false;
                        // A read-only setting has every one of its controls disabled after its
                        // value is shown.
                        if (mySetting.GetReadOnly())
                        {
                            foreach (Control myReadOnlyControl in GetSettingControls(szID, szControlName))
                                myReadOnlyControl.Enabled = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failing setting is logged and the loop goes on with the next one.
                        CDebugHelper.DebugOutput(ex);
                    }
                }
                // Runs once all values are in place, because a box filled early could have applied
                // its dependencies before later boxes were set.
                UpdateDependentControls();
            }
            finally
            {
                // Restores whatever state the form had before, rather than forcing it to true.
                m_bLoaded = bLoaded;
            }
        }

        /// <summary>
        /// Writes the controls back into an entry through its typed setters. Null settings mean
        /// the class's settings, a null entry the form's entry. An invalid or duplicate value
        /// stops with the exception the check threw (after its message), so nothing half is saved
        /// past it.
        /// </summary>
        public void PullConfigurationValues(Hashtable myConfigSettings, CConfigEntry myConfigEntry, string szConfigPrepend = "")
        {
            if (myConfigSettings == null) myConfigSettings = m_myConfigClass.GetConfigSettings();
            if (myConfigEntry == null) myConfigEntry = m_myConfigEntry;

            foreach (DictionaryEntry de in myConfigSettings)
            {
                CConfigSetting mySetting = (CConfigSetting)de.Value;
                string szID = mySetting.GetConfigSettingName();
                string szControlName = szConfigPrepend.Length > 0 ? szConfigPrepend + "-" + szID : szID;
                Control myControl = (Control)m_myConfigControls[szControlName];

                // No per-setting try here: the first exception leaves the loop, so
                // SetConfigValuesChanged at the end is not reached either.
                switch (mySetting.GetConfigSettingType())
                {
                    case CConfigSetting.CONFIGSETTINGTYPE_STRING:
                        if (myControl != null)
                        {
                            string szValue = GetConfigValueString(myControl);
                            // A list of display values stores the matching data value.
                            if (myControl is ComboBox && mySetting.GetDataValues() != null && GetComboBoxIntDataValueByIndex((ComboBox)myControl).Length > 0)
                                szValue = GetComboBoxIntDataValueByIndex((ComboBox)myControl);
                            myConfigEntry.SetConfigurationValueString(mySetting, szID, szValue);
                        }
                        break;
                    case CConfigSetting.CONFIGSETTINGTYPE_INT:
                        {
                            // bFound stays false when the setting has no control, or only
                            // unchecked option buttons, which leaves the stored value untouched.
                            bool bFound = false;
                            // Starting from the stored value lets each bit box change only its own
                            // bit and leave the others as they were.
                            int iValue = myConfigEntry.GetConfigurationValueInt(szID);
                            foreach (Control myIntControl in GetSettingControls(szID, szControlName))
                            {
                                if (myIntControl is RadioButton)
                                {
                                    // Unchecked option buttons are skipped; the checked one
                                    // supplies the value and marks the setting as found.
                                    if (!((RadioButton)myIntControl).Checked) continue;
                                    iValue = GetConfigValueInt(myIntControl, mySetting, myConfigEntry);
                                }
                                else if (myIntControl is CheckBox && myIntControl.Tag is SortedList && ((SortedList)myIntControl.Tag)["configsettingbits"] != null)
                                {
                                    // With configsettingbits 2 the mask is 1 << 2 = 4: a stored 1
                                    // becomes 5 when the box is checked, and 1 & ~4 stays 1 when
                                    // it is not.
                                    int iBit = 1 << (int)((SortedList)myIntControl.Tag)["configsettingbits"];
                                    iValue = ((CheckBox)myIntControl).Checked ? (iValue | iBit) : (iValue & ~iBit);
                                }
                                else
                                    iValue = GetConfigValueInt(myIntControl, mySetting, myConfigEntry);
                                bFound = true;
                            }
                            if (bFound)
                                myConfigEntry.SetConfigurationValueInt(mySetting, szID, iValue);
                        }
                        break;
                    case CConfigSetting.CONFIGSETTINGTYPE_INT64:
                        if (myControl != null)
                        {
                            // A combo box goes through ParseComboBoxInt64, so a selected time
                            // shortcut is stored as its milliseconds; other controls use
                            // GetConfigValueInt64.
                            Int64 iValue64 = myControl is ComboBox
                                ? ParseComboBoxInt64((ComboBox)myControl, (CConfigSettingInt64)mySetting)
                                : GetConfigValueInt64(myControl, (CConfigSettingInt64)mySetting, myConfigEntry);
                            myConfigEntry.SetConfigurationValueInt64(mySetting, szID, iValue64);
                        }
                        break;
                    case CConfigSetting.CONFIGSETTINGTYPE_BOOL:
                        // A check box writes its state; an option button writes only when checked,
                        // true when its data value is nonzero; where several controls write, the
                        // last one wins.
                        foreach (Control myBoolControl in GetSettingControls(szID, szControlName))
                        {
                            if (myBoolControl is CheckBox)
                                myConfigEntry.SetConfigurationValueBool(mySetting, szID, ((CheckBox)myBoolControl).Checked);
                            else if (myBoolControl is RadioButton && ((RadioButton)myBoolControl).Checked)
                                myConfigEntry.SetConfigurationValueBool(mySetting, szID, GetRadioButtonDataValue((RadioButton)myBoolControl, mySetting) != 0);
                        }
                        break;
                    case CConfigSetting.CONFIGSETTINGTYPE_PORT:
                        if (myControl != null)
                            myConfigEntry.SetConfigurationValuePort(mySetting, szID, GetConfigValueInt(myControl, mySetting, myConfigEntry));
                        break;
                    case CConfigSetting.CONFIGSETTINGTYPE_MULTI:
                        if (myControl != null)
                            GetConfigValueMulti(myControl, (CConfigSettingMulti)mySetting);
                        break;
                    case CConfigSetting.CONFIGSETTINGTYPE_ENUM:
                        if (myControl != null)
                            GetConfigValueEnum(myControl, (CConfigSettingEnum)mySetting);
                        break;
                    case CConfigSetting.CONFIGSETTINGTYPE_GROUP:
                        if (myControl != null)
                            GetConfigValueGroup(myControl, (CConfigSettingGroup)mySetting, myConfigEntry);
                        break;
                }
            }
            // The entry is marked changed once the loop finishes, even when no value differs from
            // before.
            myConfigEntry.SetConfigValuesChanged(true);
        }

        /// <summary>
        /// The controls that show one setting: the one under its name, or the option buttons and
        /// bit boxes named "name.index".
        /// </summary>
        private ArrayList GetSettingControls(string szID, string szControlName)
        {
            ArrayList aControls = new ArrayList();
            // The control under the full name, if any, comes first in the list.
            if (m_myConfigControls[szControlName] != null)
                aControls.Add(m_myConfigControls[szControlName]);
            foreach (DictionaryEntry de in m_myConfigControls)
            {
                string szKey = (string)de.Key;
                int iIndex;
                // Only keys of the form "id." followed by an integer match: "nMode.0" and
                // "nMode.12" do for id nMode, but "nMode.x" and "nModeX" do not.
                if (szKey.StartsWith(szID + ".") && int.TryParse(szKey.Substring(szID.Length + 1), out iIndex))
                    aControls.Add(de.Value);
            }
            return aControls;
        }

        /// <summary>
        /// The value an option button stands for: its data value, or its index ("name.index").
        /// </summary>
        private int GetRadioButtonDataValue(RadioButton myRadioButton, CConfigSetting myConfigSetting)
        {
            // The index is the text after the last dot: for "nMode.2" it is 2, which returns 10
            // when the data values are {"0","5","10"} and 2 when there are none; int.Parse throws
            // when either part is not a number.
            int iIndex = int.Parse(myRadioButton.Name.Substring(myRadioButton.Name.LastIndexOf('.') + 1));
            string[] aValues = myConfigSetting != null ? myConfigSetting.GetDataValues() : null;
            // An index past the end of the data values falls back to the index itself.
            if (aValues != null && iIndex < aValues.Length)
                return int.Parse(aValues[iIndex]);
            return iIndex;
        }

        private static CConfigSetting GetControlConfigSetting(object myTag)
        {
            // The tag may be a SortedList holding configsettingref or the setting itself; anything
            // else yields null.
            if (myTag is SortedList)
                return (CConfigSetting)((SortedList)myTag)["configsettingref"];
            return myTag as CConfigSetting;
        }

        /// <summary>
        /// The data value a combo box stands for: the data value of its display text, the selected
        /// time shortcut, or else its text.
        /// </summary>
        private string GetComboBoxValueText(ComboBox myComboBox)
        {
            // The data value behind the selected item is tried first.
            string szValue = GetComboBoxIntDataValueByIndex(myComboBox);
            if (szValue.Length > 0)
                return szValue;
            TimeShortcut myShortcut = myComboBox.SelectedItem as TimeShortcut;
            // A shortcut counts only while the text still equals its label, so a number typed over
            // a chosen shortcut is not replaced; negative Milliseconds are skipped as well.
            if (myShortcut != null && myShortcut.Milliseconds >= 0 && myComboBox.Text == myShortcut.DisplayLabel)
                return myShortcut.Milliseconds.ToString();
            // The trimmed text is the last resort, and the caller parses it.
            return myComboBox.Text.Trim();
        }

        private Int64 ParseComboBoxInt64(ComboBox myComboBox, CConfigSettingInt64 myConfigSetting)
        {
            Int64 iValue;
            string szValue = GetComboBoxValueText(myComboBox);
            // A failed parse leaves 0 in iValue; CheckConfigValueValid receives the parse result
            // and the value, and iValue is returned only if that check does not throw.
            bool bRes = Int64.TryParse(szValue, out iValue);
            myConfigSetting.CheckConfigValueValid(bRes, iValue, szValue, myComboBox.Name, myResources, myXmlResources);
            return iValue;
        }

        /// <summary>
        /// Reads an int from a control or grid cell. A number that does not parse or lies outside
        /// the setting's range shows the setting's message and throws ERROR_INVALID_NUMBER; an
        /// unchecked option button throws ERROR_RADIO_NOT_CHECKED.
        /// </summary>
        private int GetConfigValueInt(object myControl, CConfigSetting myConfigSetting = null, CConfigEntry myConfigEntry = null)
        {
            // The -1 comes back only for control types the switch does not handle, and without any
            // check.
            int iReturnValue = -1;
            string szValue = null;
            string szName = myConfigSetting != null ? myConfigSetting.GetConfigSettingName() : "";

            if (myControl is Control)
            {
                // For a control, its own name replaces the setting name in the validation message.
                szName = ((Control)myControl).Name;
                if (myConfigSetting == null)
                    myConfigSetting = GetControlConfigSetting(((Control)myControl).Tag);
            }

            // The switch compares exact type names, so subclasses of these controls fall into the
            // default branch.
            switch (myControl.GetType().ToString())
            {
                case "System.Windows.Forms.TextBox":
                    szValue = ((TextBox)myControl).Text.Trim();
                    break;
                case "System.Windows.Forms.ComboBox":
                    szValue = GetComboBoxValueText((ComboBox)myControl);
                    break;
                case "System.Windows.Forms.RadioButton":
                    // PullConfigurationValues skips unchecked option buttons before calling here,
                    // so this throw is only reached by other callers.
                    if (!((RadioButton)myControl).Checked)
                        throw new Exception("ERROR_RADIO_NOT_CHECKED");
                    return GetRadioButtonDataValue((RadioButton)myControl, myConfigSetting);
                case "System.Windows.Forms.CheckBox":
                    return ((CheckBox)myControl).Checked ? 1 : 0;
                case "System.Windows.Forms.TrackBar":
                    return ((TrackBar)myControl).Value;
                case "System.Windows.Forms.DateTimePicker":
                    // The picker's date is converted to Unix time and narrowed to int.
                    return (int)CMisc.ConvertToTime_T(((DateTimePicker)myControl).Value);
                case "System.Windows.Forms.DataGridViewComboBoxCell":
                    szValue = GetCellComboBoxIntDataValueByIndex((DataGridViewComboBoxCell)myControl, myConfigSetting);
                    break;
                case "System.Windows.Forms.DataGridViewTextBoxCell":
                    DataGridViewTextBoxCell myCell = (DataGridViewTextBoxCell)myControl;
                    // The cell's value is used, else its formatted value, else an empty string,
                    // which then fails to parse.
                    szValue = myCell.Value != null ? myCell.Value.ToString() : (myCell.FormattedValue != null ? myCell.FormattedValue.ToString() : "");
                    break;
                default:
                    CDebugHelper.DebugOutput("Failed to get data from control'" + myControl.GetType().ToString() + "! UNKNOWN", "GetConfigValueInt", "Warning");
                    return iReturnValue;
            }

            // A failed TryParse leaves iReturnValue 0; with a setting the check receives bRes
            // false, and without one the method throws.
            bool bRes = Int32.TryParse(szValue, out iReturnValue);
            if (myConfigSetting != null)
            {
                myConfigSetting.CheckConfigValueValid(bRes, iReturnValue, szValue, szName, myResources, myXmlResources);
                // The V2 language check runs after the general range check, for the same value.
                ValidateEventMonitorV2LanguageLcid(myConfigSetting, iReturnValue, szValue, szName);
            }
            else if (!bRes)
                throw new Exception("ERROR_INVALID_NUMBER");
            return iReturnValue;
        }

        private void SetConfigValueBool(Control myControl, bool bValue)
        {
            try
            {
                if (myControl is CheckBox)
                    ((CheckBox)myControl).Checked = bValue;
                else if (myControl is RadioButton)
                    ((RadioButton)myControl).Checked = (GetRadioButtonDataValue((RadioButton)myControl, GetControlConfigSetting(myControl.Tag)) != 0) == bValue;
            }
            catch (Exception ex)
            {
                // Any failure is logged, and the control keeps what it showed before.
                CDebugHelper.DebugOutput(ex);
            }
        }

        private void SetConfigValueInt(Control myControl, int iValue, CConfigSettingInt myConfigSetting)
        {
            try
            {
                switch (myControl.GetType().ToString())
                {
                    case "System.Windows.Forms.TextBox":
                        ((TextBox)myControl).Text = iValue.ToString();
                        break;
                    case "System.Windows.Forms.ComboBox":
                        // Selects the item whose data value equals iValue.
                        SetComboBoxIndexByIntDataValue((ComboBox)myControl, myConfigSetting.GetDataValues(), iValue);
                        break;
                    case "System.Windows.Forms.RadioButton":
                        ((RadioButton)myControl).Checked = GetRadioButtonDataValue((RadioButton)myControl, myConfigSetting) == iValue;
                        break;
                    case "System.Windows.Forms.CheckBox":
                        // A bit box shows one bit of the value, a plain box the value as on/off.
                        if (myControl.Tag is SortedList && ((SortedList)myControl.Tag)["configsettingbits"] != null)
                            ((CheckBox)myControl).Checked = (iValue & (1 << (int)((SortedList)myControl.Tag)["configsettingbits"])) != 0;
                        else
                            ((CheckBox)myControl).Checked = iValue != 0;
                        break;
                    case "System.Windows.Forms.TrackBar":
                        TrackBar myTrackBar = (TrackBar)myControl;
                        // Clamped to the bar's range, because TrackBar.Value throws on values
                        // outside it: 150 on a 0..100 bar shows 100.
                        myTrackBar.Value = Math.Max(myTrackBar.Minimum, Math.Min(myTrackBar.Maximum, iValue));
                        break;
                    case "System.Windows.Forms.DateTimePicker":
                        ((DateTimePicker)myControl).Value = CMisc.UnixTimeStampToDateTime(iValue);
                        break;
                }
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        private void SetConfigValueInt64(Control myControl, Int64 iValue, CConfigSettingInt64 myConfigSetting)
        {
            try
            {
                // Control types other than these two are left unchanged.
                switch (myControl.GetType().ToString())
                {
                    case "System.Windows.Forms.TextBox":
                        ((TextBox)myControl).Text = iValue.ToString();
                        break;
                    case "System.Windows.Forms.ComboBox":
                        // The item whose data value equals the Int64 value is selected.
                        SetComboBoxIndexByInt64DataValue((ComboBox)myControl, myConfigSetting.GetDataValues(), iValue);
                        break;
                }
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        #endregion

        #region Change listeners

        /// <summary>
        /// Calls onUpdate whenever one of the controls the file name preview reads changes.
        /// </summary>
        private void WireChangeListenersList(EventHandler onUpdate)
        {
            // Each name is hooked only if its control exists with the expected type; missing ones
            // are skipped.
            foreach (string szName in new string[] { "szFilePath", "szFileBaseName", "szFileExtension" })
            {
                if (m_myConfigControls[szName] is TextBox)
                    ((TextBox)m_myConfigControls[szName]).TextChanged += onUpdate;
            }
            foreach (string szName in new string[] { "nUniqueFileName", "nIncludeSourceInFilename", "nSegmentFileEnable", "nUseUTCInFileName" })
            {
                if (m_myConfigControls[szName] is CheckBox)
                    ((CheckBox)m_myConfigControls[szName]).CheckedChanged += onUpdate;
            }
            foreach (DictionaryEntry de in m_myConfigControls)
            {
                // Every option button of the circular logging choice, named
                // "nCircularLogging.index", triggers the update.
                if (((string)de.Key).StartsWith("nCircularLogging.") && de.Value is RadioButton)
                    ((RadioButton)de.Value).CheckedChanged += onUpdate;
            }
        }

        /// <summary>
        /// Applies enablesettings/disablesettings of every checked box and option button, and
        /// enables the child group of a box only while it is checked.
        /// </summary>
        private void UpdateDependentControls()
        {
            // First the states the unchecked controls leave, then those of the checked ones.
            for (int iPass = 0; iPass < 2; iPass++)
            {
                // Pass 0 handles unchecked controls and pass 1 checked ones, so when a checked
                // option enables a setting that an unchecked box disables, the setting ends up
                // enabled.
                foreach (DictionaryEntry de in m_myConfigControls)
                {
                    Control myControl = (Control)de.Value;
                    bool bChecked;
                    if (myControl is CheckBox) bChecked = ((CheckBox)myControl).Checked;
                    else if (myControl is RadioButton) bChecked = ((RadioButton)myControl).Checked;
                    else continue;
                    // Controls whose state does not match the current pass, or whose Tag is not a
                    // SortedList, are skipped.
                    if (bChecked != (iPass == 1) || !(myControl.Tag is SortedList))
                        continue;
                    SortedList myTag = (SortedList)myControl.Tag;
                    // The setting names in enablesettings follow the control's state, and those in
                    // disablesettings follow its opposite.
                    SetSettingsEnabled((string)myTag["enablesettings"], bChecked);
                    SetSettingsEnabled((string)myTag["disablesettings"], !bChecked);
                    // The child collection is switched only by check boxes, never by option
                    // buttons.
                    if (myTag["childcontrolcollection"] != null && myControl is CheckBox)
                    {
                        foreach (Control myChild in (Control.ControlCollection)myTag["childcontrolcollection"])
                            myChild.Enabled = bChecked;
                    }
                }
            }
        }

        private void SetSettingsEnabled(string szSettings, bool bEnabled)
        {
            if (String.IsNullOrEmpty(szSettings))
                return;
            // The list may be separated by commas or semicolons, and the names are trimmed, so "a,
            // b;c" names a, b and c.
            foreach (string szName in szSettings.Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string szID = szName.Trim();
                // Includes the indexed option buttons and bit boxes of the setting.
                foreach (Control myControl in GetSettingControls(szID, szID))
                    myControl.Enabled = bEnabled;
                // The label, button and group box that share the setting name are switched along
                // with it, wherever they sit under the form.
                foreach (string szCompanion in new string[] { "lbl" + szID, "btn" + szID, "gb" + szID, "gr" + szID })
                {
                    Control myCompanion = FindControl(this, szCompanion);
                    if (myCompanion != null)
                        myCompanion.Enabled = bEnabled;
                }
            }
        }

        /// <summary>
        /// After an edit: marks the toolbar changed, shows "Change" on the update control and
        /// clicks the trigger button named in the control's tag.
        /// </summary>
        private void OnControlValueChanged(Control myControl)
        {
            // Any edit flags the toolbar through SetToolBarSaved(true), even for controls without
            // a tag.
            Globals.myMainForm.SetToolBarSaved(true);
            SortedList myTag = myControl.Tag as SortedList;
            if (myTag == null)
                return;
            if (myTag["updatecontrolid"] != null)
            {
                Control myUpdateControl = FindControl(this, (string)myTag["updatecontrolid"]);
                // The control named in updatecontrolid shows "Change" when it exists.
                if (myUpdateControl != null)
                    myUpdateControl.Text = "Change";
            }
            if (myTag["triggerbutton"] != null)
            {
                Button myTriggerButton = FindControl(this, (string)myTag["triggerbutton"]) as Button;
                if (myTriggerButton != null)
                    myTriggerButton.PerformClick();
            }
        }

        private void checkBox_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Dependencies follow every change, filling included; only the edit marking waits
                // for m_bLoaded.
                UpdateDependentControls();
                if (!m_bLoaded)
                    return;
                OnControlValueChanged((Control)sender);
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        private void radioButton_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Unchecking the old button also raises this event, so the dependencies are
                // updated for both buttons.
                UpdateDependentControls();
                // Only the button that became checked reports the change.
                if (!m_bLoaded || !((RadioButton)sender).Checked)
                    return;
                OnControlValueChanged((Control)sender);
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        /// <summary>
        /// Number fields take digits only (and a minus sign where the range allows it); every other
        /// key in a loaded form counts as an edit.
        /// </summary>
        private void textBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                CConfigSetting myConfigSetting = GetControlConfigSetting(((Control)sender).Tag);
                // Control keys such as backspace and digits always pass.
                if (myConfigSetting != null && !char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar))
                {
                    // A minus sign is allowed only when the setting's minimum is below zero; its
                    // position is not checked here, so "1-2" is rejected only when the value is
                    // validated.
                    bool bNegative = myConfigSetting is CConfigSettingInt && ((CConfigSettingInt)myConfigSetting).GetConfigSettingMin() < 0
                        || myConfigSetting is CConfigSettingInt64 && ((CConfigSettingInt64)myConfigSetting).GetConfigSettingMin() < 0;
                    // Ports count as numbers too, and string settings accept every key.
                    bool bNumber = myConfigSetting is CConfigSettingInt || myConfigSetting is CConfigSettingInt64 || myConfigSetting is CConfigSettingPort;
                    // A time list also shows its shortcut names, so only its typed text is checked later.
                    if (bNumber && !(sender is ComboBox) && !(bNegative && e.KeyChar == '-'))
                    {
                        e.Handled = true;
                        return;
                    }
                }
                // Only text boxes flag the toolbar here, since combo boxes do so through
                // comboBox_TextChanged.
                if (m_bLoaded && sender is TextBox)
                    Globals.myMainForm.SetToolBarSaved(true);
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        private void textBox_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (!m_bLoaded)
                    return;
                OnControlValueChanged((Control)sender);
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        /// <summary>
        /// A number field is checked when it is left: an invalid value shows the setting's message
        /// and keeps the focus in the field.
        /// </summary>
        private void textBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            TextBox myTextBox = (TextBox)sender;
            CConfigSetting myConfigSetting = GetControlConfigSetting(myTextBox.Tag);
            // A disabled box (e.g. the detail of a multi setting without a selected row) holds no value to check.
            if (!m_bLoaded || myConfigSetting == null || !myTextBox.Enabled)
                return;
            try
            {
                // The value is parsed and range checked only to find errors; the result is
                // dropped.
                if (myConfigSetting is CConfigSettingInt || myConfigSetting is CConfigSettingPort)
                    GetConfigValueInt(myTextBox, myConfigSetting, m_myConfigEntry);
                else if (myConfigSetting is CConfigSettingInt64)
                    GetConfigValueInt64(myTextBox, (CConfigSettingInt64)myConfigSetting, m_myConfigEntry);
            }
            catch (Exception ex)
            {
                // ERROR_INVALID_NUMBER is the expected failure; any other exception is logged as
                // well, and both cases mark the box with the error text.
                if (!ex.Message.StartsWith("ERROR_INVALID_NUMBER"))
                    CDebugHelper.DebugOutput(ex);
                errorProvider.SetError(myTextBox, CLanguage.GetStringFromRessource("szFailedToConvertfieldIntoNumber", "szFailedToConvertfieldIntoNumber", myResources));
                // Cancelling keeps the focus in the box until the value passes.
                e.Cancel = true;
            }
        }

        private void textBox_Validated(object sender, EventArgs e)
        {
            errorProvider.SetError((Control)sender, "");
        }

        /// <summary>
        /// Copies the text into the control named by the "autoreplace" attribute while typing.
        /// </summary>
        private void textBox_keydown_autoreplace(object sender, KeyEventArgs e)
        {
            try
            {
                TextBox myTextBox = (TextBox)sender;
                // The target is looked up by name anywhere under the form; the box never copies
                // into itself.
                Control myTarget = FindControl(this, (string)((SortedList)myTextBox.Tag)["autoreplace"]);
                // Each key release overwrites the target, so the target mirrors the box for as
                // long as typing goes on.
                if (myTarget != null && myTarget != myTextBox)
                    myTarget.Text = myTextBox.Text;
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        private void comboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (!m_bLoaded)
                    return;
                OnControlValueChanged((Control)sender);
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        private void comboBox_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (!m_bLoaded)
                    return;
                // Typing only flags the toolbar; the update control and the trigger button react
                // to selection changes alone.
                Globals.myMainForm.SetToolBarSaved(true);
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        private void textBox_Oid_MouseEnter(object sender, EventArgs e)
        {
            try
            {
                TextBox myTextBox = (TextBox)sender;
                // The tooltip is built from the current OID text each time the mouse enters the
                // box.
                TTHelper.SetToolTip(myTextBox, GetOidToolTipHelper(myTextBox.Text));
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        private void textBox_Oid_MouseLeave(object sender, EventArgs e)
        {
            // A null text removes the tooltip when the mouse leaves.
            TTHelper.SetToolTip((Control)sender, null);
        }

        #endregion

        #region Buttons

        private void btnBrowseFile_Click(object sender, EventArgs e)
        {
            try
            {
                // Browse and save buttons carry their text box in Tag, and the chosen path is
                // written there.
                TextBox myTextBox = (TextBox)((Button)sender).Tag;
                // CheckFileExists false lets a file be named that does not exist yet.
                OpenFileDialog myDialog = new OpenFileDialog { FileName = myTextBox.Text, CheckFileExists = false };
                if (myDialog.ShowDialog(this) == DialogResult.OK)
                    myTextBox.Text = myDialog.FileName;
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        private void btnSaveFile_Click(object sender, EventArgs e)
        {
            try
            {
                TextBox myTextBox = (TextBox)((Button)sender).Tag;
                // OverwritePrompt false: choosing an existing file asks nothing.
                SaveFileDialog myDialog = new SaveFileDialog { FileName = myTextBox.Text, OverwritePrompt = false };
                if (myDialog.ShowDialog(this) == DialogResult.OK)
                    myTextBox.Text = myDialog.FileName;
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        private void btnBrowsePath_Click(object sender, EventArgs e)
        {
            try
            {
                TextBox myTextBox = (TextBox)((Button)sender).Tag;
                // The dialog starts at the path already in the box.
                FolderBrowserDialog myDialog = new FolderBrowserDialog { SelectedPath = myTextBox.Text };
                if (myDialog.ShowDialog(this) == DialogResult.OK)
                    myTextBox.Text = myDialog.SelectedPath;
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        /// <summary>
        /// Starts the program named in the row's text box.
        /// </summary>
        private void btnRun_Click(object sender, EventArgs e)
        {
            try
            {
                TextBox myTextBox = (TextBox)((Button)sender).Tag;
                // The box text goes straight to Process.Start; failures are passed to
                // HandleException.
                Process.Start(myTextBox.Text);
            }
            catch (Exception ex)
            {
                CMisc.HandleException("btnRun_Click frmConfig", ex);
            }
        }

        /// <summary>
        /// Refills the rule set selector (its combo box travels in the button's Tag).
        /// </summary>
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            try
            {
                ComboBox myComboBox = (ComboBox)((Button)sender).Tag;
                // The selection is kept by its text and restored only if the same text is among
                // the items after the refill.
                string szSelected = myComboBox.Text;
                FillRuleSetSelector(myComboBox);
                if (myComboBox.Items.Contains(szSelected))
                    myComboBox.Text = szSelected;
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        /// <summary>
        /// Opens the main window's insert menu for the text box named in the button's Tag.
        /// </summary>
        private void btnInsertProperty_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                Button myButton = (Button)sender;
                SortedList myConfigDataList = (SortedList)myButton.Tag;
                // The replace item is visible only in insert mode 1.
                Globals.myMainForm.replaceWithToolStripMenuItem.Visible = (int)myConfigDataList["configsettinginsertmode"] == 1;
                // The menu's Tag tells it which form and control it works on.
                Globals.myMainForm.ctxInsert.Tag = myConfigDataList;
                // The menu opens at the click point, measured from the button.
                Globals.myMainForm.ctxInsert.Show(myButton, e.Location);
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        /// <summary>
        /// Opens the system's ODBC data source administrator.
        /// </summary>
        private void btnDataSourceODBC_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start("odbcad32.exe");
            }
            catch (Exception ex)
            {
                CMisc.HandleException("btnDataSourceODBC_Click frmConfig", ex);
            }
        }

        /// <summary>
        /// Opens the OLE DB data link dialog and puts the connection string it builds into the
        /// connection setting's text box.
        /// </summary>
        private void btnDataSourceOLEDB_Click(object sender, EventArgs e)
        {
            try
            {
                // Passing true throws when the DataLinks COM class is not registered, which ends
                // up in HandleException.
                Type myDataLinksType = Type.GetTypeFromProgID("DataLinks", true);
                object myDataLinks = Activator.CreateInstance(myDataLinksType);
                // PromptNew returns null when the dialog is cancelled, and then nothing changes.
                object myConnection = myDataLinksType.InvokeMember("PromptNew", System.Reflection.BindingFlags.InvokeMethod, null, myDataLinks, null);
                if (myConnection != null)
                {
                    // The connection string is read through late binding, because only the ProgID
                    // is known.
                    string szConnection = (string)myConnection.GetType().InvokeMember("ConnectionString", System.Reflection.BindingFlags.GetProperty, null, myConnection, null);
                    // A null id searches the table for the connection box.
                    TextBox myTextBox = GetConnectionTextBox(null);
                    if (myTextBox != null)
                        myTextBox.Text = szConnection;
                }
            }
            catch (Exception ex)
            {
                CMisc.HandleException("btnDataSourceOLEDB_Click frmConfig", ex);
            }
        }

        /// <summary>
        /// The text box of the connection setting: the one named, else the first text box of a
        /// setting whose name holds "Connection" or "DSN".
        /// </summary>
        private TextBox GetConnectionTextBox(string szSettingID)
        {
            // Only a TextBox under that exact name is returned; other control types yield null.
            if (szSettingID != null)
                return m_myConfigControls[szSettingID] as TextBox;
            foreach (DictionaryEntry de in m_myConfigControls)
            {
                // The first matching text box in the order the table yields its entries is
                // returned.
                if (de.Value is TextBox && (((string)de.Key).Contains("Connection") || ((string)de.Key).Contains("DSN")))
                    return (TextBox)de.Value;
            }
            return null;
        }

        /// <summary>
        /// A value of a button's tag: the text of the control it names (the layouts name settings
        /// there), else the value itself; null when the tag lacks it.
        /// </summary>
        private string GetTagSettingText(SortedList myTag, string szKey)
        {
            string szValue = (string)myTag[szKey];
            // If the value names a registered control, that control's current text is used;
            // otherwise the value itself is.
            if (szValue != null && m_myConfigControls[szValue] is Control)
                return ((Control)m_myConfigControls[szValue]).Text;
            return szValue;
        }

        /// <summary>
        /// Opens a connection through the data api named in the tag ("odbc" or "oledb").
        /// </summary>
        private System.Data.IDbConnection OpenDataConnection(SortedList myTag, string szConnection)
        {
            string szUser = GetTagSettingText(myTag, "configsettingusername");
            string szPassword = GetTagSettingText(myTag, "configsettingpassword");
            System.Data.IDbConnection myConnection;
            // configsettingdbapi must be present in the tag; "oledb" in any case chooses OLE DB,
            // and anything else ODBC.
            if (((string)myTag["configsettingdbapi"]).ToLower() == "oledb")
            {
                // The credentials are appended as attributes: "Provider=X" becomes
                // "Provider=X;User ID=u;Password=p".
                if (szUser != null) szConnection += ";User ID=" + szUser;
                if (szPassword != null) szConnection += ";Password=" + szPassword;
                myConnection = new System.Data.OleDb.OleDbConnection(szConnection);
            }
            else
            {
                // A bare data source name gets the DSN= key: "MyDsn" becomes
                // "DSN=MyDsn;UID=u;PWD=p".
                if (!szConnection.Contains("=")) szConnection = "DSN=" + szConnection;
                if (szUser != null) szConnection += ";UID=" + szUser;
                if (szPassword != null) szConnection += ";PWD=" + szPassword;
                myConnection = new System.Data.Odbc.OdbcConnection(szConnection);
            }
            // Open throws when the connection fails, and the callers turn that into the failure
            // message.
            myConnection.Open();
            return myConnection;
        }

        private void ShowDataResult(bool bSuccess, string szText)
        {
            // The message box shows an information icon on success and an error icon otherwise.
            CMisc.MyMessageBox(Globals.myMainForm,
                CLanguage.GetStringFromRessource("szDatabaseTitle", "Database", myXmlResources, myResources),
                szText, false, "", bSuccess ? MessageBoxIcon.Information : MessageBoxIcon.Error, MessageBoxButtons.OK);
        }

        /// <summary>
        /// Creates the event table (an ID column and one text column per row of the data fields
        /// grid) and the properties table in the configured database.
        /// </summary>
        private void btnDataCreateDB_Click(object sender, EventArgs e)
        {
            try
            {
                SortedList myTag = (SortedList)((Button)sender).Tag;
                // Create takes its connection box from configsettingconnectionid, whereas Verify
                // uses configsettingid.
                TextBox myConnectionBox = GetConnectionTextBox((string)myTag["configsettingconnectionid"]);
                // Without a table name in the tag, the table is called "SystemEvents".
                string szTable = GetTagSettingText(myTag, "configsettingtablename") ?? "SystemEvents";
                string szColumns = "ID int NOT NULL PRIMARY KEY";
                if (m_myConfigControls["datafields"] is DataGridView)
                {
                    // Column 0 of the data fields grid names the field, column 1 (if any) its type.
                    foreach (DataGridViewRow myRow in ((DataGridView)m_myConfigControls["datafields"]).Rows)
                    {
                        // The grid's new row and rows without a field name are skipped.
                        if (myRow.IsNewRow || myRow.Cells[0].Value == null || myRow.Cells[0].Value.ToString().Length == 0)
                            continue;
                        // A row with the name "Message" and no type adds ", Message varchar(255)
                        // NULL".
                        string szType = myRow.Cells.Count > 1 && myRow.Cells[1].Value != null && myRow.Cells[1].Value.ToString().Length > 0 ? myRow.Cells[1].Value.ToString() : "varchar(255)";
                        szColumns += ", " + myRow.Cells[0].Value.ToString() + " " + szType + " NULL";
                    }
                }
                // The using block closes the connection even when one of the statements fails.
                using (System.Data.IDbConnection myConnection = OpenDataConnection(myTag, myConnectionBox != null ? myConnectionBox.Text : ""))
                {
                    System.Data.IDbCommand myCommand = myConnection.CreateCommand();
                    myCommand.CommandText = "CREATE TABLE " + szTable + " (" + szColumns + ")";
                    myCommand.ExecuteNonQuery();
                    // The properties table is created only when the tag names one.
                    if (myTag["configsettingpropertiestablename"] != null)
                    {
                        myCommand.CommandText = "CREATE TABLE " + GetTagSettingText(myTag, "configsettingpropertiestablename") +
                            " (ID int NOT NULL PRIMARY KEY, SystemEventID int NULL, ParamName varchar(255) NULL, ParamValue text NULL)";
                        myCommand.ExecuteNonQuery();
                    }
                }
                ShowDataResult(true, CLanguage.GetStringFromRessource("szCreateDBSuccess", "The database tables were created.", myXmlResources, myResources));
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
                // The failure message ends with the exception text on its own line.
                ShowDataResult(false, CLanguage.GetStringFromRessource("szCreateDBFailure", "The database tables could not be created:", myXmlResources, myResources) + "\r\n" + ex.Message);
            }
        }

        /// <summary>
        /// Opens a connection with the connection setting named in the tag, and reads the table
        /// when one is named.
        /// </summary>
        private void btnDataVerifyDB_Click(object sender, EventArgs e)
        {
            try
            {
                SortedList myTag = (SortedList)((Button)sender).Tag;
                TextBox myConnectionBox = GetConnectionTextBox((string)myTag["configsettingid"]);
                using (System.Data.IDbConnection myConnection = OpenDataConnection(myTag, myConnectionBox != null ? myConnectionBox.Text : ""))
                {
                    if (myTag["configsettingtablename"] != null)
                    {
                        System.Data.IDbCommand myCommand = myConnection.CreateCommand();
                        myCommand.CommandText = "SELECT COUNT(*) FROM " + GetTagSettingText(myTag, "configsettingtablename");
                        // The count itself is discarded; only whether the query runs matters.
                        myCommand.ExecuteScalar();
                    }
                }
                ShowDataResult(true, CLanguage.GetStringFromRessource("szVerifyDBSuccess", "The database connection works.", myXmlResources, myResources));
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
                ShowDataResult(false, CLanguage.GetStringFromRessource("szVerifyDBFailure", "The database connection failed:", myXmlResources, myResources) + "\r\n" + ex.Message);
            }
        }

        /// <summary>
        /// Loads a post process template (the file btnDataProcessSave_Click writes) into the grid.
        /// </summary>
        private void btnDataProcessImport_Click(object sender, EventArgs e)
        {
            try
            {
                SortedList ctlDetailsList = (SortedList)((Button)sender).Tag;
                // Without a named grid, or with a grid that is not registered, the click does
                // nothing.
                if (ctlDetailsList["configsettingdatagrid"] == null || m_myConfigControls[(string)ctlDetailsList["configsettingdatagrid"]] == null)
                    return;
                DataGridView dgData = (DataGridView)m_myConfigControls[(string)ctlDetailsList["configsettingdatagrid"]];
                CConfigSettingGroup myConfigSettingRef = (CConfigSettingGroup)((SortedList)dgData.Tag)["configsettingref"];
                OpenFileDialog openFileDialog = new OpenFileDialog { Filter = @"PostProcess Templates(*.fxm)|*.fxm|All Files (*.*)|*.*" };
                if (openFileDialog.ShowDialog(this) != DialogResult.OK)
                    return;

                XmlDocument myXMLDoc = new XmlDocument();
                myXMLDoc.Load(openFileDialog.FileName);
                // The grid's nSyntax_ sub setting supplies the display and data values for the
                // syntax column.
                CConfigSettingInt myConfigSettingIntSyntax = (CConfigSettingInt)myConfigSettingRef.GetConfigSettingByID("nSyntax_");
                // Existing rows are removed first, so an import replaces the grid's content rather
                // than adding to it.
                dgData.Rows.Clear();
                foreach (XmlNode myRule in myXMLDoc.GetElementsByTagName("Rule"))
                {
                    int iRow = dgData.Rows.Add();
                    // A rule whose text is the literal "&#032;" becomes a single space; any other
                    // text is taken as it is.
                    dgData.Rows[iRow].Cells["szParsValue_"].Value = myRule.InnerText == "&#032;" ? " " : myRule.InnerText;
                    dgData.Rows[iRow].Cells["szProperty_"].Value = myRule.Attributes["Property"] != null ? myRule.Attributes["Property"].Value : "";
                    if (myRule.Attributes["Syntax"] != null)
                        SetCellComboBoxIndexByIntDataValue((DataGridViewComboBoxCell)dgData.Rows[iRow].Cells["nSyntax_"],
                            myConfigSettingIntSyntax.GetDataDisplayValues(), myConfigSettingIntSyntax.GetDataValues(), int.Parse(myRule.Attributes["Syntax"].Value));
                }
                // The imported rows count as an unsaved change.
                Globals.myMainForm.SetToolBarSaved(true);
            }
            catch (Exception ex)
            {
                CMisc.HandleException("btnDataProcessImport_Click frmConfig", ex);
            }
        }

        /// <summary>
        /// Tries the event log connection to the server named in the verify setting's control.
        /// </summary>
        private void VerifyEventLogConnection(object sender, CConfigInit myConfigInit)
        {
            // Here the button's Tag holds the name of the setting whose control names the server.
            string szSetting = (string)((Button)sender).Tag;
            Control myControl = (Control)m_myConfigControls[szSetting];
            // An empty or missing control means this computer.
            string szServer = myControl != null && myControl.Text.Length > 0 ? myControl.Text : Environment.MachineName;
            try
            {
                // TryConnection throws when the event log cannot be read, which leads to the error
                // box below.
                myConfigInit.TryConnection(szServer);
                CMisc.MyMessageBox(Globals.myMainForm,
                    CLanguage.GetStringFromRessource("szVerifyEvtTitle", "Verify EventLog", myXmlResources, myResources),
                    CLanguage.GetStringFromRessource("szVerifyEvtSuccess", "The EventLog of this computer can be read:", myXmlResources, myResources) + "\r\n" + szServer,
                    false, "", MessageBoxIcon.Information, MessageBoxButtons.OK);
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
                CMisc.MyMessageBox(Globals.myMainForm,
                    CLanguage.GetStringFromRessource("szVerifyEvtTitle", "Verify EventLog", myXmlResources, myResources),
                    CLanguage.GetStringFromRessource("szVerifyEvtFailure", "The EventLog of this computer cannot be read:", myXmlResources, myResources) + "\r\n" + szServer + "\r\n\r\n" + ex.Message,
                    false, "", MessageBoxIcon.Error, MessageBoxButtons.OK);
            }
        }

        private void btnDataVerifyEvtV1_Click(object sender, EventArgs e)
        {
            // V1 and V2 differ only in the init class that tries the connection.
            VerifyEventLogConnection(sender, new CConfigInitEventChannelsV1());
        }

        private void btnDataVerifyEvtV2_Click(object sender, EventArgs e)
        {
            VerifyEventLogConnection(sender, new CConfigInitEventChannelsV2());
        }

        /// <summary>
        /// Checks the licence values as typed in the panel and shows the result; the stored
        /// licence is applied again afterwards, so nothing changes until Save.
        /// </summary>
        private void btnDataVerifyLicense_Click(object sender, EventArgs e)
        {
            try
            {
                // The static CLicense fields take the panel's current values, not the stored ones.
                CLicense.LicenseName = m_myConfigControls["szLicensee"] != null ? ((Control)m_myConfigControls["szLicensee"]).Text : "";
                int[] aKeys = new int[5];
                for (int i = 0; i < 5; i++)
                {
                    if (m_myConfigControls["nLicenseKey" + (i + 1)] != null)
                        int.TryParse(((Control)m_myConfigControls["nLicenseKey" + (i + 1)]).Text, out aKeys[i]);
                }
                CLicense.nLicenseKey1 = aKeys[0];
                CLicense.nLicenseKey2 = aKeys[1];
                CLicense.nLicenseKey3 = aKeys[2];
                CLicense.nLicenseKey4 = aKeys[3];
                CLicense.nLicenseKey5 = aKeys[4];
                // The check and its status text must be read before the stored licence is applied
                // again on the next line.
                bool bValid = Globals.myLicenseHelper.CheckRegisterStatus();
                string szStatus = Globals.myLicenseHelper.GetLicenseStatusAsString();
                Globals.myConfiguration.SetLicenseVariables(m_myConfigEntry);

                CMisc.MyMessageBox(Globals.myMainForm,
                    CLanguage.GetStringFromRessource("szButtonVerifyLicense", "Verify License", myXmlResources, myResources),
                    szStatus, false, "", bValid ? MessageBoxIcon.Information : MessageBoxIcon.Warning, MessageBoxButtons.OK);
            }
            catch (Exception ex)
            {
                CMisc.HandleException("btnDataVerifyLicense_Click frmConfig", ex);
            }
        }

        /// <summary>
        /// Copies the licensee, the keys and the licence status to the clipboard as text.
        /// </summary>
        private void btnCopyLicenseClipboard_Click(object sender, EventArgs e)
        {
            try
            {
                System.Text.StringBuilder sbLicense = new System.Text.StringBuilder();
                // Each present control adds a line "translated name: text", and the licence status
                // follows as the last line.
                foreach (string szID in new string[] { "szLicensee", "nLicenseKey1", "nLicenseKey2", "nLicenseKey3", "nLicenseKey4", "nLicenseKey5" })
                {
                    if (m_myConfigControls[szID] != null)
                        sbLicense.AppendLine(CLanguage.GetStringFromRessource(szID, szID, myXmlResources, myResources) + ": " + ((Control)m_myConfigControls[szID]).Text);
                }
                sbLicense.AppendLine(Globals.myLicenseHelper.GetLicenseStatusAsString());
                Clipboard.SetText(sbLicense.ToString());
            }
            catch (Exception ex)
            {
                CMisc.HandleException("btnCopyLicenseClipboard_Click frmConfig", ex);
            }
        }

        #endregion
    }
}
