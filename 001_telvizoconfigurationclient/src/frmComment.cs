/*
 * Shows an editable rich text box holding the comment of one configuration object, which may be a
 * CConfigEntry, CConfigRuleSet or CConfigRule. A caller first sets that object with
 * SetCommentObject. It then calls InitFormControls to copy the object's comment into the box, and
 * later calls SaveComments to write the box text back to the same object. Both methods pick the
 * object's kind by its exact runtime type name, so any other type is left untouched. Every change
 * to the box text calls Globals.myMainForm.SetToolBarSaved(true).
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace telvizo.configuration.client
{
    public class frmComment : System.Windows.Forms.Form
    {
        private System.ComponentModel.ComponentResourceManager myResources
            = new System.ComponentModel.ComponentResourceManager(typeof(frmComment));
        private string m_szComments = "";
        private System.Windows.Forms.RichTextBox txtComments;
        
        private CConfigClass m_myConfigClass;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Object whose comment is edited. It must be set before InitFormControls or SaveComments,
        /// because a null here makes GetType throw, and that exception is passed to
        /// CMisc.HandleException.
        /// </summary>
        private object m_myConfigObject;

        public frmComment()
        {
            InitializeComponent();
        }

        public void SetComments(string szComments)
        {
            this.m_szComments = szComments;
        }

        public string GetComments()
        {
            return m_szComments;
        }

        public void SetConfigClass(CConfigClass newClass)
        {
            m_myConfigClass = newClass;
        }

        public CConfigClass GetConfigClass()
        {
            return m_myConfigClass;
        }

        public void SetCommentObject(object newConfigEntry)
        {
            m_myConfigObject = newConfigEntry;
        }

        public object GetCommentObject()
        {
            return m_myConfigObject;
        }

        public void InitFormControls()
        {
            try
            {
                // Compares the full name of the runtime type, so a class derived from one of these
                // three has a different name, falls to default and leaves the box unchanged.
                switch (m_myConfigObject.GetType().UnderlyingSystemType.ToString())
                {
                    case "telvizo.configuration.client.CConfigEntry":
                        CConfigEntry configEntry = (CConfigEntry)m_myConfigObject;
                        // Entries keep the comment as the configuration value named szComments,
                        // read here with false as the second argument. Assigning Text also raises
                        // TextChanged, so loading runs txtComments_TextChanged.
                        this.txtComments.Text = configEntry.
                            GetConfigurationValueString("szComments", false);

                        break;

                    case "telvizo.configuration.client.CConfigRuleSet":
                        CConfigRuleSet myRuleSet = (CConfigRuleSet)m_myConfigObject;
                        this.txtComments.Text = myRuleSet.GetComments();

                        break;

                    case "telvizo.configuration.client.CConfigRule":
                        CConfigRule myRule = (CConfigRule)m_myConfigObject;
                        this.txtComments.Text = myRule.GetComments();
                        break;

                    default: return;
                }
            }
            catch (Exception ex)
            {
                CMisc.HandleException("InitFormControls frmComments", ex);
            }

            return;
        }

        public void SaveComments()
        {
            try
            {
                switch (m_myConfigObject.GetType().UnderlyingSystemType.ToString())
                {
                    case "telvizo.configuration.client.CConfigEntry":
                        CConfigEntry configEntry = (CConfigEntry)m_myConfigObject;
                        // Stores the box text under the same szComments name that InitFormControls
                        // reads, passing true as the last argument.
                        configEntry.SetConfigurationValue("szComments", this.txtComments.Text, true);                     

                        break;

                    case "telvizo.configuration.client.CConfigRuleSet":
                        CConfigRuleSet myRuleSet = (CConfigRuleSet)m_myConfigObject;
                        myRuleSet.SetComments(this.txtComments.Text);

                        break;

                    case "telvizo.configuration.client.CConfigRule":
                        CConfigRule myRule = (CConfigRule)m_myConfigObject;
                        myRule.SetComments(this.txtComments.Text);
                        break;

                    default: return;
                }
            }
            catch (Exception ex)
            {
                CMisc.HandleException("InitFormControls frmComments", ex);
            }

            return;
        }

        private void frmComment_Load(object sender, EventArgs e)
        {
        }

        private void txtComments_TextChanged(object sender, EventArgs e)
        {
            // Runs on every text change, including the change raised when InitFormControls fills
            // the box.
            Globals.myMainForm.SetToolBarSaved(true);
        }

        protected override void Dispose(bool disposing)
        {
            // The designer container is freed only when disposing is true, while the base form is
            // disposed in both cases.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            this.txtComments = new System.Windows.Forms.RichTextBox();
            this.SuspendLayout();
            // 
            // txtComments
            // 
            this.txtComments.AcceptsTab = true;
            this.txtComments.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtComments.Location = new System.Drawing.Point(12, 40);
            this.txtComments.Name = "txtComments";
            this.txtComments.Size = new System.Drawing.Size(551, 349);
            this.txtComments.TabIndex = 0;
            this.txtComments.Text = "";
            this.txtComments.TextChanged += new System.EventHandler(this.txtComments_TextChanged);
            // 
            // frmComment
            // 
            this.ControlBox = false;
            this.Controls.Add(this.txtComments);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(575, 401);
            this.Name = "frmComment";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "frmComment";
            this.Load += new System.EventHandler(this.frmComment_Load);
            this.ResumeLayout(false);

        }
    }
}
