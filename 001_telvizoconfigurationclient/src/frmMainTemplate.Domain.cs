/*
 * Drives the main window from the tree selection and from the Windows service state.
 * HandleConfigToolbar reads the selected node's Tag, works out a set of local flags, and applies
 * them to the toolbar, labels and config panel in one block at the end. The four Delete methods
 * each remove an object from the in-memory configuration and from the tree, then replay a left
 * click on the parent node and mark the configuration as changed. TimerService_Tick polls the
 * service controller and sets the start, stop, restart and kill controls and the status label.
 * HandleServiceControlBlocked and KillServiceProcesses share the blocked and in-progress fields
 * with the tick, and they call the tick directly to refresh the display at once.
 */
namespace telvizo.configuration.client {
	using System;
	using System.Diagnostics;
	using System.Drawing;
	using System.Windows.Forms;
	using System.ServiceProcess;


	public partial class frmMainTemplate : System.Windows.Forms.Form {
		/// <summary>
		/// Every flag starts off, so a null node, a null Tag or an unmatched Tag type leaves most
		/// controls disabled or hidden. Any exception is only logged, which can leave the controls
		/// partly updated.
		/// </summary>
		private void HandleConfigToolbar(TreeNode myNode) {
			try {
				bool bConfigName = false;
				bool bService = false;
				bool bComments = false;
				bool bComment = false;
				bool bSettings = false;
				bool bConfigure = false;
				string szNodePath = "";

				// Tags and drop-down items are cleared first so that no Copy From or Configure For
				// item from the previously selected node survives into this one.
				tbComments.Tag = null;
				tbSettings.Tag = null;
				tbConfigDefault.Tag = null;
				ttConfigureFor.Tag = null;
				ttConfigureFor.DropDownItems.Clear();
				ttCopyFrom.Tag = null;
				ttCopyFrom.DropDownItems.Clear();

				bool bDebugEnabled = Globals.bDebugEnabled;
				bool bSave = false;
				bool bReset = false;
				bool bDefaultEnabled = false;
				bool bHelpEnabled = false;
				bool bPanelVisible = false;
				bool bDebugVisible = false;

				if (myNode != null) {
					if (myNode.Tag != null) {
						// Dispatch goes by the runtime type's full name, so a subclass of one of
						// these types lands in the default branch.
						switch (myNode.Tag.GetType().UnderlyingSystemType.ToString()) {
							/* Configuration entry node selected */
							case "telvizo.configuration.client.CConfigEntry":
								bConfigName = true;
								bComments = true;
								bSave = false;
								bReset = false;
								bHelpEnabled = true;
								bPanelVisible = true;

								CConfigEntry myCfgEntry = (CConfigEntry)myNode.Tag;

								bool bHasComments;

								// An entry counts as commented only when szComments exists and is
								// non-empty; that flag turns the Comments button light yellow
								// further down.
								if (myCfgEntry.GetConfigurationValueString("szComments", false) != null)
									bHasComments = (myCfgEntry.GetConfigurationValueString("szComments", false).Length > 0);
								else
									bHasComments = false;

								if (bHasComments) bComment = true;

								// For a service, Copy From lists every other service in the
								// configuration with the same config ID. The first loop counts the
								// matches and the second fills an array of exactly that size, so
								// both loops must keep identical conditions.
								if (myCfgEntry.GetConfigClass().GetConfigType() == ConfigType.Service) {
									bDefaultEnabled = true;
									bService = true;

									SetEnableStatus(myCfgEntry.GetConfigurationValueBool("bServiceEnabled"));
									SetTestmode(myCfgEntry.GetConfigurationValueBool("bServiceTestmode"));

									var services = ((CConfiguration)myCfgEntry.GetConfigParent()).GetConfigsServices();

									szNodePath += "Services > " + myNode.Text;

									int iCount = 0;
									int i = 0;

									foreach (CConfigEntry myService in services) {
										if (myCfgEntry.GetConfigClass().GetConfigID() == myService.GetConfigClass().GetConfigID()) {
											// This is a reference comparison, so it excludes the
											// selected entry itself but keeps every other entry
											// with the same ID.
											if (myCfgEntry != myService) {
												iCount++;
											}
										}
									}

									ToolStripItem[] myMenuItems = new ToolStripItem[iCount];

									foreach (CConfigEntry myService in services) {
										if (myCfgEntry.GetConfigClass().GetConfigID() == myService.GetConfigClass().GetConfigID()) {
											if (myCfgEntry != myService) {
												string szText = myService.GetDisplayName();

												ToolStripMenuItem mnuItem = new ToolStripMenuItem(szText);
												mnuItem.Text = szText;
												mnuItem.Tag = myService;
												mnuItem.Click += new EventHandler(myCopyFromItem_Click);

												myMenuItems[i++] = mnuItem;
											}
										}
									}
									// With no matches the drop-down stays empty, and ttCopyFrom is
									// hidden later because its item count is zero.
									if (i > 0) {
										ttCopyFrom.DropDownItems.AddRange(myMenuItems);
									}
								}
								else if (myCfgEntry.GetConfigClass().GetConfigType() == ConfigType.Action) {
									// For an action, candidates come from every rule in every rule
									// set of Globals.myConfiguration, not just from the action's
									// own rule.
									bDefaultEnabled = true;
									bService = true;

									SetEnableStatus(myCfgEntry.GetConfigurationValueBool("bActionEnabled"));

									var myActions = ((CConfigRule)myCfgEntry.GetConfigParent()).GetActions();

									if (myCfgEntry.GetConfigParent() != null) {
										// The path reads RuleSets, then the rule set name, then
										// the rule name, then the node text. For example, rule set
										// RS1, rule A and node Mail give "RuleSets > RS1 > A >
										// Mail".
										szNodePath += "RuleSets > " + ((CConfigRuleSet)((CConfigRule)myCfgEntry.GetConfigParent()).GetConfigParent()).GetDisplayName() + " > " + ((CConfigRule)myCfgEntry.GetConfigParent()).GetDisplayName() + " > " + myNode.Text;
									}
									else {
										szNodePath += myNode.Text;
									}
									
									int iCount = 0;
									int i = 0;

									foreach (CConfigRuleSet myRuleSet in (Globals.myConfiguration).GetConfigsRuleSets()) {
										foreach (CConfigRule myRule in myRuleSet.GetRules()) {
											foreach (CConfigEntry myAction in myRule.GetActions()) {
												if (myCfgEntry.GetConfigClass().GetConfigID() == myAction.GetConfigClass().GetConfigID()) {
													if (myCfgEntry != myAction) {
														iCount++;
													}
												}
											}
										}
									}

									ToolStripItem[] myMenuItems = new ToolStripItem[iCount];

									// search our RuleSets
									foreach (CConfigRuleSet myRuleSet in (Globals.myConfiguration).GetConfigsRuleSets()) {
										foreach (CConfigRule myRule in myRuleSet.GetRules()) {
											foreach (CConfigEntry myAction in myRule.GetActions()) {
												if (myCfgEntry.GetConfigClass().GetConfigID() == myAction.GetConfigClass().GetConfigID()) {
													if (myCfgEntry != myAction) {
														// Each item names the action together with its rule
														// and rule set, since actions from different rules
														// can share a display name.
														string szText = myAction.GetDisplayName() + " - Rule: " + myRule.GetDisplayName() + " - RuleSet: " + myRuleSet.GetDisplayName();

														ToolStripMenuItem mnuItem = new ToolStripMenuItem(szText);
														mnuItem.Text = szText;
														mnuItem.Tag = myAction;
														mnuItem.Click += new EventHandler(myCopyFromItem_Click);

														myMenuItems[i++] = mnuItem;
													}
												}
											}
										}
									}

									if (i > 0) {
										ttCopyFrom.DropDownItems.AddRange(myMenuItems);
									}
								}
								else {
									szNodePath += myNode.Text;
								}

								bSettings = true;

								tbSettings.Tag = myCfgEntry;
								// The Default button gets a target only for service and action
								// entries; for any other entry its Tag stays null.
								tbConfigDefault.Tag = bDefaultEnabled ? myCfgEntry : null;

								// Each preset's key is looked up as a resource string, falling
								// back to the key itself, to give the item text. Its value string
								// is stored in the item Tag for myConfigureForItem_Click.
								if (myCfgEntry.GetConfigClass().GetConfigureForPresets().Count > 0) {
									foreach (System.Collections.DictionaryEntry myPreset in myCfgEntry.GetConfigClass().GetConfigureForPresets()) {
										var szPresetKey = (string)myPreset.Key;
										var szPresetValue = (string)myPreset.Value;

										ToolStripItem myItem = ttConfigureFor.DropDownItems.Add(CLanguage.GetStringFromRessource(szPresetKey, szPresetKey, myResources));
										myItem.Tag = szPresetValue;
										myItem.Click += new EventHandler(myConfigureForItem_Click);
									}

									bConfigure = true;
									ttConfigureFor.Tag = myCfgEntry;
								}

								ttCopyFrom.Tag = myCfgEntry;
								break;

							/* Rulet Set node selected */
							case "telvizo.configuration.client.CConfigRuleSet":
								// A rule set node offers comments only. The panel shows only while
								// a frmComment window for this same rule set is open.
								bHelpEnabled = true;

								if (((CConfigRuleSet)myNode.Tag).GetComments() != null)
									if (((CConfigRuleSet)myNode.Tag).GetComments().Length > 0)
										bComment = true;

								if (CheckForOpenConfigForm((CConfigRuleSet)myNode.Tag, "telvizo.configuration.client.frmComment")) {
									/* Comment Window open */
									bPanelVisible = true;
								}

								bComments = true;
								break;

							/* Rule node selected */
							case "telvizo.configuration.client.CConfigRule":
								bConfigName = true;
								bComments = true;
								bHelpEnabled = true;

								if (((CConfigRule)myNode.Tag).GetComments() != null)
									if (((CConfigRule)myNode.Tag).GetComments().Length > 0)
										bComment = true;

								if (CheckForOpenConfigForm((CConfigRule)myNode.Tag, "telvizo.configuration.client.frmComment")) {
									/* Comment Window open */
									bPanelVisible = true;
								}

								// The Filters node carries the same CConfigRule Tag as its rule.
								// It is told apart only by its text matching the localized Filters
								// string, and then it shows the panel with comments disabled.
								string szFilters = CLanguage.GetStringFromRessource("szFilters", "Filters", myResources);

								/* Filter node selected - set enabled/disabled button state */
								if (myNode.Text == szFilters) {
									if (((CConfigRule)myNode.Tag).GetConfigParent() != null) {
										szNodePath += "RuleSets > " + ((CConfigRuleSet)((CConfigRule)myNode.Tag).GetConfigParent()).GetDisplayName() + " > " + ((CConfigRule)myNode.Tag).GetDisplayName() + " > Filters";
									}

									bComments = false;
									bSave = false;
									bReset = false;
									bPanelVisible = true;
								}
								break;

							case "System.String":
								// Among string tags, only KEY_EVENTS shows the panel and the debug
								// button.
								string szTagContent = (string)myNode.Tag;

								if (szTagContent == "KEY_EVENTS") {
									bPanelVisible = true;
									bDebugVisible = true;
								}

								break;

							default:
								break;
						}
						// Any non-null Tag, including one of an unmatched type, becomes the target
						// of the Comments button.
						tbComments.Tag = myNode.Tag;
					}
				}

				lblConfigName.Enabled = bConfigName;
				lblConfigName.Text = szNodePath;

				tbComments.Enabled = bComments;
				tbComments.BackColor = (bComment) ? Color.LightYellow : SystemColors.Control;

				tbSettings.Enabled = bSettings;
				// The debug button's enabled state follows the global debug flag for every node,
				// while its visibility depends on the KEY_EVENTS node.
				tbDebug.Enabled = bDebugEnabled;
				tbDebug.Visible = bDebugVisible;
				toolStripSeparatorDebug.Visible = bDebugVisible;
				mnuDebugLog.Enabled = bDebugEnabled;
				tbConfigReset.Enabled = bReset;
				tbConfigDefault.Enabled = bDefaultEnabled;
				tbHelp.Enabled = bHelpEnabled;
				tbConfigSave.Enabled = bSave;
				tsConfig.BackColor = (bSave) ? Color.LightYellow : SystemColors.Control;

				// In access mode 0 the Connect and Local buttons toggle on the remote connection
				// state; any other mode disables both.
				if (Globals.iAccessMode == 0) {
					if (Globals.bRemoteConnected) {
						btnConnect.Enabled = false;
						btnLocal.Enabled = true;
					} else {
						btnConnect.Enabled = true;
						btnLocal.Enabled = false;
					}
				} else {
					btnConnect.Enabled = false;
					btnLocal.Enabled = false;
				}

				ttConfigureFor.Visible = bConfigure;

				if (ttCopyFrom.DropDownItems.Count > 0) ttCopyFrom.Visible = true;
				else ttCopyFrom.Visible = false;

				lblStatusEnabled.Visible = bService;
				tbCbEnabled.Visible = bService;
				toolStripSeparator3.Visible = bService;

				// The test mode label and checkbox are hidden for every node type here, even after
				// SetTestmode has set a value for a service.
				lblTestmode.Visible = false;
				tbCbTestMode.Visible = false;

				gbConfigPanel.Enabled = bPanelVisible;
				gbConfigPanel.Visible = bPanelVisible;
			} catch (Exception Ex) {
				CDebugHelper.DebugOutput(Ex);
			}
		}


