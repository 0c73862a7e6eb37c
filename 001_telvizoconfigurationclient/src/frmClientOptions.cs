/*
 * Lets the user view and change client settings: UI language, warning and sorting toggles, and
 * where the configuration is stored (registry keys, or a config file plus a data directory with
 * optional periodic reload from an HTTPS URL). On Load the controls are filled from
 * Properties.Settings.Default and the static Globals fields, and several change handlers are
 * called by hand so that enabled states match the loaded values. cmdOK_Click writes the controls
 * back into the same two stores and decides along the way whether the change needs an application
 * reload. In that case it saves the current configuration to the new location and throws
 * ReloadException. A separate button test-downloads the reload URL to confirm it can be fetched
 * over HTTPS.
 */
using System;
using System.IO;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Globalization;
using System.Diagnostics.Eventing.Reader;

namespace telvizo.configuration.client
{
	/// <summary>
	/// Two tabs: tpGeneral holds per-user preferences and tpConfigAccess holds the storage choice.
	/// The radio button handlers keep one of pnRegistry and pnFile enabled and the other disabled.
	/// </summary>
	public class frmClientOptions : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button cmdOK;
		private System.Windows.Forms.Button cmdCancel;
		private System.Windows.Forms.TabControl TCMain;
		private System.Windows.Forms.TabPage tpGeneral;
        private System.Windows.Forms.ComboBox cbLanguage;
		private System.Windows.Forms.Label lblLanguage;
		private System.Windows.Forms.TabPage tpConfigAccess;
		private System.Windows.Forms.Panel pnFile;
		private System.Windows.Forms.Button cmdBrowseFileConfig;
        private System.Windows.Forms.TextBox txtFileConfig;
		private System.Windows.Forms.Label lblConfigFilename;
		private System.Windows.Forms.RadioButton rbFile;
		private System.Windows.Forms.Panel pnRegistry;
		private System.Windows.Forms.TextBox txtDataKey;
		private System.Windows.Forms.TextBox txtBasekey;
		private System.Windows.Forms.TextBox txtRootkey;
		private System.Windows.Forms.Label lblDataKey;
		private System.Windows.Forms.Label lblBaseKey;
		private System.Windows.Forms.Label lblRootKey;
		private System.Windows.Forms.RadioButton rbRegistry;
		private System.Windows.Forms.CheckBox chkAutoSaveWarning;
		private System.Windows.Forms.CheckBox chkServiceWarning;
		private System.Windows.Forms.CheckBox chkAlwaysReloadApplication;
		private System.Windows.Forms.Button cmdBrowseFileData;
		private System.Windows.Forms.TextBox txtDataDirectory;
		private System.Windows.Forms.Label lblDataDirectory;
		private System.Windows.Forms.CheckBox chkLoadMibsDescription;
		private System.Windows.Forms.CheckBox chkSplitConfigurationForRuleSets;
		private System.Windows.Forms.CheckBox chkSplitConfigurationForServices;
		/// <summary>
		/// Resource manager for this form's localized strings (sort labels, message box texts),
		/// separate from the local resources instance that InitializeComponent uses for layout.
		/// </summary>
		private System.ComponentModel.ComponentResourceManager myResources = new System.ComponentModel.ComponentResourceManager(typeof(frmClientOptions));
		/// <summary>
		/// Tab page to show on load. Set it after construction and before the form loads, because
		/// frmClientOptions_Load passes it to TCMain.SelectTab, which throws for an index outside
		/// the two tabs.
		/// </summary>
		public int iDefaultTabIndex = 0;
		private System.Windows.Forms.CheckBox chkAutoSortDataGrids;
		private System.Windows.Forms.ComboBox cbAutoSortDataGrids;
		private Button btnValidateUrl;
		private Label lblAutoConfigReloadFromUrlSleepTime;
		/// <summary>
		/// Editable drop-down (the designer sets no DropDownList style), so the user may type a raw
		/// millisecond number instead of picking a TimeShortcut; cmdOK_Click handles both cases.
		/// </summary>
		private ComboBox cbAutoConfigReloadFromUrlSleepTime;
		private TextBox txtAutoConfigReloadFromUrl;
		private CheckBox chkAutoConfigReloadFromUrl;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public frmClientOptions()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Must run before any preselection, because the preselection code searches the data
		/// sources bound here. DialogResult starts from None; cmdOK_Click sets Yes only when the
		/// language changed.
		/// </summary>
		private void InitControls()
		{
			InitLanguageListBox();
            InitSortingListBox();

			// Init ComboBox cbAutoConfigReloadFromUrlSleepTime
			cbAutoConfigReloadFromUrlSleepTime.DataSource = CTimeHelper.GetTimeShortcutArray(1, 60 * 60 * 24, true);
            cbAutoConfigReloadFromUrlSleepTime.DisplayMember = "DisplayLabel";
            cbAutoConfigReloadFromUrlSleepTime.ValueMember = "Unit";

            this.DialogResult = DialogResult.None;
        }

		/// <summary>
		/// ShortName holds the culture code that cmdOK_Click passes to CultureInfo, so each entry
		/// needs a valid culture name. No ValueMember is set, so readers use SelectedItem and cast
		/// it to ListBoxInfo.
		/// </summary>
		private void InitLanguageListBox()
		{
			// Lets fill the language ListBox
			ArrayList myList = new ArrayList();

			myList.Add(new ListBoxInfo("English", "en-US"));
			myList.Add(new ListBoxInfo("Deutsch", "de-DE"));
			myList.Add(new ListBoxInfo("Español", "es-ES"));
			myList.Add(new ListBoxInfo("Français", "fr-FR"));
			myList.Add(new ListBoxInfo("Italiano", "it-IT"));
			myList.Add(new ListBoxInfo("Português (Brasil)", "pt-BR"));
			myList.Add(new ListBoxInfo("Eesti", "et-EE"));
            myList.Add(new ListBoxInfo("Japanese", "ja-JP"));

			cbLanguage.DataSource = myList;
			cbLanguage.DisplayMember = "LongName";
		}
        /// <summary>
        /// The display text comes from localized resources, while ShortName stays "asc" or "desc";
        /// that value is what gets saved to szAutoSortDataGridsMode.
        /// </summary>
        private void InitSortingListBox()
        {
            // Lets fill the sorting ListBox
            ArrayList myList = new ArrayList();
            myList.Add(new ListBoxInfo(myResources.GetString("szAscending"), "asc"));
            myList.Add(new ListBoxInfo(myResources.GetString("szDescending"), "desc"));
           

            cbAutoSortDataGrids.DataSource = myList;
            cbAutoSortDataGrids.DisplayMember = "LongName";
        }

