using System;
using System.Collections;


namespace telvizo.configuration.client
{
    /// <summary>
    /// One rule: an ordered list of actions, a tree of filters and timing options. Actions belong
    /// to the rule once added, because they get it as their parent.
    /// </summary>
    [Serializable]
    public class CConfigRule
    {
        /// <summary>
        /// Process rule modes (date conditions): always, only after the install date, or from a
        /// custom date on
        /// </summary>
        public const int ModeAlways = 0;
        public const int ModeAfterInstall = 1;
        public const int ModeCustomDate = 2;

        #region Variables
        private ArrayList m_aConfigActions;
        private CConfigFilter m_rootFilter;
        private Object m_configParent;
        private string m_szRuleName;
        private bool m_bExpandState;
        private bool m_bActionExpandState;

        /// <summary>
        /// This is the suplementary 
        /// comments of the rule
        /// </summary>
        private string m_szComments;

        /// <summary>
        /// This is the Filter Version
        /// </summary>
        private int m_nFilterVersion;

        /// <summary>
        /// This is the threat not found as true of false
        /// filter
        /// </summary>
        private bool m_nThreatNotFoundFilters;

        /// <summary>
        /// This is the global conditional property 
        /// as true
        /// </summary>
        private bool m_nGlobalCondProperty;

        /// <summary>
        /// This is the name of the global conditional
        /// property
        /// </summary>
        private string m_szGlobalCondProperty;

        /// <summary>
        /// Settings for Minimum Wait Time
        /// </summary>
        private bool m_bMinimumWaitTime;
        private int m_nMinimumWaitTime;

        /// <summary>
        /// Occurences settings
        /// </summary>
        private bool m_bOccurrences;
        private int m_nOccurrencesCount;
        private int m_nOccurrencesTime;

        /// <summary>
        /// this is the process rule value
        /// </summary>
        private int m_nProcessRuleMode;
        private int m_nProcessRuleDate;

        #endregion

        #region Get and Set Methods

        // Get and Set for the Filter Version
        public int GetFilterVersion() { return m_nFilterVersion; }
        /// <summary>
        /// Values of 1 or less are ignored, so the version can never drop below the constructor
        /// default of 2.
        /// </summary>
        public void SetFilterVersion(int newVal) { if (newVal > 1) m_nFilterVersion = newVal; }

        // Get and set for the threat not found filter
        public bool GetThreatNotFoundFilters() { return m_nThreatNotFoundFilters; }
        public void SetThreatNotFoundFilters(bool newVal) { m_nThreatNotFoundFilters = newVal; }

        // Get and set for the global conditional
        // property enabled
        public bool GetGlobalCondPropertyEnabled() { return m_nGlobalCondProperty; }
        public void SetGlobalCondPropertyEnabled(bool newVal) { m_nGlobalCondProperty = newVal; }

        // Get and set for the occurrences filter
        public bool GetOccurrences() { return m_bOccurrences; }
        public void SetOccurrences(bool newVal) { m_bOccurrences = newVal; }

        // Get and set for the Minimum Wait Time enabled field
        public bool GetMinimumWaitTimeEnabled() { return m_bMinimumWaitTime; }
        public void SetMinimumWaitTimeEnabled(bool newVal) { m_bMinimumWaitTime = newVal; }

        // Get and set for the minimum wait time
        public int GetMinimumWaitTime() { return m_nMinimumWaitTime; }
        public void SetMinimumWaitTime(int newVal) { m_nMinimumWaitTime = newVal; }

        // Get and set for the occurrences count
        public int GetOccurrencesCount() { return m_nOccurrencesCount; }
        public void SetOccurrencesCount(int newVal) { m_nOccurrencesCount = newVal; }

        // Get and set for the Ocurrences time
        public int GetOccurrencesTime() { return m_nOccurrencesTime; }
        public void SetOccurrencesTime(int newVal) { m_nOccurrencesTime = newVal; }

        // Get and set for the global conditional property
        public string GetGlobalCondProperty() { return m_szGlobalCondProperty; }
        public void SetGlobalCondProperty(string newVal) { m_szGlobalCondProperty = newVal; }
        
        // Get and set for the expand state
        public bool GetExpandState() { return m_bExpandState; }
        public void SetExpandState(bool newVal) { m_bExpandState = newVal; }

        // Get and set for the action condition expand state
        public bool GetActionExpandState() { return m_bActionExpandState; }
        public void SetActionExpandState(bool newVal) { m_bActionExpandState = newVal; }

        public string GetDisplayName()
        {
            return m_szRuleName;
        }

        public string GetRuleName()
        {
            return m_szRuleName;
        }

        public void SetRuleName(string newVal)
        {
            m_szRuleName = newVal;
        }

        public int GetActionsCount()
        {
            return m_aConfigActions.Count;
        }

        public Object GetConfigParent()
        {
            return m_configParent;
        }

        public void SetConfigParent(Object newobj)
        {
            m_configParent = newobj;
        }

        public ArrayList GetActions()
        {
            return m_aConfigActions;
        }

        public CConfigFilter GetRootFilter()
        {
            return m_rootFilter;
        }

        public void SetRootFilter(CConfigFilter newRoot)
        {
            m_rootFilter = newRoot;
        }

