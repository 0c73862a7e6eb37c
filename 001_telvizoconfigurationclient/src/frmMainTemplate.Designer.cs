using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using telvizo.configuration.client.Properties;
namespace telvizo.configuration.client
{
    public partial class frmMainTemplate : System.Windows.Forms.Form
    {
        
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMainTemplate));
            this.stbMain = new System.Windows.Forms.StatusStrip();
            this.lblStatusIndicator = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblLicenseStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblConnected = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblRemoteName = new System.Windows.Forms.ToolStripStatusLabel();
            this.mnuMain = new System.Windows.Forms.MenuStrip();
            this.mnuFile = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuOptions = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.reloadConfigurationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.resetToDefaultToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem11 = new System.Windows.Forms.ToolStripSeparator();
            this.exportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.registryfile32BitWindowsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.registryTextfile64BitWindowsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem12 = new System.Windows.Forms.ToolStripSeparator();
            this.registryBinaryfileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem13 = new System.Windows.Forms.ToolStripSeparator();
            this.telvizoConfigFormatToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.telvizoYamlFormatToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importConfigurationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ImportRegistryBinaryfileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem14 = new System.Windows.Forms.ToolStripSeparator();
            this.ImporttelvizoConfigFormatToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ImporttelvizoYamlFormatToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.telvizoXMLFormatLegacyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem15 = new System.Windows.Forms.ToolStripSeparator();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuQuit = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuTools = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDebugLog = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparatorDebugMenu = new System.Windows.Forms.ToolStripSeparator();
            this.mnuSendSyslogTestMsg = new System.Windows.Forms.ToolStripMenuItem();
            this.passiveSyslogReceiverToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem18 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuNetworkDiscovery = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparatorServiceTools = new System.Windows.Forms.ToolStripSeparator();
            this.mnuOpenWindowsServices = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuKillService = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuHelpContent = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuHelpIndex = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuHelpSearch = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuHelpOnlineSupport = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuHelpRequestSupport = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuHelpAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.SplitMain = new System.Windows.Forms.SplitContainer();
            this.TVMain = new System.Windows.Forms.TreeView();
            this.ILTreeView = new System.Windows.Forms.ImageList(this.components);
            this.gbConfigPanel = new System.Windows.Forms.GroupBox();
            this.tsConfig = new System.Windows.Forms.ToolStrip();
            this.lblConfigName = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.lblStatusEnabled = new System.Windows.Forms.ToolStripLabel();
            this.tbCbEnabled = new System.Windows.Forms.ToolStripComboBox();
            this.tbComments = new System.Windows.Forms.ToolStripButton();
            this.tbSettings = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.tbConfigSave = new System.Windows.Forms.ToolStripButton();
            this.tbConfigReset = new System.Windows.Forms.ToolStripButton();
            this.tbConfigDefault = new System.Windows.Forms.ToolStripButton();
            this.tbHelp = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.ttConfigureFor = new System.Windows.Forms.ToolStripDropDownButton();
            this.ttCopyFrom = new System.Windows.Forms.ToolStripDropDownButton();
            this.lblTestmode = new System.Windows.Forms.ToolStripLabel();
            this.tbCbTestMode = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripSeparatorDebug = new System.Windows.Forms.ToolStripSeparator();
            this.ILMenu = new System.Windows.Forms.ImageList(this.components);
            this.ILToolbar = new System.Windows.Forms.ImageList(this.components);
            this.tbMain = new System.Windows.Forms.ToolStrip();
            this.btnSave = new System.Windows.Forms.ToolStripButton();
            this.btnResetChanges = new System.Windows.Forms.ToolStripButton();
            this.btnQuit = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnVerifyConfiguration = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.btnConnect = new System.Windows.Forms.ToolStripButton();
            this.btnLocal = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.btnStart = new System.Windows.Forms.ToolStripButton();
            this.btnStop = new System.Windows.Forms.ToolStripButton();
            this.btnRestart = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.tbDebug = new System.Windows.Forms.ToolStripButton();
            this.ctxMenuServices = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmAddService = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmImportService = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
            this.copyServiceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.insertServiceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmDeleteService = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmRenameService = new System.Windows.Forms.ToolStripMenuItem();
            this.resetServiceToDefaultToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem16 = new System.Windows.Forms.ToolStripSeparator();
            this.enableServiceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.disableServiceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparatorServiceMove = new System.Windows.Forms.ToolStripSeparator();
            this.tsmServiceMoveUp = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmServiceMoveDown = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.cloneServiceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxMenuActions = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmAddAction = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripSeparator();
            this.copyActionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteActionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmDeleteAction = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmRenameAction = new System.Windows.Forms.ToolStripMenuItem();
            this.resetActionToDefaultToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem17 = new System.Windows.Forms.ToolStripSeparator();
            this.enableActionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.disableActionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparatorActionMove = new System.Windows.Forms.ToolStripSeparator();
            this.tsmActionMoveUp = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmActionMoveDown = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripSeparator();
            this.cloneActionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxMenuRuleSets = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmAddRuleSet = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmImportRuleSet = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmAddRule = new System.Windows.Forms.ToolStripMenuItem();
            this.copyRuleSetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteRuleSetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmDeleteRuleSet = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmRenameRuleSet = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.cloneRuleSetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxMenuRule = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.copyRuleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteRuleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmDeleteRule = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmRenameRule = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparatorRuleMove = new System.Windows.Forms.ToolStripSeparator();
            this.tsmRuleMoveUp = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmRuleMoveDown = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem10 = new System.Windows.Forms.ToolStripSeparator();
            this.cloneRuleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pnlLicenseInvalidBanner = new System.Windows.Forms.Panel();
            this.lblLicenseInvalidBanner = new System.Windows.Forms.Label();
            this.TimerService = new System.Windows.Forms.Timer(this.components);
            this.ctxMenuFilter = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ttmClearFilters = new System.Windows.Forms.ToolStripMenuItem();
            this.TTHelper = new System.Windows.Forms.ToolTip(this.components);
            this.ctxInsert = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.replaceWithToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.telvizoEventlogFormatToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.monilogFormatToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.eventReporterLegacyFormatToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lblBasicFilters = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuGeneral = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSource = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSourceIPv4 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSourceIPv6 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSourceIPv6Dots = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuMessage = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuMessageCompressed = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuTimeGenerated = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuTimeGeneratedLocaltime = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuTimeReported = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuTimeReportedLocaltime = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuInformationUnitType = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuLocalHostname = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuCustomerID = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSystemID = new System.Windows.Forms.ToolStripMenuItem();
            this.specialVariablesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tABToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.carriageReturnLineFeedCRLFToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.carriageReturnCRToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lineFeedLFToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newUUIDToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lblNetworkRelatedServices = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSyslog = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFacility = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuPriority = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFacilityText = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuPriorityText = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSyslogTag = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSyslogVersion = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSyslogAppname = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSyslogProcID = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSyslogMSGID = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSyslogStructdata = new System.Windows.Forms.ToolStripMenuItem();
            this.rAWSyslogMessageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSNMPTraps = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuVersion = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuUptime = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem19 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuCommunity = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEnterprise = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuGenericName = new System.Windows.Forms.ToolStripMenuItem();
            this.snmpSpecificType = new System.Windows.Forms.ToolStripMenuItem();
            this.snmpAgentIP = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem20 = new System.Windows.Forms.ToolStripMenuItem();
            this.snmpVariable1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.snmpVariable2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.snmpVariable3ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lblProbeServices = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFTPProbe = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFTPStatuscode = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFTPResponse = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuHTTPProbe = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuHTTPStatuscode = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuHTTPResponse = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuIMAPProbe = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuIMAPStatuscode = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuIMAPResponse = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuNNTPProbe = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuNNTPStatuscode = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuNNTPResponse = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuPOP3Probe = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuPOP3Statuscode = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuPOP3Response = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSMTPProbe = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSMTPStatuscode = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuHELOResponse = new System.Windows.Forms.ToolStripMenuItem();
            this.lblFileSystemMonServices = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEventLogMonitor = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEventID = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEventType = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEventSource = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEventSeverity = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEventCategory = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEventCategoryname = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEventRecordnumber = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEventUser = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEventLogMonitorV2 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEventIDv2 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEventChannel = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEventSourceV2 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEventRawSource = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEventSeverityV2 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEventSeverityIDV2 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEventCategoryV2 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEventCategorynameV2 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEventLevel = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEventKeyword = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEventKeywordID = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEventUserV2 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFileMonitor = new System.Windows.Forms.ToolStripMenuItem();
            this.genericFileNameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuGeneratedFilename = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuGeneratedFilenamewithoutPath = new System.Windows.Forms.ToolStripMenuItem();
            this.currentSeparatorMatchToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.previousSeparatorMatchToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuNTServiceMonitor = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuNTServiceDisplayName = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuNTServiceName = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDiskSpaceMonitor = new System.Windows.Forms.ToolStripMenuItem();
            this.diskspaceInUseMBToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.maxAvailableDiskspaceMBToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuOtherServices = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSerialPortMonitor = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuPortname = new System.Windows.Forms.ToolStripMenuItem();
            this.stbMain.SuspendLayout();
            this.mnuMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SplitMain)).BeginInit();
            this.SplitMain.Panel1.SuspendLayout();
            this.SplitMain.Panel2.SuspendLayout();
            this.SplitMain.SuspendLayout();
            this.tsConfig.SuspendLayout();
            this.tbMain.SuspendLayout();
            this.ctxMenuServices.SuspendLayout();
            this.ctxMenuActions.SuspendLayout();
            this.ctxMenuRuleSets.SuspendLayout();
            this.ctxMenuRule.SuspendLayout();
            this.ctxMenuFilter.SuspendLayout();
            this.ctxInsert.SuspendLayout();
            this.pnlLicenseInvalidBanner.SuspendLayout();
            this.SuspendLayout();
            // 
            // stbMain
            // 
            this.stbMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblStatusIndicator,
            this.lblStatus,
            this.lblLicenseStatus,
            this.lblConnected,
            this.lblRemoteName});
            resources.ApplyResources(this.stbMain, "stbMain");
            this.stbMain.Name = "stbMain";
            // 
            // lblStatusIndicator
            // 
            this.lblStatusIndicator.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.lblStatusIndicator.Name = "lblStatusIndicator";
            this.lblStatusIndicator.Size = new System.Drawing.Size(16, ServiceProcessKillSettleAttempts);
            this.lblStatusIndicator.ToolTipText = "Service status indicator";
            // 
            // lblStatus
            // 
            this.lblStatus.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((((System.Windows.Forms.ToolStripStatusLabelBorderSides.Left | System.Windows.Forms.ToolStripStatusLabelBorderSides.Top) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom)));
            this.lblStatus.BorderStyle = System.Windows.Forms.Border3DStyle.RaisedOuter;
            this.lblStatus.Name = "lblStatus";
            resources.ApplyResources(this.lblStatus, "lblStatus");
            // 
            // lblLicenseStatus
            // 
            this.lblLicenseStatus.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((((System.Windows.Forms.ToolStripStatusLabelBorderSides.Left | System.Windows.Forms.ToolStripStatusLabelBorderSides.Top) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom)));
            this.lblLicenseStatus.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenOuter;
            this.lblLicenseStatus.Name = "lblLicenseStatus";
            resources.ApplyResources(this.lblLicenseStatus, "lblLicenseStatus");
            // 
            // lblConnected
            // 
            this.lblConnected.Name = "lblConnected";
            resources.ApplyResources(this.lblConnected, "lblConnected");
            this.lblConnected.Spring = true;
            // 
            // lblRemoteName
            // 
            this.lblRemoteName.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((((System.Windows.Forms.ToolStripStatusLabelBorderSides.Left | System.Windows.Forms.ToolStripStatusLabelBorderSides.Top) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom)));
            this.lblRemoteName.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenOuter;
            this.lblRemoteName.Name = "lblRemoteName";
            resources.ApplyResources(this.lblRemoteName, "lblRemoteName");
            // 
            // mnuMain
            // 
            this.mnuMain.GripStyle = System.Windows.Forms.ToolStripGripStyle.Visible;
            this.mnuMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFile,
            this.mnuTools,
            this.mnuHelp});
            resources.ApplyResources(this.mnuMain, "mnuMain");
            this.mnuMain.Name = "mnuMain";
            // 
            // mnuFile
            // 
            this.mnuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuOptions,
            this.toolStripMenuItem1,
            this.reloadConfigurationToolStripMenuItem,
            this.resetToDefaultToolStripMenuItem,
            this.toolStripMenuItem11,
            this.exportToolStripMenuItem,
            this.importConfigurationToolStripMenuItem,
            this.toolStripMenuItem15,
            this.saveToolStripMenuItem,
            this.mnuQuit});
            this.mnuFile.Name = "mnuFile";
            resources.ApplyResources(this.mnuFile, "mnuFile");
            // 
            // mnuOptions
            // 
            this.mnuOptions.Image = Resources.preferences;
            this.mnuOptions.Name = "mnuOptions";
            resources.ApplyResources(this.mnuOptions, "mnuOptions");
            this.mnuOptions.Click += new System.EventHandler(this.mnuOptions_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // reloadConfigurationToolStripMenuItem
            // 
            this.reloadConfigurationToolStripMenuItem.Image = Resources.refresh;
            this.reloadConfigurationToolStripMenuItem.Name = "reloadConfigurationToolStripMenuItem";
            resources.ApplyResources(this.reloadConfigurationToolStripMenuItem, "reloadConfigurationToolStripMenuItem");
            this.reloadConfigurationToolStripMenuItem.Click += new System.EventHandler(this.btnResetChanges_Click);
            // 
            // resetToDefaultToolStripMenuItem
            // 
            this.resetToDefaultToolStripMenuItem.Image = Resources.replace2;
            this.resetToDefaultToolStripMenuItem.Name = "resetToDefaultToolStripMenuItem";
            resources.ApplyResources(this.resetToDefaultToolStripMenuItem, "resetToDefaultToolStripMenuItem");
            this.resetToDefaultToolStripMenuItem.Click += new System.EventHandler(this.resetToDefaultToolStripMenuItem_Click);
            // 
            // toolStripMenuItem11
            // 
            this.toolStripMenuItem11.Name = "toolStripMenuItem11";
            resources.ApplyResources(this.toolStripMenuItem11, "toolStripMenuItem11");
            // 
            // exportToolStripMenuItem
            // 
            this.exportToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.registryfile32BitWindowsToolStripMenuItem,
            this.registryTextfile64BitWindowsToolStripMenuItem,
            this.toolStripMenuItem12,
            this.registryBinaryfileToolStripMenuItem,
            this.toolStripMenuItem13,
            this.telvizoConfigFormatToolStripMenuItem,
            this.telvizoYamlFormatToolStripMenuItem});
            this.exportToolStripMenuItem.Image = Resources.export1;
            this.exportToolStripMenuItem.Name = "exportToolStripMenuItem";
            resources.ApplyResources(this.exportToolStripMenuItem, "exportToolStripMenuItem");
            // 
            // registryfile32BitWindowsToolStripMenuItem
            // 
            this.registryfile32BitWindowsToolStripMenuItem.Name = "registryfile32BitWindowsToolStripMenuItem";
            resources.ApplyResources(this.registryfile32BitWindowsToolStripMenuItem, "registryfile32BitWindowsToolStripMenuItem");
            this.registryfile32BitWindowsToolStripMenuItem.Click += new System.EventHandler(this.registryfile32BitWindowsToolStripMenuItem_Click);
            // 
            // registryTextfile64BitWindowsToolStripMenuItem
            // 
            this.registryTextfile64BitWindowsToolStripMenuItem.Name = "registryTextfile64BitWindowsToolStripMenuItem";
            resources.ApplyResources(this.registryTextfile64BitWindowsToolStripMenuItem, "registryTextfile64BitWindowsToolStripMenuItem");
            this.registryTextfile64BitWindowsToolStripMenuItem.Click += new System.EventHandler(this.registryTextfile64BitWindowsToolStripMenuItem_Click);
            // 
            // toolStripMenuItem12
            // 
            this.toolStripMenuItem12.Name = "toolStripMenuItem12";
            resources.ApplyResources(this.toolStripMenuItem12, "toolStripMenuItem12");
            // 
            // registryBinaryfileToolStripMenuItem
            // 
            this.registryBinaryfileToolStripMenuItem.Name = "registryBinaryfileToolStripMenuItem";
            resources.ApplyResources(this.registryBinaryfileToolStripMenuItem, "registryBinaryfileToolStripMenuItem");
            this.registryBinaryfileToolStripMenuItem.Click += new System.EventHandler(this.registryBinaryfileToolStripMenuItem_Click);
            // 
            // toolStripMenuItem13
            // 
            this.toolStripMenuItem13.Name = "toolStripMenuItem13";
            resources.ApplyResources(this.toolStripMenuItem13, "toolStripMenuItem13");
            // 
            // telvizoConfigFormatToolStripMenuItem
            // 
            this.telvizoConfigFormatToolStripMenuItem.Name = "telvizoConfigFormatToolStripMenuItem";
            resources.ApplyResources(this.telvizoConfigFormatToolStripMenuItem, "telvizoConfigFormatToolStripMenuItem");
            this.telvizoConfigFormatToolStripMenuItem.Click += new System.EventHandler(this.telvizoConfigFormatToolStripMenuItem_Click);
            // 
            // telvizoYamlFormatToolStripMenuItem
            // 
            this.telvizoYamlFormatToolStripMenuItem.Name = "telvizoYamlFormatToolStripMenuItem";
            resources.ApplyResources(this.telvizoYamlFormatToolStripMenuItem, "telvizoYamlFormatToolStripMenuItem");
            this.telvizoYamlFormatToolStripMenuItem.Click += new System.EventHandler(this.telvizoYamlFormatToolStripMenuItem_Click);
            // 
            // importConfigurationToolStripMenuItem
            // 
            this.importConfigurationToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ImportRegistryBinaryfileToolStripMenuItem,
            this.toolStripMenuItem14,
            this.ImporttelvizoConfigFormatToolStripMenuItem,
            this.ImporttelvizoYamlFormatToolStripMenuItem,
            this.telvizoXMLFormatLegacyToolStripMenuItem});
            this.importConfigurationToolStripMenuItem.Image = Resources.import1;
            this.importConfigurationToolStripMenuItem.Name = "importConfigurationToolStripMenuItem";
            resources.ApplyResources(this.importConfigurationToolStripMenuItem, "importConfigurationToolStripMenuItem");
            // 
            // ImportRegistryBinaryfileToolStripMenuItem
            // 
            this.ImportRegistryBinaryfileToolStripMenuItem.Name = "ImportRegistryBinaryfileToolStripMenuItem";
            resources.ApplyResources(this.ImportRegistryBinaryfileToolStripMenuItem, "ImportRegistryBinaryfileToolStripMenuItem");
            this.ImportRegistryBinaryfileToolStripMenuItem.Click += new System.EventHandler(this.ImportRegistryBinaryfileToolStripMenuItem_Click);
            // 
            // toolStripMenuItem14
            // 
            this.toolStripMenuItem14.Name = "toolStripMenuItem14";
            resources.ApplyResources(this.toolStripMenuItem14, "toolStripMenuItem14");
            // 
            // ImporttelvizoConfigFormatToolStripMenuItem
            // 
            this.ImporttelvizoConfigFormatToolStripMenuItem.Name = "ImporttelvizoConfigFormatToolStripMenuItem";
            resources.ApplyResources(this.ImporttelvizoConfigFormatToolStripMenuItem, "ImporttelvizoConfigFormatToolStripMenuItem");
            this.ImporttelvizoConfigFormatToolStripMenuItem.Click += new System.EventHandler(this.ImporttelvizoConfigFormatToolStripMenuItem_Click);
            // 
            // ImporttelvizoYamlFormatToolStripMenuItem
            // 
            this.ImporttelvizoYamlFormatToolStripMenuItem.Name = "ImporttelvizoYamlFormatToolStripMenuItem";
            resources.ApplyResources(this.ImporttelvizoYamlFormatToolStripMenuItem, "ImporttelvizoYamlFormatToolStripMenuItem");
            this.ImporttelvizoYamlFormatToolStripMenuItem.Click += new System.EventHandler(this.ImporttelvizoYamlFormatToolStripMenuItem_Click);
            // 
            // telvizoXMLFormatLegacyToolStripMenuItem
            // 
            this.telvizoXMLFormatLegacyToolStripMenuItem.Name = "telvizoXMLFormatLegacyToolStripMenuItem";
            resources.ApplyResources(this.telvizoXMLFormatLegacyToolStripMenuItem, "telvizoXMLFormatLegacyToolStripMenuItem");
            this.telvizoXMLFormatLegacyToolStripMenuItem.Click += new System.EventHandler(this.telvizoXMLFormatLegacyToolStripMenuItem_Click);
            // 
            // toolStripMenuItem15
            // 
            this.toolStripMenuItem15.Name = "toolStripMenuItem15";
            resources.ApplyResources(this.toolStripMenuItem15, "toolStripMenuItem15");
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Image = Resources.disk_blue;
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            resources.ApplyResources(this.saveToolStripMenuItem, "saveToolStripMenuItem");
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // mnuQuit
            // 
            this.mnuQuit.Image = Resources.exit;
            this.mnuQuit.Name = "mnuQuit";
            resources.ApplyResources(this.mnuQuit, "mnuQuit");
            this.mnuQuit.Click += new System.EventHandler(this.mnuQuit_Click);
            // 
            // mnuTools
            // 
            this.mnuTools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuSendSyslogTestMsg,
            this.passiveSyslogReceiverToolStripMenuItem,
            this.toolStripSeparatorDebugMenu,
            this.mnuDebugLog,
            this.toolStripMenuItem18,
            this.mnuNetworkDiscovery,
            this.toolStripSeparatorServiceTools,
            this.mnuOpenWindowsServices,
            this.mnuKillService});
            this.mnuTools.Name = "mnuTools";
            resources.ApplyResources(this.mnuTools, "mnuTools");
            // 
            // mnuSendSyslogTestMsg
            // 
            this.mnuSendSyslogTestMsg.Name = "mnuSendSyslogTestMsg";
            resources.ApplyResources(this.mnuSendSyslogTestMsg, "mnuSendSyslogTestMsg");
            this.mnuSendSyslogTestMsg.Click += new System.EventHandler(this.mnuSendSyslogTestMsg_Click);
            // 
            // passiveSyslogReceiverToolStripMenuItem
            // 
            this.passiveSyslogReceiverToolStripMenuItem.Name = "passiveSyslogReceiverToolStripMenuItem";
            resources.ApplyResources(this.passiveSyslogReceiverToolStripMenuItem, "passiveSyslogReceiverToolStripMenuItem");
            this.passiveSyslogReceiverToolStripMenuItem.Click += new System.EventHandler(this.passiveSyslogReceiverToolStripMenuItem_Click);
            // 
            // toolStripSeparatorDebugMenu
            // 
            this.toolStripSeparatorDebugMenu.Name = "toolStripSeparatorDebugMenu";
            resources.ApplyResources(this.toolStripSeparatorDebugMenu, "toolStripSeparatorDebugMenu");
            // 
            // mnuDebugLog
            // 
            this.mnuDebugLog.Image = Resources.debug_view1;
            this.mnuDebugLog.Name = "mnuDebugLog";
            resources.ApplyResources(this.mnuDebugLog, "mnuDebugLog");
            this.mnuDebugLog.Click += new System.EventHandler(this.tbDebug_Click);
            // 
            // toolStripMenuItem18
            // 
            this.toolStripMenuItem18.Name = "toolStripMenuItem18";
            resources.ApplyResources(this.toolStripMenuItem18, "toolStripMenuItem18");
            // 
            // mnuNetworkDiscovery
            // 
            this.mnuNetworkDiscovery.Name = "mnuNetworkDiscovery";
            resources.ApplyResources(this.mnuNetworkDiscovery, "mnuNetworkDiscovery");
            this.mnuNetworkDiscovery.Click += new System.EventHandler(this.mnuNetworkDiscovery_Click);
            // 
            // toolStripSeparatorServiceTools
            // 
            this.toolStripSeparatorServiceTools.Name = "toolStripSeparatorServiceTools";
            resources.ApplyResources(this.toolStripSeparatorServiceTools, "toolStripSeparatorServiceTools");
            // 
            // mnuOpenWindowsServices
            // 
            this.mnuOpenWindowsServices.Name = "mnuOpenWindowsServices";
            resources.ApplyResources(this.mnuOpenWindowsServices, "mnuOpenWindowsServices");
            this.mnuOpenWindowsServices.Click += new System.EventHandler(this.mnuOpenWindowsServices_Click);
            // 
            // mnuKillService
            // 
            this.mnuKillService.Name = "mnuKillService";
            resources.ApplyResources(this.mnuKillService, "mnuKillService");
            this.mnuKillService.Click += new System.EventHandler(this.mnuKillService_Click);
            // 
            // mnuHelp
            // 
            this.mnuHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuHelpContent,
            this.mnuHelpIndex,
            this.mnuHelpSearch,
            this.toolStripMenuItem2,
            this.mnuHelpOnlineSupport,
            this.mnuHelpRequestSupport,
            this.toolStripMenuItem3,
            this.mnuHelpAbout});
            this.mnuHelp.Name = "mnuHelp";
            resources.ApplyResources(this.mnuHelp, "mnuHelp");
            // 
            // mnuHelpContent
            // 
            this.mnuHelpContent.Name = "mnuHelpContent";
            resources.ApplyResources(this.mnuHelpContent, "mnuHelpContent");
            this.mnuHelpContent.Click += new System.EventHandler(this.mnuHelpContent_Click);
            // 
            // mnuHelpIndex
            // 
            this.mnuHelpIndex.Name = "mnuHelpIndex";
            resources.ApplyResources(this.mnuHelpIndex, "mnuHelpIndex");
            this.mnuHelpIndex.Click += new System.EventHandler(this.mnuHelpIndex_Click);
            // 
            // mnuHelpSearch
            // 
            this.mnuHelpSearch.Name = "mnuHelpSearch";
            resources.ApplyResources(this.mnuHelpSearch, "mnuHelpSearch");
            this.mnuHelpSearch.Click += new System.EventHandler(this.mnuHelpSearch_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
            // 
            // mnuHelpOnlineSupport
            // 
            this.mnuHelpOnlineSupport.Name = "mnuHelpOnlineSupport";
            resources.ApplyResources(this.mnuHelpOnlineSupport, "mnuHelpOnlineSupport");
            // 
            // mnuHelpRequestSupport
            // 
            this.mnuHelpRequestSupport.Name = "mnuHelpRequestSupport";
            resources.ApplyResources(this.mnuHelpRequestSupport, "mnuHelpRequestSupport");
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            resources.ApplyResources(this.toolStripMenuItem3, "toolStripMenuItem3");
            // 
            // mnuHelpAbout
            // 
            this.mnuHelpAbout.Name = "mnuHelpAbout";
            resources.ApplyResources(this.mnuHelpAbout, "mnuHelpAbout");
            // 
            // SplitMain
            // 
            this.SplitMain.BackColor = System.Drawing.SystemColors.ControlLight;
            this.SplitMain.DataBindings.Add(new System.Windows.Forms.Binding("SplitterDistance", global::telvizo.configuration.client.Properties.Settings.Default, "SplitMain_splitterDistance", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            resources.ApplyResources(this.SplitMain, "SplitMain");
            this.SplitMain.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.SplitMain.Name = "SplitMain";
            // 
            // SplitMain.Panel1
            // 
            this.SplitMain.Panel1.Controls.Add(this.TVMain);
            // 
            // SplitMain.Panel2
            // 
            this.SplitMain.Panel2.BackColor = System.Drawing.SystemColors.Control;
            this.SplitMain.Panel2.Controls.Add(this.gbConfigPanel);
            this.SplitMain.Panel2.Controls.Add(this.tsConfig);
            this.SplitMain.SplitterDistance = global::telvizo.configuration.client.Properties.Settings.Default.SplitMain_splitterDistance;
            // 
            // TVMain
            // 
            this.TVMain.AllowDrop = true;
            resources.ApplyResources(this.TVMain, "TVMain");
            this.TVMain.HideSelection = false;
            this.TVMain.ImageList = this.ILTreeView;
            this.TVMain.LabelEdit = true;
            this.TVMain.Name = "TVMain";
            this.TVMain.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.TVMain_BeforeLabelEdit);
            this.TVMain.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.TVMain_AfterLabelEdit);
            this.TVMain.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.TVMain_AfterCollapse);
            this.TVMain.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.TVMain_AfterExpand);
            this.TVMain.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.TVMain_ItemDrag);
            this.TVMain.NodeMouseHover += new System.Windows.Forms.TreeNodeMouseHoverEventHandler(this.TVMain_NodeMouseHover);
            this.TVMain.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.TVMain_NodeMouseClick);
            this.TVMain.DragDrop += new System.Windows.Forms.DragEventHandler(this.TVMain_DragDrop);
            this.TVMain.DragEnter += new System.Windows.Forms.DragEventHandler(this.TVMain_DragEnter);
            this.TVMain.DragOver += new System.Windows.Forms.DragEventHandler(this.TVMain_DragOver);
            this.TVMain.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TVMain_KeyDown);
            this.TVMain.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TVMain_KeyPress);
            // 
            // ILTreeView
            // 
            this.ILTreeView.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ILTreeView.ImageStream")));
            this.ILTreeView.TransparentColor = System.Drawing.Color.Transparent;
            this.ILTreeView.Images.SetKeyName(0, "clients.png");
            this.ILTreeView.Images.SetKeyName(1, "earth.png");
            this.ILTreeView.Images.SetKeyName(2, "server_earth.png");
            this.ILTreeView.Images.SetKeyName(3, "server.png");
            this.ILTreeView.Images.SetKeyName(4, "server_error.png");
            this.ILTreeView.Images.SetKeyName(5, "server_forbidden.png");
            this.ILTreeView.Images.SetKeyName(6, "server_ok.png");
            this.ILTreeView.Images.SetKeyName(7, "line-chart.png");
            this.ILTreeView.Images.SetKeyName(8, "chart.png");
            this.ILTreeView.Images.SetKeyName(9, "preferences.png");
            this.ILTreeView.Images.SetKeyName(10, "cubes.png");
            this.ILTreeView.Images.SetKeyName(11, "gears.png");
            this.ILTreeView.Images.SetKeyName(12, "package_preferences.png");
            this.ILTreeView.Images.SetKeyName(13, "cube_blue.png");
            this.ILTreeView.Images.SetKeyName(14, "cubes_blue.png");
            this.ILTreeView.Images.SetKeyName(15, "gear.png");
            this.ILTreeView.Images.SetKeyName(16, "element_run.png");
            this.ILTreeView.Images.SetKeyName(17, "elements.png");
            this.ILTreeView.Images.SetKeyName(18, "funnel_preferences.png");
            this.ILTreeView.Images.SetKeyName(19, "text_rich.png");
            this.ILTreeView.Images.SetKeyName(ServiceProcessKillSettleAttempts, "gear_stop.png");
            this.ILTreeView.Images.SetKeyName(21, "element_stop.png");
            this.ILTreeView.Images.SetKeyName(22, "eventlog.gif");
            this.ILTreeView.Images.SetKeyName(23, "gear_warning.png");
            // 
            // gbConfigPanel
            // 
            resources.ApplyResources(this.gbConfigPanel, "gbConfigPanel");
            this.gbConfigPanel.Name = "gbConfigPanel";
            this.gbConfigPanel.TabStop = false;
            // 
            // tsConfig
            // 
            this.tsConfig.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblConfigName,
            this.toolStripSeparator5,
            this.lblStatusEnabled,
            this.tbCbEnabled,
            this.toolStripSeparator3,
            this.tbComments,
            this.tbSettings,
            this.toolStripSeparator4,
            this.tbConfigSave,
            this.tbConfigReset,
            this.tbConfigDefault,
            this.tbHelp,
            this.toolStripSeparator7,
            this.ttConfigureFor,
            this.ttCopyFrom,
            this.lblTestmode,
            this.tbCbTestMode,
            this.toolStripSeparatorDebug,
            this.tbDebug});
            resources.ApplyResources(this.tsConfig, "tsConfig");
            this.tsConfig.Name = "tsConfig";
            // 
            // lblConfigName
            // 
            this.lblConfigName.Name = "lblConfigName";
            resources.ApplyResources(this.lblConfigName, "lblConfigName");
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // lblStatusEnabled
            // 
            this.lblStatusEnabled.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.lblStatusEnabled.Image = Resources.check2;
            this.lblStatusEnabled.Name = "lblStatusEnabled";
            resources.ApplyResources(this.lblStatusEnabled, "lblStatusEnabled");
            // 
            // tbCbEnabled
            // 
            this.tbCbEnabled.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tbCbEnabled.DropDownWidth = 120;
            this.tbCbEnabled.Items.AddRange(new object[] {
            resources.GetString("tbCbEnabled.Items"),
            resources.GetString("tbCbEnabled.Items1")});
            this.tbCbEnabled.Name = "tbCbEnabled";
            resources.ApplyResources(this.tbCbEnabled, "tbCbEnabled");
            this.tbCbEnabled.DropDownClosed += new System.EventHandler(this.tbCbEnabled_DropDownClosed);
            // 
            // tbComments
            // 
            this.tbComments.Image = Resources.note_information;
            resources.ApplyResources(this.tbComments, "tbComments");
            this.tbComments.Name = "tbComments";
            this.tbComments.Click += new System.EventHandler(this.tbComments_Click);
            // 
            // tbSettings
            // 
            this.tbSettings.Image = Resources.preferences;
            resources.ApplyResources(this.tbSettings, "tbSettings");
            this.tbSettings.Name = "tbSettings";
            this.tbSettings.Click += new System.EventHandler(this.tbSettings_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // tbConfigSave
            // 
            this.tbConfigSave.Image = Resources.disk_blue;
            resources.ApplyResources(this.tbConfigSave, "tbConfigSave");
            this.tbConfigSave.Name = "tbConfigSave";
            this.tbConfigSave.Click += new System.EventHandler(this.tbConfigSave_Click);
            // 
            // tbConfigReset
            // 
            resources.ApplyResources(this.tbConfigReset, "tbConfigReset");
            this.tbConfigReset.Name = "tbConfigReset";
            this.tbConfigReset.Click += new System.EventHandler(this.tbConfigReset_Click);
            // 
            // tbConfigDefault
            // 
            this.tbConfigDefault.Image = Resources.replace2;
            resources.ApplyResources(this.tbConfigDefault, "tbConfigDefault");
            this.tbConfigDefault.Name = "tbConfigDefault";
            this.tbConfigDefault.Click += new System.EventHandler(this.tbConfigDefault_Click);
            // 
            // tbHelp
            // 
            this.tbHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tbHelp, "tbHelp");
            this.tbHelp.Name = "tbHelp";
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
            // 
            // ttConfigureFor
            // 
            resources.ApplyResources(this.ttConfigureFor, "ttConfigureFor");
            this.ttConfigureFor.Name = "ttConfigureFor";
            // 
            // ttCopyFrom
            // 
            this.ttCopyFrom.Image = Resources.copy;
            resources.ApplyResources(this.ttCopyFrom, "ttCopyFrom");
            this.ttCopyFrom.Name = "ttCopyFrom";
            // 
            // lblTestmode
            // 
            this.lblTestmode.Image = Resources.debug_ok;
            this.lblTestmode.Name = "lblTestmode";
            resources.ApplyResources(this.lblTestmode, "lblTestmode");
            // 
            // tbCbTestMode
            // 
            this.tbCbTestMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tbCbTestMode.DropDownWidth = 160;
            this.tbCbTestMode.Items.AddRange(new object[] {
            resources.GetString("tbCbTestMode.Items"),
            resources.GetString("tbCbTestMode.Items1")});
            this.tbCbTestMode.Name = "tbCbTestMode";
            resources.ApplyResources(this.tbCbTestMode, "tbCbTestMode");
            this.tbCbTestMode.DropDownClosed += new System.EventHandler(this.tbCbTestMode_DropDownClosed);
            // 
            // toolStripSeparatorDebug
            // 
            this.toolStripSeparatorDebug.Name = "toolStripSeparatorDebug";
            resources.ApplyResources(this.toolStripSeparatorDebug, "toolStripSeparatorDebug");
            // 
            // ILMenu
            // 
            this.ILMenu.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ILMenu.ImageStream")));
            this.ILMenu.TransparentColor = System.Drawing.Color.Transparent;
            this.ILMenu.Images.SetKeyName(0, "exit.png");
            this.ILMenu.Images.SetKeyName(1, "preferences.png");
            this.ILMenu.Images.SetKeyName(2, "navigate_down2.png");
            this.ILMenu.Images.SetKeyName(3, "help.png");
            this.ILMenu.Images.SetKeyName(4, "help2.png");
            // 
            // ILToolbar
            // 
            this.ILToolbar.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.ILToolbar, "ILToolbar");
            this.ILToolbar.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // tbMain
            // 
            this.tbMain.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.tbMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnSave,
            this.toolStripSeparator1,
            this.btnVerifyConfiguration,
            this.toolStripSeparator2,
            this.btnConnect,
            this.btnLocal,
            this.toolStripSeparator8,
            this.btnStart,
            this.btnStop,
            this.btnRestart,
            this.toolStripSeparator6,
            this.btnResetChanges,
            this.btnQuit});
            resources.ApplyResources(this.tbMain, "tbMain");
            this.tbMain.Name = "tbMain";
            this.tbMain.MouseMove += new System.Windows.Forms.MouseEventHandler(this.tbMain_MouseMove);
            // 
            // btnSave
            // 
            this.btnSave.Image = Resources.SaveOn;
            resources.ApplyResources(this.btnSave, "btnSave");
            this.btnSave.Name = "btnSave";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnResetChanges
            // 
            this.btnResetChanges.Image = Resources.recycle;
            resources.ApplyResources(this.btnResetChanges, "btnResetChanges");
            this.btnResetChanges.Name = "btnResetChanges";
            this.btnResetChanges.Click += new System.EventHandler(this.btnResetChanges_Click);
            // 
            // btnQuit
            // 
            this.btnQuit.Image = Resources.exit1;
            resources.ApplyResources(this.btnQuit, "btnQuit");
            this.btnQuit.Name = "btnQuit";
            this.btnQuit.Click += new System.EventHandler(this.mnuQuit_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // btnVerifyConfiguration
            // 
            this.btnVerifyConfiguration.Image = Resources.window_view;
            resources.ApplyResources(this.btnVerifyConfiguration, "btnVerifyConfiguration");
            this.btnVerifyConfiguration.Name = "btnVerifyConfiguration";
            this.btnVerifyConfiguration.Click += new System.EventHandler(this.btnVerifyConfiguration_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // btnConnect
            // 
            resources.ApplyResources(this.btnConnect, "btnConnect");
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
            // 
            // btnLocal
            // 
            resources.ApplyResources(this.btnLocal, "btnLocal");
            this.btnLocal.Name = "btnLocal";
            this.btnLocal.Click += new System.EventHandler(this.btnLocal_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            resources.ApplyResources(this.toolStripSeparator8, "toolStripSeparator8");
            // 
            // btnStart
            // 
            resources.ApplyResources(this.btnStart, "btnStart");
            this.btnStart.Image = Resources.media_play;
            this.btnStart.Name = "btnStart";
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            this.btnStart.MouseEnter += new System.EventHandler(this.ServiceToolbarButton_MouseEnter);
            this.btnStart.MouseLeave += new System.EventHandler(this.ServiceToolbarButton_MouseLeave);
            // 
            // btnStop
            // 
            resources.ApplyResources(this.btnStop, "btnStop");
            this.btnStop.Image = Resources.media_stop;
            this.btnStop.Name = "btnStop";
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            this.btnStop.MouseEnter += new System.EventHandler(this.ServiceToolbarButton_MouseEnter);
            this.btnStop.MouseLeave += new System.EventHandler(this.ServiceToolbarButton_MouseLeave);
            // 
            // btnRestart
            // 
            resources.ApplyResources(this.btnRestart, "btnRestart");
            this.btnRestart.Image = Resources.media_step_forward;
            this.btnRestart.Name = "btnRestart";
            this.btnRestart.Click += new System.EventHandler(this.btnRestart_Click);
            this.btnRestart.MouseEnter += new System.EventHandler(this.ServiceToolbarButton_MouseEnter);
            this.btnRestart.MouseLeave += new System.EventHandler(this.ServiceToolbarButton_MouseLeave);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
            // 
            // tbDebug
            // 
            this.tbDebug.Image = Resources.debug_view1;
            resources.ApplyResources(this.tbDebug, "tbDebug");
            this.tbDebug.Name = "tbDebug";
            this.tbDebug.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.tbDebug.Click += new System.EventHandler(this.tbDebug_Click);
            // 
            // ctxMenuServices
            // 
            this.ctxMenuServices.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmAddService,
            this.tsmImportService,
            this.toolStripMenuItem6,
            this.copyServiceToolStripMenuItem,
            this.insertServiceToolStripMenuItem,
            this.tsmDeleteService,
            this.tsmRenameService,
            this.resetServiceToDefaultToolStripMenuItem,
            this.toolStripMenuItem16,
            this.enableServiceToolStripMenuItem,
            this.disableServiceToolStripMenuItem,
            this.toolStripSeparatorServiceMove,
            this.tsmServiceMoveUp,
            this.tsmServiceMoveDown,
            this.toolStripMenuItem5,
            this.cloneServiceToolStripMenuItem});
            this.ctxMenuServices.Name = "ctxMenuServices";
            resources.ApplyResources(this.ctxMenuServices, "ctxMenuServices");
            // 
            // tsmAddService
            // 
            this.tsmAddService.Name = "tsmAddService";
            resources.ApplyResources(this.tsmAddService, "tsmAddService");
            this.tsmAddService.Click += new System.EventHandler(this.tsmAddService_Click);
            // 
            // tsmImportService
            // 
            this.tsmImportService.Name = "tsmImportService";
            resources.ApplyResources(this.tsmImportService, "tsmImportService");
            this.tsmImportService.Click += new System.EventHandler(this.tsmImportService_Click);
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            resources.ApplyResources(this.toolStripMenuItem6, "toolStripMenuItem6");
            // 
            // copyServiceToolStripMenuItem
            // 
            this.copyServiceToolStripMenuItem.Name = "copyServiceToolStripMenuItem";
            resources.ApplyResources(this.copyServiceToolStripMenuItem, "copyServiceToolStripMenuItem");
            this.copyServiceToolStripMenuItem.Click += new System.EventHandler(this.copyServiceToolStripMenuItem_Click);
            // 
            // insertServiceToolStripMenuItem
            // 
            this.insertServiceToolStripMenuItem.Name = "insertServiceToolStripMenuItem";
            resources.ApplyResources(this.insertServiceToolStripMenuItem, "insertServiceToolStripMenuItem");
            this.insertServiceToolStripMenuItem.Click += new System.EventHandler(this.insertServiceToolStripMenuItem_Click);
            // 
            // tsmDeleteService
            // 
            this.tsmDeleteService.Name = "tsmDeleteService";
            resources.ApplyResources(this.tsmDeleteService, "tsmDeleteService");
            this.tsmDeleteService.Click += new System.EventHandler(this.tsmDeleteService_Click);
            // 
            // tsmRenameService
            // 
            this.tsmRenameService.Name = "tsmRenameService";
            resources.ApplyResources(this.tsmRenameService, "tsmRenameService");
            this.tsmRenameService.Click += new System.EventHandler(this.tsmRenameService_Click);
            // 
            // resetServiceToDefaultToolStripMenuItem
            // 
            this.resetServiceToDefaultToolStripMenuItem.Name = "resetServiceToDefaultToolStripMenuItem";
            resources.ApplyResources(this.resetServiceToDefaultToolStripMenuItem, "resetServiceToDefaultToolStripMenuItem");
            this.resetServiceToDefaultToolStripMenuItem.Click += new System.EventHandler(this.resetServiceToDefaultToolStripMenuItem_Click);
            // 
            // toolStripMenuItem16
            // 
            this.toolStripMenuItem16.Name = "toolStripMenuItem16";
            resources.ApplyResources(this.toolStripMenuItem16, "toolStripMenuItem16");
            // 
            // enableServiceToolStripMenuItem
            // 
            this.enableServiceToolStripMenuItem.Name = "enableServiceToolStripMenuItem";
            resources.ApplyResources(this.enableServiceToolStripMenuItem, "enableServiceToolStripMenuItem");
            this.enableServiceToolStripMenuItem.Click += new System.EventHandler(this.enableServiceToolStripMenuItem_Click);
            // 
            // disableServiceToolStripMenuItem
            // 
            this.disableServiceToolStripMenuItem.Name = "disableServiceToolStripMenuItem";
            resources.ApplyResources(this.disableServiceToolStripMenuItem, "disableServiceToolStripMenuItem");
            this.disableServiceToolStripMenuItem.Click += new System.EventHandler(this.disableServiceToolStripMenuItem_Click);
            // 
            // toolStripSeparatorServiceMove
            // 
            this.toolStripSeparatorServiceMove.Name = "toolStripSeparatorServiceMove";
            resources.ApplyResources(this.toolStripSeparatorServiceMove, "toolStripSeparatorServiceMove");
            // 
            // tsmServiceMoveUp
            // 
            this.tsmServiceMoveUp.Name = "tsmServiceMoveUp";
            resources.ApplyResources(this.tsmServiceMoveUp, "tsmServiceMoveUp");
            this.tsmServiceMoveUp.Click += new System.EventHandler(this.btnUp_Click);
            // 
            // tsmServiceMoveDown
            // 
            this.tsmServiceMoveDown.Name = "tsmServiceMoveDown";
            resources.ApplyResources(this.tsmServiceMoveDown, "tsmServiceMoveDown");
            this.tsmServiceMoveDown.Click += new System.EventHandler(this.btnDown_Click);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            resources.ApplyResources(this.toolStripMenuItem5, "toolStripMenuItem5");
            // 
            // cloneServiceToolStripMenuItem
            // 
            this.cloneServiceToolStripMenuItem.Name = "cloneServiceToolStripMenuItem";
            resources.ApplyResources(this.cloneServiceToolStripMenuItem, "cloneServiceToolStripMenuItem");
            this.cloneServiceToolStripMenuItem.Click += new System.EventHandler(this.cloneServiceToolStripMenuItem_Click);
            // 
            // ctxMenuActions
            // 
            this.ctxMenuActions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmAddAction,
            this.toolStripMenuItem7,
            this.copyActionToolStripMenuItem,
            this.pasteActionToolStripMenuItem,
            this.tsmDeleteAction,
            this.tsmRenameAction,
            this.resetActionToDefaultToolStripMenuItem,
            this.toolStripMenuItem17,
            this.enableActionToolStripMenuItem,
            this.disableActionToolStripMenuItem,
            this.toolStripSeparatorActionMove,
            this.tsmActionMoveUp,
            this.tsmActionMoveDown,
            this.toolStripMenuItem8,
            this.cloneActionToolStripMenuItem});
            this.ctxMenuActions.Name = "ctxMenuActions";
            resources.ApplyResources(this.ctxMenuActions, "ctxMenuActions");
            // 
            // tsmAddAction
            // 
            this.tsmAddAction.Name = "tsmAddAction";
            resources.ApplyResources(this.tsmAddAction, "tsmAddAction");
            this.tsmAddAction.Click += new System.EventHandler(this.tsmAddAction_Click);
            // 
            // toolStripMenuItem7
            // 
            this.toolStripMenuItem7.Name = "toolStripMenuItem7";
            resources.ApplyResources(this.toolStripMenuItem7, "toolStripMenuItem7");
            // 
            // copyActionToolStripMenuItem
            // 
            this.copyActionToolStripMenuItem.Name = "copyActionToolStripMenuItem";
            resources.ApplyResources(this.copyActionToolStripMenuItem, "copyActionToolStripMenuItem");
            this.copyActionToolStripMenuItem.Click += new System.EventHandler(this.copyActionToolStripMenuItem_Click);
            // 
            // pasteActionToolStripMenuItem
            // 
            this.pasteActionToolStripMenuItem.Name = "pasteActionToolStripMenuItem";
            resources.ApplyResources(this.pasteActionToolStripMenuItem, "pasteActionToolStripMenuItem");
            this.pasteActionToolStripMenuItem.Click += new System.EventHandler(this.pasteActionToolStripMenuItem_Click);
            // 
            // tsmDeleteAction
            // 
            this.tsmDeleteAction.Name = "tsmDeleteAction";
            resources.ApplyResources(this.tsmDeleteAction, "tsmDeleteAction");
            this.tsmDeleteAction.Click += new System.EventHandler(this.tsmDeleteAction_Click);
            // 
            // tsmRenameAction
            // 
            this.tsmRenameAction.Name = "tsmRenameAction";
            resources.ApplyResources(this.tsmRenameAction, "tsmRenameAction");
            this.tsmRenameAction.Click += new System.EventHandler(this.tsmRenameAction_Click);
            // 
            // resetActionToDefaultToolStripMenuItem
            // 
            this.resetActionToDefaultToolStripMenuItem.Name = "resetActionToDefaultToolStripMenuItem";
            resources.ApplyResources(this.resetActionToDefaultToolStripMenuItem, "resetActionToDefaultToolStripMenuItem");
            this.resetActionToDefaultToolStripMenuItem.Click += new System.EventHandler(this.resetActionToDefaultToolStripMenuItem_Click);
            // 
            // toolStripMenuItem17
            // 
            this.toolStripMenuItem17.Name = "toolStripMenuItem17";
            resources.ApplyResources(this.toolStripMenuItem17, "toolStripMenuItem17");
            // 
            // enableActionToolStripMenuItem
            // 
            this.enableActionToolStripMenuItem.Name = "enableActionToolStripMenuItem";
            resources.ApplyResources(this.enableActionToolStripMenuItem, "enableActionToolStripMenuItem");
            this.enableActionToolStripMenuItem.Click += new System.EventHandler(this.enableActionToolStripMenuItem_Click);
            // 
            // disableActionToolStripMenuItem
            // 
            this.disableActionToolStripMenuItem.Name = "disableActionToolStripMenuItem";
            resources.ApplyResources(this.disableActionToolStripMenuItem, "disableActionToolStripMenuItem");
            this.disableActionToolStripMenuItem.Click += new System.EventHandler(this.disableActionToolStripMenuItem_Click);
            // 
            // toolStripSeparatorActionMove
            // 
            this.toolStripSeparatorActionMove.Name = "toolStripSeparatorActionMove";
            resources.ApplyResources(this.toolStripSeparatorActionMove, "toolStripSeparatorActionMove");
            // 
            // tsmActionMoveUp
            // 
            this.tsmActionMoveUp.Name = "tsmActionMoveUp";
            resources.ApplyResources(this.tsmActionMoveUp, "tsmActionMoveUp");
            this.tsmActionMoveUp.Click += new System.EventHandler(this.btnUp_Click);
            // 
            // tsmActionMoveDown
            // 
            this.tsmActionMoveDown.Name = "tsmActionMoveDown";
            resources.ApplyResources(this.tsmActionMoveDown, "tsmActionMoveDown");
            this.tsmActionMoveDown.Click += new System.EventHandler(this.btnDown_Click);
            // 
            // toolStripMenuItem8
            // 
            this.toolStripMenuItem8.Name = "toolStripMenuItem8";
            resources.ApplyResources(this.toolStripMenuItem8, "toolStripMenuItem8");
            // 
            // cloneActionToolStripMenuItem
            // 
            this.cloneActionToolStripMenuItem.Name = "cloneActionToolStripMenuItem";
            resources.ApplyResources(this.cloneActionToolStripMenuItem, "cloneActionToolStripMenuItem");
            this.cloneActionToolStripMenuItem.Click += new System.EventHandler(this.cloneActionToolStripMenuItem_Click);
            // 
            // ctxMenuRuleSets
            // 
            this.ctxMenuRuleSets.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmAddRuleSet,
            this.tsmImportRuleSet,
            this.toolStripMenuItem9,
            this.tsmAddRule,
            this.pasteRuleToolStripMenuItem,
            this.copyRuleSetToolStripMenuItem,
            this.pasteRuleSetToolStripMenuItem,
            this.tsmDeleteRuleSet,
            this.tsmRenameRuleSet,
            this.toolStripMenuItem4,
            this.cloneRuleSetToolStripMenuItem});
            this.ctxMenuRuleSets.Name = "ctxMenuRuleSets";
            resources.ApplyResources(this.ctxMenuRuleSets, "ctxMenuRuleSets");
            // 
            // tsmAddRuleSet
            // 
            this.tsmAddRuleSet.Name = "tsmAddRuleSet";
            resources.ApplyResources(this.tsmAddRuleSet, "tsmAddRuleSet");
            this.tsmAddRuleSet.Click += new System.EventHandler(this.tsmAddRuleSet_Click);
            // 
            // tsmImportRuleSet
            // 
            this.tsmImportRuleSet.Name = "tsmImportRuleSet";
            resources.ApplyResources(this.tsmImportRuleSet, "tsmImportRuleSet");
            this.tsmImportRuleSet.Click += new System.EventHandler(this.tsmImportRuleSet_Click);
            // 
            // toolStripMenuItem9
            // 
            this.toolStripMenuItem9.Name = "toolStripMenuItem9";
            resources.ApplyResources(this.toolStripMenuItem9, "toolStripMenuItem9");
            // 
            // tsmAddRule
            // 
            this.tsmAddRule.Name = "tsmAddRule";
            resources.ApplyResources(this.tsmAddRule, "tsmAddRule");
            this.tsmAddRule.Click += new System.EventHandler(this.tsmAddRule_Click);
            // 
            // copyRuleSetToolStripMenuItem
            // 
            this.copyRuleSetToolStripMenuItem.Name = "copyRuleSetToolStripMenuItem";
            resources.ApplyResources(this.copyRuleSetToolStripMenuItem, "copyRuleSetToolStripMenuItem");
            this.copyRuleSetToolStripMenuItem.Click += new System.EventHandler(this.copyRuleSetToolStripMenuItem_Click);
            // 
            // pasteRuleSetToolStripMenuItem
            // 
            this.pasteRuleSetToolStripMenuItem.Name = "pasteRuleSetToolStripMenuItem";
            resources.ApplyResources(this.pasteRuleSetToolStripMenuItem, "pasteRuleSetToolStripMenuItem");
            this.pasteRuleSetToolStripMenuItem.Click += new System.EventHandler(this.pasteRuleSetToolStripMenuItem_Click);
            // 
            // tsmDeleteRuleSet
            // 
            this.tsmDeleteRuleSet.Name = "tsmDeleteRuleSet";
            resources.ApplyResources(this.tsmDeleteRuleSet, "tsmDeleteRuleSet");
            this.tsmDeleteRuleSet.Click += new System.EventHandler(this.tsmDeleteRuleSet_Click);
            // 
            // tsmRenameRuleSet
            // 
            this.tsmRenameRuleSet.Name = "tsmRenameRuleSet";
            resources.ApplyResources(this.tsmRenameRuleSet, "tsmRenameRuleSet");
            this.tsmRenameRuleSet.Click += new System.EventHandler(this.tsmRenameRuleSet_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            resources.ApplyResources(this.toolStripMenuItem4, "toolStripMenuItem4");
            // 
            // cloneRuleSetToolStripMenuItem
            // 
            this.cloneRuleSetToolStripMenuItem.Name = "cloneRuleSetToolStripMenuItem";
            resources.ApplyResources(this.cloneRuleSetToolStripMenuItem, "cloneRuleSetToolStripMenuItem");
            this.cloneRuleSetToolStripMenuItem.Click += new System.EventHandler(this.cloneRuleSetToolStripMenuItem_Click);
            // 
            // ctxMenuRule
            // 
            this.ctxMenuRule.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyRuleToolStripMenuItem,
            this.tsmDeleteRule,
            this.tsmRenameRule,
            this.toolStripSeparatorRuleMove,
            this.tsmRuleMoveUp,
            this.tsmRuleMoveDown,
            this.toolStripMenuItem10,
            this.cloneRuleToolStripMenuItem});
            this.ctxMenuRule.Name = "ctxMenuRule";
            resources.ApplyResources(this.ctxMenuRule, "ctxMenuRule");
            // 
            // copyRuleToolStripMenuItem
            // 
            this.copyRuleToolStripMenuItem.Name = "copyRuleToolStripMenuItem";
            resources.ApplyResources(this.copyRuleToolStripMenuItem, "copyRuleToolStripMenuItem");
            this.copyRuleToolStripMenuItem.Click += new System.EventHandler(this.copyRuleToolStripMenuItem_Click);
            // 
            // pasteRuleToolStripMenuItem
            // 
            this.pasteRuleToolStripMenuItem.Name = "pasteRuleToolStripMenuItem";
            resources.ApplyResources(this.pasteRuleToolStripMenuItem, "pasteRuleToolStripMenuItem");
            this.pasteRuleToolStripMenuItem.Click += new System.EventHandler(this.pasteRuleToolStripMenuItem_Click);
            // 
            // tsmDeleteRule
            // 
            this.tsmDeleteRule.Name = "tsmDeleteRule";
            resources.ApplyResources(this.tsmDeleteRule, "tsmDeleteRule");
            this.tsmDeleteRule.Click += new System.EventHandler(this.tsmDeleteRule_Click);
            // 
            // tsmRenameRule
            // 
            this.tsmRenameRule.Name = "tsmRenameRule";
            resources.ApplyResources(this.tsmRenameRule, "tsmRenameRule");
            this.tsmRenameRule.Click += new System.EventHandler(this.tsmRenameRule_Click);
            // 
            // toolStripSeparatorRuleMove
            // 
            this.toolStripSeparatorRuleMove.Name = "toolStripSeparatorRuleMove";
            resources.ApplyResources(this.toolStripSeparatorRuleMove, "toolStripSeparatorRuleMove");
            // 
            // tsmRuleMoveUp
            // 
            this.tsmRuleMoveUp.Name = "tsmRuleMoveUp";
            resources.ApplyResources(this.tsmRuleMoveUp, "tsmRuleMoveUp");
            this.tsmRuleMoveUp.Click += new System.EventHandler(this.btnUp_Click);
            // 
            // tsmRuleMoveDown
            // 
            this.tsmRuleMoveDown.Name = "tsmRuleMoveDown";
            resources.ApplyResources(this.tsmRuleMoveDown, "tsmRuleMoveDown");
            this.tsmRuleMoveDown.Click += new System.EventHandler(this.btnDown_Click);
            // 
            // toolStripMenuItem10
            // 
            this.toolStripMenuItem10.Name = "toolStripMenuItem10";
            resources.ApplyResources(this.toolStripMenuItem10, "toolStripMenuItem10");
            // 
            // cloneRuleToolStripMenuItem
            // 
            this.cloneRuleToolStripMenuItem.Name = "cloneRuleToolStripMenuItem";
            resources.ApplyResources(this.cloneRuleToolStripMenuItem, "cloneRuleToolStripMenuItem");
            this.cloneRuleToolStripMenuItem.Click += new System.EventHandler(this.cloneRuleToolStripMenuItem_Click);
            // 
            // TimerService
            // 
            this.TimerService.Interval = 1000;
            this.TimerService.Tick += new System.EventHandler(this.TimerService_Tick);
            // 
            // ctxMenuFilter
            // 
            this.ctxMenuFilter.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ttmClearFilters});
            this.ctxMenuFilter.Name = "ctxMenuRule";
            resources.ApplyResources(this.ctxMenuFilter, "ctxMenuFilter");
            // 
            // ttmClearFilters
            // 
            this.ttmClearFilters.Name = "ttmClearFilters";
            resources.ApplyResources(this.ttmClearFilters, "ttmClearFilters");
            this.ttmClearFilters.Click += new System.EventHandler(this.ttmClearFilters_Click);
            // 
            // ctxInsert
            // 
            this.ctxInsert.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.replaceWithToolStripMenuItem,
            this.lblBasicFilters,
            this.mnuGeneral,
            this.specialVariablesToolStripMenuItem,
            this.lblNetworkRelatedServices,
            this.mnuSyslog,
            this.mnuSNMPTraps,
            this.lblProbeServices,
            this.mnuFTPProbe,
            this.mnuHTTPProbe,
            this.mnuIMAPProbe,
            this.mnuNNTPProbe,
            this.mnuPOP3Probe,
            this.mnuSMTPProbe,
            this.lblFileSystemMonServices,
            this.mnuEventLogMonitor,
            this.mnuEventLogMonitorV2,
            this.mnuFileMonitor,
            this.mnuNTServiceMonitor,
            this.mnuDiskSpaceMonitor,
            this.mnuOtherServices,
            this.mnuSerialPortMonitor});
            this.ctxInsert.Name = "ctxFilters";
            resources.ApplyResources(this.ctxInsert, "ctxInsert");
            // 
            // replaceWithToolStripMenuItem
            // 
            this.replaceWithToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.telvizoEventlogFormatToolStripMenuItem,
            this.monilogFormatToolStripMenuItem,
            this.eventReporterLegacyFormatToolStripMenuItem});
            this.replaceWithToolStripMenuItem.Name = "replaceWithToolStripMenuItem";
            resources.ApplyResources(this.replaceWithToolStripMenuItem, "replaceWithToolStripMenuItem");
            // 
            // telvizoEventlogFormatToolStripMenuItem
            // 
            this.telvizoEventlogFormatToolStripMenuItem.Name = "telvizoEventlogFormatToolStripMenuItem";
            resources.ApplyResources(this.telvizoEventlogFormatToolStripMenuItem, "telvizoEventlogFormatToolStripMenuItem");
            // 
            // monilogFormatToolStripMenuItem
            // 
            this.monilogFormatToolStripMenuItem.Name = "monilogFormatToolStripMenuItem";
            resources.ApplyResources(this.monilogFormatToolStripMenuItem, "monilogFormatToolStripMenuItem");
            // 
            // eventReporterLegacyFormatToolStripMenuItem
            // 
            this.eventReporterLegacyFormatToolStripMenuItem.Name = "eventReporterLegacyFormatToolStripMenuItem";
            resources.ApplyResources(this.eventReporterLegacyFormatToolStripMenuItem, "eventReporterLegacyFormatToolStripMenuItem");
            // 
            // lblBasicFilters
            // 
            this.lblBasicFilters.BackColor = System.Drawing.SystemColors.ButtonFace;
            resources.ApplyResources(this.lblBasicFilters, "lblBasicFilters");
            this.lblBasicFilters.Name = "lblBasicFilters";
            // 
            // mnuGeneral
            // 
            this.mnuGeneral.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuSource,
            this.mnuSourceIPv4,
            this.mnuSourceIPv6,
            this.mnuSourceIPv6Dots,
            this.toolStripSeparator10,
            this.mnuMessage,
            this.mnuMessageCompressed,
            this.mnuTimeGenerated,
            this.mnuTimeGeneratedLocaltime,
            this.mnuTimeReported,
            this.mnuTimeReportedLocaltime,
            this.toolStripSeparator12,
            this.mnuInformationUnitType,
            this.toolStripSeparator11,
            this.mnuLocalHostname,
            this.mnuCustomerID,
            this.mnuSystemID});
            this.mnuGeneral.Name = "mnuGeneral";
            resources.ApplyResources(this.mnuGeneral, "mnuGeneral");
            // 
            // mnuSource
            // 
            this.mnuSource.Name = "mnuSource";
            resources.ApplyResources(this.mnuSource, "mnuSource");
            // 
            // mnuSourceIPv4
            // 
            this.mnuSourceIPv4.Name = "mnuSourceIPv4";
            resources.ApplyResources(this.mnuSourceIPv4, "mnuSourceIPv4");
            // 
            // mnuSourceIPv6
            // 
            this.mnuSourceIPv6.Name = "mnuSourceIPv6";
            resources.ApplyResources(this.mnuSourceIPv6, "mnuSourceIPv6");
            // 
            // mnuSourceIPv6Dots
            // 
            this.mnuSourceIPv6Dots.Name = "mnuSourceIPv6Dots";
            resources.ApplyResources(this.mnuSourceIPv6Dots, "mnuSourceIPv6Dots");
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            resources.ApplyResources(this.toolStripSeparator10, "toolStripSeparator10");
            // 
            // mnuMessage
            // 
            this.mnuMessage.Name = "mnuMessage";
            resources.ApplyResources(this.mnuMessage, "mnuMessage");
            // 
            // mnuMessageCompressed
            // 
            this.mnuMessageCompressed.Name = "mnuMessageCompressed";
            resources.ApplyResources(this.mnuMessageCompressed, "mnuMessageCompressed");
            // 
            // mnuTimeGenerated
            // 
            this.mnuTimeGenerated.Name = "mnuTimeGenerated";
            resources.ApplyResources(this.mnuTimeGenerated, "mnuTimeGenerated");
            // 
            // mnuTimeGeneratedLocaltime
            // 
            this.mnuTimeGeneratedLocaltime.Name = "mnuTimeGeneratedLocaltime";
            resources.ApplyResources(this.mnuTimeGeneratedLocaltime, "mnuTimeGeneratedLocaltime");
            // 
            // mnuTimeReported
            // 
            this.mnuTimeReported.Name = "mnuTimeReported";
            resources.ApplyResources(this.mnuTimeReported, "mnuTimeReported");
            // 
            // mnuTimeReportedLocaltime
            // 
            this.mnuTimeReportedLocaltime.Name = "mnuTimeReportedLocaltime";
            resources.ApplyResources(this.mnuTimeReportedLocaltime, "mnuTimeReportedLocaltime");
            // 
            // toolStripSeparator12
            // 
            this.toolStripSeparator12.Name = "toolStripSeparator12";
            resources.ApplyResources(this.toolStripSeparator12, "toolStripSeparator12");
            // 
            // mnuInformationUnitType
            // 
            this.mnuInformationUnitType.Name = "mnuInformationUnitType";
            resources.ApplyResources(this.mnuInformationUnitType, "mnuInformationUnitType");
            // 
            // toolStripSeparator11
            // 
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            resources.ApplyResources(this.toolStripSeparator11, "toolStripSeparator11");
            // 
            // mnuLocalHostname
            // 
            this.mnuLocalHostname.Name = "mnuLocalHostname";
            resources.ApplyResources(this.mnuLocalHostname, "mnuLocalHostname");
            // 
            // mnuCustomerID
            // 
            this.mnuCustomerID.Name = "mnuCustomerID";
            resources.ApplyResources(this.mnuCustomerID, "mnuCustomerID");
            // 
            // mnuSystemID
            // 
            this.mnuSystemID.Name = "mnuSystemID";
            resources.ApplyResources(this.mnuSystemID, "mnuSystemID");
            // 
            // specialVariablesToolStripMenuItem
            // 
            this.specialVariablesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tABToolStripMenuItem,
            this.carriageReturnLineFeedCRLFToolStripMenuItem,
            this.carriageReturnCRToolStripMenuItem,
            this.lineFeedLFToolStripMenuItem,
            this.newUUIDToolStripMenuItem});
            this.specialVariablesToolStripMenuItem.Name = "specialVariablesToolStripMenuItem";
            resources.ApplyResources(this.specialVariablesToolStripMenuItem, "specialVariablesToolStripMenuItem");
            // 
            // tABToolStripMenuItem
            // 
            this.tABToolStripMenuItem.Name = "tABToolStripMenuItem";
            resources.ApplyResources(this.tABToolStripMenuItem, "tABToolStripMenuItem");
            // 
            // carriageReturnLineFeedCRLFToolStripMenuItem
            // 
            this.carriageReturnLineFeedCRLFToolStripMenuItem.Name = "carriageReturnLineFeedCRLFToolStripMenuItem";
            resources.ApplyResources(this.carriageReturnLineFeedCRLFToolStripMenuItem, "carriageReturnLineFeedCRLFToolStripMenuItem");
            // 
            // carriageReturnCRToolStripMenuItem
            // 
            this.carriageReturnCRToolStripMenuItem.Name = "carriageReturnCRToolStripMenuItem";
            resources.ApplyResources(this.carriageReturnCRToolStripMenuItem, "carriageReturnCRToolStripMenuItem");
            // 
            // lineFeedLFToolStripMenuItem
            // 
            this.lineFeedLFToolStripMenuItem.Name = "lineFeedLFToolStripMenuItem";
            resources.ApplyResources(this.lineFeedLFToolStripMenuItem, "lineFeedLFToolStripMenuItem");
            // 
            // newUUIDToolStripMenuItem
            // 
            this.newUUIDToolStripMenuItem.Name = "newUUIDToolStripMenuItem";
            resources.ApplyResources(this.newUUIDToolStripMenuItem, "newUUIDToolStripMenuItem");
            // 
            // lblNetworkRelatedServices
            // 
            this.lblNetworkRelatedServices.BackColor = System.Drawing.SystemColors.ButtonFace;
            resources.ApplyResources(this.lblNetworkRelatedServices, "lblNetworkRelatedServices");
            this.lblNetworkRelatedServices.Name = "lblNetworkRelatedServices";
            // 
            // mnuSyslog
            // 
            this.mnuSyslog.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFacility,
            this.mnuPriority,
            this.mnuFacilityText,
            this.mnuPriorityText,
            this.mnuSyslogTag,
            this.mnuSyslogVersion,
            this.mnuSyslogAppname,
            this.mnuSyslogProcID,
            this.mnuSyslogMSGID,
            this.mnuSyslogStructdata,
            this.rAWSyslogMessageToolStripMenuItem});
            this.mnuSyslog.Name = "mnuSyslog";
            resources.ApplyResources(this.mnuSyslog, "mnuSyslog");
            // 
            // mnuFacility
            // 
            this.mnuFacility.Name = "mnuFacility";
            resources.ApplyResources(this.mnuFacility, "mnuFacility");
            // 
            // mnuPriority
            // 
            this.mnuPriority.Name = "mnuPriority";
            resources.ApplyResources(this.mnuPriority, "mnuPriority");
            // 
            // mnuFacilityText
            // 
            this.mnuFacilityText.Name = "mnuFacilityText";
            resources.ApplyResources(this.mnuFacilityText, "mnuFacilityText");
            // 
            // mnuPriorityText
            // 
            this.mnuPriorityText.Name = "mnuPriorityText";
            resources.ApplyResources(this.mnuPriorityText, "mnuPriorityText");
            // 
            // mnuSyslogTag
            // 
            this.mnuSyslogTag.Name = "mnuSyslogTag";
            resources.ApplyResources(this.mnuSyslogTag, "mnuSyslogTag");
            // 
            // mnuSyslogVersion
            // 
            this.mnuSyslogVersion.Name = "mnuSyslogVersion";
            resources.ApplyResources(this.mnuSyslogVersion, "mnuSyslogVersion");
            // 
            // mnuSyslogAppname
            // 
            this.mnuSyslogAppname.Name = "mnuSyslogAppname";
            resources.ApplyResources(this.mnuSyslogAppname, "mnuSyslogAppname");
            // 
            // mnuSyslogProcID
            // 
            this.mnuSyslogProcID.Name = "mnuSyslogProcID";
            resources.ApplyResources(this.mnuSyslogProcID, "mnuSyslogProcID");
            // 
            // mnuSyslogMSGID
            // 
            this.mnuSyslogMSGID.Name = "mnuSyslogMSGID";
            resources.ApplyResources(this.mnuSyslogMSGID, "mnuSyslogMSGID");
            // 
            // mnuSyslogStructdata
            // 
            this.mnuSyslogStructdata.Name = "mnuSyslogStructdata";
            resources.ApplyResources(this.mnuSyslogStructdata, "mnuSyslogStructdata");
            // 
            // rAWSyslogMessageToolStripMenuItem
            // 
            this.rAWSyslogMessageToolStripMenuItem.Name = "rAWSyslogMessageToolStripMenuItem";
            resources.ApplyResources(this.rAWSyslogMessageToolStripMenuItem, "rAWSyslogMessageToolStripMenuItem");
            // 
            // mnuSNMPTraps
            // 
            this.mnuSNMPTraps.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuVersion,
            this.mnuUptime,
            this.toolStripMenuItem19,
            this.mnuCommunity,
            this.mnuEnterprise,
            this.mnuGenericName,
            this.snmpSpecificType,
            this.snmpAgentIP,
            this.toolStripMenuItem20,
            this.snmpVariable1ToolStripMenuItem,
            this.snmpVariable2ToolStripMenuItem,
            this.snmpVariable3ToolStripMenuItem});
            this.mnuSNMPTraps.Name = "mnuSNMPTraps";
            resources.ApplyResources(this.mnuSNMPTraps, "mnuSNMPTraps");
            // 
            // mnuVersion
            // 
            this.mnuVersion.Name = "mnuVersion";
            resources.ApplyResources(this.mnuVersion, "mnuVersion");
            // 
            // mnuUptime
            // 
            this.mnuUptime.Name = "mnuUptime";
            resources.ApplyResources(this.mnuUptime, "mnuUptime");
            // 
            // toolStripMenuItem19
            // 
            this.toolStripMenuItem19.BackColor = System.Drawing.SystemColors.ButtonFace;
            resources.ApplyResources(this.toolStripMenuItem19, "toolStripMenuItem19");
            this.toolStripMenuItem19.Name = "toolStripMenuItem19";
            // 
            // mnuCommunity
            // 
            this.mnuCommunity.Name = "mnuCommunity";
            resources.ApplyResources(this.mnuCommunity, "mnuCommunity");
            // 
            // mnuEnterprise
            // 
            this.mnuEnterprise.Name = "mnuEnterprise";
            resources.ApplyResources(this.mnuEnterprise, "mnuEnterprise");
            // 
            // mnuGenericName
            // 
            this.mnuGenericName.Name = "mnuGenericName";
            resources.ApplyResources(this.mnuGenericName, "mnuGenericName");
            // 
            // snmpSpecificType
            // 
            this.snmpSpecificType.Name = "snmpSpecificType";
            resources.ApplyResources(this.snmpSpecificType, "snmpSpecificType");
            // 
            // snmpAgentIP
            // 
            this.snmpAgentIP.Name = "snmpAgentIP";
            resources.ApplyResources(this.snmpAgentIP, "snmpAgentIP");
            // 
            // toolStripMenuItem20
            // 
            this.toolStripMenuItem20.BackColor = System.Drawing.SystemColors.ButtonFace;
            resources.ApplyResources(this.toolStripMenuItem20, "toolStripMenuItem20");
            this.toolStripMenuItem20.Name = "toolStripMenuItem20";
            // 
            // snmpVariable1ToolStripMenuItem
            // 
            this.snmpVariable1ToolStripMenuItem.Name = "snmpVariable1ToolStripMenuItem";
            resources.ApplyResources(this.snmpVariable1ToolStripMenuItem, "snmpVariable1ToolStripMenuItem");
            // 
            // snmpVariable2ToolStripMenuItem
            // 
            this.snmpVariable2ToolStripMenuItem.Name = "snmpVariable2ToolStripMenuItem";
            resources.ApplyResources(this.snmpVariable2ToolStripMenuItem, "snmpVariable2ToolStripMenuItem");
            // 
            // snmpVariable3ToolStripMenuItem
            // 
            this.snmpVariable3ToolStripMenuItem.Name = "snmpVariable3ToolStripMenuItem";
            resources.ApplyResources(this.snmpVariable3ToolStripMenuItem, "snmpVariable3ToolStripMenuItem");
            // 
            // lblProbeServices
            // 
            this.lblProbeServices.BackColor = System.Drawing.SystemColors.ButtonFace;
            resources.ApplyResources(this.lblProbeServices, "lblProbeServices");
            this.lblProbeServices.Name = "lblProbeServices";
            // 
            // mnuFTPProbe
            // 
            this.mnuFTPProbe.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFTPStatuscode,
            this.mnuFTPResponse});
            this.mnuFTPProbe.Name = "mnuFTPProbe";
            resources.ApplyResources(this.mnuFTPProbe, "mnuFTPProbe");
            // 
            // mnuFTPStatuscode
            // 
            this.mnuFTPStatuscode.Name = "mnuFTPStatuscode";
            resources.ApplyResources(this.mnuFTPStatuscode, "mnuFTPStatuscode");
            // 
            // mnuFTPResponse
            // 
            this.mnuFTPResponse.Name = "mnuFTPResponse";
            resources.ApplyResources(this.mnuFTPResponse, "mnuFTPResponse");
            // 
            // mnuHTTPProbe
            // 
            this.mnuHTTPProbe.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuHTTPStatuscode,
            this.mnuHTTPResponse});
            this.mnuHTTPProbe.Name = "mnuHTTPProbe";
            resources.ApplyResources(this.mnuHTTPProbe, "mnuHTTPProbe");
            // 
            // mnuHTTPStatuscode
            // 
            this.mnuHTTPStatuscode.Name = "mnuHTTPStatuscode";
            resources.ApplyResources(this.mnuHTTPStatuscode, "mnuHTTPStatuscode");
            // 
            // mnuHTTPResponse
            // 
            this.mnuHTTPResponse.Name = "mnuHTTPResponse";
            resources.ApplyResources(this.mnuHTTPResponse, "mnuHTTPResponse");
            // 
            // mnuIMAPProbe
            // 
            this.mnuIMAPProbe.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuIMAPStatuscode,
            this.mnuIMAPResponse});
            this.mnuIMAPProbe.Name = "mnuIMAPProbe";
            resources.ApplyResources(this.mnuIMAPProbe, "mnuIMAPProbe");
            // 
            // mnuIMAPStatuscode
            // 
            this.mnuIMAPStatuscode.Name = "mnuIMAPStatuscode";
            resources.ApplyResources(this.mnuIMAPStatuscode, "mnuIMAPStatuscode");
            // 
            // mnuIMAPResponse
            // 
            this.mnuIMAPResponse.Name = "mnuIMAPResponse";
            resources.ApplyResources(this.mnuIMAPResponse, "mnuIMAPResponse");
            // 
            // mnuNNTPProbe
            // 
            this.mnuNNTPProbe.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuNNTPStatuscode,
            this.mnuNNTPResponse});
            this.mnuNNTPProbe.Name = "mnuNNTPProbe";
            resources.ApplyResources(this.mnuNNTPProbe, "mnuNNTPProbe");
            // 
            // mnuNNTPStatuscode
            // 
            this.mnuNNTPStatuscode.Name = "mnuNNTPStatuscode";
            resources.ApplyResources(this.mnuNNTPStatuscode, "mnuNNTPStatuscode");
            // 
            // mnuNNTPResponse
            // 
            this.mnuNNTPResponse.Name = "mnuNNTPResponse";
            resources.ApplyResources(this.mnuNNTPResponse, "mnuNNTPResponse");
            // 
            // mnuPOP3Probe
            // 
            this.mnuPOP3Probe.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuPOP3Statuscode,
            this.mnuPOP3Response});
            this.mnuPOP3Probe.Name = "mnuPOP3Probe";
            resources.ApplyResources(this.mnuPOP3Probe, "mnuPOP3Probe");
            // 
            // mnuPOP3Statuscode
            // 
            this.mnuPOP3Statuscode.Name = "mnuPOP3Statuscode";
            resources.ApplyResources(this.mnuPOP3Statuscode, "mnuPOP3Statuscode");
            // 
            // mnuPOP3Response
            // 
            this.mnuPOP3Response.Name = "mnuPOP3Response";
            resources.ApplyResources(this.mnuPOP3Response, "mnuPOP3Response");
            // 
            // mnuSMTPProbe
            // 
            this.mnuSMTPProbe.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuSMTPStatuscode,
            this.mnuHELOResponse});
            this.mnuSMTPProbe.Name = "mnuSMTPProbe";
            resources.ApplyResources(this.mnuSMTPProbe, "mnuSMTPProbe");
            // 
            // mnuSMTPStatuscode
            // 
            this.mnuSMTPStatuscode.Name = "mnuSMTPStatuscode";
            resources.ApplyResources(this.mnuSMTPStatuscode, "mnuSMTPStatuscode");
            // 
            // mnuHELOResponse
            // 
            this.mnuHELOResponse.Name = "mnuHELOResponse";
            resources.ApplyResources(this.mnuHELOResponse, "mnuHELOResponse");
            // 
            // lblFileSystemMonServices
            // 
            this.lblFileSystemMonServices.BackColor = System.Drawing.SystemColors.ButtonFace;
            resources.ApplyResources(this.lblFileSystemMonServices, "lblFileSystemMonServices");
            this.lblFileSystemMonServices.Name = "lblFileSystemMonServices";
            // 
            // mnuEventLogMonitor
            // 
            this.mnuEventLogMonitor.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuEventID,
            this.mnuEventType,
            this.mnuEventSource,
            this.mnuEventSeverity,
            this.mnuEventCategory,
            this.mnuEventCategoryname,
            this.mnuEventRecordnumber,
            this.mnuEventUser});
            this.mnuEventLogMonitor.Name = "mnuEventLogMonitor";
            resources.ApplyResources(this.mnuEventLogMonitor, "mnuEventLogMonitor");
            // 
            // mnuEventID
            // 
            this.mnuEventID.Name = "mnuEventID";
            resources.ApplyResources(this.mnuEventID, "mnuEventID");
            // 
            // mnuEventType
            // 
            this.mnuEventType.Name = "mnuEventType";
            resources.ApplyResources(this.mnuEventType, "mnuEventType");
            // 
            // mnuEventSource
            // 
            this.mnuEventSource.Name = "mnuEventSource";
            resources.ApplyResources(this.mnuEventSource, "mnuEventSource");
            // 
            // mnuEventSeverity
            // 
            this.mnuEventSeverity.Name = "mnuEventSeverity";
            resources.ApplyResources(this.mnuEventSeverity, "mnuEventSeverity");
            // 
            // mnuEventCategory
            // 
            this.mnuEventCategory.Name = "mnuEventCategory";
            resources.ApplyResources(this.mnuEventCategory, "mnuEventCategory");
            // 
            // mnuEventCategoryname
            // 
            this.mnuEventCategoryname.Name = "mnuEventCategoryname";
            resources.ApplyResources(this.mnuEventCategoryname, "mnuEventCategoryname");
            // 
            // mnuEventRecordnumber
            // 
            this.mnuEventRecordnumber.Name = "mnuEventRecordnumber";
            resources.ApplyResources(this.mnuEventRecordnumber, "mnuEventRecordnumber");
            // 
            // mnuEventUser
            // 
            this.mnuEventUser.Name = "mnuEventUser";
            resources.ApplyResources(this.mnuEventUser, "mnuEventUser");
            // 
            // mnuEventLogMonitorV2
            // 
            this.mnuEventLogMonitorV2.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuEventIDv2,
            this.mnuEventChannel,
            this.mnuEventSourceV2,
            this.mnuEventRawSource,
            this.mnuEventSeverityV2,
            this.mnuEventSeverityIDV2,
            this.mnuEventCategoryV2,
            this.mnuEventCategorynameV2,
            this.mnuEventLevel,
            this.mnuEventKeyword,
            this.mnuEventKeywordID,
            this.mnuEventUserV2});
            this.mnuEventLogMonitorV2.Name = "mnuEventLogMonitorV2";
            resources.ApplyResources(this.mnuEventLogMonitorV2, "mnuEventLogMonitorV2");
            // 
            // mnuEventIDv2
            // 
            this.mnuEventIDv2.Name = "mnuEventIDv2";
            resources.ApplyResources(this.mnuEventIDv2, "mnuEventIDv2");
            // 
            // mnuEventChannel
            // 
            this.mnuEventChannel.Name = "mnuEventChannel";
            resources.ApplyResources(this.mnuEventChannel, "mnuEventChannel");
            // 
            // mnuEventSourceV2
            // 
            this.mnuEventSourceV2.Name = "mnuEventSourceV2";
            resources.ApplyResources(this.mnuEventSourceV2, "mnuEventSourceV2");
            // 
            // mnuEventRawSource
            // 
            this.mnuEventRawSource.Name = "mnuEventRawSource";
            resources.ApplyResources(this.mnuEventRawSource, "mnuEventRawSource");
            // 
            // mnuEventSeverityV2
            // 
            this.mnuEventSeverityV2.Name = "mnuEventSeverityV2";
            resources.ApplyResources(this.mnuEventSeverityV2, "mnuEventSeverityV2");
            // 
            // mnuEventSeverityIDV2
            // 
            this.mnuEventSeverityIDV2.Name = "mnuEventSeverityIDV2";
            resources.ApplyResources(this.mnuEventSeverityIDV2, "mnuEventSeverityIDV2");
            // 
            // mnuEventCategoryV2
            // 
            this.mnuEventCategoryV2.Name = "mnuEventCategoryV2";
            resources.ApplyResources(this.mnuEventCategoryV2, "mnuEventCategoryV2");
            // 
            // mnuEventCategorynameV2
            // 
            this.mnuEventCategorynameV2.Name = "mnuEventCategorynameV2";
            resources.ApplyResources(this.mnuEventCategorynameV2, "mnuEventCategorynameV2");
            // 
            // mnuEventLevel
            // 
            this.mnuEventLevel.Name = "mnuEventLevel";
            resources.ApplyResources(this.mnuEventLevel, "mnuEventLevel");
            // 
            // mnuEventKeyword
            // 
            this.mnuEventKeyword.Name = "mnuEventKeyword";
            resources.ApplyResources(this.mnuEventKeyword, "mnuEventKeyword");
            // 
            // mnuEventKeywordID
            // 
            this.mnuEventKeywordID.Name = "mnuEventKeywordID";
            resources.ApplyResources(this.mnuEventKeywordID, "mnuEventKeywordID");
            // 
            // mnuEventUserV2
            // 
            this.mnuEventUserV2.Name = "mnuEventUserV2";
            resources.ApplyResources(this.mnuEventUserV2, "mnuEventUserV2");
            // 
            // mnuFileMonitor
            // 
            this.mnuFileMonitor.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.genericFileNameToolStripMenuItem,
            this.mnuGeneratedFilename,
            this.mnuGeneratedFilenamewithoutPath,
            this.currentSeparatorMatchToolStripMenuItem,
            this.previousSeparatorMatchToolStripMenuItem});
            this.mnuFileMonitor.Name = "mnuFileMonitor";
            resources.ApplyResources(this.mnuFileMonitor, "mnuFileMonitor");
            // 
            // genericFileNameToolStripMenuItem
            // 
            this.genericFileNameToolStripMenuItem.Name = "genericFileNameToolStripMenuItem";
            resources.ApplyResources(this.genericFileNameToolStripMenuItem, "genericFileNameToolStripMenuItem");
            // 
            // mnuGeneratedFilename
            // 
            this.mnuGeneratedFilename.Name = "mnuGeneratedFilename";
            resources.ApplyResources(this.mnuGeneratedFilename, "mnuGeneratedFilename");
            // 
            // mnuGeneratedFilenamewithoutPath
            // 
            this.mnuGeneratedFilenamewithoutPath.Name = "mnuGeneratedFilenamewithoutPath";
            resources.ApplyResources(this.mnuGeneratedFilenamewithoutPath, "mnuGeneratedFilenamewithoutPath");
            // 
            // currentSeparatorMatchToolStripMenuItem
            // 
            this.currentSeparatorMatchToolStripMenuItem.Name = "currentSeparatorMatchToolStripMenuItem";
            resources.ApplyResources(this.currentSeparatorMatchToolStripMenuItem, "currentSeparatorMatchToolStripMenuItem");
            // 
            // previousSeparatorMatchToolStripMenuItem
            // 
            this.previousSeparatorMatchToolStripMenuItem.Name = "previousSeparatorMatchToolStripMenuItem";
            resources.ApplyResources(this.previousSeparatorMatchToolStripMenuItem, "previousSeparatorMatchToolStripMenuItem");
            // 
            // mnuNTServiceMonitor
            // 
            this.mnuNTServiceMonitor.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuNTServiceDisplayName,
            this.mnuNTServiceName});
            this.mnuNTServiceMonitor.Name = "mnuNTServiceMonitor";
            resources.ApplyResources(this.mnuNTServiceMonitor, "mnuNTServiceMonitor");
            // 
            // mnuNTServiceDisplayName
            // 
            this.mnuNTServiceDisplayName.Name = "mnuNTServiceDisplayName";
            resources.ApplyResources(this.mnuNTServiceDisplayName, "mnuNTServiceDisplayName");
            // 
            // mnuNTServiceName
            // 
            this.mnuNTServiceName.Name = "mnuNTServiceName";
            resources.ApplyResources(this.mnuNTServiceName, "mnuNTServiceName");
            // 
            // mnuDiskSpaceMonitor
            // 
            this.mnuDiskSpaceMonitor.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.diskspaceInUseMBToolStripMenuItem,
            this.maxAvailableDiskspaceMBToolStripMenuItem});
            this.mnuDiskSpaceMonitor.Name = "mnuDiskSpaceMonitor";
            resources.ApplyResources(this.mnuDiskSpaceMonitor, "mnuDiskSpaceMonitor");
            // 
            // diskspaceInUseMBToolStripMenuItem
            // 
            this.diskspaceInUseMBToolStripMenuItem.Name = "diskspaceInUseMBToolStripMenuItem";
            resources.ApplyResources(this.diskspaceInUseMBToolStripMenuItem, "diskspaceInUseMBToolStripMenuItem");
            // 
            // maxAvailableDiskspaceMBToolStripMenuItem
            // 
            this.maxAvailableDiskspaceMBToolStripMenuItem.Name = "maxAvailableDiskspaceMBToolStripMenuItem";
            resources.ApplyResources(this.maxAvailableDiskspaceMBToolStripMenuItem, "maxAvailableDiskspaceMBToolStripMenuItem");
            // 
            // mnuOtherServices
            // 
            this.mnuOtherServices.BackColor = System.Drawing.SystemColors.ButtonFace;
            resources.ApplyResources(this.mnuOtherServices, "mnuOtherServices");
            this.mnuOtherServices.Name = "mnuOtherServices";
            // 
            // mnuSerialPortMonitor
            // 
            this.mnuSerialPortMonitor.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuPortname});
            this.mnuSerialPortMonitor.Name = "mnuSerialPortMonitor";
            resources.ApplyResources(this.mnuSerialPortMonitor, "mnuSerialPortMonitor");
            // 
            // mnuPortname
            // 
            this.mnuPortname.Name = "mnuPortname";
            resources.ApplyResources(this.mnuPortname, "mnuPortname");
            // Red banner at top when license is invalid
            pnlLicenseInvalidBanner.BackColor = System.Drawing.Color.FromArgb(196, 43, 28);
            pnlLicenseInvalidBanner.Controls.Add(lblLicenseInvalidBanner);
            pnlLicenseInvalidBanner.Dock = System.Windows.Forms.DockStyle.Top;
            pnlLicenseInvalidBanner.Location = new System.Drawing.Point(0, 0);
            pnlLicenseInvalidBanner.Name = "pnlLicenseInvalidBanner";
            pnlLicenseInvalidBanner.Size = new System.Drawing.Size(984, 28);
            pnlLicenseInvalidBanner.TabIndex = 10;
            pnlLicenseInvalidBanner.Visible = false;
            lblLicenseInvalidBanner.Dock = System.Windows.Forms.DockStyle.Fill;
            lblLicenseInvalidBanner.ForeColor = System.Drawing.Color.White;
            lblLicenseInvalidBanner.Location = new System.Drawing.Point(0, 0);
            lblLicenseInvalidBanner.Name = "lblLicenseInvalidBanner";
            lblLicenseInvalidBanner.TabIndex = 0;
            lblLicenseInvalidBanner.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            lblLicenseInvalidBanner.UseMnemonic = false;
            // 
            // frmMainTemplate
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = global::telvizo.configuration.client.Properties.Settings.Default.frmMain_Size;
            this.Controls.Add(this.SplitMain);
            this.Controls.Add(this.stbMain);
            this.Controls.Add(this.tbMain);
            this.Controls.Add(this.pnlLicenseInvalidBanner);
            this.Controls.Add(this.mnuMain);
            this.DataBindings.Add(new System.Windows.Forms.Binding("ClientSize", global::telvizo.configuration.client.Properties.Settings.Default, "frmMain_Size", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.IsMdiContainer = true;
            this.KeyPreview = true;
            this.MainMenuStrip = this.mnuMain;
            this.Name = "frmMainTemplate";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMainTemplate_FormClosing);
            this.Load += new System.EventHandler(this.frmMainTemplate_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmMainTemplate_KeyDown);
            this.stbMain.ResumeLayout(false);
            this.stbMain.PerformLayout();
            this.mnuMain.ResumeLayout(false);
            this.mnuMain.PerformLayout();
            this.SplitMain.Panel1.ResumeLayout(false);
            this.SplitMain.Panel2.ResumeLayout(false);
            this.SplitMain.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SplitMain)).EndInit();
            this.SplitMain.ResumeLayout(false);
            this.tsConfig.ResumeLayout(false);
            this.tsConfig.PerformLayout();
            this.tbMain.ResumeLayout(false);
            this.tbMain.PerformLayout();
            this.ctxMenuServices.ResumeLayout(false);
            this.ctxMenuActions.ResumeLayout(false);
            this.ctxMenuRuleSets.ResumeLayout(false);
            this.ctxMenuRule.ResumeLayout(false);
            this.ctxMenuFilter.ResumeLayout(false);
            this.ctxInsert.ResumeLayout(false);
            this.pnlLicenseInvalidBanner.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
