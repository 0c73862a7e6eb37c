using System;
using System.Collections;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace telvizo.configuration.client
{
    /// <summary>
    /// CMisc's network helpers: this machine's addresses and the default range of the discovery
    /// wizard's IP scan.
    /// </summary>
    public static partial class CMisc
    {
        /// <summary>
        /// The addresses of this machine's network interfaces, loopback included, of one address
        /// family ((int)AddressFamily) or of all with -1.
        /// </summary>
        public static string[] GetLocalIPAddresses(int nAddressFamily)
        {
            ArrayList aAddresses = new ArrayList();
            try
            {
                foreach (NetworkInterface myInterface in NetworkInterface.GetAllNetworkInterfaces())
                {
                    foreach (UnicastIPAddressInformation myAddress in myInterface.GetIPProperties().UnicastAddresses)
                    {
                        if (nAddressFamily == -1 || (int)myAddress.Address.AddressFamily == nAddressFamily)
                        {
                            if (!aAddresses.Contains(myAddress.Address.ToString()))
                                aAddresses.Add(myAddress.Address.ToString());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
            return (string[])aAddresses.ToArray(typeof(string));
        }

        /// <summary>
        /// True when the array holds the string, compared without case (host names).
        /// </summary>
        public static bool FindStringInStringArray(string szFind, string[] aStrings)
        {
            if (szFind == null || aStrings == null)
                return false;
            foreach (string szItem in aStrings)
            {
                if (string.Compare(szItem, szFind, StringComparison.OrdinalIgnoreCase) == 0)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// First host address of the class C network of this machine's first IPv4 address, e.g.
        /// "192.168.1.1"; the loopback network when no other address exists.
        /// </summary>
        public static string GetIPRangeStart()
        {
            return GetLocalClassCNetwork() + ".1";
        }

        /// <summary>
        /// Last host address of the same network as GetIPRangeStart, e.g. "192.168.1.254".
        /// </summary>
        public static string GetIPRangeEnd()
        {
            return GetLocalClassCNetwork() + ".254";
        }

        private static string GetLocalClassCNetwork()
        {
            string szNetwork = "127.0.0";
            foreach (string szAddress in GetLocalIPAddresses((int)AddressFamily.InterNetwork))
            {
                if (!IPAddress.IsLoopback(IPAddress.Parse(szAddress)))
                {
                    szNetwork = szAddress.Substring(0, szAddress.LastIndexOf('.'));
                    break;
                }
            }
            return szNetwork;
        }
    }
}
