/*
 * Static helpers that look up localized strings in ResourceManager instances with fallbacks: a
 * primary manager, an optional backup manager, then a default supplied by the caller. The
 * two-manager lookups call the single-manager lookup for each step. Each method catches lookup
 * exceptions, logs them and returns the default. The array forms resolve each ID on its own, and
 * the replace form fills %1 to %4 placeholders after the lookup.
 */
using System;
using System.Text;
using System.Resources;
using System.Windows.Forms;

namespace telvizo.configuration.client
{
    public class CLanguage
    {
        /// <summary>
        /// Lookup order is the primary resource, then the backup resource, then the default. A null
        /// manager is skipped, and so is a primary one that fails (a missing language file).
        /// </summary>
        public static string GetStringFromRessource(string szRessourceID, string szDefaultString, ResourceManager myRessource, ResourceManager myBackupRessource)
        {
            try
            {
                string szRet = null;

                // The primary lookup passes null as its default, so a missing key yields null and
                // falls through to the backup.
                if( myRessource != null)
                    szRet = GetStringFromRessource(szRessourceID, null, myRessource);

                if(szRet != null)
                    return szRet;

                if(myBackupRessource != null)
                    return GetStringFromRessource(szRessourceID, szDefaultString, myBackupRessource);
   
                return szDefaultString;
            }
            catch(System.Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
                return szDefaultString;
            }
        }

        /// <summary>
        /// Returns the default when the manager is null, when the key is missing or when the lookup
        /// throws.
        /// </summary>
        public static string GetStringFromRessource(string szRessourceID, string szDefaultString, ResourceManager myRessource )
        {
            try
            {
                string szRet = null;

                if (myRessource != null)
                    szRet = myRessource.GetString(szRessourceID);

                if (szRet != null)
                    return szRet;

                return szDefaultString;
            }
            catch (System.Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
                return szDefaultString;
            }
        }

        public static string GetAndReplaceStringFromRessource(string szRessourceID, string szDefaultString, ResourceManager myRessource,
            string szReplace1 = null, string szReplace2 = null, string szReplace3 = null, string szReplace4 = null)
        {
            string szRet = szDefaultString;
            try
            {
                if (myRessource != null)
                    szRet = myRessource.GetString(szRessourceID);

                // The default is also used when the key is missing, so its placeholders are filled
                // the same way.
                if(szRet == null)
                    szRet = szDefaultString;

                // Each placeholder is replaced only when its argument is given, in order %1 to %4.
                // For example, "Copied %1 of %2" with "3" and "9" gives "Copied 3 of 9".
                if(szReplace1 != null)
                    szRet = szRet.Replace("%1", szReplace1);

                if (szReplace2 != null)
                    szRet = szRet.Replace("%2", szReplace2);

                if (szReplace3 != null)
                    szRet = szRet.Replace("%3", szReplace3);

                if (szReplace4 != null)
                    szRet = szRet.Replace("%4", szReplace4);

            }
            catch (System.Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
            return szRet;
        }


        public static string[] GetStringFromRessource(string[] szRessourceIDs, string[] szDefaultStrings, ResourceManager myRessource)
        {
            // Same as the backup form, with no backup manager.
            return GetStringFromRessource(szRessourceIDs, szDefaultStrings, myRessource, null);
        }


        public static string[] GetStringFromRessource(string[] szRessourceIDs, string[] szDefaultStrings, ResourceManager myRessource, ResourceManager myBackupRessource)
        {
            // Results line up by index with the IDs, so szDefaultStrings must be at least as long
            // as szRessourceIDs.
            string[] strArr_Ret = new string[szRessourceIDs.Length];

            for (int i = 0; i < szRessourceIDs.Length; i++)
            {
                try
                {
                    // The primary manager is read without a null check. If it is null, every ID
                    // goes through the catch and gets its default, and the backup is never tried.
                    strArr_Ret[i] = myRessource.GetString(szRessourceIDs[i]);

                    if (strArr_Ret[i] == null)
                    {
                        if (myBackupRessource != null)
                            strArr_Ret[i] = GetStringFromRessource(szRessourceIDs[i], szDefaultStrings[i], myBackupRessource);
                        else
                            strArr_Ret[i] = szDefaultStrings[i];
                    }

                }
                catch (System.Exception ex)
                {
                    CDebugHelper.DebugOutput(ex);
                    // A failing lookup affects only its own index; the loop continues with the
                    // next ID.
                    strArr_Ret[i] = szDefaultStrings[i];
                }
            }
            
            return strArr_Ret;
        }


        public CLanguage()
        {
        }
    }
}
