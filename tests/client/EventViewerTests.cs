// Tests of the event viewer (frmEventViewer with CEventHelperV1, frmEventViewerDetail,
// ucEventDetails) on Mono's file-backed event log (MONO_EVENTLOG_TYPE=local:DIR): each test writes
// the entries the service would write under its source into a log folder of its own.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using telvizo.configuration.client;
using Xunit;

namespace tests
{
    /// <summary>
    /// Shares the xUnit collection with the other client tests, so no two of them run at once while
    /// this class changes a process-wide environment variable.
    /// </summary>
    [Collection("client")]
    public class EventViewerTests : IDisposable
    {
        /// <summary>
        /// The variable that selects the event log implementation; the constructor points it at
        /// this instance's folder.
        /// </summary>
        private const string SZ_TYPEVAR = "MONO_EVENTLOG_TYPE";
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets a folder with a new GUID
        /// in its name.
        /// </summary>
        private readonly string m_szDir = Path.Combine(Path.GetTempPath(), "evlog" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Field initializers run before the constructor body, so this records the value from
        /// before the test changed it.
        /// </summary>
        private readonly string m_szOldType = Environment.GetEnvironmentVariable(SZ_TYPEVAR);
        /// <summary>
        /// Forms to close in Dispose, so they are closed even when an assertion fails partway
        /// through a test.
        /// </summary>
        private readonly List<Form> m_Forms = new List<Form>();

        public EventViewerTests()
        {
            Environment.SetEnvironmentVariable(SZ_TYPEVAR, "local:" + m_szDir);
        }

        /// <summary>
        /// The forms are closed first, then the variable is restored, and only then is the folder
        /// removed; setting the variable to a null old value removes it.
        /// </summary>
        public void Dispose()
        {
            foreach (Form f in m_Forms)
                if (!f.IsDisposed) { f.Close(); f.Dispose(); }
            Environment.SetEnvironmentVariable(SZ_TYPEVAR, m_szOldType);
            if (Directory.Exists(m_szDir))
                Directory.Delete(m_szDir, true);
        }

        /// <summary>Writes an entry as the service does; returns the file that holds it.</summary>
        private string Write(string szMessage, EventLogEntryType myType = EventLogEntryType.Information, int nID = 100, string szSource = null)
        {
            // Entries go under the service's source unless a test passes another source, such as
            // "OtherApp", to check that the viewer filters that source out.
            szSource = szSource ?? Globals.szRegServiceName;
            // The source is registered under the Application log once; later calls reuse it.
            if (!EventLog.SourceExists(szSource))
                EventLog.CreateEventSource(szSource, "Application");
            EventLog.WriteEntry(szSource, szMessage, myType, nID);
            // Files are ordered by path length first and then by name, and the last one is
            // returned; with 9.log and 10.log this returns 10.log, where a plain name order would
            // return 9.log. Tests back-date the returned file to age an entry.
            return Directory.GetFiles(Path.Combine(m_szDir, "Application"), "*.log").OrderBy(f => f.Length).ThenBy(f => f).Last();
        }

        /// <summary>
        /// Reads an instance field, public or private, by name and casts it; a wrong name gives a
        /// null FieldInfo and so a NullReferenceException.
        /// </summary>
        private static T F<T>(object o, string szName)
        {
            return (T)o.GetType().GetField(szName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        /// <summary>
        /// GetMethod on a derived type does not find private methods that a base class declares, so
        /// the loop climbs base types until one has the method; a name found nowhere ends with a
        /// null type and an exception.
        /// </summary>
        private static void Call(object o, string szName, params object[] args)
        {
            Type t = o.GetType();
            while (t.GetMethod(szName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public) == null)
                t = t.BaseType;
            t.GetMethod(szName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);
        }

        /// <summary>Pumps messages until the viewer's job has ended and its grid timer filled the rows.</summary>
        private static void WaitIdle(frmEventViewer myViewer)
        {
            // The helper's job state decides when the listing has ended.
            CEventHelperV1 myHelper = F<CEventHelperV1>(myViewer, "myEventHelper");
            // Waiting is limited to 30 seconds, so a hung job fails the assertion below instead of
            // blocking the test run.
            DateTime dtEnd = DateTime.Now.AddSeconds(30);
            // Each pass pumps the message queue so the viewer's timers and handlers can run on
            // this thread; the loop waits until the job is over and the progress bar is disabled.
            do { Application.DoEvents(); Thread.Sleep(20); }
            while ((myHelper.GetJob() != CEventHelperBase.JOB_NONE || F<ToolStripProgressBar>(myViewer, "statusProgress").Enabled) && DateTime.Now < dtEnd);
            // A few more short pumps after the loop let pending grid updates finish before rows
            // are read.
            for (int i = 0; i < 10; i++) { Application.DoEvents(); Thread.Sleep(10); }
            // Fails when the loop ended on the deadline with the job still running.
            Assert.Equal(CEventHelperBase.JOB_NONE, myHelper.GetJob());
        }

        /// <summary>Opens the viewer as frmMainTemplate.OpenEventsForm does and waits for the list.</summary>
        private frmEventViewer Open()
        {
            // The log and source filter are set before Show and PopuplateEvents, so the first
            // listing already uses them.
            frmEventViewer myViewer = new frmEventViewer();
            myViewer.szEventLogType = "Application";
            myViewer.szEventSourceFilter = Globals.szRegServiceName;
            m_Forms.Add(myViewer);
            myViewer.Show();
            myViewer.PopuplateEvents();
            WaitIdle(myViewer);
            return myViewer;
        }

        private static string[] Messages(frmEventViewer myViewer)
        {
            // Only visible rows count, in grid order; each row's Tag is its index into
            // myEventCollection, which supplies the message.
            return F<DataGridView>(myViewer, "DGEvents").Rows.Cast<DataGridViewRow>().Where(r => r.Visible)
                .Select(r => myViewer.myEventCollection[(int)r.Tag].Message).ToArray();
        }

        private static void Select(frmEventViewer myViewer, params int[] aRows)
        {
            DataGridView myGrid = F<DataGridView>(myViewer, "DGEvents");
            // The selection is cleared first, so only the given grid row positions end up
            // selected.
            myGrid.ClearSelection();
            foreach (int i in aRows)
                myGrid.Rows[i].Selected = true;
        }

        private static frmMainTemplate OpenFromTopNode(ClientStart myStart, out frmEventViewer myViewer)
        {
            // The click goes to the private tree handler as a left click on KEY_EVENTS; Single
            // then requires exactly one viewer hosted in the config panel.
            frmMainTemplate myMain = myStart.Start();
            TreeView myTree = ClientStart.Field<TreeView>(myMain, "TVMain");
            Call(myMain, "TVMain_NodeMouseClick", myTree, new TreeNodeMouseClickEventArgs(myTree.Nodes["KEY_EVENTS"], MouseButtons.Left, 1, 0, 0));
            myViewer = ClientStart.Field<GroupBox>(myMain, "gbConfigPanel").Controls.OfType<frmEventViewer>().Single();
            WaitIdle(myViewer);
            return myMain;
        }

        [Fact]
        public void TopNodeListsTheServicesEventsNewestFirstWithDetails()
        {
            Write("first");
            Write("not the service's", EventLogEntryType.Information, 100, "OtherApp");
            Write("second", EventLogEntryType.Warning, 101);
            Write("third", EventLogEntryType.Error, 102);
            using (ClientStart myStart = new ClientStart())
            {
                frmMainTemplate myMain = OpenFromTopNode(myStart, out frmEventViewer myViewer);

                // The entry from OtherApp is missing and the rest are newest first.
                Assert.Equal(new[] { "third", "second", "first" }, Messages(myViewer));
                DataGridViewRow myRow = F<DataGridView>(myViewer, "DGEvents").Rows[0];
                // The event ID cell holds the text "102", not a number.
                Assert.Equal(new object[] { "Error", Globals.szRegServiceName, "102" },
                    new[] { myRow.Cells["cEventLevel"].Value, myRow.Cells["cSource"].Value, myRow.Cells["cEventID"].Value });
                ucEventDetails myDetails = F<ucEventDetails>(myViewer, "myEventDetails");
                Assert.Equal("third", F<TextBox>(myDetails, "txtMessage").Text);
                Assert.Equal("Error", F<TextBox>(myDetails, "txtLevel").Text);
                // As when the main window closes, also after a category node disabled the panel:
                // the hosted viewer is closed and stops its worker.
                TreeView myTree = ClientStart.Field<TreeView>(myMain, "TVMain");
                // Clicking a category node before cleanup checks that a viewer hosted in a
                // disabled panel is still disposed.
                Call(myMain, "TVMain_NodeMouseClick", myTree, new TreeNodeMouseClickEventArgs(myTree.Nodes["KEY_SERVICES"], MouseButtons.Left, 1, 0, 0));
                myMain.CleanupForms();
                Assert.True(myViewer.IsDisposed);
            }
        }

        [Fact]
        public void NewEventsArePrependedWhenTheMainWindowRefreshesAfterAServiceCommand()
        {
            Write("a");
            Write("b");
            using (ClientStart myStart = new ClientStart())
            {
                frmMainTemplate myMain = OpenFromTopNode(myStart, out frmEventViewer myViewer);
                // A detail window open on row 0 ("b") follows its row down.
                Select(myViewer, 0);
                F<ToolStripButton>(myViewer, "cmdEventProperties").PerformClick();
                Write("c");
                Write("d", EventLogEntryType.Warning);

                // What btnStart/btnStop/btnRestart call once the service manager took the command.
                Call(myMain, "TryRefreshServiceEventViewer");

                Assert.Equal(new[] { "d", "c", "b", "a" }, Messages(myViewer));
                // The two new rows push "b" from row 0 to row 2, so the detail form's key in
                // myChildForms and its iSelectionIndex both move from 0 to 2.
                Assert.Equal(new object[] { 2 }, myViewer.myChildForms.Keys.Cast<object>().ToArray());
                Assert.Equal(2, ((frmEventViewerDetail)myViewer.myChildForms[2]).iSelectionIndex);
                myMain.CleanupForms();
            }
        }

        [Fact]
        public void TimeFilterListsOnlyEntriesWrittenAfterItsCutOff()
        {
            // The entry is aged by back-dating the file that Write returns.
            File.SetLastWriteTime(Write("two days old"), DateTime.Now.AddDays(-2));
            Write("recent");
            frmEventViewer myViewer = Open();
            Assert.Equal(new[] { "recent", "two days old" }, Messages(myViewer));

            ToolStripComboBox myTime = F<ToolStripComboBox>(myViewer, "cbTimeMode");
            // Index 3 is the third preset of FilterTimePresetsText, 24 hours; index 0 does not
            // filter.
            myTime.SelectedIndex = 3;   // Last 24 hours
            WaitIdle(myViewer);
            Assert.Equal(new[] { "recent" }, Messages(myViewer));

            myTime.SelectedIndex = 4;   // Last 7 days
            WaitIdle(myViewer);
            // Seven days include an entry that is two days old, so it is listed again.
            Assert.Equal(new[] { "recent", "two days old" }, Messages(myViewer));
        }

        [Fact]
        public void TimeFilterCutOffsFollowThePresets()
        {
            CEventHelperV1 myHelper = new CEventHelperV1();
            // A new helper has no time filter, so its cut-off is DateTime.MinValue.
            Assert.Equal(DateTime.MinValue, myHelper.GetOldestAllowedTimeForFilter());
            TimeSpan[] aSpans = { TimeSpan.FromHours(1), TimeSpan.FromHours(12), TimeSpan.FromHours(24), TimeSpan.FromDays(7), TimeSpan.FromDays(30) };
            for (int nMode = 1; nMode <= aSpans.Length; nMode++)
            {
                // Mode n runs through the preset texts 1 to 5; the cut-off's age must lie between
                // one second under the span and five seconds over it, so for one hour it must be
                // 3599 to 3605 seconds.
                myHelper.SetTimeFilterMode(CEventHelperBase.GetFilterTimeID(CEventHelperBase.FilterTimePresetsText[nMode]));
                TimeSpan myAge = DateTime.Now - myHelper.GetOldestAllowedTimeForFilter();
                Assert.InRange(myAge.TotalSeconds, aSpans[nMode - 1].TotalSeconds - 1, aSpans[nMode - 1].TotalSeconds + 5);
            }
            // A text that names no preset does not filter.
            Assert.Equal(0, CEventHelperBase.GetFilterTimeID("Yesterday"));
        }

        [Fact]
        public void TypeFilterTextSearchAndResetView()
        {
            Write("alpha one");
            Write("Beta two", EventLogEntryType.Warning);
            Write("ALPHA three", EventLogEntryType.Error);
            frmEventViewer myViewer = Open();

            ToolStripListView myTypes = F<ToolStripListView>(myViewer, "lvEventTypes");
            // Unchecking Warning removes that type from the filter once the filter is applied.
            myTypes.Items.Cast<ListViewItem>().Single(i => i.Text == "Warning").Checked = false;
            // The click on the toolbar takes the focus from the list first.
            Call(myViewer, "lvEventTypes_Leave", myTypes, EventArgs.Empty);
            F<ToolStripButton>(myViewer, "cmdFilterEvents").PerformClick();
            WaitIdle(myViewer);
            // The warning is gone and the other two stay newest first; the type filter ignores the
            // case of the messages.
            Assert.Equal(new[] { "ALPHA three", "alpha one" }, Messages(myViewer));

            // The search ignores case and matches part of the message: "Alpha T" is found in
            // "ALPHA three" but not in "alpha one".
            F<ToolStripTextBox>(myViewer, "txtSearchEvents").Text = "Alpha T";
            F<ToolStripButton>(myViewer, "cmdSearchGo").PerformClick();
            WaitIdle(myViewer);
            Assert.Equal(new[] { "ALPHA three" }, Messages(myViewer));
            F<ToolStripTextBox>(myViewer, "txtSearchEvents").Text = "gamma";
            F<ToolStripButton>(myViewer, "cmdSearchGo").PerformClick();
            WaitIdle(myViewer);
            // When the search matches nothing, the count label shows "0".
            Assert.Equal("0", F<ToolStripStatusLabel>(myViewer, "lblEventCount").Text);

            // Reset brings back all rows, checks every type again and clears the search text.
            F<ToolStripButton>(myViewer, "cmdResetView").PerformClick();
            WaitIdle(myViewer);
            Assert.Equal(new[] { "ALPHA three", "Beta two", "alpha one" }, Messages(myViewer));
            Assert.All(myTypes.Items.Cast<ListViewItem>(), i => Assert.True(i.Checked));
            Assert.Equal("", F<ToolStripTextBox>(myViewer, "txtSearchEvents").Text);
        }

        [Fact]
        public void EntryMatchRulesOfTypeMaskSourceSearchAndTime()
        {
            CEventHelperV1 myHelper = new CEventHelperV1();
            // The mask starts with all seven types; single bits go out and in once each.
            Assert.False(myHelper.SetEventTypeFilter(true, false, 4));
            Assert.True(myHelper.SetEventTypeFilter(false, true, 2));
            Assert.False(myHelper.SetEventTypeFilter(false, true, 2));
            Assert.Equal(125, myHelper.GetEventTypeFilter());

            // The first entry is back-dated by two hours so that only the one-hour filter below
            // drops it.
            File.SetLastWriteTime(Write("Service Started", EventLogEntryType.Information), DateTime.Now.AddHours(-2));
            Write("Disk almost full", EventLogEntryType.Warning);
            Write("Service started", EventLogEntryType.Error);
            Write("Service started", EventLogEntryType.Information, 100, "OtherApp");
            // Entries are read straight from the log in the order they were written, which matches
            // the positions in the arrays expected below.
            EventLogEntry[] aEntries = new EventLog("Application").Entries.Cast<EventLogEntry>().ToArray();
            Func<bool[]> fnMatches = () => aEntries.Select(e => myHelper.EntryMatchesCurrentFilters(e, myHelper.GetOldestAllowedTimeForFilter())).ToArray();

            // The source is given in upper case, yet the service's entries still match, so the
            // source comparison ignores case.
            myHelper.SetEventSourceFilter(Globals.szRegServiceName.ToUpper());
            Assert.Equal(new[] { true, false, true, false }, fnMatches());   // no warnings, service's source only
            // Adding the full mask 127 brings every type back, so only the search and the source
            // decide the next result.
            myHelper.SetEventTypeFilter(true, false, 127);
            myHelper.SetSearchString("SERVICE START");
            Assert.Equal(new[] { true, false, true, false }, fnMatches());   // any case, part of the message
            // Mode 1 is the one-hour preset, so the two-hour-old entry no longer matches.
            myHelper.SetTimeFilterMode(1);
            Assert.Equal(new[] { false, false, true, false }, fnMatches());  // last hour
            // Bit 1 is Error, the same value as EventLogEntryType.Error, as bit 2 matched Warning
            // above.
            myHelper.SetEventTypeFilter(false, true, 1);
            Assert.Equal(new[] { false, false, false, false }, fnMatches()); // errors out
        }

        [Fact]
        public void PropertiesOpenTheDetailWindowThatMovesCopiesAndCloses()
        {
            Write("a", EventLogEntryType.Information, 100);
            Write("b", EventLogEntryType.Warning, 101);
            Write("c", EventLogEntryType.Error, 102);
            frmEventViewer myViewer = Open();
            // Rows are newest first (c, b, a), so row 1 is "b" and the detail form is stored under
            // key 1.
            Select(myViewer, 1);
            F<ToolStripButton>(myViewer, "cmdEventProperties").PerformClick();
            frmEventViewerDetail myDetail = (frmEventViewerDetail)myViewer.myChildForms[1];
            m_Forms.Add(myDetail);
            TextBox myMessage = F<TextBox>(F<ucEventDetails>(myDetail, "myEventDetails"), "txtMessage");
            // One pump lets the detail form fill its fields before they are read.
            Application.DoEvents();
            Assert.Equal("b", myMessage.Text);

            // Up moves to the newer row above and is disabled at row 0; Down is disabled at the
            // last row.
            F<Button>(myDetail, "cmdUp").PerformClick();
            Assert.Equal("c", myMessage.Text);
            Assert.False(F<Button>(myDetail, "cmdUp").Enabled);
            F<Button>(myDetail, "cmdDown").PerformClick();
            F<Button>(myDetail, "cmdDown").PerformClick();
            Assert.Equal("a", myMessage.Text);
            Assert.False(F<Button>(myDetail, "cmdDown").Enabled);

            // The copied text names the log, the source, the ID, the category as "(0)", the level,
            // the user as N/A, the machine name and the message.
            F<Button>(myDetail, "cmdCopy").PerformClick();
            string szCopied = Clipboard.GetText();
            Assert.StartsWith("Log Name: \tApplication\r\nSource: \t" + Globals.szRegServiceName + "\r\n", szCopied);
            Assert.EndsWith("Event ID: \t100\r\nTask Category: \t(0)\r\nLevel: \t\tInformation\r\nUser: \t\tN/A\r\nComputer: \t"
                + Environment.MachineName + "\r\nDescription: \r\na\r\n\r\n", szCopied);

            F<Button>(myDetail, "cmdClose").PerformClick();
            // Either disposing or hiding the detail form is accepted.
            Assert.True(myDetail.IsDisposed || !myDetail.Visible);
            F<ToolStripButton>(myViewer, "cmdEventProperties").PerformClick();
            // Opening the properties again for the same row must give a form that is not disposed.
            Assert.False(((frmEventViewerDetail)myViewer.myChildForms[1]).IsDisposed);
            m_Forms.Add((frmEventViewerDetail)myViewer.myChildForms[1]);
        }

        [Fact]
        public void CopyTableAndDetailsOfTheSelectedEvents()
        {
            Write("a", EventLogEntryType.Information, 100);
            Write("b", EventLogEntryType.Warning, 101);
            frmEventViewer myViewer = Open();
            Select(myViewer, 0, 1);

            F<ToolStripMenuItem>(myViewer, "mnuCopyTable").PerformClick();
            // The lines are sorted because the order of the copy is not fixed, and empty entries
            // drop the final line break; each line holds the level, the time, the source, the ID
            // and "(0)", with no message.
            string[] aLines = Clipboard.GetText().Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries).OrderBy(s => s).ToArray();
            Assert.Equal(new[] {
                "Information\t" + myViewer.myEventCollection[0].TimeWritten + "\t" + Globals.szRegServiceName + "\t100\t(0)",
                "Warning\t" + myViewer.myEventCollection[1].TimeWritten + "\t" + Globals.szRegServiceName + "\t101\t(0)" }, aLines);

            F<ToolStripMenuItem>(myViewer, "mnuCopyDetails").PerformClick();
            string szDetails = Clipboard.GetText();
            // Details of both selected events are copied: the ID of "b" and the message of "a".
            Assert.Contains("Event ID: \t101\r\n", szDetails);
            Assert.Contains("Description: \r\na\r\n\r\n", szDetails);
        }

        /// <summary>Saves the selected events through the save dialog, answered with the file and type given.</summary>
        private static string Save(frmEventViewer myViewer, string szFile, int nFilterIndex)
        {
            // The dialog is filled in beforehand; the test passes filter index 1 for tab-delimited
            // text and 2 for CSV.
            SaveFileDialog myDialog = F<SaveFileDialog>(myViewer, "SFDiagEvents");
            myDialog.FileName = szFile;
            myDialog.FilterIndex = nFilterIndex;
            using (System.Windows.Forms.Timer myTimer = new System.Windows.Forms.Timer { Interval = 200 })
            {
                // PerformClick below blocks in a modal loop, and this timer still ticks inside it,
                // clicking the accept button of each open modal form so the dialog closes without
                // a user.
                myTimer.Tick += delegate
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.AcceptButton != null).ToArray())
                        f.AcceptButton.PerformClick();
                };
                myTimer.Start();
                F<ToolStripButton>(myViewer, "cmdSaveEvents").PerformClick();
            }
            // The timer is disposed before the file is read, so it cannot answer a later dialog.
            return File.ReadAllText(szFile);
        }