		/// <summary>
		/// Selects the first item whose ShortName equals szMyValue, using case-sensitive ordinal
		/// string equality. If nothing matches, the current selection stays, which after data
		/// binding is the first item. Items must be ListBoxInfo. Anything else throws
		/// InvalidCastException, which is passed to CMisc.HandleException instead of escaping Load.
		/// </summary>
		private void PreSelectComboboxByValue(ComboBox myComboBox, string szMyValue)
		{
			try
			{
				for (int a = 0; a < myComboBox.Items.Count; a++)
				{
					if (((ListBoxInfo)myComboBox.Items[a]).ShortName == szMyValue)
					{
						myComboBox.SelectedIndex = a;
						break;
					}
				}
			}
			catch (Exception ex)
			{
                CMisc.HandleException("PreSelectComboboxByValue", ex, false);
            }
		}

		#region Windows Form Events

		/// <summary>
		/// Order matters: the combo boxes are bound first, then the check boxes and radio buttons
		/// are set, then the combo values are preselected, then the tab is chosen.
		/// </summary>
		private void frmClientOptions_Load(object sender, EventArgs e)
		{
			InitControls();

			// Fill chkServiceWarning
			if (Properties.Settings.Default.bServiceWarning == 0)
			{
				// Integer flags map any nonzero value to checked, and cmdOK_Click writes a checked
				// box back as 1. So a stored 2 is shown as checked and becomes 1 after OK.
				chkServiceWarning.Checked = false;
			}
			else
			{
				chkServiceWarning.Checked = true;
			}

			// Fill chkAutoSaveWarning
			if (Properties.Settings.Default.nAutoCloseConfigWindows == 0)
			{
				chkAutoSaveWarning.Checked = false;
			}
			else
			{
				chkAutoSaveWarning.Checked = true;
			}

			// Fill chkAlwaysReloadApplication
			if (Properties.Settings.Default.nShowAlwaysReloadApplication == 0)
			{
				chkAlwaysReloadApplication.Checked = false;
			}
			else
			{
				chkAlwaysReloadApplication.Checked = true;
			}

			// Fill chkLoadMibsDescription
			if (Properties.Settings.Default.nLoadMibsDescription == 0)
			{
				chkLoadMibsDescription.Checked = false;
			}
			else
			{
				chkLoadMibsDescription.Checked = true;
			}

            
			// Fill chkAutoSortDataGrids
			if (!Properties.Settings.Default.bAutoSortDataGrids)
			{
				chkAutoSortDataGrids.Checked = false;
			}
			else
			{
                chkAutoSortDataGrids.Checked = true;
            }

			// Fill registry part of form
			if (Globals.iAccessMode == 0)
			{
				// Globals.iAccessMode 0 means registry and any other value means file. The handler
				// is called directly because setting Checked to a value it already has raises no
				// CheckedChanged, and rbRegistry starts checked from the designer. Both handlers
				// also ignore the button state, so calling the matching one last leaves the panels
				// right whichever events fired.
				rbRegistry.Checked = true;
				rbRegistry_CheckedChanged(null, null);
			}
			else
			{
				rbFile.Checked = true;
				rbFile_CheckedChanged(null, null);
			}
			// Only the root key is editable. The base and data key boxes are read-only and show
			// the full path, built as root + "\" + key; for example, root "R" and base key "B"
			// display as "R\B".
			txtRootkey.Text = Globals.szRegRootKey;
			txtBasekey.Text = Globals.szRegRootKey + @"\" + Globals.szRegBaseKey;
			txtDataKey.Text = Globals.szRegRootKey + @"\" + Globals.szRegDataKey;

			// Fill the FILE field

			txtFileConfig.Text = Globals.szFileConfig;

            txtDataDirectory.Text = Globals.szDataDirectory;

            // Set Configs for Auto Reload From Url
            if (Globals.iAutoConfigReloadFromUrl == 1)
			{
				// The handler is called directly because setting Checked to its current value
				// raises no event, and the URL box and validate button must still follow the
				// state. When checked, the handler also clears both split boxes. The split
				// settings are loaded further below, and checking either one clears this box again
				// through its own handler, so a stored split setting wins over a stored URL
				// reload.
				chkAutoConfigReloadFromUrl.Checked = true;
				chkAutoConfigReloadFromUrl_CheckedChanged(null, null);
			}
			else
			{
				chkAutoConfigReloadFromUrl.Checked = false;
				chkAutoConfigReloadFromUrl_CheckedChanged(null, null);

			}
			txtAutoConfigReloadFromUrl.Text = Globals.szAutoConfigReloadFromUrl;
			// Looks for a list entry whose Milliseconds exactly equal the stored interval.
			ArrayList timeArr = (ArrayList)cbAutoConfigReloadFromUrlSleepTime.DataSource;
			for (int i = 0; i < timeArr.Count; i++)
			{
				if (((TimeShortcut)timeArr[i]).Milliseconds == Globals.iAutoConfigReloadFromUrlSleepTime)
				{
					cbAutoConfigReloadFromUrlSleepTime.SelectedIndex = i;
					break;
				}
			}
			// Binding a non-empty DataSource already selected index 0, so after a failed search
			// the index is still 0. The check therefore treats 0 as no match, clears the selection
			// and shows the stored number as plain text. A stored value equal to the first item's
			// Milliseconds takes the same path.
			if (cbAutoConfigReloadFromUrlSleepTime.SelectedIndex <= 0)
			{
				cbAutoConfigReloadFromUrlSleepTime.SelectedIndex = -1;
				cbAutoConfigReloadFromUrlSleepTime.Text = Globals.iAutoConfigReloadFromUrlSleepTime.ToString();
			}

			//Config: Split configuration for services
			if (Properties.Settings.Default.bSplitConfigurationForServices)
			{
				chkSplitConfigurationForServices.Checked = true;
			}
			else
			{
				chkSplitConfigurationForServices.Checked = false;
			}

			//Config: Split configuration for rule-sets
			if (Properties.Settings.Default.bSplitConfigurationForRuleSets)
			{
				chkSplitConfigurationForRuleSets.Checked = true;
			}
			else
			{
				chkSplitConfigurationForRuleSets.Checked = false;
			}

            // Preselect value in ComboBox
            PreSelectComboboxByValue(cbLanguage, Properties.Settings.Default.szLanguageCode);
            // A stored code that is not in the list, such as "nl-NL", leaves the bound first entry
            // (English, or ascending) selected.
            PreSelectComboboxByValue(cbAutoSortDataGrids, Properties.Settings.Default.szAutoSortDataGridsMode);

			// Enables or disables cbAutoSortDataGrids to match the check box, because setting
			// Checked above does not raise the Click event that drives it.
			chkAutoSortDataGrids_Click(null, null);

			// Use tab index specified while creation of this form
			TCMain.SelectTab(iDefaultTabIndex); 
		}

