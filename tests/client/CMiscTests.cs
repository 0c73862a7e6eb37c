// Tests of CMisc's rules that jobs rest on: the in-process registry dump behind the binary
// registry export/import.
using System;
using System.IO;
using Microsoft.Win32;
using telvizo.configuration.client;
using Xunit;

namespace tests
{
    /// <summary>
    /// Shares the "client" collection, so these tests do not run in parallel with the others in it.
    /// </summary>
    [Collection("client")]
    public class CMiscTests
    {
        [Fact]
        public void BinaryRegistryDumpRestoresValuesAndSubkeysInPlaceOfTheOldTree()
        {
            // A unique key under HKEY_LOCAL_MACHINE keeps runs from meeting each other's
            // leftovers. Writing there needs the matching rights.
            string szSource = "SOFTWARE\\TelvizoTest" + Guid.NewGuid().ToString("N");
            string szTarget = szSource + "Copy";
            string szFile = Path.GetTempFileName();
            try
            {
                // One value of each kind the dump must carry: DWord, a string holding a backslash,
                // Binary and MultiString.
                using (RegistryKey myKey = Registry.LocalMachine.CreateSubKey(szSource + "\\RuleSets\\Set1"))
                {
                    myKey.SetValue("nCount", 7, RegistryValueKind.DWord);
                    myKey.SetValue("szName", "a\\b", RegistryValueKind.String);
                    myKey.SetValue("bTi", new byte[] { 1, 0, 0, 2 }, RegistryValueKind.Binary);
                    myKey.SetValue("aLines", new[] { "x", "y" }, RegistryValueKind.MultiString);
                }
                // A key already present in the target must be gone after the import, which proves
                // the old tree is replaced and not merged.
                Registry.LocalMachine.CreateSubKey(szTarget + "\\Stale").Close();

                CMisc.ExportBinaryRegistry(szSource, szFile);
                CMisc.ImportBinaryRegistry(szTarget, szFile);

                using (RegistryKey myKey = Registry.LocalMachine.OpenSubKey(szTarget + "\\RuleSets\\Set1"))
                {
                    // A DWord reads back as a boxed int, so it compares equal to 7.
                    Assert.Equal(7, myKey.GetValue("nCount"));
                    Assert.Equal("a\\b", myKey.GetValue("szName"));
                    Assert.Equal(new byte[] { 1, 0, 0, 2 }, (byte[])myKey.GetValue("bTi"));
                    Assert.Equal(new[] { "x", "y" }, (string[])myKey.GetValue("aLines"));
                }
                Assert.Null(Registry.LocalMachine.OpenSubKey(szTarget + "\\Stale"));
                // Any file that is not a dump, here the client assembly itself, must be refused
                // with InvalidDataException.
                Assert.Throws<InvalidDataException>(() => CMisc.ImportBinaryRegistry(szTarget, typeof(CMisc).Assembly.Location));
            }
            finally
            {
                // With false as the second argument, a missing key raises no exception, so cleanup
                // still works after an early failure.
                Registry.LocalMachine.DeleteSubKeyTree(szSource, false);
                Registry.LocalMachine.DeleteSubKeyTree(szTarget, false);
                File.Delete(szFile);
            }
        }
    }
}
