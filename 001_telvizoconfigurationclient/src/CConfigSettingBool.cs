/*
 * Boolean setting that adds only a default value to the base CConfigSetting and marks itself with
 * type code 3 in its constructor.
 */
using System;
using System.Resources;
using System.Windows.Forms;


namespace telvizo.configuration.client
{
  /// <summary>
  /// Summary description for CConfigSettingBool.
  /// </summary>
  [Serializable]
  public class CConfigSettingBool : CConfigSetting
  {
    /// <summary>
    /// Not set in the constructor, so it is false until SetConfigSettingDefaultValue runs.
    /// </summary>
    bool m_bConfigSettingDefaultValue;	// Default value

    public CConfigSettingBool()
    {
      SetConfigSettingType(3);
    }

    public bool GetConfigSettingDefaultValue()
    {
      return m_bConfigSettingDefaultValue;
    }

    public void SetConfigSettingDefaultValue(bool newVal)
    {
      m_bConfigSettingDefaultValue = newVal;
    }
  }
}
