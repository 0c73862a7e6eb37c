/*
 * Lets the user compose syslog messages and send them to a server over UDP, plain TCP or TLS over
 * TCP. The Load handler fills the controls from private settings fields. cmdSend_Click copies the
 * controls back into those fields through the setters, resolves the server, opens the transport
 * and sends every message once per repetition, pausing after each one. Messages come either from a
 * chosen file, sent exactly as read, or from the text box, where GetSyslogMessages prefixes each
 * entry with the header built by GetSyslogHeader. The Cancel button sets bCancel, and the send
 * loop only sees that click because it calls DoEvents while it runs.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Net;
using System.Net.Sockets;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Resources;

namespace telvizo.configuration.client
{
	public class frmToolsSendSyslog : System.Windows.Forms.Form
	{
		/// <summary>
		/// The index equals the syslog severity number, so index 3 is Error and index 7 is Debug.
		/// </summary>
		public static string[] SyslogPriorityText = new string[] { "Emergency", "Alert", "Critical", "Error", "Warning", "Notice", "Information", "Debug" };
		/// <summary>
		/// Display names parallel to SyslogFacilityNumbers: entry i names the facility whose code
		/// is SyslogFacilityNumbers[i].
		/// </summary>
		public static string[] SyslogFacilityText = new string[] {"Kernel" ,
										 "User" ,
										 "Mail System" ,
										 "Daemon" ,
										 "Security" ,
										 "Syslog" ,
										 "Printer" ,
										 "News" ,
										 "UUCP" ,
										 "Cron" ,
										 "Local0" ,
										 "Local1" ,
										 "Local2" ,
										 "Local3" ,
										 "Local4" ,
										 "Local5" ,
										 "Local6" ,
										 "Local7"};
		/// <summary>
		/// Facility codes in the same order as the facility combo box. Codes 10 to 15 are absent,
		/// so from Local0 on the index and the code differ (index 10 holds code 16).
		/// GetSyslogFacilityIndex and cmdSend_Click translate between the two.
		/// </summary>
		public static int[] SyslogFacilityNumbers = new int[] {0 ,
										 1 ,
										 2 ,
										 3 ,
										 4 ,
										 5 ,
										 6 ,
										 7 ,
										 8 ,
										 9 ,
										 16 ,
										 17 ,
										 18 ,
										 19 ,
										 20 ,
										 21 ,
										 22 ,
										 23};
		/// <summary>
		/// Fixed English month abbreviations for GetSyslogHeader, indexed by month minus one, so
		/// the header does not depend on the UI culture.
		/// </summary>
		public static string[] SyslogMonthNames = new string[] { "Jan", "Feb", "Mar", "Apr", "May", "Jun", "Jul", "Aug", "Sep", "Oct", "Nov", "Dec" };
		private string szSyslogServer = "127.0.0.1";
		/// <summary>
		/// Load treats 1 as UDP and any other value as TCP; cmdSend_Click stores the combo index
		/// plus one, so 2 means TCP.
		/// </summary>
		private int nProtocolType = 1;
		private int nSyslogPort = 514;
		private bool bUSeTls = false;
		/// <summary>
		/// Static, so every instance of this form shares one value through GetTlsMode and
		/// SetTlsMode.
		/// </summary>
		public static int nTlsMode = 0;
		private string szCommonCA = "";
		private string szCertificate = "";
		private string szKey = "";
		/// <summary>
		/// Syslog severity 0 to 7; the default 5 is Notice.
		/// </summary>
		private int nSyslogPriority = 5;
		/// <summary>
		/// Holds a facility code, not a combo index; the default 16 is Local0.
		/// </summary>
		private int nSyslogFacility = 16;
		/// <summary>
		/// Stored as the escaped text backslash-n so it can be edited in a one-line text box;
		/// cmdSend_Click turns the escapes into real control characters before sending.
		/// </summary>
		private string szMsgSep = "\\n";
		private string szSyslogTag;
		private string szMessage;
		private string szSourceName;
		private System.ComponentModel.ComponentResourceManager myResources = new System.ComponentModel.ComponentResourceManager(typeof(frmToolsSendSyslog));

		/// <summary>
		/// Set by cmdCancel_Click, read by the repeat loop in cmdSend_Click, and reset at the start
		/// and end of each send.
		/// </summary>
		private bool bCancel = false;
		private System.Windows.Forms.Label lblTitleText;
		public System.Windows.Forms.PictureBox pbIcon;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Button cmdSend;
		private System.Windows.Forms.Button cmdClose;
		private System.Windows.Forms.Label lblDebugOutput;
		private System.Windows.Forms.TextBox txtDebug;
		private System.Windows.Forms.Button cmdCancel;
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage tpConnection;
		private System.Windows.Forms.Label lblMilliSeconds;
		private System.Windows.Forms.ComboBox cbSleepTime;
		private System.Windows.Forms.Label lblSleeptime;
		private System.Windows.Forms.ComboBox cbRepeatTimes;
		private System.Windows.Forms.Label lblrepeatMessage;
		private System.Windows.Forms.CheckBox chkAppendSyslogNumber;
		private System.Windows.Forms.GroupBox gbTCPRelated;
		private System.Windows.Forms.TextBox txtMessageDelimiter;
		private System.Windows.Forms.Label lblMessageDelimiter;
		private System.Windows.Forms.ComboBox cbProtocolType;
		private System.Windows.Forms.ComboBox cbSyslogServer;
		private System.Windows.Forms.TextBox txtSyslogPort;
		private System.Windows.Forms.Label lblSyslogPort;
		private System.Windows.Forms.Label lblSyslogServer;
		private System.Windows.Forms.TabPage tpMessage;
		private System.Windows.Forms.CheckBox chkSendPerLineFeed;
		private System.Windows.Forms.Button cmdBrowse;
		private System.Windows.Forms.TextBox txtSyslogSourceName;
		private System.Windows.Forms.TextBox txtSyslogTagValue;
		private System.Windows.Forms.ComboBox cbSyslogPriority;
		private System.Windows.Forms.ComboBox cbSyslogFacility;
		private System.Windows.Forms.Label lblSourceName;
		private System.Windows.Forms.Label lblSyslogTagValue;
		private System.Windows.Forms.Label lblSyslogPriority;
		private System.Windows.Forms.Label lblSyslogFacility;
		private System.Windows.Forms.TextBox txtRawContent;
		private System.Windows.Forms.RadioButton rbUseFromTextBox;
		private System.Windows.Forms.RadioButton rbFromFile;
		private System.Windows.Forms.TextBox txtFileName;
		private System.Windows.Forms.Label lblFileName;
		private System.Windows.Forms.Label lbltimes;
		private System.Windows.Forms.Label lblNetworkProtocol;
		private System.Windows.Forms.Label lblOutputencoding;
		private System.Windows.Forms.ComboBox cbOutputEncoding;
		private System.Windows.Forms.GroupBox gbTLSRelated;
		private System.Windows.Forms.Label lblKey;
		private System.Windows.Forms.TextBox txtKey;
		private System.Windows.Forms.Label lblCertificate;
		private System.Windows.Forms.TextBox txtCertificate;
		private System.Windows.Forms.Label lblCommonCA;
		private System.Windows.Forms.TextBox txtCommonCA;
        private CheckBox chkEnableTls;
        private Button cmdBrowseKEY;
        private Button cmdBrowseCERT;
        private Button cmdBrowseCA;
        private System.ComponentModel.IContainer components = null;

		public frmToolsSendSyslog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Maps a facility code to its position in SyslogFacilityNumbers, which is also the combo
		/// index. An unknown code falls back to 0. Example: 18 is found at position 12, so Local2
		/// gets selected.
		/// </summary>
		public static int GetSyslogFacilityIndex(int iSyslogFacility)
		{
			int iCount = 0;
			foreach (int iThisNumber in SyslogFacilityNumbers)
			{
				if (iThisNumber == iSyslogFacility)
					return iCount;
				iCount++;
			}
			return 0;
		}

		/// <summary>
		/// The Get/Set pairs are public, so settings can be preset before Load and read back after
		/// a send.
		/// </summary>
		public int GetProtocolType() { return nProtocolType; }
		public void SetProtocolType(int nNew) { nProtocolType = nNew; }

		public string GetSyslogServer() { return szSyslogServer; }
		public void SetSyslogServer(string szNew) { szSyslogServer = szNew; }

		public int GetSyslogPort() { return nSyslogPort; }
		public void SetSyslogPort(int nNew) { nSyslogPort = nNew; }

		public bool GetUseTls() { return bUSeTls; }
		public void SetUseTls(bool nNew) { bUSeTls = nNew; }

		public int GetTlsMode() { return nTlsMode; }
		public void SetTlsMode(int nNew) { nTlsMode = nNew; }

		public string GetCommonCA() { return szCommonCA; }
		public void SetCommonCA(string szNew) { szCommonCA = szNew; }

		public string GetCertificate() { return szCertificate; }
		public void SetCertificate(string szNew) { szCertificate = szNew; }

		public string GetKey() { return szKey; }
		public void SetKey(string szNew) { szKey = szNew; }

		public int GetSyslogPriority() { return nSyslogPriority; }
		public void SetSyslogPriority(int nNew) { nSyslogPriority = nNew; }

		public int GetSyslogFacility() { return nSyslogFacility; }
		public void SetSyslogFacility(int nNew) { nSyslogFacility = nNew; }

		public string GetMsgSep() { return szMsgSep; }
		public void SetMsgSep(string szNew) { szMsgSep = szNew; }

		public string GetSyslogTag() { return szSyslogTag; }
		public void SetSyslogTag(string szNew) { szSyslogTag = szNew; }

		public string GetSourceName() { return szSourceName; }
		public void SetSourceName(string szNew) { szSourceName = szNew; }

		public string GetMessage() { return szMessage; }
		public void SetMessage(string szNew) { szMessage = szNew; }

		/// <summary>
		/// Tag, source name and message are overwritten here with the application name, this host's
		/// name and a localized test text. Values passed to SetSyslogTag, SetSourceName or
		/// SetMessage before Load therefore do not reach the controls.
		/// </summary>
		private void frmToolsSendSyslog_Load(object sender, System.EventArgs e)
		{
			try
			{
				szSyslogTag		= Globals.szAppName;
				szSourceName	= System.Net.Dns.GetHostName();
				szMessage		= CLanguage.GetStringFromRessource("szThisIsaTest", "szThisIsaTest", myResources);

				if (nProtocolType == 1)
					cbProtocolType.SelectedIndex = 0;
				else
					cbProtocolType.SelectedIndex = 1;

				chkEnableTls.Checked = GetUseTls();

				// Setting SelectedIndex or Checked raises the event only when the value changes,
				// so the handlers are called directly to make both group boxes match the initial
				// values.
				cbProtocolType_SelectedIndexChanged(null, null);
                chkEnableTls_CheckedChanged(null, null);

				int iCount = 0;
				IPHostEntry HosEntryadr = System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName());
				foreach(IPAddress LocalaAddress in HosEntryadr.AddressList)
				{
					cbSyslogServer.Items.Add(LocalaAddress.ToString());

					if (iCount == 0 && LocalaAddress.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
						iCount = cbSyslogServer.Items.Count - 1;
					else if (LocalaAddress.ToString() == szSyslogServer)
						iCount = cbSyslogServer.Items.Count - 1;
				}

				cbRepeatTimes.Items.Clear();
				// Repeat counts run from 1 to 1000 and sleep times from 0 to 1000 ms, stored as
				// text that cmdSend_Click parses back.
				for (int i=1; i<=1000; i++) cbRepeatTimes.Items.Add(i.ToString());

				cbSleepTime.Items.Clear();
				for (int i=0; i<=1000; i ++) cbSleepTime.Items.Add(i.ToString());

				cmdCancel.Enabled = false;

				txtCommonCA.Text = GetCommonCA();
				txtCertificate.Text = GetCertificate();
				txtKey.Text = GetKey();

				// Guarded because a host with no resolved addresses leaves the list empty, and
				// selecting an index in an empty combo throws.
				if (cbSyslogServer.Items.Count > 0) cbSyslogServer.SelectedIndex = iCount;
				cbRepeatTimes.SelectedIndex = 0;
				// The sleep list starts at 0, so index 5 is 5 ms.
				cbSleepTime.SelectedIndex = 5;
				txtSyslogPort.Text = GetSyslogPort().ToString();
				txtMessageDelimiter.Text = GetMsgSep();
				txtSyslogTagValue.Text = GetSyslogTag();
				txtSyslogSourceName.Text = GetSourceName();

				// The priority index equals the severity, while the facility needs the
				// code-to-index lookup.
				cbSyslogFacility.SelectedIndex	= GetSyslogFacilityIndex(GetSyslogFacility());
				cbSyslogPriority.SelectedIndex	= GetSyslogPriority();

				txtRawContent.Text				= GetMessage();

				chkSendPerLineFeed.Checked		= true;
				// The send code compares this text with "UTF8" and encodes every other value as
				// ASCII.
				cbOutputEncoding.Text			= "ASCII";

				rbUseFromTextBox.Checked		= true;
			} 
			catch (Exception er)
			{
				CMisc.HandleException("frmToolsSendSyslog_Load frmToolsSendSyslog", er);
			}
		}

		/// <summary>
		/// Starts the dialog at the current file name; the text box changes only on OK.
		/// </summary>
		private void cmdBrowse_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog dlgSelFile = new OpenFileDialog();
			dlgSelFile.FileName = txtFileName.Text;
			if (dlgSelFile.ShowDialog(this) == DialogResult.OK)
				txtFileName.Text = dlgSelFile.FileName;
		}

		/// <summary>
		/// int.Parse on the port, sleep or repeat text throws on non-numeric input. That exception
		/// lands in the catch below and is shown in txtDebug.
		/// </summary>
		private void cmdSend_Click(object sender, System.EventArgs e)
		{
			try
			{
				SetSyslogServer(cbSyslogServer.Text);
				SetProtocolType(cbProtocolType.SelectedIndex + 1);
				SetSyslogPort(int.Parse(txtSyslogPort.Text));
				SetUseTls(chkEnableTls.Checked);
				SetCommonCA(txtCommonCA.Text);
				SetCertificate(txtCertificate.Text);
				SetKey(txtKey.Text);
				SetMsgSep(txtMessageDelimiter.Text);
				SetSyslogTag(txtSyslogTagValue.Text);
				SetSourceName(txtSyslogSourceName.Text);
				SetSyslogPriority(cbSyslogPriority.SelectedIndex);
				// Converts the combo index to a facility code, so index 10 stores 16.
				SetSyslogFacility(SyslogFacilityNumbers[cbSyslogFacility.SelectedIndex]);

				// Only the first send made while the window is shorter than 600 enlarges it. After
				// that, MinimumSize keeps the height at 600 or more, so this block is skipped.
				if (this.Height < 600)
				{
					// increase debug textarea
					this.Height = 600;
					this.MinimumSize = new Size(this.MinimumSize.Width, 600);
					txtDebug.Height = txtDebug.Height * 6;
				}

				// The busy state is set before any network work. The finally block restores it on
				// every path, including the early return when the server is not found.
				txtDebug.Clear();
				cmdCancel.Enabled = true;
				bCancel = false;
				cmdSend.Enabled = false;
				this.Cursor = Cursors.WaitCursor;

				int iSleepTime = int.Parse(cbSleepTime.Text);
				int iRepeat = int.Parse(cbRepeatTimes.Text);
				string szMsgSep_ = GetMsgSep();
				// Turns the typed escapes into real CR and LF, so the default backslash-n becomes
				// one LF byte. Any other text is sent as typed, encoded as ASCII.
				szMsgSep_ = szMsgSep.Replace("\\r", "\r").Replace("\\n", "\n");
				byte[] szMsgSepChar = System.Text.Encoding.ASCII.GetBytes(szMsgSep_);

				IPHostEntry HosEntryadr = System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName());
				IPEndPoint localEndPoint = new IPEndPoint(HosEntryadr.AddressList[0], 0);

				// An exact textual match among the resolved addresses wins over the first entry,
				// so a typed literal IP keeps that address.
				IPAddress[] IPAddrList = System.Net.Dns.GetHostAddresses(szSyslogServer);
				IPAddress IPA = null;
				if (IPAddrList.Length > 0)
				{
					IPA = IPAddrList[0];
					// check if there is an exact match and prefer that over the first IP
					foreach (IPAddress this_IPA in IPAddrList)
						if (this_IPA.ToString() == szSyslogServer)
						{
							IPA = this_IPA;
							break;
						}
				}
				else
				{
					// No addresses were found: the method reports this and returns, and finally
					// still re-enables the buttons.
					txtDebug.AppendText("\r\n\r\n" + CLanguage.GetStringFromRessource("szConfigServerNotFound",  "szConfigServerNotFound", myResources) + "\r\n");
					return;
				}

				Socket soUDP = null;
                TcpClient tcpClient = null;
				System.IO.Stream stream = null;
                SslStream sslStream = null;
                // The port is parsed again from the text box; it is the same text that set
                // nSyslogPort above.
                IPEndPoint remoteEndPoint = new IPEndPoint(IPA, int.Parse(txtSyslogPort.Text));
				
				if (nProtocolType == 1)
				{
					// UDP uses an unconnected datagram socket of the resolved address family and
					// sends each message with SendTo.
					soUDP = new Socket(IPA.AddressFamily, SocketType.Dgram, ProtocolType.Udp);
				}
				else
				{
					// TCP connects by host name, which TcpClient resolves itself, so IPA is not
					// used here. The 5 second timeouts bound each blocking read or write.
					tcpClient = new TcpClient(szSyslogServer, int.Parse(txtSyslogPort.Text));
					tcpClient.ReceiveTimeout = 5000;
					tcpClient.SendTimeout = 5000;
				}
                

								
				if (nProtocolType == 2)
				{
					// This network stream carries both the plain writes and the TLS wrapper.
					stream = tcpClient.GetStream();
				}

				string[] szSendData = null;
				// With per-line sending, each CR becomes a space and the text is split on LF. So
				// "a CRLF b CRLF" yields "a ", "b " and a final empty message. File content gets
				// no syslog header.
				if (rbFromFile.Checked)
				{
					// check if syslog data containing file exists
					if (!System.IO.File.Exists(txtFileName.Text))
						throw new System.IO.FileNotFoundException(CLanguage.GetStringFromRessource("szExcSyslogMsgFileNotFound", "szExcSyslogMsgFileNotFound", myResources), txtFileName.Text);

					System.IO.FileStream fs = new System.IO.FileStream(txtFileName.Text, System.IO.FileMode.Open, System.IO.FileAccess.Read);
					System.IO.StreamReader sr = new System.IO.StreamReader(fs);
					
					if (chkSendPerLineFeed.Checked)
					{
						szSendData = sr.ReadToEnd().Replace('\r',' ').Split('\n');
					}
					else
					{
						szSendData = new string[] { sr.ReadToEnd() };
					}

					sr.Close();
					fs.Close();
				}
				else
				{
					// Text box messages get the header prepended by GetSyslogMessages.
					szSendData = GetSyslogMessages();
				}

				
                ///////////////////////
                ///   TLS                    
                ///
                if (GetUseTls())
                {
                    // The CA file is loaded only when a path is given; otherwise caCert stays null
                    // and IsIssuedByCommonCA returns false.
                    X509Certificate2 caCert = szCommonCA.Length > 0 ? new X509Certificate2(szCommonCA) : null;
                    // The server is accepted when platform validation reports no errors. It is
                    // also accepted when the only error is a chain error and the chain ends at the
                    // configured CA. Because errors must equal RemoteCertificateChainErrors
                    // exactly, a name mismatch still rejects the server.
                    sslStream = new SslStream(stream, false, new RemoteCertificateValidationCallback(
                        (s, c, ch, errors) => ValidateServerCertificate(s, c, ch, errors)
                            || (errors == SslPolicyErrors.RemoteCertificateChainErrors && IsIssuedByCommonCA(c, caCert))), null);

                    string szThisCert = szCommonCA.Length>0 ? CMisc.GetFromFileAsString(szCommonCA) : "";
                    // The certificate and key files are read as text; an empty path gives an empty
                    // string.
                    string szThisCrt = szCertificate.Length>0 ? CMisc.GetFromFileAsString(szCertificate) : "";
                    string szThisKey = szKey.Length>0 ? CMisc.GetFromFileAsString(szKey) : "";

                    // A client certificate is required: without certificate text the send aborts
                    // with a localized error.
                    if (szThisCrt.Length>0 && szThisCrt.Length>0)
					{
						Certificate t_Cert = new Certificate(szThisCrt, szThisKey, "");
                        X509Certificate2 cert = t_Cert.GetCertificateFromPEMstring(szThisKey.Length == 0);

                        X509Certificate2Collection certificatesColl = new X509Certificate2Collection();
                        certificatesColl.Add(cert);

                        // The handshake expects szSyslogServer as the server name, offers the
                        // single client certificate and checks revocation because the last
                        // argument is true.
                        sslStream.AuthenticateAsClient(szSyslogServer, certificatesColl, true);
                    }
                    else
                    {
                        // set error
                        throw new Exception(CLanguage.GetStringFromRessource("szErrorInvalidCertificate", "szErrorInvalidCertificate", myResources));
                    }
                }

                // Counts repetitions from 1 to iRepeat. Cancel is checked only here, so it takes
                // effect after the current pass through all messages. Example: 3 messages repeated
                // twice send 6.
                int loopCount = 1;
				while (loopCount <= iRepeat && !bCancel)
				{
					for (int n=0; n<szSendData.Length; n++)
					{
						byte[] szSyslogMsg = null;
						// With numbering on, the pass number is appended after a space, so "test"
						// in pass 2 becomes "test 2".
						if (chkAppendSyslogNumber.Checked)
						{
							// Encoding.ASCII replaces characters it cannot encode with a question
							// mark.
							if (cbOutputEncoding.Text == "UTF8") szSyslogMsg = System.Text.Encoding.UTF8.GetBytes(szSendData[n] + " " + loopCount.ToString());
							else szSyslogMsg = System.Text.Encoding.ASCII.GetBytes(szSendData[n] + " " + loopCount.ToString());
						}
						else
						{
							if (cbOutputEncoding.Text == "UTF8") szSyslogMsg = System.Text.Encoding.UTF8.GetBytes(szSendData[n]);
							else szSyslogMsg = System.Text.Encoding.ASCII.GetBytes(szSendData[n]);
						}

						if (nProtocolType == 1)
						{
							// Each UDP datagram carries one message and no delimiter.
							soUDP.SendTo(szSyslogMsg, 0, szSyslogMsg.Length, SocketFlags.None, remoteEndPoint);
						}
						else
						{
                            if (GetUseTls())
                            {
                                // In UTF8 mode the three-byte UTF-8 byte order mark is written
                                // before every message, followed by the message and the delimiter.
                                // The flush pushes each message out at once.
                                if (cbOutputEncoding.Text == "UTF8") sslStream.Write(System.Text.Encoding.UTF8.GetPreamble());

                                sslStream.Write(szSyslogMsg);
                                sslStream.Write(szMsgSepChar);
                                sslStream.Flush();
                            }
                            else
                            {
                                if (cbOutputEncoding.Text == "UTF8") stream.Write (System.Text.Encoding.UTF8.GetPreamble(), 0, System.Text.Encoding.UTF8.GetPreamble().Length);

                                stream.Write (szSyslogMsg, 0, szSyslogMsg.Length);
                                stream.Write (szMsgSepChar, 0, szMsgSepChar.Length);
                                stream.Flush ();
                            }
						}
						// DoEvents lets the Cancel click and repaints run while this handler holds
						// the UI thread; cmdSend stays disabled meanwhile.
						System.Windows.Forms.Application.DoEvents();
						// The pause follows every message, not only each pass.
						if (iSleepTime > 0) System.Threading.Thread.Sleep(iSleepTime);
					}
					loopCount++;
				}

				// Closing the SslStream also closes the inner TCP stream, because it was created
				// with leaveInnerStreamOpen set to false.
				if (nProtocolType == 2)
				{
                    if (GetUseTls())
                    {
                        sslStream.Close();
                    }
                    else
                    {
                        tcpClient.Close();
                    }
				}

				// The total comes from iRepeat times the message count, not from a count kept
				// during the loop.
				txtDebug.AppendText((iRepeat*szSendData.Length).ToString() + CLanguage.GetStringFromRessource("szSendSuccess", "szSendSuccess", myResources) + szSyslogServer + "\r\n");
			}
			catch (Exception er)
			{
				// Failures from parsing, resolving, connecting, TLS or writing all end up here and
				// are shown with a hint about the service.
				txtDebug.AppendText("\r\n" + CLanguage.GetStringFromRessource("szExcWhileSendingSyslog", "szExcWhileSendingSyslog", myResources) + er.Message + "\r\n\r\n" + CLanguage.GetStringFromRessource("szMakeSureServiceStarted", "szMakeSureServiceStarted", myResources));
			}
			finally
			{
				cmdSend.Enabled = true;
				cmdCancel.Enabled = false;
				bCancel = false;
				this.Cursor = Cursors.Default;
			}
		}

		private void cmdClose_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Only sets the flag; the send loop sees it at the start of its next pass.
		/// </summary>
		private void cmdCancel_Click(object sender, System.EventArgs e)
		{
			bCancel = true;
		}

        /// <summary>
        /// Accepts only when the platform found no problem; otherwise it writes the errors to the
        /// console and rejects.
        /// </summary>
        private static bool ValidateServerCertificate(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {

            if (sslPolicyErrors == SslPolicyErrors.None)
                return true;
            Console.WriteLine("Certificate error: {0}", sslPolicyErrors);
            // Do not allow this client to communicate with unauthenticated servers.
            return false;
        }

        /// <summary>
        /// Builds a chain for the server certificate with the CA in the extra store, revocation
        /// checks off and unknown authorities allowed, so a CA that is not installed can still end
        /// the chain. Returns true only if the chain's last element has the same thumbprint as the
        /// CA file, and false for a null certificate or CA.
        /// </summary>
        private static bool IsIssuedByCommonCA(X509Certificate certificate, X509Certificate2 caCert)
        {
            if (certificate == null || caCert == null)
                return false;
            using (X509Chain caChain = new X509Chain())
            {
                caChain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
                caChain.ChainPolicy.VerificationFlags = X509VerificationFlags.AllowUnknownCertificateAuthority;
                caChain.ChainPolicy.ExtraStore.Add(caCert);
                if (!caChain.Build(new X509Certificate2(certificate)))
                    return false;
                X509ChainElement root = caChain.ChainElements[caChain.ChainElements.Count - 1];
                return root.Certificate.Thumbprint == caCert.Thumbprint;
            }
        }

		/// <summary>
		/// With per-line sending, Lines makes each text box line one message; otherwise the whole
		/// text, line breaks included, is one message. The header is built once, so all messages
		/// and all repetitions of one send share a timestamp.
		/// </summary>
		public string[] GetSyslogMessages()
		{
			string[] szUsedMessages = null;
			if (chkSendPerLineFeed.Checked)
			{
				szUsedMessages = new string[txtRawContent.Lines.Length];
				for (int i = 0; i < txtRawContent.Lines.Length; i++)
				{
					szUsedMessages[i] = txtRawContent.Lines[i];
				}
			}
			else
			{
				szUsedMessages = new string[1];
				szUsedMessages[0] = txtRawContent.Text;
			}

			string szSyslogheader = GetSyslogHeader();
			for (int i=0; i < szUsedMessages.Length; i++)
				szUsedMessages[i] = szSyslogheader + szUsedMessages[i];

			return szUsedMessages;
		}

		/// <summary>
		/// Builds "&lt;PRI&gt;Mmm dd HH:mm:ss host tag: ". PRI is severity plus facility times 8,
		/// so Notice (5) with Local0 (16) gives 133. Days below 10 are padded with a space, as in
		/// "Mar  7", which keeps the date a fixed width.
		/// </summary>
		public string GetSyslogHeader()
		{
			string szHeader = "<";
			szHeader += (nSyslogPriority + (nSyslogFacility * 8)).ToString();
			szHeader += ">";

			DateTime now = System.DateTime.Now;

			if (now.Day < 10)
				szHeader += SyslogMonthNames[now.Month-1] + "  ";
			else
				szHeader += SyslogMonthNames[now.Month-1] + " ";

			szHeader += now.Day.ToString() + " ";
			szHeader += now.ToString("HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture) + " ";
			// The source name is read straight from the text box, while the tag comes from the
			// field that cmdSend_Click just set.
			szHeader += txtSyslogSourceName.Text + " ";
			szHeader += GetSyslogTag() + ": ";

			return szHeader;
		}

		/// <summary>
		/// Index 0 is UDP, so the delimiter field and the TLS checkbox are usable only with TCP.
		/// </summary>
		private void cbProtocolType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (cbProtocolType.SelectedIndex == 0)
				gbTCPRelated.Enabled = false;
			else
				gbTCPRelated.Enabled = true;
		}


        /// <summary>
        /// Enables the CA, certificate and key fields only while TLS is checked.
        /// </summary>
        private void chkEnableTls_CheckedChanged(object sender, EventArgs e)
        {
            gbTLSRelated.Enabled = chkEnableTls.Checked;
        }

        /// <summary>
        /// Existence checks are off, so any path can be chosen; the file is read only when sending
        /// with TLS.
        /// </summary>
        private void cmdBrowseCA_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlgSelFile = new OpenFileDialog();
            dlgSelFile.CheckFileExists = false;
            dlgSelFile.CheckPathExists = false;
            dlgSelFile.FileName = txtCommonCA.Text;
            if (dlgSelFile.ShowDialog(this) == DialogResult.OK)
                txtCommonCA.Text = dlgSelFile.FileName;
        }

        /// <summary>
        /// Same as cmdBrowseCA_Click, for the client certificate path.
        /// </summary>
        private void cmdBrowseCERT_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlgSelFile = new OpenFileDialog();
            dlgSelFile.CheckFileExists = false;
            dlgSelFile.CheckPathExists = false;
            dlgSelFile.FileName = txtCertificate.Text;
            if (dlgSelFile.ShowDialog(this) == DialogResult.OK)
                txtCertificate.Text = dlgSelFile.FileName;
        }

        /// <summary>
        /// Same as cmdBrowseCA_Click, for the key file path.
        /// </summary>
        private void cmdBrowseKEY_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlgSelFile = new OpenFileDialog();
            dlgSelFile.CheckFileExists = false;
            dlgSelFile.CheckPathExists = false;
            dlgSelFile.FileName = txtKey.Text;
            if (dlgSelFile.ShowDialog(this) == DialogResult.OK)
                txtKey.Text = dlgSelFile.FileName;
        }


        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Components are disposed only on an explicit Dispose, not during finalization.
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        #endregion

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmToolsSendSyslog));
            this.lblTitleText = new System.Windows.Forms.Label();
            this.pbIcon = new System.Windows.Forms.PictureBox();
            this.lblTitle = new System.Windows.Forms.Label();
            this.cmdSend = new System.Windows.Forms.Button();
            this.cmdClose = new System.Windows.Forms.Button();
            this.lblDebugOutput = new System.Windows.Forms.Label();
            this.txtDebug = new System.Windows.Forms.TextBox();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tpConnection = new System.Windows.Forms.TabPage();
            this.gbTLSRelated = new System.Windows.Forms.GroupBox();
            this.cmdBrowseKEY = new System.Windows.Forms.Button();
            this.cmdBrowseCERT = new System.Windows.Forms.Button();
            this.cmdBrowseCA = new System.Windows.Forms.Button();
            this.lblKey = new System.Windows.Forms.Label();
            this.txtKey = new System.Windows.Forms.TextBox();
            this.lblCertificate = new System.Windows.Forms.Label();
            this.txtCertificate = new System.Windows.Forms.TextBox();
            this.lblCommonCA = new System.Windows.Forms.Label();
            this.txtCommonCA = new System.Windows.Forms.TextBox();
            this.lbltimes = new System.Windows.Forms.Label();
            this.lblMilliSeconds = new System.Windows.Forms.Label();
            this.cbSleepTime = new System.Windows.Forms.ComboBox();
            this.lblSleeptime = new System.Windows.Forms.Label();
            this.cbRepeatTimes = new System.Windows.Forms.ComboBox();
            this.lblrepeatMessage = new System.Windows.Forms.Label();
            this.chkAppendSyslogNumber = new System.Windows.Forms.CheckBox();
            this.gbTCPRelated = new System.Windows.Forms.GroupBox();
            this.chkEnableTls = new System.Windows.Forms.CheckBox();
            this.txtMessageDelimiter = new System.Windows.Forms.TextBox();
            this.lblMessageDelimiter = new System.Windows.Forms.Label();
            this.cbProtocolType = new System.Windows.Forms.ComboBox();
            this.lblNetworkProtocol = new System.Windows.Forms.Label();
            this.cbSyslogServer = new System.Windows.Forms.ComboBox();
            this.txtSyslogPort = new System.Windows.Forms.TextBox();
            this.lblSyslogPort = new System.Windows.Forms.Label();
            this.lblSyslogServer = new System.Windows.Forms.Label();
            this.tpMessage = new System.Windows.Forms.TabPage();
            this.cbOutputEncoding = new System.Windows.Forms.ComboBox();
            this.lblOutputencoding = new System.Windows.Forms.Label();
            this.chkSendPerLineFeed = new System.Windows.Forms.CheckBox();
            this.cmdBrowse = new System.Windows.Forms.Button();
            this.txtSyslogSourceName = new System.Windows.Forms.TextBox();
            this.txtSyslogTagValue = new System.Windows.Forms.TextBox();
            this.cbSyslogPriority = new System.Windows.Forms.ComboBox();
            this.cbSyslogFacility = new System.Windows.Forms.ComboBox();
            this.lblSourceName = new System.Windows.Forms.Label();
            this.lblSyslogTagValue = new System.Windows.Forms.Label();
            this.lblSyslogPriority = new System.Windows.Forms.Label();
            this.lblSyslogFacility = new System.Windows.Forms.Label();
            this.txtRawContent = new System.Windows.Forms.TextBox();
            this.rbUseFromTextBox = new System.Windows.Forms.RadioButton();
            this.rbFromFile = new System.Windows.Forms.RadioButton();
            this.txtFileName = new System.Windows.Forms.TextBox();
            this.lblFileName = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pbIcon)).BeginInit();
            this.tabControl.SuspendLayout();
            this.tpConnection.SuspendLayout();
            this.gbTLSRelated.SuspendLayout();
            this.gbTCPRelated.SuspendLayout();
            this.tpMessage.SuspendLayout();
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
            // cmdSend
            // 
            resources.ApplyResources(this.cmdSend, "cmdSend");
            this.cmdSend.Name = "cmdSend";
            this.cmdSend.UseVisualStyleBackColor = true;
            this.cmdSend.Click += new System.EventHandler(this.cmdSend_Click);
            // 
            // cmdClose
            // 
            resources.ApplyResources(this.cmdClose, "cmdClose");
            this.cmdClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdClose.Name = "cmdClose";
            this.cmdClose.UseVisualStyleBackColor = true;
            this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
            // 
            // lblDebugOutput
            // 
            resources.ApplyResources(this.lblDebugOutput, "lblDebugOutput");
            this.lblDebugOutput.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.lblDebugOutput.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblDebugOutput.Name = "lblDebugOutput";
            // 
            // txtDebug
            // 
            resources.ApplyResources(this.txtDebug, "txtDebug");
            this.txtDebug.Name = "txtDebug";
            // 
            // cmdCancel
            // 
            resources.ApplyResources(this.cmdCancel, "cmdCancel");
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tpConnection);
            this.tabControl.Controls.Add(this.tpMessage);
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            // 
            // tpConnection
            // 
            this.tpConnection.Controls.Add(this.gbTLSRelated);
            this.tpConnection.Controls.Add(this.lbltimes);
            this.tpConnection.Controls.Add(this.lblMilliSeconds);
            this.tpConnection.Controls.Add(this.cbSleepTime);
            this.tpConnection.Controls.Add(this.lblSleeptime);
            this.tpConnection.Controls.Add(this.cbRepeatTimes);
            this.tpConnection.Controls.Add(this.lblrepeatMessage);
            this.tpConnection.Controls.Add(this.chkAppendSyslogNumber);
            this.tpConnection.Controls.Add(this.gbTCPRelated);
            this.tpConnection.Controls.Add(this.cbProtocolType);
            this.tpConnection.Controls.Add(this.lblNetworkProtocol);
            this.tpConnection.Controls.Add(this.cbSyslogServer);
            this.tpConnection.Controls.Add(this.txtSyslogPort);
            this.tpConnection.Controls.Add(this.lblSyslogPort);
            this.tpConnection.Controls.Add(this.lblSyslogServer);
            resources.ApplyResources(this.tpConnection, "tpConnection");
            this.tpConnection.Name = "tpConnection";
            this.tpConnection.UseVisualStyleBackColor = true;
            // 
            // gbTLSRelated
            // 
            this.gbTLSRelated.Controls.Add(this.cmdBrowseKEY);
            this.gbTLSRelated.Controls.Add(this.cmdBrowseCERT);
            this.gbTLSRelated.Controls.Add(this.cmdBrowseCA);
            this.gbTLSRelated.Controls.Add(this.lblKey);
            this.gbTLSRelated.Controls.Add(this.txtKey);
            this.gbTLSRelated.Controls.Add(this.lblCertificate);
            this.gbTLSRelated.Controls.Add(this.txtCertificate);
            this.gbTLSRelated.Controls.Add(this.lblCommonCA);
            this.gbTLSRelated.Controls.Add(this.txtCommonCA);
            resources.ApplyResources(this.gbTLSRelated, "gbTLSRelated");
            this.gbTLSRelated.Name = "gbTLSRelated";
            this.gbTLSRelated.TabStop = false;
            // 
            // cmdBrowseKEY
            // 
            resources.ApplyResources(this.cmdBrowseKEY, "cmdBrowseKEY");
            this.cmdBrowseKEY.Name = "cmdBrowseKEY";
            this.cmdBrowseKEY.UseVisualStyleBackColor = true;
            this.cmdBrowseKEY.Click += new System.EventHandler(this.cmdBrowseKEY_Click);
            // 
            // cmdBrowseCERT
            // 
            resources.ApplyResources(this.cmdBrowseCERT, "cmdBrowseCERT");
            this.cmdBrowseCERT.Name = "cmdBrowseCERT";
            this.cmdBrowseCERT.UseVisualStyleBackColor = true;
            this.cmdBrowseCERT.Click += new System.EventHandler(this.cmdBrowseCERT_Click);
            // 
            // cmdBrowseCA
            // 
            resources.ApplyResources(this.cmdBrowseCA, "cmdBrowseCA");
            this.cmdBrowseCA.Name = "cmdBrowseCA";
            this.cmdBrowseCA.UseVisualStyleBackColor = true;
            this.cmdBrowseCA.Click += new System.EventHandler(this.cmdBrowseCA_Click);
            // 
            // lblKey
            // 
            resources.ApplyResources(this.lblKey, "lblKey");
            this.lblKey.Name = "lblKey";
            // 
            // txtKey
            // 
            resources.ApplyResources(this.txtKey, "txtKey");
            this.txtKey.Name = "txtKey";
            // 
            // lblCertificate
            // 
            resources.ApplyResources(this.lblCertificate, "lblCertificate");
            this.lblCertificate.Name = "lblCertificate";
            // 
            // txtCertificate
            // 
            resources.ApplyResources(this.txtCertificate, "txtCertificate");
            this.txtCertificate.Name = "txtCertificate";
            // 
            // lblCommonCA
            // 
            resources.ApplyResources(this.lblCommonCA, "lblCommonCA");
            this.lblCommonCA.Name = "lblCommonCA";
            // 
            // txtCommonCA
            // 
            resources.ApplyResources(this.txtCommonCA, "txtCommonCA");
            this.txtCommonCA.Name = "txtCommonCA";
            // 
            // lbltimes
            // 
            resources.ApplyResources(this.lbltimes, "lbltimes");
            this.lbltimes.Name = "lbltimes";
            // 
            // lblMilliSeconds
            // 
            resources.ApplyResources(this.lblMilliSeconds, "lblMilliSeconds");
            this.lblMilliSeconds.Name = "lblMilliSeconds";
            // 
            // cbSleepTime
            // 
            this.cbSleepTime.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbSleepTime, "cbSleepTime");
            this.cbSleepTime.Name = "cbSleepTime";
            // 
            // lblSleeptime
            // 
            resources.ApplyResources(this.lblSleeptime, "lblSleeptime");
            this.lblSleeptime.Name = "lblSleeptime";
            // 
            // cbRepeatTimes
            // 
            this.cbRepeatTimes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbRepeatTimes, "cbRepeatTimes");
            this.cbRepeatTimes.Name = "cbRepeatTimes";
            // 
            // lblrepeatMessage
            // 
            resources.ApplyResources(this.lblrepeatMessage, "lblrepeatMessage");
            this.lblrepeatMessage.Name = "lblrepeatMessage";
            // 
            // chkAppendSyslogNumber
            // 
            resources.ApplyResources(this.chkAppendSyslogNumber, "chkAppendSyslogNumber");
            this.chkAppendSyslogNumber.Name = "chkAppendSyslogNumber";
            // 
            // gbTCPRelated
            // 
            this.gbTCPRelated.Controls.Add(this.chkEnableTls);
            this.gbTCPRelated.Controls.Add(this.txtMessageDelimiter);
            this.gbTCPRelated.Controls.Add(this.lblMessageDelimiter);
            resources.ApplyResources(this.gbTCPRelated, "gbTCPRelated");
            this.gbTCPRelated.Name = "gbTCPRelated";
            this.gbTCPRelated.TabStop = false;
            // 
            // chkEnableTls
            // 
            resources.ApplyResources(this.chkEnableTls, "chkEnableTls");
            this.chkEnableTls.Name = "chkEnableTls";
            this.chkEnableTls.CheckedChanged += new System.EventHandler(this.chkEnableTls_CheckedChanged);
            // 
            // txtMessageDelimiter
            // 
            resources.ApplyResources(this.txtMessageDelimiter, "txtMessageDelimiter");
            this.txtMessageDelimiter.Name = "txtMessageDelimiter";
            // 
            // lblMessageDelimiter
            // 
            resources.ApplyResources(this.lblMessageDelimiter, "lblMessageDelimiter");
            this.lblMessageDelimiter.Name = "lblMessageDelimiter";
            // 
            // cbProtocolType
            // 
            resources.ApplyResources(this.cbProtocolType, "cbProtocolType");
            this.cbProtocolType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbProtocolType.FormattingEnabled = true;
            this.cbProtocolType.Items.AddRange(new object[] {
            resources.GetString("cbProtocolType.Items"),
            resources.GetString("cbProtocolType.Items1")});
            this.cbProtocolType.Name = "cbProtocolType";
            this.cbProtocolType.SelectedIndexChanged += new System.EventHandler(this.cbProtocolType_SelectedIndexChanged);
            // 
            // lblNetworkProtocol
            // 
            resources.ApplyResources(this.lblNetworkProtocol, "lblNetworkProtocol");
            this.lblNetworkProtocol.Name = "lblNetworkProtocol";
            // 
            // cbSyslogServer
            // 
            this.cbSyslogServer.FormattingEnabled = true;
            resources.ApplyResources(this.cbSyslogServer, "cbSyslogServer");
            this.cbSyslogServer.Name = "cbSyslogServer";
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
            // lblSyslogServer
            // 
            resources.ApplyResources(this.lblSyslogServer, "lblSyslogServer");
            this.lblSyslogServer.Name = "lblSyslogServer";
            // 
            // tpMessage
            // 
            this.tpMessage.Controls.Add(this.cbOutputEncoding);
            this.tpMessage.Controls.Add(this.lblOutputencoding);
            this.tpMessage.Controls.Add(this.chkSendPerLineFeed);
            this.tpMessage.Controls.Add(this.cmdBrowse);
            this.tpMessage.Controls.Add(this.txtSyslogSourceName);
            this.tpMessage.Controls.Add(this.txtSyslogTagValue);
            this.tpMessage.Controls.Add(this.cbSyslogPriority);
            this.tpMessage.Controls.Add(this.cbSyslogFacility);
            this.tpMessage.Controls.Add(this.lblSourceName);
            this.tpMessage.Controls.Add(this.lblSyslogTagValue);
            this.tpMessage.Controls.Add(this.lblSyslogPriority);
            this.tpMessage.Controls.Add(this.lblSyslogFacility);
            this.tpMessage.Controls.Add(this.txtRawContent);
            this.tpMessage.Controls.Add(this.rbUseFromTextBox);
            this.tpMessage.Controls.Add(this.rbFromFile);
            this.tpMessage.Controls.Add(this.txtFileName);
            this.tpMessage.Controls.Add(this.lblFileName);
            resources.ApplyResources(this.tpMessage, "tpMessage");
            this.tpMessage.Name = "tpMessage";
            this.tpMessage.UseVisualStyleBackColor = true;
            // 
            // cbOutputEncoding
            // 
            this.cbOutputEncoding.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbOutputEncoding.FormattingEnabled = true;
            this.cbOutputEncoding.Items.AddRange(new object[] {
            resources.GetString("cbOutputEncoding.Items"),
            resources.GetString("cbOutputEncoding.Items1")});
            resources.ApplyResources(this.cbOutputEncoding, "cbOutputEncoding");
            this.cbOutputEncoding.Name = "cbOutputEncoding";
            // 
            // lblOutputencoding
            // 
            resources.ApplyResources(this.lblOutputencoding, "lblOutputencoding");
            this.lblOutputencoding.Name = "lblOutputencoding";
            // 
            // chkSendPerLineFeed
            // 
            resources.ApplyResources(this.chkSendPerLineFeed, "chkSendPerLineFeed");
            this.chkSendPerLineFeed.Name = "chkSendPerLineFeed";
            // 
            // cmdBrowse
            // 
            resources.ApplyResources(this.cmdBrowse, "cmdBrowse");
            this.cmdBrowse.Name = "cmdBrowse";
            this.cmdBrowse.Click += new System.EventHandler(this.cmdBrowse_Click);
            // 
            // txtSyslogSourceName
            // 
            resources.ApplyResources(this.txtSyslogSourceName, "txtSyslogSourceName");
            this.txtSyslogSourceName.Name = "txtSyslogSourceName";
            // 
            // txtSyslogTagValue
            // 
            resources.ApplyResources(this.txtSyslogTagValue, "txtSyslogTagValue");
            this.txtSyslogTagValue.Name = "txtSyslogTagValue";
            // 
            // cbSyslogPriority
            // 
            this.cbSyslogPriority.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSyslogPriority.Items.AddRange(new object[] {
            resources.GetString("cbSyslogPriority.Items"),
            resources.GetString("cbSyslogPriority.Items1"),
            resources.GetString("cbSyslogPriority.Items2"),
            resources.GetString("cbSyslogPriority.Items3"),
            resources.GetString("cbSyslogPriority.Items4"),
            resources.GetString("cbSyslogPriority.Items5"),
            resources.GetString("cbSyslogPriority.Items6"),
            resources.GetString("cbSyslogPriority.Items7")});
            resources.ApplyResources(this.cbSyslogPriority, "cbSyslogPriority");
            this.cbSyslogPriority.Name = "cbSyslogPriority";
            // 
            // cbSyslogFacility
            // 
            this.cbSyslogFacility.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSyslogFacility.Items.AddRange(new object[] {
            resources.GetString("cbSyslogFacility.Items"),
            resources.GetString("cbSyslogFacility.Items1"),
            resources.GetString("cbSyslogFacility.Items2"),
            resources.GetString("cbSyslogFacility.Items3"),
            resources.GetString("cbSyslogFacility.Items4"),
            resources.GetString("cbSyslogFacility.Items5"),
            resources.GetString("cbSyslogFacility.Items6"),
            resources.GetString("cbSyslogFacility.Items7"),
            resources.GetString("cbSyslogFacility.Items8"),
            resources.GetString("cbSyslogFacility.Items9"),
            resources.GetString("cbSyslogFacility.Items10"),
            resources.GetString("cbSyslogFacility.Items11"),
            resources.GetString("cbSyslogFacility.Items12"),
            resources.GetString("cbSyslogFacility.Items13"),
            resources.GetString("cbSyslogFacility.Items14"),
            resources.GetString("cbSyslogFacility.Items15"),
            resources.GetString("cbSyslogFacility.Items16"),
            resources.GetString("cbSyslogFacility.Items17")});
            resources.ApplyResources(this.cbSyslogFacility, "cbSyslogFacility");
            this.cbSyslogFacility.Name = "cbSyslogFacility";
            // 
            // lblSourceName
            // 
            resources.ApplyResources(this.lblSourceName, "lblSourceName");
            this.lblSourceName.Name = "lblSourceName";
            // 
            // lblSyslogTagValue
            // 
            resources.ApplyResources(this.lblSyslogTagValue, "lblSyslogTagValue");
            this.lblSyslogTagValue.Name = "lblSyslogTagValue";
            // 
            // lblSyslogPriority
            // 
            resources.ApplyResources(this.lblSyslogPriority, "lblSyslogPriority");
            this.lblSyslogPriority.Name = "lblSyslogPriority";
            // 
            // lblSyslogFacility
            // 
            resources.ApplyResources(this.lblSyslogFacility, "lblSyslogFacility");
            this.lblSyslogFacility.Name = "lblSyslogFacility";
            // 
            // txtRawContent
            // 
            this.txtRawContent.AcceptsReturn = true;
            this.txtRawContent.AcceptsTab = true;
            resources.ApplyResources(this.txtRawContent, "txtRawContent");
            this.txtRawContent.Name = "txtRawContent";
            // 
            // rbUseFromTextBox
            // 
            this.rbUseFromTextBox.Checked = true;
            resources.ApplyResources(this.rbUseFromTextBox, "rbUseFromTextBox");
            this.rbUseFromTextBox.Name = "rbUseFromTextBox";
            this.rbUseFromTextBox.TabStop = true;
            // 
            // rbFromFile
            // 
            resources.ApplyResources(this.rbFromFile, "rbFromFile");
            this.rbFromFile.Name = "rbFromFile";
            // 
            // txtFileName
            // 
            resources.ApplyResources(this.txtFileName, "txtFileName");
            this.txtFileName.Name = "txtFileName";
            // 
            // lblFileName
            // 
            resources.ApplyResources(this.lblFileName, "lblFileName");
            this.lblFileName.Name = "lblFileName";
            // 
            // frmToolsSendSyslog
            // 
            this.AcceptButton = this.cmdSend;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cmdClose;
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.lblDebugOutput);
            this.Controls.Add(this.txtDebug);
            this.Controls.Add(this.cmdClose);
            this.Controls.Add(this.cmdSend);
            this.Controls.Add(this.lblTitleText);
            this.Controls.Add(this.pbIcon);
            this.Controls.Add(this.lblTitle);
            this.Name = "frmToolsSendSyslog";
            this.Load += new System.EventHandler(this.frmToolsSendSyslog_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pbIcon)).EndInit();
            this.tabControl.ResumeLayout(false);
            this.tpConnection.ResumeLayout(false);
            this.tpConnection.PerformLayout();
            this.gbTLSRelated.ResumeLayout(false);
            this.gbTLSRelated.PerformLayout();
            this.gbTCPRelated.ResumeLayout(false);
            this.gbTCPRelated.PerformLayout();
            this.tpMessage.ResumeLayout(false);
            this.tpMessage.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}


		
	}
}
