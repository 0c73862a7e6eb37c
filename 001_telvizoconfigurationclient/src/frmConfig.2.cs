/*
 * Builds the dynamic controls of the configuration form from XML setting nodes, and computes a
 * colored preview of the log file name that those controls produce. Each CreateFormField method
 * reads attributes from its XML node and creates WinForms controls on the given container. It
 * registers the value control in m_myConfigControls under its name and advances two layout
 * cursors: the shared field iNextControlLeft horizontally and the by-ref iMyHeightReturn
 * vertically. Several of these methods store a SortedList in the control's Tag with the setting
 * id, the setting object and behavior keys that the attached change handlers read later.
 * BuildFilenamePreview reads controls back from m_myConfigControls by name, so it only finds
 * values once the matching fields have been created.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Resources;
using System.Security.Cryptography;
using CancelEventHandler = System.ComponentModel.CancelEventHandler;

namespace telvizo.configuration.client
{
    public partial class frmConfig : System.Windows.Forms.Form
    {
        #region Filename preview
        /// <summary>
        /// Assembles the file name the current settings would produce and returns it, along with
        /// segments that mark which character range of the returned string gets which preview
        /// color. Segment starts are offsets into the returned string, so the order in which
        /// segments are appended must match the order in which the suffix parts are concatenated.
        /// Example with directory "C:\logs\", base "app", extension "txt", unique name without UTC,
        /// source in name and segmenting on: the result is
        /// "C:\logs\app-Hostname-yyyy-MM-dd_001.txt", and the segments start at 0, 8, 11, 20, 31
        /// and 35 with lengths 8, 3, 9, 11, 4 and 4.
        /// </summary>
        private string BuildFilenamePreview(out List<FilenamePreviewSegment> segments)
        {
            // Assigned before the try so the out parameter is always a valid list; on an exception
            // it may hold only the segments added so far.
            segments = new List<FilenamePreviewSegment>();
            try
            {
                // These hold the raw text of the controls; a missing control or a control of
                // another type leaves the value empty, which the defaults below then replace.
                string szDir = "";
                string szBase = "";
                string szExt = "";

                // Read raw values from the controls (not resolved paths)
                if (m_myConfigControls.Contains("szFilePath") &&
                    m_myConfigControls["szFilePath"] is TextBox)
                    szDir = ((TextBox)m_myConfigControls["szFilePath"]).Text.Trim();

                if (m_myConfigControls.Contains("szFileBaseName") &&
                    m_myConfigControls["szFileBaseName"] is TextBox)
                    szBase = ((TextBox)m_myConfigControls["szFileBaseName"]).Text.Trim();

                if (m_myConfigControls.Contains("szFileExtension") &&
                    m_myConfigControls["szFileExtension"] is TextBox)
                    szExt = ((TextBox)m_myConfigControls["szFileExtension"]).Text.Trim();

                // Defaults
                if (String.IsNullOrEmpty(szBase)) szBase = "MonitorWare Agent";
                // Blank or whitespace-only fields fall back to these values, so the preview never
                // shows an empty base, extension or directory.
                if (String.IsNullOrEmpty(szExt)) szExt = "log";
                if (String.IsNullOrEmpty(szDir)) szDir = @"C:\temp";

                // Strips trailing backslashes so that exactly one separator is added below, for
                // example "C:\logs\\" becomes "C:\logs" and then "C:\logs\".
                szDir = szDir.TrimEnd('\\');

                // The directory plus its separator; its length is both the length of the path
                // segment and the start offset of the base name.
                string szFullPath = szDir + "\\";
                int segStart = 0;

                // Check if circular logging is selected
                bool bIsCircular = false;
                // The radio button name is the setting name plus "." plus its option index, as
                // built by CreateFormFieldRadio, so this looks up option 1 of the circular logging
                // setting.
                if (m_myConfigControls.Contains("nCircularLogging.1") &&
                    m_myConfigControls["nCircularLogging.1"] is RadioButton)
                    bIsCircular = ((RadioButton)m_myConfigControls["nCircularLogging.1"]).Checked;

                // Each suffix part stays empty unless its option applies, and an empty part
                // produces neither text nor a segment.
                string szUID = "";
                string szTime = "";
                string szIncr = "";
                string szCircIdx = "";

                // In circular mode, only the index "1" is appended, and the unique name, source
                // and segment options are not read at all.
                if (bIsCircular)
                {
                    szCircIdx = "1";
                }
                else
                {
                    bool bUnique = false, bIncl = false, bSegment = false;

                    if (m_myConfigControls.Contains("nUniqueFileName") &&
                        m_myConfigControls["nUniqueFileName"] is CheckBox)
                        bUnique = ((CheckBox)m_myConfigControls["nUniqueFileName"]).Checked;

                    if (m_myConfigControls.Contains("nIncludeSourceInFilename") &&
                        m_myConfigControls["nIncludeSourceInFilename"] is CheckBox)
                        bIncl = ((CheckBox)m_myConfigControls["nIncludeSourceInFilename"]).Checked;

                    if (m_myConfigControls.Contains("nSegmentFileEnable") &&
                        m_myConfigControls["nSegmentFileEnable"] is CheckBox)
                        bSegment = ((CheckBox)m_myConfigControls["nSegmentFileEnable"]).Checked;

                    // The date and the hostname placeholder are both tied to the unique file name
                    // option; the source option alone adds nothing.
                    if (bUnique)
                    {
                        bool bUTC = m_myConfigControls.Contains("nUseUTCInFileName") &&
                                    m_myConfigControls["nUseUTCInFileName"] is CheckBox &&
                                    ((CheckBox)m_myConfigControls["nUseUTCInFileName"]).Checked;

                        // The date uses the current local or UTC time, depending on the UTC
                        // checkbox, so the preview changes when the day changes. The leading dash
                        // makes this part 11 characters long.
                        szTime = "-" + (bUTC ? DateTime.UtcNow : DateTime.Now).ToString("yyyy-MM-dd");

                        if (bIncl) szUID = "-Hostname";
                    }

                    // Segmenting is independent of the unique name option and appends a fixed
                    // sample counter.
                    if (bSegment)
                        szIncr = "_001";
                }

                // The concatenation order is hostname, date, counter or circular index, dot, then
                // extension; the segments below follow the same order.
                string szSuffix = szUID + szTime + szIncr + szCircIdx + "." + szExt;
                // Built from the trimmed directory and a single backslash, so it begins with
                // exactly the text that szFullPath covers.
                string szFile = szDir + "\\" + szBase + szSuffix;

                // Path segment
                segments.Add(new FilenamePreviewSegment
                {
                    Start = 0,
                    Length = szFullPath.Length,
                    Color = _colorPreviewPath
                });
                // From here on, segStart is the running offset into szFile and is advanced by the
                // length of each segment that is added.
                segStart = szFullPath.Length;

                // Base filename segment
                segments.Add(new FilenamePreviewSegment
                {
                    Start = segStart,
                    Length = szBase.Length,
                    Color = _colorPreviewBase
                });
                segStart += szBase.Length;

                // Hostname segment (green)
                if (szUID.Length > 0)
                {
                    // The hostname placeholder shares the date color field.
                    segments.Add(new FilenamePreviewSegment
                    {
                        Start = segStart,
                        Length = szUID.Length,
                        Color = _colorPreviewDate
                    });
                    segStart += szUID.Length;
                }

                // Date segment (green)
                if (szTime.Length > 0)
                {
                    // Starts directly after the hostname when present, otherwise directly after
                    // the base name.
                    segments.Add(new FilenamePreviewSegment
                    {
                        Start = segStart,
                        Length = szTime.Length,
                        Color = _colorPreviewDate
                    });
                    segStart += szTime.Length;
                }

                // Number/index segment (teal)
                if (szIncr.Length > 0)
                {
                    // szIncr and szCircIdx are never both set, since one comes from the
                    // non-circular branch and the other from the circular one, so at most one
                    // index segment is added.
                    segments.Add(new FilenamePreviewSegment
                    {
                        Start = segStart,
                        Length = szIncr.Length,
                        Color = _colorPreviewTime
                    });
                    segStart += szIncr.Length;
                }
                else if (szCircIdx.Length > 0)
                {
                    // Only reached in circular mode, where the index is "1", one character long.
                    segments.Add(new FilenamePreviewSegment
                    {
                        Start = segStart,
                        Length = szCircIdx.Length,
                        Color = _colorPreviewTime
                    });
                    segStart += szCircIdx.Length;
                }

                // Extension segment
                segments.Add(new FilenamePreviewSegment
                {
                    Start = segStart,
                    Length = szExt.Length + 1, // include dot
                    Color = _colorPreviewExt
                });

                // The extension segment adds one to the extension's length to cover the dot, so
                // the last segment ends exactly at the end of this string.
                return szFile;
            }
            catch (Exception ex)
            {
                // Any exception is logged, and the caller gets an empty string with whatever
                // segments were already added.
                CDebugHelper.DebugOutput(ex);
                return "";
            }
        }

        #endregion
        /// <summary>
        /// Shows a warning icon and a read-only multiline text when the running OS is older than
        /// the version in the node's minoslevel attribute. Nothing is added when the attribute is
        /// missing or when the OS meets the requirement. The text control is not registered in
        /// m_myConfigControls, so it carries no setting value.
        /// </summary>
        public void CreateFormFieldOSWarning(XmlNode myXmlNode, CConfigSetting myConfigSetting,
            Hashtable myConfigList, Control myControlBase, ref int iMyHeightReturn)
        {
            try
            {
                // Created before the checks, but it is only placed on the form when the warning is
                // actually shown.
                TextBox myTextBox = new TextBox();

                // The displaylabel attribute serves as the resource key for the warning text and
                // as the suffix of both control names.
                string szMyId = "";
                if (szMyId.Length <= 0)
                    if (myXmlNode.Attributes.GetNamedItem("displaylabel") != null)
                        szMyId = myXmlNode.Attributes.GetNamedItem("displaylabel").InnerText;

                string szMyOsLevel = "";
                int iOsMajor = 0;
                int iOsMinor = 0;
                if (myXmlNode.Attributes.GetNamedItem("minoslevel") != null)
                {
                    szMyOsLevel = myXmlNode.Attributes.GetNamedItem("minoslevel").InnerText;

                    // Expects "major.minor", for example "6.1" gives major 6 and minor 1; a value
                    // without a dot fails at index 1, and the catch only logs it.
                    string[] szSplitOs = szMyOsLevel.Split(new char[] { '.' });
                    iOsMajor = int.Parse(szSplitOs[0]);
                    iOsMinor = int.Parse(szSplitOs[1]);
                }
                else return;

                // Version compares major, minor, build and revision in turn, so an OS at 6.1 with
                // any build number counts as at least 6.1 and no warning is created.
                if (Environment.OSVersion.Version >= new Version(iOsMajor, iOsMinor))
                    return;

                PictureBox myWarningPictureBox = null;    // PictureBox Warning Icon
                // The icon sits at the current cursor position, and the text box is placed to its
                // right on the same row.
                myWarningPictureBox = new System.Windows.Forms.PictureBox
                {
                    Location = new System.Drawing.Point(iNextControlLeft, iMyHeightReturn),
                    Size = new System.Drawing.Size(16, 16),
                    Anchor = AnchorStyles.Top | AnchorStyles.Left,
                    Name = "pb" + szMyId,
                    Image = global::telvizo.configuration.client.Properties.Resources.warning16
                };

                // Moves the horizontal cursor past the 16-pixel icon plus the standard gap.
                iNextControlLeft = iNextControlLeft + myWarningPictureBox.Width + Globals.iDefaultControlWidthSpace;

                myTextBox.Name = "lbl" + szMyId;
                myTextBox.Location = new System.Drawing.Point(iNextControlLeft, iMyHeightReturn);
                myTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                // Fills the rest of the row, keeping the standard gap after the icon and the right
                // margin of the container.
                myTextBox.Width = myControlBase.Width - iNextControlLeft - Globals.iDefaultControlWidthSpace - Globals.iDefaultControlRightSpace;
                myTextBox.BorderStyle = BorderStyle.FixedSingle;
                myTextBox.ReadOnly = true;
                myTextBox.BackColor = SystemColors.Window;
                myTextBox.Cursor = Cursors.Arrow;
                // Three standard rows high with a vertical scrollbar, so long warning texts stay
                // readable inside a fixed height.
                myTextBox.Height = 3 * Globals.iDefaultControlHeight;
                myTextBox.ScrollBars = ScrollBars.Vertical;
                myTextBox.Multiline = true;

                myTextBox.Text = CLanguage.GetStringFromRessource(szMyId, szMyId, myXmlResources, myResources);

                myControlBase.Controls.Add(myWarningPictureBox);
                myControlBase.Controls.Add(myTextBox);

                // Prepare for next turn              
                iMyHeightReturn = iMyHeightReturn + (myTextBox.Height + Globals.iDefaultControlHeightSpace);
                // Resets the horizontal cursor to the left margin so the next field starts a new
                // row.
                iNextControlLeft = Globals.iDefaultControlLeft;
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        /// <summary>
        /// Creates a checkbox for a boolean setting and registers it under its name. If the XML
        /// node has children, it also builds a group box of nested fields below the checkbox and
        /// links that group box to the checkbox through its tag.
        /// </summary>
        public void CreateFormFieldBool(XmlNode myXmlNode, CConfigSetting myConfigSetting,
            Hashtable myConfigList, Control myControlBase, ref int iMyHeightReturn, string szConfigPrepend)
        {
            try
            {   // Need this control to be checked & send configure event!
                CheckBox checkbox = new CheckBox();

                // checkBox_CheckedChanged can read this tag: the setting id and object, plus any
                // of the optional keys updatecontrolid, disablesettings, enablesettings,
                // triggerbutton and childcontrolcollection that the node supplies.
                SortedList myControlTag = new SortedList
                {
                    {"configsettingid", myConfigSetting.GetConfigSettingName()},
                    {"configsettingref", myConfigSetting}
                };

                if (myXmlNode.Attributes.GetNamedItem("updatecontrolid") != null)
                    myControlTag.Add("updatecontrolid", myXmlNode.Attributes.GetNamedItem("updatecontrolid").InnerText);

                if (myXmlNode.Attributes.GetNamedItem("disablesettings") != null)
                    myControlTag.Add("disablesettings", myXmlNode.Attributes.GetNamedItem("disablesettings").InnerText);

                if (myXmlNode.Attributes.GetNamedItem("enablesettings") != null)
                    myControlTag.Add("enablesettings", myXmlNode.Attributes.GetNamedItem("enablesettings").InnerText);

                if (myXmlNode.Attributes.GetNamedItem("triggerbutton") != null)
                    myControlTag.Add("triggerbutton", myXmlNode.Attributes.GetNamedItem("triggerbutton").InnerText);

                // The presence of nolinebreak, whatever its value, keeps the next control on the
                // same row.
                bool bLineBreak = myXmlNode.Attributes.GetNamedItem("nolinebreak") != null ? false : true;

                // With a prefix, the name becomes prefix-setting, for example "out-nEnable" for
                // prefix "out" and setting "nEnable". The name is also the key in
                // m_myConfigControls, so two fields with the same name collide there.
                checkbox.Name = szConfigPrepend.Length <= 0
                    ? (checkbox.Name = myConfigSetting.GetConfigSettingName())
                    : (checkbox.Name = szConfigPrepend + "-" + myConfigSetting.GetConfigSettingName());

                // The setting name is used as the resource key for the checkbox label.
                checkbox.Text = CLanguage.GetStringFromRessource(myConfigSetting.GetConfigSettingName(),
                    myConfigSetting.GetConfigSettingName(), myXmlResources, myResources);

                checkbox.Tag = myControlTag;

                CheckAndAddTooltip(checkbox, myConfigSetting.GetConfigSettingName());

                // set design settings
                checkbox.Location = new System.Drawing.Point(iNextControlLeft, iMyHeightReturn);
                checkbox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                checkbox.AutoSize = true;
                // Setting Height here does not override AutoSize, which sizes the checkbox to its
                // text. The Height value is still what the line break below adds to the vertical
                // cursor.
                checkbox.Height = Globals.iDefaultControlHeight;

                // Add event handler delegates
                checkbox.CheckStateChanged += checkBox_CheckedChanged;

                // Add control and hashtable entry
                myControlBase.Controls.Add(checkbox);

                // Hashtable.Add throws on a duplicate key, which happens only after the checkbox
                // is already on the container; the catch logs the exception and skips the rest of
                // the layout.
                m_myConfigControls.Add(checkbox.Name, checkbox);

                // Prepare for next turn
                iNextControlLeft = iNextControlLeft + checkbox.Width + Globals.iDefaultControlWidthSpace;

                // Without a line break the vertical cursor stays put, so the next field continues
                // to the right of the checkbox.
                if (bLineBreak == true)
                {
                    // Prepare for next turn
                    iMyHeightReturn = iMyHeightReturn + (checkbox.Height + Globals.iDefaultControlHeightSpace);
                }

                // We need another groupbox below our checkbox to contain all our childs- but only when a childnode is existent

                if (myXmlNode.HasChildNodes) // We got childnodes...
                {
                    // Keep first control on first position
                    iNextControlLeft = Globals.iDefaultControlLeft;

                    // We need to add a groupbox to our main control that acts like the container for all child's
                    GroupBox groupBox = new System.Windows.Forms.GroupBox
                    {
                        Name = "gb" + myConfigSetting.GetConfigSettingName(),
                        Location = new System.Drawing.Point(iNextControlLeft, iMyHeightReturn),
                        Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right,
                        Width = myControlBase.Width - iNextControlLeft - Globals.iDefaultControlRightSpace
                    };
                    // Recursion: the child nodes are laid out inside the group box, and the
                    // returned value is the height they used, which becomes the height of the
                    // group box.
                    int iNextHeightUsable = InitConfigSettingsFromXmlNode(myXmlNode, groupBox, myConfigList, "");
                    groupBox.Height = iNextHeightUsable;
                    myControlBase.Controls.Add(groupBox);

                    // Add groupbox as child node reference to the current checkbox	
                    myControlTag.Add("childcontrolcollection", groupBox.Controls);

                    // Prepare position for next direct control, skip content of our groupbox
                    iMyHeightReturn = iMyHeightReturn + (groupBox.Height + Globals.iDefaultControlHeightSpace);
                }

                // Resets the horizontal cursor only after a line break. With nolinebreak the
                // cursor stays after the checkbox, even if a group box was added.
                if (bLineBreak == true)
                {
                    // Keep first control on first position
                    iNextControlLeft = Globals.iDefaultControlLeft;
                }
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        /// <summary>
        /// Creates a checkbox that stands for one bit of a setting, with the bit index taken from
        /// the bits attribute. It moves only the horizontal cursor, so consecutive bit checkboxes
        /// line up in one row until a later field advances the height. It has no child group boxes
        /// and no trigger or update keys.
        /// </summary>
        public void CreateFormFieldBoolBit(XmlNode myXmlNode, CConfigSetting myConfigSetting, Hashtable myConfigList,
            Control myControlBase, ref int iMyHeightReturn, string szConfigPrepend)
        {
            try
            {   // Need this control to be checked & send configure event!
                CheckBox checkbox = new CheckBox();

                // A missing bits attribute means bit 0; a value that is not a number throws, and
                // the catch logs it without creating a control.
                int bitIndex = 0;
                if (myXmlNode.Attributes.GetNamedItem("bits") != null)
                    bitIndex = int.Parse(myXmlNode.Attributes.GetNamedItem("bits").InnerText);

                // The bit index goes into the tag under configsettingbits, so the change handler
                // can tell which bit of the shared setting this checkbox controls.
                SortedList myControlTag = new SortedList
                {
                    {"configsettingid", myConfigSetting.GetConfigSettingName()},
                    {"configsettingref", myConfigSetting},
                    {"configsettingbits", bitIndex}
                };

                if (myXmlNode.Attributes.GetNamedItem("disablesettings") != null)
                    myControlTag.Add("disablesettings", myXmlNode.Attributes.GetNamedItem("disablesettings").InnerText);

                if (myXmlNode.Attributes.GetNamedItem("enablesettings") != null)
                    myControlTag.Add("enablesettings", myXmlNode.Attributes.GetNamedItem("enablesettings").InnerText);

                // Without a prefix, the bit index becomes part of the name, for example
                // "nFlags.3", which keeps the checkboxes of one setting apart in
                // m_myConfigControls. With a prefix the name has no bit index.
                checkbox.Name = szConfigPrepend.Length <= 0
                    ? (checkbox.Name = myConfigSetting.GetConfigSettingName() + "." + bitIndex.ToString())
                    : (checkbox.Name = szConfigPrepend + "-" + myConfigSetting.GetConfigSettingName());
                checkbox.Text = CLanguage.GetStringFromRessource(myConfigSetting.GetConfigSettingName(),
                    myConfigSetting.GetConfigSettingName(), myXmlResources, myResources);
                checkbox.Tag = myControlTag;

                CheckAndAddTooltip(checkbox, myConfigSetting.GetConfigSettingName());

                // set design settings
                checkbox.Location = new System.Drawing.Point(iNextControlLeft, iMyHeightReturn);
                checkbox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                checkbox.AutoSize = true;
                checkbox.Height = Globals.iDefaultControlHeight;

                // Add event handler delegates
                checkbox.CheckStateChanged += checkBox_CheckedChanged;

                // Add control and hashtable entry
                myControlBase.Controls.Add(checkbox);
                // Registered under that name; a second checkbox for the same bit of the same
                // setting would make this Add throw.
                m_myConfigControls.Add(checkbox.Name, checkbox);

                // Prepare for next turn
                iNextControlLeft = iNextControlLeft + checkbox.Width + Globals.iDefaultControlWidthSpace;
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        /// <summary>
        /// Creates a label and a trackbar for an integer setting, with the setting's minimum and
        /// maximum as the trackbar range, and advances the layout by one row.
        /// </summary>
        public void CreateFormFieldSlider(XmlNode myXmlNode, CConfigSetting myConfigSetting, Hashtable myConfigList,
            Control myControlBase, ref int iMyHeightReturn, string szConfigPrepend)
        {
            try
            {
                Label lblMyLabel = new System.Windows.Forms.Label();
                TrackBar myDynSlider = new TrackBar();

                CConfigSettingInt myConfigSettingInt;
                // An explicit cast: if the setting is not a CConfigSettingInt it throws
                // InvalidCastException, and the catch logs it without adding any control.
                myConfigSettingInt =
                    (CConfigSettingInt)myConfigSetting;  // cast down this is an int-config-setting only!!

                // The optional unit attribute is stored on the setting object itself, not on the
                // control.
                if (myXmlNode.Attributes.GetNamedItem("unit") != null)
                    myConfigSettingInt.SetConfigSettingUnitHelper(myXmlNode.Attributes.GetNamedItem("unit").InnerText);

                // create and add basic design settings

                // Label
                lblMyLabel.Name = "lbl" + myConfigSetting.GetConfigSettingName();
                lblMyLabel.Text = CLanguage.GetStringFromRessource(myConfigSetting.GetConfigSettingName(),
                    myConfigSetting.GetConfigSettingName(), myXmlResources, myResources);
                lblMyLabel.Location = new System.Drawing.Point(iNextControlLeft, iMyHeightReturn);
                lblMyLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                // Integer division comes first: a container 450 wide with a percentage of 30 gives
                // 450/100 = 4, times 30 = 120, not 135. The label then gets the larger of that
                // width and the width its text needs.
                if ((myControlBase.Width / 100 * Globals.iDefaultLableWidth) > lblMyLabel.PreferredWidth)
                    lblMyLabel.Width = myControlBase.Width / 100 * Globals.iDefaultLableWidth;
                else
                    lblMyLabel.Width = lblMyLabel.PreferredWidth;
                lblMyLabel.Height = Globals.iDefaultControlHeight;
                // The trackbar starts after the label plus the standard gap.
                iNextControlLeft = iNextControlLeft + lblMyLabel.Width + Globals.iDefaultControlWidthSpace;

                // TrackBar
                myDynSlider.Name = szConfigPrepend.Length <= 0
                    ? (myDynSlider.Name = myConfigSetting.GetConfigSettingName())
                    : (myDynSlider.Name = szConfigPrepend + "-" + myConfigSetting.GetConfigSettingName());
                myDynSlider.Location = new System.Drawing.Point(iNextControlLeft, iMyHeightReturn);
                myDynSlider.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                myDynSlider.Width = myControlBase.Width - iNextControlLeft - Globals.iDefaultControlRightSpace;
                myDynSlider.Height = Globals.iDefaultControlHeight;
                // The tag holds the setting object itself, not a SortedList as for the other
                // fields, so trackBar_ValueChanged receives a different kind of tag.
                myDynSlider.Tag = myConfigSetting;
                myDynSlider.Minimum = myConfigSettingInt.GetConfigSettingMin();
                myDynSlider.Maximum = myConfigSettingInt.GetConfigSettingMax();
                myDynSlider.TickStyle = TickStyle.TopLeft;
                // Aims for about 100 tick marks across the range: 0 to 1000 gives a frequency of
                // 10, and integer division gives 0 for any range below 100.
                myDynSlider.TickFrequency = ((myConfigSettingInt.GetConfigSettingMax() - myConfigSettingInt.GetConfigSettingMin()) / 100);

                // Add event handler delegates
                myDynSlider.ValueChanged += trackBar_ValueChanged;

                // Add control and hashtable entry
                myControlBase.Controls.Add(lblMyLabel);
                myControlBase.Controls.Add(myDynSlider);

                // Only the trackbar is registered; the label is looked up nowhere by name.
                m_myConfigControls.Add(myDynSlider.Name, myDynSlider);

                // Prepare position for next control
                iMyHeightReturn = iMyHeightReturn + (myDynSlider.Height + Globals.iDefaultControlHeightSpace);
                iNextControlLeft = Globals.iDefaultControlLeft;
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        /// <summary>
        /// Creates a label and a text box for a numeric setting and advances the layout by one row.
        /// The text box carries a tag with the setting and its optional update, trigger and
        /// autoreplace keys, and several input handlers are attached to it.
        /// </summary>
        public void CreateFormFieldNumber(XmlNode myXmlNode, CConfigSetting myConfigSetting, Hashtable myConfigList,
            Control myControlBase, ref int iMyHeightReturn, string szConfigPrepend)
        {
            try
            {   // We need one label for the name an one textbox for the config setting itself- simple!
                Label lblMyLabel = new Label();
                TextBox txtMyNumber = new TextBox();

                // create and add basic design settings

                // Label
                lblMyLabel.Name = "lbl" + myConfigSetting.GetConfigSettingName();
                lblMyLabel.Text = CLanguage.GetStringFromRessource(myConfigSetting.GetConfigSettingName(),
                    myConfigSetting.GetConfigSettingName(), myXmlResources, myResources);

                lblMyLabel.Location = new System.Drawing.Point(iNextControlLeft, iMyHeightReturn);
                lblMyLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                // The same label width rule as the slider: a percentage of the container width,
                // truncated by integer division, or the text's preferred width if that is larger.
                if ((myControlBase.Width / 100 * Globals.iDefaultLableWidth) > lblMyLabel.PreferredWidth)
                    lblMyLabel.Width = myControlBase.Width / 100 * Globals.iDefaultLableWidth;
                else
                    lblMyLabel.Width = lblMyLabel.PreferredWidth;

                lblMyLabel.Height = Globals.iDefaultControlHeight;
                iNextControlLeft = iNextControlLeft + lblMyLabel.Width + Globals.iDefaultControlWidthSpace;

                // We need to save various information about our control in the tag property of the control
                SortedList myControlTag = new SortedList
                {
                    {"configsettingid", myConfigSetting.GetConfigSettingName()},
                    {"configsettingref", myConfigSetting}
                };

                // updatecontrolid and triggerbutton are only copied into the tag; the handlers
                // below decide what they do.
                if (myXmlNode.Attributes.GetNamedItem("updatecontrolid") != null)
                    myControlTag.Add("updatecontrolid", myXmlNode.Attributes.GetNamedItem("updatecontrolid").InnerText);

                if (myXmlNode.Attributes.GetNamedItem("triggerbutton") != null)
                    myControlTag.Add("triggerbutton", myXmlNode.Attributes.GetNamedItem("triggerbutton").InnerText);

                // A name prefix gives "prefix-setting"; that name is also the key under which the
                // text box is registered below.
                txtMyNumber.Name = szConfigPrepend.Length <= 0
                    ? (txtMyNumber.Name = myConfigSetting.GetConfigSettingName())
                    : (txtMyNumber.Name = szConfigPrepend + "-" + myConfigSetting.GetConfigSettingName());
                txtMyNumber.Location = new System.Drawing.Point(iNextControlLeft, iMyHeightReturn);
                txtMyNumber.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                // The text box fills the rest of the row up to the right margin, and its right
                // anchor keeps it stretching when the container is resized.
                txtMyNumber.Width = myControlBase.Width - iNextControlLeft - Globals.iDefaultControlRightSpace;
                txtMyNumber.Height = Globals.iDefaultControlHeight;
                txtMyNumber.Tag = myControlTag;

                // Add tooltip if existent
                CheckAndAddTooltip(txtMyNumber, myConfigSetting.GetConfigSettingName());

                //  Add event handler delegates
                txtMyNumber.KeyPress += textBox_KeyPress;
                // KeyPress, TextChanged, Validating and Validated are all attached, so input is
                // handled while typing, on each change, and when focus leaves the box.
                txtMyNumber.TextChanged += textBox_TextChanged;
                txtMyNumber.Validating += textBox_Validating;
                txtMyNumber.Validated += textBox_Validated;

                //  add special event handler if this value uses the autoreplace feature
                if (myXmlNode.Attributes.GetNamedItem("autoreplace") != null)
                {
                    // The autoreplace value is added to the same SortedList already assigned as
                    // the Tag, so the KeyUp handler sees it through the tag.
                    myControlTag.Add("autoreplace", myXmlNode.Attributes.GetNamedItem("autoreplace").InnerText);
                    // Despite its name, this handler is attached to KeyUp, so it runs after the
                    // key's effect on the text.
                    txtMyNumber.KeyUp += textBox_keydown_autoreplace; // setting this one will lead to event triggering which specializes on our refresh datastore onkeydown... (ping3resulttimeout for example in ping3 datasource)
                }

                // Add control and hashtable entry
                myControlBase.Controls.Add(lblMyLabel);
                myControlBase.Controls.Add(txtMyNumber);

                // Only the text box is registered, under its possibly prefixed name.
                m_myConfigControls.Add(txtMyNumber.Name, txtMyNumber);

                // Prepare position for next control
                iMyHeightReturn = iMyHeightReturn + (txtMyNumber.Height + Globals.iDefaultControlHeightSpace);
                iNextControlLeft = Globals.iDefaultControlLeft;
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        /// <summary>
        /// Creates one radio button per display value of the setting, or only the option named by
        /// dataoptionindex, and stacks the buttons vertically. When the XML node has children, each
        /// created button gets its own group box of nested fields directly below it.
        /// </summary>
        public void CreateFormFieldRadio(XmlNode myXmlNode, CConfigSetting myConfigSetting, Hashtable myConfigList,
            Control myControlBase, ref int iMyHeightReturn, string szConfigPrepend)
        {
            try
            {   // Need this control to be checked & send configure event!
                string[] szDisplayValues = myConfigSetting.GetDataDisplayValues();
                string[] szDataValues = myConfigSetting.GetDataValues();

                int indexStart = 0;
                // By default the loop covers every display value, from 0 up to the count of
                // display values.
                int indexEnd = szDisplayValues.Length;

                if (myXmlNode.Attributes.GetNamedItem("dataoptionindex") != null)
                {
                    // With dataoptionindex, the range shrinks to that single index, for example 2
                    // gives the range [2, 3) and creates only option 2.
                    indexStart = int.Parse(myXmlNode.Attributes.GetNamedItem("dataoptionindex").InnerText);
                    indexEnd = int.Parse(myXmlNode.Attributes.GetNamedItem("dataoptionindex").InnerText) + 1;
                }

                for (int i = indexStart; i < indexEnd; i++)
                {
                    RadioButton radiobutton = new RadioButton();

                    // Each button gets its own tag, so the childcontrolcollection added later
                    // belongs only to that button.
                    SortedList myControlTag = new SortedList
                    {
                        {"configsettingid", myConfigSetting.GetConfigSettingName()},
                        {"configsettingref", myConfigSetting}
                    };

                    if (myXmlNode.Attributes.GetNamedItem("disablesettings") != null)
                        myControlTag.Add("disablesettings",
                            myXmlNode.Attributes.GetNamedItem("disablesettings").InnerText);

                    if (myXmlNode.Attributes.GetNamedItem("enablesettings") != null)
                        myControlTag.Add("enablesettings",
                            myXmlNode.Attributes.GetNamedItem("enablesettings").InnerText);


                    // The name is always setting.index, even when szConfigPrepend is set; this is
                    // the form that BuildFilenamePreview looks up, such as "nCircularLogging.1".
                    radiobutton.Name = myConfigSetting.GetConfigSettingName() + "." + i.ToString();
                    radiobutton.Location = new System.Drawing.Point(iNextControlLeft, iMyHeightReturn);
                    radiobutton.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                    radiobutton.AutoSize = true;
                    // Setting Height does not override AutoSize, but this value is what the
                    // vertical cursor advances by below.
                    radiobutton.Height = Globals.iDefaultControlHeight;
                    radiobutton.Tag = myControlTag;
                    // The display value is the resource key for the button text.
                    radiobutton.Text = CLanguage.GetStringFromRessource(szDisplayValues[i],
                        szDisplayValues[i], myXmlResources, myResources);

                    CheckAndAddTooltip(radiobutton, myConfigSetting.GetConfigSettingName());

                    // Add event handler delegates
                    radiobutton.CheckedChanged += radioButton_CheckedChanged;

                    // Add control and hashtable entry
                    myControlBase.Controls.Add(radiobutton);
                    // Options of one setting created by separate calls with different
                    // dataoptionindex values get different names, so they do not collide here.
                    m_myConfigControls.Add(radiobutton.Name, radiobutton);

                    // Prepare for next turn
                    iMyHeightReturn = iMyHeightReturn + (radiobutton.Height + Globals.iDefaultControlHeightSpace);

                    // The child group box is built from the same node's children for every button
                    // the loop creates, so each button gets its own copy of the nested fields.
                    if (myXmlNode.HasChildNodes)    // We got childnodes...
                    {
                        // We need to add a groupbox to our main control that acts like the container for all child's
                        GroupBox groupBox = new System.Windows.Forms.GroupBox
                        {
                            Name = "gb" + radiobutton.Name,
                            Location = new Point(iNextControlLeft, iMyHeightReturn),
                            Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right,
                            Width = myControlBase.Width - iNextControlLeft - Globals.iDefaultControlRightSpace
                        };
                        // Recursion: the height the child fields used becomes the height of the
                        // group box, and the vertical cursor then skips past it.
                        int iNextHeightUsable = InitConfigSettingsFromXmlNode(myXmlNode, groupBox, myConfigList, "");
                        groupBox.Height = iNextHeightUsable;
                        myControlBase.Controls.Add(groupBox);

                        // Add groupbox as child node reference to the current radio button	
                        myControlTag.Add("childcontrolcollection", groupBox.Controls);

                        // Prepare position for next direct control, skip content of our groupbox
                        iMyHeightReturn = iMyHeightReturn + (groupBox.Height + Globals.iDefaultControlHeightSpace);
                    }
                }

                // The buttons are stacked vertically and never move the horizontal cursor; this
                // reset only guarantees that the next field starts at the left margin.
                iNextControlLeft = Globals.iDefaultControlLeft;
            }
            catch (Exception ex)
            {
                // An exception stops the loop, so the buttons created before it stay on the
                // container and stay registered.
                CDebugHelper.DebugOutput(ex);
            }
        }
    }
}
