// frmAddRule: asks for the name of a new rule and adds it to myRuleSet. On success the new rule
// is left in Tag; on cancel Tag is null.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace telvizo.configuration.client
{
    /// <summary>
    /// The layout is built in code in the constructor; myRuleSet must be set before OK is pressed.
    /// </summary>
    public class frmAddRule : Form
    {
        /// <summary>
        /// cmdOK_Click calls CreateAndAddRule on this set, so it must not be null once the user
        /// confirms a name.
        /// </summary>
        public CConfigRuleSet myRuleSet = null;

        /// <summary>
        /// Every text lookup below uses the resources of frmMainTemplate and passes an English
        /// default along with the key.
        /// </summary>
        private ComponentResourceManager myResources = new ComponentResourceManager(typeof(frmMainTemplate));
        private TextBox txtRule;

        public frmAddRule()
        {
            Label lblName = new Label { Text = CLanguage.GetStringFromRessource("szRuleName", "Name of the new rule:", myResources), Location = new Point(12, 14), AutoSize = true };
            txtRule = new TextBox { Location = new Point(12, 36), Size = new Size(330, 20) };
            Button cmdOK = new Button { Text = "OK", Location = new Point(176, 70), Size = new Size(80, 24) };
            Button cmdCancel = new Button { Text = CLanguage.GetStringFromRessource("szCancel", "Cancel", myResources), DialogResult = DialogResult.Cancel, Location = new Point(262, 70), Size = new Size(80, 24) };
            cmdOK.Click += new EventHandler(cmdOK_Click);
            Controls.AddRange(new Control[] { lblName, txtRule, cmdOK, cmdCancel });
            // Enter runs cmdOK_Click, and Escape uses the cancel button, which closes the dialog
            // without touching the rule set because its DialogResult is already Cancel.
            AcceptButton = cmdOK;
            CancelButton = cmdCancel;
            ClientSize = new Size(354, 106);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = CLanguage.GetStringFromRessource("szAddRule", "Add Rule", myResources);
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            // An empty name shows an error and keeps the dialog open.
            if (txtRule.Text.Trim().Length == 0)
            {
                CMisc.ShowErrorDialog(CLanguage.GetStringFromRessource("szErrorRuleName", "Rule name", myResources),
                    CLanguage.GetStringFromRessource("szErrorRuleNameMsg", "Please enter a name for the rule.", myResources), this);
                return;
            }
            // The trimmed name is used, so "  Rule 1 " becomes "Rule 1"; the rule is added to the
            // set before the dialog reports OK.
            this.Tag = myRuleSet.CreateAndAddRule(txtRule.Text.Trim());
            // Setting DialogResult is what makes ShowDialog return OK to the caller.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
