using System;
using System.Management;

namespace telvizo.configuration.client
{
    /// <summary>
    /// Name and operating system of a computer, as CCompInfoReader reads them.
    /// </summary>
    public class ComputerInfo
    {
        public string szComputer = "";
        public string szOperatingSystem = "";
        public int nVersionMajor = 0;
        public int nVersionMinor = 0;
    }

    /// <summary>
    /// Reads a computer's name and operating system through WMI (root\cimv2,
    /// Win32_OperatingSystem). Failures give false or null, or are thrown on when bThrowOnError is
    /// set.
    /// </summary>
    public class CCompInfoReader
    {
        public bool bThrowOnError = false;
        private string m_szHost;
        private ManagementScope m_myScope = null;

        public CCompInfoReader(string szHost)
        {
            m_szHost = szHost;
        }

        public bool InitConnection()
        {
            try
            {
                m_myScope = new ManagementScope(@"\\" + m_szHost + @"\root\cimv2");
                m_myScope.Connect();
                return m_myScope.IsConnected;
            }
            catch (Exception MyException)
            {
                if (bThrowOnError)
                    throw;
                CDebugHelper.DebugOutput(MyException);
                return false;
            }
        }

        /// <summary>
        /// Null when the host gives no operating system entry.
        /// </summary>
        public ComputerInfo QueryInformations()
        {
            try
            {
                ObjectQuery myQuery = new ObjectQuery("SELECT CSName, Caption, Version FROM Win32_OperatingSystem");
                using (ManagementObjectSearcher mySearcher = new ManagementObjectSearcher(m_myScope, myQuery))
                {
                    foreach (ManagementObject myOS in mySearcher.Get())
                    {
                        ComputerInfo myInfo = new ComputerInfo();
                        myInfo.szComputer = (string)myOS["CSName"];
                        myInfo.szOperatingSystem = (string)myOS["Caption"];
                        // Version reads "major.minor.build", e.g. "6.1.7601".
                        string[] aVersion = ((string)myOS["Version"]).Split('.');
                        myInfo.nVersionMajor = int.Parse(aVersion[0]);
                        myInfo.nVersionMinor = int.Parse(aVersion[1]);
                        return myInfo;
                    }
                }
                return null;
            }
            catch (Exception MyException)
            {
                if (bThrowOnError)
                    throw;
                CDebugHelper.DebugOutput(MyException);
                return null;
            }
        }
    }
}
