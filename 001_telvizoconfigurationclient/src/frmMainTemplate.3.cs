/*
 * Implements the main form's tree-view editing for rules, rule sets, services and actions:
 * drag-and-drop, context-menu construction, add, import, copy, paste, clone, enable/disable and
 * reset-to-default. Each handler changes the configuration model first (rule sets, the service
 * list, a rule's action list) and then the TreeView, so that node tags keep pointing at the model
 * objects. Most handlers work on TVMain.SelectedNode and rely on its position in the tree to find
 * the owning rule or configuration. Handlers that add an entry simulate a click on the new node
 * through TVMain_NodeMouseClick and then call SetConfigHasChanged(true).
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using System.Management;
using System.ServiceProcess;
using System.Net.Sockets;
using System.Linq;

namespace telvizo.configuration.client
{
	public partial class frmMainTemplate : System.Windows.Forms.Form
	{
		/// <summary>
		/// Drag and DropHandler for TreeView, drop one element on another in order to copy or move within the treeview
		/// Should be Ok just about Services and Actions
		/// </summary>
		private void TVMain_DragDrop(object sender, DragEventArgs e)
		{
			// Drops are switched off while this drop is processed, so no second drop can start on
			// a half-updated tree; the finally block turns them back on.
			TVMain.AllowDrop = false;

			// e.X and e.Y are screen coordinates; they must be converted to TreeView client
			// coordinates before GetNodeAt can find the node under the cursor.
			Point pt = TVMain.PointToClient(new Point(e.X, e.Y));
			TreeNode dropNode = TVMain.GetNodeAt(pt);
			TreeNode parentNode = null;
			int nodeIndex = 0;

			// The drag source placed the TreeNode itself in the data object, so its Tag gives the
			// dragged model object.
			TreeNode nDrag = (TreeNode)e.Data.GetData(typeof(TreeNode));
			object cp = null;

			// New WaitWindowHelper to show Wait Screen
			// This Pattern does use a timer that check a boolean variable every second.
			// After this time it does call mpParentForm.Invoke (Delegate Function) to do changes to UI (Show wait screen)
			// CWaitWindowHelper class is ThreadSave ones mpParentForm is set
			// Please do not remove syncronization calls
			CWaitWindowHelper waitWindow = null;

			try
			{
				Cursor = Cursors.WaitCursor;
				
				waitWindow = new CWaitWindowHelper();
				waitWindow.szDetail = CLanguage.GetStringFromRessource("szPerformingDragDrop","szPerformingDragDrop", myResources);
				waitWindow.myParentForm = this;
				// The wait window is started before the model work begins and is stopped in both
				// the catch and the finally blocks.
				waitWindow.CheckTimer();
				Application.DoEvents();  

				/**
				 * SOURCE RULE
				 */
				if(nDrag.Tag.GetType().UnderlyingSystemType.ToString() == "telvizo.configuration.client.CConfigRule"
					&& dropNode.Tag.GetType().UnderlyingSystemType.ToString() == "telvizo.configuration.client.CConfigRule")
				{
					// Rule dropped on rule: both parents are rule sets, so a rule can move between
					// two different rule sets as well as within one.
					CConfigRuleSet myParent = (CConfigRuleSet)((CConfigRule)nDrag.Tag).GetConfigParent();
					CConfigRuleSet myTarget = (CConfigRuleSet)((CConfigRule)dropNode.Tag).GetConfigParent();

					CConfigRule myDRULE = (CConfigRule)dropNode.Tag;
					CConfigRule mySRULE = (CConfigRule)nDrag.Tag;
                    
					// store for new node
					parentNode = dropNode.Parent;
					nodeIndex = dropNode.Index;

					// rule move into himself
					if(myDRULE == mySRULE) return;

					// A rule dropped on itself leaves through the return above; the finally block
					// still restores the cursor and AllowDrop.
					if(e.Effect == DragDropEffects.Move)
					{
						// delete rule
						myParent.DeleteRule(mySRULE);
						myTarget.InsertRule(mySRULE, myDRULE);

					} else if(e.Effect == DragDropEffects.Copy)
					{
						cp = (CConfigRule)mySRULE.Clone();
						myTarget.InsertRule((CConfigRule)cp, myDRULE);
					}
				}
				/**
				 * PROCESSES SOURCE RULE
				 */
				else if(nDrag.Tag.GetType().UnderlyingSystemType.ToString() == "telvizo.configuration.client.CConfigRule"
					&& dropNode.Tag.GetType().UnderlyingSystemType.ToString() == "telvizo.configuration.client.CConfigRuleSet")
				{
					// Rule dropped on a rule set node: here the drop node is the new parent, and
					// the rule is appended rather than inserted at a position.
					CConfigRuleSet myParent = (CConfigRuleSet)((CConfigRule)nDrag.Tag).GetConfigParent();
					CConfigRuleSet myTarget = (CConfigRuleSet)dropNode.Tag;

					CConfigRule mySRULE = (CConfigRule)nDrag.Tag;
   
					// store for new node
					parentNode = dropNode;

					// For Move, the rule is removed from its old set before it is added, so the
					// same object never belongs to two sets at once.
					if(e.Effect == DragDropEffects.Move)
					{
						// delete rule
						myParent.DeleteRule(mySRULE);
						myTarget.AddRule(mySRULE);

					} else if(e.Effect == DragDropEffects.Copy)
					{
						// For Copy, the clone is kept in cp; the tree update after the branches
						// builds the new node from it.
						cp = (CConfigRule)mySRULE.Clone();
						myTarget.AddRule((CConfigRule)cp);					
					}
					// The rule set appends the rule: its node goes last too.
					nodeIndex = myTarget.GetRuleCount() - 1;

				}
				/**
				 * SERVICE
				 */
				else if(nDrag.Tag.GetType().UnderlyingSystemType.ToString() == "telvizo.configuration.client.CConfigEntry"
					&& ((CConfigEntry)nDrag.Tag).GetConfigClass().GetConfigType() == ConfigType.Service
					&& dropNode.Tag.GetType().UnderlyingSystemType.ToString() == "telvizo.configuration.client.CConfigEntry"
					&& ((CConfigEntry)dropNode.Tag).GetConfigClass().GetConfigType() == ConfigType.Service)
				{
					// Here myDSRV holds the dragged service and mySSRV the service it was dropped
					// on; the configuration is taken from the dragged entry.
					CConfigEntry myDSRV = (CConfigEntry)nDrag.Tag;
					CConfigEntry mySSRV = (CConfigEntry)dropNode.Tag;
					
					CConfiguration myConfig = (CConfiguration)myDSRV.GetConfigParent();

					// store for new node
					parentNode = dropNode.Parent;
					nodeIndex = dropNode.Index;

					// For Move, the service is deleted and then re-inserted relative to the drop
					// target, so its node index is rebuilt further down.
					if(e.Effect == DragDropEffects.Move)
					{
						// delete rule
						myConfig.ServiceDelete(myDSRV);
						myConfig.ServiceInsert(myDSRV, mySSRV);

					} else if(e.Effect == DragDropEffects.Copy)
					{
						cp = (CConfigEntry)myDSRV.Clone();
						myConfig.ServiceInsert((CConfigEntry)cp, mySSRV);					
					}

				}
				/**
				 * SERVICE TO USER SERVICES CATEGORY
				 */
				else if(nDrag.Tag.GetType().UnderlyingSystemType.ToString() == "telvizo.configuration.client.CConfigEntry"
					&& ((CConfigEntry)nDrag.Tag).GetConfigClass().GetConfigType() == ConfigType.Service
					&& dropNode.Name == "KEY_SERVICES")
				{
					// Service dropped on the KEY_SERVICES category node: parentNode is the
					// category and nodeIndex stays 0.
					CConfigEntry myDSRV = (CConfigEntry)nDrag.Tag;
					CConfiguration myConfig = (CConfiguration)myDSRV.GetConfigParent();
					
					// store for new node
					parentNode = dropNode;

					if(e.Effect == DragDropEffects.Move)
					{
						// delete rule
						myConfig.ServiceDelete(myDSRV);
						// A null position is passed to ServiceInsert here because there is no
						// service node to place the entry next to.
						myConfig.ServiceInsert(myDSRV, null);

					} else if(e.Effect == DragDropEffects.Copy)
					{
						cp = (CConfigEntry)myDSRV.Clone();
						myConfig.ServiceInsert((CConfigEntry)cp, null);					
					}

				}
				/**
				 * SERVICE ACTION
				 */
				else if(nDrag.Tag.GetType().UnderlyingSystemType.ToString() == "telvizo.configuration.client.CConfigEntry"
					&& ((CConfigEntry)nDrag.Tag).GetConfigClass().GetConfigType() == ConfigType.Action
					&& dropNode.Tag.GetType().UnderlyingSystemType.ToString() == "telvizo.configuration.client.CConfigRule"
					&& dropNode.Name.Contains("ACTIONS"))
				{
					// Action dropped on a rule's ACTIONS node: the drop node's Tag is the target
					// rule, and the source rule is the dragged action's parent.
					CConfigEntry myDACT = (CConfigEntry)nDrag.Tag;

					CConfigRule myDRULE = (CConfigRule)myDACT.GetConfigParent();
					CConfigRule mySRULE = (CConfigRule)dropNode.Tag;
					
					// store for new node
					parentNode = dropNode;

					if(e.Effect == DragDropEffects.Move)
					{
						// delete rule
						myDRULE.RemoveAction(myDACT);
						// A null position is passed to InsertAction, as in the category case for
						// services; nodeIndex stays 0 for the tree.
						mySRULE.InsertAction(myDACT, null);

					} else if(e.Effect == DragDropEffects.Copy)
					{
						cp = (CConfigEntry)myDACT.Clone();
						mySRULE.InsertAction((CConfigEntry)cp, null);					
					}

				}
				/**
				 * SERVICE ACTION
				 */
				else if(nDrag.Tag.GetType().UnderlyingSystemType.ToString() == "telvizo.configuration.client.CConfigEntry"
					&& ((CConfigEntry)nDrag.Tag).GetConfigClass().GetConfigType() == ConfigType.Action
					&& dropNode.Tag.GetType().UnderlyingSystemType.ToString() == "telvizo.configuration.client.CConfigEntry"
					&& ((CConfigEntry)dropNode.Tag).GetConfigClass().GetConfigType() == ConfigType.Action)
				{
					// Action dropped on another action: source and target rules are read from each
					// action's parent, so actions can move between rules.
					CConfigEntry myDACT = (CConfigEntry)nDrag.Tag;
					CConfigEntry mySACT = (CConfigEntry)dropNode.Tag;

					CConfigRule myDRULE = (CConfigRule)myDACT.GetConfigParent();
					CConfigRule mySRULE = (CConfigRule)mySACT.GetConfigParent();
					
					// store for new node
					parentNode = dropNode.Parent;
					nodeIndex = dropNode.Index;

					if(e.Effect == DragDropEffects.Move)
					{
						// delete rule
						myDRULE.RemoveAction(myDACT);
						// The moved action is inserted relative to mySACT, the action it was
						// dropped on, matching the tree position taken from dropNode.Index.
						mySRULE.InsertAction(myDACT, mySACT);

					} else if(e.Effect == DragDropEffects.Copy)
					{
						cp = (CConfigEntry)myDACT.Clone();
						mySRULE.InsertAction((CConfigEntry)cp, mySACT);					
					}

				}
				else
				{ // no operation was performed 
					// Any other pairing, for example a service dropped on a rule, raises this
					// exception; the catch block shows it as an error dialog, so nothing is
					// changed.
					throw new Exception("Drop operation failed for '" + nDrag.Name + "' on '" + dropNode.Name + "'");
				}

				// The tree is updated only after the model change has succeeded; an exception
				// above skips this part and leaves the tree as it was.
				if(e.Effect == DragDropEffects.Move)
				{
					// Remove detaches the dragged node together with its whole subtree, which is
					// then reinserted below.
					nDrag.Remove();
					// Move reuses the dragged node. It is detached first and then goes in before
					// the drop node, as the model inserts it, so the drop node's index is read
					// after the detach. For the drop-on-category branches nodeIndex stays 0, so
					// the node goes in as the first child; on a rule set it goes in last.
					parentNode.Nodes.Insert(dropNode.Parent == parentNode ? dropNode.Index : nodeIndex, nDrag);
				} 
				else if(e.Effect == DragDropEffects.Copy)
				{
					// insert node
					TreeNode cpNode = null;
					// The clone's type decides how its node is built: a rule needs its full
					// subtree of conditions and actions, and an entry needs a single node.
					if (cp.GetType().UnderlyingSystemType.ToString() == "telvizo.configuration.client.CConfigRule")
					{
						// insert node
						cpNode=AddRuleToTreeView((CConfigRule)cp, nDrag.Name+"COPY1" , parentNode);
						cpNode.Tag=cp;
						// Remove detaches the returned node so that the single Insert below puts
						// it at nodeIndex.
						cpNode.Remove();
					}
					else
					{
						// TreeNode.Clone copies the subtree and the Tag reference, so the Tag is
						// replaced with the cloned model object and the text is refreshed from it.
						cpNode=(TreeNode)nDrag.Clone();
						cpNode.Tag=cp;
						if (cpNode.Tag.GetType().UnderlyingSystemType.ToString() == "telvizo.configuration.client.CConfigEntry")
							cpNode.Text=((CConfigEntry)cp).GetDisplayName();
						else if (cpNode.Tag.GetType().UnderlyingSystemType.ToString() == "telvizo.configuration.client.CConfigRule")
							cpNode.Text=((CConfigRule)cp).GetDisplayName();
					}
					
					// For Copy, nodeIndex is the drop node's index taken before any change, so the
					// copy lands at the drop node's old slot.
					parentNode.Nodes.Insert(nodeIndex, cpNode);
				}

				// This runs only when one of the branches succeeded; an unknown drop pairing
				// throws before reaching it.
				SetConfigHasChanged(true);				
			
			} 
			catch (Exception ex)
			{
				// Force Disable the Wait Screen
				waitWindow.AbortThread();

				// The full exception text, stack trace included, is added to the localized
				// message.
				CMisc.ShowErrorDialog(CLanguage.GetStringFromRessource("szErrorDropItem","szErrorDropItem",myResources),
					CLanguage.GetStringFromRessource("szErrorDropItemText","szErrorDropItemText",myResources)+
					ex.ToString()
					,null);

			}
			finally
			{
				// Force Disable the Wait Screen
				waitWindow.AbortThread();

				Cursor = Cursors.Default;
				// Turning drops back on here covers every exit: success, the self-drop return and
				// an exception.
				TVMain.AllowDrop = true;
			}
		}


		/**
		 * Init context menus (adds menu entries for services and actions)
		 */

		public void InitContextMenus(CConfiguration myConfig)
		{
			// Services
			tsmAddService.DropDownItems.Clear();
			// Each enum value is cast to int and used as an index into ServiceGroupsText, so the
			// enum values must line up with that array.
			foreach(int srv in Enum.GetValues(typeof(ServiceGroups)))
			{
				ToolStripSeparator tmps = null;
				// A separator goes before each group header except the first, so the menu never
				// starts with a separator.
				if(tsmAddService.DropDownItems.Count>0) 
				{					
					tmps = new ToolStripSeparator();
					tsmAddService.DropDownItems.Add(tmps);															
				}
				
				// The header label text is looked up under a key made of "ServiceGroupsText" plus
				// the group text, and it gets the gears icon.
				ToolStripLabel tsl = new ToolStripLabel(CLanguage.GetStringFromRessource("ServiceGroupsText"+CConfiguration.ServiceGroupsText[srv],CConfiguration.ServiceGroupsText[srv], myResources), ILTreeView.Images["gears.png"]);
				ToolStripSeparator tss = new ToolStripSeparator();

				tsmAddService.DropDownItems.Add(tsl);		
				tsmAddService.DropDownItems.Add(tss);		
													
				int i = 0;
				// All config definitions are scanned for every group; a class is listed when it is
				// a service and its group string equals this group's text.
				foreach(DictionaryEntry oDE in myConfig.GetConfigDefs())
				{
					CConfigClass myClass = (CConfigClass) oDE.Value;
					if(myClass.GetConfigType() == ConfigType.Service
						&& CConfiguration.ServiceGroupsText[srv] == myClass.GetGroup())
					{ 
						// Each menu item's Tag holds its CConfigClass; tsmAddService_Click uses
						// that Tag to tell class items from labels and separators.
						ToolStripItem tmp = tsmAddService.DropDownItems.Add(CLanguage.GetStringFromRessource(myClass.GetConfigName(),myClass.GetConfigName(), myResources),
							ILTreeView.Images["gear.png"],
							new System.EventHandler(tsmAddService_Click)
							);
						tmp.Tag = myClass;
						i++;
					}
				}

				// An empty group loses its header. Example: groups A with two services, B with
				// none, C with one. B's separator, label and separator are removed, and C still
				// gets a leading separator because the menu is not empty.
				if(i==0)
				{
					tsmAddService.DropDownItems.Remove(tmps);
					tsmAddService.DropDownItems.Remove(tsl);
					tsmAddService.DropDownItems.Remove(tss);
				}

			}

			// Actions
			tsmAddAction.DropDownItems.Clear();
			// Actions are built with the same pattern as services, using ActionGroups,
			// ActionGroupsText and the element icons.
			foreach(int act in Enum.GetValues(typeof(ActionGroups)))
			{
				ToolStripSeparator tmps = null;
				if(tsmAddAction.DropDownItems.Count>0) 
				{
					tmps = new ToolStripSeparator();
					tsmAddAction.DropDownItems.Add(tmps);															
				}
				
				ToolStripLabel tsl = new ToolStripLabel(CLanguage.GetStringFromRessource("ActionGroupsText"+CConfiguration.ActionGroupsText[act],CConfiguration.ActionGroupsText[act], myResources), ILTreeView.Images["elements.png"]);
				ToolStripSeparator tss = new ToolStripSeparator();

				tsmAddAction.DropDownItems.Add(tsl);		
				tsmAddAction.DropDownItems.Add(tss);		
													
				int j=0;
				foreach(DictionaryEntry oDE in myConfig.GetConfigDefs())
				{
					CConfigClass myClass = (CConfigClass) oDE.Value;
					if(myClass.GetConfigType() == ConfigType.Action
						&& CConfiguration.ActionGroupsText[act] == myClass.GetGroup())
					{ 
						ToolStripItem tmp = tsmAddAction.DropDownItems.Add(CLanguage.GetStringFromRessource(myClass.GetConfigName(),myClass.GetConfigName(), myResources),
							ILTreeView.Images["element_run.png"],
							new System.EventHandler(tsmAddAction_Click)
							);
						tmp.Tag = myClass;
						j++;
					}
				}

				// As with services, a group with no matching action class loses its separator,
				// label and separator again.
				if(j==0)
				{
					tsmAddAction.DropDownItems.Remove(tmps);
					tsmAddAction.DropDownItems.Remove(tsl);
					tsmAddAction.DropDownItems.Remove(tss);
				}

			}
		}

		/**
		 * Service Context Menu
		 */
		private void tsmAddService_Click(object sender, System.EventArgs e)
		{
			try
			{
				ToolStripItem tmp = (ToolStripItem)sender;
				// Labels and separators have no Tag, so a click on them does nothing.
				if(tmp.Tag != null) // check if not seperator
				{
					CConfigClass SrvClass = (CConfigClass)tmp.Tag;
					// The new entry starts from the class's own settings and is bound to the
					// current configuration before it is named.
					CConfigEntry newCE = new CConfigEntry(SrvClass, SrvClass.GetConfigSettings()); 
					newCE.SetConfigParent(myConfiguration);
					newCE.SetDisplayName(CLanguage.GetStringFromRessource(SrvClass.GetConfigName(),SrvClass.GetConfigName(), myResources));
					newCE.SetConfigValuesChanged(true, true);
					
					// Use first available rule set
					if(myConfiguration.GetConfigsRuleSets().Count > 0)
						newCE.SetConfigurationValueString(null, "szRuleSetName", ((CConfigRuleSet)myConfiguration.GetConfigsRuleSets()[0]).GetRuleSetName());


					// The entry is added to the model before its node is built, so Count already
					// includes it: with four services before, the node key becomes "SERVICE5".
					myConfiguration.GetConfigsServices().Add(newCE);

					// The simulated left click on the new node selects it as if the user had
					// clicked it.
					TreeNode myTn = AddServiceTreeNode("SERVICE"+myConfiguration.GetConfigsServices().Count.ToString(), newCE.GetDisplayName(), newCE);
                
					// virtuel Doubleclick
					TVMain_NodeMouseClick(TVMain, new TreeNodeMouseClickEventArgs(myTn, MouseButtons.Left, 1, 0, 0));
					
					// Both the changed flag and the toolbar save state are set, so a new service
					// can be saved at once.
					SetConfigHasChanged(true);
					SetToolBarSaved(true);
				}															

			}
			catch (Exception ex)
			{
				CMisc.HandleException("tsmAddService_Click click frmMain", ex);
			}
		}

		/// <summary>
		/// Imports the services of another configuration file into the current one. The file format
		/// is chosen by content detection, not by the dialog filter.
		/// </summary>
		private void tsmImportService_Click(object sender, System.EventArgs e)
		{
			try
			{
				OpenFileDialog opf = new OpenFileDialog();
				// The filter pairs are label|pattern; the first pair shows classic and YAML files
				// together.
				opf.Filter = "Config Files (*.cfg;*.yaml;*.yml)|*.cfg;*.yaml;*.yml|Telvizo Config Files (*.cfg)|*.cfg|YAML Config Files (*.yaml;*.yml)|*.yaml;*.yml|All Files (*.*)|*.*";
				if(opf.ShowDialog(this)==DialogResult.OK)
				{
					string szSelectedFile = opf.FileName;
					if(szSelectedFile.Length>0)
					{
						// New WaitWindowHelper to show Wait Screen
						// This Pattern does use a timer that check a boolean variable every second.
						// After this time it does call mpParentForm.Invoke (Delegate Function) to do changes to UI (Show wait screen)
						// CWaitWindowHelper class is ThreadSave ones mpParentForm is set
						// Please do not remove syncronization calls
						CWaitWindowHelper waitWindow = null;

						try 
						{							
							Cursor = Cursors.WaitCursor;

							waitWindow = new CWaitWindowHelper();
							waitWindow.szDetail = CLanguage.GetStringFromRessource("szImportingConfiguration","szImportingConfiguration", myResources);
							waitWindow.myParentForm = this;
							waitWindow.CheckTimer();
							// DoEvents lets the form process pending messages before the import
							// blocks the UI thread.
							Application.DoEvents();  

							// Detect YAML or classic config file
							ArrayList importedServices = CConfigReaderFactory.IsYamlConfigurationFile(szSelectedFile) ?
								Globals.ImportSevicesFromYamlConfig(szSelectedFile) :
								Globals.ImportSevicesFromTelvizoConfig(szSelectedFile);

							// szAddInformation stays empty unless services were imported; it is
							// added to the success message.
							string szAddInformation = "";
							if(importedServices.Count > 0)
							{
								TreeNode myBaseTN = null;						
								foreach(CConfigEntry ce in importedServices)
								{
									// A name clash with an existing service gets "_Imported_" and
									// eight random characters appended, so imported services never
									// take an existing name.
									if(Globals.myConfiguration.FindServiceByName(ce.GetDisplayName()) != null) 
										ce.SetDisplayName(ce.GetDisplayName()+"_Imported_"+CMisc.RandomString(8));
									Globals.myConfiguration.GetConfigsServices().Add(ce);
									// myBaseTN ends up as the node of the last imported service,
									// which is the one selected below.
									myBaseTN = AddServiceTreeNode("SERVICE"+myConfiguration.GetConfigsServices().Count.ToString(), ce.GetDisplayName(), ce);
								}
								
								szAddInformation = CLanguage.GetAndReplaceStringFromRessource("szServicesAdded",
									"Imported %1 Services from configuration file '%2'.",
									myResources,
									importedServices.Count.ToString(), szSelectedFile, null, null);

								// Do a Virtual Doubleclick at last TreeNode added 
								TVMain_NodeMouseClick(TVMain, new TreeNodeMouseClickEventArgs(myBaseTN, MouseButtons.Left, 1, 0, 0));

								SetConfigHasChanged(true);
							}
							else
							{
								// An import that finds no services is reported through the same
								// error message as a failed read.
								throw new Exception(CLanguage.GetStringFromRessource("szImportCfgfailed","szImportCfgfailed", myResources));
							}

							// The wait window is closed before the success message box, so the
							// message is not hidden behind it.
							waitWindow.AbortThread();

							CMisc.MyMessageBox(this, CLanguage.GetStringFromRessource("szImportConfigTitle","szImportConfigTitle", myResources) , CLanguage.GetStringFromRessource("szImportConfigSuccess","szImportConfigSuccess", myResources) + "\r\n" + szAddInformation, false, "", MessageBoxIcon.Information, MessageBoxButtons.OK);
						}
						catch (Exception ex)
						{
							// Force Disable the Wait Screen
							if(waitWindow != null) waitWindow.AbortThread();

							CMisc.MyMessageBox(this, CLanguage.GetStringFromRessource("szImportConfigTitle","szImportConfigTitle", myResources) , CLanguage.GetStringFromRessource("szImportConfigFailed","szImportConfigFailed", myResources) + szSelectedFile + "\r\n" + ex.ToString(), false, "", MessageBoxIcon.Error, MessageBoxButtons.OK);
						}
						finally
						{
							// The tree and the context menus are rebuilt whether the import worked
							// or not, so the view matches the configuration.
							InitTreeView();	// Start updating view
							InitContextMenus(myConfiguration);
							Cursor = Cursors.Default;
						}
					}
				}
			}
			catch (Exception ex)
			{
				CMisc.HandleException("tsmImportService_Click LeftClick frmMain",ex);
			}

		}

		/// <summary>
		/// Deletion is handed to DeleteService for the selected node; the menu item itself is not
		/// used.
		/// </summary>
		private void tsmDeleteService_Click(object sender, System.EventArgs e)
		{
			try
			{
				ToolStripItem tmp = (ToolStripItem)sender;
				DeleteService(TVMain.SelectedNode);
			}
			catch (Exception ex)
			{
				CMisc.HandleException("tsmDeleteService_Click click frmMain", ex);
			}
		}

		private void tsmRenameService_Click(object sender, System.EventArgs e)
		{
			try
			{
				ToolStripItem tmp = (ToolStripItem)sender;
				// BeginEdit puts the selected node into label-edit mode; the rename itself takes
				// place when the edit ends.
				TVMain.SelectedNode.BeginEdit(); // tsmRenameService_Click
			}
			catch (Exception ex)
			{
				CMisc.HandleException("tsmRenameService_Click click frmMain", ex);
			}
		}

		/// <summary>
		/// The selected node is only reset when it holds a service; ResetConfigEntryToDefault
		/// checks this and asks for confirmation.
		/// </summary>
		private void resetServiceToDefaultToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			ResetConfigEntryToDefault(TVMain.SelectedNode, ConfigType.Service);
		}

		private void copyServiceToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			if(TVMain.SelectedNode.Tag != null) 
			{
				Clipboard.Clear();
				// Wrapped in a DataObject, the entry is stored under its type's full name, which
				// the paste handlers look up, and the true argument keeps the copy on the
				// clipboard after the application exits.
				Clipboard.SetDataObject(new DataObject(TVMain.SelectedNode.Tag), true);
			}
		}

		private void insertServiceToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			try
			{
				IDataObject ido = Clipboard.GetDataObject();
				// Only data stored under the entry type's full name is accepted; anything else on
				// the clipboard is ignored.
				if(ido.GetDataPresent("telvizo.configuration.client.CConfigEntry")) {
					CConfigEntry serviceToCopy = (CConfigEntry)ido.GetData("telvizo.configuration.client.CConfigEntry");
					CopyServiceAndInsert(serviceToCopy);
				}
			}
			catch (Exception ex)
			{
				CMisc.HandleException("insertServiceToolStripMenuItem_Click click frmMain", ex);
			}
		}

		/// <summary>
		/// Cloning uses the selected node's entry directly, so the clipboard is left unchanged.
		/// </summary>
		private void cloneServiceToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			try
			{
				if(TVMain.SelectedNode.Tag != null) 
				{
					CConfigEntry service = (CConfigEntry)TVMain.SelectedNode.Tag;
					CopyServiceAndInsert(service);
				}
			}
			catch (Exception ex)
			{
				CMisc.HandleException("cloneServiceToolStripMenuItem_Click click frmMain", ex);
			}
		}

		private void CopyServiceAndInsert(CConfigEntry serviceToCopy)
		{
			// Entries that are not services are ignored, so an action on the clipboard pasted into
			// services does nothing.
			if(serviceToCopy.GetConfigClass().GetConfigType() == ConfigType.Service)
			{
				serviceToCopy = (CConfigEntry)serviceToCopy.Clone();
				// The suffix is the service count before adding: with three services, a clone of
				// "Mail" is named "Mail 3" and its node key becomes "SERVICE4".
				serviceToCopy.SetDisplayName(serviceToCopy.GetDisplayName()+" "+myConfiguration.GetConfigsServices().Count.ToString());
				// The clone is re-parented to the current configuration, since the source may come
				// from another parent through the clipboard.
				serviceToCopy.SetConfigParent(myConfiguration);
				serviceToCopy.SetConfigValuesChanged(true, true);

				myConfiguration.GetConfigsServices().Add(serviceToCopy);

					
				TreeNode myTn = AddServiceTreeNode("SERVICE"+myConfiguration.GetConfigsServices().Count.ToString(), serviceToCopy.GetDisplayName(), serviceToCopy);
				TVMain_NodeMouseClick(TVMain, new TreeNodeMouseClickEventArgs(myTn, MouseButtons.Left, 1, 0, 0));
				
				SetConfigHasChanged(true);
				SetToolBarSaved(true);
			}
		}

		private void enableServiceToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			ToggleEnableStateCurrentService(true);
		}

		private void disableServiceToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			ToggleEnableStateCurrentService(false);
		}

		/// <summary>
		/// Shared by the enable and disable handlers; only a selected service entry is changed, and
		/// any other node is ignored.
		/// </summary>
		private void ToggleEnableStateCurrentService(bool bNewVal)
		{
			try
			{
				if(TVMain.SelectedNode.Tag != null) 
				{
					if(TVMain.SelectedNode.Tag.GetType().UnderlyingSystemType.ToString() == "telvizo.configuration.client.CConfigEntry")
					{
						CConfigEntry myConfigEntry = (CConfigEntry)TVMain.SelectedNode.Tag;
						if(myConfigEntry.GetConfigClass().GetConfigType()==ConfigType.Service)
						{
							// The enabled state is stored in the entry's bServiceEnabled value,
							// and the node icons are refreshed from it afterwards.
							myConfigEntry.SetConfigurationValueBool(null, "bServiceEnabled", bNewVal);
							TVMain.SelectedNode.ImageKey = GetTreeviewImageService(myConfigEntry);
							TVMain.SelectedNode.SelectedImageKey = GetTreeviewImageService(myConfigEntry);

							// The open property form is updated only when it is a frmConfig
							// showing this very entry.
							if(myCurrentMDIChild != null)
							{
								if(
									myCurrentMDIChild.GetType() == typeof(telvizo.configuration.client.frmConfig)
									&& ((frmConfig)myCurrentMDIChild).GetConfigEntry() == myConfigEntry)
								{ 
									SetEnableStatus(bNewVal);
								}
							}						
							// The entry is flagged as changed here with false as the second
							// argument, while new and cloned entries pass true.
							myConfigEntry.SetConfigValuesChanged(true, false);
							SetConfigHasChanged(true);
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Errors here are only written to debug output, with no dialog for the user.
				CDebugHelper.DebugOutput(ex);
			}
		}


		/// <summary>
		/// Adds an action of the clicked class to the rule whose node is the selected node's
		/// parent, so the selected node is expected to be the rule's actions node.
		/// </summary>
		private void tsmAddAction_Click(object sender, System.EventArgs e)
		{
			try
			{
				ToolStripItem tmp = (ToolStripItem)sender;
				TreeNode myBaseTN = TVMain.SelectedNode;
				
				if(tmp.Tag != null) // check if not seperator
				{
					// The selected node's parent Tag is cast to CConfigRule; any other selection
					// throws and reaches the catch block.
					CConfigRule myConfigRule = (CConfigRule) myBaseTN.Parent.Tag;

					CConfigClass ActClass = (CConfigClass)tmp.Tag;
					CConfigEntry newCE = new CConfigEntry(ActClass, ActClass.GetConfigSettings());
					newCE.SetDisplayName(CLanguage.GetStringFromRessource(ActClass.GetConfigName(),ActClass.GetConfigName(), myResources));
					newCE.SetConfigParent(myConfigRule);
					newCE.SetConfigValuesChanged(true, true);
					
					// The action is added to the rule's list before the node is built, so the
					// count in the node key includes it.
					myConfigRule.GetActions().Add(newCE);

					// The node key is the rule node's name plus "-ACTION" and the new count, for
					// example "RULE2-ACTION3" when the rule now has three actions.
					TreeNode myTn = AddTreeNode(myBaseTN, myBaseTN.Parent.Name+"-ACTION"+myConfigRule.GetActions().Count.ToString(), newCE.GetDisplayName(), "element_run.png", "element_run.png", newCE);
                
					// virtuel Doubleclick					
					TVMain_NodeMouseClick(TVMain, new TreeNodeMouseClickEventArgs(myTn, MouseButtons.Left, 1, 0, 0));

					SetConfigHasChanged(true);
				}

			}
			catch (Exception ex)
			{
				CMisc.HandleException("tsmAddAction_Click click frmMain",ex);
			}
		}

		/// <summary>
		/// Deletion is handed to DeleteAction for the selected node.
		/// </summary>
		private void tsmDeleteAction_Click(object sender, System.EventArgs e)
		{
			try
			{
				ToolStripItem tmp = (ToolStripItem)sender;

				DeleteAction(TVMain.SelectedNode);
			
			}
			catch (Exception ex)
			{
				CMisc.HandleException("tsmDeleteAction_Click click frmMain",ex);
			}
		}

		private void tsmRenameAction_Click(object sender, System.EventArgs e)
		{
			try
			{
				ToolStripItem tmp = (ToolStripItem)sender;
				TVMain.SelectedNode.BeginEdit();
			}
			catch (Exception ex)
			{
				CMisc.HandleException("tsmRenameAction_Click click frmMain", ex);
			}
		}

		/// <summary>
		/// The selected node is only reset when it holds an action; the reset checks the type and
		/// asks for confirmation.
		/// </summary>
		private void resetActionToDefaultToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			ResetConfigEntryToDefault(TVMain.SelectedNode, ConfigType.Action);
		}

		/// <summary>
		/// Copies actions the same way as services: the Tag goes to the clipboard under its type
		/// name and remains after exit.
		/// </summary>
		private void copyActionToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			if(TVMain.SelectedNode.Tag != null) 
			{
				Clipboard.Clear();
				Clipboard.SetDataObject(new DataObject(TVMain.SelectedNode.Tag), true);
			}			
		}

		private void pasteActionToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			try
			{
				IDataObject ido = Clipboard.GetDataObject();
				if(ido.GetDataPresent("telvizo.configuration.client.CConfigEntry")) {
					CConfigEntry actionToCopy = (CConfigEntry)ido.GetData("telvizo.configuration.client.CConfigEntry");
					// Paste expects the rule's actions node to be selected: its parent's Tag is
					// the rule and the new node goes under the selected node.
					CopyActionAndInsert(actionToCopy, (CConfigRule)TVMain.SelectedNode.Parent.Tag, TVMain.SelectedNode);
				}
			}
			catch (Exception ex)
			{
				CMisc.HandleException("insertServiceToolStripMenuItem_Click click frmMain", ex);
			}
		}

		private void cloneActionToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			try
			{
				if(TVMain.SelectedNode.Tag != null) 
				{
					CConfigEntry actionToCopy = (CConfigEntry)TVMain.SelectedNode.Tag;
					// Clone expects an action node to be selected, so the rule is two levels up
					// and the new node goes under the action's parent.
					CopyActionAndInsert(actionToCopy, (CConfigRule)TVMain.SelectedNode.Parent.Parent.Tag, TVMain.SelectedNode.Parent);
				}
			}
			catch (Exception ex)
			{
				CMisc.HandleException("cloneServiceToolStripMenuItem_Click click frmMain", ex);
			}
		}

		private void CopyActionAndInsert(CConfigEntry actionToCopy, CConfigRule myRuleParent, TreeNode myNodeParent)
		{
			if(actionToCopy.GetConfigClass().GetConfigType() == ConfigType.Action)
			{
				actionToCopy = (CConfigEntry)actionToCopy.Clone();
				// The suffix is the rule's action count before adding: with two actions, a copy of
				// "Send" becomes "Send 2".
				actionToCopy.SetDisplayName(actionToCopy.GetDisplayName()+" "+myRuleParent.GetActionsCount().ToString());
				actionToCopy.SetConfigParent(myRuleParent);
				actionToCopy.SetConfigValuesChanged(true, true);

				myRuleParent.AddAction(actionToCopy);

				// myNodeParent.Parent is the rule node, so the key is built as in
				// tsmAddAction_Click from the rule node's name and the new count.
				TreeNode myTn = AddTreeNode(myNodeParent, myNodeParent.Parent.Name+"-ACTION"+myRuleParent.GetActions().Count.ToString(), actionToCopy.GetDisplayName(), "element_run.png", "element_run.png", actionToCopy);
				TVMain_NodeMouseClick(TVMain, new TreeNodeMouseClickEventArgs(myTn, MouseButtons.Left, 1, 0, 0));

				SetConfigHasChanged(true);
				SetToolBarSaved(true);
			}
		}

		private void ResetConfigEntryToDefault(TreeNode myTreeNode, ConfigType expectedConfigType)
		{
			try
			{
				// Returns without a message when no node or no Tag is selected, when the Tag is
				// not an entry, or when it is of the wrong config type.
				if(myTreeNode == null || myTreeNode.Tag == null)
					return;

				CConfigEntry myConfigEntry = myTreeNode.Tag as CConfigEntry;
				if(myConfigEntry == null || myConfigEntry.GetConfigClass().GetConfigType() != expectedConfigType)
					return;

				// The dialog title and text keys are picked by type, so one method serves both
				// services and actions.
				string szTitleKey = expectedConfigType == ConfigType.Service ? "szResetServiceDefaultTitle" : "szResetActionDefaultTitle";
				string szTextKey = expectedConfigType == ConfigType.Service ? "szResetServiceDefaultText" : "szResetActionDefaultText";

				DialogResult myConfirmReset = CMisc.MyMessageBox(
					this,
					CLanguage.GetStringFromRessource(szTitleKey, szTitleKey, myResources),
					CLanguage.GetStringFromRessource(szTextKey, szTextKey, myResources) + "\r\n\r\n'" + myConfigEntry.GetDisplayName() + "'",
					false,
					"",
					MessageBoxIcon.Warning,
					MessageBoxButtons.OKCancel);

				if(myConfirmReset != DialogResult.OK)
					return;

				// The reset list is the live list that owns the entry, so writing the default
				// entry into it changes the model itself.
				ArrayList myConfigEntryList = GetConfigEntryResetList(myConfigEntry, expectedConfigType);
				if(myConfigEntryList == null)
					return;

				int nIndex = myConfigEntryList.IndexOf(myConfigEntry);
				if(nIndex < 0)
					return;

				// Both open-form checks must run before the swap, because they compare against the
				// old entry that the forms still hold.
				bool bPropertiesFormOpen = (myCurrentMDIChild != null
					&& myCurrentMDIChild.GetType() == typeof(telvizo.configuration.client.frmConfig)
					&& ((frmConfig)myCurrentMDIChild).GetConfigEntry() == myConfigEntry);
				bool bCommentFormOpen = (myCurrentMDIChild != null
					&& myCurrentMDIChild.GetType() == typeof(telvizo.configuration.client.frmComment)
					&& ((frmComment)myCurrentMDIChild).GetCommentObject() == myConfigEntry);

				// The default entry replaces the old object; the old one is not reset in place.
				CConfigEntry myDefaultConfigEntry = CreateDefaultReplacementConfigEntry(myConfigEntry);

				// Writing at the same index keeps the entry's position in the service list or
				// rule.
				myConfigEntryList[nIndex] = myDefaultConfigEntry;
				// The configuration is told about the reset entry so that it can treat it
				// specially later.
				myConfiguration.MarkResetEntryNeedsStaleMultiCleanup(myDefaultConfigEntry);
				myTreeNode.Tag = myDefaultConfigEntry;
				myTreeNode.Text = myDefaultConfigEntry.GetDisplayName();
				// Color.Empty clears any background color from the node.
				myTreeNode.BackColor = Color.Empty;

				if(expectedConfigType == ConfigType.Service)
				{
					myTreeNode.ImageKey = GetTreeviewImageService(myDefaultConfigEntry);
					myTreeNode.SelectedImageKey = GetTreeviewImageService(myDefaultConfigEntry);
					SetServiceMenuStates(myDefaultConfigEntry);
				}
				else
				{
					myTreeNode.ImageKey = GetTreeviewImageAction(myDefaultConfigEntry);
					myTreeNode.SelectedImageKey = GetTreeviewImageAction(myDefaultConfigEntry);
					SetActionMenuStates(myDefaultConfigEntry);
				}

				// An open property form is reopened on the new entry and the entry is marked
				// changed; an open comment form is only bound to the new object.
				if(bPropertiesFormOpen)
				{
					OpenConfigurationForm(myDefaultConfigEntry);
					MarkConfigEntryChangedAfterReset(myDefaultConfigEntry);
				}
				else if(bCommentFormOpen)
				{
					RebindOpenCommentForm(myDefaultConfigEntry);
				}

				// Toolbar state is refreshed from the node, which now carries the default entry.
				HandleConfigToolbar(myTreeNode);
				SetConfigHasChanged(true);
			}
			catch (Exception ex)
			{
				CMisc.HandleException("ResetConfigEntryToDefault frmMain", ex);
			}
		}

		/// <summary>
		/// Finds the list that owns the entry: a service's list comes from its CConfiguration
		/// parent and an action's from its CConfigRule parent.
		/// </summary>
		private ArrayList GetConfigEntryResetList(CConfigEntry myConfigEntry, ConfigType expectedConfigType)
		{
			if(expectedConfigType == ConfigType.Service)
			{
				CConfiguration myConfig = myConfigEntry.GetConfigParent() as CConfiguration;
				if(myConfig != null)
					return myConfig.GetConfigsServices();
			}
			else if(expectedConfigType == ConfigType.Action)
			{
				CConfigRule myConfigRule = myConfigEntry.GetConfigParent() as CConfigRule;
				if(myConfigRule != null)
					return myConfigRule.GetActions();
			}

			// Null is returned when the parent is not of the expected type, and the caller then
			// stops without a message.
			return null;
		}

		/// <summary>
		/// Points the open comment form at the replacement entry and reloads its controls, so later
		/// edits go to the entry now in the model.
		/// </summary>
		private void RebindOpenCommentForm(CConfigEntry myResetConfigEntry)
		{
			frmComment myCommentForm = myCurrentMDIChild as frmComment;
			if(myCommentForm == null)
				return;

			myCommentForm.SetCommentObject(myResetConfigEntry);
			myCommentForm.InitFormControls();
			// The toolbar save state is set to false after rebinding, while the add and clone
			// handlers set it to true.
			SetToolBarSaved(false);
		}
	}
}
