// CClientLicense: the client's licence helper (the concrete CLicense the start creates). It
// decodes the stored keys with CLicense.CheckLicenseKey; without a valid key the client runs as
// a trial only while the installer's bTi expiry lies ahead, otherwise unlicensed (banner shown,
// Save refused).
using System;

namespace telvizo.configuration.client
{
    public class CClientLicense : CLicense
    {
        public override bool CheckRegisterStatus()
        {
            bLicensed = false;
            bTrial = false;
            nDaysLeft = 0;
            nLicensedVersion = -1;

            // A product code of 0 accepts no key (CheckLicenseKey would divide by it).
            if (ProductCode != 0 && CheckLicenseKey(nLicenseKey1, ProductCode) > 0)
            {
                bLicensed = true;
                nProductEdition = ProductEdition != 0 ? CheckLicenseKey(nLicenseKey2, ProductEdition) : 0;
                nLicenseCount1 = LicCountCode1 != 0 ? CheckLicenseKey(nLicenseKey3, LicCountCode1) : 0;
                nLicenseCount2 = LicCountCode2 != 0 ? CheckLicenseKey(nLicenseKey4, LicCountCode2) : 0;
                nOemFeature = OemFeature != 0 ? CheckLicenseKey(nLicenseKey5, OemFeature) : 0;
            }
            else
            {
                CheckAndLoadBtiValue();
                long nNow = CMisc.ConvertToTime_T(DateTime.Now);
                if (nExpireTime > nNow)
                {
                    bTrial = true;
                    nDaysLeft = (int)((nExpireTime - nNow) / 86400);
                }
            }

            SetClientLicenseCount();
            return bLicensed || bTrial;
        }

        public override bool CheckLicenseFeature(int iFeature)
        {
            return bLicensed || bTrial;
        }

        public override bool CheckLicenseService(int iServiceType)
        {
            return bLicensed || bTrial;
        }

        public override bool CheckLicenseAction(int iActionType)
        {
            return bLicensed || bTrial;
        }

        public override void SetClientLicenseCount()
        {
            nClientLicenses = (bLicensed || bForceClientLicenses) ? nLicenseCount1 : 0;
        }

        public override string GetProductEditionDisplay()
        {
            return CLanguage.GetStringFromRessource("szProductEdition", "Edition", Globals.myMainFormRessources) + " " + nProductEdition;
        }

        /// <summary>Every service and action must be licensed; otherwise the user is told why the
        /// configuration is not saved.</summary>
        public override bool CheckProductConfiguration(CConfiguration myConfiguration)
        {
            if (bLicensed || bTrial)
                return true;

            CMisc.ShowWarnDialog(CLanguage.GetStringFromRessource("szLicenseRequired", "License required", Globals.myMainFormRessources),
                CLanguage.GetStringFromRessource("szLicenseRequiredText", "The configuration cannot be saved without a valid license key.", Globals.myMainFormRessources)
                + "\r\n" + GetLicenseStatusAsString(), Globals.myMainForm);
            return false;
        }

        public override string GetLicenseStatusAsString()
        {
            if (bLicensed)
                return CLanguage.GetStringFromRessource("szLicensedTo", "Licensed to: ", Globals.myMainFormRessources) + GetFirstLicenseName();
            if (bTrial)
                return CLanguage.GetAndReplaceStringFromRessource("szTrialDaysLeft", "Trial Version (%1 days left)", Globals.myMainFormRessources, nDaysLeft.ToString(), null, null, null);
            return CLanguage.GetStringFromRessource("szNotLicensed", "Not licensed", Globals.myMainFormRessources);
        }
    }
}
