/*
 * Shows one event log entry in read-only text boxes on a single tab. FillFromEventLogEntry fills
 * every box from an EventLogEntry and sets bShowingEvent. ClearEventDetails, which also runs on
 * Load, blanks the boxes and resets the flag. The Set methods overwrite single boxes.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

namespace telvizo.configuration.client
{
    public partial class ucEventDetails : UserControl
    {
        /// <summary>
        /// True after FillFromEventLogEntry, false after ClearEventDetails; the Set methods leave
        /// it unchanged.
        /// </summary>
        public bool bShowingEvent = false;
        /// <summary>
        /// Read only inside FillFromEventLogEntry, so set it before filling.
        /// </summary>
        public bool bAdd4096VistaSpecial = false;
        /// <summary>
        /// Holds the last entry passed to FillFromEventLogEntry; clearing does not reset it.
        /// </summary>
        private EventLogEntry myMyLogEntry = null;

        public ucEventDetails()
        {
            InitializeComponent();
        }

        private void ucEventDetails_Load(object sender, EventArgs e)
        {
            // Because Load clears all boxes, a fill made before the control first loads is wiped.
            ClearEventDetails();
        }

        public void FillFromEventLogEntry(EventLogEntry myLogEntry)
        {
            myMyLogEntry = myLogEntry;
            
            txtMessage.Text = myLogEntry.Message;
            txtSource.Text = myLogEntry.Source;
            // The mask keeps the low 30 bits of InstanceId. For example, a masked value of 5000 is
            // shown as 904 when bAdd4096VistaSpecial is set.
            int num = (int) myLogEntry.InstanceId & 1073741823;
            if (bAdd4096VistaSpecial)
                num -= 4096;
            txtEventID.Text = num.ToString();
            txtLevel.Text = myLogEntry.EntryType.ToString();
            // A null user name is shown as "N/A".
            if (myLogEntry.UserName != null)
                txtUser.Text = myLogEntry.UserName;
            else
                txtUser.Text = "N/A";
            txtLogged.Text = myLogEntry.TimeWritten.ToString();
            txtTaskCategory.Text = myLogEntry.Category;
            txtKeywords.Text = "Classic";
            bShowingEvent = true;
        }

        public void ClearEventDetails()
        {
            txtMessage.Text = "";
            txtSource.Text = "";
            txtEventID.Text = "";
            txtLevel.Text = "";
            txtUser.Text = "";
            txtLogged.Text = "";
            txtTaskCategory.Text = "";
            txtKeywords.Text = "";
            bShowingEvent = false;
        }

        /// <summary>
        /// This and the other Set methods change one box only, without touching bShowingEvent or
        /// the stored entry.
        /// </summary>
        public void SetMessage(string szMessage)
        {
            txtMessage.Text = szMessage;
        }

        public void SetSource(string szSource)
        {
            txtSource.Text = szSource;
        }

        public void SetEventID(string szEventID)
        {
            txtEventID.Text = szEventID;
        }

        public void SetLevel(string szLevel)
        {
            txtLevel.Text = szLevel;
        }

        public void SetUser(string szUser)
        {
            txtUser.Text = szUser;
        }

        public void SetLogged(string szLogged)
        {
            txtLogged.Text = szLogged;
        }

        public void SetTaskCategory(string szTaskCategory)
        {
            txtTaskCategory.Text = szTaskCategory;
        }

        public void SetKeywords(string szKeywords)
        {
            txtKeywords.Text = szKeywords;
        }
    }
}
