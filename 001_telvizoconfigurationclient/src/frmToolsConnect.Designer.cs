namespace telvizo.configuration.client {
    using System;
    
    public class frmToolsConnect: System.Windows.Forms.Form {
        
        private System.Windows.Forms.Button cmdCancel;
        
        private System.Windows.Forms.Button cmdConnect;
        
        private System.Windows.Forms.Label lblConnectTo;
        
        private System.Windows.Forms.TextBox txtRemoteServer;
        
        private System.Windows.Forms.Button cmdBrowse;
        
        private System.ComponentModel.ComponentResourceManager myResources = new System.ComponentModel.ComponentResourceManager(typeof(frmToolsConnect));
        
        private System.ComponentModel.IContainer components = null;

        public frmToolsConnect() {
            this.InitializeComponent();
        }
        
        void cmdCancel_Click(System.Object sender, System.EventArgs e) {
            this.Close();
        }
        
        void cmdConnect_Click(System.Object sender, System.EventArgs e) {
            try {
                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                System.Windows.Forms.Application.DoEvents();
                if ((this.txtRemoteServer.Text.Length > 0)) {
                    // Try to create a new computer information reader...
                    CCompInfoReader infoReader = new CCompInfoReader(this.txtRemoteServer.Text);
                    infoReader.bThrowOnError = true;
                    
                    // Establish the connection...
                    if(infoReader.InitConnection()) {
                        // Perform Query...
                        ComputerInfo compInfo = infoReader.QueryInformations();

                        // If a valid computer info was delivered...
                        if(compInfo != null)
                        {
                            System.Windows.Forms.DialogResult result = System.Windows.Forms.DialogResult.OK;
                            result = CMisc.MyMessageBox(this, CLanguage.GetStringFromRessource("szSuccessConnect", "szSuccessConnect", this.myResources), (CLanguage.GetStringFromRessource("szSuccessConnectedTo", "szSuccessConnectedTo", this.myResources) + (compInfo.szComputer + ("( " + (compInfo.szOperatingSystem + (")" + ("." + ("\r\n" + ("\r\n" + CLanguage.GetStringFromRessource("szSuccessConnectedTo2", "szErrorConnectMayFailInfo2", this.myResources))))))))), false, "", System.Windows.Forms.MessageBoxIcon.Information);
                            if((result == System.Windows.Forms.DialogResult.OK)) {
                                this.DialogResult = System.Windows.Forms.DialogResult.Yes;
                                Globals.szRegRemoteName = this.txtRemoteServer.Text;
                                this.Close();
                            }
                        }
                        else
                        {
                            System.Windows.Forms.DialogResult result = System.Windows.Forms.DialogResult.OK;
                            result = CMisc.MyMessageBox(this, CLanguage.GetStringFromRessource("szSuccessConnect", "szSuccessConnect", this.myResources), (CLanguage.GetStringFromRessource("szErrorConnectMayFailInfo", "szErrorConnectMayFailInfo", this.myResources) + (this.txtRemoteServer.Text + ("\r\n" + ("\r\n" + CLanguage.GetStringFromRessource("szSuccessConnectedTo2", "szSuccessConnectedTo2", this.myResources))))), false, "", System.Windows.Forms.MessageBoxIcon.Exclamation);
                            if((result == System.Windows.Forms.DialogResult.OK))
                            {
                                this.DialogResult = System.Windows.Forms.DialogResult.Yes;
                                Globals.szRegRemoteName = this.txtRemoteServer.Text;
                                this.Close();
                            }
                        }
                    }
                    else
                    {
                        CMisc.ShowErrorDialog(CLanguage.GetStringFromRessource("szErrorConnect", "szErrorConnect", this.myResources), (CLanguage.GetStringFromRessource("szErrorConnectFailed", "szErrorConnectFailed", this.myResources) + this.txtRemoteServer.Text), this);
                    }
                }
                else
                {
                    CMisc.ShowErrorDialog(CLanguage.GetStringFromRessource("szErrorConnect", "szErrorConnect", this.myResources), CLanguage.GetStringFromRessource("szErrorConnectEmpty", "szErrorConnectEmpty", this.myResources), this);
                }
            }
            catch (System.Exception ex) {
                CMisc.ShowErrorDialog(CLanguage.GetStringFromRessource("szErrorConnect", "szErrorConnect", this.myResources), (CLanguage.GetStringFromRessource("szErrorConnectReason", "szErrorConnectReason", this.myResources) + ex.ToString()), this);
            }
            finally {
                this.Cursor = System.Windows.Forms.Cursors.Default;
            }
        }
        
        void cmdBrowse_Click(object sender, System.EventArgs e) {
            try {
                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                System.Windows.Forms.Application.DoEvents();
                string strTemp = telvizo.ComputerBrowser.ComputerBrowser.GetComputerName("Browser for Computernamen");
                if ((strTemp != null)) {
                    this.txtRemoteServer.Text = strTemp;
                }
            }
            catch (System.Exception ex) {
                CDebugHelper.DebugOutput(ex);
            }
            finally {
                this.Cursor = System.Windows.Forms.Cursors.Default;
            }
        }
        
        protected override void Dispose(bool disposing) {
            if ((disposing && (this.components != null))) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmToolsConnect));
            this.cmdCancel = new System.Windows.Forms.Button();
            this.cmdConnect = new System.Windows.Forms.Button();
            this.lblConnectTo = new System.Windows.Forms.Label();
            this.txtRemoteServer = new System.Windows.Forms.TextBox();
            this.cmdBrowse = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // cmdCancel
            // 
            resources.ApplyResources(this.cmdCancel, "cmdCancel");
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // cmdConnect
            // 
            resources.ApplyResources(this.cmdConnect, "cmdConnect");
            this.cmdConnect.Name = "cmdConnect";
            this.cmdConnect.UseVisualStyleBackColor = true;
            this.cmdConnect.Click += new System.EventHandler(this.cmdConnect_Click);
            // 
            // lblConnectTo
            // 
            resources.ApplyResources(this.lblConnectTo, "lblConnectTo");
            this.lblConnectTo.Name = "lblConnectTo";
            // 
            // txtRemoteServer
            // 
            resources.ApplyResources(this.txtRemoteServer, "txtRemoteServer");
            this.txtRemoteServer.Name = "txtRemoteServer";
            // 
            // cmdBrowse
            // 
            resources.ApplyResources(this.cmdBrowse, "cmdBrowse");
            this.cmdBrowse.Name = "cmdBrowse";
            this.cmdBrowse.UseVisualStyleBackColor = true;
            this.cmdBrowse.Click += new System.EventHandler(this.cmdBrowse_Click);
            // 
            // frmToolsConnect
            // 
            this.AcceptButton = this.cmdConnect;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cmdCancel;
            this.Controls.Add(this.cmdBrowse);
            this.Controls.Add(this.txtRemoteServer);
            this.Controls.Add(this.lblConnectTo);
            this.Controls.Add(this.cmdConnect);
            this.Controls.Add(this.cmdCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "frmToolsConnect";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
