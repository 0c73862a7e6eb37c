/*
 * Shows the lines of a debug log file in a grid and lets the user filter them. A CDebugFileReader
 * is started with StartThread and calls back into this form; most callbacks check InvokeRequired
 * and re-run themselves on the UI thread through Invoke. Entries are buffered in
 * m_aNewDebugEntries and turned into rows of m_dtDebugLines only when FillDebuglinesIntoGrid runs.
 * The thread, priority, facility, function and "show for" lists grow with each distinct value
 * seen. Filtering works on the table's DefaultView, while tsStart_Click hands only some filters to
 * the reader. Load runs InitFormHelpers and then InitHelpers; Reset runs InitHelpers again, which
 * replaces the reader and the table but keeps the filter lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Windows.Forms;

using ConfigurationBaseForm;

namespace telvizo.configuration.client
{
    /// <summary>
    /// Form that owns the reader, the row table and every filter control; the reader reaches it
    /// through SetfrmDebugViewer and the public callback methods below.
    /// </summary>
    public class frmToolsDebugView : Form
    {
        private System.Windows.Forms.Label lblTitleText;
        public System.Windows.Forms.PictureBox pbIcon;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.StatusStrip StatusBar;
        private System.Windows.Forms.ToolStrip TSDebug;
        private System.Windows.Forms.ToolStripButton tsStart;
        private System.Windows.Forms.ToolStripButton tsStop;
        private System.Windows.Forms.ToolStripStatusLabel lblStatusLabel;
        /// <summary>
        /// Priority icons, looked up by the key names set in InitializeComponent ("Error",
        /// "Minimal", "Information", "Filter", "Verbose", "Unknown").
        /// </summary>
        private System.Windows.Forms.ImageList ILLevel;
        private System.Windows.Forms.ToolStripStatusLabel lblStatus;
        private System.Windows.Forms.ToolStripStatusLabel lbldebugLoglinesLabel;
        private System.Windows.Forms.ToolStripStatusLabel lbldebugLoglines;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        /// <summary>
        /// Designer-made grid columns; InitHelpers clears them and the grid builds new columns
        /// named after the DataTable columns.
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn Index;
        private System.Windows.Forms.DataGridViewTextBoxColumn RawDebug;
        private System.Windows.Forms.DataGridViewTextBoxColumn Time;
        private System.Windows.Forms.DataGridViewTextBoxColumn Thread;
        private System.Windows.Forms.DataGridViewImageColumn Priority;
        private System.Windows.Forms.DataGridViewTextBoxColumn PriorityText;
        private System.Windows.Forms.DataGridViewTextBoxColumn Facility;
        private System.Windows.Forms.DataGridViewTextBoxColumn DebugMsg;
        private System.Windows.Forms.ToolStripLabel lblInitLines;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        /// <summary>
        /// 500 ms timer whose tick runs one grid fill and then turns the timer off.
        /// </summary>
        private System.Windows.Forms.Timer TimerGrid;
        private System.Windows.Forms.ToolStripStatusLabel lblProgressLabel;
        private System.Windows.Forms.ToolStripProgressBar pbLoading;
        private System.Windows.Forms.ToolStripStatusLabel lblLoading;
        /// <summary>
        /// Grid bound to m_bsDataGrid; InitHelpers rebinds it on every reset.
        /// </summary>
        private CustomDataGridView DGDebugView;
        private System.Windows.Forms.ToolStripButton tbReset;
        private System.Windows.Forms.ToolStripLabel lblDebugFile;
        private System.Windows.Forms.ToolStripTextBox txtDebugFile;
        private System.Windows.Forms.ToolStripButton tbBrowse;
        private System.Windows.Forms.ToolStrip TSFilter;
        private System.Windows.Forms.ToolStripLabel lblFiltering;
        private System.Windows.Forms.ToolStripLabel lblThread;
        private System.Windows.Forms.ToolStripComboBox cbThread;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripComboBox cbPriority;
        private System.Windows.Forms.ToolStripLabel toolStripLabel2;
        private System.Windows.Forms.ToolStripComboBox cbFacility;
        /// <summary>
        /// Editable combo: free text is allowed, and cbInitLines_TextChanged checks it on every
        /// change.
        /// </summary>
        private System.Windows.Forms.ToolStripComboBox cbInitLines;
        private System.Windows.Forms.ToolStripLabel lblDebugFilter;
        private System.Windows.Forms.ToolStripTextBox txtMessageFilter;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripLabel lblFunction;
        private System.Windows.Forms.ToolStripComboBox cbFunction;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.Label lblShowDebugFor;
        /// <summary>
        /// Bound to m_bsConfigObjects, so its items are ConfigObjectHelper objects shown by
        /// DisplayLabel, not plain strings.
        /// </summary>
        private System.Windows.Forms.ComboBox cbShowFor;

        /// <summary>
        /// Source of the localized status, wait-window and error texts; CLanguage looks up each key
        /// with an inline fallback text.
        /// </summary>
        public System.ComponentModel.ComponentResourceManager myResources = new System.ComponentModel.ComponentResourceManager(typeof(frmToolsDebugView));

        /// <summary>
        /// Optional config object set by the caller before Load; when present, InitFormHelpers adds
        /// it to the "show for" list and preselects an entry.
        /// </summary>
        public ConfigObjectHelper oInitConfigHelper = null;


        /// <summary>
        /// Current reader; replaced on every InitHelpers call and set to null when the form closes.
        /// </summary>
        CDebugFileReader m_DebugFileReader;

        /// <summary>
        /// Entries handed over by AddDebugEntry and not yet turned into rows; cleared only after a
        /// fill succeeds.
        /// </summary>
        System.Collections.ArrayList m_aNewDebugEntries;

        /// <summary>
        /// 0 appends new rows at the bottom; any other value inserts them at the top (see
        /// FillDebuglinesIntoGrid).
        /// </summary>
        int m_LoadMode;

        /// <summary>
        /// Ten string/image columns; RegPath and RawDebug stay hidden in the grid but remain
        /// available to the row filter.
        /// </summary>
        System.Data.DataTable m_dtDebugLines;
        System.Windows.Forms.BindingSource m_bsDataGrid;

        /// <summary>
        /// Backing list of ConfigObjectHelper entries for cbShowFor; index 0 starts as the "--- All
        /// Objects ---" entry with an empty RegPath.
        /// </summary>
        System.Collections.ArrayList m_aConfigObjects;
        System.Windows.Forms.BindingSource m_bsConfigObjects;

        /// <summary>
        /// Priority icons keyed by the image list names, used by GetPriorityImage.
        /// </summary>
        System.Collections.SortedList m_slPropImages;

        private System.ComponentModel.IContainer components = null;


        /// <summary>
        /// Only builds the controls; the lists, reader and table are set up in the Load handler.
        /// </summary>
        public frmToolsDebugView()
        {
            InitializeComponent();
            // Mono lays an empty ToolStripTextBox out zero wide; its designed width keeps it usable
            txtDebugFile.TextBox.MinimumSize = new Size(txtDebugFile.Width, 0);
            txtMessageFilter.TextBox.MinimumSize = new Size(txtMessageFilter.Width, 0);
        }

        /// <summary>
        /// InitFormHelpers must come first, because it builds the combo contents and bindings that
        /// later resets keep.
        /// </summary>
        private void frmToolsDebugView_Load(object sender, EventArgs e)
        {
            InitFormHelpers();
            InitHelpers();
        }

        /// <summary>
        /// Fills each filter combo with a "---" placeholder at index 0. CheckFiltering and
        /// tsStart_Click treat any text starting with "---" as "no filter".
        /// </summary>
        private void InitFormHelpers()
        {
            cbThread.Items.Clear();
            cbThread.Items.Add("--- All Threads ---");
            cbThread.SelectedIndex = 0;

            cbPriority.Items.Clear();
            cbPriority.Items.Add("--- All Priorities ---");
            cbPriority.Items.Add("Error");
            cbPriority.Items.Add("Minimal");
            cbPriority.Items.Add("Information");
            cbPriority.Items.Add("RuleFilter");
            cbPriority.Items.Add("UltraVerbose");
            cbPriority.SelectedIndex = 0;

            cbFacility.Items.Clear();
            cbFacility.Items.Add("--- All Facilities ---");
            cbFacility.SelectedIndex = 0;

            cbFunction.Items.Clear();
            cbFunction.Items.Add("--- All Functions ---");
            cbFunction.SelectedIndex = 0;

            // Add default lines of reading
            cbInitLines.Items.Clear();
            cbInitLines.Items.Add("--- All Loglines ---");
            // Adds 1000, 2000, … 10000, giving eleven items with the "all" entry.
            for (int icx = 1000; icx <= 10000;)
            {
                cbInitLines.Items.Add(icx.ToString());
                icx += 1000;
            }

            // Add default show for registry path items
            m_aConfigObjects = new System.Collections.ArrayList();
            // Placeholder entry with an empty RegPath; cbShowFor shows DisplayLabel and uses
            // RegPath as its value.
            m_aConfigObjects.Add(new ConfigObjectHelper( "--- All Objects ---", "" , null));

            m_bsConfigObjects = new System.Windows.Forms.BindingSource();
            m_bsConfigObjects.DataSource = m_aConfigObjects;

            cbShowFor.Items.Clear();
            // Items is cleared before binding, since a bound combo takes its items from the
            // BindingSource.
            cbShowFor.DataSource = m_bsConfigObjects;
            cbShowFor.DisplayMember = "DisplayLabel";
            cbShowFor.ValueMember = "RegPath";
            cbShowFor.SelectedIndex = 0;

            if (null != oInitConfigHelper)
            {
                // The list is resorted with ConfigObjectHelperComparer and the binding is reset,
                // so the combo shows the added entry; the code then selects index 1, the second
                // entry after sorting.
                m_aConfigObjects.Add(oInitConfigHelper);

                // Resort items
                System.Collections.IComparer myComparer = new ConfigObjectHelperComparer();
                m_aConfigObjects.Sort(myComparer);

                // Reinit bindings
                m_bsConfigObjects.ResetBindings(false);

                // Show options
                cbShowFor.SelectedIndex = 1;
            }
        }

        /// <summary>
        /// Replaces the reader and the row table and resets the buttons. Reset and ShowError also
        /// call it, so it can run while a reader is active; the old reader is aborted first. The
        /// reader must exist before cbInitLines.Text is assigned, because that assignment fires
        /// cbInitLines_TextChanged, which calls the reader.
        /// </summary>
        private void InitHelpers()
        {
            TimerGrid.Enabled = false;

            // Disconnects the previous reader so only one reader feeds this form.
            if (null != m_DebugFileReader)
            {
                m_DebugFileReader.AbortThread();
                m_DebugFileReader = null;
            }

            m_DebugFileReader = new CDebugFileReader();
            m_DebugFileReader.SetfrmDebugViewer(this);

            // Check debug file
            if (txtDebugFile.Text.Length > 0)
                m_DebugFileReader.SetDebugFile(txtDebugFile.Text);
            else
                txtDebugFile.Text = m_DebugFileReader.GetDebugFile();

            // Any entries still buffered from the old reader are dropped here.
            m_aNewDebugEntries = new System.Collections.ArrayList();

            tsStart.Enabled = true;
            tsStop.Enabled = false;

            // Check first lines
            if (cbInitLines.Text.Length > 0)
            {
                int iMaxLines = 0;
                if ( int.TryParse( cbInitLines.Text, out iMaxLines)) 
                {
                    m_DebugFileReader.SetMaxTail( iMaxLines);
                }
                else 
                {
                    // If cant create a int, look for string
                    if ( cbInitLines.Text == "--- All Loglines ---" )
                        m_DebugFileReader.SetMaxTail(0);
                }
            }
            else
            {
                cbInitLines.Text = m_DebugFileReader.GetMaxTail().ToString();
            }


            // Create a new table
            m_dtDebugLines = new DataTable();

            // Create new DataColumn, set DataType, ColumnName and add to DataTable.

            //Column 1
            m_dtDebugLines.Columns.Add("Index", typeof(string));
            //Column 2
            m_dtDebugLines.Columns.Add("Time", typeof(string));
            //Column 3
            m_dtDebugLines.Columns.Add("Thread", typeof(string));
            //Column 4
            m_dtDebugLines.Columns.Add("PriorityText", typeof(string));
            //Column 5
            m_dtDebugLines.Columns.Add("Priority", typeof(Image));
            //Column 6
            m_dtDebugLines.Columns.Add("RegPath", typeof(string));
            //Column 7
            m_dtDebugLines.Columns.Add("Facility", typeof(string));
            //Column 8
            m_dtDebugLines.Columns.Add("Function", typeof(string));
            //Column 9
            m_dtDebugLines.Columns.Add("DebugMsg", typeof(string));
            //Column 10
            m_dtDebugLines.Columns.Add("RawDebug", typeof(string));
            
            m_bsDataGrid = new BindingSource();
            m_bsDataGrid.DataSource = m_dtDebugLines;
            
            // Removes the designer columns; binding the source then generates one column per table
            // column, which is why the lookups by column name below work.
            DGDebugView.Columns.Clear();
            DGDebugView.DataSource = m_bsDataGrid;

            DGDebugView.Columns["Index"].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            DGDebugView.Columns["Index"].FillWeight = 10;
            DGDebugView.Columns["Index"].Width = 50;
            DGDebugView.Columns["Index"].HeaderText = "Index";

            DGDebugView.Columns["Time"].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            DGDebugView.Columns["Time"].FillWeight = 10;
            DGDebugView.Columns["Time"].Width = 115;
            DGDebugView.Columns["Time"].HeaderText = "Time";

            DGDebugView.Columns["Thread"].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            DGDebugView.Columns["Thread"].FillWeight = 5;
            DGDebugView.Columns["Thread"].Width = 50;
            DGDebugView.Columns["Thread"].HeaderText = "Thread";

            DGDebugView.Columns["PriorityText"].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            DGDebugView.Columns["PriorityText"].FillWeight = 10;
            DGDebugView.Columns["PriorityText"].Width = 75;
            DGDebugView.Columns["PriorityText"].HeaderText = "Priority";

            DGDebugView.Columns["Priority"].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            DGDebugView.Columns["Priority"].FillWeight = 5;
            DGDebugView.Columns["Priority"].HeaderText = "";
            DGDebugView.Columns["Priority"].Width = 20;

            // RegPath and RawDebug are hidden but not removed, because the "show for" filter
            // matches on RegPath.
            DGDebugView.Columns["RegPath"].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            DGDebugView.Columns["RegPath"].FillWeight = 10;
            DGDebugView.Columns["RegPath"].Width = 125;
            DGDebugView.Columns["RegPath"].HeaderText = "Registry Path";
            DGDebugView.Columns["RegPath"].Visible = false;

            DGDebugView.Columns["Facility"].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            DGDebugView.Columns["Facility"].FillWeight = 20;
            DGDebugView.Columns["Facility"].Width = 100;
            DGDebugView.Columns["Facility"].HeaderText = "Facility";

            DGDebugView.Columns["Function"].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            DGDebugView.Columns["Function"].FillWeight = 20;
            DGDebugView.Columns["Function"].Width = 100;
            DGDebugView.Columns["Function"].HeaderText = "Function";

            DGDebugView.Columns["RawDebug"].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            DGDebugView.Columns["RawDebug"].FillWeight = 10;
            DGDebugView.Columns["RawDebug"].HeaderText = "Raw Debug Message";
            DGDebugView.Columns["RawDebug"].Width = 125;
            DGDebugView.Columns["RawDebug"].Visible = false;

            // The message column takes up whatever width the fixed-width columns leave.
            DGDebugView.Columns["DebugMsg"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            DGDebugView.Columns["DebugMsg"].FillWeight = 10;
            DGDebugView.Columns["DebugMsg"].HeaderText = "Full Debug Message";

            // The keys follow the image list names; GetPriorityImage maps the priority texts
            // "RuleFilter" and "UltraVerbose" onto "Filter" and "Verbose".
            m_slPropImages = new System.Collections.SortedList();
            m_slPropImages.Add("Error", ILLevel.Images["Error"]);
            m_slPropImages.Add("Minimal", ILLevel.Images["Minimal"]);
            m_slPropImages.Add("Information", ILLevel.Images["Information"]);
            m_slPropImages.Add("Filter", ILLevel.Images["Filter"]);
            m_slPropImages.Add("Verbose", ILLevel.Images["Verbose"]);
            m_slPropImages.Add("Unknown", ILLevel.Images["Unknown"]);
        }

        /// <summary>
        /// Same pattern in every callback below: off the UI thread, the method re-invokes itself
        /// through Invoke, which blocks the caller until the UI thread has run it.
        /// </summary>
        private delegate void SetLoadModeCallback(int iNewLoadMode);
        public void SetLoadMode(int iNewLoadMode)
        {
            if (DGDebugView.InvokeRequired)
            {
                SetLoadModeCallback d = new SetLoadModeCallback(SetLoadMode);
                this.Invoke(d, new object[] { iNewLoadMode });
            }
            else
            {
                m_LoadMode = iNewLoadMode;
            }            
        }

        private delegate void SetStatusInfoCallback(long iMaxLines, string szStatusInfo);
        /// <summary>
        /// A positive iMaxLines updates the line count and sizes the progress bar; 0 changes only
        /// the status text, which is how Stopped and Reset set "Idle".
        /// </summary>
        public void SetStatusInfo(long iMaxLines, string szStatusInfo)
        {
            // Check for cross thread calls
            if (DGDebugView.InvokeRequired)
            {
                SetStatusInfoCallback d = new SetStatusInfoCallback(SetStatusInfo);
                this.Invoke(d, new object[] { iMaxLines, szStatusInfo });
            }
            else
            {
                if ( iMaxLines > 0 )
                {
                    lbldebugLoglines.Text = iMaxLines.ToString();
                    // In append mode with a tail limit below the file size, the bar's maximum is
                    // the tail. Example: 50000 lines with a tail of 5000 in mode 0 gives a maximum
                    // of 5000. Otherwise the maximum is iMaxLines, cast to int.
                    pbLoading.Maximum = (int)(m_LoadMode == 0 && m_DebugFileReader.GetMaxTail() > 0 && iMaxLines > m_DebugFileReader.GetMaxTail() ? m_DebugFileReader.GetMaxTail() : iMaxLines);
                    pbLoading.Value = 0;
                }

                lblStatus.Text = szStatusInfo;
            }
        }


        private delegate void SetStatusBarCallback(long iCurrendLine);
        /// <summary>
        /// -1 resets the bar and shows the grid's row count; other values move the bar forward in
        /// coarse steps to limit repaints.
        /// </summary>
        public void SetStatusBar(long iCurrendLine)
        {
            // Check for cross thread calls
            if (DGDebugView.InvokeRequired)
            {
                SetStatusBarCallback d = new SetStatusBarCallback(SetStatusBar);
                this.Invoke(d, new object[] { iCurrendLine });
            }
            else
            {
                // Step size is 1% of the maximum once it reaches 1000, else 1. Example: maximum
                // 5000 gives 50, so the bar only moves when the line passes its value plus 50,
                // about 100 updates in all.
                int iInterval = (pbLoading.Maximum >= 1000 ? (int)(pbLoading.Maximum / 100) : 1);

                if ( iCurrendLine == -1 )
                {
                    // Reset display
                    pbLoading.Value = 0;
                    lblLoading.Text = CLanguage.GetAndReplaceStringFromRessource("szLoadedLoglines", "Loaded %1 log lines", myResources, DGDebugView.Rows.Count.ToString(), null, null, null);
                }
                else if ( iCurrendLine > pbLoading.Value + iInterval )
                {
                    // Check max lines
                    if (pbLoading.Value < pbLoading.Maximum)
                        pbLoading.Value = (int) iCurrendLine;

                    lblLoading.Text = CLanguage.GetAndReplaceStringFromRessource("szLoadedFromLoglines", "Loaded %1 from %2 log lines", myResources, pbLoading.Value.ToString(), pbLoading.Maximum.ToString(), null, null);
                }
            }
        }

        private delegate void FinishLoadingCallback();
        /// <summary>
        /// Reader's end-of-load callback: the buffered entries go into the grid on the UI thread.
        /// </summary>
        public void FinishLoading()
        {
            // Check for cross thread calls
            if (DGDebugView.InvokeRequired)
            {
                FinishLoadingCallback d = new FinishLoadingCallback(FinishLoading);
                this.Invoke(d, new object[] { });
            }
            else
            {
                FillDebuglinesIntoGrid();
            }
        }

        private delegate void AddDebugEntryCallback(CDebugEntry myDebugEntry);
        /// <summary>
        /// Only buffers the entry: there is no Invoke here and no grid access; rows appear when
        /// FillDebuglinesIntoGrid runs.
        /// </summary>
        public void AddDebugEntry(CDebugEntry myDebugEntry)
        {
            m_aNewDebugEntries.Add(myDebugEntry);
        }

        /// <summary>
        /// Moves the buffered entries into the table with list-change events off, then rebinds once
        /// and refreshes the filter lists. An empty buffer returns before the grid is disabled, so
        /// the statements after the try block can be skipped safely. After a caught exception they
        /// still run and re-enable the grid, but the buffer is kept.
        /// </summary>
        private void FillDebuglinesIntoGrid()
        {
            // Show wait window
            CWaitWindowHelper oWaitWindowHelper = new CWaitWindowHelper();
            oWaitWindowHelper.szDetail = CLanguage.GetStringFromRessource("szFillingDataGrid", "Filling DataGrid", myResources);
            oWaitWindowHelper.myParentForm = this;

            try
            {
                this.Cursor = Cursors.WaitCursor;

                if (m_aNewDebugEntries.Count <= 0)
                    return;

                // If we reverse, flip order in array
                if (m_LoadMode == 1 || m_DebugFileReader.GetMaxTail() == 0)
                {
                    m_aNewDebugEntries.Reverse();
                }

                DGDebugView.Enabled = false;
                DGDebugView.SuspendLayout();
                
                // Fill Datatable
                m_bsDataGrid.RaiseListChangedEvents = false;
                foreach ( CDebugEntry oMyEntry in m_aNewDebugEntries )
                {
                    DataRow row = m_dtDebugLines.NewRow();
                    row["Index"] = oMyEntry.szIndex;
                    row["Time"] = oMyEntry.szTime;
                    row["Thread"] = oMyEntry.szThread;
                    row["PriorityText"] = oMyEntry.szPriority;
                    row["Priority"] = GetPriorityImage(oMyEntry.szPriority);
                    row["RegPath"] = oMyEntry.szRegPath;
                    row["Facility"] = oMyEntry.szFacility;
                    row["Function"] = oMyEntry.szFunction;
                    row["DebugMsg"] = oMyEntry.szDebugMsg;
                    row["RawDebug"] = oMyEntry.szDebugRaw;

                    if (m_LoadMode == 0)
                        m_dtDebugLines.Rows.Add(row);
                    else
                        m_dtDebugLines.Rows.InsertAt(row, 0);

                    // Empty fields are not offered as filter choices; each non-empty value is
                    // added to its combo once.
                    if (oMyEntry.szThread.Length > 0) CheckAndAddThread(oMyEntry.szThread);
                    if (oMyEntry.szPriority.Length > 0) CheckAndAddPriority(oMyEntry.szPriority);
                    if (oMyEntry.szFacility.Length > 0) CheckAndAddFacility(oMyEntry.szFacility);
                    if (oMyEntry.szFunction.Length > 0) CheckAndAddFunction(oMyEntry.szFunction);
                    if (oMyEntry.szRegPath.Length > 0) CheckAndAddRegPath(oMyEntry.szRegPath);

                    // Check wait window
                    oWaitWindowHelper.CheckTimer();
                }

                DGDebugView.Refresh();
                
                // The buffer is cleared only on success, so a failed fill leaves the entries for
                // the next call.
                m_aNewDebugEntries.Clear();
            }            
            catch (Exception exc)
            {
                CMisc.HandleException("AddDebugLine frmToolsDebugView", exc);
            }
            finally
            {
                oWaitWindowHelper.AbortThread();
                this.Cursor = Cursors.Default;
            }

            m_bsDataGrid.RaiseListChangedEvents = true;
            m_bsDataGrid.ResetBindings(false);

            DGDebugView.Enabled = true;
            DGDebugView.ResumeLayout();
        }

        /// <summary>
        /// Returns four spaces per tab, e.g. 3 gives 12 spaces; 0 or a negative count gives an
        /// empty string.
        /// </summary>
        public string AddTabs(int iNumTabs)
        {
            string szOutString = "";

            for (int i = 0; i < iNumTabs; i++)
                szOutString = szOutString + "    ";

            return szOutString;
        }

        /// <summary>
        /// Maps the readable priority text to an icon; any text not listed, including an empty one,
        /// gets the "Unknown" icon.
        /// </summary>
        public object GetPriorityImage(string szPriority)
        {
            object myImage = null;

            switch (szPriority)
            {
                case "Error":
                    myImage = (Image)m_slPropImages["Error"];
                    break;

                case "Minimal":
                    myImage = (Image)m_slPropImages["Minimal"];
                    break;

                case "Information":
                    myImage = (Image)m_slPropImages["Information"];
                    break;

                case "RuleFilter":
                    myImage = (Image)m_slPropImages["Filter"];
                    break;
                                        
				case "UltraVerbose":
                    myImage = (Image)m_slPropImages["Verbose"];
                    break;

                default:
                    myImage = (Image)m_slPropImages["Unknown"];
                    break;
            }
            return myImage;
        }

        /// <summary>
        /// Turns short priority codes into the readable names that the priority combo and
        /// GetPriorityImage use, e.g. "Info" becomes "Information"; unmatched input is returned
        /// unchanged.
        /// </summary>
        public string GetPriorityText(string szPriority)
        {
            // Translate Readable Text
            switch (szPriority)
            {
                case "Error":
                    szPriority = "Error";
                    break;

                case "Minimum":
                    szPriority = "Minimal";
                    break;

                case "Info":
                    szPriority = "Information";
                    break;

                case "RuleEng":
                    szPriority = "RuleFilter";
                    break;

                case "Ultra":
                    szPriority = "UltraVerbose";
                    break;
            }
            return szPriority;
        }

        /// <summary>
        /// Text that parses as a 32-bit integer is treated as a Unix timestamp and shown as a
        /// DateTime in the current culture's format. Anything else, including numbers outside the
        /// int range, is returned as is.
        /// </summary>
        public string GetTimeDisplayString(string szTime)
        {
            // Try print as integer timestamp
            int iTimeStamp = 0;
            if (Int32.TryParse(szTime, out iTimeStamp))
            {
                return CMisc.UnixTimeStampToDateTime((Int32)iTimeStamp).ToString();
            }
            else
                return szTime;
        }

        private delegate void ShowErrorCallback(string szErrorTitleID, string szErrorDescriptionID, Exception ex);
        /// <summary>
        /// Uses the resource IDs as the fallback text when no localized string exists; ex must not
        /// be null, since its ToString is appended. After the box is closed the viewer is reset,
        /// which replaces the reader.
        /// </summary>
        public void ShowError(string szErrorTitleID, string szErrorDescriptionID, Exception ex)
        {
            if (DGDebugView.InvokeRequired)
            {
                ShowErrorCallback d = ShowError;
                this.Invoke(d, new object[] { szErrorTitleID, szErrorDescriptionID, ex });
            }
            else
            {
                // Show Error
                CMisc.MyMessageBox(
                    this,
                    CLanguage.GetStringFromRessource(szErrorTitleID, szErrorTitleID, myResources),
                    CLanguage.GetStringFromRessource(szErrorDescriptionID, szErrorDescriptionID, myResources) + "\r\n" + ex.ToString(),
                    false,
                    "",
                    MessageBoxIcon.Warning,
                    MessageBoxButtons.OK);

                // Reset Debugview
                tbReset_Click(null, null);
            }
        }

        private delegate void StoppedCallback();
        /// <summary>
        /// End state after a reader stops: Start is enabled again, the status reads "Idle" and the
        /// progress bar is reset. The line count is kept, because SetStatusInfo with 0 leaves it
        /// alone.
        /// </summary>
        public void Stopped()
        {
            if (DGDebugView.InvokeRequired)
            {
                StoppedCallback d = Stopped;
                this.Invoke(d);
            }
            else
            {
                // Enable / Disable Button
                tsStart.Enabled = true;
                tsStop.Enabled = false;

                // Set Status Info
                SetStatusInfo(0, "Idle");
                SetStatusBar(-1);
            }
        }


        // Check if value exist, if not add it
        private void CheckAndAddThread(string szThread)
        {
            if (!cbThread.Items.Contains(szThread))
                cbThread.Items.Add(szThread);
        }
        private void CheckAndAddPriority(string szPriority)
        {
            if (!cbPriority.Items.Contains(szPriority))
                cbPriority.Items.Add(szPriority);
        }
        private void CheckAndAddFacility(string szFacility)
        {
            if (!cbFacility.Items.Contains(szFacility))
                cbFacility.Items.Add(szFacility);
        }
        private void CheckAndAddFunction(string szFunction)
        {
            if (!cbFunction.Items.Contains(szFunction))
                cbFunction.Items.Add(szFunction);
        }

        /// <summary>
        /// Adds a "show for" entry for a registry path not yet listed; the label comes from the
        /// rule set, service or raw path. Numbers in the path are 1-based indexes into the global
        /// configuration lists. Any failure is passed to CMisc.HandleException instead of stopping
        /// the fill.
        /// </summary>
        private void CheckAndAddRegPath(string szRegPath)
        {
            bool bIsInList = false;
            // An exact RegPath match means the path is already in the list and nothing is done.
            for (int i = 0; i < m_aConfigObjects.Count; i++)
            {
                if ( ((ConfigObjectHelper)m_aConfigObjects[i]).RegPath == szRegPath )
                {
                    bIsInList = true;
                    break;
                }
            }

            try
            {
                if (!bIsInList)
                {
                    ConfigObjectHelper newConfigObject = null;
                    CConfigEntry oConfigEntry = null;

                    string[] szParts = szRegPath.Split('\\');
                    string szDispLabel = "";

                    bool bNoObjectFound = true;

                    // Example path ending in "\RuleSets\RS2\R3\A4". The match must begin at index
                    // 2 or later; a path starting with "RuleSets\RS" falls through to the later
                    // branches.
                    if (szRegPath.IndexOf("RuleSets\\RS") > 1)
                    {
                        int iRuleSetNumber = -1;
                        int iRuleNumber = -1;
                        int iActionNumber = -1;

                        // Reads the path from its end. For "…\RS2\R3\A4", the last part gives
                        // action 4, the next gives rule 3 and the third-last gives rule set 2.
                        // bNoObjectFound turns false only when "RS" is found in the last or
                        // second-last part, i.e. for paths ending at a rule set or a rule. The 'A'
                        // test runs first, so a last part with an 'A' is read as an action.
                        if (szParts.Length >= 6)
                        {
                            string szLastpart = szParts[szParts.Length - 1];

                            if ( szLastpart.IndexOf('A') >= 0 )
                                int.TryParse(szLastpart.Substring(szLastpart.IndexOf('A') + 1), out iActionNumber);
                            else if ( szLastpart.IndexOf("RS") >= 0 )
                            {
                                int.TryParse(szLastpart.Substring(szLastpart.IndexOf("RS") + 2), out iRuleSetNumber);
                                bNoObjectFound = false;
                            }
                            else if ( szLastpart.IndexOf('R') >= 0 )
                                int.TryParse(szLastpart.Substring(szLastpart.IndexOf('R') + 1), out iRuleNumber);
                            
                            if ( bNoObjectFound )
                            {
                                szLastpart = szParts[szParts.Length - 2];

                                if ( szLastpart.IndexOf("RS") >= 0 )
                                {
                                    int.TryParse(szLastpart.Substring(szLastpart.IndexOf("RS") + 2), out iRuleSetNumber);
                                    bNoObjectFound = false;
                                }
                                else if (szLastpart.IndexOf('R') >= 0)
                                    int.TryParse(szLastpart.Substring(szLastpart.IndexOf('R') + 1), out iRuleNumber);
                            }

                            if (bNoObjectFound)
                            {
                                szLastpart = szParts[szParts.Length - 3];

                                if ( szLastpart.IndexOf("RS") >= 0 )
                                    int.TryParse(szLastpart.Substring(szLastpart.IndexOf("RS") + 2), out iRuleSetNumber);
                            }
                        }

                        bool bIsInListFor = false;
                        int iRegLength = 0;
                        string szCutRegPath = "";

                        // Only an existing, non-null rule set at that 1-based index gives names;
                        // without one, only the numeric label below is built.
                        if (iRuleSetNumber > 0 )
                        {
                            if (Globals.myConfiguration.GetConfigsRuleSets().Count >= iRuleSetNumber
                                && null != Globals.myConfiguration.GetConfigsRuleSets()[iRuleSetNumber - 1])
                            {
                                CConfigRuleSet oRuleSet = (CConfigRuleSet)Globals.myConfiguration.GetConfigsRuleSets()[iRuleSetNumber - 1];
                             
                                if (oRuleSet != null)
                                {
                                    if (null != oRuleSet)
                                    {
                                        // Create Ruleset
                                        iRegLength = szRegPath.LastIndexOf(@"\R");
                                        if ( iRegLength > 0 && szRegPath.Substring( iRegLength+2, 1) != "S" )
                                        {
                                            szCutRegPath = szRegPath.Substring(0, iRegLength);

                                            //Check if ruleset entry exist in list
                                            bIsInListFor = false;
                                            // The combo items are the bound ConfigObjectHelper
                                            // objects, compared here by RegPath.
                                            foreach (ConfigObjectHelper comparePath in cbShowFor.Items)
                                            {
                                                if ( comparePath.RegPath == szCutRegPath )
                                                {
                                                    bIsInListFor = true;
                                                    break;
                                                }
                                            }

                                            if (!bIsInListFor)
                                            {
                                                // Create new ConfigObject
                                                szDispLabel = "RuleSet: " + oRuleSet.GetDisplayName();
                                                newConfigObject  = new ConfigObjectHelper( szDispLabel , szCutRegPath , null);

                                                m_aConfigObjects.Add(newConfigObject);
                                            }
                                        }


                                        if (iRuleNumber > 0 && oRuleSet.GetRules().Count >= iRuleNumber
                                            && oRuleSet.GetRules()[iRuleNumber - 1] != null)
                                        {
                                            // Create Rule
                                            CConfigRule oRule = (CConfigRule)oRuleSet.GetRules()[iRuleNumber - 1];

                                            //Check if rule entry exist in list
                                            bIsInListFor = false;
                                            // Cutting at the last "\A" leaves the rule path, e.g.
                                            // "…\RS2\R3".
                                            iRegLength = szRegPath.LastIndexOf(@"\A");
                                            if (iRegLength > 0)
                                            {
                                                szCutRegPath = szRegPath.Substring(0, iRegLength);

                                                foreach (ConfigObjectHelper comparePath in cbShowFor.Items)
                                                {
                                                    if (comparePath.RegPath == szCutRegPath)
                                                    {
                                                        bIsInListFor = true;
                                                        break;
                                                    }
                                                }

                                                if (!bIsInListFor)
                                                {
                                                    // Create new ConfigObject
                                                    szDispLabel = "RuleSet: " + oRuleSet.GetDisplayName() + " > Rule: " + oRule.GetDisplayName();
                                                    newConfigObject = new ConfigObjectHelper(szDispLabel, szCutRegPath, null);

                                                    m_aConfigObjects.Add(newConfigObject);
                                                }
                                            }

                                            // The action entry itself is not added here; only its
                                            // config entry and label are kept for the object
                                            // created further down.
                                            if (iActionNumber > 0 && oRule.GetActions().Count >= iActionNumber
                                                && oRule.GetActions()[iActionNumber - 1] != null)
                                            {
                                                // Create Action
                                                oConfigEntry = (CConfigEntry)oRule.GetActions()[iActionNumber - 1];

                                                szDispLabel = "RuleSet: " + oRuleSet.GetDisplayName() + " > Rule: " + oRule.GetDisplayName() + " > Action: " + oConfigEntry.GetDisplayName();
                                            }
                                        }

                                    }
                                }                                
                            }
                        }

                        // Without a resolved action the label falls back to the numbers, e.g.
                        // "RuleSet: 2 > Rule: 3 > Action: Unknown".
                        if ( oConfigEntry == null)
                            szDispLabel = "RuleSet: " + (iRuleSetNumber > 0 ? iRuleSetNumber.ToString() : "Unknown") + " > Rule: "
                                                      + (iRuleNumber > 0 ? iRuleNumber.ToString() : "Unknown") + " > Action: "
                                                      + (iActionNumber > 0 ? iActionNumber.ToString() : "Unknown");

                    }
                    else if (szRegPath.IndexOf("Services\\IS") > 1)
                    {
                        int iServiceNumber = -1;

                        // For "…\Services\IS5" the service number is 5; without "IS" in the last
                        // part the number stays -1 and the label says "Unknown".
                        if (szParts.Length >= 4 && szParts[szParts.Length - 1].IndexOf("IS") >= 0 )
                        {
                            int.TryParse(szParts[szParts.Length - 1].Substring(szParts[szParts.Length - 1].IndexOf("IS") + 2), out iServiceNumber);
                        }                        

                        if (iServiceNumber > 0
                            && Globals.myConfiguration.GetConfigsServices().Count >= iServiceNumber
                            && null != Globals.myConfiguration.GetConfigsServices()[iServiceNumber - 1])
                        {
                            oConfigEntry = (CConfigEntry)Globals.myConfiguration.GetConfigsServices()[iServiceNumber - 1];

                            szDispLabel = "Service: " + oConfigEntry.GetDisplayName();
                        }

                        if ( oConfigEntry == null)
                            szDispLabel = "Service: " + (iServiceNumber > 0 ? iServiceNumber.ToString() : "Unknown");
                    }
                    else
                        szDispLabel = "Unknown: " + szRegPath;


                    // Paths ending at an action, a service or something unknown get an entry with
                    // the full path and any config entry found; paths ending at a rule set or a
                    // rule only get the entries made above.
                    if (bNoObjectFound)
                        newConfigObject = new ConfigObjectHelper( szDispLabel , szRegPath , oConfigEntry);

                    // When any helper was created, the list is sorted with
                    // ConfigObjectHelperComparer and the binding is reset, so the combo shows the
                    // new entries in order.
                    if (newConfigObject != null)
                    {
                        m_aConfigObjects.Add(newConfigObject);

                        // Resort items
                        System.Collections.IComparer myComparer = new ConfigObjectHelperComparer();
                        m_aConfigObjects.Sort(myComparer);

                        // Refresh bindings
                        m_bsConfigObjects.ResetBindings(false);
                        cbShowFor.SelectedIndex = m_bsConfigObjects.Position;    // Mono's combo loses its selection on a reset
                    }
                }
            }
            catch (Exception exc)
            {
                CMisc.HandleException("CheckAndAddRegPath frmToolsDebugView", exc);
            }
        }


        /// <summary>
        /// The reader is aborted first; FinishLoading then moves what was buffered into the grid,
        /// and Stopped restores the buttons and the status.
        /// </summary>
        private void tsStop_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            
            // Stop Thread
            if (null != m_DebugFileReader)
                m_DebugFileReader.AbortThread();

            // Stop Loading
            FinishLoading();
            
            // Disable Stop & Enable Start
            Stopped();

            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Thread, priority, facility and the chosen "show for" path go to the reader; the function
        /// and message filters only act on loaded rows through CheckFiltering.
        /// </summary>
        private void tsStart_Click(object sender, EventArgs e)
        {
            if (null != m_DebugFileReader)
            {
                m_DebugFileReader.SetFilterThread(cbThread.Text);
                m_DebugFileReader.SetFilterPriority(cbPriority.Text);
                m_DebugFileReader.SetFilterFacility(cbFacility.Text);

                // Index 0 or a "---" text means all objects, so no path is passed to the reader.
                if ( !cbShowFor.Text.StartsWith("---") && cbShowFor.SelectedIndex > 0 )
                {
                    ConfigObjectHelper isShowFor = (ConfigObjectHelper)cbShowFor.Items[ cbShowFor.SelectedIndex ];

                    m_DebugFileReader.SetFilterRegPath(isShowFor.RegPath);
                }

                m_DebugFileReader.StartThread();                
            }

            // The buttons are toggled even when there is no reader.
            tsStart.Enabled = false;
            tsStop.Enabled = true;
        }

        /// <summary>
        /// Empties the grid and starts a new reader with the current file and tail settings; the
        /// filter lists and their selections are kept.
        /// </summary>
        private void tbReset_Click(object sender, EventArgs e)
        {
            InitHelpers();
            SetStatusInfo(0, "Idle");
            SetStatusBar(-1);
        }

        /// <summary>
        /// The reader is cleared even when aborting it fails, so no later callback path uses it.
        /// </summary>
        private void frmToolsDebugView_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (null != m_DebugFileReader)
                    m_DebugFileReader.AbortThread();
            }
            catch (Exception exc)
            {
                CMisc.HandleException("FormClosing frmToolsDebugView", exc);
            }
            finally
            {
                m_DebugFileReader = null;
            }
        }

        private void cbThread_SelectedIndexChanged(object sender, EventArgs e)
        {
            CheckFiltering();
        }

        private void cbPriority_SelectedIndexChanged(object sender, EventArgs e)
        {
            CheckFiltering();
        }

        private void cbFacility_SelectedIndexChanged(object sender, EventArgs e)
        {
            CheckFiltering();
        }

        private void cbFunction_SelectedIndexChanged(object sender, EventArgs e)
        {
            CheckFiltering();
        }

        /// <summary>
        /// The message filter runs only on Return, not on each keystroke, since every filter pass
        /// rebuilds the view.
        /// </summary>
        private void txtMessageFilter_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
                CheckFiltering();
        }

        private void cbShowFor_SelectedIndexChanged(object sender, EventArgs e)
        {
            CheckFiltering();
        }

        // Escape quotes for use inside a row filter string literal
        private static string EscapeFilterValue(string szValue)
        {
            if (szValue == null)
                return szValue;

            return szValue.Replace("'", "''");
        }

        /// <summary>
        /// Builds one DataView RowFilter from every active control, joined with AND, and applies it
        /// to the table behind the grid's BindingSource. Example: thread "12" and priority "Error"
        /// give "Thread = '12' AND PriorityText = 'Error'". With nothing chosen the filter is empty
        /// and all rows show.
        /// </summary>
        private void CheckFiltering()
        {
            // Show wait window
            CWaitWindowHelper oWaitWindowHelper = new CWaitWindowHelper();
            oWaitWindowHelper.szDetail = CLanguage.GetStringFromRessource("szFilteringDataGrid", "Filtering DataGrid", myResources);
            oWaitWindowHelper.myParentForm = this;

            this.Cursor = Cursors.WaitCursor;
            DGDebugView.Enabled = false;
            DGDebugView.SuspendLayout();

            try
            {
                bool bMessageFilter = false;
                
                bool bThreadFilter = true;
                bool bPriorityFilter = true;
                bool bFacilityFilter = true;
                bool bFunctionFilter = true;
                bool bShowForFilter = true;

                // A "---" prefix marks the placeholder entries, meaning no filter on that field.
                if (cbThread.Text.StartsWith("---")) bThreadFilter = false;
                if (cbPriority.Text.StartsWith("---")) bPriorityFilter = false;
                if (cbFacility.Text.StartsWith("---")) bFacilityFilter = false;
                if (cbFunction.Text.StartsWith("---")) bFunctionFilter = false;

                if (txtMessageFilter.Text.Length > 0) bMessageFilter = true;

                if (cbShowFor.Text.StartsWith("---")) bShowForFilter = false;

                if (DGDebugView.DataSource != null)
                {
                    string szRowFilter = "";
                    DataTable myTable = (DataTable)((BindingSource)DGDebugView.DataSource).DataSource;

                    if (bThreadFilter) szRowFilter = szRowFilter + (szRowFilter.Length > 0 ? " AND " : "") + "Thread = '" + EscapeFilterValue(cbThread.Text) + "'";
                    if (bPriorityFilter) szRowFilter = szRowFilter + (szRowFilter.Length > 0 ? " AND " : "") + "PriorityText = '" + EscapeFilterValue(cbPriority.Text) + "'";
                    if (bFacilityFilter) szRowFilter = szRowFilter + (szRowFilter.Length > 0 ? " AND " : "") + "Facility = '" + EscapeFilterValue(cbFacility.Text) + "'";
                    if (bFunctionFilter) szRowFilter = szRowFilter + (szRowFilter.Length > 0 ? " AND " : "") + "Function = '" + EscapeFilterValue(cbFunction.Text) + "'";
                    if ( bShowForFilter )
                    {
                        ConfigObjectHelper showFor = (ConfigObjectHelper)cbShowFor.Items[cbShowFor.SelectedIndex];
                        // A LIKE match on part of the path, so choosing rule set "…\RS2" also
                        // shows the rows for its rules and actions.
                        szRowFilter = szRowFilter + (szRowFilter.Length > 0 ? " AND " : "") + "RegPath LIKE '%" + EscapeFilterValue(showFor.RegPath) + "%'";
                    }
                    if (bMessageFilter) szRowFilter = szRowFilter + (szRowFilter.Length > 0 ? " AND " : "") + "DebugMsg LIKE '%" + EscapeFilterValue(txtMessageFilter.Text) + "%'";

                    myTable.DefaultView.RowFilter = szRowFilter;
                }
            }
            catch (Exception exc)
            {
                CMisc.HandleException("CheckFiltering frmToolsDebugView", exc);
            }
            finally
            {
                oWaitWindowHelper.AbortThread();
                DGDebugView.ResumeLayout();
                DGDebugView.Enabled = true;
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// One-shot: each tick fills the grid once and then turns the timer off.
        /// </summary>
        private void TimerGrid_Tick(object sender, EventArgs e)
        {
            FillDebuglinesIntoGrid();

            TimerGrid.Enabled = false;
        }

        private void tbBrowse_Click(object sender, EventArgs e)
        {
            // Existence checks are off, so a file that does not exist yet can be chosen; nothing
            // happens unless the chosen path differs from the current one.
            OpenFileDialog oOpenFileDialog = new OpenFileDialog();
            oOpenFileDialog.CheckFileExists = false;
            oOpenFileDialog.CheckPathExists = false;
            oOpenFileDialog.FileName = txtDebugFile.Text;

            if ( DialogResult.OK == oOpenFileDialog.ShowDialog(this) && txtDebugFile.Text != oOpenFileDialog.FileName )
            {
                    // The box is updated before the reset, so InitHelpers passes the new path to
                    // the new reader.
                    txtDebugFile.Text = oOpenFileDialog.FileName;

                    DialogResult eRes = CMisc.MyMessageBox(this, myResources.GetString("szReloadDebug"), myResources.GetString("szReloadDebugFull"), false, "", MessageBoxIcon.Question, MoreModes.None, "", "", MessageBoxButtons.YesNo, 520, 400);
                    if (eRes == DialogResult.OK)
                    {
                        tbReset_Click(sender, e);
                        tsStart_Click(sender, e);
                    }
            }
        }

        /// <summary>
        /// Runs on every edit, so the reader's tail follows the text. Any long is accepted as it
        /// is, the "all" entry means 0, and other text only turns the box red and leaves the
        /// reader's value unchanged.
        /// </summary>
        private void cbInitLines_TextChanged(object sender, EventArgs e)
        {
            cbInitLines.BackColor = SystemColors.Window;

            long iMaxLines = 0;
            if (long.TryParse(cbInitLines.Text, out iMaxLines))
            {
                m_DebugFileReader.SetMaxTail(iMaxLines);
            }
            else  
            {
                // If cant create a int, look for string
                if (cbInitLines.Text == "--- All Loglines ---")
                    m_DebugFileReader.SetMaxTail(0);
                else
                {
                    cbInitLines.BackColor = Color.LightCoral;
                }
            }
        }

        /// <summary>
        /// Disposes the designer container, which owns ILLevel and TimerGrid.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout and event wiring. The image keys set here are the names InitHelpers
        /// looks up, the filter combos use DropDownList so their text is always one of their items,
        /// and the grid columns created here are replaced when InitHelpers binds the table.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmToolsDebugView));
            this.lblTitleText = new System.Windows.Forms.Label();
            this.pbIcon = new System.Windows.Forms.PictureBox();
            this.lblTitle = new System.Windows.Forms.Label();
            this.StatusBar = new System.Windows.Forms.StatusStrip();
            this.lblProgressLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.pbLoading = new System.Windows.Forms.ToolStripProgressBar();
            this.lblLoading = new System.Windows.Forms.ToolStripStatusLabel();
            this.lbldebugLoglinesLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.lbldebugLoglines = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.TSDebug = new System.Windows.Forms.ToolStrip();
            this.tsStart = new System.Windows.Forms.ToolStripButton();
            this.tsStop = new System.Windows.Forms.ToolStripButton();
            this.tbReset = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.lblInitLines = new System.Windows.Forms.ToolStripLabel();
            this.cbInitLines = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tbBrowse = new System.Windows.Forms.ToolStripButton();
            this.txtDebugFile = new System.Windows.Forms.ToolStripTextBox();
            this.lblDebugFile = new System.Windows.Forms.ToolStripLabel();
            this.ILLevel = new System.Windows.Forms.ImageList(this.components);
            this.TimerGrid = new System.Windows.Forms.Timer(this.components);
            this.TSFilter = new System.Windows.Forms.ToolStrip();
            this.lblFiltering = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.lblThread = new System.Windows.Forms.ToolStripLabel();
            this.cbThread = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.cbPriority = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.cbFacility = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.lblFunction = new System.Windows.Forms.ToolStripLabel();
            this.cbFunction = new System.Windows.Forms.ToolStripComboBox();
            this.lblDebugFilter = new System.Windows.Forms.ToolStripLabel();
            this.txtMessageFilter = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.lblShowDebugFor = new System.Windows.Forms.Label();
            this.cbShowFor = new System.Windows.Forms.ComboBox();
            this.DGDebugView = new CustomDataGridView();
            this.Index = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.RawDebug = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Time = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Thread = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Priority = new System.Windows.Forms.DataGridViewImageColumn();
            this.PriorityText = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Facility = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DebugMsg = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.pbIcon)).BeginInit();
            this.StatusBar.SuspendLayout();
            this.TSDebug.SuspendLayout();
            this.TSFilter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGDebugView)).BeginInit();
            this.SuspendLayout();
            // 
            // lblTitleText
            // 
            this.lblTitleText.BackColor = System.Drawing.Color.White;
            this.lblTitleText.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            resources.ApplyResources(this.lblTitleText, "lblTitleText");
            this.lblTitleText.Name = "lblTitleText";
            // 
            // pbIcon
            // 
            resources.ApplyResources(this.pbIcon, "pbIcon");
            this.pbIcon.BackColor = System.Drawing.Color.White;
            this.pbIcon.Name = "pbIcon";
            this.pbIcon.TabStop = false;
            // 
            // lblTitle
            // 
            resources.ApplyResources(this.lblTitle, "lblTitle");
            this.lblTitle.BackColor = System.Drawing.Color.White;
            this.lblTitle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblTitle.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lblTitle.Name = "lblTitle";
            // 
            // StatusBar
            // 
            this.StatusBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblProgressLabel,
            this.pbLoading,
            this.lblLoading,
            this.lbldebugLoglinesLabel,
            this.lbldebugLoglines,
            this.lblStatusLabel,
            this.lblStatus});
            resources.ApplyResources(this.StatusBar, "StatusBar");
            this.StatusBar.Name = "StatusBar";
            // 
            // lblProgressLabel
            // 
            this.lblProgressLabel.Name = "lblProgressLabel";
            resources.ApplyResources(this.lblProgressLabel, "lblProgressLabel");
            // 
            // pbLoading
            // 
            this.pbLoading.Name = "pbLoading";
            resources.ApplyResources(this.pbLoading, "pbLoading");
            // 
            // lblLoading
            // 
            this.lblLoading.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.lblLoading.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenInner;
            this.lblLoading.Name = "lblLoading";
            resources.ApplyResources(this.lblLoading, "lblLoading");
            // 
            // lbldebugLoglinesLabel
            // 
            this.lbldebugLoglinesLabel.Name = "lbldebugLoglinesLabel";
            resources.ApplyResources(this.lbldebugLoglinesLabel, "lbldebugLoglinesLabel");
            // 
            // lbldebugLoglines
            // 
            this.lbldebugLoglines.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.lbldebugLoglines.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenInner;
            this.lbldebugLoglines.Name = "lbldebugLoglines";
            resources.ApplyResources(this.lbldebugLoglines, "lbldebugLoglines");
            // 
            // lblStatusLabel
            // 
            this.lblStatusLabel.Name = "lblStatusLabel";
            resources.ApplyResources(this.lblStatusLabel, "lblStatusLabel");
            // 
            // lblStatus
            // 
            this.lblStatus.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.lblStatus.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenInner;
            this.lblStatus.Name = "lblStatus";
            resources.ApplyResources(this.lblStatus, "lblStatus");
            // 
            // TSDebug
            // 
            resources.ApplyResources(this.TSDebug, "TSDebug");
            this.TSDebug.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsStart,
            this.tsStop,
            this.tbReset,
            this.toolStripSeparator1,
            this.lblInitLines,
            this.cbInitLines,
            this.toolStripSeparator2,
            this.tbBrowse,
            this.txtDebugFile,
            this.lblDebugFile});
            this.TSDebug.Name = "TSDebug";
            // 
            // tsStart
            // 
            resources.ApplyResources(this.tsStart, "tsStart");
            this.tsStart.Image = global::telvizo.configuration.client.Properties.Resources.media_play;
            this.tsStart.Name = "tsStart";
            this.tsStart.Click += new System.EventHandler(this.tsStart_Click);
            // 
            // tsStop
            // 
            this.tsStop.Image = global::telvizo.configuration.client.Properties.Resources.media_stop;
            resources.ApplyResources(this.tsStop, "tsStop");
            this.tsStop.Name = "tsStop";
            this.tsStop.Click += new System.EventHandler(this.tsStop_Click);
            // 
            // tbReset
            // 
            this.tbReset.Image = global::telvizo.configuration.client.Properties.Resources.recycle1;
            resources.ApplyResources(this.tbReset, "tbReset");
            this.tbReset.Name = "tbReset";
            this.tbReset.Click += new System.EventHandler(this.tbReset_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // lblInitLines
            // 
            this.lblInitLines.Name = "lblInitLines";
            resources.ApplyResources(this.lblInitLines, "lblInitLines");
            // 
            // cbInitLines
            // 
            resources.ApplyResources(this.cbInitLines, "cbInitLines");
            this.cbInitLines.Name = "cbInitLines";
            this.cbInitLines.TextChanged += new System.EventHandler(this.cbInitLines_TextChanged);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // tbBrowse
            // 
            this.tbBrowse.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tbBrowse.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.tbBrowse, "tbBrowse");
            this.tbBrowse.Name = "tbBrowse";
            this.tbBrowse.Click += new System.EventHandler(this.tbBrowse_Click);
            // 
            // txtDebugFile
            // 
            this.txtDebugFile.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.txtDebugFile.Name = "txtDebugFile";
            resources.ApplyResources(this.txtDebugFile, "txtDebugFile");
            // 
            // lblDebugFile
            // 
            this.lblDebugFile.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.lblDebugFile.Name = "lblDebugFile";
            resources.ApplyResources(this.lblDebugFile, "lblDebugFile");
            // 
            // ILLevel
            // 
            this.ILLevel.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ILLevel.ImageStream")));
            this.ILLevel.TransparentColor = System.Drawing.Color.Transparent;
            this.ILLevel.Images.SetKeyName(0, "Verbose");
            this.ILLevel.Images.SetKeyName(1, "Information");
            this.ILLevel.Images.SetKeyName(2, "Minimal");
            this.ILLevel.Images.SetKeyName(3, "Error");
            this.ILLevel.Images.SetKeyName(4, "Filter");
            this.ILLevel.Images.SetKeyName(5, "Unknown");
            // 
            // TimerGrid
            // 
            this.TimerGrid.Interval = 500;
            this.TimerGrid.Tick += new System.EventHandler(this.TimerGrid_Tick);
            // 
            // TSFilter
            // 
            resources.ApplyResources(this.TSFilter, "TSFilter");
            this.TSFilter.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblFiltering,
            this.toolStripSeparator3,
            this.lblThread,
            this.cbThread,
            this.toolStripSeparator4,
            this.toolStripLabel1,
            this.cbPriority,
            this.toolStripSeparator5,
            this.toolStripLabel2,
            this.cbFacility,
            this.toolStripSeparator6,
            this.lblFunction,
            this.cbFunction,
            this.toolStripSeparator7,
            this.lblDebugFilter,
            this.txtMessageFilter});
            this.TSFilter.Name = "TSFilter";
            // 
            // lblFiltering
            // 
            this.lblFiltering.Name = "lblFiltering";
            resources.ApplyResources(this.lblFiltering, "lblFiltering");
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // lblThread
            // 
            this.lblThread.Name = "lblThread";
            resources.ApplyResources(this.lblThread, "lblThread");
            // 
            // cbThread
            // 
            this.cbThread.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbThread.Name = "cbThread";
            resources.ApplyResources(this.cbThread, "cbThread");
            this.cbThread.SelectedIndexChanged += new System.EventHandler(this.cbThread_SelectedIndexChanged);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            resources.ApplyResources(this.toolStripLabel1, "toolStripLabel1");
            // 
            // cbPriority
            // 
            this.cbPriority.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPriority.Name = "cbPriority";
            resources.ApplyResources(this.cbPriority, "cbPriority");
            this.cbPriority.SelectedIndexChanged += new System.EventHandler(this.cbPriority_SelectedIndexChanged);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // toolStripLabel2
            // 
            this.toolStripLabel2.Name = "toolStripLabel2";
            resources.ApplyResources(this.toolStripLabel2, "toolStripLabel2");
            // 
            // cbFacility
            // 
            this.cbFacility.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFacility.Name = "cbFacility";
            resources.ApplyResources(this.cbFacility, "cbFacility");
            this.cbFacility.SelectedIndexChanged += new System.EventHandler(this.cbFacility_SelectedIndexChanged);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
            // 
            // lblFunction
            // 
            this.lblFunction.Name = "lblFunction";
            resources.ApplyResources(this.lblFunction, "lblFunction");
            // 
            // cbFunction
            // 
            this.cbFunction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFunction.Name = "cbFunction";
            resources.ApplyResources(this.cbFunction, "cbFunction");
            this.cbFunction.SelectedIndexChanged += new System.EventHandler(this.cbFunction_SelectedIndexChanged);
            // 
            // lblDebugFilter
            // 
            this.lblDebugFilter.Name = "lblDebugFilter";
            resources.ApplyResources(this.lblDebugFilter, "lblDebugFilter");
            // 
            // txtMessageFilter
            // 
            this.txtMessageFilter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtMessageFilter.Name = "txtMessageFilter";
            resources.ApplyResources(this.txtMessageFilter, "txtMessageFilter");
            this.txtMessageFilter.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtMessageFilter_KeyUp);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
            // 
            // lblShowDebugFor
            // 
            resources.ApplyResources(this.lblShowDebugFor, "lblShowDebugFor");
            this.lblShowDebugFor.Name = "lblShowDebugFor";
            // 
            // cbShowFor
            // 
            this.cbShowFor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbShowFor.FormattingEnabled = true;
            resources.ApplyResources(this.cbShowFor, "cbShowFor");
            this.cbShowFor.Name = "cbShowFor";
            this.cbShowFor.SelectedIndexChanged += new System.EventHandler(this.cbShowFor_SelectedIndexChanged);
            // 
            // DGDebugView
            // 
            this.DGDebugView.AllowUserToAddRows = false;
            this.DGDebugView.AllowUserToDeleteRows = false;
            resources.ApplyResources(this.DGDebugView, "DGDebugView");
            this.DGDebugView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.DisplayedCells;
            this.DGDebugView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Index,
            this.RawDebug,
            this.Time,
            this.Thread,
            this.Priority,
            this.PriorityText,
            this.Facility,
            this.DebugMsg});
            this.DGDebugView.Name = "DGDebugView";
            this.DGDebugView.ReadOnly = true;
            // 
            // Index
            // 
            this.Index.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.Index.FillWeight = 10F;
            resources.ApplyResources(this.Index, "Index");
            this.Index.Name = "Index";
            this.Index.ReadOnly = true;
            // 
            // RawDebug
            // 
            this.RawDebug.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.RawDebug, "RawDebug");
            this.RawDebug.Name = "RawDebug";
            this.RawDebug.ReadOnly = true;
            // 
            // Time
            // 
            this.Time.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.Time.FillWeight = 10F;
            resources.ApplyResources(this.Time, "Time");
            this.Time.Name = "Time";
            this.Time.ReadOnly = true;
            // 
            // Thread
            // 
            this.Thread.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.Thread.FillWeight = 5F;
            resources.ApplyResources(this.Thread, "Thread");
            this.Thread.Name = "Thread";
            this.Thread.ReadOnly = true;
            // 
            // Priority
            // 
            this.Priority.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.Priority.FillWeight = 5F;
            resources.ApplyResources(this.Priority, "Priority");
            this.Priority.Name = "Priority";
            this.Priority.ReadOnly = true;
            // 
            // PriorityText
            // 
            this.PriorityText.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.PriorityText, "PriorityText");
            this.PriorityText.Name = "PriorityText";
            this.PriorityText.ReadOnly = true;
            // 
            // Facility
            // 
            this.Facility.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.Facility.FillWeight = 20F;
            resources.ApplyResources(this.Facility, "Facility");
            this.Facility.Name = "Facility";
            this.Facility.ReadOnly = true;
            // 
            // DebugMsg
            // 
            this.DebugMsg.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.DebugMsg, "DebugMsg");
            this.DebugMsg.Name = "DebugMsg";
            this.DebugMsg.ReadOnly = true;
            // 
            // frmToolsDebugView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cbShowFor);
            this.Controls.Add(this.lblShowDebugFor);
            this.Controls.Add(this.TSFilter);
            this.Controls.Add(this.DGDebugView);
            this.Controls.Add(this.TSDebug);
            this.Controls.Add(this.StatusBar);
            this.Controls.Add(this.lblTitleText);
            this.Controls.Add(this.pbIcon);
            this.Controls.Add(this.lblTitle);
            this.Name = "frmToolsDebugView";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmToolsDebugView_FormClosing);
            this.Load += new System.EventHandler(this.frmToolsDebugView_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pbIcon)).EndInit();
            this.StatusBar.ResumeLayout(false);
            this.StatusBar.PerformLayout();
            this.TSDebug.ResumeLayout(false);
            this.TSDebug.PerformLayout();
            this.TSFilter.ResumeLayout(false);
            this.TSFilter.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGDebugView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

    
}
