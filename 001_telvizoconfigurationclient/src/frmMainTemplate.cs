/*
 * Main window of the configuration client: it holds the loaded configuration, hosts one editing
 * form at a time inside the config panel, and keeps the state used to follow a Windows service's
 * status. Each Open method first checks whether the wanted form is already hosted, and if so
 * focuses it instead. Otherwise it offers to save pending changes, builds the new form and passes
 * it to ShowForm. ShowForm turns the form into a borderless child, has CleanupForms close the
 * previous one, and records the new one in myCurrentMDIChild. SetServiceName clears the polling
 * and transition flags and restarts TimerService, so nothing from an earlier service name carries
 * over.
 */
using System;
using System.Management;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.ServiceProcess;
using System.Threading;
using System.Resources;
using telvizo.configuration;
using telvizo.configuration.client;

using Microsoft.Win32;

namespace telvizo.configuration.client
{
	/// <summary>
	/// Client main frm control class
	/// </summary>
	public partial class frmMainTemplate : System.Windows.Forms.Form
	{
		/// <summary>
		/// Configuration returned by GetConfiguration; OpenDebugView walks its services and rule
		/// sets to work out an entry's position.
		/// </summary>
		protected CConfiguration myConfiguration; //Configuration
		private const int ServiceStatusWaitSeconds = 30;
		/// <summary>
		/// Count compared against m_nServiceControlBlockedRecoveryPolls, which SetServiceName
		/// resets to 0 together with m_bServiceControlBlocked.
		/// </summary>
		private const int ServiceControlBlockedRecoveryPollsRequired = 3;
		/// <summary>
		/// The settle constants allow 20 attempts of 250 ms each, which is 5000 ms in total and
		/// matches this wait.
		/// </summary>
		private const int ServiceProcessKillWaitMs = 5000;
		private const int ServiceProcessKillSettleMs = 250;
		private const int ServiceProcessKillSettleAttempts = 20;
		/// <summary>
		/// Standard Win32 error codes matching these names: access denied (5), service does not
		/// exist (1060), service cannot accept the control (1061).
		/// </summary>
		private const int Win32ErrorAccessDenied = 5;
		private const int Win32ErrorServiceDoesNotExist = 1060;
		private const int Win32ErrorServiceCannotAcceptCtrl = 1061;
        /// <summary>
        /// Status circle images are static and so shared by every instance of this form;
        /// GetStatusCircleBitmap picks one by ServiceControllerStatus.
        /// </summary>
        private static System.Drawing.Bitmap _statusCircleGreen;
        private static System.Drawing.Bitmap _statusCircleRed;
        private static System.Drawing.Bitmap _statusCircleYellow;
        private static System.Drawing.Bitmap _statusCircleOrange;
		private System.Windows.Forms.ToolStripMenuItem mnuFile;
		private System.Windows.Forms.ToolStripMenuItem mnuQuit;
		public System.Windows.Forms.MenuStrip mnuMain;
		protected System.Windows.Forms.SplitContainer SplitMain;
		protected System.Windows.Forms.TreeView TVMain;
		private System.Windows.Forms.ImageList ILMenu;
		private System.Windows.Forms.ImageList ILToolbar;
		private System.Windows.Forms.ToolStripMenuItem mnuOptions;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem mnuTools;
		private System.Windows.Forms.ToolStripMenuItem mnuDebugLog;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparatorDebugMenu;
		private System.Windows.Forms.ToolStripMenuItem mnuSendSyslogTestMsg;
		private System.Windows.Forms.ToolStripMenuItem mnuNetworkDiscovery;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparatorServiceTools;
		private System.Windows.Forms.ToolStripMenuItem mnuOpenWindowsServices;
		private System.Windows.Forms.ToolStripMenuItem mnuKillService;
		private System.Windows.Forms.ToolStripMenuItem mnuHelp;
		private System.Windows.Forms.ToolStripMenuItem mnuHelpContent;
		private System.Windows.Forms.ToolStripMenuItem mnuHelpIndex;
		private System.Windows.Forms.ToolStripMenuItem mnuHelpSearch;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
		public System.Windows.Forms.StatusStrip stbMain;
		protected System.Windows.Forms.ToolStrip tbMain;
		private System.Windows.Forms.ToolStripButton btnSave;
		private System.Windows.Forms.ToolStripButton btnResetChanges;
		private System.Windows.Forms.ToolStripButton btnQuit;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton btnVerifyConfiguration;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripButton btnStart;
		private System.Windows.Forms.ToolStripButton btnStop;
		private System.Windows.Forms.ToolStripButton btnRestart;
		private System.Windows.Forms.ToolStrip tsConfig;
		private System.Windows.Forms.ToolStripLabel lblConfigName;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripButton tbConfigSave;
		private System.Windows.Forms.ToolStripButton tbConfigReset;
		private System.Windows.Forms.ToolStripButton tbConfigDefault;
		private System.Windows.Forms.ToolStripButton tbHelp;
		private System.Windows.Forms.GroupBox gbConfigPanel;
		private System.Windows.Forms.ImageList ILTreeView;
		private System.Windows.Forms.ToolStripButton tbComments;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
		private System.Windows.Forms.ContextMenuStrip ctxMenuServices;
		private System.Windows.Forms.ToolStripMenuItem tsmAddService;
		private System.Windows.Forms.ToolStripMenuItem tsmDeleteService;
		private System.Windows.Forms.ToolStripMenuItem tsmRenameService;
		private System.Windows.Forms.ToolStripMenuItem resetServiceToDefaultToolStripMenuItem;
		private System.Windows.Forms.ContextMenuStrip ctxMenuActions;
		private System.Windows.Forms.ToolStripMenuItem tsmAddAction;
		private System.Windows.Forms.ToolStripMenuItem tsmDeleteAction;
		private System.Windows.Forms.ToolStripMenuItem tsmRenameAction;
		private System.Windows.Forms.ToolStripMenuItem resetActionToDefaultToolStripMenuItem;
		private System.Windows.Forms.ContextMenuStrip ctxMenuRuleSets;
		private System.Windows.Forms.ToolStripMenuItem tsmAddRuleSet;
		private System.Windows.Forms.ToolStripMenuItem tsmDeleteRuleSet;
		private System.Windows.Forms.ToolStripMenuItem tsmRenameRuleSet;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
		private System.Windows.Forms.ToolStripMenuItem tsmAddRule;
		private System.Windows.Forms.ContextMenuStrip ctxMenuRule;
		private System.Windows.Forms.ToolStripMenuItem tsmDeleteRule;
		private System.Windows.Forms.ToolStripMenuItem tsmRenameRule;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparatorRuleMove;
		private System.Windows.Forms.ToolStripMenuItem tsmRuleMoveUp;
		private System.Windows.Forms.ToolStripMenuItem tsmRuleMoveDown;
		private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
		private System.Windows.Forms.ToolStripComboBox tbCbEnabled;
		private System.Windows.Forms.ToolStripLabel lblStatusEnabled;
		public System.Windows.Forms.ToolStripMenuItem mnuHelpOnlineSupport;
		public System.Windows.Forms.ToolStripMenuItem mnuHelpRequestSupport;
		public System.Windows.Forms.ToolStripMenuItem mnuHelpAbout;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
		/// <summary>
		/// Service polling timer; SetServiceName sets it back to a 1000 ms interval and enables it.
		/// </summary>
		private System.Windows.Forms.Timer TimerService;
		private System.Windows.Forms.ToolStripButton tbSettings;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem5;
		private System.Windows.Forms.ToolStripMenuItem cloneServiceToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem copyServiceToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem insertServiceToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem6;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem7;
		private System.Windows.Forms.ToolStripMenuItem copyActionToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem pasteActionToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem8;
		private System.Windows.Forms.ToolStripMenuItem cloneActionToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem9;
		private System.Windows.Forms.ToolStripMenuItem copyRuleSetToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem pasteRuleSetToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem cloneRuleSetToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem copyRuleToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem pasteRuleToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem10;
		private System.Windows.Forms.ToolStripMenuItem cloneRuleToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
		private System.Windows.Forms.ToolStripDropDownButton ttConfigureFor;
		private System.Windows.Forms.ToolStripMenuItem exportToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem registryfile32BitWindowsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem registryTextfile64BitWindowsToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem12;
		private System.Windows.Forms.ToolStripMenuItem registryBinaryfileToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem13;
		private System.Windows.Forms.ToolStripMenuItem telvizoConfigFormatToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem telvizoYamlFormatToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem11;
		private System.Windows.Forms.ToolStripMenuItem importConfigurationToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem ImportRegistryBinaryfileToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem14;
		private System.Windows.Forms.ToolStripMenuItem ImporttelvizoConfigFormatToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem ImporttelvizoYamlFormatToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem reloadConfigurationToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem resetToDefaultToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem15;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem16;
		private System.Windows.Forms.ToolStripMenuItem enableServiceToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem disableServiceToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparatorServiceMove;
		private System.Windows.Forms.ToolStripMenuItem tsmServiceMoveUp;
		private System.Windows.Forms.ToolStripMenuItem tsmServiceMoveDown;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem17;
		private System.Windows.Forms.ToolStripMenuItem enableActionToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem disableActionToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparatorActionMove;
		private System.Windows.Forms.ToolStripMenuItem tsmActionMoveUp;
		private System.Windows.Forms.ToolStripMenuItem tsmActionMoveDown;
		private System.Windows.Forms.ToolStripDropDownButton ttCopyFrom;
		private System.Windows.Forms.ToolStripMenuItem telvizoXMLFormatLegacyToolStripMenuItem;
		/// <summary>
		/// Shows a status circle image; SetServiceName puts the Paused image here as the
		/// placeholder while the status is unknown.
		/// </summary>
		private System.Windows.Forms.ToolStripStatusLabel lblStatusIndicator;
		private System.Windows.Forms.ToolStripStatusLabel lblStatus;
		private System.Windows.Forms.ToolStripStatusLabel lblLicenseStatus;
		private System.Windows.Forms.ToolStripMenuItem passiveSyslogReceiverToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem18;
		private System.Windows.Forms.ContextMenuStrip ctxMenuFilter;
		private System.Windows.Forms.ToolStripMenuItem ttmClearFilters;
		private System.Windows.Forms.ToolStripLabel lblTestmode;
		private System.Windows.Forms.ToolStripComboBox tbCbTestMode;
		private System.Windows.Forms.ToolStripButton btnConnect;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
		private System.Windows.Forms.ToolStripStatusLabel lblConnected;
		private System.Windows.Forms.ToolStripStatusLabel lblRemoteName;
		private System.Windows.Forms.ToolStripButton btnLocal;
		private System.Windows.Forms.ToolTip TTHelper;
		private System.Windows.Forms.ToolStripButton tbDebug;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparatorDebug;
		public System.Windows.Forms.ContextMenuStrip ctxInsert;
		private System.Windows.Forms.ToolStripMenuItem telvizoEventlogFormatToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem monilogFormatToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem eventReporterLegacyFormatToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem lblBasicFilters;
		private System.Windows.Forms.ToolStripMenuItem mnuGeneral;
		private System.Windows.Forms.ToolStripMenuItem mnuSource;
		private System.Windows.Forms.ToolStripMenuItem mnuMessage;
		private System.Windows.Forms.ToolStripMenuItem mnuMessageCompressed;
		private System.Windows.Forms.ToolStripMenuItem mnuTimeGenerated;
		private System.Windows.Forms.ToolStripMenuItem mnuTimeGeneratedLocaltime;
		private System.Windows.Forms.ToolStripMenuItem mnuTimeReported;
		private System.Windows.Forms.ToolStripMenuItem mnuTimeReportedLocaltime;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
		private System.Windows.Forms.ToolStripMenuItem mnuInformationUnitType;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
		private System.Windows.Forms.ToolStripMenuItem mnuCustomerID;
		private System.Windows.Forms.ToolStripMenuItem mnuSystemID;
		private System.Windows.Forms.ToolStripMenuItem specialVariablesToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem tABToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem carriageReturnLineFeedCRLFToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem carriageReturnCRToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem lineFeedLFToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem newUUIDToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem lblNetworkRelatedServices;
		private System.Windows.Forms.ToolStripMenuItem mnuSyslog;
		private System.Windows.Forms.ToolStripMenuItem mnuFacility;
		private System.Windows.Forms.ToolStripMenuItem mnuPriority;
		private System.Windows.Forms.ToolStripMenuItem mnuFacilityText;
		private System.Windows.Forms.ToolStripMenuItem mnuPriorityText;
		private System.Windows.Forms.ToolStripMenuItem mnuSyslogTag;
		private System.Windows.Forms.ToolStripMenuItem mnuSyslogVersion;
		private System.Windows.Forms.ToolStripMenuItem mnuSyslogAppname;
		private System.Windows.Forms.ToolStripMenuItem mnuSyslogProcID;
		private System.Windows.Forms.ToolStripMenuItem mnuSyslogMSGID;
		private System.Windows.Forms.ToolStripMenuItem mnuSyslogStructdata;
		private System.Windows.Forms.ToolStripMenuItem rAWSyslogMessageToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem mnuSNMPTraps;
		private System.Windows.Forms.ToolStripMenuItem mnuVersion;
		private System.Windows.Forms.ToolStripMenuItem mnuUptime;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem19;
		private System.Windows.Forms.ToolStripMenuItem mnuCommunity;
		private System.Windows.Forms.ToolStripMenuItem mnuEnterprise;
		private System.Windows.Forms.ToolStripMenuItem mnuGenericName;
		private System.Windows.Forms.ToolStripMenuItem snmpSpecificType;
		private System.Windows.Forms.ToolStripMenuItem snmpAgentIP;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem20;
		private System.Windows.Forms.ToolStripMenuItem snmpVariable1ToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem snmpVariable2ToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem snmpVariable3ToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem lblProbeServices;
		private System.Windows.Forms.ToolStripMenuItem mnuFTPProbe;
		private System.Windows.Forms.ToolStripMenuItem mnuFTPStatuscode;
		private System.Windows.Forms.ToolStripMenuItem mnuFTPResponse;
		private System.Windows.Forms.ToolStripMenuItem mnuHTTPProbe;
		private System.Windows.Forms.ToolStripMenuItem mnuHTTPStatuscode;
		private System.Windows.Forms.ToolStripMenuItem mnuHTTPResponse;
		private System.Windows.Forms.ToolStripMenuItem mnuIMAPProbe;
		private System.Windows.Forms.ToolStripMenuItem mnuIMAPStatuscode;
		private System.Windows.Forms.ToolStripMenuItem mnuIMAPResponse;
		private System.Windows.Forms.ToolStripMenuItem mnuNNTPProbe;
		private System.Windows.Forms.ToolStripMenuItem mnuNNTPStatuscode;
		private System.Windows.Forms.ToolStripMenuItem mnuNNTPResponse;
		private System.Windows.Forms.ToolStripMenuItem mnuPOP3Probe;
		private System.Windows.Forms.ToolStripMenuItem mnuPOP3Statuscode;
		private System.Windows.Forms.ToolStripMenuItem mnuPOP3Response;
		private System.Windows.Forms.ToolStripMenuItem mnuSMTPProbe;
		private System.Windows.Forms.ToolStripMenuItem mnuSMTPStatuscode;
		private System.Windows.Forms.ToolStripMenuItem mnuHELOResponse;
		private System.Windows.Forms.ToolStripMenuItem lblFileSystemMonServices;
		private System.Windows.Forms.ToolStripMenuItem mnuEventLogMonitor;
		private System.Windows.Forms.ToolStripMenuItem mnuEventID;
		private System.Windows.Forms.ToolStripMenuItem mnuEventType;
		private System.Windows.Forms.ToolStripMenuItem mnuEventSource;
		private System.Windows.Forms.ToolStripMenuItem mnuEventSeverity;
		private System.Windows.Forms.ToolStripMenuItem mnuEventCategory;
		private System.Windows.Forms.ToolStripMenuItem mnuEventCategoryname;
		private System.Windows.Forms.ToolStripMenuItem mnuEventRecordnumber;
		private System.Windows.Forms.ToolStripMenuItem mnuEventUser;
		private System.Windows.Forms.ToolStripMenuItem mnuEventLogMonitorV2;
		private System.Windows.Forms.ToolStripMenuItem mnuEventIDv2;
		private System.Windows.Forms.ToolStripMenuItem mnuEventChannel;
		private System.Windows.Forms.ToolStripMenuItem mnuEventSourceV2;
		private System.Windows.Forms.ToolStripMenuItem mnuEventRawSource;
		private System.Windows.Forms.ToolStripMenuItem mnuEventSeverityV2;
		private System.Windows.Forms.ToolStripMenuItem mnuEventSeverityIDV2;
		private System.Windows.Forms.ToolStripMenuItem mnuEventCategoryV2;
		private System.Windows.Forms.ToolStripMenuItem mnuEventCategorynameV2;
		private System.Windows.Forms.ToolStripMenuItem mnuEventLevel;
		private System.Windows.Forms.ToolStripMenuItem mnuEventKeyword;
		private System.Windows.Forms.ToolStripMenuItem mnuEventKeywordID;
		private System.Windows.Forms.ToolStripMenuItem mnuEventUserV2;
		private System.Windows.Forms.ToolStripMenuItem mnuFileMonitor;
		private System.Windows.Forms.ToolStripMenuItem genericFileNameToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem mnuGeneratedFilename;
		private System.Windows.Forms.ToolStripMenuItem mnuGeneratedFilenamewithoutPath;
		private System.Windows.Forms.ToolStripMenuItem currentSeparatorMatchToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem previousSeparatorMatchToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem mnuNTServiceMonitor;
		private System.Windows.Forms.ToolStripMenuItem mnuNTServiceDisplayName;
		private System.Windows.Forms.ToolStripMenuItem mnuNTServiceName;
		private System.Windows.Forms.ToolStripMenuItem mnuDiskSpaceMonitor;
		private System.Windows.Forms.ToolStripMenuItem diskspaceInUseMBToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem maxAvailableDiskspaceMBToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem mnuOtherServices;
		private System.Windows.Forms.ToolStripMenuItem mnuSerialPortMonitor;
		private System.Windows.Forms.ToolStripMenuItem mnuPortname;
		public System.Windows.Forms.ToolStripMenuItem replaceWithToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem tsmImportRuleSet;
		private System.Windows.Forms.ToolStripMenuItem tsmImportService;
		private System.Windows.Forms.ToolStripMenuItem mnuLocalHostname;
		private System.Windows.Forms.ToolStripMenuItem mnuSourceIPv4;
		private System.Windows.Forms.ToolStripMenuItem mnuSourceIPv6;
		private System.Windows.Forms.ToolStripMenuItem mnuSourceIPv6Dots;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator12;
		private System.Windows.Forms.Panel pnlLicenseInvalidBanner;
		private System.Windows.Forms.Label lblLicenseInvalidBanner;

