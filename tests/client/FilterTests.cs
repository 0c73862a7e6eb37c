// Tests of the rule filter editor (frmFilters) as the main window opens it for a rule: adding
// operators and property filters, editing a filter's details, the tree operations, the global
// and date conditions, Save / Reset / "clear filters", the saved tree through the registry and
// YAML writers; then the rules these rest on: the compare list per property type, node titles and
// descriptions built from the CConfigFilter constants, and CanAddFilter's operator limits.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using telvizo.configuration.client;
using Xunit;

namespace tests
{
    /// <summary>
    /// Each test starts a client through ClientStart, adds a one-rule rule set to the global
    /// configuration, and takes the frmFilters window that the main window makes its current MDI
    /// child when the rule's Filters node is clicked; Dispose shuts that client down again. The
    /// editor's controls, handlers and helpers are reached by reflection through F, Call, Click and
    /// Menu, whether public or not. The tests steer the editor by setting the tree's SelectedNode
    /// first and then pressing a button or menu item, so the selected node decides where each
    /// command acts. RootNode is the first child of the KEY_FILTERS node, and its Tag is the
    /// editor's root CConfigFilter that the add commands fill. DumpFilter turns a filter subtree
    /// into one string, so a saved tree and a reloaded one can be compared as text.
    /// </summary>
    [Collection("client")]
    public class FilterTests : IDisposable
    {
        /// <summary>
        /// Instance members, public or not: every reflective lookup in this class uses these flags.
        /// </summary>
        private const BindingFlags ANY = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        /// <summary>
        /// Created as a field initializer, so it already exists when the constructor body runs and
        /// its catch block can dispose it.
        /// </summary>
        private readonly ClientStart m_Start = new ClientStart();
        private readonly frmMainTemplate m_Main;
        private readonly CConfigRule m_Rule;
        private readonly frmFilters m_Form;

