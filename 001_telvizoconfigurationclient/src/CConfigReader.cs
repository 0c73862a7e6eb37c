namespace telvizo.configuration.client
{
    public abstract class CConfigReader
    {
        public abstract bool LoadConfiguration();
        public abstract bool SaveConfiguration();
        public abstract bool LoadServiceDataValues(CConfigEntry myConfigEntry);
        public virtual void CleanupStaleMultiPersistenceForReset(CConfigEntry myConfigEntry) { }
    }
}
