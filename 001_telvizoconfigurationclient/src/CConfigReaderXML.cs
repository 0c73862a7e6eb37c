/*
 * Loads the client configuration from an XML file into the CConfiguration object given to the
 * constructor. LoadConfiguration parses the file, brackets the work with StartConfigurationLoad
 * and EndConfigurationLoad, and hands the General, Services and RuleSets children of the first
 * Configuration element to their import methods. Each import method builds entries, rule sets,
 * rules, actions or filters from the definitions in GetConfigDefs and appends them to the
 * configuration's lists. FindConfigSetting matches attribute names to settings even without their
 * type prefix, and SetConfigFromXml converts each value by the setting's type. Most errors are
 * caught and logged where they happen, ending only the loop or attribute they hit, so a load can
 * report success with part of the data missing.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using System.Resources;
using System.Collections;

namespace telvizo.configuration.client
{
	/// <summary>
	/// Reader that fills an existing configuration from XML; it does not create the configuration
	/// itself.
	/// </summary>
	public class CConfigReaderXml : CConfigReader
	{
        /// <summary>
        /// The constructor always overwrites this default, so the file actually read is the path
        /// passed in.
        /// </summary>
        private String m_szConfigFile = telvizo.configuration.client.Globals.szFileConfig;

		public CConfigReaderXml( String szConfigFile, CConfiguration myConfiguration )
		{
			m_szConfigFile = szConfigFile;
            // Registers the target configuration through the base class before any load runs;
            // every import method adds its objects to m_myConfiguration.
            SetConfigurationReference(myConfiguration);
		}

		public override bool LoadConfiguration()
		{
            // Stays true unless an exception reaches the outer catch; errors caught inside the
            // section imports do not change it.
            bool bReturn = true;

            try
            {
                // As we start to read the configuration, we want to tell the others
                // that the configuration is invalid - in case some other thread from main
                // accesses this Object while we are still reading through.
                // Also, after load has been complete, we want to announce this back to all EventHandlers

                StartConfigurationLoad();

                XmlDocument xmlDoc = new XmlDocument();

                // A missing file or malformed XML throws here and goes to the catch, so nothing
                // has been imported yet in that case.
                xmlDoc.Load(this.m_szConfigFile);

                // GetElementsByTagName searches the whole tree, but only the first match is used
                // below; a file without any Configuration element falls to the else branch and
                // throws.
                XmlNodeList nodeListGeneral = xmlDoc.GetElementsByTagName("Configuration");

                if (nodeListGeneral != null && nodeListGeneral.Count > 0)
                {
                    // Let's read the XML top nodes as main entries like General, Services... from config file
                    foreach (XmlNode configurationChildNode in nodeListGeneral[0].ChildNodes)
                    {
                        // Sections are imported in document order, and element names are compared
                        // case-sensitively; any other element name is skipped silently.
                        switch (configurationChildNode.Name)
                        {
                            // Import into Config object array
                            case "General":
                                ImportGeneralOptions(configurationChildNode);
                                break;
                            case "Services":
                                ImportServices(configurationChildNode);
                                break;
                            case "RuleSets":
                                ImportRuleSets(configurationChildNode);
                                break;
                            default:
                                break;
                        }
                    }
                }
                else
                    throw new Exception("ERROR_INVALID_CONFIGURATION");
            }
            catch (Exception ex)
            {
                // The error dialog needs the main form and its resources, so without a form the
                // failure is only written to the debug output.
                if (telvizo.configuration.client.Globals.myMainForm != null)
                {
                    CMisc.ShowErrorDialog(
                        CLanguage.GetStringFromRessource("szErrorLoadingConfiguration",
                        "szErrorLoadingConfiguration", (ResourceManager)telvizo.configuration.client.Globals.myMainFormRessources),
                        CLanguage.GetStringFromRessource("szErrorLoadingConfigurationText",
                        "szErrorLoadingConfigurationText", (ResourceManager)telvizo.configuration.client.Globals.myMainFormRessources) +
                        ex.ToString()
                        );
                }

                CDebugHelper.DebugOutput(ex);
                // The caller learns of the failure only through this return value; the exception
                // itself is not rethrown.
                bReturn = false;
            }
            finally
            {
                // Runs on success and on failure, so the end-of-load notification always follows
                // the StartConfigurationLoad call made earlier.
                EndConfigurationLoad();
            }

			return bReturn;
		}

        public override bool LoadServiceDataValues(CConfigEntry myServiceEntry)
        {
            try
            {
                throw new Exception("ERROR_NOT_IMPLEMENTED");
            }
            catch (System.Exception ex)
            {
                telvizo.configuration.client.CDebugHelper.DebugOutput(ex);
            }

            return true;
        }

		public override bool SaveConfiguration()
		{
            try
            {
                throw new Exception("ERROR_NOT_IMPLEMENTED");
            }
            catch (System.Exception ex)
            {
                telvizo.configuration.client.CDebugHelper.DebugOutput(ex);
            }
			return false;
		}
		
		/// <summary>
		/// Creates one entry per General definition first and then spreads every attribute of every
		/// child element over those entries.
		/// </summary>
		private void ImportGeneralOptions(XmlNode rootNode)
		{
            try
            {
                // A definition missing from GetConfigDefs makes the next line throw, and the catch
                // at the end then abandons the whole General section.
                CConfigClass myConfigClass = ((CConfigClass)m_myConfiguration.GetConfigDefs()[
                    "General.License"]);
                CConfigEntry myConfigEntry = new CConfigEntry(myConfigClass,
                    myConfigClass.GetConfigSettings());
                m_myConfiguration.GetConfigsGeneral().Add(myConfigEntry);
                // The license and debug variables are set from the new entries before any XML
                // values have been imported into them.
                m_myConfiguration.SetLicenseVariables(myConfigEntry);

                myConfigClass = ((CConfigClass)m_myConfiguration.GetConfigDefs()[
                    "General.General"]);
                myConfigEntry = new CConfigEntry(myConfigClass,
                    myConfigClass.GetConfigSettings());
                m_myConfiguration.GetConfigsGeneral().Add(myConfigEntry);


                myConfigClass = ((CConfigClass)m_myConfiguration.GetConfigDefs()[
                    "General.Debug"]);
                myConfigEntry = new CConfigEntry(myConfigClass,
                    myConfigClass.GetConfigSettings());
                m_myConfiguration.GetConfigsGeneral().Add(myConfigEntry);
                m_myConfiguration.SetDebugVariables(myConfigEntry);

                myConfigClass = ((CConfigClass)m_myConfiguration.GetConfigDefs()[
                    "General.Engine"]);
                myConfigEntry = new CConfigEntry(myConfigClass,
                    myConfigClass.GetConfigSettings());
                m_myConfiguration.GetConfigsGeneral().Add(myConfigEntry);

                myConfigClass = ((CConfigClass)m_myConfiguration.GetConfigDefs()[
                    "General.QueueManager"]);
                myConfigEntry = new CConfigEntry(myConfigClass,
                    myConfigClass.GetConfigSettings());
                // The five definitions above are required; the Permitted one below is added only
                // when it exists.
                m_myConfiguration.GetConfigsGeneral().Add(myConfigEntry);

                // This one is maybe not yet initialized
                if (((CConfigClass)m_myConfiguration.GetConfigDefs()[
                    "General.Permitted"]) != null)
                {
                    myConfigClass = ((CConfigClass)m_myConfiguration.GetConfigDefs()[
                        "General.Permitted"]);
                    myConfigEntry = new CConfigEntry(myConfigClass,
                        myConfigClass.GetConfigSettings());
                    m_myConfiguration.GetConfigsGeneral().Add(myConfigEntry);
                }

                // Ok it seems that all entries are initialized
                // No we get the content of the <XMLDocument>!
                foreach (XmlNode childNode in rootNode.ChildNodes)
                {
                    // For each attribute of a child, the whole child node is matched against every
                    // General entry, so an entry takes over only the attributes its own class
                    // knows.
                    foreach (XmlAttribute attrib in childNode.Attributes)
                    {
                        // Passing true suppresses the not-found warning, since an attribute that
                        // belongs to one entry is normally unknown to all the others.
                        foreach (CConfigEntry myActualConfigEntry in m_myConfiguration.GetConfigsGeneral())
                        {
                            // Each entry is matched against the settings of its own class.
                            ImportXmlAttributeSettings(childNode, myActualConfigEntry, myActualConfigEntry.GetConfigClass().GetConfigSettings()
                                , true);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged without rethrow, so LoadConfiguration still goes on to the other
                // sections.
                telvizo.configuration.client.CDebugHelper.DebugOutput(ex);
            }
		}

        /// <summary>
        /// Turns each Service element into an entry whose class is chosen by its numeric type
        /// attribute, then adds it to the configuration's service list.
        /// </summary>
        private void ImportServices(XmlNode rootNode)
        {
            try
            {
                foreach (XmlNode childNode in rootNode.ChildNodes)
                {
                    // Other element names and non-element nodes under Services are skipped.
                    if (childNode.Name == "Service")
                    {
                        CConfigEntry myServiceEntry = null;
                        CConfigClass myConfigClass = null;

                        // Both attributes are required; a missing one throws a
                        // NullReferenceException that ends the import of all remaining services.
                        string szServiceName = childNode.Attributes["name"].Value;
                        string szServiceType = childNode.Attributes["type"].Value;

                        // int.Parse throws on a non-numeric type, with the same effect as a
                        // missing attribute.
                        int iServiceType = int.Parse(szServiceType);

                        // The definition key is "Service." followed by the text of the
                        // ServicesTypes element at that index.
                        myConfigClass = ((CConfigClass)m_myConfiguration.GetConfigDefs()[
                            "Service." + ServicesTypes[iServiceType].ToString()]);

                        // An unknown type is turned into an exception here so the log names the
                        // service that failed.
                        if (myConfigClass == null)
                            throw new Exception("ImportServices: ConfigClass object for '" + szServiceName + "' could not be found!");

                        myServiceEntry = new CConfigEntry(myConfigClass,
                            myConfigClass.GetConfigSettings());
                        // The name attribute becomes the entry's display name rather than a
                        // setting.
                        myServiceEntry.SetDisplayName(szServiceName);

                        // name and type are excluded because they were consumed above and are not
                        // settings of the class; other unknown attributes are logged as warnings.
                        ImportXmlAttributeSettings(childNode, myServiceEntry, myConfigClass.GetConfigSettings(),
                            false , new string[]{"name","type"});

                        // The service type ID is passed on because ImportXmlChildSettings chooses
                        // its handling of Entry elements by it.
                        if(childNode.HasChildNodes)
                            ImportXmlChildSettings(childNode.ChildNodes, myServiceEntry, myConfigClass, iServiceType);

                        // The parent is set to the configuration object itself before the entry is
                        // added to its list.
                        myServiceEntry.SetConfigParent(m_myConfiguration);

                        m_myConfiguration.GetConfigsServices().Add(myServiceEntry);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors that start with ERROR_INVALIDCONFIGSETTINGID (a setting the definition
                // lacks, from GetConfigSettingByID) are expected and not logged.
                // Any exception still stops the loop, so later services are lost.
                if(!ex.Message.StartsWith("ERROR_INVALIDCONFIGSETTINGID"))
                    telvizo.configuration.client.CDebugHelper.DebugOutput(ex);
            }
        }

        /// <summary>
        /// Creates a rule set per RuleSet element, fills it with its rules, and only then adds it
        /// to the configuration.
        /// </summary>
        private void ImportRuleSets(XmlNode rootNode)
        {
            try
            {
                foreach (XmlNode childNode in rootNode.ChildNodes)
                {
                    if (childNode.Name == "RuleSet")
                    {
                        // name and Comments are both required; a missing one ends the rule set
                        // import in the catch below.
                        string szName = childNode.Attributes["name"].Value;
                        string szComments = childNode.Attributes["Comments"].Value;

                        CConfigRuleSet myRuleSet = new CConfigRuleSet(szName);
                        myRuleSet.SetComments(szComments);
                        // The parent is set before ImportRules so rules created inside the set
                        // already belong to a parented set.
                        myRuleSet.SetConfigParent(m_myConfiguration);

                        // A failure inside ImportRules is caught there, so the rule set is still
                        // added below with the rules read up to that point.
                        ImportRules(childNode, myRuleSet);

                        m_myConfiguration.GetConfigsRuleSets().Add(myRuleSet);
                    }
                }
            }
            catch (Exception ex)
            {
                telvizo.configuration.client.CDebugHelper.DebugOutput(ex);
            }
        }

        /// <summary>
        /// Creates a rule in the given set for each Rule element and imports its actions and filter
        /// tree.
        /// </summary>
        private void ImportRules(XmlNode rootNode, CConfigRuleSet myRuleSet)
        {
            try
            {
                foreach (XmlNode childNode in rootNode.ChildNodes)
                {
                    if (childNode.Name == "Rule")
                    {
                        CConfigRule myRule;

                        // name and Comments are required; a missing one skips this rule and all
                        // later rules of the set.
                        string szName = childNode.Attributes["name"].Value;
                        string szComments = childNode.Attributes["Comments"].Value;
                        // A missing szGlobalCondProperty attribute yields an empty property name
                        // and zero for both numeric flags read below.
                        string szGlobalCondProperty = childNode.Attributes["szGlobalCondProperty"] == null ? "" :
                            childNode.Attributes["szGlobalCondProperty"].Value;
                        int iGlobalCondProperty = childNode.Attributes["szGlobalCondProperty"] == null ? 0 :
                            int.Parse(childNode.Attributes["nGlobalCondProperty"].Value);
                        int iThreatNotFoundFilters = childNode.Attributes["szGlobalCondProperty"] == null ? 0 :
                            int.Parse(childNode.Attributes["nThreatNotFoundFilters"].Value);

                        // The set creates and stores the rule, so the rule exists in the set even
                        // if the lines below fail.
                        myRule = myRuleSet.CreateAndAddRule(szName);
                        myRule.SetComments(szComments);
                        myRule.SetGlobalCondProperty(szGlobalCondProperty);
                        // Any nonzero integer counts as enabled, for example 2 gives true and 0
                        // gives false.
                        myRule.SetGlobalCondPropertyEnabled(iGlobalCondProperty == 0 ? false : true);
                        myRule.SetThreatNotFoundFilters(iThreatNotFoundFilters == 0 ? false : true);

                        // Actions and Filters can come in any order; other child names are
                        // ignored.
                        foreach (XmlNode child in childNode.ChildNodes)
                        {
                            if (child.Name == "Actions")
                            {
                                ImportActions(child, myRule);
                            }
                            else if (child.Name == "Filters")
                            {
                                // Starting with a null parent makes ImportFilters return the first
                                // Filter it reads as the root of the tree.
                                CConfigFilter rootFilter = ImportFilters(child, null);
                                // When the Filters node has no leading FilterList with Filter
                                // children, the returned null is set as the root filter as it is.
                                myRule.SetRootFilter(rootFilter);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                telvizo.configuration.client.CDebugHelper.DebugOutput(ex);
            }
        }

        /// <summary>
        /// Creates one action entry per Action element, chosen by its numeric type, and appends it
        /// to the rule in document order.
        /// </summary>
        private void ImportActions(XmlNode rootNode, CConfigRule myRule)
        {
            try
            {
                foreach (XmlNode childNode in rootNode.ChildNodes)
                {
                    if (childNode.Name == "Action")
                    {
                        CConfigEntry myActionEntry = null;
                        CConfigClass myActionConfigClass = null;

                        // name, type and Comments are required; a missing one ends the import of
                        // the remaining actions of this rule.
                        string szActionName = childNode.Attributes["name"].Value;
                        string szActionType = childNode.Attributes["type"].Value;
                        string szComments = childNode.Attributes["Comments"].Value;
                        // A missing bActionEnabled means disabled; only the value 1 enables, and a
                        // non-numeric value throws.
                        bool bActionEnabled = childNode.Attributes["bActionEnabled"] == null ? false :
                            int.Parse(childNode.Attributes["bActionEnabled"].Value) == 1 ? true : false;

                        // The parsed type indexes ActionTypes to build the "Action." definition
                        // key, and is passed on to ImportXmlChildSettings.
                        int iActionType = int.Parse(szActionType);

                        myActionConfigClass = ((CConfigClass)m_myConfiguration.GetConfigDefs()[
                            "Action." + ActionTypes[iActionType].ToString()]);

                        if (myActionConfigClass == null)
                            throw new Exception("ImportActions: ConfigClass object for " + szActionName + " could not be found!");

                        // We take the supported ConfigSettings from below ConfigClass
                        myActionEntry = new CConfigEntry(myActionConfigClass,
                            myActionConfigClass.GetConfigSettings());

                        // The name goes to the display name while enabled state and comments are
                        // stored as configuration values before the generic attribute import runs.
                        myActionEntry.SetDisplayName(szActionName);
                        myActionEntry.SetConfigurationValue("bActionEnabled", bActionEnabled);
                        myActionEntry.SetConfigurationValue("szComments", szComments);

                        // name and type are skipped; Comments and bActionEnabled are not, so
                        // FindConfigSetting may match them to settings again.
                        ImportXmlAttributeSettings(childNode, myActionEntry, myActionConfigClass.GetConfigSettings(),
                            false, new string[]{"name","type"});

                        if(childNode.HasChildNodes)
                            ImportXmlChildSettings(childNode.ChildNodes, myActionEntry, myActionConfigClass, iActionType);

                        // AddAction appends the entry to the rule's action list and sets the rule
                        // as the entry's parent.
                        myRule.AddAction(myActionEntry);
                    }
                }
            }
            catch (Exception ex)
            {
                telvizo.configuration.client.CDebugHelper.DebugOutput(ex);
            }
        }

        /// <summary>
        /// Builds a filter tree from the FilterList under rootNode and returns its root, or the
        /// parent that was passed in.
        /// </summary>
        private CConfigFilter ImportFilters(XmlNode rootNode, CConfigFilter myParentFilter)
        {
            try
            {
                // Only the first child of rootNode is checked, so a FilterList that is not the
                // first child is not read.
                if (rootNode.HasChildNodes && rootNode.ChildNodes[0].Name == "FilterList" &&
                    rootNode.ChildNodes[0].HasChildNodes)
                {
                    XmlNodeList filterNodes = rootNode.ChildNodes[0].ChildNodes;

                    // With a null parent, the first Filter becomes the parent and every later
                    // sibling becomes its child, for example FilterList [A, C] returns A with
                    // child C.
                    foreach (XmlNode filterNode in filterNodes)
                    {
                        if (filterNode.Name == "Filter")
                        {
                            // Each filter starts with the defaults of its constructor; only the
                            // attributes listed below overwrite them.
                            CConfigFilter thisFilter = new CConfigFilter();
                            foreach (XmlAttribute attrib in filterNode.Attributes)
                            {
                                // Unknown attribute names fall through the switch unused, while a
                                // non-numeric value for a numeric attribute throws and ends this
                                // list in the catch.
                                switch (attrib.Name)
                                {
                                    case "szComments":
                                        thisFilter.SetComments(attrib.Value);
                                        break;
                                    case "nCompareOperation":
                                        thisFilter.SetCompareOperation(int.Parse(attrib.Value));
                                        break;
                                    case "nOperationType":
                                        thisFilter.SetOperationType(int.Parse(attrib.Value));
                                        break;
                                    case "nOptionalValue":
                                        thisFilter.SetOptionalValue(int.Parse(attrib.Value));
                                        break;
                                    case "nRangeEnd":
                                        thisFilter.SetRangeEnd(int.Parse(attrib.Value));
                                        break;
                                    case "nRangeStart":
                                        thisFilter.SetRangeStart(int.Parse(attrib.Value));
                                        break;
                                    case "PropertyName":
                                        thisFilter.SetPropertyName(attrib.Value);
                                        break;
                                    case "PropertyType":
                                        thisFilter.SetPropertyType(int.Parse(attrib.Value));                                        
                                        break;
                                    case "PropertyValue":
                                        thisFilter.SetPropertyValue(attrib.Value);
                                        break;
                                    case "PropertyValueType":
                                        thisFilter.SetPropertyValueType(int.Parse(attrib.Value));
                                        break;

                                }
                            }

                            // Recursion reads the Filter's own FilterList with this filter as
                            // parent, so A holding FilterList [B] ends up with B as its child; the
                            // return value is not needed because children are added in place.
                            if (filterNode.HasChildNodes)
                                ImportFilters(filterNode, thisFilter);

                            // This check runs after the recursion, so nested children are already
                            // attached when the filter is placed in the tree.
                            if (myParentFilter == null)
                                myParentFilter = thisFilter;
                            else
                                myParentFilter.AddChildFilter(thisFilter);
                        }

                    }
                }

            }
            catch (Exception ex)
            {
                // Whatever was built before the error is still returned, and a failure inside a
                // nested call is caught there, so the outer list goes on.
                telvizo.configuration.client.CDebugHelper.DebugOutput(ex);
            }

            // Returns the passed-in parent unchanged when it was not null, and null when no Filter
            // was read under a null parent.
            return myParentFilter;
        }

        // This snippet of code handles the special indexed groupsettings from xml attributes

        private void ImportXmlAttributeSettingsForGroup(XmlNode myChildNode, CConfigEntry myConfigEntry, CConfigSettingGroup myGroupSetting, int iGroupCount)
        {
            // Each attribute is stored under the setting name plus the group index, for example a
            // setting named Value with index 2 is stored as Value2.
            foreach (XmlAttribute attrib in myChildNode.Attributes)
            {
                string cszName = attrib.Name;
                string cszValue = attrib.Value;

                // The try is per attribute, so one bad value does not stop the other attributes of
                // the same node.
                try
                {

                    // Ok, this looks weird at first sight, but it is necessary for import, because our configuration
                    // settings have a sz or b etc. prefix at the beginning

                    CConfigSetting myFoundSetting = FindConfigSetting(cszName, myGroupSetting.GetConfigSettings());

                    if (myFoundSetting != null)
                    {
                        // The index comes from the caller and starts at 1 for the first grouped
                        // node.
                        string szSettingName = myFoundSetting.GetConfigSettingName() + iGroupCount.ToString();

                        // Values are created if missing, since indexed names such as Value2 are
                        // not among the class's predefined settings.
                        SetConfigFromXml(myConfigEntry, myFoundSetting,
                            szSettingName, cszValue);
                    }
                    else
                        telvizo.configuration.client.CDebugHelper.DebugOutput("ImportXmlAttributeSettings failed to find Setting '" + cszName + "'", "FindConfigSetting", "Warning" );
                }
                catch (Exception ex)
                {
                    telvizo.configuration.client.CDebugHelper.DebugOutput(ex);
                }
            }
        }

        /// <summary>
        /// Imports each attribute of a node as a setting of the entry, resolving names through
        /// FindConfigSetting and converting values through SetConfigFromXml.
        /// </summary>
        private void ImportXmlAttributeSettings(XmlNode myChildNode, CConfigEntry myConfigEntry, Hashtable hlConfigSettings,
            bool bIgnoreErrorOnFail = false, string[] aIgnoreAttributes = null)
        {
            foreach (XmlAttribute attrib in myChildNode.Attributes)
            {
                string cszName = attrib.Name;
                string cszValue = attrib.Value;

                if (aIgnoreAttributes != null)
                {
                    // Array.IndexOf compares by Equals, so the skip list matches only exact,
                    // case-sensitive attribute names.
                    if (Array.IndexOf(aIgnoreAttributes, attrib.Name) >= 0)
                    {
                        // if filter has been found, go on with next attribute
                        continue;
                    }
                }

                // Errors are caught per attribute, so a GROUP or MULTIGROUPED setting rejected by
                // SetConfigFromXml is logged and the next attribute is still read.
                try
                {

                    // Ok, this looks weird at first sight, but it is necessary for import, because our configuration
                    // settings have a sz or b etc. prefix at the beginning
                    CConfigSetting myFoundSetting = FindConfigSetting(cszName, hlConfigSettings);

                    if (myFoundSetting != null)
                    {
                        SetConfigFromXml(myConfigEntry, myFoundSetting,
                            myFoundSetting.GetConfigSettingName(), cszValue);
                    }
                    else
                    {
                        // Callers that spread one node over several entries pass true here to keep
                        // the log free of expected misses.
                        if(!bIgnoreErrorOnFail)
                            telvizo.configuration.client.CDebugHelper.DebugOutput("ImportXmlAttributeSettings failed to find Setting '" + cszName + "'", "FindConfigSetting", "Warning" );
                    }
                }
                catch (Exception ex)
                {
                    telvizo.configuration.client.CDebugHelper.DebugOutput(ex);
                }
            }
        }

        /// <summary>
        /// Reads repeated child elements either as numbered members of a group setting with a
        /// counter, or as named sub-entries of a multi setting.
        /// </summary>
        private void ImportXmlChildSettings(XmlNodeList myNodesList, CConfigEntry myConfigEntry, CConfigClass myConfigClass, int iConfigTypeID)
        {
            // Counts every child imported into the group and is written to the group's counter
            // setting at the end.
            int iCount = 0;

            // Both settings are fetched once, on the first matching child, and then kept for all
            // later children of the list.
            CConfigSettingGroup myGroupSettings = null;
            CConfigSettingMulti mySettingMulti = null;

            foreach (XmlNode myChildNode in myNodesList)
            {
                string szMultiName = "";

                switch (myChildNode.Name)
                {
                    case "Entry":
                        // The type ID decides which setting an Entry element belongs to; other IDs
                        // leave Entry elements unhandled.
                        if (iConfigTypeID == 1)
                        {
                            if (myGroupSettings == null)
                                myGroupSettings = (CConfigSettingGroup)myConfigClass.GetConfigSettingByID(
                                    "tlsallowedentries");
                        }
                        else if (iConfigTypeID == 3)
                        {
                            if (mySettingMulti == null)
                                mySettingMulti = (CConfigSettingMulti)myConfigClass.GetConfigSettingByID(
                                    "eventchannels");

                            // The attribute holding the sub-entry name depends on the type ID; a
                            // missing one throws out of this method to the caller's catch.
                            szMultiName = myChildNode.Attributes["EventLogName"].Value;
                        }
                        else if (iConfigTypeID == 23)
                        {
                            if (mySettingMulti == null)
                                mySettingMulti = (CConfigSettingMulti)myConfigClass.GetConfigSettingByID(
                                    "eventchannels");

                            szMultiName = myChildNode.Attributes["FullName"].Value;
                        }
                        break;

                    // OBField and OLEField below both resolve to the same datafields group.
                    case "MsgSep":
                        if (myGroupSettings == null)
                            myGroupSettings = (CConfigSettingGroup)myConfigClass.GetConfigSettingByID("msgseps");
                        break;
                    case "OBField":
                        if (myGroupSettings == null)
                            myGroupSettings = (CConfigSettingGroup)myConfigClass.GetConfigSettingByID("datafields");
                        break;
                    case "OLEField":
                        if (myGroupSettings == null)
                            myGroupSettings = (CConfigSettingGroup)myConfigClass.GetConfigSettingByID("datafields");
                        break;
                    case "PPRule":
                        if (myGroupSettings == null)
                            myGroupSettings = (CConfigSettingGroup)myConfigClass.GetConfigSettingByID("propertylist");
                        break;
                    case "SNMPVar":
                        if (myGroupSettings == null)
                            myGroupSettings = (CConfigSettingGroup)myConfigClass.GetConfigSettingByID("snmpvars");
                        break;
                }

                // Once a group has been chosen, every later child in the list is imported into it
                // as the next index.
                if (myGroupSettings != null)
                {
                    // The index passed is iCount + 1, so three MsgSep children are stored with
                    // indices 1, 2 and 3.
                    ImportXmlAttributeSettingsForGroup(myChildNode, myConfigEntry, myGroupSettings, iCount + 1);
                    iCount++;
                }

                if (mySettingMulti != null)
                {
                    // The sub-entry uses the parent entry's class but only the settings of the
                    // multi setting.
                    CConfigEntry myMultiConfigEntry = new CConfigEntry(myConfigEntry.GetConfigClass(), mySettingMulti.GetConfigSettings());

                    myMultiConfigEntry.SetDisplayName(szMultiName);
                    ImportXmlAttributeSettings(myChildNode, myMultiConfigEntry, mySettingMulti.GetConfigSettings());

                    // The value key is the multi setting's name, a colon and the sub-entry name,
                    // so each distinct name gives its own key.
                    string szMultiSettingName = mySettingMulti.GetConfigSettingName() + ":" + szMultiName;
                    // A key that already exists is left alone, so for duplicate names only the
                    // first element is kept.
                    if (myConfigEntry.GetConfigurationValues()[szMultiSettingName] == null)
                        myConfigEntry.SetConfigurationValue(szMultiSettingName,
                            myMultiConfigEntry, true);
                }

            }

            // The counter is written only when a group was used, with the number of children
            // imported, for example 3 after three MsgSep elements.
            if (myGroupSettings != null)
            {
                CConfigSettingInt myCounterSetting = myGroupSettings.GetCounterSetting();
                // Created if missing, so the count is stored even when the entry had no counter
                // value before.
                myConfigEntry.SetConfigurationValue(myCounterSetting.GetConfigSettingName(), iCount, true);
            }
        }

        /// <summary>
        /// Converts one XML string by the setting's type and stores it in the entry under szID;
        /// invalid input falls back to the setting's default.
        /// </summary>
        private void SetConfigFromXml(CConfigEntry myConfigEntry, CConfigSetting mySetting,
            string szID, string szValue, bool bCreateIfMissing = true, XmlNodeList mySubNodes = null)
        {            
            try
            {
                // Types not handled in the cases below leave the entry unchanged.
                switch (mySetting.GetConfigSettingType())
                {
                    // Array values are stored as the raw string without parsing.
                    case (int)CConfigSetting.ESettingType.ARRAY:
                        myConfigEntry.SetConfigurationValue(szID, szValue, bCreateIfMissing);
                        break;
                    case (int)CConfigSetting.ESettingType.STRING:
                        CConfigSettingString s = (CConfigSettingString)(mySetting);

                        // With a regex defined, the stored text is what
                        // GetSettingFromWrappedString extracts from the raw value.
                        if (s.GetRegexStr() != null)
                            szValue = s.GetSettingFromWrappedString(szValue);

                        // An empty result is kept only if the setting allows empty strings;
                        // otherwise the default is stored instead.
                        if (szValue.Length > 0 || s.GetAllowEmptyString())
                        {
                            myConfigEntry.SetConfigurationValue(szID, szValue, bCreateIfMissing);
                        }
                        else
                        {
                            myConfigEntry.SetConfigurationValue(szID, s.GetConfigSettingDefaultValue(),
                                bCreateIfMissing);
                        }
                        break;
                    case (int)CConfigSetting.ESettingType.PORT:
                        CConfigSettingPort p = (CConfigSettingPort)(mySetting);

                        // Non-numeric text falls back to the default, for example "abc" stores the
                        // default and "8080" stores 8080.
                        if (szValue != null)
                        {
                            int iRet = 0;
                            if (int.TryParse(szValue, out iRet))
                                myConfigEntry.SetConfigurationValue(szID, iRet, bCreateIfMissing);
                            else
                                myConfigEntry.SetConfigurationValue(szID, p.GetConfigSettingDefaultValue(),
                                    bCreateIfMissing);
                        }
                        else
                            myConfigEntry.SetConfigurationValue(szID, p.GetConfigSettingDefaultValue(),
                                bCreateIfMissing);
                        break;
                    // Same rule as for ports: TryParse success stores the number, anything else
                    // stores the setting's default.
                    case (int)CConfigSetting.ESettingType.INT:
                        CConfigSettingInt i = (CConfigSettingInt)(mySetting);

                        if (szValue != null)
                        {
                            int iRet = 0;
                            if (int.TryParse(szValue, out iRet))
                                myConfigEntry.SetConfigurationValue(szID, iRet, bCreateIfMissing);
                            else
                                myConfigEntry.SetConfigurationValue(szID, i.GetConfigSettingDefaultValue(),
                                    bCreateIfMissing);
                        }
                        else
                            myConfigEntry.SetConfigurationValue(szID, i.GetConfigSettingDefaultValue(),
                                bCreateIfMissing);
                        break;
                    // Parsed as 64-bit, so values above the int range are kept here.
                    case (int)CConfigSetting.ESettingType.INT64:
                        CConfigSettingInt64 i64 = (CConfigSettingInt64)(mySetting);

                        if (szValue != null)
                        {
                            Int64 iRet = 0;
                            if (Int64.TryParse(szValue, out iRet))
                                myConfigEntry.SetConfigurationValue(szID, iRet, bCreateIfMissing);
                            else
                                myConfigEntry.SetConfigurationValue(szID, i64.GetConfigSettingDefaultValue(),
                                    bCreateIfMissing);
                        }
                        else
                            myConfigEntry.SetConfigurationValue(szID, i64.GetConfigSettingDefaultValue(),
                                bCreateIfMissing);
                        break;
                    // Only the exact string "1" is true; "true", "0" or anything else stores
                    // false.
                    case (int)CConfigSetting.ESettingType.BOOL:
                        if (szValue == "1")
                            myConfigEntry.SetConfigurationValue(szID, true, bCreateIfMissing);
                        else
                            myConfigEntry.SetConfigurationValue(szID, false, bCreateIfMissing);
                        break;
                    // Multi values are read by ImportXmlChildSettings instead, so attributes of
                    // this type are skipped here.
                    case (int)CConfigSetting.ESettingType.MULTI:
                        // Not supported yet
                        break;
                    // Group and multigrouped settings cannot come from a single attribute; the
                    // exception is caught and logged by the calling attribute loop.
                    case (int)CConfigSetting.ESettingType.GROUP:
                        throw new Exception("ERROR_GROUPSETTING");
                    case (int)CConfigSetting.ESettingType.MULTIGROUPED:
                        throw new Exception("ERROR_MULTISETTING");
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #region Helpers
        /// <summary>
        /// Resolves an XML attribute name to a setting whose name may carry a type prefix,
        /// returning null when nothing matches.
        /// </summary>
        public CConfigSetting FindConfigSetting(string szSearchStr, Hashtable mySlConfigSettings)
        {
            CConfigSetting myReturn = null;

            try
            {
                // The Hashtable indexer returns null for a missing key, so the exact name is tried
                // first and then the n, sz and b prefixes; for example Port tries Port, nPort,
                // szPort and bPort in that order.
                if (mySlConfigSettings[szSearchStr] != null)
                    myReturn = (CConfigSetting)mySlConfigSettings[szSearchStr];
                else if (mySlConfigSettings["n" + szSearchStr] != null)
                    myReturn = (CConfigSetting)mySlConfigSettings["n" + szSearchStr];
                else if (mySlConfigSettings["sz" + szSearchStr] != null)
                    myReturn = (CConfigSetting)mySlConfigSettings["sz" + szSearchStr];
                else if (mySlConfigSettings["b" + szSearchStr] != null)
                    myReturn = (CConfigSetting)mySlConfigSettings["b" + szSearchStr];
                else
                {
                    // As a last step any key containing the search text matches, compared
                    // case-sensitively.
                    foreach (String szSettingName in mySlConfigSettings.Keys)
                    {
                        // The loop does not stop at a match, so when several keys contain the
                        // text, the one enumerated last is returned.
                        if (szSettingName.Contains(szSearchStr))
                        {
                            if (mySlConfigSettings[szSettingName] != null)
                                myReturn = (CConfigSetting)mySlConfigSettings[szSettingName];
                            else
                                CDebugHelper.DebugOutput("FindConfigSetting found setting '" + szSearchStr + "' but returns NULL!", "FindConfigSetting", "Warning");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }

            // Null tells callers to log a warning or, where they asked for it, to ignore the
            // attribute.
            return myReturn;
        }
        #endregion
    }
}
