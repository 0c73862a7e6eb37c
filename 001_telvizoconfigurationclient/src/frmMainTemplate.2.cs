/*
 * Builds and drives the configurator's main tree of general settings, services and rule sets with
 * their rules, filters and actions. It turns clicks, label edits, key presses, hovering and drags
 * on that tree into opening child forms, showing comments, renaming, deleting or moving
 * configuration objects. Each tree node's Tag holds the configuration object it stands for, and
 * node Names follow a composed scheme such as RULESET0RULE1ACTIONS that later handlers test with
 * Contains, StartsWith or EndsWith. Expand, collapse and rename handlers write back into those
 * objects and raise the changed flag. On closing, pending edits are offered for saving before
 * window and splitter settings are stored.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.ServiceProcess;
using System.Resources;

namespace telvizo.configuration.client
{
    /// <summary>
    /// Summary description for frmMain.
    /// This Form is the base form of the configurator.
    /// </summary>
    public partial class frmMainTemplate : System.Windows.Forms.Form
    {
        /// <summary>
        /// Resource manager for the form's localized strings. It is handed to Globals on load, and
        /// every CLanguage.GetStringFromRessource call in this file passes it as the lookup source.
        /// </summary>
        public ComponentResourceManager myResources = new ComponentResourceManager(typeof(frmMainTemplate));
        protected bool m_bConfigChanged = false;				// Did the config change?
        protected bool m_bOnInit = false;						// are we currently loading this form?
        protected String m_szServiceName = "";
        protected String m_szServiceExe = "";
        private ServiceController myServiceController = null;
        private bool m_bServiceStatusWarningLogged = false;
        private int m_nServicePollBackoffIndex = 0;
        private int m_nServiceControlBlockedRecoveryPolls = 0;
        private string m_szLastServiceStatusKey = "szServiceStatusUnknown";
        private string m_szLastServiceStatusFallback = "Service: Unknown";
        private string m_szServiceDisabledHintKey = "";
        private string m_szServiceDisabledHintFallback = "";
        private ServiceStatusIconKind m_lastServiceStatusIcon = ServiceStatusIconKind.Yellow;
        private ServiceControllerStatus? m_lastObservedServiceStatus = null;

        // Helpers to set form states (in child forms)
        public Thread myThread = null;
        /// <summary>
        /// Child form currently shown in the main window. The CheckForOpenConfigForm overloads
        /// inspect its runtime type and bound object, and null means no child is open.
        /// </summary>
        public Form myCurrentMDIChild = null;
        private bool m_bClientStopInProgress = false;
        private bool m_bClientStartInProgress = false;
        private bool m_bServiceStopWaitActive = false;
        private bool m_bServiceStartWaitActive = false;
        private bool m_bServiceControlBlocked = false;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Only the designer controls are built here; the header logo and the init work run later
        /// from frmMainTemplate_Load.
        /// </summary>
        public frmMainTemplate()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Is the current form a configuration form - which config options can we save?
        /// </summary>
        /// <param name="myConfigEntry">the config object</param>
        /// <param name="szFormType">the type of the form (service, action)</param>
        /// <returns></returns>
        public bool CheckForOpenConfigForm(CConfigEntry myConfigEntry, string szFormType = null)
        {
            // Answers whether the open child form is editing the given entry. The form type is
            // compared by full runtime type name: with szFormType null the child's own type is
            // taken, otherwise a mismatch returns false at once. Example: asking with frmComment
            // while an frmConfig is open returns false without looking at any entry.
            if (myCurrentMDIChild != null)
            {
                if (szFormType == null)
                    szFormType = myCurrentMDIChild.GetType().UnderlyingSystemType.ToString();
                else if (szFormType != myCurrentMDIChild.GetType().UnderlyingSystemType.ToString())
                    return false;

                if (szFormType == "telvizo.configuration.client.frmConfig")
                {
                    frmConfig myChildForm = (frmConfig)myCurrentMDIChild;
                    CConfigEntry myConfigChildForm = myChildForm.GetConfigEntry();
                    // A match needs == to hold between the given entry and the entry the config
                    // form reports.
                    if (myConfigEntry == myConfigChildForm)
                        return true;
                    else
                        return false;
                }
                else if (szFormType == "telvizo.configuration.client.frmComment")
                {
                    frmComment myChildForm = (frmComment)myCurrentMDIChild;
                    Object myCommentedObject = myChildForm.GetCommentObject();
                    // A comment form can hold any commented object, so its Object is compared with
                    // the entry; a comment form open for a rule or rule set gives false here.
                    if (myConfigEntry == myCommentedObject)
                        return true;
                    else
                        return false;
                }
                else
                    return false;
            }
            return false;
        }


        public bool CheckForOpenConfigForm(CConfigRule myConfigRule, string szFormType = null)
        {
            // Same pattern for rules: a filter form or a comment form bound to this rule counts as
            // open, while any other child type gives false.
            if (myCurrentMDIChild != null)
            {
                if (szFormType == null)
                    szFormType = myCurrentMDIChild.GetType().UnderlyingSystemType.ToString();
                else if (szFormType != myCurrentMDIChild.GetType().UnderlyingSystemType.ToString())
                    return false;

                // The branch is picked from the child's actual type name; after the szFormType
                // check above, that name equals szFormType anyway.
                if (myCurrentMDIChild.GetType().UnderlyingSystemType.ToString() == "telvizo.configuration.client.frmFilters")
                {
                    frmFilters myChildForm = (frmFilters)myCurrentMDIChild;
                    CConfigRule myConfigChildForm = myChildForm.GetConfigRule();
                    if (myConfigRule == myConfigChildForm)
                        return true;
                    else
                        return false;
                }
                else if (myCurrentMDIChild.GetType().UnderlyingSystemType.ToString() == "telvizo.configuration.client.frmComment")
                {
                    frmComment myChildForm = (frmComment)myCurrentMDIChild;
                    Object myCommentedObject = myChildForm.GetCommentObject();
                    if (myConfigRule == myCommentedObject)
                        return true;
                    else
                        return false;
                }
                else
                    return false;
            }
            return false;
        }

        public bool CheckForOpenConfigForm(CConfigRuleSet myConfigRuleSet, string szFormType = null)
        {
            // Rule sets are only matched through comment forms, so any other open child type
            // yields false.
            if (myCurrentMDIChild != null)
            {
                if (szFormType == null)
                    szFormType = myCurrentMDIChild.GetType().UnderlyingSystemType.ToString();
                else if (szFormType != myCurrentMDIChild.GetType().UnderlyingSystemType.ToString())
                    return false;

                if (myCurrentMDIChild.GetType().UnderlyingSystemType.ToString() == "telvizo.configuration.client.frmComment")
                {
                    frmComment myChildForm = (frmComment)myCurrentMDIChild;
                    Object myCommentedObject = myChildForm.GetCommentObject();
                    if (myConfigRuleSet == myCommentedObject)
                        return true;
                    else
                        return false;
                }
                else
                    return false;
            }
            return false;
        }

        private void frmMainTemplate_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+S saves: when the configuration is flagged changed the toolbar save path runs,
            // otherwise the plain save button handler; both get null event args.
            if (e.KeyCode == Keys.S && e.Control)		// S == 83
            {
                if (m_bConfigChanged)
                    tbConfigSave_Click(sender, null);
                else
                    btnSave_Click(sender, null);
            }
        }


        private void frmMainTemplate_Load(object sender, EventArgs e)
        {
            // The main form and its resources are registered in Globals before DoFormInitStuff
            // runs, so code reached from there that reads Globals.myMainForm or
            // Globals.myMainFormRessources finds this instance.
            Globals.myMainForm = this;
            Globals.myMainFormRessources = myResources;

            // The splash form may be absent; each status update checks it for null first.
            if (Globals.mySplashForm != null)
                Globals.mySplashForm.SetStatusText(CLanguage.GetStringFromRessource("szInitClient", "szInitClient", myResources));

            DoFormInitStuff();

            // The logo is added after the init work, so it is appended after whatever toolbar
            // items exist at that point.
            InitHeaderLogo();

            // We are done loading the settings - update the SplashWindow
            if (Globals.mySplashForm != null)
                Globals.mySplashForm.SetStatusText(CLanguage.GetStringFromRessource("szLoadingSettings", "szLoadingSettings", myResources));
        }

        // Adds the header image provided by derived classes to the toolbar.
        private void InitHeaderLogo()
        {
            Image img = GetHeaderLogoImage();
            // A derived form that supplies no logo leaves the toolbar unchanged.
            if (img == null)
                return;

            // Right alignment keeps the logo at the far end of the toolbar, and ImageScaling None
            // shows it at its own pixel size rather than the toolbar's image size.
            ToolStripLabel myToolStripLabel = new ToolStripLabel
            {
                Image = img,
                DisplayStyle = ToolStripItemDisplayStyle.Image,
                Alignment = ToolStripItemAlignment.Right,
                Name = "lblHeaderLogo",
                ImageScaling = ToolStripItemImageScaling.None
            };

            tbMain.Items.Add(myToolStripLabel);
        }

        // Overridden by child classes to provide their header image.
        protected virtual Image GetHeaderLogoImage()
        {
            // The base form has no logo; derived forms return their own image.
            return null;
        }


        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            try
            {
                // The service timer is stopped first so its ticks do not run while forms are saved
                // and disposed during closing.
                TimerService.Enabled = false;
                this.Cursor = Cursors.WaitCursor;

                // was something changed?
                // if yes - save config
                // if there are opened forms - close them!! 
                // 1) they may contain changes that have not been persisted in the frmMain class
                // 2) if not saved now we would get exceptions later...
                if (GetConfigChanged())
                {
                    // Only an OK result from CheckForConfigFormChanges leads to the toolbar save
                    // path, which runs before CleanupForms closes the child forms and their
                    // unsaved state is gone.
                    DialogResult result = CheckForConfigFormChanges();

                    if (result == DialogResult.OK)
                        tbConfigSave_Click(null, null);
                }

                CleanupForms();

                // The configuration object's own change flag decides whether the user is asked
                // about saving the whole configuration before exit.
                if (myConfiguration.GetConfigHasChanged())
                {
                    DialogResult result = CMisc.MyMessageBox(this, myResources.GetString("szConfigChanged"), myResources.GetString("szConfigChangedFull"), false, "", MessageBoxIcon.Question, MoreModes.None, "", "", MessageBoxButtons.YesNo, 520, 400);
                    if (result == DialogResult.OK)
                        Globals.myConfiguration.SaveConfiguration();
                }

                // Save user settings
                SaveFormSettings();
            }
            catch (Exception ex)
            {
                // A failure in any closing step is reported through HandleException and does not
                // keep the window open; the cursor is reset in finally.
                CMisc.HandleException("OnFormClosing frmMain", ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }

            // The base call, which raises FormClosing to subscribers, runs after all save steps,
            // also when one of them threw.
            base.OnFormClosing(e);
        }

        private void frmMainTemplate_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        /// <summary>
        /// Stores window state, size and splitter position in the application settings and writes
        /// them out at the end.
        /// </summary>
        protected void SaveFormSettings()
        {
            // Store user settings
            Properties.Settings.Default.frmMain_WindowState = this.WindowState;
            // Size is stored only when the window is not maximized, so a maximized session leaves
            // the last restored size in place; the start position is then set to CenterScreen.
            if (this.WindowState != FormWindowState.Maximized)
            {
                Properties.Settings.Default.frmMain_Size = this.ClientSize;
                Properties.Settings.Default.frmMain_StartPosition = FormStartPosition.CenterScreen;
            }
            try
            {
                // Reading the splitter distance is guarded on its own so a failure there still
                // lets the other values reach Save.
                Properties.Settings.Default.SplitMain_splitterDistance = SplitMain.SplitterDistance;
            }
            catch (Exception e)
            {
                CMisc.HandleException("SaveFormSettings frmMain", e);
            }
            // Persists all values assigned above in one call.
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// adds a node to the tree view
        /// </summary>
        /// <param name="myParentNode">the node to which the new node should be added</param>
        /// <param name="szNodeID">the unique ID of the new node</param>
        /// <param name="szNodeTitle">the text of the new node</param>
        /// <param name="szIconIndex">the icon of the new node in unclicked state</param>
        /// <param name="szSelectedIconIndex">the icon of the new node in clicked state</param>
        /// <param name="oReference">the object that corresponds with the node (normally a configuration class object reference)</param>
        /// <returns></returns>
        private TreeNode AddTreeNode(TreeNode myParentNode, string szNodeID, string szNodeTitle, string szIconIndex, string szSelectedIconIndex, Object oReference)
        {
            TreeNode myNode = null;

            // Nodes.Add with a key makes szNodeID the node's Name, which handlers later test by
            // substring, prefix or suffix; the icon arguments are image list keys for the normal
            // and selected state.
            myNode = myParentNode.Nodes.Add(szNodeID, szNodeTitle, szIconIndex, szSelectedIconIndex);
            // The Tag carries the configuration object so click, edit, hover, drag and delete
            // handlers can cast it back after checking its type name.
            myNode.Tag = oReference;
      
            return myNode;
        }

        /// <summary>
        /// initializes the TVMain tree view with the values from myConfiguration
        /// </summary>
        protected void InitTreeView()
        {
            TreeNode myNode = null;
            // The tree is rebuilt from scratch: all existing nodes are removed first, so repeated
            // calls don't duplicate entries.
            TVMain.Nodes.Clear();

            // Four fixed roots are created in this order; each gets its own key string as Tag,
            // which the right-click handler uses to pick the services or rule sets menu.
            myNode = TVMain.Nodes.Add("KEY_EVENTS", CLanguage.GetStringFromRessource("szServiceEvents", "Service Management", myResources), "eventlog.gif", "eventlog.gif");
            myNode.Tag = "KEY_EVENTS";

            // Init GeneralNode
            
            myNode = TVMain.Nodes.Add("KEY_GENERAL", CLanguage.GetStringFromRessource("szGeneral", "General", myResources), "preferences.png", "preferences.png");
            myNode.Tag = "KEY_GENERAL";
            

            // init Services node
            myNode = TVMain.Nodes.Add("KEY_SERVICES", CLanguage.GetStringFromRessource("szServices", "Services", myResources), "gears.png", "gears.png");
            myNode.Tag = "KEY_SERVICES";

            //init RuleSets node
            myNode = TVMain.Nodes.Add("KEY_RULESETS", CLanguage.GetStringFromRessource("szRuleSets", "RuleSets", myResources), "cubes.png", "cubes.png");
            myNode.Tag = "KEY_RULESETS";

            // init general config entries
            if (myConfiguration.GetConfigsGeneral() != null)
            {
                // General children are named GENERAL0, GENERAL1 and so on in list order; the
                // display name is passed both as resource key and as fallback text.
                int nCount = 0;
                foreach (CConfigEntry myConfigEntry in myConfiguration.GetConfigsGeneral())
                {
                    myNode = AddTreeNode(TVMain.Nodes["KEY_GENERAL"], "GENERAL" + nCount.ToString(), CLanguage.GetStringFromRessource(myConfigEntry.GetDisplayName(), myConfigEntry.GetDisplayName(), myResources), "package_preferences.png", "package_preferences.png", myConfigEntry);
                    // Entries with a non-empty szComments value get a marker appended to their
                    // text and a light yellow background; the same test is applied to services,
                    // rule sets, rules and actions.
                    if (myConfigEntry.GetConfigurationValueString("szComments", false) != null && myConfigEntry.GetConfigurationValueString("szComments", false).Length > 0)
                    {
                        myNode.Text += " 🗋";
                        myNode.BackColor = Color.LightYellow;
                    }
                    nCount++;
                }
                // General and services roots are fully expanded, while the rule sets root opens
                // one level and each rule set follows its own stored expand state.
                TVMain.Nodes["KEY_GENERAL"].ExpandAll();
            }

            // init service config entries
            if (myConfiguration.GetConfigsServices() != null)
            {
                int nCount = 0;
                foreach (CConfigEntry myConfigEntry in myConfiguration.GetConfigsServices())
                {
                    // Service icons come from GetTreeviewImageService per entry; names run
                    // SERVICE0, SERVICE1 and so on, and service display names are shown as stored,
                    // without resource lookup.
                    string szIcon = GetTreeviewImageService(myConfigEntry);
                    myNode = AddTreeNode(TVMain.Nodes["KEY_SERVICES"], "SERVICE" + nCount.ToString(), myConfigEntry.GetDisplayName(), szIcon, szIcon, myConfigEntry);
                    if (myConfigEntry.GetConfigurationValueString("szComments", false) != null && myConfigEntry.GetConfigurationValueString("szComments", false).Length > 0)
                    {
                        myNode.Text += " 🗋";
                        myNode.BackColor = Color.LightYellow;
                    }
                    nCount++;
                }
                TVMain.Nodes["KEY_SERVICES"].ExpandAll();
            }

            // init RuleSets and their content
            if (myConfiguration.GetConfigsRuleSets() != null)
            {
                int nCount = 0;
                foreach (CConfigRuleSet myRuleSet in myConfiguration.GetConfigsRuleSets())
                {
                    // Rule set nodes are named RULESET0, RULESET1 and so on; the delete handler
                    // recognizes a rule by a parent whose name starts with RULESET.
                    myNode = AddRuleSetToTreeView(myRuleSet, "RULESET" + nCount.ToString());
                    nCount++;
                }
                TVMain.Nodes["KEY_RULESETS"].Expand();
            }
            // The General root ends up selected after every rebuild.
            TVMain.SelectedNode = TVMain.Nodes["KEY_GENERAL"];
        }

        /// <summary>
        /// addes a new RuleSet to the RuleSets node of the treeview
        /// </summary>
        /// <param name="myRuleSet">the new ruleset</param>
        /// <param name="szRuleSetName">the unique name of the ruleset</param>
        /// <returns>returns a node of the RuleSet</returns>
        private TreeNode AddRuleSetToTreeView(CConfigRuleSet myRuleSet, string szRuleSetName)
        {
            // Builds one rule set subtree: the rule set node, then one subtree per rule, then
            // restores the stored expand state.
            TreeNode myNode = null;

            myNode = AddTreeNode(TVMain.Nodes["KEY_RULESETS"], szRuleSetName, myRuleSet.GetDisplayName(), "cubes_blue.png", "cubes_blue.png", myRuleSet);

            if (myRuleSet.GetComments() != null && myRuleSet.GetComments().Length > 0)
            {
                myNode.Text += " 🗋";
                myNode.BackColor = Color.LightYellow;
            }

            if (myRuleSet.GetRuleCount() > 0)
            {
                TreeNode myNodeRule = null;
                int nCount = 0;
                foreach (CConfigRule myRule in myRuleSet.GetRules())
                {
                    // Rule names extend the rule set name, e.g. rule 1 of RULESET0 becomes
                    // RULESET0RULE1.
                    myNodeRule = AddRuleToTreeView(myRule, szRuleSetName + "RULE" + nCount.ToString(), myNode);
                    nCount++;
                }
            }
            // Expanding here fires AfterExpand; HandleExpandCollapse ignores that while GetOnInit
            // reports true.
            if (myRuleSet.GetExpandState())
                myNode.Expand();

            return myNode;
        }

        /// <summary>
        /// adds a new Rule to the RuleSets node of the treeview
        /// </summary>
        /// <param name="myRule">the new rule</param>
        /// <param name="szRuleName">the unique name of the rule</param>
        /// <param name="myParentNode">the parent node</param>
        /// <returns></returns>
        private TreeNode AddRuleToTreeView(CConfigRule myRule, string szRuleName, TreeNode myParentNode)
        {
            TreeNode myNode = null;
            TreeNode myNodeActions = null;
            TreeNode myNodeFilters = null;
            // Each rule gets a node plus two fixed children suffixed FILTERS and ACTIONS, all
            // three carrying the same rule as Tag, so handlers tell them apart by Name or by
            // localized Text. Example: RULESET0RULE1, RULESET0RULE1FILTERS, RULESET0RULE1ACTIONS.
            myNode = AddTreeNode(myParentNode, szRuleName, myRule.GetDisplayName(), "cube_blue.png", "cube_blue.png", myRule);
            myNodeFilters = AddTreeNode(myNode, szRuleName + "FILTERS", CLanguage.GetStringFromRessource("szFilters", "Filters", myResources), "funnel_preferences.png", "funnel_preferences.png", myRule);
            myNodeFilters.Tag = myRule;
            myNodeActions = AddTreeNode(myNode, szRuleName + "ACTIONS", CLanguage.GetStringFromRessource("szActions", "Actions", myResources), "elements.png", "elements.png", myRule);
            myNodeActions.Tag = myRule;

            if (myRule.GetComments() != null && myRule.GetComments().Length > 0)
            {
                myNode.Text += " 🗋";
                myNode.BackColor = Color.LightYellow;
            }

            if (myRule.GetActionsCount() > 0)
            {
                TreeNode myNodeActionConfig = null;
                int nCount = 0;
                foreach (CConfigEntry myActionConfig in myRule.GetActions())
                {
                    String szIcon = GetTreeviewImageAction(myActionConfig);
                    // Action nodes hang under the Actions child and are named like
                    // RULESET0RULE1ACTION0; that name doesn't end in ACTIONS, while the parent's
                    // name RULESET0RULE1ACTIONS does, which is what the delete handler tests.
                    myNodeActionConfig = AddTreeNode(myNodeActions, szRuleName + "ACTION" + nCount.ToString(), myActionConfig.GetDisplayName(), szIcon, szIcon, myActionConfig);
                    if (myActionConfig.GetConfigurationValueString("szComments", false) != null && myActionConfig.GetConfigurationValueString("szComments", false).Length > 0)
                    {
                        myNodeActionConfig.Text += " 🗋";
                        myNodeActionConfig.BackColor = Color.LightYellow;
                    }
                    nCount++;
                }
            }
            // The rule node and its Actions child restore separate stored expand states; the
            // Filters child has none of its own.
            if (myRule.GetExpandState())
                myNode.Expand();
            if (myRule.GetActionExpandState())
                myNodeActions.Expand();

            return myNode;
        }

        /// <summary>
        /// adds a TreeNode for a service to the Services node of the treeview
        /// </summary>
        /// <param name="szNodeName">the unique name of the node</param>
        /// <param name="szDisplayName">the display name of service (SyslogServer, Database)</param>
        /// <param name="myConfigEntry">the entry of the corresponding configentry</param>
        /// <returns>the new node of the service</returns>
        public TreeNode AddServiceTreeNode(String szNodeName, String szDisplayName, CConfigEntry myConfigEntry)
        {
            TreeNode myServiceNode = null;
            try
            {
                // Adds a service node with the fixed gear icon, without the per-entry icon or
                // comment marker InitTreeView uses; on any error it reports it and returns null.
                myServiceNode = AddTreeNode(TVMain.Nodes["KEY_SERVICES"], szNodeName, szDisplayName, "gear.png", "gear.png", myConfigEntry);
            }
            catch (Exception e)
            {
                CMisc.HandleException("AddServiceTreeNode frmMain", e);
            }
            return myServiceNode;
        }

        /// <summary>
        /// Stores a node's expanded state back into the rule or rule set it represents and flags
        /// the configuration changed; nodes with string tags or entry tags are left out.
        /// </summary>
        private void HandleExpandCollapse(TreeNode myNode, Boolean bExpanded)
        {
            try
            {
                // only save if not initializing and node has a tag
                if (myNode.Tag != null && !GetOnInit())
                {
                    // Among rule-tagged nodes only the localized Actions text selects the action
                    // expand state; any other node tagged with a rule sets the rule's own expand
                    // state.
                    if (myNode.Tag.GetType().UnderlyingSystemType.ToString() == "telvizo.configuration.client.CConfigRule")
                    {
                        if (myNode.Text == CLanguage.GetStringFromRessource("szActions", "Actions", myResources))
                        {
                            // the actions node - the rule is attached to the parent node's tag
                            CConfigRule myRule = (CConfigRule)myNode.Parent.Tag;
                            myRule.SetActionExpandState(bExpanded);
                        }
                        else
                        {
                            // the rule node - the rule is attached to the current node's tag
                            CConfigRule myRule = (CConfigRule)myNode.Tag;
                            myRule.SetExpandState(bExpanded);
                        }
                        // configuration has changed
                        SetConfigHasChanged(true);
                    }
                    else if (myNode.Tag.GetType().UnderlyingSystemType.ToString() == "telvizo.configuration.client.CConfigRuleSet")
                    {
                        // the ruleset is attached to the current node's tag
                        CConfigRuleSet myRuleSet = (CConfigRuleSet)myNode.Tag;
                        myRuleSet.SetExpandState(bExpanded);
                        // configuration has changed
                        SetConfigHasChanged(true);
                    }
                }
            }
            catch (Exception e)
            {
                CMisc.HandleException("HandleExpandCollapse frmMain", e);
            }
        }

        /// <summary>
        /// Both tree events funnel into HandleExpandCollapse, collapse with false and expand with
        /// true.
        /// </summary>
        private void TVMain_AfterCollapse(object sender, TreeViewEventArgs e)
        {
            HandleExpandCollapse(e.Node, false);
        }

        private void TVMain_AfterExpand(object sender, TreeViewEventArgs e)
        {
            HandleExpandCollapse(e.Node, true);
        }

        private void TVMain_NodeMouseHover(object sender, TreeNodeMouseHoverEventArgs e)
        {
            try
            {
                if (e.Node.Tag != null)
                {
                    string szComment = null;

                    // TTHelper.Tag remembers which object's comment is showing; hovering another
                    // node bound to the same object, such as a rule's Filters child, leaves the
                    // tooltip as it is instead of setting it again.
                    if (TTHelper.Tag == e.Node.Tag)
                        return;

                    if (e.Node.Tag.GetType().UnderlyingSystemType.ToString() == "telvizo.configuration.client.CConfigEntry")
                    {
                        CConfigEntry myConfigEntry = (CConfigEntry)e.Node.Tag;
                        szComment = myConfigEntry.GetConfigurationValueString("szComments", false);
                        // Tag is kept only when a comment string exists; an empty comment still
                        // falls to the else branch below, which clears Tag again.
                        TTHelper.Tag = (szComment != null ? myConfigEntry : null);
                    }
                    else if (e.Node.Tag.GetType().UnderlyingSystemType.ToString() == "telvizo.configuration.client.CConfigRuleSet")
                    {
                        CConfigRuleSet myRuleSet = (CConfigRuleSet)e.Node.Tag;
                        szComment = myRuleSet.GetComments();
                        TTHelper.Tag = (szComment != null ? myRuleSet : null);
                    }
                    else if (e.Node.Tag.GetType().UnderlyingSystemType.ToString() == "telvizo.configuration.client.CConfigRule")
                    {
                        CConfigRule myRule = (CConfigRule)e.Node.Tag;
                        szComment = myRule.GetComments();
                        TTHelper.Tag = (szComment != null ? myRule : null);
                    }

                    // A non-empty comment sets a localized title and the text on the whole
                    // TreeView, since a ToolTip is assigned per control rather than per node.
                    // Otherwise title, text and Tag are cleared, which also covers root nodes with
                    // string tags, so the next hover is evaluated afresh.
                    if (szComment != null && szComment.Length > 0)
                    {
                        TTHelper.ToolTipTitle = CLanguage.GetStringFromRessource("szConfigComments", "Comments on this configuration object", myResources);
                        TTHelper.SetToolTip(TVMain, szComment);
                    }
                    else
                    {
                        TTHelper.ToolTipTitle = "";
                        TTHelper.SetToolTip(TVMain, "");
                        TTHelper.Tag = null;
                    }
                }
                
            }
            catch (Exception exp)
            {
                CMisc.HandleException("TVMain_NodeMouseHover frmMain", exp);
            }
        }

        private void TVMain_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // A TreeView doesn't move the selection on right click by itself, so the clicked node
            // is selected first for every button.
            TVMain.SelectedNode = e.Node;

            if (e.Button == MouseButtons.Left && sender != null)
            {
                try
                {
                    // The tree is disabled and a wait cursor shown while a form opens; finally
                    // restores both and updates the toolbar for the clicked node, even when
                    // opening failed.
                    TVMain.Enabled = false;
                    this.Cursor = Cursors.WaitCursor;

                    // Configform
                    if (e.Node.Tag != null)
                    {
                        // Has this node a CConfigEntry tag?
                        if (e.Node.Tag.GetType().UnderlyingSystemType.ToString() == "telvizo.configuration.client.CConfigEntry")
                        {
                            CConfigEntry myConfigEntry = (CConfigEntry)e.Node.Tag;
                            OpenConfigurationForm(myConfigEntry);
                        }
                        // Has this node a CConfigRule tag and is it the filter child node of the rule?
                        else if (e.Node.Name.Contains("FILTERS") && e.Node.Tag.GetType().UnderlyingSystemType.ToString() == "telvizo.configuration.client.CConfigRule")
                        {
                            CConfigRule myConfigRule = (CConfigRule)e.Node.Tag;
                            OpenFilterForm(myConfigRule);
                        }
                        // Has this node a comment in tag?
                        else if (e.Node.Name.Contains("COMMENTS"))
                        {
                            OpenCommentsForm(e.Node.Tag);
                        }
                        // Is this the events node?
                        else if (e.Node.Name.Contains("KEY_EVENTS"))
                        {
                            OpenEventsForm();
                        }
                    }
                }
                catch (Exception exp)
                {
                    CMisc.HandleException("TVMain_NodeMouseClick LeftClick frmMain", exp);
                }
                finally
                {
                    TVMain.Enabled = true;
                    HandleConfigToolbar(e.Node);
                    this.Cursor = Cursors.Default;
                }
            }
            else if (e.Button == MouseButtons.Right && sender != null)
            {
                try
                {
                    if (e.Node.Tag != null)
                    {
                        // Has this node a string tag?
                        if (e.Node.Tag.GetType().UnderlyingSystemType.ToString() == "System.String")
                        {
                            string tag = (string)e.Node.Tag;
                            // Has this node the Services tag?
                            if (tag == "KEY_SERVICES")
                            {
                                SetServiceMenuStates(null);        // Do not mark Global menu option (add)
                                ctxMenuServices.Show((Control)sender, e.Location);
                            }
                            else if (tag == "KEY_RULESETS")
                            {
                                SetRuleSetMenuStates(null);        // Do not mark Global menu option (add)
                                ctxMenuRuleSets.Show((Control)sender, e.Location);
                            }
                        }
                        else if (e.Node.Tag.GetType().UnderlyingSystemType.ToString() == "telvizo.configuration.client.CConfigEntry")
                        {
                            CConfigEntry myConfigEntry = (CConfigEntry)e.Node.Tag;
                            // Has this node a service or action?
                            CConfigClass myConfigClass = myConfigEntry.GetConfigClass();
                            // service config entry
                            if (myConfigClass.GetConfigType() == ConfigType.Service)
                            {
                                SetServiceMenuStates(myConfigEntry);
                                ctxMenuServices.Show((Control)sender, e.Location);
                            }
                            // action config entry
                            else if (myConfigClass.GetConfigType() == ConfigType.Action)
                            {
                                SetActionMenuStates(myConfigEntry);
                                ctxMenuActions.Show((Control)sender, e.Location);
                            }
                        }
                        else if (e.Node.Tag.GetType().UnderlyingSystemType.ToString() == "telvizo.configuration.client.CConfigRuleSet")
                        {
                            CConfigRuleSet myRuleSet = (CConfigRuleSet)e.Node.Tag;
                            SetRuleSetMenuStates(myRuleSet);
                            ctxMenuRuleSets.Show((Control)sender, e.Location);
                        }
                        else if (e.Node.Tag.GetType().UnderlyingSystemType.ToString() == "telvizo.configuration.client.CConfigRule")
                        {
                            CConfigRule myRule = (CConfigRule)e.Node.Tag;
                            // Rule-tagged nodes are told apart by localized text: Filters shows
                            // the filter menu without state setup, Actions shows the actions menu
                            // with no entry marked, and the rule node itself shows the rule menu.
                            if (e.Node.Text == CLanguage.GetStringFromRessource("szFilters", "Filters", myResources))
                            {
                                ctxMenuFilter.Show((Control)sender, e.Location);
                            }
                            else if (e.Node.Text == CLanguage.GetStringFromRessource("szActions", "Actions", myResources))
                            {
                                SetActionMenuStates(null);        // Do not mark Global menu option (add)
                                ctxMenuActions.Show((Control)sender, e.Location);
                            }
                            else
                            {
                                SetRuleMenuStates(myRule);
                                ctxMenuRule.Show((Control)sender, e.Location);
                            }
                        }
                    }
                }
                catch (Exception exp)
                {
                    CMisc.HandleException("TVMain_NodeMouseClick RightClick frmMain", exp);
                }
            }
        }


        private void TVMain_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // Label is null when the user cancels the edit, and then nothing is written.
            if (e.Node.Tag != null && e.Label != null && !e.CancelEdit)
            {
                if (e.Node.Tag.GetType().UnderlyingSystemType.ToString() == "telvizo.configuration.client.CConfigEntry")
                {
                    CConfigEntry myConfigEntry = (CConfigEntry)e.Node.Tag;
                    myConfigEntry.SetDisplayName(e.Label);
                }
                else if (e.Node.Tag.GetType().UnderlyingSystemType.ToString() == "telvizo.configuration.client.CConfigRuleSet")
                {
                    CConfigRuleSet myRuleSet = (CConfigRuleSet)e.Node.Tag;
                    // When FindRuleSetByName returns a rule set for the new label, the edit is
                    // cancelled and the node keeps its old text.
                    if (Globals.myConfiguration.FindRuleSetByName(e.Label) == null)
                    {
                        myRuleSet.SetRuleSetName(e.Label);
                        CleanupForms();		// after renaming, open forms may still show the old name
                    }
                    else
                    {
                        e.CancelEdit = true;
                    }
                }
                else if (e.Node.Tag.GetType().UnderlyingSystemType.ToString() == "telvizo.configuration.client.CConfigRule")
                {
                    CConfigRule myRule = (CConfigRule)e.Node.Tag;
                    // Rules, like entries, are renamed without a name check.
                    myRule.SetRuleName(e.Label);

                }
                else
                {
                    // Other tag types leave the changed flag untouched.
                    return;
                }
                // The configuration is flagged changed after entry, rule set and rule edits alike.
                SetConfigHasChanged(true);
            }
        }

        private void TVMain_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // Runs before editing starts, for F2 and in-place edits alike: nodes without a Tag and
            // the four roots with string tags are locked, while every node tagged with an entry,
            // rule set or rule, including a rule's Filters and Actions children, may be edited.
            if (e.Node.Tag != null)
            {
                // Only config entries, rulesets and rules may be renamed
                if (e.Node.Tag.GetType().UnderlyingSystemType.ToString() != "telvizo.configuration.client.CConfigEntry" &&
                     e.Node.Tag.GetType().UnderlyingSystemType.ToString() != "telvizo.configuration.client.CConfigRuleSet" &&
                     e.Node.Tag.GetType().UnderlyingSystemType.ToString() != "telvizo.configuration.client.CConfigRule"
                    )
                    e.CancelEdit = true;
            }
            else
                e.CancelEdit = true;
        }

        private void TVMain_KeyPress(object sender, KeyPressEventArgs e)
        {

        }

        private void TVMain_KeyDown(object sender, KeyEventArgs e)
        {
            TreeNode myNode = TVMain.SelectedNode;
            TreeNode myParentNode = TVMain.SelectedNode.Parent;

            if (e.KeyCode == Keys.F2)
            {
                // F2 starts an in-place edit, which TVMain_BeforeLabelEdit may still cancel.
                TVMain.SelectedNode.BeginEdit();
            }
            else if (e.KeyCode == Keys.Delete)
            {
                // Delete dispatches on tag type and parent name: services under KEY_SERVICES,
                // actions under a parent ending in ACTIONS such as RULESET0RULE1ACTIONS, rule sets
                // under KEY_RULESETS, and rules under a parent starting with RULESET such as
                // RULESET0; any other node is left alone.
                if (myNode.Tag.GetType().UnderlyingSystemType.ToString() == "telvizo.configuration.client.CConfigEntry" && myParentNode != null && myParentNode.Name == "KEY_SERVICES")
                    DeleteService(myNode);
                else if (myNode.Tag.GetType().UnderlyingSystemType.ToString() == "telvizo.configuration.client.CConfigEntry" && myParentNode != null && myParentNode.Name.EndsWith("ACTIONS"))
                    DeleteAction(myNode);
                else if (myNode.Tag.GetType().UnderlyingSystemType.ToString() == "telvizo.configuration.client.CConfigRuleSet" && myParentNode != null && myParentNode.Name == "KEY_RULESETS")
                    DeleteRuleSet(TVMain.SelectedNode);
                else if (myNode.Tag.GetType().UnderlyingSystemType.ToString() == "telvizo.configuration.client.CConfigRule" && myParentNode != null && myParentNode.Name.StartsWith("RULESET"))
                    DeleteRule(TVMain.SelectedNode);
            }
        }
        
        private void TVMain_DragOver(object sender, DragEventArgs e)
        {
            // Get the tree view
            Point screenPoint = new Point(e.X, e.Y);
            // Drag coordinates arrive in screen space, so they are converted to TreeView client
            // coordinates before the node lookup; nodeOver is null over empty space.
            Point clientPoint = TVMain.PointToClient(screenPoint);
            TreeNode nodeOver = TVMain.GetNodeAt(clientPoint);

            // The default drop effect will be move
            DragDropEffects dropEffect = DragDropEffects.Move;

            // Set drop effect to copy if CTRL key is pressed
            if ((e.KeyState & 8) == 8)	// Ctrl-Key is pressed
                dropEffect = DragDropEffects.Copy;

            // Get the dragged node
            TreeNode nodeMove = (TreeNode)e.Data.GetData(typeof(TreeNode));

            // If this node is directly over the source node don't allow a drop
            if (nodeOver == nodeMove)
            {
                // A node over itself is refused, whatever its type.
                e.Effect = DragDropEffects.None;
            }
            // Only rules may be dropped on rules or rulesets
            else if (nodeMove.Tag.GetType().UnderlyingSystemType.ToString() == "telvizo.configuration.client.CConfigRule"
                        && (nodeOver != null && nodeOver.Tag != null && ((nodeOver.Tag.GetType().UnderlyingSystemType.ToString() == "telvizo.configuration.client.CConfigRule" && !nodeOver.Name.Contains("FILTERS") && !nodeOver.Name.Contains("ACTIONS")) || nodeOver.Tag.GetType().UnderlyingSystemType.ToString() == "telvizo.configuration.client.CConfigRuleSet")))
            {
                // Rules may land on another rule node or on a rule set, not on a rule's Filters or
                // Actions children, which carry the same rule tag. The effect is Move, or Copy
                // when Ctrl is held: left button plus Ctrl gives KeyState 9, and 9 & 8 = 8.
                e.Effect = dropEffect;
            }
            // Only services may be dragged and dropped within the services node
            else if (nodeMove.Tag.GetType().UnderlyingSystemType.ToString() == "telvizo.configuration.client.CConfigEntry"
                        && ((CConfigEntry)nodeMove.Tag).GetConfigClass().GetConfigType() == ConfigType.Service
                        && nodeOver != null && (nodeOver.Tag.GetType().UnderlyingSystemType.ToString() == "telvizo.configuration.client.CConfigEntry" && ((CConfigEntry)nodeOver.Tag).GetConfigClass().GetConfigType() == ConfigType.Service || nodeOver.Name == "KEY_SERVICES"))
            {
                // Services may land on another service entry or on the KEY_SERVICES root.
                e.Effect = dropEffect;
            }
            // Only actions may be dragged and dropped within the actions nodes
            else if (nodeMove.Tag.GetType().UnderlyingSystemType.ToString() == "telvizo.configuration.client.CConfigEntry"
                        && ((CConfigEntry)nodeMove.Tag).GetConfigClass().GetConfigType() == ConfigType.Action
                        && nodeOver != null && (nodeOver.Tag.GetType().UnderlyingSystemType.ToString() == "telvizo.configuration.client.CConfigEntry" && ((CConfigEntry)nodeOver.Tag).GetConfigClass().GetConfigType() == ConfigType.Action || nodeOver.Tag.GetType().UnderlyingSystemType.ToString() == "telvizo.configuration.client.CConfigRule" && nodeOver.Name.Contains("ACTIONS")))
            {
                // Actions may land on another action entry or on a rule's Actions child; every
                // other combination, including empty space, gets None.
                e.Effect = dropEffect;
            }
            else
                e.Effect = DragDropEffects.None;
        }

        private void TVMain_ItemDrag(object sender, ItemDragEventArgs e)
        {
            TreeNode nodeMove = (TreeNode)e.Item;
            // A drag starts for nodes tagged with a rule, including a rule's Filters and Actions
            // children, and for entries whose config type is Service or Action; root nodes with
            // string tags don't start one.
            if (nodeMove.Tag.GetType().UnderlyingSystemType.ToString() == "telvizo.configuration.client.CConfigRule" ||
                (nodeMove.Tag.GetType().UnderlyingSystemType.ToString() == "telvizo.configuration.client.CConfigEntry" &&
                    (((CConfigEntry)nodeMove.Tag).GetConfigClass().GetConfigType() == ConfigType.Service ||
                     ((CConfigEntry)nodeMove.Tag).GetConfigClass().GetConfigType() == ConfigType.Action)))
            {
                // The TreeNode itself is the drag payload that TVMain_DragOver reads back; Copy
                // and Move are both offered and DragOver narrows them per target.
                DragDropEffects dde = DoDragDrop(e.Item, DragDropEffects.Copy | DragDropEffects.Move);
            }
        }

        private void TVMain_DragEnter(object sender, DragEventArgs e)
        {
            // Entering accepts whatever the source allows; TVMain_DragOver then sets the effect
            // for each target as the pointer moves.
            e.Effect = e.AllowedEffect;
        }
    }
}
