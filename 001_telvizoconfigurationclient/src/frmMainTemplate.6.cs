/*
 * Handles the main form's toolbar and menu commands. These check the loaded configuration and
 * report problems, save it or reload it, start, stop and restart the background service through
 * myServiceController, move tree nodes up or down, switch the enabled and test mode flags, and
 * open tool dialogs and help. The service commands share the fields m_bClientStopInProgress,
 * m_bClientStartInProgress, m_bServiceControlBlocked, m_nServiceControlBlockedRecoveryPolls and
 * the two wait-active flags. Each exit path calls TimerService_Tick after changing them so the
 * status display follows. Restart is a stop followed by a start, and the start runs only when the
 * stop reports success.
 */
using System;
using System.ServiceProcess;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.Text;
using telvizo.configuration.client;
using win = System.Windows.Forms;

namespace telvizo.configuration.client
{
    public partial class frmMainTemplate : System.Windows.Forms.Form
    {
        /// <summary>
        /// Collects error and warning lines from three passes: services, then rule sets, then
        /// actions. It shows them in a warning box, or shows a success box when nothing was found.
        /// Each finding is a localized prefix plus the item's display name and CRLF. An exception
        /// that escapes the passes goes to CMisc.HandleException, and then no box is shown.
        /// </summary>
        private void btnVerifyConfiguration_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Every check appends to this text, and its final length alone decides between the
                // failure and success dialog.
                string szResult = "";

                // With zero services, only the no-services line is added and the per-service
                // checks are skipped, but the rule set checks below still run.
                if ( Globals.myConfiguration.GetConfigsServices().Count <= 0 )
                {
                    szResult += CLanguage.GetStringFromRessource("szErrorNoServices", "szErrorNoServices", myResources) + "\r\n";
                }
                else
                {
                    foreach ( CConfigEntry myEntry in Globals.myConfiguration.GetConfigsServices() )
                    {
                        try
                        {
                            // A service whose szRuleSetName is set but empty is reported; a
                            // service with the value not set at all passes this check.
                            if ( myEntry.IsConfigurationValueSet("szRuleSetName") )
                            {
                                if ( ((string)myEntry.GetConfigurationValueString("szRuleSetName")).Length <= 0 )
                                {
                                    szResult += CLanguage.GetStringFromRessource("szErrorServiceNoRuleSet", "szErrorServiceNoRuleSet", myResources) + myEntry.GetDisplayName() + "\r\n";
                                }
                            }

                            // Check license
                            int nISType = ((CConfigSettingInt)myEntry.GetConfigClass().GetConfigSettingByID("nISType")).GetConfigSettingDefaultValue();
                            // The license test uses the default value of the nISType setting on
                            // the entry's config class, so it checks the service's type rather
                            // than a value stored on this entry.
                            if ( !Globals.myLicenseHelper.CheckLicenseService(nISType) )
                            {
                                szResult += CLanguage.GetStringFromRessource("szErrorServiceNotLicensed", "szErrorServiceNotLicensed", myResources) + myEntry.GetDisplayName() + "\r\n";
                            }
                        }
                        catch (Exception)
                        {
                            // Any exception while checking one service is reported with the same
                            // no-rule-set text as an empty name, and the loop goes on with the
                            // next service.
                            szResult += CLanguage.GetStringFromRessource("szErrorServiceNoRuleSet", "szErrorServiceNoRuleSet", myResources) + myEntry.GetDisplayName() + "\r\n";
                        }
                    }
                }

