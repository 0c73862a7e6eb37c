/*
 * Drives the main window's view of one Windows service and handles several toolbar and menu
 * commands. Status reads go through a shared ServiceController that is rebuilt whenever a poll
 * fails. Flags kept by the form record a stop or start the client asked for, so the display can
 * show Stopping or Starting while the service manager still reports the old state. Poll failures
 * lengthen the timer interval step by step and turn the service manager's error kind into button
 * states, a resource key with English fallback text, and a colored status icon. The remaining
 * methods refresh license, enable, test-mode and connection labels, and save, reset or default the
 * configuration shown in the active MDI child.
 */
using System;
using System.Drawing;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using System.ServiceProcess;

namespace telvizo.configuration.client
{
    public partial class frmMainTemplate : System.Windows.Forms.Form
    {
        /// <summary>
        /// Returns true only if service processes were found, the dialog result is OK and
        /// KillServiceProcesses reports success; with no processes it shows no dialog and returns
        /// false.
        /// </summary>
        private bool ConfirmAndKillServiceProcesses()
        {
            if (!HasServiceProcesses())
                return false;

            // The English strings are fallbacks, used when the resource key has no localized text.
            DialogResult confirmResult = CMisc.MyMessageBox(this,
                CLanguage.GetStringFromRessource("szKillServiceConfirmTitle", "Kill service process?", myResources),
                CLanguage.GetStringFromRessource("szKillServiceConfirmMsg",
                    "This will forcibly terminate the background service process. Unsaved data may be lost. Continue?", myResources),
                false, "", MessageBoxIcon.Exclamation, MessageBoxButtons.YesNo);
            // Any result other than OK aborts the kill and returns false without touching a
            // process.
            if (confirmResult != DialogResult.OK)
                return false;

            return KillServiceProcesses(true);
        }
        /// <summary>
        /// Updates the client pending flags from a service manager status; PausePending,
        /// ContinuePending and Paused change nothing. The wait-active checks keep a flag that a
        /// wait loop still relies on. For example, just after a start request the service can still
        /// report Stopped, so clearing the start flag then would stop
        /// ApplyClientPendingServiceDisplay from showing Starting.
        /// </summary>
        private void ReconcileClientPendingFlagsFromScm(ServiceControllerStatus status)
        {
            if (status == ServiceControllerStatus.StopPending)
            {
                m_bClientStopInProgress = true;
            }
            else if (status == ServiceControllerStatus.StartPending)
            {
                m_bClientStartInProgress = true;
            }
            else if (status == ServiceControllerStatus.Stopped)
            {
                m_bClientStopInProgress = false;
                // During a start wait, Stopped is the expected pre-start state, so the start flag
                // stays set.
                if (!m_bServiceStartWaitActive)
                {
                    m_bClientStartInProgress = false;
                }
            }
            else if (status == ServiceControllerStatus.Running)
            {
                // During a stop wait, Running is the expected pre-stop state, so the stop flag
                // stays set.
                if (!m_bServiceStopWaitActive)
                {
                    m_bClientStopInProgress = false;
                }
                m_bClientStartInProgress = false;
            }
        }
        /// <summary>
        /// Refreshes the shared controller and reconciles the flags. With no service name, or when
        /// the query throws, both flags are cleared so nothing shows as pending for a service that
        /// cannot be read.
        /// </summary>
        private void SyncClientPendingFlagsFromScm()
        {
            if (!EnsureServiceController())
            {
                m_bClientStopInProgress = false;
                m_bClientStartInProgress = false;
                return;
            }

            try
            {
                myServiceController.Refresh();
                ReconcileClientPendingFlagsFromScm(myServiceController.Status);
            }
            catch
            {
                m_bClientStopInProgress = false;
                m_bClientStartInProgress = false;
            }
        }

