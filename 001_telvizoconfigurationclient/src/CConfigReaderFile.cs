namespace telvizo.configuration.client
{
    public class CConfigReaderFile : CConfigReader
    {
        public override bool LoadConfiguration() { throw new System.NotImplementedException(); }
        public override bool SaveConfiguration() { throw new System.NotImplementedException(); }
        public override bool LoadServiceDataValues(CConfigEntry myConfigEntry) { throw new System.NotImplementedException(); }
    }
}
