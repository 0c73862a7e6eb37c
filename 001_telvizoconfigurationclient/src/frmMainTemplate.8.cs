/*
 * Imports a configuration file into the editor from three menu commands: a .cfg file, a YAML file,
 * or a legacy XML or .mwx file. The .cfg and YAML handlers first ask for an import scope through
 * frmImportConfigScope, then all three pick a file, show a wait window and call the matching
 * Globals import function. A false return from that function is raised as an exception, so success
 * and failure each end in their own message box. Afterwards the tree view and context menus are
 * rebuilt from myConfiguration and the cursor is restored, whatever the outcome.
 */
using System;

namespace telvizo.configuration.client {
    public partial class frmMainTemplate : System.Windows.Forms.Form {

        /// <summary>
        /// Asks for the scope before the file, so cancelling the scope dialog returns early with
        /// nothing opened or changed.
        /// </summary>
        private void ImporttelvizoConfigFormatToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Full is only a starting value; it is always overwritten by SelectedScope when
                // the scope dialog returns OK.
                var scope = ConfigImportScope.Full;
                // SelectedScope is copied into scope inside the using block, before the dialog is
                // disposed.
                using (var dlgScope = new frmImportConfigScope())
                {
                    dlgScope.Owner = this;
                    // Any result other than OK, such as Cancel or closing the window, returns
                    // without calling the outer catch.
                    if (dlgScope.ShowDialog(this) != System.Windows.Forms.DialogResult.OK)
                        return;
                    scope = dlgScope.SelectedScope;
                }
                // The .cfg entry is listed first, so it is the default filter; "All Files" lets
                // any extension through to the import call.
                var openFileDialog = new System.Windows.Forms.OpenFileDialog
                {
                    Filter = "Telvizo Config Files (*.cfg)|*.cfg|All Files (*.*)|*.*"
                };
                if (openFileDialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    var name = openFileDialog.FileName;
                    // An empty file name skips the import entirely, leaving the cursor, tree and
                    // configuration untouched.
                    if (name.Length > 0)
                    {
                        // Declared outside the try so the catch can stop the wait window; it is
                        // still null if an exception happens before the assignment.
                        CWaitWindowHelper cWaitWindowHelper = null;
                        try
                        {
                            Cursor = System.Windows.Forms.Cursors.WaitCursor;
                            cWaitWindowHelper = new CWaitWindowHelper
                            {
                                szDetail = CLanguage.GetStringFromRessource("szImportingConfiguration", "szImportingConfiguration", myResources),
                                myParentForm = this
                            };
                            // CheckTimer then DoEvents gives pending window messages a chance to
                            // run before the import blocks this UI thread.
                            cWaitWindowHelper.CheckTimer();
                            System.Windows.Forms.Application.DoEvents();
                            // A false return becomes an exception so that failure takes the same
                            // catch path as an exception from the import itself.
                            if (!Globals.ImportFromTelvizoConfig(name, scope))
                            {
                                throw new Exception(CLanguage.GetStringFromRessource("szImportCfgfailed", "szImportCfgfailed", myResources));
                            }
                            // The configuration is flagged as changed only after the import has
                            // reported success.
                            SetConfigHasChanged(bNew: true);
                            // The wait window is stopped before the success message, which is
                            // modal and waits until the user closes it.
                            cWaitWindowHelper.AbortThread();
                            CMisc.MyMessageBox(this, CLanguage.GetStringFromRessource("szImportConfigTitle", "szImportConfigTitle", myResources), CLanguage.GetStringFromRessource("szImportConfigSuccess", "szImportConfigSuccess", myResources) + name, asStartupConfig: false, "", System.Windows.Forms.MessageBoxIcon.Asterisk, System.Windows.Forms.MessageBoxButtons.OK);
                        }
                        catch (Exception ex2)
                        {
                            if (cWaitWindowHelper != null)
                            {
                                cWaitWindowHelper.AbortThread();
                            }
                            // The failure text is the resource string, the file name, a line
                            // break, then ex2.ToString(), which includes the exception type,
                            // message and stack trace.
                            CMisc.MyMessageBox(this, CLanguage.GetStringFromRessource("szImportConfigTitle", "szImportConfigTitle", myResources), CLanguage.GetStringFromRessource("szImportConfigFailed", "szImportConfigFailed", myResources) + name + "\r\n" + ex2.ToString(), asStartupConfig: false, "", System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxButtons.OK);
                        }
                        finally
                        {
                            // Runs after success and after failure, so the tree and context menus
                            // always reflect myConfiguration as the import left it.
                            InitTreeView();
                            InitContextMenus(myConfiguration);
                            Cursor = System.Windows.Forms.Cursors.Default;
                        }
                    }
                }
            }
            catch (Exception ex3)
            {
                // Catches exceptions from the dialogs and from the inner catch and finally blocks,
                // passing them with a fixed context string.
                CMisc.HandleException("registryfile32BitWindowsToolStripMenuItem_Click LeftClick frmMain", ex3);
            }
        }

        /// <summary>
        /// Same flow as the .cfg handler; only the filter, the import function and the failure
        /// resource key differ.
        /// </summary>
        private void ImporttelvizoYamlFormatToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                var scope = ConfigImportScope.Full;
                using (var dlgScope = new frmImportConfigScope())
                {
                    dlgScope.Owner = this;
                    if (dlgScope.ShowDialog(this) != System.Windows.Forms.DialogResult.OK)
                        return;
                    scope = dlgScope.SelectedScope;
                }
                // One filter entry covers both .yaml and .yml through the semicolon-separated
                // pattern.
                var openFileDialog = new System.Windows.Forms.OpenFileDialog
                {
                    Filter = "YAML Config Files (*.yaml;*.yml)|*.yaml;*.yml|All Files (*.*)|*.*"
                };
                if (openFileDialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    var text = openFileDialog.FileName;
                    if (text.Length > 0)
                    {
                        CWaitWindowHelper cWaitWindowHelper = null;
                        try
                        {
                            Cursor = System.Windows.Forms.Cursors.WaitCursor;
                            cWaitWindowHelper = new CWaitWindowHelper
                            {
                                szDetail = CLanguage.GetStringFromRessource("szImportingConfiguration", "szImportingConfiguration", myResources),
                                myParentForm = this
                            };
                            cWaitWindowHelper.CheckTimer();
                            System.Windows.Forms.Application.DoEvents();
                            // Receives the scope chosen in the dialog, just like the .cfg import.
                            if (!Globals.ImportFromYamlConfig(text, scope))
                            {
                                throw new Exception(CLanguage.GetStringFromRessource("szImportYamlfailed", "szImportYamlfailed", myResources));
                            }
                            SetConfigHasChanged(bNew: true);
                            cWaitWindowHelper.AbortThread();
                            CMisc.MyMessageBox(this, CLanguage.GetStringFromRessource("szImportConfigTitle", "szImportConfigTitle", myResources), CLanguage.GetStringFromRessource("szImportConfigSuccess", "szImportConfigSuccess", myResources) + text, asStartupConfig: false, "", System.Windows.Forms.MessageBoxIcon.Asterisk, System.Windows.Forms.MessageBoxButtons.OK);
                        }
                        catch (Exception ex2)
                        {
                            // The null-conditional call skips AbortThread when the helper was
                            // never created.
                            cWaitWindowHelper?.AbortThread();
                            CMisc.MyMessageBox(this, CLanguage.GetStringFromRessource("szImportConfigTitle", "szImportConfigTitle", myResources), CLanguage.GetStringFromRessource("szImportConfigFailed", "szImportConfigFailed", myResources) + text + "\r\n" + ex2.ToString(), asStartupConfig: false, "", System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxButtons.OK);
                        }
                        finally
                        {
                            // The rebuild runs whether the YAML import succeeded or failed.
                            InitTreeView();
                            InitContextMenus(myConfiguration);
                            Cursor = System.Windows.Forms.Cursors.Default;
                        }
                    }
                }
            }
            catch (Exception ex3)
            {
                CMisc.HandleException("ImporttelvizoYamlFormatToolStripMenuItem_Click", ex3);
            }
        }

        /// <summary>
        /// No scope dialog here: ImportFromXmlLegacyConfig takes only the file name, and the filter
        /// offers .xml and .mwx separately.
        /// </summary>
        private void telvizoXMLFormatLegacyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                var openFileDialog = new System.Windows.Forms.OpenFileDialog
                {
                    Filter = "Telvizo XML Format (*.xml)|*.xml|Telvizo RuleSet XML (*.mwx)|*.mwx|All Files (*.*)|*.*"
                };
                if (openFileDialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    var name = openFileDialog.FileName;
                    if (name.Length > 0)
                    {
                        CWaitWindowHelper cWaitWindowHelper = null;
                        try
                        {
                            Cursor = System.Windows.Forms.Cursors.WaitCursor;
                            cWaitWindowHelper = new CWaitWindowHelper
                            {
                                szDetail = CLanguage.GetStringFromRessource("szImportingConfiguration", "szImportingConfiguration", myResources),
                                myParentForm = this
                            };
                            cWaitWindowHelper.CheckTimer();
                            System.Windows.Forms.Application.DoEvents();
                            // As in the other handlers, a false result is turned into an exception
                            // with the XML-specific message.
                            if (!Globals.ImportFromXmlLegacyConfig(name))
                            {
                                throw new Exception(CLanguage.GetStringFromRessource("szImportXMLfailed", "szImportXMLfailed", myResources));
                            }
                            SetConfigHasChanged(bNew: true);
                            cWaitWindowHelper.AbortThread();
                            CMisc.MyMessageBox(this, CLanguage.GetStringFromRessource("szImportConfigTitle", "szImportConfigTitle", myResources), CLanguage.GetStringFromRessource("szImportConfigSuccess", "szImportConfigSuccess", myResources) + name, asStartupConfig: false, "", System.Windows.Forms.MessageBoxIcon.Asterisk, System.Windows.Forms.MessageBoxButtons.OK);
                        }
                        catch (Exception ex2)
                        {
                            cWaitWindowHelper.AbortThread();
                            CMisc.MyMessageBox(this, CLanguage.GetStringFromRessource("szImportConfigTitle", "szImportConfigTitle", myResources), CLanguage.GetStringFromRessource("szImportConfigFailed", "szImportConfigFailed", myResources) + name + "\r\n" + ex2.ToString(), asStartupConfig: false, "", System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxButtons.OK);
                            // On failure the configuration is reset and LoadConfiguration is
                            // called with null, so the finally block rebuilds the tree from that
                            // state rather than from whatever the failed import left behind.
                            myConfiguration.ResetConfiguration();
                            myConfiguration.LoadConfiguration(null);
                        }
                        finally
                        {
                            // Runs after the reset on failure and after a successful import alike.
                            InitTreeView();
                            InitContextMenus(myConfiguration);
                            Cursor = System.Windows.Forms.Cursors.Default;
                        }
                    }
                }
            }
            catch (Exception ex3)
            {
                CMisc.HandleException("registryfile32BitWindowsToolStripMenuItem_Click LeftClick frmMain", ex3);
            }
        }

        /// <summary>
        /// The components container is disposed only on an explicit dispose (disposing true), then
        /// the base Form releases its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