		/// <summary>
		/// Reset and Save are enabled together from the same flag, and the toolbar turns light
		/// yellow while the flag is true.
		/// </summary>
		public void SetToolBarSaved(bool bNew) {
			m_bConfigChanged = bNew;

			this.tbConfigReset.Enabled = m_bConfigChanged;
			this.tbConfigSave.Enabled = m_bConfigChanged;
			this.tsConfig.BackColor = (bNew) ? Color.LightYellow : SystemColors.Control;
		}

		public bool GetToolBarSaveEnabled() {
			return this.tbConfigSave.Enabled;
		}

		/// <summary>
		/// The button images and colours change only when bNew differs from the configuration's
		/// current flag, so that comparison must happen before the flag is stored at the end. The
		/// flag is stored even if the image update throws.
		/// </summary>
		public void SetConfigHasChanged(bool bNew) {
			try {
				if (myConfiguration.GetConfigHasChanged() != bNew) {
					if (bNew) {
						this.btnSave.Image = Properties.Resources.SaveOn;
						this.btnResetChanges.Image = Properties.Resources.recycle;
					}
					else {
						// fully disabled
						this.btnSave.Image = CMisc.MakeGrayscale(Properties.Resources.SaveOn);
						this.btnResetChanges.Image = CMisc.MakeGrayscale(Properties.Resources.recycle);
					}

					this.btnSave.BackColor = (bNew) ? Color.LightYellow : SystemColors.Control;
					this.btnResetChanges.BackColor = (bNew) ? Color.LightYellow : SystemColors.Control;
				}
			} catch (Exception Ex) {
				CMisc.HandleException("SetConfigHasChanged frmMain", Ex, false);
			}

			myConfiguration.SetConfigHasChanged(bNew);
		}


