// Tests of the debug log viewer (frmToolsDebugView with CDebugFileReader), the MIB browser
// (frmMibBrowser, CMisc.LoadMibs/SearchForMib).
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using telvizo.configuration.client;
using Xunit;

namespace tests
{
    /// <summary>
    /// Tests in the same xUnit collection never run in parallel with each other, so these form
    /// tests can share the global configuration and MIB state one after another.
    /// </summary>
    [Collection("client")]
    public class ToolsDebugMibTests
    {
        /// <summary>
        /// Prefix of the registry paths written into the debug lines; the object list and the reg
        /// path filter below work on paths that start with it.
        /// </summary>
        private const string SZ_PATH = "SOFTWARE\\Telvizo\\TelvizoService\\";

        /// <summary>
        /// Reads an instance field by name through reflection, public or not, so tests can reach
        /// the form's designer controls; a wrong name makes GetField return null and the call
        /// throw, and a wrong T fails the cast.
        /// </summary>
        private static T F<T>(object o, string szName)
        {
            return (T)o.GetType().GetField(szName, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);
        }

        /// <summary>
        /// Polls for up to 15 seconds while pumping the message loop with Application.DoEvents, so
        /// the form's UI-thread work can run on the test thread; the final Assert evaluates once
        /// more, so a timeout fails the test instead of passing silently.
        /// </summary>
        private static void WaitFor(Func<bool> fnDone)
        {
            DateTime dtEnd = DateTime.Now.AddSeconds(15);
            while (!fnDone() && DateTime.Now < dtEnd)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Assert.True(fnDone());
        }

        /// <summary>
        /// Builds one tab separated debug line: index, Unix time, thread, priority, reg path,
        /// facility, a fixed function name and message, ended by LF. For n = 3 the time field is
        /// 1765620003, which the check on the Time cell expects back.
        /// </summary>
        private static string Line(int n, string szThread, string szPriority, string szPath, string szFacility, string szMsg)
        {
            return n + "\t" + (1765620000 + n) + "\t" + szThread + "\t" + szPriority + "\t" + szPath + "\t" + szFacility + "\tCFunc::Run\t" + szMsg + "\n";
        }

