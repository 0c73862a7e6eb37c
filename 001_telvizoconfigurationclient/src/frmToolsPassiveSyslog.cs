/*
 * Runs a dialog that opens a TCP connection to a chosen host and port, optionally waits for an
 * expected text and sends a configured text, then reads a stream of syslog messages split by a
 * separator and lists them in a grid. cmdRetrieve_Click copies the form inputs into fields and
 * starts RunSyslogRetreiveThread on a worker thread, which reads only those fields. Each complete
 * message is handed through Invoke to ProcessSyslogMessage on the UI thread, which parses the PRI
 * header and then either an RFC 5424 or an older BSD-style header, and queues a SyslogMsgDetails
 * in aSyslogMsg. FillDataGrid moves that queue into the grid once a batch is older than 250 ms, or
 * on the next tick of tUpdateGrid. Failures that were already reported travel as an exception
 * whose message is ERROR_THREAD_ABORTED, so no dialog is shown twice.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using System.Collections;
using System.Threading;
using System.Resources;

namespace telvizo.configuration.client {
	/// <summary>
	/// Summary description for frmToolsPassiveSyslog.
	/// </summary>
	public class frmToolsPassiveSyslog : Form {

		#region Initialize
		/// <summary>
		/// Resource lookup that supplies the localized dialog titles and error texts passed to
		/// CLanguage.GetStringFromRessource throughout the worker.
		/// </summary>
		private System.ComponentModel.ComponentResourceManager myResources =
				new System.ComponentModel.ComponentResourceManager(typeof(frmToolsPassiveSyslog));
		private System.Windows.Forms.Label lblTitleText;
		public PictureBox pbIcon;
        private System.Windows.Forms.Label lblTitle;

		/// <summary>
		/// The connection settings below are written by cmdRetrieve_Click from the form before each
		/// session and read by the worker thread, which never touches the input controls itself.
		/// </summary>
		private string	szSyslogServer		= "127.0.0.1";
		private int		nSyslogPort			= 514;
		/// <summary>
		/// Holds the separator as typed, with escapes as literal text: this default is a backslash
		/// followed by n, which the worker turns into a real newline before splitting.
		/// </summary>
		private string	szMsgSep			= "\\n";
		private string	szExpectedMsg		= "";
		private string	szSendMsg			= "";
		/// <summary>
		/// Send and receive timeout in milliseconds; a receive that waits longer than this raises a
		/// SocketException and ends the session with a socket error dialog.
		/// </summary>
		private int		nSocketTimeout		= 5000;
		private bool	bRunning			= false; // retrieval running ?
		/// <summary>
		/// SetButtonStates overwrites this flag as well: starting a session sets it false, and the
		/// end of a session or a cancel sets it true, so it stays true between sessions.
		/// </summary>
		private bool	bCancel				= false; // user wants to abort ?

		/// <summary>
		/// Set only on the UI thread: created in cmdRetrieve_Click and cleared in cmdCancel_Click
		/// after Abort and Join.
		/// </summary>
		private Thread	mySyslogThread		= null;

		private System.Windows.Forms.ComboBox cbSyslogServer;
		private System.Windows.Forms.Label lblSyslogServer;
		private System.Windows.Forms.TextBox txtSyslogPort;
		private System.Windows.Forms.Label lblSyslogPort;
		private System.Windows.Forms.TextBox txtMessageSep;
		private System.Windows.Forms.Label lblMsgSep;
		private System.Windows.Forms.CheckBox chkMsgExpectedAfterConnect;
		private System.Windows.Forms.TextBox txtMsgExpectedAfterConnect;
		private System.Windows.Forms.CheckBox chkMsgSendAfterConnect;
		private System.Windows.Forms.TextBox txtMsgSendAfterConnect;
		private System.Windows.Forms.ImageList ILLevel;
		private System.Windows.Forms.DataGridView DGSyslogView;
		private System.Windows.Forms.Button cmdRetrieve;
		private System.Windows.Forms.Button cmdCancel;
		private System.Windows.Forms.Button cmdClose;
		private System.Windows.Forms.Timer tUpdateGrid;
		private DataGridViewImageColumn Category;
		private DataGridViewTextBoxColumn Priority;
		private DataGridViewTextBoxColumn Facility;
		private DataGridViewTextBoxColumn DateTime;
		private DataGridViewTextBoxColumn Source;
		private DataGridViewTextBoxColumn Message;

		/// <summary>
		/// Size of the receive buffer, so one Receive call yields at most 4096 bytes, which may
		/// hold several messages or only part of one.
		/// </summary>
		int		iMaxRecBuf			= 4096;

		public string GetSyslogServer()
		{
			return szSyslogServer;
		}
		public void SetSyslogServer(string nNew)
		{
			szSyslogServer = nNew;
		}

		public int GetSyslogPort()
		{
			return nSyslogPort;
		}
		public void SetSyslogPort(int nNew)
		{
			nSyslogPort = nNew;
		}

		public string GetMsgSep()
		{
			return szMsgSep;
		}
		public void SetMsgSep(string nNew)
		{
			szMsgSep = nNew;
		}

		public string GetExpectedMsg()
		{
			return szExpectedMsg;
		}
		/// <summary>
		/// The text is stored, and a non-empty one also ticks the checkbox. An empty text clears
		/// the value, so an unticked box is not used, and leaves the checkbox as it was.
		/// </summary>
		public void SetExpectedMsg(string szNew)
		{
			szExpectedMsg = szNew;
			if (szNew.Length>0)
			{
				chkMsgExpectedAfterConnect.Checked = true;
			}	
		}

		public string GetSendMsg()
		{
			return szSendMsg;
		}
		public void SetSendMsg(string szNew)
		{
			szSendMsg = szNew;
			// Same rule as SetExpectedMsg: only a non-empty text ticks chkMsgSendAfterConnect, and
			// nothing here unticks it.
			if (szNew.Length>0)
			{
				chkMsgSendAfterConnect.Checked = true;
			}
		}

		// queue to handle incoming messages..
		System.Collections.ArrayList aSyslogMsg = new System.Collections.ArrayList();
		/// <summary>
		/// Reset to 0 at the start of each session; the per-message value drives the row header
		/// number, the alternating row colour and the count in the final info dialog.
		/// </summary>
		int iSyslogCountNum = 0;  // incremented each time a new message is processed!
		/// <summary>
		/// Set at the first message after a direct flush, so the 250 ms window in
		/// ProcessSyslogMessage counts from when the pending batch began; 0 means no batch is being
		/// timed.
		/// </summary>
		long nLastUpdated = 0;    // time of the last grid update in ms

		/// <summary>
		/// One parsed message as queued in aSyslogMsg; ProcessSyslogMessage fills in defaults
		/// first, and the parsers overwrite fields through out arguments as far as each header part
		/// is recognised.
		/// </summary>
		public class SyslogMsgDetails {
			public DateTime myDateTime;
			public Color	clBackColor = Color.White;
			public int		iSyslogCountNum = 0;
			public int		iFacility = 16; // init with unknown
			public int		iProirity = (int)SyslogPriorities.LOG_NOTICE;
			public string	szSource = "";
			public string	szSyslogSyslogTag = "";
			public string	szFinalMessage = "";
		}

		public frmToolsPassiveSyslog() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		#endregion

		private void frmToolsPassiveSyslog_Load
			(object sender, System.EventArgs e) {

			// fill in selector with current network connection IPs
			try {
				int iDefaultIdx = 0;
				// MYBUGFIXE 09-07-2003 20:47
				System.Net.IPHostEntry hostentry = System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName());
				foreach(System.Net.IPAddress addr in hostentry.AddressList) {
					cbSyslogServer.Items.Add(addr.ToString());
					if (addr.ToString() == szSyslogServer)
						iDefaultIdx = cbSyslogServer.Items.Count-1;
					else if ((iDefaultIdx==0)&&(addr.AddressFamily==System.Net.Sockets.AddressFamily.InterNetwork))
						iDefaultIdx = cbSyslogServer.Items.Count-1;
				}
				cmdCancel.Enabled = false;
				// With no local addresses nothing is preselected.
				if (cbSyslogServer.Items.Count>0)
					cbSyslogServer.SelectedIndex = iDefaultIdx;
				txtSyslogPort.Text = GetSyslogPort().ToString();
				txtMessageSep.Text = GetMsgSep();
				txtMsgExpectedAfterConnect.Text = GetExpectedMsg();
				txtMsgSendAfterConnect.Text = GetSendMsg();
				// Enables Retrieve and disables Cancel; this also sets bCancel to true, which
				// cmdRetrieve_Click resets when a session starts.
				SetButtonStates(false, true);
			}
			catch(Exception ex) {
				CMisc.HandleException("Load frmToolsPassiveSyslog",ex);
				return;
			}
		}
		  
		private void frmToolsPassiveSyslog_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e) {
			try {
				// abort the thread
				if (mySyslogThread!=null) {
					// Only when a worker exists: cmdCancel_Click sets bCancel, aborts the worker
					// and waits up to 2500 ms for it before the form closes.
					cmdCancel_Click(sender, null); // simulate button click
				}
			}
			catch(Exception ex) {
				CMisc.HandleException("FormClosing frmToolsPassiveSyslog",ex);
				return;
			}
		}

		// User has clicked on Close Button.
		// This will close the dialog
		private void cmdClose_Click(object sender, System.EventArgs e)
		{
			try {
				// Stops any running session first; an exception there is only logged, so Close
				// still runs.
				cmdCancel_Click(
					sender,
					e);
			}
			catch (Exception ex) {
				CDebugHelper.DebugOutput(ex);
			}
			Close();
		}

		// User has clicked on Cancel Button
		// This will cancel the retrieval and set the according Buttons
		private void cmdCancel_Click(object sender, System.EventArgs e) {
			try {
				// show waiting for abort cursor
				this.Cursor = Cursors.WaitCursor;
				// The receive loop tests this flag each time a Receive returns, so the loop can
				// end even without the Abort below.
				bCancel = true; 
				// Lets pending UI messages run, including a call the worker has queued with Invoke
				// and is blocked on, before the thread is aborted and joined.
				Application.DoEvents();
				if (mySyslogThread!=null) { 
					// kill the thread
					mySyslogThread.Abort();
					// MYBUGFIXE 01-10-2008 13:44 Waiting for Thread to be aborted 
					mySyslogThread.Join(2500);
					// Cleared even if Join timed out, so a later Retrieve creates a fresh thread.
					mySyslogThread = null;
				}
			}
			catch(Exception ex) {
				CMisc.HandleException("cmdCancel_Click frmToolsPassiveSyslog",ex);
				return;
			}
			finally {
				// Runs on every path: Retrieve is re-enabled, Cancel is disabled and bCancel is
				// left true.
				SetButtonStates(false, true);
				// reset cursor property
				this.Cursor = Cursors.Default;
			}
		}

		// User has clicked on Retrieve Button.
		// Initiate a new Retreive Thread.
		private void cmdRetrieve_Click(object sender, System.EventArgs e) {
			try {
				// first prepare thread's environment
				// first copy data from form into strings
				// the thread should know nothing more
				// than the objects are!
				SetSyslogServer(cbSyslogServer.Text);
				// int.Parse throws on non-numeric or out-of-range text; the catch below reports it
				// and no thread is started, though the server name set just before is already
				// stored.
				SetSyslogPort(int.Parse(txtSyslogPort.Text));
				SetMsgSep(txtMessageSep.Text);
				// An unticked option stores an empty text, which the worker reads as a signal to
				// skip that step.
				if (chkMsgExpectedAfterConnect.Checked) {
					SetExpectedMsg(txtMsgExpectedAfterConnect.Text);
				}
				else {
					SetExpectedMsg("");
				}
				if (chkMsgSendAfterConnect.Checked) {
					SetSendMsg(txtMsgSendAfterConnect.Text);
				}
				else {
					SetSendMsg("");
				}

				// MYBUGFIXE 01-10-2008 13:37 Check if already running
				if (mySyslogThread!=null) {
					// A running session is stopped first; this leaves bCancel true, and the
					// SetButtonStates(true, false) call below clears it again.
					cmdCancel_Click(sender, null); // simulate button click
				}

				// Now launch the thread
				mySyslogThread = new Thread(new ThreadStart(RunSyslogRetreiveThread));
				mySyslogThread.Priority = ThreadPriority.Normal;
				mySyslogThread.Start();
				mySyslogThread.Name = "SyslogRetreive";
				// Disables Retrieve, enables Cancel and resets bCancel to false, which keeps the
				// new worker's receive loop running.
				SetButtonStates(true, false);
			}
			catch(Exception ex) {
				CMisc.HandleException("cmdRetrieve_Click frmToolsPassiveSyslog",ex);
				return;
			}
			// done :)
		}

		// fills datagrid with new data
		private void tUpdateGrid_Tick(object sender, EventArgs e) {
			try {
				// With an Interval of 1 ms the timer acts as a one-shot: it disables itself and
				// flushes whatever ProcessSyslogMessage has queued since the last flush.
				tUpdateGrid.Enabled = false;
				FillDataGrid();
			}
			catch(Exception ex) {
				CMisc.HandleException("tUpdateGrid_Tick frmToolsPassiveSyslog",ex);
				return;
			}
		}

		// Here we really add the data to the datagrid
		// This will be done in main thread to be threadsafe..
		private void FillDataGrid() {
			// Runs only on the UI thread, where ProcessSyslogMessage also appends, so reading
			// Count here and clearing at the end need no lock.
			int iCount = aSyslogMsg.Count;
			if (iCount==0)
				return;
			// additional check: maybe the form was never initialized??
			if (DGSyslogView.IsDisposed)
				return;
		
			try {
				DGSyslogView.Enabled = false; 
				// Inserts all the new rows at the top in one call; the queue is in arrival order,
				// so the loop walks it backwards to put the newest message in row 0. Example:
				// queued messages 5, 6 and 7 become rows 0, 1 and 2 holding 7, 6 and 5, above the
				// rows from earlier flushes.
				DGSyslogView.Rows.Insert(0, iCount);

				int iIdx=0;
				for(int i=iCount-1; i>=0; i--) {
					DataGridViewRow myCurrentRow = DGSyslogView.Rows[iIdx];
					iIdx++;
					SyslogMsgDetails tmpSyslogMsg = (SyslogMsgDetails) aSyslogMsg[i];

					myCurrentRow.HeaderCell.Value = tmpSyslogMsg.iSyslogCountNum.ToString();
					// The background alternates by message number rather than row position, so the
					// stripes stay stable as new rows push older ones down.
					if ((tmpSyslogMsg.iSyslogCountNum % 2)==0)
						myCurrentRow.DefaultCellStyle.BackColor = SystemColors.ControlLight;
					else
						myCurrentRow.DefaultCellStyle.BackColor = SystemColors.ControlLightLight; 

					// MYBUGFIXE 18-02-2007 09:23 Fix culture date/time format
					myCurrentRow.Cells["DateTime"].Value = tmpSyslogMsg.myDateTime.ToString(); 
					
					// Facility and priority are the PRI numbers cast to the enums; a value with no
					// case in the helper functions shows as empty text.
					myCurrentRow.Cells["Facility"].Value = GetSyslogFacilityString((SyslogFacilities)tmpSyslogMsg.iFacility);
					myCurrentRow.Cells["Priority"].Value = GetSyslogPriorityString((SyslogPriorities)tmpSyslogMsg.iProirity);
					myCurrentRow.Cells["Source"].Value = tmpSyslogMsg.szSource;
					myCurrentRow.Cells["Message"].Value = tmpSyslogMsg.szFinalMessage;
					
					// select image for event level
					DataGridViewImageCell cell = (DataGridViewImageCell)myCurrentRow.Cells["Category"];
					// Picks an image by key from ILLevel, whose keys are set in
					// InitializeComponent; a priority with no case here leaves the cell value
					// unset.
					switch((SyslogPriorities)tmpSyslogMsg.iProirity) {
						case SyslogPriorities.LOG_NOTICE: 
						case SyslogPriorities.LOG_INFO:
							cell.Value = ILLevel.Images["Information"];
							break;

						case SyslogPriorities.LOG_WARNING: 
							cell.Value = ILLevel.Images["Warning"];
							break;

						case SyslogPriorities.LOG_EMERG: 
						case SyslogPriorities.LOG_ALERT: 
						case SyslogPriorities.LOG_CRIT: 
							cell.Value = ILLevel.Images["Critical"];
							break;

						case SyslogPriorities.LOG_ERR:
							cell.Value = ILLevel.Images["Error"];
							break;

						case SyslogPriorities.LOG_DEBUG: 
							cell.Value = ILLevel.Images["Verbose"];
							break;

						case SyslogPriorities.LOG_UNKNOWN:
							cell.Value = ILLevel.Images["unknown"];
							break;
					}
				}
			}
			catch (Exception ex) {
				// Errors are only logged; the finally block still clears the queue, so the
				// messages of a failed flush are dropped rather than retried.
				CDebugHelper.DebugOutput(ex);
			}
			finally {
				DGSyslogView.Enabled = true;
				aSyslogMsg.Clear();
			}
		}

		// The most important thread!
		private void RunSyslogRetreiveThread() {
			try {
				Socket s;
                // The counter and the batch timer restart with each session.
                iSyslogCountNum		= 0;
				nLastUpdated		= 0; // reset for new session
				// Clear goddamn DataGrid
				ClearDatagrid();     // gets an message clearance  
				// MYBUGFIXE 09-07-2003 20:47

				IPAddress [] tmpIPAddress = System.Net.Dns.GetHostAddresses(GetSyslogServer());
				// Dns.GetHostAddresses returns the address itself for an address literal; for a
				// host name the first address is used unless one prints exactly as the entered
				// text.
				IPAddress remoteIP = null;
				if (tmpIPAddress.Length>0) {
					// We take the first address as default
					remoteIP = tmpIPAddress[0];
					// but use the specified address if required and still available
					foreach(IPAddress addrItem in tmpIPAddress) {
						if (addrItem.ToString() == GetSyslogServer()) {
							remoteIP = addrItem;
							break;
						}
					}
				}
				else {
					// Resolution gave no address: the error is shown and the ERROR_THREAD_ABORTED
					// exception skips the rest of the session.
					string szTraceString =
						CLanguage.GetStringFromRessource("szErrorFailedResolve", "szErrorFailedResolve", myResources)
						+ " '" + GetSyslogServer() + "\r\n";
					CMisc.ShowErrorDialog(
						CLanguage.GetStringFromRessource("szErrorPassiveSyslogTitle", "szErrorPassiveSyslogTitle", myResources),
						szTraceString,
						null);
					// Every ERROR_THREAD_ABORTED throw follows a dialog that was already shown;
					// the outer catch recognises the message and stays silent, and the finally
					// block resets the buttons.
					throw new Exception("ERROR_THREAD_ABORTED");
				}

				// AddressFamily: does current computer support IPv4/v6?
				if ((remoteIP.AddressFamily == AddressFamily.InterNetwork)
					&& !Socket.OSSupportsIPv4) {
					ShowErrorMessage(
						CLanguage.GetStringFromRessource("szErrorPassiveSyslogTitle", "szErrorPassiveSyslogTitle", myResources),
						CLanguage.GetStringFromRessource("szErrorAddressFamilyV4", "szErrorAddressFamilyV4", myResources));
					throw new Exception("ERROR_THREAD_ABORTED");
				}
				else if ((remoteIP.AddressFamily==AddressFamily.InterNetworkV6)
					&& !Socket.OSSupportsIPv6) {
					ShowErrorMessage(
						CLanguage.GetStringFromRessource("szErrorPassiveSyslogTitle", "szErrorPassiveSyslogTitle", myResources),
						CLanguage.GetStringFromRessource("szErrorAddressFamilyV6", "szErrorAddressFamilyV6", myResources));
					throw new Exception("ERROR_THREAD_ABORTED");
				}
				
				// A TCP stream socket in the family of the chosen address; both timeouts are set
				// before connecting, so every later Send and Receive of the session is bounded by
				// nSocketTimeout.
				s = new Socket(  remoteIP.AddressFamily,
									SocketType.Stream,
									ProtocolType.Tcp);
				s.SetSocketOption(SocketOptionLevel.Socket,
									SocketOptionName.SendTimeout,
									nSocketTimeout);
				s.SetSocketOption(SocketOptionLevel.Socket,
									SocketOptionName.ReceiveTimeout,
									nSocketTimeout);

                try {
                    IPEndPoint remoteEP = new IPEndPoint(remoteIP, GetSyslogPort());
                    s.Connect(remoteEP);
                }
                catch (Exception ex) {
                    // A connection failure gets its own dialog with the full exception text, then
                    // ends the session with ERROR_THREAD_ABORTED.
                    string szErrorMsg =
                        CLanguage.GetStringFromRessource("szErrorFailedConnect", "szErrorFailedConnect", myResources)
                        + " '" + GetSyslogServer() + ":" + GetSyslogPort().ToString()
                        + "\r\n Details: " + ex.ToString();
                    ShowErrorMessage(
                        CLanguage.GetStringFromRessource("szErrorPassiveSyslogTitle", "szErrorPassiveSyslogTitle", myResources),
                        szErrorMsg);
                    throw new Exception("ERROR_THREAD_ABORTED");
                }

				try {
					byte[] buffRecv		= new byte[iMaxRecBuf];
					int numbytes;

					// As a first step, we want to wait till a special message is received.
					if (GetExpectedMsg().Length>0) {
						// A single Receive must contain the expected text; its bytes are consumed
						// here and never reach the message parser, and a zero-byte result skips
						// the check entirely.
						numbytes = s.Receive(buffRecv);
						if (numbytes>0) {
							string szRecv = new string(Encoding.ASCII.GetChars(buffRecv,0,numbytes));
							if (!(szRecv.Contains(GetExpectedMsg()))) {
								ShowErrorMessage(
									CLanguage.GetStringFromRessource("szErrorPassiveSyslogTitle", "szErrorPassiveSyslogTitle", myResources),
									CLanguage.GetStringFromRessource("szErrorReceivedMsg", "szErrorReceivedMsg", myResources)); 
								throw new Exception("ERROR_THREAD_ABORTED");
							}
						}
					}

					// Second step: if required we want now to send a special message
					// for example the username/password..
					if (GetSendMsg().Length>0) {
						// The configured text is sent once as ASCII with no separator added; a
						// send of zero bytes counts as failure.
						byte[] bytessend = Encoding.ASCII.GetBytes(GetSendMsg());
						int numbytessend = s.Send(bytessend);
						if  (!(numbytessend>0)) {
							ShowErrorMessage(
								CLanguage.GetStringFromRessource("szErrorPassiveSyslogTitle", "szErrorPassiveSyslogTitle", myResources),
								CLanguage.GetStringFromRessource("szErrorSendMsg", "szErrorSendMsg", myResources));
							throw new Exception("ERROR_THREAD_ABORTED");
						}
					}

					// Now receive messages until we shut down
					string szFinishToken = GetMsgSep();
					// Turns typed escapes into control characters and uses all other text
					// verbatim. Example: the typed text backslash r backslash n becomes a carriage
					// return followed by a line feed.
					szFinishToken = szFinishToken.Replace("\\r", "\r").Replace("\\n", "\n"); // translate \r \n

					// Carries the tail of a message whose separator has not arrived yet from one
					// Receive call to the next.
					string szMessageBuffer = "";
                    // Receive returns 0 when the peer closes the connection; bCancel is tested
                    // only after a Receive returns, so a cancel during a blocked Receive takes
                    // effect through Abort or the timeout.
                    while ((numbytes = s.Receive(buffRecv))>0 && (!bCancel)) {
						// ASCII decoding turns every byte above 127 into '?', so messages and the
						// separator are handled as 7-bit text.
						string buff = new string(Encoding.ASCII.GetChars(buffRecv,0,numbytes));
						int iStart = 0;
						int iFound;
						// Splits on every separator in the chunk. Example with separator LF and
						// chunk A LF B LF C: A and B are processed, iStart ends at 4 and C is kept
						// in szMessageBuffer for the next chunk. An empty separator skips
						// splitting, so the whole stream becomes one message after the loop.
						while ((szFinishToken.Length>0) && (iFound = buff.IndexOf(szFinishToken, iStart))>=0) {
							// Message received and End found
							szMessageBuffer += buff.Substring(iStart, (iFound-iStart));
							// Analyse and Refine Message
							ProcessSyslogMessage(GetSyslogServer(), szMessageBuffer);
							szMessageBuffer = "";
							iStart = iFound + szFinishToken.Length;
						}
						// if message didnt completely arrive yet, store remaining chars
						szMessageBuffer += buff.Substring(iStart);
					}
					// Text left without a trailing separator when the loop ends is still processed
					// as a final message.
					if (szMessageBuffer.Length>0)
						ProcessSyslogMessage(GetSyslogServer(), szMessageBuffer);
					s.Close();
					// iSyslogCountNum counts every message handed to ProcessSyslogMessage,
					// including any that a parser exception kept out of the grid.
					if (iSyslogCountNum==0)
						ShowInfoMessage(
							CLanguage.GetStringFromRessource("szInfoPassiveSyslogTitle", "szInfoPassiveSyslogTitle", myResources),
							CLanguage.GetStringFromRessource("szInfoMsgNothingReceived", "szInfoMsgNothingReceived", myResources));
					else
						ShowInfoMessage(
							CLanguage.GetStringFromRessource("szInfoPassiveSyslogTitle", "szInfoPassiveSyslogTitle", myResources),
							CLanguage.GetStringFromRessource("szInfoMsgReceivedMessages", "szInfoMsgReceivedMessages", myResources)
							+ " " + iSyslogCountNum.ToString());
				}
				catch(ThreadAbortException) {
					// An Abort from cmdCancel_Click lands here and is turned into
					// ERROR_THREAD_ABORTED, so a user cancel shows no error dialog.
					throw new Exception("ERROR_THREAD_ABORTED");
				}
				catch (SocketException ex) {
					// Socket failures after connecting, receive timeouts included, are reported
					// with the numeric error code first.
					string szErrorMsg = ex.ErrorCode.ToString() + " "
						+ CLanguage.GetStringFromRessource("szErrorSocketError", "szErrorSocketError", myResources)
						+ " '" + GetSyslogServer() + ":" + GetSyslogPort().ToString()
						+ "\r\n Details: " + ex.Message;
					ShowErrorMessage(
						CLanguage.GetStringFromRessource("szErrorPassiveSyslogTitle", "szErrorPassiveSyslogTitle", myResources),
						szErrorMsg);
					throw new Exception("ERROR_THREAD_ABORTED");
				}
				catch (Exception ex) {
					// ERROR_THREAD_ABORTED from the steps above passes through unchanged, so it is
					// not reported a second time as a retrieve error.
					if (ex.Message.StartsWith("ERROR_THREAD_ABORTED"))
						throw ex;
					string szErrorMsg =
						CLanguage.GetStringFromRessource("szErrorRetrieveSyslog", "szErrorRetrieveSyslog", myResources)
						+ " '" + GetSyslogServer() + ":" + GetSyslogPort().ToString()
						+ "\r\n Details: " + ex.ToString();
					ShowErrorMessage(
						CLanguage.GetStringFromRessource("szErrorPassiveSyslogTitle", "szErrorPassiveSyslogTitle", myResources),
						szErrorMsg);
					throw new Exception("ERROR_THREAD_ABORTED");
				}
			}
			catch (Exception ex) {
				// Only exceptions not already reported reach the unexpected-error dialog, for
				// example a resolver failure thrown by Dns.GetHostAddresses outside the inner try.
				if (!(ex.Message.StartsWith("ERROR_THREAD_ABORTED"))) {
					ShowErrorMessage(
						CLanguage.GetStringFromRessource("szErrorPassiveSyslogTitle", "szErrorPassiveSyslogTitle", myResources), 
						CLanguage.GetStringFromRessource("szErrorUnexpected", "szErrorUnexpected", myResources)
						+ "\r\n" + ex.ToString());
				}
			}
			finally {
				// Always resets the buttons from the worker through Invoke, which also leaves
				// bCancel true.
				SetButtonStates(false, true);
			}
		}

		#region Datagrid storage and update routines
		// GUI Functions: Error Messages, Add Messages to datagrids, 
		private void ShowErrorMessage(string szErrTitle, string szErrorMsg) {
			try {
				// When called from the worker, the call is marshalled onto the UI thread by
				// invoking this same method there; Invoke waits, so the worker resumes only after
				// the dialog call returns.
				if (DGSyslogView.InvokeRequired) {
					ShowErrorMessageCallback myCallback = new ShowErrorMessageCallback(ShowErrorMessage);
					Invoke(myCallback, new object[] { szErrTitle, szErrorMsg } ); 
				}
				else {
					// OK, here we are secure inside main thread..
					CMisc.ShowErrorDialog(szErrTitle, szErrorMsg, null);
				}
			}
			catch (System.ObjectDisposedException) {
				// disposed, no need to show error (i.b. on shutdown!)
			}
			catch (ThreadAbortException ex) {
				throw ex; // required, otherwise AbortException is nor really fired
			}
			catch (Exception ex) {
				CDebugHelper.DebugOutput(ex);
			}
		}
		/// <summary>
		/// Same marshalling as ShowErrorMessage, but the dialog is given this form as its owner.
		/// </summary>
		private void ShowInfoMessage(string szErrTitle, string szInfoMsg) {
			try {
				if (DGSyslogView.InvokeRequired) {
					ShowInfoMessageCallback myCallback = new ShowInfoMessageCallback(ShowInfoMessage);
					Invoke(myCallback, new object[] { szErrTitle, szInfoMsg } ); 
				}
				else {
					// OK, here we are secure inside main thread..
					CMisc.ShowInfoDialog(szErrTitle, szInfoMsg, this);
				}
			}
			catch (System.ObjectDisposedException) {
				// disposed, no need to show error (i.b. on shutdown!)
			}
			catch (ThreadAbortException ex) {
				throw ex; // required, otherwise AbortException is nor really fired
			}
			catch (Exception ex) {
				CDebugHelper.DebugOutput(ex);
			}
		}

		/// <summary>
		/// The parameters hide the fields of the same name; bRunning true disables Retrieve and
		/// bCancel true disables Cancel. Because the value is stored in this.bCancel, which the
		/// receive loop treats as a stop request, enabling Cancel at the start is what lets a
		/// session keep running.
		/// </summary>
		private void SetButtonStates(bool bRunning, bool bCancel) {
			try {
				if (InvokeRequired) {
					SetButtonStatesCallback myCallback = new SetButtonStatesCallback(SetButtonStates);
					Invoke(myCallback, new object[] { bRunning, bCancel } ); 
				}
				else {
					this.bRunning = bRunning; // store states
					this.bCancel = bCancel;

					if (bRunning)
						cmdRetrieve.Enabled = false;
					else
						cmdRetrieve.Enabled = true;

					if (bCancel)
						cmdCancel.Enabled = false;
					else
						cmdCancel.Enabled = true;
				}
			}
			catch (System.ObjectDisposedException) {
				// disposed, no need to show error (i.b. on shutdown!)
			}
			catch (ThreadAbortException ex) {
				throw ex; // required, otherwise AbortException is nor really fired
			}
			catch (Exception ex) {
				CDebugHelper.DebugOutput(ex);
			}
		}

		/// <summary>
		/// Empties both the pending queue and the grid on the UI thread; the worker calls it at
		/// session start, so the previous session's rows disappear before the host is resolved.
		/// </summary>
		private void ClearDatagrid() {
			try {
				if (DGSyslogView.InvokeRequired) {
					ClearDatagridCallback myCallback = new ClearDatagridCallback(ClearDatagrid);
					// The null argument array matches the parameterless ClearDatagridCallback.
					Invoke(myCallback, (object[])null);
				}
				else {
					aSyslogMsg.Clear();
					DGSyslogView.Rows.Clear();
				}
			}
			catch (System.ObjectDisposedException) {
				// disposed, no need to show error (i.b. on shutdown!)
			}
			catch (ThreadAbortException ex) {
				throw ex; // required, otherwise AbortException is nor really fired
			}
			catch (Exception ex) {
				CDebugHelper.DebugOutput(ex);
			}
		}

		private void ProcessSyslogMessage(
			string szSource,
			string szMessage) {
			// for proper threading we have no choice
			// but to invoke into main thread :(
			// otherwise (i haven't tried it out) an error would occur
			// while source tries to add to datagrid and
			// destination does something else..
			try {
				// The worker enters through Invoke, and the else branch runs on the UI thread, the
				// only place where aSyslogMsg, the counters and the grid are changed.
				if (DGSyslogView.InvokeRequired) {
					ProcessSyslogMessageCallback myCallback = new ProcessSyslogMessageCallback(ProcessSyslogMessage);
					Invoke(myCallback, new object[] { szSource, szMessage } ); 
				}
				else {
					// Lets clicks such as Cancel be handled between messages while the worker
					// keeps the UI thread busy.
					Application.DoEvents(); // schnell für den abbruch etc..

					try {
						/* we don't do anything with a message right after it arrived
						   because otherwise even in this thread the processing of the
						   datagrid would be marked as busy, i.b. a message represents
						   100%CPU load this strategy prevents it !
						   This also implies we want to update our target window only
						   if there is not even a microsecond pause (which would free up
						   cpu resources)
						 */
						if (nLastUpdated == 0) 
							nLastUpdated = System.DateTime.Now.Ticks/10000; // first time

						// Defaults come first: arrival time, the connected server as source,
						// facility 16 and NOTICE; each parser that succeeds replaces its part.
						SyslogMsgDetails tmpSyslogMsg = new SyslogMsgDetails();
						tmpSyslogMsg.myDateTime = System.DateTime.Now;
						tmpSyslogMsg.clBackColor = Color.White;
						// Numbered before parsing, so numbers follow arrival order.
						iSyslogCountNum ++;
						tmpSyslogMsg.iSyslogCountNum = iSyslogCountNum;
						tmpSyslogMsg.iFacility = 16; // init with unknown
						tmpSyslogMsg.iProirity = (int)SyslogPriorities.LOG_NOTICE;
						tmpSyslogMsg.szSource = szSource;
						tmpSyslogMsg.szFinalMessage = szMessage;

						// The out arguments write straight into the record's fields, even when the
						// call returns false: a message without both angle brackets ends with
						// facility and priority -1, and one with a non-numeric PRI gets 16 and
						// NOTICE.
						if (ParseSyslogFacilityAndPriority(tmpSyslogMsg.szFinalMessage,
							out tmpSyslogMsg.szFinalMessage,
							out tmpSyslogMsg.iFacility,
							out tmpSyslogMsg.iProirity) == true) {
							// Is it from the new series? Version will tell us
							if (extractRFC5424SyslogVersion(tmpSyslogMsg.szFinalMessage, out tmpSyslogMsg.szFinalMessage)) {
								// RFC 5424 path: each extractor consumes one space-separated field
								// and the chain stops at the first false, leaving the text
								// consumed so far as the message; the host name replaces the
								// server name as source, the app name goes into szSyslogSyslogTag,
								// and process id, message id and structured data are dropped.
								if (extractRFC5424TimeStamp(tmpSyslogMsg.szFinalMessage, out tmpSyslogMsg.szFinalMessage, out tmpSyslogMsg.myDateTime)) {
									// extractRFC5424Hostname
									if (extractRFC5424Hostname(tmpSyslogMsg.szFinalMessage, out tmpSyslogMsg.szFinalMessage, out tmpSyslogMsg.szSource)) 
										// extractAPPNAME
										if (extractRFC5424AppName(tmpSyslogMsg.szFinalMessage, out tmpSyslogMsg.szFinalMessage, out tmpSyslogMsg.szSyslogSyslogTag)) 
											// extractRFC5424ProcID
											if (extractRFC5424ProcID(tmpSyslogMsg.szFinalMessage, out tmpSyslogMsg.szFinalMessage)) {
												// extractRFC5424MSGID
												if (extractRFC5424MSGID(tmpSyslogMsg.szFinalMessage, out tmpSyslogMsg.szFinalMessage))
													// extractRFC5424StructData
													extractRFC5424StructData(tmpSyslogMsg.szFinalMessage, out tmpSyslogMsg.szFinalMessage);
											}
								}
							}
							else {
								// Older BSD-style path: a timestamp such as Oct 11 22:14:15, then
								// the first word as source; if the date fails, the source is not
								// parsed and the rest stays in the message.
								if (ParseSyslogDateTime(tmpSyslogMsg.szFinalMessage,
									out tmpSyslogMsg.szFinalMessage,
									out tmpSyslogMsg.myDateTime) == true) {
									if (ParseSyslogSource(tmpSyslogMsg.szFinalMessage,
										out tmpSyslogMsg.szFinalMessage,
										out tmpSyslogMsg.szSource) == true) {
									}
								}
							}
						}
						// send 
						aSyslogMsg.Add(tmpSyslogMsg);
					}
					catch (Exception ex) {
						CDebugHelper.DebugOutput(ex);
					}
					// Milliseconds from ticks, since one tick is 100 ns.
					long act_time = System.DateTime.Now.Ticks/10000;

					// Flushes now if the batch is older than 250 ms, otherwise arms the 1 ms timer
					// so the grid catches up once the UI thread is free. Example: messages at 0,
					// 100 and 300 ms after the batch began are shown together at 300 ms, unless a
					// tick flushed them earlier.
					if (act_time > (nLastUpdated + 250)) {
						tUpdateGrid.Enabled = false;
						nLastUpdated = 0;
						FillDataGrid(); // fill it, we are in main thread now
					}
					else {
						tUpdateGrid.Enabled = true; // delay filling
					}
				}
			}
			catch (System.ObjectDisposedException) {
				// disposed, no need to show error (i.b. on shutdown!)
			}
			catch (ThreadAbortException ex) {
				throw ex; // required, otherwise AbortException is nor really fired
			}
			catch (Exception ex) {
				CDebugHelper.DebugOutput(ex);
			}
		}
		#endregion

		#region Analyze Received and extract information

		// 1. Parse for <PRI>xyz..
		private bool ParseSyslogFacilityAndPriority(string szMessage, out string szOut,
			out int iFacility, out int iPriority)  {
			// Parses the PRI part, the number between the first '<' and the first '>'; whatever
			// stands before '<' is dropped along with the brackets.
			int iSpicz = szMessage.IndexOf('<');
			int iKlammer = szMessage.IndexOf('>');
			
			szOut		= szMessage;
			iFacility = -1;
			iPriority = -1;
			// A '>' at position 0 also fails, since no '<' can come before it.
			if ((iSpicz<0) || (iKlammer<=0)) {
				return false;
			}
			string superImportantMessage = szMessage.Substring(iSpicz+1, iKlammer-iSpicz-1);
			int myval = 0;
			if (Int32.TryParse(superImportantMessage, out myval)) {
				// The low three bits are the severity and the rest is the facility. Example: <34>
				// gives 34 & 7 = 2 and 34 / 8 = 4, and szOut starts right after '>'.
				iPriority = myval & 7; // less significant 3 bits
				iFacility = myval / 8; // remaining bits
				szOut		= szMessage.Substring(iKlammer+1);
				return true;
			}
			else {
				// FAILURE: default unknown facility / notice
				iFacility   = 16;
				iPriority   = (int) SyslogPriorities.LOG_NOTICE;
				szOut		= szMessage;
				return false;
			}
		}

		/// <summary>
		/// Treats a leading digit as the RFC 5424 version and removes it along with one following
		/// space. Example: '1 2003-10-11T...' becomes '2003-10-11T...', while 'Oct 11 ...' fails
		/// and selects the older format. An empty message throws on the index, which
		/// ProcessSyslogMessage logs without queuing the message.
		/// </summary>
		private bool extractRFC5424SyslogVersion(string szMessage, out string szOut) {
			int	iVersionIdentified = 0;
			if (Int32.TryParse(szMessage[0].ToString(), out iVersionIdentified)) {
				szOut = szMessage.Remove(0,1);
				if (szOut[0] == ' ')
					szOut = szOut.Remove(0,1);
				return true;
			}
			else {
				// FAILURE
				szOut = szMessage;		// no update of value
				return false;
			}
		}

		/// <summary>
		/// Reads the full date, 'T', the time, an optional fraction and a 'Z' or ±HH:MM offset,
		/// each number through ParseInt32 with range checks, then requires one space. Example:
		/// '2003-10-11T22:14:15.003Z host' gives 2003-10-11 22:14:15 plus 3 ms and leaves 'host'.
		/// </summary>
		private bool extractRFC5424TimeStamp(string szMessage, out string szOut, out DateTime dtDateTime) {
			/* TIMESTAMP-Field:
				FULL-DATE "T" PARTIAL-TIME TIME-OFFSET
				FULL-DATE      = YEAR "-" MON "-" MDAY
				PARTIAL-TIME   = HOUR ":" MINUTE ":" SECOND [ "." SECFRAC ]
				TIME-OFFSET    = "Z" / ("+" / "-") HOUR ":" MINUTE
			 */
			bool bReturn = true;
			dtDateTime = System.DateTime.Now;
			int fulltime_hours, fulltime_min, fulltime_sec;
			int iYear = ParseInt32(szMessage, out szOut);
			// Each early false return leaves szOut holding only the text after the fields read so
			// far, and ProcessSyslogMessage keeps that remainder as the message.
			if (szOut[0] != '-') return false;
			szOut = szOut.Remove(0,1);
			int iMonth = ParseInt32(szOut, out szOut);
			if ((iMonth<1) || (iMonth>12)) return false;
			if (szOut[0] != '-') return false;
			szOut = szOut.Remove(0,1);
			int iMday = ParseInt32(szOut, out szOut);
			if ((iMday<1) || (iMday>31)) return false;
			if (szOut[0] != 'T') return false;
			szOut = szOut.Remove(0,1);
			fulltime_hours = ParseInt32(szOut, out szOut);
			if ((fulltime_hours<0) || (fulltime_hours>23)) return false;
			if (szOut[0] != ':') return false;
			szOut = szOut.Remove(0,1);
			fulltime_min = ParseInt32(szOut, out szOut);
			if ((fulltime_min<0) || (fulltime_min>59)) return false;
			if (szOut[0] != ':') return false;
			szOut = szOut.Remove(0,1);
			fulltime_sec = ParseInt32(szOut, out szOut);
			if ((fulltime_sec<0) || (fulltime_sec>60)) return false; // leap seconds
			int iFractionalSeconds, iDigitsConsumed;
			if (szOut[0] == '.') {
				szOut = szOut.Remove(0,1);
				iFractionalSeconds = ParseInt32(szOut, out szOut, out iDigitsConsumed);
			}
			else {
				iDigitsConsumed = 0;
				iFractionalSeconds = 0;
			}

			char cTzDirection;
			int tz_offset_hrs, tz_offset_min;
			if (szOut[0] == 'Z') {
				szOut = szOut.Remove(0,1);
				cTzDirection = 'Z';
				tz_offset_hrs = 0;
				tz_offset_min = 0;
			}
			else if ((szOut[0] == '+') || (szOut[0] == '-')) {
				// Time Zone (e.g. +02:00 or -03:30)
				cTzDirection = szOut[0];
				szOut = szOut.Remove(0,1);
				tz_offset_hrs = ParseInt32(szOut, out szOut);
				if ((tz_offset_hrs<0) || (tz_offset_hrs>23)) return false;
				if (szOut[0] != ':') return false;
				szOut = szOut.Remove(0,1);
				tz_offset_min = ParseInt32(szOut, out szOut);
				if ((tz_offset_min<0) || (tz_offset_min>59)) return false;
			}
			else {
				return false;
			}

			// A missing space still lets the parse finish, but it returns false and dtDateTime
			// stays at the current time.
			if (szOut[0] == ' ')
				szOut = szOut.Remove(0,1);
			else
				bReturn = false; // no proper separator

			if (bReturn) {
				System.DateTime tmpDateTime = new System.DateTime(iYear, iMonth, iMday, fulltime_hours, fulltime_min, fulltime_sec);
				// The fraction is scaled by its digit count. Example: .003 gives 3 / 10^3 = 0.003
				// s, which is 3 ms, and .5 gives 500 ms.
				if ((iFractionalSeconds>0) && (iDigitsConsumed>0)) {
					double dFraction = iFractionalSeconds / Math.Pow(10, iDigitsConsumed);
					tmpDateTime = tmpDateTime.AddMilliseconds(dFraction * 1000);
				}
				dtDateTime = tmpDateTime;
			}
			return bReturn;
		}
		/// <summary>
		/// Overload that drops the digit count.
		/// </summary>
		private int ParseInt32(string szIn, out string szOut) {
			int iDigitsConsumed;
			return ParseInt32(szIn, out szOut, out iDigitsConsumed);
		}
		/// <summary>
		/// Reads leading decimal digits up to the first other character and returns their value,
		/// the rest of the text and how many digits were read. Example: '2003-10' gives 2003, '-10'
		/// and 4; text with no leading digit gives 0, the unchanged text and 0 digits.
		/// </summary>
		private int ParseInt32(string szIn, out string szOut, out int iDigitsConsumed) {
			int iDigitsFound = 0;
			int iIntResultSum = 0;;
			foreach(char c in szIn)
			{
				int iDigit;
				if (Int32.TryParse(c.ToString(), out iDigit)) {
					iIntResultSum = iIntResultSum * 10 + iDigit;
				}
				else {
					break;
				}
				iDigitsFound ++;
			}
			szOut = szIn.Remove(0,iDigitsFound);
			iDigitsConsumed = iDigitsFound;
			return iIntResultSum;
		}
		// Hostname follows the timestamp in new series
		private bool extractRFC5424Hostname(string szMessage, out string szOut,
				out string szHostname) {
			// Host name, app name, process id, message id and structured data all go through the
			// same space-delimited field reader; only host name and app name keep the value.
			return extractRFC5424Field(szMessage, out szOut, out szHostname);
		}
		private bool extractRFC5424AppName(string szMessage, out string szOut, out string szAppName) {
			return extractRFC5424Field(szMessage, out szOut, out szAppName);
		}
		private bool extractRFC5424ProcID(string szMessage, out string szOut) {
			string szProcId = "";
			return extractRFC5424Field(szMessage, out szOut, out szProcId);
		}
		private bool extractRFC5424StructData(string szMessage, out string szOut) {
			string szStructData = "";  // unused
			return extractRFC5424Field(szMessage, out szOut, out szStructData);
		}
		private bool extractRFC5424MSGID(string szMessage, out string szOut) {
			string szMsgId = "";
			return extractRFC5424Field(szMessage, out szOut, out szMsgId);
		}

		// Old Series: 2. DateTime MMM DD HH:MM:SS  sample: Mar  5 09:23:38 or Jun 16 13:23:23
		private bool ParseSyslogDateTime(string szMessage, out string szOut, out DateTime myDateTime) {
			// Initialize ret. values
			bool		bReturn = false;

			// On any failure the outputs stay as the original text and the current time.
			szOut = szMessage;
			myDateTime = System.DateTime.Now;

			try {
				int iStart = 0;
				int iPos1 = szMessage.IndexOf(' ', iStart);
				// The old format carries no year, so the current year is assumed.
				int iYear = System.DateTime.Now.Year;
				int iMonth = 0;
				string szMonth = szMessage.Substring(iStart, (iPos1-iStart));
				
				// The month must be one of the twelve English three-letter abbreviations, written
				// exactly as here; anything else leaves iMonth at 0 and the parse fails.
				if (szMonth == "Jan")
					iMonth = 1;
				else if (szMonth == "Feb")
					iMonth = 2;
				else if (szMonth == "Mar")
					iMonth = 3;
				else if (szMonth == "Apr")
					iMonth = 4;
				else if (szMonth == "May")
					iMonth = 5;
				else if (szMonth == "Jun")
					iMonth = 6;
				else if (szMonth == "Jul")
					iMonth = 7;
				else if (szMonth == "Aug")
					iMonth = 8;
				else if (szMonth == "Sep")
					iMonth = 9;
				else if (szMonth == "Oct")
					iMonth = 10;
				else if (szMonth == "Nov")
					iMonth = 11;
				else if (szMonth == "Dec")
					iMonth = 12;

				if (iMonth != 0) {
					iStart = iPos1+1;
					// Searching from iStart + 1 skips the padding space of single-digit days.
					// Example: in 'Mar  5 09:23:38' iStart is 4, the search from 5 finds the space
					// at 6, and ' 5' parses to 5; in 'Jun 16 13:23:23' it yields '16'.
					iPos1 = szMessage.IndexOf(' ', iStart+1);
					int iDay = 0;
					if (Int32.TryParse(szMessage.Substring(iStart, (iPos1-iStart)), out iDay)) {
						iStart = iPos1+1;
						iPos1 = szMessage.IndexOf(':', iStart);
						int iHour = 0;
						if (Int32.TryParse(szMessage.Substring(iStart, (iPos1-iStart)), out iHour)) {
							iStart = iPos1+1;
							iPos1 = szMessage.IndexOf(':', iStart);
							int iMinute = 0;
							if (Int32.TryParse(szMessage.Substring(iStart, (iPos1-iStart)), out iMinute)) { 
								iStart = iPos1+1;
								iPos1 = szMessage.IndexOf(' ', iStart);
								int iSecond = 0;
								if (Int32.TryParse(szMessage.Substring(iStart, (iPos1-iStart)), out iSecond)) {
									DateTime tMyDateTime = new DateTime(iYear, iMonth, iDay, iHour, iMinute, iSecond);
									
									// Return Values: datetime + remaining "szOut" string
									myDateTime = tMyDateTime;
									// The remainder begins after the space that ends the seconds,
									// where the host name is expected.
									szOut = szMessage.Substring(iPos1+1);
									bReturn = true;
								}
							}
						}
					}
				}
			}
			catch (System.ArgumentException ex) {
				// ArgumentException also catches ArgumentOutOfRangeException, which Substring
				// raises when a separator is missing and the DateTime constructor raises for an
				// impossible date such as Feb 30.
				bReturn = false;
				CMisc.HandleException("frmToolsPassiveSyslog ParseSyslogDateTime", ex, false); // process further down
				// Nothing Happens --> Return False
			}
			catch (Exception ex) {
				CDebugHelper.DebugOutput(ex);
			}			

			return bReturn;
		}

		// Old Series: 3. Msg Part: HostName/IP
		// Next part is SOURCE aka HOSTNAME..
		private bool ParseSyslogSource(string szMessage, out string szOut, out string szSource) {

			int iStart = 0;
			// The first word is taken as the host name or address and the text after its space as
			// the message. Example: 'host1 su: failed' gives 'host1' and 'su: failed'.
			int iFirstStop = szMessage.IndexOf(' ');

			// Assume HostName/IPAddress and go on..
			szSource = szMessage.Substring(iStart, iFirstStop);
			szOut		= szMessage.Substring(iFirstStop+1);
			return true;
		}

		// check the protocol before using this function (SPACE=>value=NILVALUE)
		private bool extractRFC5424Field(string szMessage, out string szOut, out string szOutString) {
			bool bFoundAndAllGood = true;
			int iFieldLen = 0;
			// A leading '-' is the nil value: the dash and the character after it are removed and
			// the field is empty. Otherwise the field runs to the first space or NUL, and a
			// following space is required for success. Example: 'host app 123' gives 'host' and
			// leaves 'app 123'.
			if (szMessage[0] == '-') {
				// NILVALUE
				szOut = szMessage.Remove(0,2);
				szOutString = "";
			}
			else {
				foreach(char c in szMessage)
				{
					if ((c=='\0') || (c==' ')) { 
						// end of field
						break;
					}
					else {
						iFieldLen ++;
					}
				}
				szOutString = szMessage.Substring(0, iFieldLen);
				szOut = szMessage.Remove(0,iFieldLen);
				if (szOut[0] == ' ')
					szOut = szOut.Remove(0,1);
				else 
					bFoundAndAllGood = false;  // Stop parsing on error!
			}
			return bFoundAndAllGood;	
		}
		#endregion

		#region Helper Functions
		/// <summary>
		/// Maps a facility to its display name for the grid; any value with no case gives an empty
		/// string.
		/// </summary>
		public String GetSyslogFacilityString(SyslogFacilities myFacility) {
			switch(myFacility) {
				case SyslogFacilities.LOG_UNKNOWN: return "UNKNOWN";
				case SyslogFacilities.LOG_AUTH: return "AUTH";
				case SyslogFacilities.LOG_CRON: return "CRON";
				case SyslogFacilities.LOG_DAEMON: return "DAEMON";
				case SyslogFacilities.LOG_KERN: return "KERN";
				case SyslogFacilities.LOG_LOCAL0: return "LOCAL0";
				case SyslogFacilities.LOG_LOCAL1: return "LOCAL1";
				case SyslogFacilities.LOG_LOCAL2: return "LOCAL2";
				case SyslogFacilities.LOG_LOCAL3: return "LOCAL3";
				case SyslogFacilities.LOG_LOCAL4: return "LOCAL4";
				case SyslogFacilities.LOG_LOCAL5: return "LOCAL5";
				case SyslogFacilities.LOG_LOCAL6: return "LOCAL6";
				case SyslogFacilities.LOG_LOCAL7: return "LOCAL7";
				case SyslogFacilities.LOG_LPR: return "LPR";
				case SyslogFacilities.LOG_MAIL: return "MAIL";
				case SyslogFacilities.LOG_NEWS: return "NEWS";
				case SyslogFacilities.LOG_SYSLOG: return "SYSLOG";
				case SyslogFacilities.LOG_USER: return "USER";
				case SyslogFacilities.LOG_UUCP: return "UUCP";
			default: return "";
			}
		}

		/// <summary>
		/// Display names for severities, some worded differently from the enum names, such as
		/// LOG_CRIT shown as CRITICAL and LOG_ERR as ERROR; any value with no case gives an empty
		/// string.
		/// </summary>
		public String GetSyslogPriorityString(SyslogPriorities myPriority) {
			switch(myPriority) {
			    case SyslogPriorities.LOG_UNKNOWN: return "UNKNOWN";
				case SyslogPriorities.LOG_ALERT: return "ALERT";
				case SyslogPriorities.LOG_CRIT: return "CRITICAL";
				case SyslogPriorities.LOG_DEBUG: return "DEBUG";
				case SyslogPriorities.LOG_EMERG: return "EMERGENCY";
				case SyslogPriorities.LOG_ERR: return "ERROR";
				case SyslogPriorities.LOG_INFO: return "INFO";
				case SyslogPriorities.LOG_NOTICE: return "NOTICE";
				case SyslogPriorities.LOG_WARNING: return "WARNING";
				default: return "";
			}
		}
		#endregion

		#region delegate definitions
		/// <summary>
		/// Delegates matching the signatures of the methods that re-invoke themselves on the UI
		/// thread through Control.Invoke.
		/// </summary>
		private delegate void ClearDatagridCallback();
		private delegate void ProcessSyslogMessageCallback(
			string szSource,
			string szMessage);
		private delegate void SetButtonStatesCallback(
			bool bRunning, 
			bool bCancel);
		private delegate void ShowErrorMessageCallback(
			string szErrTitle, 
			string szErrorMsg);
		private delegate void ShowInfoMessageCallback(
			string szErrTitle, 
			string szInfoMsg);
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			// Only the designer's component container is released here; stopping the worker thread
			// is left to FormClosing.
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmToolsPassiveSyslog));
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			this.lblTitleText = new System.Windows.Forms.Label();
			this.pbIcon = new System.Windows.Forms.PictureBox();
            this.lblTitle = new System.Windows.Forms.Label();
			this.cbSyslogServer = new System.Windows.Forms.ComboBox();
			this.lblSyslogServer = new System.Windows.Forms.Label();
			this.txtSyslogPort = new System.Windows.Forms.TextBox();
			this.lblSyslogPort = new System.Windows.Forms.Label();
			this.txtMessageSep = new System.Windows.Forms.TextBox();
			this.lblMsgSep = new System.Windows.Forms.Label();
			this.chkMsgExpectedAfterConnect = new System.Windows.Forms.CheckBox();
			this.txtMsgExpectedAfterConnect = new System.Windows.Forms.TextBox();
			this.chkMsgSendAfterConnect = new System.Windows.Forms.CheckBox();
			this.txtMsgSendAfterConnect = new System.Windows.Forms.TextBox();
			this.ILLevel = new System.Windows.Forms.ImageList(this.components);
			this.DGSyslogView = new System.Windows.Forms.DataGridView();
			this.cmdRetrieve = new System.Windows.Forms.Button();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.cmdClose = new System.Windows.Forms.Button();
			this.tUpdateGrid = new System.Windows.Forms.Timer(this.components);
			this.Category = new System.Windows.Forms.DataGridViewImageColumn();
			this.Priority = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Facility = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.DateTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Source = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Message = new System.Windows.Forms.DataGridViewTextBoxColumn();
			((System.ComponentModel.ISupportInitialize)(this.pbIcon)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.DGSyslogView)).BeginInit();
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
			// cbSyslogServer
			// 
			this.cbSyslogServer.FormattingEnabled = true;
			resources.ApplyResources(this.cbSyslogServer, "cbSyslogServer");
			this.cbSyslogServer.Name = "cbSyslogServer";
			// 
			// lblSyslogServer
			// 
			resources.ApplyResources(this.lblSyslogServer, "lblSyslogServer");
			this.lblSyslogServer.Name = "lblSyslogServer";
			// 
			// txtSyslogPort
			// 
			resources.ApplyResources(this.txtSyslogPort, "txtSyslogPort");
			this.txtSyslogPort.Name = "txtSyslogPort";
			// 
			// lblSyslogPort
			// 
			resources.ApplyResources(this.lblSyslogPort, "lblSyslogPort");
			this.lblSyslogPort.Name = "lblSyslogPort";
			// 
			// txtMessageSep
			// 
			resources.ApplyResources(this.txtMessageSep, "txtMessageSep");
			this.txtMessageSep.Name = "txtMessageSep";
			// 
			// lblMsgSep
			// 
			resources.ApplyResources(this.lblMsgSep, "lblMsgSep");
			this.lblMsgSep.Name = "lblMsgSep";
			// 
			// chkMsgExpectedAfterConnect
			// 
			resources.ApplyResources(this.chkMsgExpectedAfterConnect, "chkMsgExpectedAfterConnect");
			this.chkMsgExpectedAfterConnect.Name = "chkMsgExpectedAfterConnect";
			this.chkMsgExpectedAfterConnect.UseVisualStyleBackColor = true;
			// 
			// txtMsgExpectedAfterConnect
			// 
			resources.ApplyResources(this.txtMsgExpectedAfterConnect, "txtMsgExpectedAfterConnect");
			this.txtMsgExpectedAfterConnect.Name = "txtMsgExpectedAfterConnect";
			// 
			// chkMsgSendAfterConnect
			// 
			resources.ApplyResources(this.chkMsgSendAfterConnect, "chkMsgSendAfterConnect");
			this.chkMsgSendAfterConnect.Name = "chkMsgSendAfterConnect";
			this.chkMsgSendAfterConnect.UseVisualStyleBackColor = true;
			// 
			// txtMsgSendAfterConnect
			// 
			resources.ApplyResources(this.txtMsgSendAfterConnect, "txtMsgSendAfterConnect");
			this.txtMsgSendAfterConnect.Name = "txtMsgSendAfterConnect";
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
			// DGSyslogView
			// 
			this.DGSyslogView.AllowUserToAddRows = false;
			resources.ApplyResources(this.DGSyslogView, "DGSyslogView");
			this.DGSyslogView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.DGSyslogView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Category,
            this.Priority,
            this.Facility,
            this.DateTime,
            this.Source,
            this.Message});
			this.DGSyslogView.Name = "DGSyslogView";
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
			dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			this.DGSyslogView.RowHeadersDefaultCellStyle = dataGridViewCellStyle2;
			this.DGSyslogView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToDisplayedHeaders;
			this.DGSyslogView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
			this.DGSyslogView.ShowEditingIcon = false;
			// 
			// cmdRetrieve
			// 
			resources.ApplyResources(this.cmdRetrieve, "cmdRetrieve");
			this.cmdRetrieve.Name = "cmdRetrieve";
			this.cmdRetrieve.UseVisualStyleBackColor = true;
			this.cmdRetrieve.Click += new System.EventHandler(this.cmdRetrieve_Click);
			// 
			// cmdCancel
			// 
			resources.ApplyResources(this.cmdCancel, "cmdCancel");
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.UseVisualStyleBackColor = true;
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			// 
			// cmdClose
			// 
			resources.ApplyResources(this.cmdClose, "cmdClose");
			this.cmdClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdClose.Name = "cmdClose";
			this.cmdClose.UseVisualStyleBackColor = true;
			this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
			// 
			// tUpdateGrid
			// 
			this.tUpdateGrid.Interval = 1;
			this.tUpdateGrid.Tick += new System.EventHandler(this.tUpdateGrid_Tick);
			// 
			// Category
			// 
			this.Category.FillWeight = 65F;
			resources.ApplyResources(this.Category, "Category");
			this.Category.Name = "Category";
			// 
			// Priority
			// 
			resources.ApplyResources(this.Priority, "Priority");
			this.Priority.Name = "Priority";
			this.Priority.ReadOnly = true;
			// 
			// Facility
			// 
			resources.ApplyResources(this.Facility, "Facility");
			this.Facility.Name = "Facility";
			this.Facility.ReadOnly = true;
			// 
			// DateTime
			// 
			resources.ApplyResources(this.DateTime, "DateTime");
			this.DateTime.Name = "DateTime";
			this.DateTime.ReadOnly = true;
			// 
			// Source
			// 
			resources.ApplyResources(this.Source, "Source");
			this.Source.Name = "Source";
			this.Source.ReadOnly = true;
			// 
			// Message
			// 
			this.Message.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			resources.ApplyResources(this.Message, "Message");
			this.Message.Name = "Message";
			this.Message.ReadOnly = true;
			// 
			// frmToolsPassiveSyslog
			// 
			this.AcceptButton = this.cmdRetrieve;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.cmdClose;
			this.Controls.Add(this.cmdClose);
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.cmdRetrieve);
			this.Controls.Add(this.DGSyslogView);
			this.Controls.Add(this.txtMsgSendAfterConnect);
			this.Controls.Add(this.chkMsgSendAfterConnect);
			this.Controls.Add(this.txtMsgExpectedAfterConnect);
			this.Controls.Add(this.chkMsgExpectedAfterConnect);
			this.Controls.Add(this.txtMessageSep);
			this.Controls.Add(this.lblMsgSep);
			this.Controls.Add(this.txtSyslogPort);
			this.Controls.Add(this.lblSyslogPort);
			this.Controls.Add(this.cbSyslogServer);
			this.Controls.Add(this.lblSyslogServer);
			this.Controls.Add(this.lblTitleText);
			this.Controls.Add(this.pbIcon);
			this.Controls.Add(this.lblTitle);
			this.Name = "frmToolsPassiveSyslog";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmToolsPassiveSyslog_FormClosing);
			this.Load += new System.EventHandler(this.frmToolsPassiveSyslog_Load);
			((System.ComponentModel.ISupportInitialize)(this.pbIcon)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.DGSyslogView)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
    }
}
