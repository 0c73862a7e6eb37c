// CMisc: the client's shared helpers - error handling and message boxes, window placement,
// time and string conversions, the encoding of password fields and the in-process registry dump.
// The MIB members stand in CMisc.Mibs.cs, the network members in CMisc.Network.cs.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;

namespace telvizo.configuration.client
{
    public static partial class CMisc
    {
        /// <summary>Name a config setting carries until its definition names it.</summary>
        public const string SZ_UNKNOWNPROP = "SZ_UNKNOWNPROP";

        /// <summary>Key bytes of the password field encoding (TelvizoEncryptString).</summary>
        private static readonly byte[] m_EncodingMask = Encoding.ASCII.GetBytes("TelvizoClient");

        /// <summary>
        /// Shared by every RandomString call. Random is not thread safe, so RandomString locks on
        /// this instance while it draws letters.
        /// </summary>
        private static readonly Random m_Random = new Random();

        /// <summary>
        /// The native entry point is bound under another managed name, so the public wrapper can
        /// keep the API's name and catch a failed binding.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "AttachConsole")]
        private static extern bool AttachConsoleNative(int dwProcessId);

        /// <summary>Attaches to the console of the given process (-1: the parent). Where kernel32 is
        /// missing the program already writes to the console it was started from.</summary>
        public static bool AttachConsole(int dwProcessId)
        {
            // A DllNotFoundException or EntryPointNotFoundException raised by the P/Invoke call
            // lands in the catch and is reported as false, the same as an attach that fails.
            try
            {
                return AttachConsoleNative(dwProcessId);
            }
            catch (Exception)
            {
                return false;
            }
        }

        #region Exceptions and dialogs

        /// <summary>Logs the exception through CDebugHelper (unless bLogError is false) and shows it
        /// in an error dialog (unless bShowDialog is false). An errorex adds its Description.</summary>
        public static void HandleException(string szPosition, Exception ex, bool bShowDialog = true, bool bLogError = true)
        {
            // Logging happens before the dialog check, so only bLogError decides whether a silent
            // call (bShowDialog false) leaves a trace.
            if (bLogError)
                CDebugHelper.DebugOutput(ex.ToString(), szPosition, "Error");

            if (!bShowDialog)
                return;

            // The "as" cast gives null for any other exception type, which then shows only its
            // Message. An errorex with an empty Description adds nothing either.
            string szText = ex.Message;
            errorex myErrorEx = ex as errorex;
            if (myErrorEx != null && !string.IsNullOrEmpty(myErrorEx.Description))
                szText += " (" + myErrorEx.Description + ")";

            // The title comes from the main form's resources, with "Error" as the fallback,
            // followed by the position, e.g. "Error - HandleLinkLableClick ...". The body is the
            // message, a blank line, then the full ToString with its stack trace. The owner is
            // always Globals.myMainForm, not the caller's form.
            ShowErrorDialog(CLanguage.GetStringFromRessource("szErrorOccured", "Error", Globals.myMainFormRessources) + " - " + szPosition,
                szText + "\r\n\r\n" + ex.ToString(), Globals.myMainForm);
        }

