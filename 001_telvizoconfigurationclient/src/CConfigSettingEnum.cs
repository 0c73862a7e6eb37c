using System;
using System.Resources;
using System.Windows.Forms;
using System.Collections;


namespace telvizo.configuration.client
{
	/// <summary>
	/// Summary description for CConfigSettingEnum.
	/// </summary>
  [Serializable]
  public class CConfigSettingEnum : CConfigSetting
  {
    /// <summary>
    /// The keys are sub-setting IDs. A missing ID makes GetConfigSettingByID throw, and it never
    /// returns null.
    /// </summary>
    Hashtable m_htConfigSettings;	// Hash Table with Sub-Elements (Internal-Enums do not have config representation and can only be edited in config tool)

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

    public Hashtable GetConfigSettings()
    {
      return(m_htConfigSettings);
    }

    public CConfigSettingEnum()
    {
      // Type code 8 marks an enum. The group initialiser does not handle this type.
      SetConfigSettingType(8);
      m_htConfigSettings = new Hashtable();
    }
  }
}