		/// <summary>
		/// Returns OK without asking when nAutoCloseConfigWindows is non-zero; otherwise it returns
		/// the result of the Yes/No dialog.
		/// </summary>
		private DialogResult CheckForConfigFormChanges() {
			DialogResult myRes = DialogResult.OK;

			if (Properties.Settings.Default.nAutoCloseConfigWindows == 0) {
				myRes = CMisc.MyMessageBox(this, CLanguage.GetStringFromRessource("szDoYouWantToSave", "szDoYouWantToSave", myResources), CLanguage.GetStringFromRessource("szDoYouWantToSaveFirst", "szDoYouWantToSaveFirst", myResources), true, "nAutoCloseConfigWindows", MessageBoxIcon.Exclamation, MessageBoxButtons.YesNo);
			}

			return myRes;
		}


		/// <summary>
		/// Acts only on Yes. Reload proceeds when msgResult is OK, which is also its value when the
		/// prompt is skipped because nShowAlwaysReloadApplication is not 1.
		/// </summary>
		private void CheckAndTriggerReload(DialogResult myRes) {
			// languages have been changed
			if (myRes == DialogResult.Yes) {
				DialogResult msgResult = DialogResult.OK;

				if (Properties.Settings.Default.nShowAlwaysReloadApplication == 1) {
					msgResult = CMisc.MyMessageBox(this, myResources.GetString("szLanguageChanged"),
					myResources.GetString("szLanguageChangedFull1") +
						myResources.GetString("szLanguageChangedFull2") + "\r\n\r\n" + myResources.GetString("szLanguageChangedFull3"),
						true, "nShowAlwaysReloadApplication", MessageBoxIcon.Question, MoreModes.None, "","",MessageBoxButtons.YesNo, 520, 400);
				}

				// reload application
				if (msgResult == DialogResult.OK) {
					// Form settings are saved first because the ReloadException thrown next leaves
					// this method and its caller.
					SaveFormSettings();

					// reload Form
					throw new ReloadException();
				}
			}
		}