                // The rule set checks are independent of the service results, so both sections can
                // add lines to the same report.
                if ( Globals.myConfiguration.GetConfigsRuleSets().Count <= 0 )
                {
                    szResult += CLanguage.GetStringFromRessource("szErrorNorulesets", "szErrorNorulesets", myResources) + "\r\n";
                }
                else
                {
                    // Maps each file name built from a file action to the first action that used
                    // it. One table serves all rule sets, so duplicates are found across rule sets
                    // as well as within one.
                    Hashtable myDuplCheckTable = new Hashtable();

                    foreach ( CConfigRuleSet myRuleSet in Globals.myConfiguration.GetConfigsRuleSets() )
                    {	/* foreach Ruleset */
                        // Starts as unused and is cleared when any service names this rule set in
                        // szRuleSetName; a service whose lookup throws is skipped silently and
                        // simply doesn't count.
                        bool bIsUnassigned = true;

                        foreach ( CConfigEntry myConfigEntry in Globals.myConfiguration.GetConfigsServices() )
                        {
                            try
                            {
                                if ( myConfigEntry.IsConfigurationValueSet("szRuleSetName") && myRuleSet.GetRuleSetName() == myConfigEntry.GetConfigurationValueString("szRuleSetName") )
                                    bIsUnassigned = false;
                            }
                            catch (Exception)
                            {
                            }	
                        }	/* foreach Services */

                        // Only when no service references the rule set are the actions of every
                        // rule set scanned. An action whose nActionType default is 1014 and whose
                        // szRuleSet equals this name also counts as a use. Example: rule set "A"
                        // is named by no service but by a type-1014 action in rule set "B", and no
                        // warning is added.
                        if ( bIsUnassigned )
                        {
                            foreach ( CConfigRuleSet myRuleSetAll in Globals.myConfiguration.GetConfigsRuleSets() )
                            {	/* foreach Ruleset */
                                foreach ( CConfigRule myRule in myRuleSetAll.GetRules() )
                                {	/* foreach rule */
                                    foreach ( CConfigEntry myConfigEntry in myRule.GetActions() )
                                    {	/* foreach action */
                                        if ( ((CConfigSettingInt)myConfigEntry.GetConfigClass().GetConfigSettingByID("nActionType")).GetConfigSettingDefaultValue() == 1014)
                                        {
                                            if ( myRuleSet.GetRuleSetName() == myConfigEntry.GetConfigurationValueString("szRuleSet") )
                                                bIsUnassigned = false;
                                        }
                                    }	/* foreach action */
                                }	/* foreach rule */
                            }	/* foreach Ruleset */

                            // Still unused after both scans gives a warning line, yet any line at
                            // all makes the final dialog the failure one.
                            if ( bIsUnassigned )
                            {
                                szResult += CLanguage.GetStringFromRessource("szWarnRuleSetUnused", "szWarnRuleSetUnused", myResources) + myRuleSet.GetRuleSetName() + "\r\n";
                            }
                        }

                        // Checked separately from the unused test, so one rule set can produce
                        // both an unused and an empty line.
                        if ( myRuleSet.GetRuleCount() <= 0 )
                        {
                            szResult += CLanguage.GetStringFromRessource("szWarnRuleSetEmpty", "szWarnRuleSetEmpty", myResources) + myRuleSet.GetRuleSetName() + "\r\n";
                        }

                        // Every action of every rule in this rule set is license-checked by its
                        // type, and the file actions also feed the duplicate table.
                        foreach ( CConfigRule myConfRule in myRuleSet.GetRules() )
                        {
                            foreach ( CConfigEntry myAction in myConfRule.GetActions() )
                            {
                                // check for license
                                int nActionType = ((CConfigSettingInt)myAction.GetConfigClass().GetConfigSettingByID("nActionType")).GetConfigSettingDefaultValue();
                                // The type comes from the default of the nActionType setting on
                                // the action's config class, the same way the service check reads
                                // nISType.
                                if ( !Globals.myLicenseHelper.CheckLicenseAction(nActionType) )
                                {
                                    szResult += CLanguage.GetStringFromRessource("szErrorActionNotLicensed", "szErrorActionNotLicensed", myResources) + myAction.GetDisplayName() + "\r\n";
                                }

                                // Check for file duplicates
                                if ( nActionType == 1003)
                                {
                                    // Only actions of type 1003 reach this point; the three parts
                                    // of the file name are read from the action's own values.
                                    string szFilePath = myAction.GetConfigurationValueString("szFilePath");
                                    string szFileBaseName = myAction.GetConfigurationValueString("szFileBaseName");
                                    string szFileExtension = myAction.GetConfigurationValueString("szFileExtension");

                                    // Joins path, backslash, base name, dot and extension; for
                                    // example "C:\logs", "app" and "log" give "C:\logs\app.log".
                                    // Hashtable uses ordinary string equality, so names that
                                    // differ only in letter case are treated as different files.
                                    string szFilename = szFilePath + "\\" + szFileBaseName + '.' + szFileExtension;

                                    // The first action with a name is stored. Later ones are each
                                    // reported against that first action, so three actions sharing
                                    // one file give two lines.
                                    if ( !myDuplCheckTable.ContainsKey(szFilename) )
                                    {
                                        myDuplCheckTable.Add(szFilename, myAction);
                                    }
                                    else
                                    {
                                        // we found a duplication
                                        CConfigEntry myActionRef = (CConfigEntry)myDuplCheckTable[szFilename];

                                        // Builds "ruleset->rule->action" by walking two parents up
                                        // from each action. The casts require an action's parent
                                        // to be a CConfigRule whose parent is a CConfigRuleSet;
                                        // otherwise the outer catch ends the whole check.
                                        string szRulesetName1 = ((CConfigRuleSet)((CConfigRule)myActionRef.GetConfigParent()).GetConfigParent()).GetDisplayName() + "->" + ((CConfigRule)myActionRef.GetConfigParent()).GetDisplayName() + "->" + myActionRef.GetDisplayName();
                                        string szRulesetName2 = ((CConfigRuleSet)((CConfigRule)myAction.GetConfigParent()).GetConfigParent()).GetDisplayName() + "->" + ((CConfigRule)myAction.GetConfigParent()).GetDisplayName() + "->" + myAction.GetDisplayName();

                                        // %1 and %2 are replaced by the two paths; the English
                                        // text is passed as the default used in place of the
                                        // resource string.
                                        szResult += CLanguage.GetAndReplaceStringFromRessource("szErrorActionFileDuplNames", "" + 
                                            "*Duplicated Filename settings detected between Action '%1' and '%2'. This can cause unexpected problems, " +
                                            "two File Actions cannot log into the same file at the same time.", myResources, 
                                            szRulesetName1, szRulesetName2, null, null) + "\r\n";
                                    }
                                }
                            }
                        }
                    }
                }

