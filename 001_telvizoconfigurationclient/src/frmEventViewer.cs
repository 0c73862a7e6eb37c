/*
 * Shows the entries of one Windows event log channel in a grid, with a details panel, a time
 * filter, event-type check boxes, text search, related-event search, copy and export. A helper
 * object (myEventHelper) owns the log, the filter settings and a worker thread; callers set its
 * job, then start the thread. The public callbacks the worker can reach (InitPopulation,
 * AddEntryToDataGrid, IncrementProgressBar, FinishPopulation, CheckAbort and others) test
 * InvokeRequired and re-run themselves on the UI thread. Each grid row's Tag holds an index into
 * myEventCollection, and GridTimer_Tick fills the cell text of displayed rows later. Detail forms
 * are kept per row index in myChildForms and are rekeyed when new entries are inserted at the top.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
namespace telvizo.configuration.client
{
    /// <summary>
    /// Summary description for frmEventViewer.
    /// </summary>
    public class frmEventViewer : System.Windows.Forms.Form
    {
        /// <summary>
        /// Resource manager passed with every string key to CLanguage.GetStringFromRessource for
        /// the title, the status texts and the wait-window texts.
        /// </summary>
        System.ComponentModel.ComponentResourceManager myResources = new System.ComponentModel.ComponentResourceManager(typeof(frmEventViewer));

        /// <summary>
        /// Holds the channel, the source, time and type filters, the search string, the job code,
        /// the event log and the worker thread. Population, both searches and the prepend path all
        /// read their data through it.
        /// </summary>
        private CEventHelperV1 myEventHelper = new CEventHelperV1();

        /// <summary>
        /// Channel name given to SetEventLogChannel by PopuplateEvents. SetTitle puts it in the
        /// caption, and the "Copy details" text uses it as the log name.
        /// </summary>
        public string szEventLogType = "";
        public string szEventSourceFilter = "";
        public System.Windows.Forms.Form myParentForm = null;
        /// <summary>
        /// Set at the end of Load and cleared at the end of FormClosing. CanAccessUi requires it,
        /// so the worker callbacks do nothing before load and after close.
        /// cbTimeMode_SelectedIndexChanged also checks it, so selecting items in the combo during
        /// Load does not start a population.
        /// </summary>
        public bool bFormLoaded = false;
        /// <summary>
        /// Job code of the last job started from this form: 2 for a population or a text search, 3
        /// for a related-events search. cmdRefresh_Click replays the job by this code, and
        /// PrependNewServiceEvents does nothing while it is 3.
        /// </summary>
        public int iLastJobDone = 0;
        /// <summary>
        /// Raised by AbortThread while it waits for the worker and cleared in its finally block.
        /// CheckAbort reports it, and both the tagging loop in FinishPopulation and the fill loop
        /// in GridTimer_Tick stop when it is set.
        /// </summary>
        public bool bAbortOperation = false;
        /// <summary>
        /// True while DGEvents_Sorted fills cells and sorts again. The Sort call in ResetSortOrder
        /// raises Sorted a second time, and this flag makes that nested call skip the fill, so the
        /// handler does not recurse.
        /// </summary>
        public bool bSortOrderHelper = false;
        /// <summary>
        /// True while the event-type list has focus. Refresh, reset and prepend return early while
        /// it is set. Type changes take effect in lvEventTypes_Leave.
        /// </summary>
        public bool bIsInListView = false;

        /// <summary>
        /// Detail forms keyed by grid row index. Load creates the list, FormClosing closes its
        /// forms, and ShiftOpenDetailFormsForPrependedRows rebuilds it with shifted keys.
        /// </summary>
        public SortedList myChildForms = null;

        /// <summary>
        /// When set, every Event ID this form shows, copies or sorts on is InstanceId masked to its
        /// low 30 bits, minus 4096.
        /// </summary>
        private bool bAdd4096VistaSpecial = false;
        /// <summary>
        /// Copies the flag to this form and to the embedded details panel. DGEvents_CellDoubleClick
        /// passes it on to each new detail form.
        /// </summary>
        public void SetAdd4096VistaSpecial(bool bNew)
        {
            bAdd4096VistaSpecial = bNew;
            // propagate same flag to the detail-panel
            myEventDetails.bAdd4096VistaSpecial = bNew;
        }

        /// <summary>
        /// Entries of the current log. A row Tag is an int index into this collection.
        /// InitPopulation and PrependNewServiceEvents replace it, and after a replacement
        /// RemapRowTagsToEventCollection realigns the tags by record index.
        /// </summary>
        public EventLogEntryCollection myEventCollection = null;
        /// <summary>
        /// Count of myEventCollection, taken in InitPopulation. For job 1, FinishPopulation tags
        /// rows starting from iEventCount - 1.
        /// </summary>
        public int iEventCount = 0;
        /// <summary>
        /// Grid row index of the event shown in the details panel, or -1 before any event is shown.
        /// DGEvents_SelectionChanged compares against it so that it does not reload the same row.
        /// </summary>
        public int iCurrentViewedIndex = -1;

        /// <summary>
        /// Limit for the first prepend into an empty grid. If 500 entries match the filters, only
        /// the newest 32 are inserted.
        /// </summary>
        private const int MaxPrependWhenNoBaseline = 32;

        /// <summary>
        /// Running progress count. IncrementProgressBar adds to it and copies it to the bar, and
        /// InitProgressBar resets it to 0.
        /// </summary>
        private int iCurrentProgressValue;
        /// <summary>
        /// The designer sets a 1 ms interval. Scroll, sort and FinishPopulation enable it, and each
        /// tick runs one fill pass over the displayed rows and then disables it.
        /// </summary>
        private Timer GridTimer;
        private DataGridView DGEvents;
        private ImageList ILLevel;
        private DataGridViewImageColumn dataGridViewImageColumn1;
        private SaveFileDialog SFDiagEvents;

        private System.ComponentModel.IContainer components = null;
        private ToolStrip TSActions;
        private StatusStrip STBEvents;
        private ToolStripStatusLabel tslblEventCount;
        private ToolStripStatusLabel lblEventCount;
        private ToolStripLabel lblFilterOptions;
        private ToolStripComboBox cbTimeMode;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripLabel lblTools;
        private ToolStripButton cmdRefresh;
        private ToolStripButton cmdSearch;
        private ToolStripButton cmdFilterEvents;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripLabel lblActions;
        private ToolStripButton cmdEventProperties;
        private ToolStripButton cmdSaveEvents;
        private DataGridViewImageColumn cLevelImage;
        private DataGridViewTextBoxColumn cEventIndex;
        private DataGridViewTextBoxColumn cEventLevel;
        private DataGridViewTextBoxColumn cDateTime;
        private DataGridViewTextBoxColumn cSource;
        private DataGridViewTextBoxColumn cEventID;
        private DataGridViewTextBoxColumn cTaskCategory;
        private ContextMenuStrip ctxGridMenu;
        private ToolStripMenuItem mnuEventProperties;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem mnuCopy;
        private ToolStripMenuItem mnuCopyTable;
        private ToolStripMenuItem mnuCopyDetails;
        private ToolStripMenuItem mnuSaveSelectedEvents;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripMenuItem mnuRefresh;
        private ToolStripMenuItem mnuResetView;
        private SplitContainer SplitMain;
        private SplitContainer SplitDetail;
        private ucEventDetails myEventDetails;
        private ToolStripButton cmdResetView;
        private ToolStripListView lvEventTypes;
        private ToolStripLabel lblFilterEventTypes;

        public frmEventViewer()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Sets the title, creates the child-form list and fills the filter controls. A non-zero
        /// saved time mode is then applied to both the combo and the helper. bFormLoaded is set
        /// last, so the combo changes made here do not trigger PopuplateEvents.
        /// </summary>
        private void frmEventViewer_Load(object sender, System.EventArgs e)
        {
            SetTitle();

            myChildForms = new SortedList();

            InitActionControls();

            if (Properties.Settings.Default.frmEventViewer_nDefaultTimeMode != 0)
            {
                // The saved setting indexes FilterTimePresetsText. Assigning Text selects the
                // matching combo item, and the same text is mapped back to a filter ID for the
                // helper.
                cbTimeMode.Text = CEventHelperBase.FilterTimePresetsText[Properties.Settings.Default.frmEventViewer_nDefaultTimeMode];
                myEventHelper.SetTimeFilterMode(CEventHelperBase.GetFilterTimeID(cbTimeMode.Text));
            }

            this.bFormLoaded = true;
        }

        /// <summary>
        /// Fills the time-mode combo and the event-type list. Their item texts are later matched
        /// against FilterTimePresetsText and against the case labels in lvEventTypes_Leave.
        /// </summary>
        private void InitActionControls()
        {
            // Removes the seven items the designer loaded from resources, so the combo holds only
            // the six presets (indices 0 to 5).
            cbTimeMode.Items.Clear();
            cbTimeMode.Items.Add(CEventHelperBase.FilterTimePresetsText[0]);
            cbTimeMode.Items.Add(CEventHelperBase.FilterTimePresetsText[1]);
            cbTimeMode.Items.Add(CEventHelperBase.FilterTimePresetsText[2]);
            cbTimeMode.Items.Add(CEventHelperBase.FilterTimePresetsText[3]);
            cbTimeMode.Items.Add(CEventHelperBase.FilterTimePresetsText[4]);
            cbTimeMode.Items.Add(CEventHelperBase.FilterTimePresetsText[5]);
            // This raises SelectedIndexChanged. The handler ignores it because bFormLoaded is
            // still false.
            cbTimeMode.SelectedIndex = 0;

            // Group keys used by AddListViewItemHelper to look up each item's group.
            lvEventTypes.Groups.Add("CommonTypes", "Common EventTypes");
            lvEventTypes.Groups.Add("OldTypes", "Security EventTypes");
            lvEventTypes.Groups.Add("NewTypes", "New EventTypes");

            // Item texts must match the case labels in lvEventTypes_Leave, or the item maps to
            // flag 0. Image keys refer to ILLevel, which the designer sets as the list's
            // SmallImageList. All items start checked.
            AddListViewItemHelper(lvEventTypes, "CommonTypes", true, "Information", "Information");
            AddListViewItemHelper(lvEventTypes, "CommonTypes", true, "Warning", "Warning");
            AddListViewItemHelper(lvEventTypes, "CommonTypes", true, "Error", "Error");
            AddListViewItemHelper(lvEventTypes, "OldTypes", true, "Audit Success", "AuditSuccess");
            AddListViewItemHelper(lvEventTypes, "OldTypes", true, "Audit Failure", "AuditFailure");

            // On a major OS version of 5 or lower, the list is shown without group headers.
            if (!(CMisc.GetMajorOsVersion() > 5))
                lvEventTypes.ShowGroups = false;
        }

        /// <summary>
        /// Builds one checked or unchecked item, attaches it to the group named by szGroup and
        /// appends it to the list.
        /// </summary>
        private void AddListViewItemHelper(ToolStripListView myListView, string szGroup, bool bChecked, string szName, string szImageKey)
        {
            System.Windows.Forms.ListViewItem itmX = new System.Windows.Forms.ListViewItem(szName);
            itmX.Group = myListView.Groups[szGroup];
            itmX.Checked = bChecked;
            itmX.ImageKey = szImageKey;
            myListView.Items.Add(itmX);
        }

        /// <summary>
        /// True when the form is loaded, not disposed and its window handle exists.
        /// </summary>
        private bool CanAccessUi()
        {
            // Every cross-thread entry point checks this first. Once it turns false, those methods
            // return without touching any control.
            return !IsDisposed && IsHandleCreated && bFormLoaded;
        }

        /// <summary>
        /// Runs method on the UI thread. From another thread it uses Invoke, which blocks the
        /// caller until the UI thread has run it; on the UI thread it calls DynamicInvoke directly.
        /// Returns false when the UI can no longer be reached. The two caught exception types cover
        /// a form disposed, or a handle destroyed, between the check and the call.
        /// </summary>
        private bool TryInvoke(Delegate method, params object[] args)
        {
            if (!CanAccessUi())
                return false;
            try
            {
                if (InvokeRequired)
                    Invoke(method, args);
                else
                    method.DynamicInvoke(args);
                return true;
            }
            catch (ObjectDisposedException)
            {
                return false;
            }
            catch (InvalidOperationException)
            {
                return false;
            }
        }

        /// <summary>
        /// Order matters: the timer stops first so no tick touches the grid, then AbortThread waits
        /// for the worker while the UI still exists. The helper is then told to abort, its thread
        /// is interrupted and it is detached from this form. Open detail forms are closed, and
        /// bFormLoaded is cleared last, which turns every later callback into a no-op.
        /// </summary>
        private void frmEventViewer_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            try
            {
                GridTimer.Enabled = false;
                AbortThread();
                myEventHelper.SetAbortThread(true);
                // Interrupt the worker thread
                if (myEventHelper.myThread != null)
                {
                    try
                    {
                        // Interrupt wakes the worker if it is blocked in a sleep or wait. Any
                        // exception from it is ignored so that closing continues.
                        myEventHelper.myThread.Interrupt();
                    } catch (Exception) { /*ignore*/ }
                }
                myEventHelper.SetfrmEventViewer(null);

                if (myChildForms != null)
                {
                    foreach (DictionaryEntry oEntry in myChildForms)
                    {
                        frmEventViewerDetail chldForm = (frmEventViewerDetail)oEntry.Value;
                        if (chldForm != null)
                        {
                            if (!chldForm.IsDisposed)
                                chldForm.Close();
                        }
                    }
                }

                bFormLoaded = false;
            }
            catch (Exception ex)
            {
                CMisc.HandleException("frmEventViewer_FormClosing frmEventViewer", ex, false);
            }
        }

        /// <summary>
        /// Fills newly scrolled-in rows on the next timer tick rather than inside the scroll event.
        /// </summary>
        private void DGEvents_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
        {
            GridTimer.Enabled = true;
        }

        /// <summary>
        /// The context menu is enabled only when the first selected row has a Tag, that is, when it
        /// maps to an event entry.
        /// </summary>
        private void SetContextMenuItems()
        {
            if (DGEvents.SelectedRows.Count > 0 && DGEvents.SelectedRows[0].Tag != null)
            {
                ctxGridMenu.Enabled = true;
            }
            else ctxGridMenu.Enabled = false;
        }

        private void DGEvents_SelectionChanged(object sender, System.EventArgs e)
        {
            // Only refill the details when another row is selected or no event is shown yet.
            if (DGEvents.SelectedRows.Count > 0 && DGEvents.SelectedRows[0].Tag != null &&
                (DGEvents.SelectedRows[0].Index != iCurrentViewedIndex || !myEventDetails.bShowingEvent))
                FillDetailsFromSelectedRow(DGEvents.SelectedRows[0]);
            SetContextMenuItems();
        }

        /// <summary>
        /// Rows get their text lazily, so cells of rows that were never displayed are null and
        /// would sort badly. Starting at the first displayed row and walking down the visible rows,
        /// this fills only the sorted column from each row's entry, then sorts again by the same
        /// column and direction. Rows above the first displayed row are not filled here. Afterwards
        /// the timer fills the other columns of the displayed rows.
        /// </summary>
        private void DGEvents_Sorted(object sender, System.EventArgs e)
        {
            CWaitWindowHelper myTimer = new CWaitWindowHelper();
            myTimer.szDetail = CLanguage.GetStringFromRessource("szSortingByColumn", "Sorting by Column", myResources) +
                " '" + DGEvents.SortedColumn.HeaderText + "'";
            myTimer.myParentForm = this;

            if (!bSortOrderHelper)
            {
                int iRow = 0;
                int iTemp = DGEvents.Rows.GetLastRow(DataGridViewElementStates.None);

                SetWorkingStatus(CLanguage.GetStringFromRessource("szSortingByColumn", "Sorting by Column", myResources) +
                    " '" + DGEvents.SortedColumn.HeaderText + "'");
                // Lets the status text and cursor repaint before the long walk starts.
                Application.DoEvents();

                bSortOrderHelper = true;
                try
                {
                    SetWaitCursorStatus(true);

                    DataGridViewRow dgRow = DGEvents.Rows[DGEvents.FirstDisplayedScrollingRowIndex];
                    while ((dgRow != null) && (iRow != -1))
                    {
                        // Only empty cells are filled; cells that already have text keep their
                        // value.
                        if (dgRow.Cells[DGEvents.SortedColumn.Name].Value == null)
                        {
                            EventLogEntry myLogEntry = myEventCollection[(int)dgRow.Tag];

                            switch (DGEvents.SortedColumn.Name)
                            {
                                case "cEventLevel":
                                    dgRow.Cells["cEventLevel"].Value = myLogEntry.EntryType.ToString();
                                    break;
                                case "cDateTime":
                                    dgRow.Cells["cDateTime"].Value = myLogEntry.TimeWritten.ToString();
                                    break;
                                case "cSource":
                                    dgRow.Cells["cSource"].Value = myLogEntry.Source;
                                    break;
                                case "cEventID":
                                    {
                                        // Same Event ID rule as the other display paths: keep the
                                        // low 30 bits of InstanceId, then subtract 4096 when
                                        // bAdd4096VistaSpecial is set.
                                        int iInstId = (int)(myLogEntry.InstanceId & 1073741823L);
                                        if (bAdd4096VistaSpecial) iInstId -= 4096;
                                        dgRow.Cells["cEventID"].Value = iInstId.ToString();
                                    }
                                    break;
                                case "cTaskCategory":
                                    dgRow.Cells["cTaskCategory"].Value = myLogEntry.Category;
                                    break;
                            }
                        }
                        // GetNextRow with Visible skips hidden rows, such as rows removed by the
                        // type filter. It returns -1 after the last row, which ends the loop.
                        iRow = DGEvents.Rows.GetNextRow(dgRow.Index, DataGridViewElementStates.Visible);

                        if (iRow != -1) dgRow = DGEvents.Rows[iRow];
                        else dgRow = null;

                        myTimer.CheckTimer();
                    }
                }
                catch (Exception ex)
                {
                    CMisc.HandleException("DGEvents_Sorted frmEventViewer", ex);
                }
                finally
                {
                    // ResetSortOrder runs while bSortOrderHelper is still true, so the Sorted
                    // event it raises skips the fill. The flag is cleared only after that.
                    myTimer.AbortThread();
                    SetWaitCursorStatus(false);
                    ResetSortOrder();
                    bSortOrderHelper = false;
                    ResetWorkingStatus();
                }
            }

            GridTimer.Enabled = true;
        }

        /// <summary>
        /// Sorts again by the current column, descending if the grid is descending and ascending
        /// otherwise, so the rows whose cells were just filled move into place.
        /// </summary>
        private void ResetSortOrder()
        {
            ListSortDirection direction = ListSortDirection.Ascending;
            if (DGEvents.SortOrder == SortOrder.Descending)
                direction = ListSortDirection.Descending;
            DGEvents.Sort(DGEvents.SortedColumn, direction);
        }

        /// <summary>
        /// Search for related Events based on the current selected row
        /// </summary>
        public void SearchForRelatedEvents()
        {
            try
            {
                if (DGEvents.SelectedRows.Count > 0)
                {
                    if (DGEvents.SelectedRows[0].Tag != null)
                    {
                        EventLogEntry myEventEntry = myEventCollection[(int)DGEvents.SelectedRows[0].Tag];

                        AbortThread();
                        DGEvents.Rows.Clear();

                        myEventHelper.SetfrmEventViewer(this);
                        myEventHelper.SetRelatedEntry(myEventEntry);
                        myEventHelper.SetJob(3);
                        myEventHelper.SetSearchString(null);
                        iLastJobDone = 3;

                        SetWorkingStatus(CLanguage.GetStringFromRessource("szSearchingForEvents", "Searching for related Events", myResources));
                        myEventHelper.StartThread();
                    }
                }
            }
            catch (Exception ex)
            {
                CMisc.HandleException("SearchForRelatedEvents frmEventViewer", ex);
            }
        }

        /// <summary>
        /// Search for an Event
        /// </summary>
        public void SearchForEvent(string szSearch)
        {
            try
            {
                AbortThread();
                DGEvents.Rows.Clear();

                myEventHelper.SetfrmEventViewer(this);

                if (szSearch != null)
                    myEventHelper.SetSearchString(szSearch);
                myEventHelper.SetJob(2);
                iLastJobDone = 2;

                SetWorkingStatus(CLanguage.GetStringFromRessource("szSearchingFor", "Searching for", myResources) + " '" + szSearch + "'");
                myEventHelper.StartThread();
            }
            catch (Exception ex)
            {
                CMisc.HandleException("SearchForEvent frmEventViewer", ex);
            }
        }
        /// <summary>
        /// Clears the grid and starts job 2 with the channel, the source filter and no search
        /// string. It does not abort a running job itself; the time-mode and reset handlers call
        /// AbortThread before calling it.
        /// </summary>
        public void PopuplateEvents()
        {
            try
            {
                // Before initialization, clear the datagrid
                DGEvents.Rows.Clear();

                myEventHelper.SetfrmEventViewer(this);
                myEventHelper.SetEventLogChannel(szEventLogType);
                myEventHelper.SetEventSourceFilter(szEventSourceFilter);
                myEventHelper.SetSearchString(null);
                myEventHelper.SetJob(2);
                iLastJobDone = 2;

                SetWorkingStatus(CLanguage.GetStringFromRessource("szInitView", "Initialising EventView ...", myResources));
                myEventHelper.StartThread();
            }
            catch (Exception ex)
            {
                CMisc.HandleException("PopuplateEvents frmEventViewer", ex);
            }
        }

        /// <summary>
        /// Inserts event log entries newer than the highest record index shown in the grid at the top of the grid.
        /// Compares EventLogEntry.Index (not the row tag) to find what is missing. With an empty grid, at most
        /// MaxPrependWhenNoBaseline matching entries are added. Nothing happens while related events are shown.
        /// </summary>
        public void PrependNewServiceEvents()
        {
            // Nothing is prepended before load or while the type list has focus.
            if (!bFormLoaded || CheckForIsInListView())
                return;

            if (iLastJobDone == 3)
                return;

            try
            {
                // If the helper's active job cannot be cancelled within the given argument, this
                // round is skipped and the grid stays unchanged.
                if (!myEventHelper.TryCancelActiveEventJob(500))
                    return;

                // Record indices are written into cEventIndex before the collection is replaced.
                // The maximum and the remap then read record indices from the cells, not from tags
                // that the reload can make stale.
                EnsureAllRowsStoreEventRecordIndex();

                // Example: a grid of 40 rows whose highest record index is 1200 gives iMaxInGrid
                // 1200. An empty grid gives -1 and enters first-load mode. Rows from which no
                // index can be read also give -1; the call then returns, because there is no
                // baseline to compare new entries against.
                int iMaxInGrid = GetMaxDisplayedEventRecordIndex();
                bool bHaveEmptyGridFirstLoad = iMaxInGrid < 0 && DGEvents.Rows.Count == 0;
                if (iMaxInGrid < 0 && !bHaveEmptyGridFirstLoad)
                    return;

                // The log is closed and fetched again, and its Entries replace myEventCollection.
                // Tags are remapped right away, before any later code indexes the collection
                // through a row Tag.
                myEventHelper.CloseEventLog();
                EventLog myCurrentEventLog = myEventHelper.GetEventLog();
                if (myCurrentEventLog == null)
                    return;

                myEventCollection = myCurrentEventLog.Entries;
                RemapRowTagsToEventCollection();

                // Oldest time allowed by the current time filter.
                DateTime oldestAllowedTime = myEventHelper.GetOldestAllowedTimeForFilter();

                List<KeyValuePair<EventLogEntry, int>> prepend = new List<KeyValuePair<EventLogEntry, int>>();
                int entryScanIndex;
                // Scans from the end of the collection, treating it as the newest part. Example:
                // with iMaxInGrid 1200 and the collection ending in records 1200, 1201, 1202 and
                // 1203, the scan takes 1203, 1202 and 1201 if they pass the filters, and stops at
                // 1200. In first-load mode it does not stop on indices and ends after
                // MaxPrependWhenNoBaseline matches.
                for (entryScanIndex = myEventCollection.Count - 1; entryScanIndex >= 0; entryScanIndex--)
                {
                    EventLogEntry candidate = myEventCollection[entryScanIndex];
                    if (!bHaveEmptyGridFirstLoad && candidate.Index <= iMaxInGrid)
                        break;
                    if (myEventHelper.EntryMatchesCurrentFilters(candidate, oldestAllowedTime))
                    {
                        prepend.Add(new KeyValuePair<EventLogEntry, int>(candidate, entryScanIndex));
                        if (bHaveEmptyGridFirstLoad && prepend.Count >= MaxPrependWhenNoBaseline)
                            break;
                    }
                }

                // The list is newest first, so inserting from its end puts the newest entry in row
                // 0. Inserting 1201, then 1202, then 1203 at the top leaves the rows in the order
                // 1203, 1202, 1201.
                for (int k = prepend.Count - 1; k >= 0; k--)
                    InsertEntryAtTop(prepend[k].Key, prepend[k].Value);

                // Every existing row moved down by prepend.Count, so the detail-form keys move by
                // the same amount.
                ShiftOpenDetailFormsForPrependedRows(prepend.Count);
                UpdateEventCount();
            }
            catch (Exception ex)
            {
                CMisc.HandleException("PrependNewServiceEvents frmEventViewer", ex, false);
            }
        }

        /// <summary>
        /// Fills the cEventIndex cell from the collection entry named by the row tag wherever that cell is still empty.
        /// </summary>
        private void EnsureAllRowsStoreEventRecordIndex()
        {
            if (myEventCollection == null)
                return;
            foreach (DataGridViewRow row in DGEvents.Rows)
                EnsureRowStoresEventRecordIndex(row);
        }

        /// <summary>
        /// Leaves the row unchanged when cEventIndex already has a value, when it has no Tag, or
        /// when the Tag lies outside the collection.
        /// </summary>
        private void EnsureRowStoresEventRecordIndex(DataGridViewRow row)
        {
            if (row.Cells["cEventIndex"].Value != null)
                return;
            if (row.Tag == null || myEventCollection == null)
                return;
            int collectionIndex = (int)row.Tag;
            if (collectionIndex < 0 || collectionIndex >= myEventCollection.Count)
                return;
            row.Cells["cEventIndex"].Value = myEventCollection[collectionIndex].Index.ToString();
        }

        // Row Tag = index into myEventCollection; the record index comes from cEventIndex or, failing that, from the tag.
        private bool TryGetEventRecordIndexFromRow(DataGridViewRow row, out int recordIndex)
        {
            return TryGetEventRecordIndexFromRow(row, out recordIndex, false);
        }

        /// <summary>
        /// With bPreferCellOnly true, only a parseable cEventIndex value counts. With it false, a
        /// missing or unparseable cell falls back to the entry named by the Tag. Example: a cell
        /// holding "1205" gives 1205; a null cell and Tag 3 give myEventCollection[3].Index.
        /// </summary>
        private bool TryGetEventRecordIndexFromRow(DataGridViewRow row, out int recordIndex, bool bPreferCellOnly)
        {
            recordIndex = -1;
            // cEventIndex may be null vs parse failure: still fall back to tag.
            if (row.Cells["cEventIndex"].Value != null)
            {
                if (int.TryParse(row.Cells["cEventIndex"].Value.ToString(), out recordIndex))
                    return true;
                if (bPreferCellOnly)
                    return false;
            }
            if (bPreferCellOnly)
                return false;
            if (row.Tag == null || myEventCollection == null)
                return false;
            int collectionIndex = (int)row.Tag;
            if (collectionIndex < 0 || collectionIndex >= myEventCollection.Count)
                return false;
            recordIndex = myEventCollection[collectionIndex].Index;
            return true;
        }

        /// <summary>
        /// Largest record index over all rows, hidden ones included. Rows that yield no index are
        /// skipped, and the result is -1 when none does.
        /// </summary>
        private int GetMaxDisplayedEventRecordIndex()
        {
            int max = -1;
            foreach (DataGridViewRow row in DGEvents.Rows)
            {
                if (!TryGetEventRecordIndexFromRow(row, out int idx)) continue;
                if (idx > max)
                    max = idx;
            }
            return max;
        }

        /// <summary>
        /// Inserting at row 0 moves every existing row index up by one. Unlike the lazy path, the
        /// new row's cells are filled at once.
        /// </summary>
        private void InsertEntryAtTop(EventLogEntry entry, int collectionIndex)
        {
            DGEvents.Rows.Insert(0, 1);
            DataGridViewRow newRow = DGEvents.Rows[0];
            newRow.Tag = collectionIndex;
            FillEventLogRowCells(newRow, entry);
        }

        /// <summary>
        /// Writes every cell without regard to the row's display state or existing values. Entry
        /// types outside the five handled ones get the "unknown" image.
        /// </summary>
        private void FillEventLogRowCells(DataGridViewRow myRow, EventLogEntry myLogEntry)
        {
            myRow.Cells["cEventIndex"].Value = myLogEntry.Index.ToString();
            myRow.Cells["cEventLevel"].Value = myLogEntry.EntryType.ToString();
            myRow.Cells["cDateTime"].Value = myLogEntry.TimeWritten.ToString();
            myRow.Cells["cSource"].Value = myLogEntry.Source;
            int iInstId = (int)(myLogEntry.InstanceId & 1073741823L);
            if (bAdd4096VistaSpecial) iInstId -= 4096;
            myRow.Cells["cEventID"].Value = iInstId.ToString();
            myRow.Cells["cTaskCategory"].Value = myLogEntry.Category;

            DataGridViewImageCell myImageCell = (DataGridViewImageCell)myRow.Cells["cLevelImage"];
            switch (myLogEntry.EntryType)
            {
                case EventLogEntryType.Information:
                    myImageCell.Value = ILLevel.Images["Information"];
                    break;
                case EventLogEntryType.Warning:
                    myImageCell.Value = ILLevel.Images["Warning"];
                    break;
                case EventLogEntryType.Error:
                    myImageCell.Value = ILLevel.Images["Error"];
                    break;
                case EventLogEntryType.SuccessAudit:
                    myImageCell.Value = ILLevel.Images["AuditSuccess"];
                    break;
                case EventLogEntryType.FailureAudit:
                    myImageCell.Value = ILLevel.Images["AuditFailure"];
                    break;
                default:
                    myImageCell.Value = ILLevel.Images["unknown"];
                    break;
            }
        }

        /// <summary>
        /// Maps record index to position in myEventCollection. For a duplicated record index the
        /// first position wins. The map is empty when there is no collection.
        /// </summary>
        private Dictionary<int, int> BuildEventRecordIndexMap()
        {
            var map = new Dictionary<int, int>();
            if (myEventCollection == null)
                return map;
            for (int i = 0; i < myEventCollection.Count; i++)
            {
                int idx = myEventCollection[i].Index;
                if (!map.ContainsKey(idx))
                    map[idx] = i;
            }
            return map;
        }

        /// <summary>
        /// After the collection is read again, align the row tags to the collection by record index.
        /// Uses the record index from cEventIndex only on this path (not row.Tag) so a wrong tag cannot overwrite a good index.
        /// </summary>
        private void RemapRowTagsToEventCollection()
        {
            if (myEventCollection == null)
                return;
            Dictionary<int, int> indexToCollectionIndex = BuildEventRecordIndexMap();
            foreach (DataGridViewRow row in DGEvents.Rows)
            {
                if (!TryGetEventRecordIndexFromRow(row, out int recordIndex, true))
                    continue;
                // A row whose record index is missing from the new collection keeps its old Tag.
                if (indexToCollectionIndex.TryGetValue(recordIndex, out int newTag))
                    row.Tag = newTag;
            }
        }

        /// <summary>
        /// After N rows are prepended at the grid top, existing rows shift down by N. Selection
        /// indices in child detail forms must be increased by the same amount so they keep pointing at the same row.
        /// </summary>
        private void ShiftOpenDetailFormsForPrependedRows(int prependedCount)
        {
            if (prependedCount <= 0 || myChildForms == null || myChildForms.Count == 0)
                return;

            // A new SortedList is built rather than rekeying in place, since keys cannot change
            // while the list is enumerated. Null or disposed forms are dropped. Example: forms at
            // rows 0 and 5 with 2 rows prepended end up at keys 2 and 7, and each form's own
            // selection index also moves by 2.
            var newChildForms = new SortedList();
            foreach (DictionaryEntry oEntry in myChildForms)
            {
                frmEventViewerDetail chldForm = (frmEventViewerDetail)oEntry.Value;
                if (chldForm == null || chldForm.IsDisposed)
                    continue;
                int newIndex = (int)oEntry.Key + prependedCount;
                chldForm.ShiftSelectionIndex(prependedCount);
                newChildForms.Add(newIndex, chldForm);
            }
            myChildForms = newChildForms;
        }

        /// <summary>
        /// Iterates only the form's direct children. The designer adds only SplitMain, so this
        /// enables or disables the whole layout inside it.
        /// </summary>
        public void SetEnableStateAllControls(bool bState)
        {
            foreach (Control ctrl in Controls)
            {
                ctrl.Enabled = bState;
            }
        }

        /// <summary>
        /// Marshals to the UI thread when needed. The time combo, type list, filter, search,
        /// properties and save buttons and the grid all take the same state.
        /// </summary>
        public void SetEnabledStatusFilterControls(bool bStatus)
        {
            if (!CanAccessUi())
                return;
            if (InvokeRequired)
            {
                SetEnabledStatusFilterControlsCallback d = new SetEnabledStatusFilterControlsCallback(SetEnabledStatusFilterControls);
                TryInvoke(d, new object[] { bStatus });
            }
            else
            {
                try
                {
                    cbTimeMode.Enabled = bStatus;
                    lvEventTypes.Enabled = bStatus;
                    cmdFilterEvents.Enabled = bStatus;
                    cmdSearch.Enabled = bStatus;
                    cmdEventProperties.Enabled = bStatus;
                    cmdSaveEvents.Enabled = bStatus;
                    DGEvents.Enabled = bStatus;
                }
                catch (Exception ex)
                {
                    CMisc.HandleException("SetEnabledStatusFilterControls frmEventViewer", ex);
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread. It takes the helper's current list as myEventCollection and
        /// records its count, then sets the progress bar to iMax steps. For job 1 it adds iMax
        /// empty rows at once, which FinishPopulation later tags. Controls are disabled for the
        /// duration and re-enabled in finally.
        /// </summary>
        public void InitPopulation(int iMax, int iJobCode)
        {
            if (!CanAccessUi())
                return;
            if (InvokeRequired)
            {
                InitPopulationCallback d = new InitPopulationCallback(InitPopulation);
                TryInvoke(d, new object[] { iMax, iJobCode });
            }
            else
            {
                try
                {
                    SetEnableStateAllControls(false);

                    Cursor = Cursors.WaitCursor;

                    myEventCollection = myEventHelper.GetCurrentEventList();

                    iEventCount = myEventCollection.Count;
                    InitProgressBar(iMax, ProgressBarStyle.Continuous);

                    if (iJobCode == 1)
                    {
                        if (iMax > 0)
                            DGEvents.Rows.Add(iMax);
                    }
                }
                catch (System.NullReferenceException ex)
                {
                    CMisc.HandleException("InitPopulation", ex, false, false);
                }
                catch (System.Exception ex)
                {
                    CMisc.HandleException("InitPopulation frmEventViewer", ex);
                }
                finally
                {
                    Cursor = Cursors.Default;
                    SetEnableStateAllControls(true);
                }
            }
        }

        public void UpdateEventCount()
        {
            int iVisibleCount = DGEvents.Rows.GetRowCount(DataGridViewElementStates.Visible);
            lblEventCount.Text = iVisibleCount.ToString();
        }

        /// <summary>
        /// Runs on the UI thread. For job 1, the rows pre-added by InitPopulation are tagged from
        /// the top with collection indices counting down from iEventCount - 1. For example, 100
        /// entries give row 0 Tag 99 and row 99 Tag 0. The loop stops early once CheckAbort(true)
        /// reports an abort, which also clears the flag. Every job then resets the progress bar and
        /// the status text.
        /// </summary>
        public void FinishPopulation(int iJobCode)
        {
            if (!CanAccessUi())
                return;
            if (InvokeRequired)
            {
                FinishPopulationCallback d = new FinishPopulationCallback(FinishPopulation);
                TryInvoke(d, new object[] { iJobCode });
            }
            else
            {
                // While true, reaching a row that is not displayed runs a fill pass over the
                // displayed rows, which are already tagged by then. With type filter 127 this
                // happens only once.
                bool bControlFlag = true;

                try
                {
                    SetEnableStateAllControls(false);
                    Cursor = Cursors.WaitCursor;

                    if (iJobCode == 1)
                    {
                        // Tag the rows from the top with collection indices running from the newest entry downwards.
                        DataGridViewRow dgRow = null;
                        int iCollectionIndex = iEventCount - 1;

                        for (int i = 0; (i < DGEvents.Rows.Count) && (CheckAbort(true) == false); ++i)
                        {
                            dgRow = DGEvents.Rows[i];
                            dgRow.Tag = iCollectionIndex;

                            if (bControlFlag)
                            {
                                if (
                                    (dgRow.State != (DataGridViewElementStates.Displayed | DataGridViewElementStates.Selected |
                                           DataGridViewElementStates.Visible)) &&
                                    (dgRow.State !=
                                     (DataGridViewElementStates.Displayed | DataGridViewElementStates.Visible))
                                    )
                                {
                                    GridTimer_Tick(null, null);
                                    // Workaround to avoid a strange bug
                                    if (myEventHelper.GetEventTypeFilter() == 127)
                                        bControlFlag = false;
                                }
                            }

                            // One progress step per tagged row, so the bar's maximum should equal
                            // the number of pre-added rows.
                            IncrementProgressBar(1);

                            --iCollectionIndex;
                        }
                    }

                    FinishProgressBar();
                }
                catch (System.Exception ex)
                {
                    CMisc.HandleException("FinishPopulation frmEventViewer", ex);
                }
                finally
                {
                    if (iJobCode == 1)
                    {
                        // Only run GridTimer once more if it was not stopped above
                        if (bControlFlag)
                        {
                            GridTimer_Tick(null, null);
                        }
                        // Job 1 runs the final fill pass directly rather than through the timer,
                        // then loads the details of the selected row.
                        DGEvents_SelectionChanged(null, null);
                    }
                    else
                    {
                        // Rows added one by one get their text only while displayed, and Mono
                        // marks rows displayed when it paints them: the timer fills them after
                        // that (also after a cancel), and the details show the selected row.
                        GridTimer.Enabled = true;
                        // Job 0 comes from AbortThread. It enables the timer but does not touch
                        // the details, which AbortThread clears right after.
                        if (iJobCode != 0)
                            DGEvents_SelectionChanged(null, null);
                    }

                    ResetWorkingStatus();
                    Cursor = Cursors.Default;
                    SetEnableStateAllControls(true);
                }
            }
        }

        /// <summary>
        /// Besides the cursor, this disables the TSActions toolbar while busy, so no filter or
        /// action can start a second job.
        /// </summary>
        public void SetWaitCursorStatus(bool bStatus)
        {
            if (!CanAccessUi())
                return;
            if (InvokeRequired)
            {
                SetWaitCursorStatusCallback d = new SetWaitCursorStatusCallback(SetWaitCursorStatus);
                TryInvoke(d, new object[] { bStatus });
            }
            else
            {
                if (bStatus)
                {
                    Cursor = Cursors.WaitCursor;
                    TSActions.Enabled = false;
                }
                else
                {
                    Cursor = Cursors.Default;
                    TSActions.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Called per found entry. It appends a row at the bottom and stores the collection index
        /// in its Tag. Text is written only if the row is displayed, and the progress bar and count
        /// label advance on each call.
        /// </summary>
        public void AddEntryToDataGrid(EventLogEntry myLogEntry, int iEventIndex)
        {
            if (!CanAccessUi())
                return;
            if (InvokeRequired)
            {
                AddEntryCallback d = new AddEntryCallback(AddEntryToDataGrid);
                TryInvoke(d, new object[] { myLogEntry, iEventIndex });
            }
            else
            {
                int iRowIndex = 0;

                // Add to default rows
                iRowIndex = DGEvents.Rows.Add();
                DataGridViewRow myRow = DGEvents.Rows[iRowIndex];

                // Store the collection index in the row
                myRow.Tag = iEventIndex;

                AddEventLogEntryToDataGrid(myRow, myLogEntry);

                IncrementProgressBar(1);
                UpdateEventCount();
            }
        }

        /// <summary>
        /// Displayed is decided by exact state equality with Displayed|Visible, with or without
        /// Selected. A row in any other state gets only the "unknown" image and keeps a null
        /// cEventIndex, which marks it for GridTimer_Tick to fill later. On a displayed row, only
        /// empty text cells are written, and unhandled entry types keep their current image.
        /// </summary>
        private void AddEventLogEntryToDataGrid(DataGridViewRow myRow, EventLogEntry myLogEntry)
        {
            int iRow = myRow.Index;

            // Check if the row is visible or displayed
            if ((myRow.State == (DataGridViewElementStates.Displayed | DataGridViewElementStates.Selected |
                                 DataGridViewElementStates.Visible)) ||
                (myRow.State == (DataGridViewElementStates.Displayed | DataGridViewElementStates.Visible))
                )
            {
                // Store the record index of the entry
                myRow.Cells["cEventIndex"].Value = myLogEntry.Index.ToString();

                if (myRow.Cells["cEventLevel"].Value == null)
                {
                    myRow.Cells["cEventLevel"].Value = myLogEntry.EntryType.ToString();
                }

                if (myRow.Cells["cDateTime"].Value == null)
                {
                    myRow.Cells["cDateTime"].Value = myLogEntry.TimeWritten.ToString();
                }

                if (myRow.Cells["cSource"].Value == null)
                {
                    myRow.Cells["cSource"].Value = myLogEntry.Source;
                }

                if (myRow.Cells["cEventID"].Value == null)
                {
                    int iInstIdEv = (int)(myLogEntry.InstanceId & 1073741823L);
                    if (bAdd4096VistaSpecial) iInstIdEv -= 4096;
                    myRow.Cells["cEventID"].Value = iInstIdEv.ToString();
                }

                if (myRow.Cells["cTaskCategory"].Value == null)
                {
                    myRow.Cells["cTaskCategory"].Value = myLogEntry.Category;
                }

                DataGridViewImageCell imageCell = (DataGridViewImageCell)myRow.Cells["cLevelImage"];

                switch (myLogEntry.EntryType)
                {
                    case EventLogEntryType.Information:
                        imageCell.Value = this.ILLevel.Images["Information"];
                        break;
                    case EventLogEntryType.Warning:
                        imageCell.Value = this.ILLevel.Images["Warning"];
                        break;
                    case EventLogEntryType.Error:
                        imageCell.Value = this.ILLevel.Images["Error"];
                        break;
                    case EventLogEntryType.SuccessAudit:
                        imageCell.Value = this.ILLevel.Images["AuditSuccess"];
                        break;
                    case EventLogEntryType.FailureAudit:
                        imageCell.Value = this.ILLevel.Images["AuditFailure"];
                        break;
                    default: /*Do nothing*/
                        break;
                }
            }
            else
            {
                DataGridViewImageCell imageCell = (DataGridViewImageCell)myRow.Cells["cLevelImage"];
                imageCell.Value = this.ILLevel.Images["unknown"];
            }
        }

        /// <summary>
        /// Title is the localized channel label followed by szEventLogType.
        /// </summary>
        public void SetTitle()
        {
            this.Text = CLanguage.GetStringFromRessource("szEventLogChannel", "EventLog Channel: ", myResources) + this.szEventLogType;
        }

        /// <summary>
        /// Aborts and also resets the population UI and clears the details panel.
        /// </summary>
        public void AbortThread()
        {
            AbortThread(true);
        }

        /// <param name="bResetPopulationUi">True to finish the population UI and clear the event details afterwards.</param>
        public void AbortThread(bool bResetPopulationUi)
        {
            if (IsDisposed)
                return;
            try
            {
                if (CanAccessUi())
                    this.Cursor = Cursors.WaitCursor;
                bAbortOperation = true;
                bool bThreadIsAlive = false;
                CDebugHelper.DebugOutput("AbortThread start", "frmEventViewer", "Info");
                bThreadIsAlive = myEventHelper.AbortThread();
                while (bAbortOperation && bThreadIsAlive && !IsDisposed)
                {
                    CDebugHelper.DebugOutput("AbortThread wait ", "frmEventViewer", "Info");
                    System.Threading.Thread.Sleep(1000);
                    if (IsDisposed)
                        break;
                    bThreadIsAlive = myEventHelper.AbortThread();
                    if (!IsDisposed)
                        Application.DoEvents();
                }
                CDebugHelper.DebugOutput("AbortThread end", "frmEventViewer", "Info");
            }
            catch (System.Exception ex)
            {
                CMisc.HandleException("AbortThread frmEventViewer", ex);
            }
            finally
            {
                if (CanAccessUi())
                {
                    if (bResetPopulationUi)
                    {
                        this.FinishPopulation(0);
                        myEventDetails.ClearEventDetails();
                    }
                    SetEnabledStatusFilterControls(true);
                    this.Cursor = Cursors.Default;
                }
                bAbortOperation = false;
            }
        }

        /// <summary>
        /// Returns true when the UI is gone, so a worker checking it stops. From another thread it
        /// calls Invoke directly instead of TryInvoke because it needs the bool result; a disposed
        /// form or destroyed handle there also counts as an abort. With bReset true, a raised flag
        /// is reported once and then cleared.
        /// </summary>
        public bool CheckAbort(bool bReset)
        {
            if (!CanAccessUi())
                return true;
            if (this.InvokeRequired)
            {
                try
                {
                    CheckAbortCallback d = new CheckAbortCallback(CheckAbort);
                    return (bool)Invoke(d, bReset);
                }
                catch (ObjectDisposedException)
                {
                    return true;
                }
                catch (InvalidOperationException)
                {
                    return true;
                }
            }
            else
            {
                if (bAbortOperation)
                {
                    if (bReset)
                        bAbortOperation = false;
                    return true;
                }
                else return false;
            }
        }

        /// <summary>
        /// Hides every visible row without a Tag, such as job 1 placeholder rows left untagged when
        /// tagging was aborted. The walk starts at row 0 and moves through visible rows with
        /// GetNextRow, so a row just hidden still gives the position to continue from.
        /// </summary>
        public void CleanDataGrid()
        {
            CWaitWindowHelper myTimer = new CWaitWindowHelper();
            myTimer.szDetail = CLanguage.GetStringFromRessource("szCleaningDataGrid", "Cleaning DataGrid", myResources);
            myTimer.myParentForm = this;
            try
            {
                DataGridViewRow dgRow = DGEvents.Rows[0];
                int iTemp = DGEvents.Rows[0].Index;

                while (iTemp != -1)
                {
                    if (dgRow != null)
                    {
                        if (dgRow.Tag == null)
                        {
                            dgRow.Visible = false;
                        }
                    }

                    iTemp = DGEvents.Rows.GetNextRow(dgRow.Index, DataGridViewElementStates.Visible);

                    if (iTemp != -1) dgRow = DGEvents.Rows[iTemp];

                    myTimer.CheckTimer();
                }
            }
            catch (Exception ex)
            {
                CMisc.HandleException("CleanDataGrid frmEventViewer", ex, false);
            }
            finally
            {
                myTimer.AbortThread();
            }
        }

        /// <summary>
        /// Fill pass over the displayed rows, starting at the first displayed one. If that row has
        /// no Tag, CleanDataGrid hides the untagged rows instead. A Tag of -1 skips the pass.
        /// Otherwise each displayed row is either hidden by the type filter or, if its cEventIndex
        /// is still null, filled from its entry. The pass stops when the next displayed row has no
        /// Tag or there is none.
        /// </summary>
        private void GridTimer_Tick(object sender, System.EventArgs e)
        {
            if (!CanAccessUi())
            {
                // With no UI or no collection there is nothing to fill, so the timer stops here
                // instead of ticking every millisecond.
                GridTimer.Enabled = false;
                return;
            }

            if (myEventCollection == null)
            {
                GridTimer.Enabled = false;
                return;
            }

            CWaitWindowHelper myTimer = new CWaitWindowHelper();
            myTimer.szDetail = CLanguage.GetStringFromRessource("szFillingDataGrid", "Filling DataGrid", myResources);
            myTimer.myParentForm = this;
            try
            {
                // First not equal "-1" then ... (Mono gives 0, not -1, for an empty grid)
                int iTemp = DGEvents.FirstDisplayedScrollingRowIndex;

                // Needs both a real first displayed row and at least one row, since Mono can
                // report 0 for an empty grid.
                if (iTemp != -1 && DGEvents.Rows.Count > 0)
                {

                    if (GridTimer.Enabled)
                    {
                        this.Cursor = Cursors.WaitCursor;
                    }

                    DataGridViewRow dgRow = DGEvents.Rows[DGEvents.FirstDisplayedScrollingRowIndex];

                    if (dgRow.Tag == null)
                    {
                        // Clean Datagrid
                        CleanDataGrid();
                    }
                    else if ((int)dgRow.Tag != -1)
                    {
                        EventLogEntry myLogEntry = myEventCollection[(int)dgRow.Tag];

                        while ((dgRow != null) && (iTemp != -1))
                        {
                            // Workaround for not working SelectionFilter
                            bool bSkip = false;
                            {
                                if (myEventHelper.GetEventTypeFilter() != 127)
                                {
                                    // The filter is a bit mask over EventLogEntryType values
                                    // (Error 1, Warning 2, Information 4, SuccessAudit 8,
                                    // FailureAudit 16), and 127 means all types. Example: filter 5
                                    // (Error plus Information) and a Warning entry give 5 & 2 = 0,
                                    // so the row is hidden.
                                    if ((myEventHelper.GetEventTypeFilter() & (int)myLogEntry.EntryType) == 0)
                                        bSkip = true;
                                }
                            }

                            if (bSkip)
                            {
                                // The next displayed row is found before this row is hidden,
                                // because a hidden row leaves the display and would change what
                                // follows it.
                                iTemp = DGEvents.Rows.GetNextRow(dgRow.Index, DataGridViewElementStates.Displayed);
                                dgRow.Visible = false;
                            }
                            else
                            {
                                // A null cEventIndex marks a row that was never filled. Filled
                                // rows are passed over so their text is not rebuilt on every tick.
                                if (dgRow.Cells["cEventIndex"].Value == null)
                                {
                                    AddEventLogEntryToDataGrid(dgRow, myLogEntry);
                                }
                                iTemp = DGEvents.Rows.GetNextRow(dgRow.Index, DataGridViewElementStates.Displayed);
                            }
                            if ((iTemp != -1) && (DGEvents.Rows[iTemp] != null) && (DGEvents.Rows[iTemp].Tag != null))
                            {
                                dgRow = DGEvents.Rows[iTemp];

                                while ((dgRow != null) && (dgRow.Tag == null))
                                {
                                    iTemp = DGEvents.Rows.GetNextRow(dgRow.Index, DataGridViewElementStates.Displayed);
                                    dgRow.Visible = false;
                                    if (iTemp != -1) dgRow = DGEvents.Rows[iTemp];
                                    else dgRow = null;
                                }

                                myLogEntry = myEventCollection[(int)dgRow.Tag];
                            }
                            else
                            {
                                // We aren't done, but we reached the limit
                                iTemp = -1;
                            }
                            // Reads the abort flag without clearing it, so AbortThread's wait loop
                            // still sees it.
                            if (CheckAbort(false) == true)
                            {
                                return;
                            }
                            myTimer.CheckTimer();
                        }
                    }
                }

                UpdateEventCount();
            }
            catch (Exception ex)
            {
                CMisc.HandleException("DGEvents_Scroll frmEventViewer", ex, false);
            }
            finally
            {
                // The cursor reset and timer stop happen only when the timer is running. Direct
                // calls with the timer off leave both alone, and each timer enable results in a
                // single pass.
                if (GridTimer.Enabled)
                {
                    this.Cursor = Cursors.Default;
                    GridTimer.Enabled = false;
                }
                myTimer.AbortThread();
            }
        }

        /// <summary>
        /// Loads the entry named by the row Tag into the details panel. iCurrentViewedIndex is
        /// updated only after that succeeds.
        /// </summary>
        private void FillDetailsFromSelectedRow(DataGridViewRow myRow)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                if (myEventCollection != null)
                {
                    EventLogEntry myLogEntry = myEventCollection[(int)myRow.Tag];
                    if (myLogEntry != null)
                    {
                        myEventDetails.FillFromEventLogEntry(myLogEntry);
                        iCurrentViewedIndex = myRow.Index;
                    }
                }
            }
            catch (Exception ex)
            {
                CMisc.HandleException("FillDetailsFromSelectedRow frmEventViewer", ex, false);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// A new time mode goes to the helper first, then the running job is aborted and the grid
        /// is repopulated.
        /// </summary>
        private void cbTimeMode_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (this.bFormLoaded)
            {
                this.myEventHelper.SetTimeFilterMode(CEventHelperBase.GetFilterTimeID(cbTimeMode.Text));
                AbortThread();
                PopuplateEvents();
            }
        }

        /// <summary>
        /// Only moves focus to the search box; a search starts on Enter or on the Go button.
        /// </summary>
        private void cmdSearch_Click(object sender, System.EventArgs e)
        {
            this.SetSearchEventsFocus(true);
        }

        /// <summary>
        /// Replays the last job by iLastJobDone; any other value does nothing. The designer also
        /// wires cmdFilterEvents to this handler. A text search is replayed with null so the helper
        /// keeps its stored string.
        /// </summary>
        public void cmdRefresh_Click(object sender, System.EventArgs e)
        {
            if (CheckForIsInListView())
                return;
            switch (iLastJobDone)
            {
                case 1:
                    PopuplateEvents();
                    break;
                case 2:
                    SearchForEvent(null);
                    break;
                case 3:
                    SearchForRelatedEvents();
                    break;
            }
        }

        private void cmdSaveEvents_Click(object sender, System.EventArgs e)
        {
            mnuSaveSelectedEvents_Click(sender, e);
        }

        private void cmdEventProperties_Click(object sender, System.EventArgs e)
        {
            mnuEventProperties_Click(sender, e);
        }

        private void DGEvents_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // Detail forms are keyed by grid row index, and the SortedList indexer returns
                // null for a missing key, so such a row gets a new form, as does a row whose form
                // was closed (disposed). The form shares this
                // grid. ShiftOpenDetailFormsForPrependedRows keeps the keys in step when rows are
                // inserted at the top.
                if (myChildForms[e.RowIndex] == null || ((frmEventViewerDetail)myChildForms[e.RowIndex]).IsDisposed)
                {
                    frmEventViewerDetail myEventViewDetail = new frmEventViewerDetail();
                    myEventViewDetail.DGEvents = this.DGEvents;
                    myEventViewDetail.myParentForm = this;
                    myEventViewDetail.iSelectionIndex = e.RowIndex;
                    if (bAdd4096VistaSpecial) myEventViewDetail.SetAdd4096VistaSpecial(true);

                    myChildForms[e.RowIndex] = myEventViewDetail;

                    myEventViewDetail.Show();
                }
                else
                {
                    ((frmEventViewerDetail)myChildForms[e.RowIndex]).Show();
                }
            }
            catch (Exception ex)
            {
                CMisc.HandleException("DGEvents_CellDoubleClick frmEventViewer", ex, false);
            }
        }

        public bool CheckForIsInListView()
        {
            if (bIsInListView)
            {
                Application.DoEvents();
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Clears the search text, checks every type item and sets the full type mask 127, the sum
        /// of the seven flags used in lvEventTypes_Leave (1+2+4+8+16+32+64). It then aborts and
        /// repopulates.
        /// </summary>
        public void cmdResetView_Click(object sender, System.EventArgs e)
        {
            if (CheckForIsInListView())
                return;
            SetTextSearchEvents("");

            foreach (System.Windows.Forms.ListViewItem item in this.lvEventTypes.Items)
                item.Checked = true;
            myEventHelper.SetEventTypeFilter(true, false, 127);

            AbortThread();
            PopuplateEvents();
        }

        /// <summary>
        /// Opens or shows a detail form for each selected row by sending a column 0 double-click
        /// for that row.
        /// </summary>
        private void mnuEventProperties_Click(object sender, System.EventArgs e)
        {
            if (DGEvents.SelectedRows.Count > 0)
            {
                foreach (DataGridViewRow dgRow in DGEvents.SelectedRows)
                {
                    DataGridViewCellEventArgs ev = new DataGridViewCellEventArgs(0, dgRow.Index);
                    this.DGEvents_CellDoubleClick(sender, ev);
                }
            }
        }

        /// <summary>
        /// One tab-separated line per selected row, taken from the cell text shown in the grid, in
        /// the order of SelectedRows.
        /// </summary>
        private void mnuCopyTable_Click(object sender, System.EventArgs e)
        {
            if (DGEvents.SelectedRows.Count > 0)
            {
                string szClipboardString = "";

                foreach (DataGridViewRow dgRow in DGEvents.SelectedRows)
                {
                    szClipboardString += dgRow.Cells["cEventLevel"].Value.ToString() + "\t" +
                                         dgRow.Cells["cDateTime"].Value.ToString() + "\t" +
                                         dgRow.Cells["cSource"].Value.ToString() + "\t" +
                                         dgRow.Cells["cEventID"].Value.ToString() + "\t" +
                                         dgRow.Cells["cTaskCategory"].Value.ToString() + "\r\n";
                }

                System.Windows.Forms.Clipboard.SetText(szClipboardString);
            }
        }

        /// <summary>
        /// Built from the entries themselves rather than from the grid cells; rows without a Tag
        /// are skipped. A null user name is written as "N/A", and the Event ID follows the same
        /// rule as the grid.
        /// </summary>
        private void mnuCopyDetails_Click(object sender, System.EventArgs e)
        {
            if (DGEvents.SelectedRows.Count > 0)
            {
                string szClipboardString = "";

                foreach (DataGridViewRow dgRow in DGEvents.SelectedRows)
                {
                    if (dgRow.Tag != null)
                    {
                        EventLogEntry myLogEntry = myEventCollection[(int)dgRow.Tag];
                        int iShowInstanceID = (int)(myLogEntry.InstanceId & 1073741823L);
                        if (bAdd4096VistaSpecial) iShowInstanceID -= 4096;
                        string szShowUserName = myLogEntry.UserName != null ? myLogEntry.UserName : "N/A";

                        szClipboardString += "Log Name: \t" + szEventLogType + "\r\n" +
                                             "Source: \t" + myLogEntry.Source + "\r\n" +
                                             "Date: \t\t" + myLogEntry.TimeWritten + "\r\n" +
                                             "Event ID: \t" + iShowInstanceID + "\r\n" +
                                             "Task Category: \t" + myLogEntry.Category + "\r\n" +
                                             "Level: \t\t" + myLogEntry.EntryType + "\r\n" +
                                             "User: \t\t" + szShowUserName + "\r\n" +
                                             "Computer: \t" + myLogEntry.MachineName + "\r\n" +
                                             "Description: \r\n" + myLogEntry.Message + "\r\n\r\n";
                    }
                }
                System.Windows.Forms.Clipboard.SetText(szClipboardString);
            }
        }

        private void mnuRefresh_Click(object sender, System.EventArgs e)
        {
            this.cmdRefresh_Click(sender, e);
        }

        private void mnuResetView_Click(object sender, System.EventArgs e)
        {
            this.cmdResetView_Click(sender, e);
        }

        /// <summary>
        /// FilterIndex is 1-based: 1 writes tab-separated text and 2 writes comma-separated text,
        /// each with a header line. The level, date, source, ID and category come from the grid
        /// cells, and the message comes from the entry in quotes. The text is turned into bytes by
        /// CMisc.GetByteArrayFromString. Cancelling the dialog writes nothing.
        /// </summary>
        private void mnuSaveSelectedEvents_Click(object sender, System.EventArgs e)
        {
            if (DGEvents.SelectedRows.Count > 0)
            {
                this.SFDiagEvents.Filter = "Text (Tab delimited) (*.txt)|*.txt|CSV (Comma Separated)(*.csv)|*.csv";
                this.SFDiagEvents.RestoreDirectory = true;
                if (this.SFDiagEvents.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        FileStream myStream = File.Create(this.SFDiagEvents.FileName);
                        string szTemp = "";
                        byte[] bytes;

                        // Create Header

                        // Check if Tab delimited ...
                        if (this.SFDiagEvents.FilterIndex == 1)
                        {
                            szTemp = "Level\tDate and Time\tSource\tEvent ID\tTask Category\tMessage\r\n";

                            foreach (DataGridViewRow dgRow in DGEvents.SelectedRows)
                            {
                                EventLogEntry myLogEntry = myEventCollection[(int)dgRow.Tag];
                                szTemp += dgRow.Cells["cEventLevel"].Value.ToString() + "\t" +
                                         dgRow.Cells["cDateTime"].Value.ToString() + "\t" +
                                         dgRow.Cells["cSource"].Value.ToString() + "\t" +
                                         dgRow.Cells["cEventID"].Value.ToString() + "\t" +
                                         dgRow.Cells["cTaskCategory"].Value.ToString() + "\t" +
                                         System.String.Format("\"{0}\"", myLogEntry.Message) + "\r\n";
                            }
                        }
                        // Check if "Comma Separated"
                        else if (this.SFDiagEvents.FilterIndex == 2)
                        {
                            szTemp = "Level, Date and Time, Source, Event ID, Task Category, Message\r\n";

                            foreach (DataGridViewRow dgRow in DGEvents.SelectedRows)
                            {
                                EventLogEntry myLogEntry = myEventCollection[(int)dgRow.Tag];
                                szTemp += dgRow.Cells["cEventLevel"].Value.ToString() + ", " +
                                    dgRow.Cells["cDateTime"].Value.ToString() + ", " +
                                    dgRow.Cells["cSource"].Value.ToString() + ", " +
                                    dgRow.Cells["cEventID"].Value.ToString() + ", " +
                                    dgRow.Cells["cTaskCategory"].Value.ToString() + ", " +
                                    System.String.Format("\"{0}\"", myLogEntry.Message) + "\r\n";
                            }
                        }

                        bytes = CMisc.GetByteArrayFromString(szTemp);
                        myStream.Write(bytes, 0, bytes.Length);
                        myStream.Close();

                    }
                    catch (Exception ex)
                    {
                        CMisc.HandleException("mnuSaveSelectedEvents_Click", ex);
                    }
                }
                else
                    return;
            }
        }

        /// <summary>
        /// Blocks refresh, reset and prepend until focus leaves the list.
        /// </summary>
        private void lvEventTypes_Enter(object sender, System.EventArgs e)
        {
            this.bIsInListView = true;
        }

        /// <summary>
        /// Applies the check boxes on leaving: each item text maps to a type flag; a checked item
        /// with a known flag is added to the helper's mask, and any other item is removed. A true
        /// return from any call counts as a change, and a change triggers a refresh only when
        /// iLastJobDone is 1.
        /// </summary>
        private void lvEventTypes_Leave(object sender, System.EventArgs e)
        {
            try
            {
                this.bIsInListView = false;
                if (myEventHelper == null)
                    return;
                bool bChangesMade = false;
                foreach (System.Windows.Forms.ListViewItem item in lvEventTypes.Items)
                {
                    int iFlag = 0;

                    switch (item.Text)
                    {
                        case "Information":
                            iFlag = 4;
                            break;
                        case "Warning":
                            iFlag = 2;
                            break;
                        case "Error":
                            iFlag = 1;
                            break;
                        case "Audit Success":
                            iFlag = 8;
                            break;
                        case "Audit Failure":
                            iFlag = 16;
                            break;
                        case "Critical":
                            iFlag = 32;
                            break;
                        case "Verbose":
                            iFlag = 64;
                            break;
                    }
                    bool bReturn;
                    if (item.Checked && (iFlag != 0))
                        bReturn = this.myEventHelper.SetEventTypeFilter(true, false, iFlag);
                    else
                        bReturn = this.myEventHelper.SetEventTypeFilter(false, true, iFlag);

                    if (bReturn)
                        bChangesMade = true;
                }

                if (bChangesMade)
                {
                    // Refresh UI if changes are made and display all events ...
                    if (iLastJobDone == 1)
                    {
                        cmdRefresh_Click(sender, e);
                    }
                }
            }
            catch (Exception ex)
            {
                CMisc.HandleException("lvEventTypes_Leave frmEventViewer", ex, true);
            }
        }

        /// <summary>
        /// A resize can bring more rows into view, so a fill pass runs at once.
        /// </summary>
        private void DGEvents_SizeChanged(object sender, System.EventArgs e)
        {
            GridTimer_Tick(null, null);
        }

        private ToolStripTextBox txtSearchEvents;
        private ToolStripLabel lblSearch;
        private ToolStripButton cmdSearchGo;

        public void SetSearchEventsFocus(bool bShowTT)
        {
            this.txtSearchEvents.Focus();
        }

        public void SetTextSearchEvents(string sznew)
        {
            this.txtSearchEvents.Text = sznew;
        }

        /// <summary>
        /// Enter acts as the Go button.
        /// </summary>
        private void txtSearchEvents_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
                cmdSearchGo_Click(sender, null);
        }

        /// <summary>
        /// Searches for the box text, then adds that text to the box's autocomplete suggestions.
        /// </summary>
        private void cmdSearchGo_Click(object sender, System.EventArgs e)
        {
            SearchForEvent(this.txtSearchEvents.Text);
            txtSearchEvents.AutoCompleteCustomSource.Add(txtSearchEvents.Text);
        }

        #region StatusBar Stuff
        /// <summary>
        /// Each delegate matches the signature of the method it re-invokes on the UI thread.
        /// </summary>
        private delegate void InitPopulationCallback(int iMax, int iJobCode);
        private delegate void FinishPopulationCallback(int iJobCode);
        private delegate void AddEntryCallback(EventLogEntry myLogEntry, int iEventIndex);
        private delegate void SetWaitCursorStatusCallback(bool bStatus);
        private delegate void IncrementProgressBarCallback(int iCount);
        private delegate void SetEnabledStatusFilterControlsCallback(bool bStatus);
        private delegate bool CheckAbortCallback(bool bReset);

        private ToolStripLabel lblStatus;
        private ToolStripProgressBar statusProgress;
        private ToolStripButton statusCancelButton;

        /// <summary>
        /// Does not marshal, so it must run on the UI thread; InitPopulation calls it there. The
        /// bar counts one step per entry up to iMax.
        /// </summary>
        public void InitProgressBar(int iMax, ProgressBarStyle myStyle)
        {
            this.lblStatus.Enabled = true;
            this.statusCancelButton.Enabled = true;
            this.statusProgress.Enabled = true;
            this.statusProgress.Value = 0;
            this.statusProgress.Maximum = iMax;
            this.statusProgress.Step = 1;
            this.statusProgress.Overflow = ToolStripItemOverflow.Never;
            this.statusProgress.Style = myStyle;
            iCurrentProgressValue = 0;
        }

        /// <summary>
        /// Finish Progress bar
        /// </summary>
        public void FinishProgressBar()
        {
            this.lblStatus.Enabled = false;
            this.statusCancelButton.Enabled = false;
            this.statusProgress.Enabled = false;
            this.statusProgress.Value = 0;
        }

        /// <summary>
        /// Increment progress bar by a defined length
        /// </summary>
        public void IncrementProgressBar(int iStep)
        {
            if (!CanAccessUi())
                return;
            if (this.InvokeRequired)
            {
                IncrementProgressBarCallback d = new IncrementProgressBarCallback(IncrementProgressBar);
                TryInvoke(d, new object[] { iStep });
            }
            else
            {
                try
                {
                    // Above 1000 steps, the bar and tooltip are updated only when the count hits a
                    // whole percent. Example: Maximum 5000 gives a step of 50, so at count 150 the
                    // tooltip reads "3% done". Since Maximum is over 1000, Maximum / 100 is at
                    // least 10 and the modulo never divides by zero. Value is set only below
                    // Maximum.
                    this.iCurrentProgressValue += iStep;

                    // Only update a large progress bar once every percent
                    if (this.statusProgress.Maximum > 1000)
                    {
                        if (iCurrentProgressValue % (this.statusProgress.Maximum / 100) == 0)
                        {
                            this.statusProgress.ToolTipText = ((int)(this.iCurrentProgressValue / (this.statusProgress.Maximum / 100))).ToString() + "% done";
                            if ((this.statusProgress.Style == ProgressBarStyle.Continuous) && (this.iCurrentProgressValue < this.statusProgress.Maximum))
                                this.statusProgress.Value = this.iCurrentProgressValue;
                        }
                    }
                    else
                    {
                        if (this.iCurrentProgressValue < this.statusProgress.Maximum)
                            this.statusProgress.Value = this.iCurrentProgressValue;
                    }

                    // Repaints and processes pending UI messages after each step.
                    Application.DoEvents();
                }
                catch (ReloadException ex)
                {
                    // A ReloadException is rethrown to the caller instead of being reported here
                    // like other errors.
                    throw ex;
                }
                catch (System.Exception ex)
                {
                    CMisc.HandleException("IncrementProgressBar frmMain", ex, false);
                }
            }
        }

        /// <summary>
        /// Aborts the job, then hides the untagged placeholder rows that an aborted job 1 can leave
        /// behind.
        /// </summary>
        private void statusCancelButton_Click(object sender, System.EventArgs e)
        {
            this.AbortThread();
            this.CleanDataGrid();
        }

        /// <summary>
        /// Status is shown as the progress bar's tooltip; "Idle" means no job text is set.
        /// </summary>
        public void ResetWorkingStatus()
        {
            this.statusProgress.ToolTipText = "Idle";
        }

        public void SetWorkingStatus(string szStatus)
        {
            this.statusProgress.ToolTipText = szStatus + " ...";
        }
        #endregion

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer components container, which holds the image list, context menu
            // and timer, before the base form cleanup.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code
        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmEventViewer));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.ILLevel = new System.Windows.Forms.ImageList(this.components);
            this.SplitMain = new System.Windows.Forms.SplitContainer();
            this.SplitDetail = new System.Windows.Forms.SplitContainer();
            this.DGEvents = new System.Windows.Forms.DataGridView();
            this.ctxGridMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuEventProperties = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuCopyTable = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuCopyDetails = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSaveSelectedEvents = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuRefresh = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuResetView = new System.Windows.Forms.ToolStripMenuItem();
            this.STBEvents = new System.Windows.Forms.StatusStrip();
            this.tslblEventCount = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblEventCount = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblSearch = new System.Windows.Forms.ToolStripLabel();
            this.txtSearchEvents = new System.Windows.Forms.ToolStripTextBox();
            this.cmdSearchGo = new System.Windows.Forms.ToolStripButton();
            this.lblStatus = new System.Windows.Forms.ToolStripLabel();
            this.statusProgress = new System.Windows.Forms.ToolStripProgressBar();
            this.statusCancelButton = new System.Windows.Forms.ToolStripButton();
            this.myEventDetails = new telvizo.configuration.client.ucEventDetails();
            this.TSActions = new System.Windows.Forms.ToolStrip();
            this.lblFilterOptions = new System.Windows.Forms.ToolStripLabel();
            this.cbTimeMode = new System.Windows.Forms.ToolStripComboBox();
            this.lblFilterEventTypes = new System.Windows.Forms.ToolStripLabel();
            this.lvEventTypes = new telvizo.configuration.client.ToolStripListView();
            this.cmdFilterEvents = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.lblTools = new System.Windows.Forms.ToolStripLabel();
            this.cmdRefresh = new System.Windows.Forms.ToolStripButton();
            this.cmdSearch = new System.Windows.Forms.ToolStripButton();
            this.cmdResetView = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.lblActions = new System.Windows.Forms.ToolStripLabel();
            this.cmdEventProperties = new System.Windows.Forms.ToolStripButton();
            this.cmdSaveEvents = new System.Windows.Forms.ToolStripButton();
            this.GridTimer = new System.Windows.Forms.Timer(this.components);
            this.SFDiagEvents = new System.Windows.Forms.SaveFileDialog();
            this.dataGridViewImageColumn1 = new System.Windows.Forms.DataGridViewImageColumn();
            this.cLevelImage = new System.Windows.Forms.DataGridViewImageColumn();
            this.cEventIndex = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cEventLevel = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cDateTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cSource = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cEventID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cTaskCategory = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SplitMain.Panel1.SuspendLayout();
            this.SplitMain.Panel2.SuspendLayout();
            this.SplitMain.SuspendLayout();
            this.SplitDetail.Panel1.SuspendLayout();
            this.SplitDetail.Panel2.SuspendLayout();
            this.SplitDetail.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGEvents)).BeginInit();
            this.ctxGridMenu.SuspendLayout();
            this.STBEvents.SuspendLayout();
            this.TSActions.SuspendLayout();
            this.SuspendLayout();
            // 
            // ILLevel
            // 
            this.ILLevel.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ILLevel.ImageStream")));
            this.ILLevel.TransparentColor = System.Drawing.Color.Transparent;
            this.ILLevel.Images.SetKeyName(0, "Verbose");
            this.ILLevel.Images.SetKeyName(1, "Information");
            this.ILLevel.Images.SetKeyName(2, "Warning");
            this.ILLevel.Images.SetKeyName(3, "Error");
            this.ILLevel.Images.SetKeyName(4, "Critical");
            this.ILLevel.Images.SetKeyName(5, "AuditSuccess");
            this.ILLevel.Images.SetKeyName(6, "AuditFailure");
            this.ILLevel.Images.SetKeyName(7, "unknown");
            // 
            // SplitMain
            // 
            resources.ApplyResources(this.SplitMain, "SplitMain");
            this.SplitMain.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.SplitMain.Name = "SplitMain";
            // 
            // SplitMain.Panel1
            // 
            this.SplitMain.Panel1.Controls.Add(this.SplitDetail);
            // 
            // SplitMain.Panel2
            // 
            this.SplitMain.Panel2.Controls.Add(this.TSActions);
            // 
            // SplitDetail
            // 
            resources.ApplyResources(this.SplitDetail, "SplitDetail");
            this.SplitDetail.Name = "SplitDetail";
            // 
            // SplitDetail.Panel1
            // 
            this.SplitDetail.Panel1.Controls.Add(this.DGEvents);
            this.SplitDetail.Panel1.Controls.Add(this.STBEvents);
            // 
            // SplitDetail.Panel2
            // 
            this.SplitDetail.Panel2.Controls.Add(this.myEventDetails);
            // 
            // DGEvents
            // 
            this.DGEvents.AllowUserToAddRows = false;
            this.DGEvents.AllowUserToDeleteRows = false;
            this.DGEvents.AllowUserToOrderColumns = true;
            this.DGEvents.AllowUserToResizeRows = false;
            this.DGEvents.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.DGEvents.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.DGEvents.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.DGEvents.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.DGEvents.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.DGEvents.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.cLevelImage,
            this.cEventIndex,
            this.cEventLevel,
            this.cDateTime,
            this.cSource,
            this.cEventID,
            this.cTaskCategory});
            this.DGEvents.ContextMenuStrip = this.ctxGridMenu;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.DGEvents.DefaultCellStyle = dataGridViewCellStyle2;
            resources.ApplyResources(this.DGEvents, "DGEvents");
            this.DGEvents.Name = "DGEvents";
            this.DGEvents.ReadOnly = true;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.DGEvents.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.DGEvents.RowHeadersVisible = false;
            this.DGEvents.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToDisplayedHeaders;
            this.DGEvents.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGEvents.ShowEditingIcon = false;
            this.DGEvents.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DGEvents_CellDoubleClick);
            this.DGEvents.Scroll += new System.Windows.Forms.ScrollEventHandler(this.DGEvents_Scroll);
            this.DGEvents.SelectionChanged += new System.EventHandler(this.DGEvents_SelectionChanged);
            this.DGEvents.Sorted += new System.EventHandler(this.DGEvents_Sorted);
            this.DGEvents.SizeChanged += new System.EventHandler(this.DGEvents_SizeChanged);
            // 
            // ctxGridMenu
            // 
            this.ctxGridMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuEventProperties,
            this.toolStripMenuItem1,
            this.mnuCopy,
            this.mnuSaveSelectedEvents,
            this.toolStripMenuItem2,
            this.mnuRefresh,
            this.mnuResetView});
            this.ctxGridMenu.Name = "ctxGridMenu";
            resources.ApplyResources(this.ctxGridMenu, "ctxGridMenu");
            // 
            // mnuEventProperties
            // 
            this.mnuEventProperties.Name = "mnuEventProperties";
            resources.ApplyResources(this.mnuEventProperties, "mnuEventProperties");
            this.mnuEventProperties.Click += new System.EventHandler(this.mnuEventProperties_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // mnuCopy
            // 
            this.mnuCopy.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuCopyTable,
            this.mnuCopyDetails});
            this.mnuCopy.Name = "mnuCopy";
            resources.ApplyResources(this.mnuCopy, "mnuCopy");
            // 
            // mnuCopyTable
            // 
            this.mnuCopyTable.Name = "mnuCopyTable";
            resources.ApplyResources(this.mnuCopyTable, "mnuCopyTable");
            this.mnuCopyTable.Click += new System.EventHandler(this.mnuCopyTable_Click);
            // 
            // mnuCopyDetails
            // 
            this.mnuCopyDetails.Name = "mnuCopyDetails";
            resources.ApplyResources(this.mnuCopyDetails, "mnuCopyDetails");
            this.mnuCopyDetails.Click += new System.EventHandler(this.mnuCopyDetails_Click);
            // 
            // mnuSaveSelectedEvents
            // 
            this.mnuSaveSelectedEvents.Name = "mnuSaveSelectedEvents";
            resources.ApplyResources(this.mnuSaveSelectedEvents, "mnuSaveSelectedEvents");
            this.mnuSaveSelectedEvents.Click += new System.EventHandler(this.mnuSaveSelectedEvents_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
            // 
            // mnuRefresh
            // 
            this.mnuRefresh.Name = "mnuRefresh";
            resources.ApplyResources(this.mnuRefresh, "mnuRefresh");
            this.mnuRefresh.Click += new System.EventHandler(this.mnuRefresh_Click);
            // 
            // mnuResetView
            // 
            this.mnuResetView.Name = "mnuResetView";
            resources.ApplyResources(this.mnuResetView, "mnuResetView");
            this.mnuResetView.Click += new System.EventHandler(this.mnuResetView_Click);
            // 
            // STBEvents
            // 
            this.STBEvents.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tslblEventCount,
            this.lblEventCount,
            this.lblSearch,
            this.txtSearchEvents,
            this.cmdSearchGo,
            this.lblStatus,
            this.statusProgress,
            this.statusCancelButton});
            resources.ApplyResources(this.STBEvents, "STBEvents");
            this.STBEvents.Name = "STBEvents";
            // 
            // tslblEventCount
            // 
            this.tslblEventCount.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.tslblEventCount.BorderStyle = System.Windows.Forms.Border3DStyle.RaisedInner;
            this.tslblEventCount.Name = "tslblEventCount";
            resources.ApplyResources(this.tslblEventCount, "tslblEventCount");
            // 
            // lblEventCount
            // 
            this.lblEventCount.Name = "lblEventCount";
            resources.ApplyResources(this.lblEventCount, "lblEventCount");
            // 
            // lblSearch
            // 
            this.lblSearch.Name = "lblSearch";
            resources.ApplyResources(this.lblSearch, "lblSearch");
            // 
            // txtSearchEvents
            // 
            this.txtSearchEvents.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.txtSearchEvents.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            this.txtSearchEvents.Name = "txtSearchEvents";
            resources.ApplyResources(this.txtSearchEvents, "txtSearchEvents");
            this.txtSearchEvents.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtSearchEvents_KeyDown);
            // 
            // cmdSearchGo
            // 
            this.cmdSearchGo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.cmdSearchGo, "cmdSearchGo");
            this.cmdSearchGo.Name = "cmdSearchGo";
            this.cmdSearchGo.Click += new System.EventHandler(this.cmdSearchGo_Click);
            // 
            // lblStatus
            // 
            this.lblStatus.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            resources.ApplyResources(this.lblStatus, "lblStatus");
            this.lblStatus.Name = "lblStatus";
            // 
            // statusProgress
            // 
            this.statusProgress.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.statusProgress.AutoToolTip = true;
            resources.ApplyResources(this.statusProgress, "statusProgress");
            this.statusProgress.Name = "statusProgress";
            // 
            // statusCancelButton
            // 
            this.statusCancelButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.statusCancelButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.statusCancelButton, "statusCancelButton");
            this.statusCancelButton.Image = global::telvizo.configuration.client.Properties.Resources.stop;
            this.statusCancelButton.Name = "statusCancelButton";
            this.statusCancelButton.Click += new System.EventHandler(this.statusCancelButton_Click);
            // 
            // myEventDetails
            // 
            resources.ApplyResources(this.myEventDetails, "myEventDetails");
            this.myEventDetails.Name = "myEventDetails";
            // 
            // TSActions
            // 
            resources.ApplyResources(this.TSActions, "TSActions");
            this.TSActions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblFilterOptions,
            this.cbTimeMode,
            this.lblFilterEventTypes,
            this.lvEventTypes,
            this.cmdFilterEvents,
            this.toolStripSeparator1,
            this.lblTools,
            this.cmdRefresh,
            this.cmdSearch,
            this.cmdResetView,
            this.toolStripSeparator3,
            this.lblActions,
            this.cmdEventProperties,
            this.cmdSaveEvents});
            this.TSActions.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.VerticalStackWithOverflow;
            this.TSActions.Name = "TSActions";
            // 
            // lblFilterOptions
            // 
            resources.ApplyResources(this.lblFilterOptions, "lblFilterOptions");
            this.lblFilterOptions.Name = "lblFilterOptions";
            // 
            // cbTimeMode
            // 
            this.cbTimeMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTimeMode.Items.AddRange(new object[] {
            resources.GetString("cbTimeMode.Items"),
            resources.GetString("cbTimeMode.Items1"),
            resources.GetString("cbTimeMode.Items2"),
            resources.GetString("cbTimeMode.Items3"),
            resources.GetString("cbTimeMode.Items4"),
            resources.GetString("cbTimeMode.Items5"),
            resources.GetString("cbTimeMode.Items6")});
            this.cbTimeMode.Name = "cbTimeMode";
            resources.ApplyResources(this.cbTimeMode, "cbTimeMode");
            this.cbTimeMode.SelectedIndexChanged += new System.EventHandler(this.cbTimeMode_SelectedIndexChanged);
            // 
            // lblFilterEventTypes
            // 
            this.lblFilterEventTypes.Name = "lblFilterEventTypes";
            resources.ApplyResources(this.lblFilterEventTypes, "lblFilterEventTypes");
            // 
            // lvEventTypes
            // 
            resources.ApplyResources(this.lvEventTypes, "lvEventTypes");
            this.lvEventTypes.CheckBoxes = true;
            this.lvEventTypes.FullRowSelect = false;
            this.lvEventTypes.GridLines = true;
            this.lvEventTypes.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Clickable;
            this.lvEventTypes.HideSelection = true;
            this.lvEventTypes.HotTracking = false;
            this.lvEventTypes.HoverSelection = false;
            this.lvEventTypes.LabelEdit = false;
            this.lvEventTypes.LabelWrap = true;
            this.lvEventTypes.LargeImageList = null;
            this.lvEventTypes.Margin = new System.Windows.Forms.Padding(0);
            this.lvEventTypes.MultiSelect = false;
            this.lvEventTypes.Name = "lvEventTypes";
            this.lvEventTypes.Scrollable = true;
            this.lvEventTypes.ShowGroups = true;
            this.lvEventTypes.ShowItemToolTips = true;
            this.lvEventTypes.SmallImageList = this.ILLevel;
            this.lvEventTypes.Sorting = System.Windows.Forms.SortOrder.None;
            this.lvEventTypes.View = System.Windows.Forms.View.SmallIcon;
            this.lvEventTypes.Enter += new System.EventHandler(this.lvEventTypes_Enter);
            this.lvEventTypes.Leave += new System.EventHandler(this.lvEventTypes_Leave);
            // 
            // cmdFilterEvents
            // 
            this.cmdFilterEvents.Image = global::telvizo.configuration.client.Properties.Resources.funnel_edit;
            resources.ApplyResources(this.cmdFilterEvents, "cmdFilterEvents");
            this.cmdFilterEvents.Name = "cmdFilterEvents";
            this.cmdFilterEvents.Click += new System.EventHandler(this.cmdRefresh_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // lblTools
            // 
            resources.ApplyResources(this.lblTools, "lblTools");
            this.lblTools.Name = "lblTools";
            // 
            // cmdRefresh
            // 
            this.cmdRefresh.Image = global::telvizo.configuration.client.Properties.Resources.refresh;
            resources.ApplyResources(this.cmdRefresh, "cmdRefresh");
            this.cmdRefresh.Name = "cmdRefresh";
            this.cmdRefresh.Click += new System.EventHandler(this.cmdRefresh_Click);
            // 
            // cmdSearch
            // 
            this.cmdSearch.Image = global::telvizo.configuration.client.Properties.Resources.find;
            resources.ApplyResources(this.cmdSearch, "cmdSearch");
            this.cmdSearch.Name = "cmdSearch";
            this.cmdSearch.Click += new System.EventHandler(this.cmdSearch_Click);
            // 
            // cmdResetView
            // 
            this.cmdResetView.Image = global::telvizo.configuration.client.Properties.Resources.undo;
            resources.ApplyResources(this.cmdResetView, "cmdResetView");
            this.cmdResetView.Name = "cmdResetView";
            this.cmdResetView.Click += new System.EventHandler(this.cmdResetView_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // lblActions
            // 
            resources.ApplyResources(this.lblActions, "lblActions");
            this.lblActions.Name = "lblActions";
            // 
            // cmdEventProperties
            // 
            this.cmdEventProperties.Image = global::telvizo.configuration.client.Properties.Resources.document;
            resources.ApplyResources(this.cmdEventProperties, "cmdEventProperties");
            this.cmdEventProperties.Name = "cmdEventProperties";
            this.cmdEventProperties.Click += new System.EventHandler(this.cmdEventProperties_Click);
            // 
            // cmdSaveEvents
            // 
            this.cmdSaveEvents.Image = global::telvizo.configuration.client.Properties.Resources.save_as;
            resources.ApplyResources(this.cmdSaveEvents, "cmdSaveEvents");
            this.cmdSaveEvents.Name = "cmdSaveEvents";
            this.cmdSaveEvents.Click += new System.EventHandler(this.cmdSaveEvents_Click);
            // 
            // GridTimer
            // 
            this.GridTimer.Interval = 1;
            this.GridTimer.Tick += new System.EventHandler(this.GridTimer_Tick);
            // 
            // SFDiagEvents
            // 
            this.SFDiagEvents.ShowHelp = true;
            resources.ApplyResources(this.SFDiagEvents, "SFDiagEvents");
            // 
            // dataGridViewImageColumn1
            // 
            this.dataGridViewImageColumn1.FillWeight = 11.81247F;
            this.dataGridViewImageColumn1.Image = global::telvizo.configuration.client.Properties.Resources.unknown;
            resources.ApplyResources(this.dataGridViewImageColumn1, "dataGridViewImageColumn1");
            this.dataGridViewImageColumn1.Name = "dataGridViewImageColumn1";
            this.dataGridViewImageColumn1.ReadOnly = true;
            this.dataGridViewImageColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // cLevelImage
            // 
            this.cLevelImage.FillWeight = 12F;
            resources.ApplyResources(this.cLevelImage, "cLevelImage");
            this.cLevelImage.Image = global::telvizo.configuration.client.Properties.Resources.unknown;
            this.cLevelImage.Name = "cLevelImage";
            this.cLevelImage.ReadOnly = true;
            this.cLevelImage.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // cEventIndex
            // 
            resources.ApplyResources(this.cEventIndex, "cEventIndex");
            this.cEventIndex.Name = "cEventIndex";
            this.cEventIndex.ReadOnly = true;
            // 
            // cEventLevel
            // 
            this.cEventLevel.FillWeight = 59.06233F;
            resources.ApplyResources(this.cEventLevel, "cEventLevel");
            this.cEventLevel.Name = "cEventLevel";
            this.cEventLevel.ReadOnly = true;
            // 
            // cDateTime
            // 
            this.cDateTime.FillWeight = 59.06233F;
            resources.ApplyResources(this.cDateTime, "cDateTime");
            this.cDateTime.Name = "cDateTime";
            this.cDateTime.ReadOnly = true;
            // 
            // cSource
            // 
            this.cSource.FillWeight = 59.06233F;
            resources.ApplyResources(this.cSource, "cSource");
            this.cSource.Name = "cSource";
            this.cSource.ReadOnly = true;
            // 
            // cEventID
            // 
            this.cEventID.FillWeight = 40F;
            resources.ApplyResources(this.cEventID, "cEventID");
            this.cEventID.Name = "cEventID";
            this.cEventID.ReadOnly = true;
            // 
            // cTaskCategory
            // 
            this.cTaskCategory.FillWeight = 59.06233F;
            resources.ApplyResources(this.cTaskCategory, "cTaskCategory");
            this.cTaskCategory.Name = "cTaskCategory";
            this.cTaskCategory.ReadOnly = true;
            // 
            // frmEventViewer
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.SplitMain);
            this.Name = "frmEventViewer";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmEventViewer_FormClosing);
            this.Load += new System.EventHandler(this.frmEventViewer_Load);
            this.SplitMain.Panel1.ResumeLayout(false);
            this.SplitMain.Panel2.ResumeLayout(false);
            this.SplitMain.Panel2.PerformLayout();
            this.SplitMain.ResumeLayout(false);
            this.SplitDetail.Panel1.ResumeLayout(false);
            this.SplitDetail.Panel1.PerformLayout();
            this.SplitDetail.Panel2.ResumeLayout(false);
            this.SplitDetail.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DGEvents)).EndInit();
            this.ctxGridMenu.ResumeLayout(false);
            this.STBEvents.ResumeLayout(false);
            this.STBEvents.PerformLayout();
            this.TSActions.ResumeLayout(false);
            this.TSActions.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
