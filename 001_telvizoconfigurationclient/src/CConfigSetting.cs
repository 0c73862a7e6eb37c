/*
 * Describes one configuration setting: a base class keeps the name, a numeric type code, read-only
 * and data flags, an optional layout XML node, and lists of values and display values parsed from
 * semicolon-separated text. Subclasses for int, Int64 and port settings set their type code in the
 * constructor and add a default, a minimum and a maximum. CheckConfigValueValid picks those bounds
 * by the exact runtime type name and compares a parsed value against them. On failure it shows an
 * error dialog and throws instead of returning false. Static classes and an enum expose the same
 * type codes under the names other readers use.
 */
using System;
using System.Resources;
using System.Windows.Forms;
using System.ComponentModel;
using System.Xml;


namespace telvizo.configuration.client
{
  /// <summary>
  /// Summary description for CConfigSetting.
  /// </summary>
  [Serializable]
	public class CConfigSetting
	{
    /// <summary>
    /// Starts as CMisc.SZ_UNKNOWNPROP until a reader sets it.
    /// </summary>
    protected string m_szConfigSettingName; // Name of the config setting
    /// <summary>
    /// Stays 0 after the base constructor; each subclass constructor overwrites it with its own
    /// code.
    /// </summary>
    protected int m_iConfigSettingType;	// config setting type
    /// <summary>
    /// Excluded from binary serialization, so a deserialized setting has a null layout node.
    /// </summary>
    [NonSerialized]
    protected XmlNode m_XmlNodeLayout;      // Associated Node in the XMLDocument describing this object (only with tagged external actions)
    /// <summary>
    /// Filled either from an array or by splitting text on ';'.
    /// </summary>
    protected string[] aDataDisplayValues;
    protected string[] aDataValues;
    protected string szDataValuesExtension;

    // Setting type codes, the values of clconf's ConfigSettingType that the setting classes set.
    // Code 4 (Binary) is set by no setting class; the button type of CConfigEntry stands for it.
    public const int CONFIGSETTINGTYPE_GROUP = (int)ConfigSettingType.Group;
    public const int CONFIGSETTINGTYPE_STRING = (int)ConfigSettingType.String;
    public const int CONFIGSETTINGTYPE_INT = (int)ConfigSettingType.Int;
    public const int CONFIGSETTINGTYPE_BOOL = (int)ConfigSettingType.Bool;
    public const int CONFIGSETTINGTYPE_BUTTON = (int)ConfigSettingType.Binary;
    public const int CONFIGSETTINGTYPE_PORT = (int)ConfigSettingType.Port;
    public const int CONFIGSETTINGTYPE_COMMENT = (int)ConfigSettingType.Comment;
    public const int CONFIGSETTINGTYPE_MULTI = (int)ConfigSettingType.Multi;
    public const int CONFIGSETTINGTYPE_ENUM = (int)ConfigSettingType.Enum;
    public const int CONFIGSETTINGTYPE_INT64 = (int)ConfigSettingType.Int64;

    // The same codes under the names of the legacy XML reader: an array is the binary value,
    // a grouped multi is the enum setting (sub entries "name:part").
    public enum ESettingType
    {
      GROUP = ConfigSettingType.Group,
      STRING = ConfigSettingType.String,
      INT = ConfigSettingType.Int,
      BOOL = ConfigSettingType.Bool,
      ARRAY = ConfigSettingType.Binary,
      PORT = ConfigSettingType.Port,
      MULTI = ConfigSettingType.Multi,
      MULTIGROUPED = ConfigSettingType.Enum,
      INT64 = ConfigSettingType.Int64
    }

    /// <summary>
    /// Both flags start false in the constructor and are read and written only through the
    /// accessors below.
    /// </summary>
    private bool m_bReadOnly;         // if not null this Setting(control) should be disabled
    private bool m_bIsDataSetting;    // If this setting is manipulates data?!

    public bool GetReadOnly()
    {
      return(m_bReadOnly);
    }