        /// <summary>
        /// Returns the configuration held in myConfiguration; it is the same configuration that
        /// OpenDebugView numbers services and rule sets from.
        /// </summary>
        public CConfiguration GetConfiguration()
		{
			return(myConfiguration);
		}

		/// <summary>
		/// Setting the flag to false also refreshes the config toolbar for the current tree
		/// selection; setting it to true only stores the flag.
		/// </summary>
		public void SetOnInit(bool bNew)
		{
			m_bOnInit = bNew;
			if(bNew == false)
			{
				// SelectedNode is null when nothing is selected, and it is passed to
				// HandleConfigToolbar as it is.
				TreeNode myTreeNode = TVMain.SelectedNode;
				HandleConfigToolbar(myTreeNode);
			}
		}

		public bool GetOnInit()
		{
			return(m_bOnInit);
		}

		/// <summary>
		/// The Open methods read this flag before replacing the hosted form, so that pending edits
		/// can be offered for saving through CheckForConfigFormChanges.
		/// </summary>
		public void SetConfigChanged(bool bNew)
		{
			m_bConfigChanged = bNew;
		}

		public bool GetConfigChanged()
		{
			return(m_bConfigChanged);
		}

		/// <summary>
		/// Switching to another service name discards the cached controller and every wait, backoff
		/// and blocked flag. This keeps the state from the previous service out of the next poll,
		/// and the status reads Unknown until a poll replaces it.
		/// </summary>
		public void SetServiceName(string szNew)
		{
			m_szServiceName = szNew;
			// Dropped so that a controller bound to the old service name is not reused.
			myServiceController = null;
			m_bServiceStatusWarningLogged = false;
			m_nServicePollBackoffIndex = 0;
			m_bClientStopInProgress = false;
			m_bClientStartInProgress = false;
			m_bServiceStopWaitActive = false;
			m_bServiceStartWaitActive = false;
				m_bServiceControlBlocked = false;
				m_nServiceControlBlockedRecoveryPolls = 0;
				// With no previous status recorded, TryRefreshServiceEventViewerOnPauseTransition
				// returns at once, so the first poll after a rename never counts as a pause
				// transition.
				m_lastObservedServiceStatus = null;
			// Interval and backoff index are reset together, so polling restarts at one second.
			TimerService.Interval = 1000;
			TimerService.Enabled = true;
			lblStatus.Text = CLanguage.GetStringFromRessource("szServiceStatusUnknown","Service: Unknown",myResources);
			lblStatusIndicator.Image = GetStatusCircleBitmap(ServiceControllerStatus.Paused);
		}

