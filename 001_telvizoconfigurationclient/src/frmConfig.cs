using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using System.Xml;
using telvizo.configuration.client.Properties;



namespace telvizo.configuration.client
{
	/// <summary>
	/// This form represents the config-ui
	/// </summary>
	public partial class frmConfig : System.Windows.Forms.Form

	{
		/// <summary>
		/// Set in InitFormControls. Field creators that run before it get null here.
		/// </summary>
		private System.Resources.ResourceManager myXmlResources;

		public CConfigClass m_myConfigClass;
		private CConfigEntry m_myConfigEntry;
		private ComponentResourceManager myResources = new ComponentResourceManager(typeof(frmConfig));

		private int iNextControlLeft = 5;
		private int iNextControlTop = 20;

		private SortedList m_myConfigControls;

		private System.Windows.Forms.ToolTip TTHelper;
		private System.Windows.Forms.Timer TimerRefresh;
		private System.Windows.Forms.ErrorProvider errorProvider;
		private System.ComponentModel.IContainer components = null;

		// will be set to true, whene the configuration was loaded
		private bool m_bLoaded = false;

		// Filename-preview highlight colors (segment-based)
		private readonly Color _colorPreviewPath = Color.Gray;
		private readonly Color _colorPreviewBase = Color.FromArgb(0, 102, 204); // Blue
		private readonly Color _colorPreviewDate = Color.FromArgb(204, 153, 0); // Yellow
		private readonly Color _colorPreviewTime = Color.FromArgb(76, 153, 0); // Green
		private readonly Color _colorPreviewExt = Color.FromArgb(204, 102, 0); // Orange

		/// <summary>
		/// Set the current active configClass
		/// </summary>
		/// <param name="newClass"></param>
		public void SetConfigClass(CConfigClass newClass)
		{
			m_myConfigClass = newClass;
		}

		/// <summary>
		/// Set the current active configEntry
		/// </summary>
		/// <param name="newConfigEntry"></param>
		public void SetConfigEntry(CConfigEntry newConfigEntry)
		{
			m_myConfigEntry = newConfigEntry;
		}

		/// <summary>
		/// set the config-loaded state
		/// </summary>
		/// <param name="bNew"></param>
		public void SetConfigLoaded(bool bNew)
		{
			m_bLoaded = bNew;
		}

		/// <summary>
		/// Return the current configClass
		/// </summary>
		/// <returns></returns>
		public CConfigClass GetConfigClass()
		{
			return m_myConfigClass;
		}

		/// <summary>
		/// returns the current configEntry
		/// </summary>
		/// <returns></returns>
		public CConfigEntry GetConfigEntry()
		{
			return m_myConfigEntry;
		}

		/// <summary>
		/// return the status of the configLoaded-Flag
		/// </summary>
		/// <returns></returns>
		public bool GetConfigLoaded()
		{
			return m_bLoaded;
		}

		#region Form construction and destruction

		/// <summary>
		/// Create new instance of the config-dialog. By default the
		/// sender will be an empty window. This is because you'll
		/// either create a new config for a product, or modify an
		/// existing on
		/// </summary>
		public frmConfig()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// disable this by default
			m_myConfigClass = null;
			// Keyed by control name, so a second field with the same setting name fails on Add.
			m_myConfigControls = new SortedList();
		}

		#endregion

