/*
 * Handles the main form's insert menus and its configuration export and import commands. Clicking
 * an insert-menu item writes a property token into the text box or grid cell named in the owning
 * context menu's Tag data. The token is either wrapped in percent signs at the cursor, or written
 * as the whole value for format presets and insert mode 1. InitInsertMenu shows only the insert
 * submenus whose service types appear among the configuration definitions. The export handlers
 * write the settings under Globals.szRegRootKey and Globals.szRegBaseKey as text .reg files
 * through regedit, as binary registry files through CMisc, or as config or YAML files through
 * config reader classes. The import handler loads a binary registry file and then rebuilds the
 * configuration, tree view and context menus.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ServiceProcess;

using System.Windows.Forms;
using System.Net.Sockets;
using System.IO;
using System.Resources;

using Microsoft.Win32;

using System.Diagnostics;

using telvizo.configuration.ruleset.services;
using telvizo.configuration.ruleset.general;
using telvizo.configuration.ruleset.actions;



namespace telvizo.configuration.client
{
    /// <summary>
    /// Summary description for frmMain.
    /// </summary>
    public partial class frmMainTemplate : System.Windows.Forms.Form
    {

        #region Functions to Process the Insert Menus
        /// <summary>
        /// Shared click handler for every insert-menu item. It finds the owning context menu, reads
        /// the target description from its Tag, chooses the text for the clicked item by its Name,
        /// and then writes that text. Any exception, including a failed cast or a missing key, is
        /// passed to CDebugHelper.DebugOutput and nothing is shown to the user.
        /// </summary>
        private void mnuInsertMenuItem_Click(object sender, System.EventArgs e)
        {
            try
            {
                // When the clicked name matches no case, or a preset case does not apply, this
                // stays empty and the write below still runs with an empty token.
                string szText = "";
                ToolStripMenuItem menuItem = null;

                // The check is on the exact runtime type, so a class derived from
                // ToolStripMenuItem is rejected here and the exception goes to the catch below.
                if ((sender.GetType() == typeof(ToolStripMenuItem)))
                    menuItem = (ToolStripMenuItem)sender;
                else
                    throw (new Exception("ERROR_INVALID_INSERT_SENDRE"));

                // The root context menu is needed because its Tag, not the clicked item's, holds
                // the SortedList that says which control and form the insert is for.
                ContextMenuStrip myContextMenu = mnuInsertGetRootNode(menuItem);

                // Keys read from this list are "configsettingcontrol", "configsettingform",
                // "configsettingtextbox", "configsettinginsertmode" and "configsettingdatagrid". A
                // Tag that is not a SortedList makes this cast throw into the catch.
                SortedList myOwnData = (SortedList)myContextMenu.Tag;
                // The control the menu was opened on; it decides below whether a grid column's own
                // data replaces the menu's data.
                Control myParentFormControl = (Control)myOwnData["configsettingcontrol"];
                // The form is compared by type name and only cast when that name is "frmConfig".
                // For any other form this is null, which turns off the config-specific branches of
                // the first two format presets.
                frmConfig myParentConfigForm = (((Form)myOwnData["configsettingform"]).GetType().Name == "frmConfig") ? (frmConfig)myOwnData["configsettingform"] : null;

                // For a grid, the current cell's column Tag replaces the menu's data, so each
                // column can point at its own target. With no current cell the menu's data is
                // kept. A column with a null Tag sets myOwnData to null, and the insert block
                // below is then skipped.
                if (myParentFormControl.GetType().Name == "DataGridView")
                {
                    DataGridView myDataGrid = (DataGridView)myParentFormControl;

                    if (myDataGrid.CurrentCell != null)
                        myOwnData = (SortedList)myDataGrid.Columns[myDataGrid.CurrentCell.ColumnIndex].Tag;
                }

                // Nothing is written unless the chosen data names a target under
                // "configsettingtextbox".
                if (sender != null &&
                    myOwnData != null &&
                    myOwnData["configsettingtextbox"] != null)
                {
                    // When true, the text replaces the whole value instead of being inserted as
                    // %token% at the cursor. The preset cases set it, and so does insert mode 1.
                    bool m_bNoPercentSign = false;

                    // The match is on the designer Name of the menu item, so renaming an item in
                    // the designer removes it from every case here.
                    switch (((ToolStripMenuItem)sender).Name)
                    {
                        // This preset is filled in only when the form is a frmConfig editing an
                        // Action config. Otherwise the case leaves szText empty and the flag
                        // false.
                        case "telvizoEventlogFormatToolStripMenuItem":
                            if (myParentConfigForm != null && myParentConfigForm.m_myConfigClass.GetConfigType() == ConfigType.Action)
                            {
                                // The variant is chosen by substring of the config ID. "Syslog" is
                                // tested first, so an ID that contains both "Syslog" and "Mail"
                                // gets the Syslog text. IDs containing "Mail" or "DatabaseOdbc"
                                // get the "EvntSlog: " prefix. Every other action ID gets the
                                // longest form.
                                if (myParentConfigForm.m_myConfigClass.GetConfigID().Contains("Syslog"))
                                {
                                    szText = "%id%,%user%,%sourceproc%,%NTEventLogType%,%severity%,%category%,%msg%%$CRLF%";
                                }
                                else if (myParentConfigForm.m_myConfigClass.GetConfigID().Contains("Mail") ||
                                    myParentConfigForm.m_myConfigClass.GetConfigID().Contains("DatabaseOdbc"))
                                {
                                    szText = "EvntSlog: %id%,%user%,%sourceproc%,%NTEventLogType%,%severity%,%category%,%msg%%$CRLF%";
                                }
                                else
                                {
                                    // This fallback variant adds time, source, facility and
                                    // priority fields in front of the same event fields used by
                                    // the "Mail" and "DatabaseOdbc" variant.
                                    szText = "%timegenerated:1:10%,%timegenerated:12:19%,%source%,%syslogfacility%,%syslogpriority%,EvntSlog: %id%,%user%,%sourceproc%,%NTEventLogType%,%severity%,%category%,%msg%%$CRLF%";
                                }

                                // The preset is a complete template that already contains its own
                                // percent signs, so it replaces the target text rather than being
                                // wrapped again.
                                m_bNoPercentSign = true;
                            }
                            break;
                        // Uses the same form check and the same ID-based choice of variant as the
                        // preset above, with a different field layout.
                        case "monilogFormatToolStripMenuItem":
                            // As with the preset above, a non-action or non-frmConfig context
                            // leaves szText empty.
                            if (myParentConfigForm != null && myParentConfigForm.m_myConfigClass.GetConfigType() == ConfigType.Action)
                            {
                                if (myParentConfigForm.m_myConfigClass.GetConfigID().Contains("Syslog"))
                                {
                                    szText = "%severity% %timereported:::uxTimeStamp%: %source%/%sourceproc% (%id%) - \"%msg%\"";
                                }
                                else if (myParentConfigForm.m_myConfigClass.GetConfigID().Contains("Mail") ||
                                    myParentConfigForm.m_myConfigClass.GetConfigID().Contains("DatabaseOdbc"))
                                {
                                    szText = "EvntSlog: %severity% %timereported:::uxTimeStamp%: %source%/%sourceproc% (%id%) - \"%msg%\"";
                                }
                                else
                                {
                                    szText = "%timegenerated:1:10%,%timegenerated:12:19%,%source%,%syslogfacility%,%syslogpriority%,EvntSlog: %severity% %timereported:::uxTimeStamp%: %source%/%sourceproc% (%id%) - \"%msg%\"%$CRLF%";
                                }

                                m_bNoPercentSign = true;
                            }
                            break;
                        // Unlike the two presets above, this one applies in every context, with no
                        // check on the form or the config type.
                        case "eventReporterLegacyFormatToolStripMenuItem":
                            szText = "%severity% %timegenerated:::uxTimeStamp%: %user%/%nteventlogtype%/%source%/%sourceproc% (%id%) - \"%msg:::spacecc,compressspace%\"%$CRLF%";

                            // A complete template, so it replaces the whole target value.
                            m_bNoPercentSign = true;
                            break;
                        // From here on, the cases give bare property names. The percent signs are
                        // added at write time unless insert mode 1 is set; for example "source"
                        // becomes "%source%".
                        case "mnuSource":
                            szText = "source";
                            break;
                        case "mnuSourceIPv4":
                            // Options after the colons travel inside the token, so the written
                            // text is "%source:::toipv4address%".
                            szText = "source:::toipv4address";
                            break;
                        case "mnuSourceIPv6":
                            szText = "source:::toipv6address";
                            break;
                        case "mnuSourceIPv6Dots":
                            // This token carries extra arguments between its colons. It is still
                            // wrapped like any other, giving
                            // "%source:$::$.:toipv6address,replacechar%".
                            szText = "source:$::$.:toipv6address,replacechar";
                            break;
                        case "mnuLocalHostname":
                            szText = "localhostname";
                            break;
                        case "mnuMessage":
                            szText = "msg";
                            break;
                        case "mnuMessageCompressed":
                            szText = "msg:::spacecc,compressspace";
                            break;
                        case "mnuTimeGenerated":
                            szText = "timegenerated";
                            break;
                        case "mnuTimeReported":
                            szText = "timereported";
                            break;
                        case "mnuTimeGeneratedLocaltime":
                            szText = "timegenerated:::localtime";
                            break;
                        case "mnuTimeReportedLocaltime":
                            szText = "timereported:::localtime";
                            break;
                        case "mnuInformationUnitType":
                            szText = "iut";
                            break;
                        case "mnuCustomerID":
                            szText = "CustomerID";
                            break;
                        case "mnuSystemID":
                            szText = "SystemID";
                            break;
                        case "newUUIDToolStripMenuItem":
                            // Names starting with "$" are wrapped the same way; for example,
                            // choosing the CRLF item writes "%$CRLF%".
                            szText = "$NEWUUID";
                            break;
                        case "tABToolStripMenuItem":
                            szText = "$TAB";
                            break;
                        case "carriageReturnLineFeedCRLFToolStripMenuItem":
                            szText = "$CRLF";
                            break;
                        case "carriageReturnCRToolStripMenuItem":
                            szText = "$CR";
                            break;
                        case "lineFeedLFToolStripMenuItem":
                            szText = "$LF";
                            break;
                        case "mnuFacility":
                            szText = "syslogfacility";
                            break;
                        case "mnuPriority":
                            szText = "syslogpriority";
                            break;
                        case "mnuFacilityText":
                            szText = "syslogfacility_text";
                            break;
                        case "mnuPriorityText":
                            szText = "syslogpriority_text";
                            break;
                        case "mnuSyslogTag":
                            szText = "syslogtag";
                            break;
                        case "mnuSyslogVersion":
                            szText = "syslogver";
                            break;
                        case "mnuSyslogAppname":
                            szText = "syslogappname";
                            break;
                        case "mnuSyslogProcID":
                            szText = "syslogprocid";
                            break;
                        case "mnuSyslogMSGID":
                            szText = "syslogmsgid";
                            break;
                        case "mnuSyslogStructdata":
                            szText = "syslogstructdata";
                            break;
                        case "rAWSyslogMessageToolStripMenuItem":
                            szText = "rawsyslogmsg";
                            break;
                        case "mnuVersion":
                            szText = "snmp_version";
                            break;
                        case "mnuUptime":
                            szText = "snmp_uptime";
                            break;
                        case "mnuCommunity":
                            szText = "snmp_community";
                            break;
                        case "mnuEnterprise":
                            szText = "snmp_enterprise";
                            break;
                        case "mnuGenericName":
                            szText = "snmp_generic_name";
                            break;
                        case "snmpAgentIP":
                            szText = "snmp_agentip";
                            break;
                        case "snmpSpecificType":
                            szText = "snmp_specifictype";
                            break;
                        case "snmpVariable1ToolStripMenuItem":
                            szText = "snmp_var_1";
                            break;
                        case "snmpVariable2ToolStripMenuItem":
                            szText = "snmp_var_2";
                            break;
                        case "snmpVariable3ToolStripMenuItem":
                            szText = "snmp_var_3";
                            break;
                        case "mnuFTPStatuscode":
                            szText = "ftpstatus";
                            break;
                        case "mnuFTPResponse":
                            szText = "ftprespmsg";
                            break;
                        case "mnuHTTPStatuscode":
                            szText = "httpstatus";
                            break;
                        case "mnuHTTPResponse":
                            szText = "httprespmsg";
                            break;
                        case "mnuIMAPStatuscode":
                            szText = "imapstatus";
                            break;
                        case "mnuIMAPResponse":
                            szText = "imaprespmsg";
                            break;
                        case "mnuNNTPStatuscode":
                            szText = "nntpstatus";
                            break;
                        case "mnuNNTPResponse":
                            szText = "nntprespmsg";
                            break;
                        case "mnuPOP3Statuscode":
                            szText = "pop3status";
                            break;
                        case "mnuPOP3Response":
                            szText = "pop3respmsg";
                            break;
                        case "mnuSMTPStatuscode":
                            szText = "smtpstatus";
                            break;
                        case "mnuHELOResponse":
                            szText = "smtprespmsg";
                            break;
                        // The version 1 and version 2 event-log menus share cases here, so both
                        // menu items insert the same property.
                        case "mnuEventID":
                        case "mnuEventIDv2":
                            szText = "id";
                            break;
                        case "mnuEventType":
                            szText = "NTEventLogType";
                            break;
                        case "mnuEventSource":
                        case "mnuEventSourceV2":
                        // The service display-name item writes the same property as the event
                        // source items.
                        case "mnuNTServiceDisplayName":
                            szText = "sourceproc";
                            break;
                        case "mnuEventSeverity":
                        case "mnuEventSeverityV2":
                            szText = "severity";
                            break;
                        case "mnuEventCategory":
                        case "mnuEventCategoryV2":
                            szText = "category";
                            break;
                        case "mnuEventCategoryname":
                        case "mnuEventCategorynameV2":
                            szText = "catname";
                            break;
                        case "mnuEventRecordnumber":
                            szText = "recordnum";
                            break;
                        case "mnuEventUser":
                        case "mnuEventUserV2":
                            szText = "user";
                            break;
                        case "mnuEventChannel":
                            szText = "channel";
                            break;
                        case "mnuEventRawSource":
                            szText = "sourceraw";
                            break;
                        // This one has no version 1 counterpart, so only the V2 item maps here.
                        case "mnuEventSeverityIDV2":
                            szText = "severityid";
                            break;
                        case "mnuEventLevel":
                            szText = "level";
                            break;
                        case "mnuEventKeyword":
                            szText = "keyword";
                            break;
                        case "mnuEventKeywordID":
                            szText = "keywordid";
                            break;
                        case "genericFileNameToolStripMenuItem":
                            szText = "genericfilename";
                            break;
                        case "mnuGeneratedFilename":
                            szText = "generatedfilename";
                            break;
                        case "mnuGeneratedFilenamewithoutPath":
                            szText = "generatedbasefilename";
                            break;
                        case "mnuNTServiceName":
                            szText = "ntservname";
                            break;
                        case "diskspaceInUseMBToolStripMenuItem":
                            szText = "currusage";
                            break;
                        case "maxAvailableDiskspaceMBToolStripMenuItem":
                            szText = "maxavailable";
                            break;
                        case "mnuPortname":
                            szText = "portname";
                            break;
                        // The two separator items map to separate properties: "msgsep" for the
                        // current match and "msgseplast" for the previous one.
                        case "currentSeparatorMatchToolStripMenuItem":
                            szText = "msgsep";
                            break;
                        case "previousSeparatorMatchToolStripMenuItem":
                            szText = "msgseplast";
                            break;
                    }

                    // An unboxing cast, so this key must hold a boxed int. A missing key gives
                    // null, and the cast then throws into the catch.
                    int rulesetVarInsertMode = (int)myOwnData["configsettinginsertmode"];

                    // Mode 1 makes every choice replace the whole value, even plain property
                    // names. For example, choosing mnuMessage sets the text to "msg", not "%msg%".
                    if (rulesetVarInsertMode == 1)
                        m_bNoPercentSign = true;

                    // The target kind is detected by type name. A grid column means the value goes
                    // into a cell of the grid stored under "configsettingdatagrid".
                    if (myOwnData["configsettingtextbox"].GetType().Name == "DataGridViewTextBoxColumn")
                    {
                        DataGridView myDataGridView = (DataGridView)myOwnData["configsettingdatagrid"];
                        DataGridViewTextBoxColumn myDataGridTextBoxColumn = (DataGridViewTextBoxColumn)myOwnData["configsettingtextbox"];

                        // The first selected cell always gets a whole new value. In percent mode
                        // it becomes "%" + token + "%", for example "%user%".
                        if (myDataGridView.SelectedCells[0] != null)
                        {
                            if (m_bNoPercentSign)
                                myDataGridView.SelectedCells[0].Value = szText;
                            else
                                myDataGridView.SelectedCells[0].Value = "%" + szText + "%";
                        }
                    }
                    else
                    {
                        // Every target that is not a grid column is cast to TextBox, so any other
                        // control type throws into the catch.
                        TextBox text = (TextBox)myOwnData["configsettingtextbox"];

                        // No-percent mode replaces the entire Text. Otherwise SelectedText
                        // replaces the current selection, or inserts at the caret when nothing is
                        // selected. For example, with "abc" selected, choosing mnuMessage leaves
                        // "%msg%" in its place.
                        if (m_bNoPercentSign)
                            text.Text = szText;
                        else
                            text.SelectedText = "%" + szText + "%";
                    }
                }
            }
            catch (Exception exception)
            {
                // Failures only reach debug output; the menu click simply has no effect for the
                // user.
                CDebugHelper.DebugOutput(exception);
            }
        }

        /// <summary>
        /// Sets which insert submenus and group headings are visible, based on the service types
        /// present among the writable and read-only configuration definitions together.
        /// </summary>
        public void InitInsertMenu()
        {
            // One flag for each service name that has its own insert submenu. All start false, so
            // a service that is not configured keeps its menu hidden.
            bool m_bReceiverListenerEnabled = false;
            bool m_bSNMPTrapsEnabled = false;
            bool m_bFTPProbeEnabled = false;
            bool m_bPOP3ProbeEnabled = false;
            bool m_bIMAPProbeEnabled = false;
            bool m_bNNTPProbeEnabled = false;
            bool m_bSMTPProbeEnabled = false;
            bool m_bHTTPProbeEnabled = false;
            bool m_bEventMonitorV1Enabled = false;
            bool m_bEventMonitorV2Enabled = false;
            bool m_bFileMonitorEnabled = false;
            bool m_bNTServiceMonitorEnabled = false;
            bool m_bFixedDiskSpcMonitorEnabled = false;
            bool m_bCPUMonitorEnabled = false;
            bool m_bSerialPortMonitorEnabled = false;

            // The list is cloned so that adding the read-only definitions below does not change
            // the configuration's own SortedList. The clone is shallow, so the CConfigClass
            // objects are shared.
            SortedList configClassList = (SortedList)Globals.myConfiguration.GetConfigDefs().Clone();

            foreach (CConfigClass configDef in Globals.myConfiguration.GetConfigDefsReadOnly().Values)
            {
                // SortedList.Add throws ArgumentException on a duplicate key, so a config ID must
                // not appear in both the writable and the read-only definitions. There is no catch
                // in this method, so such a throw leaves it.
                configClassList.Add(configDef.GetConfigID(), configDef);
            }

            foreach (CConfigClass configDef in configClassList.Values)
            {
                // Only Service definitions count. Action and other types never change a flag.
                if (configDef.GetConfigType() == ConfigType.Service)
                {
                    // The match is on config name, not ID, so several services with the same name
                    // set the same flag once. Names that are not listed leave every flag
                    // unchanged.
                    switch (configDef.GetConfigName())
                    {
                        case "SyslogListener":
                            m_bReceiverListenerEnabled = true;
                            break;
                        case "SNMPTrapReceiver":
                            m_bSNMPTrapsEnabled = true;
                            break;
                        case "FTPProbe":
                            m_bFTPProbeEnabled = true;
                            break;
                        case "POP3Probe":
                            m_bPOP3ProbeEnabled = true;
                            break;
                        case "IMAPProbe":
                            m_bIMAPProbeEnabled = true;
                            break;
                        case "NNTPProbe":
                            m_bNNTPProbeEnabled = true;
                            break;
                        case "SMTPProbe":
                            m_bSMTPProbeEnabled = true;
                            break;
                        case "HTTPProbe":
                            m_bHTTPProbeEnabled = true;
                            break;
                        case "EventMonitorV1":
                            m_bEventMonitorV1Enabled = true;
                            break;
                        case "EventMonitorV2":
                            m_bEventMonitorV2Enabled = true;
                            break;
                        case "FileMonitor":
                            m_bFileMonitorEnabled = true;
                            break;
                        case "NTServiceMonitor":
                            m_bNTServiceMonitorEnabled = true;
                            break;
                        case "DiskSpaceMonitor":
                            m_bFixedDiskSpcMonitorEnabled = true;
                            break;
                        case "CPUMonitor":
                            m_bCPUMonitorEnabled = true;
                            break;
                        case "SerialPortMonitor":
                            m_bSerialPortMonitorEnabled = true;
                            break;
                    }
                }
            }

            // Network related services
            lblNetworkRelatedServices.Visible = (m_bReceiverListenerEnabled || m_bSNMPTrapsEnabled) ? true : false;
            // The heading above is shown only when at least one of its entries is. For example,
            // with only SNMPTrapReceiver defined, the heading and the SNMP item are shown and the
            // Syslog item is hidden.
            mnuSyslog.Visible = m_bReceiverListenerEnabled;
            mnuSNMPTraps.Visible = m_bSNMPTrapsEnabled;

            // Probe Services
            lblProbeServices.Visible = (m_bFTPProbeEnabled ||
                                        m_bPOP3ProbeEnabled ||
                                        m_bIMAPProbeEnabled ||
                                        m_bNNTPProbeEnabled ||
                                        m_bSMTPProbeEnabled ||
                                        m_bHTTPProbeEnabled) ? true : false;
            // Each probe item's visibility follows its own flag exactly, so it is hidden again
            // when a reload no longer finds that probe.
            mnuFTPProbe.Visible = m_bFTPProbeEnabled;
            mnuHTTPProbe.Visible = m_bHTTPProbeEnabled;
            mnuIMAPProbe.Visible = m_bIMAPProbeEnabled;
            mnuNNTPProbe.Visible = m_bNNTPProbeEnabled;
            mnuPOP3Probe.Visible = m_bPOP3ProbeEnabled;
            mnuSMTPProbe.Visible = m_bSMTPProbeEnabled;

            // File System Monitors
            lblFileSystemMonServices.Visible = (m_bEventMonitorV1Enabled ||
                                                m_bEventMonitorV2Enabled ||
                                                m_bFileMonitorEnabled ||
                                                m_bNTServiceMonitorEnabled ||
                                                m_bFixedDiskSpcMonitorEnabled) ? true : false;
            // Version 1 and version 2 event-log menus are controlled separately, so a
            // configuration with only one monitor version shows only that menu.
            mnuEventLogMonitor.Visible = m_bEventMonitorV1Enabled;
            mnuEventLogMonitorV2.Visible = m_bEventMonitorV2Enabled;
            mnuFileMonitor.Visible = m_bFileMonitorEnabled;
            mnuNTServiceMonitor.Visible = m_bNTServiceMonitorEnabled;
            mnuDiskSpaceMonitor.Visible = m_bFixedDiskSpcMonitorEnabled;

            // Other Services
            mnuOtherServices.Visible = (m_bSerialPortMonitorEnabled ||
                                        m_bCPUMonitorEnabled) ? true : false;
            // The Other Services menu appears when either the serial port or the CPU flag is set;
            // the serial port entry itself follows only its own flag.
            mnuSerialPortMonitor.Visible = m_bSerialPortMonitorEnabled;
        }

        #endregion

        #region Functions to save the registry entries

        /// <summary>
        /// Exports the settings key to a text .reg file with regedit /e, so that the keys in the
        /// written file sit directly under HKEY_LOCAL_MACHINE\SOFTWARE.
        /// </summary>
        private void registryfile32BitWindowsToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            try
            {
                //x64 Handling
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.Filter = "Regfiles (*.reg)|*.reg|All Files (*.*)|*.*";
                // With OverwritePrompt false, picking an existing file gives no confirmation
                // before regedit writes to that path.
                saveFileDialog.OverwritePrompt = false;

                if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    string szReg = saveFileDialog.FileName;

                    // The dialog's OK result normally carries a file name; the length check keeps
                    // an empty path from reaching regedit.
                    if (szReg.Length > 0)
                    {
                        string strFile = "regedit.exe";
                        string strRegRootKey = Globals.szRegRootKey;
                        if (CMisc.Is64BitProcess())
                        {
                            // In a 64-bit process the settings are read from the 32-bit registry
                            // view. For example, a root of "SOFTWARE\A" becomes
                            // "SOFTWARE\Wow6432Node\A". Only "SOFTWARE" followed by a backslash is
                            // matched, so a root of exactly "SOFTWARE" is left as is.
                            strRegRootKey = strRegRootKey.Replace("SOFTWARE\\", "SOFTWARE\\Wow6432Node\\");
                        }
                        string strArgs = "/e \"" + szReg + "\" HKEY_LOCAL_MACHINE\\" + strRegRootKey + "\\" + Globals.szRegBaseKey;

                        Process regedit = Process.Start(strFile, strArgs);

                        // waiting for process to finish (max 30s)
                        if (regedit.WaitForExit(30000))
                        {
                            // Success here means only that regedit exited within the 30 seconds.
                            // Only a 64-bit process read through Wow6432Node, so only then do the
                            // exported paths need rewriting.
                            if (CMisc.Is64BitProcess())
                            {
                                //Adding x32 Registry Keys
                                string input = File.ReadAllText(szReg);
                                // Every occurrence is replaced. For example,
                                // "HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\A" becomes
                                // "HKEY_LOCAL_MACHINE\SOFTWARE\A".
                                input = input.Replace("HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node", "HKEY_LOCAL_MACHINE\\SOFTWARE");
                                // The rewritten text goes back to the same file as UTF-16 with a
                                // byte order mark, fully replacing what regedit wrote.
                                System.IO.StreamWriter file = new System.IO.StreamWriter(szReg, false, Encoding.Unicode);
                                file.AutoFlush = true;
                                file.Write(input);
                                file.Close();
                                file = null;
                            }

                            // The success message shows the localized text followed by the chosen
                            // file path.
                            CMisc.MyMessageBox(this,
                                CLanguage.GetStringFromRessource("szExportConfigTitle", "szExportConfigTitle", myResources),
                                CLanguage.GetStringFromRessource("szExportConfigSuccess", "szExportConfigSuccess", myResources) + szReg,
                                false,
                                "",
                                MessageBoxIcon.Information,
                                MessageBoxButtons.OK);
                        }
                        else
                        {
                            // Reached when regedit is still running after 30 seconds. It is not
                            // stopped, and the file may still be written after this message
                            // appears.
                            CMisc.MyMessageBox(this,
                                CLanguage.GetStringFromRessource("szExportConfigTitle", "szExportConfigTitle", myResources),
                                CLanguage.GetStringFromRessource("szExportConfigFailed", "szExportConfigFailed", myResources) + szReg,
                                false,
                                "",
                                MessageBoxIcon.Error,
                                MessageBoxButtons.OK);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                CMisc.HandleException("registryfile32BitWindowsToolStripMenuItem_Click LeftClick frmMain", exception);
            }
        }

        /// <summary>
        /// Exports the same key with regedit, but makes the file's paths go through Wow6432Node, so
        /// the keys land in the 32-bit view when the file is loaded on a 64-bit system.
        /// </summary>
        private void registryTextfile64BitWindowsToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            try
            {
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.Filter = "Regfiles (*.reg)|*.reg|All Files (*.*)|*.*";
                saveFileDialog.OverwritePrompt = false;

                if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    string szReg = saveFileDialog.FileName;

                    if (szReg.Length > 0)
                    {
                        string strFile = "regedit.exe";
                        string strRegRootKey = Globals.szRegRootKey;
                        if (CMisc.Is64BitProcess())
                        {
                            // Same view choice as the other text export: a 64-bit process reads
                            // from the Wow6432Node copy of the root key.
                            strRegRootKey = strRegRootKey.Replace("SOFTWARE\\", "SOFTWARE\\Wow6432Node\\");
                        }
                        string strArgs = "/e \"" + szReg + "\" HKEY_LOCAL_MACHINE\\" + strRegRootKey + "\\" + Globals.szRegBaseKey;

                        Process regedit = Process.Start(strFile, strArgs);

                        // waiting for process to finish (max 30s)
                        if (regedit.WaitForExit(30000))
                        {

                            // A 64-bit process already exported Wow6432Node paths, so the file is
                            // only rewritten when the process is 32-bit.
                            if (!CMisc.Is64BitProcess())
                            {
                                //Adding x32 Registry Keys
                                string input = File.ReadAllText(szReg);
                                // For example, "HKEY_LOCAL_MACHINE\SOFTWARE\A" becomes
                                // "HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\A". Every match in the
                                // file is changed.
                                input = input.Replace("HKEY_LOCAL_MACHINE\\SOFTWARE", "HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node");
                                System.IO.StreamWriter file = new System.IO.StreamWriter(szReg, false, Encoding.Unicode);
                                file.AutoFlush = true;
                                file.Write(input);
                                file.Close();
                                file = null;
                            }

                            CMisc.MyMessageBox(this,
                                CLanguage.GetStringFromRessource("szExportConfigTitle", "szExportConfigTitle", myResources),
                                CLanguage.GetStringFromRessource("szExportConfigSuccess", "szExportConfigSuccess", myResources) + szReg,
                                false,
                                "",
                                MessageBoxIcon.Information,
                                MessageBoxButtons.OK);
                        }
                        else
                        {
                            CMisc.MyMessageBox(this,
                                CLanguage.GetStringFromRessource("szExportConfigTitle", "szExportConfigTitle", myResources),
                                CLanguage.GetStringFromRessource("szExportConfigFailed", "szExportConfigFailed", myResources) + szReg,
                                false,
                                "",
                                MessageBoxIcon.Error,
                                MessageBoxButtons.OK);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                CMisc.HandleException("registryfile32BitWindowsToolStripMenuItem_Click LeftClick frmMain", exception);
            }
        }

        /// <summary>
        /// Exports the settings key in binary form through CMisc.ExportBinaryRegistry instead of
        /// regedit. Errors from the export show a message that includes the exception text, while
        /// errors from the dialog itself go to CMisc.HandleException.
        /// </summary>
        private void registryBinaryfileToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            try
            {
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.Filter = "Regfiles (*.reg)|*.reg|All Files (*.*)|*.*";
                saveFileDialog.OverwritePrompt = false;

                if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    string szReg = saveFileDialog.FileName;

                    if (szReg.Length > 0)
                    {
                        try
                        {
                            this.Cursor = Cursors.WaitCursor;
                            string strRegRootKey = Globals.szRegRootKey;
                            if (CMisc.Is64BitProcess())
                            {
                                // Same registry-view choice as the text exports, so all three
                                // export kinds read the same key.
                                strRegRootKey = strRegRootKey.Replace("SOFTWARE\\", "SOFTWARE\\Wow6432Node\\");
                            }
                            // Unlike the regedit command, the key path here has no
                            // HKEY_LOCAL_MACHINE prefix, only root plus base key.
                            CMisc.ExportBinaryRegistry(strRegRootKey + "\\" + Globals.szRegBaseKey, szReg);

                            CMisc.MyMessageBox(this,
                                CLanguage.GetStringFromRessource("szExportConfigTitle", "szExportConfigTitle", myResources),
                                CLanguage.GetStringFromRessource("szExportConfigSuccess", "szExportConfigSuccess", myResources) + szReg,
                                false,
                                "",
                                MessageBoxIcon.Information,
                                MessageBoxButtons.OK);
                        }
                        catch (Exception exception)
                        {
                            CMisc.MyMessageBox(this,
                                CLanguage.GetStringFromRessource("szExportConfigTitle", "szExportConfigTitle", myResources),
                                CLanguage.GetStringFromRessource("szExportConfigFailed", "szExportConfigFailed", myResources) + szReg + "\r\n" + exception.ToString(),
                                false,
                                "",
                                MessageBoxIcon.Error,
                                MessageBoxButtons.OK);
                        }
                        finally
                        {
                            // The cursor is restored whether the export succeeded or failed.
                            this.Cursor = Cursors.Default;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                CMisc.HandleException("registryfile32BitWindowsToolStripMenuItem_Click LeftClick frmMain", exception);
            }
        }

        #endregion

        #region Export Configuration x64

        /// <summary>
        /// Exports the configuration to a config file. The user first picks a scope, and cancelling
        /// that dialog returns before any save dialog opens. The chosen file is then written by
        /// CConfigReaderFile, with a wait window shown during the save.
        /// </summary>
        private void telvizoConfigFormatToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            try
            {
                ConfigExportScope selectedScope;
                // The using block disposes the scope dialog once SelectedScope has been read.
                using (frmExportConfigScope frm = new frmExportConfigScope())
                {
                    if (frm.ShowDialog(this) != DialogResult.OK)
                        return;
                    selectedScope = frm.SelectedScope;
                }

                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.Filter = "Telvizo Config Files (*.cfg)|*.cfg|All Files (*.*)|*.*";
                saveFileDialog.OverwritePrompt = false;

                if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    string szConf = saveFileDialog.FileName;
                    if (szConf.Length > 0)
                    {
                        // Declared outside the try so that the catch can close the wait window.
                        CWaitWindowHelper objWaitWindow = null;
                        try
                        {
                            this.Cursor = Cursors.WaitCursor;

                            objWaitWindow = new CWaitWindowHelper();
                            objWaitWindow.szDetail = CLanguage.GetStringFromRessource("szSavingConfiguration", "szSavingConfiguration", myResources);
                            objWaitWindow.myParentForm = this;
                            // DoEvents handles pending window messages, so the form can repaint
                            // before the save blocks the UI thread.
                            objWaitWindow.CheckTimer();
                            Application.DoEvents();

                            // GetDirectoryName returns null for a root path and an empty string
                            // for a bare file name. In both cases the current directory ".\" is
                            // used.
                            string directory = Path.GetDirectoryName(szConf);
                            if (string.IsNullOrEmpty(directory))
                                directory = ".\\";

                            CConfigReaderFile objConfigExportClass = new CConfigReaderFile(szConf, directory, Globals.myConfiguration);
                            // The scope has to be set before SaveConfiguration, which is the call
                            // that writes the file.
                            objConfigExportClass.ExportScope = selectedScope;
                            // Only an exception from this call leads to the failure message; its
                            // return value is not examined, whereas the YAML handler also treats a
                            // false result as failure.
                            objConfigExportClass.SaveConfiguration();
                            // The wait window is closed before the message box so that it does not
                            // stay open over the result.
                            objWaitWindow.AbortThread();

                            CMisc.MyMessageBox(this,
                                CLanguage.GetStringFromRessource("szExportConfigTitle", "szExportConfigTitle", myResources),
                                CLanguage.GetStringFromRessource("szExportConfigSuccess", "szExportConfigSuccess", myResources) + szConf,
                                false,
                                "",
                                MessageBoxIcon.Information,
                                MessageBoxButtons.OK);
                        }
                        catch (Exception exception)
                        {
                            objWaitWindow.AbortThread();

                            CMisc.MyMessageBox(this,
                                CLanguage.GetStringFromRessource("szExportConfigTitle", "szExportConfigTitle", myResources),
                                CLanguage.GetStringFromRessource("szExportConfigFailed", "szExportConfigFailed", myResources) + szConf + "\r\n" + exception.ToString(),
                                false,
                                "",
                                MessageBoxIcon.Error,
                                MessageBoxButtons.OK);
                        }
                        finally
                        {
                            this.Cursor = Cursors.Default;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                CMisc.HandleException("registryfile32BitWindowsToolStripMenuItem_Click LeftClick frmMain", exception);
            }
        }

        /// <summary>
        /// Same flow as the config-file export, but it writes YAML through CConfigReaderYaml and
        /// also treats a false result from SaveConfiguration as a failure.
        /// </summary>
        private void telvizoYamlFormatToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            try
            {
                ConfigExportScope selectedScope;
                using (frmExportConfigScope frm = new frmExportConfigScope())
                {
                    if (frm.ShowDialog(this) != DialogResult.OK)
                        return;
                    selectedScope = frm.SelectedScope;
                }

                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.Filter = "YAML Config Files (*.yaml;*.yml)|*.yaml;*.yml|All Files (*.*)|*.*";
                saveFileDialog.OverwritePrompt = false;

                if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    string szConf = saveFileDialog.FileName;
                    if (szConf.Length > 0)
                    {
                        CWaitWindowHelper objWaitWindow = null;
                        try
                        {
                            this.Cursor = Cursors.WaitCursor;

                            objWaitWindow = new CWaitWindowHelper();
                            objWaitWindow.szDetail = CLanguage.GetStringFromRessource("szSavingConfiguration", "szSavingConfiguration", myResources);
                            objWaitWindow.myParentForm = this;
                            objWaitWindow.CheckTimer();
                            Application.DoEvents();

                            string directory = Path.GetDirectoryName(szConf);
                            if (string.IsNullOrEmpty(directory))
                                directory = ".\\";

                            CConfigReaderYaml objConfigYamlClass = new CConfigReaderYaml(szConf, directory, Globals.myConfiguration);
                            objConfigYamlClass.ExportScope = selectedScope;
                            // A false result is turned into an exception, so the same catch shows
                            // the failure message and closes the wait window.
                            if (!objConfigYamlClass.SaveConfiguration())
                                throw new Exception(CLanguage.GetStringFromRessource("szExportConfigFailed", "szExportConfigFailed", myResources) + szConf);
                            objWaitWindow.AbortThread();

                            CMisc.MyMessageBox(this,
                                CLanguage.GetStringFromRessource("szExportConfigTitle", "szExportConfigTitle", myResources),
                                CLanguage.GetStringFromRessource("szExportConfigSuccess", "szExportConfigSuccess", myResources) + szConf,
                                false,
                                "",
                                MessageBoxIcon.Information,
                                MessageBoxButtons.OK);
                        }
                        catch (Exception exception)
                        {
                            // The null-conditional call covers the case where the exception came
                            // before the wait window was created.
                            objWaitWindow?.AbortThread();

                            CMisc.MyMessageBox(this,
                                CLanguage.GetStringFromRessource("szExportConfigTitle", "szExportConfigTitle", myResources),
                                CLanguage.GetStringFromRessource("szExportConfigFailed", "szExportConfigFailed", myResources) + szConf + "\r\n" + exception.ToString(),
                                false,
                                "",
                                MessageBoxIcon.Error,
                                MessageBoxButtons.OK);
                        }
                        finally
                        {
                            this.Cursor = Cursors.Default;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // Exceptions from the scope or save dialogs end up here; save failures are already
                // handled by the inner catch.
                CMisc.HandleException("telvizoYamlFormatToolStripMenuItem_Click", exception);
            }
        }

        #endregion

        #region Import Configuration x64

        /// <summary>
        /// Imports a binary registry file into the settings key through CMisc.ImportBinaryRegistry,
        /// then reloads everything that depends on the registry. No overwrite confirmation is asked
        /// before the import.
        /// </summary>
        private void ImportRegistryBinaryfileToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            try
            {
                OpenFileDialog openFileDialog = new OpenFileDialog();

                openFileDialog.Filter = "Regfiles (*.reg)|*.reg|All Files (*.*)|*.*";

                if (openFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    string szSelectedReg = openFileDialog.FileName;
                    if (szSelectedReg.Length > 0)
                    {
                        try
                        {
                            this.Cursor = Cursors.WaitCursor;
                            string strRegRootKey = Globals.szRegRootKey;
                            if (CMisc.Is64BitProcess())
                            {
                                // The import targets the same view-adjusted key that the binary
                                // export reads from, so a file exported by the same process type
                                // goes back to the same place.
                                strRegRootKey = strRegRootKey.Replace("SOFTWARE\\", "SOFTWARE\\Wow6432Node\\");
                            }
                            CMisc.ImportBinaryRegistry(strRegRootKey + "\\" + Globals.szRegBaseKey, szSelectedReg);

                            CMisc.MyMessageBox(this,
                                CLanguage.GetStringFromRessource("szImportConfigTitle", "szImportConfigTitle", myResources),
                                CLanguage.GetStringFromRessource("szImportConfigSuccess", "szImportConfigSuccess", myResources) + szSelectedReg,
                                false,
                            "",
                            MessageBoxIcon.Information,
                            MessageBoxButtons.OK);
                        }
                        catch (Exception exception)
                        {
                            // On failure, the message includes the full exception text after the
                            // file path.
                            CMisc.MyMessageBox(this,
                                CLanguage.GetStringFromRessource("szImportConfigTitle", "szImportConfigTitle", myResources),
                                CLanguage.GetStringFromRessource("szImportConfigFailed", "szImportConfigFailed", myResources) + szSelectedReg + "\r\n" + exception.ToString(),
                                false,
                                "",
                                MessageBoxIcon.Error,
                                MessageBoxButtons.OK);
                        }
                        finally
                        {
                            // Runs whether the import succeeded or not, so the form always
                            // reflects what is now in the registry. The order matters: the
                            // configuration is reset and loaded first, and then the tree view and
                            // context menus are rebuilt from it. This uses the form's
                            // myConfiguration, not Globals.myConfiguration.
                            myConfiguration.ResetConfiguration();
                            myConfiguration.LoadConfiguration();
                            InitTreeView();
                            InitContextMenus(myConfiguration);
                            this.Cursor = Cursors.Default;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                CMisc.HandleException("registryfile32BitWindowsToolStripMenuItem_Click LeftClick frmMain", exception);
            }
        }

        #endregion
    }   // EXIT PUBLIC CLASS FRMMAINTEMPLATE
}   // EXIT NAMESPACE TELVIZO.CONFIGURATION.CLIENT