		public string GetServiceName()
		{
			return(m_szServiceName);
		}

		public void SetServiceExe(string szNew)
		{
			m_szServiceExe = szNew;
		}

		public string GetServiceExe()
		{
			return(m_szServiceExe);
		}

		/// <summary>
		/// Closes the hosted form and empties the panel; afterwards myCurrentMDIChild is null, so
		/// CheckForOpenGenericForm returns false until ShowForm hosts another form.
		/// </summary>
		public void CleanupForms()
		{
			if(myCurrentMDIChild != null)
			{
				// A category node disables the panel, and Mono does not close a form inside a
				// disabled panel: it is enabled for the close and then set back.
				bool bPanelEnabled = gbConfigPanel.Enabled;
				gbConfigPanel.Enabled = true;
				myCurrentMDIChild.Close();
				gbConfigPanel.Enabled = bPanelEnabled;
				myCurrentMDIChild = null;
			}
			// Runs even when no form is tracked, so any other controls left in the panel are
			// removed as well.
			gbConfigPanel.Controls.Clear();
		}

        /// <summary>
        /// Turns a normal top-level form into a borderless child that fills the config panel.
        /// </summary>
        public void ShowForm(System.Windows.Forms.Form sender) 
		{
			sender.ControlBox = false;
			sender.FormBorderStyle = FormBorderStyle.None;
			sender.ShowInTaskbar = false;
			// WinForms rejects adding a top-level form to a Controls collection, so TopLevel must
			// be false before the Add below.
			sender.TopLevel = false;
			sender.Visible = true;
			sender.Dock = DockStyle.Fill;
			// The previous form is closed and removed before the new one is added, so the panel
			// holds a single hosted form and myCurrentMDIChild always refers to it.
			CleanupForms();
			gbConfigPanel.Controls.Add(sender);
			myCurrentMDIChild = sender;
        }