        /// <summary>
        /// Replaces the shown state only while a WaitForService* loop is active and the client
        /// asked for that transition. Example: a stop was requested and the service still reports
        /// Running, so the display becomes StopPending with a yellow icon and Start, Stop and Kill
        /// all disabled. In every other case the values are left as passed in.
        /// </summary>
        private void ApplyClientPendingServiceDisplay(ref ServiceControllerStatus? statusForDisplay, ref bool bStart, ref bool bStop,
            ref bool bKill, ref string szStatusKey, ref string szStatusFallback, ref ServiceStatusIconKind iconKind)
        {
            // Pending fallback only in WaitForService* stop-wait / start-wait windows.
            if (m_bServiceStopWaitActive && m_bClientStopInProgress && statusForDisplay == ServiceControllerStatus.Running)
            {
                statusForDisplay = ServiceControllerStatus.StopPending;
                bStart = false;
                bStop = false;
                bKill = false;
                szStatusKey = "szServiceStatusStopping";
                szStatusFallback = "Service: Stopping";
                iconKind = ServiceStatusIconKind.Yellow;
            }
            else if (m_bServiceStartWaitActive && m_bClientStartInProgress && statusForDisplay == ServiceControllerStatus.Stopped)
            {
                statusForDisplay = ServiceControllerStatus.StartPending;
                bStart = false;
                bStop = false;
                bKill = false;
                szStatusKey = "szServiceStatusStarting";
                szStatusFallback = "Service: Starting";
                iconKind = ServiceStatusIconKind.Yellow;
            }
        }
        /// <summary>
        /// Handles a failed status poll. The exception is logged only until
        /// m_bServiceStatusWarningLogged is set, so repeated failures do not flood the log. The
        /// controller is dropped so EnsureServiceController builds a new one on the next poll, and
        /// the timer interval is lengthened.
        /// </summary>
        private void HandleServicePollException(Exception ex, ServiceScmErrorKind scmError, bool bProcessRunning,
            ref bool bStart, ref bool bStop, ref bool bKill, ref string szStatusKey, ref string szStatusFallback, ref ServiceStatusIconKind iconKind)
        {
            if (!m_bServiceStatusWarningLogged)
            {
                CMisc.HandleException("TimerService_Tick frmMain", ex, false);
                m_bServiceStatusWarningLogged = true;
            }
            myServiceController = null;
            m_nServiceControlBlockedRecoveryPolls = 0;
            ApplyServicePollBackoff();

            // A service process that is alive while the service manager cannot report it is shown
            // orange, and only Kill is offered. Access denied is excluded because the service may
            // then be running normally and simply be unreadable.
            if (bProcessRunning && scmError != ServiceScmErrorKind.AccessDenied)
            {
                bKill = true;
                bStart = false;
                bStop = false;
                szStatusKey = "szServiceStatusProcessWithoutService";
                szStatusFallback = "Service: Process running without service";
                iconKind = ServiceStatusIconKind.Orange;
                return;
            }

            bStart = false;
            bStop = false;
            bKill = false;
            iconKind = ServiceStatusIconKind.Orange;

            switch (scmError)
            {
                case ServiceScmErrorKind.NotInstalled:
                    szStatusKey = "szServiceStatusUnavailableNotInstalled";
                    szStatusFallback = "Service: Not installed";
                    break;
                case ServiceScmErrorKind.AccessDenied:
                    szStatusKey = "szServiceStatusUnavailableAccessDenied";
                    szStatusFallback = "Service: Cannot query service (access denied)";
                    break;
                default:
                    // For other errors, an installed service is shown as Unavailable with Start
                    // enabled, so the user can try to bring it up again.
                    if (IsServiceInstalled())
                    {
                        bStart = true;
                        szStatusKey = "szServiceStatusUnavailableWin32";
                        szStatusFallback = "Service: Unavailable";
                    }
                    else
                    {
                        szStatusKey = "szServiceStatusUnavailableNotInstalled";
                        szStatusFallback = "Service: Not installed";
                    }
                    break;
            }
        }
        // Polling intervals after failed status queries, in milliseconds; the first is the normal one.
        private static readonly int[] ServicePollBackoffIntervalsMs = { 1000, 2000, 5000, 10000, 30000 };

