// frmConfigScope: the scope dialog of configuration imports and exports: a question and three
// choices, the first one preselected.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace telvizo.configuration.client
{
    /// <summary>
    /// Modal choice dialog. Derived forms pass the texts to the constructor, and SelectedIndex
    /// tells which choice was checked when the dialog closed.
    /// </summary>
    public class frmConfigScope : Form
    {
        /// <summary>
        /// Texts are looked up in frmMainTemplate's resources, not in this form's.
        /// </summary>
        private ComponentResourceManager myResources = new ComponentResourceManager(typeof(frmMainTemplate));
        private RadioButton[] m_aOptions;

        /// <summary>aTexts holds resource ID and default text pairs: title, question, then the choices.</summary>
        protected frmConfigScope(params string[] aTexts)
        {
            Text = CLanguage.GetStringFromRessource(aTexts[0], aTexts[1], myResources);
            Label lblInfo = new Label { Text = CLanguage.GetStringFromRessource(aTexts[2], aTexts[3], myResources), Location = new Point(12, 12), AutoSize = true };
            // The pairs after the first four strings become choices. For example, ten strings give
            // (10 - 4) / 2 = 3 buttons, and integer division drops an odd trailing string. With no
            // choice pair the array is empty, and the preselection below throws
            // IndexOutOfRangeException.
            m_aOptions = new RadioButton[(aTexts.Length - 4) / 2];
            for (int i = 0; i < m_aOptions.Length; i++)
            {
                // Choice i takes the pair at 4 + 2i. Buttons stand 26 pixels apart from y = 40, so
                // the third one (i = 2) spans y 92 to 114, above the buttons at 130.
                m_aOptions[i] = new RadioButton { Text = CLanguage.GetStringFromRessource(aTexts[4 + 2 * i], aTexts[5 + 2 * i], myResources), Location = new Point(24, 40 + 26 * i), Size = new Size(350, 22) };
                Controls.Add(m_aOptions[i]);
            }
            // Keeps one choice checked from the start. All the buttons share the form as
            // container, so checking another one clears this one.
            m_aOptions[0].Checked = true;

            // With DialogResult set, a click closes the modal dialog with that result.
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

        /// <summary>
        /// Index of the checked button in the order the texts were passed, or 0 if none is checked.
        /// </summary>
        protected int SelectedIndex
        {
            get
            {
                for (int i = 0; i < m_aOptions.Length; i++)
                    if (m_aOptions[i].Checked)
                        return i;
                return 0;
            }
        }
    }
}
