using System.Windows.Forms;

namespace telvizo.configuration.client
{
    /// <summary>
    /// A masked box for a dotted IPv4 address: four fields of three positions, blank positions
    /// are spaces, so an empty box reads "   .   .   .   ".
    /// </summary>
    public class IPAddressTextBox : MaskedTextBox
    {
        public IPAddressTextBox()
        {
            PromptChar = ' ';
            Mask = "###.###.###.###";
            TextMaskFormat = MaskFormat.IncludePromptAndLiterals;
        }

        /// <summary>
        /// A plain dotted address such as "10.0.0.1" is set one octet per field.
        /// </summary>
        public override string Text
        {
            get { return base.Text; }
            set
            {
                string[] aOctets = value == null ? new string[0] : value.Split('.');
                if (aOctets.Length == 4)
                {
                    for (int i = 0; i < 4; i++)
                        aOctets[i] = aOctets[i].Trim().PadRight(3);
                    value = string.Join(".", aOctets);
                }
                base.Text = value;
            }
        }

        /// <summary>
        /// A typed dot moves to the next field, so "10.0.0.1" can be typed as written.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (e.KeyChar == '.')
            {
                int nDot = base.Text.IndexOf('.', SelectionStart);
                if (nDot >= 0)
                    Select(nDot + 1, 0);
                e.Handled = true;
                return;
            }
            base.OnKeyPress(e);
        }

        /// <summary>
        /// The address without the mask's blanks, each octet as a plain number: "010.0  .0  .1  "
        /// gives "10.0.0.1". A field that is no number stays as typed (trimmed).
        /// </summary>
        public string GetPureIPAddress()
        {
            string[] aOctets = base.Text.Split('.');
            for (int i = 0; i < aOctets.Length; i++)
            {
                int nOctet;
                aOctets[i] = aOctets[i].Trim();
                if (int.TryParse(aOctets[i], out nOctet))
                    aOctets[i] = nOctet.ToString();
            }
            return string.Join(".", aOctets);
        }

        /// <summary>
        /// True when all four fields hold a number from 0 to 255.
        /// </summary>
        public bool ValidateIP()
        {
            string[] aOctets = GetPureIPAddress().Split('.');
            if (aOctets.Length != 4)
                return false;
            foreach (string szOctet in aOctets)
            {
                int nOctet;
                if (szOctet.Length == 0 || !int.TryParse(szOctet, out nOctet) || nOctet < 0 || nOctet > 255)
                    return false;
            }
            return true;
        }
    }
}
