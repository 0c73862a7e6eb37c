// Tests of the network discovery wizard (frmToolsNetworkDiscovery with CPingScanHelper and
// IPAddressTextBox), the syslog sender (frmToolsSendSyslog, Certificate) and the passive syslog
// receiver (frmToolsPassiveSyslog), each against the test's own peer on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using telvizo.configuration.client;
using Xunit;

namespace tests
{
    /// <summary>
    /// Shares the client collection with the other form tests, so none run in parallel against the
    /// global client state.
    /// </summary>
    [Collection("client")]
    public class ToolsNetworkSyslogTests
    {
        /// <summary>
        /// Reads a public or non-public instance field by name, as in the other client tests; an
        /// unknown name throws.
        /// </summary>
        private static T F<T>(object o, string szName)
        {
            return (T)o.GetType().GetField(szName, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);
        }

        /// <summary>
        /// Invokes a public or non-public instance method by name; an exception inside the method
        /// comes back wrapped in TargetInvocationException, and GetMethod throws
        /// AmbiguousMatchException if the name is overloaded.
        /// </summary>
        private static object Call(object o, string szName, params object[] aArgs)
        {
            return o.GetType().GetMethod(szName, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(o, aArgs);
        }

        /// <summary>
        /// Same polling wait as elsewhere, but with a longer default (30 seconds) for network scans
        /// and sockets; the final Assert fails the test on timeout.
        /// </summary>
        private static void WaitFor(Func<bool> fnDone, int nSeconds = 30)
        {
            DateTime dtEnd = DateTime.Now.AddSeconds(nSeconds);
            while (!fnDone() && DateTime.Now < dtEnd)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Assert.True(fnDone());
        }

        /// <summary>
        /// Reads a string from the form's resources, so expected messages follow whatever text the
        /// form itself shows for the current culture.
        /// </summary>
        private static string Res<T>(string szName)
        {
            return new ComponentResourceManager(typeof(T)).GetString(szName);
        }

        /// <summary>
        /// CallerFilePath supplies this source file's path at compile time, so the certificate
        /// files are found in the SyslogTls folder beside it whatever the working directory.
        /// </summary>
        private static string TlsFile(string szName, [CallerFilePath] string szSource = "")
        {
            return Path.Combine(Path.GetDirectoryName(szSource), "SyslogTls", szName);
        }

        /// <summary>Opens a tool window through its item in the main window's Tools menu.</summary>
        private static T OpenTool<T>(frmMainTemplate myMain, string szMenuItem) where T : Form
        {
            // Single throws if no window of type T opened, or more than one did.
            ClientStart.Field<ToolStripMenuItem>(myMain, szMenuItem).PerformClick();
            Application.DoEvents();
            return Application.OpenForms.OfType<T>().Single();
        }

        /// <summary>Closes the message boxes a job shows and keeps their texts.</summary>
        private static DialogAnswerer MessageTexts(List<string> aTexts)
        {
            // For each dialog shown, keeps its msgbox_text field when the dialog type has one, and
            // its caption Text otherwise.
            return new DialogAnswerer("none", f =>
            {
                FieldInfo myText = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                aTexts.Add(myText != null ? (string)myText.GetValue(f) : f.Text);
            });
        }

        /// <summary>
        /// Binding port 0 lets the system pick a free port; the listener is stopped at once, so a
        /// later connect to that port finds nothing listening.
        /// </summary>
        private static int FreePort()
        {
            TcpListener myListener = new TcpListener(IPAddress.Loopback, 0);
            myListener.Start();
            int nPort = ((IPEndPoint)myListener.LocalEndpoint).Port;
            myListener.Stop();
            return nPort;
        }

        /// <summary>Listens on a free loopback port and serves the first peer on a background thread.</summary>
        private static TcpListener ServeOnce(Action<TcpClient> fnServe, out Thread myServer)
        {
            // The listener is started before returning, so the port is already accepting when the
            // form connects.
            TcpListener myTcp = new TcpListener(IPAddress.Loopback, 0);
            myTcp.Start();
            // Accepts one peer only; disposing the client after fnServe closes the connection,
            // which ends the form's reading.
            myServer = new Thread(() =>
            {
                using (TcpClient myPeer = myTcp.AcceptTcpClient())
                    fnServe(myPeer);
            });
            // A background thread cannot keep the test process alive if no peer ever connects.
            myServer.IsBackground = true;
            myServer.Start();
            return myTcp;
        }

