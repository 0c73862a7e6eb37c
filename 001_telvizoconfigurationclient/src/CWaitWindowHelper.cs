// CWaitWindowHelper: a delayed "please wait" window for long work on the UI thread. CheckTimer
// starts a timer that checks every second; once nSecondsDelay seconds have passed it shows the
// window through myParentForm.BeginInvoke, unless a dialog has disabled the parent meanwhile.
// Without a parent and with no delay (command line) the window shows at once. AbortThread stops
// the timer and closes the window; it may be called when nothing was shown, and more than once.
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace telvizo.configuration.client
{
    public class CWaitWindowHelper
    {
        public string szDetail = "";
        public Form myParentForm = null;
        public int nSecondsDelay = 1;

        private readonly object m_Lock = new object();
        private System.Threading.Timer m_Timer = null;
        private int m_nSecondsWaited = 0;
        private bool m_bAborted = false;
        private Form m_WaitForm = null;

        public void CheckTimer()
        {
            lock (m_Lock)
            {
                m_bAborted = false;
                m_nSecondsWaited = 0;
                if (nSecondsDelay <= 0 && myParentForm == null)
                {
                    ShowWaitWindow();
                    return;
                }
                if (m_Timer == null)
                    m_Timer = new System.Threading.Timer(Timer_Tick, null, 1000, 1000);
            }
        }

        private void Timer_Tick(object state)
        {
            lock (m_Lock)
            {
                m_nSecondsWaited++;
                if (m_bAborted || m_nSecondsWaited < nSecondsDelay)
                    return;
                StopTimer();
                try
                {
                    if (myParentForm != null && myParentForm.IsHandleCreated && !myParentForm.IsDisposed)
                        myParentForm.BeginInvoke(new MethodInvoker(ShowWaitWindow));
                }
                catch (InvalidOperationException)
                {
                    // The parent closed meanwhile: nothing to wait for.
                }
            }
        }

        private void ShowWaitWindow()
        {
            lock (m_Lock)
            {
                // A dialog that the work opened (an error box) disables the parent: the window
                // comes up neither over it nor after it.
                if (m_bAborted || m_WaitForm != null || (myParentForm != null && !myParentForm.CanFocus))
                    return;
                m_WaitForm = new Form();
            }
            Label lblDetail = new Label();
            lblDetail.Dock = DockStyle.Fill;
            lblDetail.TextAlign = ContentAlignment.MiddleCenter;
            lblDetail.Text = CLanguage.GetStringFromRessource("szPleaseWait", "Please wait...", Globals.myMainFormRessources) + "\r\n\r\n" + szDetail;
            m_WaitForm.Controls.Add(lblDetail);
            m_WaitForm.ClientSize = new Size(360, 110);
            m_WaitForm.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            m_WaitForm.ControlBox = false;
            m_WaitForm.ShowInTaskbar = false;
            m_WaitForm.Text = Globals.szAppName;
            if (myParentForm != null)
                CMisc.SetFormStartPosition(m_WaitForm, myParentForm);
            else
                m_WaitForm.StartPosition = FormStartPosition.CenterScreen;
            m_WaitForm.Show(myParentForm);
            m_WaitForm.Update();
        }

        private void StopTimer()
        {
            if (m_Timer != null)
            {
                m_Timer.Dispose();
                m_Timer = null;
            }
        }

        public void AbortThread()
        {
            Form myWaitForm;
            lock (m_Lock)
            {
                m_bAborted = true;
                StopTimer();
                myWaitForm = m_WaitForm;
                m_WaitForm = null;
            }
            if (myWaitForm == null || myWaitForm.IsDisposed)
                return;
            if (myWaitForm.InvokeRequired)
                myWaitForm.BeginInvoke(new MethodInvoker(myWaitForm.Close));
            else
                myWaitForm.Close();
        }
    }
}