		/// <summary>
		/// Confirmation is skipped when bServiceWarning is non-zero. The parent node is captured
		/// before Remove because a removed node no longer has a parent, and the replayed click on
		/// it refreshes the toolbar and panel.
		/// </summary>
		private void DeleteService(TreeNode myTreeNode) {
			try {
				CConfigEntry myEntry = (CConfigEntry)myTreeNode.Tag;
				TreeNode parentNode = myTreeNode.Parent;

				DialogResult userRetry = DialogResult.OK;

				if (Properties.Settings.Default.bServiceWarning == 0) {
					userRetry = CMisc.MyMessageBox(this, CLanguage.GetStringFromRessource("szDeletingService", "szDeletingService", myResources), CLanguage.GetStringFromRessource("szDeletingServiceText", "szDeletingServiceText", myResources) + " '" + myEntry.GetDisplayName() + "'?", true, "bServiceWarning", MessageBoxIcon.Exclamation);
				}

				if (userRetry == DialogResult.OK) {
					myConfiguration.GetConfigsServices().Remove(myEntry);
					myTreeNode.Remove();

					TVMain_NodeMouseClick(TVMain, new TreeNodeMouseClickEventArgs(parentNode, MouseButtons.Left, 1, 0, 0));

					SetConfigHasChanged(true);
				}
			} catch (Exception Ex) {
				CMisc.HandleException("DeleteService frmMain", Ex);
			}
		}

		/// <summary>
		/// The owning rule is read from the grandparent node's Tag, while the replayed click goes
		/// to the direct parent node.
		/// </summary>
		private void DeleteAction(TreeNode myTreeNode) {
			try {
				CConfigEntry myEntry = (CConfigEntry)myTreeNode.Tag;
				CConfigRule myRule = (CConfigRule)myTreeNode.Parent.Parent.Tag;
				TreeNode parentNode = myTreeNode.Parent;

				DialogResult myResult = DialogResult.OK;

				if (Properties.Settings.Default.bActionWarning == 0) {
					myResult = CMisc.MyMessageBox(this, CLanguage.GetStringFromRessource("szDeletingAction", "szDeletingAction", myResources), CLanguage.GetStringFromRessource("szDeletingActionText", "szDeletingActionText", myResources) + " '" + myEntry.GetDisplayName() + "'?", true, "bActionWarning", MessageBoxIcon.Exclamation);
				}

				if (myResult == DialogResult.OK) {
					myRule.GetActions().Remove(myEntry);
					myTreeNode.Remove();

					TVMain_NodeMouseClick(TVMain, new TreeNodeMouseClickEventArgs(parentNode, MouseButtons.Left, 1, 0, 0));
					SetConfigHasChanged(true);
				}
			} catch (Exception Ex) {
				CMisc.HandleException("DeleteAction frmMain", Ex);
			}
		}