        private static string[] ReadLines(Stream myStream)
        {
            // Reads until the peer closes and splits on LF, dropping empty entries, so a trailing
            // LF adds no empty line.
            return new StreamReader(myStream, Encoding.ASCII).ReadToEnd().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }

        [Fact]
        public void DiscoveryScansALoopbackRangeListsTheHostsAndFinishAddsTheCheckedServices()
        {
            using (ClientStart myStart = new ClientStart())
            {
                frmMainTemplate myMain = myStart.Start();
                // Turning off the firewall warning keeps a dialog from blocking the scan.
                telvizo.configuration.client.Properties.Settings.Default.nDontShowFirewallWarning = 1;
                frmToolsNetworkDiscovery myForm = new frmToolsNetworkDiscovery();
                myForm.Show();
                // With DNS off, the tree nodes are checked below by their address text.
                F<CheckBox>(myForm, "chkUseDNS").Checked = false;
                F<RadioButton>(myForm, "rbIPRange").Checked = true;
                F<Button>(myForm, "cmdNext").PerformClick();

                // The range offered first is this machine's class C network.
                IPAddressTextBox txtStart = F<IPAddressTextBox>(myForm, "txtStartIP");
                IPAddressTextBox txtEnd = F<IPAddressTextBox>(myForm, "txtEndIP");
                string szStart = txtStart.GetPureIPAddress();
                // The offered range runs from .1 to .254 on the local class C network.
                Assert.EndsWith(".1", szStart);
                Assert.Equal(szStart.Substring(0, szStart.Length - 1) + "254", txtEnd.GetPureIPAddress());

                txtStart.Text = "127.0.0.1";
                txtEnd.Text = "127.0.0.3";
                F<NumericUpDown>(myForm, "nmPings").Value = 3;
                F<Button>(myForm, "cmdNext").PerformClick();
                Button cmdFinish = F<Button>(myForm, "cmdFinish");
                // Finish is enabled only once the scan is done, so waiting on it waits for the
                // scan.
                WaitFor(() => cmdFinish.Enabled);

                // Every address answers the ping; WMI is missing here, so no host offers a service.
                TreeView myTree = F<TreeView>(myForm, "TVScanned");
                Assert.Equal(new[] { "127.0.0.1", "127.0.0.2", "127.0.0.3" }, myTree.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray());
                Assert.All(myTree.Nodes.Cast<TreeNode>(), n => Assert.Equal("DeviceUnknown", n.ImageKey));
                // A full progress bar shows every address was counted.
                Assert.Equal(F<ProgressBar>(myForm, "pbScan").Maximum, F<ProgressBar>(myForm, "pbScan").Value);

                // A Windows host offers its event log monitor as a checked sub node: Finish adds the
                // checked ones, also under an unchecked host, and leaves the others.
                CConfigClass myClass = (CConfigClass)Globals.myConfiguration.GetConfigDefs()["Service.EventMonitorV2"];
                CConfigEntry myChecked = new CConfigEntry(myClass, myClass.GetConfigSettings());
                CConfigEntry myUnchecked = new CConfigEntry(myClass, myClass.GetConfigSettings());
                // Only the checked entry is given the configuration as parent.
                myChecked.SetConfigParent(Globals.myConfiguration);
                myTree.Nodes[1].Nodes.Add(new TreeNode("EventLog Monitor V2") { Checked = true, Tag = myChecked });
                myTree.Nodes[2].Nodes.Add(new TreeNode("EventLog Monitor V2") { Checked = false, Tag = myUnchecked });
                int nServices = Globals.myConfiguration.GetConfigsServices().Count;
                cmdFinish.PerformClick();

                // Exactly one service is added, the checked one, although its host node is not
                // checked.
                Assert.Equal(nServices + 1, Globals.myConfiguration.GetConfigsServices().Count);
                Assert.Contains(myChecked, Globals.myConfiguration.GetConfigsServices().Cast<object>());
                Assert.DoesNotContain(myUnchecked, Globals.myConfiguration.GetConfigsServices().Cast<object>());
                Assert.True(myForm.IsDisposed || !myForm.Visible);
            }
        }

