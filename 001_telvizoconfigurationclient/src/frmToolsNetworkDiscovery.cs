/*
 * Runs a four-step wizard that finds hosts on the network, either by listing Windows network
 * domains and their servers or by building a list of IP addresses for pinging worker threads. It
 * then offers event-monitor service entries for the hosts it found, so the user can add them to
 * the configuration. iWizardMode moves through the steps 0 to 3. SetWizardLevel lets
 * PreWizardCheck veto or prepare each move, and PostWizardCheck then sets the buttons and the tab
 * and starts the work. Background threads report back through AddFoundHost, IncrementProgressBar
 * and SetScanningStatusText, which use Invoke to reach the UI thread. A timer polls the thread
 * states to switch to finish mode.
 */
#region Using Directives

using System;
using System.Net;
using System.Threading;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using ServerEnumerator;
using telvizo.configuration.client.Properties;

#endregion

namespace telvizo.configuration.client
{
    /// <summary>Summary description for frmToolsNetworkDiscovery.</summary>
    public class frmToolsNetworkDiscovery : System.Windows.Forms.Form
    {
        /// <summary>
        /// Resource manager used only to look up localized strings through
        /// CLanguage.GetStringFromRessource. The designer code uses its own local instance to apply
        /// layout resources.
        /// </summary>
        System.ComponentModel.ComponentResourceManager myResources = new System.ComponentModel.ComponentResourceManager(typeof(frmToolsNetworkDiscovery));

        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label lblTitleText;
        public System.Windows.Forms.PictureBox pbIcon;
        private System.Windows.Forms.TabControl tcMain;
        private System.Windows.Forms.TabPage tpMethod;
        private System.Windows.Forms.CheckBox chkUseDNS;
        private System.Windows.Forms.Label lblDiscover;
        private System.Windows.Forms.RadioButton rbIPRange;
        private System.Windows.Forms.RadioButton rbWinNet;
        private System.Windows.Forms.TabPage tpOptionsWINNETScan;
        private System.Windows.Forms.Label lblDomError;
        private System.Windows.Forms.ListView lvDomains;
        private System.Windows.Forms.ColumnHeader clDomain;

        private System.Windows.Forms.Label lblDomainNames;
        private System.Windows.Forms.TabPage tpScanning;
        private System.Windows.Forms.Button cmdSelectAll;
        private System.Windows.Forms.Button cmdDeSelectAll;
        private System.Windows.Forms.TreeView TVScanned;
        private System.Windows.Forms.TextBox txtDbg;
        private System.Windows.Forms.Button cmdCancelScan;
        private System.Windows.Forms.Button cmdFinish;
        private System.Windows.Forms.Button cmdNext;
        private System.Windows.Forms.Button cmdBack;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.ProgressBar pbScan;
        private System.Windows.Forms.TabPage tpOptionsIPScan;
        private telvizo.configuration.client.IPAddressTextBox txtEndIP;
        private telvizo.configuration.client.IPAddressTextBox txtStartIP;
        private System.Windows.Forms.Label lblNumPingConns;
        private System.Windows.Forms.NumericUpDown nmPings;
        private System.Windows.Forms.Label lblEndIP;
        private System.Windows.Forms.Label lblStartIP;
        private System.Windows.Forms.Timer TFinishCheck;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Current wizard step: 0 choose method, 1 method options, 2 scanning, 3 finished.
        /// SetWizardLevel keeps it within 0..3, and SetFinishMode jumps straight to 3.
        /// </summary>
        private int iWizardMode = 0;
        /// <summary>
        /// Chosen discovery method. PreWizardCheck sets it from the radio buttons by casting
        /// DiscoverMethod values. PostWizardCheck and SetWizardLableText compare it with the
        /// literals 0 and 1.
        /// </summary>
        private int iDiscoverMethod = 1;
        /// <summary>
        /// Delegate types that let worker threads re-enter the matching methods on the UI thread
        /// through Control.Invoke.
        /// </summary>
        private delegate void AddFoundHostCallBack(string szIPFound, TreeNode myNode);
        private delegate void IncrementProgressBarCallBack();
        private delegate void SetScanningStatusTextCallBack(string szText);

        /// <summary>
        /// Target addresses built by CreateIPAddresses, holding iIPCounter entries. The form is
        /// handed to CPingScanHelper as its parent.
        /// </summary>
        public string[] szMyIPArray = null;
        public int iIPCounter = 0;
        /// <summary>
        /// Reset to 0 together with iIPCounter each time a new address list is built.
        /// </summary>
        public int iIPCurrentIndex = 0;
        /// <summary>
        /// Domains the user checked, copied from lvDomains by StartScanningWindowsNetwork and
        /// walked by HandleThreadScanWindowsNetwork on its worker thread.
        /// </summary>
        public ServerEnumerator.NETRESOURCE[] MyNetRessources = null;
        /// <summary>
        /// Worker threads, sized to iMaxThreads. A domain scan fills only slot 0 and leaves the
        /// other slots null, which the timer and StopScanning both skip.
        /// </summary>
        public System.Threading.Thread[] myThreads = null;
        /// <summary>
        /// Number of worker slots. For an IP scan, PreWizardCheck takes it from nmPings (1 to 25).
        /// A domain scan keeps whatever value it already had.
        /// </summary>
        public int iMaxThreads = 10;
        /// <summary>
        /// Set to true when scanning starts and to false by StopScanning. The domain worker checks
        /// it after each host so it can stop early.
        /// </summary>
        public bool bDoScanning = false;

        public bool bAddToList = true;
        private System.Windows.Forms.ImageList ILOS;
        private System.Windows.Forms.Button cmdRestart;

        #region Constructor/Destructor

        public frmToolsNetworkDiscovery()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region EventHandling

        /// <summary>
        /// Also reused by cmdRestart_Click to redraw the current step after the mode is reset.
        /// </summary>
        private void frmToolsNetworkDiscovery_Load(object sender, System.EventArgs e)
        {
            SetWizardLableText();
            PostWizardCheck();
        }

        /// <summary>
        /// Clears both IP boxes when the form closes.
        /// </summary>
        private void frmToolsNetworkDiscovery_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            txtStartIP.ResetText();
            txtEndIP.ResetText();
        }

        /// <summary>
        /// The Cancel button on the scanning tab shares the main Cancel logic, which stops the
        /// workers and goes to finish mode.
        /// </summary>
        private void cmdCancelScan_Click(object sender, System.EventArgs e)
        {
            cmdCancel_Click(sender, e);
        }

