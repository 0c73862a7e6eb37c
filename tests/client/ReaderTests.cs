// Tests of the configuration readers and writers (registry, .cfg, YAML, legacy XML, binary
// registry file) as the program joins them: each job stores a configuration with several
// services, rule sets, rules, actions and a filter tree and reads it back unchanged; then the
// rules they rest on (scopes, includes and data files, unknown items, the file access mode,
// reload / reset / verify of the main window).
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using telvizo.configuration.client;
using Xunit;

namespace tests
{
    /// <summary>
    /// Each test makes a temporary directory, starts a client through ClientStart, points the data
    /// key at a name built from the base key, forces registry access, and loads once; Dispose
    /// deletes that data key, shuts the client down and removes the directory. BuildSample fills
    /// Globals.myConfiguration with a fixed sample, and Dump renders any CConfiguration as text
    /// with its general entries and values in a fixed order. A round trip passes when the dump
    /// taken before storing equals the dump taken after reading back. Writer and Import choose the
    /// .cfg or the YAML reader by file extension, and several tests call main-window handlers by
    /// reflection while a timer or a DialogAnswerer answers the modal windows they open.
    /// </summary>
    [Collection("client")]
    public class ReaderTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so each test gets a directory of its
        /// own.
        /// </summary>
        private readonly string m_szDir = Path.Combine(Path.GetTempPath(), "readertests" + Guid.NewGuid().ToString("N"));
        private readonly ClientStart m_Start;

        public ReaderTests()
        {
            Directory.CreateDirectory(m_szDir);
            m_Start = new ClientStart();
            // The data key's name is the base key's name plus "Data"; Dispose deletes that key.
            Globals.szRegDataKey = Globals.szRegBaseKey + "Data";
            // The registry access mode, whatever the machine's service key holds.
            Globals.szRegServicesKey = Globals.szRegServicesKey + Globals.szRegBaseKey;
            Globals.iAccessMode = 0;
            // The first load creates the main keys (General, Services, RuleSets) that Save writes under.
            Globals.myConfiguration.LoadConfiguration();
        }

        /// <summary>
        /// Builds the full path of the data key under HKEY_LOCAL_MACHINE. In a 64-bit process it is
        /// moved into the Wow6432Node branch, where 64-bit Windows keeps the 32-bit registry view:
        /// SOFTWARE\X\Data becomes SOFTWARE\Wow6432Node\X\Data.
        /// </summary>
        private static string DataKeyPath()
        {
            string szPath = Globals.szRegRootKey + "\\" + Globals.szRegDataKey;
            return CMisc.Is64BitProcess() ? szPath.Replace("SOFTWARE\\", "SOFTWARE\\Wow6432Node\\") : szPath;
        }

        public void Dispose()
        {
            // With false, a missing key raises no error, so tests that never wrote data values can
            // still clean up.
            Registry.LocalMachine.DeleteSubKeyTree(DataKeyPath(), false);
            m_Start.Dispose();
            Directory.Delete(m_szDir, true);
        }

        /// <summary>
        /// The class is looked up by its config ID among the definitions, and the entry starts from
        /// that class's settings. szISName is set only for classes that define it.
        /// </summary>
        private static CConfigEntry NewEntry(string szConfigID, string szName)
        {
            CConfigClass myClass = (CConfigClass)Globals.myConfiguration.GetConfigDefs()[szConfigID];
            CConfigEntry myEntry = new CConfigEntry(myClass, myClass.GetConfigSettings());
            myEntry.SetDisplayName(szName);
            myEntry.SetConfigParent(Globals.myConfiguration);
            if (myClass.GetConfigSettings()["szISName"] != null)
                myEntry.SetConfigurationValue("szISName", szName);
            return myEntry;
        }

        private static CConfigFilter NewFilter(int nOperation, string szProperty, string szValue, int nCompare)
        {
            CConfigFilter myFilter = new CConfigFilter();
            myFilter.SetOperationType(nOperation);
            myFilter.SetPropertyName(szProperty);
            myFilter.SetPropertyValue(szValue);
            myFilter.SetCompareOperation(nCompare);
            return myFilter;
        }

