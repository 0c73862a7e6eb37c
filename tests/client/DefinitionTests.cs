// Tests of the embedded configuration definitions and layouts (xml/configdefs, xml/configlayouts)
// as the program loads them (Program.CreateConfiguration, CConfigClass), of the entries made from
// them, and of the loader's and the settings panel's rules for missing or unknown names.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using telvizo.configuration.client;
using Xunit;

namespace tests
{
    /// <summary>
    /// Tests in the same xUnit collection never run in parallel, and these tests change and restore
    /// the process-wide Globals.myConfiguration.
    /// </summary>
    [Collection("client")]
    public class DefinitionTests
    {
        /// <summary>
        /// Prefix of the manifest resource names that hold the definitions; the first test counts
        /// those resources against the definitions that were loaded.
        /// </summary>
        private const string SZ_DEFS = "telvizo.configuration.client.xml.configdefs.";

        /// <summary>
        /// Keeps Globals.myConfiguration as it was before, whatever CreateConfiguration does to it
        /// and even if it throws, so later tests in the collection see unchanged global state.
        /// </summary>
        private static CConfiguration LoadDefinitions()
        {
            CConfiguration myOld = Globals.myConfiguration;
            try { return Program.CreateConfiguration(); }
            finally { Globals.myConfiguration = myOld; }
        }

        // Every layout node has a type; a node's configsetting is looked up where frmConfig looks
        // it up: in the class, or in the group or multi setting that contains the node.
        private static void CheckLayoutNodes(CConfigClass myClass, XmlNode myNode, Hashtable myScope)
        {
            // Walks the layout depth first, passing each child the scope its parent chose.
            foreach (XmlNode myChild in myNode.ChildNodes)
            {
                // XmlNode.Attributes is null for nodes that are not elements, such as text or
                // comments, so only element nodes are checked.
                if (myChild.Attributes == null) continue;
                Assert.NotNull(myChild.Attributes["type"]);
                // The scope is carried down unchanged unless this node names a group or multi
                // setting, whose own settings then become the scope of its children.
                Hashtable mySubScope = myScope;
                if (myChild.Attributes["configsetting"] != null)
                {
                    // Called with the default that throws ERROR_INVALIDCONFIGSETTINGID on an
                    // unknown ID, so a layout naming a missing setting fails the test with that
                    // exception rather than an assertion.
                    CConfigSetting mySetting = myClass.GetConfigSettingByID(myChild.Attributes["configsetting"].Value, myScope);
                    if (mySetting is CConfigSettingGroup) mySubScope = ((CConfigSettingGroup)mySetting).GetConfigSettings();
                    if (mySetting is CConfigSettingMulti) mySubScope = ((CConfigSettingMulti)mySetting).GetConfigSettings();
                }
                // Recurses even when the child names no setting, so fields nested in plain
                // containers are checked in the enclosing scope.
                CheckLayoutNodes(myClass, myChild, mySubScope);
            }
        }

        [Fact]
        public void EveryEmbeddedDefinitionLoadsAndItsLayoutNamesOnlyItsSettings()
        {
            CConfiguration myConfig = LoadDefinitions();
            // Each embedded resource under the prefix must turn into exactly one loaded
            // definition, so a resource that fails to load makes the counts differ.
            string[] aResources = typeof(CConfiguration).Assembly.GetManifestResourceNames().Where(s => s.StartsWith(SZ_DEFS)).ToArray();
            Assert.Equal(aResources.Length, myConfig.GetConfigDefs().Count);

            foreach (CConfigClass myClass in myConfig.GetConfigDefs().Values)
            {
                // The ID is the type's text, a dot and the name; for example the Engine definition
                // of type General has the ID "General.Engine".
                Assert.Equal(myClass.GetConfigID(), CConfiguration.ConfigTypeText[(int)myClass.GetConfigType()] + "." + myClass.GetConfigName());
                XmlNode myLayout = myClass.GetConfiglayoutXml().SelectSingleNode("/configlayout/configlayouts");
                Assert.NotNull(myLayout);
                // A null scope starts the lookup at the class level.
                CheckLayoutNodes(myClass, myLayout, null);
                foreach (string szPreset in myClass.GetConfigureForPresets().Values)
                {
                    // A preset string is read as pairs separated by ';', so only the items at
                    // positions 0, 2, 4 and so on are taken as setting IDs and must exist; the
                    // values between them are not checked.
                    string[] aPreset = szPreset.Split(';');
                    for (int i = 0; i < aPreset.Length; i += 2)
                        Assert.NotNull(myClass.GetConfigSettingByID(aPreset[i]));
                }
            }

            // Hashtable returns null for a missing key, so each of these five General definitions
            // must be present.
            foreach (string szGeneral in new[] { "License", "General", "Debug", "Engine", "QueueManager" })
                Assert.NotNull(myConfig.GetConfigDefs()["General." + szGeneral]);

            // One service definition per SERVICETYPES number and one action definition per
            // ACTIONTYPES member, each in one of the groups the context menus list.
            CConfigClass[] aServices = myConfig.GetConfigDefs().Values.Cast<CConfigClass>().Where(c => c.GetConfigType() == ConfigType.Service).ToArray();
            // Assert.Single fails both when no service definition defaults nISType to this number
            // and when two or more do.
            foreach (int nType in Enum.GetValues(typeof(SERVICETYPES)))
                Assert.Single(aServices, c => ((CConfigSettingInt)c.GetConfigSettingByID("nISType")).GetConfigSettingDefaultValue() == nType);
            foreach (CConfigClass myService in aServices)
                Assert.Contains(myService.GetGroup(), CConfiguration.ServiceGroupsText);
            foreach (ACTIONTYPES eAction in Enum.GetValues(typeof(ACTIONTYPES)))
            {
                // The key is built from the enum member's name, so each ACTIONTYPES member needs a
                // definition named after it.
                CConfigClass myAction = (CConfigClass)myConfig.GetConfigDefs()["Action." + eAction];
                Assert.Equal((int)eAction, ((CConfigSettingInt)myAction.GetConfigSettingByID("nActionType")).GetConfigSettingDefaultValue());
                Assert.Contains(myAction.GetGroup(), CConfiguration.ActionGroupsText);
            }
        }

