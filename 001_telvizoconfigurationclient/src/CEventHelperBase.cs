using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;

namespace telvizo.configuration.client
{
    #region CEventHelperBase

    /// <summary>
    /// Shared base for event-log viewer workers: filter state, last error and one background thread
    /// that derived classes run through HandleThread.
    /// </summary>
    public abstract class CEventHelperBase
    {
        // jobs of the worker thread (the form passes the same numbers as literals)
        public const int JOB_NONE = 0;
        public const int JOB_VIEW_LOG = 1;
        public const int JOB_SEARCH = 2;
        public const int JOB_SUMMARY = 3;

        protected int nJob;

        protected string szEventLogChannel;
        protected string szEventSourceFilter;
        protected string szSearchString;

        protected EventLogEntry myRelatedEntry;
        protected int nTimeFilterMode;

        // bitmask containing the event types which should be filtered out. 127 means all types.
        protected Int32 nEventTypeFilter;

        public frmEventViewer myParentForm;

        // error handling
        protected int iLastError;
        protected string stErrorMsg;

        public CEventHelperBase()
        {
            nTimeFilterMode = 0;
            nEventTypeFilter = 127;
            myParentForm = null;
        }

        public abstract bool VerifyConnection();

        public abstract bool OpenEventLog();
        public abstract void CloseEventLog();

        public abstract String[] GetEventLogNames();

        public Thread myThread = null;

        public bool bAbortThread = false;

        public int myThreadID = -1;

        public bool GetAbortThread()
        {
            return bAbortThread;
        }

        public void SetAbortThread(bool bNew)
        {
            bAbortThread = bNew;
        }

        public string GetEventLogChannel()
        {
            return szEventLogChannel;
        }

        public void SetEventLogChannel(string szNew)
        {
            szEventLogChannel = szNew;

        }

        public string GetEventSourceFilter()
        {
            return szEventSourceFilter;
        }

        public void SetEventSourceFilter(string szNew)
        {
            // Throws NullReferenceException on null, unlike SetSearchString, which stores null as
            // is.
            szEventSourceFilter = szNew.ToLower();

        }

        public string GetSearchString()
        {
            return szSearchString;
        }

        /// <summary>
        /// Sets the search string (stored in lower case).
        /// </summary>
        public void SetSearchString(string szNew)
        {
            if (szNew != null)
            {
                szSearchString = szNew.ToLower();
            }
            else
            {
                szSearchString = szNew;
            }
        }


        public int GetTimeFilterMode()
        {
            return nTimeFilterMode;
        }

        public void SetTimeFilterMode(int nNew)
        {
            nTimeFilterMode = nNew;
        }

        public static String[] FilterTimePresetsText = { 
            "Any time", "Last hour", "Last 12 hours",
            "Last 24 hours", "Last 7 days", "Last 30 days", "<< Custom Range >>" };

        public static int GetFilterTimeID(String szTimeStr)
        {
            for (int i = 0; i < CEventHelperBase.FilterTimePresetsText.Length; i++)
            {
                if (szTimeStr == FilterTimePresetsText[i])
                    return i;
            }
            // Unknown text maps to 0, "Any time", so an unmatched preset never filters.
            return 0;
        }

        public EventLogEntry GetRelatedEntry()
        {
            return myRelatedEntry;
        }

        public void SetRelatedEntry(EventLogEntry szNew)
        {
            myRelatedEntry = szNew;
        }

        public int GetJob()
        {
            return nJob;
        }

        public void SetJob(int iNew)
        {
            nJob = iNew;
        }


        public int GetLastError()
        {
            return iLastError;
        }

        public void SetLastError(int iNew)
        {
            iLastError = iNew;
        }


        public string GetLastErrorMsg()
        {
            return stErrorMsg;
        }

        public void SetLastErrorMsg(string szNew)
        {
            stErrorMsg = szNew;
        }


        public Int32 GetEventTypeFilter()
        {
            return nEventTypeFilter;
        }

        public bool SetEventTypeFilter(bool bAdd, bool bRemove, int nAddEventType)
        {
            // 127 resets the mask to all types whatever its current bits are, and returns false.
            if (bAdd && nAddEventType == 127)
                this.nEventTypeFilter = nAddEventType; // set directly without checking
            else
            {
                // q is nonzero when any bit of nAddEventType is already set; because the update
                // uses add and subtract rather than OR and AND-NOT, a multi-bit value only partly
                // set would corrupt the mask, so callers should pass single bits.
                int q = this.nEventTypeFilter & nAddEventType;
                if (bAdd && (q == 0))
                {
                    nEventTypeFilter += nAddEventType;
                    return true;
                }
                else if (bRemove && (q != 0))
                {
                    nEventTypeFilter -= nAddEventType;
                    return true;
                }
            }

            return false;
        }

        public frmEventViewer GetfrmEventViewer()
        {
            return myParentForm;
        }

        public void SetfrmEventViewer( frmEventViewer oNew)
        {
            myParentForm = oNew;
        }

        /// <summary>True while the owning viewer window exists (may still be closing).</summary>
        protected bool IsParentFormAlive()
        {
            return myParentForm != null && !myParentForm.IsDisposed && myParentForm.IsHandleCreated;
        }

