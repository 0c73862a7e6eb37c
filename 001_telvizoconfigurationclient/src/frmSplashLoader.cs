// frmSplashLoader: the start window shown while the configuration loads; the readers and the
// main window report their progress through SetStatusText.
using System.Drawing;
using System.Windows.Forms;

namespace telvizo.configuration.client
{
    public class frmSplashLoader : Form
    {
        private Label lblTitle;
        private Label lblStatus;

        public frmSplashLoader()
        {
            lblTitle = new Label();
            lblStatus = new Label();
            SuspendLayout();

            lblTitle.Dock = DockStyle.Fill;
            lblTitle.Font = new Font(Font.FontFamily, 16F, FontStyle.Bold);
            lblTitle.TextAlign = ContentAlignment.MiddleCenter;
            lblTitle.Text = Globals.szAppName;

            lblStatus.Dock = DockStyle.Bottom;
            lblStatus.Height = 30;
            lblStatus.TextAlign = ContentAlignment.MiddleCenter;
            lblStatus.Text = CLanguage.GetStringFromRessource("szLoadingConfiguration", "Loading configuration...", null);

            Controls.Add(lblTitle);
            Controls.Add(lblStatus);
            ClientSize = new Size(420, 200);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = Globals.szAppName;
            ResumeLayout(false);
        }

        /// <summary>Shows the text at once: the loading runs on this window's thread.</summary>
        public void SetStatusText(string szText)
        {
            lblStatus.Text = szText;
            Update();
        }
    }
}
