using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace telvizo.configuration.client
{

    public abstract class CLicense
    {
        public static long VERSION_MAJOR = 1;

        public static int RandomCode = 13;
        public static int RandomCalc = 7;

        // FOR ClientCOREASSEMBLY Licensing Magic Code XORing
        public static int ProductCode = 0;   //  CL_CS

        public static int ProductEdition = 0;

        public static int LicCountCode1 = 0;
        public static int LicCountCode2 = 0;
        
        public static int OemFeature = 0;

        public static string LicenseName = "";

        public static int nLicenseKey1 = 0;
        public static int nLicenseKey2 = 0;
        public static int nLicenseKey3 = 0;
        public static int nLicenseKey4 = 0;
        public static int nLicenseKey5 = 0;

        public static bool bLicensed = false;
        public static bool bTrial = false;

        public static long nLicensedVersion = -1;
        public static int nProductEdition = 0;

        public static int nLicenseCount1 = 0;
        public static int nLicenseCount2 = 0;
        public static int nOemFeature = 0;
        public static int nDaysLeft = 0;
        public static int nExpireTime = 0;

        /// <summary> This is the generic Client License count, where all GUI Client components
        /// except the agent, wich is licensed independently uses.</summary>
        public static int nClientLicenses = 0;

        public static bool bForceClientLicenses = false;

        public static Random myRnd = new Random();

        public CLicense()
        {

        }

        // abstract methods and classes
        public abstract bool CheckRegisterStatus();

        public abstract bool CheckLicenseFeature(int iFeature);

        public abstract bool CheckLicenseService(int iServiceType);

        public abstract bool CheckLicenseAction(int iActionType);

        public abstract void SetClientLicenseCount();

        public abstract string GetProductEditionDisplay();

        /// <summary> This function checks the configuration structure, if all configured 
        /// Functions can be used within this product. </summary>
        public abstract bool CheckProductConfiguration(CConfiguration myConfiguration);

        public abstract string GetLicenseStatusAsString();

        public static string GetFirstLicenseName()
        {
            // set it to trial version by default
            string szLicName = "Trial Version";
            if (LicenseName != null && LicenseName.Length > 0)
                szLicName = LicenseName;
            return szLicName;
        }

        /// <summary> glue together the pieces of bTi, and assign it to global nExpireTime </summary>
        public static void CheckAndLoadBtiValue()
        {
            try
            {
                string szPath = Globals.szRegRootKey + "\\" + Globals.szRegBaseKey + "\\General";
                if (CMisc.Is64BitProcess())
                    szPath = szPath.Replace("SOFTWARE\\", "SOFTWARE\\Wow6432Node\\");

                RegistryKey sk1 = Registry.LocalMachine.OpenSubKey(szPath, false);
                if (sk1 == null)
                    nExpireTime = 0;
                else
                {
                    object oVal = sk1.GetValue("bTi", "0");

                    // The default "0" means the value is missing. Any other value that is not an
                    // array throws, and the catch leaves nExpireTime unchanged.
                    if (oVal.ToString() == "0")
                        nExpireTime = 0;
                    else
                    {
                        Array bArray = (Array)oVal;
                        // The registry value is treated as a little-endian byte array: byte 0 is
                        // the lowest and byte 3 the highest. For example, bytes {1,0,0,0} give 1.
                        nExpireTime = 
                            (int.Parse(bArray.GetValue(3).ToString()) << 24) +
                            (int.Parse(bArray.GetValue(2).ToString()) << 16) +
                            (int.Parse(bArray.GetValue(1).ToString()) << 8) +
                            int.Parse(bArray.GetValue(0).ToString());
                    }
                    sk1.Close();
                }

            }
            catch (System.Exception ex)
            {
                // we have no access -> mea culpa, no block!
                CDebugHelper.DebugOutput(ex);
            }
        }

        /// <summary>True when no license data is stored, or when a stored product license key is not
        /// accepted for this install (wrong version entitlement or invalid key). False for trial and
        /// licensed installs.</summary>
        public static bool IsPrimaryLicenseKeyRejectedForProduct()
        {
            return GetLicenseKeyBannerKind() != LicenseKeyBannerKind.None;
        }

        public static LicenseKeyBannerKind GetLicenseKeyBannerKind()
        {
            if (bTrial || bLicensed)
                return LicenseKeyBannerKind.None;

            bool hasKey = nLicenseKey1 != 0;
            bool hasName = !string.IsNullOrEmpty(LicenseName);
            if (!hasKey || !hasName)
                return LicenseKeyBannerKind.NoLicenseData;

            bool wrongVersion;
            if (!TryEvaluatePrimaryProductKey(out wrongVersion))
                return wrongVersion ? LicenseKeyBannerKind.KeyWrongVersion : LicenseKeyBannerKind.KeyInvalidOrNotForProduct;

            return LicenseKeyBannerKind.None;
        }

        /// <summary>Validates only nLicenseKey1 against LicenseName and ProductCode (GUI package binding).</summary>
        private static bool TryEvaluatePrimaryProductKey(out bool wrongVersion)
        {
            // Decodes the key as key = RandomCode × (CustID + ProductCode × RandomCalc × version)
            // and checks each step. For example, with CustID 100, ProductCode 3 and version 1, key
            // = 13 × (100 + 21) = 1573.
            wrongVersion = false;
            long nMyLicKey = nLicenseKey1;
            long nMyMagic = ProductCode;

            if (nMyLicKey == 0 || LicenseName == "")
                return false;
            if (nMyLicKey % RandomCode != 0)
                return false;

            long key = nMyLicKey / RandomCode;
            long i = key - GetCustID(LicenseName);

            // A ProductCode of 0 counts as invalid here, which avoids dividing by zero.
            if (nMyMagic == 0)
                return false;
            if (i % nMyMagic != 0)
                return false;

            long version = i / nMyMagic;
            // The division by RandomCalc has no remainder check, so any value from 7v to 7v+6
            // decodes to version v.
            version /= RandomCalc;

            // Only versions from VERSION_MAJOR to VERSION_MAJOR+5 are accepted. Anything outside
            // that range is reported as a wrong version rather than an invalid key.
            if (version < VERSION_MAJOR || version > VERSION_MAJOR + 5)
            {
                wrongVersion = true;
                return false;
            }

            return true;
        }

        /// <summary> Validates given license key against the given magic code. Returns 0 on failure,
        /// otherwise the decoded version. For the product's own magic code the decoded version is
        /// also stored in nLicensedVersion. </summary>
        public static int CheckLicenseKey(long nMyLicKey, long nMyMagic)
        {
            if (nMyLicKey == 0 || LicenseName == "")
            {
                return 0;
            }

            if ((nMyLicKey % RandomCode) != 0)
                return 0;

            long nWork = nMyLicKey / RandomCode;
            long i, nID;
            nID = nWork - GetCustID(LicenseName);

            // Unlike TryEvaluatePrimaryProductKey, there is no guard for a zero nMyMagic before
            // this division.
            i = nID / nMyMagic;

            if ((nID % nMyMagic) != 0)
                return 0;

            i /= RandomCalc;    // decode once

            if(nMyMagic == ProductCode)
            {
                // nLicensedVersion is stored before the range check, so a decoded version that is
                // out of range is still recorded.
                nLicensedVersion = i;

                if (i < VERSION_MAJOR || i > (VERSION_MAJOR + 5)) // restrict to this or up to 5 future versions!
                    return 0;

                return (int)i;
            }
            
            // A key for any other magic code is returned without a version range check.
            return (int)i;
        }

        /// <summary> Sums up the character codes of the given name. </summary>
        private static long GetCustID(string myString)
        {
            long bRet = 0;
            int n;

            char[] charArray = myString.ToCharArray();
            for (n = 0; n < myString.Length; n++)
            {
                // This is the sum of UTF-16 code units. For example, "AB" gives 65 + 66 = 131, and
                // any reordering of the characters gives the same ID.
                bRet += (long)(charArray[n]);
            }

            return bRet;
        }

    }
	
	
}
