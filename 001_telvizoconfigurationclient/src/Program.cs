// Program: the client's start. Sets the registry globals and the licence helper, loads the
// configuration definitions, handles the command line, shows the splash while the configuration
// loads and runs the main window; a ReloadException closes the window and starts it again.
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace telvizo.configuration.client
{
    static class Program
    {
        private const string SZ_CONFIGDEFS_PREFIX = "telvizo.configuration.client.xml.configdefs.";

        // Set when a ReloadException asked for the main window to be started again.
        private static bool m_bReload = false;

        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            Application.ThreadException += Application_ThreadException;

            // The language chosen in the options (frmClientOptions) applies from the next start on.
            if (!string.IsNullOrEmpty(Properties.Settings.Default.szLanguageCode))
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(Properties.Settings.Default.szLanguageCode, true);

            string[] myArgs = args;
            do
            {
                m_bReload = false;
                frmSplashLoader mySplash = null;
                try
                {
                    InitGlobals();
                    CreateConfiguration();

                    // The command line (import, "/e") is handled at the first start only.
                    if (myArgs.Length > 0)
                        HandleCommandLine(myArgs);
                    myArgs = new string[0];

                    mySplash = new frmSplashLoader();
                    mySplash.Show();
                    Application.DoEvents();
                    Globals.mySplashForm = mySplash;

                    frmMainTemplate myMainForm = CreateMainWindow(mySplash);
                    // The splash stays until the main window has loaded (frmMainTemplate_Load reports to it).
                    myMainForm.Shown += delegate { CloseSplash(); };
                    Application.Run(myMainForm);
                }
                catch (ReloadException)
                {
                    m_bReload = true;
                }
                catch (Exception ex)
                {
                    CMisc.HandleException("Main", ex);
                }
                finally
                {
                    CloseSplash();
                    Globals.myMainForm = null;
                }
            }
            while (m_bReload);
        }

        /// <summary>A ReloadException from a handler closes the main window, so Main starts it again;
        /// every other exception is reported.</summary>
        internal static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            if (e.Exception is ReloadException)
            {
                m_bReload = true;
                frmMainTemplate myMainForm = Globals.myMainForm;
                if (myMainForm != null && !myMainForm.IsDisposed)
                    myMainForm.BeginInvoke(new MethodInvoker(myMainForm.Close));
                return;
            }
            CMisc.HandleException("Application", e.Exception);
        }

        private static void CloseSplash()
        {
            if (Globals.mySplashForm != null)
            {
                Globals.mySplashForm.Close();
                Globals.mySplashForm = null;
            }
        }

        /// <summary>The registry key globals, the help file and the licence helper (before anything
        /// is loaded: every reader checks the licence).</summary>
        internal static void InitGlobals()
        {
            Globals.szRegRootKey = "SOFTWARE\\Telvizo";
            Globals.szRegBaseKey = Globals.szRegServiceName;
            Globals.szRegDataKey = Globals.szRegServiceName + "Data";
            Globals.szRegServicesKey = "SYSTEM\\CurrentControlSet\\Services\\" + Globals.szRegServiceName;
            Globals.szHelpFile = Path.Combine(Application.StartupPath, Globals.szRegServiceName + ".chm");
            Globals.myLicenseHelper = new CClientLicense();
        }

        /// <summary>InitApplication, then a configuration holding every embedded definition
        /// (xml/configdefs/&lt;Type&gt;.&lt;Name&gt;.xml), kept in Globals.myConfiguration.</summary>
        internal static CConfiguration CreateConfiguration()
        {
            Globals.InitApplication();

            CConfiguration myConfiguration = new CConfiguration();
            foreach (string szResource in Assembly.GetExecutingAssembly().GetManifestResourceNames())
            {
                if (!szResource.StartsWith(SZ_CONFIGDEFS_PREFIX) || !szResource.EndsWith(".xml"))
                    continue;
                string szConfigID = szResource.Substring(SZ_CONFIGDEFS_PREFIX.Length, szResource.Length - SZ_CONFIGDEFS_PREFIX.Length - 4);
                int nDot = szConfigID.IndexOf('.');
                int nType = nDot > 0 ? Array.IndexOf(CConfiguration.ConfigTypeText, szConfigID.Substring(0, nDot)) : -1;
                if (nType >= 0)
                    myConfiguration.AddConfigDefinition(szConfigID.Substring(nDot + 1), (ConfigType)nType);
            }

            Globals.myConfiguration = myConfiguration;
            return myConfiguration;
        }

        /// <summary>Globals.HandleCommandLine on the loaded configuration: an import replaces or
        /// merges into the stored configuration (keeping its licence or general settings by scope)
        /// and saves it. The window then starts on a configuration of its own.</summary>
        internal static void HandleCommandLine(string[] args)
        {
            Globals.myConfiguration.LoadConfiguration();
            Globals.HandleCommandLine(args);
            CreateConfiguration();
        }

        /// <summary>Creates the main window on Globals.myConfiguration, loaded (reporting to the
        /// splash) and ready to be shown.</summary>
        internal static frmMainTemplate CreateMainWindow(frmSplashLoader mySplash)
        {
            frmMain myMainForm = new frmMain(Globals.myConfiguration, mySplash);
            myMainForm.SetServiceName(Globals.szRegServiceName);
            myMainForm.SetServiceExe(Globals.szRegServiceName);
            myMainForm.UpdateLicenseLabel();
            return myMainForm;
        }
    }

    /// <summary>The configurator's main window: frmMainTemplate on the configuration it loads,
    /// with the product's Help items.</summary>
    public class frmMain : frmMainTemplate
    {
        public frmMain(CConfiguration myConfig, frmSplashLoader mySplash)
        {
            myConfiguration = myConfig;
            // The reader shows on this window where it connected, in its resources' words.
            Globals.myMainForm = this;
            Globals.myMainFormRessources = myResources;
            myConfig.LoadConfiguration(mySplash);

            // No events from the controls while the tree is built, as on Reset changes.
            SetOnInit(true);
            InitTreeView();
            InitContextMenus(myConfig);
            SetOnInit(false);

            mnuHelpOnlineSupport.Click += mnuHelpSupport_Click;
            mnuHelpRequestSupport.Click += mnuHelpSupport_Click;
            mnuHelpAbout.Click += delegate
            {
                CMisc.ShowInfoDialog(Globals.szAppName, Globals.szAppName + " " + GetType().Assembly.GetName().Version, this);
            };
        }

        private void mnuHelpSupport_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start(Globals.szSupportLink);
            }
            catch (Exception ex)
            {
                CMisc.HandleException("mnuHelpSupport_Click " + Globals.szSupportLink, ex);
            }
        }
    }
}
