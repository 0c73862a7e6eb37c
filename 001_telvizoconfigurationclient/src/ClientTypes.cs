using System;
using Microsoft.Win32;

namespace telvizo.configuration.client
{
    public enum ServiceStatusIconKind { Green, Red, Yellow, Orange }

    public enum ServiceScmErrorKind { None, NotInstalled, AccessDenied, Win32 }

    public enum enumEncryptionType { None, RecordLevel }

    /// <summary>Thrown by a handler to ask Main to close the main window and start it again
    /// (new language, connection or configuration location).</summary>
    public class ReloadException : Exception
    {
    }

    /// <summary>Values of Globals.iAccessMode.</summary>
    public static class TelvizoAccessMode
    {
        public const int Administrator = 0;
        public const int Viever = 1;
    }

    /// <summary>A combo box item: the text shown and the value stored.</summary>
    public class ListBoxInfo
    {
        public ListBoxInfo(string szLongName, string szShortName)
        {
            LongName = szLongName;
            ShortName = szShortName;
        }

        public string LongName { get; private set; }
        public string ShortName { get; private set; }

        public override string ToString()
        {
            return LongName;
        }
    }

    /// <summary>Values of the application's own registry key (HKLM, szRegRootKey\szRegBaseKey).</summary>
    public static class CRegistry
    {
        private static string GetApplicationKey()
        {
            string szPath = Globals.szRegRootKey + "\\" + Globals.szRegBaseKey;
            if (CMisc.Is64BitProcess())
                szPath = szPath.Replace("SOFTWARE\\", "SOFTWARE\\Wow6432Node\\");
            return szPath;
        }

        public static string GetApplicationInfo(string szName, string szDefault)
        {
            using (RegistryKey myKey = Registry.LocalMachine.OpenSubKey(GetApplicationKey(), false))
            {
                object oValue = myKey == null ? null : myKey.GetValue(szName);
                return oValue == null ? szDefault : oValue.ToString();
            }
        }

        public static void SetApplicationInfo(string szName, string szValue)
        {
            using (RegistryKey myKey = Registry.LocalMachine.CreateSubKey(GetApplicationKey()))
                myKey.SetValue(szName, szValue);
        }
    }
}
