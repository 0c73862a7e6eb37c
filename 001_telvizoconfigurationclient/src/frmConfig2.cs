/*
 * Builds the controls of a configuration form at run time, with each method reading the attributes
 * of one XML node and adding a button, tab, group box or preview to a parent control. Placement is
 * shared through the field iNextControlLeft and the by-ref iMyHeightReturn. Button builders move
 * iNextControlLeft right after each button. Container and preview builders add their height to
 * iMyHeightReturn and reset iNextControlLeft to Globals.iDefaultControlLeft, so the next control
 * starts a fresh row. Every method catches any exception and passes it to
 * CDebugHelper.DebugOutput, so a bad node leaves the form partly built rather than failing.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using System.Xml;

namespace telvizo.configuration.client
{
    public partial class frmConfig : Form
    {
        /// <summary>
        /// Adds a reload button at the current left position on row iMyHeightReturn. Its Tag is a
        /// single string, not a SortedList like the reset buttons use. It does not change
        /// iMyHeightReturn; only iNextControlLeft moves, so consecutive buttons line up on one row.
        /// </summary>
        public void ButtonEventLogReloadLastRecords(XmlNode myXmlNode, CConfigSetting myConfigSetting,
            Hashtable myConfigList,
            Control myControlBase,
            ref int iMyHeightReturn)
        {
            try
            {
                // GetNamedItem returns null for a missing attribute, so a node without
                // displaylabel throws here and the catch skips the whole button.
                var szDisplayLabelName = myXmlNode.Attributes.GetNamedItem("displaylabel").InnerText;
                // Prefers datagrid, falls back to reloadsetting, and uses an empty string when
                // neither attribute is present.
                var szDataGridConfig = myXmlNode.Attributes.GetNamedItem("datagrid") != null
                    ? myXmlNode.Attributes.GetNamedItem("datagrid").InnerText
                    : myXmlNode.Attributes.GetNamedItem("reloadsetting") != null
                        ? myXmlNode.Attributes.GetNamedItem("reloadsetting").InnerText
                        : "";

                // The display label is both the control Name and the resource key for the caption,
                // so two buttons with the same label get the same Name.
                var myButton = new Button
                {
                    Name = szDisplayLabelName,
                    Location = new Point(iNextControlLeft, iMyHeightReturn),
                    Anchor = AnchorStyles.Top | AnchorStyles.Left,
                    AutoSize = true,
                    Height = Globals.iDefaultButtonHeight,
                    Tag = szDataGridConfig,
                    Text = CLanguage.GetStringFromRessource(szDisplayLabelName, szDisplayLabelName, myXmlResources, myResources)
                };
                myButton.Click += btnEventLogReload_Click;

                myControlBase.Controls.Add(myButton);
                // Width is read after AddImageToButton, so the horizontal advance reflects
                // whatever that call does to the auto-sized button.
                AddImageToButton(myButton, myXmlNode, true);
                // Example: with iNextControlLeft at 10, a button width of 80 and a spacing of 6,
                // the next control starts at 96.
                iNextControlLeft += myButton.Width + Globals.iDefaultControlWidthSpace;
            }
            catch (Exception ex)
            {
                // A failure at any step is only logged; a button already added to myControlBase
                // stays on the form.
                CDebugHelper.DebugOutput(ex);
            }
        }

        /// <summary>
        /// Adds a reset button whose Tag is a SortedList. The list bundles the label, the optional
        /// data grid id and the reset setting's id and type.
        /// </summary>
        public void ButtonEventLogResetLastRecords(XmlNode myXmlNode, CConfigSetting myConfigSetting,
            Hashtable myConfigList,
            Control myControlBase,
            ref int iMyHeightReturn)
        {
            try
            {
                var szDisplayLabelName = myXmlNode.Attributes.GetNamedItem("displaylabel").InnerText;

                // The datagrid attribute is optional here and becomes an empty string, but
                // resetsetting and resettingtype below are required.
                var szDataGridConfig = myXmlNode.Attributes.GetNamedItem("datagrid") != null
                    ? myXmlNode.Attributes.GetNamedItem("datagrid").InnerText
                    : "";

                // A missing resetsetting or resetsettingtype attribute throws before the button is
                // created, so no control is added.
                var hashtableTag = new SortedList()
                {
                    {"configsettingdisplaylabel", szDisplayLabelName},
                    {"configsettingdatagridid", szDataGridConfig},
                    {"configsettingresetsettingid", myXmlNode.Attributes.GetNamedItem("resetsetting").InnerText},
                    {"configsettingresetsettingtype", myXmlNode.Attributes.GetNamedItem("resetsettingtype").InnerText}
                };

                var myButton = new Button
                {
                    Name = szDisplayLabelName,
                    Location = new Point(iNextControlLeft, iMyHeightReturn),
                    Anchor = AnchorStyles.Top | AnchorStyles.Left,
                    AutoSize = true,
                    Height = Globals.iDefaultButtonHeight,
                    Tag = hashtableTag,
                    Text = CLanguage.GetStringFromRessource(szDisplayLabelName, szDisplayLabelName, myXmlResources, myResources)
                };
                // Same layout and tag shape as the file-monitor reset-all button; only the Click
                // handler differs.
                myButton.Click += btnEventLogResetLastRecords_Click;

                myControlBase.Controls.Add(myButton);
                AddImageToButton(myButton, myXmlNode, true);
                iNextControlLeft += myButton.Width + Globals.iDefaultControlWidthSpace;
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        /// <summary>
        /// Builds the same SortedList tag as the event-log reset button, but wires the Click event
        /// to the file-monitor reset-all handler.
        /// </summary>
        public void ButtonFileMonResetAllLastPos(XmlNode myXmlNode, CConfigSetting myConfigSetting,
            Hashtable myConfigList,
            Control myControlBase,
            ref int iMyHeightReturn)
        {
            try
            {
                var szDisplayLabelName = myXmlNode.Attributes.GetNamedItem("displaylabel").InnerText;

                var szDataGridConfig = myXmlNode.Attributes.GetNamedItem("datagrid") != null
                    ? myXmlNode.Attributes.GetNamedItem("datagrid").InnerText
                    : "";

                // The keys match those used by ButtonEventLogResetLastRecords, so both tags share
                // one shape.
                var hashtableTag = new SortedList()
                {
                    {"configsettingdisplaylabel", szDisplayLabelName},
                    {"configsettingdatagridid", szDataGridConfig},
                    {"configsettingresetsettingid", myXmlNode.Attributes.GetNamedItem("resetsetting").InnerText},
                    {"configsettingresetsettingtype", myXmlNode.Attributes.GetNamedItem("resetsettingtype").InnerText}
                };

                var myButton = new Button
                {
                    Name = szDisplayLabelName,
                    Location = new Point(iNextControlLeft, iMyHeightReturn),
                    Anchor = AnchorStyles.Top | AnchorStyles.Left,
                    AutoSize = true,
                    Height = Globals.iDefaultButtonHeight,
                    Tag = hashtableTag,
                    Text = CLanguage.GetStringFromRessource(szDisplayLabelName, szDisplayLabelName, myXmlResources, myResources)
                };
                // Wiring happens before the button is added, so it is live as soon as it appears.
                myButton.Click += btnFileMonResetAllLastPos_Click;

                myControlBase.Controls.Add(myButton);
                AddImageToButton(myButton, myXmlNode, true);
                iNextControlLeft += myButton.Width + Globals.iDefaultControlWidthSpace;
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        /// <summary>
        /// Adds a reset button for a single setting. It differs from the other reset buttons in two
        /// ways: the setting id can carry a prefix, and the tag has no data grid entry.
        /// </summary>
        public void ButtonResetLastPos(XmlNode myXmlNode, CConfigSetting myConfigSetting,
            Hashtable myConfigList,
            Control myControlBase,
            ref int iMyHeightReturn, string szConfigPrepend)
        {
            try
            {
                var szDisplayLabelName = myXmlNode.Attributes.GetNamedItem("displaylabel").InnerText;
                // Read before the tag is built, so a missing resetsetting attribute aborts before
                // any control exists.
                var szResetConfigName = myXmlNode.Attributes.GetNamedItem("resetsetting").InnerText;
                // Example: a prefix of "abc" and a resetsetting of "pos" give the id "abc-pos". An
                // empty prefix leaves "pos" unchanged. A null prefix throws on Length and is
                // caught.
                var hashtableTag = new SortedList()
                {
                    {"configsettingdisplaylabel", szDisplayLabelName},
                    {"configsettingresetsettingid", (szConfigPrepend.Length > 0 ? szConfigPrepend + "-" + szResetConfigName : szResetConfigName)},
                    {"configsettingresetsettingtype", myXmlNode.Attributes.GetNamedItem("resetsettingtype").InnerText},
                };

                var buttonFileMonResetLastPos = new Button
                {
                    Name = szDisplayLabelName,
                    Location = new Point(iNextControlLeft, iMyHeightReturn),
                    Anchor = AnchorStyles.Top | AnchorStyles.Left,
                    AutoSize = true,
                    Height = Globals.iDefaultButtonHeight,
                    Tag = hashtableTag,
                    Text = CLanguage.GetStringFromRessource(szDisplayLabelName, szDisplayLabelName, myXmlResources, myResources)
                };
                // The local is named for file monitoring but is used for any node routed here.
                buttonFileMonResetLastPos.Click += btnFileMonResetLastPos_Click;

                myControlBase.Controls.Add(buttonFileMonResetLastPos);
                AddImageToButton(buttonFileMonResetLastPos, myXmlNode, true);
                iNextControlLeft += buttonFileMonResetLastPos.Width + Globals.iDefaultControlWidthSpace;
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        /// <summary>
        /// Adds a test button that needs no data of its own, so Tag is left null; only displaylabel
        /// is read from the node.
        /// </summary>
        public void ButtonPassiveSyslogTest(XmlNode myXmlNode, CConfigSetting myConfigSetting,
            Hashtable myConfigList,
            Control myControlBase,
            ref int iMyHeightReturn)
        {
            try
            {
                var szDisplayLabelName = myXmlNode.Attributes.GetNamedItem("displaylabel").InnerText;

                // Tag = null sets the default explicitly. The Click handler gets nothing from the
                // tag.
                var myButton = new Button
                {
                    Name = szDisplayLabelName,
                    Location = new Point(iNextControlLeft, iMyHeightReturn),
                    Anchor = AnchorStyles.Top | AnchorStyles.Left,
                    AutoSize = true,
                    Height = Globals.iDefaultButtonHeight,
                    Tag = null,
                    Text = CLanguage.GetStringFromRessource(szDisplayLabelName, szDisplayLabelName, myXmlResources, myResources)
                };
                myButton.Click += btnPassiveSyslogTest_Click;
                myControlBase.Controls.Add(myButton);

                AddImageToButton(myButton, myXmlNode, true);
                iNextControlLeft += myButton.Width + Globals.iDefaultControlWidthSpace;
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        /// <summary>
        /// Adds a send button laid out like the passive test button, also with a null Tag and a
        /// single required attribute.
        /// </summary>
        public void ButtonSendSyslog(XmlNode myXmlNode, CConfigSetting myConfigSetting,
            Hashtable myConfigList,
            Control myControlBase,
            ref int iMyHeightReturn)
        {
            try
            {
                var szDisplayLabelName = myXmlNode.Attributes.GetNamedItem("displaylabel").InnerText;

                var myButton = new Button
                {
                    Name = szDisplayLabelName,
                    Location = new Point(iNextControlLeft, iMyHeightReturn),
                    Anchor = AnchorStyles.Top | AnchorStyles.Left,
                    AutoSize = true,
                    Height = Globals.iDefaultButtonHeight,
                    Tag = null,
                    Text = CLanguage.GetStringFromRessource(szDisplayLabelName, szDisplayLabelName, myXmlResources, myResources)
                };
                myButton.Click += btnButtonSendSyslog_Click;
                myControlBase.Controls.Add(myButton);

                AddImageToButton(myButton, myXmlNode, true);
                iNextControlLeft += myButton.Width + Globals.iDefaultControlWidthSpace;
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        /// <summary>
        /// Creates a tab page, fills it by recursing into the node's children through
        /// InitConfigSettingsFromXmlNode, and sizes it to the height that call returns. It then
        /// registers the page in m_myConfigControls under its name.
        /// </summary>
        public void CreateConfigTab(XmlNode myXmlNode, CConfigSetting myConfigSetting, Hashtable myConfigList,
            Control myControlBase,
            ref int iMyHeightReturn)
        {
            try
            {
                var myTabPage = new TabPage();

                string szName = null;
                // The config setting's name wins over the displaylabel attribute. If neither
                // exists, szName stays null.
                if (myConfigSetting != null)
                    szName = myConfigSetting.GetConfigSettingName();
                else if (myXmlNode.Attributes.GetNamedItem("displaylabel") != null)
                    szName = myXmlNode.Attributes.GetNamedItem("displaylabel").InnerText;
                myTabPage.Text = CLanguage.GetStringFromRessource(szName, szName, myXmlResources, myResources);

                myTabPage.Location = new Point(iNextControlLeft, iMyHeightReturn);
                myTabPage.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                // Unlike the group builders, this width does not subtract iNextControlLeft.
                myTabPage.Width = myControlBase.Width - Globals.iDefaultControlRightSpace;
                myTabPage.AutoScroll = true;

                // Child controls are created first so the returned height can size the page; the
                // empty string is passed as the prepend value for nested settings.
                var iNeededHeight = InitConfigSettingsFromXmlNode(myXmlNode, myTabPage, myConfigList, "");

                myTabPage.Height = iNeededHeight;
                myControlBase.Controls.Add(myTabPage);
                // The tab name becomes the lookup key, so later code can find this page by the
                // same label or setting name.
                m_myConfigControls.Add(szName, myTabPage);

                // Example: a content height of 200, iNextControlTop of 20 and a spacing of 5 give
                // 225.
                var iNeededControlHeight = iNeededHeight + iNextControlTop + Globals.iDefaultControlHeightSpace;
                // Parent is myControlBase after the Add above. The parent only grows, never
                // shrinks, so several tabs leave it as tall as the tallest.
                if (myTabPage.Parent.Height < iNeededControlHeight)
                    myTabPage.Parent.Height = iNeededControlHeight;

                // Each tab adds its full needed height to the running row position.
                iMyHeightReturn = iMyHeightReturn + iNeededControlHeight;
                // Resetting the left edge makes the next control start at the row's beginning.
                iNextControlLeft = Globals.iDefaultControlLeft;
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        /// <summary>
        /// Creates a TabControl and lets InitConfigSettingsFromXmlNode fill it, typically with tab
        /// pages from CreateConfigTab.
        /// </summary>
        public void CreateConfigTabGroup(XmlNode myXmlNode, CConfigSetting myConfigSetting, Hashtable myConfigList,
            Control myControlBase,
            ref int iMyHeightReturn)
        {
            try
            {
                // Width here subtracts iNextControlLeft, so an indented tab group stays inside the
                // right margin.
                var myTabContainer = new TabControl
                {
                    Location = new Point(iNextControlLeft, iMyHeightReturn),
                    Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right,
                    Width = myControlBase.Width - Globals.iDefaultControlRightSpace - iNextControlLeft
                };

                // The returned height is ignored; the container's own Height is what advances the
                // row below.
                InitConfigSettingsFromXmlNode(myXmlNode, myTabContainer, myConfigList, "");

                myControlBase.Controls.Add(myTabContainer);
                // The row advances by the TabControl's Height plus one spacing, not by the height
                // needed by its pages.
                iMyHeightReturn = iMyHeightReturn + (myTabContainer.Height + Globals.iDefaultControlHeightSpace);
                iNextControlLeft = Globals.iDefaultControlLeft;
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        /// <summary>
        /// Adds a group box holding a read-only, three-row RichTextBox. Its Tag names the data
        /// grid, and it reacts to text changes through lblPostProcess_TextChanged.
        /// </summary>
        public void ConfigPostProcessPreview(XmlNode myXmlNode, CConfigSetting myConfigSetting, Hashtable myConfigList,
            Control myControlBase,
            ref int iMyHeightReturn)
        {
            try
            {
                // The datagrid attribute is required; without it the catch skips the whole
                // preview.
                var hashtableTag = new SortedList()
                {
                    {"datagrid", myXmlNode.Attributes.GetNamedItem("datagrid").InnerText},
                };

                var myPostProcessPreviewGroup = new GroupBox();
                var myPostProcessPreview = new RichTextBox();
                // The naming follows the same precedence as the other builders: setting name, then
                // displaylabel. With neither, the group and box keep empty names and no caption.
                if (myConfigSetting != null)
                {
                    myPostProcessPreviewGroup.Text = CLanguage.GetStringFromRessource(
                        myConfigSetting.GetConfigSettingName(),
                        myConfigSetting.GetConfigSettingName(),
                        myXmlResources,
                        myResources
                    );
                    myPostProcessPreviewGroup.Name = "gr" + myConfigSetting.GetConfigSettingName();
                    myPostProcessPreview.Name = myConfigSetting.GetConfigSettingName();
                }
                else if (myXmlNode.Attributes.GetNamedItem("displaylabel") != null)
                {
                    var szName = myXmlNode.Attributes.GetNamedItem("displaylabel").InnerText;
                    myPostProcessPreviewGroup.Text = CLanguage.GetStringFromRessource(szName, szName, myXmlResources, myResources);
                    myPostProcessPreviewGroup.Name = "gr" + szName;
                    myPostProcessPreview.Name = szName;
                }

                myPostProcessPreviewGroup.Location = new Point(iNextControlLeft, iMyHeightReturn);
                myPostProcessPreviewGroup.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                myPostProcessPreviewGroup.Width = myControlBase.Width - iNextControlLeft - Globals.iDefaultControlRightSpace;

                // The location is relative to the group box, so iNextControlTop places the text
                // box below the group's caption.
                myPostProcessPreview.Location = new Point(iNextControlLeft, iNextControlTop);
                myPostProcessPreview.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                myPostProcessPreview.Width = myPostProcessPreviewGroup.Width - iNextControlLeft - Globals.iDefaultControlRightSpace;
                // The box is fixed at three default control heights; ScrollBars.Vertical handles
                // longer text.
                myPostProcessPreview.Height = Globals.iDefaultControlHeight * 3;
                myPostProcessPreview.Tag = hashtableTag;
                myPostProcessPreview.BorderStyle = BorderStyle.FixedSingle;
                myPostProcessPreview.Text = "";
                myPostProcessPreview.ScrollBars = RichTextBoxScrollBars.Vertical;
                myPostProcessPreview.ReadOnly = true;
                // The handler is attached after Text is set to empty, so that initial assignment
                // does not raise it.
                myPostProcessPreview.TextChanged += lblPostProcess_TextChanged;
                myPostProcessPreviewGroup.Controls.Add(myPostProcessPreview);

                // Example: with a control height of 20 and a spacing of 5, the box is 60 high and
                // the group 60 + 5 + 20 + 5 = 90.
                myPostProcessPreviewGroup.Height = myPostProcessPreview.Height + Globals.iDefaultControlHeightSpace +
                                                   Globals.iDefaultControlHeight + Globals.iDefaultControlHeightSpace;

                myControlBase.Controls.Add(myPostProcessPreviewGroup);
                // The row advances by the group height plus one more spacing.
                iMyHeightReturn = iMyHeightReturn + (myPostProcessPreviewGroup.Height + Globals.iDefaultControlHeightSpace);
                iNextControlLeft = Globals.iDefaultControlLeft;
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        /// <summary>
        /// Creates a captioned group box, fills it through InitConfigSettingsFromXmlNode, and sizes
        /// it to the height returned.
        /// </summary>
        public void CreateConfigGroup(XmlNode myXmlNode, CConfigSetting myConfigSetting, Hashtable myConfigList,
            Control myControlBase, ref int iMyHeightReturn)
        {
            try
            {
                var myGroup = new GroupBox();

                if (myConfigSetting != null)
                {
                    myGroup.Text = CLanguage.GetStringFromRessource(myConfigSetting.GetConfigSettingName(), myConfigSetting.GetConfigSettingName(), myXmlResources, myResources);
                    myGroup.Name = "gr" + myConfigSetting.GetConfigSettingName();
                }
                else if (myXmlNode.Attributes.GetNamedItem("displaylabel") != null)
                {
                    var szName = myXmlNode.Attributes.GetNamedItem("displaylabel").InnerText;
                    myGroup.Text = CLanguage.GetStringFromRessource(szName, szName, myXmlResources, myResources);
                    myGroup.Name = "gr" + szName;
                }

                myGroup.Location = new Point(iNextControlLeft, iMyHeightReturn);
                myGroup.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                // Width must be set before filling, since children may size themselves against the
                // group's width.
                myGroup.Width = myControlBase.Width - iNextControlLeft - Globals.iDefaultControlRightSpace;
                // The returned height becomes the group's height as is, with no extra padding
                // added here.
                int iNeededHeight = InitConfigSettingsFromXmlNode(myXmlNode, myGroup, myConfigList, "");
                myGroup.Height = iNeededHeight;

                myControlBase.Controls.Add(myGroup);
                // Example: a group height of 150 and a spacing of 5 move iMyHeightReturn down by
                // 155.
                iMyHeightReturn = iMyHeightReturn + (myGroup.Height + Globals.iDefaultControlHeightSpace);
                iNextControlLeft = Globals.iDefaultControlLeft;
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        /// <summary>
        /// Adds a group box with a LinkLabel that previews a URL. The tag records which
        /// configuration controls hold the host, url and port values, plus optional ssl.
        /// </summary>
        public void CreateConfigUrlPreview(XmlNode myXmlNode, CConfigSetting myConfigSetting, Hashtable myConfigList,
            Control myControlBase, ref int iMyHeightReturn)
        {
            try
            {
                // host, url and port are required attributes; any one missing aborts the preview.
                var hashtableTag = new SortedList()
                {
                    {"host", myXmlNode.Attributes.GetNamedItem("host").InnerText},
                    {"url", myXmlNode.Attributes.GetNamedItem("url").InnerText},
                    {"port", myXmlNode.Attributes.GetNamedItem("port").InnerText}
                };

                // ssl is optional and only added when present, so handlers see either three or
                // four keys.
                if (myXmlNode.Attributes.GetNamedItem("ssl") != null)
                {
                    hashtableTag.Add("ssl", myXmlNode.Attributes.GetNamedItem("ssl").InnerText);
                }

                // Looks up the control registered under the host attribute's value and casts it to
                // TextBox; a non-TextBox entry throws and is caught.
                var myControlHost = (TextBox) m_myConfigControls[hashtableTag["host"]];

                var myUrlPreviewGroup = new GroupBox();
                var myUrlPreview = new LinkLabel();
                // Unlike the other builders, an empty setting name here also falls through to the
                // displaylabel attribute.
                if (myConfigSetting != null && myConfigSetting.GetConfigSettingName().Length > 0)
                {
                    myUrlPreviewGroup.Text =
                        CLanguage.GetStringFromRessource(myConfigSetting.GetConfigSettingName(), myConfigSetting.GetConfigSettingName(),
                            myXmlResources, myResources);
                    myUrlPreviewGroup.Name = "gr" + myConfigSetting.GetConfigSettingName();
                    myUrlPreview.Name = myConfigSetting.GetConfigSettingName();
                }
                else if (myXmlNode.Attributes.GetNamedItem("displaylabel") != null)
                {
                    var szName = myXmlNode.Attributes.GetNamedItem("displaylabel").InnerText;
                    myUrlPreviewGroup.Text = CLanguage.GetStringFromRessource(szName, szName, myXmlResources, myResources);
                    myUrlPreviewGroup.Name = "gr" + szName;
                    myUrlPreview.Name = szName;
                }

                myUrlPreviewGroup.Location = new Point(iNextControlLeft, iMyHeightReturn);
                myUrlPreviewGroup.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                myUrlPreviewGroup.Width = myControlBase.Width - iNextControlLeft - Globals.iDefaultControlRightSpace;

                // The link starts with only the scheme. TextChanged is attached afterwards, so
                // this assignment does not raise lblLink_TextChanged.
                myUrlPreview.Text = "http://";
                myUrlPreview.Location = new Point(iNextControlLeft, iNextControlTop);
                myUrlPreview.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                myUrlPreview.Width = myUrlPreviewGroup.Width - iNextControlLeft - Globals.iDefaultControlRightSpace;
                myUrlPreview.Height = Globals.iDefaultControlHeight;
                myUrlPreview.Tag = hashtableTag;
                // Clicking and text changes are routed to handlers that read the host/url/port
                // tag.
                myUrlPreview.LinkClicked += lblLink_LinkClicked;
                myUrlPreview.TextChanged += lblLink_TextChanged;
                myUrlPreviewGroup.Controls.Add(myUrlPreview);

                // Same height formula as the post-process preview, but with a one-row label: 20 +
                // 5 + 20 + 5 = 50 for heights of 20 and spacing 5.
                myUrlPreviewGroup.Height = myUrlPreview.Height + Globals.iDefaultControlHeightSpace +
                                           Globals.iDefaultControlHeight + Globals.iDefaultControlHeightSpace;
                myControlBase.Controls.Add(myUrlPreviewGroup);
                iMyHeightReturn = iMyHeightReturn + (myUrlPreviewGroup.Height + Globals.iDefaultControlHeightSpace);
                iNextControlLeft = Globals.iDefaultControlLeft;
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }

        /// <summary>
        /// Adds no control. It may show a question dialog and store the answer as a boolean
        /// configuration value. Placement fields and iMyHeightReturn are not touched.
        /// </summary>
        public void CreateSpecialQuestion(XmlNode myXmlNode, CConfigSetting myConfigSetting,
            Hashtable myConfigList,
            Control myControlBase,
            ref int iMyHeightReturn)
        {
            try
            {
                // All four attributes are optional and default to empty strings.
                string szClientConfigSetting = "";
                string szEnableConfigSetting = "";
                string szLangTitelID = "";
                string szLangTextID = "";

                if (myXmlNode.Attributes.GetNamedItem("clientsetting") != null)
                    szClientConfigSetting = myXmlNode.Attributes.GetNamedItem("clientsetting").InnerText;
                if (myXmlNode.Attributes.GetNamedItem("enablesetting") != null)
                    szEnableConfigSetting = myXmlNode.Attributes.GetNamedItem("enablesetting").InnerText;
                if (myXmlNode.Attributes.GetNamedItem("langtitleid") != null)
                    szLangTitelID = myXmlNode.Attributes.GetNamedItem("langtitleid").InnerText;
                if (myXmlNode.Attributes.GetNamedItem("langtextid") != null)
                    szLangTextID = myXmlNode.Attributes.GetNamedItem("langtextid").InnerText;

                // The question is considered only when both the client setting and the enable
                // setting are named.
                if (szClientConfigSetting.Length > 0 && szEnableConfigSetting.Length > 0)
                {
                    bool iEnableConfigValue = m_myConfigEntry.GetConfigurationValueBool(szEnableConfigSetting);

                    // The dialog appears only when the enable value is false and the client
                    // setting exists and holds 0. The cast unboxes to int, so a stored value of
                    // another type throws and is caught.
                    if (!iEnableConfigValue &&
                        Properties.Settings.Default[szClientConfigSetting] != null &&
                        (int)Properties.Settings.Default[szClientConfigSetting] == 0)
                    {
                        DialogResult userReply = DialogResult.OK;
                        userReply = CMisc.MyMessageBox(this,
                            CLanguage.GetStringFromRessource(szLangTitelID,
                                "What do you want?", myXmlResources, myResources),
                            CLanguage.GetStringFromRessource(szLangTextID,
                                "Describe what you want...", myXmlResources, myResources),
                            true, szClientConfigSetting, MessageBoxIcon.Question, MoreModes.None, "", "",
                            MessageBoxButtons.YesNo, 520, 400);

                        // Only a result equal to DialogResult.OK enables the setting.
                        if (userReply == DialogResult.OK)
                        {
                            iEnableConfigValue = true;
                            // Writes true into the configuration entry, then flags the main form
                            // so the change counts as unsaved.
                            m_myConfigEntry.SetConfigurationValueBool(null, szEnableConfigSetting, iEnableConfigValue);
                            Globals.myMainForm.SetConfigHasChanged(true);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CDebugHelper.DebugOutput(ex);
            }
        }
    }
}