        /// <summary>Calls UI methods on the parent only when the window is still usable.</summary>
        protected bool TryCallParent(Action<frmEventViewer> action)
        {
            // Checking first avoids most exceptions; the catches cover the form being disposed
            // between the check and the call.
            if (!IsParentFormAlive()) return false;
            try
            {
                action(myParentForm);
                return true;
            }
            catch (ObjectDisposedException) { return false; }
            catch (InvalidOperationException) { return false; }
        }

        public void CreateThread()
        {
            // Mono raises an interrupt that reaches the worker inside a finally block after that
            // block, outside the worker loop's own catch: the loop then starts again (and ends at
            // once when an abort was asked), as after an interrupt it caught.
            myThread = new Thread(delegate ()
            {
                while (true)
                {
                    try { this.HandleThread(); return; }
                    catch (ThreadInterruptedException) { }
                }
            });

            // Lowest priority keeps the event scan from starving the UI thread.
            myThread.Priority = ThreadPriority.Lowest;
        }

        public void StartThread()
        {
            try
            {
                if (myThread != null)
                {
                    // Interrupt only wakes a blocked thread; if it is still alive the running job
                    // is kept and no second thread is started.
                    if (myThread.IsAlive)
                    {
                        // clear cancel flag so a reused thread does not inherit a stale stop request
                        bAbortThread = false;
                        try { myThread.Interrupt(); }
                        catch (Exception) { }

                        if (myThread.IsAlive)
                            return;

                        myThread = null;
                    }
                }

                bAbortThread = false;
                myThread = null;
                this.CreateThread();

                myThread.Name = "EventHelper";
                myThread.Start();

                CDebugHelper.DebugOutput("StartThread " + myThread.Name, "CEventHelperBase", "Info");
            }
            catch (InvalidOperationException ieop)
            {
                CMisc.HandleException("StartThread CEventHelperBase InvalidOperationException", ieop, false);
                myThread = null;
            }
            catch (Exception ex)
            {
                CMisc.HandleException("StartThread CEventHelperBase Exception", ex);
            }
        }

        public abstract void HandleThread();

        public abstract void SummaryHelper_FillEventCount(DataGridView myDGView);

        public bool IsThreadRunning()
        {
            // Throws NullReferenceException when no thread exists. A thread blocked in
            // WaitSleepJoin reports false here.
            if (myThread.ThreadState == System.Threading.ThreadState.Running)
                return true;
            else
                return false;
        }

        /// <summary>
        /// AbortThread ensures the thread is signalled to stop and (where possible) waits up to 2 seconds for it to finish.
        /// If the thread does not exit within the timeout, myThread is not set to null and false is returned;
        /// the thread will exit when it next checks bAbortThread or is interrupted.
        /// </summary>
        public bool AbortThread()
        {
            if (myThread != null)
            {
                // Only Running or WaitSleepJoin is signalled; other states such as Unstarted fall
                // through and still return true.
                if (myThread.ThreadState == System.Threading.ThreadState.Running || myThread.ThreadState == System.Threading.ThreadState.WaitSleepJoin)
                {
                    CDebugHelper.DebugOutput("AbortThread start " + myThread.Name, "CEventHelperBase", "Info");

                    bAbortThread = true;
                    try { myThread.Interrupt(); }
                    catch (Exception) { }

                    // Pumps pending messages before the blocking Join so UI calls the worker is
                    // waiting on can complete.
                    Application.DoEvents();

                    // On timeout the reference and job stay set so the caller can retry;
                    // bAbortThread stays true so the worker still sees the stop request.
                    if (myThread != null && !myThread.Join(2000))
                    {
                        CDebugHelper.DebugOutput("AbortThread timeout, keeping reference; thread will exit when it checks bAbortThread", "CEventHelperBase", "Info");
                        return false;
                    }

                    bAbortThread = false;
                    myThread = null;
                    nJob = 0;
                    CDebugHelper.DebugOutput("AbortThread done", "CEventHelperBase", "Info");
                }
                else if (myThread.ThreadState == System.Threading.ThreadState.Stopped || myThread.ThreadState == System.Threading.ThreadState.Aborted)
                {
                    CDebugHelper.DebugOutput("AbortThread already stopped/aborted!", "CEventHelperBase", "Info");
                    // The form is told the abort finished, because the worker already exited
                    // without doing so itself.
                    TryCallParent(form => form.CheckAbort(true));
                    bAbortThread = false;
                    myThread = null;
                    nJob = 0;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Signals the event helper thread to stop and waits until it joins, then resets the helper to idle
        /// so a follow-up query can reuse the same helper instance.
        /// Returns false if the worker did not join within waitMs (caller keeps the existing helper).
        /// </summary>
        public bool TryCancelActiveEventJob(int waitMs)
        {
            // Job 0 means idle, so there is nothing to cancel.
            if (nJob == 0)
                return true;

            // A thread that ended on its own only needs its state reset to idle.
            if (myThread == null || !myThread.IsAlive)
            {
                nJob = 0;
                bAbortThread = false;
                myThread = null;
                return true;
            }

            bAbortThread = true;
            try { myThread.Interrupt(); }
            catch (Exception) { }

            Application.DoEvents();

            if (!myThread.Join(waitMs))
                return false;

            bAbortThread = false;
            myThread = null;
            nJob = 0;
            return true;
        }
    }
    #endregion
}