        [Fact]
        public void DiscoveryRefusesInvalidRangesAndBuildsTheRangeOctetByOctet()
        {
            List<string> aTexts = new List<string>();
            int nOldWarning = telvizo.configuration.client.Properties.Settings.Default.nDontShowFirewallWarning;
            // The dialog capture stays active while the form runs, so each refusal's message lands
            // in aTexts.
            using (frmToolsNetworkDiscovery myForm = new frmToolsNetworkDiscovery())
            using (MessageTexts(aTexts))
            try
            {
                telvizo.configuration.client.Properties.Settings.Default.nDontShowFirewallWarning = 1;
                myForm.Show();
                F<RadioButton>(myForm, "rbIPRange").Checked = true;
                F<Button>(myForm, "cmdNext").PerformClick();
                // Each case gives start, end and the resource name of the expected refusal: an
                // octet above 255, an end below the start in the last or third octet, and a third
                // octet that differs.
                var aCases = new[]
                {
                    new[] { "127.0.0.300", "127.0.0.3", "szErrorStartEndIp" },
                    new[] { "127.0.0.5", "127.0.0.1", "szErrorHigherEndIp" },
                    new[] { "127.0.1.1", "127.0.0.2", "szErrorHigherEndIp" },
                    new[] { "127.0.0.1", "127.0.1.1", "szErrorDiffStartEndIp" },
                };
                foreach (string[] aCase in aCases)
                {
                    aTexts.Clear();
                    F<IPAddressTextBox>(myForm, "txtStartIP").Text = aCase[0];
                    F<IPAddressTextBox>(myForm, "txtEndIP").Text = aCase[1];
                    F<Button>(myForm, "cmdNext").PerformClick();
                    // Exactly one message per case, and it matches the form's own resource text.
                    Assert.Equal(new[] { Res<frmToolsNetworkDiscovery>(aCase[2]) }, aTexts);
                    // The wizard stays on the range page.
                    Assert.Equal(1, F<TabControl>(myForm, "tcMain").SelectedIndex);
                    Assert.True(F<Button>(myForm, "cmdNext").Enabled);
                }

                // Each octet runs over its own range: 127.0.0.1 - 127.1.0.2 is two times two addresses.
                Assert.True((bool)Call(myForm, "CreateIPAddresses", new[] { "127", "0", "0", "1" }, new[] { "127", "1", "0", "2" }, NetMaskTypes.ClassA));
                Assert.Equal(new[] { "127.0.0.1", "127.0.0.2", "127.1.0.1", "127.1.0.2" }, myForm.szMyIPArray);
                Assert.Equal(4, myForm.iIPCounter);
                Assert.Equal(5, F<ProgressBar>(myForm, "pbScan").Maximum);
                // Leading zeros and the mask's blanks are not part of the address.
                F<IPAddressTextBox>(myForm, "txtStartIP").Text = "010.000.0.01";
                Assert.Equal("10.0.0.1", F<IPAddressTextBox>(myForm, "txtStartIP").GetPureIPAddress());
            }
            finally
            {
                telvizo.configuration.client.Properties.Settings.Default.nDontShowFirewallWarning = nOldWarning;
            }
        }