        /// <summary>
        /// Goes back to step 0. PostWizardCheck then selects the first tab. The result tree is
        /// cleared only when the next scan starts.
        /// </summary>
        private void cmdRestart_Click(object sender, EventArgs e)
        {
            iWizardMode = 0;
            frmToolsNetworkDiscovery_Load(sender, e);
        }

        /// <summary>
        /// Polls the workers. It returns at once while any non-null slot is in a state other than
        /// Stopped. Once all are done, it adds the final progress step that the extra +1 in the
        /// bar's Maximum allows for, shows finish mode and stops itself. For example, a domain scan
        /// of 3 domains sets Maximum to 4: the worker adds 3 and this tick adds the 4th.
        /// </summary>
        private void TFinishCheck_Tick(object sender, System.EventArgs e)
        {
            lock (this)
            {
                if (myThreads != null)
                {
                    for (int i = 0; i < iMaxThreads; i++)
                    {
                        if (myThreads[i] != null && myThreads[i].ThreadState != System.Threading.ThreadState.Stopped)
                            return;
                    }
                }
            }
            this.Cursor = Cursors.WaitCursor;
            Application.DoEvents();
            IncrementProgressBar();
            SetFinishMode();
            this.Cursor = Cursors.Default;
            TFinishCheck.Enabled = false;
        }

        /// <summary>
        /// The timer is turned off before StopScanning, so a later tick cannot run finish mode a
        /// second time. StopScanning calls SetFinishMode itself.
        /// </summary>
        private void cmdCancel_Click(object sender, System.EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            Application.DoEvents();
            TFinishCheck.Enabled = false;
            StopScanning();
        }

        private void cmdBack_Click(object sender, System.EventArgs e)
        {
            SetWizardLevel(-1);
        }

        private void cmdNext_Click(object sender, System.EventArgs e)
        {
            SetWizardLevel(1);
        }

        /// <summary>
        /// Takes only second-level nodes (the service entries under each host) that are checked and
        /// whose Tag is a CConfigEntry. The check state of the host node itself is not consulted.
        /// Each entry is added to the global services and to the main form's tree.
        /// </summary>
        private void cmdFinish_Click(object sender, System.EventArgs e)
        {
            int counter = 0;
            foreach (TreeNode MyNode in TVScanned.Nodes)
            {
                if (MyNode.Checked)
                    counter++;
            }

            foreach (TreeNode MyNode in TVScanned.Nodes)
            {
                if (MyNode.Nodes.Count > 0)
                {
                    foreach (TreeNode subNodes in MyNode.Nodes)
                    {
                        // The type is matched by comparing its full name as a string, so host
                        // nodes (whose Tag holds an OSType or null) are skipped.
                        if (subNodes.Tag != null && subNodes.Tag.GetType().UnderlyingSystemType.ToString() == "telvizo.configuration.client.CConfigEntry")
                        {
                            if (subNodes.Checked)
                            {
                                CConfigEntry MyConfigEntry = (CConfigEntry)subNodes.Tag;
                                Globals.myConfiguration.GetConfigsServices().Add(MyConfigEntry);
                                // The ID comes from the service count after the Add. With 4
                                // existing services, the new one becomes the 5th and gets
                                // "SERVICE5".
                                string szNextServiceID = "SERVICE" + Globals.myConfiguration.GetConfigsServices().Count.ToString();
                                Globals.myMainForm.AddServiceTreeNode(szNextServiceID, MyConfigEntry.GetDisplayName(), MyConfigEntry);
                            }
                        }
                    }
                }
            }
            // Marks the configuration as changed so the main form treats the new services as
            // unsaved.
            Globals.myMainForm.SetConfigHasChanged(true);
            Globals.myMainForm.SetToolBarSaved(true);
            this.Close();
        }

        /// <summary>
        /// Despite the helper names, these buttons check or uncheck every node at every level. They
        /// do not expand or collapse anything.
        /// </summary>
        private void cmdSelectAll_Click(object sender, System.EventArgs e)
        {
            ExpandNodes(TVScanned.Nodes);
        }

        private void cmdDeSelectAll_Click(object sender, System.EventArgs e)
        {
            UnExpandNodes(TVScanned.Nodes);
        }

        /// <summary>
        /// Recurses into child nodes, so host nodes and their service sub-nodes are all set the
        /// same way.
        /// </summary>
        private void ExpandNodes(TreeNodeCollection myNodes)
        {
            foreach (TreeNode myNode in myNodes)
            {
                myNode.Checked = true;
                if (myNode.Nodes.Count > 0)
                    ExpandNodes(myNode.Nodes);
            }
        }

        private void UnExpandNodes(TreeNodeCollection myNodes)
        {
            foreach (TreeNode myNode in myNodes)
            {
                myNode.Checked = false;
                if (myNode.Nodes.Count > 0)
                    UnExpandNodes(myNode.Nodes);
            }
        }

        /// <summary>
        /// On OS major version 6 or higher, and only while the warning setting is 0, a warning box
        /// asks before an IP scan is chosen. Any answer other than OK switches back to rbWinNet.
        /// That unchecks rbIPRange and calls this handler again, which then does nothing.
        /// </summary>
        private void rbIPRange_CheckedChanged(object sender, EventArgs e)
        {
            if (rbIPRange.Checked == true)
            {
                if (CMisc.GetMajorOsVersion() >= 6)
                {
                    if (Settings.Default.nDontShowFirewallWarning == 0)
                    {
                        DialogResult myRes = System.Windows.Forms.DialogResult.OK;
                        myRes = CMisc.MyMessageBox(this, CLanguage.GetStringFromRessource("szContinueIPScan", "szContinueIPScan", myResources), CLanguage.GetStringFromRessource("szIPScanWin7", "szIPScanWin7", myResources), true, "nDontShowFirewallWarning", MessageBoxIcon.Warning);
                        if (myRes != System.Windows.Forms.DialogResult.OK)
                        {
                            rbWinNet.Checked = true;
                        }
                    }
                }
            }
        }

        #endregion


        #region Suppport-Functions

        /// <summary>
        /// Picks the localized title for the current step. In step 1 the title depends on the
        /// discovery method.
        /// </summary>
        private void SetWizardLableText()
        {
            switch (iWizardMode)
            {
                case 0:
                    lblTitleText.Text = CLanguage.GetStringFromRessource("szChooseDiscovery", "szChooseDiscovery", myResources);
                    break;
                case 1:
                    if (iDiscoverMethod == 0)
                        lblTitleText.Text = CLanguage.GetStringFromRessource("szDomainScan", "szDomainScan", myResources);
                    else
                        lblTitleText.Text = CLanguage.GetStringFromRessource("szIPrangeScan", "szIPrangeScan", myResources);
                    break;
                case 2:
                    lblTitleText.Text = CLanguage.GetStringFromRessource("szScanning", "szScanning", myResources);
                    break;
                case 3:
                    lblTitleText.Text = CLanguage.GetStringFromRessource("szFinishedScan", "szFinishedScan", myResources);
                    break;
            }
        }

