// frmImportConfigScope: asks what a configuration import replaces (ConfigImportScope).
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace telvizo.configuration.client
{
    public class frmImportConfigScope : Form
    {
        private ComponentResourceManager myResources = new ComponentResourceManager(typeof(frmMainTemplate));
        private RadioButton rbFull;
        private RadioButton rbServicesAndRuleSets;
        private RadioButton rbFullPreserveLicense;

        public frmImportConfigScope()
        {
            Text = CLanguage.GetStringFromRessource("szImportScopeTitle", "Import configuration", myResources);
            rbFull = AddOption(CLanguage.GetStringFromRessource("szImportScopeFull", "Full configuration (replaces everything)", myResources), 40);
            rbFull.Checked = true;
            rbFullPreserveLicense = AddOption(CLanguage.GetStringFromRessource("szImportScopeFullPreserveLicense", "Full configuration, keep the current license", myResources), 66);
            rbServicesAndRuleSets = AddOption(CLanguage.GetStringFromRessource("szImportScopeServicesRuleSets", "Services and rule sets only", myResources), 92);

            Label lblInfo = new Label { Text = CLanguage.GetStringFromRessource("szImportScopeInfo", "What do you want to import?", myResources), Location = new Point(12, 12), AutoSize = true };
            Button cmdOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(206, 130), Size = new Size(80, 24) };
            Button cmdCancel = new Button { Text = CLanguage.GetStringFromRessource("szCancel", "Cancel", myResources), DialogResult = DialogResult.Cancel, Location = new Point(292, 130), Size = new Size(80, 24) };
            Controls.AddRange(new Control[] { lblInfo, cmdOK, cmdCancel });
            AcceptButton = cmdOK;
            CancelButton = cmdCancel;
            ClientSize = new Size(384, 166);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
        }

        private RadioButton AddOption(string szText, int nTop)
        {
            RadioButton rbOption = new RadioButton { Text = szText, Location = new Point(24, nTop), Size = new Size(350, 22) };
            Controls.Add(rbOption);
            return rbOption;
        }

        public ConfigImportScope SelectedScope
        {
            get
            {
                if (rbServicesAndRuleSets.Checked)
                    return ConfigImportScope.ServicesAndRuleSetsOnly;
                if (rbFullPreserveLicense.Checked)
                    return ConfigImportScope.FullPreserveLicense;
                return ConfigImportScope.Full;
            }
        }
    }
}