        /// <summary>Replaces Globals.myConfiguration's content with three services (a group, a multi
        /// with data values), two rule sets with three rules, four actions and a filter tree.</summary>
        internal static void BuildSample()
        {
            CConfiguration myConfig = Globals.myConfiguration;
            // The reset empties the configuration, and InitGeneralSettings recreates the general
            // entries that FindConfigGeneral looks up next.
            myConfig.ResetConfiguration();
            myConfig.InitGeneralSettings();
            // These values hold a '#', a ':' and spaces; every round trip below has to return them
            // unchanged.
            myConfig.FindConfigGeneral("General.Debug").SetConfigurationValue("szDebugFileName", "C:\\temp\\debug #1.log");
            myConfig.FindConfigGeneral("General.License").SetConfigurationValue("szLicensee", "Sample: Licensee");

            CConfigEntry mySyslog = NewEntry("Service.SyslogListener", "Syslog UDP");
            mySyslog.SetConfigurationValue("nListenPort", 10514);
            mySyslog.SetConfigurationValue("szRuleSetName", "Default RuleSet");
            mySyslog.SetConfigurationValue("nMsgSepsCount", 2, true);
            mySyslog.SetConfigurationValue("szMsgSep_1", "\\r\\n", true);
            // A real line break inside a value, next to a separator written as backslash escapes.
            mySyslog.SetConfigurationValue("szMsgSep_2", "line\nbreak", true);
            CConfigEntry myEvents = NewEntry("Service.EventMonitorV2", "Event Log: \"all\"");
            myEvents.SetConfigurationValue("bServiceEnabled", false);
            // Each event channel is its own entry built from the multi setting's settings, stored
            // under the key "eventchannels:" plus the channel name.
            CConfigSettingMulti myMulti = (CConfigSettingMulti)myEvents.GetConfigClass().GetConfigSettingByID("eventchannels");
            foreach (string szChannel in new[] { "application", "system" })
            {
                CConfigEntry myChannel = new CConfigEntry(myEvents.GetConfigClass(), myMulti.GetConfigSettings());
                myChannel.SetDisplayName(szChannel);
                myChannel.SetConfigurationValue("nEnabled", szChannel == "system");
                // nLastRecord is the name length times 1000: "application" gives 11000 and
                // "system" 6000, the value the data-key and data-file checks expect.
                myChannel.SetConfigurationValue("nLastRecord", szChannel.Length * 1000);
                // Marks the channel's data values as changed; nLastRecord ends up in the data key
                // or data file, not in the configuration file, as the checks below show.
                myChannel.SetDataValuesChanged(true);
                myEvents.SetConfigurationValue("eventchannels:" + szChannel, myChannel, true);
            }
            CConfigEntry myHeartbeat = NewEntry("Service.Heartbeat", "Heartbeat");
            // Leading and trailing spaces that the readers must not trim.
            myHeartbeat.SetConfigurationValue("szComments", "  spaces kept  ");
            foreach (CConfigEntry myService in new[] { mySyslog, myEvents, myHeartbeat })
                myConfig.GetConfigsServices().Add(myService);

            CConfigRuleSet myDefault = new CConfigRuleSet("Default RuleSet");
            // A comment with a line break and a " # " that the text formats must not read as a
            // comment.
            myDefault.SetComments("first line\nsecond: line # not a comment");
            CConfigRule myForward = myDefault.CreateAndAddRule("Forward");
            CConfigEntry mySend = NewEntry("Action.SendSyslog", "Send to relay");
            mySend.SetConfigurationValue("szComments", "relay");
            myForward.AddAction(mySend);
            CConfigEntry myFile = NewEntry("Action.WriteFile", "Write file");
            myFile.SetConfigurationValue("szFilePath", "/var/log/telvizo");
            myFile.SetConfigurationValue("nCircularLogging", 1);
            myForward.AddAction(myFile);
            CConfigFilter myRoot = myForward.GetRootFilter();
            myRoot.SetComments("root");
            // The filter tree: the root holds a facility filter and an OR, which holds a message
            // "contains" filter and a range filter from 2 to 5.
            myRoot.AddChildFilter(NewFilter(CConfigFilter.TypeFilter, "syslogfacility", "4", CConfigFilter.EqualsOperation));
            CConfigFilter myOr = NewFilter(CConfigFilter.TypeOr, "", "", 0);
            myOr.AddChildFilter(NewFilter(CConfigFilter.TypeFilter, "msg", "error: disk", CConfigFilter.ContainsOperation));
            CConfigFilter myRange = NewFilter(CConfigFilter.TypeFilter, "syslogpriority", "", CConfigFilter.ContainsInRangeOperation);
            myRange.SetRangeStart(2);
            myRange.SetRangeEnd(5);
            myOr.AddChildFilter(myRange);
            myRoot.AddChildFilter(myOr);
            CConfigRule myStore = myDefault.CreateAndAddRule("Store");
            myStore.SetOccurrences(true);
            myStore.SetOccurrencesCount(3);
            myStore.SetOccurrencesTime(60);
            myStore.SetMinimumWaitTimeEnabled(true);
            myStore.SetMinimumWaitTime(30);
            myStore.SetGlobalCondPropertyEnabled(true);
            myStore.SetGlobalCondProperty("%source%");
            myStore.SetThreatNotFoundFilters(false);
            myStore.SetComments("stores");
            // Custom date mode with the date as seconds, 1700000000.
            myStore.SetProcessRuleMode(CConfigRule.ModeCustomDate);
            myStore.SetProcessRuleDate(1700000000);
            // The parent is set before the rule set is added, as for the rule set in FilterTests.
            myDefault.SetConfigParent(myConfig);
            myConfig.GetConfigsRuleSets().Add(myDefault);

            CConfigRuleSet mySecond = new CConfigRuleSet("Second");
            CConfigEntry myCall = NewEntry("Action.CallRuleSet", "Call default");
            // The second rule set's one action names the first rule set by its name.
            myCall.SetConfigurationValue("szRuleSet", "Default RuleSet");
            mySecond.CreateAndAddRule("Call").AddAction(myCall);
            mySecond.SetConfigParent(myConfig);
            myConfig.GetConfigsRuleSets().Add(mySecond);
        }

