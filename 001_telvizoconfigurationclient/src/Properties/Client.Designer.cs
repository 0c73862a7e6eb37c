using System.CodeDom.Compiler;
using System.Configuration;
using System.Runtime.CompilerServices;

namespace telvizo.configuration.client.Properties
{
    [GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.14.0.0")]
    [CompilerGenerated]
    internal sealed class Client : ApplicationSettingsBase
    {
        private static Client defaultInstance = (Client) SettingsBase.Synchronized((SettingsBase) new Client());

        public static Client Default
        {
            get
            {
                return defaultInstance;
            }
        }
    }
}
