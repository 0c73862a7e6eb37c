/*
 * Keeps the configuration client's process-wide state in static fields, along with the routines
 * that fill that state from the registry and from configuration files. InitApplication prepares
 * time shortcuts and then reads the service registry key, which supplies the registry root, the
 * config file name and the data directory. The import methods read a legacy XML file, a .cfg file
 * or a YAML file into the shared myConfiguration object, so that object must be assigned before
 * any of them runs. HandleCommandLine turns arguments into one import call, asks for confirmation
 * unless forced, saves the configuration on success and reports the result in a message box.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.ServiceProcess;
using System.IO;
using Microsoft.Win32;
using telvizo.configuration.ruleset;
using System.Resources;

namespace telvizo.configuration.client
{
	/// <summary>
	/// Summary description for Globals.
	/// </summary>
	public class Globals
	{

        // Application Variables


        // Pointer to MainFrm (used for callbacks)
        static public frmMainTemplate myMainForm = null;
        /// <summary>
        /// Holds the resource manager the import error dialogs use to look up localized strings.
        /// HandleCommandLine assigns it from the frmMainTemplate type before it runs any import.
        /// </summary>
        static public ComponentResourceManager myMainFormRessources = null;

        // Pointer to Splashscreen (used for callbacks)
        static public frmSplashLoader mySplashForm = null;

        // Configuration
        static public CConfiguration myConfiguration = null;
        static public CLicense myLicenseHelper = null;
        static public bool bConfigurationLoaded = false;

        static public string szAppName 				= "Telvizo Client";
        static public string szRegServiceName 		= "TelvizoService";
        static public string szProductLink 			= "http://www.product.example/";
        static public string szSupportLink 			= "http://www.product.example/support/";


        static public string szApplicationPath;							// Application Root Path e.g. C:\Programms\Telvizo Server
        static public string szApplicationDataSavePath;					// Application Data path e.g. C:\Programms\Telvizo Server\Databases
        static public string szProgramFilesPath;						// e.g. C:\Programms
        /// <summary>
        /// Filled from the registry value of the same name by LoadServicesValues and written back
        /// by SavedServicesValues. The default 0 stays in place when the value is missing.
        /// </summary>
        static public int iAccessMode 				= 0;
        /// <summary>
        /// The three auto-reload settings are read from and saved to the registry under the same
        /// value names. Following the comment on the sleep time, 300 is counted in seconds.
        /// </summary>
        static public int iAutoConfigReloadFromUrl = 0;
        static public int iAutoConfigReloadFromUrlSleepTime = 300; // 5 Minutes
        static public string szAutoConfigReloadFromUrl = "";
        static public string szRegRemoteName 		= "localhost";
        static public bool bRemoteConnected 		= false;
        /// <summary>
        /// Registry path, under HKEY_LOCAL_MACHINE, that LoadServicesValues and SavedServicesValues
        /// both use. It starts empty, so it must be set before either of them is called.
        /// </summary>
        static public string szRegServicesKey 		= "";
        /// <summary>
        /// Loaded from the registry value named "szRegPath", not "szRegRootKey", and saved under
        /// that same name.
        /// </summary>
        static public string szRegRootKey 			= "";
        static public string szRegBaseKey 			= "";
        static public string szRegDataKey 			= "";
        static public string szFileConfig 			= "";
        /// <summary>
        /// Set through SetDataDirectory so that it always ends in a backslash. Assigning the field
        /// directly skips that step.
        /// </summary>
        static public string szDataDirectory 		= "";
        static public bool	bDebugEnabled			= false;
        static public string szDebugFileName 		= "";			
        static public int	nCircularLogging		= 0;			
        
        static public string szHelpFile;

        // Layout defines for better rewriting of the gui
        static public int iDefaultControlHeight		= 18;
        static public int iDefaultControlHeightSpace = 4;
        static public int iDefaultControlLeft		= 5;
        static public int iDefaultControlWidthSpace = 4;
        static public int iDefaultControlRightSpace = 16;
        static public int iDefaultButtonWidht		= 80;
        static public int iDefaultButtonHeight		= 22;
        static public int iDefaultTextboxWidth		= 80;
        static public int iDefaultLableWidth		= 30;
        
        static public bool bMibsLoaded			= false;
        static public string szXmlMibs			= "";

        
        /// <summary>
        /// Adds a trailing backslash so callers can append a file name directly. For example,
        /// "D:\Data" becomes "D:\Data\", while "D:\Data\" is kept as it is. A null argument throws
        /// when EndsWith is called.
        /// </summary>
        static public void SetDataDirectory(string szNewDataDir)
        {
            szDataDirectory = szNewDataDir;
            
            if ( !szDataDirectory.EndsWith("\\") ) szDataDirectory += "\\";
        }


        /// <summary>
        /// Order matters here: time shortcuts first, then the registry service values, which later
        /// configuration loading depends on.
        /// </summary>
        static public void InitApplication()
        {
            CTimeHelper.InitTimeShortcuts();
            LoadServicesValues();
        }


        // Loads all settings that have prior been entered by an administrator into the registry. 
        // Has to be called prior to loading the general configuration!
        static public void LoadServicesValues()
        {

            string        szKey     = "";
            object        szValue   = null;
            RegistryKey   hKey      = null;

            try
            {
                szKey 	= Globals.szRegServicesKey;

                // OpenSubKey opens the key read-only and returns null when the key does not exist.
                // In that case every global keeps its default.
                hKey	= Registry.LocalMachine.OpenSubKey(szKey);

                if (hKey != null) 
                {
                    // Each value is assigned only if it is present. The (int) casts throw if the
                    // registry holds another type, and the catch below then skips the remaining
                    // values, so those keep their previous contents.
                    szValue = hKey.GetValue("iAccessMode");
                    if (szValue != null)
                        Globals.iAccessMode = (int)szValue;

                    szValue = hKey.GetValue("szRegPath");
                    if (szValue != null)
                        Globals.szRegRootKey = (string)szValue;

                    szValue = hKey.GetValue("szFileConfig");
                    if (szValue != null)
                        Globals.szFileConfig = (string)szValue;

                    szValue = hKey.GetValue("szDataDirectory");
                    // The data directory goes through SetDataDirectory so it gets the trailing
                    // backslash.
                    if (szValue != null)
                        Globals.SetDataDirectory((string)szValue);

                    szValue = hKey.GetValue("iAutoConfigReloadFromUrl");
                    if (szValue != null)
                        Globals.iAutoConfigReloadFromUrl = (int)szValue;


                    szValue = hKey.GetValue("iAutoConfigReloadFromUrlSleepTime");
                    if (szValue != null)
                        Globals.iAutoConfigReloadFromUrlSleepTime = (int)szValue;

                    szValue = hKey.GetValue("szAutoConfigReloadFromUrl");
                    if (szValue != null)
                        Globals.szAutoConfigReloadFromUrl = (string)szValue;
                }
            }
            catch(Exception e) 
            {
                // The failure is reported and not rethrown, so startup continues with whatever
                // values were read before the error.
                CMisc.HandleException("ReadServicesValues",e,false, false); 			
            }
            finally 
            {
            }
        }


        /// <summary>
        /// Writes all seven service values back under szRegServicesKey. CreateSubKey opens the key
        /// for writing and creates it if it is missing, which needs write access to
        /// HKEY_LOCAL_MACHINE. Any failure goes to HandleException.
        /// </summary>
        static public void SavedServicesValues()
        {
            string        szKey      = "";

            RegistryKey   hKey       = null;

            try
            {
                szKey 	= Globals.szRegServicesKey;

                hKey	= Registry.LocalMachine.CreateSubKey(szKey);

                if (hKey != null) 
                {
                    // Passing an int to SetValue stores a DWORD and passing a string stores a
                    // string value, matching the casts LoadServicesValues applies when reading
                    // them back.
                    hKey.SetValue("iAccessMode",(int) Globals.iAccessMode);
                    hKey.SetValue("szRegPath",(string) Globals.szRegRootKey);
                    hKey.SetValue("szFileConfig",(string) Globals.szFileConfig);
                    // The stored data directory already carries the trailing backslash added by
                    // SetDataDirectory.
                    hKey.SetValue("szDataDirectory",(string) Globals.szDataDirectory);

                    hKey.SetValue("iAutoConfigReloadFromUrl",(int) Globals.iAutoConfigReloadFromUrl);
                    hKey.SetValue("iAutoConfigReloadFromUrlSleepTime",(int) Globals.iAutoConfigReloadFromUrlSleepTime);
                    hKey.SetValue("szAutoConfigReloadFromUrl",(string) Globals.szAutoConfigReloadFromUrl);
                }
            }
            catch(Exception e) 
            {
                CMisc.HandleException("SavedServicesValues",e,false, true); 			
            }
            finally
            {
            }
        }

        /// <summary>
        /// Import configuration from an old XML style config into our own registry
        /// </summary>
        static public bool ImportFromTelvizoConfig(string szFilename, ConfigImportScope scope = ConfigImportScope.Full)
        {
            // Base path of the file. "C:\cfg\main.cfg" gives "C:\cfg". For "main.cfg", or a name
            // whose only backslash is at index 0, the base path stays ".\".
            string szBaseFilePath = ".\\";
            // Get postion of last "\" in file name
            if (szFilename.LastIndexOf('\\') > 0) szBaseFilePath = szFilename.Substring(0, szFilename.LastIndexOf('\\'));


            // Load  configuration rules
            CConfigReaderFile myConfigRules = new CConfigReaderFile(szFilename, szBaseFilePath, myConfiguration);

            // Services-only scope. The live service and rule-set lists are cleared first, and the
            // reader then appends into them directly. Parsed time periods go into a throwaway
            // list, and general entries are left untouched. If LoadConfigurationFile throws, the
            // exception reaches the caller after the finally block; otherwise the method returns
            // true.
            if (scope == ConfigImportScope.ServicesAndRuleSetsOnly)
            {
                /*
                 * Selective import: Services and RuleSets only
                 * Load into temporary arrays and merge only Services/RuleSets
                 * sections, leaving General/Timeperiods/OIDAliases untouched.
                 */
                myConfiguration.ClearServicesAndRuleSets();
                // Resets the reader's record of skipped unknown items before loading, so the
                // warning shown afterwards covers only this file.
                myConfigRules.ResetSkippedUnknownConfigItems();
                myConfigRules.StartConfigurationLoad();

                try
                {
                    ArrayList tempTimePeriods = new ArrayList();
                    myConfigRules.LoadConfigurationFile(System.IO.Path.GetDirectoryName(szFilename), szFilename,
                        myConfiguration.GetConfigsRuleSets(), myConfiguration.GetConfigsServices(), tempTimePeriods);
                }
                finally
                {
                    // Runs in finally, so the unknown-item warning and EndConfigurationLoad happen
                    // even when loading throws.
                    myConfigRules.ShowUnknownConfigItemsWarningIfNeeded();
                    myConfigRules.EndConfigurationLoad();
                }
                return true;
            }

            // Full import or Full-but-preserve-license: full configuration replacement
            CConfigEntry oldLicenseEntry = null;
            // The current license entry is saved before ResetConfiguration wipes it. It is put
            // back only if the load returned true and an entry existed.
            if (scope == ConfigImportScope.FullPreserveLicense)
                oldLicenseEntry = myConfiguration.FindConfigGeneral("General.License");

            myConfiguration.ResetConfiguration();

            // Load accounts, paths, etc.
            bool result = myConfigRules.LoadConfiguration();

            if (result && scope == ConfigImportScope.FullPreserveLicense && oldLicenseEntry != null)
                myConfiguration.ReplaceGeneralLicenseEntry(oldLicenseEntry);

            return result;
        }
        /// <summary>
        /// Parses the whole file into local lists and returns only the rule sets. Services and time
        /// periods are parsed but discarded, and the live lists are not passed to the reader.
        /// </summary>
        static public ArrayList ImportRuleSetsFromTelvizoConfig(string szFilename)
        {
			ArrayList tempRuleSets = new ArrayList();
			ArrayList tempServices = new ArrayList();
			ArrayList tempTimePeriods = new ArrayList();
			
			string szBaseFilePath = ".\\";
            // Get postion of last "\" in file name
            if (szFilename.LastIndexOf('\\') > 0) szBaseFilePath = szFilename.Substring(0, szFilename.LastIndexOf('\\'));

            // Load  configuration rules
            CConfigReaderFile myConfigRules = new CConfigReaderFile(szFilename, szBaseFilePath, myConfiguration);

            // Starts the load and shows the unknown-item warning, but with no try/finally, so an
            // exception from LoadConfigurationFile skips the warning and reaches the caller.
            myConfigRules.ResetSkippedUnknownConfigItems();
            myConfigRules.StartConfigurationLoad();
			myConfigRules.LoadConfigurationFile(System.IO.Path.GetDirectoryName(szFilename), szFilename, tempRuleSets, tempServices, tempTimePeriods);
            myConfigRules.ShowUnknownConfigItemsWarningIfNeeded();
			
			return tempRuleSets;
        }

        /// <summary>
        /// Same parse as ImportRuleSetsFromTelvizoConfig, but returns only the services and
        /// discards the rule sets and time periods.
        /// </summary>
        static public ArrayList ImportSevicesFromTelvizoConfig(string szFilename)
        {
			ArrayList tempRuleSets = new ArrayList();
			ArrayList tempServices = new ArrayList();
			ArrayList tempTimePeriods = new ArrayList();
			
			string szBaseFilePath = ".\\";
            // Get postion of last "\" in file name
            if (szFilename.LastIndexOf('\\') > 0) szBaseFilePath = szFilename.Substring(0, szFilename.LastIndexOf('\\'));

            // Load  configuration rules
            CConfigReaderFile myConfigRules = new CConfigReaderFile(szFilename, szBaseFilePath, myConfiguration);

            myConfigRules.ResetSkippedUnknownConfigItems();
            myConfigRules.StartConfigurationLoad();
			myConfigRules.LoadConfigurationFile(System.IO.Path.GetDirectoryName(szFilename), szFilename, tempRuleSets, tempServices, tempTimePeriods);
            myConfigRules.ShowUnknownConfigItemsWarningIfNeeded();
			
			return tempServices;
        }

        /// <summary>
        /// Reads the file as raw bytes, builds a tree with CMinimalYamlParser and lets the reader
        /// walk it. Unlike the .cfg path, the live configuration is changed only after a successful
        /// parse. A bad file therefore returns false and leaves the current configuration as it
        /// was.
        /// </summary>
        static public bool ImportFromYamlConfig(string szFilename, ConfigImportScope scope = ConfigImportScope.Full)
        {
            string szBaseFilePath = ".\\";
            if (szFilename.LastIndexOf('\\') > 0)
                szBaseFilePath = szFilename.Substring(0, szFilename.LastIndexOf('\\'));

            CConfigReaderYaml reader = new CConfigReaderYaml(szFilename, szBaseFilePath, myConfiguration);

            // Parsed services and rule sets stay in local lists until parsing succeeds. Only then
            // are the live lists cleared and refilled. Parsed time periods are discarded.
            if (scope == ConfigImportScope.ServicesAndRuleSetsOnly)
            {
                /*
                 * Selective import: Services and RuleSets only.
                 * Load into temporary arrays and merge Services/RuleSets only,
                 * leaving General/Timeperiods/OIDAliases untouched.
                 */
                ArrayList tempRuleSets = new ArrayList();
                ArrayList tempServices = new ArrayList();
                ArrayList tempTimePeriods = new ArrayList();

                reader.ResetSkippedUnknownConfigItems();
                reader.StartConfigurationLoad();
                bool loadOk = false;
                try
                {
                    byte[] yamlBytes = System.IO.File.ReadAllBytes(szFilename);
                    CMinimalYamlNode root = CMinimalYamlParser.Parse(yamlBytes, szFilename);
                    reader.LoadYamlConfigurationFile(
                        System.IO.Path.GetDirectoryName(szFilename),
                        szFilename,
                        root,
                        0,
                        tempRuleSets,
                        tempServices,
                        tempTimePeriods);
                    loadOk = true;
                }
                catch (Exception ex)
                {
                    // The error dialog appears only when a main form is set. Either way the
                    // exception is written to debug output and the method returns false.
                    if (myMainForm != null)
                    {
                        CMisc.ShowErrorDialog(CLanguage.GetStringFromRessource("szErrorLoadingConfiguration", "szErrorLoadingConfiguration", myMainFormRessources),
                            CLanguage.GetStringFromRessource("szErrorLoadingConfigurationText", "szErrorLoadingConfigurationText", myMainFormRessources) + ex.ToString());
                    }
                    CDebugHelper.DebugOutput(ex);
                }
                finally
                {
                    reader.ShowUnknownConfigItemsWarningIfNeeded();
                    reader.EndConfigurationLoad();
                }

                // Returning false here leaves the current services and rule sets untouched.
                if (!loadOk) return false;

                // Clear existing, then append parsed entries (only Services/RuleSets kept)
                myConfiguration.ClearServicesAndRuleSets();
                // The foreach casts each element, so the reader must have filled tempServices with
                // CConfigEntry objects and tempRuleSets with CConfigRuleSet objects.
                foreach (CConfigEntry entry in tempServices)
                    myConfiguration.GetConfigsServices().Add(entry);
                foreach (CConfigRuleSet entry in tempRuleSets)
                    myConfiguration.GetConfigsRuleSets().Add(entry);

                return true;
            }

            // Full import or Full-but-preserve-license: full configuration replacement.
            CConfigEntry oldLicenseEntry = null;
            // The license entry is captured before the reset so FullPreserveLicense can put it
            // back after the new entries are in place.
            if (scope == ConfigImportScope.FullPreserveLicense)
                oldLicenseEntry = myConfiguration.FindConfigGeneral("General.License");

            ArrayList tempRuleSets2 = new ArrayList();
            ArrayList tempServices2 = new ArrayList();
            // In this call the third list collects entries that end up in the general section; the
            // other YAML calls use that slot for time periods.
            ArrayList tempGeneral = new ArrayList();

            reader.ResetSkippedUnknownConfigItems();
            reader.StartConfigurationLoad();
            bool loadOk2 = false;
            try
            {
                byte[] yamlBytes2 = System.IO.File.ReadAllBytes(szFilename);
                CMinimalYamlNode root2 = CMinimalYamlParser.Parse(yamlBytes2, szFilename);
                reader.LoadYamlConfigurationFile(
                    System.IO.Path.GetDirectoryName(szFilename),
                    szFilename,
                    root2,
                    0,
                    tempRuleSets2,
                    tempServices2,
                    tempGeneral);
                loadOk2 = true;
            }
            catch (Exception ex)
            {
                if (myMainForm != null)
                {
                    CMisc.ShowErrorDialog(CLanguage.GetStringFromRessource("szErrorLoadingConfiguration", "szErrorLoadingConfiguration", myMainFormRessources),
                        CLanguage.GetStringFromRessource("szErrorLoadingConfigurationText", "szErrorLoadingConfigurationText", myMainFormRessources) + ex.ToString());
                }
                CDebugHelper.DebugOutput(ex);
            }
            finally
            {
                reader.ShowUnknownConfigItemsWarningIfNeeded();
                reader.EndConfigurationLoad();
            }

            // A parse or load failure returns false before ResetConfiguration, so the old
            // configuration survives.
            if (!loadOk2) return false;

            // Replaces the whole configuration: it resets it, then adds the general entries,
            // services and rule sets from the file, in that order.
            myConfiguration.ResetConfiguration();
            foreach (CConfigEntry entry in tempGeneral)
                myConfiguration.GetConfigsGeneral().Add(entry);
            foreach (CConfigEntry entry in tempServices2)
                myConfiguration.GetConfigsServices().Add(entry);
            foreach (CConfigRuleSet entry in tempRuleSets2)
                myConfiguration.GetConfigsRuleSets().Add(entry);

            // These two calls run on the newly loaded entries, and the preserved license is
            // applied only afterwards.
            myConfiguration.EnsureMissingGeneralEntries();
            myConfiguration.RefreshLicenseAndDebugGlobals();

            if (scope == ConfigImportScope.FullPreserveLicense && oldLicenseEntry != null)
                myConfiguration.ReplaceGeneralLicenseEntry(oldLicenseEntry);

            return true;
        }

        /// <summary>
        /// Returns the rule sets parsed from a YAML file. It does not catch exceptions, so parse
        /// and read errors reach the caller, after the finally block has ended the load.
        /// </summary>
        static public ArrayList ImportRuleSetsFromYamlConfig(string szFilename)
        {
            ArrayList tempRuleSets = new ArrayList();
            ArrayList tempServices = new ArrayList();
            ArrayList tempTimePeriods = new ArrayList();

            string szBaseFilePath = ".\\";
            if (szFilename.LastIndexOf('\\') > 0)
                szBaseFilePath = szFilename.Substring(0, szFilename.LastIndexOf('\\'));

            CConfigReaderYaml reader = new CConfigReaderYaml(szFilename, szBaseFilePath, myConfiguration);
            reader.ResetSkippedUnknownConfigItems();
            reader.StartConfigurationLoad();
            try
            {
                byte[] yamlBytes = System.IO.File.ReadAllBytes(szFilename);
                CMinimalYamlNode root = CMinimalYamlParser.Parse(yamlBytes, szFilename);
                reader.LoadYamlConfigurationFile(
                    System.IO.Path.GetDirectoryName(szFilename),
                    szFilename,
                    root,
                    0,
                    tempRuleSets,
                    tempServices,
                    tempTimePeriods);
            }
            finally
            {
                reader.ShowUnknownConfigItemsWarningIfNeeded();
                reader.EndConfigurationLoad();
            }

            return tempRuleSets;
        }

        /// <summary>
        /// Same as ImportRuleSetsFromYamlConfig, but returns the parsed services instead of the
        /// rule sets.
        /// </summary>
        static public ArrayList ImportSevicesFromYamlConfig(string szFilename)
        {
            ArrayList tempRuleSets = new ArrayList();
            ArrayList tempServices = new ArrayList();
            ArrayList tempTimePeriods = new ArrayList();

            string szBaseFilePath = ".\\";
            if (szFilename.LastIndexOf('\\') > 0)
                szBaseFilePath = szFilename.Substring(0, szFilename.LastIndexOf('\\'));

            CConfigReaderYaml reader = new CConfigReaderYaml(szFilename, szBaseFilePath, myConfiguration);
            reader.ResetSkippedUnknownConfigItems();
            reader.StartConfigurationLoad();
            try
            {
                byte[] yamlBytes = System.IO.File.ReadAllBytes(szFilename);
                CMinimalYamlNode root = CMinimalYamlParser.Parse(yamlBytes, szFilename);
                reader.LoadYamlConfigurationFile(
                    System.IO.Path.GetDirectoryName(szFilename),
                    szFilename,
                    root,
                    0,
                    tempRuleSets,
                    tempServices,
                    tempTimePeriods);
            }
            finally
            {
                reader.ShowUnknownConfigItemsWarningIfNeeded();
                reader.EndConfigurationLoad();
            }

            return tempServices;
        }

        /// <summary>
        /// Resets the configuration before loading, so if LoadConfiguration returns false the
        /// configuration is left reset. That result is returned to the caller.
        /// </summary>
        static public bool ImportFromXmlLegacyConfig(string szFilename)
        {
            CConfigReaderXml myConfigXml = new CConfigReaderXml(szFilename, myConfiguration);
            myConfiguration.ResetConfiguration();
            return myConfigXml.LoadConfiguration();
        }

        /// <summary>
        /// Arguments are checked in this order: import scope, then file extension, then /f and /e.
        /// Any file argument starts an import, preceded by a confirmation prompt unless /f is
        /// given. Arguments without a file return without showing any UI.
        /// </summary>
        static public void HandleCommandLine(string[] args)
        {
            bool bTelvizoOldXmlConfig			= false;

            bool bTelvizoConfig					= false;

            bool bTelvizoYamlConfig				= false;

            bool bForceImport					= false;

            bool bEncrypt                       = false;

            ConfigImportScope importScope = ConfigImportScope.Full;

            CMisc.AttachConsole(-1);

            string fileTest						= "";
			
            // Each argument is trimmed first, so exact-match tests such as "/f" also accept padded
            // input. When several file arguments are given, fileTest keeps the last one.
            for (int i=0; i < args.Length; i++)
            {
                // Test for /importScope: parameter
                string argTrimmed = args[i].Trim();
                // Case-insensitive prefix. The value is trimmed and lowercased, so "/importScope:
                // Services-RuleSets" selects ServicesAndRuleSetsOnly. An unknown value keeps the
                // scope set earlier.
                if (argTrimmed.StartsWith("/importScope:", StringComparison.OrdinalIgnoreCase))
                {
                    string scopeValue = argTrimmed.Substring("/importScope:".Length).Trim().ToLowerInvariant();
                    if (scopeValue == "full")
                        importScope = ConfigImportScope.Full;
                    else if (scopeValue == "services-rulesets" || scopeValue == "servicesrulesets")
                        importScope = ConfigImportScope.ServicesAndRuleSetsOnly;
                    else if (scopeValue == "full-no-license" || scopeValue == "fullnolicense")
                        importScope = ConfigImportScope.FullPreserveLicense;
                    continue;
                }

                // Test for XML Config File
                if (argTrimmed.IndexOf(".xml", StringComparison.OrdinalIgnoreCase) > 0)
                {
                    bTelvizoOldXmlConfig		= true;
                    fileTest					= argTrimmed;
                    continue;
                }

                if (argTrimmed.IndexOf(".cfg", StringComparison.OrdinalIgnoreCase) > 0)
                {
                    bTelvizoConfig				= true;
                    fileTest					= argTrimmed;
                    continue;
                }

                // Both ".yaml" and ".yml" select the YAML importer.
                if (argTrimmed.IndexOf(".yaml", StringComparison.OrdinalIgnoreCase) > 0 ||
                    argTrimmed.IndexOf(".yml", StringComparison.OrdinalIgnoreCase) > 0)
                {
                    bTelvizoYamlConfig = true;
                    fileTest = argTrimmed;
                    continue;
                }

				
				// Force import without user confirmation
				if (argTrimmed == "/f")
				{
					bForceImport			= true;
					continue;
				}

				if (argTrimmed == "/e")
				{
					// The flag is never cleared. Every later argument not matched by an earlier
					// test is encrypted and printed, so "/e one two" prints two lines.
					bEncrypt                = true; continue; // Next parameter is plaintext
				}

                if (bEncrypt)
                {
					string sEncrypted = CMisc.TelvizoEncryptString(argTrimmed);
                    System.Console.Write("\n");
                    System.Console.WriteLine("Input string '" + argTrimmed + "' encrypted into: " + sEncrypted);
				}


                // Unknown parameter, ignore
            }

            // Without a file argument, the loop may still have printed encrypted strings, but
            // nothing is imported.
            if (!bTelvizoOldXmlConfig && !bTelvizoConfig && !bTelvizoYamlConfig) return; // This is not a parameter to import a configuration file


            // Strings are loaded from the main form's resources and stored globally so the YAML
            // import error dialog can use them.
            ComponentResourceManager resources= new ComponentResourceManager(typeof(frmMainTemplate));
			Globals.myMainFormRessources	= resources;	
					
            DialogResult Result = DialogResult.Yes ;
			

            // With /f, Result stays Yes and no prompt is shown.
            if (!bForceImport)
            {
                //  Load MessageBox 
                //
                Result = CMisc.MyMessageBox(null,
                    CLanguage.GetStringFromRessource("szDoYouWantToImport",
                            "szDoYouWantToImport",
                            resources)  ,
                        CLanguage.GetStringFromRessource("szDoYouWantToImportFromFile",
                            "szDoYouWantToImportFromFile",
                            resources)  + fileTest, 
                        false, 
                        "",
                        MessageBoxIcon.Exclamation,
                        MessageBoxButtons.YesNo );

		        if (Result == DialogResult.No || Result == DialogResult.Cancel) 
            	{
				return; // User aborted, return
			}
			
            }


			// Shows a wait window without a parent form. CheckTimer and Application.DoEvents run
			// before the import so the window can process its pending messages while the import
			// blocks this thread.
			CWaitWindowHelper m_waitWindowHelper	= new CWaitWindowHelper();


			//  Update text on label
			//
			m_waitWindowHelper.szDetail				= CLanguage.GetStringFromRessource("szImportingConfiguration",
													  "szImportingConfiguration",
													  resources);
			m_waitWindowHelper.myParentForm			= null;
							   m_waitWindowHelper.nSecondsDelay	= 0;
			//  Refresh label text
			//
			m_waitWindowHelper.CheckTimer();
			Application.DoEvents();
			
			//  Threaded process
			//
			try
			{
				// The import runs on this thread. The wait cursor is restored in finally whatever
				// the outcome.
				Cursor.Current = Cursors.WaitCursor;

                // Only one importer runs. If several extension flags are set, XML wins over .cfg,
                // and .cfg wins over YAML. The scope argument applies only to the .cfg and YAML
                // importers.
                if (bTelvizoOldXmlConfig)
                {
                    // A false result becomes an exception carrying a localized message, so a
                    // single catch reports every failure.
                    if (!ImportFromXmlLegacyConfig(fileTest)) throw new Exception(CLanguage.GetStringFromRessource("szImportXMLfailed", "szImportXMLfailed", resources));
                }
                else if (bTelvizoConfig)
                {
                    if (!ImportFromTelvizoConfig(fileTest, importScope)) throw new Exception(CLanguage.GetStringFromRessource("szImportCfgfailed", "szImportCfgfailed", resources));
                }
                else if (bTelvizoYamlConfig)
                {
                    if (!ImportFromYamlConfig(fileTest, importScope)) throw new Exception(CLanguage.GetStringFromRessource("szImportYamlfailed", "szImportYamlfailed", resources));
                }


				// The configuration is saved only after the import succeeded. A failed import
				// skips the save.
				myConfiguration.SaveConfiguration();

				// The wait window is closed before the success message so it does not stay open
				// behind the message box.
				m_waitWindowHelper.AbortThread();

                CMisc.MyMessageBox(null,
                    CLanguage.GetStringFromRessource("szImportConfigTitle",
                            "szImportConfigTitle",
                            resources)  ,
                        CLanguage.GetStringFromRessource("szImportConfigSuccess",
                            "szImportConfigSuccess",
                            resources)+ fileTest,
                        false, 
                        "",
                        MessageBoxIcon.Asterisk,
                        MessageBoxButtons.OK );

			}
			catch (Exception ex)
			{
				// The failure path closes the wait window too, then shows the file name and the
				// exception text.
				m_waitWindowHelper.AbortThread();
                CMisc.MyMessageBox(null,
                    CLanguage.GetStringFromRessource("szImportConfigTitle",
                            "szImportConfigTitle",
                            resources)  ,
                        CLanguage.GetStringFromRessource("szImportConfigFailed",
                            "szImportConfigFailed",
                            resources) + fileTest + "\r\n" + ex.ToString() ,
                        false, 
                        "",
                        MessageBoxIcon.Hand,
                        MessageBoxButtons.OK );

			}
			finally
			{
				Cursor.Current = Cursors.Default;

			}

            return;
        }
	}

}
