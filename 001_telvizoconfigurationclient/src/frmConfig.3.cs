/*
 * Builds single rows of the generated settings form. Each Create method places a label or link and
 * an input control on the given container. Placement uses the shared horizontal cursor
 * iNextControlLeft and the vertical offset passed by reference. Each builder wires event handlers,
 * registers the input in m_myConfigControls under its possibly prefixed name, then advances the
 * height and resets the cursor to Globals.iDefaultControlLeft for the next row. The language
 * picker row takes its entries from the installed Windows cultures, deduplicated by LCID and split
 * into four disjoint, sorted buckets after a leading system-default entry whose value is -1. A
 * separate check rejects an LCID of 0 for FieldLangIDV2 settings, and every builder catches and
 * logs its own exceptions instead of passing them to the caller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Xml;

namespace telvizo.configuration.client
{
    public partial class frmConfig : Form
    {

        /**
	 * Creates the Form field for the LangID feature.
	 *
	 * @param XmlNode myXmlNode
	 *		The XML Node from the given config file.
	 * @param CConfigSetting myConfigSetting
	 *		The config setting object parsed from the XML Node.
	 * @param Hashtable myConfigList
	 *		Every ConfigSetting object from the given config file.
	 * @param Control myControlBase
	 *		The Control Object the Label and the TextBox should be placed in.
	 * @param Integer iMyHeightReturn
	 *		Last height + adjustments for the new controls.
	 * @param String szConfigPrepend
	 *		The prefix for the config setting (Div)
	 */
        private void CreateFormFieldLangIDV2(XmlNode myXmlNode, CConfigSetting myConfigSetting, Hashtable myConfigList, Control myControlBase, ref Int32 iMyHeightReturn, String szConfigPrepend)
        {
            // Any exception while building the row is logged in the catch below and not rethrown.
            // If the throw comes before the height update at the end, iMyHeightReturn keeps the
            // value the caller passed in.
            try
            {
                Label myControlLable = new Label();
                ComboBox myControlField = new ComboBox();

                // The label name uses only the setting name and never includes szConfigPrepend,
                // unlike the combo box name further down.
                myControlLable.Name = "lbl" + myConfigSetting.GetConfigSettingName();
                // The setting name is both the resource key and the fallback text, so an
                // untranslated setting shows its raw name.
                myControlLable.Text = CLanguage.GetStringFromRessource(myConfigSetting.GetConfigSettingName(), myConfigSetting.GetConfigSettingName(), myXmlResources, myResources);
                myControlLable.Location = new Point(iNextControlLeft, iMyHeightReturn);
                myControlLable.Anchor = (AnchorStyles.Top | AnchorStyles.Left);

                // The label width is a percentage of the container width, with the integer
                // division done first. For a container 450 wide and an iDefaultLableWidth of 30,
                // this gives (450 / 100) * 30 = 4 * 30 = 120, so the truncated 50 pixels play no
                // part. A text whose preferred width is larger than that keeps its preferred
                // width.
                if (((myControlBase.Width / 100) * Globals.iDefaultLableWidth) > myControlLable.PreferredWidth)
                {
                    myControlLable.Width = ((myControlBase.Width / 100) * Globals.iDefaultLableWidth);
                }
                else
                {
                    myControlLable.Width = myControlLable.PreferredWidth;
                }

                myControlLable.Height = Globals.iDefaultControlHeight;

                // Moves the shared cursor past the label plus the spacing, so the combo box starts
                // directly to its right. The cursor is reset to the left margin once the row is
                // finished.
                iNextControlLeft = (iNextControlLeft + myControlLable.Width + Globals.iDefaultControlWidthSpace);


                // The prefix is joined to the setting name with a hyphen, so prefix "Div1" and
                // setting "X" give "Div1-X", while an empty prefix leaves just "X". This name is
                // also the key under which the control is registered.
                myControlField.Name = (szConfigPrepend.Length > 0)
                        ? szConfigPrepend + "-" + myConfigSetting.GetConfigSettingName()
                        : myConfigSetting.GetConfigSettingName();
                myControlField.Location = new Point(iNextControlLeft, iMyHeightReturn);
                myControlField.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
                // Stretches the combo box to the container's right edge minus the right margin.
                // The left and right anchors make it grow and shrink with the container.
                myControlField.Width = (myControlBase.Width - iNextControlLeft - Globals.iDefaultControlRightSpace);
                myControlField.Height = Globals.iDefaultControlHeight;
                // The Tag carries the CConfigSetting itself, whose data values and display values
                // are filled just below.
                myControlField.Tag = myConfigSetting;
                // DropDown style, rather than DropDownList, lets the user type free text as well
                // as pick an entry. TextChanged is wired next to SelectedIndexChanged below.
                myControlField.DropDownStyle = ComboBoxStyle.DropDown;

                CheckAndAddTooltip(myControlField, myConfigSetting.GetConfigSettingName());

                string[] aLanguageLcidValues;
                string[] aLanguageLcidKeyValues;
                // Produces two parallel arrays in dropdown order: index i of the data values is
                // the LCID string for display key i. The first pair is always "-1" with
                // "nLanguageLCID.systemDefault".
                this.BuildEventMonitorV2LanguagePickerValues(out aLanguageLcidValues, out aLanguageLcidKeyValues);

                // Both arrays are stored on the setting in the same order in which the items are
                // added, so a list position maps to the LCID string at the same index.
                myConfigSetting.SetDataValues(aLanguageLcidValues);
                myConfigSetting.SetDataDisplayValues(aLanguageLcidKeyValues);

                // The display keys serve as both the resource keys and the fallbacks. The returned
                // strings become the items, and they pair with the stored data values only while
                // the lookup yields one string per key, in order.
                myControlField.Items.AddRange(
                    CLanguage.GetStringFromRessource(
                        aLanguageLcidKeyValues
                        , aLanguageLcidKeyValues
                        , this.myXmlResources
                        , this.myResources
                    )
                );
                myControlField.SelectedIndexChanged += new EventHandler(comboBox_SelectedIndexChanged);
                myControlField.TextChanged += new EventHandler(comboBox_TextChanged);

                // The label and the combo box both go into the container, but only the combo box
                // is registered in m_myConfigControls.
                myControlBase.Controls.Add(myControlLable);
                myControlBase.Controls.Add(myControlField);

                m_myConfigControls.Add(myControlField.Name, myControlField);

                // The next row starts below this one. For example, an offset of 40, a field height
                // of 21 and a spacing of 6 give 67. The cursor then returns to the left margin.
                iMyHeightReturn = (iMyHeightReturn + (myControlField.Height + Globals.iDefaultControlHeightSpace));
                iNextControlLeft = Globals.iDefaultControlLeft;

            }
            catch (Exception e)
            {
                // The error is only logged; the caller continues with the next row as if this one
                // had succeeded.
                CDebugHelper.DebugOutput(e);
            }
        }

        /**
         * Builds the EventMonitor V2 language picker values in a bucketed order.
         *
         * @param string[] aDataValues
         *      OUT - The LCID config values in the dropdown order.
         * @param string[] aDisplayValues
         *      OUT - The display keys in the dropdown order.
         */
        private void BuildEventMonitorV2LanguagePickerValues(out string[] aDataValues, out string[] aDisplayValues)
        {
            // lsDataValues and lsDisplayValues grow in step, one pair per entry. oSeenLcids is
            // used as a set of LCIDs already taken, with true as a dummy value.
            List<string> lsDataValues = new List<string>();
            List<string> lsDisplayValues = new List<string>();
            List<CultureInfo> lsInstalledCultures = new List<CultureInfo>();
            Hashtable oSeenLcids = new Hashtable();

            // The UI culture and the formatting culture are read once, so all four bucket passes
            // compare against the same values.
            CultureInfo oCurrentUiCulture = CultureInfo.CurrentUICulture;
            CultureInfo oCurrentCultureInfo = CultureInfo.CurrentCulture;
            string szCurrentUiLanguage = this.GetCultureLanguageKey(oCurrentUiCulture);
            // A missing culture yields an empty name and an LCID of -1, and the bucket tests then
            // fall through to their other conditions.
            string szCurrentCultureName = oCurrentCultureInfo != null
                ? oCurrentCultureInfo.Name
                : "";
            int iCurrentUiLcid = oCurrentUiCulture != null
                ? oCurrentUiCulture.LCID
                : -1;
            int iCurrentCultureLcid = oCurrentCultureInfo != null
                ? oCurrentCultureInfo.LCID
                : -1;

            // The system-default entry is pinned at index 0, ahead of every culture bucket.
            lsDataValues.Add("-1");
            lsDisplayValues.Add("nLanguageLCID.systemDefault");

            // Only cultures installed on this Windows machine are offered, not every culture .NET
            // knows.
            foreach (CultureInfo myCultureInfo in CultureInfo.GetCultures(CultureTypes.InstalledWin32Cultures))
            {
                if (myCultureInfo == null)
                {
                    continue;
                }

                // The invariant culture has no language or region, so it is never listed.
                if (myCultureInfo.Equals(CultureInfo.InvariantCulture))
                {
                    continue;
                }

                // When several cultures share an LCID, only the first one GetCultures returns is
                // kept. Each LCID therefore appears at most once among the data values.
                if (oSeenLcids.ContainsKey(myCultureInfo.LCID))
                {
                    continue;
                }

                oSeenLcids.Add(myCultureInfo.LCID, true);
                lsInstalledCultures.Add(myCultureInfo);
            }

            // The call order 0, 1, 2, 3 fixes the group order in the dropdown. For example, with
            // UI culture en-US and format culture de-DE, bucket 0 gets every English culture and
            // bucket 1 gets de-DE alone. Bucket 2 stays empty because bucket 0 already took the
            // English cultures, and bucket 3 gets the rest, including de-AT.
            this.AddEventMonitorV2LanguageBucket(
                lsInstalledCultures,
                lsDataValues,
                lsDisplayValues,
                iCurrentUiLcid,
                iCurrentCultureLcid,
                szCurrentUiLanguage,
                szCurrentCultureName,
                0
            );
            this.AddEventMonitorV2LanguageBucket(
                lsInstalledCultures,
                lsDataValues,
                lsDisplayValues,
                iCurrentUiLcid,
                iCurrentCultureLcid,
                szCurrentUiLanguage,
                szCurrentCultureName,
                1
            );
            this.AddEventMonitorV2LanguageBucket(
                lsInstalledCultures,
                lsDataValues,
                lsDisplayValues,
                iCurrentUiLcid,
                iCurrentCultureLcid,
                szCurrentUiLanguage,
                szCurrentCultureName,
                2
            );
            this.AddEventMonitorV2LanguageBucket(
                lsInstalledCultures,
                lsDataValues,
                lsDisplayValues,
                iCurrentUiLcid,
                iCurrentCultureLcid,
                szCurrentUiLanguage,
                szCurrentCultureName,
                3
            );

            // The lists are turned into the out arrays only after all four buckets have been
            // appended, so index pairing is kept.
            aDataValues = lsDataValues.ToArray();
            aDisplayValues = lsDisplayValues.ToArray();
        }

        /**
         * Adds one bucket of culture entries to the EventMonitor V2 language picker.
         *
         * @param List<CultureInfo> lsInstalledCultures
         *      IN - All unique WIN32 cultures installed on the machine.
         * @param List<string> lsDataValues
         *      OUT - Config string values for the combo box.
         * @param List<string> lsDisplayValues
         *      OUT - Language resource keys for the combo box labels.
         * @param Integer iCurrentUiLcid
         *      IN - Current UI culture LCID.
         * @param Integer iCurrentCultureLcid
         *      IN - Current non-UI culture LCID.
         * @param String szCurrentUiLanguage
         *      IN - Current UI language prefix, for example "en".
         * @param String szCurrentCultureName
         *      IN - Current culture name, for example "en-US".
         * @param Integer iBucketType
         *      IN - Bucket selector: 0 current UI language, 1 current format region, 2 English, other values remaining cultures.
         */
        private void AddEventMonitorV2LanguageBucket(
            List<CultureInfo> lsInstalledCultures
            , List<string> lsDataValues
            , List<string> lsDisplayValues
            , Int32 iCurrentUiLcid
            , Int32 iCurrentCultureLcid
            , string szCurrentUiLanguage
            , string szCurrentCultureName
            , Int32 iBucketType
        )
        {
            // This pass first collects the cultures that belong to the requested bucket, then
            // sorts them, then appends them to the shared output lists.
            List<CultureInfo> lsBucketCultures = new List<CultureInfo>();

            foreach (CultureInfo oCultureInfo in lsInstalledCultures)
            {
                bool bInBucket = false;
                // English means any culture whose language key is "en", compared
                // case-insensitively, so en-GB and en-AU count as well as en-US.
                bool bIsEnglish = String.Compare(
                    this.GetCultureLanguageKey(oCultureInfo),
                    "en",
                    true,
                    CultureInfo.InvariantCulture
                ) == 0;
                // Exact match with the UI culture by LCID.
                bool bIsCurrentUiLanguage = oCultureInfo.LCID == iCurrentUiLcid;
                // A language-level match with the UI culture, so with UI culture de-DE the
                // cultures de-AT and de-CH also match.
                bool bMatchesCurrentUiLanguage = String.Compare(
                    this.GetCultureLanguageKey(oCultureInfo),
                    szCurrentUiLanguage,
                    true,
                    CultureInfo.InvariantCulture
                ) == 0;
                // The format region matches only by exact LCID or exact culture name, not by
                // language. With format culture de-CH, only de-CH qualifies, and de-DE does not.
                bool bMatchesCurrentFormatRegion = oCultureInfo.LCID == iCurrentCultureLcid
                    || String.Compare(
                        oCultureInfo.Name,
                        szCurrentCultureName,
                        true,
                        CultureInfo.InvariantCulture
                    ) == 0;

                // Each later case excludes the members of the earlier ones, so the four buckets
                // split the list without overlap. Every culture lands in exactly one bucket:
                // bucket 0 takes the UI language, bucket 1 the format region, bucket 2 English,
                // and the default case takes whatever matched none of these.
                switch (iBucketType)
                {
                    case 0:
                        bInBucket = bIsCurrentUiLanguage || bMatchesCurrentUiLanguage;
                        break;
                    case 1:
                        bInBucket = bMatchesCurrentFormatRegion
                            && !bIsCurrentUiLanguage
                            && !bMatchesCurrentUiLanguage;
                        break;
                    case 2:
                        bInBucket = bIsEnglish
                            && !bIsCurrentUiLanguage
                            && !bMatchesCurrentUiLanguage
                            && !bMatchesCurrentFormatRegion;
                        break;
                    // Any selector other than 0, 1 or 2 picks the remainder; the caller uses 3.
                    default:
                        bInBucket = !bIsCurrentUiLanguage
                            && !bMatchesCurrentUiLanguage
                            && !bMatchesCurrentFormatRegion
                            && !bIsEnglish;
                        break;
                }

                if (bInBucket)
                {
                    lsBucketCultures.Add(oCultureInfo);
                }
            }

            // List.Sort is not stable, so cultures whose English names compare equal keep no fixed
            // order among themselves.
            lsBucketCultures.Sort(this.CompareEventMonitorV2LanguageCultures);

            foreach (CultureInfo oCultureInfo in lsBucketCultures)
            {
                // The LCID goes in as a decimal string, paired with a label such as "English
                // (United States) [1033]".
                lsDataValues.Add(oCultureInfo.LCID.ToString());
                lsDisplayValues.Add(this.BuildEventMonitorV2LanguageDisplayLabel(oCultureInfo));
            }
        }

        /**
         * Sorts EventMonitor V2 language values within a bucket.
         *
         * @param CultureInfo myLeftCulture
         *      IN - Left side culture.
         * @param CultureInfo myRightCulture
         *      IN - Right side culture.
         * @return Integer
         *      Sort order result.
         */
        private int CompareEventMonitorV2LanguageCultures(
            CultureInfo myLeftCulture,
            CultureInfo myRightCulture
        )
        {
            // The test for en-US is a name comparison that ignores case, done on both sides.
            bool bLeftIsEnglishUs = String.Compare(
                myLeftCulture.Name,
                "en-US",
                true,
                CultureInfo.InvariantCulture
            ) == 0;
            bool bRightIsEnglishUs = String.Compare(
                myRightCulture.Name,
                "en-US",
                true,
                CultureInfo.InvariantCulture
            ) == 0;

            // en-US sorts ahead of everything else in any bucket that contains it.
            if (bLeftIsEnglishUs && !bRightIsEnglishUs)
            {
                return -1;
            }

            if (!bLeftIsEnglishUs && bRightIsEnglishUs)
            {
                return 1;
            }

            // When both sides are en-US, or neither is, the order is a case-insensitive comparison
            // of English names. This puts "English (Australia)" before "English (United Kingdom)",
            // both after en-US.
            return String.Compare(
                myLeftCulture.EnglishName,
                myRightCulture.EnglishName,
                true,
                CultureInfo.InvariantCulture
            );
        }

        /**
         * Builds the final EventMonitor V2 language display label.
         *
         * @param CultureInfo myCulture
         *      IN - Culture object.
         * @return String
         *      English display label with append LCID.
         */
        private string BuildEventMonitorV2LanguageDisplayLabel(CultureInfo myCulture)
        {
            // The LCID in brackets tells apart cultures whose English names are the same or alike.
            return myCulture.EnglishName + " [" + myCulture.LCID.ToString() + "]";
        }

        /**
         * Normalizes a culture into its two-letter language prefix.
         *
         * @param CultureInfo myCulture
         *      IN - Culture to normalize.
         * @return String
         *      Two-letter language key.
         */
        private string GetCultureLanguageKey(CultureInfo myCulture)
        {
            // A null culture gives an empty key, which makes the language comparisons against it
            // fail for any real culture.
            if (myCulture == null)
            {
                return "";
            }

            // Any exception while reading TwoLetterISOLanguageName is swallowed, and the name is
            // parsed instead.
            try
            {
                if (!String.IsNullOrEmpty(myCulture.TwoLetterISOLanguageName))
                {
                    return myCulture.TwoLetterISOLanguageName;
                }
            }
            catch
            {
                // Fall through to culture name parsing.
            }

            // The fallback key is the part of the culture name before the first hyphen, so "de-CH"
            // gives "de". A name without a hyphen is returned whole, and an empty name gives "".
            if (!String.IsNullOrEmpty(myCulture.Name))
            {
                string[] aParts = myCulture.Name.Split('-');

                if (aParts.Length > 0)
                {
                    return aParts[0];
                }
            }

            return "";
        }

        /**
         * Rejects a 0 LCID selection for the EventMonitor V2 language picker.
         *
         * @param CConfigSetting myConfigSetting
         *      IN - Active config setting.
         * @param Integer iParseValue
         *      IN - Parsed LCID value.
         * @param String szControlValue
         *      IN - Raw control text.
         * @param String szControlName
         *      IN - Source control name.
         */
        private void ValidateEventMonitorV2LanguageLcid(
            CConfigSetting myConfigSetting,
            Int32 iParseValue,
            String szControlValue,
            String szControlName
        )
        {
            // Only settings whose layout type is exactly "FieldLangIDV2" are checked; all other
            // settings return at once.
            if (!this.IsLayoutType(myConfigSetting, "FieldLangIDV2"))
            {
                return;
            }

            // Only 0 is rejected. The system default -1 and every other value pass through.
            if (iParseValue != 0)
            {
                return;
            }

            // The message combines the generic conversion error, the translated control name, the
            // raw text the user entered, and the hint stored under "nLanguageLCID.invalidZero".
            CMisc.MyMessageBox(Globals.myMainForm,
                CLanguage.GetStringFromRessource("szErrorInTextBox", "szErrorInTextBox", myResources),
                CLanguage.GetStringFromRessource("szFailedToConvertfieldIntoNumber", "szFailedToConvertfieldIntoNumber", myResources) + "\r\n\r\n" +
                CLanguage.GetStringFromRessource("szErrorTextBoxName", "szErrorTextBoxName", myResources) + CLanguage.GetStringFromRessource(szControlName, szControlName, myXmlResources, myResources) + "\r\n" +
                CLanguage.GetStringFromRessource("szErrorTextBoxValue", "szErrorTextBoxValue", myResources) + szControlValue + "\r\n\r\n" +
                CLanguage.GetStringFromRessource("nLanguageLCID.invalidZero", "nLanguageLCID.invalidZero", myXmlResources, myResources),
                false, "", MessageBoxIcon.Hand, MessageBoxButtons.OK);
            // After the message, the method throws a plain Exception with the text
            // "ERROR_INVALID_NUMBER". The caller has to catch it in order to stop processing that
            // value.
            throw new Exception("ERROR_INVALID_NUMBER");

        }

        /**
         * Checks whether a config setting uses the expected layout type.
         *
         * @param CConfigSetting myConfigSetting
         *      IN - Active config setting.
         * @param String szExpectedType
         *      IN - Expected layout type.
         * @return Boolean
         *      TRUE when the layout type matches.
         */
        private bool IsLayoutType(CConfigSetting myConfigSetting, String szExpectedType)
        {
            // Each guard returns false when the setting, its layout node, the node's attributes or
            // the "type" attribute is missing, so a missing piece never causes an exception here.
            if (myConfigSetting == null)
            {
                return false;
            }

            if (myConfigSetting.GetXmlNodeLayout() == null)
            {
                return false;
            }

            if (myConfigSetting.GetXmlNodeLayout().Attributes == null)
            {
                return false;
            }

            if (myConfigSetting.GetXmlNodeLayout().Attributes.GetNamedItem("type") == null)
            {
                return false;
            }

            // The == comparison is ordinal and case-sensitive, so "fieldlangidv2" would not match
            // "FieldLangIDV2".
            return (myConfigSetting.GetXmlNodeLayout().Attributes.GetNamedItem("type").InnerText == szExpectedType);
        }

        /**
	 * Password Field
	 *
	 * @param XmlNode myXmlNode
	 *		The XML Node from the given config file.
	 * @param CConfigSetting myConfigSetting
	 *		The config setting object parsed from the XML Node.
	 * @param Hashtable myConfigList
	 *		Every ConfigSetting object from the given config file.
	 * @param Control myControlBase
	 *		The Control Object the Label and the TextBox should be placed in.
	 * @param Integer iMyHeightReturn
	 *		Last height + adjustments for the new controls.
	 */
        public void CreateFormFieldPass(XmlNode myXmlNode, CConfigSetting myConfigSetting, Hashtable myConfigList, Control myControlBase, ref Int32 iMyHeightReturn, String szConfigPrepend)
        {
            // Exceptions are logged in the catch below and not passed on, in the same way as in
            // the other builders.
            try
            {
                Label myControlLable = new Label();
                TextBox myControlField = new TextBox();

                myControlLable.Name = "lbl" + myConfigSetting.GetConfigSettingName();
                myControlLable.Text = CLanguage.GetStringFromRessource(myConfigSetting.GetConfigSettingName(), myConfigSetting.GetConfigSettingName(), myXmlResources, myResources);
                myControlLable.Location = new Point(iNextControlLeft, iMyHeightReturn);
                myControlLable.Anchor = (AnchorStyles.Top | AnchorStyles.Left);

                if (((myControlBase.Width / 100) * Globals.iDefaultLableWidth) > myControlLable.PreferredWidth)
                {
                    myControlLable.Width = ((myControlBase.Width / 100) * Globals.iDefaultLableWidth);
                }
                else
                {
                    myControlLable.Width = myControlLable.PreferredWidth;
                }

                myControlLable.Height = Globals.iDefaultControlHeight;

                iNextControlLeft = (iNextControlLeft + myControlLable.Width + Globals.iDefaultControlWidthSpace);


                // Unlike the other builders, the Tag here is a SortedList, not the setting itself.
                // It holds the setting id and reference, plus the encryption setting id and
                // reference when the node names one.
                SortedList slTag = new SortedList();
                slTag.Add("configsettingid", myConfigSetting.GetConfigSettingName());
                slTag.Add("configsettingref", myConfigSetting);

                // If the node has no attribute collection, the next access throws, and the row is
                // abandoned through the catch.
                if (myXmlNode.Attributes.GetNamedItem("encryptionsetting") != null)
                {
                    slTag.Add("encryptionsettingid", myXmlNode.Attributes.GetNamedItem("encryptionsetting").InnerText);
                    // The encryption setting is resolved by the id taken from the attribute
                    // through m_myConfigClass. Whatever that lookup returns is stored as the
                    // reference.
                    slTag.Add("encryptionsettingref", m_myConfigClass.GetConfigSettingByID((String)slTag["encryptionsettingid"]));
                }


                // The full remaining width is computed once, before the encryption branch may take
                // part of it back.
                Int32 iMyWidth = myControlBase.Width - iNextControlLeft - Globals.iDefaultControlRightSpace;

                myControlField.Name = myControlField.Name = (szConfigPrepend.Length > 0)
                        ? szConfigPrepend + "-" + myConfigSetting.GetConfigSettingName()
                        : myConfigSetting.GetConfigSettingName();
                myControlField.Location = new Point(iNextControlLeft, iMyHeightReturn);
                myControlField.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
                myControlField.Width = iMyWidth;
                myControlField.Tag = slTag;
                // Every typed character is shown as '*'.
                myControlField.PasswordChar = '*';

                CheckAndAddTooltip(myControlField, myConfigSetting.GetConfigSettingName());
                myControlField.Height = Globals.iDefaultControlHeight;
                // Only KeyPress is wired on the password box, with no TextChanged handler, unlike
                // the file path fields.
                myControlField.KeyPress += new KeyPressEventHandler(textBox_KeyPress);

                myControlBase.Controls.Add(myControlLable);
                myControlBase.Controls.Add(myControlField);

                // The field is registered before its width may shrink below. It is the same
                // object, so the later width change still applies to the registered control.
                m_myConfigControls.Add(myControlField.Name, myControlField);

                // The SortedList indexer returns null for a key that was never added, so this
                // branch runs only when the encryptionsetting attribute was present.
                if (slTag["encryptionsettingid"] != null)
                {
                    // Takes back room for three button widths plus one spacing. With a button
                    // width of 75 and a spacing of 5, that is 230, so a 340-wide field becomes
                    // 110, and the checkbox starts 115 to the right of the field's left edge.
                    iMyWidth = (Globals.iDefaultButtonWidht * 3 + Globals.iDefaultControlWidthSpace);
                    myControlField.Width = myControlField.Width - iMyWidth;
                    iNextControlLeft = (iNextControlLeft + myControlField.Width + Globals.iDefaultControlWidthSpace);

                    CheckBox myControlCheck = new CheckBox();
                    String szEncryptionSettingId = (String)slTag["encryptionsettingid"];
                    // The checkbox is named like the field, with the prefix, a hyphen and the
                    // encryption setting id. It is registered under that name.
                    myControlCheck.Name = (szConfigPrepend.Length > 0)
                            ? szConfigPrepend + "-" + szEncryptionSettingId
                            : szEncryptionSettingId;
                    myControlCheck.Text = CLanguage.GetStringFromRessource(szEncryptionSettingId, szEncryptionSettingId, myXmlResources, myResources);
                    // The checkbox Tag is the encryption setting reference itself, while the
                    // password field carries the SortedList.
                    myControlCheck.Tag = slTag["encryptionsettingref"];
                    // The top-right anchor keeps the checkbox at the right edge when the container
                    // is resized, while the field to its left stretches.
                    myControlCheck.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
                    myControlCheck.AutoSize = true;
                    myControlCheck.Location = new Point(iNextControlLeft, iMyHeightReturn);
                    myControlCheck.Height = Globals.iDefaultControlHeight;
                    myControlCheck.Width = iMyWidth;
                    myControlCheck.CheckStateChanged += new EventHandler(checkBox_CheckedChanged);

                    myControlBase.Controls.Add(myControlCheck);
                    m_myConfigControls.Add(myControlCheck.Name, myControlCheck);
                }


                // The row height comes from the password field even when a checkbox sits beside
                // it.
                iMyHeightReturn = (iMyHeightReturn + (myControlField.Height + Globals.iDefaultControlHeightSpace));
                iNextControlLeft = Globals.iDefaultControlLeft;

            }
            catch (Exception e)
            {
                CDebugHelper.DebugOutput(e);
            }
        }

        /**
	 * OID Browser Field
	 *
	 * @param XmlNode myXmlNode
	 *		The XML Node from the given config file.
	 * @param CConfigSetting myConfigSetting
	 *		The config setting object parsed from the XML Node.
	 * @param Hashtable myConfigList
	 *		Every ConfigSetting object from the given config file.
	 * @param Control myControlBase
	 *		The Control Object the Label and the TextBox should be placed in.
	 * @param Integer iMyHeightReturn
	 *		Last height + adjustments for the new controls.
	 */
        public void CreateFormFieldOIDBrowser(XmlNode myXmlNode, CConfigSetting myConfigSetting, Hashtable myConfigList, Control myControlBase, ref Int32 iMyHeightReturn, String szConfigPrepend)
        {
            // Builds a label, a text box and a browse button on one row. Errors are logged in the
            // catch below.
            try
            {
                Label myControlLable = new Label();
                TextBox myControlField = new TextBox();
                Button myControlButton = new Button();

                // As in the other builders, the label name has no prefix.
                myControlLable.Name = "lbl" + myConfigSetting.GetConfigSettingName();
                myControlLable.Text = CLanguage.GetStringFromRessource(myConfigSetting.GetConfigSettingName(), myConfigSetting.GetConfigSettingName(), myXmlResources, myResources);
                myControlLable.Location = new Point(iNextControlLeft, iMyHeightReturn);
                myControlLable.Anchor = (AnchorStyles.Top | AnchorStyles.Left);

                if (((myControlBase.Width / 100) * Globals.iDefaultLableWidth) > myControlLable.PreferredWidth)
                {
                    myControlLable.Width = ((myControlBase.Width / 100) * Globals.iDefaultLableWidth);
                }
                else
                {
                    myControlLable.Width = myControlLable.PreferredWidth;
                }

                myControlLable.Height = Globals.iDefaultControlHeight;

                iNextControlLeft = (iNextControlLeft + myControlLable.Width + Globals.iDefaultControlWidthSpace);


                myControlField.Name = myControlField.Name = (szConfigPrepend.Length > 0)
                        ? szConfigPrepend + "-" + myConfigSetting.GetConfigSettingName()
                        : myConfigSetting.GetConfigSettingName();
                myControlField.Location = new Point(iNextControlLeft, iMyHeightReturn);
                myControlField.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
                // The field leaves room on its right for one button plus one spacing, before the
                // right margin.
                myControlField.Width = (myControlBase.Width - iNextControlLeft - Globals.iDefaultControlRightSpace - Globals.iDefaultButtonWidht - Globals.iDefaultControlWidthSpace);
                myControlField.Height = Globals.iDefaultControlHeight;
                myControlField.Tag = myConfigSetting;

                CheckAndAddTooltip(myControlField, myConfigSetting.GetConfigSettingName());

                // The mouse enter and leave handlers are wired only on this OID field, not on the
                // file or password fields.
                myControlField.KeyPress += new KeyPressEventHandler(textBox_KeyPress);
                myControlField.MouseEnter += new EventHandler(textBox_Oid_MouseEnter);
                myControlField.MouseLeave += new EventHandler(textBox_Oid_MouseLeave);

                // Moves the cursor past the field, so the button sits directly to its right.
                iNextControlLeft = (iNextControlLeft + myControlField.Width + Globals.iDefaultControlWidthSpace);


                // The button name is "btn" plus the setting name and never includes
                // szConfigPrepend.
                myControlButton.Name = "btn" + myConfigSetting.GetConfigSettingName();
                myControlButton.Location = new Point(iNextControlLeft, iMyHeightReturn);
                myControlButton.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
                myControlButton.Width = Globals.iDefaultButtonWidht;
                myControlButton.Height = Globals.iDefaultButtonHeight;
                // The button text is looked up under "btnBrowse", with the setting name as the
                // fallback.
                myControlButton.Text = CLanguage.GetStringFromRessource("btnBrowse", myConfigSetting.GetConfigSettingName(), myXmlResources, myResources);
                // The button's Tag holds its text box, so a click handler can reach the field from
                // the button alone.
                myControlButton.Tag = myControlField;
                myControlButton.Click += new EventHandler(btnBrowseOID_Click);


                myControlBase.Controls.Add(myControlLable);
                myControlBase.Controls.Add(myControlField);
                myControlBase.Controls.Add(myControlButton);

                // Only the text box is registered; the label and the button are not.
                m_myConfigControls.Add(myControlField.Name, myControlField);

                // The row height comes from the field, not from the button.
                iMyHeightReturn = (iMyHeightReturn + (myControlField.Height + Globals.iDefaultControlHeightSpace));
                iNextControlLeft = Globals.iDefaultControlLeft;

            }
            catch (Exception e)
            {
                CDebugHelper.DebugOutput(e);
            }
        }

        /**
         * Link Field
         *
         * @param XmlNode myXmlNode
         *		The XML Node from the given config file.
         * @param CConfigSetting myConfigSetting
         *		The config setting object parsed from the XML Node.
         * @param Hashtable myConfigList
         *		Every ConfigSetting object from the given config file.
         * @param Control myControlBase
         *		The Control Object the LinkField element should be placed in.
         * @param Integer iMyHeightReturn
         *		Last height + adjustments for the new controls.
         */
        public void CreateFormFieldLink(XmlNode myXmlNode, CConfigSetting myConfigSetting, Hashtable myConfigList, Control myControlBase, ref Int32 iMyHeightReturn, String szConfigPrepend)
        {
            try
            {
                // A link row has no separate label; the link itself spans the remaining width.
                LinkLabel myControlLink = new LinkLabel();
                // The displaylabel attribute is required. If it is missing, reading InnerText on
                // null throws, the catch logs it, and nothing is added to the container.
                String szConfigSettingName = myXmlNode.Attributes.GetNamedItem("displaylabel").InnerText;

                // The control name comes from displaylabel, not from the config setting name.
                myControlLink.Name = (szConfigPrepend.Length > 0)
                        ? szConfigPrepend + "-" + szConfigSettingName
                        : szConfigSettingName;
                myControlLink.Location = new Point(iNextControlLeft, iMyHeightReturn);
                myControlLink.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
                myControlLink.Width = myControlBase.Width - iNextControlLeft - Globals.iDefaultControlRightSpace;
                myControlLink.Height = Globals.iDefaultControlHeight;

                // Without a linkurl attribute, the link keeps empty text and no target.
                if (myXmlNode.Attributes.GetNamedItem("linkurl") != null)
                {
                    // The URL passes through CMisc.GetReplacedString before it is shown or stored.
                    String szConfigSettingLinkUrl = CMisc.GetReplacedString(myXmlNode.Attributes.GetNamedItem("linkurl").InnerText);
                    // The display label is looked up under the displaylabel key, with the URL as
                    // the fallback. If the lookup gives back the URL or an empty string, the URL
                    // itself becomes the text.
                    String szConfigSettingDisplayLabel = CLanguage.GetStringFromRessource(szConfigSettingName, szConfigSettingLinkUrl, myXmlResources, myResources);
                    if (szConfigSettingDisplayLabel == szConfigSettingLinkUrl || String.IsNullOrEmpty(szConfigSettingDisplayLabel))
                    {
                        szConfigSettingDisplayLabel = szConfigSettingLinkUrl;
                    }
                    myControlLink.Text = szConfigSettingDisplayLabel;
                    // Any existing links are replaced with one that spans the whole text and
                    // carries the URL as its LinkData.
                    myControlLink.Links.Clear();
                    myControlLink.Links.Add(0, szConfigSettingDisplayLabel.Length, szConfigSettingLinkUrl);
                }

                myControlLink.LinkClicked += new LinkLabelLinkClickedEventHandler(lblLink_LinkClicked);
                myControlLink.TextChanged += new EventHandler(lblLink_TextChanged);

                // The link is added to the container but not registered in m_myConfigControls.
                myControlBase.Controls.Add(myControlLink);

                // The row height comes from the link control.
                iMyHeightReturn = (iMyHeightReturn + (myControlLink.Height + Globals.iDefaultControlHeightSpace));
                iNextControlLeft = Globals.iDefaultControlLeft;

            }
            catch (Exception e)
            {
                CDebugHelper.DebugOutput(e);
            }
        }

        /**
	 * File Upload Field
	 *
	 * @param XmlNode myXmlNode
	 *		The XML Node from the given config file.
	 * @param CConfigSetting myConfigSetting
	 *		The config setting object parsed from the XML Node.
	 * @param Hashtable myConfigList
	 *		Every ConfigSetting object from the given config file.
	 * @param Control myControlBase
	 *		The Control Object the Label and the TextBox should be placed in.
	 * @param Integer iMyHeightReturn
	 *		Last height + adjustments for the new controls.
	 */
        public void CreateFormBrowseFile(XmlNode myXmlNode, CConfigSetting myConfigSetting, Hashtable myConfigList, Control myControlBase, ref Int32 iMyHeightReturn, String szConfigPrepend)
        {
            // Builds a label, a path text box and a browse button on one row. Errors are logged in
            // the catch below.
            try
            {
                Label myControlLable = new Label();
                TextBox myControlField = new TextBox();
                Button myControlButton = new Button();

                myControlLable.Name = "lbl" + myConfigSetting.GetConfigSettingName();
                myControlLable.Text = CLanguage.GetStringFromRessource(myConfigSetting.GetConfigSettingName(), myConfigSetting.GetConfigSettingName(), myXmlResources, myResources);
                myControlLable.Location = new Point(iNextControlLeft, iMyHeightReturn);
                myControlLable.Anchor = (AnchorStyles.Top | AnchorStyles.Left);

                if (((myControlBase.Width / 100) * Globals.iDefaultLableWidth) > myControlLable.PreferredWidth)
                {
                    myControlLable.Width = ((myControlBase.Width / 100) * Globals.iDefaultLableWidth);
                }
                else
                {
                    myControlLable.Width = myControlLable.PreferredWidth;
                }

                myControlLable.Height = Globals.iDefaultControlHeight;

                iNextControlLeft = (iNextControlLeft + myControlLable.Width + Globals.iDefaultControlWidthSpace);


                myControlField.Name = myControlField.Name = (szConfigPrepend.Length > 0)
                        ? szConfigPrepend + "-" + myConfigSetting.GetConfigSettingName()
                        : myConfigSetting.GetConfigSettingName();
                myControlField.Location = new Point(iNextControlLeft, iMyHeightReturn);
                myControlField.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
                // The field leaves room on its right for one button plus one spacing, before the
                // right margin.
                myControlField.Width = (myControlBase.Width - iNextControlLeft - Globals.iDefaultControlRightSpace - Globals.iDefaultButtonWidht - Globals.iDefaultControlWidthSpace);
                myControlField.Height = Globals.iDefaultControlHeight;
                myControlField.Tag = myConfigSetting;

                CheckAndAddTooltip(myControlField, myConfigSetting.GetConfigSettingName());

                myControlField.KeyPress += new KeyPressEventHandler(textBox_KeyPress);
                // Unlike the OID field, this path field also wires TextChanged.
                myControlField.TextChanged += new EventHandler(textBox_TextChanged);

                // Moves the cursor past the field, so the button sits directly to its right.
                iNextControlLeft = (iNextControlLeft + myControlField.Width + Globals.iDefaultControlWidthSpace);


                myControlButton.Name = "btn" + myConfigSetting.GetConfigSettingName();
                myControlButton.Location = new Point(iNextControlLeft, iMyHeightReturn);
                myControlButton.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
                myControlButton.Width = Globals.iDefaultButtonWidht;
                myControlButton.Height = Globals.iDefaultButtonHeight;
                myControlButton.Text = CLanguage.GetStringFromRessource("btnBrowse", myConfigSetting.GetConfigSettingName(), myXmlResources, myResources);
                // The button's Tag holds its text box, so btnBrowseFile_Click can be shared by
                // every file row.
                myControlButton.Tag = myControlField;
                myControlButton.Click += new EventHandler(btnBrowseFile_Click);


                myControlBase.Controls.Add(myControlLable);
                myControlBase.Controls.Add(myControlField);
                myControlBase.Controls.Add(myControlButton);

                // Only the text box is registered; the label and the button are not.
                m_myConfigControls.Add(myControlField.Name, myControlField);

                // The row advance uses the button height, not the field height as in the OID row.
                iMyHeightReturn = (iMyHeightReturn + (myControlButton.Height + Globals.iDefaultControlHeightSpace));
                iNextControlLeft = Globals.iDefaultControlLeft;

            }
            catch (Exception e)
            {
                CDebugHelper.DebugOutput(e);
            }
        }

        /**
	 * File Save Field
	 *
	 * @param XmlNode myXmlNode
	 *		The XML Node from the given config file.
	 * @param CConfigSetting myConfigSetting
	 *		The config setting object parsed from the XML Node.
	 * @param Hashtable myConfigList
	 *		Every ConfigSetting object from the given config file.
	 * @param Control myControlBase
	 *		The Control Object the Label and the TextBox should be placed in.
	 * @param Integer iMyHeightReturn
	 *		Last height + adjustments for the new controls.
	 */
        public void CreateFormSaveFile(XmlNode myXmlNode, CConfigSetting myConfigSetting, Hashtable myConfigList, Control myControlBase, ref Int32 iMyHeightReturn, String szConfigPrepend)
        {
            // Same layout as the file browse row; only the button's click handler differs. Errors
            // are logged in the catch below.
            try
            {
                Label myControlLable = new Label();
                TextBox myControlField = new TextBox();
                Button myControlButton = new Button();

                myControlLable.Name = "lbl" + myConfigSetting.GetConfigSettingName();
                myControlLable.Text = CLanguage.GetStringFromRessource(myConfigSetting.GetConfigSettingName(), myConfigSetting.GetConfigSettingName(), myXmlResources, myResources);
                myControlLable.Location = new Point(iNextControlLeft, iMyHeightReturn);
                myControlLable.Anchor = (AnchorStyles.Top | AnchorStyles.Left);

                if (((myControlBase.Width / 100) * Globals.iDefaultLableWidth) > myControlLable.PreferredWidth)
                {
                    myControlLable.Width = ((myControlBase.Width / 100) * Globals.iDefaultLableWidth);
                }
                else
                {
                    myControlLable.Width = myControlLable.PreferredWidth;
                }

                myControlLable.Height = Globals.iDefaultControlHeight;

                iNextControlLeft = (iNextControlLeft + myControlLable.Width + Globals.iDefaultControlWidthSpace);


                myControlField.Name = myControlField.Name = (szConfigPrepend.Length > 0)
                        ? szConfigPrepend + "-" + myConfigSetting.GetConfigSettingName()
                        : myConfigSetting.GetConfigSettingName();
                myControlField.Location = new Point(iNextControlLeft, iMyHeightReturn);
                myControlField.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
                // The field leaves room on its right for one button plus one spacing, before the
                // right margin.
                myControlField.Width = (myControlBase.Width - iNextControlLeft - Globals.iDefaultControlRightSpace - Globals.iDefaultButtonWidht - Globals.iDefaultControlWidthSpace);
                myControlField.Height = Globals.iDefaultControlHeight;
                myControlField.Tag = myConfigSetting;

                CheckAndAddTooltip(myControlField, myConfigSetting.GetConfigSettingName());

                myControlField.KeyPress += new KeyPressEventHandler(textBox_KeyPress);
                myControlField.TextChanged += new EventHandler(textBox_TextChanged);

                iNextControlLeft = (iNextControlLeft + myControlField.Width + Globals.iDefaultControlWidthSpace);


                myControlButton.Name = "btn" + myConfigSetting.GetConfigSettingName();
                myControlButton.Location = new Point(iNextControlLeft, iMyHeightReturn);
                myControlButton.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
                myControlButton.Width = Globals.iDefaultButtonWidht;
                myControlButton.Height = Globals.iDefaultButtonHeight;
                myControlButton.Text = CLanguage.GetStringFromRessource("btnBrowse", myConfigSetting.GetConfigSettingName(), myXmlResources, myResources);
                // The button's Tag holds its text box for btnSaveFile_Click.
                myControlButton.Tag = myControlField;
                myControlButton.Click += new EventHandler(btnSaveFile_Click);


                myControlBase.Controls.Add(myControlLable);
                myControlBase.Controls.Add(myControlField);
                myControlBase.Controls.Add(myControlButton);

                m_myConfigControls.Add(myControlField.Name, myControlField);

                // As in the browse-file row, the button height decides the row advance.
                iMyHeightReturn = (iMyHeightReturn + (myControlButton.Height + Globals.iDefaultControlHeightSpace));
                iNextControlLeft = Globals.iDefaultControlLeft;

            }
            catch (Exception e)
            {
                CDebugHelper.DebugOutput(e);
            }
        }
    }
}