        /// <summary>A canonical text of a configuration: general entries by ID, services, rule sets
        /// with their rules, actions and filter trees; every value with its type.</summary>
        internal static string Dump(CConfiguration myConfig)
        {
            StringBuilder sb = new StringBuilder();
            // General entries are sorted by config ID, so the order a reader builds them in does
            // not matter; services and rule sets keep their list order.
            foreach (CConfigEntry myGeneral in myConfig.GetConfigsGeneral().Cast<CConfigEntry>().OrderBy(g => g.GetConfigClass().GetConfigID()))
                DumpEntry(sb, "General " + myGeneral.GetConfigClass().GetConfigID(), myGeneral);
            foreach (CConfigEntry myService in myConfig.GetConfigsServices())
                DumpEntry(sb, "Service " + myService.GetConfigClass().GetConfigID() + " " + myService.GetDisplayName(), myService);
            foreach (CConfigRuleSet myRuleSet in myConfig.GetConfigsRuleSets())
            {
                // A null comment prints as empty, the same as an empty one.
                sb.Append("RuleSet ").Append(myRuleSet.GetRuleSetName()).Append('|').Append(myRuleSet.GetComments() ?? "").Append('\n');
                foreach (CConfigRule r in myRuleSet.GetRules())
                {
                    // Occurrence counts and minimum wait time are printed only while enabled, so
                    // values left over behind a disabled switch do not take part in the
                    // comparison.
                    sb.Append(" Rule ").Append(string.Join("|", r.GetRuleName(), r.GetFilterVersion(), r.GetThreatNotFoundFilters(), r.GetGlobalCondPropertyEnabled(),
                        r.GetGlobalCondProperty(), r.GetOccurrences(), r.GetOccurrences() ? r.GetOccurrencesCount() + "/" + r.GetOccurrencesTime() : "",
                        r.GetMinimumWaitTimeEnabled() ? r.GetMinimumWaitTime().ToString() : "", r.GetProcessRuleMode(), r.GetProcessRuleDate(), r.GetComments() ?? "")).Append('\n');
                    foreach (CConfigEntry myAction in r.GetActions())
                        DumpEntry(sb, "  Action " + myAction.GetConfigClass().GetConfigID() + " " + myAction.GetDisplayName(), myAction);
                    DumpFilter(sb, r.GetRootFilter(), "  ");
                }
            }
            return sb.ToString();
        }

        private static void DumpEntry(StringBuilder sb, string szTitle, CConfigEntry myEntry)
        {
            sb.Append(szTitle).Append('\n');
            // Values are sorted by key with ordinal comparison. Nested entries, such as event
            // channels, print as their own block one level deeper; every other value prints with
            // its runtime type, e.g. an Int32 10514 as Int32:10514, so a value read back as a
            // string would not match.
            foreach (DictionaryEntry de in myEntry.GetConfigurationValues().Cast<DictionaryEntry>().OrderBy(d => (string)d.Key, StringComparer.Ordinal))
            {
                if (de.Value is CConfigEntry)
                    DumpEntry(sb, "   " + de.Key + " (" + ((CConfigEntry)de.Value).GetDisplayName() + ")", (CConfigEntry)de.Value);
                else
                    sb.Append("   ").Append(de.Key).Append('=').Append(de.Value == null ? "null" : de.Value.GetType().Name + ":" + de.Value).Append('\n');
            }
        }

        private static void DumpFilter(StringBuilder sb, CConfigFilter f, string szIndent)
        {
            // A rule without a root filter adds nothing.
            if (f == null) return;
            sb.Append(szIndent).Append("Filter ").Append(string.Join("|", f.GetOperationType(), f.GetPropertyType(), f.GetPropertyName(), f.GetPropertyValue(),
                f.GetPropertyValueType(), f.GetCompareOperation(), f.GetRangeStart(), f.GetRangeEnd(), f.GetOptionalValue(), f.GetSaveIntoProperty(),
                f.GetSaveIntoPropertyName(), f.GetComments())).Append('\n');
            // Each child level is indented by one more space, so the tree's shape is part of the
            // text.
            foreach (CConfigFilter myChild in f.GetChildFilterList())
                DumpFilter(sb, myChild, szIndent + " ");
        }

        private string PathOf(string szName) { return Path.Combine(m_szDir, szName); }

