/*
 * Reads a YAML configuration file into the configuration's general, service and ruleset lists, and
 * writes those lists back out as YAML. On load, LoadConfiguration parses the primary file and
 * hands the root to LoadYamlConfigurationFile. That method sends each top-level section to a
 * loader, and includeconfig entries recurse into further files that append to the same three
 * lists. The loaders build CConfigEntry, CConfigRuleSet, CConfigRule and CConfigFilter objects and
 * push scalar values through the shared file helper. That helper also collects skipped unknown
 * sections, types and names between a reset and a single warning at the end. On save, a backup and
 * the data files are written first, then BuildYamlDocument turns the lists back into a node tree
 * that the emitter writes behind a header.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using telvizo.configuration;

namespace telvizo.configuration.client
{
    /// <summary>
    /// Loads and saves YAML configuration files.
    /// </summary>
    public class CConfigReaderYaml : CConfigReader
    {
        /// <summary>
        /// Highest include nesting depth accepted. The primary file is depth 0, so a chain of
        /// includes may go ten files deep. A file at depth 11 makes LoadYamlConfigurationFile throw
        /// instead of loading.
        /// </summary>
        private const int MaxConfigFileDepth = 10;

        /// <summary>
        /// Controls which parts are written on save. FullWithoutGeneral skips the general section
        /// and the refresh of the license and debug globals after saving.
        /// </summary>
        public ConfigExportScope ExportScope { get; set; } = ConfigExportScope.Full;

        /// <summary>
        /// Path of the primary YAML file. It is read on load and overwritten on save, and its
        /// directory is the base for resolving relative includeconfig paths.
        /// </summary>
        private readonly string m_szConfigFile;
        /// <summary>
        /// Data directory after normalization by CConfigReaderFile, so this reader and its helper
        /// get the same form of the path.
        /// </summary>
        private readonly string m_szDataDirectory;
        /// <summary>
        /// Helper shared by load and save. It sets values from text, reads and writes data files,
        /// makes the backup, supplies the header comments and tallies skipped items. Because it
        /// lives as long as the reader, skipped items pile up across calls until
        /// ResetSkippedUnknownConfigItems clears them.
        /// </summary>
        private readonly CConfigReaderFile m_fileHelper;

        /// <summary>
        /// Initializes the YAML reader with the configuration file and service data directory.
        /// </summary>
        public CConfigReaderYaml(string szConfigFile, string szDataDirectory, CConfiguration myConfiguration)
        {
            m_szConfigFile = szConfigFile;
            // Normalized before the helper is built, so the helper receives the same directory
            // this field holds.
            m_szDataDirectory = CConfigReaderFile.NormalizeDataDirectory(szDataDirectory);
            // The configuration is handed to the base class before any loading; the load and save
            // paths below read the lists through m_myConfiguration.
            SetConfigurationReference(myConfiguration);
            m_fileHelper = new CConfigReaderFile(szConfigFile, m_szDataDirectory, myConfiguration);

            /* Start disconnected */
            Globals.szRegRemoteName = "";
            // Building a reader clears the global remote name and connected flag, so no earlier
            // remote session is assumed to carry over.
            Globals.bRemoteConnected = false;

            // The connection labels are only touched when a main form exists; without one, only
            // the globals are reset.
            if (Globals.myMainForm != null)
                Globals.myMainForm.ToggleConnectionLabels(false);
        }

        /// <summary>
        /// Loads the configured primary YAML file and included child YAML files.
        /// </summary>
        public override bool LoadConfiguration()
        {
            // Stays true unless the catch block runs; the finally block does not change it.
            bool bRetVal = true;
            try
            {
                // Clears skipped items left from any earlier call, so the warning at the end of
                // this load lists only what this load skipped.
                m_fileHelper.ResetSkippedUnknownConfigItems();
                // Paired with EndConfigurationLoad in the finally block, so the end call runs even
                // when parsing or loading throws.
                StartConfigurationLoad();

                // The whole file is read as raw bytes and given to the parser together with its
                // path.
                byte[] szDummy = File.ReadAllBytes(m_szConfigFile);

                // The parsed root becomes depth 0 in the call below; files it includes are parsed
                // separately in LoadIncludes.
                CMinimalYamlNode yamlRoot = CMinimalYamlParser.Parse(szDummy, m_szConfigFile, 64);
                // The live rule set, service and general lists are passed in, so everything loaded
                // from this file and its includes is appended straight into the configuration. An
                // exception partway through leaves whatever was already appended in place.
                LoadYamlConfigurationFile(
                    Path.GetDirectoryName(m_szConfigFile),
                    m_szConfigFile,
                    yamlRoot,
                    0,
                    m_myConfiguration.GetConfigsRuleSets(),
                    m_myConfiguration.GetConfigsServices(),
                    m_myConfiguration.GetConfigsGeneral());
            }
            catch (Exception ex)
            {
                // The error dialog is shown only when a main form exists; without one, the failure
                // is only written to debug output and returned as false.
                if (Globals.myMainForm != null)
                {
                    CMisc.ShowErrorDialog(
                        CLanguage.GetStringFromRessource("szErrorLoadingConfiguration", "szErrorLoadingConfiguration", (ResourceManager)Globals.myMainFormRessources),
                        CLanguage.GetStringFromRessource("szErrorLoadingConfigurationText", "szErrorLoadingConfigurationText", (ResourceManager)Globals.myMainFormRessources) + ex.ToString(),
                        null);
                }

                CDebugHelper.DebugOutput(ex);
                bRetVal = false;
            }
            finally
            {
                // Runs on success and on failure alike. Missing general entries are filled in even
                // after a partial load, and then the skipped-item warning is shown once before the
                // load is closed.
                m_myConfiguration.EnsureMissingGeneralEntries();
                m_fileHelper.ShowUnknownConfigItemsWarningIfNeeded();
                EndConfigurationLoad();
            }

            return bRetVal;
        }

        /// <summary>
        /// Loads a YAML document (internal or recursively through includes).
        /// </summary>
        public void LoadYamlConfigurationFile(string szConfigPath, string szMyConfigFile, CMinimalYamlNode root, int iDepth, ArrayList aConfigRuleSets, ArrayList aConfigServices, ArrayList aConfigGeneral)
        {
            // Stops runaway include chains. For example, a file that includes itself recurses at
            // depths 1, 2 and onward until depth 11 throws here. The exception then unwinds to
            // LoadConfiguration's catch.
            if (iDepth > MaxConfigFileDepth)
                throw new CMinimalYamlException(
                    "Include configuration depth exceeds maximum of " + MaxConfigFileDepth.ToString() + ".",
                    szMyConfigFile,
                    0,
                    0);

            // The top level must be a mapping such as "general: ..." / "rulesets: ...". A sequence
            // or scalar root throws before anything is appended.
            if (!root.IsMapping || root.MappingProperties == null)
                throw new CMinimalYamlException("Top-level YAML configuration must be a mapping.", szMyConfigFile, 0, 0);

            // Sections are handled in the order the mapping yields them, and their keys are
            // matched ignoring case, so "General" and "RULESETS" are accepted. Each section
            // appends to the shared lists, so sections from included files land beside those of
            // the including file.
            foreach (KeyValuePair<string, CMinimalYamlNode> entry in root.MappingProperties)
            {
                string szKey = entry.Key;
                CMinimalYamlNode value = entry.Value;

                if (EqualsIgnoreCase(szKey, "general"))
                {
                    // General blocks are merged by class ID in LoadGeneralBlock. So a general
                    // section handled later, such as one in an include listed after it, applies
                    // its values onto the same entries.
                    LoadGeneralNode(value, aConfigGeneral, szMyConfigFile);
                }
                else if (EqualsIgnoreCase(szKey, "includeconfig"))
                {
                    // Includes are processed at the point where the key appears, with this file's
                    // directory as the base for relative paths and the same lists to append to.
                    LoadIncludes(value, szConfigPath, iDepth, aConfigRuleSets, aConfigServices, aConfigGeneral, szMyConfigFile);
                }
                else if (EqualsIgnoreCase(szKey, "inputs"))
                {
                    // Each input becomes a new service entry; inputs with the same name in several
                    // files are all kept.
                    LoadInputCollection(value, aConfigServices, szMyConfigFile);
                }
                else if (EqualsIgnoreCase(szKey, "rulesets"))
                {
                    LoadRuleSetCollection(value, aConfigRuleSets, szMyConfigFile);
                }
                else
                {
                    // An unknown top-level key does not stop the load; it is only recorded for the
                    // grouped warning.
                    m_fileHelper.RecordSkippedConfigItem("YAML section", szKey, null);
                }
            }
        }

        /// <summary>
        /// Resets the unknown-item collection of the file helper.
        /// </summary>
        public void ResetSkippedUnknownConfigItems()
        {
            // Exposes the helper's reset so code that calls LoadYamlConfigurationFile directly,
            // rather than LoadConfiguration, can clear the tally first.
            m_fileHelper.ResetSkippedUnknownConfigItems();
        }

        /// <summary>
        /// Shows the grouped unknown-config-item warning if needed.
        /// </summary>
        public void ShowUnknownConfigItemsWarningIfNeeded()
        {
            // Counterpart of the reset above, for callers that drive LoadYamlConfigurationFile
            // themselves.
            m_fileHelper.ShowUnknownConfigItemsWarningIfNeeded();
        }

        /// <summary>
        /// Loads external service data values from data files.
        /// </summary>
        public override bool LoadServiceDataValues(CConfigEntry myServiceEntry)
        {
            // Any exception from reading data files is logged and turned into false; unlike
            // LoadConfiguration, no dialog is shown.
            try
            {
                m_fileHelper.LoadDataValuesFromDataFiles(myServiceEntry);
                return true;
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
                return false;
            }
        }

        /// <summary>
        /// Serializes the current in-memory configuration to YAML and writes it to disk.
        /// </summary>
        public override bool SaveConfiguration()
        {
            // Nothing is written unless the backup of the current file succeeds, so a failed
            // backup leaves the existing file untouched.
            if (!m_fileHelper.SaveConfigurationBackupConfigFile(m_szConfigFile))
                return false;

            try
            {
                // Data values go into their own data files first. BuildSettingsMapping skips data
                // settings, so this loop is the only place they are saved.
                foreach (CConfigEntry myConfigEntry in m_myConfiguration.GetConfigsServices())
                    m_fileHelper.SaveDataValuesIntoDataFiles(myConfigEntry);

                // The full node tree is built in memory before the file is opened, so an exception
                // while building leaves the old file as it was.
                CMinimalYamlNode yamlDoc = BuildYamlDocument();
                StringBuilder sb = new StringBuilder();
                // The helper's version header comments come first, then the emitted document, in
                // one string.
                CMinimalYamlEmitter.AppendCommentHeader(sb, m_fileHelper.GetVersionHeaderComments());
                sb.Append(CMinimalYamlEmitter.EmitDocument(yamlDoc));
                // UTF8Encoding(true) makes File.WriteAllText write a UTF-8 byte order mark before
                // the text; the file is replaced as a whole.
                File.WriteAllText(m_szConfigFile, sb.ToString(), new UTF8Encoding(true));

                // When the general section was not written, the license and debug globals are not
                // refreshed either, since nothing in them was saved.
                if (ExportScope != ConfigExportScope.FullWithoutGeneral)
                    m_myConfiguration.RefreshLicenseAndDebugGlobals();
                return true;
            }
            catch (Exception e)
            {
                CDebugHelper.DebugOutput(e);
                // The error dialog appears only when a main form exists; the return value is false
                // in either case.
                if (Globals.myMainForm != null)
                {
                    CMisc.ShowErrorDialog(
                        CLanguage.GetStringFromRessource("szErrorSavingConfiguration", "szErrorSavingConfiguration", (ResourceManager)Globals.myMainFormRessources),
                        e.ToString(),
                        null);
                }
                return false;
            }
        }

        private void LoadIncludes(
            CMinimalYamlNode yamlIncludes,
            string szConfigPath,
            int iDepth,
            ArrayList aConfigRuleSets,
            ArrayList aConfigServices,
            ArrayList aConfigGeneral,
            string szMyConfigFile)
        {
            List<string> includePatterns = new List<string>();
            if (yamlIncludes.IsScalar)
            {
                includePatterns.Add(yamlIncludes.GetScalar());
            }
            else if (yamlIncludes.IsSequence)
            {
                foreach (CMinimalYamlNode includeNode in yamlIncludes.EnumerateSequence())
                {
                    if (!includeNode.IsScalar)
                        throw YamlSemanticError("'includeconfig' entries must be scalar paths.", szMyConfigFile);

                    includePatterns.Add(includeNode.GetScalar());
                }
            }
            else
            {
                throw YamlSemanticError("'includeconfig' must be a scalar path or sequence of paths.", szMyConfigFile);
            }

            // Patterns are expanded in order, and each matched file is parsed and loaded at depth
            // + 1. Its own directory becomes the base for any includes inside it, so nested
            // relative paths resolve against the file that names them.
            foreach (string pattern in includePatterns)
            {
                foreach (string includedFile in ExpandIncludeMatches(szConfigPath, pattern))
                {
                    // Nothing records files already loaded, so a file matched by two patterns is
                    // read and appended once per match.
                    byte[] bytes = File.ReadAllBytes(includedFile);
                    CMinimalYamlNode includedRoot = CMinimalYamlParser.Parse(bytes, includedFile, 64);
                    LoadYamlConfigurationFile(
                        Path.GetDirectoryName(includedFile),
                        includedFile,
                        includedRoot,
                        iDepth + 1,
                        aConfigRuleSets,
                        aConfigServices,
                        aConfigGeneral);
                }
            }
        }

        private static IEnumerable<string> ExpandIncludeMatches(string szConfigPath, string pattern)
        {
            // Relative patterns are joined to the including file's directory, or to "." when that
            // is null. For example, base "C:\cfg" and pattern "inc\*.yaml" give fullPattern
            // "C:\cfg\inc\*.yaml", directory "C:\cfg\inc" and fileName "*.yaml".
            string fullPattern = Path.IsPathRooted(pattern)
                ? pattern
                : Path.Combine(szConfigPath ?? ".", pattern);
            string directory = Path.GetDirectoryName(fullPattern);
            // A pattern with no directory part falls back to the including file's directory, or
            // "." when that is empty.
            if (string.IsNullOrEmpty(directory))
                directory = string.IsNullOrEmpty(szConfigPath) ? "." : szConfigPath;

            string fileName = Path.GetFileName(fullPattern);
            // Without '*' or '?' in the file name, the path is yielded only if the file exists. A
            // missing plain path is dropped silently rather than reported.
            if (fileName.IndexOf('*') < 0 && fileName.IndexOf('?') < 0)
            {
                if (File.Exists(fullPattern))
                    yield return fullPattern;
                yield break;
            }

            // Wildcards are honoured only in the file-name part. A directory that does not exist
            // makes Directory.GetFiles throw, which ends the whole load. Being an iterator, this
            // lookup runs only as LoadIncludes enumerates it.
            foreach (string file in Directory.GetFiles(directory, fileName))
                yield return file;
        }

        private void LoadGeneralNode(CMinimalYamlNode yamlGeneral, ArrayList aConfigGeneral, string szMyConfigFile)
        {
            // Sequence form: each item is a block carrying its own name, e.g. "- name: Debug".
            if (yamlGeneral.IsSequence)
            {
                foreach (CMinimalYamlNode block in yamlGeneral.EnumerateSequence())
                    LoadGeneralBlock(block, aConfigGeneral, szMyConfigFile);
            }
            else if (yamlGeneral.IsMapping)
            {
                // Sugar: general mapping form: Server: { ... }, License: { ... }
                foreach (KeyValuePair<string, CMinimalYamlNode> entry in yamlGeneral.MappingProperties)
                {
                    // In the mapping form each key names a section, and its value must itself be a
                    // mapping; a scalar such as "Debug: on" throws.
                    if (!entry.Value.IsMapping)
                        throw YamlSemanticError("Named general sections must map to an object.", szMyConfigFile);

                    CMinimalYamlNode block = entry.Value;
                    // Without an explicit name, a new mapping is built with the key as "name"
                    // followed by the block's own keys. For example, "Server: { nPort: 1 }"
                    // becomes { name: Server, nPort: 1 }. An explicit name inside the block is
                    // kept and wins over the key.
                    if (!block.TryGetProperty("name", out _))
                    {
                        Dictionary<string, CMinimalYamlNode> props = new Dictionary<string, CMinimalYamlNode>(StringComparer.Ordinal);
                        props["name"] = CreateScalarNode(entry.Key);
                        foreach (KeyValuePair<string, CMinimalYamlNode> inner in block.MappingProperties)
                            props[inner.Key] = inner.Value;

                        block = new CMinimalYamlNode(CMinimalYamlKind.Mapping);
                        block.SetMapping(props);
                    }

                    LoadGeneralBlock(block, aConfigGeneral, szMyConfigFile);
                }
            }
            else
            {
                // A scalar general section, including an empty "general:", throws rather than
                // being ignored.
                throw YamlSemanticError("'general' must be a sequence or mapping.", szMyConfigFile);
            }
        }

        private void LoadGeneralBlock(CMinimalYamlNode block, ArrayList aConfigGeneral, string szMyConfigFile)
        {
            string szName;
            // A block without a scalar name throws, so the whole load fails rather than skipping
            // the block.
            if (!TryGetScalarChild(block, "name", out szName))
                throw YamlSemanticError("Each general section requires a 'name'.", szMyConfigFile);

            // The definition is looked up as "General." plus the name. An unknown name is recorded
            // as skipped and its settings are ignored.
            CConfigClass myGeneralClass = (CConfigClass)m_myConfiguration.GetConfigDefs()["General." + szName];
            if (myGeneralClass == null)
            {
                m_fileHelper.RecordSkippedConfigItem("General", szName, null);
                return;
            }

            // An entry with the same class ID is reused when present. So the same section given
            // twice, for example in the main file and in an include, updates one entry instead of
            // adding a second.
            string szInstanceKey = myGeneralClass.GetConfigID();
            CConfigEntry myEntry = FindGeneralInList(aConfigGeneral, szInstanceKey);
            if (myEntry == null)
            {
                myEntry = new CConfigEntry(myGeneralClass, myGeneralClass.GetConfigSettings());
                aConfigGeneral.Add(myEntry);
            }

            CMinimalYamlNode settingsNode;
            // Settings may sit under "settings" or directly in the block. In the direct form the
            // block's "name" key is passed along too, and is handled like any other setting key.
            if (block.TryGetProperty("settings", out settingsNode))
                LoadSettingsNode(settingsNode, myEntry, myGeneralClass, szMyConfigFile);
            else
                LoadSettingsNode(block, myEntry, myGeneralClass, szMyConfigFile);

            // License and debug variables are set only when loading into the configuration's own
            // general list, not a separate list a caller passed in. The names are compared
            // case-sensitively.
            if (aConfigGeneral == m_myConfiguration.GetConfigsGeneral())
            {
                if (string.Equals(szName, "License", StringComparison.Ordinal))
                    m_myConfiguration.SetLicenseVariables(myEntry);
                else if (string.Equals(szName, "Debug", StringComparison.Ordinal))
                    m_myConfiguration.SetDebugVariables(myEntry);
            }
        }

        private static CConfigEntry FindGeneralInList(ArrayList aConfigGeneral, string szConfigID)
        {
            // Linear scan by class ID; returns null when no entry matches, which makes
            // LoadGeneralBlock create one.
            foreach (CConfigEntry myEntry in aConfigGeneral)
            {
                if (myEntry.GetConfigClass().GetConfigID() == szConfigID)
                    return myEntry;
            }
            return null;
        }

        private void LoadInputCollection(CMinimalYamlNode yamlInputs, ArrayList aConfigServices, string szMyConfigFile)
        {
            // "inputs:" with no value, an empty scalar or an empty sequence adds nothing. An empty
            // mapping reaches the mapping branch and also adds nothing.
            if (IsEmptyOrNullYamlSection(yamlInputs))
                return;

            if (yamlInputs.IsSequence)
            {
                foreach (CMinimalYamlNode inputNode in yamlInputs.EnumerateSequence())
                    LoadSingleInput(inputNode, aConfigServices, szMyConfigFile);
            }
            else if (yamlInputs.IsMapping)
            {
                // inputs: { "myInput": { ... } }
                foreach (KeyValuePair<string, CMinimalYamlNode> entry in yamlInputs.MappingProperties)
                {
                    // In the mapping form each key is an input name, e.g. "inputs: { syslog1: {
                    // type: 1 } }", and its value must be a mapping.
                    if (!entry.Value.IsMapping)
                        throw YamlSemanticError("Named inputs must map to an object.", szMyConfigFile);

                    // The properties are copied into a fresh node, so adding "name" from the key
                    // does not change the parsed tree. An explicit "name" inside the value is
                    // kept.
                    Dictionary<string, CMinimalYamlNode> props = new Dictionary<string, CMinimalYamlNode>(entry.Value.MappingProperties);
                    if (!props.ContainsKey("name"))
                        props["name"] = CreateScalarNode(entry.Key);

                    CMinimalYamlNode inputNode = new CMinimalYamlNode(CMinimalYamlKind.Mapping);
                    inputNode.SetMapping(props);
                    LoadSingleInput(inputNode, aConfigServices, szMyConfigFile);
                }
            }
            else
            {
                throw YamlSemanticError("'inputs' must be a sequence or mapping.", szMyConfigFile);
            }
        }

        private void LoadSingleInput(CMinimalYamlNode yamlInput, ArrayList aConfigServices, string szMyConfigFile)
        {
            // Inputs must be mappings with scalar "name" and "type"; a missing one throws and ends
            // the load.
            if (!yamlInput.IsMapping)
                throw YamlSemanticError("Each YAML input must be a mapping.", szMyConfigFile);

            string szDisplayName;
            if (!TryGetScalarChild(yamlInput, "name", out szDisplayName))
                throw YamlSemanticError("Each YAML input requires a 'name'.", szMyConfigFile);

            string szTypeInt;
            if (!TryGetScalarChild(yamlInput, "type", out szTypeInt))
                throw YamlSemanticError("Each YAML input requires a 'type'.", szMyConfigFile);

            int iServiceType;
            // The type must parse as an int and be a key of ServicesTypes. For example, "type:
            // abc" or an unlisted number records the input as skipped with "type abc" and drops
            // it; the load carries on.
            if (!int.TryParse(szTypeInt, out iServiceType) || !ServicesTypes.Contains(iServiceType))
            {
                m_fileHelper.RecordSkippedConfigItem("Service", szDisplayName, "type " + szTypeInt);
                return;
            }

            // The class is found under "Service." plus the ServicesTypes value for that number; a
            // missing definition is skipped the same way as an unknown type.
            CConfigClass myServiceClass = (CConfigClass)m_myConfiguration.GetConfigDefs()["Service." + (string)ServicesTypes[iServiceType]];
            if (myServiceClass == null)
            {
                m_fileHelper.RecordSkippedConfigItem("Service", szDisplayName, "type " + szTypeInt);
                return;
            }

            // Each input starts from a fresh entry built on the class's settings, and the YAML
            // name becomes its display name.
            CConfigEntry myServiceEntry = new CConfigEntry(myServiceClass, myServiceClass.GetConfigSettings());
            myServiceEntry.SetDisplayName(szDisplayName);

            CMinimalYamlNode settingsNode;
            // Values come either from a "settings" mapping or from the input's other keys, leaving
            // out "name" and "type" in any letter case.
            if (yamlInput.TryGetProperty("settings", out settingsNode))
                LoadSettingsNode(settingsNode, myServiceEntry, myServiceClass, szMyConfigFile);
            else
                LoadSettingsNode(BuildSettingsFromMapping(yamlInput, "name", "type"), myServiceEntry, myServiceClass, szMyConfigFile);

            // The parent is set before the entry joins the service list, so it is attached to the
            // configuration by the time data files are read below.
            myServiceEntry.SetConfigParent(m_myConfiguration);
            aConfigServices.Add(myServiceEntry);

            // Data files are only read for entries whose szMyGuid value is non-empty after the
            // settings above were applied.
            string szGuid = myServiceEntry.GetConfigurationValueString("szMyGuid");
            if (!string.IsNullOrEmpty(szGuid))
                m_fileHelper.LoadDataValuesFromDataFiles(myServiceEntry);
        }

        private void LoadRuleSetCollection(CMinimalYamlNode yamlRuleSets, ArrayList aConfigRuleSets, string szMyConfigFile)
        {
            // Same empty-section rule as inputs: a null, empty-scalar or empty-sequence rulesets
            // section adds nothing.
            if (IsEmptyOrNullYamlSection(yamlRuleSets))
                return;

            if (yamlRuleSets.IsSequence)
            {
                foreach (CMinimalYamlNode ruleSetNode in yamlRuleSets.EnumerateSequence())
                    LoadSingleRuleSet(ruleSetNode, aConfigRuleSets, szMyConfigFile);
            }
            else if (yamlRuleSets.IsMapping)
            {
                foreach (KeyValuePair<string, CMinimalYamlNode> entry in yamlRuleSets.MappingProperties)
                {
                    // In the mapping form each key names a ruleset, unless the value has its own
                    // "name", and the value must be a mapping.
                    if (!entry.Value.IsMapping)
                        throw YamlSemanticError("Named rulesets must map to an object.", szMyConfigFile);

                    Dictionary<string, CMinimalYamlNode> props = new Dictionary<string, CMinimalYamlNode>(entry.Value.MappingProperties);
                    if (!props.ContainsKey("name"))
                        props["name"] = CreateScalarNode(entry.Key);

                    CMinimalYamlNode ruleSetNode = new CMinimalYamlNode(CMinimalYamlKind.Mapping);
                    ruleSetNode.SetMapping(props);
                    LoadSingleRuleSet(ruleSetNode, aConfigRuleSets, szMyConfigFile);
                }
            }
            else
            {
                throw YamlSemanticError("'rulesets' must be a sequence or mapping.", szMyConfigFile);
            }
        }

        private void LoadSingleRuleSet(CMinimalYamlNode yamlRuleSet, ArrayList aConfigRuleSets, string szMyConfigFile)
        {
            // A ruleset must be a mapping with a scalar "name"; anything else throws.
            if (!yamlRuleSet.IsMapping)
                throw YamlSemanticError("Each YAML ruleset must be a mapping.", szMyConfigFile);

            string szRuleSetName;
            if (!TryGetScalarChild(yamlRuleSet, "name", out szRuleSetName))
                throw YamlSemanticError("Each YAML ruleset requires a 'name'.", szMyConfigFile);

            CConfigRuleSet myRuleSet = new CConfigRuleSet(szRuleSetName);

            string szComments;
            // Only a non-empty scalar under the exact key "Comments" is stored.
            if (TryGetScalarChild(yamlRuleSet, "Comments", out szComments) && szComments.Length > 0)
                myRuleSet.SetComments(szComments);

            CMinimalYamlNode rulesNode;
            // "rules" is optional, so a ruleset without it loads with no rules; when present it
            // must be a sequence.
            if (yamlRuleSet.TryGetProperty("rules", out rulesNode))
            {
                if (!rulesNode.IsSequence)
                    throw YamlSemanticError("'rules' must be a sequence.", szMyConfigFile);

                foreach (CMinimalYamlNode ruleNode in rulesNode.EnumerateSequence())
                    LoadRuleNode(ruleNode, myRuleSet, szMyConfigFile);
            }

            // The ruleset is added only after all its rules loaded. If a rule throws, the
            // exception leaves before this line and the ruleset is not added.
            myRuleSet.SetConfigParent(m_myConfiguration);
            aConfigRuleSets.Add(myRuleSet);
        }

        private void LoadRuleNode(CMinimalYamlNode yamlRule, CConfigRuleSet myRuleSet, string szMyConfigFile)
        {
            // Each rule must be a mapping with a scalar "name".
            if (!yamlRule.IsMapping)
                throw YamlSemanticError("Each YAML rule must be a mapping.", szMyConfigFile);

            string szRuleName;
            if (!TryGetScalarChild(yamlRule, "name", out szRuleName))
                throw YamlSemanticError("Each YAML rule requires a 'name'.", szMyConfigFile);

            // The rule is added to the ruleset before its attributes, actions and filter are read,
            // so those steps fill an object already in place.
            CConfigRule myRule = myRuleSet.CreateAndAddRule(szRuleName);
            ApplyRuleAttributes(yamlRule, myRule);

            CMinimalYamlNode actionsNode;
            if (yamlRule.TryGetProperty("actions", out actionsNode))
            {
                if (!actionsNode.IsSequence)
                    throw YamlSemanticError("'actions' must be a sequence.", szMyConfigFile);

                // LoadActionNode returns null for an unknown action type; such actions are left
                // out and the rule keeps the others.
                foreach (CMinimalYamlNode actionNode in actionsNode.EnumerateSequence())
                {
                    CConfigEntry actionEntry = LoadActionNode(actionNode, szMyConfigFile);
                    if (actionEntry != null)
                        myRule.AddAction(actionEntry);
                }
            }

            CMinimalYamlNode filterNode;
            // The filter is optional. An empty filter sequence gives null, and the rule is then
            // left without a root filter.
            if (yamlRule.TryGetProperty("filter", out filterNode))
            {
                CConfigFilter rootFilter = LoadFilterProperty(filterNode, szMyConfigFile);
                if (rootFilter != null)
                    myRule.SetRootFilter(rootFilter);
            }
        }

        private static void ApplyRuleAttributes(CMinimalYamlNode yamlRule, CConfigRule myRule)
        {
            string szVal;
            int iVal;
            // Every attribute is optional. Integer values that fail to parse are ignored without
            // an error, leaving the rule's current value.
            if (TryGetScalarChild(yamlRule, "FilterVersion", out szVal) && int.TryParse(szVal, out iVal))
                myRule.SetFilterVersion(iVal);
            // Boolean attributes accept true/yes/on in any case as true; anything else, such as
            // "1", reads as false.
            if (TryGetScalarChild(yamlRule, "ThreatNotFoundFilters", out szVal))
                myRule.SetThreatNotFoundFilters(ParseBoolScalar(szVal));
            string szValCount, szValTime;
            // Occurrences are turned on only when both count and time are present as scalars, even
            // if they fail to parse. For example, count "5" and time "x" enable occurrences, set
            // the count to 5 and leave the time unchanged.
            if (TryGetScalarChild(yamlRule, "OccurrencesCount", out szValCount) &&
                TryGetScalarChild(yamlRule, "OccurrencesTime", out szValTime))
            {
                myRule.SetOccurrences(true);
                int parsedInt;
                if (int.TryParse(szValCount, out parsedInt)) myRule.SetOccurrencesCount(parsedInt);
                if (int.TryParse(szValTime, out parsedInt)) myRule.SetOccurrencesTime(parsedInt);
            }
            // MinimumWaitTime is enabled only when its value parses as an int; an unparsable value
            // leaves the feature as it was.
            if (TryGetScalarChild(yamlRule, "MinimumWaitTime", out szVal))
            {
                int wait;
                if (int.TryParse(szVal, out wait))
                {
                    myRule.SetMinimumWaitTimeEnabled(true);
                    myRule.SetMinimumWaitTime(wait);
                }
            }
            if (TryGetScalarChild(yamlRule, "GlobalCondProperty", out szVal))
                myRule.SetGlobalCondPropertyEnabled(ParseBoolScalar(szVal));
            if (TryGetScalarChild(yamlRule, "GlobalCondPropertyString", out szVal))
                myRule.SetGlobalCondProperty(szVal);
            if (TryGetScalarChild(yamlRule, "ProcessRuleMode", out szVal) && int.TryParse(szVal, out iVal))
                myRule.SetProcessRuleMode(iVal);
            if (TryGetScalarChild(yamlRule, "ProcessRuleDate", out szVal) && int.TryParse(szVal, out iVal))
                myRule.SetProcessRuleDate(iVal);
            if (TryGetScalarChild(yamlRule, "Comments", out szVal) && szVal.Length > 0)
                myRule.SetComments(szVal);
        }

        private CConfigEntry LoadActionNode(CMinimalYamlNode yamlAction, string szMyConfigFile)
        {
            // An action needs a mapping with scalar "name" and "type"; a missing one throws for
            // the whole load.
            if (!yamlAction.IsMapping)
                throw YamlSemanticError("Each YAML action must be a mapping.", szMyConfigFile);

            string szActionName;
            if (!TryGetScalarChild(yamlAction, "name", out szActionName))
                throw YamlSemanticError("Each YAML action requires a 'name'.", szMyConfigFile);

            string szActionType;
            if (!TryGetScalarChild(yamlAction, "type", out szActionType))
                throw YamlSemanticError("Each YAML action requires a 'type'.", szMyConfigFile);

            int iActionType;
            // An unparsable type, or one not in ActionTypes, is recorded as skipped and yields
            // null instead of an exception. LoadRuleNode then leaves the action out.
            if (!int.TryParse(szActionType, out iActionType) || !ActionTypes.Contains(iActionType))
            {
                m_fileHelper.RecordSkippedConfigItem("Action", szActionName, "type " + szActionType);
                return null;
            }

            // The class is looked up as "Action." plus the ActionTypes value; a missing definition
            // is skipped like an unknown type.
            CConfigClass myActionClass = (CConfigClass)m_myConfiguration.GetConfigDefs()["Action." + (string)ActionTypes[iActionType]];
            if (myActionClass == null)
            {
                m_fileHelper.RecordSkippedConfigItem("Action", szActionName, "type " + szActionType);
                return null;
            }

            CConfigEntry myActionEntry = new CConfigEntry(myActionClass, myActionClass.GetConfigSettings());
            myActionEntry.SetDisplayName(szActionName);

            // As with inputs, settings come from "settings" or from the action's other keys,
            // leaving out "name" and "type".
            CMinimalYamlNode settingsNode;
            if (yamlAction.TryGetProperty("settings", out settingsNode))
                LoadSettingsNode(settingsNode, myActionEntry, myActionClass, szMyConfigFile);
            else
                LoadSettingsNode(BuildSettingsFromMapping(yamlAction, "name", "type"), myActionEntry, myActionClass, szMyConfigFile);

            return myActionEntry;
        }

        private CConfigFilter LoadFilterProperty(CMinimalYamlNode filterNode, string szMyConfigFile)
        {
            // A sequence may hold at most one filter. An empty sequence returns null, and a second
            // item throws as soon as it is reached.
            if (filterNode.IsSequence)
            {
                CConfigFilter rootFilter = null;
                int iCount = 0;
                foreach (CMinimalYamlNode filter in filterNode.EnumerateSequence())
                {
                    iCount++;
                    if (iCount > 1)
                        throw YamlSemanticError("'filter' sequence must contain exactly one element.", szMyConfigFile);
                    rootFilter = LoadFilterNode(filter, szMyConfigFile);
                }
                return rootFilter;
            }

            // A mapping is taken as the root filter itself, the same as a one-element sequence.
            if (filterNode.IsMapping)
                return LoadFilterNode(filterNode, szMyConfigFile);

            throw YamlSemanticError("'filter' must be a mapping or one-element sequence.", szMyConfigFile);
        }

        private CConfigFilter LoadFilterNode(CMinimalYamlNode yamlFilter, string szMyConfigFile)
        {
            if (!yamlFilter.IsMapping)
                throw YamlSemanticError("Each YAML filter must be a mapping.", szMyConfigFile);

            CConfigFilter myFilter = new CConfigFilter();

            CMinimalYamlNode settingsNode;
            // Without "settings", the filter's own keys other than "filters" are its settings. So
            // { PropertyName: x, filters: [...] } sets PropertyName and loads the children.
            if (yamlFilter.TryGetProperty("settings", out settingsNode))
                LoadFilterSettings(settingsNode, myFilter, szMyConfigFile);
            else
                LoadFilterSettings(BuildSettingsFromMapping(yamlFilter, "filters"), myFilter, szMyConfigFile);

            CMinimalYamlNode childNode;
            // Children may be a sequence of filter mappings or a single mapping. Each child is
            // loaded by the same method, so the filter tree can nest to any depth.
            if (yamlFilter.TryGetProperty("filters", out childNode))
            {
                if (childNode.IsSequence)
                {
                    foreach (CMinimalYamlNode childFilterNode in childNode.EnumerateSequence())
                        myFilter.AddChildFilter(LoadFilterNode(childFilterNode, szMyConfigFile));
                }
                else if (childNode.IsMapping)
                {
                    myFilter.AddChildFilter(LoadFilterNode(childNode, szMyConfigFile));
                }
                else
                {
                    throw YamlSemanticError("'filters' must be a mapping or sequence.", szMyConfigFile);
                }
            }

            return myFilter;
        }

        private static void LoadFilterSettings(CMinimalYamlNode yamlSettings, CConfigFilter myFilter, string szMyConfigFile)
        {
            if (!yamlSettings.IsMapping)
                throw YamlSemanticError("Filter settings must be a mapping.", szMyConfigFile);

            // Every value must be a scalar; a nested mapping or sequence throws.
            foreach (KeyValuePair<string, CMinimalYamlNode> entry in yamlSettings.MappingProperties)
            {
                if (!entry.Value.IsScalar)
                    throw YamlSemanticError("Filter settings only support scalar values.", szMyConfigFile);

                string value = entry.Value.GetScalar();
                // Keys are matched case-sensitively, and unknown keys are ignored without a
                // warning or a skipped-item record.
                switch (entry.Key)
                {
                    case "szComments": myFilter.SetComments(value); break;
                    case "PropertyName": myFilter.SetPropertyName(value); break;
                    case "PropertyValue": myFilter.SetPropertyValue(value); break;
                    case "nOperationType": myFilter.SetOperationTypeAsText(value); break;
                    case "PropertyType": myFilter.SetPropertyTypeAsText(value); break;
                    case "PropertyValueType": myFilter.SetPropertyValueTypeAsText(value); break;
                    case "CompareOperation": myFilter.SetCompareOperationAsText(value); break;
                    // The numeric keys use int.Parse, so a value such as "abc" throws a
                    // FormatException that ends the whole load rather than being skipped.
                    case "nRangeStart": myFilter.SetRangeStart(int.Parse(value)); break;
                    case "nRangeEnd": myFilter.SetRangeEnd(int.Parse(value)); break;
                    case "nOptionalValue": myFilter.SetOptionalValue(int.Parse(value)); break;
                    case "nSaveIntoProperty": myFilter.SetSaveIntoProperty(int.Parse(value)); break;
                    case "szSaveIntoPropertyName": myFilter.SetSaveIntoPropertyName(value); break;
                }
            }
        }

        private void LoadSettingsNode(CMinimalYamlNode yamlSettings, CConfigEntry myConfigEntry, CConfigClass myConfigClass, string szMyConfigFile)
        {
            if (!yamlSettings.IsMapping)
                throw YamlSemanticError("YAML settings sections must be mappings.", szMyConfigFile);

            foreach (KeyValuePair<string, CMinimalYamlNode> entry in yamlSettings.MappingProperties)
            {
                string szSettingName = entry.Key;
                CMinimalYamlNode yamlValue = entry.Value;

                // "groupsettings" and "multisettings" are matched ignoring case and must be
                // sequences. Other keys are plain settings.
                if (EqualsIgnoreCase(szSettingName, "groupsettings"))
                {
                    if (!yamlValue.IsSequence)
                        throw YamlSemanticError("'groupsettings' must be a sequence.", szMyConfigFile);

                    foreach (CMinimalYamlNode groupNode in yamlValue.EnumerateSequence())
                        LoadGroupSettingNode(groupNode, myConfigEntry, myConfigClass, szMyConfigFile);
                }
                else if (EqualsIgnoreCase(szSettingName, "multisettings"))
                {
                    if (!yamlValue.IsSequence)
                        throw YamlSemanticError("'multisettings' must be a sequence.", szMyConfigFile);

                    foreach (CMinimalYamlNode multiNode in yamlValue.EnumerateSequence())
                        LoadMultiSettingNode(multiNode, myConfigEntry, myConfigClass, szMyConfigFile);
                }
                else if (yamlValue.IsScalar)
                {
                    // A scalar is applied to the setting with the same ID; an unknown ID only
                    // produces a debug warning.
                    ApplyScalarSetting(myConfigEntry, myConfigClass, szSettingName, yamlValue);
                }
                else if (yamlValue.IsMapping)
                {
                    // One level of nesting is flattened and the outer key dropped. For example,
                    // "Network: { nPort: 514 }" applies nPort, while deeper values are only logged
                    // and skipped.
                    foreach (KeyValuePair<string, CMinimalYamlNode> nestedEntry in yamlValue.MappingProperties)
                    {
                        if (nestedEntry.Value.IsScalar)
                            ApplyScalarSetting(myConfigEntry, myConfigClass, nestedEntry.Key, nestedEntry.Value);
                        else
                            CDebugHelper.DebugOutput("Skipped nested YAML setting '" + szSettingName + "." + nestedEntry.Key + "'.", "LoadSettingsNode", "Warning");
                    }
                }
                else
                {
                    // A sequence under any other key throws, so lists are only allowed in the two
                    // reserved forms.
                    throw YamlSemanticError("Generic YAML setting sequences are not supported. Use 'groupsettings' or 'multisettings'.", szMyConfigFile);
                }
            }
        }

        private void LoadGroupSettingNode(CMinimalYamlNode groupNode, CConfigEntry myConfigEntry, CConfigClass myConfigClass, string szMyConfigFile)
        {
            if (!groupNode.IsMapping)
                throw YamlSemanticError("Each 'groupsettings' entry must be a mapping.", szMyConfigFile);

            string szGroupName;
            if (!TryGetScalarChild(groupNode, "name", out szGroupName))
                throw YamlSemanticError("Each 'groupsettings' entry requires a 'name'.", szMyConfigFile);

            // The name must match a setting of the class whose type is 0, the group type in
            // BuildSettingsMapping. Otherwise the entry is logged and skipped without an error.
            CConfigSetting myGroupSetting = (CConfigSetting)myConfigClass.GetConfigSettings()[szGroupName];
            if (myGroupSetting == null || myGroupSetting.GetConfigSettingType() != 0)
            {
                CDebugHelper.DebugOutput("Unknown groupsetting '" + szGroupName + "' skipped.", "LoadGroupSettingNode", "Warning");
                return;
            }

            CConfigSettingGroup myGroup = (CConfigSettingGroup)myGroupSetting;
            // The counter is stored under the group's counter setting name, unless the entry gives
            // its own "countName".
            string szCountName = myGroup.GetCounterSetting().GetConfigSettingName();
            string szCountTag;
            if (TryGetScalarChild(groupNode, "countName", out szCountTag))
                szCountName = szCountTag;

            // A missing or unparsable "count" becomes 0, which clears the group count.
            int iGroupSettingCount = 0;
            string szTmpCount;
            if (TryGetScalarChild(groupNode, "count", out szTmpCount))
            {
                if (!int.TryParse(szTmpCount, out iGroupSettingCount))
                    iGroupSettingCount = 0;
            }

            CConfigSetting myCounterSetting = myGroup.GetCounterSetting();
            // The counter is written before the settings are checked, so an entry with "count" but
            // no "settings" still sets the count.
            m_fileHelper.SetConfigFromFile(myConfigEntry, myCounterSetting, szCountName, iGroupSettingCount.ToString(), true, false);

            CMinimalYamlNode yamlSettings;
            if (!groupNode.TryGetProperty("settings", out yamlSettings) || !yamlSettings.IsMapping)
                return;

            // Values are read as numbered keys. For example, with count 2 and group settings
            // szHost and nPort, the keys szHost1, nPort1, szHost2 and nPort2 are looked up. Keys
            // for numbers above count are ignored, and missing or non-scalar keys are skipped.
            if (iGroupSettingCount > 0)
            {
                for (int i = 1; i <= iGroupSettingCount; i++)
                {
                    foreach (DictionaryEntry entry in myGroup.GetConfigSettings())
                    {
                        CConfigSetting mySingleSetting = (CConfigSetting)entry.Value;
                        string szSettingNameNumbered = mySingleSetting.GetConfigSettingName() + i.ToString();
                        CMinimalYamlNode valueNode;
                        if (yamlSettings.TryGetProperty(szSettingNameNumbered, out valueNode) && valueNode.IsScalar)
                            m_fileHelper.SetConfigFromFile(
                                myConfigEntry,
                                mySingleSetting,
                                szSettingNameNumbered,
                                GetScalarForSetting(valueNode, mySingleSetting),
                                true,
                                false);
                    }
                }
            }
        }

        private void LoadMultiSettingNode(CMinimalYamlNode multiNode, CConfigEntry myConfigEntry, CConfigClass myConfigClass, string szMyConfigFile)
        {
            // A multisettings entry needs a scalar "name" and a "settings" mapping; either missing
            // throws.
            if (!multiNode.IsMapping)
                throw YamlSemanticError("Each 'multisettings' entry must be a mapping.", szMyConfigFile);

            string szName;
            if (!TryGetScalarChild(multiNode, "name", out szName))
                throw YamlSemanticError("Each 'multisettings' entry requires a 'name'.", szMyConfigFile);

            CMinimalYamlNode yamlSettings;
            if (!multiNode.TryGetProperty("settings", out yamlSettings) || !yamlSettings.IsMapping)
                throw YamlSemanticError("Each 'multisettings' entry requires a 'settings' mapping.", szMyConfigFile);

            // The first type-7 setting the class's settings enumeration yields is used. The
            // entry's name labels the instance but does not choose which multi setting it belongs
            // to.
            CConfigSettingMulti myMultiSetting = null;
            foreach (DictionaryEntry entry in myConfigClass.GetConfigSettings())
            {
                CConfigSetting mySetting = (CConfigSetting)entry.Value;
                if (mySetting.GetConfigSettingType() == 7)
                {
                    myMultiSetting = (CConfigSettingMulti)mySetting;
                    break;
                }
            }

            // A class without any multi setting makes the entry a logged warning rather than an
            // error.
            if (myMultiSetting == null)
            {
                CDebugHelper.DebugOutput("No multisetting definition found for '" + szName + "'.", "LoadMultiSettingNode", "Warning");
                return;
            }

            // Each instance is stored under "<multi setting name>:<instance name>", e.g. "M:A". A
            // second entry with the same name reuses the stored instance and applies its values on
            // top.
            string szInstanceKey = myMultiSetting.GetConfigSettingName() + ":" + szName;
            CConfigEntry myMultiEntry;
            if (myConfigEntry.GetConfigurationValues()[szInstanceKey] == null)
            {
                myMultiEntry = new CConfigEntry(myConfigEntry.GetConfigClass(), myMultiSetting.GetConfigSettings());
                myConfigEntry.SetConfigurationValue(szInstanceKey, myMultiEntry, true);
            }
            else
            {
                myMultiEntry = (CConfigEntry)myConfigEntry.GetConfigurationValues()[szInstanceKey];
            }
            myMultiEntry.SetDisplayName(szName);

            // Non-scalar values are skipped silently. Keys that are not settings of the multi
            // definition are skipped without a warning.
            foreach (KeyValuePair<string, CMinimalYamlNode> yamlEntry in yamlSettings.MappingProperties)
            {
                if (!yamlEntry.Value.IsScalar)
                    continue;

                CConfigSetting mySetting = (CConfigSetting)myMultiSetting.GetConfigSettings()[yamlEntry.Key];
                if (mySetting != null)
                    m_fileHelper.SetConfigFromFile(myMultiEntry, mySetting, yamlEntry.Key, GetScalarForSetting(yamlEntry.Value, mySetting), true, false);
            }
        }

        private void ApplyScalarSetting(CConfigEntry myConfigEntry, CConfigClass myConfigClass, string settingId, CMinimalYamlNode yamlValue)
        {
            // The setting is looked up by the exact YAML key; a value of type 3 is turned into
            // on/off text first by GetScalarForSetting.
            CConfigSetting myConfigSetting = (CConfigSetting)myConfigClass.GetConfigSettings()[settingId];
            if (myConfigSetting != null)
            {
                m_fileHelper.SetConfigFromFile(
                    myConfigEntry,
                    myConfigSetting,
                    settingId,
                    GetScalarForSetting(yamlValue, myConfigSetting),
                    true,
                    false);
            }
            else
            {
                CDebugHelper.DebugOutput("Invalid Setting " + settingId + " found!", "LoadSettingsNode", "Warning");
            }
        }

        private CMinimalYamlNode BuildYamlDocument()
        {
            // The general section is left out for FullWithoutGeneral, and the inputs section when
            // there are no services. The rulesets section is always written, as an empty sequence
            // if there are none.
            Dictionary<string, CMinimalYamlNode> map = new Dictionary<string, CMinimalYamlNode>(StringComparer.Ordinal);

            if (ExportScope != ConfigExportScope.FullWithoutGeneral)
                map["general"] = BuildGeneralSection();

            if (m_myConfiguration.GetConfigsServices().Count > 0)
                map["inputs"] = BuildInputsSection();

            map["rulesets"] = BuildRuleSetsSection();

            CMinimalYamlNode root = new CMinimalYamlNode(CMinimalYamlKind.Mapping);
            root.SetMapping(map);
            return root;
        }

        private CMinimalYamlNode BuildGeneralSection()
        {
            List<CMinimalYamlNode> items = new List<CMinimalYamlNode>();
            foreach (CConfigEntry myConfigEntry in m_myConfiguration.GetConfigsGeneral())
            {
                // The section name is the class ID with the prefix ConfigTypeText[0] and a dot
                // removed.
                string szDisplayName = myConfigEntry.GetConfigClass().GetConfigID()
                    .Replace(CConfiguration.ConfigTypeText[0] + ".", "");
                // FullWithoutLicense keeps every general block except License.
                if (string.Equals(szDisplayName, "License", StringComparison.Ordinal) && ExportScope == ConfigExportScope.FullWithoutLicense)
                    continue;
                items.Add(BuildNamedSettingsBlock(szDisplayName, myConfigEntry));
            }

            CMinimalYamlNode document = new CMinimalYamlNode(CMinimalYamlKind.Sequence);
            document.SetSequence(items);
            return document;
        }

        private CMinimalYamlNode BuildInputsSection()
        {
            List<CMinimalYamlNode> inputsList = new List<CMinimalYamlNode>();
            foreach (CConfigEntry myServiceEntry in m_myConfiguration.GetConfigsServices())
            {
                string szDisplayName = myServiceEntry.GetDisplayName();
                // The type written out is the default value of the class's nISType setting, not a
                // value read from the entry.
                int iServiceType = ((CConfigSettingInt)myServiceEntry.GetConfigClass().GetConfigSettingByID("nISType")).GetConfigSettingDefaultValue();
                // Saving also writes the type and display name back into the entry's nISType and
                // szISName values, so it changes the in-memory entries.
                myServiceEntry.SetConfigurationValue("nISType", iServiceType);
                myServiceEntry.SetConfigurationValue("szISName", szDisplayName);

                Dictionary<string, CMinimalYamlNode> inputMap = new Dictionary<string, CMinimalYamlNode>(StringComparer.Ordinal);
                // The name/type/settings layout is what LoadSingleInput reads back through its
                // "settings" branch.
                inputMap["name"] = CreateScalarNode(szDisplayName);
                inputMap["type"] = CreateScalarNode(iServiceType.ToString());
                inputMap["settings"] = BuildSettingsMapping(myServiceEntry, myServiceEntry.GetConfigClass());

                CMinimalYamlNode inputNode = new CMinimalYamlNode(CMinimalYamlKind.Mapping);
                inputNode.SetMapping(inputMap);
                inputsList.Add(inputNode);
            }

            CMinimalYamlNode document = new CMinimalYamlNode(CMinimalYamlKind.Sequence);
            document.SetSequence(inputsList);
            return document;
        }

        private CMinimalYamlNode BuildRuleSetsSection()
        {
            List<CMinimalYamlNode> ruleSetsList = new List<CMinimalYamlNode>();
            foreach (CConfigRuleSet myRuleSet in m_myConfiguration.GetConfigsRuleSets())
            {
                Dictionary<string, CMinimalYamlNode> map = new Dictionary<string, CMinimalYamlNode>(StringComparer.Ordinal);
                // Rulesets are written as a sequence of mappings with name, rules and, when
                // non-empty, Comments, matching LoadSingleRuleSet.
                map["name"] = CreateScalarNode(myRuleSet.GetRuleSetName());
                map["rules"] = BuildRulesSequence(myRuleSet);

                if (!string.IsNullOrEmpty(myRuleSet.GetComments()))
                    map["Comments"] = CreateScalarNode(myRuleSet.GetComments());

                CMinimalYamlNode ruleSetNode = new CMinimalYamlNode(CMinimalYamlKind.Mapping);
                ruleSetNode.SetMapping(map);
                ruleSetsList.Add(ruleSetNode);
            }

            CMinimalYamlNode document = new CMinimalYamlNode(CMinimalYamlKind.Sequence);
            document.SetSequence(ruleSetsList);
            return document;
        }

        private CMinimalYamlNode BuildRulesSequence(CConfigRuleSet ruleSet)
        {
            List<CMinimalYamlNode> rulesList = new List<CMinimalYamlNode>();
            foreach (CConfigRule myRule in ruleSet.GetRules())
            {
                Dictionary<string, CMinimalYamlNode> ruleMap = new Dictionary<string, CMinimalYamlNode>(StringComparer.Ordinal);
                ruleMap["name"] = CreateScalarNode(myRule.GetRuleName());
                // Booleans are written as "true"/"false", which ParseBoolScalar reads back as true
                // and false.
                ruleMap["ThreatNotFoundFilters"] = CreateScalarNode(myRule.GetThreatNotFoundFilters() ? "true" : "false");
                ruleMap["GlobalCondProperty"] = CreateScalarNode(myRule.GetGlobalCondPropertyEnabled() ? "true" : "false");
                // A null global condition string is written as an empty scalar, so the key is
                // always present.
                ruleMap["GlobalCondPropertyString"] = CreateScalarNode(myRule.GetGlobalCondProperty() ?? string.Empty);

                // FilterVersion is written only when above 1. A rule at 1 or below loses the key,
                // so on reload SetFilterVersion is not called.
                if (myRule.GetFilterVersion() > 1)
                    ruleMap["FilterVersion"] = CreateScalarNode(myRule.GetFilterVersion().ToString());

                // Count and time are written together only when occurrences are enabled. That
                // matches the loader, which enables occurrences only when both keys are present.
                if (myRule.GetOccurrences())
                {
                    ruleMap["OccurrencesCount"] = CreateScalarNode(myRule.GetOccurrencesCount().ToString());
                    ruleMap["OccurrencesTime"] = CreateScalarNode(myRule.GetOccurrencesTime().ToString());
                }

                // MinimumWaitTime appears only when enabled, since the loader enables it whenever
                // the key parses.
                if (myRule.GetMinimumWaitTimeEnabled())
                    ruleMap["MinimumWaitTime"] = CreateScalarNode(myRule.GetMinimumWaitTime().ToString());

                ruleMap["ProcessRuleMode"] = CreateScalarNode(myRule.GetProcessRuleMode().ToString());
                ruleMap["ProcessRuleDate"] = CreateScalarNode(myRule.GetProcessRuleDate().ToString());

                if (!string.IsNullOrEmpty(myRule.GetComments()))
                    ruleMap["Comments"] = CreateScalarNode(myRule.GetComments());

                // The actions key is always written, as an empty sequence for a rule without
                // actions.
                ruleMap["actions"] = BuildActionsSequence(myRule);

                // The filter key is left out for a rule with no root filter; the loader then
                // leaves the rule without one.
                if (myRule.GetRootFilter() != null)
                    ruleMap["filter"] = BuildFilterNode(myRule.GetRootFilter());

                CMinimalYamlNode ruleNode = new CMinimalYamlNode(CMinimalYamlKind.Mapping);
                ruleNode.SetMapping(ruleMap);
                rulesList.Add(ruleNode);
            }

            CMinimalYamlNode document = new CMinimalYamlNode(CMinimalYamlKind.Sequence);
            document.SetSequence(rulesList);
            return document;
        }

        private CMinimalYamlNode BuildActionsSequence(CConfigRule rule)
        {
            List<CMinimalYamlNode> list = new List<CMinimalYamlNode>();
            foreach (CConfigEntry myActionEntry in rule.GetActions())
            {
                // As for inputs, the action type is the default of the class's nActionType
                // setting.
                int iActionType = ((CConfigSettingInt)myActionEntry.GetConfigClass().GetConfigSettingByID("nActionType")).GetConfigSettingDefaultValue();
                Dictionary<string, CMinimalYamlNode> map = new Dictionary<string, CMinimalYamlNode>(StringComparer.Ordinal);
                map["name"] = CreateScalarNode(myActionEntry.GetDisplayName());
                map["type"] = CreateScalarNode(iActionType.ToString());
                map["settings"] = BuildSettingsMapping(myActionEntry, myActionEntry.GetConfigClass());

                CMinimalYamlNode node = new CMinimalYamlNode(CMinimalYamlKind.Mapping);
                node.SetMapping(map);
                list.Add(node);
            }

            CMinimalYamlNode document = new CMinimalYamlNode(CMinimalYamlKind.Sequence);
            document.SetSequence(list);
            return document;
        }

        private CMinimalYamlNode BuildFilterNode(CConfigFilter filter)
        {
            Dictionary<string, CMinimalYamlNode> map = new Dictionary<string, CMinimalYamlNode>(StringComparer.Ordinal);
            // Filters are written with their values under "settings" and their children under
            // "filters". That is the layout LoadFilterNode reads, recursively.
            map["settings"] = BuildFilterSettingsMapping(filter);
            if (filter.GetChildFilterCount() > 0)
            {
                List<CMinimalYamlNode> children = new List<CMinimalYamlNode>();
                foreach (CConfigFilter childFilter in filter.GetChildFilterList())
                    children.Add(BuildFilterNode(childFilter));

                CMinimalYamlNode childNode = new CMinimalYamlNode(CMinimalYamlKind.Sequence);
                childNode.SetSequence(children);
                map["filters"] = childNode;
            }

            CMinimalYamlNode node = new CMinimalYamlNode(CMinimalYamlKind.Mapping);
            node.SetMapping(map);
            return node;
        }

        private static CMinimalYamlNode BuildFilterSettingsMapping(CConfigFilter filter)
        {
            Dictionary<string, CMinimalYamlNode> properties = new Dictionary<string, CMinimalYamlNode>(StringComparer.Ordinal);
            // These six values are always written. The remaining keys are written only when
            // non-empty or non-zero, so a range start of 0 is left out and not set on reload. All
            // keys match the cases in LoadFilterSettings.
            properties["nOperationType"] = CreateScalarNode(filter.GetOperationTypeAsText());
            properties["PropertyType"] = CreateScalarNode(filter.GetPropertyTypeAsText());
            properties["PropertyValueType"] = CreateScalarNode(filter.GetPropertyValueTypeAsText());
            properties["CompareOperation"] = CreateScalarNode(filter.GetCompareOperationAsText());
            properties["nOptionalValue"] = CreateScalarNode(filter.GetOptionalValue().ToString());
            properties["nSaveIntoProperty"] = CreateScalarNode(filter.GetSaveIntoProperty().ToString());

            if (!string.IsNullOrEmpty(filter.GetComments()))
                properties["szComments"] = CreateScalarNode(filter.GetComments());
            if (!string.IsNullOrEmpty(filter.GetPropertyName()))
                properties["PropertyName"] = CreateScalarNode(filter.GetPropertyName());
            if (!string.IsNullOrEmpty(filter.GetPropertyValue()))
                properties["PropertyValue"] = CreateScalarNode(filter.GetPropertyValue());
            if (filter.GetRangeStart() != 0)
                properties["nRangeStart"] = CreateScalarNode(filter.GetRangeStart().ToString());
            if (filter.GetRangeEnd() != 0)
                properties["nRangeEnd"] = CreateScalarNode(filter.GetRangeEnd().ToString());
            if (!string.IsNullOrEmpty(filter.GetSaveIntoPropertyName()))
                properties["szSaveIntoPropertyName"] = CreateScalarNode(filter.GetSaveIntoPropertyName());

            CMinimalYamlNode map = new CMinimalYamlNode(CMinimalYamlKind.Mapping);
            map.SetMapping(properties);
            return map;
        }

        private CMinimalYamlNode BuildNamedSettingsBlock(string name, CConfigEntry entry)
        {
            Dictionary<string, CMinimalYamlNode> map = new Dictionary<string, CMinimalYamlNode>(StringComparer.Ordinal);
            // General blocks are written as { name, settings }, the layout LoadGeneralBlock reads
            // through its "settings" branch.
            map["name"] = CreateScalarNode(name);
            map["settings"] = BuildSettingsMapping(entry, entry.GetConfigClass());

            CMinimalYamlNode node = new CMinimalYamlNode(CMinimalYamlKind.Mapping);
            node.SetMapping(map);
            return node;
        }

        private CMinimalYamlNode BuildSettingsMapping(CConfigEntry entry, CConfigClass configClass)
        {
            Dictionary<string, CMinimalYamlNode> properties = new Dictionary<string, CMinimalYamlNode>(StringComparer.Ordinal);
            List<CMinimalYamlNode> groupList = new List<CMinimalYamlNode>();
            List<CMinimalYamlNode> multiList = new List<CMinimalYamlNode>();

            foreach (DictionaryEntry setting in configClass.GetConfigSettings())
            {
                CConfigSetting currentSetting = (CConfigSetting)setting.Value;
                string settingId = currentSetting.GetConfigSettingName();

                // Data settings are not written to the YAML document
                if (currentSetting.GetIsDataSetting())
                    continue;

                // Type 0 settings become groupsettings entries and type 7 become multisettings
                // entries; every other type is written as one scalar under its own name.
                switch (currentSetting.GetConfigSettingType())
                {
                    case 0: // group
                        groupList.Add(BuildGroupSettingNode(entry, (CConfigSettingGroup)currentSetting));
                        break;

                    case 7: // multi
                        multiList.AddRange(BuildMultiSettingNodes(entry, (CConfigSettingMulti)currentSetting));
                        break;

                    default:
                        properties[settingId] = CreateScalarNode(GetSettingValueAsText(entry, currentSetting, settingId));
                        break;
                }
            }

            // The reserved keys are added only when at least one group or multi setting produced a
            // node.
            if (groupList.Count > 0)
            {
                CMinimalYamlNode groupNode = new CMinimalYamlNode(CMinimalYamlKind.Sequence);
                groupNode.SetSequence(groupList);
                properties["groupsettings"] = groupNode;
            }

            if (multiList.Count > 0)
            {
                CMinimalYamlNode multiNode = new CMinimalYamlNode(CMinimalYamlKind.Sequence);
                multiNode.SetSequence(multiList);
                properties["multisettings"] = multiNode;
            }

            CMinimalYamlNode map = new CMinimalYamlNode(CMinimalYamlKind.Mapping);
            map.SetMapping(properties);
            return map;
        }

        private static CMinimalYamlNode BuildGroupSettingNode(CConfigEntry entry, CConfigSettingGroup groupSetting)
        {
            CConfigSettingInt myCounterSetting = groupSetting.GetCounterSetting();
            // The number of numbered value sets comes from the entry's current counter value.
            int iGroupCount = entry.GetConfigurationValueInt(myCounterSetting.GetConfigSettingName());

            Dictionary<string, CMinimalYamlNode> groupMap = new Dictionary<string, CMinimalYamlNode>(StringComparer.Ordinal);
            groupMap["name"] = CreateScalarNode(groupSetting.GetConfigSettingName());
            groupMap["countName"] = CreateScalarNode(myCounterSetting.GetConfigSettingName());
            groupMap["count"] = CreateScalarNode(iGroupCount.ToString());
            // With a count of 0 the settings mapping stays empty, and on reload only the counter
            // is set.
            groupMap["settings"] = new CMinimalYamlNode(CMinimalYamlKind.Mapping);
            groupMap["settings"].SetMapping(new Dictionary<string, CMinimalYamlNode>(StringComparer.Ordinal));

            if (iGroupCount > 0)
            {
                Dictionary<string, CMinimalYamlNode> groupSettings = new Dictionary<string, CMinimalYamlNode>(StringComparer.Ordinal);
                // Writes the numbered keys the loader looks up. For example, count 2 with settings
                // szHost and nPort gives szHost1, nPort1, szHost2 and nPort2.
                for (int i = 1; i <= iGroupCount; i++)
                {
                    foreach (DictionaryEntry myEntry in groupSetting.GetConfigSettings())
                    {
                        CConfigSetting mySingleSetting = (CConfigSetting)myEntry.Value;
                        string szSettingNameNumbered = mySingleSetting.GetConfigSettingName() + i.ToString();
                        groupSettings[szSettingNameNumbered] = CreateScalarNode(GetSettingValueAsText(entry, mySingleSetting, szSettingNameNumbered));
                    }
                }
                groupMap["settings"] = new CMinimalYamlNode(CMinimalYamlKind.Mapping);
                groupMap["settings"].SetMapping(groupSettings);
            }

            CMinimalYamlNode groupNode = new CMinimalYamlNode(CMinimalYamlKind.Mapping);
            groupNode.SetMapping(groupMap);
            return groupNode;
        }

        private static List<CMinimalYamlNode> BuildMultiSettingNodes(CConfigEntry entry, CConfigSettingMulti multiSetting)
        {
            List<CMinimalYamlNode> result = new List<CMinimalYamlNode>();

            // Instances are the entry's values whose keys start with the multi setting's name,
            // such as those stored by LoadMultiSettingNode under "M:A" and "M:B"; each is cast to
            // CConfigEntry.
            ArrayList configuredInstances = entry.GetConfigurationValuesStartingWith(multiSetting.GetConfigSettingName());
            foreach (CConfigEntry myConfigEntry in configuredInstances)
            {
                Dictionary<string, CMinimalYamlNode> properties = new Dictionary<string, CMinimalYamlNode>(StringComparer.Ordinal);
                foreach (DictionaryEntry singleSettingEntry in multiSetting.GetConfigSettings())
                {
                    CConfigSetting mySingleSetting = (CConfigSetting)singleSettingEntry.Value;
                    // Data settings are skipped inside instances as well, matching the rule for
                    // top-level settings.
                    if (mySingleSetting.GetIsDataSetting())
                        continue;

                    string settingId = mySingleSetting.GetConfigSettingName();
                    properties[settingId] = CreateScalarNode(GetSettingValueAsText(myConfigEntry, mySingleSetting, settingId));
                }

                Dictionary<string, CMinimalYamlNode> instanceMap = new Dictionary<string, CMinimalYamlNode>(StringComparer.Ordinal);
                // The instance's display name is written as "name", which LoadMultiSettingNode
                // uses to rebuild the "<multi>:<name>" key.
                instanceMap["name"] = CreateScalarNode(myConfigEntry.GetDisplayName());
                instanceMap["settings"] = new CMinimalYamlNode(CMinimalYamlKind.Mapping);
                instanceMap["settings"].SetMapping(properties);

                CMinimalYamlNode instanceNode = new CMinimalYamlNode(CMinimalYamlKind.Mapping);
                instanceNode.SetMapping(instanceMap);
                result.Add(instanceNode);
            }

            return result;
        }

        private static string GetSettingValueAsText(CConfigEntry entry, CConfigSetting setting, string settingId)
        {
            // Type 3 is written as "true"/"false", and types 2 and 5 as Int32 and type 9 as Int64
            // text. Type 4 and every other type are written as the stored string, with null as
            // empty.
            switch (setting.GetConfigSettingType())
            {
                case 3: // boolean
                    return entry.GetConfigurationValueBool(settingId) ? "true" : "false";

                case 2:
                case 5:
                    return entry.GetConfigurationValueInt(settingId).ToString();

                case 9:
                    return entry.GetConfigurationValueInt64(settingId).ToString();

                case 4:
                default:
                    return entry.GetConfigurationValueString(settingId) ?? string.Empty;
            }
        }

        private static CMinimalYamlNode BuildSettingsFromMapping(CMinimalYamlNode yamlNode, params string[] reservedKeys)
        {
            Dictionary<string, CMinimalYamlNode> properties = new Dictionary<string, CMinimalYamlNode>(StringComparer.Ordinal);

            // A node that is not a mapping yields an empty mapping, so LoadSettingsNode receives a
            // mapping and applies nothing.
            if (!yamlNode.IsMapping)
                return CreateMappingNode(properties);

            foreach (KeyValuePair<string, CMinimalYamlNode> entry in yamlNode.MappingProperties)
            {
                // Reserved keys are matched ignoring case, so "Name" or "TYPE" are also kept out
                // of the settings.
                if (IsReservedKey(entry.Key, reservedKeys))
                    continue;

                properties[entry.Key] = entry.Value;
            }

            return CreateMappingNode(properties);
        }

        private static bool IsReservedKey(string key, string[] reservedKeys)
        {
            for (int i = 0; i < reservedKeys.Length; i++)
            {
                if (EqualsIgnoreCase(key, reservedKeys[i]))
                    return true;
            }
            return false;
        }

        private static bool TryGetScalarChild(CMinimalYamlNode node, string key, out string value)
        {
            // A missing key or a non-scalar value both give false. For example, "name: [a]" counts
            // as having no name and triggers the "requires a 'name'" error.
            value = null;
            CMinimalYamlNode child;
            if (!node.TryGetProperty(key, out child) || !child.IsScalar)
                return false;

            value = child.GetScalar();
            return true;
        }

        private static string GetScalarForSetting(CMinimalYamlNode node, CConfigSetting setting)
        {
            string value = node.GetScalar();
            // Only type 3 settings are normalized to on/off; all other values pass through exactly
            // as parsed.
            if (setting != null && setting.GetConfigSettingType() == 3)
                return NormalizeBoolScalarValue(value);
            return value;
        }

        /// <summary>
        /// Maps literal YAML bools (true/false, yes/no) to on/off values.
        /// </summary>
        private static string NormalizeBoolScalarValue(string value)
        {
            // The value is trimmed, and null becomes empty. For example, " Yes " gives "on", while
            // "1" matches neither list and comes back as "1".
            value = value?.Trim() ?? string.Empty;

            if (string.Equals(value, "true", StringComparison.OrdinalIgnoreCase)
                || string.Equals(value, "yes", StringComparison.OrdinalIgnoreCase)
                || string.Equals(value, "on", StringComparison.OrdinalIgnoreCase))
            {
                return "on";
            }

            if (string.Equals(value, "false", StringComparison.OrdinalIgnoreCase)
                || string.Equals(value, "no", StringComparison.OrdinalIgnoreCase)
                || string.Equals(value, "off", StringComparison.OrdinalIgnoreCase))
            {
                return "off";
            }

            // Unexpected values are passed through unchanged.
            return value;
        }

        private static bool ParseBoolScalar(string value)
        {
            // Only values that normalize to "on" are true, so "1", an empty string and unknown
            // words all give false.
            return string.Equals(NormalizeBoolScalarValue(value), "on", StringComparison.OrdinalIgnoreCase);
        }

        private static CMinimalYamlNode CreateScalarNode(string value)
        {
            CMinimalYamlNode node = new CMinimalYamlNode(CMinimalYamlKind.Scalar);
            // Null is stored as an empty string, so the emitter never receives a null scalar.
            node.SetScalar(value ?? string.Empty);
            return node;
        }

        private static CMinimalYamlNode CreateMappingNode(Dictionary<string, CMinimalYamlNode> map)
        {
            CMinimalYamlNode node = new CMinimalYamlNode(CMinimalYamlKind.Mapping);
            node.SetMapping(map);
            return node;
        }

        private static bool EqualsIgnoreCase(string left, string right)
        {
            // Ordinal comparison ignoring case, used for section, reserved and setting keys.
            return string.Equals(left, right, StringComparison.OrdinalIgnoreCase);
        }

        private static bool IsEmptyOrNullYamlSection(CMinimalYamlNode node)
        {
            // Null, an empty scalar and a sequence with no items count as empty. Mappings never
            // do, even with no keys.
            if (node == null)
                return true;

            if (node.IsScalar)
                return string.IsNullOrEmpty(node.GetScalar());

            if (node.IsSequence)
            {
                // Enumeration stops at the first item, which is enough to tell the sequence is not
                // empty.
                foreach (CMinimalYamlNode item in node.EnumerateSequence())
                    return false;
                return true;
            }

            return false;
        }

        private static CMinimalYamlException YamlSemanticError(string message, string fileName)
        {
            // Line and column are passed as 0, so these errors carry only the file name and
            // message.
            return new CMinimalYamlException(message, fileName, 0, 0);
        }
    }
}
