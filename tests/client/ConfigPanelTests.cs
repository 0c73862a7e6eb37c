// Tests of the settings panel (frmConfig) as the main window opens and saves it, of editing the
// tree (services, rule sets through frmAddRuleSet, rules, actions), of comments, of Tools > Options
// (frmClientOptions), and of the panel's rules: Fill/Pull per setting type, range and digit checks,
// unique values, and the add-rule-set refusals.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Xml;
using telvizo.configuration.client;
using Xunit;

namespace tests
{
    /// <summary>
    /// Shares the "client" collection, so these UI tests do not run in parallel with the others in
    /// it.
    /// </summary>
    [Collection("client")]
    public class ConfigPanelTests
    {
        /// <summary>
        /// Walks up the base types until one declares the method, so private handlers of base
        /// classes can be called. If none declares it, t reaches null and the lookup throws
        /// NullReferenceException.
        /// </summary>
        private static object Call(object o, string szMethod, params object[] aArgs)
        {
            Type t = o.GetType();
            while (t.GetMethod(szMethod, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly) == null) t = t.BaseType;
            // Passes on the handler's own exception in place of TargetInvocationException, so
            // Assert.Throws sees ReloadException or Exception directly.
            try { return t.GetMethod(szMethod, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly).Invoke(o, aArgs); }
            catch (TargetInvocationException ex) { throw ex.InnerException; }
        }

        /// <summary>
        /// Searches all nested controls and takes the first with that Name. First throws
        /// InvalidOperationException when nothing matches.
        /// </summary>
        private static T Find<T>(Control c, string szName) where T : Control { return (T)c.Controls.Find(szName, true).First(); }

        private static System.Collections.Generic.IEnumerable<ToolStripMenuItem> MenuItems(ToolStripItemCollection c)
        {
            // Depth-first over all submenus. OfType skips separators and other items that are not
            // menu items.
            foreach (ToolStripMenuItem i in c.OfType<ToolStripMenuItem>()) { yield return i; foreach (ToolStripMenuItem s in MenuItems(i.DropDownItems)) yield return s; }
        }

        // A left click on the name cell of a grid row, as the mouse makes it.
        private static void ClickCell(DataGridView dg, int iRow)
        {
            // The last column is the name cell. The point 4 pixels inside it lies within the cell,
            // in the grid's client coordinates.
            System.Drawing.Rectangle r = dg.GetCellDisplayRectangle(dg.Columns.Count - 1, iRow, false);
            MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, r.X + 4, r.Y + 4, 0);
            // Raises the protected handlers in the order a real click fires them.
            foreach (string szEvent in new[] { "OnMouseDown", "OnMouseUp", "OnMouseClick" })
                typeof(Control).GetMethod(szEvent, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dg, new object[] { e });
            // Lets queued messages run before the caller looks at the result.
            Application.DoEvents();
        }

        private static ToolStripButton Tool(frmMainTemplate m, string szName) { return ClientStart.Field<ToolStripButton>(m, szName); }

        private static TreeView Tree(frmMainTemplate m) { return ClientStart.Field<TreeView>(m, "TVMain"); }

        // Opens the panel of a tree item as a click on its node does.
        private static Form Select(frmMainTemplate m, object oTag)
        {
            // Goes through the tree's own handler, so the main window swaps panels as it does for
            // a user.
            Call(m, "TVMain_NodeMouseClick", Tree(m), new TreeNodeMouseClickEventArgs(NodeOf(m, oTag), MouseButtons.Left, 1, 0, 0));
            Application.DoEvents();
            // The main window keeps the panel it shows in myCurrentMDIChild.
            return m.myCurrentMDIChild;
        }

        /// <summary>
        /// Throws InvalidCastException if the item opens some other form, such as frmComment.
        /// </summary>
        private static frmConfig Open(frmMainTemplate m, CConfigEntry e) { return (frmConfig)Select(m, e); }

        // A context menu click as the tree's menus make it: the menu item carries the class in Tag.
        private static void ClickOn(frmMainTemplate m, TreeNode n, string szHandler, object oTag = null)
        {
            // The node is selected before the handler runs, as a right-click selects it before its
            // menu opens.
            Tree(m).SelectedNode = n;
            Call(m, szHandler, new ToolStripMenuItem { Tag = oTag }, EventArgs.Empty);
        }

        // Right-clicks the node as the mouse does and returns the named item of the menu shown.
        private static ToolStripItem MenuItemAt(frmMainTemplate m, TreeNode n, string szItem)
        {
            // A right-click lets the main window enable or disable the rule-set menu items for
            // that node before one is read.
            Call(m, "TVMain_NodeMouseClick", Tree(m), new TreeNodeMouseClickEventArgs(n, MouseButtons.Right, 1, 0, 0));
            ContextMenuStrip myMenu = ClientStart.Field<ContextMenuStrip>(m, "ctxMenuRuleSets");
            // Closed at once so no menu stays open. Items[szItem] is null when no item has that
            // name.
            myMenu.Close();
            return myMenu.Items[szItem];
        }

        private static TreeNode NodeOf(frmMainTemplate m, object oTag)
        {
            // Matches Tag by reference, so only the very object in the model is found.
            return Flatten(Tree(m).Nodes).First(n => n.Tag == oTag);
        }

        private static System.Collections.Generic.IEnumerable<TreeNode> Flatten(TreeNodeCollection c)
        {
            foreach (TreeNode n in c) { yield return n; foreach (TreeNode s in Flatten(n.Nodes)) yield return s; }
        }

        /// <summary>
        /// Adds through the tree menu and returns the last service, where the new one is expected
        /// to be appended.
        /// </summary>
        private static CConfigEntry AddService(frmMainTemplate m, string szClass)
        {
            // The menu item's Tag holds the class definition keyed "Service." plus the class name.
            ClickOn(m, Tree(m).Nodes["KEY_SERVICES"], "tsmAddService_Click", Globals.myConfiguration.GetConfigDefs()["Service." + szClass]);
            return (CConfigEntry)Globals.myConfiguration.GetConfigsServices()[Globals.myConfiguration.GetConfigsServices().Count - 1];
        }