        [Fact]
        public void RegistrySaveThenLoadGivesTheSameConfiguration()
        {
            BuildSample();
            string szSaved = Dump(Globals.myConfiguration);
            Globals.myConfiguration.SaveConfiguration();

            // A new configuration object reads everything back from the registry, independent of
            // the one that saved.
            CConfiguration myLoaded = Program.CreateConfiguration();
            myLoaded.LoadConfiguration();

            Assert.Equal(szSaved, Dump(myLoaded));
            Assert.Equal(3, myLoaded.GetConfigsServices().Count);
            // The data values went to the data key of the service's szMyGuid.
            string szGuid = ((CConfigEntry)myLoaded.GetConfigsServices()[1]).GetConfigurationValueString("szMyGuid");
            using (RegistryKey myKey = Registry.LocalMachine.OpenSubKey(DataKeyPath() + "\\Services\\" + szGuid + "\\system"))
                Assert.Equal(6000, myKey.GetValue("nLastRecord"));
        }
        /// <summary>
        /// Any name not ending in .cfg gets the YAML writer, .yml included.
        /// </summary>
        private static CConfigReader Writer(string szFile, string szDir, ConfigExportScope myScope)
        {
            // As the File > Export handlers create them.
            if (szFile.EndsWith(".cfg"))
                return new CConfigReaderFile(szFile, szDir, Globals.myConfiguration) { ExportScope = myScope };
            return new CConfigReaderYaml(szFile, szDir, Globals.myConfiguration) { ExportScope = myScope };
        }

        /// <summary>
        /// Chooses the import the same way Writer chooses the writer, by the .cfg ending.
        /// </summary>
        private static bool Import(string szFile, ConfigImportScope myScope)
        {
            return szFile.EndsWith(".cfg") ? Globals.ImportFromTelvizoConfig(szFile, myScope) : Globals.ImportFromYamlConfig(szFile, myScope);
        }

        [Theory]
        [InlineData("export.cfg")]
        [InlineData("export.yaml")]
        public void ExportThenImportGivesTheSameConfiguration(string szName)
        {
            BuildSample();
            string szSaved = Dump(Globals.myConfiguration);
            // The data file is named after the event monitor's szMyGuid and lies in the directory
            // passed to the writer.
            string szGuid = ((CConfigEntry)Globals.myConfiguration.GetConfigsServices()[1]).GetConfigurationValueString("szMyGuid");
            Assert.True(Writer(PathOf(szName), m_szDir, ConfigExportScope.Full).SaveConfiguration());
            // The data values are in the service's data file, not in the configuration file.
            Assert.Contains("nLastRecord=6000", File.ReadAllText(PathOf(szGuid + ".dat")));
            Assert.DoesNotContain("nLastRecord", File.ReadAllText(PathOf(szName)));
            // A UTF-8 byte order mark, if present, is trimmed before the header is checked.
            Assert.StartsWith("# " + Globals.szAppName + " configuration", File.ReadAllText(PathOf(szName)).TrimStart('\uFEFF'));

            // The reset leaves nothing behind, so the dump afterwards comes from the file alone.
            Globals.myConfiguration.ResetConfiguration();
            Assert.True(Import(PathOf(szName), ConfigImportScope.Full));

            Assert.Equal(szSaved, Dump(Globals.myConfiguration));
            // Saving again keeps the previous file as a backup.
            Assert.True(Writer(PathOf(szName), m_szDir, ConfigExportScope.Full).SaveConfiguration());
            Assert.True(File.Exists(PathOf(szName + ".bak")));
        }

        [Fact]
        public void CfgSplitConfigurationWritesAFilePerServiceAndRuleSet()
        {
            BuildSample();
            string szSaved = Dump(Globals.myConfiguration);
            // With both switches on, each service and each rule set goes to a file of its own,
            // named after the main file plus _serviceN or _rulesetN and listed as IncludeConfig
            // lines, services first.
            telvizo.configuration.client.Properties.Settings.Default.bSplitConfigurationForServices = true;
            telvizo.configuration.client.Properties.Settings.Default.bSplitConfigurationForRuleSets = true;
            Assert.True(Writer(PathOf("split.cfg"), m_szDir, ConfigExportScope.Full).SaveConfiguration());

            string[] aIncludes = File.ReadAllLines(PathOf("split.cfg")).Where(l => l.StartsWith("IncludeConfig=")).ToArray();
            Assert.Equal(new[] { "IncludeConfig=split_service1.cfg", "IncludeConfig=split_service2.cfg", "IncludeConfig=split_service3.cfg",
                "IncludeConfig=split_ruleset1.cfg", "IncludeConfig=split_ruleset2.cfg" }, aIncludes);
            // The second rule set file holds the rule set "Second".
            Assert.Contains("BeginRuleSet Second", File.ReadAllText(PathOf("split_ruleset2.cfg")));
            Globals.myConfiguration.ResetConfiguration();
            // Importing the main file follows its includes and rebuilds the whole sample.
            Assert.True(Import(PathOf("split.cfg"), ConfigImportScope.Full));
            Assert.Equal(szSaved, Dump(Globals.myConfiguration));
        }