		/// <summary>
		/// CheckForOpenConfigForm is asked with a null form type here. If it reports a match, the
		/// existing form gets focus and no new filter form is built.
		/// </summary>
		public void OpenFilterForm(CConfigRule myConfigRule)
		{
			if(!CheckForOpenConfigForm(myConfigRule,null))
			{
				if(m_bConfigChanged)
				{
					// Only an OK answer saves, by calling the toolbar save handler with null
					// arguments; any other answer goes on and replaces the form without saving.
					if(CheckForConfigFormChanges()==DialogResult.OK)
						tbConfigSave_Click(null,null);
				}
				frmFilters myFilter = new frmFilters();
				myFilter.SetConfigRule(myConfigRule);
				SetToolBarSaved(false);
				// Processes queued window messages, such as the repaint after the save prompt,
				// before the new form is hosted.
				System.Windows.Forms.Application.DoEvents();
				ShowForm(myFilter);
			}
			else myCurrentMDIChild.Focus();
		}

		/// <summary>
		/// Opens a debug window owned by this form. When the hosted form is a frmConfig for a
		/// service or an action, it also receives the registry path and title of that entry.
		/// </summary>
		public void OpenDebugView()
		{
			frmToolsDebugView myDebugView =new frmToolsDebugView();
            CMisc.SetFormStartPosition(myDebugView, this);
			if(myCurrentMDIChild!=null)
			{
				// The full runtime type name is compared as a string, so only an exact frmConfig
				// matches and a class derived from it does not.
				string szFormType = myCurrentMDIChild.GetType().UnderlyingSystemType.ToString();
				if(szFormType == "telvizo.configuration.client.frmConfig")
				{
					frmConfig myFrmConfig = (frmConfig)myCurrentMDIChild;
					CConfigEntry myConfigEntry = myFrmConfig.GetConfigEntry();
					// The path starts at the configured registry root and base key; entries that
					// are neither a service nor an action keep this base path and an empty title.
					string szRegPath = Globals.szRegRootKey + "\\" + Globals.szRegBaseKey+"\\";
					string szHelperTitle = "";
					if(myConfigEntry.GetConfigClass().GetConfigType()==ConfigType.Service)
					{
						// n ends as the 1-based position of the entry. For example, the third
						// service gives n = 3 and the path ends in Services\IS3. If the entry is
						// not in the list, n ends as the number of services.
						int n=0;
						foreach(CConfigEntry myConfigEntryService in myConfiguration.GetConfigsServices())
						{
							n++;
							// Casting both sides to Object makes this a reference comparison, so
							// an overloaded == or Equals on the entry types plays no part.
							if((Object)myConfigEntryService == (Object)myConfigEntry)
								break;
						}
						szRegPath = szRegPath + "Services\\IS" + n.ToString();
						szHelperTitle = "Service: " + myConfigEntry.GetDisplayName();
					}

					else if(myConfigEntry.GetConfigClass().GetConfigType()==ConfigType.Action)
					{
						int n=0;
						int m=0;
						int l=0;
						szRegPath = szRegPath + "RuleSets";
						// An action's parent is its rule, and the rule's parent is its rule set;
						// both casts depend on that nesting.
						CConfigRule myConfigRule = (CConfigRule)myConfigEntry.GetConfigParent();
						foreach(CConfigEntry myConfigEntryAction in myConfigRule.GetActions())
						{
							l++;
							if((Object)myConfigEntryAction == (Object)myConfigEntry)
								break;
						}
						CConfigRuleSet myConfigRuleSet = (CConfigRuleSet)myConfigRule.GetConfigParent();
						foreach(CConfigRule myConfigRule2 in myConfigRuleSet.GetRules())
						{
							m++;
							if((Object)myConfigRule2 == (Object)myConfigRule)
								break;
						}
						foreach(CConfigRuleSet myConfigRuleSet2 in myConfiguration.GetConfigsRuleSets())
						{
							n++;
							if((Object)myConfigRuleSet2 == (Object)myConfigRuleSet)
								break;
						}
						// Each index is 1-based: l within the rule's actions, m within the rule
						// set's rules, n within the configuration's rule sets. For example, the
						// second action of the first rule in the second rule set gives
						// RuleSets\RS2\R1\A2.
						szRegPath = szRegPath + "\\RS" + n.ToString() + "\\R" + m.ToString() + "\\A" + l.ToString();
						szHelperTitle = "RuleSet: " + myConfigRuleSet.GetDisplayName() + " > Rule: " + myConfigRule.GetDisplayName() + " > Action: " + myConfigEntry.GetDisplayName();
					}
					ConfigObjectHelper myConfigHelperObj = new ConfigObjectHelper(szHelperTitle,szRegPath,myConfigEntry);
					myDebugView.oInitConfigHelper = myConfigHelperObj;
				}
			}
			myDebugView.Show(this);
		}

