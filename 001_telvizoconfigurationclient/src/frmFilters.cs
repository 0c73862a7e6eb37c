/*
 * Hosts the editor for one rule's filter conditions: a tree of CConfigFilter objects joined by
 * AND, OR, XOR and NOT operators, plus the rule's global and date settings. A caller hands in the
 * rule with SetConfigRule. On load the form clones the rule's root filter, mirrors it into
 * TVFilters with each node's Tag pointing at its filter, fills the global controls, and shows only
 * the add-filter menu entries whose service is configured. Selecting a node shows its details, and
 * change handlers write edits straight into m_curFilter and refresh the node title.
 * SaveFilterChanges later hands a clone of the edited tree and the global settings back to the
 * rule.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

namespace telvizo.configuration.client
{
	/// <summary>
	/// Form that keeps two structures in step: the working CConfigFilter tree and the TVFilters
	/// nodes that display it. The structural commands (add, delete, move, clone, paste, clear, drag
	/// and drop) change the filter model first and then the matching node. Node order and nesting
	/// are expected to follow the filters' child lists, so code that edits only one side leaves the
	/// other out of step.
	/// </summary>
	public class frmFilters : System.Windows.Forms.Form
	{
        /// <summary>
        /// Gate that every detail-control handler checks; while it is true, changes in the detail
        /// controls are not written into the filter. It starts true so nothing is written before a
        /// filter node has been selected. TVFilters_AfterSelect sets it to true around
        /// ShowFilterDetails, so filling the controls from a filter does not echo the same values
        /// back into it or flag a change.
        /// </summary>
        private bool m_bFilterEventsDisable = true;
 
        // some local variables
        private CConfigFilter m_myRootFilter;
        /// <summary>
        /// Rule being edited, set by SetConfigRule. That call has to come before the form loads,
        /// because InitFilters, InitGlobalSettings and SaveGlobalSettings use this field without a
        /// null check. m_myRootFilter, declared above, holds the working copy of the rule's root
        /// filter.
        /// </summary>
        private CConfigRule m_myConfigRule;

		// the temporary selected filter
		private CConfigFilter m_curFilter;
		/// <summary>
		/// Filter and tree node shown in the details tab. Both are reset to null on every selection
		/// and set again only for nodes whose Tag is a CConfigFilter, which is why each handler
		/// tests both before writing.
		/// </summary>
		private System.Windows.Forms.TreeNode m_curTreeNode;
		/// <summary>
		/// Tree with three fixed top-level nodes tagged by string keys. Under the filter key there
		/// is one node per CConfigFilter, with that filter in its Tag. Its height is traded against
		/// TCDetails when the details pane is shown or hidden.
		/// </summary>
		private System.Windows.Forms.TreeView TVFilters;
		private System.Windows.Forms.GroupBox gbButtons;
		private System.Windows.Forms.Button cmdUp;
		private System.Windows.Forms.Button cmdDown;
		private System.Windows.Forms.Button cmdDelete;
		private System.Windows.Forms.Button cmdChangeOperator;
		private System.Windows.Forms.Button cmdTrue;
		private System.Windows.Forms.Button cmdXor;
		private System.Windows.Forms.Button cmdNot;
		private System.Windows.Forms.Button cmdOr;
		private System.Windows.Forms.Button cmdAnd;
		private System.Windows.Forms.Label lblOperations;
		private System.Windows.Forms.Button cmdAddFilter;
		private System.Windows.Forms.Button cmdFalse;
		private System.Windows.Forms.Label lblSpecialOps;
		private System.Windows.Forms.Button cmdCloneFilter;
		/// <summary>
		/// Tab control whose pages change with the selection: ShowFilterDetails, ShowGlobalFilters
		/// and ShowDateFilters clear TabPages and add back only the pages that apply.
		/// </summary>
		private System.Windows.Forms.TabControl TCDetails;
		private System.Windows.Forms.TabPage tpDetails;
		/// <summary>
		/// Context menu shared by TVFilters and cmdAddFilter. SetFilterControls enables or disables
		/// its entries, and InitMenu hides the service-specific add entries.
		/// </summary>
		private System.Windows.Forms.ContextMenuStrip ctxFilters;
		private System.Windows.Forms.ToolStripMenuItem mnuAddFilter;
		private System.Windows.Forms.ToolStripMenuItem mnuAddOperation;
		private System.Windows.Forms.ToolStripMenuItem mnuInsertOperation;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem6;
		private System.Windows.Forms.ToolStripMenuItem mnuSource;
		private System.Windows.Forms.ToolStripMenuItem mnuSourceIPType;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem5;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem7;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem8;
		private System.Windows.Forms.ToolStripMenuItem lblNetworkRelatedServices;
		private System.Windows.Forms.ToolStripMenuItem mnuSyslog;
		private System.Windows.Forms.ToolStripMenuItem mnuSNMPTraps;
		private System.Windows.Forms.ToolStripMenuItem lblProbeServices;
		private System.Windows.Forms.ToolStripMenuItem mnuFTPProbe;
		private System.Windows.Forms.ToolStripMenuItem mnuHTTPProbe;
		private System.Windows.Forms.ToolStripMenuItem mnuIMAPProbe;
		private System.Windows.Forms.ToolStripMenuItem mnuNNTPProbe;
		private System.Windows.Forms.ToolStripMenuItem mnuPOP3Probe;
		private System.Windows.Forms.ToolStripMenuItem mnuSMTPProbe;
		private System.Windows.Forms.ToolStripMenuItem lblFileSystemMonServices;
		private System.Windows.Forms.ToolStripMenuItem mnuEventLogMonitor;
		private System.Windows.Forms.ToolStripMenuItem mnuFileMonitor;
		private System.Windows.Forms.ToolStripMenuItem mnuNTServiceMonitor;
		private System.Windows.Forms.ToolStripMenuItem mnuDiskSpaceMonitor;
		private System.Windows.Forms.ToolStripMenuItem mnuOtherServices;
		private System.Windows.Forms.ToolStripMenuItem mnuSerialPortMonitor;
		private System.Windows.Forms.ToolStripMenuItem lblBasicFilters;
		private System.Windows.Forms.ToolStripMenuItem mnuGeneral;
		private System.Windows.Forms.ToolStripMenuItem mnuMessage;
		private System.Windows.Forms.ToolStripMenuItem mnuCustomerID;
		private System.Windows.Forms.ToolStripMenuItem mnuSystemID;
		private System.Windows.Forms.ToolStripMenuItem mnuStatusNameValue;
		private System.Windows.Forms.ToolStripMenuItem mnuInformationUnitType;
		private System.Windows.Forms.ToolStripMenuItem mnuIUSyslog;
		private System.Windows.Forms.ToolStripMenuItem mnuIUHeart;
		private System.Windows.Forms.ToolStripMenuItem mnuIUSNMPTraps;
		private System.Windows.Forms.ToolStripMenuItem mnuIUEventLogMonitor;
		private System.Windows.Forms.ToolStripMenuItem mnuIUFileMonitor;
		private System.Windows.Forms.ToolStripMenuItem mnuIUPingProbe;
		private System.Windows.Forms.ToolStripMenuItem mnuIUPortProbe;
		private System.Windows.Forms.ToolStripMenuItem mnuIUNTServicesMonitor;
		private System.Windows.Forms.ToolStripMenuItem mnuIUDiskSpaceMonitor;
		private System.Windows.Forms.ToolStripMenuItem mnuIUDatabaseMonitor;
		private System.Windows.Forms.ToolStripMenuItem mnuIUSerialPortMonitor;
		private System.Windows.Forms.ToolStripMenuItem mnuIUFTPProbe;
		private System.Windows.Forms.ToolStripMenuItem mnuIUHTTPProbe;
		private System.Windows.Forms.ToolStripMenuItem mnuIUIMAPProbe;
		private System.Windows.Forms.ToolStripMenuItem mnuIUNNTPProbe;
		private System.Windows.Forms.ToolStripMenuItem mnuIUPOP3Probe;
		private System.Windows.Forms.ToolStripMenuItem mnuIUSMTPProbe;
		private System.Windows.Forms.ToolStripMenuItem mnuIUSMTPListener;
		private System.Windows.Forms.ToolStripMenuItem mnuDateTime;
		private System.Windows.Forms.ToolStripMenuItem mnuTime;
		private System.Windows.Forms.ToolStripMenuItem mnuRunOnMonday;
		private System.Windows.Forms.ToolStripMenuItem mnuRunOnTuesday;
		private System.Windows.Forms.ToolStripMenuItem mnuRunOnWednesday;
		private System.Windows.Forms.ToolStripMenuItem mnuRunOnThisday;
		private System.Windows.Forms.ToolStripMenuItem mnuRunOnFriday;
		private System.Windows.Forms.ToolStripMenuItem mnuRunOnSaturday;
		private System.Windows.Forms.ToolStripMenuItem mnuRunOnSunday;
		private System.Windows.Forms.ToolStripMenuItem mnuFacility;
		private System.Windows.Forms.ToolStripMenuItem mnuPriority;
		private System.Windows.Forms.ToolStripMenuItem mnuSyslogTag;
		private System.Windows.Forms.ToolStripMenuItem mnuSyslogVersion;
		private System.Windows.Forms.ToolStripMenuItem mnuSyslogAppname;
		private System.Windows.Forms.ToolStripMenuItem mnuSyslogProcID;
		private System.Windows.Forms.ToolStripMenuItem mnuSyslogMSGID;
		private System.Windows.Forms.ToolStripMenuItem mnuSyslogStructdata;
		private System.Windows.Forms.ToolStripMenuItem mnuVersion;
		private System.Windows.Forms.ToolStripMenuItem mnuUptime;
		private System.Windows.Forms.ToolStripMenuItem mnuCommunity;
		private System.Windows.Forms.ToolStripMenuItem mnuEnterprise;
		private System.Windows.Forms.ToolStripMenuItem mnuGenericName;
		private System.Windows.Forms.ToolStripMenuItem mnuFTPStatuscode;
		private System.Windows.Forms.ToolStripMenuItem mnuFTPResponse;
		private System.Windows.Forms.ToolStripMenuItem mnuHTTPStatuscode;
		private System.Windows.Forms.ToolStripMenuItem mnuHTTPResponse;
		private System.Windows.Forms.ToolStripMenuItem mnuIMAPStatuscode;
		private System.Windows.Forms.ToolStripMenuItem mnuIMAPResponse;
		private System.Windows.Forms.ToolStripMenuItem mnuNNTPStatuscode;
		private System.Windows.Forms.ToolStripMenuItem mnuNNTPResponse;
		private System.Windows.Forms.ToolStripMenuItem mnuPOP3Statuscode;
		private System.Windows.Forms.ToolStripMenuItem mnuPOP3Response;
		private System.Windows.Forms.ToolStripMenuItem mnuSMTPStatuscode;
		private System.Windows.Forms.ToolStripMenuItem mnuHELOResponse;
		private System.Windows.Forms.ToolStripMenuItem mnuEventID;
		private System.Windows.Forms.ToolStripMenuItem mnuEventType;
		private System.Windows.Forms.ToolStripMenuItem mnuEventSource;
		private System.Windows.Forms.ToolStripMenuItem mnuEventSeverity;
		private System.Windows.Forms.ToolStripMenuItem mnuEventCategory;
		private System.Windows.Forms.ToolStripMenuItem mnuEventCategoryname;
		private System.Windows.Forms.ToolStripMenuItem mnuEventRecordnumber;
		private System.Windows.Forms.ToolStripMenuItem mnuEventUser;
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
		private System.Windows.Forms.ToolStripMenuItem mnuGeneratedFilename;
		private System.Windows.Forms.ToolStripMenuItem mnuGeneratedFilenamewithoutPath;
		private System.Windows.Forms.ToolStripMenuItem mnuNTServiceDisplayName;
		private System.Windows.Forms.ToolStripMenuItem mnuNTServiceName;
		private System.Windows.Forms.ToolStripMenuItem mnuDiskSpaceLeftMB;
		private System.Windows.Forms.ToolStripMenuItem mnuDiskSpaceLeftGB;
		private System.Windows.Forms.ToolStripMenuItem mnuDiskSpaceLeft;
		private System.Windows.Forms.ToolStripMenuItem mnuPortname;
		private System.Windows.Forms.ToolStripMenuItem mnuCPUNumber;
		private System.Windows.Forms.ToolStripMenuItem mnuCPULoad;
		private System.Windows.Forms.ToolStripMenuItem mnuVirtualMemoryLoad;
		private System.Windows.Forms.ToolStripMenuItem mnuMaxVirtualMemory;
		private System.Windows.Forms.ToolStripMenuItem mnuFreeVirtualMemory;
		private System.Windows.Forms.ToolStripMenuItem mnuPhysicalVirtualMemory;
		private System.Windows.Forms.ToolStripMenuItem mnuMaxPhysicalMemory;
		private System.Windows.Forms.ToolStripMenuItem mnuFreePhysicalMemory;
		private System.Windows.Forms.ToolStripMenuItem mnuTotalMemoryLoad;
		private System.Windows.Forms.ToolStripMenuItem mnuMaxTotalMemory;
		private System.Windows.Forms.ToolStripMenuItem mnuFreeTotalMemory;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem13;
		private System.Windows.Forms.ToolStripMenuItem mnuCustomProperty;
		private System.Windows.Forms.ToolStripMenuItem mnuExtendedNumber;
		private System.Windows.Forms.ToolStripMenuItem mnuExtendedIPProperty;
		private System.Windows.Forms.ToolStripMenuItem mnuFileExists;
		private System.Windows.Forms.ToolStripMenuItem mnuAnd;
		private System.Windows.Forms.ToolStripMenuItem mnuOr;
		private System.Windows.Forms.ToolStripMenuItem mnuNot;
		private System.Windows.Forms.ToolStripMenuItem mnuXor;
		private System.Windows.Forms.ToolStripMenuItem mnuTrue;
		private System.Windows.Forms.ToolStripMenuItem mnuFalse;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem mnuMoveUp;
		private System.Windows.Forms.ToolStripMenuItem mnuMoveDown;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
		private System.Windows.Forms.ToolStripMenuItem mnuInsertAND;
		private System.Windows.Forms.ToolStripMenuItem mnuInsertOR;
		private System.Windows.Forms.ToolStripMenuItem mnuInsertXOR;
		private System.Windows.Forms.ToolStripMenuItem mnuInsertNOT;
		private System.Windows.Forms.ToolStripMenuItem mnuRemoveOperation;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
		private System.Windows.Forms.ToolStripMenuItem mnuCopy;
		private System.Windows.Forms.ToolStripMenuItem mnuPaste;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
		private System.Windows.Forms.ToolStripMenuItem mnuCloneFilter;
		private System.Windows.Forms.ToolStripMenuItem mnuClear;
		/// <summary>
		/// Image list whose keys are the strings returned by GetIconIndex and GetIconIndexSelected,
		/// plus the Root, RootGen and DATE keys used for the fixed top nodes. Renaming a key here
		/// breaks that mapping without any error.
		/// </summary>
		private System.Windows.Forms.ImageList ILIcons;
        /// <summary>
        /// Resource manager for this form's type. It is passed to CLanguage and to GetFilterTitle
        /// and GetFilterDescription for localized texts, and is separate from the local resources
        /// object that InitializeComponent uses for layout.
        /// </summary>
        private System.ComponentModel.ComponentResourceManager myResources = new System.ComponentModel.ComponentResourceManager(typeof(frmFilters));
		private System.Windows.Forms.TabPage tpGlobal;
        private System.Windows.Forms.ComboBox cbPropertyValue;
        private System.Windows.Forms.ComboBox cbCompareOperation;
        private System.Windows.Forms.TextBox txtRangeEnd;
        private System.Windows.Forms.TextBox txtRangeStart;
        private System.Windows.Forms.TextBox txtPropertyName;
        private System.Windows.Forms.Label lblRangeEnd;
        private System.Windows.Forms.Label lblRangeStart;
        private System.Windows.Forms.Label lblPropertyValue;
        private System.Windows.Forms.Label lblCompareOperation;
        private System.Windows.Forms.Label lblPropertyName;
		private System.Windows.Forms.DateTimePicker dtPropertyValue;
		private System.Windows.Forms.ComboBox cbTimeMode;
		private System.Windows.Forms.Label lblSelectTimeMode;
		private System.Windows.Forms.ToolStripMenuItem mnuEventLogMonitorV2;
		private System.Windows.Forms.ToolStripMenuItem mnuIUEventLogMonitorV2;
		private System.Windows.Forms.ToolStripMenuItem mnuIUCPUMemoryMonitor;
		private System.Windows.Forms.ToolStripMenuItem mnuCPUMemoryMonitor;
		private System.Windows.Forms.ToolStripMenuItem mnuIUSNMPMonitor;
		private System.Windows.Forms.Label lblOccurrences2;
		private System.Windows.Forms.TextBox txtOccurrencesTime;
		private System.Windows.Forms.Label lbltimeswithin;
		private System.Windows.Forms.TextBox txtOccurrencesCount;
		private System.Windows.Forms.CheckBox chkOccurrences;
		private System.Windows.Forms.CheckBox chkThreatNotFoundFilters;
		private System.Windows.Forms.Label lblSeconds;
		private System.Windows.Forms.TextBox txtMinimumWaitTime;
		private System.Windows.Forms.CheckBox chkMinimumWaitTime;
		private System.Windows.Forms.LinkLabel lblGCProp;
		private System.Windows.Forms.TextBox txtGlobalCondProperty;
		private System.Windows.Forms.CheckBox chkGlobalCondProperty;
		private System.Windows.Forms.RichTextBox txtComments;
		private System.Windows.Forms.ToolStripMenuItem mnuIURELPListener;
		private System.Windows.Forms.TextBox txtSaveIntoPropertyName;
		private System.Windows.Forms.CheckBox chkSaveIntoPropertyName;
		private System.Windows.Forms.LinkLabel lblMore;
		private System.Windows.Forms.ToolStripMenuItem deleteFilterToolStripMenuItem;
		private System.Windows.Forms.TabPage tpDate;
		private System.Windows.Forms.DateTimePicker dtCustomDate;
		private System.Windows.Forms.RadioButton rbProcessCustomDate;
		private System.Windows.Forms.RadioButton rbProcessAfterInstall;
		private System.Windows.Forms.RadioButton rbProcessAlways;
        private System.Windows.Forms.Button cmdBrowse;
        /// <summary>
        /// One tooltip shared by the tree hover text and the property value checks, so each use
        /// overwrites the icon, title and text left by the other.
        /// </summary>
        private System.Windows.Forms.ToolTip TTHelper;
        private System.Windows.Forms.TabPage tpComments;
        private System.Windows.Forms.TabPage tpAdvanced;
		/// <summary>
		/// Display names for the syslog facility drop-down. The index of each entry equals the code
		/// in its parentheses, and InitCustomcbPropertyValue pairs entry i with code i. The 24
		/// entries therefore cover codes 0 to 23 and must stay in this order.
		/// </summary>
		public static string[] SyslogFacilities = new string[]{
										  "KERN (0)",
										  "User (1)",
										  "MAIL (2)",
										  "DAEMON (3)",
										  "AUTH (4)",
										  "SYSLOG (5)",
										  "LPR (6)",
										  "NEWS (7)",
										  "UUCP (8)",
										  "CRON (9)",
										  "SYSTEMRESERVED10 (10)",
										  "SYSTEMRESERVED11 (11)",
										  "SYSTEMRESERVED12 (12)",
										  "SYSTEMRESERVED13 (13)",
										  "SYSTEMRESERVED14 (14)",
										  "SYSTEMRESERVED15 (15)",
										  "LOCAL0 (16)",
										  "LOCAL1 (17)",
										  "LOCAL2 (18)",
										  "LOCAL3 (19)",
										  "LOCAL4 (20)",
										  "LOCAL5 (21)",
										  "LOCAL6 (22)",
										  "LOCAL7 (23)"
									  };
		/// <summary>
		/// Display names for the syslog priority drop-down, paired by index with codes 0 to 7 in
		/// the same way as SyslogFacilities.
		/// </summary>
		public static string[] SyslogPriorities = new string[]{
										   "EMERGENCY (0)",
										   "ALERT (1)",
										   "CRITICAL (2)",
										   "ERROR (3)",
										   "WARNING (4)",
										   "NOTICE (5)",
										   "INFO (6)",
										   "DEBUG (7)"
									   };
        private ToolStripMenuItem toolStripMenuItem9;
        private ToolStripMenuItem mnuSpecificType;
        private ToolStripMenuItem mnuAgentIP;
        private System.Windows.Forms.ToolStripMenuItem mnuLocalHostname;
 
		/// <summary>
		/// Stores the reference only; nothing is read from the rule until InitFilters runs. Call
		/// this before the form loads, or before calling InitFilters directly.
		/// </summary>
		public void SetConfigRule(CConfigRule newConfigRule)
		{
			// assign the config rule to the local var
			m_myConfigRule = newConfigRule;
		}

		/// <summary>
		/// Returns the same rule reference, which SaveFilterChanges and SaveGlobalSettings update
		/// in place.
		/// </summary>
		public CConfigRule GetConfigRule()
		{
			// return assigned rule
			return m_myConfigRule;
		}

		/// <summary>
		/// Rebuilds the editor state from m_myConfigRule. The result of Clone() on the rule's root
		/// filter becomes the working tree, so edits reach the rule only through SaveFilterChanges.
		/// The details pane is hidden before the tree is built, and the global controls are filled
		/// last. Calling this again replaces the working tree, which discards tree edits made since
		/// the last SaveFilterChanges.
		/// </summary>
		public void InitFilters()
		{
            // clone the root filter 
            m_myRootFilter = (CConfigFilter)m_myConfigRule.GetRootFilter().Clone();

            // hide Filter Details
            HideFilterDetails();

            // init the treeview
            InitTreeView();

            // init the filter menu
            InitFilterMenu();

            // init global filters
            InitGlobalSettings();
		}

		/// <summary>
		/// Container for the designer components ctxFilters, ILIcons and TTHelper; it is released
		/// in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// InitializeComponent runs first so the controls exist. The working filter and the
		/// selection then start as null until InitFilters runs from the Load handler. The Resize
		/// handler attached here keeps the minimum sizes.
		/// </summary>
		public frmFilters()
		{
            InitializeComponent();

            // init local variables
			m_myRootFilter = null;
			m_curFilter = null;
			m_curTreeNode = null;

            // attach an onResize event
            this.Resize += new System.EventHandler(this.frmFilters_Resize);
		}

        /// <summary>
        /// This event fires each time the form gets resized.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmFilters_Resize(object sender, EventArgs e)
        {
            // Enforces a minimum form width of 600 pixels and a minimum details width of 320.
            // Example: a resize to 500 is set back to 600, which raises Resize again, but that
            // second call passes both checks.
            if (this.Width < 600)
                this.Width = 600;
            if (TCDetails.Width < 320)
                TCDetails.Width = 320;
          
            // update the controls
            this.PerformLayout(); this.Refresh();
        }

		/// <summary>
		/// Order matters here. The time-mode list is filled before any filter details can be shown,
		/// InitFilters needs the rule set by SetConfigRule, and InitMenu adjusts menu visibility
		/// last. Any exception is only written to debug output, which leaves the form partly
		/// initialized.
		/// </summary>
		private void frmFilters_Load(object sender, System.EventArgs e)
		{
            try
            {
                InitCbTimeMode();
                InitFilters();
                InitMenu();
                this.PerformLayout();               
                this.Refresh();
            }
            catch (Exception ex)    
            {
                CDebugHelper.DebugOutput(ex);               
            }
            finally
            {
                // Filling the global controls raises their CheckedChanged and TextChanged
                // handlers, and each of those calls SetToolBarSaved(true). This call in finally,
                // which runs even when initialization fails, passes false once loading is done.
                Globals.myMainForm.SetToolBarSaved(false);
            }
        }

        /// <summary>
        /// Selects the first item whose CompareInt IDCode equals iValue; when nothing matches, the
        /// selection is left as it was. Every item is cast to CompareInt, so a list holding other
        /// item types throws InvalidCastException. That exception is logged and ends the search.
        /// </summary>
        private void PreSelectComboboxByValue(ComboBox myComboBox, int iValue)
        {
            try
            {
                for (int i = 0; i < myComboBox.Items.Count; i++)
                {
                    if (((CompareInt)myComboBox.Items[i]).IDCode == iValue)
                    {
                        myComboBox.SelectedIndex = i;
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                CMisc.HandleException("PreSelectComboboxByValue INT", ex, false);
            }
        }

        /// <summary>
        /// String version of the overload above. It compares CompareString IDCode values with ==,
        /// so the match is ordinal and case-sensitive, and a null IDCode matches only a null
        /// szValue.
        /// </summary>
        private void PreSelectComboboxByValue(ComboBox myComboBox, string szValue)
        {
            try
            {
                for (int i = 0; i < myComboBox.Items.Count; i++)
                {
                    if (((CompareString)myComboBox.Items[i]).IDCode == szValue)
                    {
                        myComboBox.SelectedIndex = i;
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                CMisc.HandleException("PreSelectComboboxByValue STRING", ex, false);
            }
        }

        private void InitFilterMenu()
        {
        }

        /// <summary>
        /// Copies the rule's global settings into the tpGlobal and tpDate controls. A disabled
        /// occurrence or wait setting shows "0", and a disabled global condition shows an empty
        /// box. The custom date picker is enabled only in custom-date mode. A process mode other
        /// than the three known constants leaves the radio buttons unchanged. Exceptions are
        /// logged, and controls after the failing step keep their previous values.
        /// </summary>
        private void InitGlobalSettings()
        {
            try
            {
                // set up threat not found filters
                if (m_myConfigRule.GetThreatNotFoundFilters())
                {
                    chkThreatNotFoundFilters.Checked = true;
                }
                else
                {
                    chkThreatNotFoundFilters.Checked = false;
                }

                // set up occurrences
                if (m_myConfigRule.GetOccurrences())
                {
                    chkOccurrences.Checked = true;
                    txtOccurrencesCount.Text = m_myConfigRule.GetOccurrencesCount().ToString();
                    txtOccurrencesTime.Text = m_myConfigRule.GetOccurrencesTime().ToString();
                }
                else
                {
                    chkOccurrences.Checked = false;
                    txtOccurrencesCount.Text = "0";
                    txtOccurrencesTime.Text = "0";
                }

                // set up minimum wait time
                if (m_myConfigRule.GetMinimumWaitTimeEnabled())
                {
                    chkMinimumWaitTime.Checked = true;
                    txtMinimumWaitTime.Text = m_myConfigRule.GetMinimumWaitTime().ToString();
                }
                else
                {
                    chkMinimumWaitTime.Checked = false;
                    txtMinimumWaitTime.Text = "0";
                }

                // set up global condition property
                if (m_myConfigRule.GetGlobalCondPropertyEnabled())
                {
                    chkGlobalCondProperty.Checked = true;
                    txtGlobalCondProperty.Text = m_myConfigRule.GetGlobalCondProperty();
                }
                else
                {
                    chkGlobalCondProperty.Checked = false;
                    txtGlobalCondProperty.Text = "";
                }

                // init date time filters
                if (m_myConfigRule.GetProcessRuleMode() == CConfigRule.ModeAlways)
                {
                    rbProcessAlways.Checked = true;
                    dtCustomDate.Enabled = false;
                }
                else if (m_myConfigRule.GetProcessRuleMode() == CConfigRule.ModeAfterInstall)
                {
                    rbProcessAfterInstall.Checked = true;
                    dtCustomDate.Enabled = false;
                }
                else if (m_myConfigRule.GetProcessRuleMode() == CConfigRule.ModeCustomDate)
                {
                    rbProcessCustomDate.Checked = true;
                    dtCustomDate.Enabled = true;
                }
                // The stored date is a Unix timestamp. It is loaded whatever mode is selected, so
                // switching to custom date later shows the saved value.
                dtCustomDate.Value = CMisc.UnixTimeStampToDateTime(m_myConfigRule.GetProcessRuleDate());
            }
            catch (Exception ex)
            {
                CMisc.HandleException("InitGlobalSettings", ex, false);
            }
        }

        /// <summary>
        /// Writes the tpGlobal and tpDate controls back to the rule in the order shown. A disabled
        /// occurrence or wait setting is stored as -1, and a disabled global condition as an empty
        /// string. int.Parse throws on an empty box or on digits beyond the int range. The catch
        /// logs it; setters that already ran keep their new values, and the remaining settings are
        /// not written.
        /// </summary>
        private void SaveGlobalSettings()
        {
            try
            {
                // save threat not found filters
                if (chkThreatNotFoundFilters.Checked)
                {
                    m_myConfigRule.SetThreatNotFoundFilters(true);
                }
                else
                {
                    m_myConfigRule.SetThreatNotFoundFilters(false);
                }

                // save occurrences                
                m_myConfigRule.SetOccurrences(chkOccurrences.Checked);
                if (chkOccurrences.Checked)
                {
                    // Example: a count of "5" and a time of "60" are stored as 5 and 60. The boxes
                    // accept only digits through their KeyPress handlers, so a negative number
                    // cannot be typed.
                    m_myConfigRule.SetOccurrencesCount(int.Parse(txtOccurrencesCount.Text));
                    m_myConfigRule.SetOccurrencesTime(int.Parse(txtOccurrencesTime.Text));
                }
                else
                {
                    m_myConfigRule.SetOccurrencesCount(-1);
                    m_myConfigRule.SetOccurrencesTime(-1);
                }

                // save minimum wait time
                m_myConfigRule.SetMinimumWaitTimeEnabled(chkMinimumWaitTime.Checked);
                if (chkMinimumWaitTime.Checked)
                    m_myConfigRule.SetMinimumWaitTime(int.Parse(txtMinimumWaitTime.Text));
                else
                    m_myConfigRule.SetMinimumWaitTime(-1);

                // save global condition property
                m_myConfigRule.SetGlobalCondPropertyEnabled(chkGlobalCondProperty.Checked);
                if (chkGlobalCondProperty.Checked)
                    m_myConfigRule.SetGlobalCondProperty(txtGlobalCondProperty.Text);
                else
                    m_myConfigRule.SetGlobalCondProperty("");

                // save date time filters
                if (rbProcessAlways.Checked)
                    m_myConfigRule.SetProcessRuleMode(CConfigRule.ModeAlways);
                else if (rbProcessAfterInstall.Checked)
                    m_myConfigRule.SetProcessRuleMode(CConfigRule.ModeAfterInstall);
                else if (rbProcessCustomDate.Checked)
                    m_myConfigRule.SetProcessRuleMode(CConfigRule.ModeCustomDate);

                // The picker value is converted to a Unix time and cast to int. It is saved for
                // every mode, matching InitGlobalSettings, which loads it for every mode.
                m_myConfigRule.SetProcessRuleDate((int) CMisc.ConvertToTime_T(dtCustomDate.Value));
            }
            catch (Exception ex)
            {
                CMisc.HandleException("SaveGlobalSettings", ex, false);
            }        
        }

        /// <summary>
        /// Public entry point for committing the editor. The rule is given the result of
        /// m_myRootFilter.Clone() rather than the working root itself, and then the global settings
        /// are saved. InitFilters must have run first, since that is the only place m_myRootFilter
        /// is set.
        /// </summary>
        public void SaveFilterChanges()
        {
            // apply the filters to the rule
            m_myConfigRule.SetRootFilter((CConfigFilter)m_myRootFilter.Clone());

            // save global setting
            SaveGlobalSettings();
        }

		#region Control Events

		/// <summary>
		/// Writes the property name into the current filter and refreshes the node title, because
		/// the title is built from the filter's fields. The inequality test skips the write when
		/// the text already matches, for example when ShowFilterDetails fills the box.
		/// </summary>
		private void txtPropertyName_TextChanged(object sender, System.EventArgs e)
		{		
			if ((m_curFilter != null) && (m_curTreeNode != null) && (m_curFilter.GetPropertyName() != txtPropertyName.Text) && (!m_bFilterEventsDisable))
			{
				// set the new property name to the filter
				m_curFilter.SetPropertyName(txtPropertyName.Text);

				// update the Node Title
				m_curTreeNode.Text = m_curFilter.GetFilterTitle(myResources);

				// set the toolbar to unsaved
                Globals.myMainForm.SetToolBarSaved(true);
			}
		}

		/// <summary>
		/// Handles typing in the value box. For number properties the text must parse as an int,
		/// and for IP properties as an IPAddress. On failure an error tooltip is shown and the
		/// method returns before the filter is touched, so the filter keeps its last valid value.
		/// On success the tooltip is cleared and the text is stored. Other property types are
		/// stored without a check. Example: "12a" in a number filter shows the error; "12" is
		/// stored.
		/// </summary>
		private void cbPropertyValue_TextUpdate(object sender, System.EventArgs e)
		{
            if ((m_curFilter != null) && (m_curTreeNode != null) && (m_curFilter.GetPropertyValue() != cbPropertyValue.Text) && (!m_bFilterEventsDisable))
            {
                switch (m_curFilter.GetPropertyType())
                {
                    case CConfigFilter.TypeNumber:
                        int iTmpNum = 0;
                        // int.TryParse rejects anything outside the int range, such as
                        // "2147483648", which is why the message names 2147483647 as the maximum.
                        if (!int.TryParse(cbPropertyValue.Text, out iTmpNum))
                        {
                            TTHelper.ToolTipIcon = ToolTipIcon.Error;
                            TTHelper.ToolTipTitle = CLanguage.GetStringFromRessource("szIntCheckFailed", "Number Check failed", myResources);
                            TTHelper.SetToolTip(cbPropertyValue, CLanguage.GetStringFromRessource("szIntCheckFailedError", "Error, invalid number entered (max 2147483647): ", myResources) + cbPropertyValue.Text);
                            TTHelper.ShowAlways = true;
                            TTHelper.Show(CLanguage.GetStringFromRessource("szIntCheckFailedError", "Error, invalid number entered (max 2147483647): ", myResources) + cbPropertyValue.Text, cbPropertyValue);
                            return;
                        }
                        TTHelper.ToolTipIcon = ToolTipIcon.None;
                        TTHelper.ToolTipTitle = "";
                        TTHelper.SetToolTip(cbPropertyValue, "");
                        TTHelper.ShowAlways = false;
                        break;
                    case CConfigFilter.TypeIP:
                        System.Net.IPAddress IPAddr = new System.Net.IPAddress(0);
                        // IPAddress.TryParse accepts both IPv4 and IPv6 notation. The IPAddress(0)
                        // value is only a placeholder and is replaced through the out parameter.
                        if (!System.Net.IPAddress.TryParse(cbPropertyValue.Text, out IPAddr))
                        {
                            TTHelper.ToolTipIcon = ToolTipIcon.Error;
                            TTHelper.ToolTipTitle = CLanguage.GetStringFromRessource("szIpAddressCheckFailed", "IP Address Check failed", myResources);
                            TTHelper.SetToolTip(cbPropertyValue, CLanguage.GetStringFromRessource("szIpAddressCheckFailedError", "Error, invalid IP address entered: ", myResources) + cbPropertyValue.Text);
                            TTHelper.ShowAlways = true;
                            TTHelper.Show(CLanguage.GetStringFromRessource("szIpAddressCheckFailedError", "Error, invalid IP address entered: ", myResources) + cbPropertyValue.Text, cbPropertyValue);
                            return;
                        }
                        TTHelper.ToolTipIcon = ToolTipIcon.None;
                        TTHelper.ToolTipTitle = "";
                        TTHelper.SetToolTip(cbPropertyValue, "");
                        TTHelper.ShowAlways = false;
                        break;
                }

                m_curFilter.SetPropertyValue(cbPropertyValue.Text);
                m_curTreeNode.Text = m_curFilter.GetFilterTitle(myResources);
                Globals.myMainForm.SetToolBarSaved(true);
            }
		}

		/// <summary>
		/// Handles picking an entry from a custom drop-down list. The value stored is the selected
		/// item's IDCode, not the displayed text; for example, picking "LOCAL0 (16)" stores "16".
		/// Nothing is written when no item is selected or the item is neither a CompareInt nor a
		/// CompareString.
		/// </summary>
		private void cbPropertyValue_SelectedIndexChanged(object sender, System.EventArgs e)
		{
            if ((m_curFilter != null) && (m_curTreeNode != null) && (m_curFilter.GetPropertyValue() != cbPropertyValue.Text) && (!m_bFilterEventsDisable))
            {
                String szCBValue = GetCustomcbPropertyValue();
                if (szCBValue != null)
                {
                    m_curFilter.SetPropertyValue(szCBValue);
                    m_curTreeNode.Text = m_curFilter.GetFilterTitle(myResources);
                    Globals.myMainForm.SetToolBarSaved(true);
                }
            }
		}

        /// <summary>
        /// Stores the chosen compare operation, then calls SetFilterControls, because choosing or
        /// leaving the within-range operation must show or hide the range boxes. The IDCode test
        /// keeps the re-selection done by ShowFilterDetails from counting as an edit.
        /// </summary>
        private void cbCompareOperation_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if ((m_curFilter != null) && (m_curTreeNode != null) && (cbCompareOperation.SelectedItem != null) && (((CompareInt)cbCompareOperation.SelectedItem).IDCode != m_curFilter.GetCompareOperation()) && (!m_bFilterEventsDisable))
            {
                m_curFilter.SetCompareOperation(((CompareInt)cbCompareOperation.SelectedItem).IDCode);
                m_curTreeNode.Text = m_curFilter.GetFilterTitle(myResources);
                SetFilterControls(m_curFilter);
                Globals.myMainForm.SetToolBarSaved(true);
            }
        }

        /// <summary>
        /// Stores the selected time mode in the filter's optional value, where ShowFilterDetails
        /// reads it back to preselect cbTimeMode.
        /// </summary>
        private void cbTimeMode_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if ((m_curFilter != null) && (m_curTreeNode != null) && (cbTimeMode.SelectedItem != null) && (((CompareInt)cbTimeMode.SelectedItem).IDCode != m_curFilter.GetOptionalValue()) && (!m_bFilterEventsDisable))
            {
                m_curFilter.SetOptionalValue(((CompareInt)cbTimeMode.SelectedItem).IDCode);
                m_curTreeNode.Text = m_curFilter.GetFilterTitle(myResources);
                SetFilterControls(m_curFilter);
                Globals.myMainForm.SetToolBarSaved(true);
            }
        }

		/// <summary>
		/// Stores the range start whenever the box is not empty; an empty box leaves the filter's
		/// previous start in place. The KeyPress handler blocks non-digit typing, but digits beyond
		/// the int range make int.Parse throw. That is logged, and nothing is stored.
		/// </summary>
		private void txtRangeStart_TextChanged(object sender, System.EventArgs e)
		{
            try
            {
                if (((m_curFilter != null) && (m_curTreeNode != null)) && (!m_bFilterEventsDisable) && (txtRangeStart.Text.Length > 0))
                {
                    m_curFilter.SetRangeStart(int.Parse(txtRangeStart.Text));
                    m_curTreeNode.Text = m_curFilter.GetFilterTitle(myResources);
                    Globals.myMainForm.SetToolBarSaved(true);
                }
            }
            catch (Exception ex)
            {
                CMisc.HandleException("txtRangeStart_TextChanged", ex, false);
            }
		}

		/// <summary>
		/// Lets digits and control keys such as Backspace through, and discards every other typed
		/// character by marking the key as handled. The other numeric boxes on this form use the
		/// same rule.
		/// </summary>
		private void txtRangeStart_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			e.Handled = !(char.IsDigit(e.KeyChar) || char.IsControl(e.KeyChar));
		}

		/// <summary>
		/// Same handling as txtRangeStart_TextChanged, for the end of the range.
		/// </summary>
		private void txtRangeEnd_TextChanged(object sender, System.EventArgs e)
		{
            try
            {
                if ((m_curFilter != null) && (m_curTreeNode != null) && (!m_bFilterEventsDisable) && (txtRangeEnd.Text.Length > 0))
                {
                    m_curFilter.SetRangeEnd(int.Parse(txtRangeEnd.Text));
                    m_curTreeNode.Text = m_curFilter.GetFilterTitle(myResources);
                    Globals.myMainForm.SetToolBarSaved(true);
                }
            }
            catch (Exception ex)
            {
                CMisc.HandleException("txtRangeEnd_TextChanged", ex, false);
            }
		}

		/// <summary>
		/// Digits and control keys only, as for txtRangeStart.
		/// </summary>
		private void txtRangeEnd_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
            e.Handled = !(char.IsDigit(e.KeyChar) || char.IsControl(e.KeyChar));
		}

        /// <summary>
        /// Converts the picker's time of day into seconds since midnight and stores it as the
        /// property value when it differs. Example: 01:02:05 gives 5 + 2*60 + 1*3600 = 3725, the
        /// value ShowFilterDetails turns back into 01:02:05. The date part of the picker is
        /// ignored. A stored value that is not an integer makes int.Parse throw; that is logged and
        /// nothing is stored.
        /// </summary>
        private void dtPropertyValue_ValueChanged(object sender, System.EventArgs e)
        {
            try
            {
                if ((m_curFilter != null) && (m_curTreeNode != null) && (!m_bFilterEventsDisable))
                {
                    int iSeconds = dtPropertyValue.Value.Second + dtPropertyValue.Value.Minute * 60 + dtPropertyValue.Value.Hour * 3600;
                    if (int.Parse(m_curFilter.GetPropertyValue()) != iSeconds)
                    {
                        m_curFilter.SetPropertyValue(iSeconds.ToString());
                        m_curTreeNode.Text = m_curFilter.GetFilterTitle(myResources);
                        Globals.myMainForm.SetToolBarSaved(true);
                    }
                }
            }
            catch (Exception ex)
            {
                CMisc.HandleException("dtPropertyValue_ValueChanged", ex, false);
            }
        }

        /// <summary>
        /// Global and date settings belong to the rule, not to a filter. These handlers therefore
        /// only flag a change, and SaveGlobalSettings reads the values from the controls later.
        /// </summary>
        private void chkThreatNotFoundFilters_CheckedChanged(object sender, System.EventArgs e)
        {
            Globals.myMainForm.SetToolBarSaved(true);
        }

        private void chkOccurrences_CheckedChanged(object sender, System.EventArgs e)
        {
            Globals.myMainForm.SetToolBarSaved(true);
        }

        private void chkMinimumWaitTime_CheckedChanged(object sender, System.EventArgs e)
        {
            Globals.myMainForm.SetToolBarSaved(true);
        }

        private void chkGlobalCondProperty_CheckedChanged(object sender, System.EventArgs e)
        {
            Globals.myMainForm.SetToolBarSaved(true);
        }

        private void txtOccurrencesCount_TextChanged(object sender, System.EventArgs e)
        {
            Globals.myMainForm.SetToolBarSaved(true);
        }

        private void txtOccurrencesTime_TextChanged(object sender, System.EventArgs e)
        {
            Globals.myMainForm.SetToolBarSaved(true);
        }

        private void txtMinimumWaitTime_TextChanged(object sender, System.EventArgs e)
        {
            Globals.myMainForm.SetToolBarSaved(true);
        }

        private void txtGlobalCondProperty_TextChanged(object sender, System.EventArgs e)
        {
            Globals.myMainForm.SetToolBarSaved(true);
        }

        /// <summary>
        /// Numeric-only input for the global settings boxes, matching the int.Parse calls in
        /// SaveGlobalSettings.
        /// </summary>
        private void txtOccurrencesCount_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            e.Handled = !(char.IsDigit(e.KeyChar) || char.IsControl(e.KeyChar));
        }

        private void txtOccurrencesTime_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            e.Handled = !(char.IsDigit(e.KeyChar) || char.IsControl(e.KeyChar));
        }

        private void txtMinimumWaitTime_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            e.Handled = !(char.IsDigit(e.KeyChar) || char.IsControl(e.KeyChar));
        }

		/// <summary>
		/// Opens the main form's shared insert menu for the global condition box. The settings list
		/// placed in that menu's Tag tells it which form and text box to write into, and that the
		/// insert mode is Replace. The replace entry is hidden first. The menu is shown at the
		/// cursor position, converted to coordinates relative to the label.
		/// </summary>
		private void lblGCProp_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// Init the insert Sortedlist 
			SortedList listSettings = new SortedList();

			// Init controls
			listSettings.Add("configsettingform", this);
			// The control entry and the text box entry both point at the same box here.
			listSettings.Add("configsettingcontrol", txtGlobalCondProperty);
            listSettings.Add("configsettingtextbox", txtGlobalCondProperty);
			listSettings.Add("configsettinginsertmode", InsertModes.Replace);

			// hide the replace menu item
			Globals.myMainForm.replaceWithToolStripMenuItem.Visible = false;

			// Attach collection
			Globals.myMainForm.ctxInsert.Tag = listSettings;
                
			// Open menu
			Globals.myMainForm.ctxInsert.Show(lblGCProp, lblGCProp.PointToClient(Cursor.Position));
		}


        /// <summary>
        /// Comments belong to the current filter of any kind, operators included, because
        /// ShowFilterDetails shows the comments tab for every filter.
        /// </summary>
        private void txtComments_TextChanged(object sender, System.EventArgs e)
        {
            if ((m_curFilter != null) && (m_curTreeNode != null) && (!m_bFilterEventsDisable))
            {
                m_curFilter.SetComments(txtComments.Text);
                Globals.myMainForm.SetToolBarSaved(true);
            }
        }

        /// <summary>
        /// Lets the user pick a path for a file property. CheckFileExists and CheckPathExists are
        /// off, so a file that does not exist yet can be chosen, and the dialog opens at the
        /// current value. After OK, the handler calls cbPropertyValue_TextUpdate itself so the
        /// chosen path goes through the same handling and is stored in the filter.
        /// </summary>
        private void cmdBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog myOpenFileDialog = new OpenFileDialog()
                {
                    CheckFileExists = false,
                    CheckPathExists = false,
                    FileName = cbPropertyValue.Text
                };

                if (myOpenFileDialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    // apply the changes to the cbPropertyValue
                    cbPropertyValue.Text = myOpenFileDialog.FileName;

                    // fire the update event to update the filter as well ;)
                    cbPropertyValue_TextUpdate(sender, e);
                }
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

		#endregion

		#region TreeView

		/// <summary>
		/// Rebuilds the tree from scratch. Three top-level nodes are added with the keys
		/// KEY_GLOBAL, KEY_DATE and KEY_FILTERS, and the same strings as Tag, which
		/// TVFilters_AfterSelect uses to choose the page to show. The working root filter and its
		/// descendants go under KEY_FILTERS, and since NewNodeKeys ends up pointing at that node,
		/// only the filter branch is expanded. Exceptions are only written to debug output.
		/// </summary>
		private void InitTreeView()
		{
			try
			{
				// Local objects
				System.Windows.Forms.TreeNode NewNodeKeys = null;

				// Clear Treeevie
				TVFilters.Nodes.Clear();

				// Add Nodes
				NewNodeKeys = TVFilters.Nodes.Add("KEY_GLOBAL", CLanguage.GetStringFromRessource("szGlobalConditions", "szGlobalConditions", myResources), "RootGen", "RootGen");
				NewNodeKeys.Tag = "KEY_GLOBAL";
                NewNodeKeys = TVFilters.Nodes.Add("KEY_DATE", CLanguage.GetStringFromRessource("szDateConditions", "szDateConditions", myResources), "DATE", "DATE");
                NewNodeKeys.Tag = "KEY_DATE";
                NewNodeKeys = TVFilters.Nodes.Add("KEY_FILTERS", CLanguage.GetStringFromRessource("szFilterConditions", "szFilterConditions", myResources), "Root", "Root");
				NewNodeKeys.Tag = "KEY_FILTERS";

				// if the root key has a filter attached add it
				if (m_myRootFilter != null)
				{
					// The root filter's node is named ROOTFILTER, and AddTreeNode derives every
					// descendant's name from it.
					System.Windows.Forms.TreeNode NewtreeNode01 = AddTreeNode(TVFilters.Nodes["KEY_FILTERS"], "ROOTFILTER", m_myRootFilter);
				}

				// expand the base nodes
				NewNodeKeys.ExpandAll();
			}
			catch(Exception ex)
			{
                CDebugHelper.DebugOutput(ex);                
			}
		}

        /// <summary>
        /// Adds a node for myFilter under myParentNode and recurses into its child list, so one
        /// call creates a whole subtree. The node's Tag is the filter itself, which is how every
        /// handler finds the filter behind a node. Child names append \F and a 1-based position to
        /// the parent's name; for example, the second child of ROOTFILTER is ROOTFILTER\F2, and
        /// that child's first child is ROOTFILTER\F2\F1. Returns the node created for myFilter.
        /// </summary>
        private TreeNode AddTreeNode(TreeNode myParentNode, string szNodeID, CConfigFilter myFilter)
        {
            TreeNode treeNode = null;

            treeNode = myParentNode.Nodes.Add(szNodeID, myFilter.GetFilterTitle(myResources), GetIconIndex(myFilter), GetIconIndexSelected(myFilter));
            treeNode.Tag = myFilter;

            // check if the filter repository has child filters
            if (myFilter.GetChildFilterCount() > 0)
            {
                int iCounter = 1;
                foreach (CConfigFilter myChildFilter in myFilter.GetChildFilterList())
                {
                    this.AddTreeNode(treeNode, szNodeID + "\\F" + iCounter.ToString(), myChildFilter);
                    iCounter++;
                }
            }
            return treeNode;
        }
		/// <summary>
		/// Maps the filter's operation type to an ILIcons image key; a type not listed here yields
		/// an empty key.
		/// </summary>
		private string GetIconIndex(CConfigFilter m_myRootFilter)
		{
			string szRetVal = "";

			switch(m_myRootFilter.GetOperationType())
			{
				case CConfigFilter.TypeAnd:
					szRetVal = "and";
					break;
				case CConfigFilter.TypeOr:
					szRetVal = "or";
					break;
				case CConfigFilter.TypeXor:
					szRetVal = "xor";
					break;
				case CConfigFilter.TypeNot:
					szRetVal = "not";
					break;
				case CConfigFilter.TypeFilter:
					szRetVal = "eval";
					break;
                case CConfigFilter.TypeTrue:
					szRetVal = "true";
					break;
                case CConfigFilter.TypeFalse:
					szRetVal = "false";
					break;
			}

				return(szRetVal);
		}

		/// <summary>
		/// Same mapping as GetIconIndex with the _s suffix for the selected-state image; for
		/// example, an OR filter uses "or" and "or_s".
		/// </summary>
		private string GetIconIndexSelected(CConfigFilter m_myRootFilter)
		{
			string szRetVal = "";

			switch(m_myRootFilter.GetOperationType())
			{
				case CConfigFilter.TypeAnd:
					szRetVal = "and_s";
					break;
				case CConfigFilter.TypeOr:
					szRetVal = "or_s";
					break;
				case CConfigFilter.TypeXor:
					szRetVal = "xor_s";
					break;
				case CConfigFilter.TypeNot:
					szRetVal = "not_s";
					break;
				case CConfigFilter.TypeFilter:
					szRetVal = "eval_s";
					break;
                case CConfigFilter.TypeTrue:
					szRetVal = "true_s";
					break;
                case CConfigFilter.TypeFalse:
					szRetVal = "false_s";
					break;
			}

				return(szRetVal);
		}

		/// <summary>
		/// Decides what the details pane shows for the newly selected node. A filter node loads its
		/// filter into the detail controls with the event gate closed. KEY_GLOBAL and KEY_DATE show
		/// their tab pages. Any other node, KEY_FILTERS included, hides the pane. SetFilterControls
		/// then enables commands for the selected filter, or disables all of them when the node has
		/// no filter. The tree is disabled and a wait cursor shown during the work, and both are
		/// restored in finally.
		/// </summary>
		private void TVFilters_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{            
            if (sender != null)
            {
                try
                {
                    TVFilters.Enabled = false;
                    this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                    // Clearing the current pair first means a non-filter node leaves no earlier
                    // filter behind for the detail handlers to write into.
                    m_curFilter = null;
                    m_curTreeNode = null;
                    if (e.Node.Tag != null)
                    {
                        // The type checks compare the full type name as a string, so they match
                        // only CConfigFilter itself in this namespace, not a subclass.
                        if (e.Node.Tag.GetType().UnderlyingSystemType.ToString() == "telvizo.configuration.client.CConfigFilter")
                        {
                            m_curTreeNode = e.Node;
                            m_curFilter = (CConfigFilter)e.Node.Tag;
                            // Closing the gate while ShowFilterDetails fills the controls stops
                            // their change handlers from writing the same values back and flagging
                            // a change.
                            m_bFilterEventsDisable = true;
                            ShowFilterDetails(m_curFilter);
                            m_bFilterEventsDisable = false;
                        }
                        else if (e.Node.Tag.GetType().UnderlyingSystemType.ToString() == "System.String")
                        {
                            string key = (string)e.Node.Tag;
                            if (key == "KEY_GLOBAL")
                                ShowGlobalFilters();
                            else if (key == "KEY_DATE")
                                ShowDateFilters();
                            else
                                HideFilterDetails();
                        }
                        else
                            HideFilterDetails();
                    }
                    else
                        HideFilterDetails();

                    SetFilterControls(m_curFilter);
                }
                catch (Exception ex)
                {
                    CMisc.HandleException("TVMain_NodeMouseClick LeftClick frmMain", ex);
                }
                finally
                {
                    this.Cursor = System.Windows.Forms.Cursors.Default;
                    TVFilters.Enabled = true;
                    // Select puts keyboard focus back on the tree after it was disabled for the
                    // update.
                    TVFilters.Select();
                }
            }
            else
                HideFilterDetails();
		}

		/// <summary>
		/// Moving the selection first lets a right-click open the context menu for the clicked
		/// node, because the menu commands act on SelectedNode through GetSelectedFilter.
		/// </summary>
		private void TVFilters_NodeMouseClick(object sender, System.Windows.Forms.TreeNodeMouseClickEventArgs e)
		{
            // move the selection to the clicked node
            TVFilters.SelectedNode = e.Node;

            // check if right or left mouse button was clicked
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
    
            }
		}

		/// <summary>
		/// Starts a move drag only for filter nodes whose filter has a parent, so neither the root
		/// filter nor the three fixed nodes can be dragged. DoDragDrop is called in finally, after
		/// the checks.
		/// </summary>
		private void TVFilters_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
		{		
			TreeNode objTreeNode = null;
			CConfigFilter myFilter = null;

			try
			{
				// check the item if it is a tree node and if it has a config filter attached to it
				if ((e.Item != null) && (e.Item.GetType().UnderlyingSystemType.ToString() == "System.Windows.Forms.TreeNode"))
				{
					objTreeNode = (TreeNode) e.Item;
					if ((objTreeNode.Tag != null) && (objTreeNode.Tag.GetType().UnderlyingSystemType.ToString() == "telvizo.configuration.client.CConfigFilter"))
					{
						myFilter = (CConfigFilter) objTreeNode.Tag;
					}
				}
			}
			catch (Exception ex)
			{
				CMisc.HandleException("TVFilters_ItemDrag frmMain", ex);			
			}
			finally
			{
                // only allow nodes with a filter attachted and non our root nodes
                if ((myFilter != null) && (myFilter.GetParentFilter() != null))
                    DoDragDrop(e.Item, System.Windows.Forms.DragDropEffects.Move);
			}
		}

		/// <summary>
		/// Allows a drop only when the dragged node carries a filter and the node under the cursor
		/// is a different filter node that CanAddFilter accepts: an AND or OR, a NOT without a
		/// child, or an XOR with at most one child. Any other position, or an exception, sets the
		/// no-drop effect.
		/// </summary>
		private void TVFilters_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			TreeNode objTreeNode = null;
			CConfigFilter myFilter = null;

			// default to no drag
			bool canDrop = false;
			try
			{
				// The drag data is the TreeNode that TVFilters_ItemDrag passed to DoDragDrop.
				if ((e.Data != null) && (e.Data.GetDataPresent(typeof(System.Windows.Forms.TreeNode))))
				{
					// Retrieve the Item being dragged
					objTreeNode = (TreeNode) e.Data.GetData(typeof(System.Windows.Forms.TreeNode));
					// This handler compares the Tag's type with typeof, while the others compare
					// type names. Both accept only CConfigFilter itself.
					if ((objTreeNode.Tag != null) && (objTreeNode.Tag.GetType() == typeof(CConfigFilter)))
					{
						// get the config filter
						myFilter = (CConfigFilter) objTreeNode.Tag;
				      
						// Find the node underneath the cursor in the TreeView
						System.Drawing.Point pt;
						// Drag coordinates arrive in screen coordinates and must be converted to
						// the tree's client area before GetNodeAt can find the node.
						pt = this.TVFilters.PointToClient(new Point(e.X, e.Y));
						TreeNode dragOverNode = this.TVFilters.GetNodeAt(pt);

						// Dragged Node is the node that will be dragged and dropped to another place
						if (dragOverNode != objTreeNode)
						{
							// Dragover Node is the node underneath the cursor
							if ((dragOverNode != null) && (dragOverNode.Tag != null) && (dragOverNode.Tag.GetType() == typeof(CConfigFilter)))
							{
								CConfigFilter dragOverFilter = (CConfigFilter) dragOverNode.Tag;
								if (CanAddFilter(dragOverFilter))
									canDrop = true;
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				CMisc.HandleException("TVFilters_DragOver frmMain", ex);			
			}
			finally
			{
                // if all conditions are ok allow a move operation
                if (canDrop)
                    e.Effect = DragDropEffects.Move;
                else
                    e.Effect = DragDropEffects.None;
            }
		}

		/// <summary>
		/// Repeats the DragOver checks, then moves the filter. It is removed from its old parent
		/// and added as a child of the target. After that the tree node is detached and appended
		/// under the target node so the tree matches the model. The target is expanded to show the
		/// moved node, and the change is flagged.
		/// </summary>
		private void TVFilters_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			TreeNode objTreeNode = null;
			CConfigFilter myFilter = null;

			try
			{
				if ((e.Data != null) && (e.Data.GetDataPresent(typeof(System.Windows.Forms.TreeNode))))
				{
					// Retrieve the Item being dragged
					objTreeNode = (TreeNode) e.Data.GetData(typeof(System.Windows.Forms.TreeNode));
					if ((objTreeNode.Tag != null) && (objTreeNode.Tag.GetType().UnderlyingSystemType.ToString() == "telvizo.configuration.client.CConfigFilter"))
					{
						// get the config filter
						myFilter = (CConfigFilter) objTreeNode.Tag;
				      
						// Find the node underneath the cursor in the TreeView
						System.Drawing.Point pt;
						pt = this.TVFilters.PointToClient(new Point(e.X, e.Y));
						TreeNode dragOverNode = this.TVFilters.GetNodeAt(pt);

						// Dragged Node is the node that will be dragged and dropped to another place
						if (dragOverNode != objTreeNode)
						{
							// Dragover Node is the node underneath the cursor
							if ((dragOverNode.Tag != null) && (dragOverNode.Tag.GetType().UnderlyingSystemType.ToString() == "telvizo.configuration.client.CConfigFilter"))
							{
								CConfigFilter dragOverFilter = (CConfigFilter) dragOverNode.Tag;
								// Model first, tree second: the filter leaves its old parent's
								// child list before it is added to the target, and only then does
								// the node follow.
								if (CanAddFilter(dragOverFilter))
								{
									// remove the filter from the parent
									myFilter.GetParentFilter().RemoveChildFilter(myFilter);
								
									// Add the filter to the new parent
									dragOverFilter.AddChildFilter(myFilter);

									// remove the node from treeview
									objTreeNode.Remove();
									dragOverNode.Nodes.Add(objTreeNode);

									// expand the dragover node
									dragOverNode.Expand();

									// Show that changes need to be saved
                                    Globals.myMainForm.SetToolBarSaved(true);
								}
							}
						}
					}
				}
			}
			catch(Exception ex)
			{
                CMisc.HandleException("TVFilters_DragDrop frmMain", ex);
			}        
		}

		/// <summary>
		/// Shows the hovered filter's title and description as the tree tooltip, or clears the
		/// tooltip over the fixed nodes.
		/// </summary>
		private void TVFilters_NodeMouseHover(object sender, System.Windows.Forms.TreeNodeMouseHoverEventArgs e)
		{
			CConfigFilter myFilter = null;

            if (e.Node != null)
                if ((e.Node.Tag != null) && (e.Node.Tag.GetType().UnderlyingSystemType.ToString() == "telvizo.configuration.client.CConfigFilter"))
                {
                    myFilter = (CConfigFilter) e.Node.Tag;
                }

			SetTreeViewTooltip(myFilter);
		}	

		#endregion

		#region Filter Details Layout

		/// <summary>
		/// Fills the details pane from one filter. Plain filters get the details, comments and
		/// advanced tabs; operator nodes get only the comments tab. For plain filters, the property
		/// type decides which value editor is visible, the compare list is rebuilt for that type,
		/// and the stored operation, value, range and save-into settings are loaded. Callers close
		/// the event gate first so that filling the controls does not write back into the filter.
		/// </summary>
		private void ShowFilterDetails(CConfigFilter myConfigFilter)
        {        
            // make tabcontol visible            
            if (!TCDetails.Visible)
                TVFilters.Height -= TCDetails.Height;

            // Only TypeFilter nodes carry a property to compare; every other operation type goes
            // to the else branch at the end.
            if (myConfigFilter.GetOperationType() == CConfigFilter.TypeFilter)
            {
                // show TabControl
                TCDetails.Visible = true;
                TCDetails.TabPages.Clear();
                TCDetails.TabPages.Add(this.tpDetails);
                TCDetails.TabPages.Add(this.tpComments);
                TCDetails.TabPages.Add(this.tpAdvanced);
                // Pages are looked up by their Name, so the names tpDetails and tpComments set in
                // InitializeComponent must stay as they are.
                TCDetails.SelectedTab = TCDetails.TabPages["tpDetails"];

                // préselect some controls
                FillCompareList(myConfigFilter.GetPropertyType());

                // Chooses the value editor. Text-like, number and IP types use the editable combo
                // box. Date-time uses the time picker plus the time-mode list. File types use the
                // combo box with a Browse button and a read-only property name.
                switch (myConfigFilter.GetPropertyType())
                {
                    case CConfigFilter.TypeFlexible:
                    case CConfigFilter.TypeString:
                    case CConfigFilter.TypeNumber:
                    case CConfigFilter.TypeIP:
                        txtPropertyName.ReadOnly = false;
                        lblSelectTimeMode.Visible = false;
                        cbTimeMode.Visible = false;
                        dtPropertyValue.Visible = false;
                        cbPropertyValue.Visible = true;
                        cmdBrowse.Visible = false;
                        break;
                    case CConfigFilter.TypeDateTime:
                        lblSelectTimeMode.Visible = true;
                        cbTimeMode.Visible = true;
                        cbPropertyValue.Visible = false;
                        dtPropertyValue.Visible = true;
                        // The time picker takes the combo box's place on the tab.
                        dtPropertyValue.Top = cbPropertyValue.Top;
                        cmdBrowse.Visible = false;
                        // The stored value is seconds since midnight. Example: 3725 gives 3725 /
                        // 3600 = 1 hour, (3725 % 3600) / 60 = 2 minutes and 3725 % 60 = 5 seconds,
                        // shown as 01:02:05 on a fixed 1970-01-01 date. A value of 86400 or more
                        // gives an hour above 23, which the DateTime constructor rejects with an
                        // exception.
                        int iTimeValueSeconds = int.Parse(myConfigFilter.GetPropertyValue());
                        int iTimeValueHours = iTimeValueSeconds / 3600;
                        int iTimeValueMinutes = (iTimeValueSeconds % 3600) / 60;
                        int iTimeValueSecond = (iTimeValueSeconds % 3600) % 60;
                        dtPropertyValue.Value = new DateTime(1970, 01, 01,
                            iTimeValueHours,
                            iTimeValueMinutes,
                            iTimeValueSecond);

                        // select timemode value
                        PreSelectComboboxByValue(cbTimeMode, myConfigFilter.GetOptionalValue());
                        break;
                    case CConfigFilter.TypeFile:
                        // File filters keep the property name fixed, since the file-exists entry
                        // creates them with the name fileexists. The Browse button is placed 8
                        // pixels right of the value box.
                        txtPropertyName.ReadOnly = true;
                        lblSelectTimeMode.Visible = false;
                        cbTimeMode.Visible = false;
                        dtPropertyValue.Visible = false;
                        cbPropertyValue.Visible = true;
                        cmdBrowse.Left = cbPropertyValue.Left + cbPropertyValue.Width + 8;
                        cmdBrowse.Visible = true;
                        break;
                    default:
                        txtPropertyName.ReadOnly = false;
                        lblSelectTimeMode.Visible = false;
                        cbTimeMode.Visible = false;
                        dtPropertyValue.Visible = false;
                        cbPropertyValue.Visible = true;
                        cmdBrowse.Visible = false;
                        break;
                }

                txtPropertyName.Text = myConfigFilter.GetPropertyName();

                // select the correct compare operation
                PreSelectComboboxByValue(cbCompareOperation, myConfigFilter.GetCompareOperation());

                // set the _propertyvalue and _valueslist                
                switch (myConfigFilter.GetPropertyValueType())
                {
                    // Custom combo values get a fixed drop-down list chosen by property name. All
                    // other filters use a free-text box.
                    case CConfigFilter.TypeCustomComboBox:
                        InitCustomcbPropertyValue(myConfigFilter, cbPropertyValue);
                        break;
                    default:
                        // The data source is removed and DisplayMember reset so a list bound for
                        // an earlier custom filter does not stay attached before Text is set.
                        cbPropertyValue.DisplayMember = "";
                        cbPropertyValue.DataSource = null;
                        cbPropertyValue.DropDownStyle = ComboBoxStyle.DropDown;
                        cbPropertyValue.Text = myConfigFilter.GetPropertyValue();
                        break;
                }

                // set range start and end
                if (myConfigFilter.GetCompareOperation() == CConfigFilter.ContainsInRangeOperation)
                {
                    // The range boxes are filled and laid out in a row starting at the value box's
                    // left edge, each control 8 pixels right of the previous one. For other
                    // operations they are reset to 0, and SetFilterControls hides them.
                    txtRangeStart.Text = myConfigFilter.GetRangeStart().ToString();
                    txtRangeEnd.Text = myConfigFilter.GetRangeEnd().ToString();
                    this.lblRangeStart.Left = this.cbPropertyValue.Left;
                    this.txtRangeStart.Left = lblRangeStart.Left + lblRangeStart.Width + 8;
                    this.lblRangeEnd.Left = txtRangeStart.Left + txtRangeStart.Width + 8;
                    this.txtRangeEnd.Left = lblRangeEnd.Left + lblRangeEnd.Width + 8;
                }
                else
                {
                    txtRangeStart.Text = "0";
                    txtRangeEnd.Text = "0";
                }

                // set details for save into capability
                this.txtSaveIntoPropertyName.Text = myConfigFilter.GetSaveIntoPropertyName();
                // Save-into is on only when the stored flag is 1; any other value shows it off
                // with the name box disabled. The name is loaded either way.
                if (myConfigFilter.GetSaveIntoProperty() == 1)
                {
                    this.chkSaveIntoPropertyName.Checked = true;
                    this.txtSaveIntoPropertyName.Enabled = true;
                }
                else
                {
                    this.chkSaveIntoPropertyName.Checked = false;
                    this.txtSaveIntoPropertyName.Enabled = false;
                }
            }
            // operators only show the comments page
            else
            {
                // show TabControl
                TCDetails.Visible = true;
                // Operators have no property of their own, so only the comments tab is offered.
                TCDetails.TabPages.Clear();
                TCDetails.TabPages.Add(this.tpComments);
                TCDetails.SelectedTab = TCDetails.TabPages["tpComments"];
            }

            // set comments
            txtComments.Text = myConfigFilter.GetComments();
		}

        /// <summary>
        /// Shows only the global settings page. As in ShowFilterDetails, the tree is shortened by
        /// the tab control's height only when the pane was hidden, and HideFilterDetails gives that
        /// height back.
        /// </summary>
        private void ShowGlobalFilters()
        {
            // make tabcontol visible            
            if (!TCDetails.Visible)
                TVFilters.Height -= TCDetails.Height;

            // show TabControl
            TCDetails.Visible = true;
            TCDetails.TabPages.Clear();
            TCDetails.TabPages.Add(this.tpGlobal);
            TCDetails.SelectedTab = TCDetails.TabPages["tpGlobal"];
        }

        /// <summary>
        /// Shows only the date settings page, with the same height handling as ShowGlobalFilters.
        /// </summary>
        private void ShowDateFilters()
        {
            // make tabcontol visible            
            if (!TCDetails.Visible)
                TVFilters.Height -= TCDetails.Height;

            // show TabControl
            TCDetails.Visible = true;
            TCDetails.TabPages.Clear();
            TCDetails.TabPages.Add(this.tpDate);
            TCDetails.SelectedTab = TCDetails.TabPages["tpDate"];        
        }

		/// <summary>
		/// Hides the pane, removes its pages and adds the tab control's height back to the tree.
		/// InitFilters calls it before the tree is built, and AfterSelect calls it for nodes that
		/// have no details.
		/// </summary>
		private void HideFilterDetails()
        {            
            // hide tabSetDetails
            TCDetails.Visible = false;
            TCDetails.TabPages.Clear();
			// give the space back to the treeview
			TVFilters.Height += TCDetails.Height;
		}

        #endregion

        #region Filter Details Actions

        /// <summary>
        /// Rebuilds the compare operation list for a property type and binds it to
        /// cbCompareOperation. Number, IP and custom drop-down types offer =, Not =, &gt; and &lt;.
        /// Date-time drops Not =. Types 2, 4 (used by the weekday entries) and TypeExtBool offer =
        /// and Not =. Text types offer contains, does not contain, within range, the two equality
        /// tests and regex match. File types offer only is equal. An unlisted type gets an empty
        /// list.
        /// </summary>
        private void FillCompareList(int iPropertyType)
        {
            ArrayList myCompareList = new ArrayList();

            switch (iPropertyType)
            {
                case CConfigFilter.TypeNumber:
                case CConfigFilter.TypeCustomComboBox:
                case CConfigFilter.TypeIP:
                case CConfigFilter.TypeExtNumber:
                    myCompareList.Add(new CompareInt("=", CConfigFilter.EqualsOperation));
                    myCompareList.Add(new CompareInt("Not =", CConfigFilter.NotEqualsOperation));
                    myCompareList.Add(new CompareInt(">", CConfigFilter.GreaterThanOperation));
                    myCompareList.Add(new CompareInt("<", CConfigFilter.LessThanOperation));
                    break;
                case CConfigFilter.TypeDateTime:
                    myCompareList.Add(new CompareInt("=", CConfigFilter.EqualsOperation));
                    myCompareList.Add(new CompareInt(">", CConfigFilter.GreaterThanOperation));
                    myCompareList.Add(new CompareInt("<", CConfigFilter.LessThanOperation));
                    break;
                case 2:
                case 4:
                case CConfigFilter.TypeExtBool:
                    myCompareList.Add(new CompareInt("=", CConfigFilter.EqualsOperation));
                    myCompareList.Add(new CompareInt("Not =", CConfigFilter.NotEqualsOperation));
                    break;
                case CConfigFilter.TypeFlexible:
                case CConfigFilter.TypeString:
                case CConfigFilter.TypeExtString:
                    myCompareList.Add(new CompareInt("contains", CConfigFilter.ContainsOperation));
                    myCompareList.Add(new CompareInt("does not contain", CConfigFilter.DoesNotContainOperation));
                    myCompareList.Add(new CompareInt("contains within range", CConfigFilter.ContainsInRangeOperation));
                    myCompareList.Add(new CompareInt("is equal", CConfigFilter.IsEqualOperation));
                    myCompareList.Add(new CompareInt("is not equal", CConfigFilter.IsNotEqualOperation));
                    myCompareList.Add(new CompareInt("match regex", CConfigFilter.MatchOperation));
                    break;
                case CConfigFilter.TypeFile:
                    myCompareList.Add(new CompareInt("is equal", CConfigFilter.IsEqualOperation));
                    break;
            }

            // Binding the new list raises SelectedIndexChanged. ShowFilterDetails calls this
            // method with the event gate closed and then selects the stored operation.
            cbCompareOperation.DataSource = myCompareList;
            cbCompareOperation.DisplayMember = "DisplayName";
        }

        /// <summary>
        /// Returns the selected item's IDCode as a string, for example "3" for CompareInt code 3.
        /// Returns null when nothing is selected or the item is of another type.
        /// </summary>
        private String GetCustomcbPropertyValue()
        {
            String szRetVal = null;
            if (cbPropertyValue.SelectedIndex != -1)
            {
                object SelObject = cbPropertyValue.Items[cbPropertyValue.SelectedIndex];
                if (SelObject.GetType().FullName == "telvizo.configuration.client.CompareInt")
                    szRetVal = ((CompareInt)SelObject).IDCode.ToString();
                if (SelObject.GetType().FullName == "telvizo.configuration.client.CompareString")
                    szRetVal = ((CompareString)SelObject).IDCode;
            }
            return szRetVal;
        }

        /// <summary>
        /// Fills the time-mode list once, during Load, with six entries that combine the default,
        /// local and UTC labels with the received and device-reported labels. Each entry's IDCode
        /// is the CConfigFilter constant stored in a filter's optional value. The list is a
        /// drop-down list, so only these six modes can be chosen.
        /// </summary>
        private void InitCbTimeMode()
        {
            cbTimeMode.Items.Clear();
            ArrayList myCompareListTimeMode = new ArrayList();

            myCompareListTimeMode.Add(new CompareInt(CLanguage.GetStringFromRessource("szDefaultTimemode", "szDefaultTimemode", myResources) + " - " + CLanguage.GetStringFromRessource("szReceivedTime", "szReceivedTime", myResources), CConfigFilter.DefaultRecievedTimeMode));
            myCompareListTimeMode.Add(new CompareInt(CLanguage.GetStringFromRessource("szDefaultTimemode", "szDefaultTimemode", myResources) + " - " + CLanguage.GetStringFromRessource("szDeviceReportedTime", "szDeviceReportedTime", myResources), CConfigFilter.DefaultDeviceReportedTimeMode));
            myCompareListTimeMode.Add(new CompareInt(CLanguage.GetStringFromRessource("szLocalTime", "szLocalTime", myResources) + " - " + CLanguage.GetStringFromRessource("szReceivedTime", "szReceivedTime", myResources), CConfigFilter.LocalieRecievedTimeMode));
            myCompareListTimeMode.Add(new CompareInt(CLanguage.GetStringFromRessource("szLocalTime", "szLocalTime", myResources) + " - " + CLanguage.GetStringFromRessource("szDeviceReportedTime", "szDeviceReportedTime", myResources), CConfigFilter.LocalieDeviceReportedTimeMode));
            myCompareListTimeMode.Add(new CompareInt(CLanguage.GetStringFromRessource("szUtc", "szUtc", myResources) + " - " + CLanguage.GetStringFromRessource("szReceivedTime", "szReceivedTime", myResources), CConfigFilter.UtcRecievedTimeMode));
            myCompareListTimeMode.Add(new CompareInt(CLanguage.GetStringFromRessource("szUtc", "szUtc", myResources) + " - " + CLanguage.GetStringFromRessource("szDeviceReportedTime", "szDeviceReportedTime", myResources), CConfigFilter.UtcDeviceReportedTimeMode));

            cbTimeMode.DropDownStyle = ComboBoxStyle.DropDownList;
            cbTimeMode.DataSource = myCompareListTimeMode;
            cbTimeMode.DisplayMember = "DisplayName";
        }

        /// <summary>
        /// Shows only the add-filter entries whose service is configured. Config definitions from
        /// GetConfigDefs and GetConfigDefsReadOnly are merged into one list. The name of each
        /// service definition sets a flag, and the flags control the visibility of group labels,
        /// property submenus and information-unit entries. Names not listed in the switch are
        /// ignored.
        /// </summary>
        private void InitMenu()
        {
            bool SyslogListenerPresent = false;
            bool HeartbeatListenerPresent = false;
            bool SNNMPListenerPresent = false;
            bool FTPProbePresent = false;
            bool POP3ProbePresent = false;
            bool IMAPProbePresent = false;
            bool NNTPProbePresent = false;
            bool SMTPProbePresent = false;
            bool EventMonitorV1Present = false;
            bool EventMonitorV2Present = false;
            bool FileMonPresent = false;
            bool HTTPProbePresent = false;
            bool NTMonitorPresent = false;
            bool DiskSpaceMonitorPresent = false;
            bool SerialPortMonitorPresent = false;
            bool CPUMemoryMonitorPresent = false;
            bool PingProbePresent = false;
            bool PortProbePresent = false;
            bool DatabaseMonitorPresent = false;
            bool SMTPListenerPresent = false;
            bool SNMPMonitorPresent = false;
            bool RELPListenerPresent = false;

            // The clone is merged with the read-only definitions. SortedList.Add throws
            // ArgumentException when a config ID is already present; that ends InitMenu and is
            // caught by the Load handler, which leaves menu visibility as it was before the call.
            SortedList configList = (SortedList)Globals.myConfiguration.GetConfigDefs().Clone();
            foreach (CConfigClass myConfig in Globals.myConfiguration.GetConfigDefsReadOnly().Values)
            {
                configList.Add(myConfig.GetConfigID(), myConfig);
            }

            foreach (CConfigClass myConfig in configList.Values)
            {
                if (myConfig.GetConfigType() == ConfigType.Service)
                {
                    switch (myConfig.GetConfigName())
                    {
                        case "SyslogListener":
                            SyslogListenerPresent = true;
                            break;
                        case "Heartbeat":
                            HeartbeatListenerPresent = true;
                            break;
                        case "SNMPTrapReceiver":
                            SNNMPListenerPresent = true;
                            break;
                        case "FTPProbe":
                            FTPProbePresent = true;
                            break;
                        case "POP3Probe":
                            POP3ProbePresent = true;
                            break;
                        case "IMAPProbe":
                            IMAPProbePresent = true;
                            break;
                        case "NNTPProbe":
                            NNTPProbePresent = true;
                            break;
                        case "SMTPProbe":
                            SMTPProbePresent = true;
                            break;
                        case "HTTPProbe":
                            HTTPProbePresent = true;
                            break;
                        case "EventMonitorV1":
                            EventMonitorV1Present = true;
                            break;
                        case "EventMonitorV2":
                            EventMonitorV2Present = true;
                            break;
                        case "FileMonitor":
                            FileMonPresent = true;
                            break;
                        case "NTServiceMonitor":
                            NTMonitorPresent = true;
                            break;
                        case "DiskSpaceMonitor":
                            DiskSpaceMonitorPresent = true;
                            break;
                        case "CPUMonitor":
                            CPUMemoryMonitorPresent = true;
                            break;
                        case "SerialPortMonitor":
                            SerialPortMonitorPresent = true;
                            break;
                        case "PingProbe":
                            PingProbePresent = true;
                            break;
                        case "PortProbe":
                            PortProbePresent = true;
                            break;
                        case "DatabaseMonitor":
                            DatabaseMonitorPresent = true;
                            break;
                        case "SMTPListener":
                            SMTPListenerPresent = true;
                            break;
                        case "SNMPMonitor":
                            SNMPMonitorPresent = true;
                            break;
                        case "RELPListener":
                            RELPListenerPresent = true;
                            break;
                        default:
                            break;
                    }
                }
            }

            // handle main menu point
            lblNetworkRelatedServices.Visible = (SyslogListenerPresent || SNNMPListenerPresent) ? true : false;
            // A group label is shown when any of its services is present. Example: with only an
            // HTTP probe configured, the probe label and the HTTP submenu are visible and the
            // other probe submenus are hidden.
            lblProbeServices.Visible = (FTPProbePresent || POP3ProbePresent || IMAPProbePresent || NNTPProbePresent || SMTPProbePresent || HTTPProbePresent) ? true : false;
            lblFileSystemMonServices.Visible = (EventMonitorV1Present || EventMonitorV2Present || FileMonPresent || NTMonitorPresent || DiskSpaceMonitorPresent) ? true : false;
            mnuOtherServices.Visible = (SerialPortMonitorPresent || CPUMemoryMonitorPresent) ? true : false;

            // handle network related services
            mnuSyslog.Visible = SyslogListenerPresent;
            mnuSNMPTraps.Visible = SNNMPListenerPresent;

            // handle probe services
            mnuFTPProbe.Visible = FTPProbePresent;
            mnuHTTPProbe.Visible = HTTPProbePresent;
            mnuIMAPProbe.Visible = IMAPProbePresent;
            mnuNNTPProbe.Visible = NNTPProbePresent;
            mnuPOP3Probe.Visible = POP3ProbePresent;
            mnuSMTPProbe.Visible = SMTPProbePresent;

            // handle filesystem related services
            mnuEventLogMonitor.Visible = EventMonitorV1Present;
            mnuEventLogMonitorV2.Visible = EventMonitorV2Present;
            mnuFileMonitor.Visible = FileMonPresent;
            mnuNTServiceMonitor.Visible = NTMonitorPresent;
            mnuDiskSpaceMonitor.Visible = DiskSpaceMonitorPresent;

            // handle other services
            mnuSerialPortMonitor.Visible = SerialPortMonitorPresent;
            mnuCPUMemoryMonitor.Visible = CPUMemoryMonitorPresent;

            // handle information unit filters
            mnuIUSyslog.Visible = SyslogListenerPresent;
            // Information-unit entries also cover services that have no property submenu of their
            // own, such as ping, port, database, SMTP listener, SNMP monitor and RELP listener.
            mnuIUHeart.Visible = HeartbeatListenerPresent;
            mnuIUSNMPTraps.Visible = SNNMPListenerPresent;
            mnuIUEventLogMonitor.Visible = EventMonitorV1Present;
            mnuIUEventLogMonitorV2.Visible = EventMonitorV2Present;
            mnuIUFileMonitor.Visible = FileMonPresent;
            mnuIUPingProbe.Visible = PingProbePresent;
            mnuIUPortProbe.Visible = PortProbePresent;
            mnuIUNTServicesMonitor.Visible = NTMonitorPresent;
            mnuIUDiskSpaceMonitor.Visible = DiskSpaceMonitorPresent;
            mnuIUDatabaseMonitor.Visible = DatabaseMonitorPresent;
            mnuIUSerialPortMonitor.Visible = SerialPortMonitorPresent;
            mnuIUCPUMemoryMonitor.Visible = CPUMemoryMonitorPresent;
            mnuIUFTPProbe.Visible = FTPProbePresent;
            mnuIUHTTPProbe.Visible = HTTPProbePresent;
            mnuIUIMAPProbe.Visible = IMAPProbePresent;
            mnuIUNNTPProbe.Visible = NNTPProbePresent;
            mnuIUPOP3Probe.Visible = POP3ProbePresent;
            mnuIUSMTPProbe.Visible = SMTPProbePresent;
            mnuIUSMTPListener.Visible = SMTPListenerPresent;
            mnuIUSNMPMonitor.Visible = SNMPMonitorPresent;
            mnuIURELPListener.Visible = RELPListenerPresent;
        }

        /// <summary>
        /// Builds the fixed choices for a custom drop-down filter from its property name. Syslog
        /// facility and priority get integer-coded entries from the static arrays. The event log
        /// type gets a list that still accepts typed text, and severity gets a closed list. Any
        /// other name gives an empty list. The stored value is then preselected, as an int for the
        /// two syslog lists and as a string otherwise. The only caller passes cbPropertyValue, so
        /// myCombobox and cbPropertyValue are the same box.
        /// </summary>
        private void InitCustomcbPropertyValue(CConfigFilter myConfigFilter, ComboBox myCombobox)
        {
            // Standart Variables
            ArrayList myComboList = new ArrayList();
            bool myIntValue = false;
            
            // Syslog-Facility
            if (myConfigFilter.GetPropertyName() == "syslogfacility")
            {
                // Example: a facility filter created with the value "16" preselects
                // SyslogFacilities[16], "LOCAL0 (16)".
                myIntValue = true;
                myComboList.Add(new CompareInt(SyslogFacilities[0], 0));
                myComboList.Add(new CompareInt(SyslogFacilities[1], 1));
                myComboList.Add(new CompareInt(SyslogFacilities[2], 2));
                myComboList.Add(new CompareInt(SyslogFacilities[3], 3));
                myComboList.Add(new CompareInt(SyslogFacilities[4], 4));
                myComboList.Add(new CompareInt(SyslogFacilities[5], 5));
                myComboList.Add(new CompareInt(SyslogFacilities[6], 6));
                myComboList.Add(new CompareInt(SyslogFacilities[7], 7));
                myComboList.Add(new CompareInt(SyslogFacilities[8], 8));
                myComboList.Add(new CompareInt(SyslogFacilities[9], 9));
                myComboList.Add(new CompareInt(SyslogFacilities[10], 10));
                myComboList.Add(new CompareInt(SyslogFacilities[11], 11));
                myComboList.Add(new CompareInt(SyslogFacilities[12], 12));
                myComboList.Add(new CompareInt(SyslogFacilities[13], 13));
                myComboList.Add(new CompareInt(SyslogFacilities[14], 14));
                myComboList.Add(new CompareInt(SyslogFacilities[15], 15));
                myComboList.Add(new CompareInt(SyslogFacilities[16], 16));
                myComboList.Add(new CompareInt(SyslogFacilities[17], 17));
                myComboList.Add(new CompareInt(SyslogFacilities[18], 18));
                myComboList.Add(new CompareInt(SyslogFacilities[19], 19));
                myComboList.Add(new CompareInt(SyslogFacilities[20], 20));
                myComboList.Add(new CompareInt(SyslogFacilities[21], 21));
                myComboList.Add(new CompareInt(SyslogFacilities[22], 22));
                myComboList.Add(new CompareInt(SyslogFacilities[23], 23));

                // Closed list: only one of the 24 facility entries can be chosen.
                myCombobox.DropDownStyle = ComboBoxStyle.DropDownList;
            }
            
            // Syslog-Priority
            else if (myConfigFilter.GetPropertyName() == "syslogpriority")
            {
                myIntValue = true;
                myComboList.Add(new CompareInt(SyslogPriorities[0], 0));
                myComboList.Add(new CompareInt(SyslogPriorities[1], 1));
                myComboList.Add(new CompareInt(SyslogPriorities[2], 2));
                myComboList.Add(new CompareInt(SyslogPriorities[3], 3));
                myComboList.Add(new CompareInt(SyslogPriorities[4], 4));
                myComboList.Add(new CompareInt(SyslogPriorities[5], 5));
                myComboList.Add(new CompareInt(SyslogPriorities[6], 6));
                myComboList.Add(new CompareInt(SyslogPriorities[7], 7));

                myCombobox.DropDownStyle = ComboBoxStyle.DropDownList;
            }

            // NT-Eventlog-Types
            else if (myConfigFilter.GetPropertyName() == "NTEventLogType")
            {
                myComboList.Add(new CompareString("Application", null));
                myComboList.Add(new CompareString("Security", null));
                myComboList.Add(new CompareString("System", null));
                myComboList.Add(new CompareString("Directory Service", null));
                myComboList.Add(new CompareString("DNS Server", null));
                myComboList.Add(new CompareString("File Replication Service", null));

                // DropDown keeps the box editable, so a log name that is not in the list can be
                // typed; typed text goes through cbPropertyValue_TextUpdate.
                myCombobox.DropDownStyle = ComboBoxStyle.DropDown;
            }

            // Severitys
            else if (myConfigFilter.GetPropertyName() == "severity")
            {
                myComboList.Add(new CompareString("[INF]", null));
                myComboList.Add(new CompareString("[WRN]", null));
                myComboList.Add(new CompareString("[ERR]", null));
                myComboList.Add(new CompareString("[AUS]", null));
                myComboList.Add(new CompareString("[AUF]", null));
                myComboList.Add(new CompareString("[NON]", null));

                myCombobox.DropDownStyle = ComboBoxStyle.DropDownList;
            }


            // Fill DataSource
            cbPropertyValue.DataSource = myComboList;
            cbPropertyValue.DisplayMember = "DisplayName";

            // int.Parse throws for a syslog filter whose stored value is not an integer. The
            // exception leaves this method and is caught in TVFilters_AfterSelect.
            if (myIntValue)
                PreSelectComboboxByValue(cbPropertyValue, int.Parse(myConfigFilter.GetPropertyValue()));
            else
                PreSelectComboboxByValue(cbPropertyValue, myConfigFilter.GetPropertyValue());
        }

        /// <summary>
        /// Enables buttons and menu entries for the selected filter; null, meaning a fixed node,
        /// disables them all. Plain filters can be moved, deleted and cloned but take no children.
        /// AND and OR allow everything. NOT allows adding only while it has no child, and XOR only
        /// while it has at most one, matching CanAddFilter. TRUE and FALSE get change, move, delete
        /// and clone, but no add. Paste follows add.
        /// </summary>
        private void SetFilterControls(CConfigFilter myConfigFilter)
        {
            bool bSelected = false;
            bool bPaste = false;
            bool bAddOps = false;
            bool bAnd = false;
            bool bOr = false;
            bool bNot = false;
            bool bXor = false;
            bool bTrue = false;
            bool bFalse = false;
            bool bChange = false;
            bool bUp = false;
            bool bDown = false;
            bool bDelete = false;
            bool bClone = false;
            bool bClear = false;
            bool bRange = false;

            // if we have a object do some work
            if (myConfigFilter != null)
            {
                bSelected = true;
                switch (myConfigFilter.GetOperationType())
                {
                    case CConfigFilter.TypeFilter:
                        bUp = true;
                        bDown = true;
                        bDelete = true;
                        bClone = true;
                        // The range boxes show only while the within-range operation is selected;
                        // cbCompareOperation_SelectedIndexChanged calls this method again after
                        // each change.
                        if (myConfigFilter.GetCompareOperation() == CConfigFilter.ContainsInRangeOperation)
                            bRange = true;             
                        
                        break;
                    case CConfigFilter.TypeAnd:
                        bChange = true;
                        bUp = true;
                        bDown = true;
                        bDelete = true;
                        bClone = true;
                        bAddOps = true;
                        bAnd = true;
                        bOr = true;
                        bNot = true;
                        bXor = true;
                        bTrue = true;
                        bFalse = true;
                        break;
                    case CConfigFilter.TypeOr:
                        bChange = true;
                        bUp = true;
                        bDown = true;
                        bDelete = true;
                        bClone = true;
                        bAddOps = true;
                        bAnd = true;
                        bOr = true;
                        bNot = true;
                        bXor = true;
                        bTrue = true;
                        bFalse = true;
                        break;
                    case CConfigFilter.TypeNot:
                        bChange = true;
                        bUp = true;
                        bDown = true;
                        bDelete = true;
                        bClone = true;
                        // we can only add childfilters if there is not already one attachted
                        if (myConfigFilter.GetChildFilterCount() <= 0)
                        {
                            bAddOps = true;
                            bAnd = true;
                            bOr = true;
                            bNot = true;
                            bXor = true;
                            bTrue = true;
                            bFalse = true;
                        }
                        break;
                    case CConfigFilter.TypeXor:
                        bChange = true;
                        bUp = true;
                        bDown = true;
                        bDelete = true;
                        bClone = true;
                        // we can only add childfilters if there are only two filters attachted
                        if (myConfigFilter.GetChildFilterCount() <= 1)
                        {
                            bAddOps = true;
                            bAnd = true;
                            bOr = true;
                            bNot = true;
                            bXor = true;
                            bTrue = true;
                            bFalse = true;
                        }
                        break;
                    case CConfigFilter.TypeTrue:
                        bChange = true;
                        bUp = true;
                        bDown = true;
                        bDelete = true;
                        bClone = true;
                        break;
                    case CConfigFilter.TypeFalse:
                        bChange = true;
                        bUp = true;
                        bDown = true;
                        bDelete = true;
                        bClone = true;
                        break;
                }

                // The remove-operation entry is enabled only when the filter has children.
                if (myConfigFilter.GetChildFilterCount() > 0)
                    bClear = true;
            }

            // paste is only possible where filters can be added
            bPaste = bAddOps;

            // activate/deactivate buttons
            cmdAddFilter.Enabled = bAddOps;
            cmdAnd.Enabled = bAnd;
            cmdOr.Enabled = bOr;
            cmdNot.Enabled = bNot;
            cmdXor.Enabled = bXor;
            cmdTrue.Enabled = bTrue;
            cmdFalse.Enabled = bFalse;
            cmdChangeOperator.Enabled = bChange;
            cmdUp.Enabled = bUp;
            cmdDown.Enabled = bDown;
            cmdDelete.Enabled = bDelete;
            cmdCloneFilter.Enabled = bClone;

            // activate/deactivate menu
            mnuMoveUp.Enabled = bSelected;
            mnuMoveDown.Enabled = bSelected;
            mnuInsertOperation.Enabled = bSelected;
            mnuRemoveOperation.Enabled = bClear;
            mnuCopy.Enabled = bSelected;
            mnuPaste.Enabled = bPaste;
            this.deleteFilterToolStripMenuItem.Enabled = bDelete;
            mnuCloneFilter.Enabled = bClone;
            mnuClear.Enabled = bSelected;
            mnuAddFilter.Enabled = bAddOps;
            mnuAddOperation.Enabled = bAddOps;

            //activate/deactivate filter details
            this.lblRangeStart.Visible = bRange;
            this.txtRangeStart.Visible = bRange;
            this.lblRangeEnd.Visible = bRange;
            this.txtRangeEnd.Visible = bRange;
        }

        /// <summary>
        /// Sets or clears the tree's tooltip; it is called on every node hover.
        /// </summary>
        private void SetTreeViewTooltip(CConfigFilter myFilter)
        {
            if (myFilter != null)
            {
                TTHelper.ToolTipIcon = ToolTipIcon.Info;
                TTHelper.ToolTipTitle = myFilter.GetFilterTitle(myResources);
                TTHelper.SetToolTip(TVFilters, myFilter.GetFilterDescription(myResources));
            }
            else
            {
                TTHelper.ToolTipIcon = ToolTipIcon.None;
                TTHelper.ToolTipTitle = "";
                TTHelper.SetToolTip(TVFilters, "");
            }
        }

        #endregion

        #region CConfigFilters Database Operations

        /// <summary>
        /// The single rule for where a child may go, used by AddFilter and by drag and drop. AND
        /// and OR take any number of children, NOT at most one and XOR at most two. Plain filters,
        /// TRUE, FALSE and null take none. Example: an XOR with one child returns true; with two it
        /// returns false.
        /// </summary>
        private Boolean CanAddFilter(CConfigFilter myConfigFilter)
        {
            bool bRetVal = false;
            if (myConfigFilter != null)
            {
                switch (myConfigFilter.GetOperationType())
                {
                    case CConfigFilter.TypeAnd:
                        bRetVal = true;
                        break;
                    case CConfigFilter.TypeOr:
                        bRetVal = true;
                        break;
                    case CConfigFilter.TypeNot:
                        // we can only add childfilters if there is not already one attachted
                        if (myConfigFilter.GetChildFilterCount() <= 0)
                        {
                            bRetVal = true;
                        }
                        break;
                    case CConfigFilter.TypeXor:
                        // we can only add childfilters if there are only two filters attachted
                        if (myConfigFilter.GetChildFilterCount() <= 1)
                        {
                            bRetVal = true;
                        }
                        break;
                }
            }
            return bRetVal;
        }

        /// <summary>
        /// Returns the filter behind the selected node, or null when nothing is selected or the
        /// node is one of the fixed string-tagged nodes.
        /// </summary>
        private CConfigFilter GetSelectedFilter()
        {
            CConfigFilter myNewFilter = null;

            if ((TVFilters.SelectedNode != null) && (TVFilters.SelectedNode.Tag != null))
            {
                if (TVFilters.SelectedNode.Tag.GetType().UnderlyingSystemType.ToString() == "telvizo.configuration.client.CConfigFilter")
                {
                    myNewFilter = (CConfigFilter)TVFilters.SelectedNode.Tag;
                }
            }
            return myNewFilter;
        }

        /// <summary>
        /// Creates a child filter under myParentFilter, appends it to the parent's child list and
        /// adds its node under SelectedNode; every caller passes GetSelectedFilter(), so that node
        /// is the parent's node. The node name uses the child count after the add, so the third
        /// child of ROOTFILTER becomes ROOTFILTER\F3. Returns the new filter, or null when there is
        /// no parent or CanAddFilter refuses. The defaults give property and value types -1 with
        /// the equals operation.
        /// </summary>
        private CConfigFilter AddFilter(CConfigFilter myParentFilter, int iOperationsType, int iPropertyType = -1, String szPropertyName = "",
            String szPropertyValue = "", int iPropertyValueType = -1, int iCompareOperation = CConfigFilter.EqualsOperation, int iOptionalValue = 0)
        {
            // Declare
            CConfigFilter myNewFilter = null;

            try
            {
                // Check if we are allow adding a filter to our selected node
                if ((myParentFilter != null) && (CanAddFilter(myParentFilter)))
                {
                    // create a new childfilter
                    myNewFilter = new CConfigFilter();

                    // fill values to the new childfilter
                    myNewFilter.SetOperationType(iOperationsType);
                    myNewFilter.SetPropertyType(iPropertyType);
                    myNewFilter.SetCompareOperation(iCompareOperation);
                    myNewFilter.SetPropertyValueType(iPropertyValueType);
                    myNewFilter.SetOptionalValue(iOptionalValue);
                    myNewFilter.SetPropertyName(szPropertyName);
                    myNewFilter.SetPropertyValue(szPropertyValue);

                    // add the newfilter to selected filter
                    myParentFilter.AddChildFilter(myNewFilter);

                    // add a new node to treeview
                    TreeNode tn3 = AddTreeNode(TVFilters.SelectedNode, TVFilters.SelectedNode.Name + "\\F" + myParentFilter.GetChildFilterCount().ToString(), myNewFilter);

                    // expand selected item
                    TVFilters.SelectedNode.ExpandAll();

                    // show that we need to save the changes
                    Globals.myMainForm.SetToolBarSaved(true);
                }
            }
            catch (Exception ex)
            {
                CMisc.HandleException("AddFilter Failed frmMain", ex);
            }

            // return the new filter
            return myNewFilter;
        }

        #endregion

        #region DialogEvents
        /// <summary>
        /// Opens ctxFilters at the click position over the button, then drops down the add-filter
        /// submenu, so a left click goes straight to the filter choices.
        /// </summary>
        private void cmdAddFilter_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // open the context menu of the asasociated component
            cmdAddFilter.ContextMenuStrip.Show((Control)sender, e.Location);

            // load menu
            mnuAddFilter.ShowDropDown();
        }

        /// <summary>
        /// Cycles an operator node to the next operator allowed for its child count; a double-click
        /// on the tree runs this too. AND becomes OR. OR becomes NOT with fewer than two children,
        /// XOR with two, AND with three or more. NOT becomes XOR with fewer than three children,
        /// otherwise AND. XOR becomes AND. Example: an OR with two children becomes XOR, then AND,
        /// then OR again. Other filter types keep their type, but the node text and icons are still
        /// refreshed and a change is flagged.
        /// </summary>
        private void cmdChangeOperator_Click(object sender, System.EventArgs e)
        {
            try
            {
                // get the selected filter
                CConfigFilter myConfigFilter = GetSelectedFilter();

                if (myConfigFilter != null)
                {
                    // change the operator of the filter
                    if ((myConfigFilter.GetOperationType() == CConfigFilter.TypeNot) ||
                        (myConfigFilter.GetOperationType() == CConfigFilter.TypeOr) ||
                        (myConfigFilter.GetOperationType() == CConfigFilter.TypeAnd) ||
                        (myConfigFilter.GetOperationType() == CConfigFilter.TypeXor))
                    {
                        switch (myConfigFilter.GetOperationType())
                        {
                            case CConfigFilter.TypeAnd:
                                myConfigFilter.SetOperationType(CConfigFilter.TypeOr);
                                break;
                            case CConfigFilter.TypeOr:
                                if (myConfigFilter.GetChildFilterCount() < 2)
                                    myConfigFilter.SetOperationType(CConfigFilter.TypeNot);
                                else if (myConfigFilter.GetChildFilterCount() < 3)
                                    myConfigFilter.SetOperationType(CConfigFilter.TypeXor);
                                else
                                    myConfigFilter.SetOperationType(CConfigFilter.TypeAnd);
                                break;
                            case CConfigFilter.TypeNot:
                                if (myConfigFilter.GetChildFilterCount() < 3)
                                    myConfigFilter.SetOperationType(CConfigFilter.TypeXor);
                                else
                                    myConfigFilter.SetOperationType(CConfigFilter.TypeAnd);
                                break;
                            case CConfigFilter.TypeXor:
                                myConfigFilter.SetOperationType(CConfigFilter.TypeAnd);
                                break;
                        }
                    }

                    // update treenode
                    TreeNode actNode = TVFilters.SelectedNode;
                    // The icon keys are refreshed along with the text because they depend on the
                    // operation type.
                    actNode.Text = myConfigFilter.GetFilterTitle(myResources);
                    actNode.ImageKey = GetIconIndex(myConfigFilter);
                    actNode.SelectedImageKey = GetIconIndexSelected(myConfigFilter);

                    // expand the node
                    if (!actNode.IsExpanded)
                        actNode.Expand();

                    // show that we need to save the changes
                    Globals.myMainForm.SetToolBarSaved(true);
                }
            }
            catch (Exception ex)
            {
                CMisc.HandleException("cmdChangeOperator_Click frmFilters", ex);    
            }

        }

        /// <summary>
        /// Moves the selected filter one place up among its siblings. The model decides through
        /// MoveFilterUp. Only when that reports success is the node removed and reinserted one
        /// index earlier, for example from index 2 to index 1, and then selected again so it stays
        /// the current node.
        /// </summary>
        private void cmdUp_Click(object sender, System.EventArgs e)
        {
            // Declare
            CConfigFilter myConfigFilter = GetSelectedFilter();
            TreeNode actNode = TVFilters.SelectedNode;
            TreeNode parentNode = actNode.Parent;

            // Check if the object exists and the parent too
            if ((myConfigFilter != null) && (myConfigFilter.GetParentFilter() != null) && (parentNode != null))
            {
                // try to Move the filter up 
                if (myConfigFilter.GetParentFilter().MoveFilterUp(myConfigFilter))
                {
                    // Get the index of the node inside the Parent
                    int iNodeIndex = parentNode.Nodes.IndexOf(TVFilters.SelectedNode);
                    if (iNodeIndex > 0)
                    {
                        // Add the Node a new position
                        parentNode.Nodes.RemoveAt(iNodeIndex);
                        parentNode.Nodes.Insert(iNodeIndex - 1, actNode);
                        TVFilters.SelectedNode = actNode;
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of cmdUp_Click: when MoveFilterDown succeeds, the node moves one index later, for
        /// example from 1 to 2, unless it is already the last child.
        /// </summary>
        private void cmdDown_Click(object sender, System.EventArgs e)
        {
            // Declare
            CConfigFilter myConfigFilter = GetSelectedFilter();
            TreeNode actNode = TVFilters.SelectedNode;
            TreeNode parentNode = actNode.Parent;

            // Check if the object exists and the parent too
            if ((myConfigFilter != null) && (myConfigFilter.GetParentFilter() != null) && (parentNode != null))
            {
                // try to Move the filter Down 
                if (myConfigFilter.GetParentFilter().MoveFilterDown(myConfigFilter))
                {
                    // Get the index of the node inside the Parent
                    int iNodeIndex = parentNode.Nodes.IndexOf(TVFilters.SelectedNode);
                    if (iNodeIndex < parentNode.Nodes.Count - 1)
                    {
                        // Add the Node a new position
                        parentNode.Nodes.RemoveAt(iNodeIndex);
                        parentNode.Nodes.Insert(iNodeIndex+1, actNode);
                        TVFilters.SelectedNode = actNode;
                    }
                }
            }
        }

        /// <summary>
        /// Removes the selected filter from its parent, then removes its node from the tree. The
        /// root filter has no parent and is left in place. The delete menu entry and the
        /// remove-operation entry also use this handler.
        /// </summary>
        private void cndDelete_Click(object sender, System.EventArgs e)
        {
            // Declare
            CConfigFilter myConfigFilter = GetSelectedFilter();
            CConfigFilter myParentFilter = myConfigFilter.GetParentFilter();

            // Check if the object exists and the parent too
            if (myParentFilter != null)
            {
                // remove the filter from its parent
                myParentFilter.RemoveChildFilter(myConfigFilter);

                // Remove the Node
                TreeNode actNode = TVFilters.SelectedNode;
                TreeNode parentNode = actNode.Parent;
                parentNode.Nodes.Remove(actNode);

                // Show that we need to save the changes
                Globals.myMainForm.SetToolBarSaved(true);
            }
        }

        private void deleteFilterToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            cndDelete_Click(sender, e);
        }

        /// <summary>
        /// Inserts a clone of the selected filter directly after it in the model. AddTreeNode
        /// always appends, so the new node is then moved to sit after the original. Example:
        /// siblings A, B, C with B cloned give A, B, B', C; the clone's node is taken from index 3
        /// and inserted at index 2. The root filter has no parent and is not cloned.
        /// </summary>
        private void cmdCloneFilter_Click(object sender, System.EventArgs e)
        {
            // Declare
            CConfigFilter myConfigFilter = GetSelectedFilter();
            CConfigFilter myParentFilter = myConfigFilter.GetParentFilter();

            // Check if parent filter exists
            if (myParentFilter != null)
            {
                // clone the filter and add it to the filterlist
                CConfigFilter myNewFilter = (CConfigFilter)myConfigFilter.Clone();

                // insert a new filter
                myParentFilter.AddChildFilterAfter(myNewFilter, myConfigFilter);

                // add new node
                TreeNode actNode = TVFilters.SelectedNode;
                TreeNode parentNode = actNode.Parent;
                // The new node's name is formed from the original node's name and the parent's
                // child count after the insert.
                TreeNode tnNewNode = AddTreeNode(parentNode, actNode.Name + "\\F" + myParentFilter.GetChildFilterCount().ToString(), myNewFilter);

                // move the node to its new destination
                int iNewNodeIndex = parentNode.Nodes.IndexOf(tnNewNode);
                int iActNodeIndex = parentNode.Nodes.IndexOf(actNode);
                parentNode.Nodes.RemoveAt(iNewNodeIndex);
                parentNode.Nodes.Insert(iActNodeIndex + 1, tnNewNode);
                TVFilters.SelectedNode = tnNewNode;
                TVFilters.SelectedNode.ExpandAll();

                // Show that we need to save the changes
                Globals.myMainForm.SetToolBarSaved(true);
            }
        }

        /// <summary>
        /// Places the selected filter on the clipboard wrapped in a DataObject; mnuPaste_Click
        /// reads it back by type.
        /// </summary>
        private void mnuCopy_Click(object sender, System.EventArgs e)
        {
            // Declare
            CConfigFilter myConfigFilter = GetSelectedFilter();

            // Check if the object exists 
            if (myConfigFilter != null)
            {
                // copy the filter to the clipboard
                System.Windows.Forms.Clipboard.SetDataObject(new DataObject(myConfigFilter));
            }
        }

        /// <summary>
        /// Adds a clone of the clipboard filter as a child of the selected filter and selects the
        /// new node. The data is read by the CConfigFilter type; if the clipboard holds no such
        /// filter, the cast or Clone fails and the exception is only written to debug output. Paste
        /// does not call CanAddFilter itself; the menu entry is enabled only where
        /// SetFilterControls allows adding.
        /// </summary>
        private void mnuPaste_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Get all objects
                TreeNode actNode = TVFilters.SelectedNode;
                CConfigFilter myParentFilter = GetSelectedFilter();
                IDataObject iTemp = System.Windows.Forms.Clipboard.GetDataObject();

                // Check if the parent filter and the clipboard data exist
                if ((myParentFilter != null) && (iTemp != null))
                {
                    // clone the filter from clipboard and add it to treeview
                    CConfigFilter myNewFilter = (CConfigFilter)((CConfigFilter)iTemp.GetData(myParentFilter.GetType())).Clone();
                    if (myNewFilter != null)
                    {
                        // add the cloned object
                        myParentFilter.AddChildFilter(myNewFilter);

                        // add new node
                        TreeNode tnNewNode = AddTreeNode(actNode, actNode.Name + "\\F" + myParentFilter.GetChildFilterCount().ToString(), myNewFilter);

                        // expand the node
                        TVFilters.SelectedNode = tnNewNode;
                        TVFilters.SelectedNode.ExpandAll();

                        // Show that we need to save the changes
                        Globals.myMainForm.SetToolBarSaved(true);
                    }
                }
            }
            catch (Exception exc)
            {
                CDebugHelper.DebugOutput(exc);
            }
        }

        /// <summary>
        /// Empties the selected filter's child list and its node's children in one step, with no
        /// check per child.
        /// </summary>
        private void mnuClear_Click(object sender, System.EventArgs e)
        {
            // Declare
            TreeNode actNode = TVFilters.SelectedNode;
            CConfigFilter myConfigFilter = GetSelectedFilter();

            // Check if the object exists
            if (myConfigFilter != null)
            {
                // remove all child filters
                myConfigFilter.GetChildFilterList().Clear();
                actNode.Nodes.Clear();

                // Show that we need to save the changes
                Globals.myMainForm.SetToolBarSaved(true);
            }
        }

        /// <summary>
        /// Each operator button or menu entry appends a new operator of that type as a child of the
        /// selected filter. AddFilter refuses when the selected filter cannot take another child.
        /// </summary>
        private void cmdAnd_Click(object sender, System.EventArgs e)
        {
            // add the filter to filterlist
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeAnd);
        }

        private void cmdOr_Click(object sender, System.EventArgs e)
        {
            // add the filter to filterlist
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeOr);
        }

        private void cmdNot_Click(object sender, System.EventArgs e)
        {
            // add the filter to filterlist
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeNot);
        }

        private void cmdXor_Click(object sender, System.EventArgs e)
        {
            // add the filter to filterlist
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeXor);
        }

        private void cmdTrue_Click(object sender, System.EventArgs e)
        {
            // add the filter to filterlist
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeTrue);
        }

        private void cmdFalse_Click(object sender, System.EventArgs e)
        {
            // add the filter to filterlist
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFalse);
        }

        /// <summary>
        /// Same as cmdAnd_Click, but only for filters that have a parent, so this menu adds nothing
        /// directly under the root filter. The other insert entries below follow the same pattern.
        /// </summary>
        private void mnuInsertAND_Click(object sender, System.EventArgs e)
        {
            // Declare
            CConfigFilter myConfigFilter = GetSelectedFilter();

            // Check if the parent exists
            if (myConfigFilter.GetParentFilter() != null)
            {
                // add the filter to filterlist
                AddFilter(GetSelectedFilter(), CConfigFilter.TypeAnd);
            }
        }

        private void mnuInsertOR_Click(object sender, System.EventArgs e)
        {        
            // Declare
            CConfigFilter myConfigFilter = GetSelectedFilter();

            // Check if the parent exists
            if (myConfigFilter.GetParentFilter() != null)
            {
                // add the filter to filterlist
                AddFilter(GetSelectedFilter(), CConfigFilter.TypeOr);
            }
        }	

        private void mnuInsertXOR_Click(object sender, System.EventArgs e)
        {
            // Declare
            CConfigFilter myConfigFilter = GetSelectedFilter();

            // Check if the parent exists
            if (myConfigFilter.GetParentFilter() != null)
            {
                // add the filter to filterlist
                AddFilter(GetSelectedFilter(), CConfigFilter.TypeXor);
            }
        }

        private void mnuInsertNOT_Click(object sender, System.EventArgs e)
        {
            // Declare
            CConfigFilter myConfigFilter = GetSelectedFilter();

            // Check if the parent exists
            if (myConfigFilter.GetParentFilter() != null)
            {
                // add the filter to filterlist
                AddFilter(GetSelectedFilter(), CConfigFilter.TypeNot);
            }
        }

        private void mnuSource_Click(object sender, System.EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtString, "source", "127.0.0.1");
        }

        private void mnuLocalHostname_Click(object sender, EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtString, "localhostname", "127.0.0.1");
        }

        /// <summary>
        /// Uses the property name %source% with the IP type, so a typed value is checked with
        /// IPAddress.TryParse.
        /// </summary>
        private void mnuSourceIPType_Click(object sender, System.EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeIP, "%source%", "127.0.0.1");
        }

        private void mnuMessage_Click(object sender, System.EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtString, "msg");
        }

        private void mnuCustomerID_Click(object sender, System.EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtNumber, "CustomerID");
        }

        private void mnuSystemID_Click(object sender, System.EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtNumber, "SystemID");
        }

        private void mnuStatusNameValue_Click(object sender, System.EventArgs e)
        {
            // With the flexible type, both name and value are editable, starting as StatusName and
            // StatusValue.
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeFlexible, "StatusName", "StatusValue");
        }

        private void mnuTime_Click(object sender, System.EventArgs e)
        {
            // Time-of-day filter; "0" is midnight in seconds, which the time picker shows as
            // 00:00:00.
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeDateTime, "IsTime", "0");
        }

        private void mnuRunOnMonday_Click(object sender, System.EventArgs e)
        {
            // The weekday entries use property type 4, for which FillCompareList offers = and Not
            // =, with a starting value of "1".
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, 4, "TimeMonday", "1");
        }

        private void mnuRunOnTuesday_Click(object sender, System.EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, 4, "TimeTuesday", "1");
        }

        private void mnuRunOnWednesday_Click(object sender, System.EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, 4, "TimeWednesday", "1");
        }

        private void mnuRunOnThisday_Click(object sender, System.EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, 4, "TimeThusday", "1");
        }

        private void mnuRunOnFriday_Click(object sender, System.EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, 4, "TimeFriday", "1");
        }

        private void mnuRunOnSaturday_Click(object sender, System.EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, 4, "TimeSaturday", "1");
        }

        private void mnuRunOnSunday_Click(object sender, System.EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, 4, "TimeSunday", "1");
        }

        private void mnuIUSyslog_Click(object sender, System.EventArgs e)
        {
            // Information-unit entries create TypeExtBool filters with the value "1"; each
            // property name selects one input type.
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtBool, "IsSyslog", "1");
        }

        private void mnuIUHeart_Click(object sender, System.EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtBool, "IsHeartbeat", "1");
        }

        private void mnuIUSNMPTraps_Click(object sender, System.EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtBool, "IsSnmp", "1");
        }

        private void mnuIUEventLogMonitor_Click(object sender, System.EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtBool, "IsEventlogMonitor", "1");
        }

        private void mnuIUEventLogMonitorV2_Click(object sender, EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtBool, "IsEventlogMonitorV2", "1");
        }

        private void mnuIUFileMonitor_Click(object sender, System.EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtBool, "IsFileMonitor", "1");
        }

        private void mnuIUPingProbe_Click(object sender, System.EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtBool, "IsPingProbe", "1");
        }

        private void mnuIUPortProbe_Click(object sender, System.EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtBool, "IsPortProbe", "1");
        }

        private void mnuIUNTServicesMonitor_Click(object sender, System.EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtBool, "IsNTServicesMonitor", "1");
        }

        private void mnuIUDiskSpaceMonitor_Click(object sender, System.EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtBool, "IsDiskSpaceMonitor", "1");
        }

        private void mnuIUDatabaseMonitor_Click(object sender, System.EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtBool, "IsDatabase", "1");
        }

        private void mnuIUSerialPortMonitor_Click(object sender, System.EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtBool, "IsSerialPort", "1");
        }

        private void mnuIUCPUMemoryMonitor_Click(object sender, System.EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtBool, "IsCPUMon", "1");
        }

        private void mnuIUFTPProbe_Click(object sender, System.EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtBool, "IsFtp", "1");
        }

        private void mnuIUHTTPProbe_Click(object sender, System.EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtBool, "IsHttp", "1");
        }

        private void mnuIUIMAPProbe_Click(object sender, System.EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtBool, "IsImap", "1");
        }

        private void mnuIUNNTPProbe_Click(object sender, System.EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtBool, "IsNntp", "1");
        }

        private void mnuIUPOP3Probe_Click(object sender, System.EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtBool, "IsPop3", "1");
        }

        private void mnuIUSMTPProbe_Click(object sender, System.EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtBool, "IsSmtp", "1");
        }

        private void mnuIUSMTPListener_Click(object sender, EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtBool, "IsSmtpListener", "1");
        }

        private void mnuIUSNMPMonitor_Click(object sender, EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtBool, "IsSnmpMonitor", "1");
        }

        private void mnuIURELPListener_Click(object sender, System.EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtBool, "IsRelpListener", "1");
        }

        private void mnuFacility_Click(object sender, System.EventArgs e)
        {
            // Facility and priority pass TypeCustomComboBox as the value type, so
            // ShowFilterDetails shows the fixed syslog lists; the starting values 16 and 6
            // preselect LOCAL0 (16) and INFO (6).
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtNumber, "syslogfacility", "16",
                CConfigFilter.TypeCustomComboBox);
        }

        private void mnuPriority_Click(object sender, System.EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtNumber, "syslogpriority", "6",
                CConfigFilter.TypeCustomComboBox);
        }

        private void mnuSyslogTag_Click(object sender, System.EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtString, "syslogtag");
        }

        private void mnuSyslogVersion_Click(object sender, EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtNumber, "syslogver");
        }

        private void mnuSyslogAppname_Click(object sender, System.EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtString, "syslogappname");
        }

        private void mnuSyslogProcID_Click(object sender, System.EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtString, "syslogprocid");
        }

        private void mnuSyslogMSGID_Click(object sender, System.EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtString, "syslogmsgid");
        }

        private void mnuSyslogStructdata_Click(object sender, System.EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtString, "syslogstructdata");
        }

        private void mnuCommunity_Click(object sender, System.EventArgs e)
        {
            // The SNMP community starts as public.
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtString, "snmp_community", "public");
        }

        private void mnuEnterprise_Click(object sender, System.EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtString, "snmp_enterprise");
        }

        private void mnuGenericName_Click(object sender, System.EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtString, "snmp_generic_name");
        }

        private void mnuVersion_Click(object sender, System.EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtString, "snmp_version", "1");
        }

        private void mnuUptime_Click(object sender, System.EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtString, "snmp_uptime");
        }

        private void mnuSpecificType_Click(object sender, System.EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtString, "snmp_specifictype");
        }

        private void mnuAgentIP_Click(object sender, System.EventArgs e)
        {
            // Agent IP uses the IP type, so typed values are checked with IPAddress.TryParse.
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeIP, "snmp_agentip");
        }

        private void mnuFTPStatuscode_Click(object sender, System.EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtString, "ftpstatus");
        }

        private void mnuFTPResponse_Click(object sender, System.EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtString, "ftprespmsg");
        }
 
        private void mnuHTTPStatuscode_Click(object sender, System.EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtString, "httpstatus");
        }

        private void mnuHTTPResponse_Click(object sender, System.EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtString, "httprespmsg");
        }

        private void mnuIMAPStatuscode_Click(object sender, System.EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtString, "imapstatus");
        }

        private void mnuIMAPResponse_Click(object sender, System.EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtString, "imaprespmsg");
        }

        private void mnuNNTPStatuscode_Click(object sender, System.EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtString, "nntpstatus");
        }

        private void mnuNNTPResponse_Click(object sender, System.EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtString, "nntprespmsg");
        }

        private void mnuPOP3Statuscode_Click(object sender, System.EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtString, "pop3status");
        }

        private void mnuPOP3Response_Click(object sender, System.EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtString, "pop3respmsg");
        }

        private void mnuSMTPStatuscode_Click(object sender, System.EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtString, "smtpstatus");
        }

        private void mnuHELOResponse_Click(object sender, System.EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtString, "smtprespmsg");
        }

        private void mnuEventID_Click(object sender, System.EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtNumber, "id", "0");
        }

        private void mnuEventType_Click(object sender, System.EventArgs e)
        {
            // Event type and severity use custom drop-downs that InitCustomcbPropertyValue builds
            // from the names NTEventLogType and severity.
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtString, "NTEventLogType", "", CConfigFilter.TypeCustomComboBox);
        }

        private void mnuEventSource_Click(object sender, System.EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtString, "sourceproc");
        }

        private void mnuEventSeverity_Click(object sender, System.EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtString, "severity", "[INF]", CConfigFilter.TypeCustomComboBox);
        }

        private void mnuEventCategory_Click(object sender, System.EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtNumber, "category", "0");
        }

        private void mnuEventCategoryname_Click(object sender, System.EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtString, "catname");
        }

        private void mnuEventRecordnumber_Click(object sender, System.EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtNumber, "recordnum");
        }
  
        private void mnuEventUser_Click(object sender, System.EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtString, "user");
        }

        private void mnuEventIDv2_Click(object sender, EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtNumber, "id", "0");
        }

        private void mnuEventChannel_Click(object sender, EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtString, "channel");
        }

        private void mnuEventSourceV2_Click(object sender, EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtString, "sourceproc");
        }

        private void mnuEventRawSource_Click(object sender, EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtString, "sourceraw");
        }

        private void mnuEventSeverityV2_Click(object sender, EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtString, "severity", "[INF]", CConfigFilter.TypeCustomComboBox);
        }

        private void mnuEventSeverityIDV2_Click(object sender, EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtNumber, "severityid");
        }

        private void mnuEventCategoryV2_Click(object sender, EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtNumber, "category", "0");
        }

        private void mnuEventCategorynameV2_Click(object sender, EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtString, "catname");
        }

        private void mnuEventLevel_Click(object sender, EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtString, "level");
        }

        private void mnuEventKeyword_Click(object sender, EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtString, "keyword");
        }

        private void mnuEventKeywordID_Click(object sender, EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtString, "keywordid");
        }

        private void mnuEventUserV2_Click(object sender, EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtString, "user");
        }

        private void mnuGeneratedFilename_Click(object sender, System.EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtString, "genericfilename");
        }

        private void mnuGeneratedFilenamewithoutPath_Click(object sender, System.EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtString, "generatedbasefilename");
        }

        private void mnuNTServiceDisplayName_Click(object sender, System.EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtString, "NTServiceName");
        }

        private void mnuNTServiceName_Click(object sender, System.EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtString, "ntservname");
        }

        private void mnuDiskSpaceLeftMB_Click(object sender, System.EventArgs e)
        {
            // The three DiskSpaceleft entries share the property name and property type 6. They
            // differ in the value type passed last (3, 4 or 5) and in the starting value (1, 100
            // or 10).
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, 6, "DiskSpaceleft", "1", 
                3);
        }

        private void mnuDiskSpaceLeftGB_Click(object sender, System.EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, 6, "DiskSpaceleft", "100",
                4);
        }

        private void mnuDiskSpaceLeft_Click(object sender, System.EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, 6, "DiskSpaceleft", "10",
                5);
        }

        private void mnuPortname_Click(object sender, System.EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtString, "portname");
        }

        private void mnuCPUNumber_Click(object sender, EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtNumber, "cpu_number", "1");
        }

        private void mnuCPULoad_Click(object sender, EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtNumber, "cpu_load");
        }

        private void mnuVirtualMemoryLoad_Click(object sender, EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtNumber, "mem_virtual_load");
        }

        private void mnuMaxVirtualMemory_Click(object sender, EventArgs e)
        {
            // The max and free memory entries use the same literal types as the first disk space
            // entry, 6 and 3, with an empty starting value.
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, 6, "mem_virtual_max", "",
                3);
        }

        private void mnuFreeVirtualMemory_Click(object sender, EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, 6, "mem_virtual_free", "",
                3);
        }

        private void mnuPhysicalVirtualMemory_Click(object sender, EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtNumber, "mem_physical_load");
        }

        private void mnuMaxPhysicalMemory_Click(object sender, EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, 6, "mem_physical_max", "",
                3);
        }

        private void mnuFreePhysicalMemory_Click(object sender, EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, 6, "mem_physical_free", "",
                3);
        }

        private void mnuTotalMemoryLoad_Click(object sender, EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeExtNumber, "mem_total_load");
        }

        private void mnuMaxTotalMemory_Click(object sender, EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, 6, "mem_total_max", "",
                3);
        }

        private void mnuFreeTotalMemory_Click(object sender, EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, 6, "mem_total_free", "",
                3);
        }

        private void mnuCustomProperty_Click(object sender, EventArgs e)
        {
            // The custom entries leave the property name empty for the user to fill in; the
            // property type picks text, number or IP handling.
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeString);
        }

        private void mnuExtendedNumber_Click(object sender, EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeNumber);
        }

        private void mnuExtendedIPProperty_Click(object sender, EventArgs e)
        {
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeIP);
        }

        private void mnuFileExists_Click(object sender, EventArgs e)
        {
            // File existence filter; the file type makes the name read-only and shows Browse.
            AddFilter(GetSelectedFilter(), CConfigFilter.TypeFilter, CConfigFilter.TypeFile, "fileexists");
        }

        /// <summary>
        /// Stores 1 or 0 as the save-into flag and enables the name box only when the flag is on.
        /// </summary>
        private void chkSaveIntoPropertyName_CheckedChanged(object sender, EventArgs e)
        {
            if ((m_curFilter != null) && (m_curTreeNode != null) && (!m_bFilterEventsDisable))
            {
                if (this.chkSaveIntoPropertyName.Checked)
                {
                    this.m_curFilter.SetSaveIntoProperty(1);
                    this.txtSaveIntoPropertyName.Enabled = true;
                }
                else
                {
                    this.m_curFilter.SetSaveIntoProperty(0);
                    this.txtSaveIntoPropertyName.Enabled = false;
                }
                Globals.myMainForm.SetToolBarSaved(true);
            }
        }

        /// <summary>
        /// Stores the name even while the flag is off, so it is kept if the flag is switched on
        /// later.
        /// </summary>
        private void txtSaveIntoPropertyName_TextChanged(object sender, EventArgs e)
        {
            if ((m_curFilter != null) && (m_curTreeNode != null) && (!m_bFilterEventsDisable))
            {
                this.m_curFilter.SetSaveIntoPropertyName(this.txtSaveIntoPropertyName.Text);
                Globals.myMainForm.SetToolBarSaved(true);
            }
        }

        private void txtSaveIntoPropertyName_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
        }

        /// <summary>
        /// The radio buttons and the date picker in tpDate only flag a change and set the picker's
        /// enabled state; SaveGlobalSettings reads the mode and the date later.
        /// </summary>
        private void rbProcessAlways_CheckedChanged(object sender, EventArgs e)
        {
            Globals.myMainForm.SetToolBarSaved(true);
            dtCustomDate.Enabled = false;
        }

        private void rbProcessAfterInstall_CheckedChanged(object sender, EventArgs e)
        {
            Globals.myMainForm.SetToolBarSaved(true);
            dtCustomDate.Enabled = false;
        }

        private void rbProcessCustomDate_CheckedChanged(object sender, EventArgs e)
        {
            Globals.myMainForm.SetToolBarSaved(true);
            dtCustomDate.Enabled = true;
        }

        private void dtCustomDate_ValueChanged(object sender, EventArgs e)
        {
            Globals.myMainForm.SetToolBarSaved(true);
        }

		#endregion

		#region Windows Form Designer
	
		/// <summary>
		/// Disposes the component container, which holds ctxFilters, ILIcons and TTHelper, before
		/// the base form disposes the controls.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Designer setup: creates every control and menu item, applies localized layout from the
		/// form's resources, builds the context menu hierarchy and wires all handlers. When tracing
		/// events, note that a double-click on the tree runs cmdChangeOperator_Click. The
		/// remove-operation entry runs cndDelete_Click, and the operator menu entries share the
		/// cmd*_Click handlers. The ILIcons keys match GetIconIndex, and rbProcessAlways starts
		/// checked.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmFilters));
			this.TVFilters = new System.Windows.Forms.TreeView();
			this.ctxFilters = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.mnuAddFilter = new System.Windows.Forms.ToolStripMenuItem();
			this.lblBasicFilters = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuGeneral = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuSource = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuSourceIPType = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuMessage = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuLocalHostname = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuCustomerID = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuSystemID = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuStatusNameValue = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuDateTime = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuTime = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuRunOnMonday = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuRunOnTuesday = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuRunOnWednesday = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuRunOnThisday = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuRunOnFriday = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuRunOnSaturday = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuRunOnSunday = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuInformationUnitType = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuIUSyslog = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuIUHeart = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuIUSNMPTraps = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuIUEventLogMonitor = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuIUEventLogMonitorV2 = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuIUFileMonitor = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuIUPingProbe = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuIUPortProbe = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuIUNTServicesMonitor = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuIUDiskSpaceMonitor = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuIUDatabaseMonitor = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuIUSerialPortMonitor = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuIUCPUMemoryMonitor = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuIUFTPProbe = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuIUHTTPProbe = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuIUIMAPProbe = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuIUNNTPProbe = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuIUPOP3Probe = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuIUSMTPProbe = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuIUSMTPListener = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuIUSNMPMonitor = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuIURELPListener = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
			this.lblNetworkRelatedServices = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuSyslog = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuFacility = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuPriority = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuSyslogTag = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuSyslogVersion = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuSyslogAppname = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuSyslogProcID = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuSyslogMSGID = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuSyslogStructdata = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuSNMPTraps = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuVersion = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuUptime = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuCommunity = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuEnterprise = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuGenericName = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSpecificType = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAgentIP = new System.Windows.Forms.ToolStripMenuItem();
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
			this.mnuGeneratedFilename = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuGeneratedFilenamewithoutPath = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuNTServiceMonitor = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuNTServiceDisplayName = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuNTServiceName = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuDiskSpaceMonitor = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuDiskSpaceLeftMB = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuDiskSpaceLeftGB = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuDiskSpaceLeft = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuOtherServices = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuSerialPortMonitor = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuPortname = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuCPUMemoryMonitor = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuCPUNumber = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuCPULoad = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuVirtualMemoryLoad = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuMaxVirtualMemory = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuFreeVirtualMemory = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuPhysicalVirtualMemory = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuMaxPhysicalMemory = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuFreePhysicalMemory = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuTotalMemoryLoad = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuMaxTotalMemory = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuFreeTotalMemory = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem13 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuCustomProperty = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuExtendedNumber = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuExtendedIPProperty = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuFileExists = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuAddOperation = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuAnd = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuOr = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuXor = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuNot = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuTrue = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuFalse = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuMoveUp = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuMoveDown = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuInsertOperation = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuInsertAND = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuInsertOR = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuInsertXOR = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuInsertNOT = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuRemoveOperation = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuCopy = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuPaste = new System.Windows.Forms.ToolStripMenuItem();
			this.deleteFilterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuCloneFilter = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuClear = new System.Windows.Forms.ToolStripMenuItem();
			this.ILIcons = new System.Windows.Forms.ImageList(this.components);
			this.gbButtons = new System.Windows.Forms.GroupBox();
            this.lblMore = new System.Windows.Forms.LinkLabel();
			this.cmdCloneFilter = new System.Windows.Forms.Button();
			this.cmdDelete = new System.Windows.Forms.Button();
			this.cmdDown = new System.Windows.Forms.Button();
			this.cmdUp = new System.Windows.Forms.Button();
			this.cmdChangeOperator = new System.Windows.Forms.Button();
			this.cmdFalse = new System.Windows.Forms.Button();
			this.cmdTrue = new System.Windows.Forms.Button();
			this.lblSpecialOps = new System.Windows.Forms.Label();
			this.cmdXor = new System.Windows.Forms.Button();
			this.cmdNot = new System.Windows.Forms.Button();
			this.cmdOr = new System.Windows.Forms.Button();
			this.cmdAnd = new System.Windows.Forms.Button();
			this.lblOperations = new System.Windows.Forms.Label();
			this.cmdAddFilter = new System.Windows.Forms.Button();
			this.TCDetails = new System.Windows.Forms.TabControl();
			this.tpDetails = new System.Windows.Forms.TabPage();
			this.cmdBrowse = new System.Windows.Forms.Button();
			this.dtPropertyValue = new System.Windows.Forms.DateTimePicker();
			this.cbTimeMode = new System.Windows.Forms.ComboBox();
			this.lblSelectTimeMode = new System.Windows.Forms.Label();
			this.cbPropertyValue = new System.Windows.Forms.ComboBox();
			this.cbCompareOperation = new System.Windows.Forms.ComboBox();
			this.txtRangeEnd = new System.Windows.Forms.TextBox();
			this.txtRangeStart = new System.Windows.Forms.TextBox();
			this.txtPropertyName = new System.Windows.Forms.TextBox();
			this.lblRangeEnd = new System.Windows.Forms.Label();
			this.lblRangeStart = new System.Windows.Forms.Label();
			this.lblPropertyValue = new System.Windows.Forms.Label();
			this.lblCompareOperation = new System.Windows.Forms.Label();
			this.lblPropertyName = new System.Windows.Forms.Label();
			this.tpComments = new System.Windows.Forms.TabPage();
			this.txtComments = new System.Windows.Forms.RichTextBox();
			this.tpAdvanced = new System.Windows.Forms.TabPage();
			this.txtSaveIntoPropertyName = new System.Windows.Forms.TextBox();
			this.chkSaveIntoPropertyName = new System.Windows.Forms.CheckBox();
			this.tpGlobal = new System.Windows.Forms.TabPage();
            this.lblGCProp = new System.Windows.Forms.LinkLabel();
			this.txtGlobalCondProperty = new System.Windows.Forms.TextBox();
			this.chkGlobalCondProperty = new System.Windows.Forms.CheckBox();
			this.lblSeconds = new System.Windows.Forms.Label();
			this.txtMinimumWaitTime = new System.Windows.Forms.TextBox();
			this.chkMinimumWaitTime = new System.Windows.Forms.CheckBox();
			this.lblOccurrences2 = new System.Windows.Forms.Label();
			this.txtOccurrencesTime = new System.Windows.Forms.TextBox();
			this.lbltimeswithin = new System.Windows.Forms.Label();
			this.txtOccurrencesCount = new System.Windows.Forms.TextBox();
			this.chkOccurrences = new System.Windows.Forms.CheckBox();
			this.chkThreatNotFoundFilters = new System.Windows.Forms.CheckBox();
			this.tpDate = new System.Windows.Forms.TabPage();
			this.dtCustomDate = new System.Windows.Forms.DateTimePicker();
			this.rbProcessCustomDate = new System.Windows.Forms.RadioButton();
			this.rbProcessAfterInstall = new System.Windows.Forms.RadioButton();
			this.rbProcessAlways = new System.Windows.Forms.RadioButton();
			this.TTHelper = new System.Windows.Forms.ToolTip(this.components);
			this.ctxFilters.SuspendLayout();
			this.gbButtons.SuspendLayout();
			this.TCDetails.SuspendLayout();
			this.tpDetails.SuspendLayout();
			this.tpComments.SuspendLayout();
			this.tpAdvanced.SuspendLayout();
			this.tpGlobal.SuspendLayout();
			this.tpDate.SuspendLayout();
			this.SuspendLayout();
			// 
			// TVFilters
			// 
			this.TVFilters.AllowDrop = true;
			resources.ApplyResources(this.TVFilters, "TVFilters");
			this.TVFilters.ContextMenuStrip = this.ctxFilters;
			this.TVFilters.ImageList = this.ILIcons;
			this.TVFilters.Name = "TVFilters";
			this.TVFilters.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.TVFilters_ItemDrag);
			this.TVFilters.NodeMouseHover += new System.Windows.Forms.TreeNodeMouseHoverEventHandler(this.TVFilters_NodeMouseHover);
			this.TVFilters.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.TVFilters_AfterSelect);
			this.TVFilters.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.TVFilters_NodeMouseClick);
			this.TVFilters.DragDrop += new System.Windows.Forms.DragEventHandler(this.TVFilters_DragDrop);
			this.TVFilters.DragOver += new System.Windows.Forms.DragEventHandler(this.TVFilters_DragOver);
			this.TVFilters.DoubleClick += new System.EventHandler(this.cmdChangeOperator_Click);
			// 
			// ctxFilters
			// 
            this.ctxFilters.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuAddFilter,
            this.mnuAddOperation,
            this.toolStripMenuItem1,
            this.mnuMoveUp,
            this.mnuMoveDown,
            this.toolStripMenuItem2,
            this.mnuInsertOperation,
            this.mnuRemoveOperation,
            this.toolStripMenuItem3,
            this.mnuCopy,
            this.mnuPaste,
            this.deleteFilterToolStripMenuItem,
            this.toolStripMenuItem4,
            this.mnuCloneFilter,
            this.mnuClear});
			this.ctxFilters.Name = "ctxFilters";
			resources.ApplyResources(this.ctxFilters, "ctxFilters");
			// 
			// mnuAddFilter
			// 
            this.mnuAddFilter.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblBasicFilters,
            this.mnuGeneral,
            this.mnuDateTime,
            this.mnuInformationUnitType,
            this.toolStripMenuItem6,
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
            this.mnuSerialPortMonitor,
            this.mnuCPUMemoryMonitor,
            this.toolStripMenuItem13,
            this.mnuCustomProperty,
            this.mnuExtendedNumber,
            this.mnuExtendedIPProperty,
            this.mnuFileExists});
			this.mnuAddFilter.Name = "mnuAddFilter";
			resources.ApplyResources(this.mnuAddFilter, "mnuAddFilter");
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
            this.mnuSourceIPType,
            this.mnuMessage,
            this.toolStripMenuItem5,
            this.mnuLocalHostname,
            this.mnuCustomerID,
            this.mnuSystemID,
            this.toolStripMenuItem7,
            this.mnuStatusNameValue});
			this.mnuGeneral.Name = "mnuGeneral";
			resources.ApplyResources(this.mnuGeneral, "mnuGeneral");
			// 
			// mnuSource
			// 
			this.mnuSource.Name = "mnuSource";
			resources.ApplyResources(this.mnuSource, "mnuSource");
			this.mnuSource.Click += new System.EventHandler(this.mnuSource_Click);
			// 
			// mnuSourceIPType
			// 
			this.mnuSourceIPType.Name = "mnuSourceIPType";
			resources.ApplyResources(this.mnuSourceIPType, "mnuSourceIPType");
			this.mnuSourceIPType.Click += new System.EventHandler(this.mnuSourceIPType_Click);
			// 
			// mnuMessage
			// 
			this.mnuMessage.Name = "mnuMessage";
			resources.ApplyResources(this.mnuMessage, "mnuMessage");
			this.mnuMessage.Click += new System.EventHandler(this.mnuMessage_Click);
			// 
			// toolStripMenuItem5
			// 
			this.toolStripMenuItem5.Name = "toolStripMenuItem5";
			resources.ApplyResources(this.toolStripMenuItem5, "toolStripMenuItem5");
			// 
			// mnuLocalHostname
			// 
			this.mnuLocalHostname.Name = "mnuLocalHostname";
			resources.ApplyResources(this.mnuLocalHostname, "mnuLocalHostname");
			this.mnuLocalHostname.Click += new System.EventHandler(this.mnuLocalHostname_Click);
			// 
			// mnuCustomerID
			// 
			this.mnuCustomerID.Name = "mnuCustomerID";
			resources.ApplyResources(this.mnuCustomerID, "mnuCustomerID");
			this.mnuCustomerID.Click += new System.EventHandler(this.mnuCustomerID_Click);
			// 
			// mnuSystemID
			// 
			this.mnuSystemID.Name = "mnuSystemID";
			resources.ApplyResources(this.mnuSystemID, "mnuSystemID");
			this.mnuSystemID.Click += new System.EventHandler(this.mnuSystemID_Click);
			// 
			// toolStripMenuItem7
			// 
			this.toolStripMenuItem7.Name = "toolStripMenuItem7";
			resources.ApplyResources(this.toolStripMenuItem7, "toolStripMenuItem7");
			// 
			// mnuStatusNameValue
			// 
			this.mnuStatusNameValue.Name = "mnuStatusNameValue";
			resources.ApplyResources(this.mnuStatusNameValue, "mnuStatusNameValue");
			this.mnuStatusNameValue.Click += new System.EventHandler(this.mnuStatusNameValue_Click);
			// 
			// mnuDateTime
			// 
            this.mnuDateTime.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuTime,
            this.toolStripMenuItem8,
            this.mnuRunOnMonday,
            this.mnuRunOnTuesday,
            this.mnuRunOnWednesday,
            this.mnuRunOnThisday,
            this.mnuRunOnFriday,
            this.mnuRunOnSaturday,
            this.mnuRunOnSunday});
			this.mnuDateTime.Name = "mnuDateTime";
			resources.ApplyResources(this.mnuDateTime, "mnuDateTime");
			// 
			// mnuTime
			// 
			this.mnuTime.Name = "mnuTime";
			resources.ApplyResources(this.mnuTime, "mnuTime");
			this.mnuTime.Click += new System.EventHandler(this.mnuTime_Click);
			// 
			// toolStripMenuItem8
			// 
			this.toolStripMenuItem8.Name = "toolStripMenuItem8";
			resources.ApplyResources(this.toolStripMenuItem8, "toolStripMenuItem8");
			// 
			// mnuRunOnMonday
			// 
			this.mnuRunOnMonday.Name = "mnuRunOnMonday";
			resources.ApplyResources(this.mnuRunOnMonday, "mnuRunOnMonday");
			this.mnuRunOnMonday.Click += new System.EventHandler(this.mnuRunOnMonday_Click);
			// 
			// mnuRunOnTuesday
			// 
			this.mnuRunOnTuesday.Name = "mnuRunOnTuesday";
			resources.ApplyResources(this.mnuRunOnTuesday, "mnuRunOnTuesday");
			this.mnuRunOnTuesday.Click += new System.EventHandler(this.mnuRunOnTuesday_Click);
			// 
			// mnuRunOnWednesday
			// 
			this.mnuRunOnWednesday.Name = "mnuRunOnWednesday";
			resources.ApplyResources(this.mnuRunOnWednesday, "mnuRunOnWednesday");
			this.mnuRunOnWednesday.Click += new System.EventHandler(this.mnuRunOnWednesday_Click);
			// 
			// mnuRunOnThisday
			// 
			this.mnuRunOnThisday.Name = "mnuRunOnThisday";
			resources.ApplyResources(this.mnuRunOnThisday, "mnuRunOnThisday");
			this.mnuRunOnThisday.Click += new System.EventHandler(this.mnuRunOnThisday_Click);
			// 
			// mnuRunOnFriday
			// 
			this.mnuRunOnFriday.Name = "mnuRunOnFriday";
			resources.ApplyResources(this.mnuRunOnFriday, "mnuRunOnFriday");
			this.mnuRunOnFriday.Click += new System.EventHandler(this.mnuRunOnFriday_Click);
			// 
			// mnuRunOnSaturday
			// 
			this.mnuRunOnSaturday.Name = "mnuRunOnSaturday";
			resources.ApplyResources(this.mnuRunOnSaturday, "mnuRunOnSaturday");
			this.mnuRunOnSaturday.Click += new System.EventHandler(this.mnuRunOnSaturday_Click);
			// 
			// mnuRunOnSunday
			// 
			this.mnuRunOnSunday.Name = "mnuRunOnSunday";
			resources.ApplyResources(this.mnuRunOnSunday, "mnuRunOnSunday");
			this.mnuRunOnSunday.Click += new System.EventHandler(this.mnuRunOnSunday_Click);
			// 
			// mnuInformationUnitType
			// 
            this.mnuInformationUnitType.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuIUSyslog,
            this.mnuIUHeart,
            this.mnuIUSNMPTraps,
            this.mnuIUEventLogMonitor,
            this.mnuIUEventLogMonitorV2,
            this.mnuIUFileMonitor,
            this.mnuIUPingProbe,
            this.mnuIUPortProbe,
            this.mnuIUNTServicesMonitor,
            this.mnuIUDiskSpaceMonitor,
            this.mnuIUDatabaseMonitor,
            this.mnuIUSerialPortMonitor,
            this.mnuIUCPUMemoryMonitor,
            this.mnuIUFTPProbe,
            this.mnuIUHTTPProbe,
            this.mnuIUIMAPProbe,
            this.mnuIUNNTPProbe,
            this.mnuIUPOP3Probe,
            this.mnuIUSMTPProbe,
            this.mnuIUSMTPListener,
            this.mnuIUSNMPMonitor,
            this.mnuIURELPListener});
			this.mnuInformationUnitType.Name = "mnuInformationUnitType";
			resources.ApplyResources(this.mnuInformationUnitType, "mnuInformationUnitType");
			// 
			// mnuIUSyslog
			// 
			this.mnuIUSyslog.Name = "mnuIUSyslog";
			resources.ApplyResources(this.mnuIUSyslog, "mnuIUSyslog");
			this.mnuIUSyslog.Click += new System.EventHandler(this.mnuIUSyslog_Click);
			// 
			// mnuIUHeart
			// 
			this.mnuIUHeart.Name = "mnuIUHeart";
			resources.ApplyResources(this.mnuIUHeart, "mnuIUHeart");
			this.mnuIUHeart.Click += new System.EventHandler(this.mnuIUHeart_Click);
			// 
			// mnuIUSNMPTraps
			// 
			this.mnuIUSNMPTraps.Name = "mnuIUSNMPTraps";
			resources.ApplyResources(this.mnuIUSNMPTraps, "mnuIUSNMPTraps");
			this.mnuIUSNMPTraps.Click += new System.EventHandler(this.mnuIUSNMPTraps_Click);
			// 
			// mnuIUEventLogMonitor
			// 
			this.mnuIUEventLogMonitor.Name = "mnuIUEventLogMonitor";
			resources.ApplyResources(this.mnuIUEventLogMonitor, "mnuIUEventLogMonitor");
			this.mnuIUEventLogMonitor.Click += new System.EventHandler(this.mnuIUEventLogMonitor_Click);
			// 
			// mnuIUEventLogMonitorV2
			// 
			this.mnuIUEventLogMonitorV2.Name = "mnuIUEventLogMonitorV2";
			resources.ApplyResources(this.mnuIUEventLogMonitorV2, "mnuIUEventLogMonitorV2");
			this.mnuIUEventLogMonitorV2.Click += new System.EventHandler(this.mnuIUEventLogMonitorV2_Click);
			// 
			// mnuIUFileMonitor
			// 
			this.mnuIUFileMonitor.Name = "mnuIUFileMonitor";
			resources.ApplyResources(this.mnuIUFileMonitor, "mnuIUFileMonitor");
			this.mnuIUFileMonitor.Click += new System.EventHandler(this.mnuIUFileMonitor_Click);
			// 
			// mnuIUPingProbe
			// 
			this.mnuIUPingProbe.Name = "mnuIUPingProbe";
			resources.ApplyResources(this.mnuIUPingProbe, "mnuIUPingProbe");
			this.mnuIUPingProbe.Click += new System.EventHandler(this.mnuIUPingProbe_Click);
			// 
			// mnuIUPortProbe
			// 
			this.mnuIUPortProbe.Name = "mnuIUPortProbe";
			resources.ApplyResources(this.mnuIUPortProbe, "mnuIUPortProbe");
			this.mnuIUPortProbe.Click += new System.EventHandler(this.mnuIUPortProbe_Click);
			// 
			// mnuIUNTServicesMonitor
			// 
			this.mnuIUNTServicesMonitor.Name = "mnuIUNTServicesMonitor";
			resources.ApplyResources(this.mnuIUNTServicesMonitor, "mnuIUNTServicesMonitor");
			this.mnuIUNTServicesMonitor.Click += new System.EventHandler(this.mnuIUNTServicesMonitor_Click);
			// 
			// mnuIUDiskSpaceMonitor
			// 
			this.mnuIUDiskSpaceMonitor.Name = "mnuIUDiskSpaceMonitor";
			resources.ApplyResources(this.mnuIUDiskSpaceMonitor, "mnuIUDiskSpaceMonitor");
			this.mnuIUDiskSpaceMonitor.Click += new System.EventHandler(this.mnuIUDiskSpaceMonitor_Click);
			// 
			// mnuIUDatabaseMonitor
			// 
			this.mnuIUDatabaseMonitor.Name = "mnuIUDatabaseMonitor";
			resources.ApplyResources(this.mnuIUDatabaseMonitor, "mnuIUDatabaseMonitor");
			this.mnuIUDatabaseMonitor.Click += new System.EventHandler(this.mnuIUDatabaseMonitor_Click);
			// 
			// mnuIUSerialPortMonitor
			// 
			this.mnuIUSerialPortMonitor.Name = "mnuIUSerialPortMonitor";
			resources.ApplyResources(this.mnuIUSerialPortMonitor, "mnuIUSerialPortMonitor");
			this.mnuIUSerialPortMonitor.Click += new System.EventHandler(this.mnuIUSerialPortMonitor_Click);
			// 
			// mnuIUCPUMemoryMonitor
			// 
			this.mnuIUCPUMemoryMonitor.Name = "mnuIUCPUMemoryMonitor";
			resources.ApplyResources(this.mnuIUCPUMemoryMonitor, "mnuIUCPUMemoryMonitor");
			this.mnuIUCPUMemoryMonitor.Click += new System.EventHandler(this.mnuIUCPUMemoryMonitor_Click);
			// 
			// mnuIUFTPProbe
			// 
			this.mnuIUFTPProbe.Name = "mnuIUFTPProbe";
			resources.ApplyResources(this.mnuIUFTPProbe, "mnuIUFTPProbe");
			this.mnuIUFTPProbe.Click += new System.EventHandler(this.mnuIUFTPProbe_Click);
			// 
			// mnuIUHTTPProbe
			// 
			this.mnuIUHTTPProbe.Name = "mnuIUHTTPProbe";
			resources.ApplyResources(this.mnuIUHTTPProbe, "mnuIUHTTPProbe");
			this.mnuIUHTTPProbe.Click += new System.EventHandler(this.mnuIUHTTPProbe_Click);
			// 
			// mnuIUIMAPProbe
			// 
			this.mnuIUIMAPProbe.Name = "mnuIUIMAPProbe";
			resources.ApplyResources(this.mnuIUIMAPProbe, "mnuIUIMAPProbe");
			this.mnuIUIMAPProbe.Click += new System.EventHandler(this.mnuIUIMAPProbe_Click);
			// 
			// mnuIUNNTPProbe
			// 
			this.mnuIUNNTPProbe.Name = "mnuIUNNTPProbe";
			resources.ApplyResources(this.mnuIUNNTPProbe, "mnuIUNNTPProbe");
			this.mnuIUNNTPProbe.Click += new System.EventHandler(this.mnuIUNNTPProbe_Click);
			// 
			// mnuIUPOP3Probe
			// 
			this.mnuIUPOP3Probe.Name = "mnuIUPOP3Probe";
			resources.ApplyResources(this.mnuIUPOP3Probe, "mnuIUPOP3Probe");
			this.mnuIUPOP3Probe.Click += new System.EventHandler(this.mnuIUPOP3Probe_Click);
			// 
			// mnuIUSMTPProbe
			// 
			this.mnuIUSMTPProbe.Name = "mnuIUSMTPProbe";
			resources.ApplyResources(this.mnuIUSMTPProbe, "mnuIUSMTPProbe");
			this.mnuIUSMTPProbe.Click += new System.EventHandler(this.mnuIUSMTPProbe_Click);
			// 
			// mnuIUSMTPListener
			// 
			this.mnuIUSMTPListener.Name = "mnuIUSMTPListener";
			resources.ApplyResources(this.mnuIUSMTPListener, "mnuIUSMTPListener");
			this.mnuIUSMTPListener.Click += new System.EventHandler(this.mnuIUSMTPListener_Click);
			// 
			// mnuIUSNMPMonitor
			// 
			this.mnuIUSNMPMonitor.Name = "mnuIUSNMPMonitor";
			resources.ApplyResources(this.mnuIUSNMPMonitor, "mnuIUSNMPMonitor");
			this.mnuIUSNMPMonitor.Click += new System.EventHandler(this.mnuIUSNMPMonitor_Click);
			// 
			// mnuIURELPListener
			// 
			this.mnuIURELPListener.Name = "mnuIURELPListener";
			resources.ApplyResources(this.mnuIURELPListener, "mnuIURELPListener");
			this.mnuIURELPListener.Click += new System.EventHandler(this.mnuIURELPListener_Click);
			// 
			// toolStripMenuItem6
			// 
			this.toolStripMenuItem6.Name = "toolStripMenuItem6";
			resources.ApplyResources(this.toolStripMenuItem6, "toolStripMenuItem6");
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
            this.mnuSyslogTag,
            this.mnuSyslogVersion,
            this.mnuSyslogAppname,
            this.mnuSyslogProcID,
            this.mnuSyslogMSGID,
            this.mnuSyslogStructdata});
			this.mnuSyslog.Name = "mnuSyslog";
			resources.ApplyResources(this.mnuSyslog, "mnuSyslog");
			// 
			// mnuFacility
			// 
			this.mnuFacility.Name = "mnuFacility";
			resources.ApplyResources(this.mnuFacility, "mnuFacility");
			this.mnuFacility.Click += new System.EventHandler(this.mnuFacility_Click);
			// 
			// mnuPriority
			// 
			this.mnuPriority.Name = "mnuPriority";
			resources.ApplyResources(this.mnuPriority, "mnuPriority");
			this.mnuPriority.Click += new System.EventHandler(this.mnuPriority_Click);
			// 
			// mnuSyslogTag
			// 
			this.mnuSyslogTag.Name = "mnuSyslogTag";
			resources.ApplyResources(this.mnuSyslogTag, "mnuSyslogTag");
			this.mnuSyslogTag.Click += new System.EventHandler(this.mnuSyslogTag_Click);
			// 
			// mnuSyslogVersion
			// 
			this.mnuSyslogVersion.Name = "mnuSyslogVersion";
			resources.ApplyResources(this.mnuSyslogVersion, "mnuSyslogVersion");
			this.mnuSyslogVersion.Click += new System.EventHandler(this.mnuSyslogVersion_Click);
			// 
			// mnuSyslogAppname
			// 
			this.mnuSyslogAppname.Name = "mnuSyslogAppname";
			resources.ApplyResources(this.mnuSyslogAppname, "mnuSyslogAppname");
			this.mnuSyslogAppname.Click += new System.EventHandler(this.mnuSyslogAppname_Click);
			// 
			// mnuSyslogProcID
			// 
			this.mnuSyslogProcID.Name = "mnuSyslogProcID";
			resources.ApplyResources(this.mnuSyslogProcID, "mnuSyslogProcID");
			this.mnuSyslogProcID.Click += new System.EventHandler(this.mnuSyslogProcID_Click);
			// 
			// mnuSyslogMSGID
			// 
			this.mnuSyslogMSGID.Name = "mnuSyslogMSGID";
			resources.ApplyResources(this.mnuSyslogMSGID, "mnuSyslogMSGID");
			this.mnuSyslogMSGID.Click += new System.EventHandler(this.mnuSyslogMSGID_Click);
			// 
			// mnuSyslogStructdata
			// 
			this.mnuSyslogStructdata.Name = "mnuSyslogStructdata";
			resources.ApplyResources(this.mnuSyslogStructdata, "mnuSyslogStructdata");
			this.mnuSyslogStructdata.Click += new System.EventHandler(this.mnuSyslogStructdata_Click);
			// 
			// mnuSNMPTraps
			// 
            this.mnuSNMPTraps.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuVersion,
            this.mnuUptime,
            this.mnuCommunity,
            this.toolStripMenuItem9,
            this.mnuEnterprise,
            this.mnuGenericName,
            this.mnuSpecificType,
            this.mnuAgentIP});
			this.mnuSNMPTraps.Name = "mnuSNMPTraps";
			resources.ApplyResources(this.mnuSNMPTraps, "mnuSNMPTraps");
			// 
			// mnuVersion
			// 
			this.mnuVersion.Name = "mnuVersion";
			resources.ApplyResources(this.mnuVersion, "mnuVersion");
			this.mnuVersion.Click += new System.EventHandler(this.mnuVersion_Click);
			// 
			// mnuUptime
			// 
			this.mnuUptime.Name = "mnuUptime";
			resources.ApplyResources(this.mnuUptime, "mnuUptime");
			this.mnuUptime.Click += new System.EventHandler(this.mnuUptime_Click);
			// 
			// mnuCommunity
			// 
			this.mnuCommunity.Name = "mnuCommunity";
			resources.ApplyResources(this.mnuCommunity, "mnuCommunity");
			this.mnuCommunity.Click += new System.EventHandler(this.mnuCommunity_Click);
			// 
			// toolStripMenuItem9
			// 
			this.toolStripMenuItem9.BackColor = System.Drawing.SystemColors.ButtonFace;
			resources.ApplyResources(this.toolStripMenuItem9, "toolStripMenuItem9");
			this.toolStripMenuItem9.Name = "toolStripMenuItem9";
			// 
			// mnuEnterprise
			// 
			this.mnuEnterprise.Name = "mnuEnterprise";
			resources.ApplyResources(this.mnuEnterprise, "mnuEnterprise");
			this.mnuEnterprise.Click += new System.EventHandler(this.mnuEnterprise_Click);
			// 
			// mnuGenericName
			// 
			this.mnuGenericName.Name = "mnuGenericName";
			resources.ApplyResources(this.mnuGenericName, "mnuGenericName");
			this.mnuGenericName.Click += new System.EventHandler(this.mnuGenericName_Click);
			// 
			// mnuSpecificType
			// 
			this.mnuSpecificType.Name = "mnuSpecificType";
			resources.ApplyResources(this.mnuSpecificType, "mnuSpecificType");
			this.mnuSpecificType.Click += new System.EventHandler(this.mnuSpecificType_Click);
			// 
			// mnuAgentIP
			// 
			this.mnuAgentIP.Name = "mnuAgentIP";
			resources.ApplyResources(this.mnuAgentIP, "mnuAgentIP");
			this.mnuAgentIP.Click += new System.EventHandler(this.mnuAgentIP_Click);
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
			this.mnuFTPStatuscode.Click += new System.EventHandler(this.mnuFTPStatuscode_Click);
			// 
			// mnuFTPResponse
			// 
			this.mnuFTPResponse.Name = "mnuFTPResponse";
			resources.ApplyResources(this.mnuFTPResponse, "mnuFTPResponse");
			this.mnuFTPResponse.Click += new System.EventHandler(this.mnuFTPResponse_Click);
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
			this.mnuHTTPStatuscode.Click += new System.EventHandler(this.mnuHTTPStatuscode_Click);
			// 
			// mnuHTTPResponse
			// 
			this.mnuHTTPResponse.Name = "mnuHTTPResponse";
			resources.ApplyResources(this.mnuHTTPResponse, "mnuHTTPResponse");
			this.mnuHTTPResponse.Click += new System.EventHandler(this.mnuHTTPResponse_Click);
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
			this.mnuIMAPStatuscode.Click += new System.EventHandler(this.mnuIMAPStatuscode_Click);
			// 
			// mnuIMAPResponse
			// 
			this.mnuIMAPResponse.Name = "mnuIMAPResponse";
			resources.ApplyResources(this.mnuIMAPResponse, "mnuIMAPResponse");
			this.mnuIMAPResponse.Click += new System.EventHandler(this.mnuIMAPResponse_Click);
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
			this.mnuNNTPStatuscode.Click += new System.EventHandler(this.mnuNNTPStatuscode_Click);
			// 
			// mnuNNTPResponse
			// 
			this.mnuNNTPResponse.Name = "mnuNNTPResponse";
			resources.ApplyResources(this.mnuNNTPResponse, "mnuNNTPResponse");
			this.mnuNNTPResponse.Click += new System.EventHandler(this.mnuNNTPResponse_Click);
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
			this.mnuPOP3Statuscode.Click += new System.EventHandler(this.mnuPOP3Statuscode_Click);
			// 
			// mnuPOP3Response
			// 
			this.mnuPOP3Response.Name = "mnuPOP3Response";
			resources.ApplyResources(this.mnuPOP3Response, "mnuPOP3Response");
			this.mnuPOP3Response.Click += new System.EventHandler(this.mnuPOP3Response_Click);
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
			this.mnuSMTPStatuscode.Click += new System.EventHandler(this.mnuSMTPStatuscode_Click);
			// 
			// mnuHELOResponse
			// 
			this.mnuHELOResponse.Name = "mnuHELOResponse";
			resources.ApplyResources(this.mnuHELOResponse, "mnuHELOResponse");
			this.mnuHELOResponse.Click += new System.EventHandler(this.mnuHELOResponse_Click);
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
			this.mnuEventID.Click += new System.EventHandler(this.mnuEventID_Click);
			// 
			// mnuEventType
			// 
			this.mnuEventType.Name = "mnuEventType";
			resources.ApplyResources(this.mnuEventType, "mnuEventType");
			this.mnuEventType.Click += new System.EventHandler(this.mnuEventType_Click);
			// 
			// mnuEventSource
			// 
			this.mnuEventSource.Name = "mnuEventSource";
			resources.ApplyResources(this.mnuEventSource, "mnuEventSource");
			this.mnuEventSource.Click += new System.EventHandler(this.mnuEventSource_Click);
			// 
			// mnuEventSeverity
			// 
			this.mnuEventSeverity.Name = "mnuEventSeverity";
			resources.ApplyResources(this.mnuEventSeverity, "mnuEventSeverity");
			this.mnuEventSeverity.Click += new System.EventHandler(this.mnuEventSeverity_Click);
			// 
			// mnuEventCategory
			// 
			this.mnuEventCategory.Name = "mnuEventCategory";
			resources.ApplyResources(this.mnuEventCategory, "mnuEventCategory");
			this.mnuEventCategory.Click += new System.EventHandler(this.mnuEventCategory_Click);
			// 
			// mnuEventCategoryname
			// 
			this.mnuEventCategoryname.Name = "mnuEventCategoryname";
			resources.ApplyResources(this.mnuEventCategoryname, "mnuEventCategoryname");
			this.mnuEventCategoryname.Click += new System.EventHandler(this.mnuEventCategoryname_Click);
			// 
			// mnuEventRecordnumber
			// 
			this.mnuEventRecordnumber.Name = "mnuEventRecordnumber";
			resources.ApplyResources(this.mnuEventRecordnumber, "mnuEventRecordnumber");
			this.mnuEventRecordnumber.Click += new System.EventHandler(this.mnuEventRecordnumber_Click);
			// 
			// mnuEventUser
			// 
			this.mnuEventUser.Name = "mnuEventUser";
			resources.ApplyResources(this.mnuEventUser, "mnuEventUser");
			this.mnuEventUser.Click += new System.EventHandler(this.mnuEventUser_Click);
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
			this.mnuEventIDv2.Click += new System.EventHandler(this.mnuEventIDv2_Click);
			// 
			// mnuEventChannel
			// 
			this.mnuEventChannel.Name = "mnuEventChannel";
			resources.ApplyResources(this.mnuEventChannel, "mnuEventChannel");
			this.mnuEventChannel.Click += new System.EventHandler(this.mnuEventChannel_Click);
			// 
			// mnuEventSourceV2
			// 
			this.mnuEventSourceV2.Name = "mnuEventSourceV2";
			resources.ApplyResources(this.mnuEventSourceV2, "mnuEventSourceV2");
			this.mnuEventSourceV2.Click += new System.EventHandler(this.mnuEventSourceV2_Click);
			// 
			// mnuEventRawSource
			// 
			this.mnuEventRawSource.Name = "mnuEventRawSource";
			resources.ApplyResources(this.mnuEventRawSource, "mnuEventRawSource");
			this.mnuEventRawSource.Click += new System.EventHandler(this.mnuEventRawSource_Click);
			// 
			// mnuEventSeverityV2
			// 
			this.mnuEventSeverityV2.Name = "mnuEventSeverityV2";
			resources.ApplyResources(this.mnuEventSeverityV2, "mnuEventSeverityV2");
			this.mnuEventSeverityV2.Click += new System.EventHandler(this.mnuEventSeverityV2_Click);
			// 
			// mnuEventSeverityIDV2
			// 
			this.mnuEventSeverityIDV2.Name = "mnuEventSeverityIDV2";
			resources.ApplyResources(this.mnuEventSeverityIDV2, "mnuEventSeverityIDV2");
			this.mnuEventSeverityIDV2.Click += new System.EventHandler(this.mnuEventSeverityIDV2_Click);
			// 
			// mnuEventCategoryV2
			// 
			this.mnuEventCategoryV2.Name = "mnuEventCategoryV2";
			resources.ApplyResources(this.mnuEventCategoryV2, "mnuEventCategoryV2");
			this.mnuEventCategoryV2.Click += new System.EventHandler(this.mnuEventCategoryV2_Click);
			// 
			// mnuEventCategorynameV2
			// 
			this.mnuEventCategorynameV2.Name = "mnuEventCategorynameV2";
			resources.ApplyResources(this.mnuEventCategorynameV2, "mnuEventCategorynameV2");
			this.mnuEventCategorynameV2.Click += new System.EventHandler(this.mnuEventCategorynameV2_Click);
			// 
			// mnuEventLevel
			// 
			this.mnuEventLevel.Name = "mnuEventLevel";
			resources.ApplyResources(this.mnuEventLevel, "mnuEventLevel");
			this.mnuEventLevel.Click += new System.EventHandler(this.mnuEventLevel_Click);
			// 
			// mnuEventKeyword
			// 
			this.mnuEventKeyword.Name = "mnuEventKeyword";
			resources.ApplyResources(this.mnuEventKeyword, "mnuEventKeyword");
			this.mnuEventKeyword.Click += new System.EventHandler(this.mnuEventKeyword_Click);
			// 
			// mnuEventKeywordID
			// 
			this.mnuEventKeywordID.Name = "mnuEventKeywordID";
			resources.ApplyResources(this.mnuEventKeywordID, "mnuEventKeywordID");
			this.mnuEventKeywordID.Click += new System.EventHandler(this.mnuEventKeywordID_Click);
			// 
			// mnuEventUserV2
			// 
			this.mnuEventUserV2.Name = "mnuEventUserV2";
			resources.ApplyResources(this.mnuEventUserV2, "mnuEventUserV2");
			this.mnuEventUserV2.Click += new System.EventHandler(this.mnuEventUserV2_Click);
			// 
			// mnuFileMonitor
			// 
            this.mnuFileMonitor.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuGeneratedFilename,
            this.mnuGeneratedFilenamewithoutPath});
			this.mnuFileMonitor.Name = "mnuFileMonitor";
			resources.ApplyResources(this.mnuFileMonitor, "mnuFileMonitor");
			// 
			// mnuGeneratedFilename
			// 
			this.mnuGeneratedFilename.Name = "mnuGeneratedFilename";
			resources.ApplyResources(this.mnuGeneratedFilename, "mnuGeneratedFilename");
			this.mnuGeneratedFilename.Click += new System.EventHandler(this.mnuGeneratedFilename_Click);
			// 
			// mnuGeneratedFilenamewithoutPath
			// 
			this.mnuGeneratedFilenamewithoutPath.Name = "mnuGeneratedFilenamewithoutPath";
			resources.ApplyResources(this.mnuGeneratedFilenamewithoutPath, "mnuGeneratedFilenamewithoutPath");
			this.mnuGeneratedFilenamewithoutPath.Click += new System.EventHandler(this.mnuGeneratedFilenamewithoutPath_Click);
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
			this.mnuNTServiceDisplayName.Click += new System.EventHandler(this.mnuNTServiceDisplayName_Click);
			// 
			// mnuNTServiceName
			// 
			this.mnuNTServiceName.Name = "mnuNTServiceName";
			resources.ApplyResources(this.mnuNTServiceName, "mnuNTServiceName");
			this.mnuNTServiceName.Click += new System.EventHandler(this.mnuNTServiceName_Click);
			// 
			// mnuDiskSpaceMonitor
			// 
            this.mnuDiskSpaceMonitor.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuDiskSpaceLeftMB,
            this.mnuDiskSpaceLeftGB,
            this.mnuDiskSpaceLeft});
			this.mnuDiskSpaceMonitor.Name = "mnuDiskSpaceMonitor";
			resources.ApplyResources(this.mnuDiskSpaceMonitor, "mnuDiskSpaceMonitor");
			// 
			// mnuDiskSpaceLeftMB
			// 
			this.mnuDiskSpaceLeftMB.Name = "mnuDiskSpaceLeftMB";
			resources.ApplyResources(this.mnuDiskSpaceLeftMB, "mnuDiskSpaceLeftMB");
			this.mnuDiskSpaceLeftMB.Click += new System.EventHandler(this.mnuDiskSpaceLeftMB_Click);
			// 
			// mnuDiskSpaceLeftGB
			// 
			this.mnuDiskSpaceLeftGB.Name = "mnuDiskSpaceLeftGB";
			resources.ApplyResources(this.mnuDiskSpaceLeftGB, "mnuDiskSpaceLeftGB");
			this.mnuDiskSpaceLeftGB.Click += new System.EventHandler(this.mnuDiskSpaceLeftGB_Click);
			// 
			// mnuDiskSpaceLeft
			// 
			this.mnuDiskSpaceLeft.Name = "mnuDiskSpaceLeft";
			resources.ApplyResources(this.mnuDiskSpaceLeft, "mnuDiskSpaceLeft");
			this.mnuDiskSpaceLeft.Click += new System.EventHandler(this.mnuDiskSpaceLeft_Click);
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
			this.mnuPortname.Click += new System.EventHandler(this.mnuPortname_Click);
			// 
			// mnuCPUMemoryMonitor
			// 
            this.mnuCPUMemoryMonitor.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuCPUNumber,
            this.mnuCPULoad,
            this.mnuVirtualMemoryLoad,
            this.mnuMaxVirtualMemory,
            this.mnuFreeVirtualMemory,
            this.mnuPhysicalVirtualMemory,
            this.mnuMaxPhysicalMemory,
            this.mnuFreePhysicalMemory,
            this.mnuTotalMemoryLoad,
            this.mnuMaxTotalMemory,
            this.mnuFreeTotalMemory});
			this.mnuCPUMemoryMonitor.Name = "mnuCPUMemoryMonitor";
			resources.ApplyResources(this.mnuCPUMemoryMonitor, "mnuCPUMemoryMonitor");
			// 
			// mnuCPUNumber
			// 
			this.mnuCPUNumber.Name = "mnuCPUNumber";
			resources.ApplyResources(this.mnuCPUNumber, "mnuCPUNumber");
			this.mnuCPUNumber.Click += new System.EventHandler(this.mnuCPUNumber_Click);
			// 
			// mnuCPULoad
			// 
			this.mnuCPULoad.Name = "mnuCPULoad";
			resources.ApplyResources(this.mnuCPULoad, "mnuCPULoad");
			this.mnuCPULoad.Click += new System.EventHandler(this.mnuCPULoad_Click);
			// 
			// mnuVirtualMemoryLoad
			// 
			this.mnuVirtualMemoryLoad.Name = "mnuVirtualMemoryLoad";
			resources.ApplyResources(this.mnuVirtualMemoryLoad, "mnuVirtualMemoryLoad");
			this.mnuVirtualMemoryLoad.Click += new System.EventHandler(this.mnuVirtualMemoryLoad_Click);
			// 
			// mnuMaxVirtualMemory
			// 
			this.mnuMaxVirtualMemory.Name = "mnuMaxVirtualMemory";
			resources.ApplyResources(this.mnuMaxVirtualMemory, "mnuMaxVirtualMemory");
			this.mnuMaxVirtualMemory.Click += new System.EventHandler(this.mnuMaxVirtualMemory_Click);
			// 
			// mnuFreeVirtualMemory
			// 
			this.mnuFreeVirtualMemory.Name = "mnuFreeVirtualMemory";
			resources.ApplyResources(this.mnuFreeVirtualMemory, "mnuFreeVirtualMemory");
			this.mnuFreeVirtualMemory.Click += new System.EventHandler(this.mnuFreeVirtualMemory_Click);
			// 
			// mnuPhysicalVirtualMemory
			// 
			this.mnuPhysicalVirtualMemory.Name = "mnuPhysicalVirtualMemory";
			resources.ApplyResources(this.mnuPhysicalVirtualMemory, "mnuPhysicalVirtualMemory");
			this.mnuPhysicalVirtualMemory.Click += new System.EventHandler(this.mnuPhysicalVirtualMemory_Click);
			// 
			// mnuMaxPhysicalMemory
			// 
			this.mnuMaxPhysicalMemory.Name = "mnuMaxPhysicalMemory";
			resources.ApplyResources(this.mnuMaxPhysicalMemory, "mnuMaxPhysicalMemory");
			this.mnuMaxPhysicalMemory.Click += new System.EventHandler(this.mnuMaxPhysicalMemory_Click);
			// 
			// mnuFreePhysicalMemory
			// 
			this.mnuFreePhysicalMemory.Name = "mnuFreePhysicalMemory";
			resources.ApplyResources(this.mnuFreePhysicalMemory, "mnuFreePhysicalMemory");
			this.mnuFreePhysicalMemory.Click += new System.EventHandler(this.mnuFreePhysicalMemory_Click);
			// 
			// mnuTotalMemoryLoad
			// 
			this.mnuTotalMemoryLoad.Name = "mnuTotalMemoryLoad";
			resources.ApplyResources(this.mnuTotalMemoryLoad, "mnuTotalMemoryLoad");
			this.mnuTotalMemoryLoad.Click += new System.EventHandler(this.mnuTotalMemoryLoad_Click);
			// 
			// mnuMaxTotalMemory
			// 
			this.mnuMaxTotalMemory.Name = "mnuMaxTotalMemory";
			resources.ApplyResources(this.mnuMaxTotalMemory, "mnuMaxTotalMemory");
			this.mnuMaxTotalMemory.Click += new System.EventHandler(this.mnuMaxTotalMemory_Click);
			// 
			// mnuFreeTotalMemory
			// 
			this.mnuFreeTotalMemory.Name = "mnuFreeTotalMemory";
			resources.ApplyResources(this.mnuFreeTotalMemory, "mnuFreeTotalMemory");
			this.mnuFreeTotalMemory.Click += new System.EventHandler(this.mnuFreeTotalMemory_Click);
			// 
			// toolStripMenuItem13
			// 
			this.toolStripMenuItem13.Name = "toolStripMenuItem13";
			resources.ApplyResources(this.toolStripMenuItem13, "toolStripMenuItem13");
			// 
			// mnuCustomProperty
			// 
			this.mnuCustomProperty.Name = "mnuCustomProperty";
			resources.ApplyResources(this.mnuCustomProperty, "mnuCustomProperty");
			this.mnuCustomProperty.Click += new System.EventHandler(this.mnuCustomProperty_Click);
			// 
			// mnuExtendedNumber
			// 
			this.mnuExtendedNumber.Name = "mnuExtendedNumber";
			resources.ApplyResources(this.mnuExtendedNumber, "mnuExtendedNumber");
			this.mnuExtendedNumber.Click += new System.EventHandler(this.mnuExtendedNumber_Click);
			// 
			// mnuExtendedIPProperty
			// 
			this.mnuExtendedIPProperty.Name = "mnuExtendedIPProperty";
			resources.ApplyResources(this.mnuExtendedIPProperty, "mnuExtendedIPProperty");
			this.mnuExtendedIPProperty.Click += new System.EventHandler(this.mnuExtendedIPProperty_Click);
			// 
			// mnuFileExists
			// 
			this.mnuFileExists.Name = "mnuFileExists";
			resources.ApplyResources(this.mnuFileExists, "mnuFileExists");
			this.mnuFileExists.Click += new System.EventHandler(this.mnuFileExists_Click);
			// 
			// mnuAddOperation
			// 
            this.mnuAddOperation.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuAnd,
            this.mnuOr,
            this.mnuXor,
            this.mnuNot,
            this.mnuTrue,
            this.mnuFalse});
			this.mnuAddOperation.Name = "mnuAddOperation";
			resources.ApplyResources(this.mnuAddOperation, "mnuAddOperation");
			// 
			// mnuAnd
			// 
			this.mnuAnd.Name = "mnuAnd";
			resources.ApplyResources(this.mnuAnd, "mnuAnd");
			this.mnuAnd.Click += new System.EventHandler(this.cmdAnd_Click);
			// 
			// mnuOr
			// 
			this.mnuOr.Name = "mnuOr";
			resources.ApplyResources(this.mnuOr, "mnuOr");
			this.mnuOr.Click += new System.EventHandler(this.cmdOr_Click);
			// 
			// mnuXor
			// 
			this.mnuXor.Name = "mnuXor";
			resources.ApplyResources(this.mnuXor, "mnuXor");
			this.mnuXor.Click += new System.EventHandler(this.cmdXor_Click);
			// 
			// mnuNot
			// 
			this.mnuNot.Name = "mnuNot";
			resources.ApplyResources(this.mnuNot, "mnuNot");
			this.mnuNot.Click += new System.EventHandler(this.cmdNot_Click);
			// 
			// mnuTrue
			// 
			this.mnuTrue.Name = "mnuTrue";
			resources.ApplyResources(this.mnuTrue, "mnuTrue");
			this.mnuTrue.Click += new System.EventHandler(this.cmdTrue_Click);
			// 
			// mnuFalse
			// 
			this.mnuFalse.Name = "mnuFalse";
			resources.ApplyResources(this.mnuFalse, "mnuFalse");
			this.mnuFalse.Click += new System.EventHandler(this.cmdFalse_Click);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
			// 
			// mnuMoveUp
			// 
			this.mnuMoveUp.Name = "mnuMoveUp";
			resources.ApplyResources(this.mnuMoveUp, "mnuMoveUp");
			this.mnuMoveUp.Click += new System.EventHandler(this.cmdUp_Click);
			// 
			// mnuMoveDown
			// 
			this.mnuMoveDown.Name = "mnuMoveDown";
			resources.ApplyResources(this.mnuMoveDown, "mnuMoveDown");
			this.mnuMoveDown.Click += new System.EventHandler(this.cmdDown_Click);
			// 
			// toolStripMenuItem2
			// 
			this.toolStripMenuItem2.Name = "toolStripMenuItem2";
			resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
			// 
			// mnuInsertOperation
			// 
            this.mnuInsertOperation.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuInsertAND,
            this.mnuInsertOR,
            this.mnuInsertXOR,
            this.mnuInsertNOT});
			this.mnuInsertOperation.Name = "mnuInsertOperation";
			resources.ApplyResources(this.mnuInsertOperation, "mnuInsertOperation");
			// 
			// mnuInsertAND
			// 
			this.mnuInsertAND.Name = "mnuInsertAND";
			resources.ApplyResources(this.mnuInsertAND, "mnuInsertAND");
			this.mnuInsertAND.Click += new System.EventHandler(this.mnuInsertAND_Click);
			// 
			// mnuInsertOR
			// 
			this.mnuInsertOR.Name = "mnuInsertOR";
			resources.ApplyResources(this.mnuInsertOR, "mnuInsertOR");
			this.mnuInsertOR.Click += new System.EventHandler(this.mnuInsertOR_Click);
			// 
			// mnuInsertXOR
			// 
			this.mnuInsertXOR.Name = "mnuInsertXOR";
			resources.ApplyResources(this.mnuInsertXOR, "mnuInsertXOR");
			this.mnuInsertXOR.Click += new System.EventHandler(this.mnuInsertXOR_Click);
			// 
			// mnuInsertNOT
			// 
			this.mnuInsertNOT.Name = "mnuInsertNOT";
			resources.ApplyResources(this.mnuInsertNOT, "mnuInsertNOT");
			this.mnuInsertNOT.Click += new System.EventHandler(this.mnuInsertNOT_Click);
			// 
			// mnuRemoveOperation
			// 
			this.mnuRemoveOperation.Name = "mnuRemoveOperation";
			resources.ApplyResources(this.mnuRemoveOperation, "mnuRemoveOperation");
			this.mnuRemoveOperation.Click += new System.EventHandler(this.cndDelete_Click);
			// 
			// toolStripMenuItem3
			// 
			this.toolStripMenuItem3.Name = "toolStripMenuItem3";
			resources.ApplyResources(this.toolStripMenuItem3, "toolStripMenuItem3");
			// 
			// mnuCopy
			// 
			this.mnuCopy.Name = "mnuCopy";
			resources.ApplyResources(this.mnuCopy, "mnuCopy");
			this.mnuCopy.Click += new System.EventHandler(this.mnuCopy_Click);
			// 
			// mnuPaste
			// 
			this.mnuPaste.Name = "mnuPaste";
			resources.ApplyResources(this.mnuPaste, "mnuPaste");
			this.mnuPaste.Click += new System.EventHandler(this.mnuPaste_Click);
			// 
			// deleteFilterToolStripMenuItem
			// 
			this.deleteFilterToolStripMenuItem.Name = "deleteFilterToolStripMenuItem";
			resources.ApplyResources(this.deleteFilterToolStripMenuItem, "deleteFilterToolStripMenuItem");
			this.deleteFilterToolStripMenuItem.Click += new System.EventHandler(this.deleteFilterToolStripMenuItem_Click);
			// 
			// toolStripMenuItem4
			// 
			this.toolStripMenuItem4.Name = "toolStripMenuItem4";
			resources.ApplyResources(this.toolStripMenuItem4, "toolStripMenuItem4");
			// 
			// mnuCloneFilter
			// 
			this.mnuCloneFilter.Name = "mnuCloneFilter";
			resources.ApplyResources(this.mnuCloneFilter, "mnuCloneFilter");
			this.mnuCloneFilter.Click += new System.EventHandler(this.cmdCloneFilter_Click);
			// 
			// mnuClear
			// 
			this.mnuClear.Name = "mnuClear";
			resources.ApplyResources(this.mnuClear, "mnuClear");
			this.mnuClear.Click += new System.EventHandler(this.mnuClear_Click);
			// 
			// ILIcons
			// 
			this.ILIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ILIcons.ImageStream")));
			this.ILIcons.TransparentColor = System.Drawing.Color.Transparent;
			this.ILIcons.Images.SetKeyName(0, "and");
			this.ILIcons.Images.SetKeyName(1, "and_c");
			this.ILIcons.Images.SetKeyName(2, "eval");
			this.ILIcons.Images.SetKeyName(3, "eval_c");
			this.ILIcons.Images.SetKeyName(4, "false");
			this.ILIcons.Images.SetKeyName(5, "false_c");
			this.ILIcons.Images.SetKeyName(6, "not");
			this.ILIcons.Images.SetKeyName(7, "not_c");
			this.ILIcons.Images.SetKeyName(8, "or");
			this.ILIcons.Images.SetKeyName(9, "or_c");
			this.ILIcons.Images.SetKeyName(10, "true");
			this.ILIcons.Images.SetKeyName(11, "true_c");
			this.ILIcons.Images.SetKeyName(12, "xor");
			this.ILIcons.Images.SetKeyName(13, "xor_c");
			this.ILIcons.Images.SetKeyName(14, "Root");
			this.ILIcons.Images.SetKeyName(15, "RootGen");
			this.ILIcons.Images.SetKeyName(16, "and_s");
			this.ILIcons.Images.SetKeyName(17, "and_sc");
			this.ILIcons.Images.SetKeyName(18, "eval_s");
			this.ILIcons.Images.SetKeyName(19, "eval_sc");
			this.ILIcons.Images.SetKeyName(20, "false_s");
			this.ILIcons.Images.SetKeyName(21, "false_sc");
			this.ILIcons.Images.SetKeyName(22, "not_s");
			this.ILIcons.Images.SetKeyName(23, "not_sc");
			this.ILIcons.Images.SetKeyName(24, "or_s");
			this.ILIcons.Images.SetKeyName(25, "or_sc");
			this.ILIcons.Images.SetKeyName(26, "true_s");
			this.ILIcons.Images.SetKeyName(27, "true_sc");
			this.ILIcons.Images.SetKeyName(28, "xor_s");
			this.ILIcons.Images.SetKeyName(29, "xor_sc");
			this.ILIcons.Images.SetKeyName(30, "DATE");
			// 
			// gbButtons
			// 
            this.gbButtons.Controls.Add(this.lblMore);
			this.gbButtons.Controls.Add(this.cmdCloneFilter);
			this.gbButtons.Controls.Add(this.cmdDelete);
			this.gbButtons.Controls.Add(this.cmdDown);
			this.gbButtons.Controls.Add(this.cmdUp);
			this.gbButtons.Controls.Add(this.cmdChangeOperator);
			this.gbButtons.Controls.Add(this.cmdFalse);
			this.gbButtons.Controls.Add(this.cmdTrue);
			this.gbButtons.Controls.Add(this.lblSpecialOps);
			this.gbButtons.Controls.Add(this.cmdXor);
			this.gbButtons.Controls.Add(this.cmdNot);
			this.gbButtons.Controls.Add(this.cmdOr);
			this.gbButtons.Controls.Add(this.cmdAnd);
			this.gbButtons.Controls.Add(this.lblOperations);
			this.gbButtons.Controls.Add(this.cmdAddFilter);
			resources.ApplyResources(this.gbButtons, "gbButtons");
			this.gbButtons.Name = "gbButtons";
			this.gbButtons.TabStop = false;
			// 
			// lblMore
			// 
			resources.ApplyResources(this.lblMore, "lblMore");
			this.lblMore.Name = "lblMore";
			this.lblMore.TabStop = true;
			// 
			// cmdCloneFilter
			// 
			resources.ApplyResources(this.cmdCloneFilter, "cmdCloneFilter");
			this.cmdCloneFilter.Name = "cmdCloneFilter";
			this.cmdCloneFilter.UseVisualStyleBackColor = true;
			this.cmdCloneFilter.Click += new System.EventHandler(this.cmdCloneFilter_Click);
			// 
			// cmdDelete
			// 
			resources.ApplyResources(this.cmdDelete, "cmdDelete");
			this.cmdDelete.Name = "cmdDelete";
			this.cmdDelete.UseVisualStyleBackColor = true;
			this.cmdDelete.Click += new System.EventHandler(this.cndDelete_Click);
			// 
			// cmdDown
			// 
			this.cmdDown.Image = global::telvizo.configuration.client.Properties.Resources.arrow_down_blue;
			resources.ApplyResources(this.cmdDown, "cmdDown");
			this.cmdDown.Name = "cmdDown";
			this.cmdDown.UseVisualStyleBackColor = true;
			this.cmdDown.Click += new System.EventHandler(this.cmdDown_Click);
			// 
			// cmdUp
			// 
			this.cmdUp.Image = global::telvizo.configuration.client.Properties.Resources.arrow_up_blue;
			resources.ApplyResources(this.cmdUp, "cmdUp");
			this.cmdUp.Name = "cmdUp";
			this.cmdUp.UseVisualStyleBackColor = true;
			this.cmdUp.Click += new System.EventHandler(this.cmdUp_Click);
			// 
			// cmdChangeOperator
			// 
			resources.ApplyResources(this.cmdChangeOperator, "cmdChangeOperator");
			this.cmdChangeOperator.Name = "cmdChangeOperator";
			this.cmdChangeOperator.UseVisualStyleBackColor = true;
			this.cmdChangeOperator.Click += new System.EventHandler(this.cmdChangeOperator_Click);
			// 
			// cmdFalse
			// 
			resources.ApplyResources(this.cmdFalse, "cmdFalse");
			this.cmdFalse.Name = "cmdFalse";
			this.cmdFalse.UseVisualStyleBackColor = true;
			this.cmdFalse.Click += new System.EventHandler(this.cmdFalse_Click);
			// 
			// cmdTrue
			// 
			resources.ApplyResources(this.cmdTrue, "cmdTrue");
			this.cmdTrue.Name = "cmdTrue";
			this.cmdTrue.UseVisualStyleBackColor = true;
			this.cmdTrue.Click += new System.EventHandler(this.cmdTrue_Click);
			// 
			// lblSpecialOps
			// 
			resources.ApplyResources(this.lblSpecialOps, "lblSpecialOps");
			this.lblSpecialOps.Name = "lblSpecialOps";
			// 
			// cmdXor
			// 
			resources.ApplyResources(this.cmdXor, "cmdXor");
			this.cmdXor.Name = "cmdXor";
			this.cmdXor.UseVisualStyleBackColor = true;
			this.cmdXor.Click += new System.EventHandler(this.cmdXor_Click);
			// 
			// cmdNot
			// 
			resources.ApplyResources(this.cmdNot, "cmdNot");
			this.cmdNot.Name = "cmdNot";
			this.cmdNot.UseVisualStyleBackColor = true;
			this.cmdNot.Click += new System.EventHandler(this.cmdNot_Click);
			// 
			// cmdOr
			// 
			resources.ApplyResources(this.cmdOr, "cmdOr");
			this.cmdOr.Name = "cmdOr";
			this.cmdOr.UseVisualStyleBackColor = true;
			this.cmdOr.Click += new System.EventHandler(this.cmdOr_Click);
			// 
			// cmdAnd
			// 
			resources.ApplyResources(this.cmdAnd, "cmdAnd");
			this.cmdAnd.Name = "cmdAnd";
			this.cmdAnd.UseVisualStyleBackColor = true;
			this.cmdAnd.Click += new System.EventHandler(this.cmdAnd_Click);
			// 
			// lblOperations
			// 
			resources.ApplyResources(this.lblOperations, "lblOperations");
			this.lblOperations.Name = "lblOperations";
			// 
			// cmdAddFilter
			// 
			this.cmdAddFilter.ContextMenuStrip = this.ctxFilters;
			resources.ApplyResources(this.cmdAddFilter, "cmdAddFilter");
			this.cmdAddFilter.Name = "cmdAddFilter";
			this.cmdAddFilter.UseVisualStyleBackColor = true;
			this.cmdAddFilter.MouseClick += new System.Windows.Forms.MouseEventHandler(this.cmdAddFilter_MouseClick);
			// 
			// TCDetails
			// 
			resources.ApplyResources(this.TCDetails, "TCDetails");
			this.TCDetails.Controls.Add(this.tpDetails);
            this.TCDetails.Controls.Add(this.tpComments);
            this.TCDetails.Controls.Add(this.tpAdvanced);
			this.TCDetails.Controls.Add(this.tpGlobal);
			this.TCDetails.Controls.Add(this.tpDate);
			this.TCDetails.Name = "TCDetails";
			this.TCDetails.SelectedIndex = 0;
			// 
			// tpDetails
			// 
			this.tpDetails.Controls.Add(this.cmdBrowse);
			this.tpDetails.Controls.Add(this.dtPropertyValue);
			this.tpDetails.Controls.Add(this.cbTimeMode);
			this.tpDetails.Controls.Add(this.lblSelectTimeMode);
			this.tpDetails.Controls.Add(this.cbPropertyValue);
			this.tpDetails.Controls.Add(this.cbCompareOperation);
			this.tpDetails.Controls.Add(this.txtRangeEnd);
			this.tpDetails.Controls.Add(this.txtRangeStart);
			this.tpDetails.Controls.Add(this.txtPropertyName);
			this.tpDetails.Controls.Add(this.lblRangeEnd);
			this.tpDetails.Controls.Add(this.lblRangeStart);
			this.tpDetails.Controls.Add(this.lblPropertyValue);
			this.tpDetails.Controls.Add(this.lblCompareOperation);
			this.tpDetails.Controls.Add(this.lblPropertyName);
			resources.ApplyResources(this.tpDetails, "tpDetails");
			this.tpDetails.Name = "tpDetails";
			this.tpDetails.UseVisualStyleBackColor = true;
			// 
			// cmdBrowse
			// 
			resources.ApplyResources(this.cmdBrowse, "cmdBrowse");
			this.cmdBrowse.Name = "cmdBrowse";
			this.cmdBrowse.UseVisualStyleBackColor = true;
			this.cmdBrowse.Click += new System.EventHandler(this.cmdBrowse_Click);
			// 
			// dtPropertyValue
			// 
			resources.ApplyResources(this.dtPropertyValue, "dtPropertyValue");
			this.dtPropertyValue.Format = System.Windows.Forms.DateTimePickerFormat.Time;
			this.dtPropertyValue.Name = "dtPropertyValue";
			this.dtPropertyValue.ShowUpDown = true;
			this.dtPropertyValue.Value = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
			this.dtPropertyValue.ValueChanged += new System.EventHandler(this.dtPropertyValue_ValueChanged);
			// 
			// cbTimeMode
			// 
			resources.ApplyResources(this.cbTimeMode, "cbTimeMode");
			this.cbTimeMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbTimeMode.FormattingEnabled = true;
			this.cbTimeMode.Name = "cbTimeMode";
			this.cbTimeMode.SelectedIndexChanged += new System.EventHandler(this.cbTimeMode_SelectedIndexChanged);
			// 
			// lblSelectTimeMode
			// 
			resources.ApplyResources(this.lblSelectTimeMode, "lblSelectTimeMode");
			this.lblSelectTimeMode.Name = "lblSelectTimeMode";
			// 
			// cbPropertyValue
			// 
			resources.ApplyResources(this.cbPropertyValue, "cbPropertyValue");
			this.cbPropertyValue.FormattingEnabled = true;
			this.cbPropertyValue.Name = "cbPropertyValue";
			this.cbPropertyValue.SelectedIndexChanged += new System.EventHandler(this.cbPropertyValue_SelectedIndexChanged);
			this.cbPropertyValue.TextUpdate += new System.EventHandler(this.cbPropertyValue_TextUpdate);
			// 
			// cbCompareOperation
			// 
			resources.ApplyResources(this.cbCompareOperation, "cbCompareOperation");
			this.cbCompareOperation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbCompareOperation.FormattingEnabled = true;
			this.cbCompareOperation.Name = "cbCompareOperation";
			this.cbCompareOperation.SelectedIndexChanged += new System.EventHandler(this.cbCompareOperation_SelectedIndexChanged);
			// 
			// txtRangeEnd
			// 
			resources.ApplyResources(this.txtRangeEnd, "txtRangeEnd");
			this.txtRangeEnd.Name = "txtRangeEnd";
			this.txtRangeEnd.TextChanged += new System.EventHandler(this.txtRangeEnd_TextChanged);
			this.txtRangeEnd.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtRangeEnd_KeyPress);
			// 
			// txtRangeStart
			// 
			resources.ApplyResources(this.txtRangeStart, "txtRangeStart");
			this.txtRangeStart.Name = "txtRangeStart";
			this.txtRangeStart.TextChanged += new System.EventHandler(this.txtRangeStart_TextChanged);
			this.txtRangeStart.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtRangeStart_KeyPress);
			// 
			// txtPropertyName
			// 
			resources.ApplyResources(this.txtPropertyName, "txtPropertyName");
			this.txtPropertyName.Name = "txtPropertyName";
			this.txtPropertyName.TextChanged += new System.EventHandler(this.txtPropertyName_TextChanged);
			// 
			// lblRangeEnd
			// 
			resources.ApplyResources(this.lblRangeEnd, "lblRangeEnd");
			this.lblRangeEnd.Name = "lblRangeEnd";
			// 
			// lblRangeStart
			// 
			resources.ApplyResources(this.lblRangeStart, "lblRangeStart");
			this.lblRangeStart.Name = "lblRangeStart";
			// 
			// lblPropertyValue
			// 
			resources.ApplyResources(this.lblPropertyValue, "lblPropertyValue");
			this.lblPropertyValue.Name = "lblPropertyValue";
			// 
			// lblCompareOperation
			// 
			resources.ApplyResources(this.lblCompareOperation, "lblCompareOperation");
			this.lblCompareOperation.Name = "lblCompareOperation";
			// 
			// lblPropertyName
			// 
			resources.ApplyResources(this.lblPropertyName, "lblPropertyName");
			this.lblPropertyName.Name = "lblPropertyName";
			// 
			// tpComments
			// 
			this.tpComments.Controls.Add(this.txtComments);
			resources.ApplyResources(this.tpComments, "tpComments");
			this.tpComments.Name = "tpComments";
			this.tpComments.UseVisualStyleBackColor = true;
			// 
			// txtComments
			// 
			this.txtComments.AcceptsTab = true;
			resources.ApplyResources(this.txtComments, "txtComments");
			this.txtComments.Name = "txtComments";
			this.txtComments.TextChanged += new System.EventHandler(this.txtComments_TextChanged);
			// 
			// tpAdvanced
			// 
			this.tpAdvanced.Controls.Add(this.txtSaveIntoPropertyName);
			this.tpAdvanced.Controls.Add(this.chkSaveIntoPropertyName);
			resources.ApplyResources(this.tpAdvanced, "tpAdvanced");
			this.tpAdvanced.Name = "tpAdvanced";
			this.tpAdvanced.UseVisualStyleBackColor = true;
			// 
			// txtSaveIntoPropertyName
			// 
			resources.ApplyResources(this.txtSaveIntoPropertyName, "txtSaveIntoPropertyName");
			this.txtSaveIntoPropertyName.Name = "txtSaveIntoPropertyName";
			this.txtSaveIntoPropertyName.TextChanged += new System.EventHandler(this.txtSaveIntoPropertyName_TextChanged);
			this.txtSaveIntoPropertyName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtSaveIntoPropertyName_KeyPress);
			// 
			// chkSaveIntoPropertyName
			// 
			resources.ApplyResources(this.chkSaveIntoPropertyName, "chkSaveIntoPropertyName");
			this.chkSaveIntoPropertyName.Name = "chkSaveIntoPropertyName";
			this.chkSaveIntoPropertyName.UseVisualStyleBackColor = true;
			this.chkSaveIntoPropertyName.CheckedChanged += new System.EventHandler(this.chkSaveIntoPropertyName_CheckedChanged);
			// 
			// tpGlobal
			// 
			this.tpGlobal.Controls.Add(this.lblGCProp);
			this.tpGlobal.Controls.Add(this.txtGlobalCondProperty);
			this.tpGlobal.Controls.Add(this.chkGlobalCondProperty);
			this.tpGlobal.Controls.Add(this.lblSeconds);
			this.tpGlobal.Controls.Add(this.txtMinimumWaitTime);
			this.tpGlobal.Controls.Add(this.chkMinimumWaitTime);
			this.tpGlobal.Controls.Add(this.lblOccurrences2);
			this.tpGlobal.Controls.Add(this.txtOccurrencesTime);
			this.tpGlobal.Controls.Add(this.lbltimeswithin);
			this.tpGlobal.Controls.Add(this.txtOccurrencesCount);
			this.tpGlobal.Controls.Add(this.chkOccurrences);
			this.tpGlobal.Controls.Add(this.chkThreatNotFoundFilters);
			resources.ApplyResources(this.tpGlobal, "tpGlobal");
			this.tpGlobal.Name = "tpGlobal";
			this.tpGlobal.UseVisualStyleBackColor = true;
			// 
			// lblGCProp
			// 
			resources.ApplyResources(this.lblGCProp, "lblGCProp");
			this.lblGCProp.Name = "lblGCProp";
			this.lblGCProp.TabStop = true;
			this.lblGCProp.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblGCProp_LinkClicked);
			// 
			// txtGlobalCondProperty
			// 
			resources.ApplyResources(this.txtGlobalCondProperty, "txtGlobalCondProperty");
			this.txtGlobalCondProperty.Name = "txtGlobalCondProperty";
			this.txtGlobalCondProperty.TextChanged += new System.EventHandler(this.txtGlobalCondProperty_TextChanged);
			// 
			// chkGlobalCondProperty
			// 
			resources.ApplyResources(this.chkGlobalCondProperty, "chkGlobalCondProperty");
			this.chkGlobalCondProperty.Name = "chkGlobalCondProperty";
			this.chkGlobalCondProperty.UseVisualStyleBackColor = true;
			this.chkGlobalCondProperty.CheckedChanged += new System.EventHandler(this.chkGlobalCondProperty_CheckedChanged);
			// 
			// lblSeconds
			// 
			resources.ApplyResources(this.lblSeconds, "lblSeconds");
			this.lblSeconds.Name = "lblSeconds";
			// 
			// txtMinimumWaitTime
			// 
			resources.ApplyResources(this.txtMinimumWaitTime, "txtMinimumWaitTime");
			this.txtMinimumWaitTime.Name = "txtMinimumWaitTime";
			this.txtMinimumWaitTime.TextChanged += new System.EventHandler(this.txtMinimumWaitTime_TextChanged);
			this.txtMinimumWaitTime.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtMinimumWaitTime_KeyPress);
			// 
			// chkMinimumWaitTime
			// 
			resources.ApplyResources(this.chkMinimumWaitTime, "chkMinimumWaitTime");
			this.chkMinimumWaitTime.Name = "chkMinimumWaitTime";
			this.chkMinimumWaitTime.UseVisualStyleBackColor = true;
			this.chkMinimumWaitTime.CheckedChanged += new System.EventHandler(this.chkMinimumWaitTime_CheckedChanged);
			// 
			// lblOccurrences2
			// 
			resources.ApplyResources(this.lblOccurrences2, "lblOccurrences2");
			this.lblOccurrences2.Name = "lblOccurrences2";
			// 
			// txtOccurrencesTime
			// 
			resources.ApplyResources(this.txtOccurrencesTime, "txtOccurrencesTime");
			this.txtOccurrencesTime.Name = "txtOccurrencesTime";
			this.txtOccurrencesTime.TextChanged += new System.EventHandler(this.txtOccurrencesTime_TextChanged);
			this.txtOccurrencesTime.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtOccurrencesTime_KeyPress);
			// 
			// lbltimeswithin
			// 
			resources.ApplyResources(this.lbltimeswithin, "lbltimeswithin");
			this.lbltimeswithin.Name = "lbltimeswithin";
			// 
			// txtOccurrencesCount
			// 
			resources.ApplyResources(this.txtOccurrencesCount, "txtOccurrencesCount");
			this.txtOccurrencesCount.Name = "txtOccurrencesCount";
			this.txtOccurrencesCount.TextChanged += new System.EventHandler(this.txtOccurrencesCount_TextChanged);
			this.txtOccurrencesCount.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtOccurrencesCount_KeyPress);
			// 
			// chkOccurrences
			// 
			resources.ApplyResources(this.chkOccurrences, "chkOccurrences");
			this.chkOccurrences.Name = "chkOccurrences";
			this.chkOccurrences.UseVisualStyleBackColor = true;
			this.chkOccurrences.CheckedChanged += new System.EventHandler(this.chkOccurrences_CheckedChanged);
			// 
			// chkThreatNotFoundFilters
			// 
			resources.ApplyResources(this.chkThreatNotFoundFilters, "chkThreatNotFoundFilters");
			this.chkThreatNotFoundFilters.Name = "chkThreatNotFoundFilters";
			this.chkThreatNotFoundFilters.UseVisualStyleBackColor = true;
			this.chkThreatNotFoundFilters.CheckedChanged += new System.EventHandler(this.chkThreatNotFoundFilters_CheckedChanged);
			// 
			// tpDate
			// 
			this.tpDate.Controls.Add(this.dtCustomDate);
			this.tpDate.Controls.Add(this.rbProcessCustomDate);
			this.tpDate.Controls.Add(this.rbProcessAfterInstall);
			this.tpDate.Controls.Add(this.rbProcessAlways);
			resources.ApplyResources(this.tpDate, "tpDate");
			this.tpDate.Name = "tpDate";
			this.tpDate.UseVisualStyleBackColor = true;
			// 
			// dtCustomDate
			// 
			resources.ApplyResources(this.dtCustomDate, "dtCustomDate");
			this.dtCustomDate.Name = "dtCustomDate";
			this.dtCustomDate.ValueChanged += new System.EventHandler(this.dtCustomDate_ValueChanged);
			// 
			// rbProcessCustomDate
			// 
			resources.ApplyResources(this.rbProcessCustomDate, "rbProcessCustomDate");
			this.rbProcessCustomDate.Name = "rbProcessCustomDate";
			this.rbProcessCustomDate.UseVisualStyleBackColor = true;
			this.rbProcessCustomDate.CheckedChanged += new System.EventHandler(this.rbProcessCustomDate_CheckedChanged);
			// 
			// rbProcessAfterInstall
			// 
			resources.ApplyResources(this.rbProcessAfterInstall, "rbProcessAfterInstall");
			this.rbProcessAfterInstall.Name = "rbProcessAfterInstall";
			this.rbProcessAfterInstall.UseVisualStyleBackColor = true;
			this.rbProcessAfterInstall.CheckedChanged += new System.EventHandler(this.rbProcessAfterInstall_CheckedChanged);
			// 
			// rbProcessAlways
			// 
			resources.ApplyResources(this.rbProcessAlways, "rbProcessAlways");
			this.rbProcessAlways.Checked = true;
			this.rbProcessAlways.Name = "rbProcessAlways";
			this.rbProcessAlways.TabStop = true;
			this.rbProcessAlways.UseVisualStyleBackColor = true;
			this.rbProcessAlways.CheckedChanged += new System.EventHandler(this.rbProcessAlways_CheckedChanged);
			// 
			// TTHelper
			// 
			this.TTHelper.AutomaticDelay = 1000;
			this.TTHelper.AutoPopDelay = 10000;
			this.TTHelper.InitialDelay = 1000;
			this.TTHelper.ReshowDelay = 500;
			this.TTHelper.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ControlBox = false;
			this.Controls.Add(this.TCDetails);
			this.Controls.Add(this.gbButtons);
			this.Controls.Add(this.TVFilters);
			this.Name = "frmFilters";
			this.Load += new System.EventHandler(this.frmFilters_Load);
			this.Resize += new System.EventHandler(this.frmFilters_Resize);
			this.ctxFilters.ResumeLayout(false);
			this.gbButtons.ResumeLayout(false);
			this.TCDetails.ResumeLayout(false);
			this.tpDetails.ResumeLayout(false);
			this.tpDetails.PerformLayout();
			this.tpComments.ResumeLayout(false);
			this.tpAdvanced.ResumeLayout(false);
			this.tpAdvanced.PerformLayout();
			this.tpGlobal.ResumeLayout(false);
			this.tpGlobal.PerformLayout();
			this.tpDate.ResumeLayout(false);
			this.tpDate.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
