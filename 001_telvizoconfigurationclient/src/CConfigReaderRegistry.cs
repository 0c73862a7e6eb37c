/*
 * Loads and saves a configuration model to the Windows registry: general entries, services, and
 * rule sets with their rules, actions and nested filters. The constructor fixes the base and data
 * key paths and picks either the local or a remote HKLM hive, and it updates the shared Globals
 * connection state. LoadConfiguration walks the General, Services and RuleSets subkeys and turns
 * numbered value names and subkeys such as IS1, RS1, R1, A1 and F1 into entries. SaveConfiguration
 * writes the same layout back. Both delegate per setting type to GetConfigSettingFromRegistry and
 * SetConfigSettingInRegistry, which recurse through groups, multi subkeys, enum values and split
 * 64-bit integers. Data settings are kept apart from ordinary settings and live under a second key
 * named by each service's szMyGuid value.
 */
using System;
using System.Data;
using System.Collections;
using Microsoft.Win32;
using System.Resources;
using System.ServiceProcess;
using System.Windows.Forms;
using System.Security;

namespace telvizo.configuration.client
{
    /// <summary>
    /// This Class is responsible for loading/saving the configuration from/into the Windows Registry.
    /// </summary>
    public class CConfigReaderRegistry : CConfigReader
    {
        /// <summary>
        /// Path below the hive root that holds the General, Services and RuleSets subkeys. The
        /// constructor has already applied any Wow6432Node rewrite before storing it.
        /// </summary>
        private string m_szRegBaseKey = "";
        /// <summary>
        /// Path below the hive root under which each service's data settings live, at
        /// Services\&lt;szMyGuid&gt; (see GetDataRegistryKey).
        /// </summary>
        private string m_szRegDataKey = "";
        /// <summary>
        /// Hive root for every read and write in this class. It starts as local HKLM. The
        /// constructor may swap it for a remote hive, and LoadConfiguration swaps it back to local
        /// HKLM when the remote hive fails.
        /// </summary>
        private Microsoft.Win32.RegistryKey myLocalMachine = Microsoft.Win32.Registry.LocalMachine;
        
        /// <summary>
        /// Config version read from General\nConfigVersion on load (1 when the value is missing).
        /// SaveConfiguration increments it before writing, so a loaded 5 is saved as 6. If General
        /// was never loaded it stays 0, and the first save writes 1.
        /// </summary>
        private int m_nConfigVersion = 0;
            
        // Accessor Methods
        public string GetRegBaseKey( )
        {
            return m_szRegBaseKey;
        }
        /// <summary>
        /// Stores the path unchanged; only the constructor applies the 64-bit Wow6432Node rewrite.
        /// </summary>
        public void SetRegBaseKey( string newVal )
        {
            m_szRegBaseKey = newVal;
        }

        public string GetRegDataKey( )
        {
            return m_szRegDataKey;
        }
        /// <summary>
        /// Stores the path unchanged; GetDataRegistryKey appends \Services\&lt;guid&gt; to it on
        /// each use.
        /// </summary>
        public void SetRegDataKey( string newVal )
        {
            m_szRegDataKey = newVal;
        }

        // Constructor
        public CConfigReaderRegistry( string szRegBaseKey, string szRegDataKey, CConfiguration myConfiguration )
        {
            // In a 64-bit process every "SOFTWARE\" in both paths becomes "SOFTWARE\Wow6432Node\",
            // so "SOFTWARE\X\Config" turns into "SOFTWARE\Wow6432Node\X\Config". Replace is
            // case-sensitive, so a path spelled "Software\" is left as it is.
            if ( telvizo.configuration.client.CMisc.Is64BitProcess() )
            {
                szRegBaseKey = szRegBaseKey.Replace("SOFTWARE\\", "SOFTWARE\\Wow6432Node\\");
                szRegDataKey = szRegDataKey.Replace("SOFTWARE\\", "SOFTWARE\\Wow6432Node\\");
            }

            // Paths are stored before the remote check below, so they hold whichever hive ends up
            // in myLocalMachine.
            SetRegBaseKey( szRegBaseKey );
            SetRegDataKey( szRegDataKey );
            SetConfigurationReference( myConfiguration );

            // A remote hive is opened only when a remote name is set, is not "localhost", and does
            // not match any local IP address. In every other case the remote name is cleared, so
            // the UI reports a local connection.
            if ( Globals.szRegRemoteName.Length > 0 && Globals.szRegRemoteName != "localhost"
                && !CMisc.FindStringInStringArray( Globals.szRegRemoteName, CMisc.GetLocalIPAddresses(-1) ) )
            {
                try
                {				
                    // OpenRemoteBaseKey throws when the machine can't be reached or access is
                    // refused. The catch then shows the exception text, clears the remote name and
                    // flag, and leaves myLocalMachine on local HKLM.
                    myLocalMachine = RegistryKey.OpenRemoteBaseKey( RegistryHive.LocalMachine, Globals.szRegRemoteName );			
                    Globals.bRemoteConnected = true;
                }
                catch( Exception e )
                {
                    telvizo.configuration.client.CMisc.ShowErrorDialog(
                        telvizo.configuration.client.CLanguage.GetStringFromRessource( "szErrorRemoteRegistry", "szErrorRemoteRegistry", Globals.myMainFormRessources ), 
                        telvizo.configuration.client.CLanguage.GetStringFromRessource( "szErrorRemoteRegistryText", "szErrorRemoteRegistryText", Globals.myMainFormRessources ) + e.ToString(), null );
                    Globals.szRegRemoteName = "";
                    Globals.bRemoteConnected = false;
                }
            }
            else
            {
                Globals.szRegRemoteName = "";
                Globals.bRemoteConnected = false;
            }

            // The main form may not exist yet when this runs, so labels are refreshed only when it
            // does.
            if ( Globals.myMainForm != null )
            {
                Globals.myMainForm.UpdateConnectedLabel();
                Globals.myMainForm.ToggleConnectionLabels( true );
            }
        }