		/// <summary>
		/// The case is chosen by the runtime type name of tbComments.Tag, not of myCommentObj, and
		/// the argument is cast to that type. Any exception in here, a failed cast included, goes
		/// to CMisc.HandleException instead of escaping to the caller.
		/// </summary>
		public void OpenCommentsForm(object myCommentObj)
		{
			try
			{
				bool bFormAlreadyOpen = false;
				switch(tbComments.Tag.GetType().UnderlyingSystemType.ToString())
				{
					case "telvizo.configuration.client.CConfigEntry":
						// When a form of any type is open for this entry, pending changes are
						// offered for saving and a comment form is then built in its place. Only
						// an already open comment form for the entry sets bFormAlreadyOpen.
						if(CheckForOpenConfigForm((CConfigEntry)myCommentObj,null))
						{
							if(m_bConfigChanged)
							{
								if(CheckForConfigFormChanges()==DialogResult.OK)
									tbConfigSave_Click(null,null);
							}
						}
						else if(CheckForOpenConfigForm((CConfigEntry)myCommentObj,"telvizo.configuration.client.frmComment")) bFormAlreadyOpen=true;
						break;
					case "telvizo.configuration.client.CConfigRuleSet":
						if(CheckForOpenConfigForm((CConfigRuleSet)myCommentObj,"telvizo.configuration.client.frmComment")) bFormAlreadyOpen=true;
						// The panel is shown and enabled again before hosting, for the same reason
						// as in OpenEventsForm: a category node may have hidden or disabled it.
						gbConfigPanel.Enabled=true;
						gbConfigPanel.Visible=true;
						break;
					case "telvizo.configuration.client.CConfigRule":
						if(CheckForOpenConfigForm((CConfigRule)myCommentObj,"telvizo.configuration.client.frmComment")) bFormAlreadyOpen=true;
						gbConfigPanel.Enabled=true;
						gbConfigPanel.Visible=true;
						break;
				}

				// A Tag type matching no case leaves bFormAlreadyOpen false, so a new comment form
				// is built for the object.
				if(!bFormAlreadyOpen)
				{
					frmComment frmComment = new frmComment();
					frmComment.SetCommentObject(myCommentObj);
					frmComment.InitFormControls();
					ShowForm(frmComment);
				}
				else myCurrentMDIChild.Focus();
			}
			catch(Exception myException)
			{
				CMisc.HandleException("tbComments_Click LeftClick frmMain",myException);
			}
		}

