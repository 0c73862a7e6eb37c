using System;
using System.Resources;
using System.Windows.Forms;
using System.Text.RegularExpressions;


namespace telvizo.configuration.client
{
  /// <summary>
  /// Summary description for CConfigSettingString.
  /// </summary>
  [Serializable]
  public class CConfigSettingString : CConfigSetting
  {
    private string m_szConfigSettingDefaultValue = null; // Default value
    private string m_szWrappingStr  = null;   // A string to wrap the value into (data.inf representation string)
    private string m_szRegexstr     = null;   // Regext String for retrieving a value from wrapped string
    private Regex  m_rxRegexstr     = null;   // Regular Expression for retrieving a value from wrapped string
    private string m_szDataChangedBool = null;   // An name of a bool setting -> specifies if the value was changed
    private bool   m_bAllowEmptyString = true;  // Allow an empty string?
    private bool   m_bEncrypted     = false;  // For SQL Password setting, this is because that it may be encrypted and Hash Representation !

    public CConfigSettingString()
    {
      SetConfigSettingType(1);
    }

    public string GetWrappingStr()
    {
      return(m_szWrappingStr);
    }

    public void SetWrappingStr(string newVal)
    {
      m_szWrappingStr = newVal;
    }

    public bool GetAllowEmptyString()
    {
      return(m_bAllowEmptyString);
    }

    public void SetAllowEmptyString(bool newVal)
    {
      m_bAllowEmptyString = newVal;
    }

    public bool GetIsEncrypted()
    {
      return(m_bEncrypted);
    }

    public void SetIsEncrypted(bool newVal)
    {
      m_bEncrypted = newVal;
    }

    public string GetRegexStr()
    {
      return(m_szRegexstr);
    }

    public void SetRegexStr(string newVal)
    {
      m_szRegexstr = newVal;
      // The regex is built here, so an invalid pattern throws from this setter. The field and the
      // regex are always set together, so a non-null pattern means the regex exists.
      m_rxRegexstr = new Regex(m_szRegexstr,RegexOptions.IgnoreCase|RegexOptions.Compiled);
    }

    public string GetDataChangedBool()
    {
      return(m_szDataChangedBool);
    }

    public void SetDataChangedBool(string newVal)
    {
      m_szDataChangedBool = newVal;
    }

    public void SetConfigSettingDefaultValue(string newVal)
    {
      m_szConfigSettingDefaultValue = newVal;
    }

    public string GetConfigSettingDefaultValue()
    {
      // The stored default is passed through CMisc.GetReplacedString on every read.
      return(CMisc.GetReplacedString(m_szConfigSettingDefaultValue));
    }

    /// <summary>
    /// This returns capture group 1 of the first match. If there is no match, it logs a warning and
    /// returns the default value. Without a pattern, the input comes back unchanged.
    /// </summary>
    public string GetSettingFromWrappedString(string szIn)
    {
      string szRetVal = GetConfigSettingDefaultValue();
      try
      {
        if(m_szRegexstr != null)
        {
          MatchCollection mc = m_rxRegexstr.Matches(szIn);
          if(mc != null && mc.Count > 0)
          {
            // The pattern must define at least one capture group. Otherwise Groups[1] is empty and
            // this gives an empty string.
            szRetVal = mc[0].Groups[1].ToString();
          }
          else
          {
            CDebugHelper.DebugOutput("GetSettingFromWrappedString REGEX '" + m_szRegexstr + "' failed for String '" + szIn + "'","GetSettingFromWrappedString","Warning");
          }
        }
        else
        {
          return(szIn);
        }
      }
      catch(Exception e)
      {
        CDebugHelper.DebugOutput(e);
      }
      return(szRetVal);
    }

    /// <summary>
    /// This fills the template: "$OptionalName" becomes szOptionalName, and "$" plus the setting
    /// name becomes the value. Without a template, the input comes back unchanged. A failure is
    /// logged and returns an empty string.
    /// </summary>
    public string SetSettingIntoWrappedString(string szIn, string szOptionalName)
    {
      string szRetVal = "";
      try
      {
        if(m_szWrappingStr != null)
        {
          szRetVal = m_szWrappingStr;
          // "$OptionalName" is replaced first, so a setting actually named OptionalName would
          // never see its own placeholder.
          szRetVal = szRetVal.Replace("$OptionalName",szOptionalName);
          szRetVal = szRetVal.Replace("$" + GetConfigSettingName(),szIn);
        }
        else
        {
          return(szIn);
        }
      }
      catch(Exception e)
      {
        CDebugHelper.DebugOutput(e);
      }
      return(szRetVal);
    }
  }
}