        [Fact]
        public void SaveSelectedEventsAsTabDelimitedTextAndAsCsv()
        {
            Write("disk \"C\" full", EventLogEntryType.Warning, 7);
            frmEventViewer myViewer = Open();
            Select(myViewer, 0);
            string szDate = myViewer.myEventCollection[0].TimeWritten.ToString();
            string szBase = Path.Combine(m_szDir, "saved");

            // In the text format the fields are separated by tabs, and the message is put in
            // quotes while the quotes inside it are left as they are.
            Assert.Equal("Level\tDate and Time\tSource\tEvent ID\tTask Category\tMessage\r\n"
                + "Warning\t" + szDate + "\t" + Globals.szRegServiceName + "\t7\t(0)\t\"disk \"C\" full\"\r\n", Save(myViewer, szBase + ".txt", 1));
            // The CSV format uses the same fields and quoting, separated by ", ".
            Assert.Equal("Level, Date and Time, Source, Event ID, Task Category, Message\r\n"
                + "Warning, " + szDate + ", " + Globals.szRegServiceName + ", 7, (0), \"disk \"C\" full\"\r\n", Save(myViewer, szBase + ".csv", 2));
        }

        [Fact]
        public void CancelStopsTheListingAndKeepsTheRowsListedSoFar()
        {
            // 150 entries keep the listing going long enough to cancel it partway through.
            for (int i = 0; i < 150; i++)
                Write("entry " + i);
            // The viewer is set up as in Open, but the timer must start before PopuplateEvents so
            // that it can click while rows are being added.
            frmEventViewer myViewer = new frmEventViewer();
            myViewer.szEventLogType = "Application";
            myViewer.szEventSourceFilter = Globals.szRegServiceName;
            m_Forms.Add(myViewer);
            DataGridView myGrid = F<DataGridView>(myViewer, "DGEvents");
            ToolStripButton myCancel = F<ToolStripButton>(myViewer, "statusCancelButton");
            bool bCancelled = false;
            // Clicks Cancel the way a user does, while the rows are being added.
            using (System.Windows.Forms.Timer myTimer = new System.Windows.Forms.Timer { Interval = 10 })
            {
                myTimer.Tick += delegate
                {
                    // The flag makes Cancel fire only once, after at least 20 rows are in the
                    // grid.
                    if (!bCancelled && myGrid.Rows.Count >= 20)
                    {
                        bCancelled = true;
                        myCancel.PerformClick();
                    }
                };
                myTimer.Start();
                myViewer.Show();
                myViewer.PopuplateEvents();
                WaitIdle(myViewer);
            }

            string[] aListed = Messages(myViewer);
            Assert.True(bCancelled);
            // Some rows but not all remain after the cancel, and because the list is newest first,
            // the newest entry heads it.
            Assert.InRange(aListed.Length, 20, 149);
            Assert.Equal("entry 149", aListed[0]);
            // The count label matches the rows kept, and Cancel is disabled once the listing has
            // stopped.
            Assert.Equal(aListed.Length.ToString(), F<ToolStripStatusLabel>(myViewer, "lblEventCount").Text);
            Assert.False(myCancel.Enabled);
        }
    }
}