		/// <summary>
		/// The check uses the form type alone, so one event viewer serves every tree node. Its
		/// Application log is filtered to the registered service name as event source.
		/// </summary>
		public void OpenEventsForm()
		{
			if(!CheckForOpenGenericForm("telvizo.configuration.client.frmEventViewer"))
			{
				if(m_bConfigChanged)
				{
					if(CheckForConfigFormChanges()==DialogResult.OK)
						tbConfigSave_Click(null,null);
				}
				SetToolBarSaved(false);
				frmEventViewer myEventViewer = new frmEventViewer();
				myEventViewer.myParentForm = this;
				myEventViewer.szEventLogType = "Application";
				myEventViewer.szEventSourceFilter = Globals.szRegServiceName;
				System.Windows.Forms.Application.DoEvents();
				// Events are loaded only after the viewer is hosted in the shown panel (a category
				// node may have hidden it), so it has a parent and a window handle while filling
				// its list.
				gbConfigPanel.Enabled=true;
				gbConfigPanel.Visible=true;
				ShowForm(myEventViewer);
				myEventViewer.PopuplateEvents();
			}
			else myCurrentMDIChild.Focus();
		}

		private void TryRefreshServiceEventViewer()
		{
			// Only refresh the service history view when it is already open and loaded.
			frmEventViewer eventViewer = myCurrentMDIChild as frmEventViewer;
			// The as-cast yields null for any other hosted form, and the loaded flag keeps new
			// events from being prepended before the first fill has run.
			if (eventViewer != null && !eventViewer.IsDisposed
				&& eventViewer.IsHandleCreated && eventViewer.bFormLoaded)
				eventViewer.PrependNewServiceEvents();
		}