    public void SetReadOnly(bool bNewType)
    {
      m_bReadOnly = bNewType;
    }

    public bool GetIsDataSetting()
    {
      return(m_bIsDataSetting);
    }

    public void SetIsDataSetting(bool bNewType)
    {
      m_bIsDataSetting = bNewType;
    }

    public string GetConfigSettingName()
    {
      return m_szConfigSettingName;
    }

    public void SetConfigSettingName(string szNewName)
    {
      m_szConfigSettingName = szNewName;
    }

    public int GetConfigSettingType()
    {
      return(m_iConfigSettingType);
    }

    public void SetConfigSettingType(int iNewType)
    {
      m_iConfigSettingType = iNewType;
    }

    public XmlNode GetXmlNodeLayout()
    {
      return m_XmlNodeLayout;
    }

    public void SetXmlNodeLayout(XmlNode newNode)
    {
      m_XmlNodeLayout = newNode;
    }

    /// <summary>
    /// Returns the array itself, so changes to its elements change the setting.
    /// </summary>
    public string[] GetDataDisplayValues()
    {
      return aDataDisplayValues;
    }

    public void SetDataDisplayValues(string szXmlText)
    {
      // Splitting "Low;Mid;High" gives three entries; an empty string gives one empty entry.
      aDataDisplayValues = szXmlText.Split(';');
    }

    public void SetDataDisplayValues(string[] aNewDataDisplayValues)
    {
      aDataDisplayValues = aNewDataDisplayValues;
    }

    public string[] GetDataValues()
    {
      return aDataValues;
    }

    public void SetDataValues(string szXmlText)
    {
      aDataValues = szXmlText.Split(';');
    }

    public void SetDataValues(string[] aNewDataValues)
    {
      aDataValues = aNewDataValues;
    }

    /// <summary>
    /// Parses each data value as an int and returns the index of the first equal one; e.g. values
    /// {"10","20","30"} searched for 20 give 1, while 25 matches nothing and gives 0. An entry that
    /// is not an integer, if reached before a match, makes int.Parse throw FormatException.
    /// </summary>
    public int GetDataValueIndexByInt(int iDataSearch)
    {
      for(int i=0;i<aDataValues.Length;i++)
      {
        if(int.Parse(aDataValues[i]) == iDataSearch)
        {
          return(i);
        }
      }
      return(0);
    }

    public void SetDataValuesExtension(string szXmlText)
    {
      // Kept as raw text, not split.
      szDataValuesExtension = szXmlText;
    }

    public string GetDataValuesExtension()
    {
      return(szDataValuesExtension);
    }

    public CConfigSetting()
    {
      // The type code is left at 0 here; subclasses set their own.
      m_szConfigSettingName = CMisc.SZ_UNKNOWNPROP;
      m_bReadOnly = false;
      m_bIsDataSetting = false;
    }

