/*
 * Dialog that creates a named rule set in the global configuration and can seed it with rules
 * built from the actions the user checks. On load, the actions panel is filled with one bold label
 * per action group, each followed by its actions as checkboxes in two columns, and every checkbox
 * carries its action definition in Tag. OK turns away an empty or already used name. Otherwise it
 * builds the set with no rule, one rule holding all checked actions, or one rule per checked
 * action, appends it to the configuration, puts it in Tag and closes. Callers read Tag for the
 * result, which Cancel sets to null.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Resources;
using System.Windows.Forms;

namespace telvizo.configuration.client {
	public class frmAddRuleSet : Form {
		private Label lblTitle;
		public PictureBox pbIcon;
		private Label lblExample;
		private TextBox txtRuleSet;
		private Label lblName;
		private Button cmdOK;
		private Button cmdCancel;
		private Label lblAfterRuleSet;
		private RadioButton rdSingleRule;
		private RadioButton rdRulePerAction;
		private RadioButton rdNoRule;
		private Panel PNActions;
		/// <summary>
		/// Supplies the error dialog strings in cmdOK_Click; it is separate from the local resource
		/// manager in InitializeComponent.
		/// </summary>
		private ComponentResourceManager myResources = new ComponentResourceManager(typeof(frmAddRuleSet));

		/// <summary>
		/// Die erforderliche Designervariable.
		/// </summary>
		private IContainer components = null;

		public frmAddRuleSet() {
			//
			// Erforderlich fr die Windows Form-Designerunterschtzung
			//
			InitializeComponent();

		}

		/// <summary>
		/// Knopf wird gedrckt OK
		/// </summary>
		private void cmdOK_Click(object sender, EventArgs e) {
			// Only the length is tested, so any non-empty text counts as a name; an empty box
			// falls through to the error at the end.
			if (this.txtRuleSet.Text.Length > 0) {
				// A name already in use shows an error and leaves the dialog open, so the user can
				// edit it.
				if (Globals.myConfiguration.FindRuleSetByName(this.txtRuleSet.Text) != null) {
					CMisc.ShowErrorDialog(CLanguage.GetStringFromRessource("szErrorRuleSetName", "szErrorRuleSetName", myResources), CLanguage.GetStringFromRessource("szErrorRuleSetNameDupl", "szErrorRuleSetNameDupl", myResources), null);
				} else {
					CConfigRuleSet myConfigSingleSetRule = new CConfigRuleSet(this.txtRuleSet.Text);
					// Links the new set to the global configuration before any rule is added to
					// it.
					myConfigSingleSetRule.SetConfigParent(Globals.myConfiguration);
					// With no rule chosen the set stays empty, and any checked boxes in the
					// disabled panel are ignored.
					if (rdNoRule.Checked) {
					} else if (rdSingleRule.Checked) {
						// The rule named SingleRule is created even when no box is checked, so it
						// can end up holding no actions.
						CConfigRule myConfigRule = myConfigSingleSetRule.CreateAndAddRule("SingleRule");
						foreach (System.Windows.Forms.Control myControl in this.PNActions.Controls) {
							// The type test skips the group labels in the panel, and the Tag test
							// below skips checkboxes without an action.
							if (myControl.GetType().ToString() == "System.Windows.Forms.CheckBox") {
								CheckBox myCheckboxSingle = (CheckBox)myControl;
								if (myCheckboxSingle.Checked && myCheckboxSingle.Tag != null) {
									CConfigClass myAction = (CConfigClass)myCheckboxSingle.Tag;
									// Each entry takes the action's current settings from
									// GetConfigSettings.
									CConfigEntry myConfigAction = new CConfigEntry(myAction, myAction.GetConfigSettings());
									myConfigRule.AddAction(myConfigAction);
								}
							}
						}
					} else if (rdRulePerAction.Checked) {
						foreach (System.Windows.Forms.Control myControl in this.PNActions.Controls) {
							if (myControl.GetType().ToString() == "System.Windows.Forms.CheckBox") {
								CheckBox myCheckboxRuleAction = (CheckBox)myControl;
								if (myCheckboxRuleAction.Checked && myCheckboxRuleAction.Tag != null) {
									CConfigClass myAction = (CConfigClass)myCheckboxRuleAction.Tag;
									// The rule is named after the action, so an action named
									// "Mail" gives "Rule for Mail"; if no box is checked, the set
									// gets no rules.
									CConfigRule myConfigRule = myConfigSingleSetRule.CreateAndAddRule("Rule for " + myAction.GetConfigName());
									CConfigEntry myConfigAction = new CConfigEntry(myAction, myAction.GetConfigSettings());
									myConfigRule.AddAction(myConfigAction);
								}
							}
						}
					}
					// The set joins the configuration only here, after all of its rules are built.
					Globals.myConfiguration.GetConfigsRuleSets().Add(myConfigSingleSetRule);
					this.Tag = myConfigSingleSetRule;
					this.Close();
				}
			} else {
				CMisc.ShowErrorDialog(CLanguage.GetStringFromRessource("szErrorRuleSetName", "szErrorRuleSetName", myResources), CLanguage.GetStringFromRessource("szErrorRuleSetNameMsg", "szErrorRuleSetNameMsg", myResources), null);
			}
		}

		/// <summary>
		/// Knopf wird gedrckt Abbrechen
		/// </summary>
		private void cmdCancel_Click(object sender, EventArgs e) {
			// The button's DialogResult closes the form; a null Tag tells the caller that nothing
			// was created.
			this.Tag = null;
		}

		private void rdNoRule_CheckedChanged(object sender, EventArgs e) {
			// Disabling the panel greys out its checkboxes but keeps their checked state.
			this.PNActions.Enabled = false;
		}

		private void rdSingleRule_CheckedChanged(object sender, EventArgs e) {
			this.PNActions.Enabled = true;
		}

		private void rdRulePerAction_CheckedChanged(object sender, EventArgs e) {
			this.PNActions.Enabled = true;
		}

		private void frmAddRuleSet_Load(object sender, EventArgs e) {
			//Create Dialog of all actions for singlerule and rulepraction
			var j = Globals.iDefaultControlLeft; //Counter wie weit die Zeile schon Gefllt ist
			var i = 0; //Counter auf welcher Zeile man gerade ist
			//Label erstellen fr jede Action Gruppe
			foreach (int group in Enum.GetValues(typeof(ActionGroups))) {
				// If the last group ended on a left-column checkbox, j is still at the right
				// column, so i moves down one row before the label is placed.
				if (j != Globals.iDefaultControlLeft) {
					j = Globals.iDefaultControlLeft;
					i = i + Globals.iDefaultControlHeight + Globals.iDefaultControlHeightSpace;
				}
				Label myLabelGroup = new Label {
					Name = "lbl" + CConfiguration.ActionGroupsText[group],
					Text =
						CLanguage.GetStringFromRessource(
							"ActionGroupsText" + CConfiguration.ActionGroupsText[group],
							CConfiguration.ActionGroupsText[group],
							Globals.myMainFormRessources),
					Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0))),
					AutoSize = false,
					BackColor = SystemColors.ControlLight,
					Anchor =
						(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right),
					Location = new Point(j, i),
					Width = this.PNActions.Width - Globals.iDefaultControlRightSpace,
					Height = Globals.iDefaultControlHeight
				};
				myLabelGroup.Paint += new PaintEventHandler(this.lblGroup_Paint);
				this.PNActions.Controls.Add(myLabelGroup);
				j = Globals.iDefaultControlLeft;
				i = i + myLabelGroup.Height + Globals.iDefaultControlHeightSpace;

				foreach (DictionaryEntry oConfig in Globals.myConfiguration.GetConfigDefs()) {
					CConfigClass myConfigureClass = (CConfigClass)oConfig.Value;
					// Only Action-type definitions whose group text matches this group's text are
					// placed under its label.
					if (myConfigureClass.GetConfigType() == ConfigType.Action && CConfiguration.ActionGroupsText[group] == myConfigureClass.GetGroup()) {
						CheckBox myCheckbox = new CheckBox {
							Name = myConfigureClass.GetConfigID(),
							Text =
								CLanguage.GetStringFromRessource(
									myConfigureClass.GetConfigName(),
									myConfigureClass.GetConfigName(),
									Globals.myMainFormRessources),
							Tag = myConfigureClass,
							Location = new Point(j, i),
							Anchor =
								(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right),
							Width = (this.PNActions.Width / 2) - Globals.iDefaultControlRightSpace,
							Height = Globals.iDefaultControlHeight
						};
						this.PNActions.Controls.Add(myCheckbox);

						// Checkboxes alternate between the left edge and half the panel width;
						// after a right-column box, i moves down by one row height plus spacing.
						if (j == Globals.iDefaultControlLeft) {
							j = this.PNActions.Width / 2;
						} else {
							j = Globals.iDefaultControlLeft;
							i = i + myCheckbox.Height + Globals.iDefaultControlHeightSpace;
						}
					}
				}
			}
			// InitializeComponent sets rdNoRule.Checked before it attaches the handler, so the
			// handler is called here to disable the panel for that default.
			rdNoRule_CheckedChanged(null, null);
		}

		/// <summary>
		/// Draws a two-pixel ridge along the bottom of each group label: gray at Height-2 and light
		/// gray at Height-1, in the label's own coordinates.
		/// </summary>
		private void lblGroup_Paint(Object sender, PaintEventArgs e) {
			Label myLabelGroup = (Label)sender;
			//Das Graue ber dem Label
			System.Drawing.Pen myPen = new Pen(Color.Gray, 1);
			//Das helle unter dem Label
			System.Drawing.Pen myPenbottom = new Pen(Color.LightGray, 1);
			//Zeichnen der Line
			e.Graphics.DrawLine(myPen, myLabelGroup.Left, myLabelGroup.Height - 2, myLabelGroup.Width, myLabelGroup.Height - 2);
			e.Graphics.DrawLine(myPenbottom, myLabelGroup.Left, myLabelGroup.Height - 1, myLabelGroup.Width, myLabelGroup.Height - 1);
		}

		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose(bool disposing) {
			// components is released only on an explicit dispose.
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Vom Windows Form-Designer generierter Code

		/// <summary>
		/// Erforderliche Methode fr die Designerunterstzung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor gendert werden.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAddRuleSet));
			this.lblTitle = new System.Windows.Forms.Label();
			this.pbIcon = new System.Windows.Forms.PictureBox();
			this.lblExample = new System.Windows.Forms.Label();
			this.txtRuleSet = new System.Windows.Forms.TextBox();
			this.lblName = new System.Windows.Forms.Label();
			this.cmdOK = new System.Windows.Forms.Button();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.lblAfterRuleSet = new System.Windows.Forms.Label();
			this.rdSingleRule = new System.Windows.Forms.RadioButton();
			this.rdRulePerAction = new System.Windows.Forms.RadioButton();
			this.rdNoRule = new System.Windows.Forms.RadioButton();
			this.PNActions = new System.Windows.Forms.Panel();
			((System.ComponentModel.ISupportInitialize)(this.pbIcon)).BeginInit();
			this.SuspendLayout();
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
			this.pbIcon.Image = global::telvizo.configuration.client.Properties.Resources.add21;
			this.pbIcon.Name = "pbIcon";
			this.pbIcon.TabStop = false;
			// 
			// lblExample
			// 
			resources.ApplyResources(this.lblExample, "lblExample");
			this.lblExample.Name = "lblExample";
			// 
			// txtRuleSet
			// 
			resources.ApplyResources(this.txtRuleSet, "txtRuleSet");
			this.txtRuleSet.Name = "txtRuleSet";
			// 
			// lblName
			// 
			resources.ApplyResources(this.lblName, "lblName");
			this.lblName.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
			this.lblName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblName.Name = "lblName";
			// 
			// cmdOK
			// 
			resources.ApplyResources(this.cmdOK, "cmdOK");
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// cmdCancel
			// 
			resources.ApplyResources(this.cmdCancel, "cmdCancel");
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			// 
			// lblAfterRuleSet
			// 
			resources.ApplyResources(this.lblAfterRuleSet, "lblAfterRuleSet");
			this.lblAfterRuleSet.Name = "lblAfterRuleSet";
			// 
			// rdSingleRule
			// 
			resources.ApplyResources(this.rdSingleRule, "rdSingleRule");
			this.rdSingleRule.Name = "rdSingleRule";
			this.rdSingleRule.UseVisualStyleBackColor = true;
			this.rdSingleRule.CheckedChanged += new System.EventHandler(this.rdSingleRule_CheckedChanged);
			// 
			// rdRulePerAction
			// 
			resources.ApplyResources(this.rdRulePerAction, "rdRulePerAction");
			this.rdRulePerAction.Name = "rdRulePerAction";
			this.rdRulePerAction.UseVisualStyleBackColor = true;
			this.rdRulePerAction.CheckedChanged += new System.EventHandler(this.rdRulePerAction_CheckedChanged);
			// 
			// rdNoRule
			// 
			resources.ApplyResources(this.rdNoRule, "rdNoRule");
			this.rdNoRule.Checked = true;
			this.rdNoRule.Name = "rdNoRule";
			this.rdNoRule.TabStop = true;
			this.rdNoRule.UseVisualStyleBackColor = true;
			this.rdNoRule.CheckedChanged += new System.EventHandler(this.rdNoRule_CheckedChanged);
			// 
			// PNActions
			// 
			resources.ApplyResources(this.PNActions, "PNActions");
			this.PNActions.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.PNActions.Name = "PNActions";
			// 
			// frmAddRuleSet
			// 
			this.AcceptButton = this.cmdOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.cmdCancel;
			this.Controls.Add(this.PNActions);
			this.Controls.Add(this.rdNoRule);
			this.Controls.Add(this.rdRulePerAction);
			this.Controls.Add(this.rdSingleRule);
			this.Controls.Add(this.lblAfterRuleSet);
			this.Controls.Add(this.lblExample);
			this.Controls.Add(this.txtRuleSet);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.cmdOK);
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.pbIcon);
			this.Controls.Add(this.lblTitle);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Name = "frmAddRuleSet";
			this.Load += new System.EventHandler(this.frmAddRuleSet_Load);
			((System.ComponentModel.ISupportInitialize)(this.pbIcon)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
