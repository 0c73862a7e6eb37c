namespace telvizo.configuration.client
{
    partial class ucEventDetails : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.ComponentModel.ComponentResourceManager myResources = new System.ComponentModel.ComponentResourceManager(typeof(ucEventDetails));
        private System.Windows.Forms.TabPage tpGeneral;
        private System.Windows.Forms.TextBox txtKeywords;
        private System.Windows.Forms.TextBox txtTaskCategory;
        private System.Windows.Forms.TextBox txtLogged;
        private System.Windows.Forms.TextBox txtUser;
        private System.Windows.Forms.TextBox txtLevel;
        private System.Windows.Forms.TextBox txtEventID;
        private System.Windows.Forms.TextBox txtSource;
        private System.Windows.Forms.TextBox txtMessage;
        private System.Windows.Forms.Label lblKeywords;
        private System.Windows.Forms.Label lblTaskCategory;
        private System.Windows.Forms.Label lblLogged;
        private System.Windows.Forms.Label lblUser;
        private System.Windows.Forms.Label lblLevel;
        private System.Windows.Forms.Label lblEventID;
        private System.Windows.Forms.Label lblSource;
        private System.Windows.Forms.TabControl tabMain;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucEventDetails));
            this.tpGeneral = new System.Windows.Forms.TabPage();
            this.txtKeywords = new System.Windows.Forms.TextBox();
            this.txtTaskCategory = new System.Windows.Forms.TextBox();
            this.txtLogged = new System.Windows.Forms.TextBox();
            this.txtUser = new System.Windows.Forms.TextBox();
            this.txtLevel = new System.Windows.Forms.TextBox();
            this.txtEventID = new System.Windows.Forms.TextBox();
            this.txtSource = new System.Windows.Forms.TextBox();
            this.txtMessage = new System.Windows.Forms.TextBox();
            this.lblKeywords = new System.Windows.Forms.Label();
            this.lblTaskCategory = new System.Windows.Forms.Label();
            this.lblLogged = new System.Windows.Forms.Label();
            this.lblUser = new System.Windows.Forms.Label();
            this.lblLevel = new System.Windows.Forms.Label();
            this.lblEventID = new System.Windows.Forms.Label();
            this.lblSource = new System.Windows.Forms.Label();
            this.tabMain = new System.Windows.Forms.TabControl();
            this.tpGeneral.SuspendLayout();
            this.tabMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // tpGeneral
            // 
            this.tpGeneral.Controls.Add(this.txtKeywords);
            this.tpGeneral.Controls.Add(this.txtTaskCategory);
            this.tpGeneral.Controls.Add(this.txtLogged);
            this.tpGeneral.Controls.Add(this.txtUser);
            this.tpGeneral.Controls.Add(this.txtLevel);
            this.tpGeneral.Controls.Add(this.txtEventID);
            this.tpGeneral.Controls.Add(this.txtSource);
            this.tpGeneral.Controls.Add(this.txtMessage);
            this.tpGeneral.Controls.Add(this.lblKeywords);
            this.tpGeneral.Controls.Add(this.lblTaskCategory);
            this.tpGeneral.Controls.Add(this.lblLogged);
            this.tpGeneral.Controls.Add(this.lblUser);
            this.tpGeneral.Controls.Add(this.lblLevel);
            this.tpGeneral.Controls.Add(this.lblEventID);
            this.tpGeneral.Controls.Add(this.lblSource);
            resources.ApplyResources(this.tpGeneral, "tpGeneral");
            this.tpGeneral.Name = "tpGeneral";
            this.tpGeneral.UseVisualStyleBackColor = true;
            // 
            // txtKeywords
            // 
            resources.ApplyResources(this.txtKeywords, "txtKeywords");
            this.txtKeywords.Name = "txtKeywords";
            this.txtKeywords.ReadOnly = true;
            // 
            // txtTaskCategory
            // 
            resources.ApplyResources(this.txtTaskCategory, "txtTaskCategory");
            this.txtTaskCategory.Name = "txtTaskCategory";
            this.txtTaskCategory.ReadOnly = true;
            // 
            // txtLogged
            // 
            resources.ApplyResources(this.txtLogged, "txtLogged");
            this.txtLogged.Name = "txtLogged";
            this.txtLogged.ReadOnly = true;
            // 
            // txtUser
            // 
            resources.ApplyResources(this.txtUser, "txtUser");
            this.txtUser.Name = "txtUser";
            this.txtUser.ReadOnly = true;
            // 
            // txtLevel
            // 
            resources.ApplyResources(this.txtLevel, "txtLevel");
            this.txtLevel.Name = "txtLevel";
            this.txtLevel.ReadOnly = true;
            // 
            // txtEventID
            // 
            resources.ApplyResources(this.txtEventID, "txtEventID");
            this.txtEventID.Name = "txtEventID";
            this.txtEventID.ReadOnly = true;
            // 
            // txtSource
            // 
            resources.ApplyResources(this.txtSource, "txtSource");
            this.txtSource.Name = "txtSource";
            this.txtSource.ReadOnly = true;
            // 
            // txtMessage
            // 
            resources.ApplyResources(this.txtMessage, "txtMessage");
            this.txtMessage.Name = "txtMessage";
            this.txtMessage.ReadOnly = true;
            // 
            // lblKeywords
            // 
            resources.ApplyResources(this.lblKeywords, "lblKeywords");
            this.lblKeywords.Name = "lblKeywords";
            // 
            // lblTaskCategory
            // 
            resources.ApplyResources(this.lblTaskCategory, "lblTaskCategory");
            this.lblTaskCategory.Name = "lblTaskCategory";
            // 
            // lblLogged
            // 
            resources.ApplyResources(this.lblLogged, "lblLogged");
            this.lblLogged.Name = "lblLogged";
            // 
            // lblUser
            // 
            resources.ApplyResources(this.lblUser, "lblUser");
            this.lblUser.Name = "lblUser";
            // 
            // lblLevel
            // 
            resources.ApplyResources(this.lblLevel, "lblLevel");
            this.lblLevel.Name = "lblLevel";
            // 
            // lblEventID
            // 
            resources.ApplyResources(this.lblEventID, "lblEventID");
            this.lblEventID.Name = "lblEventID";
            // 
            // lblSource
            // 
            resources.ApplyResources(this.lblSource, "lblSource");
            this.lblSource.Name = "lblSource";
            // 
            // tabMain
            // 
            this.tabMain.Controls.Add(this.tpGeneral);
            resources.ApplyResources(this.tabMain, "tabMain");
            this.tabMain.Name = "tabMain";
            this.tabMain.SelectedIndex = 0;
            // 
            // ucEventDetails
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabMain);
            this.Name = "ucEventDetails";
            this.Load += new System.EventHandler(this.ucEventDetails_Load);
            this.tpGeneral.ResumeLayout(false);
            this.tpGeneral.PerformLayout();
            this.tabMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
