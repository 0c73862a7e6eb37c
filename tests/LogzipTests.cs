/*
 * Drives Logzip.Main the way a command line does, with "-x=value" arguments, and captures what it
 * prints to the console. Each test works in its own temporary directory, created by the
 * constructor and deleted with its contents by Dispose. The resulting archives are opened with
 * SharpZipLib and their entry names are compared. The tests cover the directory, single-file and
 * default dated-file modes, the overwrite option, and argument errors that must stop the run
 * before any archive is written.
 */
using System;
using System.IO;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;
using telvizo.monitorware.logzip;
using Xunit;

namespace tests
{
    /// <summary>
    /// xUnit does not run tests of one collection in parallel, which matters because Run swaps the
    /// process-wide Console.Out.
    /// </summary>
    [Collection("client")]
    public class LogzipTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets a fresh, uniquely named
        /// directory.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "logzip" + Guid.NewGuid().ToString("n"));

        public LogzipTests() { Directory.CreateDirectory(dir); }
        public void Dispose() { Directory.Delete(dir, true); }

        /// <summary>
        /// Creates parent directories first, so names such as "sub/x.log" work.
        /// </summary>
        string Make(string name, string text = "x")
        {
            string path = Path.Combine(dir, name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>
        /// Date of the given number of days ago, in the form the dated file names use. Day(1) is
        /// yesterday.
        /// </summary>
        static string Day(int back) => DateTime.Now.AddDays(-back).ToString("yyyy-MM-dd");

        /// <summary>
        /// Sorted, so the asserts do not depend on the order of the archive's entries.
        /// </summary>
        static string[] Entries(string zip)
        {
            using (var z = new ZipFile(zip))
                return z.Cast<ZipEntry>().Select(e => e.Name).OrderBy(n => n).ToArray();
        }

        /// <summary>
        /// The finally block restores the console even when Main throws. The text returned is
        /// everything Main printed.
        /// </summary>
        static string Run(params string[] args)
        {
            var old = Console.Out;
            var sw = new StringWriter();
            Console.SetOut(sw);
            try { Logzip.Main(args); }
            finally { Console.SetOut(old); }
            return sw.ToString();
        }

        [Fact]
        public void DirectoryModeZipsEveryFile()
        {
            Make("a.log", "alpha"); Make("b.txt");
            string zip = Path.Combine(dir, "out.zip");
            Run("-d=" + Path.Combine(dir, ""), "-t=" + zip);
            // Entry names carry no directory part.
            Assert.Equal(new[] { "a.log", "b.txt" }, Entries(zip));
        }

        [Fact]
        public void FileModeZipsOneFile()
        {
            string f = Make("one.log");
            string zip = Path.Combine(dir, "one.zip");
            Run("-f=" + f, "-t=" + zip);
            Assert.Equal(new[] { "one.log" }, Entries(zip));
        }

        [Fact]
        public void DefaultModeMakesOneArchivePerFileAndRemovesSources()
        {
            string f = Make("mw-x-" + Day(1) + ".log");
            Make("mw-x-" + Day(5) + ".log");
            Make("sub/mw-y-" + Day(2) + ".log");
            // The asserts show the result: the one- and two-day-old files are archived and
            // removed, including the one in the subdirectory, while the five-day-old one stays.
            Run("-b=" + dir, "-p=mw", "-n=2", "-s=on", "-r=on");
            Assert.Equal(new[] { Path.GetFileName(f) }, Entries(Path.Combine(dir, "mw-x-" + Day(1) + ".zip")));
            Assert.True(File.Exists(Path.Combine(dir, "sub", "mw-y-" + Day(2) + ".zip")));
            Assert.False(File.Exists(f));
            // The archive name replaces ".log" rather than appending ".zip".
            Assert.False(File.Exists(Path.Combine(dir, "mw-x-" + Day(1) + ".log.zip")));
            Assert.True(File.Exists(Path.Combine(dir, "mw-x-" + Day(5) + ".log")));
        }

        [Fact]
        public void DefaultModeWithoutWildcardCollectsIntoOneArchive()
        {
            Make("mw-" + Day(1) + ".log"); Make("mw-" + Day(2) + ".log"); Make("mw-q-" + Day(1) + ".log");
            Make("sub/mw-" + Day(2) + ".log");
            string zip = Path.Combine(dir, "all.zip");
            // With -u=off every match goes into the single -t archive.
            Run("-b=" + dir, "-p=mw", "-u=off", "-n=2", "-s=on", "-t=" + zip);
            // The subdirectory file is stored without its path, so the Day(2) name appears twice.
            // The older date sorts first, and "mw-q-" is left out.
            Assert.Equal(new[] { "mw-" + Day(2) + ".log", "mw-" + Day(2) + ".log", "mw-" + Day(1) + ".log" }, Entries(zip));
        }

        [Fact]
        public void OverwriteNeedsOptionOn()
        {
            string f = Make("o.log", "new");
            string zip = Make("o.zip", "old");
            // Without -o=on an existing target is reported and left as it was.
            Assert.Contains("already exist", Run("-f=" + f, "-t=" + zip));
            Assert.Equal("old", File.ReadAllText(zip));
            Run("-f=" + f, "-t=" + zip, "-o=on");
            Assert.Equal(new[] { "o.log" }, Entries(zip));
        }

        /// <summary>
        /// The first value of each row is the expected message, and the rest become args.
        /// </summary>
        [Theory]
        [InlineData("two modes are selected", "-d=/tmp", "-f=/etc/hostname")]
        [InlineData("cannot find directory", "-d=/no/such/dir")]
        [InlineData("cannot find file", "-f=/no/such/file")]
        [InlineData("must be a number", "-n=abc")]
        [InlineData("false parameter format", "-t=a=b")]
        [InlineData("value is missing", "-t=")]
        [InlineData("false -> maybe", "-o=maybe")]
        public void ErrorsStopBeforeZipping(string message, params string[] args)
        {
            // -b and -t are added so that each run would otherwise have a base and a target. No
            // archive may appear.
            string output = Run(args.Concat(new[] { "-b=" + dir, "-t=" + Path.Combine(dir, "e.zip") }).ToArray());
            Assert.Contains(message, output);
            Assert.False(File.Exists(Path.Combine(dir, "e.zip")));
        }
    }
}