        /// <summary>
        /// PreWizardCheck can block the move by returning false. Otherwise the mode moves one step
        /// within 0..3, and PostWizardCheck always runs, even when the mode is already at a bound.
        /// </summary>
        private void SetWizardLevel(int iLevelcrement)
        {
            if (PreWizardCheck(iLevelcrement) == false) return;
            if (iLevelcrement == 1 && iWizardMode < 3)
                iWizardMode++;
            else if (iLevelcrement == -1 && iWizardMode > 0)
                iWizardMode--;
            PostWizardCheck();
        }

        /// <summary>
        /// First resets the buttons to a base state, then applies the rules for the current mode,
        /// then updates the title. In step 1, the domain list is filled after Next has been
        /// enabled. That way, the Next disable that EnumWindowsDomains applies when it finds no
        /// domains stays in effect.
        /// </summary>
        private void PostWizardCheck()
        {
            cmdCancel.Enabled = true;
            cmdFinish.Enabled = false;
            cmdRestart.Enabled = false;
            if (iWizardMode > 0)
            {
                cmdBack.Enabled = true;
            }
            else
            {
                cmdCancelScan.Enabled = true;
                cmdBack.Enabled = false;
                cmdFinish.Enabled = false;
                cmdRestart.Enabled = false;
                tcMain.SelectedIndex = 0;
            }
            if (iWizardMode < 3)
            {
                cmdNext.Enabled = true;
                cmdFinish.Enabled = false;
                cmdRestart.Enabled = false;
            }
            else
            {
                cmdCancelScan.Enabled = false;
                cmdBack.Enabled = false;
                cmdNext.Enabled = false;
                cmdFinish.Enabled = true;
                cmdRestart.Enabled = true;
                // Called directly on the UI thread, so SetScanningStatusText takes its non-Invoke
                // branch here.
                SetScanningStatusText("Finished");
                tcMain.SelectedIndex = 4;
            }

            if (iWizardMode == 1)
            {
                if (iDiscoverMethod == 0)
                {
                    tcMain.SelectedIndex = 2;
                    // Lists the domains again every time step 1 is entered, so earlier checkbox
                    // choices in lvDomains are lost.
                    EnumWindowsDomains();
                }
                else if (iDiscoverMethod == 1)
                    tcMain.SelectedIndex = 1;
            }
            else if (iWizardMode == 2)
            {
                // Back, Next and Cancel are all off while scanning. The Cancel button on the
                // scanning tab is not disabled here, so it stays as the way to stop.
                cmdNext.Enabled = false;
                cmdBack.Enabled = false;
                cmdCancel.Enabled = false;
                tcMain.SelectedIndex = 3;
                HandleAndStartScanning();
            }
            SetWizardLableText();
        }

