// frmExportConfigScope: asks what a configuration export writes (ConfigExportScope).
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace telvizo.configuration.client
{
    public class frmExportConfigScope : Form
    {
        private ComponentResourceManager myResources = new ComponentResourceManager(typeof(frmMainTemplate));
        private RadioButton rbFull;
        private RadioButton rbFullWithoutGeneral;
        private RadioButton rbFullWithoutLicense;

        public frmExportConfigScope()
        {
            Text = CLanguage.GetStringFromRessource("szExportScopeTitle", "Export configuration", myResources);
            rbFull = AddOption(CLanguage.GetStringFromRessource("szExportScopeFull", "Full configuration", myResources), 40);
            rbFull.Checked = true;
            rbFullWithoutLicense = AddOption(CLanguage.GetStringFromRessource("szExportScopeFullWithoutLicense", "Full configuration without the license", myResources), 66);
            rbFullWithoutGeneral = AddOption(CLanguage.GetStringFromRessource("szExportScopeFullWithoutGeneral", "Full configuration without the general settings", myResources), 92);

            Label lblInfo = new Label { Text = CLanguage.GetStringFromRessource("szExportScopeInfo", "What do you want to export?", myResources), Location = new Point(12, 12), AutoSize = true };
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

        public ConfigExportScope SelectedScope
        {
            get
            {
                if (rbFullWithoutGeneral.Checked)
                    return ConfigExportScope.FullWithoutGeneral;
                if (rbFullWithoutLicense.Checked)
                    return ConfigExportScope.FullWithoutLicense;
                return ConfigExportScope.Full;
            }
        }
    }
}
