using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace telvizo.configuration.client
{
	/// <summary>
	/// Summary description for frmEventViewerDetail.
	/// </summary>
	public class frmEventViewerDetail : System.Windows.Forms.Form
	{
		#region Constructors and Destructors
		public frmEventViewerDetail()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		#endregion Constructors and Destructors

		#region Private Fields
		private ComponentResourceManager myResources = new ComponentResourceManager(typeof(frmEventViewerDetail));
		/// <summary>
		/// reference to the parent form
		/// later upon awlays refer to DGEvents
		/// </summary>
		public frmEventViewer myParentForm = null;
        /// <summary>
        /// eventlog 
        /// </summary>
        public DataGridView DGEvents = null;
        /// <summary>
        /// the currently selected event index
        /// </summary>
        public int iSelectionIndex = 0;
		#endregion Private Fields

		#region Public Fields
		/// <summary>
		/// if we are under vista, we shall have no 4096 Offset
		/// </summary>
		/// <param name="bNew"></param>
		public void SetAdd4096VistaSpecial(bool bNew)
		{
			// This form's flag drives the Event ID in the copied text, and the details control
			// gets the same value so both apply the same offset.
			bAdd4096VistaSpecial = bNew;
			// and the same for the details
			this.myEventDetails.bAdd4096VistaSpecial = bNew;
		}
		private bool bAdd4096VistaSpecial = false;
		#endregion Public Fields

		#region Other Methods
		/// <summary>
		/// called when the form is loaded
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void frmEventViewerDetail_Load(object sender, System.EventArgs e)
		{
			try 
			{
				this.Cursor = Cursors.WaitCursor;
				// The selected row only decides whether anything is loaded. The entry shown is the
				// one at iSelectionIndex, which the caller sets. With no grid or no selection, the
				// details stay empty.
				if (DGEvents != null)
				{
					// lets look for the selected row
					if (DGEvents.SelectedRows.Count > 0)
					{
						// get the first one
						SetNewEventEntry();// calling this will ensure that we have it also during reload
					}
				}
			} 
			catch(Exception ex) 
			{
				CMisc.HandleException("frmEventViewerDetail_Load frmEventViewerDetail", ex, false);		
			}
			finally 
			{
				// The cursor is reset even when loading fails.
				this.Cursor = Cursors.Default;
			}
		}
		/// <summary>
		/// set a nes event entry
		/// </summary>
		private void SetNewEventEntry()
		{
            // The row's Tag holds an int index into the parent's event collection, not the grid
            // row number. This needs myParentForm and DGEvents set and iSelectionIndex between 0
            // and Rows.Count - 1.
            EventLogEntry txLogEntry = myParentForm.myEventCollection[(int)DGEvents.Rows[iSelectionIndex].Tag];
			// lets fill it with the detail page
			myEventDetails.FillFromEventLogEntry(txLogEntry);
			// update the title
			UpdateTitle();
			// finally lets change the up down buttons
			SetUpDownButtons();
		}
		/// <summary>
		/// update the title according to the selection
		/// </summary>
		private void UpdateTitle() 
		{
			this.Text= "Event Properties";
		}
		/// <summary>
		/// close pressed
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void cmdClose_Click(object sender, System.EventArgs e)
		{
			// close the form
			this.Close();
		}
		/// <summary>
		/// something changed outside this object
		/// this will shift the selection
		/// </summary>
		/// <param name="rowOffset"></param>
		public void ShiftSelectionIndex(int rowOffset)
		{
			// lets shift
			iSelectionIndex += rowOffset;
			// and up the buttons
			SetUpDownButtons();
		}
		/// <summary>
		/// set the up and down buttons
		/// </summary>
		private void SetUpDownButtons()
		{
			// first set according to the index
			if (iSelectionIndex > 0)
				cmdUp.Enabled=true;
			else
				cmdUp.Enabled=false;
			// With 0 or 1 rows, Down stays disabled.
			if (iSelectionIndex < (DGEvents.Rows.Count - 1))
				cmdDown.Enabled = true;
			else
				cmdDown.Enabled = false;
		}
		
		/// <summary>
		/// up has been pressed
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void cmdUp_Click(object sender, System.EventArgs e)
		{
			try 
			{
				this.Cursor = Cursors.WaitCursor;							
				// No bounds check here. Up is disabled at index 0 by SetUpDownButtons, and any
				// exception from the lookup is reported by the catch below.
				iSelectionIndex--;
				SetNewEventEntry();//ensures reload capability
			} 
			catch(Exception ex) 
			{
				CMisc.HandleException("frmEventViewerDetail_Load frmEventViewerDetail", ex, false);		
			}
			finally 
			{
				this.Cursor = Cursors.Default;
			}			
		}

		/// <summary>
		/// down pressed
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void cmdDown_Click(object sender, System.EventArgs e)
		{
			try 
			{
				this.Cursor = Cursors.WaitCursor;
				// Down is disabled on the last row by SetUpDownButtons. The index is moved before
				// the reload, so the new entry and buttons follow it.
				iSelectionIndex++;
				SetNewEventEntry();//ensures reload capability
			} 
			catch(Exception ex) 
			{
				CMisc.HandleException("frmEventViewerDetail_Load frmEventViewerDetail", ex, false);		
			}
			finally 
			{
				this.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// copy called
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void cmdCopy_Click(object sender, System.EventArgs e)
		{
			try 
			{
                EventLogEntry txLogEntry = myParentForm.myEventCollection[(int)DGEvents.Rows[iSelectionIndex].Tag];
				// not look for the event id			
                    int iEventID = (int)(txLogEntry.InstanceId & 0x3FFFFFFFL);
                    // The mask above keeps the low 30 bits of InstanceId, so 0x80001064 gives
                    // 4196. With the flag set, this line turns that into 100.
                    if (bAdd4096VistaSpecial) iEventID = iEventID - 4096;
                    // for user if null put n/a
                    string szUser = txLogEntry.UserName != null ? txLogEntry.UserName : "N/A";

				// Tabs line up the values after the labels. The blank line at the end keeps
				// several pasted entries apart.
				string szOutEntry = 
					"Log Name: \t" + myParentForm.szEventLogType + "\r\n"
					+ "Source: \t" + txLogEntry.Source + "\r\n"
					+ "Date: \t\t" + txLogEntry.TimeWritten.ToString() + "\r\n"
					+ "Event ID: \t" + iEventID.ToString() + "\r\n"
					+ "Task Category: \t" + txLogEntry.Category + "\r\n"
					+ "Level: \t\t" + txLogEntry.EntryType.ToString() + "\r\n"
					+ "User: \t\t" + szUser + "\r\n"
					+ "Computer: \t" + txLogEntry.MachineName + "\r\n"
					+ "Description: \r\n" + txLogEntry.Message + "\r\n\r\n";

				// The text always holds its labels, so it is never empty. Clipboard errors go to
				// the catch below.
				Clipboard.SetText(szOutEntry);
			} 
			catch(Exception ex) 
			{
				CMisc.HandleException("cmdCopy_Click frmEventViewerDetail", ex, false);		
			}
		}
		/// <summary>
		/// the form is closing
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void frmEventViewerDetail_FormClosing(object sender, FormClosingEventArgs e)
		{
			try 
			{
			}
				// catch any unhandled error 
			catch(Exception ex) 
			{
				CMisc.HandleException("frmEventViewerDetail_FormClosing frmEventViewerDetail", ex, false);		
			}
		}
		#endregion Other Methods

		#region Dispose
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
		#endregion Dispose

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmEventViewerDetail));
			this.cmdDown = new System.Windows.Forms.Button();
			this.cmdUp = new System.Windows.Forms.Button();
			this.cmdClose = new System.Windows.Forms.Button();
			this.cmdCopy = new System.Windows.Forms.Button();
			this.myEventDetails = new telvizo.configuration.client.ucEventDetails();
			this.SuspendLayout();
			// 
			// cmdDown
			// 
			resources.ApplyResources(this.cmdDown, "cmdDown");
			this.cmdDown.Image = global::telvizo.configuration.client.Properties.Resources.arrow_down_blue;
			this.cmdDown.Name = "cmdDown";
			this.cmdDown.UseVisualStyleBackColor = true;
			this.cmdDown.Click += new System.EventHandler(this.cmdDown_Click);
			// 
			// cmdUp
			// 
			resources.ApplyResources(this.cmdUp, "cmdUp");
			this.cmdUp.Name = "cmdUp";
			this.cmdUp.UseVisualStyleBackColor = true;
			this.cmdUp.Click += new System.EventHandler(this.cmdUp_Click);
			// 
			// cmdClose
			// 
			resources.ApplyResources(this.cmdClose, "cmdClose");
			this.cmdClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdClose.Name = "cmdClose";
			this.cmdClose.UseVisualStyleBackColor = true;
			this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
			// 
			// cmdCopy
			// 
			resources.ApplyResources(this.cmdCopy, "cmdCopy");
			this.cmdCopy.Name = "cmdCopy";
			this.cmdCopy.UseVisualStyleBackColor = true;
			this.cmdCopy.Click += new System.EventHandler(this.cmdCopy_Click);
			// 
			// myEventDetails
			// 
			resources.ApplyResources(this.myEventDetails, "myEventDetails");
			this.myEventDetails.Name = "myEventDetails";
			// 
			// frmEventViewerDetail
			// 
			this.AcceptButton = this.cmdClose;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.cmdClose;
			this.Controls.Add(this.cmdCopy);
			this.Controls.Add(this.cmdClose);
			this.Controls.Add(this.cmdDown);
			this.Controls.Add(this.cmdUp);
			this.Controls.Add(this.myEventDetails);
			this.Name = "frmEventViewerDetail";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmEventViewerDetail_FormClosing);
			this.Load += new System.EventHandler(this.frmEventViewerDetail_Load);
			this.ResumeLayout(false);

		}
		private ucEventDetails myEventDetails;
		private System.Windows.Forms.Button cmdUp;
		private System.Windows.Forms.Button cmdDown;
		private System.Windows.Forms.Button cmdClose;
		private System.Windows.Forms.Button cmdCopy;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		#endregion
	}
}