        [Fact]
        public void AddingAServiceAndAnActionOfATypeGivesItsDefaults()
        {
            CConfiguration myConfig = LoadDefinitions();
            CConfigClass mySyslog = (CConfigClass)myConfig.GetConfigDefs()["Service.SyslogListener"];
            // Two entries built from the same class defaults let the test check that the GUID
            // default is produced fresh for each entry.
            CConfigEntry myFirst = new CConfigEntry(mySyslog, mySyslog.GetConfigSettings());
            CConfigEntry mySecond = new CConfigEntry(mySyslog, mySyslog.GetConfigSettings());

            Assert.Equal(514, myFirst.GetConfigurationValueInt("nListenPort"));
            Assert.Equal(1, myFirst.GetConfigurationValueInt("nProtocolType"));
            Assert.True(myFirst.GetConfigurationValueBool("bServiceEnabled"));
            Assert.False(myFirst.GetConfigurationValueBool("bServiceTestmode"));
            Assert.Equal("", myFirst.GetConfigurationValueString("szRuleSetName"));
            // Each new service gets its own braced GUID from the %NEWGUID% default.
            Assert.Matches(new Regex(@"^\{[0-9A-F]{8}(-[0-9A-F]{4}){3}-[0-9A-F]{12}\}$"), myFirst.GetConfigurationValueString("szMyGuid"));
            Assert.NotEqual(myFirst.GetConfigurationValueString("szMyGuid"), mySecond.GetConfigurationValueString("szMyGuid"));
            // The display name is the class name, SyslogListener, and not the full ID
            // Service.SyslogListener.
            Assert.Equal("SyslogListener", myFirst.GetDisplayName());

            CConfigClass myWriteFile = (CConfigClass)myConfig.GetConfigDefs()["Action.WriteFile"];
            CConfigEntry myAction = new CConfigEntry(myWriteFile, myWriteFile.GetConfigSettings());
            Assert.True(myAction.GetConfigurationValueBool("bActionEnabled"));
            Assert.Equal("log", myAction.GetConfigurationValueString("szFileExtension"));
            Assert.Equal(0, myAction.GetConfigurationValueInt("nCircularLogging"));
            Assert.False(myAction.GetConfigurationValueBool("nUniqueFileName"));
            // Class settings are read-only: the type number is the class default, not a value.
            Assert.True(myWriteFile.GetConfigSettingByID("nActionType").GetReadOnly());
        }

        [Fact]
        public void AMissingDefinitionIsNotAdded()
        {
            // The constructor fails with a plain Exception whose message is the error code.
            Exception ex = Assert.Throws<Exception>(() => new CConfigClass("NoSuchDefinition", ConfigType.General));
            Assert.Equal("ERROR_MISSING_CONFIGURATIONDEF", ex.Message);

            // A fresh configuration is used so that only the two definitions added here can show
            // up in the keys.
            CConfiguration myConfig = new CConfiguration();
            myConfig.AddConfigDefinition("NoSuchDefinition", ConfigType.General);
            myConfig.AddConfigDefinition("Engine", ConfigType.General);
            // The failing name is skipped without an exception, and the next name is still added,
            // so the single key proves both.
            Assert.Equal(new[] { "General.Engine" }, myConfig.GetConfigDefs().Keys.Cast<string>().ToArray());
        }

        [Fact]
        public void AnUnknownSettingInALayoutEndsThatLevelOfThePanel()
        {
            CConfigClass myLicense = new CConfigClass("License", ConfigType.General);
            Exception ex = Assert.Throws<Exception>(() => myLicense.GetConfigSettingByID("szNoSuchSetting"));
            Assert.Equal("ERROR_INVALIDCONFIGSETTINGID", ex.Message);
            // With the third argument false, an unknown ID yields null instead of the exception.
            Assert.Null(myLicense.GetConfigSettingByID("szNoSuchSetting", null, false));

            // A layout whose second field names no setting of the class: the panel draws the
            // fields before it and stops that level there.
            typeof(CConfigClass).GetField("szXmlConfiglayout", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(myLicense,
                "<configlayout><configlayouts><field type=\"FieldNumber\" configsetting=\"nLicenseKey1\" />" +
                "<field type=\"FieldNumber\" configsetting=\"szNoSuchSetting\" />" +
                "<field type=\"FieldNumber\" configsetting=\"nLicenseKey2\" /></configlayouts></configlayout>");
            // The parsed layout field is cleared along with the string; the test relies on the
            // panel building its layout from the replaced string.
            typeof(CConfigClass).GetField("m_xmlConfiglayout", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(myLicense, null);
            // The class is set before the entry, and controls are built only after both.
            using (frmConfig myForm = new frmConfig())
            {
                myForm.SetConfigClass(myLicense);
                myForm.SetConfigEntry(new CConfigEntry(myLicense, null));
                myForm.InitFormControls();
                // Controls.Find with true searches nested controls too, so the first field must
                // exist exactly once anywhere on the form, while the field after the unknown name
                // must not exist at all.
                Assert.Single(myForm.Controls.Find("nLicenseKey1", true));
                Assert.Empty(myForm.Controls.Find("nLicenseKey2", true));
            }
        }
    }
}
