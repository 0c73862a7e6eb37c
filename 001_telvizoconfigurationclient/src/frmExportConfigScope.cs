// frmExportConfigScope: asks what a configuration export writes (ConfigExportScope).
namespace telvizo.configuration.client
{
    /// <summary>
    /// Export variant whose three choice pairs line up, in order, with the array in SelectedScope.
    /// </summary>
    public class frmExportConfigScope : frmConfigScope
    {
        public frmExportConfigScope() : base(
            "szExportScopeTitle", "Export configuration",
            "szExportScopeInfo", "What do you want to export?",
            "szExportScopeFull", "Full configuration",
            "szExportScopeFullWithoutLicense", "Full configuration without the license",
            "szExportScopeFullWithoutGeneral", "Full configuration without the general settings")
        {
        }

        public ConfigExportScope SelectedScope
        {
            // Maps position to scope, so the array order must match the choice pairs:
            // SelectedIndex 1 gives FullWithoutLicense.
            get { return new ConfigExportScope[] { ConfigExportScope.Full, ConfigExportScope.FullWithoutLicense, ConfigExportScope.FullWithoutGeneral }[SelectedIndex]; }
        }
    }
}