		#region Load the config-elements
		private void frmConfig_Load(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// This lets the generator create all controls from an xml layout.
		/// You must add the configurationlayout to the window before you call
		/// this routine
		/// </summary>
		public void InitFormControls()
		{
			try
			{
				// A config class must have been set before this call. Otherwise this throws and
				// the catch only logs it.
				XmlDocument myConfigLayout = m_myConfigClass.GetConfiglayoutXml();

				// now load the resource-file for this configclass
				// and assign it to this member
				myXmlResources =
					new ResourceManager("telvizo.configuration.client.xml.languagefiles."
					+ this.m_myConfigClass.GetConfigID(), System.Reflection.Assembly.GetExecutingAssembly());


				/**
				 * Parse the XML-configurationlayout
				 * We need to look for the type and name nodes first because already we can
				 * notice, where to put our changes. Finally we need to parse the
				 * rest of the child nodes and display all available configuration options
				 */
				XmlNodeList myRoot = myConfigLayout.GetElementsByTagName("configlayout");
				// GetElementsByTagName does not return null. A missing root element instead makes
				// Item(0) null, and the exception is caught below.
				if (myRoot != null)
				{
					// this will be the root node
					// set all information for the controls

					foreach (XmlNode myCurrentNode in myRoot.Item(0).ChildNodes)
					{
						// now i'll check the nodename
						switch (myCurrentNode.Name)
						{
							case "type":
								// the type of the product
								break;

							case "name":
								// name of the product
								break;

							// Only "configlayouts" is rendered, and it goes directly onto the
							// form. The type and name nodes are read past.
							case "configlayouts":
								// this is the layout, we'll have to render
								InitConfigSettingsFromXmlNode(myCurrentNode, this);
								break;
						}
					}
				}
				else
					// the layout was invalid
					throw new Exception("ERROR_INVALID_CONFIGURATIONLAYOUT");
			}
			catch (Exception except)
			{
				// Errors are logged and swallowed, so the form may open partly built or empty.
				CDebugHelper.DebugOutput(except);
			}
		}




		/**
		 * This function parses the xml-structure. Every configsetting-node
		 * will be checked, if it should be displayed or not. If it should be displayed
		 * we need to find out, which type it is and fill an object of the right type
		 * and store it to the given window.
		 * @params myConfigNode: XmlNode, contains the current node
		 * @params myControlBase: Control, the control for parent and where to put the controls
		 */
		private int InitConfigSettingsFromXmlNode(XmlNode myConfigNode, Control myControlBase)
		{
			return InitConfigSettingsFromXmlNode(myConfigNode, myControlBase, null, "");
		}

		/// <summary>
		/// Hides config tabs that include an attribute requiresaction="ID" when Action.ID is not registered.
		/// </summary>
		private static bool ShouldSkipConfigFieldByRequiresAction(XmlNode myConfigNode)
		{
			// Nodes without attributes, or with an empty requiresaction value, are always shown.
			XmlAttribute requiresAction = myConfigNode.Attributes != null ? myConfigNode.Attributes["requiresaction"] : null;
			if (requiresAction == null || String.IsNullOrEmpty(requiresAction.Value))
				return false;

			// Without a loaded configuration nothing can be checked, so the tab is shown rather
			// than hidden.
			if (Globals.myConfiguration == null)
				return false;

			// For example, requiresaction="Foo " is trimmed and looked up as "Action.Foo" in the
			// config definitions.
			string actionKey = "Action." + requiresAction.Value.Trim();
			return !Globals.myConfiguration.GetConfigDefs().ContainsKey(actionKey);
		}

		private int InitConfigSettingsFromXmlNode(XmlNode myConfigNode, Control myControlBase, Hashtable myConfigList, string szConfigPrepend)
		{

			// the presumsu-Y-value when to put the item to the window
			int iMyCurrentY = iNextControlTop;

			try
			{
				foreach (XmlNode myCurrentXmlNode in myConfigNode.ChildNodes)
				{


					if (myCurrentXmlNode.Attributes != null)
					{
						// we'll get the type of the element, because we need to manipulate the
						// object with other functions, e.g. CreateConfigBoolean etc.
						string szType = myCurrentXmlNode.Attributes.GetNamedItem("type").InnerText;

						string szConfigSetting = "";
						CConfigSetting myConfigSetting = null;
						if (myCurrentXmlNode.Attributes.GetNamedItem("configsetting") != null)
						{
							// we'll have to grab the right configsetting here first
							szConfigSetting = myCurrentXmlNode.Attributes.GetNamedItem("configsetting").InnerText;

							// and get the configsetting for it
							myConfigSetting = m_myConfigClass.GetConfigSettingByID(szConfigSetting, myConfigList);

							// set the XMLNode, which has the renderrights set
							myConfigSetting.SetXmlNodeLayout(myCurrentXmlNode);
						}


						switch (szType)
						{
							case "LineBreak":
								// grab the next y-Value to put the next one one line below the previous one
								iMyCurrentY += (Globals.iDefaultButtonHeight + Globals.iDefaultControlHeightSpace);
								iNextControlLeft = Globals.iDefaultControlLeft;
								break;

							case "FieldBool":
								CreateFormFieldBool(myCurrentXmlNode, myConfigSetting, myConfigList,
													myControlBase, ref iMyCurrentY, szConfigPrepend);
								break;
							case "FieldBoolBit":
								CreateFormFieldBoolBit(myCurrentXmlNode, myConfigSetting, myConfigList,
									myControlBase, ref iMyCurrentY, szConfigPrepend);
								break;
							case "FieldNumber":
								CreateFormFieldNumber(myCurrentXmlNode, myConfigSetting, myConfigList,
													  myControlBase, ref iMyCurrentY, szConfigPrepend);
								break;
							case "FieldRadio":
								CreateFormFieldRadio(myCurrentXmlNode, myConfigSetting, myConfigList,
													 myControlBase, ref iMyCurrentY, szConfigPrepend);
								break;
							case "FieldList":
								CreateFormFieldList(myCurrentXmlNode, myConfigSetting, myConfigList,
													   myControlBase, ref iMyCurrentY, szConfigPrepend);
								break;
							case "FieldIP":
								CreateFormFieldIP(myCurrentXmlNode, myConfigSetting, myConfigList,
													 myControlBase, ref iMyCurrentY, szConfigPrepend);
								break;
							case "FieldTime":
								CreateFormFieldTime(myCurrentXmlNode, myConfigSetting, myConfigList,
													   myControlBase, ref iMyCurrentY, szConfigPrepend);
								break;
							case "FieldDate":
								CreateFormFieldDate(myCurrentXmlNode, myConfigSetting, myConfigList,
														 myControlBase, ref iMyCurrentY, szConfigPrepend);
								break;
							case "FieldText":
								CreateFormFieldText(myCurrentXmlNode, myConfigSetting, myConfigList,
													   myControlBase, ref iMyCurrentY, szConfigPrepend);
								break;
							case "FieldDatabaseFields":
								CreateConfigDatabaseFields(myCurrentXmlNode, myConfigSetting, myConfigList,
													   myControlBase, ref iMyCurrentY);
								break;
							case "FieldSlider":
								CreateFormFieldSlider(myCurrentXmlNode, myConfigSetting, myConfigList,
													  myControlBase, ref iMyCurrentY, szConfigPrepend);
								break;
							case "FieldLabel":
								CreateFormFieldLabel(myCurrentXmlNode, myConfigSetting, myConfigList,
													 myControlBase, ref iMyCurrentY);
								break;
							case "FieldFilenamePreview":
								// The preview is never bound to a setting, so any configsetting
								// attribute on its node is ignored.
								CreateFormFieldFilenamePreview(myCurrentXmlNode, null, myConfigList,
									myControlBase, ref iMyCurrentY);
								break;
							case "FieldRuleSetSelector":
								CreateFormRuleSetSelector(myCurrentXmlNode, myConfigSetting, myConfigList,
									myControlBase, ref iMyCurrentY);
								break;
							case "FieldLangID":
								CreateFormFieldLangID(myCurrentXmlNode, myConfigSetting, myConfigList,
													 myControlBase, ref iMyCurrentY, szConfigPrepend);
								break;
							case "FieldLangIDV2":
								CreateFormFieldLangIDV2(myCurrentXmlNode, myConfigSetting, myConfigList,
									myControlBase, ref iMyCurrentY, szConfigPrepend);
								break;
							case "FieldPass":
								CreateFormFieldPass(myCurrentXmlNode, myConfigSetting, myConfigList,
													myControlBase, ref iMyCurrentY, szConfigPrepend);
								break;
							case "FieldOIDBrowser":
								CreateFormFieldOIDBrowser(myCurrentXmlNode, myConfigSetting, myConfigList,
													   myControlBase, ref iMyCurrentY, szConfigPrepend);
								break;
							case "FieldEventLogV1":
								CreateFieldEventLogV1(myCurrentXmlNode, myConfigSetting, myConfigList,
													  myControlBase, ref iMyCurrentY, szConfigPrepend);
								break;
							case "FieldEventLogV1Files":
								CreateFieldEventLogV1Files(myCurrentXmlNode, myConfigSetting, myConfigList,
													  myControlBase, ref iMyCurrentY, szConfigPrepend);
								break;
							case "FieldEventLogV2":
								CreateFieldEventLogV2(myCurrentXmlNode, myConfigSetting, myConfigList,
													  myControlBase, ref iMyCurrentY, szConfigPrepend);
								break;
							case "FieldEventLogV1LastRecord":
								CreateFieldEventLogV1LastRecord(myCurrentXmlNode, myConfigSetting, myConfigList,
													  myControlBase, ref iMyCurrentY, szConfigPrepend);
								break;
							case "FieldEventLogV2LastRecord":
								CreateFieldEventLogV2LastRecord(myCurrentXmlNode, myConfigSetting, myConfigList,
													  myControlBase, ref iMyCurrentY, szConfigPrepend);
								break;
							case "FieldFileItems":
								CreateConfigFieldFileItems(myCurrentXmlNode, myConfigSetting, myConfigList,
													  myControlBase, ref iMyCurrentY, szConfigPrepend);
								break;
							case "FieldLink":
								CreateFormFieldLink(myCurrentXmlNode, myConfigSetting, myConfigList,
													myControlBase, ref iMyCurrentY, szConfigPrepend);
								break;
							case "FieldOSWarning":
								// Show a visible operating system warning
								CreateFormFieldOSWarning(myCurrentXmlNode, myConfigSetting, myConfigList,
													 myControlBase, ref iMyCurrentY);
								break;
							case "ButtonBrowseFile":
								// create a browse file button
								CreateFormBrowseFile(myCurrentXmlNode, myConfigSetting, myConfigList,
									myControlBase, ref iMyCurrentY, szConfigPrepend);
								break;
							case "ButtonSaveFile":
								// create a save file button
								CreateFormSaveFile(myCurrentXmlNode, myConfigSetting, myConfigList,
									myControlBase, ref iMyCurrentY, szConfigPrepend);
								break;
							case "ButtonBrowsePath":
								// create a browse path button
								CreateFormBrowsePath(myCurrentXmlNode, myConfigSetting, myConfigList,
													myControlBase, ref iMyCurrentY, szConfigPrepend);
								break;
							case "ButtonBrowseAndRun":
								// create a browse file button and run the file after clicking ok
								CreateFormBrowseAndRun(myCurrentXmlNode, myConfigSetting, myConfigList,
													myControlBase, ref iMyCurrentY, szConfigPrepend);
								break;
							case "ButtonDataSourceODBC":
								// create a button to open the odbc data source manger
								ButtonDataSourceODBC(myCurrentXmlNode, myConfigSetting, myConfigList,
														myControlBase, ref iMyCurrentY);
								break;
							case "ButtonDataSourceOLEDB":
								// create a button to open the oledb data source manger
								ButtonDataSourceOLEDB(myCurrentXmlNode, myConfigSetting, myConfigList,
													  myControlBase, ref iMyCurrentY);
								break;
							case "ButtonDataCreateDB":
								// create a button to create the database
								ButtonDataCreateDB(myCurrentXmlNode, myConfigSetting, myConfigList,
									myControlBase, ref iMyCurrentY);
								break;
							case "ButtonDataVerifyDB":
								// create a button to verify the database
								ButtonDataVerifyDB(myCurrentXmlNode, myConfigSetting, myConfigList,
									myControlBase, ref iMyCurrentY);
								break;
							case "ButtonPostProcessImport":
								// create a button to open the post process import window
								ButtonPostProcessImport(myCurrentXmlNode, myConfigSetting, myConfigList,
																myControlBase, ref iMyCurrentY);
								break;
							case "ButtonPostProcessSave":
								// create a button to save all post process settings
								ButtonPostProcessSave(myCurrentXmlNode, myConfigSetting, myConfigList,
																myControlBase, ref iMyCurrentY);
								break;
							case "ButtonVerifyEvtV1":
								// create a button to verify parameters and eventlog subsystems
								ButtonVerifyEvtV1(myCurrentXmlNode, myConfigSetting, myConfigList,
									myControlBase, ref iMyCurrentY);
								break;
							case "ButtonVerifyEvtV2":
								// create a button to verify parameters and eventlog subsystems
								ButtonVerifyEvtV2(myCurrentXmlNode, myConfigSetting, myConfigList,
									myControlBase, ref iMyCurrentY);
								break;
							case "ButtonVerifyLicense":
								// create a button to verify license key and show details
								ButtonVerifyLicense(myCurrentXmlNode, myConfigSetting, myConfigList,
									myControlBase, ref iMyCurrentY);
								break;
							case "ButtonCopyLicenseClipboard":
								// create a button to copy license info to clipboard
								ButtonCopyLicenseClipboard(myCurrentXmlNode, myConfigSetting, myConfigList,
									myControlBase, ref iMyCurrentY);
								break;
							case "ButtonEventLogScan":
								ButtonEventLogScan(myCurrentXmlNode, myConfigSetting, myConfigList,
									myControlBase, ref iMyCurrentY);
								break;
							case "ButtonEventLogRemoveDead":
								ButtonEventLogRemoveDead(myCurrentXmlNode, myConfigSetting, myConfigList,
									myControlBase, ref iMyCurrentY);
								break;
							case "ButtonEventLogSelectAll":
								ButtonEventLogSelectAll(myCurrentXmlNode, myConfigSetting, myConfigList,
									myControlBase, ref iMyCurrentY);
								break;
							case "ButtonEventLogDeSelectAll":
								ButtonEventLogDeSelectAll(myCurrentXmlNode, myConfigSetting, myConfigList,
									myControlBase, ref iMyCurrentY);
								break;
							case "ButtonEventLogReloadLastRecords":
							case "ButtonFileMonReloadLastPos":
							case "ButtonDBMonReloadLastPos":
								ButtonEventLogReloadLastRecords(myCurrentXmlNode, myConfigSetting, myConfigList,
									myControlBase, ref iMyCurrentY);
								break;
							case "ButtonEventLogResetLastRecords":
								ButtonEventLogResetLastRecords(myCurrentXmlNode, myConfigSetting, myConfigList,
									myControlBase, ref iMyCurrentY);
								break;
							case "ButtonFileMonResetAllLastPos":
								ButtonFileMonResetAllLastPos(myCurrentXmlNode, myConfigSetting, myConfigList,
									myControlBase, ref iMyCurrentY);
								break;
							case "ButtonResetLastPos":
								// Reset Last Position single or multiple files
								ButtonResetLastPos(myCurrentXmlNode, myConfigSetting, myConfigList,
									myControlBase, ref iMyCurrentY, szConfigPrepend);
								break;
							case "ButtonPassiveSyslogTest":
								ButtonPassiveSyslogTest(myCurrentXmlNode, myConfigSetting, myConfigList,
									myControlBase, ref iMyCurrentY);
								break;
							case "ButtonSendSyslog":
								// Send a syslog test message
								ButtonSendSyslog(myCurrentXmlNode, myConfigSetting, myConfigList,
								  myControlBase, ref iMyCurrentY);
								break;
							case "ConfigGroup":
								// create a new configgroup with the name of the right configsetting
								CreateConfigGroup(myCurrentXmlNode, myConfigSetting, myConfigList,
													   myControlBase, ref iMyCurrentY);
								break;
							case "ConfigTabGroup":
								// create a new pagedlg that holds tabpages
								CreateConfigTabGroup(myCurrentXmlNode, myConfigSetting, myConfigList,
													 myControlBase, ref iMyCurrentY);
								break;
							case "ConfigTab":
								// create a new tabpage within a pagedlg
								if (ShouldSkipConfigFieldByRequiresAction(myCurrentXmlNode))
								{
									break;
								}
								CreateConfigTab(myCurrentXmlNode, myConfigSetting, myConfigList,
													 myControlBase, ref iMyCurrentY);
								break;
							case "ConfigUrlPreview":
								// create a url preview
								CreateConfigUrlPreview(myCurrentXmlNode, myConfigSetting, myConfigList,
															 myControlBase, ref iMyCurrentY);
								break;
							case "ConfigPostProcessPreview":
								// create a post process action preview textbox
								ConfigPostProcessPreview(myCurrentXmlNode, myConfigSetting, myConfigList,
															 myControlBase, ref iMyCurrentY);
								break;
							case "SpecialQuestion":
								// a special layout message box
								CreateSpecialQuestion(myCurrentXmlNode, myConfigSetting, myConfigList,
															 myControlBase, ref iMyCurrentY);
								break;
						}
					}
				}

			}
			catch (Exception except)
			{
				CDebugHelper.DebugOutput(except);
			}
			// After an exception, the returned Y reflects only the fields that were placed before
			// the failure.
			return iMyCurrentY;
		}

		/**
		* Create the a rule set selector
		* The dropdown is populated with the rule sets and can be refreshed by a button
		*/
		public void CreateFormRuleSetSelector(
			XmlNode myXmlNode,
			CConfigSetting myConfigSetting,
			Hashtable myConfigList,
			Control myControlBase,
			ref int iMyHeightReturn)
		{
			try
			{
				GroupBox gb_dlg = new GroupBox();
				Label lbl_name = new Label();
				ComboBox configControl = new ComboBox();
				Button refreshButton = new Button();
				SortedList m_tags = new SortedList()
				{
					{"configsettingid", myConfigSetting.GetConfigSettingName()},
					{"configsettingref", myConfigSetting}
				};

				// Starts below the GroupBox caption so the first row doesn't cover the group
				// title.
				int hGroup = 20; // leave the vertical space for inner groupname, 

				// GroupBox
				gb_dlg.Name = "gb" + myConfigSetting.GetConfigSettingName();
				gb_dlg.Location = new Point(iNextControlLeft, iMyHeightReturn);
				gb_dlg.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
				gb_dlg.Width = myControlBase.Width - iNextControlLeft - Globals.iDefaultControlRightSpace;

				// the Label
				lbl_name.Name = "lbl" + myConfigSetting.GetConfigSettingName();
				lbl_name.Text = CLanguage.GetStringFromRessource(myConfigSetting.GetConfigSettingName(), myConfigSetting.GetConfigSettingName(),
																 myXmlResources, myResources);
				lbl_name.Location = new Point(iNextControlLeft, hGroup);
				lbl_name.Anchor = AnchorStyles.Top | AnchorStyles.Left;

				// set the width to 30%, if it is not bigger than that
				if (gb_dlg.Width / 100 * 30 > lbl_name.Width)
					lbl_name.Width = gb_dlg.Width / 100 * 30;

				lbl_name.Height = Globals.iDefaultControlHeight;

				// iNextControlLeft is reused as the running X inside the group box. It is reset to
				// the default left margin at the end.
				iNextControlLeft += lbl_name.Width + Globals.iDefaultControlWidthSpace;

				// now create the control
				configControl.Name = myConfigSetting.GetConfigSettingName();
				configControl.Location = new Point(iNextControlLeft, hGroup);
				configControl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
				// The combo takes the width left after the label, leaving room for the refresh
				// button and one gap on the right.
				configControl.Width = gb_dlg.Width - iNextControlLeft - Globals.iDefaultControlRightSpace - Globals.iDefaultButtonWidht - Globals.iDefaultControlWidthSpace;
				configControl.Height = Globals.iDefaultControlHeight;

				// settings for the dropdown field
				configControl.Tag = m_tags;

				// set the dropdownlist to have a style
				configControl.DropDownStyle = ComboBoxStyle.DropDownList;

				// Fill the dropbox
				FillRuleSetSelector(configControl);

				// add events
				configControl.SelectedIndexChanged += new EventHandler(comboBox_SelectedIndexChanged);
				iNextControlLeft += configControl.Width + Globals.iDefaultControlWidthSpace;

				// the refresh button
				refreshButton.Name = "btn" + myConfigSetting.GetConfigSettingName();
				refreshButton.Location = new Point(iNextControlLeft, hGroup);
				refreshButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
				refreshButton.Width = Globals.iDefaultButtonWidht;
				refreshButton.Height = Globals.iDefaultButtonHeight;
				refreshButton.Text = CLanguage.GetStringFromRessource("btnRefresh", myConfigSetting.GetConfigSettingName(), myXmlResources, myResources);
				// The button carries its combo box in Tag, so the click handler knows which list
				// to refill.
				refreshButton.Tag = configControl;
				refreshButton.Click += new EventHandler(btnRefresh_Click);

				gb_dlg.Controls.Add(lbl_name);
				gb_dlg.Controls.Add(configControl);
				gb_dlg.Controls.Add(refreshButton);
				// A duplicate name throws here before the group is added to the parent, so the
				// whole selector is then missing.
				m_myConfigControls.Add(configControl.Name, configControl);


				// The group height is one control row plus spacing below the caption offset.
				hGroup += configControl.Height + Globals.iDefaultControlHeightSpace;
				gb_dlg.Height = hGroup;
				myControlBase.Controls.Add(gb_dlg);

				// recalc the height
				iMyHeightReturn = iMyHeightReturn + (gb_dlg.Height + Globals.iDefaultControlHeightSpace);
				iNextControlLeft = Globals.iDefaultControlLeft;
			}
			catch (Exception except)
			{
				CDebugHelper.DebugOutput(except);
			}
		}
		/// <summary>
		/// Create the field-label and display it in multiple lines if needed
		/// </summary>
		/// <param name="myXmlNode"></param>
		/// <param name="myConfigSetting"></param>
		/// <param name="myConfigList"></param>
		/// <param name="myControlBase"></param>
		/// <param name="iMyHeightReturn"></param>
		/**
		* Create the label-field
		* This function takes all parameters, which were neccessary for
		* displaying the textbox.
		*/
		public void CreateFormFieldLabel(
			System.Xml.XmlNode myXmlNode,
			CConfigSetting myConfigSetting,
			System.Collections.Hashtable myConfigList,
			System.Windows.Forms.Control myControlBase,
			ref int iMyHeightReturn)
		{
			try
			{
				TextBox myTextBox = new TextBox();

				// get the configsetting (or it's name)
				string szConfigSettingName = "";


				// check, if the attribute available is of type configsetting
				// then use the name of the setting for the control too
				if (myConfigSetting != null && myConfigSetting.GetConfigSettingName() != null)
				{
					szConfigSettingName = myConfigSetting.GetConfigSettingName();

				} // otherwise we'll see, if we find displaylabel
				else if (szConfigSettingName.Length <= 0 && myXmlNode.Attributes.GetNamedItem("displaylabel") != null)
				{
					// find the displayable label
					szConfigSettingName = myXmlNode.Attributes.GetNamedItem("displaylabel").InnerText;
				}


				// get the severity, if available
				string szSeverity = "none";
				if (myXmlNode.Attributes.GetNamedItem("severity") != null)
					szSeverity = myXmlNode.Attributes.GetNamedItem("severity").InnerText;

				// create a new picturebox, if we need to display a severity-icon
				PictureBox myPictureBox = null;
				// An unknown severity value still creates an image-less 16x16 box and shifts the
				// text to the right.
				if (szSeverity != "none")
				{
					// create the pictureBox
					myPictureBox = new PictureBox()
					{
						Location = new Point(iNextControlLeft, iMyHeightReturn),
						Size = new Size(16, 16),
						Anchor = AnchorStyles.Top | AnchorStyles.Left,
						Name = "pb" + szConfigSettingName,
					};
					switch (szSeverity)
					{
						case "error":
							myPictureBox.Image = Properties.Resources.error16;
							break;
						case "warning":
							myPictureBox.Image = Properties.Resources.warning16;
							break;
						case "information":
							myPictureBox.Image = Properties.Resources.information16;
							break;
					}
				}

				// move the control onwards
				if (myPictureBox != null)
					iNextControlLeft += myPictureBox.Width + Globals.iDefaultControlWidthSpace;

				// now create the textbox with the label
				myTextBox.Name = "lbl" + szConfigSettingName;
				myTextBox.Location = new Point(iNextControlLeft, iMyHeightReturn);
				myTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
				// The text fills the rest of the row after the icon (if any), minus the gap and
				// right margin.
				myTextBox.Width = myControlBase.Width - iNextControlLeft - Globals.iDefaultControlWidthSpace - Globals.iDefaultControlRightSpace;
				myTextBox.BorderStyle = BorderStyle.FixedSingle;
				myTextBox.ReadOnly = true;
				myTextBox.BackColor = SystemColors.Window;
				myTextBox.Cursor = Cursors.Arrow;

				// set the number of lines
				if (myXmlNode.Attributes.GetNamedItem("lines") != null)
				{
					// A non-numeric "lines" value throws. The label is then not added, but the
					// running Y stays where it was.
					int iLines = Int32.Parse(myXmlNode.Attributes.GetNamedItem("lines").InnerText);

					// the height of the control
					myTextBox.Height = iLines * Globals.iDefaultControlHeight;

					// set the multiline option if we found more than one line as wanted layout
					if (iLines > 1)
					{
						// make it scrollable, so that the user can read all content, which is too big
						// for the window
						myTextBox.ScrollBars = ScrollBars.Vertical;
						myTextBox.Multiline = true;
					}

				} // set the height only
				else
				{
					// Without "lines" the label is a single row of default height.
					myTextBox.Multiline = false;
					myTextBox.Height = Globals.iDefaultControlHeight;
				}

				// set the text
				myTextBox.Text = CLanguage.GetStringFromRessource(szConfigSettingName, szConfigSettingName,
																  myXmlResources, myResources);
				if (myPictureBox != null)
					myControlBase.Controls.Add(myPictureBox);
				myControlBase.Controls.Add(myTextBox);

				// recalc the height
				iMyHeightReturn = iMyHeightReturn + (myTextBox.Height + Globals.iDefaultControlHeightSpace);
				// The next field starts again at the left margin, below this label.
				iNextControlLeft = Globals.iDefaultControlLeft;
			}
			catch (Exception except)
			{
				CDebugHelper.DebugOutput(except);
			}
		}

		// Filename-preview read-only multiline box plus live refresh wiring

		public void CreateFormFieldFilenamePreview(
			System.Xml.XmlNode myXmlNode,
			CConfigSetting myConfigSetting,
			System.Collections.Hashtable myConfigList,
			Control myControlBase,
			ref int iMyHeightReturn)
		{
			try
			{
				// read-only multiline preview box (segmented colors)
				int hPreviewHeight = Globals.iDefaultControlHeight * 2; // two lines visible

				int leftIcon = Globals.iDefaultControlLeft;
				// The box starts after the 16-pixel icon plus one gap.
				int leftBox = leftIcon + 16 + Globals.iDefaultControlWidthSpace;
				// The width has a floor of 150 so the box stays usable in a narrow container.
				int boxWidth = System.Math.Max(150, myControlBase.Width - leftBox - Globals.iDefaultControlWidthSpace - Globals.iDefaultControlRightSpace);

				PictureBox myPictureBox = new PictureBox()
				{
					Location = new Point(leftIcon, iMyHeightReturn),
					Size = new Size(16, 16),
					Anchor = AnchorStyles.Top | AnchorStyles.Left,
					Name = "pbFilenamePreview",
					Image = Properties.Resources.information16
				};

				// boxed preview area holding the preview and the legend
				int boxPadding = 2;
				System.Windows.Forms.Panel previewPanel = new System.Windows.Forms.Panel()
				{
					Location = new Point(leftBox, iMyHeightReturn),
					Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right,
					Width = boxWidth,
					BorderStyle = BorderStyle.FixedSingle,
					BackColor = SystemColors.Window
				};

				int innerLeft = boxPadding;
				// The inner width is the panel width minus padding on both sides.
				int innerWidth = previewPanel.Width - 2 * boxPadding;
				int innerTop = boxPadding;

				RichTextBox newPreview = new RichTextBox();
				newPreview.Name = "txtFilenamePreview";
				newPreview.Location = new Point(innerLeft, innerTop);
				newPreview.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
				newPreview.Width = innerWidth;
				newPreview.Height = hPreviewHeight;
				newPreview.BorderStyle = BorderStyle.None;
				newPreview.ReadOnly = true;
				newPreview.BackColor = SystemColors.Window;
				newPreview.Cursor = Cursors.Arrow;
				newPreview.Font = new Font(newPreview.Font, FontStyle.Bold);

				// The legend is placed under the preview box with one padding gap.
				innerTop += newPreview.Height + boxPadding;

				// segment colors legend (inside the same box)
				FlowLayoutPanel legendFlow = new FlowLayoutPanel()
				{
					Name = "pnlFilenamePreviewLegend",
					Location = new Point(innerLeft, innerTop),
					Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right,
					Width = innerWidth,
					AutoSize = true,
					FlowDirection = FlowDirection.LeftToRight,
					WrapContents = true,
					Padding = new Padding(0)
				};
				legendFlow.Controls.Add(CreateLegendItem(_colorPreviewPath, CLanguage.GetStringFromRessource("szFilenamePreviewLegendPath", "File Path", myXmlResources, myResources)));
				legendFlow.Controls.Add(CreateLegendItem(_colorPreviewBase, CLanguage.GetStringFromRessource("szFilenamePreviewLegendBase", "Base Name", myXmlResources, myResources)));
				legendFlow.Controls.Add(CreateLegendItem(_colorPreviewDate, CLanguage.GetStringFromRessource("szFilenamePreviewLegendDate", "Date (Dynamic)", myXmlResources, myResources)));
				legendFlow.Controls.Add(CreateLegendItem(_colorPreviewTime, CLanguage.GetStringFromRessource("szFilenamePreviewLegendSegment", "Segment # (Dynamic)", myXmlResources, myResources)));
				legendFlow.Controls.Add(CreateLegendItem(_colorPreviewExt, CLanguage.GetStringFromRessource("szFilenamePreviewLegendExt", "Extension", myXmlResources, myResources)));

				previewPanel.Controls.Add(newPreview);
				previewPanel.Controls.Add(legendFlow);

				// Ensure the legend has a computed size before we read its preferred height
				legendFlow.PerformLayout();
				// Measure with an unbounded height so only the width limits the wrap. The result
				// is the legend's full height for the current panel width.
				System.Drawing.Size preferredSize = legendFlow.GetPreferredSize(new System.Drawing.Size(legendFlow.Width, int.MaxValue));
				// The legend height has a floor of 20 so the row stays visible even when the
				// measured height is smaller.
				int legendHeight = System.Math.Max(preferredSize.Height, 20);
				legendFlow.Height = legendHeight;
				// AutoSize is turned off after the height is fixed, so later anchoring and
				// resizing don't make the legend grow past the panel height computed below.
				legendFlow.AutoSize = false;

				innerTop += legendHeight + boxPadding;
				// The panel height is the sum of the padding, the preview height and the legend
				// height.
				previewPanel.Height = innerTop;

				// add to parent
				myControlBase.Controls.Add(myPictureBox);
				myControlBase.Controls.Add(previewPanel);

				// recalc the height
				iMyHeightReturn = iMyHeightReturn + (previewPanel.Height + 2);

				// wire live update handlers after the UI is ready
				EventHandler onUpdate = new EventHandler((sender, e) => { UpdateFilenamePreview(newPreview); });

				Form hostForm = myControlBase.FindForm();
				// BeginInvoke needs a window handle. When the handle already exists, the first
				// refresh and the listener wiring are queued to run after the current layout pass,
				// once all sibling fields exist.
				if (hostForm != null && hostForm.IsHandleCreated)
				{
					hostForm.BeginInvoke(new System.Action(() => {
						UpdateFilenamePreview(newPreview);
						WireChangeListenersList(onUpdate);
					}));
				}
				else
				{
					// fallback: defer wiring until the form is ready
					EventHandler idleHandler = null;
					// This runs on every idle cycle until the host form has a handle. It then
					// unsubscribes itself, so the wiring happens only once. If the control never
					// reaches a form with a handle, the handler stays subscribed.
					idleHandler = (s, ev) => {
						System.Windows.Forms.Form cur = myControlBase.FindForm();
						if (cur != null && cur.IsHandleCreated)
						{
							UpdateFilenamePreview(newPreview);
							WireChangeListenersList(onUpdate);
							System.Windows.Forms.Application.Idle -= idleHandler;
						}
					};
					System.Windows.Forms.Application.Idle += idleHandler;
				}

				// The next field starts at the left margin again.
				iNextControlLeft = Globals.iDefaultControlLeft;
			}
			catch (Exception except)
			{
				CDebugHelper.DebugOutput(except);
			}
		}

		private Control CreateLegendItem(System.Drawing.Color color, string text)
		{
			const int swatchPadding = 6; // space between square and text
			const int swatchRight = 12; // size of the square swatch

			System.Windows.Forms.Label swatch = new System.Windows.Forms.Label();
			swatch.BackColor = color;
			swatch.BorderStyle = BorderStyle.FixedSingle;
			swatch.Size = new Size(swatchRight, swatchRight);
			// A y of 2 centres the 12-pixel swatch in the 16-pixel item.
			swatch.Location = new Point(0, 2);

			System.Windows.Forms.Label label = new System.Windows.Forms.Label();
			label.Text = text;
			label.AutoSize = true;
			label.Location = new Point(swatchRight + swatchPadding, 0);

			System.Windows.Forms.Panel item = new System.Windows.Forms.Panel();
			item.Margin = new System.Windows.Forms.Padding(0, 0, 12, 2);
			item.Height = 16;
			item.Controls.Add(swatch);
			item.Controls.Add(label);
			// The item width is the swatch, the gap and the measured text width, so the flow panel
			// wraps whole items.
			item.Width = swatchRight + swatchPadding + System.Windows.Forms.TextRenderer.MeasureText(text, label.Font).Width;

			return item;
		}

		private void UpdateFilenamePreview(RichTextBox previewControl)
		{
			// A null control means there is nothing to update, so the method returns at once.
			if (previewControl == null) return;

			try
			{
				List<FilenamePreviewSegment> mySegments;
				string szPreview = BuildFilenamePreview(out mySegments);
				// The text must be assigned before highlighting, because segment positions index
				// into this exact string.
				previewControl.Text = szPreview;
				ApplyFilenamePreviewHighlighting(previewControl, szPreview, mySegments);
			}
			catch (Exception except)
			{
				// Failures while building the preview are only logged, and the box keeps its last
				// text.
				CDebugHelper.DebugOutput(except);
			}
		}

		private void ApplyFilenamePreviewHighlighting(RichTextBox rtb, string szText, List<FilenamePreviewSegment> segments)
		{
			// With empty text there is nothing to colour, and the Select calls below would have no
			// range to work on.
			if (rtb == null || String.IsNullOrEmpty(szText)) return;

			try
			{
				// Reset the whole text to the default colour first, so no colour from an earlier
				// update survives into the new text.
				rtb.SelectAll();
				rtb.SelectionColor = rtb.ForeColor;
				rtb.SelectionStart = 0;
				rtb.SelectionLength = 0;

				if (segments != null)
				{
					foreach (FilenamePreviewSegment seg in segments)
					{
						// Segments that reach outside the current text are skipped rather than
						// selected. This can happen when the segment list and the text disagree.
						if (seg.Start < 0 || seg.Start + seg.Length > szText.Length)
						{
							continue;
						}

						rtb.Select(seg.Start, seg.Length);
						rtb.SelectionColor = seg.Color;
					}
				}

				// Ensure variables remain highlighted, always highlight last
				System.Text.RegularExpressions.MatchCollection matches = System.Text.RegularExpressions.Regex.Matches(szText, "%[^%]+%");
				foreach (System.Text.RegularExpressions.Match m in matches)
				{
					rtb.Select(m.Index, m.Length);
					rtb.SelectionColor = Color.FromArgb(0, 102, 204);
				}

				// Collapse the selection so no text stays visibly selected after colouring.
				rtb.Select(0, 0);
			}
			catch (Exception except)
			{
				CDebugHelper.DebugOutput(except);
			}
		}
		#endregion
	}
}
