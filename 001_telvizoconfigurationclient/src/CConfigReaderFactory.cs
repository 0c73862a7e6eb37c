// CConfigReaderFactory: picks the file reader of the access mode "file" by the file's extension.
using System;
using System.IO;

namespace telvizo.configuration.client
{
    public static class CConfigReaderFactory
    {
        /// <summary>
        /// The YAML reader for ".yaml"/".yml" files, else the ".cfg" reader.
        /// </summary>
        public static CConfigReader Create(string szConfigFile, string szDataDirectory, CConfiguration myConfiguration)
        {
            if (IsYamlConfigurationFile(szConfigFile))
                return new CConfigReaderYaml(szConfigFile, szDataDirectory, myConfiguration);
            return new CConfigReaderFile(szConfigFile, szDataDirectory, myConfiguration);
        }

        public static bool IsYamlConfigurationFile(string szConfigFile)
        {
            string szExtension = Path.GetExtension(szConfigFile ?? "");
            return szExtension.Equals(".yaml", StringComparison.OrdinalIgnoreCase) || szExtension.Equals(".yml", StringComparison.OrdinalIgnoreCase);
        }
    }
}
