using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace telvizo.configuration.client
{
    /// <summary>
    /// One line of the service's debug log. A line holds eight fields separated by tabs:
    /// index, time (Unix seconds), thread, priority (Error, Minimum, Info, RuleEng, Ultra),
    /// registry path of the object, facility, function, message. The message is the rest of the
    /// line. A line with fewer fields is kept as message only.
    /// </summary>
    public class CDebugEntry
    {
        public string szIndex = "";
        public string szTime = "";
        public string szThread = "";
        public string szPriority = "";
        public string szRegPath = "";
        public string szFacility = "";
        public string szFunction = "";
        public string szDebugMsg = "";
        public string szDebugRaw = "";
    }

    /// <summary>
    /// Reads the debug log on a background thread for frmToolsDebugView: first the whole file or
    /// its last lines (the tail), then it follows the file and hands on the lines written since,
    /// until it is aborted. Entries go to the form newest first, except a whole-file load, which
    /// comes in file order (the form reverses it).
    /// </summary>
    public class CDebugFileReader
    {
        frmToolsDebugView m_frmDebugViewer;
        string m_szDebugFile = Globals.szDebugFileName;
        long m_nMaxTail = 1000;

        string m_szFilterThread = "";
        string m_szFilterPriority = "";
        string m_szFilterFacility = "";
        string m_szFilterRegPath = "";

        Thread m_ReaderThread;
        volatile bool m_bAbort;
        long m_nFilePosition;
        long m_nLineCount;

        // How often the followed file is checked for new lines
        const int nTailIntervalMs = 500;

        public void SetfrmDebugViewer(frmToolsDebugView myDebugViewer) { m_frmDebugViewer = myDebugViewer; }
        public void SetDebugFile(string szDebugFile) { m_szDebugFile = szDebugFile; }
        public string GetDebugFile() { return m_szDebugFile; }
        public void SetMaxTail(long nMaxTail) { m_nMaxTail = nMaxTail; }
        public long GetMaxTail() { return m_nMaxTail; }

        // A filter that is empty or shows the "---" placeholder of its combo lets every line pass
        public void SetFilterThread(string szThread) { m_szFilterThread = szThread; }
        public void SetFilterPriority(string szPriority) { m_szFilterPriority = szPriority; }
        public void SetFilterFacility(string szFacility) { m_szFilterFacility = szFacility; }
        public void SetFilterRegPath(string szRegPath) { m_szFilterRegPath = szRegPath; }

        public void StartThread()
        {
            m_bAbort = false;
            m_ReaderThread = new Thread(ReadDebugFile);
            m_ReaderThread.IsBackground = true;
            m_ReaderThread.Start();
        }

        /// <summary>
        /// Tells the thread to end; it does not wait, because the thread may be waiting for the UI
        /// thread that calls this. Entries not yet handed on are dropped.
        /// </summary>
        public void AbortThread()
        {
            m_bAbort = true;
        }

        private void ReadDebugFile()
        {
            try
            {
                m_frmDebugViewer.SetLoadMode((int)DebugLoadMode.Init);
                m_frmDebugViewer.SetStatusInfo(0, "Reading " + m_szDebugFile);

                m_nFilePosition = 0;
                List<string> aLines = ReadNewLines();
                m_nLineCount = aLines.Count;
                m_frmDebugViewer.SetStatusInfo(m_nLineCount, "Loading");

                List<CDebugEntry> aEntries = new List<CDebugEntry>();
                int iFirst = (m_nMaxTail > 0 && aLines.Count > m_nMaxTail) ? (int)(aLines.Count - m_nMaxTail) : 0;
                for (int i = iFirst; i < aLines.Count && !m_bAbort; i++)
                {
                    // The tail is handed on newest first, the whole file in file order
                    string szLine = m_nMaxTail > 0 ? aLines[aLines.Count - 1 - (i - iFirst)] : aLines[i];
                    AddIfMatching(ParseDebugLine(szLine), aEntries);
                    if ((i - iFirst) % 100 == 0)
                        m_frmDebugViewer.SetStatusBar(i - iFirst);
                }
                HandOn(aEntries);

                // Follow the file
                m_frmDebugViewer.SetLoadMode((int)DebugLoadMode.Append);
                m_frmDebugViewer.SetStatusInfo(0, "Following " + m_szDebugFile);
                while (!m_bAbort)
                {
                    Thread.Sleep(nTailIntervalMs);
                    aLines = ReadNewLines();
                    if (aLines.Count == 0)
                        continue;

                    m_nLineCount += aLines.Count;
                    aEntries = new List<CDebugEntry>();
                    for (int i = aLines.Count - 1; i >= 0; i--)
                        AddIfMatching(ParseDebugLine(aLines[i]), aEntries);
                    HandOn(aEntries);
                    m_frmDebugViewer.SetStatusInfo(m_nLineCount, "Following " + m_szDebugFile);
                    m_frmDebugViewer.SetStatusBar(-1);
                }
            }
            catch (Exception ex)
            {
                // A closed form ends the thread as well
                if (!m_bAbort && !m_frmDebugViewer.IsDisposed)
                    m_frmDebugViewer.ShowError("szErrorReadDebugFile", "szErrorReadDebugFileText", ex);
            }
        }

        /// <summary>
        /// Gives the entries to the form on its own thread, so they never meet a fill in progress,
        /// and lets it move them into the grid.
        /// </summary>
        private void HandOn(List<CDebugEntry> aEntries)
        {
            m_frmDebugViewer.Invoke((MethodInvoker)delegate
            {
                if (m_bAbort)
                    return;
                foreach (CDebugEntry myEntry in aEntries)
                    m_frmDebugViewer.AddDebugEntry(myEntry);
                m_frmDebugViewer.FinishLoading();
                m_frmDebugViewer.SetStatusBar(-1);
            });
        }

        /// <summary>
        /// The complete lines written after the last read position; a line still being written
        /// waits for the next call. A file that became shorter (circular logging) is read again
        /// from its start.
        /// </summary>
        private List<string> ReadNewLines()
        {
            List<string> aLines = new List<string>();
            using (FileStream myStream = new FileStream(m_szDebugFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
            {
                if (myStream.Length < m_nFilePosition)
                    m_nFilePosition = 0;

                byte[] aBytes = new byte[myStream.Length - m_nFilePosition];
                myStream.Seek(m_nFilePosition, SeekOrigin.Begin);
                int nRead = 0;
                while (nRead < aBytes.Length)
                {
                    int n = myStream.Read(aBytes, nRead, aBytes.Length - nRead);
                    if (n <= 0) break;
                    nRead += n;
                }

                int nEnd = Array.LastIndexOf(aBytes, (byte)'\n', nRead - 1);
                if (nRead == 0 || nEnd < 0)
                    return aLines;

                m_nFilePosition += nEnd + 1;
                foreach (string szLine in Encoding.UTF8.GetString(aBytes, 0, nEnd).Split('\n'))
                {
                    string szTrimmed = szLine.TrimEnd('\r');
                    if (szTrimmed.Length > 0)
                        aLines.Add(szTrimmed);
                }
            }
            return aLines;
        }

        /// <summary>
        /// Splits one log line into its fields; time and priority are turned into the form's
        /// display text.
        /// </summary>
        internal CDebugEntry ParseDebugLine(string szLine)
        {
            CDebugEntry myEntry = new CDebugEntry();
            myEntry.szDebugRaw = szLine;

            string[] aFields = szLine.Split(new char[] { '\t' }, 8);
            if (aFields.Length < 8)
            {
                myEntry.szDebugMsg = szLine;
                return myEntry;
            }

            myEntry.szIndex = aFields[0];
            myEntry.szTime = m_frmDebugViewer.GetTimeDisplayString(aFields[1]);
            myEntry.szThread = aFields[2];
            myEntry.szPriority = m_frmDebugViewer.GetPriorityText(aFields[3]);
            myEntry.szRegPath = aFields[4];
            myEntry.szFacility = aFields[5];
            myEntry.szFunction = aFields[6];
            myEntry.szDebugMsg = aFields[7];
            return myEntry;
        }

        /// <summary>
        /// Thread, priority and facility must equal the filter; the registry path must contain it,
        /// so an object's filter also passes the lines of the objects below it.
        /// </summary>
        internal bool IsMatching(CDebugEntry myEntry)
        {
            return IsFilterMatching(m_szFilterThread, myEntry.szThread)
                && IsFilterMatching(m_szFilterPriority, myEntry.szPriority)
                && IsFilterMatching(m_szFilterFacility, myEntry.szFacility)
                && (m_szFilterRegPath.Length == 0 || myEntry.szRegPath.IndexOf(m_szFilterRegPath, StringComparison.OrdinalIgnoreCase) >= 0);
        }

        private static bool IsFilterMatching(string szFilter, string szValue)
        {
            return szFilter.Length == 0 || szFilter.StartsWith("---") || szFilter == szValue;
        }

        private void AddIfMatching(CDebugEntry myEntry, List<CDebugEntry> aEntries)
        {
            if (IsMatching(myEntry))
                aEntries.Add(myEntry);
        }
    }
}
