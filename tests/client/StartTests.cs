// Tests of the client's start (Program's steps as Main joins them), of the main window's jobs
// that rest on it (quit, options, service control, help, command line) and of the rules these
// use: MyMessageBox's Yes-means-OK, the licence decision, ReloadException handling.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using telvizo.configuration.client;
using Xunit;

namespace tests
{
    /// <summary>Runs the start steps on a registry base key of its own (created empty, as the
    /// service's installer would) and puts back every static of Globals, CLicense and the
    /// client settings when disposed.</summary>
    internal sealed class ClientStart : IDisposable
    {
        /// <summary>
        /// Holds each public static field of Globals and CLicense with its value at construction,
        /// so Dispose can write it back after a test has changed it, as the licence theory does
        /// with CLicense.ProductCode.
        /// </summary>
        private readonly Dictionary<FieldInfo, object> m_Statics = new Dictionary<FieldInfo, object>();
        /// <summary>
        /// Client settings by property name, taken before any start step runs; Dispose writes them
        /// back, so a test that flips a setting such as bRuleWarning leaves it as it found it.
        /// </summary>
        private readonly Dictionary<string, object> m_Settings = new Dictionary<string, object>();
        /// <summary>
        /// Full path under HKEY_LOCAL_MACHINE of this test's own base key, built once so BaseKey
        /// and Dispose reach the same key.
        /// </summary>
        private readonly string m_szBaseKeyPath;
        /// <summary>
        /// Set only by Start; it stays null for tests that never open the main window, which
        /// Dispose checks before disposing.
        /// </summary>
        public frmMainTemplate MainWindow;

        public ClientStart(bool bCreateBaseKey = true)
        {
            // The snapshot comes before InitGlobals, so the values put back are those from before
            // any start step ran.
            foreach (Type t in new[] { typeof(Globals), typeof(CLicense) })
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public))
                    m_Statics[f] = f.GetValue(null);
            foreach (System.Configuration.SettingsProperty p in telvizo.configuration.client.Properties.Settings.Default.Properties)
                m_Settings[p.Name] = telvizo.configuration.client.Properties.Settings.Default[p.Name];

