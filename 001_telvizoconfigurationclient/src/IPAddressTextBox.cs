using System.Windows.Forms;

namespace telvizo.configuration.client
{
    public class IPAddressTextBox : TextBox
    {
    }
}
