/*
 * Comment setting that adds only a string default to the base CConfigSetting and sets type code 6
 * in its constructor.
 */
using System;
using System.Resources;
using System.Windows.Forms;


namespace telvizo.configuration.client
{
  /// <summary>
  /// Summary description for CConfigSettingComment.
  /// </summary>
  [Serializable]
  public class CConfigSettingComment : CConfigSetting
  {
    /// <summary>
    /// Null until SetConfigSettingDefaultValue is called.
    /// </summary>
    string m_szConfigSettingDefaultValue;	// Default value

    public CConfigSettingComment()
    {
      SetConfigSettingType(6);
    }

    public string GetConfigSettingDefaultValue()
    {
      return m_szConfigSettingDefaultValue;
    }

    public void SetConfigSettingDefaultValue(string newVal)
    {
      m_szConfigSettingDefaultValue = newVal;
    }
  }
}