    /// <summary>
    /// Function to check if configSetting is valid
    /// </summary>
    /// <param name="configSetting"></param>
    public bool CheckConfigValueValid(bool bSuccess, int iParseValue, string szControlValue, string szControlName, ComponentResourceManager myResources, ResourceManager myXmlResources)
    {
      // -1 stays for types without a range and then appears as both min and max in the error text.
      int i_configSettingMin = -1;
      int i_configSettingMax = -1;
      bool bIsNumeric = false;

      // Check Min/Max settings
      if(GetType().Name == "CConfigSettingInt")  // CAREFUL!!!! Decendants !!!!
      {
        i_configSettingMin = ((CConfigSettingInt)this).GetConfigSettingMin();
        i_configSettingMax = ((CConfigSettingInt)this).GetConfigSettingMax();
        bIsNumeric = true;
      }
      else if(GetType().Name == "CConfigSettingPort")  // CAREFUL!!!! Decendants !!!!
      {
        i_configSettingMin = ((CConfigSettingPort)this).GetConfigSettingMin();
        i_configSettingMax = ((CConfigSettingPort)this).GetConfigSettingMax();
        bIsNumeric = true;
      }

      if(bIsNumeric)
      {
        // Bounds are inclusive; e.g. a port with its range 1..65536 rejects 0 and 70000 but
        // accepts 1 and 65536.
        if((iParseValue < i_configSettingMin) || (iParseValue > i_configSettingMax))
          bSuccess = false;
      }

      // if failed? -> Message
      if(bSuccess == false)
      {
        // The message shows the localized field name, both bounds and the raw text the user
        // entered.
        CMisc.MyMessageBox(Globals.myMainForm ,CLanguage.GetStringFromRessource("szErrorInTextBox","szErrorInTextBox",myResources),
          CLanguage.GetStringFromRessource("szFailedToConvertfieldIntoNumber","szFailedToConvertfieldIntoNumber",myResources) + "\r\n\r\n" +
          CLanguage.GetStringFromRessource("szErrorTextBoxName","szErrorTextBoxName",myResources) +
          CLanguage.GetStringFromRessource(szControlName,szControlName,myXmlResources,myResources) + "\r\n" +
          CLanguage.GetStringFromRessource("szErrorTextBoxMinValue","szErrorTextBoxMinValue",myResources) + i_configSettingMin.ToString() + "\r\n" +
          CLanguage.GetStringFromRessource("szErrorTextBoxMaxValue","szErrorTextBoxMaxValue",myResources) + i_configSettingMax.ToString() + "\r\n\r\n" +
          CLanguage.GetStringFromRessource("szErrorTextBoxValue","szErrorTextBoxValue",myResources) + szControlValue,
          false,
          "",MessageBoxIcon.Error,MessageBoxButtons.OK);
        // Callers must catch this; the dialog has already been shown by the time it is thrown.
        throw new Exception("ERROR_INVALID_NUMBER");
      }
      return(bSuccess);
    }

    /// <summary>
    /// Function to check if configSetting is valid
    /// </summary>
    /// <param name="configSetting"></param>
    public bool CheckConfigValueValid(bool bSuccess, Int64 iParseValue, string szControlValue, string szControlName, ComponentResourceManager myResources, ResourceManager myXmlResources)
    {
      Int64 iConfigSettingMin = -1;
      Int64 iConfigSettingMax = -1;
      bool bIsNumeric = false;

      // Check Min/Max settings
      if(GetType().Name == "CConfigSettingInt64")  // CAREFUL!!!! Decendants !!!!
      {
        iConfigSettingMin = ((CConfigSettingInt64)this).GetConfigSettingMin();
        iConfigSettingMax = ((CConfigSettingInt64)this).GetConfigSettingMax();
        bIsNumeric = true;
      }

      if(bIsNumeric)
      {
        // Inclusive bounds again; with the default Int64 range only Int64.MinValue falls outside,
        // since the minimum is one above it.
        if((iParseValue < iConfigSettingMin) || (iParseValue > iConfigSettingMax))
          bSuccess = false;
      }

      // if failed? -> Message
      if(bSuccess == false)
      {
        CMisc.MyMessageBox(Globals.myMainForm ,CLanguage.GetStringFromRessource("szErrorInTextBox","szErrorInTextBox",myResources),
          CLanguage.GetStringFromRessource("szFailedToConvertfieldIntoNumber","szFailedToConvertfieldIntoNumber",myResources) + "\r\n\r\n" +
          CLanguage.GetStringFromRessource("szErrorTextBoxName","szErrorTextBoxName",myResources) +
          CLanguage.GetStringFromRessource(szControlName,szControlName,myXmlResources,myResources) + "\r\n" +
          CLanguage.GetStringFromRessource("szErrorTextBoxMinValue","szErrorTextBoxMinValue",myResources) + iConfigSettingMin.ToString() + "\r\n" +
          CLanguage.GetStringFromRessource("szErrorTextBoxMaxValue","szErrorTextBoxMaxValue",myResources) + iConfigSettingMax.ToString() + "\r\n\r\n" +
          CLanguage.GetStringFromRessource("szErrorTextBoxValue","szErrorTextBoxValue",myResources) + szControlValue,
          false,
          "",MessageBoxIcon.Error,MessageBoxButtons.OK);
        throw new Exception("ERROR_INVALID_NUMBER");
      }
      return(bSuccess);
    }
	}