            // InitGlobals runs first and the base key name is replaced right after it; the GUID in
            // "N" form (32 hex digits) gives each test a key no other run shares.
            Program.InitGlobals();
            Globals.szRegBaseKey = "TelvizoServiceTest" + Guid.NewGuid().ToString("N");
            m_szBaseKeyPath = Globals.szRegRootKey + "\\" + Globals.szRegBaseKey;
            // In a 64-bit process the path is moved under SOFTWARE\Wow6432Node, the branch where
            // the 32-bit registry view keeps its keys; Replace changes every "SOFTWARE\" in the
            // path.
            if (CMisc.Is64BitProcess())
                m_szBaseKeyPath = m_szBaseKeyPath.Replace("SOFTWARE\\", "SOFTWARE\\Wow6432Node\\");
            if (bCreateBaseKey)
                Registry.LocalMachine.CreateSubKey(m_szBaseKeyPath).Close();
            // CreateConfiguration comes after szRegBaseKey names the new key; tests that change
            // the access mode or file call it again before Start.
            Program.CreateConfiguration();
        }

        /// <summary>
        /// The splash lives only around CreateMainWindow; after Show, DoEvents lets the queued
        /// window messages run before a test reads controls.
        /// </summary>
        public frmMainTemplate Start()
        {
            using (frmSplashLoader mySplash = new frmSplashLoader())
                MainWindow = Program.CreateMainWindow(mySplash);
            MainWindow.Show();
            Application.DoEvents();
            return MainWindow;
        }

        /// <summary>
        /// Opens a read-only handle on each call and returns null when the key does not exist.
        /// </summary>
        public RegistryKey BaseKey() { return Registry.LocalMachine.OpenSubKey(m_szBaseKeyPath); }

        /// <summary>
        /// The window is disposed before the settings are restored, because closing it saves
        /// settings; DeleteSubKeyTree with false does not throw when the key is missing, as when
        /// bCreateBaseKey was false.
        /// </summary>
        public void Dispose()
        {
            if (MainWindow != null && !MainWindow.IsDisposed)
                MainWindow.Dispose();
            Registry.LocalMachine.DeleteSubKeyTree(m_szBaseKeyPath, false);
            foreach (KeyValuePair<FieldInfo, object> kv in m_Statics)
                kv.Key.SetValue(null, kv.Value);
            foreach (KeyValuePair<string, object> kv in m_Settings)
                telvizo.configuration.client.Properties.Settings.Default[kv.Key] = kv.Value;
            // Closing the main window saves the settings: the saved ones are put back too.
            telvizo.configuration.client.Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Reads a non-public instance field of frmMainTemplate by name; a wrong name makes
        /// GetField return null and the call throw NullReferenceException, and a wrong T throws
        /// InvalidCastException.
        /// </summary>
        public static T Field<T>(object o, string szName)
        {
            return (T)typeof(frmMainTemplate).GetField(szName, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }
    }

    /// <summary>Answers the modal windows a job opens (message boxes, dialogs): clicks the button
    /// named like the answer (the first found of "a|b"), or closes the window; records each window's
    /// type, title and texts.</summary>
    internal sealed class DialogAnswerer : IDisposable
    {
        /// <summary>
        /// A Windows Forms timer ticks on the UI thread, and a modal window's message loop keeps
        /// pumping while ShowDialog blocks the test, so the tick reaches windows the tested call
        /// opened; it checks every 200 ms.
        /// </summary>
        private readonly System.Windows.Forms.Timer m_Timer = new System.Windows.Forms.Timer { Interval = 200 };
        /// <summary>
        /// One entry per modal window per tick, as "type|title|texts of all nested controls"; a
        /// window still open at the next tick is recorded again.
        /// </summary>
        public readonly List<string> Seen = new List<string>();

        public DialogAnswerer(string szButton, Action<Form> myBefore = null)
        {
            m_Timer.Tick += delegate
            {
                // ToArray copies the list first, since clicking or closing a form changes
                // Application.OpenForms during the loop.
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
                {
                    Seen.Add(f.GetType().Name + "|" + f.Text + "|" + string.Join("|", AllControls(f).Select(c => c.Text)));
                    // Runs before the answer, for example to tick a "don't ask again" box.
                    if (myBefore != null) myBefore(f);
                    // Names in "a|b" are searched in order with nested controls included, and the
                    // first match wins: "btnYes|btnOK" clicks btnYes when both exist; a match that
                    // is not a Button throws on the cast.
                    Control[] aButtons = szButton.Split('|').SelectMany(b => f.Controls.Find(b, true)).ToArray();
                    if (aButtons.Length > 0) ((Button)aButtons[0]).PerformClick();
                    else f.Close();
                }
            };
            m_Timer.Start();
        }

        /// <summary>
        /// Depth-first, each parent before its children; the control passed in is not yielded.
        /// </summary>
        internal static IEnumerable<Control> AllControls(Control c)
        {
            foreach (Control child in c.Controls)
            {
                yield return child;
                foreach (Control grand in AllControls(child)) yield return grand;
            }
        }

        /// <summary>
        /// Once disposed the timer stops, so modal windows opened afterwards are no longer
        /// answered.
        /// </summary>
        public void Dispose() { m_Timer.Dispose(); }
    }

    /// <summary>
    /// xUnit runs tests of one collection one after another, which these need because they all
    /// change the same statics, settings and open forms.
    /// </summary>
    [Collection("client")]
    public class StartTests
    {
        [Fact]
        public void StartShowsMainWindowOnTheLoadedConfigurationWithTreeAndLicenceBanner()
        {
            using (ClientStart myStart = new ClientStart())
            {
                frmMainTemplate myMain = myStart.Start();

                Assert.Same(Globals.myConfiguration, myMain.GetConfiguration());
                Assert.Same(myMain, Globals.myMainForm);
                Assert.Equal(Globals.szRegServiceName, myMain.GetServiceName());
                TreeView myTree = ClientStart.Field<TreeView>(myMain, "TVMain");
                // Take(4) checks only the first four root nodes and their order; further nodes may
                // follow.
                Assert.Equal(new[] { "KEY_EVENTS", "KEY_GENERAL", "KEY_SERVICES", "KEY_RULESETS" },
                    myTree.Nodes.Cast<TreeNode>().Select(n => n.Name).Take(4).ToArray());
                Assert.NotEmpty(myTree.Nodes["KEY_GENERAL"].Nodes);
                // No key is stored: the banner shows and the status names the licence state.
                Assert.True(ClientStart.Field<Panel>(myMain, "pnlLicenseInvalidBanner").Visible);
                Assert.Equal(Globals.myLicenseHelper.GetLicenseStatusAsString(), ClientStart.Field<ToolStripStatusLabel>(myMain, "lblLicenseStatus").Text);
            }
        }

        [Fact]
        public void QuitAsksToSaveAChangedConfigurationAndClosesOnNo()
        {
            using (ClientStart myStart = new ClientStart())
            using (DialogAnswerer myAnswer = new DialogAnswerer("btnNo"))
            {
                frmMainTemplate myMain = myStart.Start();
                CConfigRuleSet myRuleSet = new CConfigRuleSet("NotSaved");
                myRuleSet.SetConfigParent(Globals.myConfiguration);
                Globals.myConfiguration.GetConfigsRuleSets().Add(myRuleSet);
                myMain.SetConfigHasChanged(true);

                // The answerer clicks btnNo on the save question; DoEvents lets the close run
                // before Visible is read.
                ClientStart.Field<ToolStripMenuItem>(myMain, "mnuQuit").PerformClick();
                Application.DoEvents();

                // Exactly one modal window opened; the RuleSets key must exist under the base key,
                // or GetSubKeyNames is called on null and throws.
                Assert.Single(myAnswer.Seen);
                Assert.False(myMain.Visible);
                // No was answered: the rule set was not written.
                using (RegistryKey myKey = myStart.BaseKey().OpenSubKey("RuleSets"))
                    Assert.Empty(myKey.GetSubKeyNames());
            }
        }

        [Fact]
        public void ToolsOptionsOpensTheClientOptions()
        {
            using (ClientStart myStart = new ClientStart())
            using (DialogAnswerer myAnswer = new DialogAnswerer("cmdCancel"))
            {
                frmMainTemplate myMain = myStart.Start();
                // cmdCancel dismisses the options dialog, so the main window is still shown
                // afterwards.
                ClientStart.Field<ToolStripMenuItem>(myMain, "mnuOptions").PerformClick();

                Assert.Contains(myAnswer.Seen, s => s.StartsWith("frmClientOptions|"));
                Assert.True(myMain.Visible);
            }
        }

        [Fact]
        public void ServiceControlEndsInTheCodesOwnStatusPathsWithoutAServiceManager()
        {
            using (ClientStart myStart = new ClientStart())
            using (DialogAnswerer myAnswer = new DialogAnswerer("btnNo"))
            {
                frmMainTemplate myMain = myStart.Start();
                // No service control manager answers here: each command ends in the code's own
                // error path, and the status poll leaves the service unknown with the commands off.
                foreach (string szHandler in new[] { "btnStart_Click", "btnStop_Click", "mnuOpenWindowsServices_Click", "mnuKillService_Click", "TimerService_Tick" })
                    typeof(frmMainTemplate).GetMethod(szHandler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(myMain, new object[] { null, EventArgs.Empty });

                Assert.False(myMain.IsDisposed);
                Assert.False(ClientStart.Field<ToolStripButton>(myMain, "btnStart").Enabled);
                Assert.False(ClientStart.Field<ToolStripButton>(myMain, "btnRestart").Enabled);
                Assert.Equal(CLanguage.GetStringFromRessource("szServiceStatusUnknown", "Service: Unknown", myMain.myResources),
                    ClientStart.Field<ToolStripStatusLabel>(myMain, "lblStatus").Text);
            }
        }

        [Fact]
        public void HelpMenuRunsTheHelpPathWithTheHelpFile()
        {
            using (ClientStart myStart = new ClientStart())
            using (DialogAnswerer myAnswer = new DialogAnswerer("btnOK"))
            {
                frmMainTemplate myMain = myStart.Start();
                // The help file must be set before the items are clicked; btnOK dismisses any
                // message they show, and the only check is that the window survives.
                Assert.EndsWith(".chm", Globals.szHelpFile);
                foreach (string szItem in new[] { "mnuHelpContent", "mnuHelpIndex", "mnuHelpSearch" })
                    ClientStart.Field<ToolStripMenuItem>(myMain, szItem).PerformClick();
                Assert.False(myMain.IsDisposed);
            }
        }

        [Fact]
        public void HelpAboutShowsTheClientAndSupportItemsOpenTheSupportLink()
        {
            using (ClientStart myStart = new ClientStart())
            using (DialogAnswerer myAnswer = new DialogAnswerer("btnOK"))
            {
                frmMainTemplate myMain = myStart.Start();
                // Each PerformClick returns only after the answerer closes its modal window, so
                // Seen follows click order and Seen[0] belongs to the About item.
                foreach (ToolStripMenuItem myItem in new[] { myMain.mnuHelpAbout, myMain.mnuHelpOnlineSupport, myMain.mnuHelpRequestSupport })
                    myItem.PerformClick();

                Assert.Equal(3, myAnswer.Seen.Count);
                Assert.StartsWith("MessageBoxForm|" + Globals.szAppName + "|", myAnswer.Seen[0]);
                // No browser here: the link ends in the client's error handling.
                Assert.All(myAnswer.Seen.Skip(1), s => Assert.Contains(Globals.szSupportLink, s));
            }
        }

        [Fact]
        public void ConnectionLabelsShowWhatTheReaderDecidedAYamlFileHidesThem()
        {
            // A GUID in the name keeps files of separate runs apart; the finally below deletes it
            // even when an assertion fails.
            string szFile = Path.Combine(Path.GetTempPath(), "labels" + Guid.NewGuid().ToString("N") + ".yaml");
            using (ClientStart myStart = new ClientStart())
            {
                try
                {
                    // Access mode 1 with a YAML file set: the general entries are filled in before
                    // saving so the file holds them, and CreateConfiguration then rebuilds the
                    // configuration from these globals before Start.
                    Globals.iAccessMode = 1;
                    Globals.szFileConfig = szFile;
                    Globals.SetDataDirectory(Path.GetTempPath());
                    Globals.myConfiguration.EnsureMissingGeneralEntries();
                    Globals.myConfiguration.SaveConfiguration();
                    Program.CreateConfiguration();

                    frmMainTemplate myMain = myStart.Start();
                    Assert.False(ClientStart.Field<ToolStripStatusLabel>(myMain, "lblConnected").Visible);
                    Assert.False(ClientStart.Field<ToolStripStatusLabel>(myMain, "lblRemoteName").Visible);
                }
                finally
                {
                    File.Delete(szFile);
                }
            }
        }

        [Fact]
        public void CommandLineImportsAYamlFileAndSavesIt()
        {
            // The unique temp name is also what the assertion later finds in the message text.
            string szFile = Path.Combine(Path.GetTempPath(), "h1import" + Guid.NewGuid().ToString("N") + ".yaml");
            using (ClientStart myStart = new ClientStart())
            using (DialogAnswerer myAnswer = new DialogAnswerer("btnOK"))
            {
                try
                {
                    // The file is what the client itself exports: the default configuration with one rule set.
                    CConfiguration mySource = Program.CreateConfiguration();
                    mySource.EnsureMissingGeneralEntries();
                    CConfigRuleSet myRuleSet = new CConfigRuleSet("ImportedByCommandLine");
                    myRuleSet.SetConfigParent(mySource);
                    mySource.GetConfigsRuleSets().Add(myRuleSet);
                    // Writes mySource to szFile with the temp folder as data directory.
                    CConfigReaderFactory.Create(szFile, Path.GetTempPath(), mySource).SaveConfiguration();
                    // Called again so the import works on a fresh configuration rather than the
                    // one the file was built from.
                    Program.CreateConfiguration();

                    // "/f" follows the file name; the answerer clicks btnOK on the message that
                    // names the file.
                    Program.HandleCommandLine(new[] { szFile, "/f" });

                    Assert.Contains(myAnswer.Seen, s => s.Contains(szFile));
                    // A third configuration loaded from storage proves the rule set was saved, not
                    // only held in memory.
                    CConfiguration myLoaded = Program.CreateConfiguration();
                    myLoaded.LoadConfiguration();
                    Assert.NotNull(myLoaded.FindRuleSetByName("ImportedByCommandLine"));
                }
                finally
                {
                    File.Delete(szFile);
                }
            }
        }

        [Fact]
        public void CommandLineEncodesTextThatDecodesBack()
        {
            // Console output is restored in the finally before any assertion, so a failing call
            // never leaves Console captured.
            TextWriter myOut = Console.Out;
            StringWriter myWriter = new StringWriter();
            using (ClientStart myStart = new ClientStart())
            {
                try
                {
                    Console.SetOut(myWriter);
                    Program.HandleCommandLine(new[] { "/e", "p@ss wörd" });
                }
                finally
                {
                    Console.SetOut(myOut);
                }
            }

            string szLine = myWriter.ToString().Trim();
            Assert.StartsWith("Input string 'p@ss wörd' encrypted into: ", szLine);
            // The encoded text is taken as the last space-separated word: the input's own space
            // comes before "encrypted", so LastIndexOf finds the space after "into:"; this only
            // holds while the encoding contains no space.
            string szEncoded = szLine.Substring(szLine.LastIndexOf(' ') + 1);
            Assert.NotEqual("p@ss wörd", szEncoded);
            Assert.Equal("p@ss wörd", CMisc.TelvizoDescryptString(szEncoded));
        }

        [Fact]
        public void MyMessageBoxReturnsOkForYesAndFlipsItsSettingOnDontAskAgain()
        {
            using (ClientStart myStart = new ClientStart())
            {
                // Starts at 0; the first answerer ticks every checkbox and then clicks btnYes,
                // which MyMessageBox returns as OK.
                telvizo.configuration.client.Properties.Settings.Default.bRuleWarning = 0;
                DialogResult myResult;
                using (new DialogAnswerer("btnYes", f => { foreach (CheckBox c in DialogAnswerer.AllControls(f).OfType<CheckBox>()) c.Checked = true; }))
                    myResult = CMisc.MyMessageBox(null, "t", "delete?", true, "bRuleWarning", MessageBoxIcon.Question);
                Assert.Equal(DialogResult.OK, myResult);
                // Without a setting name and with YesNo buttons, the answer No is returned
                // unchanged.
                using (new DialogAnswerer("btnNo"))
                    myResult = CMisc.MyMessageBox(null, "t", "x", false, "", MessageBoxIcon.Question, MoreModes.None, "", "", MessageBoxButtons.YesNo, 300, 200);
                Assert.Equal(DialogResult.No, myResult);
                // The ticked checkbox in the first call is what set the value to 1.
                Assert.Equal(1, telvizo.configuration.client.Properties.Settings.Default.bRuleWarning);
            }
        }

        [Theory]
        [InlineData(0, LicenseKeyBannerKind.NoLicenseData)]
        [InlineData(99, LicenseKeyBannerKind.KeyWrongVersion)]
        [InlineData(-1, LicenseKeyBannerKind.KeyInvalidOrNotForProduct)]
        public void LicenceDecisionRefusesMissingWrongVersionAndInvalidKeys(int nVersion, LicenseKeyBannerKind myExpected)
        {
            using (ClientStart myStart = new ClientStart())
            using (DialogAnswerer myAnswer = new DialogAnswerer("btnOK"))
            {
                // A product code lets a key be decoded; the key is one for another version, or no key at all.
                CLicense.ProductCode = 3;
                CLicense.LicenseName = "Tester";
                // 35230 decodes to version 99 for this name and product code; 1574 decodes to nothing.
                CLicense.nLicenseKey1 = nVersion == 0 ? 0 : nVersion < 0 ? 1574 : 35230;

                // Every check refuses, and across all four calls exactly one modal window opens.
                Assert.False(Globals.myLicenseHelper.CheckRegisterStatus());
                Assert.Equal(myExpected, CLicense.GetLicenseKeyBannerKind());
                Assert.False(Globals.myLicenseHelper.CheckLicenseService(1));
                Assert.False(Globals.myLicenseHelper.CheckProductConfiguration(Globals.myConfiguration));
                Assert.Single(myAnswer.Seen);
            }
        }

        [Fact]
        public void ReloadExceptionClosesTheMainWindowOtherExceptionsAreReported()
        {
            using (ClientStart myStart = new ClientStart())
            using (DialogAnswerer myAnswer = new DialogAnswerer("btnOK"))
            {
                frmMainTemplate myMain = myStart.Start();

                // Any other exception is shown in a message whose texts include "Application", and
                // the window stays visible.
                Program.Application_ThreadException(null, new ThreadExceptionEventArgs(new InvalidOperationException("other")));
                Assert.True(myMain.Visible);
                Assert.Contains(myAnswer.Seen, s => s.Contains("Application"));

                // A ReloadException hides the window; Visible is read only after DoEvents has run
                // the pending messages.
                Program.Application_ThreadException(null, new ThreadExceptionEventArgs(new ReloadException()));
                Application.DoEvents();
                Assert.False(myMain.Visible);
            }
        }
    }
}
