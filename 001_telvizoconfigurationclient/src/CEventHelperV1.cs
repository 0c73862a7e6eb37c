/*
 * Runs a polling worker that reads the local Windows event logs through
 * System.Diagnostics.EventLog and feeds an event viewer form with the entries of one channel,
 * doing its own filtering by type, source, message text and age. HandleThread loops until an abort
 * is requested and picks up the job code held in nJob. It opens the logs through VerifyConnection
 * and GetEventLog, then drives the form through InitPopulation, per-entry callbacks and
 * FinishPopulation before resetting nJob to JOB_NONE. The opened log array and the current entry
 * collection are cached in fields and shared with the summary and name helpers. CloseEventLog
 * drops them, so the next access queries the machine again.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace telvizo.configuration.client
{
    /// <summary>
    /// This class is a wrapper object for the EventLog component to provide
    /// FileFilter and Search functionality.
    /// NOTE: Version 1 is for .NET version where we do the filtering on ourselves
    /// </summary>
    public class CEventHelperV1 : CEventHelperBase
    {
        /// <summary>
        /// Every event log on the machine as returned by EventLog.GetEventLogs; null until
        /// OpenEventLog succeeds and again after CloseEventLog.
        /// </summary>
        private EventLog[] myEventLogs;
        /// <summary>
        /// Entries of the channel the worker last processed; HandleThread sets it before counting,
        /// and CalcFilteredCountByFilters depends on it being set.
        /// </summary>
        private EventLogEntryCollection myEventCollection = null;

        /// <summary>
        /// Guards OpenEventLog so the log list is read only once, until CloseEventLog or a failed
        /// open clears it.
        /// </summary>
        private bool bEventlogOpen;

        /// <summary> Constructor, initializes eventlog </summary>
        public CEventHelperV1()
        {
            myEventLogs = null;

            bEventlogOpen = false;

            // No job is pending at start, so the worker only sleeps and polls until a job code is
            // set.
            nJob = JOB_NONE;
        }

        public EventLogEntryCollection GetCurrentEventList()
        {
            return myEventCollection;
        }

        /// <summary>Retrieve EventLog based on global setting in
        /// eventLogChannel. If the eventlog is not yet open, Open the event log</summary>
        public EventLog GetEventLog()
        {
            // Opens the log list on first use. The result is null if opening fails or if no log's
            // Log name equals szEventLogChannel exactly, and HandleThread then does nothing for
            // the job.
            if (VerifyConnection())
            {
                foreach (EventLog e in myEventLogs)
                {
                    if (e.Log == szEventLogChannel)
                        return e;
                }
            }
            return null;
        }

        /// <summary> This is needed by some functions to retrieve the EventLog(s)
        /// to access all Log's their properties (i.e. MaximumKilobytes)</summary>
        public EventLog[] GetEventLogs()
        {
            return myEventLogs;
        }

        /// <summary> Counts the entries that are newer than the configured time filter </summary>
        private int CalcFilteredCountByFilters()
        {
            // Counts the entries written after the cutoff by scanning back from the newest one,
            // which relies on the collection running from oldest at index 0 to newest at the end.
            // The scan steps back 1000 at a time, then 100, then 1, and after each coarse lane it
            // re-adds one step so the next lane resumes from the last position still newer than
            // the cutoff.
            int myCount = 0;
            DateTime dtCmp;
            try
            {
                // The wait cursor stays on for the whole count. If the form cannot be called, the
                // count is abandoned as 0, and the finally block still tries to reset the cursor.
                if (!TryCallParent(delegate (frmEventViewer form) { form.SetWaitCursorStatus(true); }))
                    return 0;

                dtCmp = CMisc.GetLastDateByConfiguredFilter(GetTimeFilterMode());

                // Get Event Log Size!          
                int ix = myEventCollection.Count - 1;
                if (ix < 0)
                    myCount = 0; // empty log
                else
                {
                    // Example: 2500 entries, with indexes 1800 to 2499 newer than the cutoff. The
                    // 1000 lane moves 2499 to 1499, finds it older and returns to 2499. The 100
                    // lane walks 2499, 2399 and on to 1899, reaches 1799 and returns to 1899. The
                    // single steps then stop at 1799.
                    if (ix > 1000)
                    {
                        bool bQuickJump = false;
                        while (ix > 0 && myEventCollection[ix].TimeWritten.Ticks > dtCmp.Ticks) // quick lane 1000 steps
                        {
                            ix = ix - 1000;
                            bQuickJump = true;
                        }

                        if (bQuickJump)
                            ix = ix + 1000;
                    }

                    if (ix > 100)
                    {
                        bool bQuickJump = false;
                        while (ix > 0 && myEventCollection[ix].TimeWritten.Ticks > dtCmp.Ticks) // quick lane 100 steps
                        {
                            ix = ix - 100;
                            bQuickJump = true;
                        }

                        if (bQuickJump)
                            ix = ix + 100;
                    }

                    // Stops at the first entry that is not newer than the cutoff, or at index 0.
                    while (ix > 0 && myEventCollection[ix].TimeWritten.Ticks > dtCmp.Ticks) // no quick lane
                        ix--;

                    if (myEventCollection.Count - ix > 0)
                    {
                        // With ix on the first older entry, only the entries above it count: in
                        // the example, 2500 - 1799 - 1 = 700. When the scan reached index 0, the
                        // whole collection is counted.
                        if (ix > 0)
                            myCount = myEventCollection.Count - ix - 1;
                        else
                            myCount = myEventCollection.Count - ix;
                    }
                    else
                        myCount = 0;
                }
            }
            catch (System.Exception ex)
            {
                // myCount is assigned only after the scan completes, so a failure reports the
                // exception and returns 0.
                CMisc.HandleException("HandleThread CalcFilteredCountByFilters", ex);
            }
            finally
            {
                TryCallParent(delegate (frmEventViewer form) { form.SetWaitCursorStatus(false); });
            }

            return myCount;
        }

        /// <summary> this function determines the oldest allowed timestamp of an
        /// EventLog entry. Internal use only. </summary>
        public DateTime GetOldestAllowedTimeForFilter()
        {
            // A time filter mode of 0 means no age limit, and the minimum date lets every entry
            // pass.
            if (GetTimeFilterMode() != 0)
                return CMisc.GetLastDateByConfiguredFilter(GetTimeFilterMode());
            else
                return DateTime.MinValue;
        }

        /// <summary>
        /// Applies the filters in order: type bit mask, exact source, message substring, then age.
        /// The first failing check returns false, and a null entry never matches. The type check is
        /// skipped when the filter equals 127. The age check runs only when a time filter mode is
        /// set, so dtOldestAllowed is ignored otherwise.
        /// </summary>
        public bool EntryMatchesCurrentFilters(EventLogEntry entry, DateTime dtOldestAllowed)
        {
            if (entry == null)
                return false;

            if (GetEventTypeFilter() != 127 && ((GetEventTypeFilter() & (int)entry.EntryType) == 0))
                return false;

            if (szEventSourceFilter != null && szEventSourceFilter.Length > 0)
            {
                // Only the entry side is lowercased, so a source filter matches only if it is
                // already held in lowercase; the same holds for the search string below.
                if (entry.Source.ToLower() != szEventSourceFilter)
                    return false;
            }	// end source filter

            if (szSearchString != null && szSearchString.Length > 0)
            {
                if (!(entry.Message.ToLower().IndexOf(szSearchString) >= 0))
                    return false;
            }	// end search filter

            if (GetTimeFilterMode() != 0)
            {
                if (entry.TimeWritten.Ticks < dtOldestAllowed.Ticks)
                    return false;
            }
            return true;
        } //  EntryMatchesCurrentFilters

        //#### THREAD ##########################################################

        /// <summary>File Filter and Search thread</summary>
        public override void HandleThread()
        {
            // Each pass handles at most one pending job and then sleeps 100 ms, so a job code set
            // from outside is picked up within about that time.
            while (!bAbortThread)
            {
                // Stops the worker as soon as the owning form is gone, before the logs are
                // touched.
                if (!IsParentFormAlive())
                {
                    bAbortThread = true;
                    nJob = JOB_NONE;
                    break;
                }

                try
                {
                    if (nJob != JOB_NONE)
                    {
                        EventLog myEventLog = null;

                        try
                        {
                            myEventLog = GetEventLog();
                        }
                        catch (System.Exception ex)
                        {
                            // Shows the error, disables the form's filter controls and closes the
                            // logs; clearing nJob drops the job.
                            HandleCriticalException(ex);
                            myEventLog = null;
                            nJob = JOB_NONE;
                        }

                        if (myEventLog != null && IsParentFormAlive())
                        {
                            DateTime dtOldestAllowed;

                            // Cutoff for the search and summary walks. Without a time filter it is
                            // set to now, but every age check below is skipped in that case.
                            if (GetTimeFilterMode() != 0)
                                dtOldestAllowed = CMisc.GetLastDateByConfiguredFilter(GetTimeFilterMode());
                            else
                                dtOldestAllowed = DateTime.Now;

                            // Stores the channel's entries for CalcFilteredCountByFilters and for
                            // the walks below.
                            myEventCollection = myEventLog.Entries;

                            int myCount = 0;

                            try
                            {
                                // Reading Count is the first real access to the log, so access
                                // errors surface here; the form is told the job is finished before
                                // the job is dropped.
                                myCount = myEventCollection.Count;
                            } 
                            catch(System.Exception ex)
                            {
                                HandleCriticalException(ex);
                                TryCallParent( delegate(frmEventViewer form) { form.FinishPopulation(nJob); });
                                nJob = JOB_NONE;
                                continue;   
                            }
                            
                            // With a time filter, the progress total becomes only the entries
                            // newer than the cutoff instead of the whole log.
                            if (GetTimeFilterMode() != 0)
                            {
                                myCount = CalcFilteredCountByFilters();
                            }	// end timefilter

                            if (!IsParentFormAlive())
                            {
                                nJob = JOB_NONE;
                                continue;
                            }

                            // A view job only reports the count to the form; this thread sends no
                            // entries for it.
                            if (nJob == JOB_VIEW_LOG)
                            {
                                CDebugHelper.DebugOutput("Job = ViewEventLog", "CEventHelperV1::HandleThread", "Info");
                                TryCallParent(delegate (frmEventViewer form) { form.InitPopulation(myCount, nJob); });

                                TryCallParent(delegate (frmEventViewer form) { form.FinishPopulation(nJob); });
                                nJob = JOB_NONE;
                            }
                            else
                            if (nJob == JOB_SEARCH)
                            {
                                CDebugHelper.DebugOutput("Job = SearchEventLog", "CEventHelperV1::HandleThread", "Info");
                                // If the form cannot be initialised, the job is dropped without
                                // walking the entries.
                                if (!TryCallParent(delegate (frmEventViewer form) { form.InitPopulation(myCount + 1, nJob); }))
                                {
                                    nJob = JOB_NONE;
                                    continue;
                                }

                                EventLogEntry myLogEntry = null;

                                if (myEventCollection != null)
                                {
                                    // Walks from the newest entry down to the oldest (index 0).
                                    for (int i = myEventCollection.Count - 1; (!bAbortThread) && i >= 0 && IsParentFormAlive(); i--)
                                    {
                                        myLogEntry = myEventCollection[i];
                                        if (myLogEntry != null)
                                        {
                                            // Each examined entry either adds a grid row or
                                            // advances the progress bar by one, so the bar moves
                                            // once per entry.
                                            if (EntryMatchesCurrentFilters(myLogEntry, dtOldestAllowed))
                                                TryCallParent(delegate (frmEventViewer form) { form.AddEntryToDataGrid(myLogEntry, i); });
                                            else
                                                TryCallParent(delegate (frmEventViewer form) { form.IncrementProgressBar(1); });
                                        }

                                        // Entries run oldest first, so the first entry older than
                                        // the cutoff ends the walk: setting i to 0 lets the loop's
                                        // i-- take it to -1 after this entry.
                                        if (GetTimeFilterMode() != 0)
                                        {
                                            if (myLogEntry.TimeWritten.Ticks < dtOldestAllowed.Ticks)
                                                i = 0;
                                        }
                                    } // for entries in EventLog

                                    TryCallParent(delegate (frmEventViewer form) { form.FinishPopulation(nJob); });
                                }
                                nJob = JOB_NONE;
                            }
                            else
                            if (nJob == JOB_SUMMARY)
                            {
                                if (!TryCallParent(delegate (frmEventViewer form) { form.InitPopulation(myCount+1, nJob); }))
                                {
                                    nJob = JOB_NONE;
                                    continue;
                                }

                                EventLogEntry myLogEntry = null;
                                for (int i = myEventCollection.Count - 1; (!bAbortThread) && i >= 0 && IsParentFormAlive(); i--)
                                {
                                    myLogEntry = myEventCollection[i];
                                    if (myLogEntry != null)
                                    {
                                        // A summary lists the entries that share source, instance
                                        // id and entry type with myRelatedEntry; the search
                                        // filters are not applied here.
                                        if (myLogEntry.Source.Equals(myRelatedEntry.Source) &&
                                            myLogEntry.InstanceId == myRelatedEntry.InstanceId &&
                                            myLogEntry.EntryType == myRelatedEntry.EntryType)

                                                TryCallParent(delegate (frmEventViewer form) { form.AddEntryToDataGrid(myLogEntry, i); });
                                        else
                                            TryCallParent(delegate (frmEventViewer form) { form.IncrementProgressBar(1); });
                                    }

                                    // Same early stop as in the search walk, once an entry is
                                    // older than the cutoff.
                                    if (GetTimeFilterMode() != 0)
                                    {
                                        if (myLogEntry.TimeWritten.Ticks < dtOldestAllowed.Ticks)
                                            i = 0;
                                    }
                                } // for entries in EventLog
                                TryCallParent(delegate (frmEventViewer form) { form.FinishPopulation(nJob); });

                                nJob = JOB_NONE;
                            }
                                                        
                        }	// connect ok
                    }	// job

                    System.Threading.Thread.Sleep(100);
                }
                catch (System.Threading.ThreadInterruptedException)
                {
                    CDebugHelper.DebugOutput("ThreadInterruptedException", "CEventHelperV1", "Info");
                    // An interrupt clears the job only when an abort was requested; otherwise the
                    // loop resumes and the pending job is kept.
                    if (bAbortThread)
                        nJob = 0;
                }
                catch (System.Threading.ThreadAbortException)
                {
                    CDebugHelper.DebugOutput("ThreadAbortException", "CEventHelperV1", "Info");
                    nJob = 0;
                    bAbortThread = true;
                }
                catch (ReloadException)
                {
                    // A ReloadException ends the worker without clearing nJob.
                    bAbortThread = true;
                }
                catch (System.Exception ex)
                {
                    // nJob is not reset here, so a job that failed partway through runs again on
                    // the next pass.
                    CMisc.HandleException("HandleThread CEventHelperV1", ex, false);
                }
                finally
                {
                    // Runs after every pass, including failed ones. It ends the loop if the form
                    // has closed; otherwise it lets the form check its own abort state.
                    if (!IsParentFormAlive())
                    {
                        bAbortThread = true;
                        nJob = JOB_NONE;
                    }
                    else
                        TryCallParent(delegate (frmEventViewer form) { form.CheckAbort(true); });
                }
            }
            CDebugHelper.DebugOutput("Thread done", "CEventHelperV1", "Info");
            // Drops the cached logs once the loop has ended.
            CloseEventLog();
        }       // End Thread

        /// <summary> This function is called by GetEventLog to open the event logs.</summary>
        /// <returns>Returns true if successfull, false otherwise</returns>
        public override bool VerifyConnection()
        {
            return OpenEventLog();
        }

        /// <summary> This function initializes Event Log access. We use this in the .NET 1.1
        /// Edition, because we cannot access the Event Log Reader interface?!?</summary>
        /// <returns> Returns bool true if successfull, false otherwise </returns>
        public override bool OpenEventLog()
        {
            try
            {
                // The log list is read once and then reused until CloseEventLog resets the flag.
                if (!bEventlogOpen)
                {
                    myEventLogs = EventLog.GetEventLogs();      // gets list of all readable EventLogs on machine
                    bEventlogOpen = true;
                }
            } // End Try catch


            catch (System.ArgumentException ex)
            {
                // An argument error and other system errors set distinct error codes and a message
                // for the caller. Any failure leaves the logs marked closed, so the next call
                // retries the open.
                SetLastError(2);
                SetLastErrorMsg("Cannot connect to the localmachine: " + ex.Message);
                bEventlogOpen = false;
            }
            catch (System.SystemException ex)
            {
                SetLastError(5);
                SetLastErrorMsg("Cannot access the Eventlog.\r\nSee error details below: " + ex.Message);
                bEventlogOpen = false;
            }
            catch (System.Exception ex)
            {
                SetLastErrorMsg("Cannot access the Eventlog.\r\nSee error details below: " + ex.Message);
                bEventlogOpen = false;
            }
            return bEventlogOpen;
        }       // End Function

        /// <summary> Closes all EventLogs </summary>
        public override void CloseEventLog()
        {
            // Only drops the references; the next OpenEventLog reads the log list again.
            myEventLogs = null;
            bEventlogOpen = false;
        }

        public override string[] GetEventLogNames()
        {
            // Precondition: OpenEventLog has succeeded, so myEventLogs is set. Names come back in
            // the same order as GetEventLogs.
            string[] myLogsNames = new string[myEventLogs.Length];
            for (int i = 0; i < myEventLogs.Length; i++)
            {
                try
                {
                    myLogsNames[i] = myEventLogs[i].LogDisplayName;
                }
                catch (System.Security.SecurityException ex)
                {
                    // A log whose display name cannot be read keeps its slot with an error text,
                    // so indexes still line up with GetEventLogs.
                    myLogsNames[i] = "%ERROR%, Access denied to this EventLog!" + ex.ToString();
                }
            }

            return myLogsNames;
        }

        /// <summary> Fills EventLog EventCount + Size data for Summary Tab</summary>
        /// <param name="myDGView"> Reference to datagridview </param>
        /// <returns> No return value </returns>
        public override void SummaryHelper_FillEventCount(DataGridView myDGView)
        {
            // The wait window is shown while the logs are counted. Its detail text names the
            // search string, or the source filter when there is no search string.
            CWaitWindowHelper myWaitForm = new CWaitWindowHelper();

            if (szSearchString != null && szSearchString.Length > 0)
                myWaitForm.szDetail = "Getting Summary for '" + szSearchString + "'";
            else if (szEventSourceFilter != null && szEventSourceFilter.Length > 0)
                myWaitForm.szDetail = "Getting Summary for '" + szEventSourceFilter + "'";

            int nEntries = 0;
            try
            {
                // The total over all logs is needed first, because each row's volume is a share of
                // it.
                foreach (EventLog e in myEventLogs)
                    nEntries += e.Entries.Count;
            }
            catch (System.Exception ex)
            {
                // A failure while counting closes the wait window and adds no rows.
                HandleCriticalException(ex);
                myWaitForm.AbortThread();
                return;
            }

            myWaitForm.CheckTimer();

            foreach (EventLog e in myEventLogs)
            {
                int nRow = 0;

                nRow = myDGView.Rows.Add();
                DataGridViewRow row = myDGView.Rows[nRow];
                
                try
                {
                    row.Cells["cChannel"].Value = e.LogDisplayName;
                    // Integer arithmetic: with 50,000 entries in all and 5,000 in this log, 5000 /
                    // (50000 / 100) gives 10.
                    row.Cells["cBarVolume"].Value = (e.Entries.Count / (nEntries / 100)); // Macht aus den Events brutto Anzahl in % umgerechnet. zB hat Sicherheit 10 %
                    row.Cells["cEventCount"].Value = e.Entries.Count;
                    // MaximumKilobytes divided by 1024 is shown as megabytes; 20480, for example,
                    // becomes "20 MB".
                    row.Cells["cMaxKiloBytes"].Value = (double.Parse(e.MaximumKilobytes.ToString()) / 1024).ToString() + " MB";

                    // A retention of 0 or less days is shown as Infinite.
                    if(e.MinimumRetentionDays > 0)
                        row.Cells["cMinRetentionDays"].Value = e.MinimumRetentionDays.ToString() + " days";
                    else 
                        row.Cells["cMinRetentionDays"].Value = "Infinite";
                }
                catch(System.Exception ex)
                {
                    // A failure marks only this row, and the loop continues with the next log.
                    row.Cells["cChannel"].Value = "ERROR, Could not read Eventlog Details!";
                    CMisc.HandleException("CEventHelperV1 SummaryHelper_FillEventCount", ex, false);
                }

                myWaitForm.CheckTimer();
            }
            myWaitForm.AbortThread();
        }

        public void HandleCriticalException(System.Exception ex)
        {
            string caption = "An error occurred while accessing the Eventlog";

            // The exception types are compared by full name. An inner Win32Exception leads to a
            // dialog only for native code 5. Otherwise a SecurityException gets its own dialog,
            // and any other exception goes to the generic handler.
            if( ex.InnerException != null && ex.InnerException.GetType().ToString() == "System.ComponentModel.Win32Exception")
            {
                System.ComponentModel.Win32Exception win32ex = (System.ComponentModel.Win32Exception)ex.InnerException;
                if(win32ex.NativeErrorCode == 5)
                {
                    CMisc.MyMessageBox( 
                        null,
                        caption,
                        ex.Message.ToString() + " Reason: Access was denied to the Eventlog!\r\n\r\nOperation will be aborted now.",
                        false, // x no debug text button
                        "",
                        MessageBoxIcon.Error,
                        MoreModes.None, "", "", 
                        MessageBoxButtons.OK,
                        520, 400 );
                }
            }
            else
            if(ex.GetType().ToString() == "System.Security.SecurityException")
            {
                CMisc.MyMessageBox( 
                    null,
                    caption,
                    "A SecurityException occurred while accessing the Eventlog entries.\r\nDetails: " + ex.Message.ToString() + "\r\n\r\nOperation will be aborted now\r\n",
                    false, // x no debug text button
                    "",
                    MessageBoxIcon.Error,
                    MoreModes.None, "", "", 
                    MessageBoxButtons.OK,
                    520, 400 );
            }
            else
                CMisc.HandleException("SummaryHelper_FillEventCount CEventHelperV1", ex, true);


            // Whatever the exception, the filter controls are disabled and the logs are closed, so
            // later access opens them again.
            TryCallParent(delegate(frmEventViewer form) { form.SetEnabledStatusFilterControls(false); });
            CloseEventLog();
        }

    }       // end class
}       