        [Fact]
        public void BinaryRegistryExportThenImportGivesTheSameConfiguration()
        {
            BuildSample();
            string szSaved = Dump(Globals.myConfiguration);
            Globals.myConfiguration.SaveConfiguration();
            // The key path is passed without the "HKEY_LOCAL_MACHINE\" prefix of the key's Name.
            string szKey = m_Start.BaseKey().Name.Substring("HKEY_LOCAL_MACHINE\\".Length);
            CMisc.ExportBinaryRegistry(szKey, PathOf("export.reg"));

            // Rule sets and one service are removed and saved, so only the import can bring the
            // sample back.
            Globals.myConfiguration.GetConfigsRuleSets().Clear();
            Globals.myConfiguration.GetConfigsServices().RemoveAt(0);
            Globals.myConfiguration.SaveConfiguration();
            CMisc.ImportBinaryRegistry(szKey, PathOf("export.reg"));
            // The in-memory configuration is reset and then reloaded from the restored registry.
            Globals.myConfiguration.ResetConfiguration();
            Globals.myConfiguration.LoadConfiguration();

            Assert.Equal(szSaved, Dump(Globals.myConfiguration));
        }

        [Fact]
        public void ImportAndExportScopes()
        {
            // Each round starts over from BuildSample, once for .cfg and once for YAML.
            foreach (string szName in new[] { "scope.cfg", "scope.yaml" })
            {
                BuildSample();
                string szSaved = Dump(Globals.myConfiguration);
                Assert.True(Writer(PathOf(szName), m_szDir, ConfigExportScope.Full).SaveConfiguration());
                // Kept to test by reference whether the next imports replace the licence entry.
                CConfigEntry myLicense = Globals.myConfiguration.FindConfigGeneral("General.License");

                // Services and rule sets only: the general settings in memory stay.
                Globals.myConfiguration.FindConfigGeneral("General.Debug").SetConfigurationValue("szDebugFileName", "kept.log");
                Globals.myConfiguration.GetConfigsServices().Clear();
                Assert.True(Import(PathOf(szName), ConfigImportScope.ServicesAndRuleSetsOnly));
                Assert.Equal("kept.log", Globals.myConfiguration.FindConfigGeneral("General.Debug").GetConfigurationValueString("szDebugFileName"));
                Assert.Equal(3, Globals.myConfiguration.GetConfigsServices().Count);
                // Two rule sets, not four: the imported rule sets do not add to those in memory.
                Assert.Equal(2, Globals.myConfiguration.GetConfigsRuleSets().Count);

                // Full keeping the licence: the licence entry is the one from before.
                Assert.True(Import(PathOf(szName), ConfigImportScope.FullPreserveLicense));
                // With FullPreserveLicense the licence entry is the same object as before, and the
                // rest matches the file.
                Assert.Same(myLicense, Globals.myConfiguration.FindConfigGeneral("General.License"));
                Assert.Equal(szSaved, Dump(Globals.myConfiguration));

                // Full: everything from the file.
                Assert.True(Import(PathOf(szName), ConfigImportScope.Full));
                Assert.NotSame(myLicense, Globals.myConfiguration.FindConfigGeneral("General.License"));
                Assert.Equal(szSaved, Dump(Globals.myConfiguration));

                // Export without the licence, or without any general section.
                Assert.True(Writer(PathOf(szName), m_szDir, ConfigExportScope.FullWithoutLicense).SaveConfiguration());
                Assert.True(Import(PathOf(szName), ConfigImportScope.Full));
                // A file exported without the licence leaves the licensee empty after a Full
                // import, while its general debug setting still comes through.
                Assert.Equal("", Globals.myConfiguration.FindConfigGeneral("General.License").GetConfigurationValueString("szLicensee"));
                Assert.Equal("C:\\temp\\debug #1.log", Globals.myConfiguration.FindConfigGeneral("General.Debug").GetConfigurationValueString("szDebugFileName"));
                Assert.True(Writer(PathOf(szName), m_szDir, ConfigExportScope.FullWithoutGeneral).SaveConfiguration());
                // With FullWithoutGeneral no general setting is written at all.
                Assert.DoesNotContain("szDebugFileName", File.ReadAllText(PathOf(szName)));
            }
        }
        [Fact]
        public void CfgIncludesDataFilesAndUnknownItems()
        {
            BuildSample();
            string szGuid = ((CConfigEntry)Globals.myConfiguration.GetConfigsServices()[1]).GetConfigurationValueString("szMyGuid");
            Directory.CreateDirectory(PathOf("sub"));
            // Included files share the reader's data directory.
            Assert.True(Writer(PathOf(Path.Combine("sub", "part.cfg")), m_szDir, ConfigExportScope.FullWithoutGeneral).SaveConfiguration());
            // A hand-written main file with both comment marks, a wildcard include into sub, an
            // unknown setting, an unknown service type, an unknown general block, an unknown block
            // inside a rule, and an action switched "off".
            File.WriteAllText(PathOf("main.cfg"), "# hand written\n; also a comment\nIncludeConfig=sub\\*.cfg\nBeginGeneral Debug\n  szDebugFileName=C:\\temp\\new.log\n  szBogus=1\nEndGeneral\n"
                + "BeginService 999 From a newer version\n  x=1\nEndService\nBeginGeneral Future\nEndGeneral\n"
                + "BeginRuleSet Own\n  BeginRule R\n    BeginWidget\n    EndWidget\n    BeginAction 1001 Send\n      bActionEnabled=off\n    EndAction\n  EndRule\nEndRuleSet\n");
            Program.CreateConfiguration();
            // The answerer presses btnOK on each dialog that opens, and records its text in Seen.
            DialogAnswerer myAnswer = new DialogAnswerer("btnOK");
            m_Start.Start();
            Assert.True(Globals.ImportFromTelvizoConfig(PathOf("main.cfg")));
            // The unknown items are skipped, and one warning names them.
            Assert.Single(myAnswer.Seen, s => s.Contains("Unknown configuration items"));

            CConfiguration myConfig = Globals.myConfiguration;
            Assert.Equal("C:\\temp\\new.log", myConfig.FindConfigGeneral("General.Debug").GetConfigurationValueString("szDebugFileName"));
            // The three services come from the included file; the unknown service type is not
            // among them.
            Assert.Equal(3, myConfig.GetConfigsServices().Count);
            // The included file's service got its data values from its data file.
            CConfigEntry myEvents = (CConfigEntry)myConfig.GetConfigsServices()[1];
            Assert.Equal(szGuid, myEvents.GetConfigurationValueString("szMyGuid"));
            Assert.Equal(6000, ((CConfigEntry)myEvents.GetConfigurationValues()["eventchannels:system"]).GetConfigurationValueInt("nLastRecord"));
            // The included file's two rule sets come first, then the one written in the main file.
            Assert.Equal(new[] { "Default RuleSet", "Second", "Own" }, myConfig.GetConfigsRuleSets().Cast<CConfigRuleSet>().Select(r => r.GetRuleSetName()).ToArray());
            CConfigEntry mySend = (CConfigEntry)((CConfigRule)((CConfigRuleSet)myConfig.GetConfigsRuleSets()[2]).GetRules()[0]).GetActions()[0];
            // The value "off" reads as false.
            Assert.False(mySend.GetConfigurationValueBool("bActionEnabled"));

            // The rule set import of the context menu reads a file without touching the configuration.
            Assert.Equal(3, Globals.ImportRuleSetsFromTelvizoConfig(PathOf("main.cfg")).Count);
            Assert.Equal(3, myConfig.GetConfigsRuleSets().Count);

            // A file including itself ends at the depth limit, a block without its end names its line.
            File.WriteAllText(PathOf("loop.cfg"), "IncludeConfig=loop.cfg\n");
            // A file that includes itself does not loop forever; the import ends and returns
            // false.
            Assert.False(Globals.ImportFromTelvizoConfig(PathOf("loop.cfg")));
            File.WriteAllText(PathOf("open.cfg"), "# x\nBeginRuleSet A\n  BeginRule B\nEndRuleSet\n");
            Exception ex = Assert.ThrowsAny<Exception>(() => Globals.ImportSevicesFromTelvizoConfig(PathOf("open.cfg")));
            Assert.Contains("open.cfg:4", ex.Message);
            myAnswer.Dispose();
        }