        [Fact]
        public void GeneralPanelShowsTheStoredValuesSavesEditsAndResets()
        {
            using (ClientStart myStart = new ClientStart())
            using (new DialogAnswerer("btnYes|btnOK"))
            {
                frmMainTemplate myMain = myStart.Start();
                CConfigEntry myDebug = Globals.myConfiguration.FindConfigGeneral("General.Debug");
                // Opening a general entry gives its settings panel, whose controls are named after
                // the settings.
                frmConfig myPanel = Open(myMain, myDebug);

                TextBox txtFile = Find<TextBox>(myPanel, "szDebugFileName");
                Assert.Equal("debug.log", txtFile.Text);
                // Radio buttons are named setting + "." + index. A stored 0 checks the first one.
                Assert.True(Find<RadioButton>(myPanel, "nCircularLogging.0").Checked);
                // Filling the panel counts as no edit, so Save stays off.
                Assert.False(Tool(myMain, "tbConfigSave").Enabled);

                txtFile.Text = "other.log";
                // A typed change turns Save on.
                Assert.True(Tool(myMain, "tbConfigSave").Enabled);
                Find<RadioButton>(myPanel, "nCircularLogging.1").Checked = true;
                Find<CheckBox>(myPanel, "nEnableDebugOutput").Checked = true;
                Tool(myMain, "tbConfigSave").PerformClick();
                Assert.Equal("other.log", myDebug.GetConfigurationValueString("szDebugFileName"));
                Assert.Equal(1, myDebug.GetConfigurationValueInt("nCircularLogging"));
                Assert.True(myDebug.GetConfigurationValueBool("nEnableDebugOutput"));
                // After a save, Save is off again until the next edit.
                Assert.False(Tool(myMain, "tbConfigSave").Enabled);

                txtFile.Text = "unsaved.log";
                Tool(myMain, "tbConfigReset").PerformClick();
                // Reset brings back the last saved value, not the default.
                Assert.Equal("other.log", txtFile.Text);
            }
        }

        [Fact]
        public void ServicePanelRefusesOutOfRangeRestoresDefaultsAndTiesSettingsToTheirCheckbox()
        {
            using (ClientStart myStart = new ClientStart())
            using (DialogAnswerer myAnswer = new DialogAnswerer("btnYes|btnOK"))
            {
                frmMainTemplate myMain = myStart.Start();
                CConfigEntry mySyslog = AddService(myMain, "SyslogListener");
                frmConfig myPanel = (frmConfig)myMain.myCurrentMDIChild;
                // Adding a service opens its panel on the new entry.
                Assert.Same(mySyslog, myPanel.GetConfigEntry());

                // nUseSSL holds the TLS settings in its group: they follow the box.
                Assert.False(Find<TextBox>(myPanel, "szTLSCAFile").Enabled);
                Find<CheckBox>(myPanel, "nUseSSL").CheckState = CheckState.Checked;
                Assert.True(Find<TextBox>(myPanel, "szTLSCAFile").Enabled);

                TextBox txtPort = Find<TextBox>(myPanel, "nListenPort");
                Assert.Equal("514", txtPort.Text);
                // 70000 is above the largest port, so the save must be refused.
                txtPort.Text = "70000";
                Tool(myMain, "tbConfigSave").PerformClick();
                Assert.Single(myAnswer.Seen);
                // One message names the bound 65536. The stored port stays 514 and Save stays on,
                // because the edit is still unsaved.
                Assert.Contains("65536", myAnswer.Seen[0]);
                Assert.Equal(514, mySyslog.GetConfigurationValueInt("nListenPort"));
                Assert.True(Tool(myMain, "tbConfigSave").Enabled);

                // The tree menu (as the toolbar) edits the enabled flag, and a panel Save keeps it.
                ClickOn(myMain, NodeOf(myMain, mySyslog), "disableServiceToolStripMenuItem_Click");
                // A panel save after the menu's disable must not overwrite bServiceEnabled.
                // nUseSSL keeps the box checked earlier.
                txtPort.Text = "1514";
                Tool(myMain, "tbConfigSave").PerformClick();
                Assert.Equal(1514, mySyslog.GetConfigurationValueInt("nListenPort"));
                Assert.True(mySyslog.GetConfigurationValueBool("nUseSSL"));
                Assert.False(mySyslog.GetConfigurationValueBool("bServiceEnabled"));

                // Reset refills the TLS tab's grid, which then has a current cell: that is no edit.
                DialogAnswerer.AllControls(myPanel).OfType<TabControl>().First().SelectedIndex = 1;
                Application.DoEvents();
                txtPort.Text = "1515";
                Tool(myMain, "tbConfigReset").PerformClick();
                Assert.Equal("1514", txtPort.Text);
                // After Reset the panel holds only saved values, so Save must be off.
                Assert.False(Tool(myMain, "tbConfigSave").Enabled);

                Tool(myMain, "tbConfigDefault").PerformClick();
                // Default may put a new entry in the list, so the entry is read again from index
                // 0. It must carry the default port and the old GUID.
                CConfigEntry myReset = (CConfigEntry)Globals.myConfiguration.GetConfigsServices()[0];
                Assert.Equal(514, myReset.GetConfigurationValueInt("nListenPort"));
                Assert.Equal(mySyslog.GetConfigurationValueString("szMyGuid"), myReset.GetConfigurationValueString("szMyGuid"));
            }
        }