        // Implementation of IConfigReader Methods
        public override bool LoadConfiguration()
        {
            // The finally block calls EndConfigurationLoad on every path, including the early
            // returns. The method returns true on success and on each fall-back to defaults, and
            // false only when an exception reaches the outer catch.
            try
            {
                // Opens the load bracket that the finally block below closes.
                StartConfigurationLoad();

                // Open Registry base key and all subkeys
                RegistryKey myRootConfigKey = null;
                // Security and UnauthorizedAccess failures both count as access denied: the user
                // gets a warning, defaults are set up, and nothing is read.
                try
                {
                    myRootConfigKey = myLocalMachine.OpenSubKey( m_szRegBaseKey );
                }
                catch ( SecurityException e )
                {
                    ShowStartupConfigurationWarning( true, e );
                    InitializeDefaultConfiguration();
                    return true;
                }
                catch ( UnauthorizedAccessException e )
                {
                    ShowStartupConfigurationWarning( true, e );
                    InitializeDefaultConfiguration();
                    return true;
                }
                catch ( Exception e )
                {
                    // Any other failure on a remote hive shows an error, drops the remote
                    // connection, and retries the open once on local HKLM. An exception from that
                    // retry is not caught here and falls through to the outer catch.
                    if ( Globals.bRemoteConnected )
                    {
                        CMisc.ShowErrorDialog(
                            CLanguage.GetStringFromRessource( "szRegistryError", "szRegistryError", Globals.myMainFormRessources ),
                            CLanguage.GetStringFromRessource( "szErrorRemoteRegistryFailed", "szErrorRemoteRegistryFailed", Globals.myMainFormRessources ) + e.ToString() + "\r\n\r\n" + CLanguage.GetStringFromRessource( "szErrorRemoteRegistryFailed2", "szErrorRemoteRegistryFailed2", Globals.myMainFormRessources ), Globals.myMainForm );

                        Globals.szRegRemoteName = "";
                        Globals.bRemoteConnected = false;
                        if ( Globals.myMainForm != null )
                            Globals.myMainForm.UpdateConnectedLabel();

                        // From here on, this reader and any later SaveConfiguration work on local
                        // HKLM.
                        myLocalMachine = Microsoft.Win32.Registry.LocalMachine;
                        myRootConfigKey = myLocalMachine.OpenSubKey( m_szRegBaseKey );
                    }
                    else
                    {
                        // For a local hive only the error is shown. myRootConfigKey stays null, so
                        // the check below falls back to defaults.
                        CMisc.ShowErrorDialog(
                            CLanguage.GetStringFromRessource( "szRegistryError", "szRegistryError", Globals.myMainFormRessources ),
                            CLanguage.GetStringFromRessource( "szErrorRegistryAccessFailed", "szErrorRegistryAccessFailed", Globals.myMainFormRessources ) + e.ToString(), Globals.myMainForm );
                    }

                }

                // A missing base key gets the not-found warning rather than the access-denied one,
                // and the client opens with default general entries.
                if ( myRootConfigKey == null )
                {
                    ShowStartupConfigurationWarning( false, null );
                    InitializeDefaultConfiguration();
                    return true;
                }

                // These names are captured before CheckExistingMainKeys runs and are used only for
                // its General check.
                string[] szRootSubKeys = myRootConfigKey.GetSubKeyNames();

                // Creates General if it is absent, and makes sure Services and RuleSets exist with
                // a zero count value, so the re-read below finds all three.
                CheckExistingMainKeys( szRootSubKeys );

                // need to re-load after checkexisting in case we added missing keys
                szRootSubKeys = myRootConfigKey.GetSubKeyNames();

                // Subkeys are handled in enumeration order. Names other than the three main keys
                // map to null through Array.Find and land in the default branch.
                foreach ( string szMainSubKey in szRootSubKeys ) 
                {
                    // Key names compare without case, as the Windows registry does (Mono returns them in lower case).
                    switch( Array.Find( new string[] { "General", "Services", "RuleSets" }, s => string.Equals( s, szMainSubKey, StringComparison.OrdinalIgnoreCase ) ) )
                    {
                        case "General":
                            // All General groups are read from value names in this one key, each
                            // through its own class definition from GetConfigDefs.
                            RegistryKey myGeneralKey = myRootConfigKey.OpenSubKey( szMainSubKey );
                            CConfigEntry myLicense = LoadValuesFromRegKey( myGeneralKey, (CConfigClass)m_myConfiguration.GetConfigDefs()[ "General.License" ] );
                            m_myConfiguration.GetConfigsGeneral().Add( myLicense );

                            CConfigEntry myGeneral = LoadValuesFromRegKey( myGeneralKey, (CConfigClass)m_myConfiguration.GetConfigDefs()[ "General.General" ] );
                            m_myConfiguration.GetConfigsGeneral().Add( myGeneral );

                            CConfigEntry myDebug = LoadValuesFromRegKey( myGeneralKey, (CConfigClass)m_myConfiguration.GetConfigDefs()[ "General.Debug" ] );
                            m_myConfiguration.GetConfigsGeneral().Add( myDebug );
                            m_myConfiguration.SetDebugVariables( myDebug );

                            CConfigEntry myEngine = LoadValuesFromRegKey( myGeneralKey, (CConfigClass)m_myConfiguration.GetConfigDefs()[ "General.Engine" ] );
                            m_myConfiguration.GetConfigsGeneral().Add( myEngine );

                            CConfigEntry myQueueManager = LoadValuesFromRegKey( myGeneralKey, (CConfigClass)m_myConfiguration.GetConfigDefs()[ "General.QueueManager" ] );
                            m_myConfiguration.GetConfigsGeneral().Add( myQueueManager );

                            // Permitted is optional: it is loaded only when the configuration
                            // defines that class.
                            if ( ( (CConfigClass)m_myConfiguration.GetConfigDefs()[ "General.Permitted" ] ) != null )
                            {
                                CConfigEntry myPermitted = LoadValuesFromRegKey( myGeneralKey, (CConfigClass)m_myConfiguration.GetConfigDefs()[ "General.Permitted" ] );
                                m_myConfiguration.GetConfigsGeneral().Add( myPermitted );
                            }

                            // A missing nConfigVersion counts as version 1.
                            m_nConfigVersion = GetRegistryIntValue( myGeneralKey, "nConfigVersion", 1 );

                            // The licence check opens and closes this key itself, which on Mono empties
                            // the values of every open handle to it, so it runs after the key is read.
                            m_myConfiguration.SetLicenseVariables( myLicense );
                            break;

                        case "Services":
                            RegistryKey myServicesKey = myRootConfigKey.OpenSubKey( szMainSubKey );
                            if ( myServicesKey != null )
                            {
                                // Service i is described by the values szISName{i} and nISType{i}
                                // on the Services key plus its subkey IS{i}. With nInfoSourceCount
                                // 2, it reads szISName1, nISType1, IS1, then szISName2, nISType2,
                                // IS2. Indices run from 1 through the count.
                                int nInfoSourceCount = GetRegistryIntValue( myServicesKey, "nInfoSourceCount", 0 );
                            
                                if ( nInfoSourceCount > 0 )
                                {
                                    for ( int i=1; i<=nInfoSourceCount; i++ )
                                    {
                                        string szISName = GetRegistryStringValue( myServicesKey, "szISName" + i.ToString(), null );
                                        int iISType = 0;
                                        RegistryKey myServiceKey = myServicesKey.OpenSubKey( "IS" + i.ToString() );

                                        // Each missing piece is logged and only that index is
                                        // skipped; later indices keep their own numbers.
                                        if ( szISName == null )
                                        {
                                            LogSkippedRegistryEntry( "Services", i, "missing szISName" + i.ToString() );
                                            continue;
                                        }

                                        // The type must be present and convertible, because it
                                        // picks the config class. TryGetRegistryIntValue tells a
                                        // missing type apart from a real 0.
                                        if ( !TryGetRegistryIntValue( myServicesKey, "nISType" + i.ToString(), out iISType ) )
                                        {
                                            LogSkippedRegistryEntry( "Services", i, "missing nISType" + i.ToString() );
                                            continue;
                                        }

                                        if ( myServiceKey == null )
                                        {
                                            LogSkippedRegistryEntry( "Services", i, "missing IS" + i.ToString() + " subkey" );
                                            continue;
                                        }

                                        // Returns null when the type has no registered name or no
                                        // matching "Service." class; such services are dropped
                                        // without being added.
                                        CConfigEntry myService = LoadServiceFromRegKey( myServiceKey, iISType );
                                        if ( myService != null )
                                        {
                                            // The display name comes from szISName{i}, not from
                                            // the IS subkey. Data values are loaded after the
                                            // ordinary ones because GetDataRegistryKey locates the
                                            // data key through the entry's szMyGuid value.
                                            myService.SetDisplayName( szISName );
                                            myService.SetConfigParent( m_myConfiguration );
                                            LoadDataValuesFromRegKey( myService );
                                            m_myConfiguration.GetConfigsServices().Add( myService );
                                        }
                                    }
                                }
                            }
                            break;

                        case "RuleSets":
                            RegistryKey myRuleSetKey = myRootConfigKey.OpenSubKey( szMainSubKey );
                            if ( myRuleSetKey != null )
                            {
                                // Rule set i uses the value szRSName{i} on the RuleSets key and
                                // the subkey RS{i}, numbered from 1 through nRuleSetCount.
                                int nRuleSetCount = GetRegistryIntValue( myRuleSetKey,"nRuleSetCount", 0 );
                            
                                if ( nRuleSetCount>0 )
                                {
                                    for ( int i=1; i<=nRuleSetCount; i++ )
                                    {
                                        string szRSName = GetRegistryStringValue( myRuleSetKey, "szRSName" + i.ToString(), null );
                                        RegistryKey myThisRuleSetKey = myRuleSetKey.OpenSubKey( "RS" + i.ToString() );

                                        if ( szRSName == null )
                                        {
                                            LogSkippedRegistryEntry( "RuleSets", i, "missing szRSName" + i.ToString() );
                                            continue;
                                        }

                                        if ( myThisRuleSetKey == null )
                                        {
                                            LogSkippedRegistryEntry( "RuleSets", i, "missing RS" + i.ToString() + " subkey" );
                                            continue;
                                        }

                                        CConfigRuleSet myRuleSet = new CConfigRuleSet( szRSName );
                                        // Any nonzero nExpandState counts as expanded; a missing
                                        // value means collapsed.
                                        int nExpandState = GetRegistryIntValue( myThisRuleSetKey, "nExpandState", 0 );
                                        if ( nExpandState == 0 )
                                        {
                                            myRuleSet.SetExpandState( false );
                                        }
                                        else
                                        {
                                            myRuleSet.SetExpandState( true );
                                        }
                                        // A missing szComments gives null, which SaveConfiguration
                                        // turns back into a deleted value.
                                        myRuleSet.SetComments( (string) myThisRuleSetKey.GetValue( "szComments" ) );

                                        int iRuleCount = 0;
                                        // Without nRuleCount the whole rule set is skipped, and
                                        // the continue also bypasses adding it to the
                                        // configuration.
                                        if ( !TryGetRegistryIntValue( myThisRuleSetKey, "nRuleCount", out iRuleCount ) )
                                        {
                                            LogSkippedRegistryEntry( "RuleSets", i, "missing nRuleCount" );
                                            continue;
                                        }

                                        if ( iRuleCount>0 )
                                        {
                                            for ( int j=1; j<=iRuleCount; j++ )
                                            {
                                                // Rules are the R{j} subkeys of the rule set key,
                                                // with their names stored as szRuleName{j} on the
                                                // rule set key itself.
                                                string szRuleName = GetRegistryStringValue( myThisRuleSetKey, "szRuleName" + j.ToString(), null );
                                                RegistryKey myThisRuleKey = myThisRuleSetKey.OpenSubKey ( "R" + j.ToString() );
                                                // This is read before the null checks;
                                                // GetRegistryIntValue returns the default 0 for a
                                                // null key, so it does not throw.
                                                int iRuleExpandState = GetRegistryIntValue( myThisRuleKey, "nExpandState", 0 );

                                                if ( szRuleName == null )
                                                {
                                                    LogSkippedRegistryEntry( @"RuleSets\RS" + i.ToString() + @"\Rules", j, "missing szRuleName" + j.ToString() );
                                                    continue;
                                                }

                                                if ( myThisRuleKey == null )
                                                {
                                                    LogSkippedRegistryEntry( @"RuleSets\RS" + i.ToString() + @"\Rules", j, "missing R" + j.ToString() + " subkey" );
                                                    continue;
                                                }

                                                // A missing nActionCount means the rule has no
                                                // actions.
                                                int iActionCount = GetRegistryIntValue( myThisRuleKey,  "nActionCount", 0 );
                                                // The rule joins the set before its actions and
                                                // filters are loaded, and it stays there even if
                                                // they fail to load.
                                                CConfigRule myRule = myRuleSet.CreateAndAddRule( szRuleName );
                                                if ( iRuleExpandState == 0 )
                                                {
                                                    myRule.SetExpandState( false );
                                                }
                                                else
                                                {
                                                    myRule.SetExpandState( true );
                                                }
                                                myRule.SetComments( (string)myThisRuleKey.GetValue( "szComments" ) );

                                                if ( iActionCount > 0 )
                                                {
                                                    for ( int k=1; k<=iActionCount; k++ )
                                                    {
                                                        // Actions are the A{k} subkeys of the rule key;
                                                        // their names and types are stored on the rule key
                                                        // as szActionName{k} and nActionType{k}.
                                                        string szActionName = GetRegistryStringValue( myThisRuleKey,  "szActionName" + k.ToString(), null );
                                                        int iActionType = 0;
                                                        int iActionExpandState = GetRegistryIntValue( myThisRuleKey, "nActionExpandState", 0 );
                            
                                                        RegistryKey myThisActionKey = myThisRuleKey.OpenSubKey ( "A" + k.ToString() );

                                                        if ( szActionName == null )
                                                        {
                                                            LogSkippedRegistryEntry( @"RuleSets\RS" + i.ToString() + @"\R" + j.ToString() + @"\Actions", k, "missing szActionName" + k.ToString() );
                                                            continue;
                                                        }

                                                        // The action type selects the config class, so an
                                                        // action without a valid type is skipped rather than
                                                        // given type 0.
                                                        if ( !TryGetRegistryIntValue( myThisRuleKey, "nActionType" + k.ToString(), out iActionType ) )
                                                        {
                                                            LogSkippedRegistryEntry( @"RuleSets\RS" + i.ToString() + @"\R" + j.ToString() + @"\Actions", k, "missing nActionType" + k.ToString() );
                                                            continue;
                                                        }

                                                        if ( myThisActionKey == null )
                                                        {
                                                            LogSkippedRegistryEntry( @"RuleSets\RS" + i.ToString() + @"\R" + j.ToString() + @"\Actions", k, "missing A" + k.ToString() + " subkey" );
                                                            continue;
                                                        }

                                                        if ( iActionExpandState == 0 )
                                                        {
                                                            myRule.SetActionExpandState( false );
                                                        }
                                                        else
                                                        {
                                                            myRule.SetActionExpandState( true );
                                                        }

                                                        // Returns null for an unknown type or a missing
                                                        // "Action." class, and such actions are dropped.
                                                        CConfigEntry myAction = LoadActionFromRegKey( myThisActionKey, iActionType );
                                                        if  ( myAction != null )
                                                        {
                                                            myAction.SetDisplayName( szActionName );
                                                            myRule.AddAction( myAction );
                                                        }
                                                    }
                                                }

                                                // Load filter(s) from Registry 
                                                RegistryKey myThisFiltersKey =  myThisRuleKey.OpenSubKey( "Filters" );
                                                // Only Filters\F1 is read, as the rule's root
                                                // filter. Its own values go onto GetRootFilter(),
                                                // and its F1..Fn children are loaded recursively
                                                // beneath it.
                                                if ( myThisFiltersKey != null && myThisFiltersKey.SubKeyCount > 0 )
                                                {
                                                    RegistryKey myFilter1Key = (RegistryKey)myThisFiltersKey.OpenSubKey( "F1" );
                                                    if ( myFilter1Key != null )
                                                    {
                                                        LoadFilterValuesFromRegKey( myFilter1Key, myRule.GetRootFilter() );
                                                        LoadFiltersFromRegKey( myFilter1Key, myRule.GetRootFilter() );
                                                    }
                                                    else
                                                        LogSkippedRegistryEntry( @"RuleSets\RS" + i.ToString() + @"\R" + j.ToString() + @"\Filters", 1, "missing F1 subkey" );
                                                }

                                                // A missing nFilterVersion defaults to 2. For
                                                // occurrences and minimum wait, -1 marks the feature
                                                // as off. SaveConfiguration deletes those values
                                                // when the feature is off, so their absence reloads
                                                // as disabled.
                                                int iFilterVersion = GetRegistryIntValue( myThisRuleKey, "nFilterVersion", 2);
                                                int iThreatNotFoundFilter = GetRegistryIntValue( myThisRuleKey, "nThreatNotFoundFilters", 0);

                                                // A missing value yields the -1 default, which the
                                                // checks below read as "not configured".
                                                int iOccurrencesCount = GetRegistryIntValue( myThisRuleKey, "nOccurrencesCount", -1);
                                                int iOccurrencesTime = GetRegistryIntValue( myThisRuleKey, "nOccurrencesTime", -1);
                                                int iMinimumWaitTime = GetRegistryIntValue( myThisRuleKey, "nMinimumWaitTime", -1);
                                                int iGlobalCondPropertyEnabled = GetRegistryIntValue( myThisRuleKey, "nGlobalCondProperty", 0 );
                                                string szGlobalCondProperty = GetRegistryStringValue( myThisRuleKey, "szGlobalCondProperty", "");
                                                int iProcessRuleMode = GetRegistryIntValue( myThisRuleKey, "nProcessRuleMode", 0 );
                                                int iProcessRuleDate = GetRegistryIntValue( myThisRuleKey, "nProcessRuleDate", 0 );

                                                myRule.SetFilterVersion( iFilterVersion );
                                                if ( iThreatNotFoundFilter == 0 )
                                                {
                                                    myRule.SetThreatNotFoundFilters( false );
                                                }
                                                else
                                                {
                                                    myRule.SetThreatNotFoundFilters( true );
                                                }

                                                // Occurrences are switched on only when both count
                                                // and time are present; one value alone leaves the
                                                // feature off.
                                                if ( iOccurrencesCount != -1 && iOccurrencesTime != -1 )
                                                {
                                                    myRule.SetOccurrences( true );
                                                    myRule.SetOccurrencesCount( iOccurrencesCount );
                                                    myRule.SetOccurrencesTime( iOccurrencesTime );
                                                }

                                                // The minimum wait is enabled exactly when
                                                // nMinimumWaitTime exists, whatever its value, 0
                                                // included.
                                                if ( iMinimumWaitTime != -1 )
                                                {
                                                    myRule.SetMinimumWaitTimeEnabled( true );
                                                    myRule.SetMinimumWaitTime( iMinimumWaitTime );
                                                }

                                                // Nonzero means enabled. The property text is
                                                // applied in both cases, with "" when the value is
                                                // missing.
                                                if ( iGlobalCondPropertyEnabled == 0 )
                                                {
                                                    myRule.SetGlobalCondPropertyEnabled( false );
                                                }
                                                else
                                                {
                                                    myRule.SetGlobalCondPropertyEnabled( true );
                                                }
                                                myRule.SetGlobalCondProperty( szGlobalCondProperty );

                                                myRule.SetProcessRuleMode( iProcessRuleMode );
                                                myRule.SetProcessRuleDate( iProcessRuleDate );
                                            }
                                        }

                                        // The rule set is added only after all its rules are read,
                                        // so a failure part way through leaves it out of the
                                        // configuration.
                                        myRuleSet.SetConfigParent( m_myConfiguration );
                                        m_myConfiguration.GetConfigsRuleSets().Add( myRuleSet );
                                    }
                                }
                            }
                            break;

                        default:
                            break;
                    }
                }

                // When no General entries were loaded, for example because General was not among
                // the enumerated subkeys, the missing general entries are filled with defaults.
                if ( m_myConfiguration.GetConfigsGeneral().Count == 0 )
                    InitializeDefaultConfiguration();

                return true;
            }
            catch( Exception e )
            {
                // Shows the full exception text, then logs it. Control then reaches the finally
                // block and returns false.
                CMisc.ShowErrorDialog(
                    CLanguage.GetStringFromRessource( "szErrorLoadingConfiguration", "szErrorLoadingConfiguration", Globals.myMainFormRessources ),
                    CLanguage.GetStringFromRessource( "szErrorLoadingConfigurationText", "szErrorLoadingConfigurationText", Globals.myMainFormRessources ) + e.ToString(), null );
            
                CDebugHelper.DebugOutput( e );
            }
            finally
            {
                EndConfigurationLoad();
            }

            return false;
        }