        [Fact]
        public void LegacyXmlImportReadsGeneralServicesRuleSetsAndSkipsAnUnknownSetting()
        {
            File.WriteAllText(PathOf("legacy.xml"), "<?xml version=\"1.0\"?><Configuration>"
                + "<General><Debug EnableDebugOutput=\"1\" DebugFileName=\"legacy.log\"/></General>"
                + "<Services><Service name=\"Syslog\" type=\"1\" ListenPort=\"1514\" RuleSetName=\"RS\"><MsgSep MsgSep=\"#\"/><MsgSep MsgSep=\"|\"/></Service>"
                + "<Service name=\"Beat\" type=\"2\"><MsgSep MsgSep=\"x\"/></Service><Service name=\"Lost\" type=\"2\"/></Services>"
                + "<RuleSets><RuleSet name=\"RS\" Comments=\"c\"><Rule name=\"R\" Comments=\"\" szGlobalCondProperty=\"%p%\" nGlobalCondProperty=\"1\" nThreatNotFoundFilters=\"1\">"
                + "<Actions><Action name=\"Send\" type=\"1001\" Comments=\"to relay\" bActionEnabled=\"1\"/></Actions>"
                + "<Filters><FilterList><Filter nOperationType=\"0\"><FilterList><Filter nOperationType=\"4\" PropertyName=\"msg\" PropertyValue=\"x\"/></FilterList></Filter></FilterList></Filters>"
                + "</Rule></RuleSet></RuleSets></Configuration>");
            // The error log is read before and after the import, so lines left by earlier runs do
            // not count.
            string szLog = Path.Combine(Environment.CurrentDirectory, "configload_errors.log");
            // Zero when the log file does not exist yet.
            Func<int> CountUnknownSettingErrors = () => File.Exists(szLog) ? File.ReadAllLines(szLog).Count(l => l.Contains("ERROR_INVALIDCONFIGSETTINGID")) : 0;
            int nErrorsBefore = CountUnknownSettingErrors();

            Assert.True(Globals.ImportFromXmlLegacyConfig(PathOf("legacy.xml")));

            CConfiguration myConfig = Globals.myConfiguration;
            Assert.Equal("legacy.log", myConfig.FindConfigGeneral("General.Debug").GetConfigurationValueString("szDebugFileName"));
            Assert.True(myConfig.FindConfigGeneral("General.Debug").GetConfigurationValueBool("nEnableDebugOutput"));
            // The Syslog service gets its port and both separators; the second separator is "|".
            CConfigEntry mySyslog = (CConfigEntry)myConfig.GetConfigsServices()[0];
            Assert.Equal("Syslog", mySyslog.GetDisplayName());
            Assert.Equal(1514, mySyslog.GetConfigurationValueInt("nListenPort"));
            Assert.Equal(2, mySyslog.GetConfigurationValueInt("nMsgSepsCount"));
            Assert.Equal("|", mySyslog.GetConfigurationValueString("szMsgSep_2"));
            // "Beat" has no msgseps group: the setting is unknown, the service import stops there
            // (so "Lost" is not read either), and this expected error is not logged.
            Assert.Single(myConfig.GetConfigsServices());
            Assert.Equal(nErrorsBefore, CountUnknownSettingErrors());
            CConfigRule myRule = (CConfigRule)((CConfigRuleSet)myConfig.GetConfigsRuleSets()[0]).GetRules()[0];
            // The rule's global condition, its action's comments and its one property filter come
            // through from XML attributes.
            Assert.Equal("%p%", myRule.GetGlobalCondProperty());
            Assert.Equal("to relay", ((CConfigEntry)myRule.GetActions()[0]).GetConfigurationValueString("szComments"));
            Assert.Equal("msg", ((CConfigFilter)myRule.GetRootFilter().GetChildFilterList()[0]).GetPropertyName());
        }

