using System;
using System.Collections;
using System.Resources;
using System.Windows.Forms;
using System.Xml;


namespace telvizo.configuration.client
{
  /// <summary>
  /// Summary description for CConfigSettingGroup.
  /// </summary>
  [Serializable]
  public class CConfigSettingGroup : CConfigSetting
  {
    Hashtable m_htConfigSettings;	// Hash Table with Sub-Elements
    CConfigSettingInt m_CounterSetting; // Counter of Currently defined Elemnts in CONFIG FileStore (NOT Xml!)

    string m_szConfigSettingDefaultValue = null;	// Default value (MultiType)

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

    public CConfigSettingInt GetCounterSetting()
    {
      return m_CounterSetting;
    }

    public void SetCounterSetting(CConfigSettingInt newVal)
    {
      m_CounterSetting = newVal;
    }

    /// <summary>
    /// Function to set the default value
    /// </summary>
    /// <param name="newVal">The Default Value</param>
    public void SetConfigSettingDefaultValue(string newVal)
    {
      m_szConfigSettingDefaultValue = newVal;
    }

    /// <summary>
    /// Inits a setting from default value
    /// </summary>
    /// <param name="myConfigEntry">Config Entry object (CONFIG)</param>
    public void InitConfigSettingsFromDefaultValue(CConfigEntry myConfigEntry)
    {
      int i=0;
      string szSub;

      try
      {
        // With a null default, nothing is written, not even the counter.
        if( m_szConfigSettingDefaultValue == null )
          return;
        int iLastConfigHit = 0;
        string[] aSplitConfig = m_szConfigSettingDefaultValue.Split(';');

        // String.Split always returns at least one element, so the else branch never runs.
        if(aSplitConfig.Length > 0)
        {
          // for every element, every sub element
          string[] aGroupElements = new string[m_htConfigSettings.Count];

          // Copy the sub element names from the start of the default string
          for(i=0;i<m_htConfigSettings.Count;i++)
            aGroupElements[i] = aSplitConfig[i];

          // Go through all elements
          for(i=aGroupElements.Length;i<(aSplitConfig.Length+m_htConfigSettings.Count);)
          {
            iLastConfigHit++;  // iLast is count unlike i !!!
            // Go through all sub elements
            for(int j=0;j<aGroupElements.Length;j++)
            {
              // If a header name is not a key in the table, this gives null and the next line
              // throws. That exception is caught and only logged.
              CConfigSetting myConfigSetting = (CConfigSetting)m_htConfigSettings[aGroupElements[j]];	// get subConfigSetting configSetting pointer
              szSub = myConfigSetting.GetConfigSettingName() + iLastConfigHit.ToString();
              switch(myConfigSetting.GetConfigSettingType())
              {
                case 1:
                  myConfigEntry.SetConfigurationValue(szSub,aSplitConfig[i],true);
                  i++;
                  break;

                case 2:
                case 5:
                  myConfigEntry.SetConfigurationValue(szSub,int.Parse(aSplitConfig[i]),true);
                  i++;
                  break;

                case 9:
                  myConfigEntry.SetConfigurationValue(szSub, Int64.Parse(aSplitConfig[i]), true);
                  i++;
                break;

                case 3:
                  if(aSplitConfig[i].ToLower() == "off")
                    myConfigEntry.SetConfigurationValue(szSub,false,true);
                  else
                    myConfigEntry.SetConfigurationValue(szSub,true,true);
                  i++;
                  break;

                default:
                  throw new Exception("CConfigSettingGroup::InitConfigSettingsFromDefaultValue unknown field type " + myConfigSetting.GetConfigSettingType().ToString());
              }
            }
            // Values that do not fill a whole row make aSplitConfig[i] throw inside the row. In
            // that case the counter is not written, and earlier values are already set.
            if(i>=aSplitConfig.Length)
            {
              break;
            }
          }
        }
        else
        {
          throw new Exception("CConfigSettingGroup::InitConfigSettingsFromDefaultValue failed, empty default string");
        }
        myConfigEntry.SetConfigurationValue(m_CounterSetting.GetConfigSettingName(),iLastConfigHit,true);

      }
      catch(Exception e)
      {
        CDebugHelper.DebugOutput(e);
      }
    }

    public CConfigSettingGroup()
    {
      // Type code 0 marks a group.
      SetConfigSettingType(0);
      m_htConfigSettings = new Hashtable();
    }
  }
}