        /// <summary>
        /// Builds one warning dialog. bAccessDenied picks the resource key for the text, and
        /// built-in English text is passed along with each resource key. An exception message, when
        /// given, is appended after a blank line.
        /// </summary>
        private void ShowStartupConfigurationWarning( bool bAccessDenied, Exception ex )
        {
            string szTitle = CLanguage.GetStringFromRessource( "szStartupConfigurationUnavailable", "Configuration not available", Globals.myMainFormRessources );
            string szTextKey = bAccessDenied ? "szStartupConfigurationAccessDeniedText" : "szStartupConfigurationMissingText";
            string szTextDefault = bAccessDenied
                ? "The configuration registry could not be accessed. The service may not be installed on this machine, or access was denied. The client will open with default settings."
                : "The service or configuration registry was not found on this machine. The client will open with default settings.";
            string szText = CLanguage.GetStringFromRessource( szTextKey, szTextDefault, Globals.myMainFormRessources );

            if ( ex != null )
                szText += "\r\n\r\n" + ex.Message;

            CMisc.ShowErrorDialog( szTitle, szText, Globals.myMainForm );
        }

        /// <summary>
        /// The single fall-back used by every default path in LoadConfiguration; it fills in
        /// whatever general entries the model lacks.
        /// </summary>
        private void InitializeDefaultConfiguration()
        {
            m_myConfiguration.EnsureMissingGeneralEntries();
        }

        /// <summary>
        /// Reloads only the data settings of one service from its szMyGuid data key. Exceptions are
        /// logged and reported as false instead of being thrown.
        /// </summary>
        public override bool LoadServiceDataValues( CConfigEntry myServiceEntry )
        {
            try
            {
                LoadDataValuesFromRegKey( myServiceEntry );
                return true;
            }
            catch( Exception e )
            {
                CDebugHelper.DebugOutput( e );
            }
            return false;
        }

