/*
 * Builds the configuration form's dynamic controls from settings described in XML. Two methods lay
 * out a complete labelled row: a text box plus browse and run buttons, or a browse button and an
 * optional insert button. Each remaining method adds one action button whose click handler is
 * defined elsewhere in the form. All of them place controls at the shared horizontal cursor
 * iNextControlLeft and on the caller-owned line iMyHeightReturn. The row builders move
 * iMyHeightReturn down and reset iNextControlLeft when they finish, while the button builders only
 * move iNextControlLeft right, so several buttons can sit on one line. Data reaches the click
 * handlers through each control's Tag, and every method logs and swallows its own exceptions
 * through CDebugHelper.DebugOutput.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Xml;
using System.Resources;
using System.Management;
using System.ServiceProcess;
using System.Data.OleDb;
using System.Xml.XPath;

namespace telvizo.configuration.client
{
    public partial class frmConfig : System.Windows.Forms.Form
    {
        /// <summary>
        /// Lays out one full row from left to right: label, text box, browse button and run button.
        /// The row starts at iNextControlLeft on the line given by iMyHeightReturn. The text box
        /// stretches with the container while both buttons stay pinned to its right edge. On
        /// success the line moves down one row and the cursor returns to
        /// Globals.iDefaultControlLeft. If anything throws, iMyHeightReturn is unchanged and
        /// iNextControlLeft keeps whatever it had been advanced to.
        /// </summary>
        public void CreateFormBrowseAndRun(XmlNode myXmlNode, CConfigSetting myConfigSetting, Hashtable myConfigList, Control myControlBase, ref int iMyHeightReturn, String szConfigPrepend)
        {
            try
            {
                Label labelTitel = new Label();
                TextBox textBox = new TextBox();
                Button btnBrowse = new Button();
                Button btnRun = new Button();
                // The label's name and resource key both come from the setting name, which is also
                // passed as the lookup's second argument.
                labelTitel.Name = "lbl" + myConfigSetting.GetConfigSettingName();
                labelTitel.Text = CLanguage.GetStringFromRessource(myConfigSetting.GetConfigSettingName(), myConfigSetting.GetConfigSettingName(), myXmlResources, myResources);
                labelTitel.Location = new System.Drawing.Point(iNextControlLeft, iMyHeightReturn);
                labelTitel.Anchor = AnchorStyles.Left | AnchorStyles.Top;
                // Label width is a share of the container width, with integer division done first.
                // With a 450-pixel container and iDefaultLableWidth 30, 450 / 100 = 4 and 4 * 30 =
                // 120, not 135. If the text needs more than that (PreferredWidth), the label takes
                // that width instead, which pushes every later control in the row to the right.
                if (myControlBase.Width / 100 * Globals.iDefaultLableWidth > labelTitel.PreferredWidth)
                    labelTitel.Width = myControlBase.Width / 100 * Globals.iDefaultLableWidth;
                else
                    labelTitel.Width = labelTitel.PreferredWidth;
                labelTitel.Height = Globals.iDefaultControlHeight;
                // iNextControlLeft is a form field shared by all builders in this file. Each
                // control advances it by its own width plus Globals.iDefaultControlWidthSpace, so
                // the next control starts just after it.
                iNextControlLeft += labelTitel.Width + Globals.iDefaultControlWidthSpace;

                // With a non-empty prefix the name becomes prefix, dash, setting: prefix "Group1"
                // and setting "Port" give "Group1-Port". Otherwise it is the bare setting name.
                // The inner assignments are overwritten by the outer one with the same value. A
                // null prefix throws on Length, and the row is abandoned through the catch.
                textBox.Name = (szConfigPrepend.Length > 0) ? (textBox.Name = szConfigPrepend + "-" + myConfigSetting.GetConfigSettingName()) : textBox.Name = myConfigSetting.GetConfigSettingName();
                textBox.Location = new System.Drawing.Point(iNextControlLeft, iMyHeightReturn);
                textBox.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
                // The text box gets whatever width remains after the right margin, two buttons and
                // the two gaps before them are reserved. Example: container 600, cursor 150 after
                // the label, right space 10, button width 75 and gap 5 give 600 - 150 - 10 - 150 -
                // 10 = 280. A wide label shrinks this, since nothing here enforces a minimum.
                textBox.Width = myControlBase.Width - iNextControlLeft - Globals.iDefaultControlRightSpace - (Globals.iDefaultButtonWidht*2) - (Globals.iDefaultControlWidthSpace*2);
                textBox.Height = Globals.iDefaultControlHeight;
                // The text box carries its CConfigSetting in Tag. It gets the same key-press and
                // text-changed handlers that CreateFormBrowsePath attaches.
                textBox.Tag = myConfigSetting;
                CheckAndAddTooltip(textBox, myConfigSetting.GetConfigSettingName());
                textBox.KeyPress += new KeyPressEventHandler(textBox_KeyPress);
                textBox.TextChanged += new EventHandler(textBox_TextChanged);

                iNextControlLeft += textBox.Width + Globals.iDefaultControlWidthSpace;

                // Both buttons hold the text box in Tag, so their click handlers can reach the
                // field through the sender. The browse button here is wired to btnSaveFile_Click,
                // whereas the path row uses btnBrowsePath_Click.
                btnBrowse.Name = "btnBrowse" + myConfigSetting.GetConfigSettingName();
                btnBrowse.Location = new System.Drawing.Point(iNextControlLeft, iMyHeightReturn);
                btnBrowse.Anchor = AnchorStyles.Right | AnchorStyles.Top;
                btnBrowse.Width = Globals.iDefaultButtonWidht;
                btnBrowse.Height = Globals.iDefaultButtonHeight;
                btnBrowse.Text = CLanguage.GetStringFromRessource("btnBrowse", myConfigSetting.GetConfigSettingName(), myXmlResources, myResources);
                btnBrowse.Tag = textBox;
                btnBrowse.Click += new EventHandler(btnSaveFile_Click);

                iNextControlLeft += btnBrowse.Width + Globals.iDefaultControlWidthSpace;

                btnRun.Name = "btnRun" + myConfigSetting.GetConfigSettingName();
                btnRun.Location = new System.Drawing.Point(iNextControlLeft, iMyHeightReturn);
                btnRun.Anchor = AnchorStyles.Right | AnchorStyles.Top;
                btnRun.Width = Globals.iDefaultButtonWidht;
                btnRun.Height = Globals.iDefaultButtonHeight;
                btnRun.Text = CLanguage.GetStringFromRessource("btnRun", myConfigSetting.GetConfigSettingName(), myXmlResources, myResources);
                btnRun.Tag = textBox;
                btnRun.Click += new EventHandler(btnRun_Click);

                // All four controls are added to the container before the text box is registered.
                // If the registration below fails, they remain visible but neither cursor is
                // advanced.
                myControlBase.Controls.Add(labelTitel);
                myControlBase.Controls.Add(textBox);
                myControlBase.Controls.Add(btnBrowse);
                myControlBase.Controls.Add(btnRun);

                // The text box is registered in m_myConfigControls under its final name. A
                // distinct prefix is what gives two rows for the same setting name different keys.
                m_myConfigControls.Add(textBox.Name, textBox);

                // The row advance uses the button height, not the text box height, plus
                // Globals.iDefaultControlHeightSpace. The caller sees the new value through ref.
                iMyHeightReturn += btnBrowse.Height + Globals.iDefaultControlHeightSpace;
                iNextControlLeft = Globals.iDefaultControlLeft;
            }
            catch (Exception ex)
            {
                // The exception is only logged and not rethrown, so the caller receives no signal
                // that the row is incomplete.
                CDebugHelper.DebugOutput(ex);
            }

        }

        /// <summary>
        /// Lays out a label, a text box, a browse button and, when the XML node asks for it, an
        /// insert button. It uses the same cursors and margins as CreateFormBrowseAndRun. Unlike
        /// that method it reads attributes from myXmlNode. A node without an attribute collection
        /// therefore ends in the catch before any control has been added.
        /// </summary>
        public void CreateFormBrowsePath(XmlNode myXmlNode, CConfigSetting myConfigSetting, Hashtable myConfigList, Control myControlBase, ref int iMyHeightReturn, String szConfigPrepend)
        {
            try
            {
                Label labelTitel = new Label();
                TextBox textBox = new TextBox();
                Button btnBrowse = new Button();
                labelTitel.Name = "lbl" + myConfigSetting.GetConfigSettingName();
                labelTitel.Text = CLanguage.GetStringFromRessource(myConfigSetting.GetConfigSettingName(), myConfigSetting.GetConfigSettingName(), myXmlResources, myResources);
                labelTitel.Location = new System.Drawing.Point(iNextControlLeft, iMyHeightReturn);
                labelTitel.Anchor = AnchorStyles.Left | AnchorStyles.Top;
                if (myControlBase.Width / 100 * Globals.iDefaultLableWidth > labelTitel.PreferredWidth)
                    labelTitel.Width = myControlBase.Width / 100 * Globals.iDefaultLableWidth;
                else
                    labelTitel.Width = labelTitel.PreferredWidth;
                labelTitel.Height = Globals.iDefaultControlHeight;
                iNextControlLeft += labelTitel.Width + Globals.iDefaultControlWidthSpace;

                // This is the width left for the text box: container minus cursor, right margin,
                // one button and one gap. For 600, 150, 10, 75 and 5 that is 360. It is computed
                // before the attributes are read so that the insert option can take a further
                // button width out of it.
                int iWidth = myControlBase.Width - iNextControlLeft - Globals.iDefaultControlRightSpace - Globals.iDefaultButtonWidht - Globals.iDefaultControlWidthSpace;

                bool bHasInsert = false;
                int iInsertMode = 0;
                // The insert option is on only when hasPropertyInsert is present and equals
                // "true", ignoring case. PropertyInsertMode "replace" in any case sets mode 1; any
                // other value, or no attribute, leaves mode 0. Turning the option on narrows the
                // text box by one button width, from 360 to 285 in the example above.
                if (myXmlNode.Attributes.GetNamedItem("hasPropertyInsert") != null && myXmlNode.Attributes.GetNamedItem("hasPropertyInsert").InnerText.ToLower() == "true")
                {
                    bHasInsert = true;
                    if (myXmlNode.Attributes.GetNamedItem("PropertyInsertMode") != null && myXmlNode.Attributes.GetNamedItem("PropertyInsertMode").InnerText.ToLower() == "replace")
                        iInsertMode = 1;
                    iWidth -= Globals.iDefaultButtonWidht;
                }

                // The naming rule is the same as in the run row: prefix, dash, setting when a
                // prefix is given, and the bare setting name otherwise.
                textBox.Name = (szConfigPrepend.Length > 0) ? textBox.Name = szConfigPrepend + "-" + myConfigSetting.GetConfigSettingName() : textBox.Name = myConfigSetting.GetConfigSettingName();
                textBox.Location = new System.Drawing.Point(iNextControlLeft, iMyHeightReturn);
                textBox.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
                textBox.Width = iWidth;
                textBox.Height = Globals.iDefaultControlHeight;
                textBox.Tag = myConfigSetting;
                CheckAndAddTooltip(textBox, myConfigSetting.GetConfigSettingName());
                textBox.KeyPress += new KeyPressEventHandler(textBox_KeyPress);
                textBox.TextChanged += new EventHandler(textBox_TextChanged);
                iNextControlLeft += textBox.Width + Globals.iDefaultControlWidthSpace;

                // This browse button is named "btn" plus the setting name rather than "btnBrowse"
                // plus it. It opens through btnBrowsePath_Click and holds the text box in Tag.
                btnBrowse.Name = "btn" + myConfigSetting.GetConfigSettingName();
                btnBrowse.Location = new System.Drawing.Point(iNextControlLeft, iMyHeightReturn);
                btnBrowse.Anchor = AnchorStyles.Right | AnchorStyles.Top;
                btnBrowse.Width = Globals.iDefaultButtonWidht;
                btnBrowse.Height = Globals.iDefaultButtonHeight;
                btnBrowse.Text = CLanguage.GetStringFromRessource("btnBrowse", myConfigSetting.GetConfigSettingName(), myXmlResources, myResources);
                btnBrowse.Tag = textBox;
                btnBrowse.Click += new EventHandler(btnBrowsePath_Click);
                myControlBase.Controls.Add(labelTitel);
                myControlBase.Controls.Add(textBox);
                myControlBase.Controls.Add(btnBrowse);

                // Add the textbox to the list of form controls
                m_myConfigControls.Add(textBox.Name, textBox);

                // The insert button goes one button width and one gap to the right of the browse
                // button. Its Tag is a SortedList built for btnInsertProperty_MouseClick. The list
                // holds this form, the text box under both the control key and the textbox key,
                // and the integer insert mode.
                if (bHasInsert)
                {
                    // Add the insert button
                    iNextControlLeft += btnBrowse.Width + Globals.iDefaultControlWidthSpace;
                    Button btnInsert = new Button();
                    SortedList myConfigDataList = new SortedList();

                    myConfigDataList.Add("configsettingform", this);
                    myConfigDataList.Add("configsettingcontrol", textBox);
                    myConfigDataList.Add("configsettingtextbox", textBox);
                    myConfigDataList.Add("configsettinginsertmode", iInsertMode);

                    btnInsert.Name = "btnInsert" + myConfigSetting.GetConfigSettingName();
                    btnInsert.Location = new System.Drawing.Point(iNextControlLeft, iMyHeightReturn);
                    btnInsert.Anchor = AnchorStyles.Right | AnchorStyles.Top;
                    btnInsert.Width = Globals.iDefaultButtonWidht;
                    btnInsert.Height = Globals.iDefaultButtonHeight;
                    // This caption uses a three-argument lookup with "szInsertButton" and "Insert"
                    // and leaves out myXmlResources, unlike every other caption in this file.
                    btnInsert.Text = CLanguage.GetStringFromRessource("szInsertButton", "Insert", myResources);
                    btnInsert.Tag = myConfigDataList;
                    // The handler is attached to MouseClick rather than Click, and WinForms raises
                    // MouseClick for mouse clicks. The insert button is not registered in
                    // m_myConfigControls.
                    btnInsert.MouseClick += new System.Windows.Forms.MouseEventHandler(this.btnInsertProperty_MouseClick);
                    myControlBase.Controls.Add(btnInsert);
                }

                // The row advance and cursor reset mirror CreateFormBrowseAndRun; the insert
                // button does not change the row height.
                iMyHeightReturn += btnBrowse.Height + Globals.iDefaultControlHeightSpace;
                iNextControlLeft = Globals.iDefaultControlLeft;
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        /// <summary>
        /// Adds a single auto-sized ODBC data source button at the current cursor without ending
        /// the row. Its name and caption key are "btn" plus the setting name, so myConfigSetting
        /// must be non-null. Otherwise the NullReferenceException is logged and nothing is added.
        /// </summary>
        public void ButtonDataSourceODBC(XmlNode myXmlNode, CConfigSetting myConfigSetting, Hashtable myConfigList, Control myControlBase, ref int iMyHeightReturn)
        {
            try
            {
                Button btnDataSource = new Button();
                String myCaption = "btn" + myConfigSetting.GetConfigSettingName();
                btnDataSource.Name = myCaption;
                btnDataSource.Location = new System.Drawing.Point(iNextControlLeft, iMyHeightReturn);
                btnDataSource.Anchor = AnchorStyles.Left | AnchorStyles.Top;
                btnDataSource.AutoSize = true;
                btnDataSource.Height = Globals.iDefaultButtonHeight;
                btnDataSource.Text = CLanguage.GetStringFromRessource(myCaption, myCaption, myXmlResources, myResources);
                // The setting travels in Tag to btnDataSourceODBC_Click. The button is also
                // registered in m_myConfigControls under its name, which most buttons in this file
                // are not.
                btnDataSource.Tag = myConfigSetting;
                btnDataSource.Click += new EventHandler(btnDataSourceODBC_Click);

                myControlBase.Controls.Add(btnDataSource);
                m_myConfigControls.Add(btnDataSource.Name, btnDataSource);

                // The width is read after AutoSize and Text are set, and the cursor moves past it.
                // iMyHeightReturn is only read here, so the caller decides when the row ends.
                iNextControlLeft += btnDataSource.Width + Globals.iDefaultControlWidthSpace;
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        /// <summary>
        /// Adds an OLEDB data source button. Its caption serves as both control name and resource
        /// key. The caption is the setting name, or else the node's displaylabel attribute, and it
        /// stays empty when neither exists.
        /// </summary>
        public void ButtonDataSourceOLEDB(XmlNode myXmlNode, CConfigSetting myConfigSetting, Hashtable myConfigList, Control myControlBase, ref int iMyHeightReturn)
        {
            try
            {
                Button btnDataSource = new Button();
                String myCaption = "";

                // Determine the Caption
                if (myConfigSetting != null && myConfigSetting.GetConfigSettingName() != null)
                    myCaption = myConfigSetting.GetConfigSettingName();
                else if (myCaption.Length <= 0 && myXmlNode.Attributes.GetNamedItem("displaylabel") != null)
                    myCaption = myXmlNode.Attributes.GetNamedItem("displaylabel").InnerText;

                btnDataSource.Name = myCaption;
                btnDataSource.Location = new System.Drawing.Point(iNextControlLeft, iMyHeightReturn);
                btnDataSource.Anchor = AnchorStyles.Left | AnchorStyles.Top;
                btnDataSource.AutoSize = true;
                btnDataSource.Height = Globals.iDefaultButtonHeight;
                btnDataSource.Text = CLanguage.GetStringFromRessource(myCaption, myCaption, myXmlResources, myResources);
                // Tag is left null, so btnDataSourceOLEDB_Click gets no setting through it. The
                // button is still registered in m_myConfigControls under its caption, which may be
                // empty.
                btnDataSource.Tag = null;
                btnDataSource.Click += new EventHandler(btnDataSourceOLEDB_Click);

                myControlBase.Controls.Add(btnDataSource);
                m_myConfigControls.Add(btnDataSource.Name, btnDataSource);

                iNextControlLeft += btnDataSource.Width + Globals.iDefaultControlWidthSpace;
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        /// <summary>
        /// Adds a button that carries the node's database attributes to btnDataCreateDB_Click. The
        /// dbapi attribute is read first without a check, so a node that lacks it ends in the catch
        /// and no button appears.
        /// </summary>
        public void ButtonDataCreateDB(XmlNode myXmlNode, CConfigSetting myConfigSetting, Hashtable myConfigList, Control myControlBase, ref int iMyHeightReturn)
        {
            try
            {
                String sMyDBAPIToUse = myXmlNode.Attributes.GetNamedItem("dbapi").InnerText;

                Button btnData = new Button();
                SortedList myConfigDataList = new SortedList();

                // Only attributes present on the node are copied, each under a key beginning with
                // "configsetting". The connectionsetting attribute is stored under
                // configsettingconnectionid, so that is the key to look up.
                if (myXmlNode.Attributes.GetNamedItem("dbapi") != null)
                    myConfigDataList.Add("configsettingdbapi", myXmlNode.Attributes.GetNamedItem("dbapi").InnerText);
                if (myXmlNode.Attributes.GetNamedItem("connectionsetting") != null)
                    myConfigDataList.Add("configsettingconnectionid", myXmlNode.Attributes.GetNamedItem("connectionsetting").InnerText);
                if (myXmlNode.Attributes.GetNamedItem("username") != null)
                    myConfigDataList.Add("configsettingusername", myXmlNode.Attributes.GetNamedItem("username").InnerText);
                if (myXmlNode.Attributes.GetNamedItem("password") != null)
                    myConfigDataList.Add("configsettingpassword", myXmlNode.Attributes.GetNamedItem("password").InnerText);
                if (myXmlNode.Attributes.GetNamedItem("tablename") != null)
                    myConfigDataList.Add("configsettingtablename", myXmlNode.Attributes.GetNamedItem("tablename").InnerText);
                if (myXmlNode.Attributes.GetNamedItem("propertiestablename") != null)
                    myConfigDataList.Add("configsettingpropertiestablename", myXmlNode.Attributes.GetNamedItem("propertiestablename").InnerText);

                String myCaption = "";

                // Determine the Caption
                if (myConfigSetting != null && myConfigSetting.GetConfigSettingName() != null)
                    myCaption = myConfigSetting.GetConfigSettingName();
                else if (myCaption.Length <= 0 && myXmlNode.Attributes.GetNamedItem("displaylabel") != null)
                    myCaption = myXmlNode.Attributes.GetNamedItem("displaylabel").InnerText;

                btnData.Name = myCaption;
                btnData.Location = new System.Drawing.Point(iNextControlLeft, iMyHeightReturn);
                btnData.Anchor = AnchorStyles.Left | AnchorStyles.Top;
                btnData.AutoSize = true;
                btnData.Height = Globals.iDefaultButtonHeight;
                btnData.Text = CLanguage.GetStringFromRessource(myCaption, myCaption, myXmlResources, myResources);
                // The attribute list travels in Tag. This button is not registered in
                // m_myConfigControls.
                btnData.Tag = myConfigDataList;
                btnData.Click += new EventHandler(btnDataCreateDB_Click);

                myControlBase.Controls.Add(btnData);

                iNextControlLeft += btnData.Width + Globals.iDefaultControlWidthSpace;
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        /// <summary>
        /// Adds a post-processing import button, and displaylabel is required. Without it the
        /// lookup yields null and the InnerText access throws into the catch. The caption resource
        /// key is fixed as "btnPostProcessImport", with the label as the second argument, while the
        /// button's name is the label itself.
        /// </summary>
        public void ButtonPostProcessImport(XmlNode myXmlNode, CConfigSetting myConfigSetting, Hashtable myConfigList, Control myControlBase, ref int iMyHeightReturn)
        {
            try
            {
                Button anyButton = new Button();
                String myCaption = myXmlNode.Attributes.GetNamedItem("displaylabel").InnerText;
                SortedList myConfigDataList = new SortedList();

                // The datagrid attribute is optional; without it the Tag list is empty rather than
                // null.
                if (myXmlNode.Attributes.GetNamedItem("datagrid") != null)
                    myConfigDataList.Add("configsettingdatagrid", myXmlNode.Attributes.GetNamedItem("datagrid").InnerText);

                anyButton.Name = myCaption;
                anyButton.Location = new System.Drawing.Point(iNextControlLeft, iMyHeightReturn);
                anyButton.Anchor = AnchorStyles.Left | AnchorStyles.Top;
                anyButton.AutoSize = true;
                anyButton.Height = Globals.iDefaultButtonHeight;
                anyButton.Text = CLanguage.GetStringFromRessource("btnPostProcessImport", myCaption, myXmlResources, myResources);
                anyButton.Tag = myConfigDataList;
                anyButton.Click += new EventHandler(btnDataProcessImport_Click);

                myControlBase.Controls.Add(anyButton);
                iNextControlLeft += anyButton.Width + Globals.iDefaultControlWidthSpace;
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        /// <summary>
        /// Built the same way as ButtonPostProcessImport, but with the resource key
        /// "btnPostProcessSave" and btnDataProcessSave_Click as the handler. displaylabel is
        /// required here too.
        /// </summary>
        public void ButtonPostProcessSave(XmlNode myXmlNode, CConfigSetting myConfigSetting, Hashtable myConfigList, Control myControlBase, ref int iMyHeightReturn)
        {
            try
            {
                Button anyButton = new Button();
                String myCaption = myXmlNode.Attributes.GetNamedItem("displaylabel").InnerText;
                SortedList myConfigDataList = new SortedList();

                // When datagrid is present it is handed on under configsettingdatagrid; otherwise
                // the list stays empty.
                if (myXmlNode.Attributes.GetNamedItem("datagrid") != null)
                    myConfigDataList.Add("configsettingdatagrid", myXmlNode.Attributes.GetNamedItem("datagrid").InnerText);

                anyButton.Name = myCaption;
                anyButton.Location = new System.Drawing.Point(iNextControlLeft, iMyHeightReturn);
                anyButton.Anchor = AnchorStyles.Left | AnchorStyles.Top;
                anyButton.AutoSize = true;
                anyButton.Height = Globals.iDefaultButtonHeight;
                anyButton.Text = CLanguage.GetStringFromRessource("btnPostProcessSave", myCaption, myXmlResources, myResources);
                anyButton.Tag = myConfigDataList;
                anyButton.Click += new EventHandler(btnDataProcessSave_Click);

                myControlBase.Controls.Add(anyButton);
                iNextControlLeft += anyButton.Width + Globals.iDefaultControlWidthSpace;
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        /// <summary>
        /// Adds a database verification button, for which dbapi is required and always stored.
        /// verifysetting is optional; when present, it names the button and identifies the setting
        /// looked up for verification.
        /// </summary>
        public void ButtonDataVerifyDB(XmlNode myXmlNode, CConfigSetting myConfigSetting, Hashtable myConfigList, Control myControlBase, ref int iMyHeightReturn)
        {
            try
            {
                String sMyDBAPIToUse = myXmlNode.Attributes.GetNamedItem("dbapi").InnerText;
                String sMyID = "";

                if (myXmlNode.Attributes.GetNamedItem("verifysetting") != null)
                    sMyID = myXmlNode.Attributes.GetNamedItem("verifysetting").InnerText;

                Button btnData = new Button();
                SortedList myConfigDataList = new SortedList();

                // With a verifysetting id, both the id and the setting that
                // m_myConfigClass.GetConfigSettingByID finds in myConfigList go into the list, the
                // latter under configsettingref. Without an id, the list has no id entries, the
                // button name is empty and the caption lookup gets an empty second argument.
                if (sMyID.Length > 0)
                {
                    myConfigDataList.Add("configsettingid", sMyID);
                    myConfigDataList.Add("configsettingref", m_myConfigClass.GetConfigSettingByID(sMyID, myConfigList));
                }
                // The remaining optional attributes follow the same pattern as in
                // ButtonDataCreateDB. There is no connectionsetting or propertiestablename entry
                // here.
                myConfigDataList.Add("configsettingdbapi", sMyDBAPIToUse);
                if (myXmlNode.Attributes.GetNamedItem("username") != null)
                    myConfigDataList.Add("configsettingusername", myXmlNode.Attributes.GetNamedItem("username").InnerText);
                if (myXmlNode.Attributes.GetNamedItem("password") != null)
                    myConfigDataList.Add("configsettingpassword", myXmlNode.Attributes.GetNamedItem("password").InnerText);
                if (myXmlNode.Attributes.GetNamedItem("tablename") != null)
                    myConfigDataList.Add("configsettingtablename", myXmlNode.Attributes.GetNamedItem("tablename").InnerText);

                btnData.Name = sMyID;
                btnData.Location = new System.Drawing.Point(iNextControlLeft, iMyHeightReturn);
                btnData.Anchor = AnchorStyles.Left | AnchorStyles.Top;
                btnData.AutoSize = true;
                btnData.Height = Globals.iDefaultButtonHeight;
                btnData.Text = CLanguage.GetStringFromRessource("btnVerifyDB", sMyID, myXmlResources, myResources);
                btnData.Tag = myConfigDataList;
                btnData.Click += new EventHandler(btnDataVerifyDB_Click);

                myControlBase.Controls.Add(btnData);

                iNextControlLeft += btnData.Width + Globals.iDefaultControlWidthSpace;
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        /// <summary>
        /// Adds a verification button whose Tag is the verifysetting attribute string, handled by
        /// btnDataVerifyEvtV1_Click. The attribute is required, and its absence throws before the
        /// button exists. The object initializer reads iNextControlLeft at creation, so the cursor
        /// must already point past the previous controls.
        /// </summary>
        public void ButtonVerifyEvtV1(XmlNode myXmlNode, CConfigSetting myConfigSetting, Hashtable myConfigList, Control myControlBase, ref int iMyHeightReturn)
        {
            try
            {
                String sVerifySetting = myXmlNode.Attributes.GetNamedItem("verifysetting").InnerText;
                Button btnDataVerifyEvtV1 = new Button
                {
                    Name = "btnVerify" + sVerifySetting,
                    Location = new System.Drawing.Point(iNextControlLeft, iMyHeightReturn),
                    Anchor = AnchorStyles.Left | AnchorStyles.Top,
                    AutoSize = true,
                    Height = Globals.iDefaultButtonHeight,
                    Text = CLanguage.GetStringFromRessource("btnVerifyEvtV1", sVerifySetting, myXmlResources, myResources),
                    Tag = sVerifySetting
                };
                btnDataVerifyEvtV1.Click += new EventHandler(btnDataVerifyEvtV1_Click);

                myControlBase.Controls.Add(btnDataVerifyEvtV1);

                iNextControlLeft += btnDataVerifyEvtV1.Width + Globals.iDefaultControlWidthSpace;
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        /// <summary>
        /// Laid out identically to ButtonVerifyEvtV1, but it uses the resource key "btnVerifyEvtV2"
        /// and btnDataVerifyEvtV2_Click. Both methods produce the name "btnVerify" plus the
        /// setting, so a V1 and a V2 button for the same setting share a control name.
        /// </summary>
        public void ButtonVerifyEvtV2(XmlNode myXmlNode, CConfigSetting myConfigSetting, Hashtable myConfigList, Control myControlBase, ref int iMyHeightReturn)
        {
            try
            {
                String sVerifySetting = myXmlNode.Attributes.GetNamedItem("verifysetting").InnerText;
                Button btnDataVerifyEvtV2 = new Button
                {
                    Name = "btnVerify" + sVerifySetting,
                    Location = new System.Drawing.Point(iNextControlLeft, iMyHeightReturn),
                    Anchor = AnchorStyles.Left | AnchorStyles.Top,
                    AutoSize = true,
                    Height = Globals.iDefaultButtonHeight,
                    Text = CLanguage.GetStringFromRessource("btnVerifyEvtV2", sVerifySetting, myXmlResources, myResources),
                    Tag = sVerifySetting
                };
                btnDataVerifyEvtV2.Click += new EventHandler(btnDataVerifyEvtV2_Click);

                myControlBase.Controls.Add(btnDataVerifyEvtV2);

                iNextControlLeft += btnDataVerifyEvtV2.Width + Globals.iDefaultControlWidthSpace;
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        /// <summary>
        /// Adds a license verification button with the caption key "szButtonVerifyLicense". Its
        /// name follows the setting-name-else-displaylabel rule. Tag is null, so
        /// btnDataVerifyLicense_Click receives no data through it.
        /// </summary>
        public void ButtonVerifyLicense(XmlNode myXmlNode, CConfigSetting myConfigSetting, Hashtable myConfigList, Control myControlBase, ref int iMyHeightReturn)
        {
            try
            {
                Button btnData = new Button();
                String myCaption = "";

                // Determine the Caption
                if (myConfigSetting != null && myConfigSetting.GetConfigSettingName() != null)
                    myCaption = myConfigSetting.GetConfigSettingName();
                else if (myCaption.Length <= 0 && myXmlNode.Attributes.GetNamedItem("displaylabel") != null)
                    myCaption = myXmlNode.Attributes.GetNamedItem("displaylabel").InnerText;


                btnData.Name = myCaption;
                btnData.Location = new System.Drawing.Point(iNextControlLeft, iMyHeightReturn);
                btnData.Anchor = AnchorStyles.Left | AnchorStyles.Top;
                btnData.AutoSize = true;
                btnData.Height = Globals.iDefaultButtonHeight;
                btnData.Text = CLanguage.GetStringFromRessource("szButtonVerifyLicense", myCaption, myXmlResources, myResources);
                btnData.Tag = null;
                btnData.Click += new EventHandler(btnDataVerifyLicense_Click);

                myControlBase.Controls.Add(btnData);

                iNextControlLeft += btnData.Width + Globals.iDefaultControlWidthSpace;
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        /// <summary>
        /// Same shape as ButtonVerifyLicense, with the caption key "szButtonCopyLicenseClipboard"
        /// and btnCopyLicenseClipboard_Click as the handler; nothing is passed in Tag.
        /// </summary>
        public void ButtonCopyLicenseClipboard(XmlNode myXmlNode, CConfigSetting myConfigSetting, Hashtable myConfigList, Control myControlBase, ref int iMyHeightReturn)
        {
            try
            {
                Button btnData = new Button();
                String myCaption = "";

                // Determine the Caption
                if (myConfigSetting != null && myConfigSetting.GetConfigSettingName() != null)
                    myCaption = myConfigSetting.GetConfigSettingName();
                else if (myCaption.Length <= 0 && myXmlNode.Attributes.GetNamedItem("displaylabel") != null)
                    myCaption = myXmlNode.Attributes.GetNamedItem("displaylabel").InnerText;


                btnData.Name = myCaption;
                btnData.Location = new System.Drawing.Point(iNextControlLeft, iMyHeightReturn);
                btnData.Anchor = AnchorStyles.Left | AnchorStyles.Top;
                btnData.AutoSize = true;
                btnData.Height = Globals.iDefaultButtonHeight;
                btnData.Text = CLanguage.GetStringFromRessource("szButtonCopyLicenseClipboard", myCaption, myXmlResources, myResources);
                btnData.Tag = null;
                btnData.Click += new EventHandler(btnCopyLicenseClipboard_Click);

                myControlBase.Controls.Add(btnData);

                iNextControlLeft += btnData.Width + Globals.iDefaultControlWidthSpace;
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        /// <summary>
        /// Adds an event log scan button, for which displaylabel and datagrid are both required.
        /// The datagrid id string is the Tag given to btnEventLogScan_Click, and the label serves
        /// as both name and resource key.
        /// </summary>
        public void ButtonEventLogScan(XmlNode myXmlNode, CConfigSetting myConfigSetting, Hashtable myConfigList, Control myControlBase, ref int iMyHeightReturn)
        {
            try
            {
                String myCaption = myXmlNode.Attributes.GetNamedItem("displaylabel").InnerText;
                String myDataGridId = myXmlNode.Attributes.GetNamedItem("datagrid").InnerText;

                Button btnMyEventLogScan = new Button
                {
                    Name = myCaption,
                    Location = new System.Drawing.Point(iNextControlLeft, iMyHeightReturn),
                    Anchor = AnchorStyles.Left | AnchorStyles.Top,
                    AutoSize = true,
                    Height = Globals.iDefaultButtonHeight,
                    Tag = myDataGridId,
                    Text = CLanguage.GetStringFromRessource(myCaption, myCaption, myXmlResources, myResources)
                };
                btnMyEventLogScan.Click += new EventHandler(btnEventLogScan_Click);

                myControlBase.Controls.Add(btnMyEventLogScan);

                // The image step runs after the button is on the container and before its width is
                // read, so the cursor advances by whatever size the step leaves. If the step
                // throws, the button stays but the cursor does not move, and the next button
                // starts at the same position.
                AddImageToButton(btnMyEventLogScan, myXmlNode, true);

                iNextControlLeft += btnMyEventLogScan.Width + Globals.iDefaultControlWidthSpace;
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        /// <summary>
        /// Built exactly like ButtonEventLogScan, but wired to btnEventLogRemoveDead_Click; the
        /// datagrid id string is again passed through Tag.
        /// </summary>
        public void ButtonEventLogRemoveDead(XmlNode myXmlNode, CConfigSetting myConfigSetting, Hashtable myConfigList, Control myControlBase, ref int iMyHeightReturn)
        {
            try
            {
                String myCaption = myXmlNode.Attributes.GetNamedItem("displaylabel").InnerText;
                String myDataGridId = myXmlNode.Attributes.GetNamedItem("datagrid").InnerText;

                Button btnMyEventLogRDReaper = new Button
                {
                    Name = myCaption,
                    Location = new System.Drawing.Point(iNextControlLeft, iMyHeightReturn),
                    Anchor = AnchorStyles.Left | AnchorStyles.Top,
                    AutoSize = true,
                    Height = Globals.iDefaultButtonHeight,
                    Tag = myDataGridId,
                    Text = CLanguage.GetStringFromRessource(myCaption, myCaption, myXmlResources, myResources)
                };
                btnMyEventLogRDReaper.Click += new EventHandler(btnEventLogRemoveDead_Click);

                myControlBase.Controls.Add(btnMyEventLogRDReaper);

                AddImageToButton(btnMyEventLogRDReaper, myXmlNode, true);

                iNextControlLeft += btnMyEventLogRDReaper.Width + Globals.iDefaultControlWidthSpace;
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        /// <summary>
        /// Built exactly like ButtonEventLogScan, but wired to btnEventLogSelectAll_Click, with the
        /// datagrid id in Tag; a missing displaylabel or datagrid ends in the catch.
        /// </summary>
        public void ButtonEventLogSelectAll(XmlNode myXmlNode, CConfigSetting myConfigSetting, Hashtable myConfigList, Control myControlBase, ref int iMyHeightReturn)
        {
            try
            {
                String myCaption = myXmlNode.Attributes.GetNamedItem("displaylabel").InnerText;
                String myDataGridId = myXmlNode.Attributes.GetNamedItem("datagrid").InnerText;

                Button btnMyEventLogSelectAll = new Button
                {
                    Name = myCaption,
                    Location = new System.Drawing.Point(iNextControlLeft, iMyHeightReturn),
                    Anchor = AnchorStyles.Left | AnchorStyles.Top,
                    AutoSize = true,
                    Height = Globals.iDefaultButtonHeight,
                    Tag = myDataGridId,
                    Text = CLanguage.GetStringFromRessource(myCaption, myCaption, myXmlResources, myResources)
                };
                btnMyEventLogSelectAll.Click += new EventHandler(btnEventLogSelectAll_Click);

                myControlBase.Controls.Add(btnMyEventLogSelectAll);

                AddImageToButton(btnMyEventLogSelectAll, myXmlNode, true);

                iNextControlLeft += btnMyEventLogSelectAll.Width + Globals.iDefaultControlWidthSpace;
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        /// <summary>
        /// Wired to btnEventLogDeSelectAll_Click. Like the other three event log buttons, it calls
        /// AddImageToButton with true after adding the button and before advancing the cursor.
        /// </summary>
        public void ButtonEventLogDeSelectAll(XmlNode myXmlNode, CConfigSetting myConfigSetting, Hashtable myConfigList, Control myControlBase, ref int iMyHeightReturn)
        {
            try
            {
                String myCaption = myXmlNode.Attributes.GetNamedItem("displaylabel").InnerText;
                String myDataGridId = myXmlNode.Attributes.GetNamedItem("datagrid").InnerText;

                Button btnMyEventLogDeSelectAll = new Button
                {
                    Name = myCaption,
                    Location = new System.Drawing.Point(iNextControlLeft, iMyHeightReturn),
                    Anchor = AnchorStyles.Left | AnchorStyles.Top,
                    AutoSize = true,
                    Height = Globals.iDefaultButtonHeight,
                    Tag = myDataGridId,
                    Text = CLanguage.GetStringFromRessource(myCaption, myCaption, myXmlResources, myResources)
                };
                btnMyEventLogDeSelectAll.Click += new EventHandler(btnEventLogDeSelectAll_Click);

                myControlBase.Controls.Add(btnMyEventLogDeSelectAll);

                AddImageToButton(btnMyEventLogDeSelectAll, myXmlNode, true);

                iNextControlLeft += btnMyEventLogDeSelectAll.Width + Globals.iDefaultControlWidthSpace;
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }
    }
}
