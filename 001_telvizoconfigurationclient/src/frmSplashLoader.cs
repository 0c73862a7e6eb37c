using System.Windows.Forms;

namespace telvizo.configuration.client
{
    public class frmSplashLoader : Form
    {
    }
}