        // Returns the comments and description of this rule
        public String GetComments()
        {
            return m_szComments;
        }
        
        // Sets the comments of this rule
        public void SetComments( String newVal )
        {
            m_szComments = newVal;
        }

        // Returns the current process rule mode value

        public int GetProcessRuleMode()
        {
            return m_nProcessRuleMode;
        }

        public void SetProcessRuleMode(int newVal)
        {
            m_nProcessRuleMode = newVal;
        }

        /// <summary>
        /// To get and set for the Process rule date
        /// </summary>
        public int GetProcessRuleDate()
        {
            return m_nProcessRuleDate;
        }

        public void SetProcessRuleDate(int newVal)
        {
            m_nProcessRuleDate = newVal;
        }

        #endregion

        #region Constructor
        public CConfigRule(string szRuleName)
        {
            SetRuleName(szRuleName);
            m_aConfigActions = new ArrayList();
            // A new rule starts with a root filter that combines its child filters with a logical
            // AND.
            m_rootFilter = new CConfigFilter();
            m_rootFilter.SetOperationType(CConfigFilter.TypeAnd);
            m_rootFilter.SetPropertyType((int)PROPERTYTYPES.PT_NOTNEEDED);

            // Setting the default values for the new filter properties
            m_nFilterVersion = 2;
            m_nThreatNotFoundFilters = true;
            m_nGlobalCondProperty = false;
            m_szGlobalCondProperty = "";
            m_bMinimumWaitTime = false;
            // Here -1 marks the wait time and occurrence values as not set. Their enabled flags
            // start false.
            m_nMinimumWaitTime = -1;
            m_bOccurrences = false;
            m_nOccurrencesCount = -1;
            m_nOccurrencesTime = -1;
            m_nProcessRuleMode = 0;
            m_nProcessRuleDate = 0;
        }
        #endregion

        /// <summary>
        /// The copy gets " (Copy)" appended to its name. Actions and the root filter are cloned.
        /// The parent is shared rather than cloned, and the filter version is not copied, so it
        /// stays at 2. The rule comments are not copied either. GetRootFilter must not be null
        /// here.
        /// </summary>
        public object Clone()
        {
            CConfigRule newRule = new CConfigRule(GetRuleName() + " (Copy)");

            newRule.SetThreatNotFoundFilters(GetThreatNotFoundFilters());
            newRule.SetGlobalCondPropertyEnabled(GetGlobalCondPropertyEnabled());
            newRule.SetOccurrences(GetOccurrences());
            newRule.SetMinimumWaitTimeEnabled(GetMinimumWaitTimeEnabled());
            newRule.SetMinimumWaitTime(GetMinimumWaitTime());
            newRule.SetOccurrencesCount(GetOccurrencesCount());
            newRule.SetOccurrencesTime(GetOccurrencesTime());
            newRule.SetGlobalCondProperty(GetGlobalCondProperty());
            newRule.SetProcessRuleMode(GetProcessRuleMode());
            newRule.SetProcessRuleDate(GetProcessRuleDate());

            newRule.SetExpandState(GetExpandState());
            newRule.SetActionExpandState(GetActionExpandState());
            newRule.SetConfigParent(GetConfigParent());
            newRule.SetRootFilter((CConfigFilter)GetRootFilter().Clone());
            // AddAction makes the copied rule the parent of each cloned action.
            foreach (CConfigEntry action in m_aConfigActions)
                newRule.AddAction((CConfigEntry)action.Clone());
            return newRule;
        }

        public void AddAction(CConfigEntry newAction)
        {
            m_aConfigActions.Add(newAction);
            newAction.SetConfigParent(this);
        }

        public void RemoveAction(CConfigEntry remAction)
        {
            m_aConfigActions.Remove(remAction);
        }

        /// <summary>
        /// With beforeAction null, the action goes to the front of the list. If beforeAction is not
        /// in the list, IndexOf returns -1 and Insert throws.
        /// </summary>
        public void InsertAction(CConfigEntry newAction, CConfigEntry beforeAction)
        {
            int RecIndex = 0;

            if (beforeAction != null)
                RecIndex = m_aConfigActions.IndexOf(beforeAction);

            m_aConfigActions.Insert(RecIndex, newAction);
            newAction.SetConfigParent(this);
        }

        public bool ActionMoveUp(CConfigEntry myAction)
        {
            bool bReturn = false;
            int iRecIndex = m_aConfigActions.IndexOf(myAction);
            // Returns false when the action is already first or is not in the list.
            if (iRecIndex > 0)
            {
                m_aConfigActions.RemoveAt(iRecIndex);
                m_aConfigActions.Insert(iRecIndex - 1, myAction);

                bReturn = true;
            }

            return bReturn;
        }

        public bool ActionMoveDown(CConfigEntry myAction)
        {
            bool bReturn = false;
            int iRecIndex = m_aConfigActions.IndexOf(myAction);
            // If the action is not in the list, IndexOf gives -1, which passes this check.
            // RemoveAt(-1) then throws.
            if (iRecIndex < (m_aConfigActions.Count - 1))
            {
                m_aConfigActions.RemoveAt(iRecIndex);
                m_aConfigActions.Insert(iRecIndex + 1, myAction);
                bReturn = true;
            }

            return bReturn;

        }
    }


}
