// ConfigObjectHelper: one entry of the debug viewer's "show for" list - the label shown, the
// registry path the service writes into its debug lines, and the configuration object behind it.
using System;
using System.Collections;

namespace telvizo.configuration.client
{
    public class ConfigObjectHelper
    {
        public ConfigObjectHelper(string szDisplayLabel, string szRegPath, CConfigEntry myConfigEntry)
        {
            DisplayLabel = szDisplayLabel;
            RegPath = szRegPath;
        }

        public string DisplayLabel { get; private set; }
        public string RegPath { get; private set; }
    }

    /// <summary>
    /// Sorts the "all objects" entry (empty RegPath) first and the others by their label.
    /// </summary>
    public class ConfigObjectHelperComparer : IComparer
    {
        public int Compare(object x, object y)
        {
            ConfigObjectHelper myX = (ConfigObjectHelper)x;
            ConfigObjectHelper myY = (ConfigObjectHelper)y;
            bool bAllX = string.IsNullOrEmpty(myX.RegPath);
            bool bAllY = string.IsNullOrEmpty(myY.RegPath);
            if (bAllX != bAllY)
                return bAllX ? -1 : 1;
            return string.Compare(myX.DisplayLabel, myY.DisplayLabel, StringComparison.CurrentCultureIgnoreCase);
        }
    }
}
