/*
 * Keeps a named, ordered list of CConfigRule objects together with an untyped parent link,
 * free-text comments and the tree expand state. Rules added through AddRule, InsertRule or
 * CreateAndAddRule get this set as their parent, and the move methods change their order by index.
 * Renaming the set also rewrites the "szRuleSetName" value of each config entry in the loaded
 * global configuration that still names the old set. Clone builds a new set named with " (Copy)"
 * and fills it with clones of each rule.
 */
using System;
using System.Collections;
using System.Resources;
using System.Windows.Forms;



namespace telvizo.configuration.client
{
  /// <summary>
  /// Summary description for CConfigRuleSet.
  /// </summary>
  [Serializable]
	public class CConfigRuleSet
	{
    /// <summary>
    /// Created in the constructor only after the name is set, so it is still null while
    /// SetRuleSetName runs there.
    /// </summary>
    ArrayList m_aConfigRules = null;        // The CConfigRule Collection
    object    m_configParent;
    string    m_szRuleSetName; // Name of the configuration element
    bool      m_bExpandState;  // Is tree path expanded
    string    m_szComments;    // Comments for this rule set

    public bool GetExpandState()
    {
      return(m_bExpandState);
    }

    public void SetExpandState(bool newVal)
    {
      m_bExpandState = newVal;
    }

    /// <summary>
    /// Function to get the display name for the configuration element
    /// </summary>
    /// <returns>displayName</returns>
    public string GetDisplayName()
    {
      return(m_szRuleSetName);
    }

    /// <summary>
    /// Function to get the name for the configuration element
    /// </summary>
    /// <returns>displayName</returns>
    public string GetRuleSetName()
    {
      return(m_szRuleSetName);
    }

    /// <summary>
    /// Function to set the display name for the configuration element
    /// </summary>
    /// <param name="newVal"></param>
    public void SetRuleSetName(string newVal)
    {
      CConfigEntry configObject;
      string configObj_szRuleSetName;

      // Change Rulename of Config files
      if(Globals.bConfigurationLoaded)
      {
        foreach(object objectCE in Globals.myConfiguration.GetConfigsServices())
        {
          configObject = (CConfigEntry)objectCE;
          // Entries that have no "szRuleSetName" value come back null and are skipped.
          if((configObj_szRuleSetName = configObject.GetConfigurationValueString("szRuleSetName",false)) != null)
          {
            // Compares against the old name because the field is updated only after the loop; e.g.
            // renaming "A" to "B" rewrites every entry holding "A" to "B". When called from the
            // constructor the old name is null, so no entry matches.
            if(configObj_szRuleSetName == m_szRuleSetName)
            {
              configObject.SetConfigurationValueString(null,"szRuleSetName",newVal);
            }
          }
        }
      }

      // Change Name
      m_szRuleSetName = newVal;
    }

    public int GetRuleCount()
    {
      return(m_aConfigRules.Count);
    }

    public ArrayList GetRules()
    {
      // Returns the live list; items added through it directly do not get their parent set.
      return(m_aConfigRules);
    }

    public object GetConfigParent()
    {
      return(m_configParent);
    }

    public void SetConfigParent(object newobj)
    {
      m_configParent = newobj;
    }

    public string GetComments()
    {
      return(m_szComments);
    }

    public void SetComments(string newVal)
    {
      m_szComments = newVal;
    }

    public void AddRule(CConfigRule newRule)
    {
      m_aConfigRules.Add(newRule);
      newRule.SetConfigParent(this);
    }

    public void InsertRule(CConfigRule newRule, CConfigRule beforeRule)
    {
      // beforeRule must be in the list: IndexOf gives -1 otherwise, and ArrayList.Insert then
      // throws ArgumentOutOfRangeException.
      int iInsertPos = m_aConfigRules.IndexOf(beforeRule);
      m_aConfigRules.Insert(iInsertPos, newRule);
      newRule.SetConfigParent(this);
    }

    public CConfigRule CreateAndAddRule(string szRuleName)
    {
      CConfigRule newRule = new CConfigRule(szRuleName);
      AddRule(newRule);
      return(newRule);
    }

    public void DeleteRule(CConfigRule myRule)
    {
      // Removes only the first occurrence and does nothing if the rule is absent.
      m_aConfigRules.Remove(myRule);
    }

    public void DeleteRule(int iIndex)
    {
      m_aConfigRules.RemoveAt(iIndex);
    }

    public bool RuleMoveUp(CConfigRule myRule)
    {
      bool bRetVal = false;
      int iIndex = m_aConfigRules.IndexOf(myRule);
      // Index 0 (already first) or -1 (not in the list) leaves the list unchanged and returns
      // false; e.g. a rule at index 2 is removed and reinserted at 1, swapping it with its
      // predecessor.
      if(iIndex > 0)
      {
				m_aConfigRules.RemoveAt(iIndex);
				m_aConfigRules.Insert(iIndex-1,myRule);
        bRetVal = true;
      }
      return(bRetVal);
    }

    public bool RuleMoveDown(CConfigRule myRule)
    {
      bool bRetVal = false;
      int iIndex = m_aConfigRules.IndexOf(myRule); // Get Current Index
      // E.g. with 4 rules, the rule at index 3 is last and stays put, while one at index 1 moves
      // to 2.
      if(iIndex < (m_aConfigRules.Count-1))	// Is element NOT the last index?
      {
        m_aConfigRules.RemoveAt(iIndex);
				m_aConfigRules.Insert(iIndex+1,myRule);
        bRetVal = true;
      }
      return(bRetVal);
    }

    public CConfigRule GetRule(int iIndex)
    {
      return((CConfigRule)m_aConfigRules[iIndex]);
    }

    public object Clone()
    {
      // The new set's constructor calls SetRuleSetName while its own name is still null, so
      // cloning renames no config entry.
      CConfigRuleSet newObj = new CConfigRuleSet(GetRuleSetName() + " (Copy)");;

      newObj.SetExpandState(GetExpandState());
      newObj.SetComments(GetComments());
      // The parent reference is shared with the original, not copied.
      newObj.SetConfigParent(GetConfigParent());
      foreach(CConfigRule ruleObj in m_aConfigRules)
      {
        // AddRule makes the new set the parent of each cloned rule.
        newObj.AddRule((CConfigRule)ruleObj.Clone());
      }
      return(newObj);
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="szRuleSetName"></param>
    public CConfigRuleSet(string szRuleSetName)
    {
      SetRuleSetName(szRuleSetName);
      m_aConfigRules = new ArrayList();
    }
	}
}