                // Both dialogs are 640 by 520 with an OK button only; the failure one puts a
                // heading and a blank line before the collected findings.
                if ( szResult.Length > 0 )
                    CMisc.MyMessageBox(Globals.myMainForm, 		
                        CLanguage.GetStringFromRessource("szVerifyConfigTitle", "szVerifyConfigTitle", myResources),
                        CLanguage.GetStringFromRessource("szVerifyConfigFailure", "szVerifyConfigFailure", myResources) + "\r\n\r\n" + szResult, false, "", 
                        MessageBoxIcon.Warning, MoreModes.None, "", 
                        "", MessageBoxButtons.OK, 640, 520);	
                else
                    CMisc.MyMessageBox(Globals.myMainForm, 		
                        CLanguage.GetStringFromRessource("szVerifyConfigTitle", "szVerifyConfigTitle", myResources),
                        CLanguage.GetStringFromRessource("szVerifyConfigSuccess", "szVerifyConfigSuccess", myResources), false, "", 
                        MessageBoxIcon.Information, MoreModes.None, "", 
                        "", MessageBoxButtons.OK, 640, 520);	
            }
            catch (Exception ex)
            {
                // Logs under this handler's name; the user sees no verification result in this
                // case.
                CMisc.HandleException("btnVerifyConfiguration_Click frmMain", ex);
            }
        }

        /// <summary>
        /// Uses the normal Close path, so the form's closing events still fire.
        /// </summary>
        protected void mnuQuit_Click(object sender, System.EventArgs e)
		{
            Close();
		}

        /// <summary>
        /// Flushes pending edits from the open edit control when GetConfigChanged reports changes,
        /// then shows a wait window. The configuration is saved only when CheckProductConfiguration
        /// accepts it; if it refuses, nothing is saved and this handler shows nothing.
        /// </summary>
        private void btnSave_Click(object sender, System.EventArgs e)
        {
            CWaitWindowHelper myWaitWindowHelper = null;
            
            try
            {
                // Set before the edit flush and save so the user sees the busy cursor; the finally
                // block restores it.
                this.Cursor = Cursors.WaitCursor;

                if ( this.GetConfigChanged() )
                {
                    // Save open edit control
                    tbConfigSave_Click(null, null);
                }

                // The detail text and parent form are assigned before CheckTimer runs.
                myWaitWindowHelper = new CWaitWindowHelper();
                myWaitWindowHelper.szDetail = CLanguage.GetStringFromRessource("szSavingConfiguration", "szSavingConfiguration", myResources);
                myWaitWindowHelper.myParentForm = this;

                // Check license
                if ( Globals.myLicenseHelper.CheckProductConfiguration(myConfiguration) )
                {
                
                    myWaitWindowHelper.CheckTimer();
                    // Lets the form and the wait window process pending messages before the
                    // blocking save.
                    Application.DoEvents();
                    
                    // Saves this form's configuration object; SetOnInit(false) then runs only
                    // after a save that didn't throw.
                    this.myConfiguration.SaveConfiguration();

                    // We changes saved!
                    SetOnInit(false);
                }
            }
            catch (Exception ex)
            {
                // On failure the exception is logged, the wait window stopped and an error dialog
                // shows the full exception text; the finally block then stops the wait window
                // again.
                CMisc.HandleException("btnSave_Click LeftClick frmMain", ex);

                myWaitWindowHelper.AbortThread();

                CMisc.ShowErrorDialog(	CLanguage.GetStringFromRessource("szErrorSavingConfiguration", "szErrorSavingConfiguration", myResources),
                    CLanguage.GetStringFromRessource("szErrorSavingConfigurationText", "szErrorSavingConfigurationText", myResources) + ex.ToString() );			
            }
            finally
            {
                // Runs after both success and failure, so the wait window is stopped before the
                // cursor is restored.
                myWaitWindowHelper.AbortThread();
                
                this.Cursor = Cursors.Default;
            }
        }

		/// <summary>
		/// Throws away in-memory edits by resetting the configuration and loading it again, then
		/// rebuilds the tree and context menus. SetOnInit(true) keeps control events quiet while
		/// this happens.
		/// </summary>
		private void btnResetChanges_Click(object sender, System.EventArgs e)
		{
            CWaitWindowHelper myWaitWindowHelper = null;

            try
			{
                this.Cursor = Cursors.WaitCursor;

                // No events from the controls
                SetOnInit(true);

                // Reload
                myWaitWindowHelper = new CWaitWindowHelper();
                // The detail text and parent are set before CheckTimer, the same order as in the
                // save handler.
                myWaitWindowHelper.szDetail = CLanguage.GetStringFromRessource("szLoadConfigData", "szLoadConfigData", myResources);
                myWaitWindowHelper.myParentForm = this;
                myWaitWindowHelper.CheckTimer();
                // Gives the wait window a chance to paint before the reload blocks the UI thread.
                Application.DoEvents();

                // Simulates a left click on the first root node before the configuration is reset,
                // moving the view away from the item that was open. It needs at least one node;
                // with none, Nodes[0] throws and the catch logs it.
                this.TVMain_NodeMouseClick(this.TVMain, new TreeNodeMouseClickEventArgs((TreeNode)TVMain.Nodes[0], MouseButtons.Left, 1, 0, 0));

				// The order matters: reset, load with a null argument, rebuild the tree, rebuild
				// the menus from the reloaded configuration, and only then turn control events
				// back on.
				this.myConfiguration.ResetConfiguration();
                this.myConfiguration.LoadConfiguration(null);
                this.InitTreeView();
				this.InitContextMenus(myConfiguration);
				this.SetOnInit(false);
			}
			catch (Exception ex)
			{
                // Logs the failure and stops the wait window; the finally block still clears the
                // changed state.
                CMisc.HandleException("btnResetChanges_Click LeftClick frmMain", ex);

                myWaitWindowHelper.AbortThread();
			}
            finally
            {
                // The saved toolbar state and the changed flag are cleared even when the reload
                // failed, so the form stops showing pending changes.
                myWaitWindowHelper.AbortThread();

                // Disable config changed
                this.SetToolBarSaved(false);
                this.SetConfigHasChanged(false);

                this.Cursor = Cursors.Default;
            }
		}

        /// <summary>
        /// Because &amp;&amp; short-circuits, the start runs only when the stop returned true, and
        /// the event viewer is refreshed only when both succeed. Unlike btnStop_Click and
        /// btnStart_Click, this handler has no catch of its own.
        /// </summary>
        private void btnRestart_Click(object sender, System.EventArgs e)
        {
            if ( StopBackgroundService() && StartBackgroundService() )
            {
                TryRefreshServiceEventViewer();
            }
        }

        /// <summary>
        /// A successful stop refreshes the event viewer; an exception that escapes the helper goes
        /// to AbortServiceControlCommand marked as a stop.
        /// </summary>
        private void btnStop_Click(object sender, System.EventArgs e)
        {
            try
            {
                if ( StopBackgroundService() )
                {
                    TryRefreshServiceEventViewer();
                }
            }
            catch ( System.Exception ex )
            {
                // true selects the "StopBackgroundService" name for logging.
                AbortServiceControlCommand(ex, true);
            }
        }

        /// <summary>
        /// Routes an exception from a start or stop handler. A cannot-accept-control exception
        /// marks service control as blocked, and anything else is logged under the matching method
        /// name. Either way a timer tick then refreshes the status.
        /// </summary>
        private void AbortServiceControlCommand(System.Exception ex, bool bWasStopCommand)
        {
            if ( IsServiceCannotAcceptControlException(ex) )
                HandleServiceControlBlocked(true);
            else
                CMisc.HandleException(bWasStopCommand ? "StopBackgroundService" : "StartBackgroundService", ex, false);

            TimerService_Tick(null, null);
        }

		/// <summary>
		/// Returns true only when the service ends up stopped, whether it already was or after
		/// waiting for it. The guards run in order: a controller must exist, control must not be
		/// blocked, and no stop may already be tracked. Each later exit calls TimerService_Tick so
		/// the UI reflects the new flags.
		/// </summary>
		private bool StopBackgroundService()
		{
		    CWaitWindowHelper myWaitWindowHelper = null;

		    if ( !EnsureServiceController() )
		        return false;

		    // While control is blocked, the blocked handling runs and nothing is sent to the
		    // service manager.
		    if ( m_bServiceControlBlocked )
		    {
		        HandleServiceControlBlocked(true);
		        return false;
		    }

		    // A second stop while one is tracked only shows the busy warning; no further Stop call
		    // is issued.
		    if ( m_bClientStopInProgress )
		    {
		        ShowServiceStopBusyWarning();
		        TimerService_Tick(null, null);
		        return false;
		    }

		    try
			{
		        // Refresh makes Status report the service's current state instead of the value
		        // ServiceController cached earlier.
		        myServiceController.Refresh();

		        ServiceControllerStatus curStatus = myServiceController.Status;

		        // Service already stopped
		        if ( ServiceControllerStatus.Stopped == curStatus )
		        {
		            // An already stopped service counts as success and clears the tracking,
		            // blocked flag and recovery poll count.
		            m_bClientStopInProgress = false;
		            m_bServiceControlBlocked = false;
		            m_nServiceControlBlockedRecoveryPolls = 0;
		            TimerService_Tick(null, null);
		            return true;
		        }

		        // A stop already pending, possibly started elsewhere, is adopted: the flag makes
		        // later clicks show the busy warning, and returning false keeps a restart from
		        // starting.
		        if ( ServiceControllerStatus.StopPending == curStatus )
		        {
		            m_bClientStopInProgress = true;
		            ShowServiceStopBusyWarning();
		            TimerService_Tick(null, null);
		            return false;
		        }

		        // A paused service is not sent Stop; the user gets a warning and the method
		        // reports failure.
		        if ( ServiceControllerStatus.Paused == curStatus )
		        {
		            ShowServicePausedWarning();
		            TimerService_Tick(null, null);
		            return false;
		        }

		        this.Cursor = Cursors.WaitCursor;
					
		        // Both flags are set and a tick is shown before the blocking wait, so the display
		        // shows stopping; finally clears m_bServiceStopWaitActive on every path.
		        m_bClientStopInProgress = true;
		        m_bServiceStopWaitActive = true;
		        TimerService_Tick(null, null);

		        myWaitWindowHelper = new CWaitWindowHelper();
		        // This detail text is built in English from the service's display name rather than
		        // taken from the resources.
		        myWaitWindowHelper.szDetail = "Stopping '" + myServiceController.DisplayName + "'";
		        myWaitWindowHelper.myParentForm = this;
		        myWaitWindowHelper.CheckTimer();
		        Application.DoEvents();

		        // Stop only sends the request; the wait below decides the outcome.
		        myServiceController.Stop();

				// Wait until service is stopped or a timeout is reached
				if ( !WaitForServiceControlTarget(ServiceControllerStatus.Stopped, ServiceStatusWaitSeconds, myWaitWindowHelper) )
				{
				    // After a timeout the pending flags are re-read from the service manager and
				    // the status is checked once more, so a service that stops just after the
				    // timeout still counts as success.
				    SyncClientPendingFlagsFromScm();
				    if ( !ServiceReachedTargetStatus(ServiceControllerStatus.Stopped) )
				    {
				        // Reaching this point means the service is still not stopped;
				        // m_bClientStopInProgress stays set, so a later stop shows the busy
				        // warning.
				        CMisc.ShowWarnDialog(	CLanguage.GetStringFromRessource("szErrorStoppingService", "szErrorStoppingService", myResources),
				            CLanguage.GetStringFromRessource("szErrorStoppingServiceMsg", "szErrorStoppingServiceMsg", myResources) );
				        TimerService_Tick(null, null);
				        return false;
				    }
				}

		        // The success path clears the stop tracking, the blocked flag and the recovery
		        // poll count.
		        m_bClientStopInProgress = false;
		        m_bServiceControlBlocked = false;
		        m_nServiceControlBlockedRecoveryPolls = 0;
		        TimerService_Tick(null, null);
		        return true;
			}
		    catch ( InvalidOperationException ex )
		    {
		        // An InvalidOperationException is blocked handling when it is a
		        // cannot-accept-control case; any other is shown as the busy warning without being
		        // logged.
		        AbortServiceWaitWindow(myWaitWindowHelper);
		        if ( IsServiceCannotAcceptControlException(ex) )
		            HandleServiceControlBlocked(true);
		        else
		            ShowServiceStopBusyWarning();
		        TimerService_Tick(null, null);
		        return false;
		    }
		    catch ( Win32Exception ex )
		    {
		        // A Win32Exception that isn't a cannot-accept-control case is logged rather than
		        // shown as a busy warning.
		        AbortServiceWaitWindow(myWaitWindowHelper);
		        if ( IsServiceCannotAcceptControlException(ex) )
		            HandleServiceControlBlocked(true);
		        else
		            CMisc.HandleException("StopBackgroundService", ex, false);
		        TimerService_Tick(null, null);
		        return false;
		    }
		    catch ( Exception ex )
		    {
		        // Any other exception is both logged and shown as the busy warning.
		        AbortServiceWaitWindow(myWaitWindowHelper);
		        if ( IsServiceCannotAcceptControlException(ex) )
		            HandleServiceControlBlocked(true);
		        else
		        {
		            CMisc.HandleException("StopBackgroundService", ex, false);
		            ShowServiceStopBusyWarning();
		        }
		        TimerService_Tick(null, null);
		        return false;
		    }
			finally
			{
				// finally also runs on the early returns inside try, some of which happen before
				// the wait window exists, which is why the null-tolerant helper is used.
				m_bServiceStopWaitActive = false;
				AbortServiceWaitWindow(myWaitWindowHelper);

				// Reset the Cursor
				this.Cursor = Cursors.Default;
			}
		}

        /// <summary>
        /// The title key has an English default; the message key is passed as its own default text.
        /// </summary>
        private void ShowServiceStopBusyWarning()
        {
            CMisc.ShowWarnDialog(CLanguage.GetStringFromRessource("szErrorStoppingService",
                "Service stop is taking longer than expected", myResources),
                CLanguage.GetStringFromRessource("szErrorStoppingServiceMsg", "szErrorStoppingServiceMsg", myResources) );
        }

        /// <summary>
        /// Shown when a stop is refused because the service is paused.
        /// </summary>
        private void ShowServicePausedWarning()
        {
            CMisc.ShowWarnDialog(CLanguage.GetStringFromRessource("szErrorServicePaused",
                "Service is reloading configuration", myResources),
                CLanguage.GetStringFromRessource("szErrorServicePausedMsg", "szErrorServicePausedMsg", myResources) );
        }

        /// <summary>
        /// Start counterpart of the stop busy warning, with the same pattern of keys and defaults.
        /// </summary>
        private void ShowServiceStartBusyWarning()
        {
            CMisc.ShowWarnDialog(CLanguage.GetStringFromRessource("szErrorStartingService",
                "Service start is taking longer than expected", myResources),
                CLanguage.GetStringFromRessource("szErrorStartingServiceMsg", "szErrorStartingServiceMsg", myResources) );
        }

        /// <summary>
        /// Accepts null because the catch and finally blocks can run before the wait window is
        /// created.
        /// </summary>
        private static void AbortServiceWaitWindow(CWaitWindowHelper myWaitWindowHelper)
        {
            if ( myWaitWindowHelper != null )
                myWaitWindowHelper.AbortThread();
        }

        /// <summary>
        /// Puts a localized hint for the hovered service button in the status label; any other
        /// sender leaves the label unchanged.
        /// </summary>
        private void ServiceToolbarButton_MouseEnter(object sender, System.EventArgs e)
        {
            string szResKey;
            string szFallback;
            if ( sender == btnStart )
            {
                szResKey = "szServiceButtonHintStart";
                szFallback = "Starts the Background Service";
            }
            else if ( sender == btnStop )
            {
                szResKey = "szServiceButtonHintStop";
                szFallback = "Stops the Background Service";
            }
            else if ( sender == btnRestart )
            {
                szResKey = "szServiceButtonHintRestart";
                szFallback = "Restarts the Background Service";
            }
            else
                return;

            // The fallback text chosen above is used when the resource key has no entry.
            lblStatus.Text = CLanguage.GetStringFromRessource(szResKey, szFallback, myResources);
        }

        private void ServiceToolbarButton_MouseLeave(object sender, System.EventArgs e)
        {
            // Restores the service status text through the key and fallback kept in
            // m_szLastServiceStatusKey and m_szLastServiceStatusFallback.
            lblStatus.Text = CLanguage.GetStringFromRessource(m_szLastServiceStatusKey,
                m_szLastServiceStatusFallback, myResources);
        }

        private void tbMain_MouseMove(object sender, MouseEventArgs e)
        {
            // GetItemAt returns null over empty toolbar space, which fails the next check and
            // returns.
            ToolStripItem item = tbMain.GetItemAt(e.X, e.Y);
            if ( item != btnStart && item != btnStop && item != btnRestart )
                return;
            // Enabled buttons are left to the MouseEnter hint; only disabled ones get the disabled
            // hint here.
            if ( item.Enabled )
                return;
            // No hint is shown unless a disabled-hint key has been set.
            if ( String.IsNullOrEmpty(m_szServiceDisabledHintKey) )
                return;
            lblStatus.Text = CLanguage.GetStringFromRessource(m_szServiceDisabledHintKey,
                m_szServiceDisabledHintFallback, myResources);
        }

        /// <summary>
        /// A successful start refreshes the event viewer; an exception that escapes goes to
        /// AbortServiceControlCommand marked as a start.
        /// </summary>
        private void btnStart_Click(object sender, System.EventArgs e)
        {
            try
            {
                if ( StartBackgroundService() )
                    TryRefreshServiceEventViewer();
            }
            catch ( System.Exception ex )
            {
                AbortServiceControlCommand(ex, false);
            }
        }

        /// <summary>
        /// Mirrors the stop logic for starting: the same guards, then refresh, then handling of the
        /// running and start-pending states before calling Start. It returns true only when the
        /// service ends up running. Unlike the stop, it has no separate branch for a paused
        /// service.
        /// </summary>
        private bool StartBackgroundService()
		{
		    CWaitWindowHelper myWaitWindowHelper = null;

		    if ( !EnsureServiceController() )
		        return false;

		    if ( m_bServiceControlBlocked )
		    {
		        HandleServiceControlBlocked(true);
		        return false;
		    }

		    if ( m_bClientStartInProgress )
		    {
		        ShowServiceStartBusyWarning();
		        TimerService_Tick(null, null);
		        return false;
		    }

		    try
			{
                // Query the config if we really should save it now!
				if ( myConfiguration.GetConfigHasChanged() )
				{			
                    // Asks before starting when the form's configuration reports changes. The save
                    // goes through Globals.myConfiguration, and the start continues whatever the
                    // answer.
                    DialogResult myRes = CMisc.MyMessageBox(this,
                        myResources.GetString("szConfigChanged"), myResources.GetString("szConfigChangedFull"),
                        false, "", MessageBoxIcon.Question, MoreModes.None, "", "", MessageBoxButtons.YesNo,
                        520, 400);

                    // Save the config
                    if ( myRes == DialogResult.OK )
                        Globals.myConfiguration.SaveConfiguration();
				}

                // Refreshes the cached status before reading it, as in the stop path.
                myServiceController.Refresh();

                ServiceControllerStatus curStatus;
                curStatus = myServiceController.Status;

                // Service already running
                if ( ServiceControllerStatus.Running == curStatus )
                {
                    // A service already running counts as success and clears the start tracking,
                    // blocked flag and recovery polls.
                    m_bClientStartInProgress = false;
                    m_bServiceControlBlocked = false;
                    m_nServiceControlBlockedRecoveryPolls = 0;
                    TimerService_Tick(null, null);
                    return true;
                }

                if ( ServiceControllerStatus.StartPending == curStatus )
                {
                    // A start already pending is adopted so later clicks show the busy warning;
                    // false keeps callers from treating it as done.
                    m_bClientStartInProgress = true;
                    ShowServiceStartBusyWarning();
                    TimerService_Tick(null, null);
                    return false;
                }

                this.Cursor = Cursors.WaitCursor;

                // Set before the blocking wait so the status tick shows starting; finally clears
                // m_bServiceStartWaitActive.
                m_bClientStartInProgress = true;
                m_bServiceStartWaitActive = true;
                TimerService_Tick(null, null);

				myWaitWindowHelper = new CWaitWindowHelper();
				// English detail text built from the service's display name.
				myWaitWindowHelper.szDetail = "Starting '" + this.myServiceController.DisplayName + "'";
				myWaitWindowHelper.myParentForm = this;
				myWaitWindowHelper.CheckTimer();
				Application.DoEvents();

				// Start only sends the request; WaitForServiceControlTarget decides success within
				// ServiceStatusWaitSeconds.
				this.myServiceController.Start();

				// Wait until service is running or a timeout is reached
				if ( !WaitForServiceControlTarget(ServiceControllerStatus.Running, ServiceStatusWaitSeconds, myWaitWindowHelper) )
				{
				    // Re-reads the pending state from the service manager and checks once more, so
				    // a service that reaches Running just after the timeout still succeeds.
				    SyncClientPendingFlagsFromScm();
				    if ( !ServiceReachedTargetStatus(ServiceControllerStatus.Running) )
				    {
				        CMisc.ShowWarnDialog(	CLanguage.GetStringFromRessource("szErrorStartingService", "szErrorStartingService", myResources),
				            CLanguage.GetStringFromRessource("szErrorStartingServiceMsg", "szErrorStartingServiceMsg", myResources) );
				        TimerService_Tick(null, null);
				        return false;
				    }
				}

				// The success path clears the start tracking, the blocked flag and the recovery
				// poll count.
				m_bClientStartInProgress = false;
				m_bServiceControlBlocked = false;
				m_nServiceControlBlockedRecoveryPolls = 0;
				TimerService_Tick(null, null);
				return true;
			}
			catch ( System.InvalidOperationException ex )
			{
                // Same split as the stop path: blocked handling for cannot-accept-control,
                // otherwise the start busy warning with no logging.
                AbortServiceWaitWindow(myWaitWindowHelper);
                if ( IsServiceCannotAcceptControlException(ex) )
                    HandleServiceControlBlocked(true);
                else
                    ShowServiceStartBusyWarning();
                TimerService_Tick(null, null);
				return false;
			}
            catch ( Win32Exception ex )
            {
                // A Win32Exception is logged unless it is a cannot-accept-control case.
                AbortServiceWaitWindow(myWaitWindowHelper);
                if ( IsServiceCannotAcceptControlException(ex) )
                    HandleServiceControlBlocked(true);
                else
                    CMisc.HandleException("StartBackgroundService", ex, false);
                TimerService_Tick(null, null);
                return false;
            }
            catch ( Exception ex )
			{
                // Any other exception is logged and shown as the start busy warning.
                AbortServiceWaitWindow(myWaitWindowHelper);
                if ( IsServiceCannotAcceptControlException(ex) )
                    HandleServiceControlBlocked(true);
                else
                {
                    CMisc.HandleException("StartBackgroundService", ex, false);
                    ShowServiceStartBusyWarning();
                }
                TimerService_Tick(null, null);
				return false;
			}
			finally
			{
                // Runs on every path, including the early returns, before the cursor is reset.
                m_bServiceStartWaitActive = false;
				AbortServiceWaitWindow(myWaitWindowHelper);

				// Reset the Cursor
				this.Cursor = Cursors.Default;
			}
		}

        /// <summary>
        /// Moves the selected service, action or rule one place up in the model, then mirrors the
        /// move in the tree by taking out the previous sibling and inserting it after the selected
        /// node.
        /// </summary>
        private void btnUp_Click(object sender, System.EventArgs e)
        {
            if ( TVMain.SelectedNode != null )
            {
                // no unarys-object selected
                if ( TVMain.SelectedNode.Tag != null )
                {
                    bool bRes = false;
                    // Comparing the full type name matches only exactly CConfigEntry, not types
                    // derived from it.
                    if ( TVMain.SelectedNode.Tag.GetType().UnderlyingSystemType.ToString() == "telvizo.configuration.client.CConfigEntry" )
                    {
                        CConfigEntry tmpConfigEntry = (CConfigEntry)(TVMain.SelectedNode.Tag);

                        // A service's parent is cast to CConfiguration and an action's parent to
                        // CConfigRule; other entry types leave bRes false.
                        if ( tmpConfigEntry.GetConfigClass().GetConfigType() == ConfigType.Service )
                        {
                            ((CConfiguration)tmpConfigEntry.GetConfigParent()).ServiceMoveUp(tmpConfigEntry);					
                            bRes = true;
                        }
                        else if ( tmpConfigEntry.GetConfigClass().GetConfigType() == ConfigType.Action )
                        {
                            ((CConfigRule)tmpConfigEntry.GetConfigParent()).ActionMoveUp(tmpConfigEntry);					
                            bRes = true;
                        }
                    }
                    else if ( TVMain.SelectedNode.Tag.GetType().UnderlyingSystemType.ToString() == "telvizo.configuration.client.CConfigRule" )
                    {
                        CConfigRule tmpConfigColl = (CConfigRule)TVMain.SelectedNode.Tag;

                        ((CConfigRuleSet) tmpConfigColl.GetConfigParent()).RuleMoveUp(tmpConfigColl);				
                        bRes = true;
                    }

                    //Change the Nodes
                    if ( bRes )
                    {
                        // Example: siblings [A, B, C] with C selected; removing B gives [A, C], C
                        // is at index 1, and inserting B at 2 gives [A, C, B].
                        TreeNode tmpNode, prevNode;
                        tmpNode = TVMain.SelectedNode.Parent;
                        prevNode = TVMain.SelectedNode.PrevNode;
                    
                        tmpNode.Nodes.Remove( prevNode );
                        tmpNode.Nodes.Insert( TVMain.SelectedNode.Index + 1, prevNode );
                    }

                    // Toolbar state is recomputed for the selection whether or not anything moved.
                    HandleConfigToolbar(TVMain.SelectedNode);
                }
            }
        }

        /// <summary>
        /// Down counterpart of btnUp_Click, with the same type tests and casts to the parent
        /// collections.
        /// </summary>
        private void btnDown_Click(object sender, System.EventArgs e)
        {
            if ( TVMain.SelectedNode != null )
            {
                // no unary-object selected
                if ( TVMain.SelectedNode.Tag != null )
                {
                    bool bRes = false;
                    if ( TVMain.SelectedNode.Tag.GetType().UnderlyingSystemType.ToString() == "telvizo.configuration.client.CConfigEntry" )
                    {
                        CConfigEntry tmpConfigEntry = (CConfigEntry)TVMain.SelectedNode.Tag;

                        if ( tmpConfigEntry.GetConfigClass().GetConfigType() == ConfigType.Service )
                        {
                            ((CConfiguration)tmpConfigEntry.GetConfigParent()).ServiceMoveDown(tmpConfigEntry);
                            bRes = true;
                        }
                        else if ( tmpConfigEntry.GetConfigClass().GetConfigType() == ConfigType.Action )
                        {
                            ((CConfigRule)tmpConfigEntry.GetConfigParent()).ActionMoveDown(tmpConfigEntry);
                            bRes = true;
                        }
                    }
                    else if ( TVMain.SelectedNode.Tag.GetType().UnderlyingSystemType.ToString() == "telvizo.configuration.client.CConfigRule" )
                    {
                        CConfigRule tmpConfigColl = (CConfigRule)TVMain.SelectedNode.Tag;
                        ((CConfigRuleSet) tmpConfigColl.GetConfigParent()).RuleMoveDown(tmpConfigColl);

                        bRes = true;
                    }

                    //Change the Nodes
                    if ( bRes )
                    {
                        // Example: [A, B, C] with A selected; removing B gives [A, C], A is at
                        // index 0, and inserting B at 0 gives [B, A, C].
                        TreeNode tmpNode, nextNode;
                        tmpNode = TVMain.SelectedNode.Parent;
                        nextNode = TVMain.SelectedNode.NextNode;

                        tmpNode.Nodes.Remove( nextNode);
                        tmpNode.Nodes.Insert( TVMain.SelectedNode.Index, nextNode);
                    }

                    this.HandleConfigToolbar(TVMain.SelectedNode);
                }
            }
        }

        /// <summary>
        /// Opens the options dialog on its first tab and hands the dialog result to
        /// CheckAndTriggerReload.
        /// </summary>
        private void mnuOptions_Click(object sender, System.EventArgs e)
        {
            frmClientOptions myOptions = new frmClientOptions();
            myOptions.iDefaultTabIndex = 0;
            DialogResult myRes = myOptions.ShowDialog(this);
            this.CheckAndTriggerReload(myRes);
        }

        /// <summary>
        /// Test mode is on only when the selected item equals the localized "Enabled (Testmode)"
        /// text. Only services store bServiceTestmode and get a new icon, but any selected
        /// CConfigEntry updates the toolbar state and is marked changed.
        /// </summary>
        private void tbCbTestMode_DropDownClosed(object sender, System.EventArgs e)
        {
            bool bTestmode = false;

            if ( (string)this.tbCbTestMode.SelectedItem == CLanguage.GetStringFromRessource("szTestmodeEnabled", "Enabled (Testmode)", myResources) )
                bTestmode = true;

            if ( TVMain.SelectedNode.Tag != null )	// no unary object selected
            {
                if ( TVMain.SelectedNode.Tag.GetType().UnderlyingSystemType.ToString() == "telvizo.configuration.client.CConfigEntry" )
                {
                    CConfigEntry tmpConfigEntry = (CConfigEntry)(TVMain.SelectedNode.Tag);

                    if ( tmpConfigEntry.GetConfigClass().GetConfigType() == ConfigType.Service )
                    {
                        // Written first so that the icon computed next reflects the new value.
                        tmpConfigEntry.SetConfigurationValueBool(null, "bServiceTestmode", bTestmode);
                        TVMain.SelectedNode.ImageKey = GetTreeviewImageService(tmpConfigEntry);
                        TVMain.SelectedNode.SelectedImageKey = GetTreeviewImageService(tmpConfigEntry);
                    }

                    SetTestmode(bTestmode);
                    // Marks the entry changed and then the whole form, so the save and reset
                    // buttons see the edit.
                    tmpConfigEntry.SetConfigValuesChanged(true, false);
                    SetConfigHasChanged(true);
                }
            }
        }

        /// <summary>
        /// Enabled is on only when the combo text equals the localized "Enabled". Services write
        /// bServiceEnabled and actions write bActionEnabled, each with a matching icon. Other entry
        /// types only update the toolbar state and the change flags.
        /// </summary>
        private void tbCbEnabled_DropDownClosed(object sender, System.EventArgs e)
        {
            bool bEnabled = false;

            if ( this.tbCbEnabled.Text == CLanguage.GetStringFromRessource("szEnabled", "Enabled", myResources) )
                bEnabled = true;
	
            if ( TVMain.SelectedNode.Tag != null )	// no unary object selected
            {
                if ( TVMain.SelectedNode.Tag.GetType().UnderlyingSystemType.ToString() == "telvizo.configuration.client.CConfigEntry" )
                {
                    CConfigEntry tmpConfigEntry = (CConfigEntry)(TVMain.SelectedNode.Tag);

                    if ( tmpConfigEntry.GetConfigClass().GetConfigType() == ConfigType.Service )
                    {
                        tmpConfigEntry.SetConfigurationValueBool(null, "bServiceEnabled", bEnabled);
                        TVMain.SelectedNode.ImageKey = GetTreeviewImageService(tmpConfigEntry);
                        TVMain.SelectedNode.SelectedImageKey = GetTreeviewImageService(tmpConfigEntry);
                    }
                    else if ( tmpConfigEntry.GetConfigClass().GetConfigType() == ConfigType.Action )
                    {
                        tmpConfigEntry.SetConfigurationValueBool(null, "bActionEnabled", bEnabled);
                        TVMain.SelectedNode.ImageKey = GetTreeviewImageAction(tmpConfigEntry);
                        TVMain.SelectedNode.SelectedImageKey = GetTreeviewImageAction(tmpConfigEntry);
                    }

                    SetEnableStatus(bEnabled);
                    // Marks the entry as changed before the form-wide flag is set.
                    tmpConfigEntry.SetConfigValuesChanged(true, false);
                    SetConfigHasChanged(true);
                }
            }
        }



        private void mnuKillService_Click(object sender, System.EventArgs e)
        {
            // All confirmation and process handling is done by ConfirmAndKillServiceProcesses.
            ConfirmAndKillServiceProcesses();
        }

        private void mnuOpenWindowsServices_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Opens the Windows Services console; a failure to launch it is logged.
                System.Diagnostics.Process.Start("services.msc");
            }
            catch ( Exception ex )
            {
                CMisc.HandleException("mnuOpenWindowsServices_Click", ex, false);
            }
        }

        private void mnuNetworkDiscovery_Click(object sender, System.EventArgs e)
        {
            // Shown modally; the dialog result is not used.
            frmToolsNetworkDiscovery myForm = new frmToolsNetworkDiscovery();
            DialogResult myRes = myForm.ShowDialog(this);
        }


        private void mnuSendSyslogTestMsg_Click(object sender, System.EventArgs e)
        {
            // Shown modeless, owned by the main form and positioned relative to it.
            frmToolsSendSyslog myForm = new frmToolsSendSyslog();
            CMisc.SetFormStartPosition(myForm, this);
            myForm.Show(this);
        }

        private void passiveSyslogReceiverToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // Same modeless pattern as the syslog test tool.
            frmToolsPassiveSyslog myForm = new frmToolsPassiveSyslog();
            CMisc.SetFormStartPosition(myForm, this);
            myForm.Show(this);
        }

        /// <summary>
        /// The clicked item's Tag holds a template name, which is applied only when the current MDI
        /// child is exactly a frmConfig. Otherwise an exception is thrown and caught here, ending
        /// only in debug output.
        /// </summary>
        private void myConfigureForItem_Click(object sender, System.EventArgs e)
        {
            try 
            {
                ToolStripItem s = (ToolStripItem)sender;
			
                string szTemplate = (string)s.Tag;

                if ( myCurrentMDIChild.GetType() == typeof(frmConfig) )
                    ((frmConfig)myCurrentMDIChild).InitControlsByTemplate(szTemplate);
                else
                    throw new Exception("INVALID FORM OPENED");
            }
            catch ( Exception ex )
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        /// <summary>
        /// The clicked item's Tag holds a source CConfigEntry. Its values are copied into the entry
        /// being edited, the form's fields are refilled, and the configuration is marked changed.
        /// </summary>
        private void myCopyFromItem_Click(object sender, System.EventArgs e)
        {
            try 
            {
                ToolStripItem s = (ToolStripItem)sender;
			
                CConfigEntry myEntry = (CConfigEntry)s.Tag;

                if ( myCurrentMDIChild.GetType() == typeof(frmConfig) )
                {
                    frmConfig myFrmConfig = (frmConfig)myCurrentMDIChild;

                    CConfigEntry myNewConfig = myFrmConfig.GetConfigEntry();

                    myEntry.CopyInto(myNewConfig);

                    myFrmConfig.FillConfigurationValues(null, null);

                    SetConfigHasChanged(true);
                }
                else
                    throw new Exception("INVALID FORM OPENED");
            }
            catch ( Exception ex )
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        private void mnuHelpContent_Click(object sender, System.EventArgs e)
        {
            // All three help entries open the same Globals.szHelpFile, differing only in the
            // navigator used.
            Help.ShowHelp(this, Globals.szHelpFile);
        }

        private void mnuHelpIndex_Click(object sender, System.EventArgs e)
        {
            Help.ShowHelpIndex(this, Globals.szHelpFile);
        }

        private void mnuHelpSearch_Click(object sender, System.EventArgs e)
        {
            // HelpNavigator.Find with an empty keyword opens the help file's search page.
            Help.ShowHelp(this, Globals.szHelpFile, HelpNavigator.Find, "");
        }

        /// <summary>
        /// After the connect dialog closes, this handler throws ReloadException whatever the dialog
        /// result was.
        /// </summary>
        private void btnConnect_Click(object sender, System.EventArgs e)
        {
            frmToolsConnect myForm = new frmToolsConnect();
            DialogResult myRes = myForm.ShowDialog(this);
            throw new ReloadException();
        }

        /// <summary>
        /// Clears Globals.szRegRemoteName and then throws ReloadException, as the connect handler
        /// does.
        /// </summary>
        private void btnLocal_Click(object sender, System.EventArgs e)
        {
            Globals.szRegRemoteName = "";
            throw new ReloadException();
        }

        /// <summary>
        /// Follows OwnerItem up recursively to the top item and returns that item's Owner; for
        /// example, sub-sub-item, then sub-item, then top item, then the owning strip. The cast
        /// throws if that top owner is not a ContextMenuStrip.
        /// </summary>
        private ContextMenuStrip mnuInsertGetRootNode(ToolStripItem myTsMenuItem)
        {
            if ( myTsMenuItem.OwnerItem != null )
                return mnuInsertGetRootNode(myTsMenuItem.OwnerItem);

            return (ContextMenuStrip)myTsMenuItem.Owner;
        }

    }
}