        public override bool SaveConfiguration()
        {
            // CreateSubKey opens the base key writable and creates it if it is missing. Only main
            // subkeys that already exist are written, and LoadConfiguration's
            // CheckExistingMainKeys normally creates all three.
            try
            {
                // Open Registry base key and all subkeys
                RegistryKey myRootConfigKey = myLocalMachine.CreateSubKey( m_szRegBaseKey );
                string[] szRootSubKeys = myRootConfigKey.GetSubKeyNames();

                foreach ( string szMainSubKey in szRootSubKeys ) 
                {
                    // Key names compare without case, as the Windows registry does (Mono returns them in lower case).
                    switch( Array.Find( new string[] { "General", "Services", "RuleSets" }, s => string.Equals( s, szMainSubKey, StringComparison.OrdinalIgnoreCase ) ) )
                    {
                        case "General":
                            RegistryKey myGeneralKey = myRootConfigKey.CreateSubKey( szMainSubKey );

                            // Each General group is written only if the model holds it. License
                            // and Debug are also pushed back into their runtime variables after
                            // being written.
                            CConfigEntry myLicense = m_myConfiguration.FindConfigGeneral( "General.License" );
                            if ( myLicense != null )
                            {
                                SaveValuesIntoRegKey( myGeneralKey, myLicense );
                                m_myConfiguration.SetLicenseVariables( myLicense );
                            }

                            CConfigEntry myGeneral = m_myConfiguration.FindConfigGeneral( "General.General" );
                            if ( myGeneral != null )
                                SaveValuesIntoRegKey( myGeneralKey, myGeneral );

                            CConfigEntry myDebug = m_myConfiguration.FindConfigGeneral( "General.Debug" );
                            if ( myDebug != null )
                            {
                                SaveValuesIntoRegKey( myGeneralKey, myDebug );
                                m_myConfiguration.SetDebugVariables( myDebug );
                            }

                            CConfigEntry myEngine = m_myConfiguration.FindConfigGeneral( "General.Engine" );
                            if ( myEngine != null )
                                SaveValuesIntoRegKey( myGeneralKey, myEngine );

                            CConfigEntry myQueueManager = m_myConfiguration.FindConfigGeneral( "General.QueueManager" );
                            if ( myQueueManager != null )
                                SaveValuesIntoRegKey( myGeneralKey, myQueueManager );

                            CConfigEntry myPermitted = m_myConfiguration.FindConfigGeneral( "General.Permitted" );
                            if ( myPermitted != null )
                                SaveValuesIntoRegKey( myGeneralKey, myPermitted );

                            // The pre-increment writes the next version and keeps the field in
                            // step with the registry.
                            myGeneralKey.SetValue( "nConfigVersion", ++m_nConfigVersion, RegistryValueKind.DWord );

                            break;

                        case "Services":
                            RegistryKey myServicesKey = myRootConfigKey.CreateSubKey( szMainSubKey );
                            ArrayList myServices = m_myConfiguration.GetConfigsServices();
                            int nInfoSourcesCount = myServices.Count;

                            int i=1;
                            foreach ( CConfigEntry myService in myServices )
                            {
                                // When the service was reset, subkeys under its data key and IS
                                // key that no longer match a current multi member are deleted
                                // before the rewrite.
                                if (m_myConfiguration.TryConsumeResetEntryStaleMultiCleanup(myService))
                                    CleanupStaleMultiPersistenceForReset(myService);

                                // Save numbers services from 1 in list order. Any gaps left by
                                // entries skipped during load are closed up, and
                                // OpenServiceConfigRegistryKey relies on this same numbering.
                                string szISKey = "IS" + i.ToString();
                                string szISName = myService.GetDisplayName();
                                // The type written to nISType{i} is the default value of the
                                // class's nISType setting, so it comes from the class and not from
                                // the entry.
                                int iISType = ((CConfigSettingInt)myService.GetConfigClass().GetConfigSettingByID( "nISType" )).GetConfigSettingDefaultValue();

                                // Ordinary settings go into IS{i}. Name and type go onto the
                                // Services key itself, which is where LoadConfiguration looks for
                                // them.
                                SaveValuesIntoRegKey( myServicesKey.CreateSubKey( szISKey ), myService );
                                
                                myServicesKey.SetValue( "szISName" + i.ToString(), szISName, RegistryValueKind.String );
                                myServicesKey.SetValue( "nISType" + i.ToString(), iISType, RegistryValueKind.DWord );

                                // Clears the entry's changed flags once its ordinary values are
                                // written.
                                myService.SetConfigValuesChanged( false, false );

                                // Data settings go to the separate key found through the entry's
                                // szMyGuid.
                                SaveDataValuesIntoRegKey( myService );

                                i++;
                            }
                            // Load reads only indices 1 through nInfoSourceCount, so this count
                            // decides which IS keys are read back.
                            myServicesKey.SetValue( "nInfoSourceCount", nInfoSourcesCount, RegistryValueKind.DWord );
                            myServicesKey.Close();
                            break;

                        case "RuleSets":
                            RegistryKey myRuleSetsKey = myRootConfigKey.CreateSubKey( szMainSubKey );
                            ArrayList myRuleSets = m_myConfiguration.GetConfigsRuleSets();
                            int nRuleSetCount = myRuleSets.Count ;

                            // With no rule sets, only nRuleSetCount = 0 is written below.
                            if ( nRuleSetCount > 0 )
                            {
                                int j=1;
                                foreach ( CConfigRuleSet myRuleSet in myRuleSets )
                                {
                                    // Rule set j is written to RS{j}; its name goes onto the
                                    // RuleSets key as szRSName{j} after its rules are saved.
                                    string szRSKey = "RS" + j.ToString();
                                    string szRSName = myRuleSet.GetDisplayName();
                                    int nRuleCount = myRuleSet.GetRuleCount();

                                    RegistryKey myRuleSetKey = myRuleSetsKey.CreateSubKey( szRSKey );
                                    if ( myRuleSet.GetExpandState() )
                                    {
                                        myRuleSetKey.SetValue( "nExpandState", 1, RegistryValueKind.DWord );
                                    }
                                    else
                                    {
                                        myRuleSetKey.SetValue( "nExpandState", 0, RegistryValueKind.DWord );
                                    }
                                    myRuleSetKey.SetValue( "nRuleCount", nRuleCount, RegistryValueKind.DWord );
                                    // nRuleSetNumber records j inside the key. LoadConfiguration
                                    // does not read it back.
                                    myRuleSetKey.SetValue( "nRuleSetNumber", j, RegistryValueKind.DWord );

                                    // A null comment deletes szComments (false means no error if
                                    // it is absent), so the next load reads null again.
                                    if ( myRuleSet.GetComments() != null )
                                        myRuleSetKey.SetValue( "szComments", myRuleSet.GetComments(), RegistryValueKind.String );
                                    else
                                        myRuleSetKey.DeleteValue( "szComments", false );

                                    int k=1;
                                    foreach ( CConfigRule myRule in myRuleSet.GetRules() )
                                    {
                                        // Rule k is written to R{k} with szRuleName{k} on the rule
                                        // set key, the same layout LoadConfiguration reads.
                                        string szRuleKey = "R" + k.ToString();
                                        string szRuleName = myRule.GetDisplayName();
                                        int nActionCount = myRule.GetActionsCount();

                                        RegistryKey myRuleKey = myRuleSetKey.CreateSubKey( szRuleKey );
                                        if ( myRule.GetExpandState() )
                                        {
                                            myRuleKey.SetValue( "nExpandState", 1, RegistryValueKind.DWord );
                                        }
                                        else
                                        {
                                            myRuleKey.SetValue( "nExpandState", 0, RegistryValueKind.DWord );
                                        }
                                        // A single action-expand flag per rule, kept on the rule
                                        // key.
                                        if ( myRule.GetActionExpandState() )
                                        {
                                            myRuleKey.SetValue( "nActionExpandState", 1, RegistryValueKind.DWord );
                                        }
                                        else
                                        {
                                            myRuleKey.SetValue( "nActionExpandState", 0, RegistryValueKind.DWord );
                                        }
                                        myRuleSetKey.SetValue( "szRuleName" + k.ToString(), szRuleName, RegistryValueKind.String );
                                        myRuleKey.SetValue( "nActionCount", nActionCount, RegistryValueKind.DWord );
                                        myRuleKey.SetValue( "nRuleNumber", k, RegistryValueKind.DWord );

                                        if ( myRule.GetComments() != null )
                                            myRuleKey.SetValue( "szComments", myRule.GetComments(), RegistryValueKind.String );
                                        else
                                            myRuleKey.DeleteValue( "szComments", false );

                                        int l=1;
                                        foreach ( CConfigEntry myAction in myRule.GetActions() )
                                        {
                                            // Action l is written to A{l}, with szActionName{l}
                                            // and nActionType{l} on the rule key.
                                            string szActionKey = "A" + l.ToString();
                                            string szActionName = myAction.GetDisplayName();
                                            // As with services, the type comes from the default of
                                            // the class's nActionType setting.
                                            int nActionType = ((CConfigSettingInt)myAction.GetConfigClass().GetConfigSettingByID( "nActionType" )).GetConfigSettingDefaultValue();

                                            RegistryKey myActionKey = myRuleKey.CreateSubKey ( szActionKey );
                                            myRuleKey.SetValue( "szActionName" + l.ToString(), szActionName, RegistryValueKind.String );
                                            myRuleKey.SetValue( "nActionType" + l.ToString(), nActionType, RegistryValueKind.DWord );
                                            myRuleKey.SetValue( "nActionCount", nActionCount, RegistryValueKind.DWord );

                                            SaveValuesIntoRegKey( myActionKey, myAction );
                                            l++;
                                        }

                                        // CreateSubKey opens or creates Filters. The F1 subtree is
                                        // then deleted and rebuilt, so child filters removed in
                                        // the UI do not linger. DeleteSubKeyTree throws when F1
                                        // does not exist yet, and that is logged and ignored.
                                        RegistryKey myFiltersKey = myRuleKey.CreateSubKey( "Filters" );

                                        // Existing filter subkeys are deleted and re-created when saving.
                                        try
                                        {
                                            myFiltersKey.DeleteSubKeyTree( "F1" );
                                        }
                                        catch( Exception e )
                                        {
                                            CDebugHelper.DebugOutput( e );
                                        }

                                        // The Filters key always records one child, F1, which
                                        // holds the rule's root filter tree.
                                        myFiltersKey.SetValue( "nFilterChildCount", 1, RegistryValueKind.DWord );
                                        myFiltersKey.SetValue( "nFilterListNumber", 1, RegistryValueKind.DWord );
                                        SaveFiltersIntoRegKey( myFiltersKey.CreateSubKey( "F1" ), myRule.GetRootFilter(), 1 );

                                        myRuleKey.SetValue( "nFilterVersion", myRule.GetFilterVersion(), RegistryValueKind.DWord );

                                        if ( myRule.GetThreatNotFoundFilters() )
                                        {
                                            myRuleKey.SetValue( "nThreatNotFoundFilters",1, RegistryValueKind.DWord );
                                        }
                                        else
                                        {
                                            myRuleKey.SetValue( "nThreatNotFoundFilters", 0, RegistryValueKind.DWord );
                                        }

                                        // When occurrences are off, both values are deleted so the
                                        // load sees -1 for each and keeps the feature off.
                                        if ( myRule.GetOccurrences() )
                                        {
                                            myRuleKey.SetValue( "nOccurrencesCount", myRule.GetOccurrencesCount(), RegistryValueKind.DWord );
                                            myRuleKey.SetValue( "nOccurrencesTime", myRule.GetOccurrencesTime(), RegistryValueKind.DWord );
                                        }
                                        else
                                        {
                                            myRuleKey.DeleteValue( "nOccurrencesCount", false );
                                            myRuleKey.DeleteValue( "nOccurrencesTime", false );
                                        }

                                        // Likewise, deleting nMinimumWaitTime makes the next load
                                        // treat minimum wait as disabled.
                                        if ( myRule.GetMinimumWaitTimeEnabled() )
                                            myRuleKey.SetValue( "nMinimumWaitTime", myRule.GetMinimumWaitTime(), RegistryValueKind.DWord );
                                        else
                                            myRuleKey.DeleteValue( "nMinimumWaitTime", false );

                                        if ( myRule.GetGlobalCondPropertyEnabled() )
                                        {
                                            myRuleKey.SetValue( "nGlobalCondProperty", 1, RegistryValueKind.DWord );
                                        }
                                        else
                                        {
                                            myRuleKey.SetValue( "nGlobalCondProperty", 0, RegistryValueKind.DWord );
                                        }
                                        myRuleKey.SetValue( "szGlobalCondProperty", myRule.GetGlobalCondProperty(), RegistryValueKind.String );
                                        myRuleKey.SetValue( "nProcessRuleMode", myRule.GetProcessRuleMode(), RegistryValueKind.DWord );
                                        myRuleKey.SetValue( "nProcessRuleDate", myRule.GetProcessRuleDate(), RegistryValueKind.DWord );
                                        k++;
                                    }

                                    // Written after the rules, so a rule set whose saving throws
                                    // part way has no name entry for index j.
                                    myRuleSetsKey.SetValue( "szRSName" + j.ToString(), szRSName, RegistryValueKind.String );

                                    j++;
                                }
                            }

                            // Written even when zero, so a configuration with no rule sets also
                            // loads with no rule sets.
                            myRuleSetsKey.SetValue( "nRuleSetCount", nRuleSetCount, RegistryValueKind.DWord );
                            myRuleSetsKey.Close();

                            break;

                        default:
                            break;
                    }
                }
                // Reached once every main subkey has been processed.
                return true;
            }
            catch( Exception e )
            {
                // Shows the full exception text and logs it; subkeys written before the failure
                // keep their new values.
                CMisc.ShowErrorDialog(
                    CLanguage.GetStringFromRessource( "szErrorSavingConfiguration", "szErrorSavingConfiguration", Globals.myMainFormRessources),
                    CLanguage.GetStringFromRessource( "szErrorSavingConfigurationText", "szErrorSavingConfigurationText", Globals.myMainFormRessources ) + e.ToString(), null );

                CDebugHelper.DebugOutput( e );
            }

            return true;
        }

        /// <summary>
        /// Receives the names read before it runs. General is created only when "General" is not in
        /// that array (the comparison is case-sensitive). Services and RuleSets are always opened
        /// with CreateSubKey, and their count values are set to 0 only when missing, so existing
        /// counts survive. Any exception, such as missing write access, is logged and loading
        /// carries on.
        /// </summary>
        private void CheckExistingMainKeys( string[] szRootSubKeys )
        {
            try 
            {
                // Open Registry base key and all subkeys
                RegistryKey myRootConfigKey = myLocalMachine.CreateSubKey( m_szRegBaseKey );

                if ( Array.IndexOf( szRootSubKeys, "General" ) < 0 )
                    myRootConfigKey.CreateSubKey( "General" );

                // CreateSubKey opens the key if it exists, so calling it unconditionally is
                // harmless for an existing Services key.
                RegistryKey myServicesKey = myRootConfigKey.CreateSubKey( "Services" );
                if ( myServicesKey.GetValue( "nInfoSourceCount" ) == null )
                    myServicesKey.SetValue( "nInfoSourceCount", 0, RegistryValueKind.DWord );
                myServicesKey.Close();

                RegistryKey myRuleSetsKey = myRootConfigKey.CreateSubKey( "RuleSets" );
                if ( myRuleSetsKey.GetValue( "nRuleSetCount" ) == null )
                    myRuleSetsKey.SetValue( "nRuleSetCount", 0, RegistryValueKind.DWord );
                myRuleSetsKey.Close();

                myRootConfigKey.Close();
            }
            catch( Exception e )
            {
                CDebugHelper.DebugOutput( e );
            }
        }