        /// <summary>
        /// When there is no owner, or GetOwner rejects it, MessageBox.Show gets null and the box
        /// has no owner window.
        /// </summary>
        public static void ShowErrorDialog(string szTitle, string szText, Form myOwner = null)
        {
            MessageBox.Show(GetOwner(myOwner), szText, szTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static void ShowWarnDialog(string szTitle, string szText, Form myOwner = null)
        {
            MessageBox.Show(GetOwner(myOwner), szText, szTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Unlike the two methods above, myOwner has no default here, so callers must pass it; null
        /// is still accepted through GetOwner.
        /// </summary>
        public static void ShowInfoDialog(string szTitle, string szText, Form myOwner)
        {
            MessageBox.Show(GetOwner(myOwner), szText, szTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>The top level form of the given one (a config form may be hosted in a panel);
        /// null when there is none.</summary>
        private static Form GetOwner(Form myForm)
        {
            // A disposed form cannot own a dialog, so it is treated as no owner.
            if (myForm == null || myForm.IsDisposed)
                return null;
            // A form hosted inside another control has TopLevel false; its TopLevelControl is the
            // enclosing window. If that window is not a Form, the cast gives null.
            Form myTop = myForm.TopLevel ? myForm : myForm.TopLevelControl as Form;
            // A hidden top form also gives null, so the dialog then opens without an owner and
            // centered on the screen.
            return (myTop != null && myTop.Visible) ? myTop : null;
        }

        public static DialogResult MyMessageBox(Form myOwner, string szTitle, string szText, bool asStartupConfig, string szSettingName, MessageBoxIcon myIcon)
        {
            // Yes/No overload. Through the full overload, a Yes answer still comes back as OK.
            return MyMessageBox(myOwner, szTitle, szText, asStartupConfig, szSettingName, myIcon, MessageBoxButtons.YesNo);
        }

        public static DialogResult MyMessageBox(Form myOwner, string szTitle, string szText, bool asStartupConfig, string szSettingName, MessageBoxIcon myIcon, MessageBoxButtons myButtons)
        {
            // Uses a default client size of 460 by 220 pixels, with no extra mode and empty extra
            // texts.
            return MyMessageBox(myOwner, szTitle, szText, asStartupConfig, szSettingName, myIcon, MoreModes.None, "", "", myButtons, 460, 220);
        }

        /// <summary>
        /// Shows a message box. Yes is returned as OK (callers test for OK), every other answer as
        /// it is; closing the box gives Cancel. With asStartupConfig and a setting name the box
        /// offers "Do not ask again": checked, the client setting leaves the value it asks under
        /// (0 becomes 1, anything else 0) and the settings are saved.
        /// </summary>
        public static DialogResult MyMessageBox(Form myOwner, string szTitle, string szText, bool asStartupConfig, string szSettingName, MessageBoxIcon myIcon,
            MoreModes myMoreMode, string szMoreText, string szMoreLink, MessageBoxButtons myButtons, int nWidth, int nHeight)
        {
            // Button captions and the check box text are looked up in the main form's resources,
            // whichever form owns the box.
            System.Resources.ResourceManager myRes = Globals.myMainFormRessources;
            // The using block disposes the box and its child controls after ShowDialog returns, so
            // the check box has to be read inside the block.
            using (Form myBox = new Form())
            {
                myBox.Text = szTitle;
                myBox.FormBorderStyle = FormBorderStyle.Sizable;
                myBox.MinimizeBox = false;
                myBox.MaximizeBox = false;
                // The box gets its own taskbar entry only when no owner was passed.
                myBox.ShowInTaskbar = myOwner == null;
                myBox.ClientSize = new Size(nWidth, nHeight);
                // Centering uses GetOwner, so a hidden or disposed owner gives CenterScreen even
                // though myOwner was passed.
                myBox.StartPosition = GetOwner(myOwner) != null ? FormStartPosition.CenterParent : FormStartPosition.CenterScreen;

                // The bottom strip holds the buttons on the right and the optional check box on
                // the left.
                Panel pnlButtons = new Panel { Dock = DockStyle.Bottom, Height = 40 };
                FlowLayoutPanel flButtons = new FlowLayoutPanel { Dock = DockStyle.Right, FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Padding = new Padding(4) };
                pnlButtons.Controls.Add(flButtons);

                // Only OK, OKCancel and YesNo are mapped. Any other MessageBoxButtons value leaves
                // the list empty: no buttons appear, and closing the box from its title bar gives
                // Cancel.
                List<DialogResult> myResults = new List<DialogResult>();
                switch (myButtons)
                {
                    case MessageBoxButtons.OK: myResults.Add(DialogResult.OK); break;
                    case MessageBoxButtons.OKCancel: myResults.AddRange(new[] { DialogResult.OK, DialogResult.Cancel }); break;
                    case MessageBoxButtons.YesNo: myResults.AddRange(new[] { DialogResult.Yes, DialogResult.No }); break;
                }
                // Buttons are added last to first because the FlowLayoutPanel runs right to left.
                // For YesNo, No is added first and sits rightmost, and Yes lands to its left.
                for (int i = myResults.Count - 1; i >= 0; i--)
                {
                    Button btn = new Button();
                    // The resource key is built from the enum name, e.g. "szButtonYes", with the
                    // fallback "&Yes", which gives an Alt+Y mnemonic.
                    btn.Text = CLanguage.GetStringFromRessource("szButton" + myResults[i], "&" + myResults[i], myRes);
                    btn.DialogResult = myResults[i];
                    btn.Name = "btn" + myResults[i];
                    flButtons.Controls.Add(btn);
                    // The first result (OK or Yes) answers Enter and the last (Cancel, No, or a
                    // lone OK) answers Escape. With OK alone, the same button takes both roles.
                    if (i == 0) myBox.AcceptButton = btn;
                    if (i == myResults.Count - 1) myBox.CancelButton = btn;
                }

                CheckBox chkDontAsk = null;
                // The check box appears only when both conditions hold. The setting name must be
                // an existing Properties.Settings key, because the indexer is only used after the
                // box closes.
                if (asStartupConfig && !string.IsNullOrEmpty(szSettingName))
                {
                    chkDontAsk = new CheckBox { Text = CLanguage.GetStringFromRessource("szDontAskAgain", "Do not ask again", myRes), AutoSize = true, Location = new Point(12, 11) };
                    pnlButtons.Controls.Add(chkDontAsk);
                }

                PictureBox picIcon = null;
                // MessageBoxIcon.None has no system image and gives null, so no icon column is
                // added.
                Icon mySystemIcon = GetSystemIcon(myIcon);
                if (mySystemIcon != null)
                {
                    picIcon = new PictureBox { Dock = DockStyle.Left, Width = 56, Image = mySystemIcon.ToBitmap(), SizeMode = PictureBoxSizeMode.CenterImage };
                }

                // Line breaks are normalized: every CRLF first becomes LF, then every LF becomes
                // CRLF, so lone LFs from callers still break lines in the multiline TextBox. Null
                // text shows as empty.
                TextBox txtMessage = new TextBox
                {
                    Multiline = true, ReadOnly = true, BorderStyle = BorderStyle.None, ScrollBars = ScrollBars.Vertical,
                    Dock = DockStyle.Fill, TabStop = false, BackColor = SystemColors.Control,
                    Text = (szText ?? "").Replace("\r\n", "\n").Replace("\n", "\r\n")
                };
                Panel pnlText = new Panel { Dock = DockStyle.Fill, Padding = new Padding(8, 12, 8, 4) };
                pnlText.Controls.Add(txtMessage);

                // Docking is laid out from the last added control to the first. The bottom panel,
                // added last, is placed first, then the left icon, and the Fill panel added first
                // takes the space that remains.
                myBox.Controls.Add(pnlText);
                if (picIcon != null) myBox.Controls.Add(picIcon);
                myBox.Controls.Add(pnlButtons);

                // ShowDialog blocks until a button sets DialogResult or the box is closed.
                DialogResult myResult = myBox.ShowDialog(GetOwner(myOwner));

                // The setting is toggled whichever button was pressed, as long as the box was
                // checked.
                if (chkDontAsk != null && chkDontAsk.Checked)
                {
                    object oValue = Properties.Settings.Default[szSettingName];
                    // Trace: a stored 0 becomes 1; a stored 1, a stored 2 or any non-int value
                    // becomes 0.
                    Properties.Settings.Default[szSettingName] = (oValue is int && (int)oValue == 0) ? 1 : 0;
                    // Save writes the settings at once instead of waiting for a later save
                    // elsewhere.
                    Properties.Settings.Default.Save();
                }

                // Mapping Yes to OK lets callers test a single value for both button sets. No,
                // Cancel and a closed box pass through unchanged.
                if (myResult == DialogResult.Yes)
                    return DialogResult.OK;
                return myResult;
            }
        }

        /// <summary>
        /// Maps a MessageBoxIcon to its SystemIcons image. Aliases such as Hand and Stop share
        /// Error's numeric value, so they need no case of their own.
        /// </summary>
        private static Icon GetSystemIcon(MessageBoxIcon myIcon)
        {
            switch (myIcon)
            {
                case MessageBoxIcon.Error: return SystemIcons.Error;          // = Hand, Stop
                case MessageBoxIcon.Warning: return SystemIcons.Warning;      // = Exclamation
                case MessageBoxIcon.Information: return SystemIcons.Information; // = Asterisk
                case MessageBoxIcon.Question: return SystemIcons.Question;
                default: return null;
            }
        }

        /// <summary>Opens the link's target (its LinkData, else the label's text) and marks it visited.</summary>
        public static void HandleLinkLableClick(object sender, LinkLabelLinkClickedEventArgs e, LinkLabel myLinkLabel)
        {
            // LinkData wins when it is set. A link with null LinkData, or no link at all, falls
            // back to the whole label text, e.g. a label that shows a URL.
            string szTarget = (e.Link != null && e.Link.LinkData != null) ? e.Link.LinkData.ToString() : myLinkLabel.Text;
            // The link is marked visited before the open is attempted, so even a failed open
            // changes its color.
            if (e.Link != null)
                e.Link.Visited = true;
            try
            {
                // An empty target is skipped. Any exception from Process.Start is shown through
                // HandleException, with the target in its position text.
                if (!string.IsNullOrEmpty(szTarget))
                    Process.Start(szTarget);
            }
            catch (Exception ex)
            {
                HandleException("HandleLinkLableClick " + szTarget, ex);
            }
        }

        #endregion

        #region System and windows

        public static bool Is64BitProcess()
        {
            // A pointer is 8 bytes only in a 64-bit process, so a 32-bit process on 64-bit Windows
            // gives false.
            return IntPtr.Size == 8;
        }

        public static int GetMajorOsVersion()
        {
            return Environment.OSVersion.Version.Major;
        }

        /// <summary>Centers the child over the parent, or on the screen without one.</summary>
        public static void SetFormStartPosition(Form myChild, Form myParent)
        {
            // Because GetOwner is used, a config form hosted in a panel centers over its top-level
            // window, and a hidden or disposed parent gives screen centering.
            Form myTop = GetOwner(myParent);
            if (myTop == null)
            {
                myChild.StartPosition = FormStartPosition.CenterScreen;
                return;
            }
            myChild.StartPosition = FormStartPosition.Manual;
            // Trace: a parent with Left 100 and Width 800 and a child of Width 400 give x = 100 +
            // 200 = 300. A parent with Left 0 and Width 300 and a child of Width 500 give -100,
            // which Math.Max clamps to 0.
            myChild.Location = new Point(
                Math.Max(0, myTop.Left + (myTop.Width - myChild.Width) / 2),
                Math.Max(0, myTop.Top + (myTop.Height - myChild.Height) / 2));
        }

        /// <summary>A gray copy of the image (used for disabled toolbar buttons).</summary>
        public static Image MakeGrayscale(Image myOriginal)
        {
            // The caller owns the new Bitmap and must dispose it; the original image is only read.
            Bitmap myNew = new Bitmap(myOriginal.Width, myOriginal.Height);
            using (Graphics g = Graphics.FromImage(myNew))
            {
                // Each of the first three rows spreads one input channel (red, green or blue)
                // equally into all three outputs with luminance weights 0.3, 0.59 and 0.11, so R,
                // G and B come out equal. Alpha passes through unchanged. Trace: pure red
                // (255,0,0) becomes about (76,76,76).
                ColorMatrix myMatrix = new ColorMatrix(new float[][]
                {
                    new float[] { .3f, .3f, .3f, 0, 0 },
                    new float[] { .59f, .59f, .59f, 0, 0 },
                    new float[] { .11f, .11f, .11f, 0, 0 },
                    new float[] { 0, 0, 0, 1, 0 },
                    new float[] { 0, 0, 0, 0, 1 }
                });
                using (ImageAttributes myAttributes = new ImageAttributes())
                {
                    myAttributes.SetColorMatrix(myMatrix);
                    // Drawing through the attributes applies the matrix to every pixel while
                    // copying the image at 1:1 size.
                    g.DrawImage(myOriginal, new Rectangle(0, 0, myOriginal.Width, myOriginal.Height),
                        0, 0, myOriginal.Width, myOriginal.Height, GraphicsUnit.Pixel, myAttributes);
                }
            }
            return myNew;
        }

        #endregion

        #region Strings, files and time

        /// <summary>Random upper case letters, e.g. for unique names of copies and temp files.</summary>
        public static string RandomString(int nLength)
        {
            // A length of 0 gives an empty string; a negative length throws from the StringBuilder
            // constructor.
            StringBuilder sb = new StringBuilder(nLength);
            lock (m_Random)
            {
                // Next(26) gives 0 to 25, so adding it to 'A' yields 'A' through 'Z'; e.g. 3 gives
                // 'D'.
                for (int i = 0; i < nLength; i++)
                    sb.Append((char)('A' + m_Random.Next(26)));
            }
            return sb.ToString();
        }

        public static string GetFromFileAsString(string szFileName)
        {
            // ReadAllText honors a byte order mark and otherwise decodes as UTF-8.
            return File.ReadAllText(szFileName);
        }

        public static byte[] GetByteArrayFromString(string szText)
        {
            return Encoding.UTF8.GetBytes(szText);
        }

        /// <summary>Expands the placeholders of defaults and link URLs: %NEWGUID% (a new GUID, e.g.
        /// the default of szMyGuid), %PRODUCTLINK%, %SUPPORTLINK%, %APPNAME%.</summary>
        public static string GetReplacedString(string szInput)
        {
            // Fast path: null, empty text or text without any percent sign comes back unchanged,
            // null included.
            if (string.IsNullOrEmpty(szInput) || szInput.IndexOf('%') < 0)
                return szInput;

            string szResult = szInput;
            // Occurrences are replaced one at a time, so each gets its own GUID:
            // "%NEWGUID%-%NEWGUID%" yields two different values, where String.Replace would put
            // the same GUID in both places.
            while (szResult.Contains("%NEWGUID%"))
            {
                int nPos = szResult.IndexOf("%NEWGUID%");
                // Format "B" plus ToUpper gives a braced, upper case GUID such as
                // {0F8FAD5B-D9CB-469F-A165-70867728950E}.
                szResult = szResult.Substring(0, nPos) + Guid.NewGuid().ToString("B").ToUpper() + szResult.Substring(nPos + "%NEWGUID%".Length);
            }
            // If one of the Globals strings is null, Replace with null removes that placeholder
            // instead of throwing.
            return szResult.Replace("%PRODUCTLINK%", Globals.szProductLink)
                .Replace("%SUPPORTLINK%", Globals.szSupportLink)
                .Replace("%APPNAME%", Globals.szAppName);
        }

        /// <summary>
        /// The Utc kind matters: ToLocalTime and the subtraction in ConvertToTime_T both take the
        /// epoch as UTC.
        /// </summary>
        private static readonly DateTime m_dtEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>Unix seconds to local time.</summary>
        public static DateTime UnixTimeStampToDateTime(int nUnixTimeStamp)
        {
            // Trace: 3600 gives one hour after the epoch in UTC, then shifted by the local zone's
            // offset. The int parameter limits input to the 32-bit range.
            return m_dtEpoch.AddSeconds(nUnixTimeStamp).ToLocalTime();
        }

        /// <summary>Local (or UTC) time to Unix seconds.</summary>
        public static long ConvertToTime_T(DateTime dtTime)
        {
            // ToUniversalTime treats a value of Unspecified kind as local and leaves a Utc value
            // unchanged. The cast truncates fractional seconds toward zero.
            return (long)(dtTime.ToUniversalTime() - m_dtEpoch).TotalSeconds;
        }

        /// <summary>Oldest time a filter mode lets through (CEventHelperBase.FilterTimePresetsText):
        /// 1 last hour, 2 last 12 hours, 3 last 24 hours, 4 last 7 days, 5 last 30 days; any other
        /// mode lets everything through.</summary>
        public static DateTime GetLastDateByConfiguredFilter(int nMode)
        {
            // Now is local time, so the limits follow the local clock.
            DateTime dtNow = DateTime.Now;
            switch (nMode)
            {
                case 1: return dtNow.AddHours(-1);
                case 2: return dtNow.AddHours(-12);
                case 3: return dtNow.AddHours(-24);
                case 4: return dtNow.AddDays(-7);
                case 5: return dtNow.AddDays(-30);
                // MinValue is earlier than any event time, so every entry passes a "newer than"
                // comparison.
                default: return DateTime.MinValue;
            }
        }

        /// <summary>Encodes a password field (stored form: Base64 of the UTF-8 bytes XORed with a
        /// fixed mask). TelvizoDescryptString reverses it.</summary>
        public static string TelvizoEncryptString(string szPlain)
        {
            // Null and empty input pass through unchanged, so an empty password stays empty
            // instead of being encoded.
            if (string.IsNullOrEmpty(szPlain))
                return szPlain;
            // Trace: "ab" becomes the bytes 0x61 0x62. Each byte is XORed with the mask byte at
            // the same index, and the result is Base64 encoded.
            return Convert.ToBase64String(ApplyMask(Encoding.UTF8.GetBytes(szPlain)));
        }

        /// <summary>Decodes what TelvizoEncryptString wrote; text that is not in that form is
        /// returned as it is.</summary>
        public static string TelvizoDescryptString(string szEncoded)
        {
            if (string.IsNullOrEmpty(szEncoded))
                return szEncoded;
            try
            {
                // XOR is its own inverse, so applying the same mask to the Base64-decoded bytes
                // restores the original UTF-8 bytes.
                return Encoding.UTF8.GetString(ApplyMask(Convert.FromBase64String(szEncoded)));
            }
            catch (FormatException)
            {
                // Text that is not valid Base64 is returned as a plain value. Text that happens to
                // be valid Base64 is decoded anyway.
                return szEncoded;
            }
        }

        private static byte[] ApplyMask(byte[] bData)
        {
            // ApplyMask changes the array in place and also returns it. The index modulo the mask
            // length repeats the key, so with a mask of length m, byte m reuses mask byte 0.
            for (int i = 0; i < bData.Length; i++)
                bData[i] ^= m_EncodingMask[i % m_EncodingMask.Length];
            return bData;
        }

        #endregion

        #region Registry dump

        /// <summary>
        /// Export writes this marker first and import checks it, so a file of another kind is
        /// rejected before the registry changes.
        /// </summary>
        private const string SZ_REGDUMP_HEADER = "TELVIZO-REGDUMP-1";

        /// <summary>Writes the HKLM subtree szKeyPath (values and subkeys) into szFileName.</summary>
        public static void ExportBinaryRegistry(string szKeyPath, string szFileName)
        {
            // The key is opened read-only; the export only reads.
            using (RegistryKey myKey = Registry.LocalMachine.OpenSubKey(szKeyPath, false))
            {
                if (myKey == null)
                    throw new ArgumentException("Registry key not found: HKEY_LOCAL_MACHINE\\" + szKeyPath);
                // File.Create overwrites an existing file. BinaryWriter writes length-prefixed
                // UTF-8 strings, so the import's reader must use the same encoding.
                using (BinaryWriter myWriter = new BinaryWriter(File.Create(szFileName), Encoding.UTF8))
                {
                    myWriter.Write(SZ_REGDUMP_HEADER);
                    WriteRegistryKey(myWriter, myKey);
                }
            }
        }

        /// <summary>
        /// Each key is written as its value count, then each value's name, kind as int and data,
        /// then its subkey count, then each subkey's name followed by its own nested block. The
        /// recursion is as deep as the tree.
        /// </summary>
        private static void WriteRegistryKey(BinaryWriter myWriter, RegistryKey myKey)
        {
            string[] szValueNames = myKey.GetValueNames();
            myWriter.Write(szValueNames.Length);
            foreach (string szName in szValueNames)
            {
                RegistryValueKind myKind = myKey.GetValueKind(szName);
                // DoNotExpandEnvironmentNames keeps ExpandString values with their %VAR% text, so
                // they are restored unexpanded.
                object oValue = myKey.GetValue(szName, null, RegistryValueOptions.DoNotExpandEnvironmentNames);
                myWriter.Write(szName);
                myWriter.Write((int)myKind);
                switch (myKind)
                {
                    // DWord and QWord are fixed width; Binary and MultiString carry a length
                    // prefix; every other kind is written as one string, which the import reads
                    // back in its default branch.
                    case RegistryValueKind.DWord: myWriter.Write(Convert.ToInt32(oValue)); break;
                    case RegistryValueKind.QWord: myWriter.Write(Convert.ToInt64(oValue)); break;
                    case RegistryValueKind.Binary:
                        byte[] bData = (byte[])oValue;
                        myWriter.Write(bData.Length);
                        myWriter.Write(bData);
                        break;
                    case RegistryValueKind.MultiString:
                        string[] szLines = (string[])oValue;
                        myWriter.Write(szLines.Length);
                        foreach (string szLine in szLines) myWriter.Write(szLine);
                        break;
                    default: myWriter.Write(Convert.ToString(oValue)); break;
                }
            }

            string[] szSubKeys = myKey.GetSubKeyNames();
            myWriter.Write(szSubKeys.Length);
            foreach (string szSubKey in szSubKeys)
            {
                myWriter.Write(szSubKey);
                using (RegistryKey mySubKey = myKey.OpenSubKey(szSubKey, false))
                    WriteRegistryKey(myWriter, mySubKey);
            }
        }

        /// <summary>Replaces the HKLM subtree szKeyPath with the one ExportBinaryRegistry wrote into
        /// szFileName. The file is read completely before the key is touched.</summary>
        public static void ImportBinaryRegistry(string szKeyPath, string szFileName)
        {
            // Each parsed value and subkey becomes a deferred write, and the registry is not
            // touched until the whole file is parsed. A truncated file therefore throws while the
            // existing key is still intact.
            List<Action<RegistryKey>> myWrites = new List<Action<RegistryKey>>();
            using (BinaryReader myReader = new BinaryReader(File.OpenRead(szFileName), Encoding.UTF8))
            {
                if (myReader.ReadString() != SZ_REGDUMP_HEADER)
                    throw new InvalidDataException("Not a registry dump: " + szFileName);
                // The empty relative path marks values that belong to the szKeyPath key itself.
                ReadRegistryKey(myReader, "", myWrites);
            }

            // With false, a missing key raises no exception. The whole existing subtree is
            // deleted, so values and subkeys that are not in the dump are removed.
            Registry.LocalMachine.DeleteSubKeyTree(szKeyPath, false);
            // CreateSubKey recreates the now empty key with write access. The writes run in file
            // order, so a parent is created before its children.
            using (RegistryKey myKey = Registry.LocalMachine.CreateSubKey(szKeyPath))
            {
                foreach (Action<RegistryKey> myWrite in myWrites)
                    myWrite(myKey);
            }
        }

        private static void ReadRegistryKey(BinaryReader myReader, string szRelPath, List<Action<RegistryKey>> myWrites)
        {
            // Reads must mirror WriteRegistryKey's order exactly; one mismatch misaligns
            // everything that follows.
            int nValues = myReader.ReadInt32();
            for (int i = 0; i < nValues; i++)
            {
                string szName = myReader.ReadString();
                RegistryValueKind myKind = (RegistryValueKind)myReader.ReadInt32();
                object oValue;
                switch (myKind)
                {
                    case RegistryValueKind.DWord: oValue = myReader.ReadInt32(); break;
                    case RegistryValueKind.QWord: oValue = myReader.ReadInt64(); break;
                    // Binary data is read as its length followed by that many bytes.
                    case RegistryValueKind.Binary: oValue = myReader.ReadBytes(myReader.ReadInt32()); break;
                    case RegistryValueKind.MultiString:
                        string[] szLines = new string[myReader.ReadInt32()];
                        for (int n = 0; n < szLines.Length; n++) szLines[n] = myReader.ReadString();
                        oValue = szLines;
                        break;
                    default: oValue = myReader.ReadString(); break;
                }
                // The closure captures this iteration's szName, oValue and myKind, which are
                // declared inside the loop, so each write keeps its own values.
                myWrites.Add(delegate (RegistryKey myRoot)
                {
                    // Root values go straight to myRoot, with a null myKey that the using ignores.
                    // Nested values open their path with CreateSubKey, which also creates the path
                    // if it is missing, and the using closes it.
                    using (RegistryKey myKey = szRelPath.Length > 0 ? myRoot.CreateSubKey(szRelPath) : null)
                        (myKey ?? myRoot).SetValue(szName, oValue, myKind);
                });
            }

            int nSubKeys = myReader.ReadInt32();
            for (int i = 0; i < nSubKeys; i++)
            {
                // Paths are built relative to the root with backslashes, e.g. "A" and then "A\B",
                // and CreateSubKey accepts them as nested paths.
                string szSubPath = (szRelPath.Length > 0 ? szRelPath + "\\" : "") + myReader.ReadString();
                // The subkey is created even when it holds no values, so empty keys also come back
                // after the import; the handle is closed at once.
                myWrites.Add(delegate (RegistryKey myRoot) { myRoot.CreateSubKey(szSubPath).Close(); });
                // Recursing right after reading the name keeps the reader in step with the
                // depth-first layout the export wrote.
                ReadRegistryKey(myReader, szSubPath, myWrites);
            }
        }

        #endregion
    }
}