		/// <summary>
		/// Writes every control back in a fixed order and collects three outcomes:
		/// bReloadApplication when the storage location or its layout changed, bReloadConfiguration
		/// when URL reload is newly enabled or its URL changed, and bLanguageChanged. Settings and
		/// Globals are assigned as it goes, so an early return on a bad interval leaves the values
		/// set before it in place. The sort mode is saved even when auto sort is off.
		/// </summary>
		private void cmdOK_Click(object sender, EventArgs e)
		{
			bool bLanguageChanged = false;
			bool bReloadApplication = false;
			bool bReloadConfiguration = false;

			// Save chkServiceWarning
			if (chkServiceWarning.Checked == false)
				Properties.Settings.Default.bServiceWarning = 0;
			else
				Properties.Settings.Default.bServiceWarning = 1;
			
			// Save chkAutoSaveWarning
			if (chkAutoSaveWarning.Checked == false)
				Properties.Settings.Default.nAutoCloseConfigWindows = 0;
			else
				Properties.Settings.Default.nAutoCloseConfigWindows = 1;

			// Save chkAlwaysReloadApplication
			if (chkAlwaysReloadApplication.Checked == false)
				Properties.Settings.Default.nShowAlwaysReloadApplication = 0;
			else
				Properties.Settings.Default.nShowAlwaysReloadApplication = 1;

			// Save chkLoadMibsDescription
			if (chkLoadMibsDescription.Checked == false)
				Properties.Settings.Default.nLoadMibsDescription = 0;
			else
				Properties.Settings.Default.nLoadMibsDescription = 1;

			//Save chkAutoSortDataGrids
			if (chkAutoSortDataGrids.Checked == false)
			{
                Properties.Settings.Default.bAutoSortDataGrids = false;
            }
			else
			{
				Properties.Settings.Default.bAutoSortDataGrids = true;
			}

			// Save the new rootkey
			if (Globals.szRegRootKey != txtRootkey.Text)
			{
				// Changing the root key, the config file path, the data directory or the access
				// mode each forces an application reload.
				Globals.szRegRootKey = txtRootkey.Text;
				bReloadApplication = true;
			}

            // Save the new fileconfig
            if (Globals.szFileConfig != txtFileConfig.Text)
            {
                Globals.szFileConfig = txtFileConfig.Text;
                bReloadApplication = true;
            }

            // Goes through Globals.SetDataDirectory rather than assigning the field.
            if (Globals.szDataDirectory != txtDataDirectory.Text)
            {
				Globals.SetDataDirectory(txtDataDirectory.Text);
                bReloadApplication = true;
            }

            // Save new AccessMode setting => registry
            if (rbRegistry.Checked && Globals.iAccessMode != 0)
            {
                // The split flags are compared only when file mode is selected, so toggling them
                // while the registry stays selected triggers no reload.
                Globals.iAccessMode = 0;
                bReloadApplication = true;
            }
			// Save new AccessMode setting => file
			else if (rbFile.Checked) 
			{
				// With file mode unchanged, a toggled split flag still needs a reload. These
				// comparisons read the old settings, so they must stay before the settings are
				// overwritten just below.
				if (Globals.iAccessMode != 1) 
				{
					Globals.iAccessMode = 1;
					bReloadApplication = true;
				}
				else if (chkSplitConfigurationForServices.Checked != Properties.Settings.Default.bSplitConfigurationForServices)
				{
					bReloadApplication = true;
				}
				else if (chkSplitConfigurationForRuleSets.Checked != Properties.Settings.Default.bSplitConfigurationForRuleSets)
                {
                    bReloadApplication = true;
                }

            }
			// Save Configs for Split configuration for Services
			if (chkSplitConfigurationForServices.Checked)
			{
				Properties.Settings.Default.bSplitConfigurationForServices = true;
			}
			else
			{
				Properties.Settings.Default.bSplitConfigurationForServices = false;
			}
			// Save Configs for Split configuration for Rule-Sets
			if (chkSplitConfigurationForRuleSets.Checked)
			{
				Properties.Settings.Default.bSplitConfigurationForRuleSets = true;
			}
			else
			{
				Properties.Settings.Default.bSplitConfigurationForRuleSets = false;
			}

            // Save Language Setting to config
            if (Properties.Settings.Default.szLanguageCode != ((ListBoxInfo)cbLanguage.SelectedItem).ShortName)
            {
				// Compares culture codes, for example "en-US" stored against "de-DE" selected.
				// Switching the current thread's UI culture at once means resource lookups made
				// afterwards on this thread use the new culture.
				Properties.Settings.Default.szLanguageCode = ((ListBoxInfo)cbLanguage.SelectedItem).ShortName;
				System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(Properties.Settings.Default.szLanguageCode, true);
				bLanguageChanged = true;
            }

            //Save the SortingMode
            Properties.Settings.Default.szAutoSortDataGridsMode = ((ListBoxInfo)cbAutoSortDataGrids.SelectedItem).ShortName;

			// Save configs for GetFromUrl;
			if (cbAutoConfigReloadFromUrlSleepTime.SelectedIndex != -1 && cbAutoConfigReloadFromUrlSleepTime.Items[cbAutoConfigReloadFromUrlSleepTime.SelectedIndex] != null)
			{
				// A picked list item supplies its Milliseconds directly.
				TimeShortcut t = (TimeShortcut)cbAutoConfigReloadFromUrlSleepTime.Items[cbAutoConfigReloadFromUrlSleepTime.SelectedIndex];
				Globals.iAutoConfigReloadFromUrlSleepTime = t.Milliseconds;
			}
			else
			{
				int ms;
				// Without a picked item, the typed text must parse as an integer and is taken as
				// milliseconds, so "90000" stores 90000. Text like "1 min" fails to parse: a
				// warning is shown and the method returns without closing the form, and the URL
				// settings stay unchanged.
				bool isNumerical = int.TryParse(cbAutoConfigReloadFromUrlSleepTime.Text, out ms);
				// If Parse succeeded
				if (isNumerical)
					Globals.iAutoConfigReloadFromUrlSleepTime = ms;
				else
				{
					CMisc.MyMessageBox(this, myResources.GetString("szAutoConfigReloadFromUrlSleepTimeTitle"),
					myResources.GetString("szAutoConfigReloadFromUrlSleepTimeError"), false, "", MessageBoxIcon.Warning, MoreModes.None, "", "", MessageBoxButtons.OK, 520, 400);
					return;
				}
			}

			// Reads the old Globals values, so it must run before they are overwritten below.
			// Turning reload off with the URL unchanged does not set the flag.
			if ((Globals.iAutoConfigReloadFromUrl == 0) && chkAutoConfigReloadFromUrl.Checked)
			{
				bReloadConfiguration = true;
			}
			else if (Globals.szAutoConfigReloadFromUrl != txtAutoConfigReloadFromUrl.Text)
				bReloadConfiguration = true;
			if (chkAutoConfigReloadFromUrl.Checked)
			{
				Globals.iAutoConfigReloadFromUrl = 1;
			}
			else
			{
				Globals.iAutoConfigReloadFromUrl = 0;
			}

			// The URL text is stored even when reload is disabled.
			Globals.szAutoConfigReloadFromUrl = txtAutoConfigReloadFromUrl.Text;

			if (bReloadConfiguration)
			{
				CMisc.MyMessageBox(this, myResources.GetString("szAutoConfigReloadFromUrlInfo"),
					myResources.GetString("szAutoConfigReloadFromUrlInfoFull"), true, "nShowAlwaysServiceRestartInfo",
					MessageBoxIcon.Information, MoreModes.None, "", "", MessageBoxButtons.OK, 520, 400);
			}

			// Close comes before the reload handling, which still runs afterwards in this same
			// handler.
			this.Close();
            
			// Save the configuration
			if (bReloadApplication)
			{
				// The confirmation appears only when nShowAlwaysReloadApplication is 1. Otherwise
				// bMyRet stays OK and the configuration is saved without asking. The services
				// values are saved before ReloadException is thrown, because nothing after the
				// throw runs; this handler does not catch the exception.
				DialogResult bMyRet = DialogResult.OK;

				if (Properties.Settings.Default.nShowAlwaysReloadApplication == 1)
				{
					bMyRet = (DialogResult)CMisc.MyMessageBox(this, myResources.GetString("szConfigLocationChanged"), myResources.GetString("szConfigLocationChangedFull1") + "\r\n\r\n" +
						myResources.GetString("szConfigLocationChangedFull2") + "\r\n\r\n" + myResources.GetString("szConfigLocationChangedFull3"), true, "nShowAlwaysReloadApplication",
						MessageBoxIcon.Question, MoreModes.None, "", "", MessageBoxButtons.YesNo, 520, 400);
				}

				if (bMyRet == DialogResult.OK)
				{
					CConfigReader myConfigReader = null;

					this.Cursor = Cursors.WaitCursor;

					// The reader is built from the already updated access mode and paths, so
					// SaveConfiguration writes the main form's current configuration to the new
					// location.
					if (Globals.iAccessMode == 0)
						myConfigReader = new CConfigReaderRegistry(Globals.szRegRootKey + @"\" + Globals.szRegBaseKey, Globals.szRegRootKey + @"\" + Globals.szRegDataKey, Globals.myMainForm.GetConfiguration());
					else
						myConfigReader = CConfigReaderFactory.Create(Globals.szFileConfig, Globals.szDataDirectory, Globals.myMainForm.GetConfiguration());

					myConfigReader.SaveConfiguration();

					this.Cursor = Cursors.Default;
				}

				// Save Services Configuration
				Globals.SavedServicesValues();
				
				// Reload Application
				throw new ReloadException();
			}
			else
			{
				// Save Services Configuration
				Globals.SavedServicesValues();
				// Without a reload, Yes signals a language change to whatever reads DialogResult.
				if (bLanguageChanged)
				{
					this.DialogResult = DialogResult.Yes;
				}
			}
		}

		/// <summary>
		/// Closes without writing anything; Settings and Globals are only changed in cmdOK_Click.
		/// </summary>
		private void cmdCancel_Click(object sender, EventArgs e)
		{
			this.Close();
		}
		#endregion

		#region Button Events
		/// <summary>
		/// A SaveFileDialog with every existence and prompt check off lets the user name a config
		/// file that does not exist yet. The chosen path is only copied into txtFileConfig and
		/// takes effect on OK.
		/// </summary>
		private void cmdBrowseFileConfig_Click(object sender, EventArgs e)
		{
			System.Windows.Forms.SaveFileDialog dlgFileOpen = new System.Windows.Forms.SaveFileDialog();
			dlgFileOpen.Filter = "Config Files (*.cfg;*.yaml;*.yml)|*.cfg;*.yaml;*.yml|Telvizo Config Files (*.cfg)|*.cfg|YAML Config Files (*.yaml;*.yml)|*.yaml;*.yml|All Files (*.*)|*.*";
			dlgFileOpen.CreatePrompt = false;
			dlgFileOpen.OverwritePrompt = false;
			dlgFileOpen.CheckFileExists = false;
			dlgFileOpen.CheckPathExists = false;
			dlgFileOpen.FileName = txtFileConfig.Text;

			if (dlgFileOpen.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
			{
				string szFileName = dlgFileOpen.FileName;

				if (szFileName.Length > 0)
					txtFileConfig.Text = szFileName;
			}
		}

		/// <summary>
		/// Starts the folder picker at the current text; an empty result leaves the box unchanged.
		/// </summary>
		private void cmdBrowseFileData_Click(object sender, EventArgs e)
		{
			System.Windows.Forms.FolderBrowserDialog dlgFileOpen = new System.Windows.Forms.FolderBrowserDialog();
			dlgFileOpen.SelectedPath = txtDataDirectory.Text;

			if (dlgFileOpen.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
			{
				string szFileName = dlgFileOpen.SelectedPath; 
				if (szFileName.Length > 0)
					txtDataDirectory.Text = szFileName;
			}
		}
		#endregion

		#region RadioButton Events
		/// <summary>
		/// Raised for unchecking as well as checking and ignores the button state, so a switch
		/// between the radio buttons can run both handlers.
		/// </summary>
		private void rbRegistry_CheckedChanged(object sender, EventArgs e)
		{
			pnFile.Enabled = false;
			pnRegistry.Enabled = true;
		}

		private void rbFile_CheckedChanged(object sender, EventArgs e)
		{
			pnFile.Enabled = true;
			pnRegistry.Enabled = false;
		}
		#endregion

        #region CheckBox Events
        /// <summary>
        /// Hooked to Click rather than CheckedChanged, so programmatic changes to Checked do not
        /// run it; Load calls it once directly.
        /// </summary>
        private void chkAutoSortDataGrids_Click(object sender, EventArgs e)
        {
            if(chkAutoSortDataGrids.Checked)
                cbAutoSortDataGrids.Enabled = true;
            else
                cbAutoSortDataGrids.Enabled = false;
        }

		#endregion

		#region GetFromUrl
		/// <summary>
		/// Keeps URL reload and the split options mutually exclusive. Checking this box clears both
		/// split boxes, and their handlers then leave it alone because they act only when checked.
		/// The URL box and validate button follow the check state.
		/// </summary>
		private void chkAutoConfigReloadFromUrl_CheckedChanged(object sender, EventArgs e)
		{
			if (chkAutoConfigReloadFromUrl.Checked)
			{
				// uncheck related radio boxes - when checkbox is checked
				if (chkSplitConfigurationForServices.Checked)
					chkSplitConfigurationForServices.Checked = false;
				if (chkSplitConfigurationForRuleSets.Checked)
					chkSplitConfigurationForRuleSets.Checked = false;

				txtAutoConfigReloadFromUrl.Enabled = true;
				btnValidateUrl.Enabled = true;
			}
			else{
				txtAutoConfigReloadFromUrl.Enabled = false;
				btnValidateUrl.Enabled = false;
			}
		}

		/// <summary>
		/// Checking a split option clears URL reload, and that box's handler then disables the URL
		/// box and validate button. Unchecking does nothing.
		/// </summary>
		private void chkSplitConfigurationForServices_CheckedChanged(object sender, EventArgs e)
		{
			// uncheck related checkbox - when radio button is checked
			if (chkSplitConfigurationForServices.Checked)
				chkAutoConfigReloadFromUrl.Checked = false;
		}

		private void chkSplitConfigurationForRuleSets_CheckedChanged(object sender, EventArgs e)
		{
			// uncheck related checkbox - when radio button is checked
			if (chkSplitConfigurationForRuleSets.Checked)
				chkAutoConfigReloadFromUrl.Checked = false;
		}

		/// <summary>
		/// Checks the URL in stages, collecting messages in error, and reports the result in one
		/// message box owned by the main form.
		/// </summary>
		private void btnValidateUrl_Click(object sender, EventArgs e)
		{
			string error = "";

			// Check if input is not empty
			if (!(txtAutoConfigReloadFromUrl.Text.Length > 0))
			{
				error += CLanguage.GetStringFromRessource("szErrorInvalidUrl", "*Error invalid URL", myResources) + "\r\n";
			}
			// Check if input has https scheme at beginning to be sure strings are comparable, even whith uppercased Letters in between
			else if (!txtAutoConfigReloadFromUrl.Text.StartsWith("https://"))
			{
				error += CLanguage.GetStringFromRessource("szErrorUrlNotSecure", "*URL has to start with https, only secure https protocol is supported.", myResources) + "\r\n";
			}
			else
			{
				try
				{
					// Check if input string's uri scheme is https
					Uri testUri;
					// TryCreate rejects relative or malformed text, and the scheme check accepts
					// only https.
					bool isValid = Uri.TryCreate(txtAutoConfigReloadFromUrl.Text, UriKind.Absolute, out testUri) && testUri.Scheme == Uri.UriSchemeHttps;
					// The download only proves the URL can be fetched. It is written to a random
					// 8-character .cfg name under the temp folder, and this method neither reads
					// nor deletes that file.
					if (isValid)
					{
						// Initialize temp File for Url Validation
						string tempFileName = Path.GetTempPath() + CMisc.RandomString(8) + ".cfg";

						// Accept only certificates that pass validation
						System.Net.ServicePointManager.ServerCertificateValidationCallback =
							delegate (object s, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
							{
								// Accepts a certificate only when SslPolicyErrors is None.
								// ServerCertificateValidationCallback is process-wide, so this
								// delegate also governs later WebClient and HttpWebRequest
								// connections in the process.
								return sslPolicyErrors == SslPolicyErrors.None;
							};

						// DownloadFile blocks the UI thread until the transfer ends or fails. Any
						// exception, including TLS and HTTP errors, goes to the catch below.
						System.Net.WebClient client = new System.Net.WebClient();
						Console.WriteLine("Downloading File \"{0}\" from \"{1}\" .......\n\n", tempFileName, txtAutoConfigReloadFromUrl.Text);
						
						// Dowload the Rules file from url to temp file
						client.DownloadFile(testUri, tempFileName);

						Console.WriteLine("Successfully Downloaded File \"{0}\" from \"{1}\"", tempFileName, txtAutoConfigReloadFromUrl.Text);
						Console.WriteLine("\nDownloaded file saved in the following file system folder:\n\t" + Path.GetTempPath());
					}
					else {
						error += CLanguage.GetStringFromRessource("szErrorUrlInvalid", "*URL does not appear to be a valid URL.", myResources) + "\r\n";
					}
				}
				catch (Exception ex){
					// ex.ToString includes the stack trace, so the message box text can be long.
					error += CLanguage.GetStringFromRessource("szErrorUrlDownloadFailed", "*Failed to download URL with error: ", myResources) + ex.ToString() + "\r\n";
				}
			}
			// Show user overview of possible errors
			if (error.Length > 0)
				CMisc.MyMessageBox(Globals.myMainForm, CLanguage.GetStringFromRessource("szValidateUrlTitle", "*Validate URL", myResources),
					CLanguage.GetStringFromRessource("szValidateUrlFailure", "*URL failed validation process: ", myResources) + "\r\n" + error,
					false, "", System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxButtons.OK);
			else
				CMisc.MyMessageBox(Globals.myMainForm, CLanguage.GetStringFromRessource("szValidateUrlTitle", "*Validate URL", myResources),
					CLanguage.GetStringFromRessource("szValidateUrlSuccess", "*URL was successfully validated.", myResources),
					false, "", System.Windows.Forms.MessageBoxIcon.Information, System.Windows.Forms.MessageBoxButtons.OK);
		}
		#endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			// Disposes designer components only when called through Dispose rather than from the
			// finalizer.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmClientOptions));
			this.cmdOK = new System.Windows.Forms.Button();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.TCMain = new System.Windows.Forms.TabControl();
			this.tpGeneral = new System.Windows.Forms.TabPage();
			this.cbAutoSortDataGrids = new System.Windows.Forms.ComboBox();
			this.chkAutoSortDataGrids = new System.Windows.Forms.CheckBox();
			this.chkLoadMibsDescription = new System.Windows.Forms.CheckBox();
			this.chkAlwaysReloadApplication = new System.Windows.Forms.CheckBox();
			this.chkAutoSaveWarning = new System.Windows.Forms.CheckBox();
			this.chkServiceWarning = new System.Windows.Forms.CheckBox();
			this.cbLanguage = new System.Windows.Forms.ComboBox();
			this.lblLanguage = new System.Windows.Forms.Label();
			this.tpConfigAccess = new System.Windows.Forms.TabPage();
			this.pnFile = new System.Windows.Forms.Panel();
			this.btnValidateUrl = new System.Windows.Forms.Button();
			this.txtAutoConfigReloadFromUrl = new System.Windows.Forms.TextBox();
			this.chkAutoConfigReloadFromUrl = new System.Windows.Forms.CheckBox();
			this.chkSplitConfigurationForRuleSets = new System.Windows.Forms.CheckBox();
			this.chkSplitConfigurationForServices = new System.Windows.Forms.CheckBox();
			this.cmdBrowseFileData = new System.Windows.Forms.Button();
			this.txtDataDirectory = new System.Windows.Forms.TextBox();
			this.lblDataDirectory = new System.Windows.Forms.Label();
			this.cmdBrowseFileConfig = new System.Windows.Forms.Button();
			this.txtFileConfig = new System.Windows.Forms.TextBox();
			this.lblConfigFilename = new System.Windows.Forms.Label();
			this.rbFile = new System.Windows.Forms.RadioButton();
			this.pnRegistry = new System.Windows.Forms.Panel();
			this.txtDataKey = new System.Windows.Forms.TextBox();
			this.txtBasekey = new System.Windows.Forms.TextBox();
			this.txtRootkey = new System.Windows.Forms.TextBox();
			this.lblDataKey = new System.Windows.Forms.Label();
			this.lblBaseKey = new System.Windows.Forms.Label();
			this.lblRootKey = new System.Windows.Forms.Label();
			this.rbRegistry = new System.Windows.Forms.RadioButton();
			this.lblAutoConfigReloadFromUrlSleepTime = new System.Windows.Forms.Label();
			this.cbAutoConfigReloadFromUrlSleepTime = new System.Windows.Forms.ComboBox();
			this.TCMain.SuspendLayout();
			this.tpGeneral.SuspendLayout();
			this.tpConfigAccess.SuspendLayout();
			this.pnFile.SuspendLayout();
			this.pnRegistry.SuspendLayout();
			this.SuspendLayout();
			// 
			// cmdOK
			// 
			resources.ApplyResources(this.cmdOK, "cmdOK");
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.UseVisualStyleBackColor = true;
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// cmdCancel
			// 
			resources.ApplyResources(this.cmdCancel, "cmdCancel");
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.UseVisualStyleBackColor = true;
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			// 
			// TCMain
			// 
			resources.ApplyResources(this.TCMain, "TCMain");
			this.TCMain.Controls.Add(this.tpGeneral);
			this.TCMain.Controls.Add(this.tpConfigAccess);
			this.TCMain.Name = "TCMain";
			this.TCMain.SelectedIndex = 0;
			// 
			// tpGeneral
			// 
			this.tpGeneral.Controls.Add(this.cbAutoSortDataGrids);
			this.tpGeneral.Controls.Add(this.chkAutoSortDataGrids);
			this.tpGeneral.Controls.Add(this.chkLoadMibsDescription);
			this.tpGeneral.Controls.Add(this.chkAlwaysReloadApplication);
			this.tpGeneral.Controls.Add(this.chkAutoSaveWarning);
			this.tpGeneral.Controls.Add(this.chkServiceWarning);
			this.tpGeneral.Controls.Add(this.cbLanguage);
			this.tpGeneral.Controls.Add(this.lblLanguage);
			resources.ApplyResources(this.tpGeneral, "tpGeneral");
			this.tpGeneral.Name = "tpGeneral";
			this.tpGeneral.UseVisualStyleBackColor = true;
			// 
			// cbAutoSortDataGrids
			// 
			resources.ApplyResources(this.cbAutoSortDataGrids, "cbAutoSortDataGrids");
			this.cbAutoSortDataGrids.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbAutoSortDataGrids.FormattingEnabled = true;
			this.cbAutoSortDataGrids.Name = "cbAutoSortDataGrids";
			// 
			// chkAutoSortDataGrids
			// 
			resources.ApplyResources(this.chkAutoSortDataGrids, "chkAutoSortDataGrids");
			this.chkAutoSortDataGrids.Name = "chkAutoSortDataGrids";
			this.chkAutoSortDataGrids.UseVisualStyleBackColor = true;
			this.chkAutoSortDataGrids.Click += new System.EventHandler(this.chkAutoSortDataGrids_Click);
			// 
			// chkLoadMibsDescription
			// 
			resources.ApplyResources(this.chkLoadMibsDescription, "chkLoadMibsDescription");
			this.chkLoadMibsDescription.Name = "chkLoadMibsDescription";
			this.chkLoadMibsDescription.UseVisualStyleBackColor = true;
			// 
			// chkAlwaysReloadApplication
			// 
			resources.ApplyResources(this.chkAlwaysReloadApplication, "chkAlwaysReloadApplication");
			this.chkAlwaysReloadApplication.Name = "chkAlwaysReloadApplication";
			this.chkAlwaysReloadApplication.UseVisualStyleBackColor = true;
			// 
			// chkAutoSaveWarning
			// 
			resources.ApplyResources(this.chkAutoSaveWarning, "chkAutoSaveWarning");
			this.chkAutoSaveWarning.Name = "chkAutoSaveWarning";
			this.chkAutoSaveWarning.UseVisualStyleBackColor = true;
			// 
			// chkServiceWarning
			// 
			resources.ApplyResources(this.chkServiceWarning, "chkServiceWarning");
			this.chkServiceWarning.Name = "chkServiceWarning";
			this.chkServiceWarning.UseVisualStyleBackColor = true;
			// 
			// cbLanguage
			// 
			resources.ApplyResources(this.cbLanguage, "cbLanguage");
			this.cbLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbLanguage.FormattingEnabled = true;
			this.cbLanguage.Name = "cbLanguage";
			// 
			// lblLanguage
			// 
			resources.ApplyResources(this.lblLanguage, "lblLanguage");
			this.lblLanguage.Name = "lblLanguage";
			// 
			// tpConfigAccess
			// 
			this.tpConfigAccess.Controls.Add(this.pnFile);
			this.tpConfigAccess.Controls.Add(this.rbFile);
			this.tpConfigAccess.Controls.Add(this.pnRegistry);
			this.tpConfigAccess.Controls.Add(this.rbRegistry);
			resources.ApplyResources(this.tpConfigAccess, "tpConfigAccess");
			this.tpConfigAccess.Name = "tpConfigAccess";
			this.tpConfigAccess.UseVisualStyleBackColor = true;
			// 
			// pnFile
			// 
			resources.ApplyResources(this.pnFile, "pnFile");
			this.pnFile.Controls.Add(this.cbAutoConfigReloadFromUrlSleepTime);
			this.pnFile.Controls.Add(this.lblAutoConfigReloadFromUrlSleepTime);
			this.pnFile.Controls.Add(this.btnValidateUrl);
			this.pnFile.Controls.Add(this.txtAutoConfigReloadFromUrl);
			this.pnFile.Controls.Add(this.chkAutoConfigReloadFromUrl);
			this.pnFile.Controls.Add(this.chkSplitConfigurationForRuleSets);
			this.pnFile.Controls.Add(this.chkSplitConfigurationForServices);
			this.pnFile.Controls.Add(this.cmdBrowseFileData);
			this.pnFile.Controls.Add(this.txtDataDirectory);
			this.pnFile.Controls.Add(this.lblDataDirectory);
			this.pnFile.Controls.Add(this.cmdBrowseFileConfig);
			this.pnFile.Controls.Add(this.txtFileConfig);
			this.pnFile.Controls.Add(this.lblConfigFilename);
			this.pnFile.Name = "pnFile";
			// 
			// btnValidateUrl
			// 
			resources.ApplyResources(this.btnValidateUrl, "btnValidateUrl");
			this.btnValidateUrl.Name = "btnValidateUrl";
			this.btnValidateUrl.UseVisualStyleBackColor = true;
			this.btnValidateUrl.Click += new System.EventHandler(this.btnValidateUrl_Click);
			// 
			// txtAutoConfigReloadFromUrl
			// 
			resources.ApplyResources(this.txtAutoConfigReloadFromUrl, "txtAutoConfigReloadFromUrl");
			this.txtAutoConfigReloadFromUrl.Name = "txtAutoConfigReloadFromUrl";
			// 
			// chkAutoConfigReloadFromUrl
			// 
			resources.ApplyResources(this.chkAutoConfigReloadFromUrl, "chkAutoConfigReloadFromUrl");
			this.chkAutoConfigReloadFromUrl.Name = "chkAutoConfigReloadFromUrl";
			this.chkAutoConfigReloadFromUrl.UseVisualStyleBackColor = true;
			this.chkAutoConfigReloadFromUrl.CheckedChanged += new System.EventHandler(this.chkAutoConfigReloadFromUrl_CheckedChanged);
			// 
			// chkSplitConfigurationForRuleSets
			// 
			resources.ApplyResources(this.chkSplitConfigurationForRuleSets, "chkSplitConfigurationForRuleSets");
			this.chkSplitConfigurationForRuleSets.Name = "chkSplitConfigurationForRuleSets";
			this.chkSplitConfigurationForRuleSets.UseVisualStyleBackColor = true;
			this.chkSplitConfigurationForRuleSets.CheckedChanged += new System.EventHandler(this.chkSplitConfigurationForRuleSets_CheckedChanged);
			// 
			// chkSplitConfigurationForServices
			// 
			resources.ApplyResources(this.chkSplitConfigurationForServices, "chkSplitConfigurationForServices");
			this.chkSplitConfigurationForServices.Name = "chkSplitConfigurationForServices";
			this.chkSplitConfigurationForServices.UseVisualStyleBackColor = true;
			this.chkSplitConfigurationForServices.CheckedChanged += new System.EventHandler(this.chkSplitConfigurationForServices_CheckedChanged);
			// 
			// cmdBrowseFileData
			// 
			resources.ApplyResources(this.cmdBrowseFileData, "cmdBrowseFileData");
			this.cmdBrowseFileData.Name = "cmdBrowseFileData";
			this.cmdBrowseFileData.UseVisualStyleBackColor = true;
			this.cmdBrowseFileData.Click += new System.EventHandler(this.cmdBrowseFileData_Click);
			// 
			// txtDataDirectory
			// 
			resources.ApplyResources(this.txtDataDirectory, "txtDataDirectory");
			this.txtDataDirectory.Name = "txtDataDirectory";
			// 
			// lblDataDirectory
			// 
			resources.ApplyResources(this.lblDataDirectory, "lblDataDirectory");
			this.lblDataDirectory.Name = "lblDataDirectory";
			// 
			// cmdBrowseFileConfig
			// 
			resources.ApplyResources(this.cmdBrowseFileConfig, "cmdBrowseFileConfig");
			this.cmdBrowseFileConfig.Name = "cmdBrowseFileConfig";
			this.cmdBrowseFileConfig.UseVisualStyleBackColor = true;
			this.cmdBrowseFileConfig.Click += new System.EventHandler(this.cmdBrowseFileConfig_Click);
			// 
			// txtFileConfig
			// 
			resources.ApplyResources(this.txtFileConfig, "txtFileConfig");
			this.txtFileConfig.Name = "txtFileConfig";
			// 
			// lblConfigFilename
			// 
			resources.ApplyResources(this.lblConfigFilename, "lblConfigFilename");
			this.lblConfigFilename.Name = "lblConfigFilename";
			// 
			// rbFile
			// 
			resources.ApplyResources(this.rbFile, "rbFile");
			this.rbFile.Name = "rbFile";
			this.rbFile.UseVisualStyleBackColor = true;
			this.rbFile.CheckedChanged += new System.EventHandler(this.rbFile_CheckedChanged);
			// 
			// pnRegistry
			// 
			resources.ApplyResources(this.pnRegistry, "pnRegistry");
			this.pnRegistry.Controls.Add(this.txtDataKey);
			this.pnRegistry.Controls.Add(this.txtBasekey);
			this.pnRegistry.Controls.Add(this.txtRootkey);
			this.pnRegistry.Controls.Add(this.lblDataKey);
			this.pnRegistry.Controls.Add(this.lblBaseKey);
			this.pnRegistry.Controls.Add(this.lblRootKey);
			this.pnRegistry.Name = "pnRegistry";
			// 
			// txtDataKey
			// 
			resources.ApplyResources(this.txtDataKey, "txtDataKey");
			this.txtDataKey.Name = "txtDataKey";
			this.txtDataKey.ReadOnly = true;
			// 
			// txtBasekey
			// 
			resources.ApplyResources(this.txtBasekey, "txtBasekey");
			this.txtBasekey.Name = "txtBasekey";
			this.txtBasekey.ReadOnly = true;
			// 
			// txtRootkey
			// 
			resources.ApplyResources(this.txtRootkey, "txtRootkey");
			this.txtRootkey.Name = "txtRootkey";
			// 
			// lblDataKey
			// 
			resources.ApplyResources(this.lblDataKey, "lblDataKey");
			this.lblDataKey.Name = "lblDataKey";
			// 
			// lblBaseKey
			// 
			resources.ApplyResources(this.lblBaseKey, "lblBaseKey");
			this.lblBaseKey.Name = "lblBaseKey";
			// 
			// lblRootKey
			// 
			resources.ApplyResources(this.lblRootKey, "lblRootKey");
			this.lblRootKey.Name = "lblRootKey";
			// 
			// rbRegistry
			// 
			resources.ApplyResources(this.rbRegistry, "rbRegistry");
			this.rbRegistry.Checked = true;
			this.rbRegistry.Name = "rbRegistry";
			this.rbRegistry.TabStop = true;
			this.rbRegistry.UseVisualStyleBackColor = true;
			this.rbRegistry.CheckedChanged += new System.EventHandler(this.rbRegistry_CheckedChanged);
			// 
			// lblAutoConfigReloadFromUrlSleepTime
			// 
			resources.ApplyResources(this.lblAutoConfigReloadFromUrlSleepTime, "lblAutoConfigReloadFromUrlSleepTime");
			this.lblAutoConfigReloadFromUrlSleepTime.Name = "lblAutoConfigReloadFromUrlSleepTime";
			// 
			// cbAutoConfigReloadFromUrlSleepTime
			// 
			resources.ApplyResources(this.cbAutoConfigReloadFromUrlSleepTime, "cbAutoConfigReloadFromUrlSleepTime");
			this.cbAutoConfigReloadFromUrlSleepTime.FormattingEnabled = true;
			this.cbAutoConfigReloadFromUrlSleepTime.Name = "cbAutoConfigReloadFromUrlSleepTime";
			// 
			// frmClientOptions
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.TCMain);
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.cmdOK);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmClientOptions";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.frmClientOptions_Load);
			this.TCMain.ResumeLayout(false);
			this.tpGeneral.ResumeLayout(false);
			this.tpGeneral.PerformLayout();
			this.tpConfigAccess.ResumeLayout(false);
			this.tpConfigAccess.PerformLayout();
			this.pnFile.ResumeLayout(false);
			this.pnFile.PerformLayout();
			this.pnRegistry.ResumeLayout(false);
			this.pnRegistry.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