        /// <summary>
        /// Validates and prepares data before a move. Moving forward from step 0 records the method
        /// and, for an IP scan, fills a default range if both boxes are still blank. Moving forward
        /// from step 1 with an IP scan checks the range and builds the address list. Every other
        /// move is allowed.
        /// </summary>
        private bool PreWizardCheck(int iLevelcrement)
        {
            if (iWizardMode == 0 && iLevelcrement == 1)
            {
                if (rbWinNet.Checked)
                    iDiscoverMethod = (int)DiscoverMethod.METHOD_WINNET;
                else if (rbIPRange.Checked)
                    iDiscoverMethod = (int)DiscoverMethod.METHOD_IPRANGE;
                if (iDiscoverMethod == (int)DiscoverMethod.METHOD_WINNET)
                {
                    //nothing to do until now
                }
                else if (iDiscoverMethod == (int)DiscoverMethod.METHOD_IPRANGE)
                {
                    // Both IP boxes still show only the mask's spacing and dots, meaning the user
                    // has typed nothing yet.
                    if (txtStartIP.Text == "   .   .   .   " && txtEndIP.Text == "   .   .   .   ")
                    {
                        txtStartIP.Text = CMisc.GetIPRangeStart();
                        txtEndIP.Text = CMisc.GetIPRangeEnd();
                    }
                }
            }
            else if (iWizardMode == 1 && iLevelcrement == 1)
            {
                if (iDiscoverMethod == (int)DiscoverMethod.METHOD_WINNET)
                {
                    //nothing to do until now
                }
                else if (iDiscoverMethod == (int)DiscoverMethod.METHOD_IPRANGE)
                {
                    if (txtStartIP.ValidateIP() == false || txtEndIP.ValidateIP() == false)
                    {
                        System.Windows.Forms.MessageBox.Show(this, CLanguage.GetStringFromRessource("szErrorStartEndIp", "szErrorStartEndIp", myResources), Globals.szAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                    // Splits each address into its four octets as strings. Octets are compared as
                    // text for equality, and parsed to numbers only when checking their order.
                    string[] szStartAddress = txtStartIP.GetPureIPAddress().Split(new char[] { '.' });
                    string[] szEndAddress = txtEndIP.GetPureIPAddress().Split(new char[] { '.' });
                    NetMaskTypes myNetMaskType = NetMaskTypes.ClassC;
                    if (szStartAddress[3] == szEndAddress[3])
                    {
                        System.Windows.Forms.MessageBox.Show(this, CLanguage.GetStringFromRessource("szErrorDiffStartEndIp", "szErrorDiffStartEndIp", myResources), Globals.szAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                    if (szStartAddress[2] == szEndAddress[2] && szStartAddress[1] == szEndAddress[1] && szStartAddress[0] == szEndAddress[0])
                    {
                        if (int.Parse(szStartAddress[3]) > int.Parse(szEndAddress[3]))
                        {
                            System.Windows.Forms.MessageBox.Show(this, CLanguage.GetStringFromRessource("szErrorHigherEndIp", "szErrorHigherEndIp", myResources), Globals.szAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }
                        myNetMaskType = NetMaskTypes.ClassC;
                    }
                    else if (szStartAddress[1] == szEndAddress[1] && szStartAddress[0] == szEndAddress[0])
                    {
                        if (int.Parse(szStartAddress[2]) > int.Parse(szEndAddress[2]))
                        {
                            System.Windows.Forms.MessageBox.Show(this, CLanguage.GetStringFromRessource("szErrorHigherEndIp", "szErrorHigherEndIp", myResources), Globals.szAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }
                        myNetMaskType = NetMaskTypes.ClassB;
                    }
                    else if (szStartAddress[0] == szEndAddress[0])
                    {
                        if (int.Parse(szStartAddress[1]) > int.Parse(szEndAddress[1]))
                        {
                            System.Windows.Forms.MessageBox.Show(this, CLanguage.GetStringFromRessource("szErrorHigherEndIp", "szErrorHigherEndIp", myResources), Globals.szAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }
                        myNetMaskType = NetMaskTypes.ClassA;
                    }
                    // Thread count comes from the spin box, which the designer limits to 1..25
                    // with a default of 25.
                    iMaxThreads = int.Parse(nmPings.Value.ToString());
                    // Whether the wizard advances depends on building the list. A failure in
                    // CreateIPAddresses returns false and keeps the wizard on the options step.
                    return CreateIPAddresses(szStartAddress, szEndAddress, myNetMaskType);
                }

            }
            else if (iWizardMode == 2)
            {

            }
            else if (iWizardMode == 3)
            {

            }
            return true;
        }

        /// <summary>
        /// Lists domain-level network resources into lvDomains. Each one is checked by default and
        /// keeps its NETRESOURCE in Tag for the later scan. If none are found, Next is disabled and
        /// an error text is shown. The wait cursor is restored in finally even after an exception.
        /// </summary>
        private void EnumWindowsDomains()
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                lvDomains.Items.Clear();
                lblDomError.Text = "";
                Application.DoEvents();

                ServerEnum myServerEnum = new ServerEnum(ServerEnumerator.ResourceScope.RESOURCE_GLOBALNET, ResourceType.RESOURCETYPE_DISK, ResourceUsage.RESOURCEUSAGE_CONTAINER, ServerEnumerator.ResourceDisplayType.RESOURCEDISPLAYTYPE_DOMAIN);
                myServerEnum.DoEnumerateServers();

                foreach (NETRESOURCE NRItem in myServerEnum)
                {
                    ListViewItem myNewItem = new ListViewItem(NRItem.lpRemoteName);
                    myNewItem.Checked = true;
                    myNewItem.Tag = NRItem;
                    lvDomains.Items.Add(myNewItem);
                }
                if (lvDomains.Items.Count > 0)
                {
                    lblDomError.Text = "";
                }
                else
                {
                    cmdNext.Enabled = false;
                    lblDomError.Text = CLanguage.GetStringFromRessource("szErrorNoDomains", "szErrorNoDomains", myResources);
                }
            }
            catch (Exception MyException)
            {
                CMisc.HandleException("EnumWindowsDomains", MyException);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private bool CreateIPAddresses(string[] szStartAddress, string[] szEndAddress, NetMaskTypes myNetMaskType)
        {
            try
            {
                iIPCounter = 0;
                iIPCurrentIndex = 0;
                int iRangeStart = int.Parse(szStartAddress[1]);
                int iRangeLength = (int.Parse(szEndAddress[1]) - iRangeStart) + 1;

                int iRange2Start = int.Parse(szStartAddress[2]);
                int iRange2Length = (int.Parse(szEndAddress[2]) - iRange2Start) + 1;

                int iRange3Start = int.Parse(szStartAddress[3]);
                int iRange3Length = (int.Parse(szEndAddress[3]) - iRange3Start) + 1;

                szMyIPArray = new string[iRangeLength * iRange2Length * iRange3Length];

                for (int z = iRangeStart; z < iRangeStart + iRangeLength; z++)
                {
                    for (int z2 = iRange2Start; z2 < iRange2Start + iRange2Length; z2++)
                    {
                        for (int z3 = iRange3Start; z3 < iRange3Start + iRange3Length; z3++)
                        {
                            szMyIPArray[iIPCounter] = szStartAddress[0] + "." + z.ToString() + "." + z2.ToString() + "." + z3.ToString();
                            iIPCounter++;
                        }
                    }
                }

                // set progressbar min-max
                pbScan.Minimum = 0;
                pbScan.Maximum = iIPCounter + 1;
                pbScan.Value = 0;
                // clear TVScanned
                TVScanned.Nodes.Clear();
                return true;
            }
            catch (Exception MyException)
            {
                CMisc.HandleException("frmToolsNetworkDiscovery CreateIPAddresses", MyException, true);
                return false;
            }
        }

        /// <summary>
        /// Starts the workers for the chosen method, then starts the timer that watches for them to
        /// finish. Exceptions from starting are reported rather than thrown.
        /// </summary>
        public void HandleAndStartScanning()
        {
            try
            {
                bDoScanning = true;
                if (iDiscoverMethod == (int)DiscoverMethod.METHOD_WINNET)
                    StartScanningWindowsNetwork();
                else if (iDiscoverMethod == (int)DiscoverMethod.METHOD_IPRANGE)
                {
                    StartScanningIPRange();
                }
                TFinishCheck.Enabled = true;
            }
            catch (Exception MyException)
            {
                CMisc.HandleException("HandleThread frmToolsNetworkDiscovery", MyException);
            }
        }

        /// <summary>
        /// The progress bar gets one step per checked domain plus one for the timer's final step.
        /// For example, 2 checked domains give a Maximum of 3 and an array of 2 resources.
        /// </summary>
        private void StartScanningWindowsNetwork()
        {
            pbScan.Minimum = 0;
            pbScan.Maximum = 1;

            foreach (ListViewItem lvItem in lvDomains.Items)
            {
                if (lvItem.Checked)
                    pbScan.Maximum++;
            }

            // The resource array is sized to exactly the number of checked domains.
            MyNetRessources = new NETRESOURCE[pbScan.Maximum - 1];
            int counter = 0;

            foreach (ListViewItem lvItem in lvDomains.Items)
            {
                if (lvItem.Checked)
                {
                    MyNetRessources[counter] = (NETRESOURCE)lvItem.Tag;
                    counter++;
                }
            }

            pbScan.Value = 0;
            TVScanned.Nodes.Clear();
            myThreads = new System.Threading.Thread[iMaxThreads];
            // A domain scan uses a single worker in slot 0, so the timer waits on that thread
            // alone.
            myThreads[0] = new System.Threading.Thread(new System.Threading.ThreadStart(this.HandleThreadScanWindowsNetwork)) { Name = @"NetWorkScannerWorker " + 0 };
            myThreads[0].Start();
        }

        /// <summary>
        /// Runs on the worker thread. For each chosen domain it lists server resources and passes
        /// each host to AddFoundHost, which does its DNS and remote queries on this thread before
        /// handing the node to the UI. The bar advances once per domain. The thread exceptions are
        /// swallowed because StopScanning aborts this thread.
        /// </summary>
        public void HandleThreadScanWindowsNetwork()
        {
            try
            {
                if (MyNetRessources != null)
                {
                    foreach (NETRESOURCE NRTItem in MyNetRessources)
                    {
                        SetScanningStatusText(@"Scanning Domain '" + NRTItem.lpRemoteName + @"'" + "\r\n");
                        ServerEnum myServerEnum = new ServerEnum(ServerEnumerator.ResourceScope.RESOURCE_GLOBALNET, ServerEnumerator.ResourceType.RESOURCETYPE_DISK, ServerEnumerator.ResourceUsage.RESOURCEUSAGE_CONTAINER, ServerEnumerator.ResourceDisplayType.RESOURCEDISPLAYTYPE_SERVER);
                        myServerEnum.DoEnumerateServers(NRTItem);
                        foreach (NETRESOURCE NRItem in myServerEnum)
                        {
                            // Leading backslashes are stripped, so "\\HOST1" becomes "HOST1"
                            // before lookup.
                            if (NRItem.lpRemoteName.StartsWith(@"\\"))
                                AddFoundHost(NRItem.lpRemoteName.Substring(2, NRItem.lpRemoteName.Length - 2), null);
                            else
                                AddFoundHost(NRItem.lpRemoteName, null);
                            SetScanningStatusText(@"Found host '" + NRItem.lpRemoteName + @"'" + "\r\n");
                            //If scanning has been canceled...
                            if (bDoScanning == false)
                                return;
                        }
                        // Reached only when the domain's hosts are done without a cancel, because
                        // the cancel check returns before this point.
                        IncrementProgressBar();
                    }
                }
            }
            catch (ThreadInterruptedException)
            {
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception MyException)
            {

                CMisc.HandleException("frmToolsNetworkDiscovery StartScanningWindowsNetwork", MyException, false);
            }
        }

        /// <summary>
        /// All threads share one CPingScanHelper that has this form as its parent, and all run at
        /// below-normal priority.
        /// </summary>
        private bool StartScanningIPRange()
        {
            try
            {
                CPingScanHelper myScanner = new CPingScanHelper();
                myScanner.myParentForm = this;
                myThreads = new System.Threading.Thread[iMaxThreads];
                for (int i = 0; i < iMaxThreads; i++)
                {
                    myThreads[i] = new System.Threading.Thread(new System.Threading.ThreadStart(myScanner.HandleThread)) { Priority = ThreadPriority.BelowNormal, Name = @"NetWorkScannerWorker " + i };
                    myThreads[i].Start();
                }
                return true;
            }
            catch (Exception MyException)
            {
                CMisc.HandleException("frmToolsNetworkDiscovery StartScanningIPRange", MyException, false);
                return false;
            }
        }

        /// <summary>
        /// Clears the scanning flag, then aborts and joins every worker that is Running or
        /// WaitSleepJoin and frees its slot. The join means no worker is still running when finish
        /// mode appears. The finally block shows finish mode even if stopping throws.
        /// </summary>
        private void StopScanning()
        {
            try
            {
                bDoScanning = false;
                if (myThreads != null)
                {
                    for (int i = 0; i < iMaxThreads; i++)
                    {
                        if (myThreads[i] != null && (myThreads[i].ThreadState == System.Threading.ThreadState.Running || myThreads[i].ThreadState == System.Threading.ThreadState.WaitSleepJoin))
                        {
                            myThreads[i].Abort();
                            myThreads[i].Join();
                            myThreads[i] = null;
                        }
                    }
                }
            }
            catch (Exception MyException)
            {
                CMisc.HandleException("frmToolsNetworkDiscovery StopScanning", MyException, false);
            }
            finally
            {
                SetFinishMode();
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Forces the last step and redraws the buttons and title. It is called from the timer and
        /// from StopScanning, both on the UI thread.
        /// </summary>
        public void SetFinishMode()
        {
            iWizardMode = 3;
            PostWizardCheck();
        }

        /// <summary>
        /// On a worker thread this re-invokes itself on the UI thread and blocks until that call is
        /// done. Setting Value above Maximum throws, and that exception is swallowed, so extra
        /// increments are ignored.
        /// </summary>
        public void IncrementProgressBar()
        {
            if (this.InvokeRequired)
            {
                IncrementProgressBarCallBack MyDelegate = new IncrementProgressBarCallBack(IncrementProgressBar);
                this.Invoke(MyDelegate, null);
            }
            else
            {
                try
                {
                    pbScan.Value++;
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Marshals to the UI thread when needed. The box shows a localized prefix followed by the
        /// given text, and each call replaces the previous text.
        /// </summary>
        public void SetScanningStatusText(string szText)
        {
            if (this.InvokeRequired)
            {
                SetScanningStatusTextCallBack MyDelegate = new SetScanningStatusTextCallBack(SetScanningStatusText);
                this.Invoke(MyDelegate, new object[] { szText });
            }
            else
            {
                txtDbg.Text = CLanguage.GetStringFromRessource("szScanningStatus", "szScanningStatus", myResources) + szText;
            }
        }

        /// <summary>
        /// Works in two phases. Called from a worker, it does all the slow work (DNS, remote system
        /// query, building service entries) off the UI thread and builds a finished node. It then
        /// invokes itself with that node, and the UI-thread branch only adds it to the sorted tree.
        /// </summary>
        public void AddFoundHost(string szIPFound, TreeNode myNode)
        {
            if (this.InvokeRequired)
            {
                SetScanningStatusText(@"Found host '" + szIPFound + @"'" + "\r\n");
                string szRealIP = "";
                if (iDiscoverMethod == (int)DiscoverMethod.METHOD_WINNET)
                {
                    try
                    {
                        IPAddress IP = Dns.GetHostAddresses(szIPFound)[0];
                        szRealIP = IP.ToString();
                    }
                    catch (Exception)
                    {
                        szRealIP = szIPFound;
                    }
                }
                else
                    szRealIP = szIPFound;

                myNode = new TreeNode(szIPFound);

                string szRetIP = szIPFound;

                if (chkUseDNS.Checked)
                {
                    IPHostEntry myIPHost = null;
                    try
                    {
                        myIPHost = Dns.GetHostEntry(szIPFound);
                        szRetIP = myIPHost.HostName.ToString();
                    }
                    catch (Exception)
                    {
                        myIPHost = null;
                    }
                    finally
                    {
                        // fallback
                        if (myIPHost != null && szRetIP != szIPFound)
                        {
                            myNode.Text = szRetIP + "(" + szIPFound + ")";
                        }
                        else
                        {
                            myNode.Text = szIPFound;
                        }
                    }
                }
                else
                    myNode.Text = szIPFound;

                myNode.Tag = null;
                CCompInfoReader myCompReader = null;
                // The remote query uses szRetIP: the resolved name when DNS is on and the lookup
                // worked, otherwise the original input.
                myCompReader = new CCompInfoReader(szRetIP);

                if (myCompReader.InitConnection())
                {
                    ComputerInfo myCompInfo = myCompReader.QueryInformations();

                    if (myCompInfo != null)
                    {
                        bool bIsWindowsFirewallService = false;
                        bool bIsWindowsEventLog = false;

                        // Maps "major.minor" to an icon and OS tag. Versions 4.0 to 5.2 mark the
                        // V1 event-log service and the 6.x versions listed mark V2. A version not
                        // listed leaves Tag null and adds no service nodes, but the node still
                        // gets the OS text and is checked.
                        switch (myCompInfo.nVersionMajor.ToString() + "." + myCompInfo.nVersionMinor.ToString())
                        {
                            case "4.0":
                                myNode.ImageKey = "Server";
                                myNode.Tag = OSType.winNT;
                                bIsWindowsFirewallService = true;
                                break;
                            case "5.0":
                                myNode.ImageKey = "Server";
                                myNode.Tag = OSType.win2000;
                                bIsWindowsFirewallService = true;
                                break;
                            case "5.1":
                                myNode.ImageKey = "Workstation";
                                myNode.Tag = OSType.winXP;
                                bIsWindowsFirewallService = true;
                                break;
                            case "5.2":
                                myNode.ImageKey = "Server";
                                myNode.Tag = OSType.win2003;
                                bIsWindowsFirewallService = true;
                                break;
                            case "6.0":
                                myNode.ImageKey = "Server";
                                myNode.Tag = OSType.win2008;
                                bIsWindowsEventLog = true;
                                break;
                            case "6.1":
                                myNode.ImageKey = "Server";
                                myNode.Tag = OSType.win2008r2;
                                bIsWindowsEventLog = true;
                                break;
                            case "6.2":
                                myNode.ImageKey = "Server";
                                myNode.Tag = OSType.win2012;
                                bIsWindowsEventLog = true;
                                break;
                            //Version 6.3 contains both Srv2012R2 & Win8.1, both are handled the same way.
                            case "6.3":
                                myNode.ImageKey = "Server";
                                myNode.Tag = OSType.win2012r2;
                                bIsWindowsEventLog = true;
                                break;
                            //Version 6.4 contains Win10, there is no Server with 6.4, NT10 is the server version of Win10.
                            case "6.4":
                                myNode.ImageKey = "Workstation";
                                myNode.Tag = OSType.win10;
                                bIsWindowsEventLog = true;
                                break;
                        }

                        myNode.Text = myNode.Text + @" - " + myCompInfo.szOperatingSystem;

                        // A service entry is offered only when its definition exists in the global
                        // config definitions. The entry's display name ends with the address used
                        // for the query, and it is enabled for remote use.
                        if (bIsWindowsFirewallService && Globals.myConfiguration.GetConfigDefs()["Service.EventMonitorV1"] != null)
                        {
                            TreeNode mySubNode = new TreeNode("EventLog Monitor V1") { Checked = true, ImageKey = "Service" };
                            CConfigClass myConfigClass = (CConfigClass)Globals.myConfiguration.GetConfigDefs()["Service.EventMonitorV1"];
                            CConfigEntry myConfigEntry = new CConfigEntry(myConfigClass, myConfigClass.GetConfigSettings());
                            myConfigEntry.SetDisplayName(myConfigEntry.GetDisplayName() + " " + szRetIP);
                            myConfigEntry.SetConfigParent(Globals.myConfiguration);
                            myConfigEntry.SetConfigurationValueBool(null, "nEnabledRemote", true);
                            // The server name is the original found text, not the DNS name used in
                            // the display name.
                            myConfigEntry.SetConfigurationValueString(null, "szServerName", szIPFound);
                            mySubNode.Tag = myConfigEntry;
                            myNode.Nodes.Add(mySubNode);
                        }

                        if (bIsWindowsEventLog && Globals.myConfiguration.GetConfigDefs()["Service.EventMonitorV2"] != null)
                        {
                            TreeNode mySubNode = new TreeNode("EventLog Monitor V2") { Checked = true, ImageKey = "Service" };
                            CConfigClass myConfigClass = (CConfigClass)Globals.myConfiguration.GetConfigDefs()["Service.EventMonitorV2"];
                            CConfigEntry myConfigEntry = new CConfigEntry(myConfigClass, myConfigClass.GetConfigSettings());
                            myConfigEntry.SetDisplayName(myConfigEntry.GetDisplayName() + " " + szRetIP);
                            myConfigEntry.SetConfigParent(Globals.myConfiguration);
                            myConfigEntry.SetConfigurationValueBool(null, "nEnabledRemote", true);
                            myConfigEntry.SetConfigurationValueString(null, "szServerName", szIPFound);
                            mySubNode.Tag = myConfigEntry;
                            myNode.Nodes.Add(mySubNode);
                        }

                        // Hosts that answered the query start checked and expanded, so their
                        // service nodes show at once.
                        myNode.Checked = true;
                        myNode.ExpandAll();
                    }
                    else
                        myNode.ImageKey = "DeviceUnknown";
                }
                else
                    myNode.ImageKey = "DeviceUnknown";
                // A host that cannot be reached or queried still gets a node, with the
                // unknown-device icon and no service entries.
                myCompReader = null;

                AddFoundHostCallBack MyDelegate = new AddFoundHostCallBack(this.AddFoundHost);
                // Invoke blocks this worker until the UI thread has added the node.
                this.Invoke(MyDelegate, new object[] { szIPFound, myNode });
            }
            else
            {
                // TVScanned is sorted, so nodes appear in name order rather than in the order they
                // were found.
                TVScanned.Nodes.Add(myNode);
            }
        }
        #endregion

        #region Designer Code

        /// <summary>
        /// Builds the controls. The tab pages are added in the order method, IP options, domain
        /// options, scanning, which gives the indices 0 to 3 that PostWizardCheck selects. rbWinNet
        /// and chkUseDNS start checked, and nmPings is limited to 1..25 with a default of 25.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmToolsNetworkDiscovery));
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblTitleText = new System.Windows.Forms.Label();
            this.tcMain = new System.Windows.Forms.TabControl();
            this.tpMethod = new System.Windows.Forms.TabPage();
            this.chkUseDNS = new System.Windows.Forms.CheckBox();
            this.lblDiscover = new System.Windows.Forms.Label();
            this.rbIPRange = new System.Windows.Forms.RadioButton();
            this.rbWinNet = new System.Windows.Forms.RadioButton();
            this.tpOptionsIPScan = new System.Windows.Forms.TabPage();
            this.txtEndIP = new telvizo.configuration.client.IPAddressTextBox();
            this.txtStartIP = new telvizo.configuration.client.IPAddressTextBox();
            this.lblNumPingConns = new System.Windows.Forms.Label();
            this.nmPings = new System.Windows.Forms.NumericUpDown();
            this.lblEndIP = new System.Windows.Forms.Label();
            this.lblStartIP = new System.Windows.Forms.Label();
            this.tpOptionsWINNETScan = new System.Windows.Forms.TabPage();
            this.lblDomError = new System.Windows.Forms.Label();
            this.lvDomains = new System.Windows.Forms.ListView();
            this.clDomain = new System.Windows.Forms.ColumnHeader();
            this.lblDomainNames = new System.Windows.Forms.Label();
            this.tpScanning = new System.Windows.Forms.TabPage();
            this.cmdRestart = new System.Windows.Forms.Button();
            this.pbScan = new System.Windows.Forms.ProgressBar();
            this.cmdSelectAll = new System.Windows.Forms.Button();
            this.cmdDeSelectAll = new System.Windows.Forms.Button();
            this.TVScanned = new System.Windows.Forms.TreeView();
            this.ILOS = new System.Windows.Forms.ImageList(this.components);
            this.txtDbg = new System.Windows.Forms.TextBox();
            this.cmdCancelScan = new System.Windows.Forms.Button();
            this.cmdFinish = new System.Windows.Forms.Button();
            this.cmdNext = new System.Windows.Forms.Button();
            this.cmdBack = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.pbIcon = new System.Windows.Forms.PictureBox();
            this.TFinishCheck = new System.Windows.Forms.Timer(this.components);
            this.tcMain.SuspendLayout();
            this.tpMethod.SuspendLayout();
            this.tpOptionsIPScan.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nmPings)).BeginInit();
            this.tpOptionsWINNETScan.SuspendLayout();
            this.tpScanning.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            resources.ApplyResources(this.lblTitle, "lblTitle");
            this.lblTitle.BackColor = System.Drawing.Color.White;
            this.lblTitle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblTitle.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lblTitle.Name = "lblTitle";
            // 
            // lblTitleText
            // 
            resources.ApplyResources(this.lblTitleText, "lblTitleText");
            this.lblTitleText.BackColor = System.Drawing.Color.White;
            this.lblTitleText.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lblTitleText.Name = "lblTitleText";
            // 
            // tcMain
            // 
            resources.ApplyResources(this.tcMain, "tcMain");
            this.tcMain.Controls.Add(this.tpMethod);
            this.tcMain.Controls.Add(this.tpOptionsIPScan);
            this.tcMain.Controls.Add(this.tpOptionsWINNETScan);
            this.tcMain.Controls.Add(this.tpScanning);
            this.tcMain.Name = "tcMain";
            this.tcMain.SelectedIndex = 0;
            // 
            // tpMethod
            // 
            this.tpMethod.Controls.Add(this.chkUseDNS);
            this.tpMethod.Controls.Add(this.lblDiscover);
            this.tpMethod.Controls.Add(this.rbIPRange);
            this.tpMethod.Controls.Add(this.rbWinNet);
            resources.ApplyResources(this.tpMethod, "tpMethod");
            this.tpMethod.Name = "tpMethod";
            // 
            // chkUseDNS
            // 
            resources.ApplyResources(this.chkUseDNS, "chkUseDNS");
            this.chkUseDNS.Checked = true;
            this.chkUseDNS.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkUseDNS.Name = "chkUseDNS";
            // 
            // lblDiscover
            // 
            resources.ApplyResources(this.lblDiscover, "lblDiscover");
            this.lblDiscover.Name = "lblDiscover";
            // 
            // rbIPRange
            // 
            resources.ApplyResources(this.rbIPRange, "rbIPRange");
            this.rbIPRange.Name = "rbIPRange";
            this.rbIPRange.CheckedChanged += new System.EventHandler(this.rbIPRange_CheckedChanged);
            // 
            // rbWinNet
            // 
            resources.ApplyResources(this.rbWinNet, "rbWinNet");
            this.rbWinNet.Checked = true;
            this.rbWinNet.Name = "rbWinNet";
            this.rbWinNet.TabStop = true;
            // 
            // tpOptionsIPScan
            // 
            this.tpOptionsIPScan.Controls.Add(this.txtEndIP);
            this.tpOptionsIPScan.Controls.Add(this.txtStartIP);
            this.tpOptionsIPScan.Controls.Add(this.lblNumPingConns);
            this.tpOptionsIPScan.Controls.Add(this.nmPings);
            this.tpOptionsIPScan.Controls.Add(this.lblEndIP);
            this.tpOptionsIPScan.Controls.Add(this.lblStartIP);
            resources.ApplyResources(this.tpOptionsIPScan, "tpOptionsIPScan");
            this.tpOptionsIPScan.Name = "tpOptionsIPScan";
            // 
            // txtEndIP
            // 
            resources.ApplyResources(this.txtEndIP, "txtEndIP");
            this.txtEndIP.Name = "txtEndIP";
            // 
            // txtStartIP
            // 
            resources.ApplyResources(this.txtStartIP, "txtStartIP");
            this.txtStartIP.Name = "txtStartIP";
            // 
            // lblNumPingConns
            // 
            resources.ApplyResources(this.lblNumPingConns, "lblNumPingConns");
            this.lblNumPingConns.Name = "lblNumPingConns";
            // 
            // nmPings
            // 
            resources.ApplyResources(this.nmPings, "nmPings");
            this.nmPings.Maximum = new decimal(new int[] {
            25,
            0,
            0,
            0});
            this.nmPings.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nmPings.Name = "nmPings";
            this.nmPings.Value = new decimal(new int[] {
            25,
            0,
            0,
            0});
            // 
            // lblEndIP
            // 
            resources.ApplyResources(this.lblEndIP, "lblEndIP");
            this.lblEndIP.Name = "lblEndIP";
            // 
            // lblStartIP
            // 
            resources.ApplyResources(this.lblStartIP, "lblStartIP");
            this.lblStartIP.Name = "lblStartIP";
            // 
            // tpOptionsWINNETScan
            // 
            this.tpOptionsWINNETScan.Controls.Add(this.lblDomError);
            this.tpOptionsWINNETScan.Controls.Add(this.lvDomains);
            this.tpOptionsWINNETScan.Controls.Add(this.lblDomainNames);
            resources.ApplyResources(this.tpOptionsWINNETScan, "tpOptionsWINNETScan");
            this.tpOptionsWINNETScan.Name = "tpOptionsWINNETScan";
            // 
            // lblDomError
            // 
            resources.ApplyResources(this.lblDomError, "lblDomError");
            this.lblDomError.ForeColor = System.Drawing.Color.Red;
            this.lblDomError.Name = "lblDomError";
            // 
            // lvDomains
            // 
            resources.ApplyResources(this.lvDomains, "lvDomains");
            this.lvDomains.CheckBoxes = true;
            this.lvDomains.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.clDomain});
            this.lvDomains.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvDomains.MultiSelect = false;
            this.lvDomains.Name = "lvDomains";
            this.lvDomains.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.lvDomains.UseCompatibleStateImageBehavior = false;
            this.lvDomains.View = System.Windows.Forms.View.Details;
            // 
            // clDomain
            // 
            resources.ApplyResources(this.clDomain, "clDomain");
            // 
            // lblDomainNames
            // 
            resources.ApplyResources(this.lblDomainNames, "lblDomainNames");
            this.lblDomainNames.Name = "lblDomainNames";
            // 
            // tpScanning
            // 
            this.tpScanning.Controls.Add(this.cmdRestart);
            this.tpScanning.Controls.Add(this.pbScan);
            this.tpScanning.Controls.Add(this.cmdSelectAll);
            this.tpScanning.Controls.Add(this.cmdDeSelectAll);
            this.tpScanning.Controls.Add(this.TVScanned);
            this.tpScanning.Controls.Add(this.txtDbg);
            this.tpScanning.Controls.Add(this.cmdCancelScan);
            resources.ApplyResources(this.tpScanning, "tpScanning");
            this.tpScanning.Name = "tpScanning";
            this.tpScanning.UseVisualStyleBackColor = true;
            // 
            // cmdRestart
            // 
            resources.ApplyResources(this.cmdRestart, "cmdRestart");
            this.cmdRestart.Name = "cmdRestart";
            this.cmdRestart.UseVisualStyleBackColor = true;
            this.cmdRestart.Click += new System.EventHandler(this.cmdRestart_Click);
            // 
            // pbScan
            // 
            resources.ApplyResources(this.pbScan, "pbScan");
            this.pbScan.Name = "pbScan";
            // 
            // cmdSelectAll
            // 
            resources.ApplyResources(this.cmdSelectAll, "cmdSelectAll");
            this.cmdSelectAll.Name = "cmdSelectAll";
            this.cmdSelectAll.Click += new System.EventHandler(this.cmdSelectAll_Click);
            // 
            // cmdDeSelectAll
            // 
            resources.ApplyResources(this.cmdDeSelectAll, "cmdDeSelectAll");
            this.cmdDeSelectAll.Name = "cmdDeSelectAll";
            this.cmdDeSelectAll.Click += new System.EventHandler(this.cmdDeSelectAll_Click);
            // 
            // TVScanned
            // 
            resources.ApplyResources(this.TVScanned, "TVScanned");
            this.TVScanned.CheckBoxes = true;
            this.TVScanned.FullRowSelect = true;
            this.TVScanned.ImageList = this.ILOS;
            this.TVScanned.Name = "TVScanned";
            this.TVScanned.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            ((System.Windows.Forms.TreeNode)(resources.GetObject("TVScanned.Nodes")))});
            this.TVScanned.Sorted = true;
            // 
            // ILOS
            // 
            this.ILOS.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ILOS.ImageStream")));
            this.ILOS.TransparentColor = System.Drawing.Color.Transparent;
            this.ILOS.Images.SetKeyName(0, "NT");
            this.ILOS.Images.SetKeyName(1, "2000");
            this.ILOS.Images.SetKeyName(2, "2003");
            this.ILOS.Images.SetKeyName(3, "XP");
            this.ILOS.Images.SetKeyName(4, "VISTA");
            this.ILOS.Images.SetKeyName(5, "unknown");
            this.ILOS.Images.SetKeyName(6, "Service");
            this.ILOS.Images.SetKeyName(7, "Server");
            this.ILOS.Images.SetKeyName(8, "Workstation");
            this.ILOS.Images.SetKeyName(9, "DeviceUnknown");
            // 
            // txtDbg
            // 
            resources.ApplyResources(this.txtDbg, "txtDbg");
            this.txtDbg.Name = "txtDbg";
            this.txtDbg.ReadOnly = true;
            // 
            // cmdCancelScan
            // 
            resources.ApplyResources(this.cmdCancelScan, "cmdCancelScan");
            this.cmdCancelScan.Name = "cmdCancelScan";
            this.cmdCancelScan.Click += new System.EventHandler(this.cmdCancelScan_Click);
            // 
            // cmdFinish
            // 
            resources.ApplyResources(this.cmdFinish, "cmdFinish");
            this.cmdFinish.Name = "cmdFinish";
            this.cmdFinish.Click += new System.EventHandler(this.cmdFinish_Click);
            // 
            // cmdNext
            // 
            resources.ApplyResources(this.cmdNext, "cmdNext");
            this.cmdNext.Name = "cmdNext";
            this.cmdNext.Click += new System.EventHandler(this.cmdNext_Click);
            // 
            // cmdBack
            // 
            resources.ApplyResources(this.cmdBack, "cmdBack");
            this.cmdBack.Name = "cmdBack";
            this.cmdBack.Click += new System.EventHandler(this.cmdBack_Click);
            // 
            // cmdCancel
            // 
            resources.ApplyResources(this.cmdCancel, "cmdCancel");
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // pbIcon
            // 
            resources.ApplyResources(this.pbIcon, "pbIcon");
            this.pbIcon.BackColor = System.Drawing.Color.White;
            this.pbIcon.Name = "pbIcon";
            this.pbIcon.TabStop = false;
            // 
            // TFinishCheck
            // 
            this.TFinishCheck.Tick += new System.EventHandler(this.TFinishCheck_Tick);
            // 
            // frmToolsNetworkDiscovery
            // 
            this.AcceptButton = this.cmdFinish;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cmdCancel;
            this.Controls.Add(this.cmdFinish);
            this.Controls.Add(this.cmdNext);
            this.Controls.Add(this.cmdBack);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.pbIcon);
            this.Controls.Add(this.lblTitleText);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.tcMain);
            this.MinimizeBox = false;
            this.Name = "frmToolsNetworkDiscovery";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmToolsNetworkDiscovery_FormClosing);
            this.Load += new System.EventHandler(this.frmToolsNetworkDiscovery_Load);
            this.tcMain.ResumeLayout(false);
            this.tpMethod.ResumeLayout(false);
            this.tpOptionsIPScan.ResumeLayout(false);
            this.tpOptionsIPScan.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nmPings)).EndInit();
            this.tpOptionsWINNETScan.ResumeLayout(false);
            this.tpScanning.ResumeLayout(false);
            this.tpScanning.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbIcon)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