        /// <summary>Types the file into an open file dialog and opens it; false for any other window.</summary>
        private static bool OpenInFileDialog(Form f, string szFile)
        {
            Control[] aControls = DialogAnswerer.AllControls(f).ToArray();
            Button btnOpen = aControls.OfType<Button>().FirstOrDefault(b => b.Text == "Open");
            if (btnOpen == null) return false;
            aControls.OfType<ComboBox>().First(c => c.Text == "").Text = szFile;
            btnOpen.PerformClick();
            return true;
        }

        [Fact]
        public void LegacyXmlImportFromTheFileMenuMarksTheConfigurationChanged()
        {
            File.WriteAllText(PathOf("menu.xml"), "<?xml version=\"1.0\"?><Configuration><General><Debug DebugFileName=\"m.log\"/></General>"
                + "<Services><Service name=\"Menu\" type=\"1\" ListenPort=\"1514\"/></Services></Configuration>");
            frmMainTemplate myMain = m_Start.Start();
            // The handler blocks in modal dialogs, so the answers come from a Windows Forms timer,
            // whose ticks still run on the UI thread during those dialogs.
            using (Timer myTimer = new Timer { Interval = 150 })
            {
                // Types the file into the open dialog and opens it, then answers the result box.
                myTimer.Tick += delegate
                {
                    // ToArray takes a snapshot, because clicking a button closes forms and changes
                    // Application.OpenForms while it is being walked.
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
                    {
                        // A modal window without an Open button is taken to be the result box and
                        // answered with btnOK.
                        if (!OpenInFileDialog(f, PathOf("menu.xml")))
                            ((Button)f.Controls.Find("btnOK", true)[0]).PerformClick();
                    }
                };
                myTimer.Start();
                typeof(frmMainTemplate).GetMethod("telvizoXMLFormatLegacyToolStripMenuItem_Click", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(myMain, new object[] { null, EventArgs.Empty });
            }
            Assert.Equal("Menu", ((CConfigEntry)Globals.myConfiguration.GetConfigsServices()[0]).GetDisplayName());
            // An import from the File menu marks the configuration as changed.
            Assert.True(Globals.myConfiguration.GetConfigHasChanged());
        }

        [Fact]
        public void StartOnASavedConfigurationWithExpandedRuleSetsIsUnchanged()
        {
            BuildSample();
            // Expanded rule sets are saved in that state; a start that loads them must not count
            // that state as a change.
            foreach (CConfigRuleSet myRuleSet in Globals.myConfiguration.GetConfigsRuleSets())
                myRuleSet.SetExpandState(true);
            Globals.myConfiguration.SaveConfiguration();
            Program.CreateConfiguration();

            m_Start.Start();
            Assert.False(Globals.myConfiguration.GetConfigHasChanged());
        }

        [Fact]
        public void MalformedYamlImportFromTheFileMenuShowsNoWaitWindowOverTheErrorBox()
        {
            // The second line is indented with a tab, which YAML does not allow for indentation.
            File.WriteAllText(PathOf("bad.yaml"), "General:\n\tDebug: on\n");
            frmMainTemplate myMain = m_Start.Start();
            int nTicks = 0, nErrorBoxes = 0;
            bool bWaitWindowSeen = false;
            using (Timer myTimer = new Timer { Interval = 150 })
            {
                // Picks the full scope and the file, then answers each error box after the wait
                // window's delay (1 s), noting whether a wait window came up meanwhile.
                myTimer.Tick += delegate
                {
                    // A wait window is taken to be a visible, non-modal form other than the main
                    // window whose title is the application name.
                    bWaitWindowSeen |= Application.OpenForms.Cast<Form>().Any(f => f != myMain && !f.Modal && f.Visible && f.Text == Globals.szAppName);
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
                    {
                        // The scope dialog is answered with its OK button, which keeps the scope
                        // it starts with.
                        if (f is frmImportConfigScope)
                            DialogAnswerer.AllControls(f).OfType<Button>().First(b => b.Text == "OK").PerformClick();
                        else if (!OpenInFileDialog(f, PathOf("bad.yaml")) && ++nTicks % 10 == 0)
                        {
                            nErrorBoxes++;
                            f.Close();
                        }
                    }
                };
                myTimer.Start();
                typeof(frmMainTemplate).GetMethod("ImporttelvizoYamlFormatToolStripMenuItem_Click", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(myMain, new object[] { null, EventArgs.Empty });
                // After the handler returns, messages are pumped for 10 × 150 ms so the remaining
                // ticks still run.
                for (int i = 0; i < 10; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(150); }
            }
            // The malformed file yields two error boxes.
            Assert.Equal(2, nErrorBoxes);
            Assert.False(bWaitWindowSeen);
        }

        [Fact]
        public void AccessModeFileKeepsTheConfigurationInACfgOrYamlFile()
        {
            foreach (string szName in new[] { "live.cfg", "live.yml" })
            {
                BuildSample();
                string szSaved = Dump(Globals.myConfiguration);
                // As the client options leave them; the data directory ends with a backslash.
                Globals.iAccessMode = 1;
                Globals.szFileConfig = PathOf(szName);
                Globals.SetDataDirectory(PathOf("data"));
                Globals.myConfiguration.InitConfigReader();
                Globals.myConfiguration.SaveConfiguration();
                Assert.True(File.Exists(PathOf(szName)));
                // The data values land as .dat files in the data directory, apart from the
                // configuration file.
                Assert.NotEmpty(Directory.GetFiles(PathOf("data"), "*.dat"));

                // The next start reads the file.
                Program.CreateConfiguration();
                using (frmSplashLoader mySplash = new frmSplashLoader())
                    Program.CreateMainWindow(mySplash).Dispose();
                Assert.Equal(szSaved, Dump(Globals.myConfiguration));
            }
        }

        [Fact]
        public void ResetToDefaultSavesOneRuleSetVerifyNamesTheFaults()
        {
            // (Reload is not driven here: it opens the event viewer, whose worker keeps the test
            // host from ending.)
            BuildSample();
            Globals.myConfiguration.SaveConfiguration();
            string szSaved = Dump(Globals.myConfiguration);
            Program.CreateConfiguration();
            // Every message box is answered with btnOK and recorded, so the verify result can be
            // counted.
            using (DialogAnswerer myAnswer = new DialogAnswerer("btnOK"))
            {
                frmMainTemplate myMain = m_Start.Start();
                // The start loads exactly the sample that was saved.
                Assert.Equal(szSaved, Dump(Globals.myConfiguration));

                ClientStart.Field<ToolStripButton>(myMain, "btnVerifyConfiguration").PerformClick();
                // No licence here: the services are reported.
                Assert.Single(myAnswer.Seen);

                ClientStart.Field<ToolStripMenuItem>(myMain, "resetToDefaultToolStripMenuItem").PerformClick();
                // Reset leaves no services and one rule set named "Default RuleSet".
                Assert.Empty(Globals.myConfiguration.GetConfigsServices());
                Assert.Equal("Default RuleSet", ((CConfigRuleSet)Globals.myConfiguration.GetConfigsRuleSets().Cast<CConfigRuleSet>().Single()).GetRuleSetName());
            }
            // A new load from storage shows that the reset was also saved: no services and one
            // rule set.
            CConfiguration myLoaded = Program.CreateConfiguration();
            myLoaded.LoadConfiguration();
            Assert.Empty(myLoaded.GetConfigsServices());
            Assert.Single(myLoaded.GetConfigsRuleSets());
        }
    }
}