		/// <summary>
		/// Follows the same sequence as DeleteService: confirm unless bRuleSetWarning is non-zero,
		/// remove from the configuration and the tree, refresh through the parent, and mark the
		/// configuration changed.
		/// </summary>
		private void DeleteRuleSet(TreeNode myTreeNode) {
			try {
				CConfigRuleSet myEntry = (CConfigRuleSet)myTreeNode.Tag;
				TreeNode parentNode = myTreeNode.Parent;

				DialogResult myResult = DialogResult.OK;

				if (Properties.Settings.Default.bRuleSetWarning == 0) {
					myResult = CMisc.MyMessageBox(this, CLanguage.GetStringFromRessource("szDeletingRuleSet", "szDeletingRuleSet", myResources), CLanguage.GetStringFromRessource("szDeletingRuleSetText", "szDeletingRuleSetText", myResources) + " '" + myEntry.GetDisplayName() + "'?", true, "bRuleSetWarning", MessageBoxIcon.Exclamation);
				}

				if (myResult == DialogResult.OK) {
					myConfiguration.GetConfigsRuleSets().Remove(myEntry);

					myTreeNode.Remove();

					TVMain_NodeMouseClick(TVMain, new TreeNodeMouseClickEventArgs(parentNode, MouseButtons.Left, 1, 0, 0));

					SetConfigHasChanged(true);
				}
			} catch (Exception Ex) {
				CMisc.HandleException("DeleteRuleSet frmMain", Ex);
			}
		}

		/// <summary>
		/// The owning rule set is taken from the direct parent node's Tag, and the rule is removed
		/// from that set's rule list.
		/// </summary>
		private void DeleteRule(TreeNode myTreeNode) {
			try {
				CConfigRule myEntry = (CConfigRule)myTreeNode.Tag;
				CConfigRuleSet myRuleSet = (CConfigRuleSet)myTreeNode.Parent.Tag;
				TreeNode parentNode = myTreeNode.Parent;

				DialogResult myResult = DialogResult.OK;

				if (Properties.Settings.Default.bRuleWarning == 0) {
					myResult = CMisc.MyMessageBox(this, CLanguage.GetStringFromRessource("szDeletingRule", "szDeletingRule", myResources), CLanguage.GetStringFromRessource("szDeletingRuleText", "szDeletingRuleText", myResources) + " '" + myEntry.GetDisplayName() + "'?", true, "bRuleWarning", MessageBoxIcon.Exclamation);
				}

				if (myResult == DialogResult.OK) {
					myRuleSet.GetRules().Remove(myEntry);
					myTreeNode.Remove();

					TVMain_NodeMouseClick(TVMain, new TreeNodeMouseClickEventArgs(parentNode, MouseButtons.Left, 1, 0, 0));

					SetConfigHasChanged(true);
				}
			} catch (Exception Ex) {
				CMisc.HandleException("DeleteRule frmMain", Ex);
			}
		}

		/// <summary>
		/// Disabled takes precedence over test mode: an entry that is both disabled and in test
		/// mode gets gear_stop.png.
		/// </summary>
		private string GetTreeviewImageService(CConfigEntry myConfigEntry) {
			string szImageFile = "gear.png";

			if (myConfigEntry.GetConfigurationValueBool("bServiceEnabled") == false)
				szImageFile = "gear_stop.png";
			else
				if (myConfigEntry.GetConfigurationValueBool("bServiceTestmode") == true)
					szImageFile = "gear_warning.png";

			return szImageFile;
		}

		/// <summary>
		/// Only the enabled flag matters for actions: disabled gives element_stop.png, anything
		/// else element_run.png.
		/// </summary>
		private string GetTreeviewImageAction(CConfigEntry myConfigEntry) {
			string szImageFile = "element_run.png";

			if (myConfigEntry.GetConfigurationValueBool("bActionEnabled") == false)
				szImageFile = "element_stop.png";

			return szImageFile;
		}