        /// <summary>
        /// Returns the default for a null key, a missing value, or a failed conversion. REG_DWORD
        /// comes back as Int32 and is returned as is. REG_QWORD comes back as Int64 and is narrowed
        /// with Convert.ToInt32, which throws OverflowException above int range. Other kinds go
        /// through Convert.ToInt32, so a string "12" gives 12 while "abc" throws FormatException
        /// and falls back to the default.
        /// </summary>
        private int GetRegistryIntValue( RegistryKey myKey, string szValueName, int iDefaultValue )
        {
            if ( myKey == null )
                return iDefaultValue;

            try
            {
                object myValue = myKey.GetValue( szValueName );
                if ( myValue == null )
                    return iDefaultValue;

                if ( myValue.GetType().Name == "Int32" )
                    return (int)myValue;

                if ( myValue.GetType().Name == "Int64" )
                    return Convert.ToInt32( (long)myValue );

                return Convert.ToInt32( myValue );
            }
            catch ( Exception e )
            {
                // Every conversion failure is logged as a warning rather than raised, so one bad
                // value never stops a load.
                CDebugHelper.DebugOutput( "Using default registry value for " + szValueName + ": " + e.Message, "GetRegistryIntValue", "Warning" );
                return iDefaultValue;
            }
        }

        /// <summary>
        /// Same conversions as GetRegistryIntValue, but it reports whether a usable value existed,
        /// so callers can skip an entry instead of guessing 0. iValue stays 0 whenever false is
        /// returned.
        /// </summary>
        private bool TryGetRegistryIntValue( RegistryKey myKey, string szValueName, out int iValue )
        {
            iValue = 0;
            if ( myKey == null )
                return false;

            try
            {
                object myValue = myKey.GetValue( szValueName );
                if ( myValue == null )
                    return false;

                if ( myValue.GetType().Name == "Int32" )
                {
                    iValue = (int)myValue;
                    return true;
                }

                if ( myValue.GetType().Name == "Int64" )
                {
                    iValue = Convert.ToInt32( (long)myValue );
                    return true;
                }

                iValue = Convert.ToInt32( myValue );
                return true;
            }
            catch ( Exception e )
            {
                CDebugHelper.DebugOutput( "Invalid registry integer value " + szValueName + ": " + e.Message, "TryGetRegistryIntValue", "Warning" );
                return false;
            }
        }

        /// <summary>
        /// Converts any value kind with ToString, so a DWORD 5 is returned as "5". There is no try
        /// block: exceptions from GetValue reach the caller.
        /// </summary>
        private string GetRegistryStringValue( RegistryKey myKey, string szValueName, string szDefaultValue )
        {
            if ( myKey == null )
                return szDefaultValue;

            object myValue = myKey.GetValue( szValueName );
            if ( myValue == null )
                return szDefaultValue;

            return myValue.ToString();
        }

        /// <summary>
        /// Produces warnings such as "Skipped registry configuration entry 3 in Services: missing
        /// IS3 subkey" under the source name LoadConfiguration.
        /// </summary>
        private void LogSkippedRegistryEntry( string szRegistryArea, int iIndex, string szReason )
        {
            CDebugHelper.DebugOutput( "Skipped registry configuration entry " + iIndex.ToString() + " in " + szRegistryArea + ": " + szReason, "LoadConfiguration", "Warning" );
        }

        /// <summary>
        /// Maps a numeric service type to its registered name, then looks up the class
        /// "Service.&lt;name&gt;" in the definitions. Returns null when the type has no name, and
        /// logs a warning and returns null when no class is defined for it.
        /// </summary>
        private CConfigEntry LoadServiceFromRegKey( RegistryKey myKey, int iServiceID )
        {
            if ( ServicesTypes[iServiceID] != null )
            {
                CConfigClass myConfigClass = (CConfigClass)m_myConfiguration.GetConfigDefs()[ "Service." + (string)ServicesTypes[iServiceID] ];

                if ( myConfigClass != null )
                {
                    return LoadValuesFromRegKey( myKey, myConfigClass );
                }
                else 
                {
                    CDebugHelper.DebugOutput( "Service '" + (string)ServicesTypes[iServiceID] + "' not defined as configclass", "LoadServiceFromRegKey", "Warning" );
                    return null;
                }
            }

            return null;
        }

        /// <summary>
        /// Same lookup as LoadServiceFromRegKey, using ActionTypes and the "Action." prefix.
        /// </summary>
        private CConfigEntry LoadActionFromRegKey( RegistryKey myKey, int iActionID )
        {
            if ( ActionTypes[iActionID] != null )
            {
                CConfigClass myConfigClass = (CConfigClass)m_myConfiguration.GetConfigDefs()[ "Action." + (string)ActionTypes[iActionID] ];

                if ( myConfigClass != null )
                {
                    return LoadValuesFromRegKey( myKey, myConfigClass );
                }
                else 
                {
                    CDebugHelper.DebugOutput( "Action '" + (string)ActionTypes[iActionID] + "' not defined as configclass", "LoadActionFromRegKey", "Warning" );
                    return null;
                }
            }

            return null;
        }

        /// <summary>
        /// Builds a fresh entry from the class's settings, then overwrites each non-data setting
        /// that is found in myKey. With a null key the entry keeps whatever initial values the
        /// CConfigEntry constructor gives it.
        /// </summary>
        private CConfigEntry LoadValuesFromRegKey( RegistryKey myKey, CConfigClass myConfigClass )
        {
            if ( myConfigClass == null ) // May be null if Plugin is missing
            {
                return null;
            }

            CConfigEntry myEntry = new CConfigEntry( myConfigClass, myConfigClass.GetConfigSettings() );

            foreach (System.Collections.DictionaryEntry de in myConfigClass.GetConfigSettings() ) 
            {
                CConfigSetting mySetting = (CConfigSetting)de.Value;
                string szConfigSettingName = mySetting.GetConfigSettingName();

                if ( myKey != null
                    && !mySetting.GetIsDataSetting() ) // DataSettings are not read from the GeneralKey or the Services Key
                {
                    GetConfigSettingFromRegistry( myKey, myEntry, mySetting, szConfigSettingName, false );
                }
            }
        
            return myEntry;
        }