  /// <summary>
  /// Integer setting with type code 2, default 0 and a range covering all of int, so
  /// CheckConfigValueValid rejects no value until min or max is narrowed.
  /// </summary>
  [Serializable]
  public class CConfigSettingInt : CConfigSetting
  {
    int m_iConfigSettingDefaultValue;		// Default value
    int m_iConfigSettingMax;      // Max/Min wenn integer
    int m_iConfigSettingMin;
    /// <summary>
    /// Stored and returned only; nothing in this class interprets it.
    /// </summary>
    string m_szUnitHelper;        // Helper String to get a second numeric based on the value

    public CConfigSettingInt()
    {
      SetConfigSettingType(2);
      m_iConfigSettingDefaultValue = 0;
      m_iConfigSettingMin = int.MinValue;
      m_iConfigSettingMax = int.MaxValue;
    }

    public int GetConfigSettingDefaultValue()
    {
      return m_iConfigSettingDefaultValue;
    }

    public void SetConfigSettingDefaultValue(int newVal)
    {
      m_iConfigSettingDefaultValue = newVal;
    }

    public int GetConfigSettingMax()
    {
      return m_iConfigSettingMax;
    }

    public void SetConfigSettingMax(int newVal)
    {
      m_iConfigSettingMax = newVal;
    }

    public int GetConfigSettingMin()
    {
      return m_iConfigSettingMin;
    }

    public void SetConfigSettingMin(int newVal)
    {
      m_iConfigSettingMin = newVal;
    }

    public string GetConfigSettingUnitHelper()
    {
      return m_szUnitHelper;
    }

    public void SetConfigSettingUnitHelper(string newVal)
    {
      m_szUnitHelper = newVal;
    }
  }

  /// <summary>
  /// 64-bit integer setting with type code 9, default 0, maximum Int64.MaxValue and a minimum one
  /// above Int64.MinValue.
  /// </summary>
  [Serializable]
  public class CConfigSettingInt64 : CConfigSetting
  {
    Int64 m_iConfigSettingDefaultValue;		// Default value
    Int64 m_iConfigSettingMax;      // Max/Min wenn integer
    Int64 m_iConfigSettingMin;
    string m_szUnitHelper;        // Helper String to get a second numeric based on the value
    /// <summary>
    /// Stored and returned only by the accessors below.
    /// </summary>
    bool m_bSplitSetting;         // Does this setting have to be splitted to save? No storage capabilities in settings file!

    public CConfigSettingInt64()
    {
      SetConfigSettingType(9);
      m_iConfigSettingDefaultValue = 0;
      m_iConfigSettingMin = -9223372036854775807;
      m_iConfigSettingMax = Int64.MaxValue;
      m_bSplitSetting = false;
    }

    public Int64 GetConfigSettingDefaultValue()
    {
      return m_iConfigSettingDefaultValue;
    }

    public void SetConfigSettingDefaultValue(Int64 newVal)
    {
      m_iConfigSettingDefaultValue = newVal;
    }

    public Int64 GetConfigSettingMax()
    {
      return m_iConfigSettingMax;
    }

    public void SetConfigSettingMax(Int64 newVal)
    {
      m_iConfigSettingMax = newVal;
    }

    public Int64 GetConfigSettingMin()
    {
      return m_iConfigSettingMin;
    }

    public void SetConfigSettingMin(Int64 newVal)
    {
      m_iConfigSettingMin = newVal;
    }

    public string GetConfigSettingUnitHelper()
    {
      return m_szUnitHelper;
    }

    public void SetConfigSettingUnitHelper(string newVal)
    {
      m_szUnitHelper = newVal;
    }

