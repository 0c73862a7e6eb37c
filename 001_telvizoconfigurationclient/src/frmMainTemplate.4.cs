/*
 * Resets configuration entries to their defaults, handles the tree view's context-menu commands
 * for rule sets, rules and actions, sets which of those menu items are enabled for the current
 * selection, and prepares the main form when it starts. A reset builds a fresh entry from its
 * class and then runs five helpers in a fixed order: keep the GUID, keep the service's rule set,
 * fill multi settings, fill group settings, and flag everything as changed. The menu handlers work
 * on TVMain.SelectedNode and the shared myConfiguration. After adding a node they select it by
 * passing a synthetic left click to TVMain_NodeMouseClick, and they call SetConfigHasChanged so
 * the change can be saved. Most handlers catch their own exceptions and pass them to
 * CMisc.HandleException or CDebugHelper.DebugOutput, so a failed command does not end the
 * application.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.Threading;
using System.Security.Cryptography;
using System.Management;
using System.ServiceProcess;
using Microsoft.Win32;
using Microsoft.CSharp;

namespace telvizo.configuration.client
{
    /// <summary>
    /// This here ist the long awaited strucural main form frmMain 
    /// </summary>
    public partial class frmMainTemplate : System.Windows.Forms.Form
    {
        /// <summary>
        /// Create a default replacement for a service or action without using htm form copies.
        /// Initializes fresh defaults and preserves the current rule-set link for services.
        /// </summary>
        private CConfigEntry CreateDefaultReplacementConfigEntry(CConfigEntry mySourceConfigEntry)
        {
            // The new entry is built from the source's class and that class's setting definitions
            // only, so its values start from the class defaults and not from the source's values.
            // Display name and parent are then copied so the replacement takes the same place in
            // the configuration.
            CConfigEntry myResetConfigEntry = new CConfigEntry(mySourceConfigEntry.GetConfigClass(), mySourceConfigEntry.GetConfigClass().GetConfigSettings());
            myResetConfigEntry.SetDisplayName(mySourceConfigEntry.GetDisplayName());
            myResetConfigEntry.SetConfigParent(mySourceConfigEntry.GetConfigParent());

            // Marking runs last so that values added by the multi and group initialisation just
            // before it are among the grouped entries it flags as changed.
            PreserveConfigEntryGuid(mySourceConfigEntry, myResetConfigEntry);
            PreserveServiceRuleSet(mySourceConfigEntry, myResetConfigEntry);
            InitConfigEntryMultiSettings(myResetConfigEntry);
            InitConfigEntryGroupSettings(myResetConfigEntry);
            MarkConfigEntryChangedAfterReset(myResetConfigEntry);

            return myResetConfigEntry;
        }

        /// <summary>
        /// Only service entries whose class defines an szRuleSetName setting are handled; every
        /// other entry keeps the default it got from its class.
        /// </summary>
        private void PreserveServiceRuleSet(CConfigEntry mySourceConfigEntry, CConfigEntry myResetConfigEntry)
        {
            if (myResetConfigEntry.GetConfigClass().GetConfigType() != ConfigType.Service)
                return;

            if (myResetConfigEntry.GetConfigClass().GetConfigSettingByID("szRuleSetName", null, false) == null)
                return;

            // The source's rule set name is preferred. If it is empty, the first rule set in the
            // configuration is used; for example, with an empty source value and rule sets [A, B],
            // the reset entry gets A. With no rule sets at all, nothing is written.
            string szRuleSetName = mySourceConfigEntry.GetConfigurationValueString("szRuleSetName", false);
            if (string.IsNullOrEmpty(szRuleSetName) && myConfiguration.GetConfigsRuleSets().Count > 0)
                szRuleSetName = ((CConfigRuleSet)myConfiguration.GetConfigsRuleSets()[0]).GetRuleSetName();

            if (!string.IsNullOrEmpty(szRuleSetName))
                myResetConfigEntry.SetConfigurationValueString(null, "szRuleSetName", szRuleSetName);
        }

        /// <summary>
        /// Fills each Group setting from its defaults, but only when the entry's counter value for
        /// that group is 0. A non-zero counter means the group already holds items, so they are
        /// left untouched. A null entry returns at once.
        /// </summary>
        private void InitConfigEntryGroupSettings(CConfigEntry myConfigEntry)
        {
            if (myConfigEntry == null)
                return;

            CConfigClass myConfigClass = myConfigEntry.GetConfigClass();

            foreach (DictionaryEntry de in myConfigClass.GetConfigSettings())
            {
                CConfigSetting myConfigSetting = (CConfigSetting)de.Value;

                if (myConfigSetting.GetConfigSettingType() != CConfigSettingType.Group)
                    continue;

                CConfigSettingGroup myConfigSettingGroup = (CConfigSettingGroup)myConfigSetting;
                CConfigSetting myCounterSetting = myConfigSettingGroup.GetCounterSetting();

                // The counter is read through the group's counter setting name, so every group
                // must have a counter setting; a null counter setting would throw here.
                if (myConfigEntry.GetConfigurationValueInt(myCounterSetting.GetConfigSettingName()) != 0)
                    continue;

                myConfigSettingGroup.InitConfigSettingsFromDefaultValue(myConfigEntry);
            }
        }

        /// <summary>
        /// For each Multi setting that names an init function, fills in its items only when the
        /// entry has no values keyed "name:..." yet. For example, with setting "Channels" and
        /// existing keys "Channels:0" and "Channels:1", the count is 2 and the setting is skipped.
        /// A bare "Channels" key without the colon does not count.
        /// </summary>
        private void InitConfigEntryMultiSettings(CConfigEntry myConfigEntry)
        {
            if (myConfigEntry == null)
                return;

            foreach (DictionaryEntry de in myConfigEntry.GetConfigClass().GetConfigSettings())
            {
                CConfigSetting myConfigSetting = (CConfigSetting)de.Value;

                if (myConfigSetting.GetConfigSettingType() != CConfigSettingType.Multi)
                    continue;

                CConfigSettingMulti myConfigSettingMulti = (CConfigSettingMulti)myConfigSetting;

                if (string.IsNullOrEmpty(myConfigSettingMulti.GetInitFunction()))
                    continue;

                int iTotalEntries = 0;
                string szPrefix = myConfigSettingMulti.GetConfigSettingName();

                foreach (string key in myConfigEntry.GetConfigurationValues().Keys)
                {
                    if (key.StartsWith(szPrefix + ":"))
                        iTotalEntries++;
                }

                if (iTotalEntries > 0)
                    continue;

                // Only the two known init function names produce an initialiser. Any other
                // non-empty name leaves myConfigInit null, and the setting stays empty without an
                // error.
                CConfigInit myConfigInit = null;

                switch (myConfigSettingMulti.GetInitFunction())
                {
                    case "eventchannelsv1":
                        myConfigInit = new CConfigInitEventChannelsV1();
                        break;
                    case "eventchannelsv2":
                        myConfigInit = new CConfigInitEventChannelsV2();
                        break;
                }

                if (myConfigInit != null)
                    myConfigInit.InitConfigSettings(myConfigEntry, myConfigSettingMulti);
            }
        }

        /// <summary>
        /// Keep the current instance GUID when only defaults should be restored.
        /// </summary>
        private void PreserveConfigEntryGuid(CConfigEntry mySourceConfigEntry, CConfigEntry myResetConfigEntry)
        {
            // Runs only when the freshly built entry already has an szMyGuid value set. The
            // source's GUID is taken first, and the reset entry's own value is the fallback when
            // the source has none or it is empty. The chosen value is passed through
            // CMisc.GetReplacedString before it is stored.
            if (!myResetConfigEntry.IsConfigurationValueSet("szMyGuid"))
                return;

            string SzMyGuidValue = null;

            if (mySourceConfigEntry.IsConfigurationValueSet("szMyGuid"))
                SzMyGuidValue = mySourceConfigEntry.GetConfigurationValueString("szMyGuid", false);

            if (string.IsNullOrEmpty(SzMyGuidValue))
                SzMyGuidValue = myResetConfigEntry.GetConfigurationValueString("szMyGuid", false);

            if (!string.IsNullOrEmpty(SzMyGuidValue))
                myResetConfigEntry.SetConfigurationValueString(null, "szMyGuid", CMisc.GetReplacedString(SzMyGuidValue));
        }

        /// <summary>
        /// Force the reset copy to be persisted with the existing GUID.
        /// Also mark nested transcation-style settings so IsDataChanged() and save serialization
        /// pick up custom channel values.
        /// </summary>
        private void MarkConfigEntryChangedAfterReset(CConfigEntry myConfigEntry)
        {
            // A null entry is ignored. Otherwise the entry itself is flagged first, and then every
            // nested entry stored under its Multi and Transcation settings.
            if (myConfigEntry == null)
                return;

            myConfigEntry.SetConfigValuesChanged(true, true);
            myConfigEntry.SetDataValuesChanged(true);

            foreach (DictionaryEntry de in myConfigEntry.GetConfigClass().GetConfigSettings())
            {
                CConfigSetting myConfigSetting = (CConfigSetting)de.Value;

                if (myConfigSetting.GetConfigSettingType() != CConfigSettingType.Multi &&
                    myConfigSetting.GetConfigSettingType() != CConfigSettingType.Transcation)
                    continue;

                // Nested values are looked up by the setting name as a prefix. A null result is
                // skipped, and list items that are not CConfigEntry instances are skipped as well.
                ArrayList myGroupedEntries = myConfigEntry.GetConfigurationValuesStartingWith(myConfigSetting.GetConfigSettingName());

                if (myGroupedEntries == null)
                    continue;

                foreach (object myGroupedEntryObj in myGroupedEntries)
                {
                    CConfigEntry myGroupedEntry = myGroupedEntryObj as CConfigEntry;
                    if (myGroupedEntry == null)
                        continue;

                    myGroupedEntry.SetConfigValuesChanged(true, true);
                    myGroupedEntry.SetDataValuesChanged(true);
                }
            }
        }

        /// <summary>
        /// Searches the TreeView after a Node which on its Tag has an Object reference to the
        /// object specified as myTag
        /// </summary>
        private TreeNode FindTreeNodeByTag(TreeNodeCollection myNodes,
            object myTag)
        {
            // Depth-first, pre-order search. A node is checked before its children, so the first
            // match in that order is returned. Tags are compared with object ==, which here means
            // reference identity, so an equal copy of the object is not found. Returns null when
            // nothing matches, including for an empty collection.
            foreach (TreeNode myNode in myNodes)
            {
                if (myNode.Tag == myTag)
                    return myNode;

                TreeNode fnd = FindTreeNodeByTag(myNode.Nodes, myTag);
                if (fnd != null)
                    return fnd;
            }

            return null;
        }

        #region TreeViewStuff

        private void enableActionToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            ToggleEnableStateCurrentAction(true);
        }

        private void disableActionToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            ToggleEnableStateCurrentAction(false);
        }

        /// <summary>
        /// Acts only when the selected node's Tag has exactly the type CConfigEntry, compared by
        /// full type name so subclasses do not match, and its class is an Action. With no selected
        /// node, the NullReferenceException is caught and only written to debug output.
        /// </summary>
        private void ToggleEnableStateCurrentAction(bool bNewVal)
        {
            try
            {
                if (TVMain.SelectedNode.Tag != null)
                {
                    if (TVMain.SelectedNode.Tag.GetType().UnderlyingSystemType.ToString() == "telvizo.configuration.client.CConfigEntry")
                    {
                        CConfigEntry myConfigEntry = (CConfigEntry)TVMain.SelectedNode.Tag;

                        if (myConfigEntry.GetConfigClass().GetConfigType() == ConfigType.Action)
                        {
                            myConfigEntry.SetConfigurationValueBool(null, "bActionEnabled", bNewVal);

                            // The icon is refreshed from the new bActionEnabled value, so it has
                            // to be set after the value is written.
                            TVMain.SelectedNode.ImageKey = GetTreeviewImageAction(myConfigEntry);
                            TVMain.SelectedNode.SelectedImageKey = GetTreeviewImageAction(myConfigEntry);

                            // The open editor's enable control is updated only when the active MDI
                            // child is a frmConfig showing this same entry object. An editor
                            // showing another entry stays as it is.
                            if (myCurrentMDIChild != null &&
                                myCurrentMDIChild.GetType() == typeof(frmConfig) &&
                                ((frmConfig)myCurrentMDIChild).GetConfigEntry() == myConfigEntry)
                                SetEnableStatus(bNewVal);

                            // Both the entry and the form are flagged so the toggle counts as an
                            // unsaved change.
                            myConfigEntry.SetConfigValuesChanged(true, false);
                            this.SetConfigHasChanged(true);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        private void tsmAddRuleSet_Click(object sender, System.EventArgs e)
        {
            try
            {
                TreeNode myCurrentNode = TVMain.SelectedNode;
                frmAddRuleSet myfrmAddRuleSet = new frmAddRuleSet();
                // The dialog hands back the new rule set through its Tag. A null Tag means nothing
                // was created, and the handler does nothing.
                myfrmAddRuleSet.ShowDialog(this);

                if (myfrmAddRuleSet.Tag != null)
                {
                    CConfigRuleSet myConfigRuleSet = (CConfigRuleSet)myfrmAddRuleSet.Tag;

                    // The node key is "RULESET" followed by the current rule set count, for
                    // example "RULESET3" when three rule sets exist.
                    TreeNode myNode = AddRuleSetToTreeView(myConfigRuleSet,
                        "RULESET" + myConfiguration.GetConfigsRuleSets().Count.ToString());
                    TVMain_NodeMouseClick(TVMain,
                        new TreeNodeMouseClickEventArgs(myNode, System.Windows.Forms.MouseButtons.Left, 1, 0, 0));

                    SetConfigHasChanged(true);
                }
            }
            catch (Exception ex)
            {
                CMisc.HandleException("tsmAddRuleSet_Click click frmMain", ex);
            }
        }

        /// <summary>
        /// Lets the user pick a .cfg or YAML file, imports its rule sets into the global
        /// configuration, and then rebuilds the tree and context menus.
        /// </summary>
        private void tsmImportRuleSet_Click(object sender, System.EventArgs e)
        {
            try
            {
                OpenFileDialog fd = new OpenFileDialog();
                fd.Filter = "Config Files (*.cfg;*.yaml;*.yml)|*.cfg;*.yaml;*.yml|" +
                            "Telvizo Config Files (*.cfg)|*.cfg|" +
                            "YAML Config Files (*.yaml;*.yml)|*.yaml;*.yml|" +
                            "All Files (*.*)|*.*";
                if (fd.ShowDialog(this) == DialogResult.OK)
                {
                    string filepath = fd.FileName;
                    if (filepath.Length > 0)
                    {
                        CWaitWindowHelper myWaitWindowHelper = null;

                        try
                        {
                            // The wait cursor and the wait window are shown before the import
                            // starts. Application.DoEvents lets the form repaint before the import
                            // blocks the UI thread.
                            this.Cursor = Cursors.WaitCursor;
                            myWaitWindowHelper = new CWaitWindowHelper();
                            myWaitWindowHelper.szDetail = CLanguage.GetStringFromRessource(
                                "szImportingConfiguration", "szImportingConfiguration", myResources);
                            myWaitWindowHelper.myParentForm = this;
                            myWaitWindowHelper.CheckTimer();
                            Application.DoEvents();

                            // The reader is chosen by
                            // CConfigReaderFactory.IsYamlConfigurationFile; every other file goes
                            // through the Telvizo .cfg importer.
                            ArrayList alImportedRuleSets = CConfigReaderFactory.IsYamlConfigurationFile(filepath) ?
                                Globals.ImportRuleSetsFromYamlConfig(filepath) :
                                Globals.ImportRuleSetsFromTelvizoConfig(filepath);

                            string szImportMessage = "";

                            if (alImportedRuleSets.Count > 0)
                            {
                                TreeNode myNode = null;

                                foreach (CConfigRuleSet ruleset in alImportedRuleSets)
                                {
                                    // A name that is already taken gets "_Imported_" plus eight
                                    // random characters appended, so an imported set does not
                                    // share a name with an existing one. For example, "Default"
                                    // becomes "Default_Imported_" followed by eight characters.
                                    if (Globals.myConfiguration.FindRuleSetByName(ruleset.GetRuleSetName()) != null)
                                        ruleset.SetRuleSetName(ruleset.GetRuleSetName() + "_Imported_" +
                                            CMisc.RandomString(8));

                                    Globals.myConfiguration.GetConfigsRuleSets().Add(ruleset);
                                    myNode = AddRuleSetToTreeView(ruleset,
                                        "RULESET" + myConfiguration.GetConfigsRuleSets().Count.ToString());
                                }

                                szImportMessage = CLanguage.GetAndReplaceStringFromRessource("szRuleSetsAdded",
                                    "Imported %1 RuleSets from configuration file '%2'.", myResources,
                                    alImportedRuleSets.Count.ToString(), filepath);

                                // Only the last imported rule set ends up selected, because myNode
                                // holds the node from the final loop pass.
                                TVMain_NodeMouseClick(TVMain,
                                    new TreeNodeMouseClickEventArgs(myNode, System.Windows.Forms.MouseButtons.Left, 1, 0, 0));
                                SetConfigHasChanged(true);
                            }
                            else
                                throw new Exception(CLanguage.GetStringFromRessource(
                                    "szImportCfgfailed", "szImportCfgfailed", myResources));

                            // The wait window is stopped before each message box, in this path and
                            // in the catch, so it does not stay open behind the dialog.
                            myWaitWindowHelper.AbortThread();

                            CMisc.MyMessageBox(this,
                                CLanguage.GetStringFromRessource("szImportConfigTitle", "szImportConfigTitle", myResources),
                                CLanguage.GetStringFromRessource("szImportConfigSuccess", "szImportConfigSuccess", myResources) +
                                "\r\n" + szImportMessage,
                                false, "", MessageBoxIcon.Asterisk, MessageBoxButtons.OK);
                        }
                        catch (Exception ex)
                        {
                            if (myWaitWindowHelper != null)
                                myWaitWindowHelper.AbortThread();

                            CMisc.MyMessageBox(this,
                                CLanguage.GetStringFromRessource("szImportConfigTitle", "szImportConfigTitle", myResources),
                                CLanguage.GetStringFromRessource("szImportConfigFailed", "szImportConfigFailed", myResources) +
                                filepath + "\r\n" + ex.ToString(),
                                false, "", MessageBoxIcon.Error, MessageBoxButtons.OK);
                        }
                        finally
                        {
                            // The tree and context menus are rebuilt from the configuration after
                            // both success and failure, so the view always matches the data that
                            // was actually imported.
                            InitTreeView();
                            InitContextMenus(myConfiguration);
                            this.Cursor = Cursors.Default;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CMisc.HandleException("tsmImportRuleSet_Click LeftClick frmMain", ex);
            }
        }

        private void tsmDeleteRuleSet_Click(object sender, System.EventArgs e)
        {
            try
            {
                ToolStripItem myMenuItem = (ToolStripItem)sender;

                // Deletion works on whatever node is selected. A null selection makes the call
                // throw, and the exception is reported through HandleException.
                DeleteRuleSet(TVMain.SelectedNode);
            }
            catch (Exception ex)
            {
                CMisc.HandleException("tsmDeleteRuleSet_Click click frmMain", ex);
            }
        }

        private void tsmRenameRuleSet_Click(object sender, System.EventArgs e)
        {
            try
            {
                ToolStripItem myMenuItem = (ToolStripItem)sender;

                // Puts the selected rule set node into label-edit mode; with no selection the
                // exception is reported.
                TVMain.SelectedNode.BeginEdit();
            }
            catch (Exception ex)
            {
                CMisc.HandleException("tsmRenameAction_Click click frmMain", ex);
            }
        }

        private void tsmAddRule_Click(object sender, System.EventArgs e)
        {
            try
            {
                TreeNode myCurrentNode = TVMain.SelectedNode;
                // The selected node must carry a CConfigRuleSet in its Tag; any other tag makes
                // this cast throw, and the catch reports it.
                CConfigRuleSet myConfigRuleSet = (CConfigRuleSet)myCurrentNode.Tag;
                frmAddRule myfrmAddRule = new frmAddRule();
                myfrmAddRule.myRuleSet = myConfigRuleSet;
                myfrmAddRule.ShowDialog(this);

                if (myfrmAddRule.Tag != null)
                {
                    CConfigRule myConfigRule = (CConfigRule)myfrmAddRule.Tag;
                    // The new rule is linked to its rule set before its tree node is created.
                    myConfigRule.SetConfigParent(myConfigRuleSet);

                    // The node key is the rule set node's Name plus "RULE" plus the rule count,
                    // for example "RULESET2RULE4".
                    TreeNode myNode = AddRuleToTreeView(myConfigRule,
                        myCurrentNode.Name + "RULE" + myConfigRuleSet.GetRuleCount().ToString(), myCurrentNode);
                    TVMain_NodeMouseClick(TVMain,
                        new TreeNodeMouseClickEventArgs(myNode, System.Windows.Forms.MouseButtons.Left, 1, 0, 0));

                    SetConfigHasChanged(true);
                }
            }
            catch (Exception ex)
            {
                CMisc.HandleException("tsmAddRuleSet_Click click frmMain", ex);
            }
        }

        private void copyRuleSetToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // Any non-null Tag is put on the clipboard. The clipboard is cleared first, and
            // copy=true asks Windows Forms to keep the data after the application exits.
            if (TVMain.SelectedNode.Tag != null)
            {
                // Erst mal alles loeschen
                System.Windows.Forms.Clipboard.Clear();

                // Objekt kopieren
                System.Windows.Forms.Clipboard.SetDataObject(new System.Windows.Forms.DataObject(TVMain.SelectedNode.Tag), true);
            }
        }

        private void pasteRuleSetToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Daten holen
                System.Windows.Forms.IDataObject data = System.Windows.Forms.Clipboard.GetDataObject();

                // The clipboard format is matched by the full type name, so pasting does nothing
                // unless a CConfigRuleSet was copied.
                if (data.GetDataPresent("telvizo.configuration.client.CConfigRuleSet"))
                {
                    // es sind ruleSets
                    CConfigRuleSet ruleset = (CConfigRuleSet)data.GetData("telvizo.configuration.client.CConfigRuleSet");

                    CopyRuleSetAndInsert(ruleset);
                }
            }
            catch (Exception ex)
            {
                CMisc.HandleException("pasteRuleSetToolStripMenuItem_Click click frmMain", ex);
            }
        }

        private void cloneRuleSetToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Cloning works on the selected rule set in place, with no clipboard involved.
                if (TVMain.SelectedNode.Tag != null)
                {
                    CConfigRuleSet ruleset = (CConfigRuleSet)TVMain.SelectedNode.Tag;

                    CopyRuleSetAndInsert(ruleset);
                }
            }
            catch (Exception ex)
            {
                CMisc.HandleException("cloneRuleSetToolStripMenuItem_Click click frmMain", ex);
            }
        }

        /// <summary>
        /// Shared by paste and clone. The rule set is cloned so the inserted copy is independent of
        /// the clipboard or source object. The copy is renamed, attached to the configuration,
        /// appended to its rule set list, added to the tree and selected.
        /// </summary>
        private void CopyRuleSetAndInsert(CConfigRuleSet rulesetToCopy)
        {
            rulesetToCopy = (CConfigRuleSet)rulesetToCopy.Clone();

            CConfiguration configObj = this.myConfiguration;
            // The name suffix is the current number of configured services; for example, "Default"
            // with five services becomes "Default 5".
            rulesetToCopy.SetRuleSetName(rulesetToCopy.GetRuleSetName() + " " +
                configObj.GetConfigsServices().Count.ToString());

            rulesetToCopy.SetConfigParent(configObj);
            configObj.GetConfigsRuleSets().Add(rulesetToCopy);

            // The count is read after the Add, so the key already includes the new set; with four
            // sets before the paste, the key is "RULESET5".
            TreeNode node = AddRuleSetToTreeView(rulesetToCopy,
                "RULESET" + configObj.GetConfigsRuleSets().Count.ToString());
            TVMain_NodeMouseClick(TVMain,
                new TreeNodeMouseClickEventArgs(node, System.Windows.Forms.MouseButtons.Left, 1, 0, 0));

            SetConfigHasChanged(true);
            // SetToolBarSaved(true) is called after SetConfigHasChanged to update the toolbar's
            // save state.
            SetToolBarSaved(true);
        }

        private void tsmDeleteRule_Click(object sender, System.EventArgs e)
        {
            try
            {
                ToolStripItem myMenuItem = (ToolStripItem)sender;

                // Deletes the selected rule node; a null selection is reported through
                // HandleException.
                DeleteRule(TVMain.SelectedNode);
            }
            catch (Exception ex)
            {
                CMisc.HandleException("tsmDeleteRule_Click click frmMain", ex);
            }
        }

        private void tsmRenameRule_Click(object sender, System.EventArgs e)
        {
            try
            {
                ToolStripItem myMenuItem = (ToolStripItem)sender;

                // Puts the selected rule node into label-edit mode; with no selection the
                // exception is reported.
                TVMain.SelectedNode.BeginEdit();
            }
            catch (Exception ex)
            {
                CMisc.HandleException("tsmRenameRule_Click click frmMain", ex);
            }
        }

        private void copyRuleToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // Same clipboard copy as for rule sets; the Tag object is stored whatever its type.
            if (TVMain.SelectedNode.Tag != null)
            {
                // Erst mal alles loeschen
                System.Windows.Forms.Clipboard.Clear();

                // Objekt kopieren
                System.Windows.Forms.Clipboard.SetDataObject(new System.Windows.Forms.DataObject(TVMain.SelectedNode.Tag), true);
            }
        }

        private void pasteRuleToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Daten holen
                System.Windows.Forms.IDataObject data = System.Windows.Forms.Clipboard.GetDataObject();

                if (data.GetDataPresent("telvizo.configuration.client.CConfigRule"))
                {
                    // Rule
                    CConfigRule rule = (CConfigRule)data.GetData("telvizo.configuration.client.CConfigRule");

                    // Paste puts the rule into the selected node, which must then be a rule set
                    // node; clone below uses the selected rule node's parent instead.
                    CopyRuleAndInsert(rule, TVMain.SelectedNode);
                }
            }
            catch (Exception ex)
            {
                CMisc.HandleException("pasteRuleToolStripMenuItem_Click click frmMain", ex);
            }
        }

        private void cloneRuleToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (TVMain.SelectedNode.Tag != null)
                {
                    CConfigRule rule = (CConfigRule)TVMain.SelectedNode.Tag;

                    // Parent is the rule set node that holds the selected rule.
                    CopyRuleAndInsert(rule, TVMain.SelectedNode.Parent);
                }
            }
            catch (Exception ex)
            {
                CMisc.HandleException("cloneRuleToolStripMenuItem_Click click frmMain", ex);
            }
        }

        private void ttmClearFilters_Click(object sender, System.EventArgs e)
        {
            try
            {
                ToolStripItem myMenuItem = (ToolStripItem)sender;

                // The selected node must hold a CConfigRule, or the cast throws and the exception
                // is reported.
                CConfigRule selectedRule = (CConfigRule)TVMain.SelectedNode.Tag;

                if (selectedRule.GetRootFilter() != null)
                {
                    // Only the root filter's children are removed; the root filter object stays.
                    // Rules without a root filter are left alone and not marked as changed.
                    selectedRule.GetRootFilter().GetChildFilterList().Clear();

                    // An open filter editor is reloaded only if it shows this same rule object, so
                    // its view matches the cleared list.
                    if (myCurrentMDIChild != null &&
                        myCurrentMDIChild.GetType().UnderlyingSystemType.ToString() ==
                        "telvizo.configuration.client.frmFilters")
                    {
                        frmFilters myfrmFilters = (frmFilters)myCurrentMDIChild;
                        CConfigRule openedConfigRule = myfrmFilters.GetConfigRule();

                        if (selectedRule == openedConfigRule)
                            myfrmFilters.InitFilters();
                    }

                    SetConfigHasChanged(true);
                }
            }
            catch (Exception ex)
            {
                CMisc.HandleException("ttmClearFilters_Click click frmMain", ex);
            }
        }

        /// <summary>
        /// Clones the rule, renames it with the service count as suffix, adds it to the rule set
        /// held by myParentNode, creates its tree node under that parent and selects it.
        /// myParentNode.Tag must be a CConfigRuleSet.
        /// </summary>
        private void CopyRuleAndInsert(CConfigRule ruleToCopy, TreeNode myParentNode)
        {
            ruleToCopy = (CConfigRule)ruleToCopy.Clone();
            CConfigRuleSet myParentRuleSet = (CConfigRuleSet)myParentNode.Tag;

            ruleToCopy.SetRuleName(ruleToCopy.GetRuleName() + " " +
                myConfiguration.GetConfigsServices().Count.ToString());
            ruleToCopy.SetConfigParent(this.myConfiguration);

            myParentRuleSet.AddRule(ruleToCopy);

            // The key is built from TVMain.SelectedNode.Name, so the result depends on which node
            // was selected when the command ran.
            TreeNode node = AddRuleToTreeView(ruleToCopy,
                TVMain.SelectedNode.Name + "RULE" + myParentRuleSet.GetRuleCount().ToString(), myParentNode);
            TVMain_NodeMouseClick(TVMain,
                new TreeNodeMouseClickEventArgs(node, System.Windows.Forms.MouseButtons.Left, 1, 0, 0));

            SetConfigHasChanged(true);
            SetToolBarSaved(true);
        }

        /// <summary>
        /// A null service means no service entry is the subject: add, import and insert are on and
        /// the per-service commands are off. Otherwise the reverse holds, and move and enable
        /// states follow the service's position and current flag.
        /// </summary>
        private void SetServiceMenuStates(CConfigEntry myService)
        {
            if (myService == null)
            {
                tsmAddService.Enabled = true;
                tsmImportService.Enabled = true;
                tsmDeleteService.Enabled = false;
                tsmRenameService.Enabled = false;
                resetServiceToDefaultToolStripMenuItem.Enabled = false;
                copyServiceToolStripMenuItem.Enabled = false;
                insertServiceToolStripMenuItem.Enabled = true;
                cloneServiceToolStripMenuItem.Enabled = false;
                enableServiceToolStripMenuItem.Enabled = false;
                disableServiceToolStripMenuItem.Enabled = false;
                tsmServiceMoveUp.Enabled = false;
                tsmServiceMoveDown.Enabled = false;
            }
            else
            {
                tsmAddService.Enabled = false;
                tsmImportService.Enabled = false;
                tsmDeleteService.Enabled = true;
                tsmRenameService.Enabled = true;
                resetServiceToDefaultToolStripMenuItem.Enabled = true;
                copyServiceToolStripMenuItem.Enabled = true;
                insertServiceToolStripMenuItem.Enabled = false;
                cloneServiceToolStripMenuItem.Enabled = true;

                // The service's parent must be a CConfiguration; its services list decides the
                // move directions.
                ArrayList myServicesList = ((CConfiguration)myService.GetConfigParent()).GetConfigsServices();

                if (myServicesList.Count > 1)
                {
                    // Move up needs an earlier item and move down a later one. With three
                    // services, index 0 gives up off and down on, and index 2 gives up on and down
                    // off.
                    int index = myServicesList.IndexOf(myService);

                    tsmServiceMoveUp.Enabled = index > 0 ? true : false;
                    tsmServiceMoveDown.Enabled = index < (myServicesList.Count - 1) ? true : false;
                }
                else
                {
                    tsmServiceMoveUp.Enabled = false;
                    tsmServiceMoveDown.Enabled = false;
                }

                // Exactly one of enable and disable is offered: the one that would change the
                // current bServiceEnabled value.
                if (myService.GetConfigurationValueBool("bServiceEnabled") == true)
                {
                    enableServiceToolStripMenuItem.Enabled = false;
                    disableServiceToolStripMenuItem.Enabled = true;
                }
                else
                {
                    enableServiceToolStripMenuItem.Enabled = true;
                    disableServiceToolStripMenuItem.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Same pattern as for services, except that the action's parent must be a CConfigRule and
        /// its actions list decides the move directions.
        /// </summary>
        private void SetActionMenuStates(CConfigEntry myAction)
        {
            if (myAction == null)
            {
                tsmAddAction.Enabled = true;
                tsmDeleteAction.Enabled = false;
                tsmRenameAction.Enabled = false;
                resetActionToDefaultToolStripMenuItem.Enabled = false;
                copyActionToolStripMenuItem.Enabled = false;
                pasteActionToolStripMenuItem.Enabled = true;
                cloneActionToolStripMenuItem.Enabled = false;
                enableActionToolStripMenuItem.Enabled = false;
                disableActionToolStripMenuItem.Enabled = false;
                tsmActionMoveUp.Enabled = false;
                tsmActionMoveDown.Enabled = false;
            }
            else
            {
                tsmAddAction.Enabled = false;
                tsmDeleteAction.Enabled = true;
                tsmRenameAction.Enabled = true;
                resetActionToDefaultToolStripMenuItem.Enabled = true;
                copyActionToolStripMenuItem.Enabled = true;
                pasteActionToolStripMenuItem.Enabled = false;
                cloneActionToolStripMenuItem.Enabled = true;

                // With one action or none the list has at most one item, so both move commands are
                // turned off below.
                ArrayList myActionsList = ((CConfigRule)myAction.GetConfigParent()).GetActions();

                if (myActionsList.Count > 1)
                {
                    int index = myActionsList.IndexOf(myAction);

                    tsmActionMoveUp.Enabled = index > 0 ? true : false;
                    tsmActionMoveDown.Enabled = index < (myActionsList.Count - 1) ? true : false;
                }
                else
                {
                    tsmActionMoveUp.Enabled = false;
                    tsmActionMoveDown.Enabled = false;
                }

                if (myAction.GetConfigurationValueBool("bActionEnabled") == true)
                {
                    enableActionToolStripMenuItem.Enabled = false;
                    disableActionToolStripMenuItem.Enabled = true;
                }
                else
                {
                    enableActionToolStripMenuItem.Enabled = true;
                    disableActionToolStripMenuItem.Enabled = false;
                }
            }
        }

        /// <summary>
        /// With no rule set, only adding, importing and pasting a rule set are offered. With a rule
        /// set, its own commands plus adding and pasting rules are offered.
        /// </summary>
        private void SetRuleSetMenuStates(CConfigRuleSet myRuleSet)
        {
            if (myRuleSet == null)
            {
                tsmAddRuleSet.Enabled = true;
                tsmImportRuleSet.Enabled = true;
                tsmDeleteRuleSet.Enabled = false;
                tsmRenameRuleSet.Enabled = false;
                tsmAddRule.Enabled = false;
                // This method and SetRuleMenuStates both set pasteRuleToolStripMenuItem, so
                // whichever of them runs last decides its state.
                pasteRuleToolStripMenuItem.Enabled = false;
                copyRuleSetToolStripMenuItem.Enabled = false;
                pasteRuleSetToolStripMenuItem.Enabled = true;
                cloneRuleSetToolStripMenuItem.Enabled = false;
            }
            else
            {
                tsmAddRuleSet.Enabled = false;
                tsmImportRuleSet.Enabled = false;
                tsmDeleteRuleSet.Enabled = true;
                tsmRenameRuleSet.Enabled = true;
                tsmAddRule.Enabled = true;
                pasteRuleToolStripMenuItem.Enabled = true;
                copyRuleSetToolStripMenuItem.Enabled = true;
                pasteRuleSetToolStripMenuItem.Enabled = false;
                cloneRuleSetToolStripMenuItem.Enabled = true;
            }
        }

        /// <summary>
        /// With no rule, only paste is on. With a rule, its commands are on and the move states
        /// follow its index in the parent rule set's rules, as in the service case.
        /// </summary>
        private void SetRuleMenuStates(CConfigRule myRule)
        {
            if (myRule == null)
            {
                tsmDeleteRule.Enabled = false;
                tsmRenameRule.Enabled = false;
                copyRuleToolStripMenuItem.Enabled = false;
                pasteRuleToolStripMenuItem.Enabled = true;
                cloneRuleToolStripMenuItem.Enabled = false;
                tsmRuleMoveUp.Enabled = false;
                tsmRuleMoveDown.Enabled = false;
            }
            else
            {
                tsmDeleteRule.Enabled = true;
                tsmRenameRule.Enabled = true;
                copyRuleToolStripMenuItem.Enabled = true;
                pasteRuleToolStripMenuItem.Enabled = false;
                cloneRuleToolStripMenuItem.Enabled = true;

                // The rule's parent must be a CConfigRuleSet, or this cast throws.
                ArrayList myRuleList = ((CConfigRuleSet)myRule.GetConfigParent()).GetRules();

                if (myRuleList.Count > 1)
                {
                    int index = myRuleList.IndexOf(myRule);

                    tsmRuleMoveUp.Enabled = index > 0 ? true : false;
                    tsmRuleMoveDown.Enabled = index < (myRuleList.Count - 1) ? true : false;
                }
                else
                {
                    tsmRuleMoveUp.Enabled = false;
                    tsmRuleMoveDown.Enabled = false;
                }
            }
        }

        #endregion

        private void DoFormInitStuff()
        {
            // The current thread is stored in myThread for use elsewhere.
            myThread = Thread.CurrentThread;

            // Items are added in a fixed order, so index 0 is the enabled text and index 1 the
            // disabled text in both combo boxes.
            tbCbEnabled.Items.Clear();
            tbCbEnabled.Items.Add(CLanguage.GetStringFromRessource(
                "szEnabled", "Enabled", myResources));
            tbCbEnabled.Items.Add(CLanguage.GetStringFromRessource(
                "szDisabled", "Disabled", myResources));

            tbCbTestMode.Items.Clear();
            tbCbTestMode.Items.Add(CLanguage.GetStringFromRessource(
                "szTestmodeEnabled", "Enabled (Testmode)", myResources));
            tbCbTestMode.Items.Add(CLanguage.GetStringFromRessource(
                "szTestmodeDisabled", "Disabled (Testmode)", myResources));

            // The configuration toolbar starts with no entry, that is, with null.
            HandleConfigToolbar(null);

            // Titel
            this.Name = Globals.szAppName;

            // Enable/Disable RegistryButton
            if (Globals.iAccessMode == TelvizoAccessMode.Administrator)
            {
                // Only the Administrator and Viever modes change the registry export and import
                // items; any other access mode keeps their designer settings.
                registryfile32BitWindowsToolStripMenuItem.Enabled = true;
                registryTextfile64BitWindowsToolStripMenuItem.Enabled = true;
                registryBinaryfileToolStripMenuItem.Enabled = true;
                ImportRegistryBinaryfileToolStripMenuItem.Enabled = true;
            }
            else if (Globals.iAccessMode == TelvizoAccessMode.Viever)
            {
                registryfile32BitWindowsToolStripMenuItem.Enabled = false;
                registryTextfile64BitWindowsToolStripMenuItem.Enabled = false;
                registryBinaryfileToolStripMenuItem.Enabled = false;
                ImportRegistryBinaryfileToolStripMenuItem.Enabled = false;
            }

            // Calculate Window-Pos
            this.Top = (Screen.PrimaryScreen.WorkingArea.Height - this.Height) / 2;
            // Centres the form on the primary screen's working area. For example, a working area
            // 1080 high and a form 600 high gives Top = (1080 - 600) / 2 = 240.
            this.Left = (Screen.PrimaryScreen.WorkingArea.Right - this.Width) / 2;

            // The save and reset buttons start with greyscale images.
            btnSave.Image = CMisc.MakeGrayscale(telvizo.configuration.client.Properties.Resources.SaveOn);
            btnResetChanges.Image = CMisc.MakeGrayscale(telvizo.configuration.client.Properties.Resources.recycle);

            // Click handlers are attached to the insert context menu first, and then
            // InitInsertMenu runs.
            InitCtxInsertMenuNode(ctxInsert.Items);
            InitInsertMenu();
        }

        /// <summary>
        /// Initializes an all Childs of a Context-Menu-Strip-TSitem
        /// </summary>
        private void InitCtxInsertMenuNode(ToolStripItemCollection myTsItemCol)
        {
            // Walks the menu recursively and attaches mnuInsertMenuItem_Click only to leaf items,
            // those without drop-down children. Items whose type is not exactly ToolStripMenuItem,
            // such as separators, are skipped. Each call adds the handler again, so it must run
            // only once per menu, or the leaves would fire twice.
            try
            {
                foreach (Object myToolStripItem in myTsItemCol)
                {
                    if (myToolStripItem.GetType() == typeof(ToolStripMenuItem))
                    {
                        ToolStripMenuItem myCurrMenuItem = (ToolStripMenuItem)myToolStripItem;

                        if (myCurrMenuItem.HasDropDownItems)
                        {
                            this.InitCtxInsertMenuNode(myCurrMenuItem.DropDownItems);
                        }
                        else
                            myCurrMenuItem.Click += new System.EventHandler(this.mnuInsertMenuItem_Click);
                    }
                }
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }
    }
}