        [Fact]
        public void SendSyslogSendsRepeatedNumberedMessagesOverUdpAndTcpWithTheChosenPri()
        {
            using (ClientStart myStart = new ClientStart())
            using (UdpClient myUdp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                TcpListener myTcp = new TcpListener(IPAddress.Loopback, 0);
                myTcp.Start();
                // Opened through the Tools menu, as a user would open it.
                frmToolsSendSyslog myForm = OpenTool<frmToolsSendSyslog>(myStart.Start(), "mnuSendSyslogTestMsg");
                try
                {
                    F<ComboBox>(myForm, "cbSyslogServer").Text = "127.0.0.1";
                    F<TextBox>(myForm, "txtSyslogPort").Text = ((IPEndPoint)myUdp.Client.LocalEndPoint).Port.ToString();
                    // Index 2 makes three sends, each numbered when the number is appended.
                    F<ComboBox>(myForm, "cbRepeatTimes").SelectedIndex = 2;
                    F<CheckBox>(myForm, "chkAppendSyslogNumber").Checked = true;
                    // PRI = facility * 8 + severity: Local4 (20) * 8 + Warning (4) = 164, the
                    // prefix checked on every message.
                    F<ComboBox>(myForm, "cbSyslogFacility").SelectedIndex = 14;     // Local4 = 20
                    F<ComboBox>(myForm, "cbSyslogPriority").SelectedIndex = 4;      // Warning
                    F<TextBox>(myForm, "txtRawContent").Text = "disk full";
                    F<Button>(myForm, "cmdSend").PerformClick();

                    // The receive timeout makes a missing datagram fail the test instead of
                    // hanging it.
                    myUdp.Client.ReceiveTimeout = 5000;
                    IPEndPoint myFrom = null;
                    for (int i = 1; i <= 3; i++)
                    {
                        string szMsg = Encoding.ASCII.GetString(myUdp.Receive(ref myFrom));
                        Assert.StartsWith("<164>", szMsg);
                        // The running number is appended after a space: disk full 1, 2, 3.
                        Assert.EndsWith(": disk full " + i, szMsg);
                    }

                    // Index 1 switches to TCP, sent to the listener's port instead of the UDP one.
                    F<ComboBox>(myForm, "cbProtocolType").SelectedIndex = 1;
                    F<TextBox>(myForm, "txtSyslogPort").Text = ((IPEndPoint)myTcp.LocalEndpoint).Port.ToString();
                    F<Button>(myForm, "cmdSend").PerformClick();
                    // Pending right after the click shows the connection is made during the click
                    // itself.
                    Assert.True(myTcp.Pending());
                    using (TcpClient myPeer = myTcp.AcceptTcpClient())
                    {
                        // ReadToEnd returns once the form closes the connection; the three
                        // messages arrive as LF-separated lines.
                        string[] aLines = ReadLines(myPeer.GetStream());
                        Assert.Equal(3, aLines.Length);
                        Assert.All(aLines, s => Assert.StartsWith("<164>", s));
                        Assert.EndsWith(": disk full 3", aLines[2]);
                    }
                    // The debug output starts with the count of messages sent.
                    Assert.StartsWith("3" + Res<frmToolsSendSyslog>("szSendSuccess"), F<TextBox>(myForm, "txtDebug").Text);
                }
                finally
                {
                    myForm.Close();
                    myTcp.Stop();
                }
            }
        }

        [Fact]
        public void SendSyslogOverTlsPresentsThePemClientCertificateToTheReceiver()
        {
            // The test server's certificate with an empty password.
            X509Certificate2 myServerCert = new X509Certificate2(TlsFile("server.pfx"), "");
            string szClientSubject = null;
            string[] aLines = null;
            Thread myServer;
            TcpListener myTcp = ServeOnce(myPeer =>
            {
                // The validation callback accepts any client certificate, so the test CA need not
                // be trusted on the machine; the subject is checked instead.
                using (SslStream mySsl = new SslStream(myPeer.GetStream(), false, (s, c, ch, e) => true))
                {
                    // Requires a client certificate, TLS 1.2 only, without a revocation check.
                    mySsl.AuthenticateAsServer(myServerCert, true, SslProtocols.Tls12, false);
                    szClientSubject = mySsl.RemoteCertificate.Subject;
                    aLines = ReadLines(mySsl);
                }
            }, out myServer);
            using (frmToolsSendSyslog myForm = new frmToolsSendSyslog())
            {
                // As the syslog listener's panel hands its TLS settings over.
                myForm.SetProtocolType(2);
                myForm.SetUseTls(true);
                // Settings go in through the setters before Show, as another panel would hand them
                // over.
                myForm.SetSyslogPort(((IPEndPoint)myTcp.LocalEndpoint).Port);
                myForm.SetCommonCA(TlsFile("ca.pem"));
                myForm.SetCertificate(TlsFile("client.pem"));
                myForm.SetKey(TlsFile("client.key"));
                myForm.Show();
                F<ComboBox>(myForm, "cbSyslogServer").Text = "127.0.0.1";
                F<TextBox>(myForm, "txtRawContent").Text = "over tls";
                F<Button>(myForm, "cmdSend").PerformClick();
                // The server thread ends only after the form closes its TLS connection, so a
                // successful Join means the whole message was read.
                Assert.True(myServer.Join(10000));
                myTcp.Stop();

                Assert.Equal("CN=syslog client", szClientSubject);
                Assert.Single(aLines);
                // 133 = 16 * 8 + 5, the same PRI as facility 16 with priority 5 in the header
                // test.
                Assert.StartsWith("<133>", aLines[0]);
                Assert.EndsWith(": over tls", aLines[0]);
            }
        }