        /// <summary>A rule set with one rule, shown in the main tree, its filter editor opened the way
        /// the rule's Filters node opens it.</summary>
        public FilterTests()
        {
            // A constructor that throws leaves no object for xUnit to dispose, so a failed setup
            // has to shut the started client down itself before rethrowing.
            try
            {
                m_Main = m_Start.Start();
                CConfigRuleSet myRuleSet = new CConfigRuleSet("Filter rules");
                // The parent is set before the rule set joins the configuration's list, which
                // InitTreeView reads when it builds the main tree.
                myRuleSet.SetConfigParent(Globals.myConfiguration);
                Globals.myConfiguration.GetConfigsRuleSets().Add(myRuleSet);
                m_Rule = myRuleSet.CreateAndAddRule("Rule");
                // Rebuilding the main tree puts the new rule set and its rule into TVMain; without
                // it FindMainNode would find no node for the rule and the click below would get a
                // null node.
                typeof(frmMainTemplate).GetMethod("InitTreeView", ANY).Invoke(m_Main, null);
                // Imitates a left click on the first node, depth first, whose Tag is the rule and
                // whose Name contains FILTERS; the handler opens the filter editor for that rule.
                typeof(frmMainTemplate).GetMethod("TVMain_NodeMouseClick", ANY).Invoke(m_Main, new object[] { MainTree,
                    new TreeNodeMouseClickEventArgs(FindMainNode(MainTree.Nodes, n => n.Tag == m_Rule && n.Name.Contains("FILTERS")), MouseButtons.Left, 1, 0, 0) });
                // Lets pending window messages run before the new MDI child is read.
                Application.DoEvents();
                // If the current child is not a frmFilters window, the cast throws, and the catch
                // above disposes the client.
                m_Form = (frmFilters)m_Main.myCurrentMDIChild;
            }
            catch
            {
                m_Start.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Read anew on each use from the main window's TVMain field.
        /// </summary>
        private TreeView MainTree { get { return ClientStart.Field<TreeView>(m_Main, "TVMain"); } }

        /// <summary>
        /// Depth-first search in pre-order: each node is tested before its children, and the first
        /// match in that order wins. A match at the top level returns at once without looking into
        /// its subtree; null comes back only when no node in any subtree matches.
        /// </summary>
        private static TreeNode FindMainNode(TreeNodeCollection myNodes, Func<TreeNode, bool> IsIt)
        {
            foreach (TreeNode myNode in myNodes)
            {
                TreeNode myFound = IsIt(myNode) ? myNode : FindMainNode(myNode.Nodes, IsIt);
                if (myFound != null)
                    return myFound;
            }
            return null;
        }

        public void Dispose()
        {
            m_Start.Dispose();
        }

        /// <summary>
        /// GetField gives null for an unknown name, so a misspelled field name ends in a
        /// NullReferenceException; a field of another type ends in an InvalidCastException.
        /// </summary>
        private T F<T>(string szName) { return (T)typeof(frmFilters).GetField(szName, ANY).GetValue(m_Form); }
        /// <summary>
        /// Returns the method's return value, or null for a void method; an exception thrown inside
        /// the method comes out wrapped in a TargetInvocationException.
        /// </summary>
        private object Call(string szName, params object[] a) { return typeof(frmFilters).GetMethod(szName, ANY).Invoke(m_Form, a); }
        /// <summary>
        /// The field is read as a Control and then cast, so a name that is not a Button fails at
        /// the cast.
        /// </summary>
        private void Click(string szName) { ((Button)F<Control>(szName)).PerformClick(); }
        private void Menu(string szName) { F<ToolStripMenuItem>(szName).PerformClick(); }
        private TreeView Tree { get { return F<TreeView>("TVFilters"); } }
        /// <summary>
        /// The indexer looks the node up by its Name; the root filter is always the first child of
        /// that node.
        /// </summary>
        private TreeNode RootNode { get { return Tree.Nodes["KEY_FILTERS"].Nodes[0]; } }
        /// <summary>
        /// The Tag of the root node is the editor's own root filter, which the rule only receives
        /// on Save (see the Save test).
        /// </summary>
        private CConfigFilter Root { get { return (CConfigFilter)RootNode.Tag; } }

        /// <summary>
        /// The tests depend on the editor refilling its detail controls whenever the selection
        /// changes; the node is returned so that a call can pick and use a node in one expression.
        /// </summary>
        private TreeNode Select(TreeNode myNode)
        {
            Tree.SelectedNode = myNode;
            return myNode;
        }

        private TreeNode Child(TreeNode myParent, int i) { return myParent.Nodes[i]; }
        private CConfigFilter Filter(TreeNode myNode) { return (CConfigFilter)myNode.Tag; }

        /// <summary>Adds a property filter under the root through an add-filter menu entry.</summary>
        private TreeNode AddFromMenu(string szMenu)
        {
            Select(RootNode);
            Menu(szMenu);
            return RootNode.Nodes[RootNode.Nodes.Count - 1];
        }

        /// <summary>
        /// Fields are joined with '|' and each child follows in parentheses, recursing, so the
        /// string also shows the tree's shape and child order. For example, a root with one child
        /// gives "root fields(child fields)".
        /// </summary>
        private static string DumpFilter(CConfigFilter f)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(string.Join("|", f.GetOperationType(), f.GetPropertyType(), f.GetPropertyName(), f.GetPropertyValue(), f.GetPropertyValueType(),
                f.GetCompareOperation(), f.GetRangeStart(), f.GetRangeEnd(), f.GetOptionalValue(), f.GetSaveIntoProperty(), f.GetSaveIntoPropertyName(), f.GetComments()));
            foreach (CConfigFilter myChild in f.GetChildFilterList())
                sb.Append("(").Append(DumpFilter(myChild)).Append(")");
            return sb.ToString();
        }

        [Fact]
        public void OperatorButtonsAndAddFilterMenuBuildTheTree()
        {
            // The editor's top-level nodes come in this order, told apart by their Tag strings.
            Assert.Equal(new[] { "KEY_GLOBAL", "KEY_DATE", "KEY_FILTERS" }, Tree.Nodes.Cast<TreeNode>().Select(n => (string)n.Tag));
            Select(RootNode);
            // The root stays selected through all six clicks, so every operator becomes a direct
            // child of the root, as the first assertion after the loops shows.
            foreach (string szButton in new[] { "cmdAnd", "cmdOr", "cmdNot", "cmdXor", "cmdTrue", "cmdFalse" })
                Click(szButton);
            // Nine property filters follow the six operators, at child indexes 6 to 14, which
            // makes fifteen children in all.
            foreach (string szMenu in new[] { "mnuMessage", "mnuExtendedNumber", "mnuTime", "mnuRunOnMonday", "mnuExtendedIPProperty", "mnuFileExists", "mnuFacility", "mnuPriority", "mnuIUPortProbe" })
                AddFromMenu(szMenu);

            Assert.Equal(new[] { "AND", "OR", "NOT", "XOR", "TRUE", "FALSE" }, Root.GetChildFilterList().Cast<CConfigFilter>().Take(6).Select(f => f.GetOperationTypeAsText()));
            // Facility and priority are both stored as INT filters; the port probe is the only one
            // stored as ENUM_IUT.
            Assert.Equal(new[] { "STRING", "EXTPROPINT", "TIME", "WDAY", "EXTPROPIP", "FILEEXISTS", "INT", "INT", "ENUM_IUT" },
                Root.GetChildFilterList().Cast<CConfigFilter>().Skip(6).Select(f => f.GetPropertyTypeAsText()));
            Assert.Equal(15, RootNode.Nodes.Count);
            // Index 14 is the last menu entry, mnuIUPortProbe.
            Assert.Equal("IsPortProbe", Filter(Child(RootNode, 14)).GetPropertyName());
            // Index 8 is the time filter (6 operators plus message and number). A new time filter
            // shows midnight and names no property, hence two spaces after the colon.
            Assert.Equal("Time:  = 00:00:00", Child(RootNode, 8).Text);
            // The trailing space belongs to the title text.
            Assert.Equal("Property: %syslogfacility% = LOCAL0 (16) ", Child(RootNode, 12).Text);
            Assert.Equal("Property: %syslogpriority% = INFO (6) ", Child(RootNode, 13).Text);
            // Child 6 is the message filter, a property filter, shown with the "eval" image; child
            // 3 is the XOR operator with its selected-state image.
            Assert.Equal("eval", Child(RootNode, 6).ImageKey);
            Assert.Equal("xor_s", Child(RootNode, 3).SelectedImageKey);

            // The facility list offers the 24 facilities, the stored code preselected; picking one
            // stores its code and retitles the node.
            ComboBox cbValue = F<ComboBox>("cbPropertyValue");
            Select(Child(RootNode, 12));
            // The facility list holds 24 entries, and the default code 16 is preselected as
            // "LOCAL0 (16)".
            Assert.Equal(24, cbValue.Items.Count);
            Assert.Equal("LOCAL0 (16)", ((CompareInt)cbValue.SelectedItem).DisplayName);
            // Index 19 holds "LOCAL3 (19)"; the filter stores the code, 19, as text, and the node
            // title follows at once.
            cbValue.SelectedIndex = 19;
            Assert.Equal("19", Filter(Child(RootNode, 12)).GetPropertyValue());
            Assert.Equal("Property: %syslogfacility% = LOCAL3 (19) ", Child(RootNode, 12).Text);
            Select(Child(RootNode, 13));
            // The priority list is refilled with 8 entries when the priority filter is selected,
            // with code 6 preselected.
            Assert.Equal(8, cbValue.Items.Count);
            Assert.Equal("INFO (6)", ((CompareInt)cbValue.SelectedItem).DisplayName);
            // The edits above mark the main window's configuration as changed.
            Assert.True(m_Main.GetConfigChanged());
        }

        [Fact]
        public void EditingTheDetailsWritesTheSelectedFilter()
        {
            ComboBox cbValue = F<ComboBox>("cbPropertyValue");
            ComboBox cbCompare = F<ComboBox>("cbCompareOperation");
            // Sets the value box's text and then calls its TextUpdate handler by hand, the handler
            // that runs as a user types.
            Action<string> Type = szText => { cbValue.Text = szText; Call("cbPropertyValue_TextUpdate", cbValue, EventArgs.Empty); };

            // A number field refuses text, an IP field a non-IP; both keep the last accepted value.
            CConfigFilter myNumber = Filter(Select(AddFromMenu("mnuExtendedNumber")));
            F<TextBox>("txtPropertyName").Text = "count";
            // "12a" is rejected, so the value keeps its empty start; the valid "42" that follows
            // is stored.
            Type("12a");
            Assert.Equal("", myNumber.GetPropertyValue());
            Type("42");
            Assert.Equal("42", myNumber.GetPropertyValue());
            // The title quotes the value of this filter type, and the property name from the name
            // box shows between percent signs.
            Assert.Equal("Extended Property: %count% = \"42\" ", Tree.SelectedNode.Text);
            // The compare entry is found by its IDCode and not by its position, because each
            // property type gets its own list in its own order.
            cbCompare.SelectedIndex = cbCompare.Items.Cast<CompareInt>().ToList().FindIndex(c => c.IDCode == CConfigFilter.GreaterThanOperation);
            Assert.Equal(CConfigFilter.GreaterThanOperation, myNumber.GetCompareOperation());

            CConfigFilter myIP = Filter(Select(AddFromMenu("mnuExtendedIPProperty")));
            Type("10.0.0.x");
            Assert.Equal("", myIP.GetPropertyValue());
            Type("192.168.1.1");
            Assert.Equal("192.168.1.1", myIP.GetPropertyValue());

            // A string filter's range shows the range fields; the range is written as typed.
            CConfigFilter myString = Filter(Select(AddFromMenu("mnuCustomProperty")));
            F<TextBox>("txtPropertyName").Text = "error";
            Type("error");
            // Picking the range comparison makes the range boxes visible, and the range values are
            // then written to the filter.
            cbCompare.SelectedIndex = cbCompare.Items.Cast<CompareInt>().ToList().FindIndex(c => c.IDCode == CConfigFilter.ContainsInRangeOperation);
            Assert.True(F<TextBox>("txtRangeStart").Visible);
            F<TextBox>("txtRangeStart").Text = "5";
            F<TextBox>("txtRangeEnd").Text = "20";
            // The range comparison is stored as code 4, and the range ends as the numbers typed.
            Assert.Equal("error|5|20|4", myString.GetPropertyValue() + "|" + myString.GetRangeStart() + "|" + myString.GetRangeEnd() + "|" + myString.GetCompareOperation());

            // Time of day and time mode; comments and save-into-property.
            CConfigFilter myTime = Filter(Select(AddFromMenu("mnuTime")));
            Assert.True(F<DateTimePicker>("dtPropertyValue").Visible);
            // Only the time of day counts: 13:45:30 is stored as seconds since midnight, 13*3600 +
            // 45*60 + 30 = 49530.
            F<DateTimePicker>("dtPropertyValue").Value = new DateTime(1970, 1, 1, 13, 45, 30);
            // The time mode's list index, 5, is stored as the filter's optional value.
            F<ComboBox>("cbTimeMode").SelectedIndex = 5;
            Assert.Equal("49530|5", myTime.GetPropertyValue() + "|" + myTime.GetOptionalValue());
            F<RichTextBox>("txtComments").Text = "night shift";
            // The checked box is stored as 1, next to the property name typed.
            F<CheckBox>("chkSaveIntoPropertyName").Checked = true;
            F<TextBox>("txtSaveIntoPropertyName").Text = "IsNight";
            Assert.Equal("night shift|1|IsNight", myTime.GetComments() + "|" + myTime.GetSaveIntoProperty() + "|" + myTime.GetSaveIntoPropertyName());

            // Selecting another filter shows its own values, not the edited ones.
            Select(Tree.Nodes["KEY_FILTERS"].Nodes[0].Nodes[0]);
            Assert.Equal("count", F<TextBox>("txtPropertyName").Text);
            Assert.Equal("42", cbValue.Text);
        }

        [Fact]
        public void TreeOperationsMoveDeleteCloneCopyPasteDragAndClear()
        {
            // With the root selected, three operators become its children in click order: TRUE,
            // FALSE, OR.
            Select(RootNode);
            Click("cmdTrue");
            Click("cmdFalse");
            Click("cmdOr");
            CConfigFilter myTrue = Filter(Child(RootNode, 0));
            CConfigFilter myOr = Filter(Child(RootNode, 2));
            // Gives the model's child order and the tree's node order side by side, so each step
            // checks that both moved together.
            Func<string> Order = () => string.Join(",", Root.GetChildFilterList().Cast<CConfigFilter>().Select(f => f.GetOperationTypeAsText()))
                + "/" + string.Join(",", RootNode.Nodes.Cast<TreeNode>().Select(n => Filter(n).GetOperationTypeAsText()));

            // Up on FALSE, at index 1, swaps it with TRUE.
            Select(Child(RootNode, 1));
            Click("cmdUp");
            Assert.Equal("FALSE,TRUE,OR/FALSE,TRUE,OR", Order());
            // FALSE stays selected, so two Downs take it from index 0 to the end.
            Click("cmdDown");
            Click("cmdDown");
            Assert.Equal("TRUE,OR,FALSE/TRUE,OR,FALSE", Order());
            // The clone is inserted right after the selected FALSE.
            Menu("mnuCloneFilter");
            Assert.Equal("TRUE,OR,FALSE,FALSE/TRUE,OR,FALSE,FALSE", Order());
            // Delete removes one of the two FALSE filters, leaving the order as it was before the
            // clone.
            Click("cmdDelete");
            Assert.Equal("TRUE,OR,FALSE/TRUE,OR,FALSE", Order());

            // Copy / paste adds a copy, not the copied filter itself.
            Select(Child(RootNode, 0));
            Menu("mnuCopy");
            Select(Child(RootNode, 1));
            Menu("mnuPaste");
            Assert.Single(myOr.GetChildFilterList());
            // The pasted child is a new object; changing it leaves the copied TRUE as it was.
            Assert.NotSame(myTrue, myOr.GetChildFilterList()[0]);

            // Change operator: OR with one child becomes NOT, NOT becomes XOR, XOR AND, AND OR.
            TreeNode myOrNode = Select(Child(RootNode, 1));
            string szOps = "";
            // Four changes take the one-child OR through NOT, XOR and AND and back to OR.
            for (int i = 0; i < 4; i++)
            {
                Click("cmdChangeOperator");
                szOps += myOr.GetOperationTypeAsText() + ",";
            }
            Assert.Equal("NOT,XOR,AND,OR,", szOps);

            // Dragging FALSE onto OR moves it there, in the model and in the tree.
            TreeNode myFalseNode = Child(RootNode, 2);
            myOrNode.EnsureVisible();
            // The drop point lies 2 pixels inside the OR node's left edge at half its height;
            // DragEventArgs carries screen coordinates, so the point is turned from tree to screen
            // coordinates.
            Point pt = Tree.PointToScreen(new Point(myOrNode.Bounds.X + 2, myOrNode.Bounds.Y + myOrNode.Bounds.Height / 2));
            // The drag data is the TreeNode being moved, as a drag from the tree would carry it.
            DataObject myData = new DataObject(myFalseNode);
            Call("TVFilters_DragDrop", Tree, new DragEventArgs(myData, 0, pt.X, pt.Y, DragDropEffects.Move, DragDropEffects.Move));
            // The OR now holds the pasted TRUE and the dropped FALSE.
            Assert.Equal(2, myOr.GetChildFilterCount());
            Assert.Same(myOrNode, myFalseNode.Parent);
            Assert.Same(myOr, Filter(myFalseNode).GetParentFilter());

            Select(RootNode);
            // Clear empties the selected root in both the model and the tree.
            Menu("mnuClear");
            Assert.Equal(0, Root.GetChildFilterCount());
            Assert.Empty(RootNode.Nodes);
        }

        [Fact]
        public void ToolbarSaveStoresTreeAndConditionsResetReloadsClearFiltersEmpties()
        {
            Select(RootNode);
            // A NOT is added under the root, so the rule's saved tree can be checked after Save.
            Click("cmdNot");
            Select(Tree.Nodes["KEY_GLOBAL"]);
            // Unchecking this box becomes False on the rule after Save.
            F<CheckBox>("chkThreatNotFoundFilters").Checked = false;
            F<CheckBox>("chkOccurrences").Checked = true;
            F<TextBox>("txtOccurrencesCount").Text = "3";
            F<TextBox>("txtOccurrencesTime").Text = "60";
            F<CheckBox>("chkMinimumWaitTime").Checked = true;
            F<TextBox>("txtMinimumWaitTime").Text = "30";
            F<CheckBox>("chkGlobalCondProperty").Checked = true;
            F<TextBox>("txtGlobalCondProperty").Text = "%source%";
            Select(Tree.Nodes["KEY_DATE"]);
            // Choosing the custom date enables its date picker, whose value is saved only in this
            // mode.
            F<RadioButton>("rbProcessCustomDate").Checked = true;
            Assert.True(F<DateTimePicker>("dtCustomDate").Enabled);
            DateTime dtDate = new DateTime(2020, 3, 4, 5, 6, 7);
            F<DateTimePicker>("dtCustomDate").Value = dtDate;

            // Nothing reaches the rule before the toolbar's Save.
            Assert.Equal(0, m_Rule.GetRootFilter().GetChildFilterCount());
            Assert.Equal(CConfigRule.ModeAlways, m_Rule.GetProcessRuleMode());
            m_Main.tbConfigSave_Click(null, EventArgs.Empty);
            Assert.Equal("NOT", ((CConfigFilter)m_Rule.GetRootFilter().GetChildFilterList()[0]).GetOperationTypeAsText());
            // Save gives the rule a root filter object of its own, distinct from the editor's
            // root.
            Assert.NotSame(Root, m_Rule.GetRootFilter());
            // The custom date mode is stored as code 2, and occurrences show as count/time.
            Assert.Equal("False|3/60|30|%source%|2", string.Join("|", m_Rule.GetThreatNotFoundFilters(), m_Rule.GetOccurrencesCount() + "/" + m_Rule.GetOccurrencesTime(),
                m_Rule.GetMinimumWaitTime(), m_Rule.GetGlobalCondProperty(), m_Rule.GetProcessRuleMode()));
            // The rule keeps the date as seconds, converted with CMisc.ConvertToTime_T and cast to
            // int.
            Assert.Equal((int)CMisc.ConvertToTime_T(dtDate), m_Rule.GetProcessRuleDate());

            // Reset reloads the rule's tree and conditions into the editor.
            Select(RootNode);
            Click("cmdTrue");
            F<RadioButton>("rbProcessAfterInstall").Checked = true;
            typeof(frmMainTemplate).GetMethod("tbConfigReset_Click", ANY).Invoke(m_Main, new object[] { null, EventArgs.Empty });
            // Only the saved NOT is back; the added TRUE is gone, and the date mode and value come
            // back from the rule.
            Assert.Single(RootNode.Nodes);
            Assert.True(F<RadioButton>("rbProcessCustomDate").Checked);
            Assert.Equal(dtDate, F<DateTimePicker>("dtCustomDate").Value);

            // The main tree's "clear filters" on the rule empties the rule and the open editor.
            MainTree.SelectedNode = FindMainNode(MainTree.Nodes, n => n.Tag == m_Rule && n.Name.Contains("FILTERS"));
            typeof(frmMainTemplate).GetMethod("ttmClearFilters_Click", ANY).Invoke(m_Main, new object[] { ClientStart.Field<ToolStripMenuItem>(m_Main, "ttmClearFilters"), EventArgs.Empty });
            Assert.Equal(0, m_Rule.GetRootFilter().GetChildFilterCount());
            Assert.Empty(RootNode.Nodes);
        }

        [Fact]
        public void SavedTreeSurvivesTheRegistryAndAYamlExportImport()
        {
            TreeNode myAnd = Select(RootNode);
            // A XOR under the root takes the two filters added next, while it holds fewer than two
            // children.
            Click("cmdXor");
            Select(Child(RootNode, 0));
            Menu("mnuFacility");
            Menu("mnuCustomProperty");
            // Index 1 under the XOR is the string filter from mnuCustomProperty; its fields are
            // set directly on the model, without the controls.
            CConfigFilter myString = Filter(Child(Child(RootNode, 0), 1));
            myString.SetPropertyName("msg");
            myString.SetPropertyValue("disk full");
            myString.SetCompareOperation(CConfigFilter.ContainsInRangeOperation);
            myString.SetRangeStart(5);
            myString.SetRangeEnd(20);
            myString.SetComments("a comment");
            // Six more filters go under the root at indexes 1 to 6, so child 1 is the time filter.
            foreach (string szMenu in new[] { "mnuTime", "mnuRunOnFriday", "mnuExtendedIPProperty", "mnuFileExists", "mnuDiskSpaceLeftGB", "mnuEventType" })
                AddFromMenu(szMenu);
            // The time mode and save-into flag stand in the saved text too, so the round trips
            // below must bring them back.
            Filter(Child(RootNode, 1)).SetOptionalValue(CConfigFilter.UtcRecievedTimeMode);
            Filter(Child(RootNode, 1)).SetSaveIntoProperty(1);
            // szSaved is taken from the rule's copy after Save, not from the editor.
            m_Main.tbConfigSave_Click(null, EventArgs.Empty);
            string szSaved = DumpFilter(m_Rule.GetRootFilter());

            // Writes the global configuration to the registry; a new configuration object then
            // loads it back on its own.
            Globals.myConfiguration.SaveConfiguration();
            CConfiguration myLoaded = Program.CreateConfiguration();
            myLoaded.LoadConfiguration();
            CConfigRule myRule = ((CConfigRuleSet)myLoaded.GetConfigsRuleSets()[0]).GetRule(0);
            Assert.Equal(szSaved, DumpFilter(myRule.GetRootFilter()));

            // A directory of its own under the temp path; finally deletes it even when an
            // assertion fails.
            string szDir = Path.Combine(Path.GetTempPath(), "filtertests" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(szDir);
            try
            {
                string szFile = Path.Combine(szDir, "rules.yaml");
                Assert.True(new CConfigReaderYaml(szFile, szDir, Globals.myConfiguration).SaveConfiguration());
                // After the reset the import has to rebuild the rule set and its filter tree from
                // the YAML file alone.
                Globals.myConfiguration.ResetConfiguration();
                Assert.True(Globals.ImportFromYamlConfig(szFile, ConfigImportScope.Full));
                myRule = ((CConfigRuleSet)Globals.myConfiguration.GetConfigsRuleSets()[0]).GetRule(0);
                Assert.Equal(szSaved, DumpFilter(myRule.GetRootFilter()));
            }
            finally
            {
                Directory.Delete(szDir, true);
            }
        }

        [Fact]
        public void EachPropertyTypeGetsItsCompareList()
        {
            // The four number comparisons; PT_INT, PT_DISKSPACE, PT_EXTPROPINT and PT_EXTPROPIP
            // all share this list.
            int[] aNumber = { CConfigFilter.EqualsOperation, CConfigFilter.NotEqualsOperation, CConfigFilter.GreaterThanOperation, CConfigFilter.LessThanOperation };
            // The six string comparisons shared by PT_STRING, PT_STATUS and PT_EXTPROP.
            int[] aString = { CConfigFilter.ContainsOperation, CConfigFilter.DoesNotContainOperation, CConfigFilter.ContainsInRangeOperation,
                CConfigFilter.IsEqualOperation, CConfigFilter.IsNotEqualOperation, CConfigFilter.MatchOperation };
            var aExpected = new[]
            {
                new { nType = (int)PROPERTYTYPES.PT_INT, aCodes = aNumber },
                new { nType = (int)PROPERTYTYPES.PT_DISKSPACE, aCodes = aNumber },
                new { nType = (int)PROPERTYTYPES.PT_EXTPROPINT, aCodes = aNumber },
                new { nType = (int)PROPERTYTYPES.PT_EXTPROPIP, aCodes = aNumber },
                new { nType = (int)PROPERTYTYPES.PT_TIME, aCodes = new[] { 0, 2, 3 } },
                new { nType = (int)PROPERTYTYPES.PT_BOOL, aCodes = new[] { 0, 1 } },
                new { nType = (int)PROPERTYTYPES.PT_WDAY, aCodes = new[] { 0, 1 } },
                new { nType = (int)PROPERTYTYPES.PT_ENUM_IUT, aCodes = new[] { 0, 1 } },
                new { nType = (int)PROPERTYTYPES.PT_STRING, aCodes = aString },
                new { nType = (int)PROPERTYTYPES.PT_STATUS, aCodes = aString },
                new { nType = (int)PROPERTYTYPES.PT_EXTPROP, aCodes = aString },
                new { nType = (int)PROPERTYTYPES.PT_FILEEXISTS, aCodes = new[] { 5 } },
                new { nType = (int)PROPERTYTYPES.PT_NOTNEEDED, aCodes = new int[0] },
            };
            foreach (var myCase in aExpected)
            {
                // The list is filled as a data source, so its codes are read from the bound
                // ArrayList of CompareInt. PT_NOTNEEDED gives an empty list, and PT_FILEEXISTS a
                // single code.
                Call("FillCompareList", myCase.nType);
                Assert.Equal(myCase.aCodes, ((ArrayList)F<ComboBox>("cbCompareOperation").DataSource).Cast<CompareInt>().Select(c => c.IDCode));
            }
            // The display texts, in list order, for the extended-property string list.
            Call("FillCompareList", (int)PROPERTYTYPES.PT_EXTPROP);
            Assert.Equal("contains|does not contain|contains within range|is equal|is not equal|match regex",
                string.Join("|", F<ComboBox>("cbCompareOperation").Items.Cast<CompareInt>().Select(c => c.DisplayName)));
        }

        /// <summary>
        /// Builds a lone property filter that is not in any tree or rule; a value type of -1 is the
        /// default unless the custom combo-box type is passed.
        /// </summary>
        private static CConfigFilter Eval(int nType, string szName, string szValue, int nCompare = 0, int nValueType = -1)
        {
            CConfigFilter myFilter = new CConfigFilter();
            myFilter.SetOperationType(CConfigFilter.TypeFilter);
            myFilter.SetPropertyType(nType);
            myFilter.SetPropertyName(szName);
            myFilter.SetPropertyValue(szValue);
            myFilter.SetCompareOperation(nCompare);
            myFilter.SetPropertyValueType(nValueType);
            return myFilter;
        }

        [Fact]
        public void TitlesDescriptionsAndStoredTextsFollowTheConstants()
        {
            // The title and description texts come from frmFilters' resources, so the same manager
            // is passed to each call.
            ComponentResourceManager myRes = new ComponentResourceManager(typeof(frmFilters));
            CConfigFilter myRange = Eval(CConfigFilter.TypeString, "x", "v", CConfigFilter.ContainsInRangeOperation);
            myRange.SetRangeStart(5);
            myRange.SetRangeEnd(20);
            // The title prefix follows the constant: TypeExtString titles begin "Property:" and
            // TypeString titles "Extended Property:". Values of TypeExtNumber show unquoted, those
            // of TypeNumber quoted, and the time value 49530 shows as 13:45:30.
            var aTitles = new[]
            {
                new { f = Eval(CConfigFilter.TypeExtString, "msg", "err", CConfigFilter.ContainsOperation), s = "Property: %msg% contains \"err\" " },
                new { f = Eval(CConfigFilter.TypeExtString, "msg", "err", CConfigFilter.DoesNotContainOperation), s = "Property: %msg% does not contains \"err\" " },
                new { f = Eval(CConfigFilter.TypeExtString, "msg", "e.*", CConfigFilter.MatchOperation), s = "Property: %msg% matches regex \"e.*\" " },
                new { f = myRange, s = "Extended Property: %x% = \"v\" from range 5 to 20" },
                new { f = Eval(CConfigFilter.TypeString, "x", "v", CConfigFilter.IsEqualOperation), s = "Extended Property: %x% is equal \"v\" " },
                new { f = Eval(CConfigFilter.TypeString, "x", "v", CConfigFilter.IsNotEqualOperation), s = "Extended Property: %x% is not equal \"v\" " },
                new { f = Eval(CConfigFilter.TypeNumber, "n", "7", CConfigFilter.GreaterThanOperation), s = "Extended Property: %n% >  \"7\" " },
                new { f = Eval(CConfigFilter.TypeExtNumber, "n", "7", CConfigFilter.LessThanOperation), s = "Property: %n% < 7 " },
                new { f = Eval(CConfigFilter.TypeIP, "ip", "10.0.0.1"), s = "Extended IP: %ip% = \"10.0.0.1\" " },
                new { f = Eval(CConfigFilter.TypeFile, "fileexists", "/tmp/a", CConfigFilter.IsEqualOperation), s = "File Exists: %fileexists% is equal \"/tmp/a\" " },
                new { f = Eval(CConfigFilter.TypeFlexible, "StatusName", "on"), s = "Status: %StatusName% = \"on\" " },
                new { f = Eval(CConfigFilter.TypeDateTime, "IsTime", "49530"), s = "Time:  = 13:45:30" },
                new { f = Eval(CConfigFilter.TypeExtNumber, "syslogpriority", "3", 0, CConfigFilter.TypeCustomComboBox), s = "Property: %syslogpriority% = ERROR (3) " },
                new { f = Eval(CConfigFilter.TypeExtBool, "IsSyslog", "1"), s = "Property: %IsSyslog% = 1 " },
            };
            foreach (var myCase in aTitles)
                Assert.Equal(myCase.s, myCase.f.GetFilterTitle(myRes));

            // The range description ends with the range on a second line, after a CRLF.
            Assert.EndsWith("Property evaluates TRUE if value contains within range to \"v\"\r\nProperty Range is: 5 to 20", myRange.GetFilterDescription(myRes));
            Assert.EndsWith("if time is: 13:45:30", aTitles[11].f.GetFilterDescription(myRes));
            // With the custom combo-box value type, the code 3 shows as its list name "ERROR (3)".
            Assert.EndsWith("if value is equal to ERROR (3) ", Eval(CConfigFilter.TypeExtNumber, "syslogpriority", "3", CConfigFilter.IsEqualOperation, CConfigFilter.TypeCustomComboBox).GetFilterDescription(myRes));
            // For each operator, its title followed by the first word of its description.
            string[] aOps = new[] { CConfigFilter.TypeAnd, CConfigFilter.TypeOr, CConfigFilter.TypeNot, CConfigFilter.TypeXor, CConfigFilter.TypeTrue, CConfigFilter.TypeFalse }
                .Select(n => { CConfigFilter f = new CConfigFilter(); f.SetOperationType(n); return f.GetFilterTitle(myRes) + f.GetFilterDescription(myRes).Split(' ')[0]; }).ToArray();
            Assert.Equal(new[] { "All", "Even", "Only", "Only", "Useful", "Useful" }, aOps);

            // The texts the YAML writer stores for each constant.
            Func<int, string> Op = n => { CConfigFilter f = new CConfigFilter(); f.SetOperationType(n); return f.GetOperationTypeAsText(); };
            Func<int, string> Prop = n => { CConfigFilter f = new CConfigFilter(); f.SetPropertyType(n); return f.GetPropertyTypeAsText(); };
            Func<int, string> Cmp = n => { CConfigFilter f = new CConfigFilter(); f.SetCompareOperation(n); return f.GetCompareOperationAsText(); };
            Assert.Equal("AND OR NOT XOR EVAL TRUE FALSE", string.Join(" ", new[] { CConfigFilter.TypeAnd, CConfigFilter.TypeOr, CConfigFilter.TypeNot,
                CConfigFilter.TypeXor, CConfigFilter.TypeFilter, CConfigFilter.TypeTrue, CConfigFilter.TypeFalse }.Select(Op)));
            Assert.Equal("INT STRING TIME ENUM_IUT STATUS EXTPROP FILEEXISTS EXTPROPINT EXTPROPIP", string.Join(" ", new[] { CConfigFilter.TypeExtNumber,
                CConfigFilter.TypeExtString, CConfigFilter.TypeDateTime, CConfigFilter.TypeExtBool, CConfigFilter.TypeFlexible, CConfigFilter.TypeString,
                CConfigFilter.TypeFile, CConfigFilter.TypeNumber, CConfigFilter.TypeIP }.Select(Prop)));
            Assert.Equal("EQUAL NOT_EQUAL GREATER LOWER RANGE_MATCH IS_FULL_EQUAL IS_NOT_FULL_EQUAL REGEX", string.Join(" ", new[] { CConfigFilter.ContainsOperation,
                CConfigFilter.DoesNotContainOperation, CConfigFilter.GreaterThanOperation, CConfigFilter.LessThanOperation, CConfigFilter.ContainsInRangeOperation,
                CConfigFilter.IsEqualOperation, CConfigFilter.IsNotEqualOperation, CConfigFilter.MatchOperation }.Select(Cmp)));
            CConfigFilter myCustom = new CConfigFilter();
            myCustom.SetPropertyValueType(CConfigFilter.TypeCustomComboBox);
            Assert.Equal("CUSTOMCB", myCustom.GetPropertyValueTypeAsText());
            // A new rule's root filter is an AND whose property type is NOTNEEDED.
            Assert.Equal("AND|NOTNEEDED", new CConfigRule("r").GetRootFilter().GetOperationTypeAsText() + "|" + new CConfigRule("r").GetRootFilter().GetPropertyTypeAsText());
        }

        [Fact]
        public void CanAddFilterLimitsChildrenPerOperator()
        {
            // Builds a filter with the given operator and that many empty children, then asks the
            // editor's CanAddFilter whether one more child may be added.
            Func<int, int, bool> Can = (nOperation, nChildren) =>
            {
                CConfigFilter myFilter = new CConfigFilter();
                myFilter.SetOperationType(nOperation);
                for (int i = 0; i < nChildren; i++)
                    myFilter.AddChildFilter(new CConfigFilter());
                return (bool)Call("CanAddFilter", myFilter);
            };
            // AND and OR still accept children at five.
            Assert.True(Can(CConfigFilter.TypeAnd, 5) && Can(CConfigFilter.TypeOr, 5));
            // NOT takes at most one child, XOR at most two, and TRUE, FALSE and property filters
            // take none; a null parent is refused.
            Assert.True(Can(CConfigFilter.TypeNot, 0) && !Can(CConfigFilter.TypeNot, 1));
            Assert.True(Can(CConfigFilter.TypeXor, 1) && !Can(CConfigFilter.TypeXor, 2));
            Assert.False(Can(CConfigFilter.TypeTrue, 0) || Can(CConfigFilter.TypeFalse, 0) || Can(CConfigFilter.TypeFilter, 0));
            Assert.False((bool)Call("CanAddFilter", new object[] { null }));

            // Through the buttons: a NOT takes one child, a second add is refused.
            Select(RootNode);
            Click("cmdNot");
            Select(Child(RootNode, 0));
            Click("cmdTrue");
            // AddFilter returns null when the NOT already holds its one child, and the model keeps
            // that single child.
            Assert.Null(Call("AddFilter", Filter(Child(RootNode, 0)), CConfigFilter.TypeFalse, -1, "", "", -1, 0, 0));
            Assert.Equal(1, Filter(Child(RootNode, 0)).GetChildFilterCount());
        }
    }
}