    public bool GetConfigSettingSplit()
    {
      return(m_bSplitSetting);
    }

    public void SetConfigSettingSplit(bool newVal)
    {
      m_bSplitSetting = newVal;
    }
  }

  /// <summary>
  /// Port setting with type code 5, whose bounds 1..65536 have getters but no setters, so each port
  /// setting is checked against this fixed range.
  /// </summary>
  [Serializable]
  public class CConfigSettingPort : CConfigSetting
  {
    int m_iConfigSettingDefaultValue;		// Default value
    int m_iConfigSettingMax;      // Max/Min wenn integer
    int m_iConfigSettingMin;
    /// <summary>
    /// Names of other settings, held as plain strings; nothing in this class resolves them.
    /// </summary>
    string szConfigStringName;    // When string text box, we need a port value string
    string szConfigEnableStringName; // Name of enable bool setting

    public CConfigSettingPort()
    {
      SetConfigSettingType(5);
      m_iConfigSettingDefaultValue = 0;
      m_iConfigSettingMin = 1;
      m_iConfigSettingMax = 65536;
    }

    public int GetConfigSettingDefaultValue()
    {
      return m_iConfigSettingDefaultValue;
    }

    public void SetConfigSettingDefaultValue(int newVal)
    {
      m_iConfigSettingDefaultValue = newVal;
    }

    public int GetConfigSettingMax()
    {
      return m_iConfigSettingMax;
    }

    public int GetConfigSettingMin()
    {
      return m_iConfigSettingMin;
    }

    public string GetConfigStringName()
    {
      return(szConfigStringName);
    }

    public void SetConfigStringName(string newVal)
    {
      szConfigStringName = newVal;
    }

    public string GetConfigEnableStringName()
    {
      return(szConfigEnableStringName);
    }

    public void SetConfigEnableStringName(string newVal)
    {
      szConfigEnableStringName = newVal;
    }
  }

  /// <summary>
  /// Setting type codes (clconf's ConfigSettingType) under the names the registry reader and the
  /// settings panel use: a select is stored like a port, a label like a comment, an IPv4 field is
  /// the unused code 4.
  /// </summary>
  public static class ConfigSetting
  {
    public const int TYPE_GROUP = (int)ConfigSettingType.Group;
    public const int TYPE_STRING = (int)ConfigSettingType.String;
    public const int TYPE_INT = (int)ConfigSettingType.Int;
    public const int TYPE_BOOL = (int)ConfigSettingType.Bool;
    public const int TYPE_IP4 = (int)ConfigSettingType.Binary;
    public const int TYPE_SELECT = (int)ConfigSettingType.Port;
    public const int TYPE_LABEL = (int)ConfigSettingType.Comment;
    public const int TYPE_MULTI = (int)ConfigSettingType.Multi;
    public const int TYPE_ENUM = (int)ConfigSettingType.Enum;
    public const int TYPE_INT64 = (int)ConfigSettingType.Int64;

    /// <summary>
    /// The SETTING_ names repeat the codes of the string, int, bool, port and Int64 kinds from the
    /// TYPE_ list above.
    /// </summary>
    public const int SETTING_STRING = (int)ConfigSettingType.String;
    public const int SETTING_INT = (int)ConfigSettingType.Int;
    public const int SETTING_BOOL = (int)ConfigSettingType.Bool;
    public const int SETTING_PORT = (int)ConfigSettingType.Port;
    public const int SETTING_INT64 = (int)ConfigSettingType.Int64;
  }

  /// <summary>
  /// Setting type codes of the settings that hold nested entries; a "transcation" setting is the
  /// enum setting, whose sub entries are keyed "name:part".
  /// </summary>
  public static class CConfigSettingType
  {
    public const int Group = (int)ConfigSettingType.Group;
    public const int Multi = (int)ConfigSettingType.Multi;
    public const int Transcation = (int)ConfigSettingType.Enum;
  }
}
