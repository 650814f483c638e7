/*
 * Tests for the btnCreateSplittedFiles click, driven through the form's private controls with
 * Helpers. Each test empties the folders named in settings and seeds splitfileinfo, then checks
 * four things: the day files written to DBDaywiseFiles, the backups in BACKUPTXTPATH, the backups
 * moved to a dated BeforeDBDaywiseFiles subfolder, and the rows in splitfileinfo and
 * splitfileinfo_movedentries. Some tests also check the status label and the logs. When an IN
 * file's recorded hash differs from its new content, its old backup is moved aside and its hash
 * replaced. A missing setting or folder stops one click but leaves the form able to run the next.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using Xunit;
using static DataQualityCheck.Tests.Helpers;

namespace DataQualityCheck.Tests
{
    public class CreateSplittedFilesTests
    {
        /// <summary>
        /// The hash recorded for the earlier import; a backup file named with it is the one
        /// expected to be moved aside.
        /// </summary>
        const string OldHash = "0123456789abcdef0123456789abcdef";

        [Fact]
        public void CreateSplittedFiles_MakesDayFilesAndReplacesChangedBackups()
        {
            string daywise = EmptyFolder("DBDaywiseFiles"), backup = EmptyFolder("BACKUPTXTPATH"), before = EmptyFolder("BeforeDBDaywiseFiles");
            PretendEarlierImport("01/Jan/2020");
            File.WriteAllText(Path.Combine(backup, "IN_42_20200101_" + OldHash + ".TXT"), "\"S1\"\r\n");
            using (Form1 form = Open())
            {
                Pick(form, "cmbDistributor", "Alpha Traders");
                Click(form, "btnCreateSplittedFiles");
                Assert.Equal("Files created successfully for Alpha Traders", Get<Label>(form, "lblMessage").Text);
            }

            // Sorted, the three DN files come first, so names[3] below is 1 Jan's IN file;
            // comparing only the first 14 characters, such as IN_42_20200101, leaves out the
            // content hash and extension.
            string[] names = Directory.GetFiles(daywise).Select(Path.GetFileName).OrderBy(name => name).ToArray();
            Assert.Equal(new[] { "DN_42_20200101", "DN_42_20200102", "DN_42_20200103", "IN_42_20200101", "IN_42_20200102", "IN_42_20200103", "OT_42_20200101", "OT_42_20200102", "OT_42_20200103" }, names.Select(name => name.Substring(0, 14)));
            string newFile = names[3];
            string[] lines = File.ReadAllLines(Path.Combine(daywise, newFile));
            Assert.Equal(new[] {
                "\"S1\",\"01/Jan/2020\",\"R1\",\"P1\",\"5.0000\",\"1.0000\",\"C1\",\"01/Jan/2020\",\"12.0000\",\"10.50\"",
                "\"S2\",\"01/Jan/2020\",\"R2\",\"P2\",\"3.0000\",\"0.0000\",\"C2\",\"01/Jan/2020\",\"6.0000\",\"8.25\"",
                "\"X1\",\"01/Jan/2020\",\"R1\",\"Q1\",\"2.0000\",\"0.0000\",\"C8\",\"01/Jan/2020\",\"10.0000\",\"9.00\"" }, lines);
            // ReadAllLines drops the line breaks, so the hash is taken over the lines run
            // together, and the file's name must end with that hash.
            string hash = Md5(string.Concat(lines));
            Assert.Equal("IN_42_20200101_" + hash + ".TXT", newFile);

            // The old 1 Jan backup has left the backup folder, which now holds only the new file,
            // and sits in a subfolder named with today's date as dd-MMM-yyyy.
            Assert.Equal(new[] { newFile }, Directory.GetFiles(backup).Select(Path.GetFileName));
            Assert.True(File.Exists(Path.Combine(before, DateTime.Today.ToString("dd-MMM-yyyy"), "IN_42_20200101_" + OldHash + ".TXT")));
            // splitfileinfo now holds the new hash, while the replaced one is kept in
            // splitfileinfo_movedentries.
            Assert.Equal(new[] { hash }, Rows("select hashcode from splitfileinfo"));
            Assert.Equal(new[] { OldHash }, Rows("select hashcode from splitfileinfo_movedentries"));
            Assert.Contains("For : ERP42, New IN files Count:  ### 1", TodaysLog("DataQualityCheckLogSummary"));
        }

        [Fact]
        public void CreateSplittedFiles_LeavesUnchangedDayAlone()
        {
            string backup = EmptyFolder("BACKUPTXTPATH");
            // Both days start with the old hash, so the first click moves both backups and records
            // both days in splitfileinfo_movedentries.
            PretendEarlierImport("01/Jan/2020", "02/Jan/2020");
            using (Form1 form = Open())
            {
                Pick(form, "cmbDistributor", "Alpha Traders");
                Click(form, "btnCreateSplittedFiles");
                Assert.Equal(2, Directory.GetFiles(backup).Length);

                // Only 2 Jan changes before the next click.
                Execute("update splitfileinfo set hashcode = ? where date = ?", OldHash, "02/Jan/2020");
                // Emptied between the clicks so that only what the second click moves is seen.
                string verify = EmptyFolder("BeforeDBDaywiseFiles");
                Click(form, "btnCreateSplittedFiles");
                Assert.Equal(new[] { "IN_42_20200102_" }, Directory.GetFiles(Directory.GetDirectories(verify).Single()).Select(name => Path.GetFileName(name).Substring(0, 15)));
                // Three moved entries: 1 and 2 Jan from the first click, and 2 Jan again from the
                // second, since only 2 Jan's recorded hash no longer matches.
                Assert.Equal(new[] { "01/Jan/2020", "02/Jan/2020", "02/Jan/2020" }, Rows("select to_char(date, 'DD/Mon/YYYY') from splitfileinfo_movedentries order by date"));
            }
        }

        [Fact]
        public void CreateSplittedFiles_SaysConfigurationMissingUntilTheSettingIsBack()
        {
            string daywise = EmptyFolder("DBDaywiseFiles");
            Execute("delete from settings where id = ?", "COMPANYALIAS");
            try
            {
                using (Form1 form = Open())
                {
                    // No distributor is picked, so the click covers all distributors.
                    Click(form, "btnCreateSplittedFiles");
                    Assert.Equal("Configuration Missing, Please check log file", Get<Label>(form, "lblMessage").Text);
                    Assert.Empty(Directory.GetFiles(daywise));
                    Assert.Contains("Settings does not Exist :COMPANYALIAS, ", TodaysLog("DataQualityCheckLog"));

                    Execute("insert into settings values (?, ?)", "COMPANYALIAS", "DQC");
                    Click(form, "btnCreateSplittedFiles");
                    Assert.Equal("Files created successfully for All Distributors", Get<Label>(form, "lblMessage").Text);
                    // 18 day files for all distributors, against the 9 that Alpha Traders alone
                    // gets in the first test.
                    Assert.Equal(18, Directory.GetFiles(daywise).Length);
                }
            }
            finally
            {
                // Puts the setting back even when an assertion failed before the insert above; on
                // conflict do nothing keeps this from failing when that insert already ran.
                Execute("insert into settings values (?, ?) on conflict do nothing", "COMPANYALIAS", "DQC");
            }
        }

        [Fact]
        public void CreateSplittedFiles_WorksAgainOnceTheDaywiseFolderIsBack()
        {
            string daywise = EmptyFolder("DBDaywiseFiles");
            // The click made while the folder is gone must not stop the next click, after the
            // folder is recreated, from writing all 18 files.
            Directory.Delete(daywise);
            using (Form1 form = Open())
            {
                Click(form, "btnCreateSplittedFiles");
                Directory.CreateDirectory(daywise);
                Click(form, "btnCreateSplittedFiles");
                Assert.Equal(18, Directory.GetFiles(daywise).Length);
            }
        }

        // splitfileinfo as an earlier import of Alpha Traders' IN files of these days left it, before
        // their rows changed.
        static void PretendEarlierImport(params string[] days)
        {
            // Both tables are cleared so that rows left by other tests don't reach the assertions.
            Execute("delete from splitfileinfo");
            Execute("delete from splitfileinfo_movedentries");
            // The distributor is stored as the 15-character id 000000000000042, while the file
            // names use 42.
            foreach (string day in days) Execute("insert into splitfileinfo values (?, ?, ?, ?, localtimestamp)", "000000000000042", day, "IN", OldHash);
        }

        static string Md5(string text)
        {
            // Lower-case hex of the MD5 of the text's UTF-8 bytes, 32 characters, matching the
            // hash part of the split file names.
            return string.Concat(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
        }
    }
}