        [Fact]
        public void SendSyslogReportsAServerThatDoesNotListen()
        {
            using (frmToolsSendSyslog myForm = new frmToolsSendSyslog())
            {
                myForm.SetProtocolType(2);
                // Nothing listens on this port, so the TCP connect is refused.
                myForm.SetSyslogPort(FreePort());
                myForm.Show();
                F<ComboBox>(myForm, "cbSyslogServer").Text = "127.0.0.1";
                F<Button>(myForm, "cmdSend").PerformClick();

                string szOutput = F<TextBox>(myForm, "txtDebug").Text;
                Assert.Contains(Res<frmToolsSendSyslog>("szExcWhileSendingSyslog"), szOutput);
                Assert.Contains(Res<frmToolsSendSyslog>("szMakeSureServiceStarted"), szOutput);
                // After the failure the send button is usable again.
                Assert.True(F<Button>(myForm, "cmdSend").Enabled);
            }
        }

        [Fact]
        public void SyslogHeaderCarriesThePriAndAnRfc3164TimestampOnEveryLine()
        {
            using (frmToolsSendSyslog myForm = new frmToolsSendSyslog())
            {
                myForm.Show();
                F<TextBox>(myForm, "txtSyslogSourceName").Text = "src1";
                myForm.SetSyslogTag("tag1");
                // Each case is facility, priority and expected PRI = facility * 8 + priority: 16 *
                // 8 + 5 = 133, 23 * 8 + 7 = 191, 4 * 8 + 2 = 34, and 0 for both zero.
                foreach (int[] aCase in new[] { new[] { 16, 5, 133 }, new[] { 0, 0, 0 }, new[] { 23, 7, 191 }, new[] { 4, 2, 34 } })
                {
                    myForm.SetSyslogFacility(aCase[0]);
                    myForm.SetSyslogPriority(aCase[1]);
                    DateTime dtNow = DateTime.Now;
                    // The RFC 3164 day is padded to two characters with a space, so the 5th reads
                    // as two spaces then 5, as in "Mar  5".
                    string szDay = frmToolsSendSyslog.SyslogMonthNames[dtNow.Month - 1] + (dtNow.Day < 10 ? "  " : " ") + dtNow.Day;
                    // The header is PRI, timestamp, source name and tag followed by a colon and a
                    // space, and nothing after it.
                    Assert.Matches("^<" + aCase[2] + ">" + szDay + @" \d\d:\d\d:\d\d src1 tag1: $", myForm.GetSyslogHeader());
                }
                // The combo index of a facility code, Kernel for a code the list lacks.
                Assert.Equal(10, frmToolsSendSyslog.GetSyslogFacilityIndex(16));
                Assert.Equal(0, frmToolsSendSyslog.GetSyslogFacilityIndex(12));

                string szHeader = myForm.GetSyslogHeader();
                F<TextBox>(myForm, "txtRawContent").Text = "first\r\nsecond";
                F<CheckBox>(myForm, "chkSendPerLineFeed").Checked = true;
                // Sending per line feed splits on CRLF and gives each line its own header; without
                // it the whole text is one message.
                Assert.Equal(new[] { szHeader + "first", szHeader + "second" }, myForm.GetSyslogMessages());
                F<CheckBox>(myForm, "chkSendPerLineFeed").Checked = false;
                Assert.Equal(new[] { szHeader + "first\r\nsecond" }, myForm.GetSyslogMessages());
            }
        }

