/*
 * Loads one configuration definition and its matching layout from XML resources embedded in the
 * executing assembly, and turns the definition into a name-keyed table of typed setting objects.
 * The constructor builds the configuration ID, parses the definition and hands the first
 * configdefinition element to InitConfigDefFromXML. That method sends each section to the reader
 * for ordinary settings, read-only class settings or configure-for presets. Ordinary and class
 * settings land in the same table, and group, multi and enum settings recurse to fill their own
 * nested tables. Both documents are also kept as strings, because the parsed documents are not
 * serialized and the getters rebuild them on first use.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Xml;
using System.IO;
using System.Windows.Forms;

namespace telvizo.configuration.client
{
	// class to store an configurations XML
	// including the functionality read the loaded configurations
	[Serializable]
	public class CConfigClass
	{
		/// <summary>
		/// Setting name to CConfigSetting. Both configsettings and configclasssettings entries go
		/// here, so a name may appear only once across both sections.
		/// </summary>
		private Hashtable m_htConfigSettings;
		/// <summary>
		/// Built in the constructor as "&lt;type text&gt;.&lt;definition name&gt;" and used in both
		/// resource names and in every log message.
		/// </summary>
		private string m_szConfigID;
		private string m_szConfigName;
		private string m_szGroup;
		private ConfigType m_ConfigType;
		/// <summary>
		/// Parsed definition, not serialized; after deserialization it is null until GetConfigXml
		/// rebuilds it from szXmlConfig.
		/// </summary>
		[NonSerialized]
		private System.Xml.XmlDocument m_xmlConfig;
		/// <summary>
		/// OuterXml copy of the definition that survives serialization and feeds the lazy reload in
		/// GetConfigXml.
		/// </summary>
		private string szXmlConfig;
		[NonSerialized]
		private System.Xml.XmlDocument m_xmlConfiglayout;
		private string szXmlConfiglayout;
		/// <summary>
		/// Preset id attribute to the element's inner text, filled by
		/// InitConfigureForSettingsFromXml.
		/// </summary>
		private Hashtable m_htConfigureFor;

		/// <summary>
		/// Reparses the stored layout string only when the cached document is null, as after
		/// deserialization; later calls return the same instance.
		/// </summary>
		public System.Xml.XmlDocument GetConfiglayoutXml()
		{
			if ( m_xmlConfiglayout == null )
			{
				m_xmlConfiglayout = new System.Xml.XmlDocument();
				m_xmlConfiglayout.LoadXml( this.szXmlConfiglayout );
			}
			return this.m_xmlConfiglayout;
		}

		/// <summary>
		/// Same lazy pattern as the layout getter: the document is parsed from szXmlConfig once and
		/// then cached.
		/// </summary>
		public System.Xml.XmlDocument GetConfigXml()
		{
			if ( m_xmlConfig == null )
			{
				m_xmlConfig = new System.Xml.XmlDocument();
				m_xmlConfig.LoadXml( this.szXmlConfig );
			}
			return this.m_xmlConfig;
		}

		public ConfigType GetConfigType()
		{
			return this.m_ConfigType;
		}

		/// <summary>
		/// Returns the live table, not a copy, so callers that change it change this object's
		/// settings.
		/// </summary>
		public Hashtable GetConfigSettings()
		{
			return m_htConfigSettings;
		}

		public Hashtable GetConfigureForPresets()
		{
			return m_htConfigureFor;
		}

		public string GetConfigID()
		{
			return m_szConfigID;
		}

		public string GetConfigName()
		{
			return m_szConfigName;
		}

		public void SetConfigName( string newVal)
		{
			m_szConfigName = newVal;
		}

		public string GetGroup()
		{
			return this.m_szGroup;
		}

		public void SetGroup( string newVal)
		{
			this.m_szGroup = newVal;
		}

		/// <summary>
		/// Looks in the class's own table and throws when the ID is absent.
		/// </summary>
		public CConfigSetting GetConfigSettingByID( string szConfigID )
		{
			return this.GetConfigSettingByID( szConfigID, null );
		}

		/// <summary>
		/// A null table falls back to the class's own table; a missing ID throws.
		/// </summary>
		public CConfigSetting GetConfigSettingByID( string szConfigID, Hashtable mySlConfigSettings )
		{
			return this.GetConfigSettingByID( szConfigID, mySlConfigSettings, true );
		}

		//! Returns a ConfigSetting identified by its ConfigId
		// in myConfigSettings
		// if mySlConfigSettings is null m_htConfigSettings will be used
		// throws an Exception with value "ERROR_INVALIDCONFIGSETTINGID" on error
		public CConfigSetting GetConfigSettingByID( string szConfigID, Hashtable mySlConfigSettings, bool bException )
		{
			try
			{
				// Lets callers search a nested table, such as the one owned by a group, multi or
				// enum setting, with the same method.
				if ( mySlConfigSettings == null )
					mySlConfigSettings = m_htConfigSettings;
				// Hashtable returns null for an unknown key instead of throwing, so this test is
				// the only existence check; a key stored with a null value counts as missing.
				if ( mySlConfigSettings[szConfigID] != null )
					return (CConfigSetting)mySlConfigSettings[szConfigID];
				else
				{
					if ( bException == true )
						throw new Exception( "ERROR_INVALIDCONFIGSETTINGID" );
					else
						return null;
				}
			}
			catch( Exception e )
			{
				throw e;
			}
		}

		//! reads the xml config file
		// configurations are loaded from assembly resources.
		// Expected resource paths:
		// telvizo.configuration.client.xml.configdefs.<configid>.xml
		// telvizo.configuration.client.xml.configlayouts.<configid>.xml
		public CConfigClass(string szConfigDef, ConfigType myConfigType)
		{
			m_xmlConfig = null;
			m_xmlConfiglayout = null;

			m_szConfigID = "";
			m_szGroup = "";
			m_ConfigType = myConfigType;
			m_htConfigSettings = new Hashtable();
			m_htConfigureFor = new Hashtable();

			// For example, a type text of "server" and a definition "main" give the ID
			// "server.main" and the resource
			// "telvizo.configuration.client.xml.configdefs.server.main.xml".
			m_szConfigID = CConfiguration.ConfigTypeText[(int)myConfigType] + "." + szConfigDef;

			string szConfigDefResourceName = "telvizo.configuration.client.xml.configdefs." + m_szConfigID + ".xml";
			Stream myConfigDefStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(szConfigDefResourceName);

			// A missing definition is fatal and throws ERROR_MISSING_CONFIGURATIONDEF below; a
			// missing layout later on only logs a warning.
			if ( myConfigDefStream != null )
			{
				try
				{
					m_xmlConfig = new XmlDocument();
					m_xmlConfig.Load( myConfigDefStream );
					// Keeps the text form so the definition can be rebuilt after serialization
					// drops the XmlDocument.
					this.szXmlConfig = m_xmlConfig.OuterXml;

					// Searches the whole document by tag name, so the first configdefinition
					// element is used wherever it sits, and any further ones are ignored.
					XmlNodeList myConfigNodeList = m_xmlConfig.GetElementsByTagName("configdefinition");
					if ( myConfigNodeList != null)
						this.InitConfigDefFromXML( myConfigNodeList.Item(0) );
					else
					{
						CDebugHelper.DebugOutput("Config def missing root element 'configdefinition'. ConfigID=" + m_szConfigID + ", resource=" + szConfigDefResourceName, "CConfigClass", "Error");
						throw new Exception("ERROR_INVALID_CONFIGURATIONDEF");
					}
				}
				catch (XmlException ex)
				{
					string szErrorMsg = "[CONFIG LOAD ERROR] Config def XML parse failed. ConfigID=" + m_szConfigID + ", resource=" + szConfigDefResourceName + ", line=" + ex.LineNumber.ToString() + ", position=" + ex.LinePosition.ToString() + ", message=" + ex.Message;
					CDebugHelper.DebugOutput(szErrorMsg, "CConfigClass", "Error");
					CDebugHelper.DebugOutput(ex);
					throw new Exception(szErrorMsg, ex);
				}
				
				// now the required layout-file
				string szConfigLayoutResourceName = "telvizo.configuration.client.xml.configlayouts." + m_szConfigID + ".xml";
				Stream myConfigLayoutStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(szConfigLayoutResourceName);
				
				// The layout is loaded only after the definition has been parsed and its settings
				// built.
				if ( myConfigLayoutStream != null )
				{
					try
					{
						m_xmlConfiglayout = new XmlDocument();
						m_xmlConfiglayout.Load( myConfigLayoutStream );
						// Set only when the layout resource exists and parses; with no layout
						// resource this string is never assigned.
						this.szXmlConfiglayout = m_xmlConfiglayout.OuterXml; 
					}
					catch (XmlException ex)
					{
						string szErrorMsg = "[CONFIG LOAD ERROR] Config layout XML parse failed. ConfigID=" + m_szConfigID + ", resource=" + szConfigLayoutResourceName + ", line=" + ex.LineNumber.ToString() + ", position=" + ex.LinePosition.ToString() + ", message=" + ex.Message;
						CDebugHelper.DebugOutput(szErrorMsg, "CConfigClass", "Error");
						CDebugHelper.DebugOutput(ex);
						throw new Exception(szErrorMsg, ex);
					}
				}
				else
				{
					CDebugHelper.DebugOutput("Config layout resource not found. ConfigID=" + m_szConfigID + ", resource=" + szConfigLayoutResourceName + ". Using default (empty) layout.", "CConfigClass", "Warning");
					// Continue with empty layout - the UI will be empty but the config can still be loaded
				}
			}
			else
			{
				// Nothing has been read at this point, so the object is never returned to the
				// caller.
				CDebugHelper.DebugOutput("Config def resource not found. ConfigID=" + m_szConfigID + ", resource=" + szConfigDefResourceName, "CConfigClass", "Error");
				throw new Exception("ERROR_MISSING_CONFIGURATIONDEF");
			}
		}

		/// <summary>
		/// Reads the child elements of configdefinition in document order. Any exception is logged
		/// and swallowed, so the constructor still returns an object that may hold only the
		/// sections read before the failure.
		/// </summary>
		private void InitConfigDefFromXML( XmlNode myConfigNode )
		{
			try
			{
				// Walk through all nodes of the XML document
				foreach( XmlNode node in myConfigNode.ChildNodes )
				{
					// Element names are matched exactly and case-sensitively; names not listed
					// here are skipped without a warning.
					switch ( node.Name )
					{
						// The type element is ignored, because the type is already fixed by the
						// constructor argument.
						case "type":
							break;
						case "name":
							this.SetConfigName( node.InnerText );
							break;
						case "group":
							this.SetGroup( node.InnerText );
							break;
						// Top-level settings are added straight into m_htConfigSettings.
						case "configsettings":
							this.InitConfigSettingsFromXml( node, this.m_htConfigSettings );
							break;
						// If this section comes after configsettings and repeats a name,
						// Hashtable.Add throws and the rest of this section is lost; the error is
						// logged inside that method.
						case "configclasssettings":
							this.InitConfigClassSettingsFromXml( node );
							break;
						case "configureforsettings":
							this.InitConfigureForSettingsFromXml( node );
							break;
					}
				}
			}
			catch( Exception e )
			{
				CDebugHelper.DebugOutput("InitConfigDefFromXML failed. ConfigID=" + m_szConfigID + ", " + e.ToString(), "CConfigClass.InitConfigDefFromXML", "Error");
				CDebugHelper.DebugOutput( e );
			}
		}

		/// <summary>
		/// Each child with an id attribute becomes one preset, id to inner text. Children without
		/// attributes, such as comments or text nodes, are skipped.
		/// </summary>
		private void InitConfigureForSettingsFromXml( XmlNode myConfigNode )
		{
			try
			{
				foreach (XmlNode myConfigSetting in myConfigNode.ChildNodes )
				{
					// Get id
					if (myConfigSetting.Attributes != null && myConfigSetting.Attributes.GetNamedItem("id") != null )
					{
						string szId = myConfigSetting.Attributes.GetNamedItem("id").InnerText;
						// A repeated id makes Add throw; the catch below then stops reading the
						// remaining presets.
						m_htConfigureFor.Add( szId, myConfigSetting.InnerText );
					}
				}
			}
			catch( Exception e )
			{
				CDebugHelper.DebugOutput("InitConfigureForSettingsFromXml failed. ConfigID=" + m_szConfigID + ", " + e.ToString(), "CConfigClass.InitConfigureForSettingsFromXml", "Error");
				CDebugHelper.DebugOutput( e );
			}
		}

		/// <summary>
		/// Builds read-only settings from children that carry a type attribute, naming each one by
		/// the element's inner text.
		/// </summary>
		private void InitConfigClassSettingsFromXml( XmlNode myConfigNode )
		{
			CConfigSetting myConfigSetting = null;
			try
			{
				foreach ( XmlNode node in myConfigNode.ChildNodes )
				{
					if ( node.Attributes != null && node.Attributes.GetNamedItem("type") != null )
					{
						string szConfigSettingType = node.Attributes.GetNamedItem("type").InnerText;
						switch ( szConfigSettingType )
						{
							case "string":
								CConfigSettingString mySetting1 = new CConfigSettingString();
								mySetting1.SetReadOnly( true );
								// The default attribute is required for every supported type.
								// Without it, GetNamedItem returns null, the resulting exception
								// ends the loop, and no further class settings are read.
								mySetting1.SetConfigSettingDefaultValue( node.Attributes.GetNamedItem("default").InnerText );
								// Only the exact lowercase text "false" turns empty strings off;
								// any other value, or no attribute, keeps the setting's own
								// default.
								if ( node.Attributes.GetNamedItem("allowempty") != null && node.Attributes.GetNamedItem("allowempty").InnerText == "false" ) mySetting1.SetAllowEmptyString( false );
								myConfigSetting = mySetting1;
								break;
							case "int":
								CConfigSettingInt mySetting2 = new CConfigSettingInt();
								mySetting2.SetReadOnly( true );
								// Int32.Parse throws on text that is not an integer or is out of
								// range, such as "abc" or "3000000000"; that also ends the loop.
								mySetting2.SetConfigSettingDefaultValue( Int32.Parse( node.Attributes.GetNamedItem("default").InnerText ) );
								myConfigSetting = mySetting2;
								break;
							case "int64":
								CConfigSettingInt64 mySetting3 = new CConfigSettingInt64();
								mySetting3.SetReadOnly( true );
								mySetting3.SetConfigSettingDefaultValue( Int64.Parse( node.Attributes.GetNamedItem("default").InnerText ) );
								myConfigSetting = mySetting3;
								break;
							case "bool":
								CConfigSettingBool mySetting4 = new CConfigSettingBool();
								mySetting4.SetReadOnly( true );
								mySetting4.SetConfigSettingDefaultValue( Boolean.Parse( node.Attributes.GetNamedItem("default").InnerText ) );
								myConfigSetting = mySetting4;
								break;
							default:
								CDebugHelper.DebugOutput("Unknown Configclasssettings Type: " + szConfigSettingType, "InitConfigClassSettingsFromXml", "Warning");
								// Inside a switch, continue moves on to the next child node, so an
								// unknown type is logged and never added to the table.
								continue;
						}
						myConfigSetting.SetConfigSettingName( node.InnerText );
						// The table key is the name just set, so "<x type="int"
						// default="5">timeout</x>" is stored under "timeout" with a default of 5.
						m_htConfigSettings.Add( myConfigSetting.GetConfigSettingName(), myConfigSetting );
					}
				}
			}
			catch( Exception e )
			{
				CDebugHelper.DebugOutput("InitConfigClassSettingsFromXml failed. ConfigID=" + m_szConfigID + ", " + e.ToString(), "CConfigClass.InitConfigClassSettingsFromXml", "Error");
				CDebugHelper.DebugOutput( e );
			}
		}

		/// <summary>
		/// Recursive reader for ordinary settings that adds each one to the table it is given. That
		/// is the class table at the top level and the table of a group, multi or enum setting when
		/// nested.
		/// </summary>
		private void InitConfigSettingsFromXml( XmlNode myConfigNode, Hashtable myHTConfigSettings )
		{
			try
			{
				// Walk through all nodes of the XML document
				foreach ( XmlNode node in myConfigNode.ChildNodes )
				{
					// XmlDocument.Load drops insignificant whitespace by default, so comment nodes
					// are the only non-element children filtered out here. Any other node must
					// carry a type attribute, or the lookup below throws and ends this level.
					if ( node.Name == "#comment")
						continue;
					
					// Reset on each pass, so a value from an earlier child can never be added
					// twice.
					CConfigSetting myConfigSetting = null;
					// Get setting type
					string szConfigSettingType = node.Attributes.GetNamedItem("type").InnerText;
					switch ( szConfigSettingType )
					{
						// String
						case "string":
							CConfigSettingString mySetting1 = new CConfigSettingString();
							mySetting1.SetConfigSettingDefaultValue( node.Attributes.GetNamedItem("default").InnerText );
							if ( node.Attributes.GetNamedItem("wrappingstr") != null ) mySetting1.SetWrappingStr( node.Attributes.GetNamedItem("wrappingstr").InnerText );
							if ( node.Attributes.GetNamedItem("regexstr") != null ) mySetting1.SetRegexStr( node.Attributes.GetNamedItem("regexstr").InnerText );
							if ( node.Attributes.GetNamedItem("datachangedbool") != null ) mySetting1.SetDataChangedBool( node.Attributes.GetNamedItem("datachangedbool").InnerText );
							myConfigSetting = mySetting1;
							break;
						// Integer
						case "int":
							CConfigSettingInt mySetting2 = new CConfigSettingInt();
							mySetting2.SetConfigSettingDefaultValue( Int32.Parse( node.Attributes.GetNamedItem("default").InnerText ) );
							if ( node.Attributes.GetNamedItem("max") != null ) mySetting2.SetConfigSettingMax( Int32.Parse( node.Attributes.GetNamedItem("max").InnerText ) );
							if ( node.Attributes.GetNamedItem("min") != null ) mySetting2.SetConfigSettingMin( Int32.Parse( node.Attributes.GetNamedItem("min").InnerText ) );
							myConfigSetting = mySetting2;
							break;
						// Integer64 (for 64 bit compatibility)
						case "int64":
							CConfigSettingInt64 mySettingInt64 = new CConfigSettingInt64();
							mySettingInt64.SetConfigSettingDefaultValue( Int64.Parse( node.Attributes.GetNamedItem("default").InnerText ) );
							if ( node.Attributes.GetNamedItem("max") != null ) mySettingInt64.SetConfigSettingMax( Int64.Parse( node.Attributes.GetNamedItem("max").InnerText ) );
							if ( node.Attributes.GetNamedItem("min") != null ) mySettingInt64.SetConfigSettingMin( Int64.Parse( node.Attributes.GetNamedItem("min").InnerText ) );
							if ( node.Attributes.GetNamedItem("splitsetting") != null ) 
							{
								// Case-insensitive: "TRUE" or "true" enables splitting, any other
								// text disables it, and with no attribute the setting keeps its
								// own default.
								if(node.Attributes.GetNamedItem("splitsetting").InnerText.ToLower() == "true")
									mySettingInt64.SetConfigSettingSplit( true );
								else
									mySettingInt64.SetConfigSettingSplit( false );
							}
							myConfigSetting = mySettingInt64;
							break;
						// Boolean
						case "bool":
							CConfigSettingBool mySetting3 = new CConfigSettingBool();
							mySetting3.SetConfigSettingDefaultValue( Boolean.Parse( node.Attributes.GetNamedItem("default").InnerText ) );
							myConfigSetting = mySetting3;
							break;
						// Port
						case "port":
							CConfigSettingPort mySetting4 = new CConfigSettingPort();							
							mySetting4.SetConfigSettingDefaultValue( Int32.Parse( node.Attributes.GetNamedItem("default").InnerText ) );
							if ( node.Attributes.GetNamedItem("enablestringvalue") != null ) mySetting4.SetConfigEnableStringName( node.Attributes.GetNamedItem("enablestringvalue").InnerText );
							if ( node.Attributes.GetNamedItem("stringvalue") != null ) mySetting4.SetConfigStringName( node.Attributes.GetNamedItem("stringvalue").InnerText );
							myConfigSetting = mySetting4;
							break;
						
						// Comment
						case "comment":
							CConfigSettingComment mySetting5 = new CConfigSettingComment();
							mySetting5.SetConfigSettingDefaultValue( node.Attributes.GetNamedItem("default").InnerText );
							myConfigSetting = mySetting5;
							break;

						//Group
						case "group":
							// A group takes its name from the name attribute, not from its inner
							// text, because its inner text contains all the text of its child
							// settings.
							CConfigSettingGroup mySetting6 = new CConfigSettingGroup();
							mySetting6.SetConfigSettingName( node.Attributes.GetNamedItem("name").InnerText );
							// Exceptions inside the nested call are caught at that level, so a bad
							// child only cuts short the group's own table; the group is still
							// added here.
							this.InitConfigSettingsFromXml( node, mySetting6.GetConfigSettings() );

							// Add counter setting
							CConfigSettingInt myCounterSetting = new CConfigSettingInt();
							// The counter attribute is required; it names an int setting with
							// default 0 that goes with this group.
							myCounterSetting.SetConfigSettingName( node.Attributes.GetNamedItem("counter").InnerText );
							myCounterSetting.SetConfigSettingDefaultValue( 0 );
							mySetting6.SetCounterSetting( myCounterSetting );

							// Set default value
							if ( node.Attributes.GetNamedItem("default") != null )
								mySetting6.SetConfigSettingDefaultValue( node.Attributes.GetNamedItem("default").InnerText );

							// The counter goes into the parent table, next to the group, not
							// inside the group's own table. For a group "lines" with counter
							// "linecount", the parent table gets both "linecount" and "lines".
							myHTConfigSettings.Add( myCounterSetting.GetConfigSettingName(), myCounterSetting );
							myConfigSetting = mySetting6;
							break;

						//Multi
						case "multi":
							CConfigSettingMulti mySetting7 = new CConfigSettingMulti();
							mySetting7.SetConfigSettingName( node.Attributes.GetNamedItem("name").InnerText );
							if ( node.Attributes.GetNamedItem("initfunction") != null) mySetting7.SetInitFunction( node.Attributes.GetNamedItem("initfunction").InnerText );
							// Children of a multi setting are read into its own table by the same
							// recursive rules.
							this.InitConfigSettingsFromXml( node, mySetting7.GetConfigSettings() );
							myConfigSetting = mySetting7;
							break;

						//Enum
						case "enum":
							// An enum's child settings are read into the enum's own table, in the
							// same way as a multi's.
							CConfigSettingEnum mySetting8 = new CConfigSettingEnum();
							mySetting8.SetConfigSettingName( node.Attributes.GetNamedItem("name").InnerText );
							this.InitConfigSettingsFromXml( node, mySetting8.GetConfigSettings() );
							myConfigSetting = mySetting8;
							break;

						// Error
						default:
							CDebugHelper.DebugOutput("Unknown Configsetting Type: " + szConfigSettingType, "InitConfigSettingsFromXml", "Warning");
							continue;
					}

					// Get datavalues
					if ( node.Attributes.GetNamedItem("displayvalues") != null ) myConfigSetting.SetDataDisplayValues( node.Attributes.GetNamedItem("displayvalues").InnerText );
					// These attributes apply to every supported type and are read after the
					// type-specific ones. An unknown type never gets this far, because of the
					// continue above.
					if ( node.Attributes.GetNamedItem("datavalues" ) != null ) myConfigSetting.SetDataValues( node.Attributes.GetNamedItem("datavalues" ).InnerText );
					if ( node.Attributes.GetNamedItem("datavaluesextension") != null ) myConfigSetting.SetDataValuesExtension( node.Attributes.GetNamedItem("datavaluesextension").InnerText );
					// Boolean.Parse accepts only "true" or "false", in any letter case; other text
					// throws and ends this level.
					if ( node.Attributes.GetNamedItem("isdatakey") != null ) myConfigSetting.SetIsDataSetting( Boolean.Parse( node.Attributes.GetNamedItem("isdatakey").InnerText ) );
					// Settings still carrying the placeholder name are named by their inner text,
					// so a leaf such as "<s type="string" default="">host</s>" is stored under
					// "host".
					if ( myConfigSetting.GetConfigSettingName() == CMisc.SZ_UNKNOWNPROP ) myConfigSetting.SetConfigSettingName( node.InnerText );
					// Add setting to hashtable
					myHTConfigSettings.Add( myConfigSetting.GetConfigSettingName(), myConfigSetting );
				}
			}
			catch( Exception e )
			{
				// An exception here drops the current node and every later sibling at this level;
				// parent levels carry on.
				CDebugHelper.DebugOutput("InitConfigSettingsFromXml failed. ConfigID=" + m_szConfigID + ", " + e.ToString(), "CConfigClass.InitConfigSettingsFromXml", "Error");
				CDebugHelper.DebugOutput( e );
			}
		}
	}
}
