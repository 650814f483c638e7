/*
 * Tests for the btnDBFileDiff click and for the form's CSV reader. The click compares each day's
 * backup IN file with the database and writes its counts to dataqcdistdatecount and
 * dataqcdistdatedbcount.
 */
using System.Data;
using System.IO;
using System.Linq;
using Xunit;
using static DataQualityCheck.Tests.Helpers;

namespace DataQualityCheck.Tests
{
    public class DBFileDiffTests
    {
        [Fact]
        public void DBFileDiff_ComparesEachDaysFileWithTheDatabase()
        {
            string backup = EmptyFolder("BACKUPTXTPATH");
            Execute("delete from dataqcdistdatecount");
            Execute("delete from dataqcdistdatedbcount");
            // 1 Jan as the database has it, 2 Jan with a line more, 3 Jan with no file.
            File.WriteAllLines(Path.Combine(backup, "IN_42_20200101_a.TXT"), new[] { Line("S1", "5"), Line("S2", "3"), Line("X1", "2") });
            File.WriteAllLines(Path.Combine(backup, "IN_42_20200102_b.TXT"), new[] { Line("S3", "4"), Line("S9", "1.5") });
            using (Form1 form = Open()) Click(form, "btnDBFileDiff");

            // countdifference is the file's record count minus the database's. On 2 Jan, 2 lines
            // summing 4 + 1.5 = 5.5 against 1 database row give 1. On 3 Jan there is no file, so 0
            // - 1 = -1.
            Assert.Equal(new[] { "01/Jan/2020 3 10.0000 3 0", "02/Jan/2020 2 5.5000 1 1", "03/Jan/2020 0 0.0000 1 -1" },
                Rows("select to_char(date, 'DD/Mon/YYYY'), filerecordcount, filesalesquantity, dbrecordcount, countdifference from dataqcdistdatecount where distributorid = ? order by date", "000000000000042"));
            Assert.Equal(new[] { "000000000000042 01/Jan/2020 3 10.0000", "000000000000042 02/Jan/2020 1 4.0000", "000000000000042 03/Jan/2020 1 6.0000" },
                Rows("select distributorid, to_char(date, 'DD/Mon/YYYY'), recordcount, salesquantity from dataqcdistdatedbcount where distributorid = ? order by date", "000000000000042"));
            // This count covers every distributor in the table, not only 42.
            Assert.Equal(9, Rows("select * from dataqcdistdatecount").Length);
        }

        [Fact]
        public void ReadCSVToTableImporting_BlanksExpiryAndStopsAtALineWithTooManyFields()
        {
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "DataQualityCheckRead")).FullName;
            // The second line gets an eleventh field after the usual ten.
            File.WriteAllLines(Path.Combine(folder, "IN_42_20200101_a.TXT"), new[] { Line("S1", "5"), Line("S2", "3") + ",\"01/Feb/2020\"", Line("X1", "2") });
            using (Form1 form = new Form1())
            {
                // The last-edit date that each IN line gets, in place of its expiry date, then reads
                // 00:00:00: a blank expiry's placeholder.
                form.strServerdateFormat = "HH:mm:ss";
                form.iniFileCreationCSVImport(folder, "IN_42_20200101_a.TXT", ",");
                DataTable table = form.ReadCSVToTableImporting(folder, "IN_42_20200101_a.TXT", "IN_42_20200101_*", "42");
                // Only S1 comes back: reading stops at S2's line with the extra field, so X1 after
                // it is never read. S1's expiry comes out as 01/Jan/1900.
                Assert.Equal(new[] { "42 S1 01/Jan/1900" }, table.Rows.Cast<DataRow>().Select(row => row["distributorid"] + " " + row["Vouchernumber"] + " " + row["ExpiryDate"]));
            }
        }

        /// <summary>
        /// Ten quoted fields, with the voucher first and the quantity fifth; every other field is
        /// fixed.
        /// </summary>
        static string Line(string voucher, string quantity)
        {
            return "\"" + voucher + "\",\"01/Jan/2020\",\"R1\",\"P1\",\"" + quantity + "\",\"0\",\"C1\",\"01/Jan/2020\",\"12\",\"10.50\"";
        }
    }
}