        [Fact]
        public void PassiveReceiverGreetsTheListenerAndShowsTheMessagesParsed()
        {
            string szClientSent = null;
            TcpListener myTcp = ServeOnce(myPeer =>
            {
                NetworkStream myStream = myPeer.GetStream();
                // The greeting contains HELLO, the text the receiver is set to wait for before it
                // sends its own line.
                byte[] aGreeting = Encoding.ASCII.GetBytes("220 HELLO syslog\r\n");
                myStream.Write(aGreeting, 0, aGreeting.Length);
                byte[] aBuffer = new byte[256];
                szClientSent = Encoding.ASCII.GetString(aBuffer, 0, myStream.Read(aBuffer, 0, aBuffer.Length));
                // The first message arrives in two pieces.
                byte[] aPart1 = Encoding.ASCII.GetBytes("<13>Mar  5 09:23:38 host1 app: fir");
                byte[] aPart2 = Encoding.ASCII.GetBytes("st\n<165>1 2003-10-11T22:14:15.003Z mymachine.example.com evntslog - ID47 - second\n");
                myStream.Write(aPart1, 0, aPart1.Length);
                Thread.Sleep(300);
                myStream.Write(aPart2, 0, aPart2.Length);
            }, out _);

            List<string> aTexts = new List<string>();
            using (ClientStart myStart = new ClientStart())
            using (MessageTexts(aTexts))
            {
                frmToolsPassiveSyslog myForm = OpenTool<frmToolsPassiveSyslog>(myStart.Start(), "passiveSyslogReceiverToolStripMenuItem");
                try
                {
                    F<ComboBox>(myForm, "cbSyslogServer").Text = "127.0.0.1";
                    F<TextBox>(myForm, "txtSyslogPort").Text = ((IPEndPoint)myTcp.LocalEndpoint).Port.ToString();
                    // With both boxes ticked, the receiver waits for HELLO and then sends LOGIN
                    // me, which the peer records.
                    F<CheckBox>(myForm, "chkMsgExpectedAfterConnect").Checked = true;
                    F<TextBox>(myForm, "txtMsgExpectedAfterConnect").Text = "HELLO";
                    F<CheckBox>(myForm, "chkMsgSendAfterConnect").Checked = true;
                    F<TextBox>(myForm, "txtMsgSendAfterConnect").Text = "LOGIN me";
                    F<Button>(myForm, "cmdRetrieve").PerformClick();

                    DataGridView myGrid = F<DataGridView>(myForm, "DGSyslogView");
                    // The message box comes when the peer closes the connection; both it and the
                    // two rows are awaited.
                    WaitFor(() => aTexts.Count > 0 && myGrid.Rows.Count == 2);
                    Assert.Equal("LOGIN me", szClientSent);
                    Assert.Equal(new[] { Res<frmToolsPassiveSyslog>("szInfoMsgReceivedMessages") + " 2" }, aTexts);
                    // Newest first
                    Assert.Equal("2", myGrid.Rows[0].HeaderCell.Value);
                    // PRI 165 = 20 * 8 + 5, LOCAL4 and NOTICE; the RFC 5424 time keeps its
                    // milliseconds (.003).
                    Assert.Equal(new object[] { "NOTICE", "LOCAL4", new DateTime(2003, 10, 11, 22, 14, 15, 3).ToString(), "mymachine.example.com", "second" },
                        new[] { "Priority", "Facility", "DateTime", "Source", "Message" }.Select(c => myGrid.Rows[0].Cells[c].Value).ToArray());
                    // PRI 13 = 1 * 8 + 5, USER and NOTICE; the RFC 3164 host and the rest of the
                    // line become source and message.
                    Assert.Equal(new object[] { "NOTICE", "USER", "host1", "app: first" },
                        new[] { "Priority", "Facility", "Source", "Message" }.Select(c => myGrid.Rows[1].Cells[c].Value).ToArray());
                    Assert.True(F<Button>(myForm, "cmdRetrieve").Enabled);
                }
                finally
                {
                    myForm.Close();
                    myTcp.Stop();
                }
            }
        }