		/// <summary>
		/// Also called directly with null arguments after kill and blocked-control handling, to
		/// refresh the display at once. Defaults before the try mean an unexpected exception leaves
		/// an unknown status, a yellow icon and every control button off.
		/// </summary>
		private void TimerService_Tick(object sender, EventArgs e) {
			bool bStart = false;
			bool bStop = false;
			bool bKill = false;
			ServiceControllerStatus? serviceStatus = null;
			ServiceScmErrorKind scmError = ServiceScmErrorKind.None;
			// The process check runs outside the try so that its result is available to the catch
			// handlers and to the finally block.
			bool bProcessRunning = IsServiceProcessRunning();
			string szStatusKey = "szServiceStatusUnknown";
			string szStatusFallback = "Service: Unknown";
			ServiceStatusIconKind iconKind = ServiceStatusIconKind.Yellow;

			try {
				// The controller is created on the first tick and refreshed on later ones, because
				// ServiceController caches its status until Refresh is called.
				if (myServiceController == null) {
					myServiceController = new ServiceController {
						ServiceName = m_szServiceName
					};
				} else {
					myServiceController.Refresh();
				}

				ServiceControllerStatus status = myServiceController.Status;
				// This call runs before m_lastObservedServiceStatus is overwritten, so that field
				// still holds the previous poll's status during the call.
				TryRefreshServiceEventViewerOnPauseTransition(status);
				m_lastObservedServiceStatus = status;
				serviceStatus = status;

				// Blocked control clears at once on Stopped. While Running it clears only after
				// three consecutive Running polls, and any other status resets the count; for
				// example, Running, Paused, Running leaves the count at 1.
				if (serviceStatus.Value == ServiceControllerStatus.Stopped) {
					m_bServiceControlBlocked = false;
					m_nServiceControlBlockedRecoveryPolls = 0;
				}
				else if (m_bServiceControlBlocked
					&& serviceStatus.Value == ServiceControllerStatus.Running) {
					m_nServiceControlBlockedRecoveryPolls++;
					if (m_nServiceControlBlockedRecoveryPolls >= 3) {
						m_bServiceControlBlocked = false;
						m_nServiceControlBlockedRecoveryPolls = 0;
					}
				}
				else {
					m_nServiceControlBlockedRecoveryPolls = 0;
				}

				// A successful poll clears the warning flag and the backoff index and restores the
				// one-second interval.
				m_bServiceStatusWarningLogged = false;
				m_nServicePollBackoffIndex = 0;

				if (TimerService.Interval != 1000) {
					TimerService.Interval = 1000;
				}

				// Running enables stop, restart and kill, and Stopped enables start. Paused and
				// the pending states leave every button off.
				switch (serviceStatus.Value) {
					case ServiceControllerStatus.Running:
						bStop = true;
						bKill = true;
						iconKind = ServiceStatusIconKind.Green;
						break;
					case ServiceControllerStatus.Stopped:
						bStart = true;
						iconKind = ServiceStatusIconKind.Red;
						break;
					case ServiceControllerStatus.Paused:
						iconKind = ServiceStatusIconKind.Yellow;
						break;
				}

				// A service process running while the service is not reported as running allows
				// only kill and shows the orange icon.
				if (IsOrphanServiceProcess(serviceStatus, ServiceScmErrorKind.None, bProcessRunning)) {
					bKill = true;
					bStart = false;
					bStop = false;
					szStatusKey = "szServiceStatusProcessWithoutService";
					szStatusFallback = "Service: Process running without service";
					iconKind = ServiceStatusIconKind.Orange;
				} else {
					szStatusKey = GetServiceStatusResourceKey(serviceStatus);
					szStatusFallback = GetServiceStatusFallback(serviceStatus);
				}

				// Client-side pending flags are reconciled with the controller status and then
				// applied last, so they can override what the status alone would show.
				ReconcileClientPendingFlagsFromScm(serviceStatus.Value);
				ApplyClientPendingServiceDisplay(
					ref serviceStatus,
					ref bStart,
					ref bStop,
					ref bKill,
					ref szStatusKey,
					ref szStatusFallback,
					ref iconKind);
			} catch (InvalidOperationException pollEx) {
				// Each of the three poll exception types is classified and then mapped to buttons
				// and a status; other exceptions are only logged.
				scmError = ClassifyServicePollException(pollEx);
				HandleServicePollException(pollEx, scmError, bProcessRunning, ref bStart, ref bStop, ref bKill, ref szStatusKey, ref szStatusFallback, ref iconKind);
			} catch (UnauthorizedAccessException pollEx) {
				scmError = ClassifyServicePollException(pollEx);
				HandleServicePollException(pollEx, scmError, bProcessRunning, ref bStart, ref bStop, ref bKill, ref szStatusKey, ref szStatusFallback, ref iconKind);
			} catch (System.ComponentModel.Win32Exception pollEx) {
				scmError = ClassifyServicePollException(pollEx);
				HandleServicePollException(pollEx, scmError, bProcessRunning, ref bStart, ref bStop, ref bKill, ref szStatusKey, ref szStatusFallback, ref iconKind);
			} catch (Exception Ex) {
				CMisc.HandleException("TimerService_Tick frmMain", Ex, false);
			} finally {
				// The blocked state overrides whatever the try or catch produced. It leaves Stop
				// and Kill usable only while a service process exists, and Start and Restart
				// always off.
				if (m_bServiceControlBlocked) {
					ApplyServiceControlBlockedDisplay(
						ref bStart,
						ref bStop,
						ref bKill,
						ref szStatusKey,
						ref szStatusFallback,
						ref iconKind,
						bProcessRunning);
				}

				if (m_bServiceControlBlocked) {
					btnStart.Enabled = false;
					btnRestart.Enabled = false;
					btnStop.Enabled = bProcessRunning;
					mnuKillService.Enabled = bProcessRunning;
				} else {
					btnStart.Enabled = bStart;
					btnRestart.Enabled = bStop;
					btnStop.Enabled = bStop;
					mnuKillService.Enabled = bKill;
				}

				// The last status and the disabled-button hint are stored in fields, so other code
				// can reuse them without polling again.
				m_szLastServiceStatusKey = szStatusKey;
				m_szLastServiceStatusFallback = szStatusFallback;
				if (m_bServiceControlBlocked) {
					m_szServiceDisabledHintKey = "szServiceButtonDisabledControlBlocked";
					m_szServiceDisabledHintFallback = "Windows cannot send stop or start commands to the service right now — wait, check services.msc, or use Kill service from the Tools menu";
				} else {
					m_szServiceDisabledHintKey = GetServiceDisabledHintKey(serviceStatus, scmError, bProcessRunning, bStart, bStop);
					m_szServiceDisabledHintFallback = GetServiceDisabledHintFallback(serviceStatus, scmError, bProcessRunning, bStart, bStop);
				}
				m_lastServiceStatusIcon = iconKind;
				lblStatus.Text = CLanguage.GetStringFromRessource(szStatusKey, szStatusFallback, myResources);
				lblStatusIndicator.Image = GetStatusCircleBitmap(iconKind);
			}
		}

