// CConfigReader: the base of the configuration readers (registry, .cfg file, YAML, legacy XML).
// It holds the configuration being filled, announces the start and end of a load through
// Globals.bConfigurationLoaded and maps the stored service and action type numbers to the
// names of the loaded definitions.
using System.Collections;

namespace telvizo.configuration.client
{
    public abstract class CConfigReader
    {
        protected CConfiguration m_myConfiguration;
        protected frmSplashLoader m_mySplashLoader;

        public abstract bool LoadConfiguration();
        public abstract bool SaveConfiguration();
        public abstract bool LoadServiceDataValues(CConfigEntry myConfigEntry);
        public virtual void CleanupStaleMultiPersistenceForReset(CConfigEntry myConfigEntry) { }

        public void SetConfigurationReference(CConfiguration myConfiguration)
        {
            m_myConfiguration = myConfiguration;
        }

        public void SetSplashLoader(frmSplashLoader mySplashLoader)
        {
            m_mySplashLoader = mySplashLoader;
        }

        /// <summary>
        /// Tells the other parts (e.g. CConfigRuleSet) that the configuration is being read and is
        /// not valid until EndConfigurationLoad.
        /// </summary>
        public void StartConfigurationLoad()
        {
            Globals.bConfigurationLoaded = false;
            if (m_mySplashLoader != null)
                m_mySplashLoader.SetStatusText(CLanguage.GetStringFromRessource("szLoadingConfiguration", "Loading configuration...", Globals.myMainFormRessources));
        }

        public void EndConfigurationLoad()
        {
            Globals.bConfigurationLoaded = true;
        }

        /// <summary>
        /// Service type number (class setting nISType of each "Service." definition) to definition name.
        /// </summary>
        protected Hashtable ServicesTypes
        {
            get { return GetTypesOfDefinitions(CConfiguration.ConfigTypeText[(int)ConfigType.Service], "nISType"); }
        }

        /// <summary>
        /// Action type number (class setting nActionType of each "Action." definition) to definition name.
        /// </summary>
        protected Hashtable ActionTypes
        {
            get { return GetTypesOfDefinitions(CConfiguration.ConfigTypeText[(int)ConfigType.Action], "nActionType"); }
        }

        private Hashtable GetTypesOfDefinitions(string szConfigType, string szTypeSetting)
        {
            Hashtable htTypes = new Hashtable();
            if (m_myConfiguration == null)
                return htTypes;

            foreach (DictionaryEntry de in m_myConfiguration.GetConfigDefs())
            {
                CConfigClass myConfigClass = (CConfigClass)de.Value;
                string szConfigID = myConfigClass.GetConfigID();
                if (!szConfigID.StartsWith(szConfigType + "."))
                    continue;

                CConfigSettingInt myTypeSetting = myConfigClass.GetConfigSettings()[szTypeSetting] as CConfigSettingInt;
                if (myTypeSetting != null)
                    htTypes[myTypeSetting.GetConfigSettingDefaultValue()] = szConfigID.Substring(szConfigType.Length + 1);
            }
            return htTypes;
        }
    }
}
