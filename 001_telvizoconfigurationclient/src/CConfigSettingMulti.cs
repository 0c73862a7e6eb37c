/*
 * Multi setting with type code 7 that holds its sub-settings in a hashtable keyed by ID, plus a
 * stored init function name.
 */
using System;
using System.Resources;
using System.Windows.Forms;
using System.Collections;


namespace telvizo.configuration.client
{
  /// <summary>
  /// Summary description for CConfigSettingMulti.
  /// </summary>
  [Serializable]
  public class CConfigSettingMulti : CConfigSetting
  {
    Hashtable m_htConfigSettings;	// Hash Table with Sub-Elements
    /// <summary>
    /// Stored and returned only; nothing here calls it.
    /// </summary>
    string szInitFunction;

    /// <summary>
    /// An ID that is missing or mapped to null throws ERROR_INVALIDCONFIGSETTINGID instead of
    /// returning null.
    /// </summary>
    public CConfigSetting GetConfigSettingByID(string szConfigID)
    {
      if(m_htConfigSettings[szConfigID] != null)
      {
        return (CConfigSetting)m_htConfigSettings[szConfigID];
      }
      else
      {
        throw new Exception("ERROR_INVALIDCONFIGSETTINGID");
      }
    }

    /// <summary>
    /// Returns the live table; changes made through it change this setting's sub-settings.
    /// </summary>
    public Hashtable GetConfigSettings()
    {
      return(m_htConfigSettings);
    }

    public string GetInitFunction()
    {
      return(szInitFunction);
    }

    public void SetInitFunction(string szNewVal)
    {
      szInitFunction = szNewVal;
    }

    public CConfigSettingMulti()
    {
      SetConfigSettingType(7);
      m_htConfigSettings = new Hashtable();
    }
  }
}