        /// <summary>
        /// Sets the timer to the interval at the current backoff index, then moves the index up by
        /// one until it reaches the last entry. Example: the first failure gives 1000 ms and index
        /// 1, the second 2000 ms. From the fifth failure on, every poll waits 30000 ms.
        /// </summary>
        private void ApplyServicePollBackoff()
        {
            var nIndex = m_nServicePollBackoffIndex;
            // Clamps the index so a value beyond the table cannot index past its end.
            if (nIndex >= ServicePollBackoffIntervalsMs.Length)
                nIndex = ServicePollBackoffIntervalsMs.Length - 1;
            TimerService.Interval = ServicePollBackoffIntervalsMs[nIndex];
            if (m_nServicePollBackoffIndex < ServicePollBackoffIntervalsMs.Length - 1)
                m_nServicePollBackoffIndex++;
        }
        /// <summary>
        /// A running service process counts as orphaned when the service manager returned an error
        /// or reports Stopped. Running, every pending state, Paused and a null status all return
        /// false.
        /// </summary>
        private static bool IsOrphanServiceProcess(ServiceControllerStatus? status, ServiceScmErrorKind scmError, bool bProcessRunning)
        {
            if (!bProcessRunning)
                return false;
            if (scmError != ServiceScmErrorKind.None)
                return true;
            if (status == ServiceControllerStatus.Stopped)
                return true;
            if (status == ServiceControllerStatus.Running)
                return false;
            if (status == ServiceControllerStatus.StartPending
                || status == ServiceControllerStatus.StopPending
                || status == ServiceControllerStatus.PausePending
                || status == ServiceControllerStatus.ContinuePending)
                return false;
            if (status == ServiceControllerStatus.Paused)
                return false;
            return false;
        }

