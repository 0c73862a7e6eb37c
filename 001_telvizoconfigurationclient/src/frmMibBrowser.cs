/*
 * Shows the MIB definitions held as XML in Globals.szXmlMibs as a tree and lets the user pick one
 * OID. On load the MIBs are loaded through CMisc.LoadMibs unless Globals.bMibsLoaded is already
 * set. FillMibsTree then parses the XML, and FillFromXMlIntoTree walks it recursively, tagging
 * each tree node with a CSNMPMibsHelper that carries its built OID. Selecting a node fills the
 * read-only detail boxes, and confirming stores the numeric OID in the form's Tag before closing,
 * where the caller can read it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;

namespace telvizo.configuration.client
{
	/// <summary>
	/// Summary description for frmMibBrowser.
	/// </summary>
	public class frmMibBrowser : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TreeView TVMibs;
		public System.Windows.Forms.PictureBox pbIcon;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Button cmdCancel;
		private System.Windows.Forms.Button cmdSelectOID;
		private System.Windows.Forms.Button cmdReloadMibs;
		private System.Windows.Forms.Label lblOIDNumber;
		private System.Windows.Forms.TextBox txtOID;
		private System.Windows.Forms.TextBox txtOIDString;
		private System.Windows.Forms.Label lblOIDString;
		private System.Windows.Forms.TextBox txtVarType;
		private System.Windows.Forms.Label lblvarType;
		private System.Windows.Forms.TextBox txtDefaultValue;
		private System.Windows.Forms.Label lblDefaultValue;
		private System.Windows.Forms.TextBox txtDescription;
		private System.Windows.Forms.Label lblDescription;

		private System.ComponentModel.ComponentResourceManager myResources = new System.ComponentModel.ComponentResourceManager(typeof(frmMibBrowser));

		// holds the Oid as string
		public string szInitOid ="";

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public frmMibBrowser()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Runs before the form is shown, so szInitOid must be set before then for the preselection
		/// to take effect.
		/// </summary>
		private void frmMibBrowser_Load(object sender, System.EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;
			try
			{
				// The flag lives in Globals, so a later dialog reuses the XML already loaded and
				// skips CMisc.LoadMibs.
				if(!Globals.bMibsLoaded)
				{
					if( CMisc.LoadMibs(this, Globals.myMainFormRessources))
					{
						Globals.bMibsLoaded = true;
						// Keeps select unusable until a node is chosen; TVMibs_AfterSelect turns
						// it back on.
						cmdSelectOID.Enabled = false;
					}
					else
					{	// Unable to load Mibs for whatever reason
						Close();
					}
				}
				FillMibsTree();
			}
			catch(Exception ec)
			{
				CMisc.HandleException("frmMibBrowser_Load", ec);
			}
			finally
			{
				// The finally block restores the cursor even when loading or filling throws.
				this.Cursor = Cursors.Default;
			}
		}

		private void cmdCancel_Click(object sender, System.EventArgs e)
		{
			Close();	
		}

		private void cmdSelectOID_Click(object sender, System.EventArgs e)
		{
			if(TVMibs.SelectedNode != null)
			{
				CSNMPMibsHelper myMibsHelper = (CSNMPMibsHelper) TVMibs.SelectedNode.Tag; 
				// The Tag receives the dotted numeric OID, for example ".1.3.6".
				this.Tag = myMibsHelper.szPreRenderedOID;
			}
			Close();
		}

		private void cmdReloadMibs_Click(object sender, System.EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;
			// Reloads the MIB XML and rebuilds the tree from scratch; Globals.bMibsLoaded is left
			// as it is.
			CMisc.LoadMibs(this, Globals.myMainFormRessources);
			FillMibsTree();
			this.Cursor = Cursors.Default;
		}

		private void FillMibsTree()
		{
			try
			{
				// Clearing first keeps a reload from adding a second copy of every node.
				TVMibs.Nodes.Clear();
				XmlDocument myMibDoc = new XmlDocument();
				// Load the Mibs
				myMibDoc.LoadXml(Globals.szXmlMibs);
				System.Xml.XmlNodeList myXmlNodeList = myMibDoc.GetElementsByTagName("topnode");
				if(myXmlNodeList != null)
				{
					// Every child of the first topnode element becomes a root node with an empty
					// base OID; topnode itself gets no tree node.
					foreach(XmlNode myXmlNode in myXmlNodeList[0])
						FillFromXMlIntoTree("", "", myXmlNode, TVMibs.Nodes);
				}
			}
			catch(XmlException expXml)
			{
				CMisc.HandleException("Invalid XML String", expXml);
			}
			catch(Exception exp)
			{
				CMisc.HandleException("FillMibsTree", exp);
			}
		}

		private void FillFromXMlIntoTree(string szBaseOid, string szBaseOidAsString, System.Xml.XmlNode myXmlNode, TreeNodeCollection myNodeList)
		{
			// Get the Node-Attributes from the Node
			string szMibName = "";
			// The attribute is looked up as "lable". A missing attribute keeps the default of an
			// empty string or 0.
			if(myXmlNode.Attributes.GetNamedItem("lable") != null)
				szMibName = myXmlNode.Attributes.GetNamedItem("lable").InnerText;

			// Get the Node-Attributes from the Node
			int nSubId = 0;
			if(myXmlNode.Attributes.GetNamedItem("subid") != null)
				nSubId = int.Parse(myXmlNode.Attributes.GetNamedItem("subid").InnerText);

			// Get the Node-Attributes from the Node
			int nType = 0;
			if(myXmlNode.Attributes.GetNamedItem("type") != null)
				nType = int.Parse(myXmlNode.Attributes.GetNamedItem("type").InnerText);

			// Get the Node-Attributes from the Node
			string szDefaultValue = "";
			if(myXmlNode.Attributes.GetNamedItem("defaultvalue") != null)
				szDefaultValue = myXmlNode.Attributes.GetNamedItem("defaultvalue").InnerText;

			// Get the Node-textcontent from the Node.
			string szDescription = "";
			// InnerText joins the text of every descendant, so a parent's description also holds
			// its children's text.
			if(myXmlNode.InnerText != null)
				szDescription = myXmlNode.InnerText;

			// Now make out of that a CSNMPMibHelper
			CSNMPMibsHelper myMibsHelper = new CSNMPMibsHelper();
			myMibsHelper.szMibName = szMibName;
			myMibsHelper.nSubID = nSubId;
			myMibsHelper.nVariableType = nType;
			myMibsHelper.szDefaultValue = szDefaultValue;
			myMibsHelper.szDescription = szDescription;
			// Appends to the parent's path: a base of ".1.3" and a subid of 6 give ".1.3.6".
			// Top-level nodes start with a dot because their base is "".
			myMibsHelper.szPreRenderedOID = szBaseOid + "." + nSubId.ToString();
			myMibsHelper.szPreRenderedOIDAsString = szBaseOidAsString + "." + szMibName;

			// And add the Node to the Tree if possible
			TreeNode myTreeNode = new TreeNode(szMibName);
			myTreeNode.Tag = myMibsHelper;	// Binding the MiBHelper
			// The node is added before the match check, so its Parent chain already exists for the
			// expand loop below.
			myNodeList.Add(myTreeNode);

			if( szInitOid == myMibsHelper.szPreRenderedOID)
			{
				// Setting SelectedNode fires TVMibs_AfterSelect, which fills the detail boxes for
				// the preselected OID.
				this.TVMibs.SelectedNode = myTreeNode;
				TreeNode tmpTreeNode = myTreeNode;
				// Walks up through Parent, expanding each ancestor so the preselected node is
				// visible.
				while(tmpTreeNode != null)
				{			
					tmpTreeNode.Expand();
					tmpTreeNode = tmpTreeNode.Parent;
				}
			}

			// Always call myself
			if(myXmlNode.HasChildNodes)
			{
				// Only element children recurse, and each child is built with this node's OIDs as
				// its base.
				foreach(XmlNode myNode in myXmlNode.ChildNodes)
					if(myNode.NodeType == XmlNodeType.Element)	// the description text is no node
					FillFromXMlIntoTree(myMibsHelper.szPreRenderedOID, myMibsHelper.szPreRenderedOIDAsString, myNode, myTreeNode.Nodes);
			}
		}

		private void TVMibs_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			try
			{
				if(e.Node != null && e.Node.Tag != null)
				{
					// The cast throws if a Tag holds anything other than a CSNMPMibsHelper; the
					// catch below reports it.
					CSNMPMibsHelper myMibsHelper = (CSNMPMibsHelper) e.Node.Tag;
					this.txtOID.Text = myMibsHelper.szPreRenderedOID;
					this.txtOIDString.Text = myMibsHelper.szPreRenderedOIDAsString;
					this.txtVarType.Text = CMisc.GetSnmpVarTypeText(myMibsHelper.nVariableType);
					this.txtDefaultValue.Text = myMibsHelper.szDefaultValue;
					this.txtDescription.Text = myMibsHelper.szDescription;
					this.cmdSelectOID.Enabled = true;

				}
			}
			catch(Exception exp)
			{
				CMisc.HandleException("TVMibs_AfterSelect", exp);
			}
		}

		private void TVMibs_DoubleClick(object sender, System.EventArgs e)
		{
			// A double-click on a node acts like the select button and closes the dialog with that
			// OID.
			if(TVMibs.SelectedNode != null)
				cmdSelectOID_Click(sender, e);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMibBrowser));
			this.TVMibs = new System.Windows.Forms.TreeView();
			this.lblTitle = new System.Windows.Forms.Label();
			this.pbIcon = new System.Windows.Forms.PictureBox();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.cmdSelectOID = new System.Windows.Forms.Button();
			this.cmdReloadMibs = new System.Windows.Forms.Button();
			this.lblOIDNumber = new System.Windows.Forms.Label();
			this.txtOID = new System.Windows.Forms.TextBox();
			this.txtOIDString = new System.Windows.Forms.TextBox();
			this.lblOIDString = new System.Windows.Forms.Label();
			this.txtVarType = new System.Windows.Forms.TextBox();
			this.lblvarType = new System.Windows.Forms.Label();
			this.txtDefaultValue = new System.Windows.Forms.TextBox();
			this.lblDefaultValue = new System.Windows.Forms.Label();
			this.txtDescription = new System.Windows.Forms.TextBox();
			this.lblDescription = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.pbIcon)).BeginInit();
			this.SuspendLayout();
			// 
			// TVMibs
			// 
			resources.ApplyResources(this.TVMibs, "TVMibs");
			this.TVMibs.Name = "TVMibs";
			this.TVMibs.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.TVMibs_AfterSelect);
			this.TVMibs.DoubleClick += new System.EventHandler(this.TVMibs_DoubleClick);
			// 
			// lblTitle
			// 
			resources.ApplyResources(this.lblTitle, "lblTitle");
			this.lblTitle.BackColor = System.Drawing.Color.White;
			this.lblTitle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblTitle.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.lblTitle.Name = "lblTitle";
			// 
			// pbIcon
			// 
			resources.ApplyResources(this.pbIcon, "pbIcon");
			this.pbIcon.BackColor = System.Drawing.Color.White;
			this.pbIcon.Image = telvizo.configuration.client.Properties.Resources.selection_view;
			this.pbIcon.Name = "pbIcon";
			this.pbIcon.TabStop = false;
			// 
			// cmdCancel
			// 
			resources.ApplyResources(this.cmdCancel, "cmdCancel");
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.UseVisualStyleBackColor = true;
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			// 
			// cmdSelectOID
			// 
			resources.ApplyResources(this.cmdSelectOID, "cmdSelectOID");
			this.cmdSelectOID.Image = telvizo.configuration.client.Properties.Resources.disk_blue;
			this.cmdSelectOID.Name = "cmdSelectOID";
			this.cmdSelectOID.UseVisualStyleBackColor = true;
			this.cmdSelectOID.Click += new System.EventHandler(this.cmdSelectOID_Click);
			// 
			// cmdReloadMibs
			// 
			resources.ApplyResources(this.cmdReloadMibs, "cmdReloadMibs");
			this.cmdReloadMibs.Image = telvizo.configuration.client.Properties.Resources.recycle1;
			this.cmdReloadMibs.Name = "cmdReloadMibs";
			this.cmdReloadMibs.UseVisualStyleBackColor = true;
			this.cmdReloadMibs.Click += new System.EventHandler(this.cmdReloadMibs_Click);
			// 
			// lblOIDNumber
			// 
			resources.ApplyResources(this.lblOIDNumber, "lblOIDNumber");
			this.lblOIDNumber.Name = "lblOIDNumber";
			// 
			// txtOID
			// 
			resources.ApplyResources(this.txtOID, "txtOID");
			this.txtOID.Name = "txtOID";
			this.txtOID.ReadOnly = true;
			// 
			// txtOIDString
			// 
			resources.ApplyResources(this.txtOIDString, "txtOIDString");
			this.txtOIDString.Name = "txtOIDString";
			this.txtOIDString.ReadOnly = true;
			// 
			// lblOIDString
			// 
			resources.ApplyResources(this.lblOIDString, "lblOIDString");
			this.lblOIDString.Name = "lblOIDString";
			// 
			// txtVarType
			// 
			resources.ApplyResources(this.txtVarType, "txtVarType");
			this.txtVarType.Name = "txtVarType";
			this.txtVarType.ReadOnly = true;
			// 
			// lblvarType
			// 
			resources.ApplyResources(this.lblvarType, "lblvarType");
			this.lblvarType.Name = "lblvarType";
			// 
			// txtDefaultValue
			// 
			resources.ApplyResources(this.txtDefaultValue, "txtDefaultValue");
			this.txtDefaultValue.Name = "txtDefaultValue";
			this.txtDefaultValue.ReadOnly = true;
			// 
			// lblDefaultValue
			// 
			resources.ApplyResources(this.lblDefaultValue, "lblDefaultValue");
			this.lblDefaultValue.Name = "lblDefaultValue";
			// 
			// txtDescription
			// 
			resources.ApplyResources(this.txtDescription, "txtDescription");
			this.txtDescription.Name = "txtDescription";
			this.txtDescription.ReadOnly = true;
			// 
			// lblDescription
			// 
			resources.ApplyResources(this.lblDescription, "lblDescription");
			this.lblDescription.Name = "lblDescription";
			// 
			// frmMibBrowser
			// 
			this.AcceptButton = this.cmdSelectOID;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.cmdCancel;
			this.Controls.Add(this.txtDescription);
			this.Controls.Add(this.lblDescription);
			this.Controls.Add(this.txtDefaultValue);
			this.Controls.Add(this.lblDefaultValue);
			this.Controls.Add(this.txtVarType);
			this.Controls.Add(this.lblvarType);
			this.Controls.Add(this.txtOIDString);
			this.Controls.Add(this.lblOIDString);
			this.Controls.Add(this.txtOID);
			this.Controls.Add(this.lblOIDNumber);
			this.Controls.Add(this.cmdReloadMibs);
			this.Controls.Add(this.cmdSelectOID);
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.pbIcon);
			this.Controls.Add(this.lblTitle);
			this.Controls.Add(this.TVMibs);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmMibBrowser";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.frmMibBrowser_Load);
			((System.ComponentModel.ISupportInitialize)(this.pbIcon)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