        [Fact]
        public void PassiveReceiverDoesNotAwaitAnUntickedGreeting()
        {
            TcpListener myTcp = ServeOnce(myPeer =>
            {
                byte[] aLine = Encoding.ASCII.GetBytes("<13>Mar  5 09:23:38 host1 app: only\n");
                myPeer.GetStream().Write(aLine, 0, aLine.Length);
            }, out _);

            List<string> aTexts = new List<string>();
            using (frmToolsPassiveSyslog myForm = new frmToolsPassiveSyslog())
            using (MessageTexts(aTexts))
            {
                // As a panel with communicate texts hands them over, then the user unticks the greeting.
                myForm.SetExpectedMsg("HELLO");
                myForm.Show();
                F<ComboBox>(myForm, "cbSyslogServer").Text = "127.0.0.1";
                F<TextBox>(myForm, "txtSyslogPort").Text = ((IPEndPoint)myTcp.LocalEndpoint).Port.ToString();
                F<CheckBox>(myForm, "chkMsgExpectedAfterConnect").Checked = false;
                F<Button>(myForm, "cmdRetrieve").PerformClick();

                WaitFor(() => aTexts.Count > 0);
                myTcp.Stop();
                Assert.Equal(new[] { Res<frmToolsPassiveSyslog>("szInfoMsgReceivedMessages") + " 1" }, aTexts);
            }
        }

        [Fact]
        public void PassiveReceiverParsesRfc3164And5424AndKeepsWhatItCannotParse()
        {
            // Each case is a raw line, then the expected priority, facility, source and message;
            // peer is the sender name passed in, used as the source where the line gives none.
            var aCases = new[]
            {
                new[] { "<34>Oct 11 22:14:15 mymachine su: 'su root' failed", "CRITICAL", "AUTH", "mymachine", "su: 'su root' failed" },
                new[] { "<165>1 2003-10-11T22:14:15.003Z mymachine.example.com evntslog - ID47 - An application event", "NOTICE", "LOCAL4", "mymachine.example.com", "An application event" },
                new[] { "<191>1 2024-01-02T03:04:05.52+02:00 - - - - - all fields nil", "DEBUG", "LOCAL7", "", "all fields nil" },
                new[] { "no PRI at all", "UNKNOWN", "UNKNOWN", "peer", "no PRI at all" },
                new[] { "<x1>not a number", "NOTICE", "LOCAL0", "peer", "<x1>not a number" },
                new[] { "<13>Feb 30 10:00:00 host text", "NOTICE", "USER", "peer", "Feb 30 10:00:00 host text" },
            };
            using (frmToolsPassiveSyslog myForm = new frmToolsPassiveSyslog())
            {
                myForm.Show();
                foreach (string[] aCase in aCases)
                    Call(myForm, "ProcessSyslogMessage", "peer", aCase[0]);
                Call(myForm, "FillDataGrid");

                DataGridView myGrid = F<DataGridView>(myForm, "DGSyslogView");
                Assert.Equal(aCases.Length, myGrid.Rows.Count);
                for (int i = 0; i < aCases.Length; i++)
                {
                    // Newest first, so case i sits at row Length - 1 - i.
                    DataGridViewRow myRow = myGrid.Rows[aCases.Length - 1 - i];
                    Assert.Equal(aCases[i].Skip(1).ToArray(), new[] { "Priority", "Facility", "Source", "Message" }.Select(c => (string)myRow.Cells[c].Value).ToArray());
                }
                // Row 4 is case 1 (RFC 5424, .003 seconds).
                Assert.Equal(new DateTime(2003, 10, 11, 22, 14, 15, 3).ToString(), myGrid.Rows[4].Cells["DateTime"].Value);
                // Row 3 is case 2: the fraction .52 gives 520 ms, and the expected time is the
                // clock time as written in the line.
                Assert.Equal(new DateTime(2024, 1, 2, 3, 4, 5, 520).ToString(), myGrid.Rows[3].Cells["DateTime"].Value);
                // Row 5 is case 0: an RFC 3164 time has no year, so the current year is used.
                Assert.Equal(new DateTime(DateTime.Now.Year, 10, 11, 22, 14, 15).ToString(), myGrid.Rows[5].Cells["DateTime"].Value);
            }
        }
    }
}