        [Fact]
        public void DebugViewerLoadsFiltersFollowsAndStops()
        {
            // GetTempFileName creates the empty file right away; it is deleted in finally whatever
            // the outcome.
            string szFile = Path.GetTempFileName();
            // Program.CreateConfiguration runs below, so the earlier global configuration is kept
            // here and restored in finally for the other tests in the collection.
            CConfiguration myOldConfig = Globals.myConfiguration;
            frmToolsDebugView myForm = null;
            try
            {
                Program.CreateConfiguration();
                // The three lines differ in thread, priority, facility and object, so each filter
                // below narrows the grid to exactly one row.
                File.WriteAllText(szFile, Line(1, "10", "Info", "", "Engine", "started")
                    + Line(2, "11", "Error", SZ_PATH + "Services\\IS1", "Service", "port in use")
                    + Line(3, "12", "RuleEng", SZ_PATH + "RuleSets\\RS1\\R1\\A1", "Action", "mail sent"));

                myForm = new frmToolsDebugView();
                F<ToolStripTextBox>(myForm, "txtDebugFile").Text = szFile;
                myForm.Show();
                DataGridView myGrid = F<DataGridView>(myForm, "DGDebugView");
                // Rows arrive asynchronously after Start, hence the wait instead of an immediate
                // check.
                F<ToolStripButton>(myForm, "tsStart").PerformClick();
                WaitFor(() => myGrid.Rows.Count == 3);
                // Newest first, time and priority as the form shows them
                Assert.Equal("3", myGrid.Rows[0].Cells["Index"].Value);
                // The file's priority token RuleEng is shown as RuleFilter.
                Assert.Equal("RuleFilter", myGrid.Rows[0].Cells["PriorityText"].Value);
                Assert.Equal(CMisc.UnixTimeStampToDateTime(1765620003).ToString(), myGrid.Rows[0].Cells["Time"].Value);

                ToolStripComboBox cbThread = F<ToolStripComboBox>(myForm, "cbThread");
                cbThread.SelectedItem = "11";
                Assert.Equal(1, myGrid.Rows.Count);
                // Each filter is put back to index 0 before the next one is set, so the filters
                // are checked one at a time and never combined.
                cbThread.SelectedIndex = 0;
                // The shown priority name Information selects the line written with Info.
                F<ToolStripComboBox>(myForm, "cbPriority").SelectedItem = "Information";
                Assert.Equal("1", myGrid.Rows[0].Cells["Index"].Value);
                F<ToolStripComboBox>(myForm, "cbPriority").SelectedIndex = 0;
                F<ToolStripComboBox>(myForm, "cbFacility").SelectedItem = "Service";
                Assert.Equal("2", myGrid.Rows[0].Cells["Index"].Value);
                F<ToolStripComboBox>(myForm, "cbFacility").SelectedIndex = 0;

                // The object list names the service and the action's rule set path
                ComboBox cbShowFor = F<ComboBox>(myForm, "cbShowFor");
                Assert.Equal("--- All Objects ---", cbShowFor.Text);
                // FindStringExact gives -1 when the entry is missing; requiring more than 0 also
                // excludes the all-objects entry at index 0.
                int iService = cbShowFor.FindStringExact("Service: 1");
                Assert.True(iService > 0);
                cbShowFor.SelectedIndex = iService;
                Assert.Equal(1, myGrid.Rows.Count);
                cbShowFor.SelectedIndex = 0;

                ToolStripTextBox txtMessage = F<ToolStripTextBox>(myForm, "txtMessageFilter");
                txtMessage.Text = "mail";
                // The message filter takes effect in the key-up handler on Return, so after
                // setting Text the handler is called directly with that key.
                typeof(frmToolsDebugView).GetMethod("txtMessageFilter_KeyUp", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(myForm, new object[] { txtMessage, new KeyEventArgs(Keys.Return) });
                Assert.Equal("3", myGrid.Rows[0].Cells["Index"].Value);
                Assert.Equal(1, myGrid.Rows.Count);
                txtMessage.Text = "";
                typeof(frmToolsDebugView).GetMethod("txtMessageFilter_KeyUp", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(myForm, new object[] { txtMessage, new KeyEventArgs(Keys.Return) });

                // Lines written later come on top; a half written line waits
                File.AppendAllText(szFile, Line(4, "10", "Minimum", "", "Engine", "queue full") + "5\t1765620005");
                WaitFor(() => myGrid.Rows.Count == 4);
                Assert.Equal("4", myGrid.Rows[0].Cells["Index"].Value);

                F<ToolStripButton>(myForm, "tsStop").PerformClick();
                Assert.True(F<ToolStripButton>(myForm, "tsStart").Enabled);
                File.AppendAllText(szFile, "\n" + Line(6, "10", "Info", "", "Engine", "after stop"));
                Thread.Sleep(1200);
                Application.DoEvents();
                Assert.Equal(4, myGrid.Rows.Count);

                F<ToolStripButton>(myForm, "tbReset").PerformClick();
                Assert.Equal(0, myGrid.Rows.Count);
            }
            finally
            {
                // Closing the form on every path also ends its reading of the temporary file
                // before the delete.
                if (myForm != null) myForm.Close();
                Globals.myConfiguration = myOldConfig;
                File.Delete(szFile);
            }
        }

        [Fact]
        public void DebugLinesAreSplitIntoTheirFieldsAndFiltered()
        {
            using (frmToolsDebugView myForm = new frmToolsDebugView())
            {
                // The reader is bound to a form before parsing and filtering, as the viewer does.
                CDebugFileReader myReader = new CDebugFileReader();
                myReader.SetfrmDebugViewer(myForm);

                // Fields after the seventh tab stay together, so the message keeps its own tab;
                // the short priority Ultra is stored as UltraVerbose.
                CDebugEntry myEntry = myReader.ParseDebugLine("7\t1765620000\t42\tUltra\t" + SZ_PATH + "RuleSets\\RS2\\R1\tRuleEngine\tCRule::Evaluate\tvalue\twith a tab");
                Assert.Equal("7", myEntry.szIndex);
                Assert.Equal(CMisc.UnixTimeStampToDateTime(1765620000).ToString(), myEntry.szTime);
                Assert.Equal("42", myEntry.szThread);
                Assert.Equal("UltraVerbose", myEntry.szPriority);
                Assert.Equal(SZ_PATH + "RuleSets\\RS2\\R1", myEntry.szRegPath);
                Assert.Equal("RuleEngine", myEntry.szFacility);
                Assert.Equal("CRule::Evaluate", myEntry.szFunction);
                Assert.Equal("value\twith a tab", myEntry.szDebugMsg);
                Assert.StartsWith("7\t", myEntry.szDebugRaw);

                // A line that is not in the layout is kept as message only
                CDebugEntry myLoose = myReader.ParseDebugLine("   at CRule.Evaluate()");
                Assert.Equal("   at CRule.Evaluate()", myLoose.szDebugMsg);
                Assert.Equal("", myLoose.szThread);
                Assert.Equal("", myLoose.szPriority);

                // Placeholders let every line pass; thread, priority, facility compare exactly;
                // an object passes the lines of the objects below it
                myReader.SetFilterThread("--- All Threads ---");
                myReader.SetFilterPriority("UltraVerbose");
                myReader.SetFilterFacility("--- All Facilities ---");
                // The reg path filter passes an entry whose path lies below the filter path: RS2
                // passes RS2\R1, while the loose line with no path fails.
                myReader.SetFilterRegPath(SZ_PATH + "RuleSets\\RS2");
                Assert.True(myReader.IsMatching(myEntry));
                Assert.False(myReader.IsMatching(myLoose));
                // A path in another branch (Services\IS1) rejects the entry.
                myReader.SetFilterRegPath(SZ_PATH + "Services\\IS1");
                Assert.False(myReader.IsMatching(myEntry));
                myReader.SetFilterRegPath("");
                // Thread compares exactly, so 43 rejects thread 42.
                myReader.SetFilterThread("43");
                Assert.False(myReader.IsMatching(myEntry));
                myReader.SetFilterThread("42");
                // With the thread matching again, the priority filter Error alone rejects an
                // UltraVerbose entry.
                myReader.SetFilterPriority("Error");
                Assert.False(myReader.IsMatching(myEntry));
            }
        }

        [Fact]
        public void MibBrowserShowsTheInitialOidAndReturnsTheChosenOne()
        {
            // Both MIB globals are restored in finally, since the form runs here with bMibsLoaded
            // cleared.
            bool bOldLoaded = Globals.bMibsLoaded;
            string szOldMibs = Globals.szXmlMibs;
            try
            {
                Globals.bMibsLoaded = false;
                // szInitOid is set before Show, so the node is selected as the form loads.
                using (frmMibBrowser myForm = new frmMibBrowser { szInitOid = ".1.3.6.1.2.1.1.5" })
                {
                    myForm.Show();
                    Application.DoEvents();
                    TreeView TVMibs = F<TreeView>(myForm, "TVMibs");
                    Assert.Equal("iso", TVMibs.Nodes[0].Text);
                    Assert.Equal("sysName", TVMibs.SelectedNode.Text);
                    // The numeric OID .1.3.6.1.2.1.1.5 appears as its dotted name path, with
                    // sysName as the selected node.
                    Assert.Equal(".iso.org.dod.internet.mgmt.mib-2.system.sysName", F<TextBox>(myForm, "txtOIDString").Text);
                    Assert.Equal("OCTETSTR", F<TextBox>(myForm, "txtVarType").Text);
                    Assert.NotEqual("", F<TextBox>(myForm, "txtDescription").Text);

                    // The third sibling under system is sysUpTime, which cmdSelectOID returns in
                    // Tag as the numeric OID .1.3.6.1.2.1.1.3.
                    TVMibs.SelectedNode = TVMibs.SelectedNode.Parent.Nodes[2];
                    F<Button>(myForm, "cmdSelectOID").PerformClick();
                    Assert.Equal(".1.3.6.1.2.1.1.3", myForm.Tag);
                }
            }
            finally
            {
                Globals.bMibsLoaded = bOldLoaded;
                Globals.szXmlMibs = szOldMibs;
            }
        }

        [Fact]
        public void MibLookupFindsOidsAndHonoursTheDescriptionSetting()
        {
            bool bOldLoaded = Globals.bMibsLoaded;
            string szOldMibs = Globals.szXmlMibs;
            // The user setting is changed below and put back in finally along with both MIB
            // globals.
            int nOldSetting = telvizo.configuration.client.Properties.Settings.Default.nLoadMibsDescription;
            try
            {
                // Parses the loaded MIB XML and tries SearchForMib on each child of the first
                // topnode element with empty name and number prefixes; the first non-null hit wins
                // and no hit gives null.
                Func<string, CSNMPMibsHelper> Search = szOid =>
                {
                    XmlDocument myDoc = new XmlDocument();
                    myDoc.LoadXml(Globals.szXmlMibs);
                    foreach (XmlNode myNode in myDoc.GetElementsByTagName("topnode")[0])
                    {
                        CSNMPMibsHelper myFound = CMisc.SearchForMib("", "", szOid, myNode);
                        if (myFound != null) return myFound;
                    }
                    return null;
                };

                telvizo.configuration.client.Properties.Settings.Default.nLoadMibsDescription = 1;
                // LoadMibs with null arguments must succeed and fill Globals.szXmlMibs, which
                // Search parses.
                Assert.True(CMisc.LoadMibs(null, null));
                CSNMPMibsHelper myMib = Search(".1.3.6.1.2.1.2.2.1.10");
                Assert.Equal("ifInOctets", myMib.szMibName);
                Assert.Equal(".iso.org.dod.internet.mgmt.mib-2.interfaces.ifTable.ifEntry.ifInOctets", myMib.szPreRenderedOIDAsString);
                Assert.Equal("COUNTER", CMisc.GetSnmpVarTypeText(myMib.nVariableType));
                Assert.NotEqual("", myMib.szDescription);
                // An unknown last arc (99) gives no match.
                Assert.Null(Search(".1.3.6.1.2.1.2.2.1.99"));
                // Without the leading dot the same OID is not found.
                Assert.Null(Search("1.3.6.1.2.1.2.2.1.10"));
                // A type code that has no name of its own is shown as OTHER.
                Assert.Equal("OTHER", CMisc.GetSnmpVarTypeText(99));

                // With the setting at 0 the MIBs are reloaded without descriptions, so the same
                // OID comes back with an empty one.
                telvizo.configuration.client.Properties.Settings.Default.nLoadMibsDescription = 0;
                Assert.True(CMisc.LoadMibs(null, null));
                Assert.Equal("", Search(".1.3.6.1.2.1.2.2.1.10").szDescription);
            }
            finally
            {
                telvizo.configuration.client.Properties.Settings.Default.nLoadMibsDescription = nOldSetting;
                Globals.bMibsLoaded = bOldLoaded;
                Globals.szXmlMibs = szOldMibs;
            }
        }
    }
}