        [Fact]
        public void EventLogPanelKeepsEachChannelsValuesAndReloadsOrResetsTheLastRecord()
        {
            using (ClientStart myStart = new ClientStart())
            using (new DialogAnswerer("btnYes|btnOK"))
            {
                frmMainTemplate myMain = myStart.Start();
                CConfigEntry myEvt = AddService(myMain, "EventMonitorV1");
                // Channels are sub-entries stored under "eventchannels:" + name, built from the
                // multi setting's own settings.
                CConfigSettingMulti myMulti = (CConfigSettingMulti)myEvt.GetConfigClass().GetConfigSettingByID("eventchannels");
                foreach (string szChannel in new[] { "Application", "System" })
                {
                    CConfigEntry myChannel = new CConfigEntry(myEvt.GetConfigClass(), myMulti.GetConfigSettings());
                    myChannel.SetDisplayName(szChannel);
                    myEvt.SetConfigurationValue("eventchannels:" + szChannel, myChannel, true);
                }
                Open(myMain, Globals.myConfiguration.FindConfigGeneral("General.Debug"));
                frmConfig myPanel = Open(myMain, myEvt);
                DataGridView dgChannels = Find<DataGridView>(myPanel, "eventchannels");
                // The grid has one row per sub-entry.
                Assert.Equal(2, dgChannels.Rows.Count);

                // The row is found by its name cell, since the row order is not assumed.
                int iSystem = dgChannels.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells["txteventchannels"].Value == "System").Index;
                ClickCell(dgChannels, iSystem);
                // Sub-entry fields are named setting + "-" + field.
                TextBox txtLast = Find<TextBox>(myPanel, "eventchannels-nLastRecord");
                txtLast.Text = "42";
                Find<CheckBox>(myPanel, "eventchannels-nTryConvSIDtoObj").CheckState = CheckState.Checked;
                // Switching rows stores the edits into the System entry and shows the other
                // channel's values, so nLastRecord shows 0 there.
                ClickCell(dgChannels, 1 - iSystem);
                Assert.Equal("0", txtLast.Text);
                ClickCell(dgChannels, iSystem);
                // Back on System, the stored 42 is shown again.
                Assert.Equal("42", txtLast.Text);
                CConfigEntry mySystem = (CConfigEntry)myEvt.GetConfigurationValues()["eventchannels:System"];
                Assert.Equal(42, mySystem.GetConfigurationValueInt("nLastRecord"));
                Assert.True(mySystem.GetConfigurationValueBool("nTryConvSIDtoObj"));

                // Reset sets the field to 0, and Reload fills it again from the stored value.
                Find<Button>(myPanel, "btnResetnLastRecord").PerformClick();
                Assert.Equal("0", txtLast.Text);
                Find<Button>(myPanel, "btnReloadnLastRecord").PerformClick();
                Assert.Equal("42", txtLast.Text);
            }
        }

        [Fact]
        public void LicencePanelVerifiesTheTypedKeyWithoutStoringItAndCopiesItsText()
        {
            using (ClientStart myStart = new ClientStart())
            using (DialogAnswerer myAnswer = new DialogAnswerer("btnYes|btnOK"))
            {
                frmMainTemplate myMain = myStart.Start();
                frmConfig myPanel = Open(myMain, Globals.myConfiguration.FindConfigGeneral("General.License"));
                // A key typed into the panel is verified. The asserts below check that it is not
                // stored as the license.
                Find<TextBox>(myPanel, "szLicensee").Text = "Tester";
                Find<TextBox>(myPanel, "nLicenseKey1").Text = "1573";

                Find<Button>(myPanel, "szButtonVerifyLicense").PerformClick();
                // The message shown contains the license helper's status text.
                Assert.Contains(myAnswer.Seen, s => s.Contains(Globals.myLicenseHelper.GetLicenseStatusAsString()));
                Assert.Equal("", CLicense.LicenseName ?? "");
                Assert.False(CLicense.bLicensed);

                Find<Button>(myPanel, "szButtonCopyLicenseClipboard").PerformClick();
                // The copied text holds both the licensee and the key as typed.
                Assert.Contains("Tester", Clipboard.GetText());
                Assert.Contains("1573", Clipboard.GetText());
            }
        }

        [Fact]
        public void TreeEditsServicesRuleSetsRulesAndActions()
        {
            using (ClientStart myStart = new ClientStart())
            using (DialogAnswerer myAnswer = new DialogAnswerer("btnYes|btnOK"))
            {
                frmMainTemplate myMain = myStart.Start();
                CConfiguration myConfig = Globals.myConfiguration;
                TreeNode tnServices = Tree(myMain).Nodes["KEY_SERVICES"];
                CConfigEntry myFirst = AddService(myMain, "SyslogListener");
                // A clone must get a new szMyGuid.
                ClickOn(myMain, NodeOf(myMain, myFirst), "cloneServiceToolStripMenuItem_Click");
                CConfigEntry myClone = (CConfigEntry)myConfig.GetConfigsServices()[1];
                Assert.NotEqual(myFirst.GetConfigurationValueString("szMyGuid"), myClone.GetConfigurationValueString("szMyGuid"));

                ClickOn(myMain, NodeOf(myMain, myClone), "disableServiceToolStripMenuItem_Click");
                Assert.False(myClone.GetConfigurationValueBool("bServiceEnabled"));
                ClickOn(myMain, NodeOf(myMain, myClone), "enableServiceToolStripMenuItem_Click");
                Assert.True(myClone.GetConfigurationValueBool("bServiceEnabled"));
                // Moving up changes both the list and the tree, so index 0 of each holds the
                // clone.
                ClickOn(myMain, NodeOf(myMain, myClone), "btnUp_Click");
                Assert.Same(myClone, myConfig.GetConfigsServices()[0]);
                Assert.Same(myClone, tnServices.Nodes[0].Tag);
                // The label-edit handler writes the new text as the display name.
                Call(myMain, "TVMain_AfterLabelEdit", Tree(myMain), new NodeLabelEditEventArgs(NodeOf(myMain, myClone), "Renamed"));
                Assert.Equal("Renamed", myClone.GetDisplayName());

                // Dragging the first service onto the second moves it behind.
                TreeNode tnDrag = NodeOf(myMain, myClone), tnDrop = NodeOf(myMain, myFirst);
                // DragEventArgs carries screen coordinates, so the point inside the drop node is
                // converted.
                System.Drawing.Point pt = Tree(myMain).PointToScreen(new System.Drawing.Point(tnDrop.Bounds.X + 2, tnDrop.Bounds.Y + 2));
                Call(myMain, "TVMain_DragDrop", Tree(myMain), new DragEventArgs(new DataObject(tnDrag), 0, pt.X, pt.Y, DragDropEffects.Move | DragDropEffects.Copy, DragDropEffects.Move));
                // After the drop, the tree's order matches the list's. The count stays 2, so the
                // service was moved and not copied.
                Assert.Equal(myConfig.GetConfigsServices().Cast<object>(), NodeOf(myMain, myFirst).Parent.Nodes.Cast<TreeNode>().Select(n => n.Tag));
                Assert.Equal(2, myConfig.GetConfigsServices().Count);

                ClickOn(myMain, NodeOf(myMain, myClone), "tsmDeleteService_Click");
                Assert.DoesNotContain(myClone, myConfig.GetConfigsServices().Cast<object>());

                // A rule set with one rule per action, then its rule and action edits.
                frmAddRuleSet myAdd = new frmAddRuleSet();
                myAdd.Show();
                Find<TextBox>(myAdd, "txtRuleSet").Text = "Forward";
                Find<RadioButton>(myAdd, "rdRulePerAction").Checked = true;
                foreach (string szAction in new[] { "Action.WriteFile", "Action.Discard" })
                    Find<CheckBox>(myAdd, szAction).Checked = true;
                Find<Button>(myAdd, "cmdOK").PerformClick();
                CConfigRuleSet myRuleSet = myConfig.FindRuleSetByName("Forward");
                int nRuleSets = myConfig.GetConfigsRuleSets().Count;
                // The dialog hands the new rule set back through Tag.
                Assert.Same(myRuleSet, myAdd.Tag);
                Assert.Equal(2, myRuleSet.GetRuleCount());
                // Rebuilds the tree, so the new rule set and its rules have nodes for NodeOf.
                Call(myMain, "InitTreeView");

                ClickOn(myMain, NodeOf(myMain, myRuleSet), "cloneRuleSetToolStripMenuItem_Click");
                // The clone is appended after all the existing rule sets.
                CConfigRuleSet myCopy = (CConfigRuleSet)myConfig.GetConfigsRuleSets()[nRuleSets];
                Assert.Equal(2, myCopy.GetRuleCount());
                Call(myMain, "TVMain_AfterLabelEdit", Tree(myMain), new NodeLabelEditEventArgs(NodeOf(myMain, myCopy), "Archive"));
                Assert.Equal("Archive", myCopy.GetRuleSetName());
                ClickOn(myMain, NodeOf(myMain, myCopy), "tsmDeleteRuleSet_Click");
                Assert.Equal(nRuleSets, myConfig.GetConfigsRuleSets().Count);

                CConfigRule myRule = (CConfigRule)myRuleSet.GetRules()[1];
                // The second rule moves to the front.
                ClickOn(myMain, NodeOf(myMain, myRule), "btnUp_Click");
                Assert.Same(myRule, myRuleSet.GetRules()[0]);
                ClickOn(myMain, NodeOf(myMain, myRule), "cloneRuleToolStripMenuItem_Click");
                // Cloning adds a third rule.
                Assert.Equal(3, myRuleSet.GetRuleCount());

                CConfigEntry myAction = (CConfigEntry)myRule.GetActions()[0];
                // The parent of an action's node is the node that holds the rule's actions. Add
                // action is clicked on it.
                TreeNode tnActions = NodeOf(myMain, myAction).Parent;
                ClickOn(myMain, tnActions, "tsmAddAction_Click", myConfig.GetConfigDefs()["Action.WriteFile"]);
                Assert.Equal(2, myRule.GetActionsCount());
                ClickOn(myMain, NodeOf(myMain, myAction), "cloneActionToolStripMenuItem_Click");
                Assert.Equal(3, myRule.GetActionsCount());
                ClickOn(myMain, NodeOf(myMain, myAction), "disableActionToolStripMenuItem_Click");
                Assert.False(myAction.GetConfigurationValueBool("bActionEnabled"));
                ClickOn(myMain, NodeOf(myMain, myAction), "btnDown_Click");
                // Down moves the action from index 0 to index 1.
                Assert.Same(myAction, myRule.GetActions()[1]);
                ClickOn(myMain, NodeOf(myMain, myAction), "tsmDeleteAction_Click");
                Assert.Equal(2, myRule.GetActionsCount());
            }
        }

        // A rule set "Forward" with two rules, the first with an action and a filter, in the tree.
        private static CConfigRuleSet AddRuleSet(frmMainTemplate m)
        {
            CConfigRuleSet myRuleSet = new CConfigRuleSet("Forward");
            myRuleSet.SetConfigParent(Globals.myConfiguration);
            CConfigRule myRule = myRuleSet.CreateAndAddRule("First");
            myRuleSet.CreateAndAddRule("Second");
            CConfigClass myClass = (CConfigClass)Globals.myConfiguration.GetConfigDefs()["Action.WriteFile"];
            CConfigEntry myAction = new CConfigEntry(myClass, myClass.GetConfigSettings());
            myAction.SetConfigParent(myRule);
            myRule.AddAction(myAction);
            // Gives ClearFilters something to remove.
            myRule.GetRootFilter().AddChildFilter(new CConfigFilter());
            Globals.myConfiguration.GetConfigsRuleSets().Add(myRuleSet);
            Call(m, "InitTreeView");
            return myRuleSet;
        }

        [Fact]
        public void CopyThenPasteAddsAServiceRuleSetRuleAndAction()
        {
            using (ClientStart myStart = new ClientStart())
            using (new DialogAnswerer("btnNo|btnOK"))
            {
                frmMainTemplate myMain = myStart.Start();
                CConfiguration myConfig = Globals.myConfiguration;
                CConfigEntry myService = AddService(myMain, "SyslogListener");
                CConfigRuleSet myRuleSet = AddRuleSet(myMain);
                CConfigRule myRule = (CConfigRule)myRuleSet.GetRules()[0];
                TreeNode tnActions = NodeOf(myMain, myRule.GetActions()[0]).Parent;

                ClickOn(myMain, NodeOf(myMain, myService), "copyServiceToolStripMenuItem_Click");
                ClickOn(myMain, Tree(myMain).Nodes["KEY_SERVICES"], "insertServiceToolStripMenuItem_Click");
                // The clipboard holds a service, so pasting a rule must add nothing.
                MenuItemAt(myMain, NodeOf(myMain, myRuleSet), "pasteRuleToolStripMenuItem").PerformClick();   // a service: nothing
                ClickOn(myMain, tnActions.Nodes[0], "copyActionToolStripMenuItem_Click");
                ClickOn(myMain, tnActions, "pasteActionToolStripMenuItem_Click");
                ClickOn(myMain, NodeOf(myMain, myRule), "copyRuleToolStripMenuItem_Click");
                // Paste rule stands in the menu of a rule set node, and is off on the RuleSets node.
                Assert.False(MenuItemAt(myMain, Tree(myMain).Nodes["KEY_RULESETS"], "pasteRuleToolStripMenuItem").Enabled);
                MenuItemAt(myMain, NodeOf(myMain, myRuleSet), "pasteRuleToolStripMenuItem").PerformClick();
                ClickOn(myMain, NodeOf(myMain, myRuleSet), "copyRuleSetToolStripMenuItem_Click");
                ClickOn(myMain, NodeOf(myMain, myRuleSet), "pasteRuleSetToolStripMenuItem_Click");

                // Two of each where one was copied and pasted. Three rules means exactly one paste
                // went through. Two rule sets are the one from AddRuleSet and its paste.
                Assert.Equal(2, myConfig.GetConfigsServices().Count);
                Assert.Equal(2, myRule.GetActionsCount());
                Assert.Equal(3, myRuleSet.GetRuleCount());
                Assert.Equal(2, myConfig.GetConfigsRuleSets().Count);
            }
        }

        [Fact]
        public void ClonesAndClearFiltersMarkTheConfigurationChanged()
        {
            using (ClientStart myStart = new ClientStart())
            using (new DialogAnswerer("btnNo|btnOK"))
            {
                frmMainTemplate myMain = myStart.Start();
                CConfigRuleSet myRuleSet = AddRuleSet(myMain);
                CConfigRule myRule = (CConfigRule)myRuleSet.GetRules()[0];
                foreach (object[] aClick in new[] { new object[] { myRuleSet, "cloneRuleSetToolStripMenuItem_Click" },
                    new object[] { myRule, "cloneRuleToolStripMenuItem_Click" }, new object[] { myRule.GetActions()[0], "cloneActionToolStripMenuItem_Click" },
                    new object[] { myRule, "ttmClearFilters_Click" } })
                {
                    // The flag is cleared before each click, so every handler must set it itself.
                    // The handler name is the assert's failure message.
                    myMain.SetConfigHasChanged(false);
                    ClickOn(myMain, NodeOf(myMain, aClick[0]), (string)aClick[1]);
                    Assert.True(Globals.myConfiguration.GetConfigHasChanged(), (string)aClick[1]);
                }
                // ClearFilters removed the filter that AddRuleSet added.
                Assert.Empty(myRule.GetRootFilter().GetChildFilterList());
            }
        }

        [Fact]
        public void RuleDroppedOnAnotherRuleSetStandsWhereTheRuleSetStoresIt()
        {
            using (ClientStart myStart = new ClientStart())
            using (new DialogAnswerer("btnNo|btnOK"))
            {
                frmMainTemplate myMain = myStart.Start();
                CConfigRuleSet myTarget = AddRuleSet(myMain);
                CConfigRuleSet mySource = new CConfigRuleSet("Source");
                mySource.SetConfigParent(Globals.myConfiguration);
                CConfigRule myMoved = mySource.CreateAndAddRule("Moved");
                Globals.myConfiguration.GetConfigsRuleSets().Add(mySource);
                Call(myMain, "InitTreeView");

                TreeNode tnDrop = NodeOf(myMain, myTarget);
                System.Drawing.Point pt = Tree(myMain).PointToScreen(new System.Drawing.Point(tnDrop.Bounds.X + 2, tnDrop.Bounds.Y + 2));
                // The rule comes from another rule set and is dropped on the target's node.
                Call(myMain, "TVMain_DragDrop", Tree(myMain), new DragEventArgs(new DataObject(NodeOf(myMain, myMoved)), 0, pt.X, pt.Y, DragDropEffects.Move | DragDropEffects.Copy, DragDropEffects.Move));

                // It is appended after the target's two rules, at index 2, and the tree's children
                // follow the stored order.
                Assert.Same(myMoved, myTarget.GetRules()[2]);
                Assert.Equal(myTarget.GetRules().Cast<object>(), NodeOf(myMain, myTarget).Nodes.Cast<TreeNode>().Select(n => n.Tag));
            }
        }

        [Fact]
        public void CommentsOfServicesRuleSetsAndRulesAreSavedFromTheCommentPanel()
        {
            using (ClientStart myStart = new ClientStart())
            using (new DialogAnswerer("btnYes|btnOK"))
            {
                frmMainTemplate myMain = myStart.Start();
                CConfigEntry myService = AddService(myMain, "SyslogListener");
                CConfigRuleSet myRuleSet = new CConfigRuleSet("Commented");
                myRuleSet.SetConfigParent(Globals.myConfiguration);
                CConfigRule myRule = myRuleSet.CreateAndAddRule("Rule");
                Globals.myConfiguration.GetConfigsRuleSets().Add(myRuleSet);

                // The rule set was added to the model after start, so the tree is rebuilt.
                Call(myMain, "InitTreeView");
                foreach (object oItem in new object[] { myService, myRuleSet, myRule })
                {
                    Select(myMain, oItem);
                    Tool(myMain, "tbComments").PerformClick();
                    frmComment myComment = (frmComment)myMain.myCurrentMDIChild;
                    // The text names the item's type, so each saved comment shows where it came
                    // from.
                    Find<RichTextBox>(myComment, "txtComments").Text = "note " + oItem.GetType().Name;
                    Tool(myMain, "tbConfigSave").PerformClick();
                }
                // A service keeps its comment in the szComments setting, while rule sets and rules
                // have their own comment fields.
                Assert.Equal("note CConfigEntry", myService.GetConfigurationValueString("szComments"));
                Assert.Equal("note CConfigRuleSet", myRuleSet.GetComments());
                Assert.Equal("note CConfigRule", myRule.GetComments());
            }
        }

        [Fact]
        public void OptionsWithANewConfigFileSaveThereAndAskForAReload()
        {
            // A unique file name, so no earlier run's file interferes.
            string szFile = Path.Combine(Path.GetTempPath(), "h4options" + Guid.NewGuid().ToString("N") + ".yaml");
            using (ClientStart myStart = new ClientStart())
            using (DialogAnswerer myAnswer = new DialogAnswerer("btnYes|btnOK"))
            {
                try
                {
                    frmMainTemplate myMain = myStart.Start();
                    using (Microsoft.Win32.RegistryKey myBase = myStart.BaseKey())
                        Globals.szRegServicesKey = myBase.Name.Substring(myBase.Name.IndexOf('\\') + 1) + "\\Services";
                    CConfigRuleSet myRuleSet = new CConfigRuleSet("Relocated");
                    myRuleSet.SetConfigParent(Globals.myConfiguration);
                    Globals.myConfiguration.GetConfigsRuleSets().Add(myRuleSet);
                    telvizo.configuration.client.Properties.Settings.Default.nShowAlwaysReloadApplication = 1;

                    frmClientOptions myOptions = new frmClientOptions();
                    myOptions.Show();
                    Find<RadioButton>(myOptions, "rbFile").Checked = true;
                    Find<TextBox>(myOptions, "txtFileConfig").Text = szFile;
                    Find<TextBox>(myOptions, "txtDataDirectory").Text = Path.GetTempPath();
                    Find<CheckBox>(myOptions, "chkAutoSortDataGrids").Checked = true;
                    // Choosing a file and clicking OK must end in ReloadException, which Call
                    // passes on unwrapped.
                    Assert.Throws<ReloadException>(() => Call(myOptions, "cmdOK_Click", null, EventArgs.Empty));

                    Assert.Equal(1, Globals.iAccessMode);
                    Assert.True(telvizo.configuration.client.Properties.Settings.Default.bAutoSortDataGrids);
                    // The configuration is saved into the new file, including the rule set added
                    // above.
                    Assert.Contains("Relocated", File.ReadAllText(szFile));
                    // The chosen path is stored as szFileConfig under the services key.
                    using (Microsoft.Win32.RegistryKey myKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(Globals.szRegServicesKey))
                        Assert.Equal(szFile, myKey.GetValue("szFileConfig"));
                }
                finally
                {
                    File.Delete(szFile);
                }
            }
        }

        // A class of every setting type, built by CConfigClass from a definition and a layout that
        // the test supplies instead of an embedded resource.
        private const string SZ_TESTDEF = @"<configdefinition><name>PanelTest</name><configsettings>
            <configsetting type='string' default='a'>szName</configsetting>
            <configsetting type='string' default='x' displayvalues='szX;szY' datavalues='x;y'>szMode</configsetting>
            <configsetting type='int' default='5' min='1' max='10'>nCount</configsetting>
            <configsetting type='int' default='1' displayvalues='szOne;szTwo' datavalues='1;2'>nChoice</configsetting>
            <configsetting type='int' default='0' displayvalues='szOff;szOn' datavalues='0;1'>nRadio</configsetting>
            <configsetting type='int' default='0'>nBits</configsetting>
            <configsetting type='int64' default='7' min='-5' max='9000000000'>nBig</configsetting>
            <configsetting type='bool' default='false'>bFlag</configsetting>
            <configsetting type='port' default='514'>nPort</configsetting>
            <configsetting type='multi' name='items'><configsetting type='bool' default='true'>nEnabled</configsetting><configsetting type='int' default='0'>nLevel</configsetting></configsetting>
            <configsetting type='enum' name='kinds'><configsetting type='string' default=''>szKind</configsetting></configsetting>
            <configsetting type='group' name='rows' counter='nRowCount'><configsetting type='string' default=''>szCell_</configsetting><configsetting type='bool' default='false'>bCell_</configsetting></configsetting>
            </configsettings></configdefinition>";
        /// <summary>
        /// The layout names one field per setting. szName carries uniquesetting and an insert
        /// button, and the sub-fields of the multi, enum and group settings are nested inside them.
        /// </summary>
        private const string SZ_TESTLAYOUT = @"<configlayout><configlayouts>
            <field type='FieldText' configsetting='szName' uniquesetting='true' hasPropertyInsert='true'/><field type='FieldList' configsetting='szMode'/>
            <field type='FieldNumber' configsetting='nCount'/><field type='FieldList' configsetting='nChoice'/>
            <field type='FieldRadio' configsetting='nRadio'/><field type='FieldBoolBit' configsetting='nBits' bits='2'/><field type='LineBreak'/>
            <field type='FieldNumber' configsetting='nBig'/><field type='FieldBool' configsetting='bFlag'/><field type='FieldNumber' configsetting='nPort'/>
            <field type='FieldEventLogV2' configsetting='items'><field type='FieldNumber' configsetting='nLevel'/></field>
            <field type='FieldEventLogV1Files' configsetting='kinds'><field type='FieldText' configsetting='szKind'/></field>
            <field type='FieldDatabaseFields' configsetting='rows'><field type='FieldText' configsetting='szCell_'/><field type='FieldBool' configsetting='bCell_'/></field>
            </configlayouts></configlayout>";

        private static CConfigClass TestClass()
        {
            // The constructor is skipped. The private fields it would fill are set by name, so
            // each name must match a field of CConfigClass, or GetField returns null and SetValue
            // throws.
            CConfigClass myClass = (CConfigClass)FormatterServices.GetUninitializedObject(typeof(CConfigClass));
            foreach (var kv in new (string, object)[] { ("m_htConfigSettings", new Hashtable()), ("m_htConfigureFor", new Hashtable()),
                ("m_szConfigID", "Service.PanelTest"), ("m_szGroup", ""), ("m_ConfigType", ConfigType.Service), ("szXmlConfiglayout", SZ_TESTLAYOUT) })
                typeof(CConfigClass).GetField(kv.Item1, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(myClass, kv.Item2);
            XmlDocument myDef = new XmlDocument();
            myDef.LoadXml(SZ_TESTDEF);
            // Builds the settings from the definition above, as CConfigClass does for its own
            // definitions.
            Call(myClass, "InitConfigDefFromXML", myDef.DocumentElement);
            return myClass;
        }

        private static CConfigEntry TestEntry(CConfigClass myClass)
        {
            // Its settings come from the class, since none are passed here.
            CConfigEntry myEntry = new CConfigEntry(myClass, null);
            myEntry.SetConfigParent(Globals.myConfiguration);
            // Each string is key:name. The part before the colon selects the setting whose
            // settings the sub-entry takes, and the whole string becomes the stored key.
            foreach (string szSub in new[] { "items:one", "kinds:first" })
            {
                CConfigSetting mySub = myClass.GetConfigSettingByID(szSub.Split(':')[0]);
                // Multi and enum settings keep their sub-settings in different types, so the
                // setting is cast to whichever one it is.
                Hashtable htSub = mySub is CConfigSettingMulti ? ((CConfigSettingMulti)mySub).GetConfigSettings() : ((CConfigSettingEnum)mySub).GetConfigSettings();
                CConfigEntry mySubEntry = new CConfigEntry(myClass, htSub);
                mySubEntry.SetDisplayName(szSub.Split(':')[1]);
                myEntry.SetConfigurationValue(szSub, mySubEntry, true);
            }
            Globals.myConfiguration.GetConfigsServices().Add(myEntry);
            // Adds the entry as a service and rebuilds the tree, so Open can find its node.
            Call(Globals.myMainForm, "InitTreeView");
            return myEntry;
        }

        [Fact]
        public void FillShowsAndPullStoresEverySettingType()
        {
            using (ClientStart myStart = new ClientStart())
            using (new DialogAnswerer("btnYes|btnOK"))
            {
                frmMainTemplate myMain = myStart.Start();
                CConfigEntry myEntry = TestEntry(TestClass());
                // 4 | 1 = 5. Unchecking nBits.2 later leaves 1, so that box stands for the value
                // 4.
                myEntry.SetConfigurationValueInt(null, "nBits", 4 | 1);
                // The group holds one row: nRowCount 1, with its cells stored under the names
                // ending in "_1".
                myEntry.SetConfigurationValue("nRowCount", 1, true);
                myEntry.SetConfigurationValue("szCell_1", "c1", true);
                myEntry.SetConfigurationValue("bCell_1", true, true);
                frmConfig myPanel = Open(myMain, myEntry);

                Assert.Equal("a", Find<TextBox>(myPanel, "szName").Text);
                // The list shows the display value szX for the stored x.
                Assert.Equal("szX", Find<ComboBox>(myPanel, "szMode").Text);
                Assert.Equal("5", Find<TextBox>(myPanel, "nCount").Text);
                Assert.Equal(0, Find<ComboBox>(myPanel, "nChoice").SelectedIndex);
                Assert.True(Find<RadioButton>(myPanel, "nRadio.0").Checked);
                Assert.True(Find<CheckBox>(myPanel, "nBits.2").Checked);
                Assert.Equal("7", Find<TextBox>(myPanel, "nBig").Text);
                Assert.Equal("514", Find<TextBox>(myPanel, "nPort").Text);
                DataGridView dgRows = Find<DataGridView>(myPanel, "rows");
                // Row 0 of the group grid shows the cells with suffix 1, in columns named after
                // the settings without the suffix.
                Assert.Equal("c1", dgRows.Rows[0].Cells["szCell_"].Value);
                Assert.Equal("one", Find<DataGridView>(myPanel, "items").Rows[0].Cells["txtitems"].Value);
                Assert.Equal("first", Find<DataGridView>(myPanel, "kinds").Rows[0].Cells["txtkinds"].Value);
                Assert.False(Tool(myMain, "tbConfigSave").Enabled);

                Find<TextBox>(myPanel, "szName").Text = "b";
                // Index 1 stores the second data value: y here, and 2 for nChoice below.
                Find<ComboBox>(myPanel, "szMode").SelectedIndex = 1;
                Find<TextBox>(myPanel, "nCount").Text = "9";
                Find<ComboBox>(myPanel, "nChoice").SelectedIndex = 1;
                Find<RadioButton>(myPanel, "nRadio.1").Checked = true;
                Find<CheckBox>(myPanel, "nBits.2").Checked = false;
                // 8000000000 is beyond int and within nBig's int64 range.
                Find<TextBox>(myPanel, "nBig").Text = "8000000000";
                Find<CheckBox>(myPanel, "bFlag").Checked = true;
                Find<TextBox>(myPanel, "nPort").Text = "1514";
                Find<TextBox>(myPanel, "items-nLevel").Text = "3";
                Find<TextBox>(myPanel, "kinds-szKind").Text = "k";
                dgRows.Rows[0].Cells["szCell_"].Value = "c2";
                Tool(myMain, "tbConfigSave").PerformClick();

                Assert.Equal("b", myEntry.GetConfigurationValueString("szName"));
                Assert.Equal("y", myEntry.GetConfigurationValueString("szMode"));
                Assert.Equal(9, myEntry.GetConfigurationValueInt("nCount"));
                Assert.Equal(2, myEntry.GetConfigurationValueInt("nChoice"));
                Assert.Equal(1, myEntry.GetConfigurationValueInt("nRadio"));
                Assert.Equal(1, myEntry.GetConfigurationValueInt("nBits"));
                Assert.Equal(8000000000L, myEntry.GetConfigurationValueInt64("nBig"));
                Assert.True(myEntry.GetConfigurationValueBool("bFlag"));
                Assert.Equal(1514, myEntry.GetConfigurationValueInt("nPort"));
                Assert.Equal(3, ((CConfigEntry)myEntry.GetConfigurationValues()["items:one"]).GetConfigurationValueInt("nLevel"));
                Assert.Equal("k", ((CConfigEntry)myEntry.GetConfigurationValues()["kinds:first"]).GetConfigurationValueString("szKind"));
                Assert.Equal("c2", myEntry.GetConfigurationValueString("szCell_1"));
                // The row count stays 1 after the edit.
                Assert.Equal(1, myEntry.GetConfigurationValueInt("nRowCount"));

                // The insert button opens the main window's insert menu on its text box.
                Button btnInsert = Find<Button>(myPanel, "btnInsertszName");
                // A click on the insert button opens the main window's insert menu, which holds
                // the target text box in its Tag list.
                typeof(Control).GetMethod("OnMouseClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(btnInsert, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 2, 2, 0) });
                Assert.True(myMain.ctxInsert.Visible);
                Assert.Same(Find<TextBox>(myPanel, "szName"), ((SortedList)myMain.ctxInsert.Tag)["configsettingtextbox"]);
                ToolStripMenuItem mnuSource = MenuItems(myMain.ctxInsert.Items).First(i => i.Name == "mnuSource");
                Call(myMain, "mnuInsertMenuItem_Click", mnuSource, EventArgs.Empty);
                // The source item inserts "%source%" into that text box.
                Assert.Contains("%source%", Find<TextBox>(myPanel, "szName").Text);
                myMain.ctxInsert.Close();
            }
        }

        [Fact]
        public void NumberFieldsTakeDigitsOnlyAndRefuseValuesOutsideTheirRange()
        {
            using (ClientStart myStart = new ClientStart())
            using (DialogAnswerer myAnswer = new DialogAnswerer("btnYes|btnOK"))
            {
                frmMainTemplate myMain = myStart.Start();
                CConfigEntry myEntry = TestEntry(TestClass());
                frmConfig myPanel = Open(myMain, myEntry);

                // The tuples hold field, key and whether the key is blocked. Letters are blocked
                // in nCount, whose min is 1, and so is '-', while '-' passes in nBig, whose min is
                // -5. A text field lets letters through.
                foreach (var t in new[] { ("nCount", 'a', true), ("nCount", '7', false), ("nCount", '-', true), ("nBig", '-', false), ("szName", 'a', false) })
                {
                    KeyPressEventArgs e = new KeyPressEventArgs(t.Item2);
                    Call(myPanel, "textBox_KeyPress", Find<TextBox>(myPanel, t.Item1), e);
                    Assert.Equal(t.Item3, e.Handled);
                }

                // The tuples hold field, bad text and the bound the message must name. 11 is above
                // the max 10, "x1" also names 10, -6 is below -5, and port 0 names 65536.
                foreach (var t in new[] { ("nCount", "11", "10"), ("nCount", "x1", "10"), ("nBig", "-6", "-5"), ("nPort", "0", "65536") })
                {
                    myAnswer.Seen.Clear();
                    Find<TextBox>(myPanel, t.Item1).Text = t.Item2;
                    // Called directly, the pull throws with this message and shows one dialog.
                    Assert.Equal("ERROR_INVALID_NUMBER", Assert.Throws<Exception>(() => myPanel.PullConfigurationValues(null, null)).Message);
                    Assert.Single(myAnswer.Seen);
                    Assert.Contains(t.Item3, myAnswer.Seen[0]);
                    // Reset puts the stored values back, so each case starts clean.
                    Tool(myMain, "tbConfigReset").PerformClick();
                }
                // No refused value reached the entry.
                Assert.Equal(5, myEntry.GetConfigurationValueInt("nCount"));
                Assert.Equal(7, myEntry.GetConfigurationValueInt64("nBig"));
            }
        }

        [Fact]
        public void AUniqueValueUsedByAnotherServiceIsRefused()
        {
            using (ClientStart myStart = new ClientStart())
            using (DialogAnswerer myAnswer = new DialogAnswerer("btnYes|btnOK"))
            {
                frmMainTemplate myMain = myStart.Start();
                CConfigClass myClass = TestClass();
                CConfigEntry myOther = TestEntry(myClass);
                // The other service of the same class holds "taken" in szName, which the layout
                // marks unique.
                myOther.SetConfigurationValueString(null, "szName", "taken");
                CConfigEntry myEntry = TestEntry(myClass);
                frmConfig myPanel = Open(myMain, myEntry);

                Find<TextBox>(myPanel, "szName").Text = "taken";
                Tool(myMain, "tbConfigSave").PerformClick();
                Assert.Single(myAnswer.Seen);
                // The refused save leaves the default "a" and shows one message.
                Assert.Equal("a", myEntry.GetConfigurationValueString("szName"));

                Find<TextBox>(myPanel, "szName").Text = "free";
                Tool(myMain, "tbConfigSave").PerformClick();
                Assert.Equal("free", myEntry.GetConfigurationValueString("szName"));
                // A free value saves with no further message.
                Assert.Single(myAnswer.Seen);
            }
        }

        [Fact]
        public void AddRuleSetRefusesAnEmptyOrUsedNameAndKeepsTheDialogOpen()
        {
            using (ClientStart myStart = new ClientStart())
            using (DialogAnswerer myAnswer = new DialogAnswerer("btnYes|btnOK"))
            {
                myStart.Start();
                CConfigRuleSet myExisting = new CConfigRuleSet("Existing");
                Globals.myConfiguration.GetConfigsRuleSets().Add(myExisting);
                int nRuleSets = Globals.myConfiguration.GetConfigsRuleSets().Count;
                frmAddRuleSet myAdd = new frmAddRuleSet();
                myAdd.Show();
                // The actions panel stays disabled until "single rule" is chosen.
                Assert.False(Find<Panel>(myAdd, "PNActions").Enabled);

                foreach (string szName in new[] { "", "Existing" })
                {
                    Find<TextBox>(myAdd, "txtRuleSet").Text = szName;
                    Find<Button>(myAdd, "cmdOK").PerformClick();
                    // A refused name leaves Tag null and the dialog open. Each refusal shows one
                    // message, two in all, and adds no rule set.
                    Assert.Null(myAdd.Tag);
                    Assert.True(myAdd.Visible);
                }
                Assert.Equal(2, myAnswer.Seen.Count);
                Assert.Equal(nRuleSets, Globals.myConfiguration.GetConfigsRuleSets().Count);

                Find<TextBox>(myAdd, "txtRuleSet").Text = "Fresh";
                Find<RadioButton>(myAdd, "rdSingleRule").Checked = true;
                Assert.True(Find<Panel>(myAdd, "PNActions").Enabled);
                Find<CheckBox>(myAdd, "Action.WriteFile").Checked = true;
                Find<CheckBox>(myAdd, "Action.Discard").Checked = true;
                Find<Button>(myAdd, "cmdOK").PerformClick();
                CConfigRuleSet myFresh = (CConfigRuleSet)myAdd.Tag;
                // A single rule takes both checked actions.
                Assert.Equal(1, myFresh.GetRuleCount());
                Assert.Equal(2, ((CConfigRule)myFresh.GetRules()[0]).GetActionsCount());
            }
        }
    }
}
