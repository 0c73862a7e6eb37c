// frmImportConfigScope: asks what a configuration import replaces (ConfigImportScope).
namespace telvizo.configuration.client
{
    /// <summary>
    /// Import variant whose three choice pairs line up, in order, with the array in SelectedScope.
    /// </summary>
    public class frmImportConfigScope : frmConfigScope
    {
        public frmImportConfigScope() : base(
            "szImportScopeTitle", "Import configuration",
            "szImportScopeInfo", "What do you want to import?",
            "szImportScopeFull", "Full configuration (replaces everything)",
            "szImportScopeFullPreserveLicense", "Full configuration, keep the current license",
            "szImportScopeServicesRuleSets", "Services and rule sets only")
        {
        }

        public ConfigImportScope SelectedScope
        {
            // Maps position to scope, so the array order must match the choice pairs:
            // SelectedIndex 2 gives ServicesAndRuleSetsOnly.
            get { return new ConfigImportScope[] { ConfigImportScope.Full, ConfigImportScope.FullPreserveLicense, ConfigImportScope.ServicesAndRuleSetsOnly }[SelectedIndex]; }
        }
    }
}