        private bool IsServiceProcessRunning()
        {
            return HasServiceProcesses();
        }
        /// <summary>
        /// Scans every installed service for a case-insensitive name match and disposes each
        /// controller as it goes, including the one that matched. A missing name or any enumeration
        /// error returns false.
        /// </summary>
        private bool IsServiceInstalled()
        {
            if (string.IsNullOrEmpty(m_szServiceName))
                return false;

            try
            {
                foreach (ServiceController svc in ServiceController.GetServices())
                {
                    try
                    {
                        if (string.Equals(svc.ServiceName, m_szServiceName, StringComparison.OrdinalIgnoreCase))
                            return true;
                    }
                    finally
                    {
                        svc.Dispose();
                    }
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Lazily creates the shared controller for m_szServiceName. It returns false only when
        /// none exists and no service name is set.
        /// </summary>
        private bool EnsureServiceController()
        {
            if (myServiceController == null && !string.IsNullOrEmpty(m_szServiceName))
            {
                myServiceController = new ServiceController();
                myServiceController.ServiceName = m_szServiceName;
            }
            return myServiceController != null;
        }

        /// <summary>
        /// Reads the status through a new, short-lived controller, so the value is not a cached
        /// one. On failure status is left as Stopped, so callers must check the return value before
        /// using it.
        /// </summary>
        private bool TryQueryFreshServiceStatus(out ServiceControllerStatus status)
        {
            status = ServiceControllerStatus.Stopped;
            if (string.IsNullOrEmpty(m_szServiceName))
                return false;

            try
            {
                using (var fresh = new ServiceController(m_szServiceName))
                {
                    fresh.Refresh();
                    status = fresh.Status;
                }
                // Also refreshes the shared controller so its cached Status catches up. A failure
                // here is ignored because the fresh value has already been read.
                if (myServiceController != null)
                {
                    try
                    {
                        myServiceController.Refresh();
                    }
                    catch
                    {
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// False both when the query fails and when the state differs, so an unreadable service
        /// never counts as having reached the target.
        /// </summary>
        private bool ServiceReachedTargetStatus(ServiceControllerStatus targetStatus)
        {
            ServiceControllerStatus status;
            return TryQueryFreshServiceStatus(out status) && status == targetStatus;
        }

        /// <summary>
        /// Polls until the fresh status equals the target or timeoutSeconds elapse, with one last
        /// check after the deadline. A service that reaches the target during the final sleep is
        /// still reported as a success.
        /// </summary>
        private bool WaitForServiceControlTarget(ServiceControllerStatus targetStatus, int timeoutSeconds, CWaitWindowHelper waitHelper)
        {
            if (ServiceReachedTargetStatus(targetStatus))
                return true;

            // The deadline uses UTC, so a local clock change during the wait does not move it.
            DateTime nDeadline = DateTime.UtcNow.AddSeconds(timeoutSeconds);
            while (DateTime.UtcNow < nDeadline)
            {
                if (ServiceReachedTargetStatus(targetStatus))
                    return true;

                // Pumps messages and runs the status timer handler directly, so the window keeps
                // repainting and shows live status while this loop blocks the UI thread.
                Application.DoEvents();
                TimerService_Tick(null, null);
                System.Threading.Thread.Sleep(ServiceProcessKillSettleMs);
            }
            return ServiceReachedTargetStatus(targetStatus);
        }
        /// <summary>
        /// Picks the resource key for the tooltip on a disabled service button. The checks go
        /// orphan, then access denied, then not installed, then pending or paused state, then a
        /// generic key. Example: a running process with an AccessDenied error gets the orphan key,
        /// because IsOrphanServiceProcess is checked first. This method must stay in step with
        /// GetServiceDisabledHintFallback.
        /// </summary>
        private static string GetServiceDisabledHintKey(
            ServiceControllerStatus? status,
            ServiceScmErrorKind scmError,
            bool bProcessRunning,
            bool bStart,
            bool bStop)
        {
            if (IsOrphanServiceProcess(status, scmError, bProcessRunning))
                return "szServiceButtonDisabledOrphan";

            if (scmError == ServiceScmErrorKind.AccessDenied)
                return "szServiceButtonDisabledNoAccess";

            if (scmError == ServiceScmErrorKind.NotInstalled)
                return "szServiceButtonDisabledNotInstalled";

            if (status.HasValue)
            {
                switch (status.Value)
                {
                    case ServiceControllerStatus.StopPending:
                        return "szServiceButtonDisabledStopping";
                    case ServiceControllerStatus.StartPending:
                        return "szServiceButtonDisabledStarting";
                    case ServiceControllerStatus.Paused:
                        return "szServiceButtonDisabledPaused";
                    case ServiceControllerStatus.PausePending:
                        return "szServiceButtonDisabledPausing";
                    case ServiceControllerStatus.ContinuePending:
                        return "szServiceButtonDisabledResuming";
                }
            }

            return "szServiceButtonDisabledInProgress";
        }

        /// <summary>
        /// English text for the same cases, in the same order, as GetServiceDisabledHintKey, used
        /// when the key has no localized string.
        /// </summary>
        private static string GetServiceDisabledHintFallback(
            ServiceControllerStatus? status,
            ServiceScmErrorKind scmError,
            bool bProcessRunning,
            bool bStart,
            bool bStop)
        {
            if (IsOrphanServiceProcess(status, scmError, bProcessRunning))
                return "Service process is running without Windows service control — use Kill service from the Tools menu";

            if (scmError == ServiceScmErrorKind.AccessDenied)
                return "Cannot control the service — try running the Configuration Client as administrator";

            if (scmError == ServiceScmErrorKind.NotInstalled)
                return "The Windows service is not installed";

            if (status.HasValue)
            {
                switch (status.Value)
                {
                    case ServiceControllerStatus.StopPending:
                        return "Service is stopping — please wait";
                    case ServiceControllerStatus.StartPending:
                        return "Service is starting — please wait";
                    case ServiceControllerStatus.Paused:
                        return "Service is paused (reloading configuration) — Stop and Restart are disabled until reload completes";
                    case ServiceControllerStatus.PausePending:
                        return "Service is pausing — please wait";
                    case ServiceControllerStatus.ContinuePending:
                        return "Service is resuming — please wait";
                }
            }

            return "Service control is temporarily unavailable";
        }
        /// <summary>
        /// A null status and Running or Stopped each map to a distinct key; any value not listed
        /// falls back to the Unknown key.
        /// </summary>
        private static string GetServiceStatusResourceKey(ServiceControllerStatus? status)
        {
            if (status.HasValue)
            {
                switch (status.Value)
                {
                    case ServiceControllerStatus.Running:
                        return "szServiceStatusRunning";
                    case ServiceControllerStatus.Stopped:
                        return "szServiceStatusStopped";
                    case ServiceControllerStatus.StopPending:
                        return "szServiceStatusStopping";
                    case ServiceControllerStatus.StartPending:
                        return "szServiceStatusStarting";
                    case ServiceControllerStatus.Paused:
                        return "szServiceStatusPaused";
                    case ServiceControllerStatus.PausePending:
                        return "szServiceStatusPausing";
                    case ServiceControllerStatus.ContinuePending:
                        return "szServiceStatusResuming";
                }
            }

            return "szServiceStatusUnknown";
        }

        /// <summary>
        /// Mirrors GetServiceStatusResourceKey case for case with English text.
        /// </summary>
        private static string GetServiceStatusFallback(ServiceControllerStatus? status)
        {
            if (status.HasValue)
            {
                switch (status.Value)
                {
                    case ServiceControllerStatus.Running:
                        return "Service: Running";
                    case ServiceControllerStatus.Stopped:
                        return "Service: Stopped";
                    case ServiceControllerStatus.StopPending:
                        return "Service: Stopping";
                    case ServiceControllerStatus.StartPending:
                        return "Service: Starting";
                    case ServiceControllerStatus.Paused:
                        return "Service: Paused (Reloading)";
                    case ServiceControllerStatus.PausePending:
                        return "Service: Pausing";
                    case ServiceControllerStatus.ContinuePending:
                        return "Service: Resuming";
                }
            }

            return "Service: Unknown";
        }

        /// <summary>
        /// Running maps to green, Stopped to red, and every other state to yellow. Orange is
        /// reachable only through the ServiceStatusIconKind overload.
        /// </summary>
        private static Bitmap GetStatusCircleBitmap(ServiceControllerStatus status)
        {
            if (status == ServiceControllerStatus.Running)
                return GetStatusCircleBitmap(ServiceStatusIconKind.Green);
            if (status == ServiceControllerStatus.Stopped)
                return GetStatusCircleBitmap(ServiceStatusIconKind.Red);
            return GetStatusCircleBitmap(ServiceStatusIconKind.Yellow);
        }

        /// <summary>
        /// Each color's bitmap is created on first use and kept in a static field, so all callers
        /// share one instance. Disposing a returned bitmap would break later uses of it.
        /// </summary>
        private static Bitmap GetStatusCircleBitmap(ServiceStatusIconKind iconKind)
        {
            switch (iconKind)
            {
                case ServiceStatusIconKind.Green:
                    if (_statusCircleGreen == null)
                        _statusCircleGreen = CreateStatusCircleBitmap(Color.FromArgb(0, 180, 80));
                    return _statusCircleGreen;
                case ServiceStatusIconKind.Red:
                    if (_statusCircleRed == null)
                        _statusCircleRed = CreateStatusCircleBitmap(Color.FromArgb(220, 50, 50));
                    return _statusCircleRed;
                case ServiceStatusIconKind.Orange:
                    if (_statusCircleOrange == null)
                        _statusCircleOrange = CreateStatusCircleBitmap(Color.FromArgb(255, 140, 0));
                    return _statusCircleOrange;
                default:
                    if (_statusCircleYellow == null)
                        _statusCircleYellow = CreateStatusCircleBitmap(Color.FromArgb(255, 200, 0));
                    return _statusCircleYellow;
            }
        }

        /// <summary>
        /// Draws a 12x12 transparent bitmap holding a 10-pixel circle inset by one pixel, so the
        /// anti-aliased edge and the outline stay inside the bounds. The outline is black at alpha
        /// 128.
        /// </summary>
        private static Bitmap CreateStatusCircleBitmap(Color color)
        {
            var bmp = new Bitmap(12, 12);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                g.Clear(Color.Transparent);
                using (SolidBrush brush = new SolidBrush(color))
                {
                    g.FillEllipse(brush, 1, 1, 10, 10);
                }
                using (Pen pen = new Pen(Color.FromArgb(128, Color.Black), 1.0f))
                {
                    g.DrawEllipse(pen, 1, 1, 10, 10);
                }
            }
            return bmp;
        }

        /// <summary>
        /// Shows enabled or disabled through both the localized text and the icon.
        /// </summary>
        private void SetEnableStatus(bool bStatus)
        {
            if (bStatus)
            {
                this.tbCbEnabled.Text = CLanguage.GetStringFromRessource("szEnabled", "Enabled", myResources);
                this.lblStatusEnabled.Image = global::telvizo.configuration.client.Properties.Resources.check2;
            }
            else
            {
                this.tbCbEnabled.Text = CLanguage.GetStringFromRessource("szDisabled", "Disabled", myResources);
                this.lblStatusEnabled.Image = global::telvizo.configuration.client.Properties.Resources.forbidden;
            }
        }

        /// <summary>
        /// Same pattern as SetEnableStatus, for test mode.
        /// </summary>
        private void SetTestmode(bool bTestmode)
        {
            if (bTestmode)
            {
                this.tbCbTestMode.Text = CLanguage.GetStringFromRessource("szTestmodeEnabled", "Enabled (Testmode)", myResources);
                this.lblTestmode.Image = global::telvizo.configuration.client.Properties.Resources.debug_ok;
            }
            else
            {
                this.tbCbTestMode.Text = CLanguage.GetStringFromRessource("szTestmodeDisabled", "Disabled (Testmode)", myResources);
                this.lblTestmode.Image = global::telvizo.configuration.client.Properties.Resources.debug_stop;
            }
        }

        public void UpdateLicenseLabel()
        {
            lblLicenseStatus.Text = Globals.myLicenseHelper.GetLicenseStatusAsString();
            UpdateLicenseInvalidBanner();
        }

        /// <summary>
        /// The banner is hidden when the kind is None. Any other kind that is neither NoLicenseData
        /// nor KeyWrongVersion shows the key-invalid text.
        /// </summary>
        private void UpdateLicenseInvalidBanner()
        {
            LicenseKeyBannerKind kind = CLicense.GetLicenseKeyBannerKind();
            pnlLicenseInvalidBanner.Visible = kind != LicenseKeyBannerKind.None;
            if (kind == LicenseKeyBannerKind.None)
                return;

            string szResourceKey = "szLicenseBannerKeyInvalid";
            if (kind == LicenseKeyBannerKind.NoLicenseData)
                szResourceKey = "szLicenseBannerNoLicenseData";
            else if (kind == LicenseKeyBannerKind.KeyWrongVersion)
                szResourceKey = "szLicenseBannerKeyWrongVersion";

            // The resource key doubles as fallback text, so a missing translation shows the key
            // itself.
            lblLicenseInvalidBanner.Text = CLanguage.GetStringFromRessource(szResourceKey, szResourceKey, myResources);
        }

        public void UpdateConnectedLabel()
        {
            // Without a remote connection, the form is taken to be working on the local machine.
            if (Globals.bRemoteConnected)
                lblRemoteName.Text = Globals.szRegRemoteName;
            else
                lblRemoteName.Text = "localhost";
        }
        public void ToggleConnectionLabels(bool bEnabled)
        {
            this.lblConnected.Visible = bEnabled;
            this.lblRemoteName.Visible = bEnabled;
        }

        /// <summary>
        /// Dispatches on the exact runtime type of the active MDI child, so a subclass of one of
        /// these forms takes the else branch. Each branch writes pending edits only when
        /// m_bConfigChanged is set, then calls SetToolBarSaved(false) and
        /// SetConfigHasChanged(true).
        /// </summary>
        public void tbConfigSave_Click(object sender, EventArgs e)
        {
            try
            {
                if (myCurrentMDIChild != null)
                {
                    if (myCurrentMDIChild.GetType() == typeof(frmConfig))
                    {
                        frmConfig myForm = (frmConfig)myCurrentMDIChild;
                        if (m_bConfigChanged)
                        {
                            this.Cursor = Cursors.WaitCursor;
                            // Copies the control values into the form's config entry. The two
                            // change checks below only log which part changed.
                            myForm.PullConfigurationValues(null, null);
                            if (myForm.GetConfigEntry().GetDataValuesChanged())
                                CDebugHelper.DebugOutput("Data Settings Changed for " + myForm.GetConfigEntry().GetDisplayName(), "tbConfigSave_Click", "Info");
                            if (myForm.GetConfigEntry().GetConfigValuesChanged())
                                CDebugHelper.DebugOutput("Config Settings Changed for " + myForm.GetConfigEntry().GetDisplayName(), "tbConfigSave_Click", "Info");
                            SetToolBarSaved(false);
                            SetConfigHasChanged(true);
                        }
                    }
                    else if (myCurrentMDIChild.GetType() == typeof(frmFilters))
                    {
                        frmFilters myForm = (frmFilters)myCurrentMDIChild;
                        if (m_bConfigChanged)
                        {
                            this.Cursor = Cursors.WaitCursor;
                            myForm.SaveFilterChanges();
                            SetToolBarSaved(false);
                            SetConfigHasChanged(true);
                        }
                    }
                    else if (myCurrentMDIChild.GetType() == typeof(frmComment))
                    {
                        frmComment myForm = (frmComment)myCurrentMDIChild;
                        if (m_bConfigChanged)
                        {
                            this.Cursor = Cursors.WaitCursor;
                            myForm.SaveComments();
                            TreeNode selectedNode = TVMain.SelectedNode;
                            // Appends the marker only when it is not already there, so repeated
                            // saves do not stack it. This assumes a tree node is selected while a
                            // comment form is active.
                            selectedNode.Text += selectedNode.Text.EndsWith("🗋") ? "" : " 🗋";
                            selectedNode.BackColor = Color.LightYellow;
                            SetToolBarSaved(false);
                            SetConfigHasChanged(true);
                        }
                    }
                    else
                    {
                        SetToolBarSaved(false);
                    }
                }
            }
            catch (Exception ex)
            {
                // A value that must be unique, or a number the setting refuses, has already been
                // reported by its check and is passed over silently; any other error is reported.
                if (ex.Message != "ERROR_VALUE_NOT_UNIQUE" && ex.Message != "ERROR_INVALID_NUMBER")
                    CMisc.HandleException("tbConfigSave_Click LeftClick frmMain", ex);
            }
            finally
            {
                // Runs in finally so the wait cursor is cleared even after an error.
                this.Cursor = Cursors.Default;
            }
        }

        private void tbComments_Click(object sender, EventArgs e)
        {
            try
            {
                // The button's Tag carries the item whose comments are opened. With no Tag, the
                // click does nothing.
                if (tbComments.Tag != null)
                {
                    OpenCommentsForm(tbComments.Tag);
                }
            }
            catch (Exception ex)
            {
                CMisc.HandleException("tbComments_Click LeftClick frmMain", ex);
            }
        }

        private void tbDebug_Click(object sender, EventArgs e)
        {
            try
            {
                OpenDebugView();
            }
            catch (Exception ex)
            {
                CMisc.HandleException("tbDebug_Click LeftClick frmMain", ex);
            }
        }

        private void tbSettings_Click(object sender, EventArgs e)
        {
            try
            {
                if (tbSettings.Tag != null)
                {
                    // The Tag is cast directly, so a Tag of another type throws and is reported by
                    // the catch below.
                    OpenConfigurationForm((CConfigEntry)tbSettings.Tag);
                }
            }
            catch (Exception ex)
            {
                CMisc.HandleException("tbSettings_Click LeftClick frmMain", ex);
            }
        }

        /// <summary>
        /// Has no try/catch, unlike the other toolbar handlers, so an exception here goes up to the
        /// caller. Children of any other type are ignored.
        /// </summary>
        private void tbConfigReset_Click(object sender, EventArgs e)
        {
            if (myCurrentMDIChild != null)
            {
                if (myCurrentMDIChild.GetType() == typeof(frmConfig))
                {
                    frmConfig myForm = (frmConfig)myCurrentMDIChild;
                    SetToolBarSaved(false);
                    // Refills the form's controls through FillConfigurationValues.
                    myForm.FillConfigurationValues(null, null);
                }
                else if (myCurrentMDIChild.GetType() == typeof(frmFilters))
                {
                    frmFilters myForm = (frmFilters)myCurrentMDIChild;
                    myForm.InitFilters();
                    SetToolBarSaved(false);
                    SetToolBarSaved(false);
                }
            }
        }

        private void tbConfigDefault_Click(object sender, EventArgs e)
        {
            try
            {
                // A missing Tag, or one that is not a CConfigEntry, ends the click silently.
                var resetConfigEntry = tbConfigDefault.Tag as CConfigEntry;
                if (resetConfigEntry == null)
                    return;

                ConfigType configType = resetConfigEntry.GetConfigClass().GetConfigType();
                // Only Service and Action entries have a default to reset to; other config types
                // are ignored.
                if (configType != ConfigType.Service && configType != ConfigType.Action)
                    return;

                TreeNode selectedNode = TVMain.SelectedNode;
                // If the selected node does not carry this entry, the tree is searched for the
                // node that does. No match leaves the configuration untouched.
                if (selectedNode == null || selectedNode.Tag != resetConfigEntry)
                    selectedNode = FindTreeNodeByTag(TVMain.Nodes, resetConfigEntry);
                if (selectedNode == null)
                    return;

                ResetConfigEntryToDefault(selectedNode, configType);
            }
            catch (Exception ex)
            {
                CMisc.HandleException("tbConfigDefault_Click LeftClick frmMain", ex);
            }
        }

        /// <summary>
        /// Runs only when the dialog returns OK. It closes the open forms first, then clears the
        /// whole configuration and rebuilds it with general settings and one rule set holding a
        /// single rule. After saving, it rebuilds the tree and the context menus from the new data.
        /// </summary>
        private void resetToDefaultToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (CMisc.MyMessageBox(Globals.myMainForm, CLanguage.GetStringFromRessource("szResetDefaultTitle", "szResetDefaultTitle", myResources),
                CLanguage.GetStringFromRessource("szResetDefaultText", "szResetDefaultText", myResources),
                false, "", MessageBoxIcon.Exclamation, MessageBoxButtons.OKCancel) == DialogResult.OK)
            {
                try
                {
                    this.Cursor = Cursors.WaitCursor;
                    // Forms are cleaned up before the reset, so none keeps editing an entry that
                    // ResetConfiguration discards.
                    CleanupForms();
                    Globals.myConfiguration.ResetConfiguration();
                    Globals.myConfiguration.InitGeneralSettings();
                    CConfigRuleSet myRuleSet = new CConfigRuleSet("Default RuleSet");
                    myRuleSet.SetConfigParent(Globals.myConfiguration);
                    CConfigRule myRule = myRuleSet.CreateAndAddRule("Default Rule");
                    Globals.myConfiguration.GetConfigsRuleSets().Add(myRuleSet);
                    // Saves before rebuilding the tree, so the tree is built from the
                    // configuration that was just written.
                    Globals.myConfiguration.SaveConfiguration();
                    InitTreeView();
                    InitContextMenus(myConfiguration);
                }
                catch (Exception ex)
                {
                    // Any error is reported through HandleException with its flag set to true, and
                    // the cursor is restored in finally.
                    CMisc.HandleException("resetToDefault", ex, true);
                }
                finally
                {
                    this.Cursor = Cursors.Default;
                }
            }
        }
    }
}