		private static void ApplyServiceControlBlockedDisplay(ref bool bStart, ref bool bStop, ref bool bKill, ref string szStatusKey, ref string szStatusFallback, ref ServiceStatusIconKind iconKind, bool bProcessRunning) {
			bStart = false;
			bStop = false;
			bKill = bProcessRunning;
			szStatusKey = "szServiceStatusControlBlocked";
			szStatusFallback = "Service: Control unavailable";
			iconKind = ServiceStatusIconKind.Orange;
		}

		/// <summary>
		/// UnauthorizedAccessException maps to AccessDenied. Otherwise the first Win32Exception in
		/// the inner-exception chain decides: code 5 gives AccessDenied, 1060 gives NotInstalled,
		/// any other code gives Win32. An InvalidOperationException with no Win32 inner exception
		/// counts as NotInstalled.
		/// </summary>
		private static ServiceScmErrorKind ClassifyServicePollException(Exception ex) {
			if (ex is UnauthorizedAccessException) {
				return ServiceScmErrorKind.AccessDenied;
			}

			for (Exception inner = ex; inner != null; inner = inner.InnerException) {
				System.ComponentModel.Win32Exception win32 = inner as System.ComponentModel.Win32Exception;
				if (win32 == null) {
					continue;
				}

				switch (win32.NativeErrorCode) {
					case 5:
						return ServiceScmErrorKind.AccessDenied;
					case 1060:
						return ServiceScmErrorKind.NotInstalled;
					default:
						return ServiceScmErrorKind.Win32;
				}
			}

			if (ex is InvalidOperationException) {
				return ServiceScmErrorKind.NotInstalled;
			}

			return ServiceScmErrorKind.Win32;
		}

