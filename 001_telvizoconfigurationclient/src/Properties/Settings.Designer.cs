using System.CodeDom.Compiler;
using System.Configuration;
using System.Runtime.CompilerServices;

namespace telvizo.configuration.client.Properties
{
    [GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.14.0.0")]
    [CompilerGenerated]
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings) SettingsBase.Synchronized((SettingsBase) new Settings());

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        [UserScopedSetting]
        [DefaultSettingValue("1000, 700")]
        public global::System.Drawing.Size frmMain_Size
        {
            get { return (global::System.Drawing.Size)this["frmMain_Size"]; }
            set { this["frmMain_Size"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("260")]
        public int SplitMain_splitterDistance
        {
            get { return (int)this["SplitMain_splitterDistance"]; }
            set { this["SplitMain_splitterDistance"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Normal")]
        public global::System.Windows.Forms.FormWindowState frmMain_WindowState
        {
            get { return (global::System.Windows.Forms.FormWindowState)this["frmMain_WindowState"]; }
            set { this["frmMain_WindowState"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("CenterScreen")]
        public global::System.Windows.Forms.FormStartPosition frmMain_StartPosition
        {
            get { return (global::System.Windows.Forms.FormStartPosition)this["frmMain_StartPosition"]; }
            set { this["frmMain_StartPosition"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int bServiceWarning
        {
            get { return (int)this["bServiceWarning"]; }
            set { this["bServiceWarning"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int bActionWarning
        {
            get { return (int)this["bActionWarning"]; }
            set { this["bActionWarning"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int bRuleSetWarning
        {
            get { return (int)this["bRuleSetWarning"]; }
            set { this["bRuleSetWarning"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int bRuleWarning
        {
            get { return (int)this["bRuleWarning"]; }
            set { this["bRuleWarning"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int nAutoCloseConfigWindows
        {
            get { return (int)this["nAutoCloseConfigWindows"]; }
            set { this["nAutoCloseConfigWindows"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("1")]
        public int nShowAlwaysReloadApplication
        {
            get { return (int)this["nShowAlwaysReloadApplication"]; }
            set { this["nShowAlwaysReloadApplication"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("1")]
        public int nLoadMibsDescription
        {
            get { return (int)this["nLoadMibsDescription"]; }
            set { this["nLoadMibsDescription"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int nDontShowFirewallWarning
        {
            get { return (int)this["nDontShowFirewallWarning"]; }
            set { this["nDontShowFirewallWarning"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int nScanEventLogChannels
        {
            get { return (int)this["nScanEventLogChannels"]; }
            set { this["nScanEventLogChannels"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int nShowAlwaysServiceRestartInfo
        {
            get { return (int)this["nShowAlwaysServiceRestartInfo"]; }
            set { this["nShowAlwaysServiceRestartInfo"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool bAutoSortDataGrids
        {
            get { return (bool)this["bAutoSortDataGrids"]; }
            set { this["bAutoSortDataGrids"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool bSplitConfigurationForServices
        {
            get { return (bool)this["bSplitConfigurationForServices"]; }
            set { this["bSplitConfigurationForServices"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool bSplitConfigurationForRuleSets
        {
            get { return (bool)this["bSplitConfigurationForRuleSets"]; }
            set { this["bSplitConfigurationForRuleSets"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("asc")]
        public string szAutoSortDataGridsMode
        {
            get { return (string)this["szAutoSortDataGridsMode"]; }
            set { this["szAutoSortDataGridsMode"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("en-US")]
        public string szLanguageCode
        {
            get { return (string)this["szLanguageCode"]; }
            set { this["szLanguageCode"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int frmEventViewer_nDefaultTimeMode
        {
            get { return (int)this["frmEventViewer_nDefaultTimeMode"]; }
            set { this["frmEventViewer_nDefaultTimeMode"] = value; }
        }
    }
}