        /// <summary>
        /// Opens the data key read-only through szMyGuid and does nothing if it is missing. Plain
        /// data settings are read from that key. Each multi setting treats every subkey of the data
        /// key as a member stored under "&lt;multi&gt;:&lt;subkey&gt;"; for example multi FromHost
        /// with subkey Name1 gives FromHost:Name1. Only data sub-settings are read into each
        /// member.
        /// </summary>
        private void LoadDataValuesFromRegKey( CConfigEntry myConfigEntry )
        {
            if ( myConfigEntry != null )
            {
                RegistryKey myServiceKey = GetDataRegistryKey( myConfigEntry );
                if ( myServiceKey == null ) return;

                CConfigClass myClass = myConfigEntry.GetConfigClass();

                foreach (DictionaryEntry de in myClass.GetConfigSettings() ) 
                {
                    CConfigSetting mySetting = (CConfigSetting)de.Value;
                    string szID = mySetting.GetConfigSettingName();

                    // First, Load datasettings directly.
                    if ( mySetting.GetIsDataSetting() )
                    {
                        GetConfigSettingFromRegistry( myServiceKey, myConfigEntry, mySetting, szID, false );
                    }
                    // Now the SubSettings.
                    else
                    {
                        switch ( mySetting.GetConfigSettingType() )
                        {
                            case ConfigSetting.TYPE_MULTI:
                                CConfigSettingMulti myMultiConfigSetting = (CConfigSettingMulti)mySetting;
                                string myMultiConfigSettingName = myMultiConfigSetting.GetConfigSettingName();
                                string [] mySubKeys = myServiceKey.GetSubKeyNames();
                                if (mySubKeys.Length > 0)
                                {
                                    foreach ( string szMultiSubKey in mySubKeys )
                                    {
                                        // Reuses the member already loaded by the ordinary
                                        // settings pass if there is one, so data values join its
                                        // non-data values instead of replacing them.
                                        CConfigEntry myMultiEntry = (CConfigEntry)myConfigEntry.GetConfigurationValues()[ myMultiConfigSettingName + ":" + szMultiSubKey ];

                                        if ( myMultiEntry == null )
                                        {
                                            myMultiEntry = new CConfigEntry( myConfigEntry.GetConfigClass(), myMultiConfigSetting.GetConfigSettings() );
                                            myMultiEntry.SetDisplayName( szMultiSubKey );
                                            string mySubIDString = myMultiConfigSettingName + ":" + szMultiSubKey;
                                            myConfigEntry.SetConfigurationValue( mySubIDString, myMultiEntry, true);
                                        }

                                        // A subkey that can't be opened is skipped, but the member
                                        // created just above stays in the entry.
                                        RegistryKey myThisSubKey = myServiceKey.OpenSubKey( szMultiSubKey );
                                        if ( myThisSubKey == null ) continue;

                                        foreach ( DictionaryEntry de1 in ((CConfigSettingMulti)mySetting).GetConfigSettings() ) 
                                        {
                                            CConfigSetting mySubSetting = (CConfigSetting)de1.Value;

                                            if ( mySubSetting.GetIsDataSetting() )
                                                GetConfigSettingFromRegistry( myThisSubKey, myMultiEntry, mySubSetting, mySubSetting.GetConfigSettingName(), false );
                                        }
                                    }
                                }
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opens or creates the data key. Plain data settings are written only when the entry's
        /// data-changed flag is set. Otherwise control reaches the multi handling. For each value
        /// key "&lt;multi&gt;:&lt;name&gt;" a subkey is created, named by the text after the first
        /// colon, so "FromHost:a:b" gives subkey "a:b".
        /// </summary>
        private void SaveDataValuesIntoRegKey( CConfigEntry myConfigEntry )
        {
            RegistryKey myServiceKey = GetDataRegistryKey( myConfigEntry, true );
            if ( myServiceKey == null ) return;

            CConfigClass myClass = myConfigEntry.GetConfigClass();

            foreach (DictionaryEntry de in myClass.GetConfigSettings() ) 
            {
                CConfigSetting mySetting = (CConfigSetting)de.Value;
                string szID = mySetting.GetConfigSettingName();

                // First, Save datasettings directly.
                if ( mySetting.GetIsDataSetting() && myConfigEntry.GetDataValuesChanged() )
                {
                    SetConfigSettingInRegistry( myServiceKey, myConfigEntry, mySetting, szID );
                }
                // Now the SubSettings.
                else
                {
                    switch ( mySetting.GetConfigSettingType() )
                    {
                        case ConfigSetting.TYPE_MULTI:
                            CConfigSettingMulti myMultiConfigSetting = (CConfigSettingMulti)mySetting;
                            string myMultiConfigSettingName = myMultiConfigSetting.GetConfigSettingName();
                            foreach (string myConfigurationValuesKey in myConfigEntry.GetConfigurationValues().Keys)
                            {
                                // Values must be saved if datavalueschanged is set to true on any subentry (f.e. "FromHost:Name1")
                                if ( myConfigurationValuesKey.StartsWith( myMultiConfigSettingName + ":" ) )
                                {
                                    string mySubKeyDisplayName = myConfigurationValuesKey.Substring( myConfigurationValuesKey.IndexOf( ':' ) + 1 );
                                    CConfigEntry myMultiEntry = (CConfigEntry)myConfigEntry.GetConfigurationValues()[ myConfigurationValuesKey ];
                                    RegistryKey myThisKey = myServiceKey.CreateSubKey( mySubKeyDisplayName );

                                    if ( myThisKey == null ) continue;

                                    foreach( DictionaryEntry mde in ((CConfigSettingMulti)mySetting).GetConfigSettings() )
                                    {
                                        CConfigSetting mSetting = (CConfigSetting)mde.Value;

                                        // A member's data sub-settings are written only when that
                                        // member itself is marked changed. String sub-settings
                                        // that name a data-changed marker value also set that
                                        // value to 1 in the member's subkey.
                                        if ( mSetting.GetIsDataSetting() && myMultiEntry.GetDataValuesChanged() )
                                        {
                                            SetConfigSettingInRegistry( myThisKey, myMultiEntry, mSetting, mSetting.GetConfigSettingName() );
                                            if ( mSetting.GetConfigSettingType() == ConfigSetting.TYPE_STRING )
                                            {
                                                CConfigSettingString mSettingString = (CConfigSettingString)mSetting;
                                                if ( mSettingString.GetDataChangedBool() != null )
                                                    myThisKey.SetValue( mSettingString.GetDataChangedBool(), 1, RegistryValueKind.DWord );
                                            }
                                        }
                                        else if ( mSetting.GetConfigSettingType() == ConfigSetting.TYPE_ENUM )
                                        {
                                            // Enum sub-settings inside a multi member write each
                                            // enum entry's changed data settings under "<entry
                                            // display name>:<setting name>" in the member's
                                            // subkey.
                                            CConfigSettingEnum myConfigSettingEnum = (CConfigSettingEnum)mSetting;
                                            ArrayList myConfigValues = myMultiEntry.GetConfigurationValuesStartingWith( myConfigSettingEnum.GetConfigSettingName() );
                                            foreach ( CConfigEntry myConfigValue in myConfigValues )
                                            {
                                                foreach ( DictionaryEntry mede in myConfigSettingEnum.GetConfigSettings() )
                                                {
                                                    CConfigSetting mESetting = (CConfigSetting)mede.Value;
                                                    
                                                    if ( mESetting.GetIsDataSetting() && myConfigValue.GetDataValuesChanged() )
                                                    {
                                                        string szKeyName =  myConfigValue.GetDisplayName() + ":" + mESetting.GetConfigSettingName();
                                                        SetConfigSettingInRegistry( myThisKey, myConfigValue, mESetting, szKeyName );
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Writes every non-data setting of the entry's class into one key; data settings are left
        /// to SaveDataValuesIntoRegKey.
        /// </summary>
        private void SaveValuesIntoRegKey( RegistryKey myKey, CConfigEntry myConfigEntry )
        {
            CConfigClass myClass = myConfigEntry.GetConfigClass();

            foreach (DictionaryEntry de in myClass.GetConfigSettings()) 
            {
                CConfigSetting mySetting = (CConfigSetting)de.Value;
                string szID = mySetting.GetConfigSettingName();

                if ( !mySetting.GetIsDataSetting() )
                    SetConfigSettingInRegistry( myKey, myConfigEntry, mySetting, szID );
            }
        }

        /// <summary>
        /// Reads one setting by type into the entry. A missing value leaves the entry's current
        /// value untouched. Any exception is logged and ends this setting only, and the caller
        /// moves on to the next. bCreateIfMissing is passed on to SetConfigurationValue; the
        /// recursive calls for group items and multi members pass true.
        /// </summary>
        private void GetConfigSettingFromRegistry( RegistryKey myKey, CConfigEntry myConfigEntry, CConfigSetting mySetting, string szID, bool bCreateIfMissing )
        {
            object valueObject = null;
            try
            {
                switch( mySetting.GetConfigSettingType() )
                {
                    case ConfigSetting.TYPE_LABEL:
                        valueObject = myKey.GetValue( szID );
                        if ( valueObject != null )
                            myConfigEntry.SetConfigurationValue( szID, (string)valueObject, bCreateIfMissing);
                        break;

                    // Without a regex, an empty string is stored only when the setting allows
                    // empty strings, so otherwise the current value stays. With a regex, the raw
                    // text is first unwrapped by GetSettingFromWrappedString, the counterpart of
                    // the wrapping done on save.
                    case ConfigSetting.TYPE_STRING:
                        valueObject = myKey.GetValue( szID );

                        if ( valueObject != null )
                        {
                            CConfigSettingString myStringConfigSetting = (CConfigSettingString)mySetting;

                            if ( myStringConfigSetting.GetRegexStr() == null )
                            {
                                if ( ((string)valueObject).Length > 0 || myStringConfigSetting.GetAllowEmptyString() )
                                    myConfigEntry.SetConfigurationValue( szID, (string)valueObject, bCreateIfMissing);
                            }
                            else
                            {
                                string szConfigStr = myStringConfigSetting.GetSettingFromWrappedString((string)valueObject);
                                myConfigEntry.SetConfigurationValue( szID, szConfigStr, bCreateIfMissing );
                            }
                        }
                        break;

                    case ConfigSetting.TYPE_INT:
                    case ConfigSetting.TYPE_SELECT:
                        valueObject = myKey.GetValue( szID ); // Ints can be saved in Int32-Format or as Int64.

                        // DWORD values are stored as int and QWORD values as long. Any other kind,
                        // such as a REG_SZ, throws, and the catch below logs it.
                        if ( valueObject != null )
                        {
                            if ( valueObject.GetType().Name == "Int32" )
                                myConfigEntry.SetConfigurationValue( szID, (int)valueObject, bCreateIfMissing );
                            else if ( valueObject.GetType().Name == "Int64" )
                                myConfigEntry.SetConfigurationValue( szID, (long)valueObject, bCreateIfMissing );
                            else
                                throw new Exception( "Error: Unknown INT Type: " + valueObject.GetType().ToString() );
                        }
                        break;

                    case ConfigSetting.TYPE_INT64:
                        Int64 myValue64 = 0;
                        // The low half keeps only its lower 32 bits and is added to the value
                        // already stored under the base name. The high half is shifted left 32 and
                        // added likewise. From 0, High 1 gives 4294967296, and then Low 5 gives
                        // 4294967301.
                        if ( szID.Contains( ":" ) ) // SzID with containing ':' means, that this is the long part of a splitted value
                        {
                            valueObject = myKey.GetValue( szID ); // Is Int-Type ?
                            if ( valueObject != null )
                            {
                                myValue64 = (long)valueObject;
                                string [] szSplittedString = szID.Split( new char[] { ':' } );

                                Int64 myValue64Part = 0;
                                try
                                {
                                    myValue64Part = myConfigEntry.GetConfigurationValueInt64( szSplittedString[0], true );
                                }
                                catch ( System.Exception  ) { /* Ignore exception. Value wasn't set jet.*/ };

                                if ( szSplittedString[1].ToLower() == "low" )
                                    myValue64 = myValue64Part + (myValue64 & 0x0FFFFFFFF);
                                else
                                    myValue64 = myValue64Part + (myValue64 << 32);

                                myConfigEntry.SetConfigurationValue( szSplittedString[0], myValue64, bCreateIfMissing );
                            }
                        }
                        else
                        {
                            // Split settings are read from "<id>:Low" and "<id>:High". A DWORD
                            // 0xFFFFFFFF comes back as int -1, and masking turns it into
                            // 4294967295; adding High 2 << 32 = 8589934592 gives 12884901887. When
                            // both halves are missing, 0 is still stored.
                            CConfigSettingInt64 myConfigSettingInt64 = (CConfigSettingInt64)mySetting;

                            // Is Int64 splitted in two Int32-Values ?
                            if (myConfigSettingInt64.GetConfigSettingSplit())
                            {
                                valueObject = myKey.GetValue( szID + ":Low" ); // Is Int-Type ?
                                if ( valueObject != null )
                                {
                                    if ( valueObject.GetType().Name == "Int64" )
                                        myValue64 += (long)valueObject & 0x0FFFFFFFF;
                                    else
                                        myValue64 += (Convert.ToInt64( valueObject )  & 0x0FFFFFFFF);
                                }

                                valueObject = myKey.GetValue( szID + ":High" );
                                if ( valueObject != null )
                                {
                                    if ( valueObject.GetType().Name == "Int64" )
                                        myValue64 += ((long)valueObject << 32);
                                    else 
                                        myValue64 += (Convert.ToInt64( valueObject ) << 32);
                                }

                                myConfigEntry.SetConfigurationValue( szID, myValue64, bCreateIfMissing );
                            }
                            else
                            {
                                // An unsplit value may be either a DWORD, which is widened to
                                // long, or a QWORD.
                                valueObject = myKey.GetValue( szID ); // Ints can be saved in Int32-Format or as Int64.

                                if ( valueObject != null )
                                {
                                    if ( valueObject.GetType().Name == "Int32" )
                                        myConfigEntry.SetConfigurationValue( szID, Convert.ToInt64( (int)valueObject ), bCreateIfMissing );
                                    else if ( valueObject.GetType().Name == "Int64" )
                                        myConfigEntry.SetConfigurationValue( szID, (long)valueObject, bCreateIfMissing );
                                    else
                                        throw new Exception( "Error: Unknown INT Type: " + valueObject.GetType().ToString() );

                                }
                            }
                        }

                        break;

                    // Any nonzero DWORD means true. The (int) cast requires a DWORD, and any other
                    // kind throws and is logged.
                    case ConfigSetting.TYPE_BOOL:
                        valueObject = myKey.GetValue( szID );
                        if ( valueObject != null )
                        {
                            if ( (int) valueObject == 0 )
                                myConfigEntry.SetConfigurationValue( szID, false, bCreateIfMissing );
                            else
                                myConfigEntry.SetConfigurationValue( szID, true, bCreateIfMissing );
                        }
                        break;

                    // IP4 settings are neither read here nor written in
                    // SetConfigSettingInRegistry.
                    case ConfigSetting.TYPE_IP4:
                        break;

                    // A group stores a counter value plus numbered copies of each member in the
                    // same key. With counter 2 and members szHost and nPort it reads szHost1,
                    // nPort1, szHost2, nPort2. These members are created in the entry when absent.
                    case ConfigSetting.TYPE_GROUP:
                        CConfigSettingInt myCounterSetting = ((CConfigSettingGroup)mySetting).GetCounterSetting();
                        valueObject = myKey.GetValue( myCounterSetting.GetConfigSettingName() );
                        
                        if ( valueObject != null )
                        {
                            int iCounter = (int)valueObject;
                            myConfigEntry.SetConfigurationValue( myCounterSetting.GetConfigSettingName(), iCounter, bCreateIfMissing );

                            for ( int i=1; i<=iCounter; i++ )
                            {
                                foreach (DictionaryEntry de in ((CConfigSettingGroup)mySetting).GetConfigSettings()) 
                                {
                                    CConfigSetting mySub = (CConfigSetting)de.Value;
                                    string szIDGroup = mySub.GetConfigSettingName() + i.ToString();
                                    GetConfigSettingFromRegistry( myKey, myConfigEntry, mySub, szIDGroup, true );
                                }
                            }
                        }
                        break;

                    // Every subkey of myKey becomes one member, named after the subkey and stored
                    // under "<multi>:<subkey>". All sub-settings, data ones included, are read
                    // from that subkey, which is closed afterwards.
                    case ConfigSetting.TYPE_MULTI:
                        string [] szSubKeys = myKey.GetSubKeyNames();
                        CConfigSettingMulti myMulti = (CConfigSettingMulti)mySetting;

                        if ( szSubKeys.Length > 0 ) 
                        {
                            for ( int i=0; i < szSubKeys.Length; i++ )
                            {
                                RegistryKey myCurrentSubKey = myKey.OpenSubKey( szSubKeys[i] );

                                CConfigEntry myMultiEntry = new CConfigEntry( myConfigEntry.GetConfigClass(), myMulti.GetConfigSettings() );
                                myMultiEntry.SetDisplayName( szSubKeys[i] );

                                foreach (DictionaryEntry de in ((CConfigSettingMulti)mySetting).GetConfigSettings()) 
                                {
                                    CConfigSetting mySub = (CConfigSetting)de.Value;
                                    GetConfigSettingFromRegistry( myCurrentSubKey, myMultiEntry, mySub, mySub.GetConfigSettingName(), true );
                                }

                                string mySubIDString = myMulti.GetConfigSettingName() + ":" + szSubKeys[i];
                                myConfigEntry.SetConfigurationValue( mySubIDString, myMultiEntry, true );
                                myCurrentSubKey.Close();
                            }
                        }

                        break;

                    // Enum-ValueNames need to start with the configsetting name
                    // Example f.e.	"FromHost:Tls\CACertPath": Setting Name = FromHost, id = Tls\CACertPath
                    case ConfigSetting.TYPE_ENUM:
                        // Only value names containing ':' are considered. They must split into at
                        // least three parts, and the third must name a sub-setting of this enum.
                        // An unknown name throws, which stops the remaining value names for this
                        // setting.
                        string [] szValueNames = myKey.GetValueNames();
                        CConfigSettingEnum myGroup = (CConfigSettingEnum)mySetting;

                        if ( szValueNames.Length > 0 ) 
                        {
                            CConfigEntry myEntry = null;

                            for ( int i=0; i<szValueNames.Length; i++ )
                            {
                                if( szValueNames[i].Contains(":") )
                                {
                                    string [] szParts = szValueNames[i].Split( new char[] { ':' } );

                                    string mySubIDString = myGroup.GetConfigSettingName() + ":" + szParts[1];

                                    if (myConfigEntry.GetConfigurationValues()[ mySubIDString ] == null)
                                    {
                                        myEntry = new CConfigEntry( myConfigEntry.GetConfigClass(), myGroup.GetConfigSettings() );
                                    }
                                    else
                                    {
                                        myEntry = (CConfigEntry)myConfigEntry.GetConfigurationValues()[ mySubIDString ];
                                    }

                                    CConfigSetting mySub = (CConfigSetting)myGroup.GetConfigSettings()[ szParts[2] ];
                                    if ( mySub != null )
                                    {
                                        GetConfigSettingFromRegistry( myKey, myConfigEntry, mySub, szValueNames[i], false );
                                    }
                                    else
                                        throw new Exception( "LoadDataValuesFromDataFiles: Invalid SubSetting " + szParts[2] + " found!" );
                                }
                            }
                        }

                        break;
                }
            }
            catch( Exception e )
            {
                // Logs instead of raising, so one failing setting does not stop the rest of the
                // entry from loading.
                CDebugHelper.DebugOutput( e );
            }
        }

        //! Takes a (sub) key from the registry that was opened befor.
        //  Saves the configentry into it.
        private void SetConfigSettingInRegistry( RegistryKey myKey, CConfigEntry myConfigEntry, CConfigSetting mySetting, string szID )
        {
            // Writes one setting by type. Any exception is logged and stops only this setting.
            try
            {
                switch( mySetting.GetConfigSettingType() )
                {
                    case ConfigSetting.TYPE_STRING:
                        string mySetString = myConfigEntry.GetConfigurationValueString( szID );

                        // Null or empty strings are deleted rather than written, so the next load
                        // falls back to the setting's own default. When a wrapping template
                        // exists, the value is wrapped together with the entry's display name
                        // before it is stored.
                        if ( mySetString != null && mySetString != "" ) 
                        {
                            if ( ((CConfigSettingString)mySetting).GetWrappingStr() != null )
                                mySetString = ((CConfigSettingString)mySetting).SetSettingIntoWrappedString( mySetString, myConfigEntry.GetDisplayName() );

                            myKey.SetValue( szID, mySetString, RegistryValueKind.String );
                        }
                        else // Don't save empty string
                        {
                            try
                            {
                                myKey.DeleteValue( szID, false );
                            }
                            catch( Exception e )
                            {
                                CDebugHelper.DebugOutput( e );
                            }
                        }
                        break;

                    case ConfigSetting.TYPE_LABEL:
                        string mySetLabel = myConfigEntry.GetConfigurationValueString( szID );

                        // Labels follow the same rule: empty means the value is deleted.
                        if ( mySetLabel != null && mySetLabel != "" ) 
                            myKey.SetValue( szID, mySetLabel, RegistryValueKind.String );
                        else
                        {
                            try
                            {
                                myKey.DeleteValue( szID, false );
                            }
                            catch( Exception e )
                            {
                                CDebugHelper.DebugOutput( e );
                            }
                        }
                        break;

                    case ConfigSetting.TYPE_INT:
                    case ConfigSetting.TYPE_SELECT:
                        // Int and select values are always written as DWORD, which matches the
                        // Int32 branch on load.
                        int mySetInt = myConfigEntry.GetConfigurationValueInt( szID );

                        myKey.SetValue( szID, mySetInt, RegistryValueKind.DWord );
                        break;

                    case ConfigSetting.TYPE_INT64:
                        CConfigSettingInt64 myConfigSetting64 = (CConfigSettingInt64)mySetting;
                        Int64 myInt64 = myConfigEntry.GetConfigurationValueInt64( szID );
                        // Splitting stores the lower 32 bits and the arithmetic upper 32 bits as
                        // two DWORDs. 12884901887 becomes Low -1 (0xFFFFFFFF) and High 2, and -1
                        // becomes Low -1 and High -1. The load side masks Low and shifts High, so
                        // both values come back unchanged.
                        if ( myConfigSetting64.GetConfigSettingSplit() )
                        {
                            myKey.SetValue( szID + ":Low", unchecked( (int)( myInt64 & 0x0FFFFFFFF ) ), RegistryValueKind.DWord );
                            myKey.SetValue( szID + ":High", unchecked( (int)( myInt64 >> 32 ) ), RegistryValueKind.DWord );
                        }
                        else
                        {
                            // Unsplit values are written as a single QWORD.
                            myKey.SetValue( szID, myInt64, RegistryValueKind.QWord );
                        }
                        break;

                    case ConfigSetting.TYPE_BOOL:
                        Boolean myBool = myConfigEntry.GetConfigurationValueBool( szID );

                        // Booleans are stored as DWORD 1 or 0, which the bool branch on load casts
                        // back with (int).
                        if ( myBool == true )
                            myKey.SetValue( szID, 1, RegistryValueKind.DWord );
                        else
                            myKey.SetValue( szID, 0, RegistryValueKind.DWord );
                        break;

                    case ConfigSetting.TYPE_IP4:
                        break;

                    // Writes the counter first, then the numbered copies szName1..szName{n} of
                    // each member, mirroring the group read.
                    case ConfigSetting.TYPE_GROUP:
                        CConfigSettingInt myCounterSetting = ((CConfigSettingGroup)mySetting).GetCounterSetting();
                        int iCounter = myConfigEntry.GetConfigurationValueInt( myCounterSetting.GetConfigSettingName() );

                        myKey.SetValue( myCounterSetting.GetConfigSettingName(), iCounter, RegistryValueKind.DWord );

                        for ( int i=1; i<=iCounter; i++ )
                        {
                            foreach (DictionaryEntry de in ((CConfigSettingGroup)mySetting).GetConfigSettings()) 
                            {
                                CConfigSetting mySub = (CConfigSetting)de.Value;
                                string szIDGroup = mySub.GetConfigSettingName() + i.ToString();
                                SetConfigSettingInRegistry( myKey, myConfigEntry, mySub, szIDGroup );
                            }
                        }
                        break;

                    // Each member of the multi gets a subkey named after its display name. Only
                    // its non-data sub-settings are written there, and its changed flags are
                    // cleared. SaveDataValuesIntoRegKey writes the data sub-settings separately.
                    case ConfigSetting.TYPE_MULTI:
                        CConfigSettingMulti myMulti = (CConfigSettingMulti)mySetting;
                        ArrayList myConfigValues = myConfigEntry.GetConfigurationValuesStartingWith( myMulti.GetConfigSettingName() );

                        foreach ( CConfigEntry myConfigValue in myConfigValues )
                        {
                            RegistryKey myCurrentKey = myKey.CreateSubKey( myConfigValue.GetDisplayName() );

                            foreach (DictionaryEntry de in ((CConfigSettingMulti)mySetting).GetConfigSettings()) 
                            {
                                CConfigSetting mySub = (CConfigSetting)de.Value;

                                if ( !mySub.GetIsDataSetting() ) // DataSubSettings are saved separately
                                    SetConfigSettingInRegistry( myCurrentKey, myConfigValue, mySub, mySub.GetConfigSettingName() );
                            }

                            myConfigValue.SetConfigValuesChanged( false, false );
                            myCurrentKey.Close();
                        }

                        break;
                    
                    // Enum members write their non-data sub-settings directly into myKey under the
                    // sub-setting's own name, and their changed flags are then cleared.
                    case ConfigSetting.TYPE_ENUM:
                        CConfigSettingEnum myConfigSettingEnum = (CConfigSettingEnum)mySetting;
                        ArrayList myConfigEnumValues = myConfigEntry.GetConfigurationValuesStartingWith( myConfigSettingEnum.GetConfigSettingName() );

                        foreach ( CConfigEntry myConfigValue in myConfigEnumValues )
                        {
                            foreach (DictionaryEntry de in ((CConfigSettingEnum)mySetting).GetConfigSettings()) 
                            {
                                CConfigSetting mySub = (CConfigSetting)de.Value;

                                if ( !mySub.GetIsDataSetting() ) // DataSubSettings are not saved here
                                    SetConfigSettingInRegistry( myKey, myConfigValue, mySub, mySub.GetConfigSettingName()  );
                            }

                            myConfigValue.SetConfigValuesChanged( false, false );
                        }

                        break;
                }
            }
            catch( Exception e )
            {
                CDebugHelper.DebugOutput( e );
            }
        }

        /// <summary>
        /// Deletes every subkey of myKey whose name is not the display name of a current member of
        /// the given multi. With member Name1 and subkeys Name1 and Name2, Name2 is deleted
        /// together with its tree. Matching is case-sensitive through the Hashtable, and a failed
        /// deletion is only logged.
        /// </summary>
        private void CleanupStaleMultiRegistrySubKeys( RegistryKey myKey, CConfigEntry myConfigEntry, string szMultiConfigBaseName )
        {
            if ( myKey == null || myConfigEntry == null || String.IsNullOrEmpty( szMultiConfigBaseName ) )
                return;

            Hashtable myValidSubKeys = new Hashtable();
            ArrayList myConfigValues = myConfigEntry.GetConfigurationValuesStartingWith( szMultiConfigBaseName );
            foreach ( CConfigEntry myConfigValue in myConfigValues )
                myValidSubKeys[ myConfigValue.GetDisplayName() ] = true;

            foreach ( string szStaleSubKey in myKey.GetSubKeyNames() )
            {
                if ( myValidSubKeys.ContainsKey( szStaleSubKey ) )
                    continue;

                try
                {
                    myKey.DeleteSubKeyTree( szStaleSubKey, false );
                }
                catch ( Exception e )
                {
                    CDebugHelper.DebugOutput( e );
                }
            }
        }

        /// <summary>
        /// For each multi setting of the entry's class, prunes stale member subkeys in two places:
        /// the data key (created if missing) and the service's IS key. Both keys are closed in
        /// finally blocks, even when pruning throws.
        /// </summary>
        public override void CleanupStaleMultiPersistenceForReset( CConfigEntry myConfigEntry )
        {
            if ( myConfigEntry == null )
                return;

            foreach ( DictionaryEntry oSettingEntry in myConfigEntry.GetConfigClass().GetConfigSettings() )
            {
                CConfigSetting mySetting = (CConfigSetting)oSettingEntry.Value;
                if ( mySetting.GetConfigSettingType() != ConfigSetting.TYPE_MULTI )
                    continue;

                string szMultiConfigSettingName = ((CConfigSettingMulti)mySetting).GetConfigSettingName();

                // The data key is reopened for each multi setting, because the finally block below
                // closes it every time.
                RegistryKey myDataKey = GetDataRegistryKey( myConfigEntry, true );
                if ( myDataKey != null )
                {
                    try
                    {
                        CleanupStaleMultiRegistrySubKeys( myDataKey, myConfigEntry, szMultiConfigSettingName );
                    }
                    finally
                    {
                        myDataKey.Close();
                    }
                }

                RegistryKey myServiceKey = OpenServiceConfigRegistryKey( myConfigEntry );
                if ( myServiceKey != null )
                {
                    try
                    {
                        CleanupStaleMultiRegistrySubKeys( myServiceKey, myConfigEntry, szMultiConfigSettingName );
                    }
                    finally
                    {
                        myServiceKey.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Returns a writable handle to the IS key of a service entry, or null for non-service
        /// entries, unknown entries or missing keys. The number is the list index plus one, the
        /// same numbering SaveConfiguration uses, so index 0 gives IS1.
        /// </summary>
        private RegistryKey OpenServiceConfigRegistryKey( CConfigEntry myConfigEntry )
        {
            if ( myConfigEntry == null || myConfigEntry.GetConfigClass().GetConfigType() != ConfigType.Service )
                return null;

            int iServiceNumber = m_myConfiguration.GetConfigsServices().IndexOf( myConfigEntry );
            if ( iServiceNumber < 0 )
                return null;

            RegistryKey myConfigKey = myLocalMachine.OpenSubKey( m_szRegBaseKey, true );
            if ( myConfigKey == null )
                return null;

            RegistryKey myServicesKey = myConfigKey.OpenSubKey( "Services", true );
            // Parent keys are closed as soon as the child handle is open; the caller closes the
            // returned key.
            myConfigKey.Close();
            if ( myServicesKey == null )
                return null;

            RegistryKey myServiceKey = myServicesKey.OpenSubKey( "IS" + ( iServiceNumber + 1 ).ToString(), true );
            myServicesKey.Close();

            return myServiceKey;
        }

        /// <summary>
        /// The data key for an entry is &lt;data key&gt;\Services\&lt;szMyGuid&gt;. In writable
        /// mode CreateSubKey opens or creates it. In read-only mode OpenSubKey returns null when
        /// the key does not exist, and callers treat that as "no data".
        /// </summary>
        private RegistryKey GetDataRegistryKey( CConfigEntry myConfigEntry, bool bWriteAble = false )
        {
            string szServiceGuid = myConfigEntry.GetConfigurationValueString( "szMyGuid" );
            RegistryKey myRootKey = null;

            if ( bWriteAble )
                myRootKey = myLocalMachine.CreateSubKey( m_szRegDataKey + "\\Services\\" + szServiceGuid );
            else
                myRootKey = myLocalMachine.OpenSubKey( m_szRegDataKey + "\\Services\\" + szServiceGuid );

            return myRootKey;
        }

        /// <summary>
        /// Passes each raw registry object (null when missing) straight to the filter's setters,
        /// which handle conversion. An exception stops the remaining fields of this filter and is
        /// logged.
        /// </summary>
        private void LoadFilterValuesFromRegKey( RegistryKey regFilter, CConfigFilter newFilter )
        {
            try
            {
                newFilter.SetComments( regFilter.GetValue( "szComments" ) );
                newFilter.SetTabSelection( regFilter.GetValue( "nTabSelection" ) );
                newFilter.SetOperationType( regFilter.GetValue( "nOperationType" ) );
                newFilter.SetPropertyType( regFilter.GetValue( "PropertyType" ) );
                newFilter.SetPropertyName( regFilter.GetValue( "PropertyName" ) );
                newFilter.SetPropertyValue( regFilter.GetValue( "PropertyValue" ) );
                newFilter.SetPropertyValueType( regFilter.GetValue( "PropertyValueType" ) );
                newFilter.SetCompareOperation( regFilter.GetValue( "CompareOperation" ) );
                newFilter.SetRangeStart( regFilter.GetValue( "nRangeStart" ) );
                newFilter.SetRangeEnd( regFilter.GetValue( "nRangeEnd" ) );
                newFilter.SetOptionalValue( regFilter.GetValue( "nOptionalValue" ) );
                newFilter.SetSaveIntoProperty( regFilter.GetValue( "nSaveIntoProperty" ) );
                newFilter.SetSaveIntoPropertyName( regFilter.GetValue( "szSaveIntoPropertyName" ) );
            }
            catch( Exception e )
            {
                CDebugHelper.DebugOutput( e );
            }
        }

        /// <summary>
        /// Loads children F1..Fn, with n taken from nFilterChildCount, in depth-first order: each
        /// child's values, then its own children, then it is attached to the parent. Missing child
        /// keys are logged and skipped, and a key without subkeys gets no children.
        /// </summary>
        private void LoadFiltersFromRegKey( RegistryKey myBaseKey, CConfigFilter myParentFilter )
        {
            try
            {
                if ( myBaseKey != null && myBaseKey.SubKeyCount > 0 )
                {
                    int mListCount = GetRegistryIntValue(myBaseKey, "nFilterChildCount", 0);

                    if ( mListCount > 0 )
                    {
                        for ( int i=1; i<=mListCount; i++ )
                        {
                            RegistryKey myFilterInfo = (RegistryKey)myBaseKey.OpenSubKey( "F" + i.ToString() );
                            if ( myFilterInfo == null )
                            {
                                LogSkippedRegistryEntry( "Filters", i, "missing F" + i.ToString() + " subkey" );
                                continue;
                            }

                            CConfigFilter newFilter = new CConfigFilter();
                            LoadFilterValuesFromRegKey( myFilterInfo, newFilter );
                            LoadFiltersFromRegKey( myFilterInfo, newFilter );
                            myParentFilter.AddChildFilter( newFilter );
                        }
                    }
                }
            }
            catch( Exception e )
            {
                CDebugHelper.DebugOutput( e );
            }
        }

        /// <summary>
        /// Writes one filter node and its position in nFilterListNumber. Children go to F1, F2 and
        /// so on below this key, recursively, with nHasChildFilterList set to 1 or 0. A root with
        /// two children yields F1\F1 and F1\F2.
        /// </summary>
        private void SaveFiltersIntoRegKey( RegistryKey myBaseKey, CConfigFilter myParentFilter, int iFilterNum )
        {
            try
            {
                myBaseKey.SetValue( "szComments", myParentFilter.GetComments(), RegistryValueKind.String );
                myBaseKey.SetValue( "nTabSelection", myParentFilter.GetTabSelection(), RegistryValueKind.DWord );
                myBaseKey.SetValue( "nOperationType", myParentFilter.GetOperationType(), RegistryValueKind.DWord );
                myBaseKey.SetValue( "PropertyType", myParentFilter.GetPropertyType(), RegistryValueKind.DWord );
                myBaseKey.SetValue( "PropertyValue", myParentFilter.GetPropertyValue(), RegistryValueKind.String );
                myBaseKey.SetValue( "PropertyValueType", myParentFilter.GetPropertyValueType(), RegistryValueKind.DWord );
                myBaseKey.SetValue( "PropertyName", myParentFilter.GetPropertyName(), RegistryValueKind.String );
                myBaseKey.SetValue( "CompareOperation", myParentFilter.GetCompareOperation(), RegistryValueKind.DWord );
                myBaseKey.SetValue( "nRangeStart", myParentFilter.GetRangeStart(), RegistryValueKind.DWord );
                myBaseKey.SetValue( "nRangeEnd", myParentFilter.GetRangeEnd(), RegistryValueKind.DWord );
                myBaseKey.SetValue( "nOptionalValue", myParentFilter.GetOptionalValue(), RegistryValueKind.DWord );
                myBaseKey.SetValue( "nSaveIntoProperty", myParentFilter.GetSaveIntoProperty(), RegistryValueKind.DWord );
                myBaseKey.SetValue( "szSaveIntoPropertyName", myParentFilter.GetSaveIntoPropertyName(), RegistryValueKind.String );
                myBaseKey.SetValue( "nFilterListNumber", iFilterNum, RegistryValueKind.DWord );

                // nFilterChildCount is written only when there are children. LoadFiltersFromRegKey
                // treats its absence as zero and also skips keys without subkeys.
                if ( myParentFilter.GetChildFilterCount() > 0 )
                {
                    myBaseKey.SetValue( "nFilterChildCount", myParentFilter.GetChildFilterCount(), RegistryValueKind.DWord );
                    myBaseKey.SetValue( "nHasChildFilterList", 1, RegistryValueKind.DWord );
                    for ( int i=0; i < myParentFilter.GetChildFilterCount(); i++ ) 
                        SaveFiltersIntoRegKey( myBaseKey.CreateSubKey( "F" + ( i + 1 ).ToString() ), (CConfigFilter)myParentFilter.GetChildFilterList()[i], i + 1 );
                }
                else
                    myBaseKey.SetValue( "nHasChildFilterList", 0, RegistryValueKind.DWord );
            }
            catch(Exception e)
            {
                CDebugHelper.DebugOutput( e );
            }
        }
    }
}