		/// <summary>
		/// Walks the whole inner-exception chain and matches either the
		/// Win32ErrorServiceCannotAcceptCtrl code or a message containing "cannot accept control",
		/// ignoring case.
		/// </summary>
		private static bool IsServiceCannotAcceptControlException(Exception ex) {
			for (Exception inner = ex; inner != null; inner = inner.InnerException) {
				System.ComponentModel.Win32Exception win32 = inner as System.ComponentModel.Win32Exception;
				if (win32 != null && win32.NativeErrorCode == Win32ErrorServiceCannotAcceptCtrl) {
					return true;
				}

				if (inner.Message != null
					&& inner.Message.IndexOf("cannot accept control", StringComparison.OrdinalIgnoreCase) >= 0) {
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Marks control as blocked and treats the service as stopping; without a dialog only this
		/// state changes. With the dialog, having no service process gives a warning and a refresh.
		/// Otherwise a kill is offered, and an OK result kills with a success message while any
		/// other result only refreshes.
		/// </summary>
		private void HandleServiceControlBlocked(bool bShowDialog) {
			m_bServiceControlBlocked = true;
			m_nServiceControlBlockedRecoveryPolls = 0;
			m_bClientStopInProgress = true;
			m_bClientStartInProgress = false;

			if (!bShowDialog) {
				return;
			}

			string szTitle = CLanguage.GetStringFromRessource(
				"szErrorServiceControlBlocked",
				"Service cannot accept control commands",
				myResources);
			if (!HasServiceProcesses()) {
				string szMessage = CLanguage.GetStringFromRessource(
					"szErrorServiceControlBlockedNoProcessMsg",
					"szErrorServiceControlBlockedNoProcessMsg",
					myResources);
				CMisc.ShowWarnDialog(szTitle, szMessage, null);
				TimerService_Tick(null, null);
				return;
			}

			string szMessageWithKill = CLanguage.GetStringFromRessource(
				"szErrorServiceControlBlockedMsg",
				"szErrorServiceControlBlockedMsg",
				myResources);
			DialogResult killChoice = CMisc.MyMessageBox(
				this,
				szTitle,
				szMessageWithKill,
				false,
				"",
				MessageBoxIcon.Exclamation,
				MessageBoxButtons.YesNo);
			if (killChoice == DialogResult.OK) {
				KillServiceProcesses(true);
			} else {
				TimerService_Tick(null, null);
			}
		}

		/// <summary>
		/// Returns an empty array, never null, when no exe name is set or the lookup throws.
		/// Callers must dispose the returned Process objects.
		/// </summary>
		private Process[] GetServiceProcesses() {
			if (string.IsNullOrEmpty(m_szServiceExe)) {
				return new Process[0];
			}

			try {
				return Process.GetProcessesByName(m_szServiceExe);
			} catch {
				return new Process[0];
			}
		}

		private static void DisposeServiceProcesses(Process[] processes) {
			if (processes == null) {
				return;
			}

			foreach (Process process in processes) {
				if (process != null) {
					process.Dispose();
				}
			}
		}

		/// <summary>
		/// The Process objects are disposed in finally, so only the count leaves this method.
		/// </summary>
		private bool HasServiceProcesses() {
			Process[] processes = GetServiceProcesses();
			try {
				return processes.Length > 0;
			} finally {
				DisposeServiceProcesses(processes);
			}
		}

		/// <summary>
		/// Returns false at once when no process is found. A process that has already exited still
		/// counts as killed. Every process is disposed, even when Kill throws.
		/// </summary>
		private bool KillServiceProcesses(bool bShowSuccessMessage) {
			Process[] processes = GetServiceProcesses();
			if (processes.Length == 0) {
				return false;
			}

			bool bDidKill = false;

			foreach (Process process in processes) {
				try {
					try {
						if (!process.HasExited) {
							process.Kill();
							process.WaitForExit(ServiceProcessKillWaitMs);
						}

						bDidKill = true;
					} catch (Exception Ex) {
						CMisc.HandleException("KillServiceProcesses", Ex, false);
					}
				} finally {
					process.Dispose();
				}
			}

			// If any process remains, a warning appears only when messages are requested: partial
			// when at least one kill succeeded, full otherwise. The display is refreshed and false
			// is returned.
			bool bAllExited = WaitForServiceProcessesToExit();
			if (!bAllExited) {
				if (bShowSuccessMessage) {
					if (bDidKill) {
						ShowKillServicePartialFailedWarning();
					} else {
						ShowKillServiceFailedWarning();
					}
				}

				TimerService_Tick(null, null);
				return false;
			}

			// Clears the blocked and stop-in-progress state only after every process is confirmed
			// gone.
			m_bServiceControlBlocked = false;
			m_nServiceControlBlockedRecoveryPolls = 0;
			m_bClientStopInProgress = false;

			if (bShowSuccessMessage) {
				CMisc.MyMessageBox(
					this,
					Globals.szAppName,
					CLanguage.GetStringFromRessource("szProcessKilledText", "Service process has been killed successfully.", myResources),
					false,
					"",
					MessageBoxIcon.Asterisk);
			}

			TimerService_Tick(null, null);
			return true;
		}

		/// <summary>
		/// Checks up to ServiceProcessKillSettleAttempts times, sleeping ServiceProcessKillSettleMs
		/// and pumping messages between checks, then makes one final check after the last sleep.
		/// </summary>
		private bool WaitForServiceProcessesToExit() {
			for (int attempt = 0; attempt < ServiceProcessKillSettleAttempts; attempt++) {
				if (!HasServiceProcesses()) {
					return true;
				}

				System.Threading.Thread.Sleep(ServiceProcessKillSettleMs);
				System.Windows.Forms.Application.DoEvents();
			}

			return !HasServiceProcesses();
		}

		/// <summary>
		/// Used by KillServiceProcesses when no kill succeeded and processes remain.
		/// </summary>
		private void ShowKillServiceFailedWarning() {
			CMisc.ShowWarnDialog(
				CLanguage.GetStringFromRessource("szKillServiceFailed", "Could not kill service process", myResources),
				CLanguage.GetStringFromRessource(
					"szKillServiceFailedMsg",
					"szKillServiceFailedMsg",
					myResources),
				null);
		}

		/// <summary>
		/// Used by KillServiceProcesses when at least one kill succeeded but processes remain.
		/// </summary>
		private void ShowKillServicePartialFailedWarning() {
			CMisc.ShowWarnDialog(
				CLanguage.GetStringFromRessource(
					"szKillServicePartialFailed",
					"Could not kill all service processes",
					myResources),
				CLanguage.GetStringFromRessource(
					"szKillServicePartialFailedMsg",
					"szKillServicePartialFailedMsg",
					myResources),
				null);
		}
	}
}