		/// <summary>
		/// The status must be compared before m_lastObservedServiceStatus is updated, because this
		/// method only reads it.
		/// </summary>
		private void TryRefreshServiceEventViewerOnPauseTransition(ServiceControllerStatus scmStatus)
		{
			// Refresh when pause-state boundaries are crossed (entering or leaving paused).
			if (!m_lastObservedServiceStatus.HasValue)
				return;

			ServiceControllerStatus previousStatus = m_lastObservedServiceStatus.Value;
			// Example: Running then Paused sets enteredPaused; Paused then Running sets
			// leftPaused; Paused then Stopped sets neither, so no refresh happens.
			bool enteredPaused = scmStatus == ServiceControllerStatus.Paused
				&& previousStatus != ServiceControllerStatus.Paused;
			bool leftPaused = scmStatus == ServiceControllerStatus.Running
				&& previousStatus == ServiceControllerStatus.Paused;

			if (enteredPaused || leftPaused)
				TryRefreshServiceEventViewer();
		}

		/// <summary>
		/// Keep this order: the form is hosted first, then its controls are initialised and filled,
		/// and the loaded flag is set last, once filling is done.
		/// </summary>
		public void OpenConfigurationForm(CConfigEntry myConfigEntry)
		{				
			if(!CheckForOpenConfigForm(myConfigEntry,"telvizo.configuration.client.frmConfig"))
			{
				if(m_bConfigChanged)
				{
					if(CheckForConfigFormChanges()==DialogResult.OK)
						tbConfigSave_Click(null,null);
				}
				frmConfig myConfigureForm = new frmConfig();
				myConfigureForm.SetConfigEntry(myConfigEntry);
				myConfigureForm.SetConfigClass(myConfigEntry.GetConfigClass());
				SetToolBarSaved(false);
				System.Windows.Forms.Application.DoEvents();
				ShowForm(myConfigureForm);
				myConfigureForm.InitFormControls();
				myConfigureForm.FillConfigurationValues(null,null);
				myConfigureForm.SetConfigLoaded(true);
			}
			else myCurrentMDIChild.Focus();
		}

		/// <summary>
		/// Matches the fully qualified type name of the hosted form and returns false when no form
		/// is hosted.
		/// </summary>
		public bool CheckForOpenGenericForm(string szFormType)
		{
			if(myCurrentMDIChild!=null)
			{
				if(szFormType==myCurrentMDIChild.GetType().UnderlyingSystemType.ToString()) return(true);
				else return(false);
			}
			else return(false);
		}
	}
}
