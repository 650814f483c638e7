/*
 * Runs a WinForms tool with two jobs against an ODBC database: rebuilding per-day, per-distributor
 * text files from stored rows, and comparing record counts and sale quantities between backed-up
 * text files and the database. Form1_Load fills the branch and distributor lists and the date
 * pickers. The split button reads folder settings and an XML settings file, then calls
 * CreateSelectionFiles for IN, DN and OT for each distributor row; each day's file is named with
 * an MD5 of its content and, when a stored hash differs, replaces the backup copy and updates
 * SPLITFILEINFO. The difference button parses backup IN files through iniFileCreationCSVImport and
 * ReadCSVToTableImporting and writes file and database totals to DataQC tables. Much state is
 * shared in fields: the split job sets DIST_ID, FILEEXTENSION and the folder paths before each
 * CreateSelectionFiles call, and the log methods and the day-file writer share writer and
 * streamWriter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Globalization;
using System.Collections;
using System.Security.Cryptography;

namespace DataQualityCheck
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Shared by WriteToLogFile, WriteToLogFileSummary and CreateSelectionFiles; each opens a
        /// file into this field and closes it before the next user, so no log call may come between
        /// opening and closing a day file in CreateSelectionFiles.
        /// </summary>
        private static FileStream writer;
        /// <summary>
        /// Wraps writer under the same open-then-close discipline; the finally blocks of the log
        /// methods close whatever stream it last held.
        /// </summary>
        private StreamWriter streamWriter;
        /// <summary>
        /// Main connection, opened in Form1_Load and used for the lookup lists and the settings and
        /// distributor queries; the split run closes it at its end and reopens it when it finds it
        /// closed.
        /// </summary>
        OdbcConnection conn;
        /// <summary>
        /// Same connection string, used only by CreateSelectionFiles, which opens and closes it on
        /// every call; a second connection is needed because loReader1 keeps conn busy while the
        /// split loop calls CreateSelectionFiles.
        /// </summary>
        OdbcConnection conn1;
        /// <summary>
        /// Overwritten with a double quote by ReadCSVToTableImporting to build its split separator;
        /// iniFileCreationCSVImport uses its own parameter of the same name instead.
        /// </summary>
        public string delimiter = "";
        /// <summary>
        /// Column layout template: iniFileCreationCSVImport rebuilds it and ReadCSVToTableImporting
        /// copies it, so the former has to run first.
        /// </summary>
        DataTable dtColumns = new DataTable();
        string logFilePath = "";
        public string strServerdateFormat = "";
        public string strDistDateFormat = "";
        /// <summary>
        /// Format every parsed date is rewritten into, and the format used to pick each day's rows
        /// in CreateSelectionFiles.
        /// </summary>
        string strCommonDateFormat = "dd/MMM/yyyy";
        private string ConString = "";
        public string strFileFromDate = "";
        public string strFileToDate = "";
        /// <summary>
        /// Set to today's date by each log call; ReadCSVToTableImporting and the split job read it
        /// for the LastEditDate text and the dated folder name, relying on a log call made earlier.
        /// </summary>
        public DateTime dtToday = new DateTime();
        string BackupTXTPath = "";
        string IFIToolEXEPath = "";
        string COLUMNSEPARATOR = "";
        string FIELDSEPARATOR = "";
        string IMPORTPATH = "";
        string FOLDERPATH = "";
        string DBDaywiseFiles = "";
        string BeforeDBDaywiseFiles = "";
        string FILEEXTENSION = "";
        string DISTDATEFORMAT = "";
        string DIST_ID = "";
        string BACKUPTXTPATH = "";
        /// <summary>
        /// Reset at the start of each split run; these flags record whether settings or folders
        /// were missing and whether any CreateSelectionFiles call failed, and they pick the message
        /// shown in lblMessage.
        /// </summary>
        bool flagAllFoldersExist = true;
        bool flagAllSettings = true;
        bool flagApplyCutOffDateDiff = false;
        bool flagFilesFailed = false;
        string validName = "";
        /// <summary>
        /// Comma-joined lists of missing folder paths and missing setting IDs, written to the log
        /// when the split run stops for missing configuration.
        /// </summary>
        string strMissingFolders = "";
        string strMissingSettings = "";
        string ClientAlias = "";

        public Form1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Opens conn, loads both lookup lists with a placeholder row whose id is "0", and sets the
        /// pickers from the FromDate and ToDate app settings; any failure is only logged, so the
        /// form still appears, possibly with empty lists.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            try
            {
                // Logging first also sets dtToday, which later code reads.
                WriteToLogFile("Page Load ", "Application Start");
                ConString = System.Configuration.ConfigurationSettings.AppSettings["ConnectionString"].ToString();
                conn = new OdbcConnection(ConString);
                conn1 = new OdbcConnection(ConString);
                // Only conn is opened here; conn1 is opened per call by CreateSelectionFiles.
                conn.Open();

                string strQry = "select distributorid,distributor from pdistributor order by distributor";
                DataSet dsStatus = new DataSet();
                OdbcDataAdapter dtstatus = new OdbcDataAdapter(strQry, conn);
                dtstatus.Fill(dsStatus);
                // The placeholder row with id "0" is what the split job and the branch handler
                // test for to mean no filter.
                DataRow dr = dsStatus.Tables[0].NewRow();
                dr["distributor"] = "Select Distributor";
                dr["distributorId"] = "0";
                dsStatus.Tables[0].Rows.InsertAt(dr, 0);
                cmbDistributor.DataSource = dsStatus.Tables[0];
                cmbDistributor.DisplayMember = "distributor";
                cmbDistributor.ValueMember = "distributorid";
                cmbDistributor.Enabled = true;


                strQry = "select distinct branchid,branch from pdistributor order by Branch";
                dsStatus = new DataSet();
                dtstatus = new OdbcDataAdapter(strQry, conn);
                dtstatus.Fill(dsStatus);
                DataRow dr1 = dsStatus.Tables[0].NewRow();
                dr1["Branch"] = "Select Branch";
                dr1["BranchId"] = "0";
                dsStatus.Tables[0].Rows.InsertAt(dr1, 0);
                // ValueMember is set before DataSource so SelectedValue already returns BranchId
                // when binding selects the first row and raises SelectedIndexChanged; the
                // placeholder's "0" then makes the handler skip the reload.
                cmbBranch.DisplayMember = "Branch";
                cmbBranch.ValueMember = "BranchId";
                cmbBranch.DataSource = dsStatus.Tables[0];
                cmbBranch.Enabled = true;

                // Convert.ToDateTime parses with the current culture, so the config values must
                // match the machine's date format.
                dtpFromDate.Value = Convert.ToDateTime(System.Configuration.ConfigurationSettings.AppSettings["FromDate"].ToString());
                dtpToDate.Value = Convert.ToDateTime(System.Configuration.ConfigurationSettings.AppSettings["ToDate"].ToString());
            }
            catch (Exception ex)
            {
                WriteToLogFile("Page Load Exception: ", ex.Message);
            }
        }

        /// <summary>
        /// Overwrites any schema.ini in dirName with one section for filenm describing a headerless
        /// delimited file with twelve typed columns, then resets dtColumns to thirteen columns:
        /// distributorid first, then the columns ReadCSVToTableImporting fills by position.
        /// </summary>
        public void iniFileCreationCSVImport(string dirName, string filenm, string delimiter)
        {

            using (FileStream fs = new FileStream(dirName + "\\schema.ini", FileMode.Create, FileAccess.Write))
            {
                using (StreamWriter sw = new StreamWriter(fs))
                {
                    sw.WriteLine("[" + filenm + "]");
                    sw.WriteLine("ColNameHeader=False");
                    sw.WriteLine("Format=Delimited(" + delimiter + ")");
                    sw.WriteLine("DateTimeFormat=dd/MMM/yyyy");
                    sw.WriteLine("Col1=Vouchernumber Text");
                    sw.WriteLine("Col2=Voucherdate DateTime");
                    sw.WriteLine("Col3=vendorcode Text");
                    sw.WriteLine("Col4=productcode Text");
                    sw.WriteLine("Col5=salequantity Double");
                    sw.WriteLine("Col6=freequantity Double");
                    sw.WriteLine("Col7=chalannumber Text");
                    sw.WriteLine("Col8=chalandate Text");
                    sw.WriteLine("Col9=packing Double");
                    sw.WriteLine("col10=prst Double");
                    sw.WriteLine("Col11=ExpiryDate Text");
                    sw.WriteLine("Col12=LastEditDate DateTime");
                }
            }

            // Clearing first keeps repeated calls from adding duplicate column names, which
            // DataTable rejects with an exception.
            dtColumns.Columns.Clear();
            dtColumns.Columns.Add("distributorid");
            dtColumns.Columns.Add("Vouchernumber");
            dtColumns.Columns.Add("Voucherdate");
            dtColumns.Columns.Add("vendorcode");
            dtColumns.Columns.Add("productcode");
            // Only salequantity is typed, as decimal, so later sums work on numbers; the other
            // columns hold text.
            dtColumns.Columns.Add("salequantity", typeof(decimal));
            dtColumns.Columns.Add("freequantity");
            dtColumns.Columns.Add("chalannumber");
            dtColumns.Columns.Add("chalandate");
            dtColumns.Columns.Add("packing");
            dtColumns.Columns.Add("prst");
            dtColumns.Columns.Add("ExpiryDate");
            dtColumns.Columns.Add("LastEditDate");

        }

        /// <summary>
        /// Parses a quote-delimited text file by hand into a table shaped like dtColumns, prefixing
        /// each line with distid and suffixing the current date, then normalises number and date
        /// text; Selection, tested by prefix or substring, picks the clean-up rules. Read errors
        /// are logged and keep the rows read so far; null is returned only when something fails
        /// outside the inner read loop.
        /// </summary>
        public DataTable ReadCSVToTableImporting(string path, string fileName, string Selection, string distid)
        {
            DataTable dt = null;
            try
            {
                DateTime dateNull = new DateTime(1900, 1, 1);
                // Sentinel text for empty dates, "01/Jan/1900", built with the invariant culture
                // so the month name does not depend on the machine.
                string strDateNull = dateNull.ToString("dd/MMM/yyyy", CultureInfo.InvariantCulture);

                delimiter = "\"";

                DataTable dtCSV = new DataTable();
                string strLine = null;
                int rowCounter = 0;
                // Copies the layout of dtColumns, keeping salequantity as decimal so its text is
                // converted when a row is filled.
                for (rowCounter = 0; rowCounter < dtColumns.Columns.Count; rowCounter++)
                {
                    if (dtColumns.Columns[rowCounter].ColumnName.Equals("salequantity")) dtCSV.Columns.Add(dtColumns.Columns[rowCounter].ColumnName, typeof(decimal));
                    else dtCSV.Columns.Add(dtColumns.Columns[rowCounter].ColumnName);
                }

                string strLastEditDate = dtToday.ToString(strServerdateFormat);
                try
                {
                    using (StreamReader objReader = File.OpenText(path + "\\" + fileName))
                    {
                        while ((strLine = objReader.ReadLine()) != null)
                        {
                            // For distid "42" and a file line "A","B" the line becomes
                            // "42","A","B","<today>"; IN, SALE, DN, PURCHASE, OT, ADJUSTMENT and
                            // CP selections get a second date field appended below.
                            strLine = "\"" + distid + "\"," + strLine + ",\"" + strLastEditDate + "\"";
                            if (Selection.StartsWith("IN") || Selection.Contains("SALE") || Selection.StartsWith("DN") || Selection.Contains("PURCHASE") || Selection.StartsWith("OT") || Selection.Contains("ADJUSTMENT") || Selection.Contains("CP"))
                            {
                                strLine += ",\"" + strLastEditDate + "\"";
                            }
                            // Drops the first and last characters, the outer quotes, so splitting
                            // on the inner separator yields bare values: "42","A" becomes 42","A
                            // and then 42 and A.
                            strLine = strLine.Substring(1, (strLine.Length - 2));
                            // Apostrophes become backticks before the split.
                            strLine = strLine.Replace("'", "`");
                            // The separator is quote, comma, quote, built from the delimiter
                            // field; StringSplitOptions.None keeps empty fields so positions stay
                            // aligned with columns.
                            string[] fields = strLine.Split(new string[] { delimiter + "," + delimiter }, StringSplitOptions.None);
                            if (fields.Length > 0)
                            {
                                DataRow drCSV = dtCSV.NewRow();
                                // Fields fill columns by position; more fields than columns, or
                                // salequantity text that is not a number, throws here, and the
                                // inner catch logs it and ends the read with the rows added so
                                // far.
                                drCSV.ItemArray = fields;
                                dtCSV.Rows.Add(drCSV);
                            }
                        }
                    }

                }
                catch (Exception e) { WriteToLogFile("Error reading file : ", e.Message); }

                // The file-difference caller passes a pattern such as IN_42_<yyyyMMdd>_*, which
                // starts with IN and so takes this branch.
                if (Selection.StartsWith("IN") || Selection.Contains("SALE") || Selection.StartsWith("DN") || Selection.Contains("PURCHASE") || Selection.StartsWith("OT") || Selection.Contains("ADJUSTMENT") || Selection.Contains("CP"))
                {
                    for (rowCounter = 0; rowCounter < dtCSV.Rows.Count; rowCounter++)
                    {
                        if (dtCSV.Rows[rowCounter]["freequantity"].ToString() != "") dtCSV.Rows[rowCounter]["freequantity"] = String.Format("{0:0.0000}", Convert.ToDouble(dtCSV.Rows[rowCounter]["freequantity"].ToString()));
                        if (dtCSV.Rows[rowCounter]["prst"].ToString() != "") dtCSV.Rows[rowCounter]["prst"] = String.Format("{0:0.00}", Convert.ToDouble(dtCSV.Rows[rowCounter]["prst"].ToString()));
                        // Column lookup falls back to a case-insensitive match, so "expirydate"
                        // reaches ExpiryDate; each listed blank or zero-like form is replaced with
                        // the 1900 sentinel.
                        switch (dtCSV.Rows[rowCounter]["expirydate"].ToString())
                        {
                            case "": dtCSV.Rows[rowCounter]["expirydate"] = strDateNull; break;
                            case "12:00:00 A": dtCSV.Rows[rowCounter]["expirydate"] = strDateNull; break;
                            case "0         ": dtCSV.Rows[rowCounter]["expirydate"] = strDateNull; break;
                            case "  /  /    ": dtCSV.Rows[rowCounter]["expirydate"] = strDateNull; break;
                            case "12:00:00 AM": dtCSV.Rows[rowCounter]["expirydate"] = strDateNull; break;
                            case "0": dtCSV.Rows[rowCounter]["expirydate"] = strDateNull; break;
                            case "/  /": dtCSV.Rows[rowCounter]["expirydate"] = strDateNull; break;
                            case "-  -": dtCSV.Rows[rowCounter]["expirydate"] = strDateNull; break;
                            case "00:00:00": dtCSV.Rows[rowCounter]["expirydate"] = strDateNull; break;
                        }
                    }
                }
                else if (Selection.StartsWith("PR") || Selection.Contains("PRODUCT"))
                {
                    for (rowCounter = 0; rowCounter < dtCSV.Rows.Count; rowCounter++)
                    {
                        dtCSV.Rows[rowCounter]["status"] = "1";
                    }
                }
                else if (Selection.StartsWith("SALE") || Selection.StartsWith("PURCHASE") || Selection.StartsWith("ADJUSTMENT"))
                {
                    for (rowCounter = 0; rowCounter < dtCSV.Rows.Count; rowCounter++)
                    {
                        dtCSV.Rows[rowCounter]["distributorid"] = distid;
                    }
                }

                // Voucherdate, chalandate and ExpiryDate are rewritten to dd/MMM/yyyy when they
                // parse as that format or as strDistDateFormat; text matching neither is left as
                // it was.
                for (rowCounter = 0; rowCounter < dtCSV.Rows.Count; rowCounter++)
                {
                    for (int colCounter = 0; colCounter < dtCSV.Rows[rowCounter].ItemArray.Length; colCounter++)
                    {
                        if (dtCSV.Columns[colCounter].ColumnName == "Voucherdate")
                        {
                            string strDate = dtCSV.Rows[rowCounter][colCounter].ToString();
                            DateTime tempDate;
                            if (DateTime.TryParseExact(strDate, strCommonDateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out tempDate))
                            {
                                dtCSV.Rows[rowCounter][colCounter] = tempDate.ToString(strCommonDateFormat);
                            }
                            else if (DateTime.TryParseExact(strDate, strDistDateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out tempDate))
                            {
                                dtCSV.Rows[rowCounter][colCounter] = tempDate.ToString(strCommonDateFormat);
                            }
                        }
                        if (dtCSV.Columns[colCounter].ColumnName == "chalandate")
                        {
                            string strDate = dtCSV.Rows[rowCounter][colCounter].ToString();
                            DateTime tempDate;
                            if (DateTime.TryParseExact(strDate, strCommonDateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out tempDate))
                            {
                                dtCSV.Rows[rowCounter][colCounter] = tempDate.ToString(strCommonDateFormat);
                            }
                            else if (DateTime.TryParseExact(strDate, strDistDateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out tempDate))
                            {
                                dtCSV.Rows[rowCounter][colCounter] = tempDate.ToString(strCommonDateFormat);
                            }

                            // For chalandate only, two placeholder forms that did not parse become
                            // the 1900 sentinel.
                            if (dtCSV.Rows[rowCounter][colCounter].ToString() == "-  -") dtCSV.Rows[rowCounter][colCounter] = strDateNull;
                            if (dtCSV.Rows[rowCounter][colCounter].ToString() == "00:00:00") dtCSV.Rows[rowCounter][colCounter] = strDateNull;
                        }
                        if (dtCSV.Columns[colCounter].ColumnName == "ExpiryDate")
                        {
                            string strDate = dtCSV.Rows[rowCounter][colCounter].ToString();
                            DateTime tempDate;
                            if (DateTime.TryParseExact(strDate, strCommonDateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out tempDate))
                            {
                                dtCSV.Rows[rowCounter][colCounter] = tempDate.ToString(strCommonDateFormat);
                            }
                            else if (DateTime.TryParseExact(strDate, strDistDateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out tempDate))
                            {
                                dtCSV.Rows[rowCounter][colCounter] = tempDate.ToString(strCommonDateFormat);
                            }
                        }
                    }
                }
                // Marks all rows unchanged so the table is returned with no pending row states.
                dtCSV.AcceptChanges();
                dt = dtCSV;
            }
            catch (Exception ex)
            {
                WriteToLogFile("Error : ", ex.Message);
            }
            return dt;
        }


        /// <summary>
        /// Appends one timestamped line to .\Log\DataQualityCheckLog_&lt;yyyyMMdd&gt;.txt, relative
        /// to the working directory, creating the folder and file as needed; the file is opened and
        /// closed on each call and every error is swallowed, so logging never stops the caller.
        /// </summary>
        public void WriteToLogFile(string FunctionName, string message)
        {

            try
            {
                // dtToday is set only here and in WriteToLogFileSummary.
                dtToday = DateTime.Today.Date;
                string logFileName = "\\DataQualityCheckLog_" + dtToday.ToString("yyyyMMdd") + ".txt";
                if (!Directory.Exists(@".\Log"))
                {
                    Directory.CreateDirectory(@".\Log");
                }
                if (!File.Exists(@".\Log" + logFileName))
                {
                    writer = File.Create(@".\Log" + logFileName);
                }
                else
                {
                    // FileShare.ReadWrite lets the log be appended while another process has it
                    // open.
                    writer = System.IO.File.Open(@".\Log" + logFileName, System.IO.FileMode.Append, System.IO.FileAccess.Write, System.IO.FileShare.ReadWrite);
                }
                streamWriter = new StreamWriter(writer);

                streamWriter.WriteLine(System.DateTime.Now + " : " + FunctionName + " ### " + message);
            }
            catch (Exception ex)

            {
                string strEx = ex.Message;
            }
            finally
            {
                // Runs even after a failure; if opening failed, the fields still hold the
                // previous, already closed streams, and closing them again has no effect.
                if (streamWriter != null) streamWriter.Close();
                if (writer != null) writer.Close();
            }
        }

        /// <summary>
        /// Same steps as WriteToLogFile but writes to
        /// DataQualityCheckLogSummary_&lt;yyyyMMdd&gt;.txt, which CreateSelectionFiles uses for
        /// per-call counts of changed files.
        /// </summary>
        public void WriteToLogFileSummary(string FunctionName, string message)
        {

            try
            {
                dtToday = DateTime.Today.Date;
                string logFileName = "\\DataQualityCheckLogSummary_" + dtToday.ToString("yyyyMMdd") + ".txt";
                if (!Directory.Exists(@".\Log"))
                {
                    Directory.CreateDirectory(@".\Log");
                }
                if (!File.Exists(@".\Log" + logFileName))
                {
                    writer = File.Create(@".\Log" + logFileName);
                }
                else
                {
                    writer = System.IO.File.Open(@".\Log" + logFileName, System.IO.FileMode.Append, System.IO.FileAccess.Write, System.IO.FileShare.ReadWrite);
                }
                streamWriter = new StreamWriter(writer);

                streamWriter.WriteLine(System.DateTime.Now + " : " + FunctionName + " ### " + message);
            }
            catch (Exception ex)

            {
                string strEx = ex.Message;
            }
            finally
            {
                if (streamWriter != null) streamWriter.Close();
                if (writer != null) writer.Close();
            }
        }

        /// <summary>
        /// Compares, per distributor and day in the configured FromDate to ToDate range, the IN
        /// files in the backup folder with the database: it inserts file counts and sale sums into
        /// DataQCDistDateCount and database counts into DataQCDistDateDBCount, then copies the
        /// database counts across and stores the difference. It reads the app settings, not the
        /// pickers or combo selections, and uses its own two connections.
        /// </summary>
        private void btnDBFileDiff_Click(object sender, EventArgs e)
        {
            try
            {
                string ConString = System.Configuration.ConfigurationSettings.AppSettings["ConnectionString"].ToString();
                string FromDate = System.Configuration.ConfigurationSettings.AppSettings["FromDate"].ToString();
                string ToDate = System.Configuration.ConfigurationSettings.AppSettings["ToDate"].ToString();
                OdbcCommand cmndUpdate = new OdbcCommand();
                OdbcConnection DBCon = new OdbcConnection(ConString);
                DBCon.Open();
                OdbcConnection DBCon1 = new OdbcConnection(ConString);
                // DBCon1 runs the inserts and updates while objread keeps DBCon busy.
                DBCon1.Open();
                OdbcCommand cmd = new OdbcCommand("SELECT NAME FROM SETTINGS WHERE ID = 'BACKUPTXTPATH'", DBCon);
                object x = cmd.ExecuteScalar();
                if (x != null && x != DBNull.Value)
                {
                    BackupTXTPath = x.ToString();
                    if (BackupTXTPath.Substring(BackupTXTPath.Length - 1, 1) != "\"") BackupTXTPath += "\\";
                }

                // The comma join pairs every distributor with every pdate day in the range, so
                // each distributor gets a row for every day even without files.
                OdbcCommand cmd1 = new OdbcCommand("select distinct distributorid,format(cast([date] as date),'yyyyMMdd') as dateFormat, date from pdistributor,pdate where date>=? and date<=? order by distributorid,date  ", DBCon);
                cmd1.Parameters.AddWithValue("@FromDate", FromDate);
                cmd1.Parameters.AddWithValue("@ToDate", ToDate);
                OdbcDataReader objread = cmd1.ExecuteReader();
                while (objread.Read())
                {
                    int filecount = 0;
                    // Parsing as int strips leading zeros so the id matches file names:
                    // "000000000000042" becomes "42".
                    string distid = int.Parse(objread["DistributorId"].ToString()).ToString();
                    string dateFormat = objread["dateFormat"].ToString();
                    DateTime dtDate = DateTime.Parse(objread["date"].ToString());

                    DirectoryInfo info = new DirectoryInfo(BackupTXTPath);
                    DataTable dtableCSVData;

                    // Matches any IN file for that distributor and day, whatever its hash suffix
                    // and extension.
                    string pattern = "IN_" + distid + "_" + dateFormat + "_*";
                    decimal FileSalesQuantity = new decimal(0);
                    // With no matching file, filecount and FileSalesQuantity stay 0 and a zero row
                    // is still inserted.
                    foreach (var fsi in info.GetFileSystemInfos(pattern + ".*"))
                    {
                        var fi = (FileInfo)fsi;
                        // Must precede the read, since it rebuilds the dtColumns layout the reader
                        // copies.
                        iniFileCreationCSVImport(BackupTXTPath, fi.Name, ",");
                        dtableCSVData = ReadCSVToTableImporting(BackupTXTPath, fi.Name, pattern, distid);
                        // A file that could not be read is logged and skipped.
                        if (dtableCSVData == null) continue;
                        filecount = dtableCSVData.Rows.Count;
                        // A separate decimal column lets Compute sum the quantities numerically.
                        dtableCSVData.Columns.Add("SQty", typeof(decimal));
                        foreach (DataRow drow in dtableCSVData.Rows)
                        {
                            drow["SQty"] = decimal.Parse(drow["salequantity"].ToString());
                        }
                        // Compute with an empty filter sums every row; an empty table is skipped,
                        // since its sum would be DBNull.
                        if (dtableCSVData.Rows.Count > 0) FileSalesQuantity = Convert.ToDecimal(dtableCSVData.Compute("sum(SQty)", "").ToString());
                    }

                    // Values bind by position to the table's column order: id, date, file count,
                    // two zeros, IN, quantity and two zeros.
                    string cmdString = "insert into DataQCDistDateCount values(?,?,?,0,0,'IN',?,0,0)";
                    cmndUpdate.Connection = DBCon1;
                    cmndUpdate.CommandText = cmdString;
                    cmndUpdate.Parameters.Clear();
                    // PadLeft restores the 15-character id: "42" becomes "000000000000042".
                    cmndUpdate.Parameters.AddWithValue("@DistributorId", distid.PadLeft(15, '0'));
                    cmndUpdate.Parameters.AddWithValue("@Date", dtDate.ToString("dd/MMM/yyyy"));
                    cmndUpdate.Parameters.AddWithValue("@FileRecordCount", filecount);
                    cmndUpdate.Parameters.AddWithValue("@FileSalesQuantity", FileSalesQuantity);
                    cmndUpdate.ExecuteNonQuery();
                    
                }

                // UNION ALL joins SALES and CompetitionSales, so identical per-day rows from the two
                // tables are both summed.
                string strQry = "insert into DataQCDistDateDBCount select distinct DistributorId,date,sum(s.rcount),'IN',sum(s.Qty) from (select DistributorId,voucherdate,count(*) as rcount,sum(salequantity) as Qty  from SALES where voucherdate>=? and voucherdate<=? group by DistributorId,voucherdate union all select DistributorId,voucherdate,count(*) as rcount,sum(salequantity) as Qty  from CompetitionSales  where voucherdate>=? and voucherdate<=? group by DistributorId,voucherdate ) as s, PDate where s.voucherdate=pdate.date group by DistributorId,date order by DistributorId,date";
                cmndUpdate.Connection = DBCon1;
                cmndUpdate.CommandText = strQry;
                cmndUpdate.Parameters.Clear();
                // ODBC binds ? markers by position, so the four parameters follow the marker order
                // in the query, which is why the dates are added twice.
                cmndUpdate.Parameters.AddWithValue("@FromDate", FromDate);
                cmndUpdate.Parameters.AddWithValue("@ToDate", ToDate);
                cmndUpdate.Parameters.AddWithValue("@FromDate2", FromDate);
                cmndUpdate.Parameters.AddWithValue("@ToDate2", ToDate);
                cmndUpdate.ExecuteNonQuery();
                cmndUpdate.Parameters.Clear();

                // Copies the database record count onto the file row with the same distributor,
                // date and file type; rows with no database match keep their inserted value.
                strQry = "Update DataQCDistDateCount set DBRecordCount = RecordCount from DataQCDistDateDBCount,DataQCDistDateCount where DataQCDistDateDBCount.distributorid= DataQCDistDateCount.distributorid and DataQCDistDateDBCount.date= DataQCDistDateCount.date and DataQCDistDateDBCount.filetype= DataQCDistDateCount.filetype ";
                cmndUpdate.Connection = DBCon1;
                cmndUpdate.CommandText = strQry;
                cmndUpdate.ExecuteNonQuery();

                // There is no WHERE clause, so the difference is recomputed for every row in the
                // table, including rows from earlier runs.
                strQry = "Update DataQCDistDateCount set CountDifference = FileRecordCount - DBRecordCount  ";
                cmndUpdate.Connection = DBCon1;
                cmndUpdate.CommandText = strQry;
                cmndUpdate.ExecuteNonQuery();
                // The reader is closed only after the updates; DBCon stayed reserved for it until
                // now.
                objread.Close();
                DBCon.Close();
                DBCon1.Close();

                WriteToLogFile("Page Load ", "Application End");
                
                
            }
            catch (Exception ex)
            {
                WriteToLogFile("Page Load Exception: ", ex.Message);
            }
        }

        private void btnCreateSplittedFiles_Click(object sender, EventArgs e)
        {
            splitFileDaywiseFromDBaseFirstTime();
        }

        /// <summary>
        /// Yields each calendar day from from to thru inclusive, at midnight, ignoring time parts:
        /// Monday 15:00 to Wednesday 09:00 gives Monday, Tuesday and Wednesday, and nothing comes
        /// back when from is later than thru.
        /// </summary>
        public IEnumerable<DateTime> EachDay(DateTime from, DateTime thru)
        {
            for (var day = from.Date; day.Date <= thru.Date; day = day.AddDays(1))
                yield return day;
        }

        /// <summary>
        /// Loads six SETTINGS values and checks the import folder, reads the client's XML settings,
        /// then, for each active distributor file-type row matching the combo filters, writes IN,
        /// DN and OT day files through CreateSelectionFiles. Missing settings or folders stop the
        /// run with a message and log entries.
        /// </summary>
        private void splitFileDaywiseFromDBaseFirstTime()
        {
            DirectoryInfo d;
            DataTable dtSettings = new DataTable();
            DataTable dtRetailer = new DataTable();
            DataTable dtProduct = new DataTable();
            DataTable dtPurchase = new DataTable();
            DataTable dtSales = new DataTable();
            DataTable dtOtherTrans = new DataTable();
            DataTable dtOutstandingv1 = new DataTable();
            DataTable dtBill = new DataTable();
            DataTable dtClosingStock = new DataTable();
            DataTable dtReturn = new DataTable();
            DataTable dtCompanyPurchase = new DataTable();

            DataSet dsXML = new DataSet();
            DataSet dsXMLv1 = new DataSet();

            string companyName = "";

            try
            {
                // Each click checks the settings and folders afresh.
                flagAllFoldersExist = flagAllSettings = true;
                flagFilesFailed = false;
                strMissingFolders = strMissingSettings = "";
                // conn is closed at the end of every run, so a repeat click reopens it here.
                if (conn.State == ConnectionState.Closed) conn.Open();
                OdbcCommand cmd = new OdbcCommand("SELECT NAME FROM SETTINGS WHERE ID = 'IMPORTPATH'", conn);
                object x = cmd.ExecuteScalar();
                if (x != null && x != DBNull.Value)
                {
                    IMPORTPATH = x.ToString();
                }
                else
                {
                    flagAllSettings = false;
                    strMissingSettings += "IMPORTPATH, ";
                }
                // Runs even when the setting is missing, so an absent IMPORTPATH leaves the
                // previous or empty path, which then also counts as a missing folder.
                if (System.IO.Directory.Exists(IMPORTPATH) == false)
                {
                    flagAllFoldersExist = false;
                    strMissingFolders = strMissingFolders + "," + IMPORTPATH;
                }

                cmd = new OdbcCommand("SELECT NAME FROM SETTINGS WHERE ID = 'IFIToolEXEPath'", conn);
                x = cmd.ExecuteScalar();
                if (x != null && x != DBNull.Value)
                {
                    IFIToolEXEPath = x.ToString();
                }
                else
                {
                    flagAllSettings = false;
                    strMissingSettings += "IFIToolEXEPath, ";
                }
                
                cmd = new OdbcCommand("SELECT NAME FROM SETTINGS WHERE ID = 'BACKUPTXTPATH'", conn);
                x = cmd.ExecuteScalar();
                if (x != null && x != DBNull.Value)
                {
                    BACKUPTXTPATH = x.ToString();
                }
                else
                {
                    flagAllSettings = false;
                    strMissingSettings += "BACKUPTXTPATH, ";
                }
                cmd = new OdbcCommand("SELECT NAME FROM SETTINGS WHERE ID = 'DBDaywiseFiles'", conn);
                x = cmd.ExecuteScalar();
                if (x != null && x != DBNull.Value)
                {
                    DBDaywiseFiles = x.ToString();
                }
                else
                {
                    flagAllSettings = false;
                    strMissingSettings += "DBDaywiseFiles, ";
                }
                cmd = new OdbcCommand("SELECT NAME FROM SETTINGS WHERE ID = 'BeforeDBDaywiseFiles'", conn);
                x = cmd.ExecuteScalar();
                if (x != null && x != DBNull.Value)
                {
                    BeforeDBDaywiseFiles = x.ToString();
                }
                else
                {
                    flagAllSettings = false;
                    strMissingSettings += "BeforeDBDaywiseFiles, ";
                }

                cmd = new OdbcCommand("SELECT NAME FROM SETTINGS WHERE ID = 'COMPANYALIAS'", conn);
                x = cmd.ExecuteScalar();
                if (x != null && x != DBNull.Value)
                {
                    ClientAlias = x.ToString();
                }
                else
                {
                    flagAllSettings = false;
                    strMissingSettings += "COMPANYALIAS, ";
                }

                // Only IMPORTPATH is tested for existence; the other paths are used as given.
                if (flagAllFoldersExist && flagAllSettings)
                {
                    // This log call also refreshes dtToday, used just below for the dated folder
                    // name.
                    WriteToLogFile("splitFileDaywiseFromDBaseFirstTime ", "Settings Available");

                    if (System.IO.Directory.Exists(BeforeDBDaywiseFiles))
                    {
                        // Makes a dd-MMM-yyyy subfolder under BeforeDBDaywiseFiles, where
                        // CreateSelectionFiles keeps the backup files it replaces.
                        if (!Directory.Exists(BeforeDBDaywiseFiles + "//" + dtToday.ToString("dd-MMM-yyyy")))
                        {
                            Directory.CreateDirectory(BeforeDBDaywiseFiles + "//" + dtToday.ToString("dd-MMM-yyyy"));
                        }
                    }

                    int iMissingCodes = 0;

                    WriteToLogFile("ConnectionString ", conn.ConnectionString);
                    WriteToLogFile("State ", conn.State.ToString());

                    if (iMissingCodes == 0)
                    {
                        WriteToLogFile("splitFileDaywiseFromDBaseFirstTime ", "Create daywise files from database Started");
                        WriteToLogFile("Fetch Settings.xml ", IFIToolEXEPath);
                        // Reads <IFIToolEXEPath>\<ClientAlias>_Settings.xml; each named element
                        // becomes a table, and a table name absent from the file gives null.
                        if (IFIToolEXEPath != "") dsXML.ReadXml(IFIToolEXEPath + "\\" + ClientAlias + "_Settings.xml");
                        dtSettings = dsXML.Tables["Settings"];
                        dtRetailer = dsXML.Tables["RETAILER"];
                        dtProduct = dsXML.Tables["PRODUCT"];
                        dtPurchase = dsXML.Tables["PURCHASE"];
                        dtSales = dsXML.Tables["SALES"];
                        dtOtherTrans = dsXML.Tables["OTHERTRANS"];
                        dtOutstandingv1 = dsXML.Tables["OUTSTANDING"];
                        dtBill = dsXML.Tables["BILL"];
                        dtClosingStock = dsXML.Tables["CLOSINGSTOCK"];
                        dtReturn = dsXML.Tables["RETURNS"];
                        dtCompanyPurchase = dsXML.Tables["COMPANYPURCHASE"];


                        // The first Settings row supplies FOLDERPATH and the two separators used
                        // to build each output line.
                        COLUMNSEPARATOR = dtSettings.Rows[0]["COLUMNSEPARATOR"].ToString();
                        FIELDSEPARATOR = dtSettings.Rows[0]["FIELDSEPARATOR"].ToString();
                        FOLDERPATH = dtSettings.Rows[0]["FOLDERPATH"].ToString();
                        WriteToLogFile("Fetched Settings.xml ", "Done");

                        DateTime dtFromDate = dtpFromDate.Value;
                        DateTime dtToDate = dtpToDate.Value;

                        d = new DirectoryInfo(FOLDERPATH);

                        string fileSequence = "";

                        if (conn.State == ConnectionState.Closed)
                        {
                            conn.Open();
                        }
                        string cmdText1 = "select distinct PDistributor.DistributorId as DistributorId,PDistributor.Distributor, FileSequence,UPCFromTextFile,UnitFromVolume,ERPCODE,NamingConvension, a.controlid as FileType, b.ControlId as FileExtension, DateFormat from DistributorFileTypeSettings,PDistributor, FileTypemaster a, FileTypeMaster b where PDistributor.DistributorId=DistributorFileTypeSettings.Distributorid and a.id=DistributorFileTypeSettings.filetype and b.id=DistributorFileTypeSettings.FileExtension and pdistributor.IsActive=1 ";
                        // The placeholder id "0" means no filter; each filter appends a ? marker,
                        // and the parameters are added below in the same order because ODBC binds
                        // by position.
                        if (cmbDistributor.SelectedValue.ToString() != "0")
                        {
                            cmdText1 = cmdText1 + " and pdistributor.distributorid=? ";
                        }
                        if (cmbBranch.SelectedValue.ToString() != "0")
                        {
                            cmdText1 = cmdText1 + " and pdistributor.BranchId=? ";
                        }
                        cmdText1 = cmdText1 + " order by pdistributor.DISTRIBUTORid,FileSequence";


                        OdbcCommand loCommand1 = new OdbcCommand(cmdText1, conn);
                        if (cmbDistributor.SelectedValue.ToString() != "0") loCommand1.Parameters.AddWithValue("@DistributorId", cmbDistributor.SelectedValue.ToString());
                        if (cmbBranch.SelectedValue.ToString() != "0") loCommand1.Parameters.AddWithValue("@BranchId", cmbBranch.SelectedValue.ToString());
                        // A timeout of 0 lets the query run without a limit.
                        loCommand1.CommandTimeout = 0;
                        OdbcDataReader loReader1 = loCommand1.ExecuteReader();
                        WriteToLogFile("Fetched Distributor details ", "Done");
                        // Each row sets the shared fields CreateSelectionFiles reads, so they must
                        // be assigned before the three calls; a distributor with several file-type
                        // rows has its files rebuilt once per row, each time with that row's
                        // extension.
                        while (loReader1.Read())
                        {
                            FILEEXTENSION = loReader1["FileExtension"].ToString().ToUpper();
                            DISTDATEFORMAT = loReader1["DateFormat"].ToString();
                            companyName = loReader1["Distributor"].ToString();

                            DirectoryInfo dInfo1 = new DirectoryInfo(DBDaywiseFiles);
                            DirectoryInfo d1 = new DirectoryInfo(BACKUPTXTPATH);
                            DIST_ID = loReader1["DistributorId"].ToString();
                            fileSequence = loReader1["FileSequence"].ToString();

                            WriteToLogFile("Calling CreateSelectionFiles ", "Start");
                            // The XML table passed with each selection decides how many columns of
                            // each result row are written.
                            CreateSelectionFiles("IN", dtFromDate, dtToDate, dtSales, loReader1["ERPCODE"].ToString());
                            CreateSelectionFiles("DN", dtFromDate, dtToDate, dtPurchase,  loReader1["ERPCODE"].ToString());
                            CreateSelectionFiles("OT", dtFromDate, dtToDate, dtOtherTrans, loReader1["ERPCODE"].ToString());
                            

                        }
                        WriteToLogFile("splitFileDaywiseFromDBaseFirstTime ", "Ended");
                        // A failure in any CreateSelectionFiles call wins over the success
                        // messages.
                        if (flagFilesFailed)
                        {
                            lblMessage.Text = "Files creation failed, Please check log file";
                        }
                        else if (cmbDistributor.SelectedValue.ToString() != "0")
                        {
                            lblMessage.Text = "Files created successfully for " + companyName;
                        }
                        else
                        {
                            lblMessage.Text = "Files created successfully for All Distributors";
                        }
                    }
                    else
                    {
                        lblMessage.Text = "Dependancies failed, Please check log file";
                        WriteToLogFile("splitFileDaywiseFromDBaseFirstTime ", "Linking table validation failed :" + iMissingCodes + " missing codes, please check report DataQC ItemLink Trans Mismatch on site");
                    }
                }
                else
                {
                    lblMessage.Text = "Configuration Missing, Please check log file";
                    WriteToLogFile("splitFileDaywiseFromDBaseFirstTime ", "Folder does not Exist :" + strMissingFolders);
                    WriteToLogFile("splitFileDaywiseFromDBaseFirstTime ", "Settings does not Exist :" + strMissingSettings);
                }
                conn.Close();

            }
            catch (Exception ex)
            {
                WriteToLogFile("importFiles ", ex.Message);
            }
        }

        /// <summary>
        /// For one distributor, selection and date range, runs prDBDayWiseFile once, then for each
        /// day writes that day's rows to a file in DBDaywiseFiles, renames it with the MD5 of its
        /// content and compares the hash with SPLITFILEINFO. When a stored hash differs, the old
        /// backup file moves to the dated comparison folder, the new file is copied into
        /// BACKUPTXTPATH, the old row is archived and the hash updated. Days without a
        /// SPLITFILEINFO row only get the renamed file.
        /// </summary>
        public void CreateSelectionFiles(string selection, DateTime StartDate, DateTime EndDate, DataTable dtXMLSelection, string strERPCode)
        {
            try
            {
                string strImportString = string.Empty;
                string lstrMD5String = string.Empty;
                int newFilesCount = 0;
                bool flagEmailerSummary = false;
                DirectoryInfo dInfo = new DirectoryInfo(DBDaywiseFiles);
                DirectoryInfo dInfoBackup = new DirectoryInfo(BACKUPTXTPATH);

                WriteToLogFile("Files Creation Started " + strERPCode, selection);

                string selectCommandText = "exec  prDBDayWiseFile ?,?,?,?";

                // conn1 is opened here and closed at the end of the method, or in the catch.
                conn1.Open();

                OdbcDataAdapter loAdapter1 = new OdbcDataAdapter(selectCommandText, conn1);
                loAdapter1.SelectCommand.Parameters.AddWithValue("@DistributorId", DIST_ID);
                // Dates go to the procedure as dd/MMM/yyyy text, and the parameters are bound by
                // position in the order of the ? markers.
                loAdapter1.SelectCommand.Parameters.AddWithValue("@StartDate", StartDate.ToString("dd/MMM/yyyy"));
                loAdapter1.SelectCommand.Parameters.AddWithValue("@EndDate", EndDate.ToString("dd/MMM/yyyy"));
                loAdapter1.SelectCommand.Parameters.AddWithValue("@Selection", selection);
                loAdapter1.SelectCommand.CommandTimeout = 0;
                DataSet dsDayWise = new DataSet();
                DataTable dtDayWise;

                string strRespectiveDayFile = "";
                string strbackupFileName = "";
                FileInfo backupFilename;

                loAdapter1.Fill(dsDayWise);
                // Holds every row for the whole range; the day loop filters it in memory.
                dtDayWise = dsDayWise.Tables[0];
               OdbcCommand cmd;
               object result;
                DataRow[] drFilterrows;
                FileInfo[] matchingFiles;
                


                 foreach (DateTime day in EachDay(StartDate, EndDate))
                 { 

                     // With selection IN, DIST_ID "000000000000042" and extension TXT this gives
                     // IN_42_<yyyyMMdd>_*.TXT, matching the day's earlier hashed file.
                     strRespectiveDayFile = selection + "_" + int.Parse(DIST_ID).ToString() + "_" + day.Date.ToString("yyyyMMdd") + "_*." + FILEEXTENSION;

                     
                     matchingFiles = dInfo.GetFiles(strRespectiveDayFile);
                    
                    // Only the first earlier match is removed; the new file starts without a hash
                    // suffix and gets one once written.
                    if (matchingFiles.Length == 0)
                    {
                        writer = File.Create(DBDaywiseFiles + "\\" + selection + "_" + int.Parse(DIST_ID).ToString() + "_" + day.Date.ToString("yyyyMMdd") + "." + FILEEXTENSION);
                    }
                    else
                    {
                        File.Delete(DBDaywiseFiles + "\\" + matchingFiles[0].Name);
                        writer = File.Create(DBDaywiseFiles + "\\" + selection + "_" + int.Parse(DIST_ID).ToString() + "_" + day.Date.ToString("yyyyMMdd") + "." + FILEEXTENSION);
                    }

                    // No log call may run until this file is closed, since the log methods reuse
                    // writer and streamWriter.
                    streamWriter = new StreamWriter(writer);

                    // Picks the day's rows by comparing voucherdate with the day in dd/MMM/yyyy,
                    // sorted by voucher, date, vendor, product and quantity so the same data
                    // always yields the same file and hash.
                    drFilterrows = dtDayWise.Select(" voucherdate = '" + day.Date.ToString(strCommonDateFormat,CultureInfo.InvariantCulture) + "'" , "vouchernumber ASC,voucherdate ASC,vendorcode ASC,productcode ASC,salequantity ASC");
                    foreach (DataRow dr in drFilterrows)
                    {
                        for (int i = 0; i < dtXMLSelection.Rows.Count; i++)
                        {
                            // Writes the first N columns of the row, where N is the number of rows
                            // in the XML selection table, each wrapped in COLUMNSEPARATOR and
                            // followed by FIELDSEPARATOR; with a quote and a comma and N = 3,
                            // values a, b, c give "a","b","c", before the trailing comma is cut.
                            strImportString = strImportString + COLUMNSEPARATOR + dr[i].ToString() + COLUMNSEPARATOR + FIELDSEPARATOR;
                        }
                        // Removes only the last character, the trailing field separator when it is
                        // one character long.
                        strImportString = strImportString.Substring(0, strImportString.Length - 1);
                        streamWriter.WriteLine(strImportString);
                        // The hash input is the lines joined without line breaks, so it depends on
                        // the values and separators but not on newlines.
                        lstrMD5String = lstrMD5String + strImportString;
                        strImportString = "";
                    }
                    streamWriter.Close();
                    writer.Close();
                    

                    string lstrMD5 = getMd5Hash(lstrMD5String);
                    // An empty day still gets a file, named with the hash of an empty string.
                    File.Move(DBDaywiseFiles + "\\" + selection + "_" + int.Parse(DIST_ID).ToString() + "_" + day.Date.ToString("yyyyMMdd") + "." + FILEEXTENSION, DBDaywiseFiles + "\\" + selection + "_" + int.Parse(DIST_ID).ToString() + "_" + day.Date.ToString("yyyyMMdd") + "_" + lstrMD5 + "." + FILEEXTENSION);

                     lstrMD5String = "";
                     string strHashCode = "";
                     // Looks up the stored hash for this distributor, day and selection; when no
                     // row exists, nothing below runs for this day.
                     cmd = new OdbcCommand("SELECT HashCode FROM SPLITFILEINFO WHERE distributor = ? and date=? and filetype=?",conn1);
                     cmd.Parameters.AddWithValue("@distributor", DIST_ID);
                     cmd.Parameters.AddWithValue("@date", day.Date.ToString("dd/MMM/yyyy"));
                     cmd.Parameters.AddWithValue("@filetype", selection);
                     result = cmd.ExecuteScalar();
                     if (result != null && result != DBNull.Value)
                     {
                         strHashCode = (String)result;
                         if (strHashCode != lstrMD5)
                         {
                             newFilesCount = newFilesCount + 1;
                             flagEmailerSummary = true;
                             WriteToLogFile("Changed File: " + selection + "_" + int.Parse(DIST_ID).ToString() + "_" + day.Date.ToString("yyyyMMdd"), selection);

                             strRespectiveDayFile = selection + "_" + int.Parse(DIST_ID).ToString() + "_" + day.Date.ToString("yyyyMMdd") + "_*." + FILEEXTENSION; //match hashcode from file as its already having hashcode
                             // If no backup file matches, strRespectiveDayFile keeps the wildcard
                             // pattern, File.Exists finds no such name, and nothing is moved.
                             matchingFiles = dInfoBackup.GetFiles(strRespectiveDayFile);
                             if (matchingFiles.Length > 0)
                             {
                                 backupFilename = matchingFiles[0];
                                 strRespectiveDayFile = backupFilename.Name;
                             }

                             strbackupFileName = strRespectiveDayFile;

                             //keep before filename in verify folder for comparision 
                             if (File.Exists(BACKUPTXTPATH + "\\" + strbackupFileName))
                             {
                                 // Overwrites a same-named file in today's comparison folder, then
                                 // removes the original from the backup folder.
                                 File.Copy(BACKUPTXTPATH + "\\" + strbackupFileName, BeforeDBDaywiseFiles + "//" + dtToday.ToString("dd-MMM-yyyy") + "//" + strbackupFileName, true);
                                 File.Delete(BACKUPTXTPATH + "\\" + strbackupFileName);
                                 WriteToLogFile("Deleted BackUpTxtPath File : " + strbackupFileName, selection);
                             }
                             //creating new file with hashcode
                             File.Copy(DBDaywiseFiles + "\\" + selection + "_" + int.Parse(DIST_ID).ToString() + "_" + day.Date.ToString("yyyyMMdd") + "_" + lstrMD5 + "." + FILEEXTENSION, BACKUPTXTPATH + "\\" + selection + "_" + int.Parse(DIST_ID).ToString() + "_" + day.Date.ToString("yyyyMMdd") + "_" + lstrMD5 + "." + FILEEXTENSION, true);
                            
                             WriteToLogFile("Created BackUpTxtPath File : " + selection + "_" + int.Parse(DIST_ID).ToString() + "_" + day.Date.ToString("yyyyMMdd") + "_" + lstrMD5 + "." + FILEEXTENSION, selection);
                            
                             // Reuses the three parameters still bound from the hash lookup, in
                             // the same order, to archive the current row with the time of the
                             // move before it is overwritten.
                             string strQry = "insert into SPLITFILEINFO_MovedEntries select *, getdate() from SPLITFILEINFO where distributor = ? and date=? and filetype=? ";
                             cmd.Connection = conn1;
                             cmd.CommandText = strQry;
                             cmd.ExecuteNonQuery();
                             WriteToLogFile("Inserted SPLITFILEINFO_MovedEntries: " + strHashCode, selection);

                             strQry = "Update SPLITFILEINFO set Hashcode=?,TimeStamp = getdate() where distributor = ? and date=? and filetype=? ";
                             cmd.Connection = conn1;
                             cmd.CommandText = strQry;
                             // Cleared because the update takes four markers, with the new hash
                             // first.
                             cmd.Parameters.Clear();
                             cmd.Parameters.AddWithValue("@Hashcode", lstrMD5);
                             cmd.Parameters.AddWithValue("@distributor", DIST_ID);
                             cmd.Parameters.AddWithValue("@date", day.Date.ToString("dd/MMM/yyyy"));
                             cmd.Parameters.AddWithValue("@filetype", selection);
                             cmd.ExecuteNonQuery();
                             WriteToLogFile("Updated SPLITFILEINFO: " + lstrMD5, selection);
                         }
                     }
                 }
                 // The summary log gets one line per call, only when at least one day changed.
                 if (flagEmailerSummary)
                 {
                     WriteToLogFileSummary("For : " + strERPCode + ", New " + selection + " files Count: ", newFilesCount.ToString());
                     flagEmailerSummary = false;
                 }
                 newFilesCount = 0;
                  conn1.Close();
            }
            catch (Exception ex)
            {
                // A failed call releases the day file and conn1, so that the next call can run.
                if (streamWriter != null) streamWriter.Close();
                if (writer != null) writer.Close();
                conn1.Close();
                // Recorded so the split run reports failure after all distributors are processed;
                // the remaining days of this selection are not written.
                flagFilesFailed = true;
                WriteToLogFile("CreateSelectionFiles ", ex.Message);
            }

        }


        /// <summary>
        /// Returns the MD5 of the text, encoded with Encoding.Default, as lowercase hex; that
        /// encoding depends on the platform and system settings, which can change the hash of
        /// non-ASCII text.
        /// </summary>
        private static string getMd5Hash(string input)
        {

            MD5 md5Hash = MD5.Create();
            // Convert the input string to a byte array and compute the hash.
            byte[] data = md5Hash.ComputeHash(System.Text.Encoding.Default.GetBytes(input));

            // Create a new Stringbuilder to collect the bytes
            // and create a string.
            StringBuilder sBuilder = new StringBuilder();

            // Loop through each byte of the hashed data 
            // and format each one as a hexadecimal string.
            for (int i = 0; i < data.Length; i++)
            {
                // x2 gives two lowercase hex digits per byte, so the 16 MD5 bytes become 32
                // characters.
                sBuilder.Append(data[i].ToString("x2"));
            }

            // Return the hexadecimal string.
            return sBuilder.ToString();
        }


        private void btnReset_Click(object sender, EventArgs e)
        {
            // Setting index 0 raises cmbBranch_SelectedIndexChanged, which skips the placeholder,
            // so the distributor list keeps the last branch filter, with its placeholder selected
            // on the next line.
            cmbBranch.SelectedIndex = 0;
            cmbDistributor.SelectedIndex = 0;
            dtpFromDate.Value = Convert.ToDateTime(System.Configuration.ConfigurationSettings.AppSettings["FromDate"].ToString());
            dtpToDate.Value = Convert.ToDateTime(System.Configuration.ConfigurationSettings.AppSettings["ToDate"].ToString());
            lblMessage.Text = "";
        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.Application.Exit();
        }

        private void cmbBranch_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Reloads the distributor list for the chosen branch with the "0" placeholder first;
            // choosing the branch placeholder leaves the list as it is. Fill opens conn itself
            // when a split run has closed it, and closes it again afterwards.
            if (cmbBranch.SelectedValue.ToString() != "0")
            {
                string strQry = "select distributorid,distributor from pdistributor where branchid=? order by distributor";
                DataSet dsStatus = new DataSet();
                OdbcDataAdapter dtstatus = new OdbcDataAdapter(strQry, conn);
                dtstatus.SelectCommand.Parameters.AddWithValue("@BranchId", cmbBranch.SelectedValue.ToString());
                dtstatus.Fill(dsStatus);
                DataRow dr = dsStatus.Tables[0].NewRow();
                dr["distributor"] = "Select Distributor";
                dr["distributorId"] = "0";
                dsStatus.Tables[0].Rows.InsertAt(dr, 0);
                cmbDistributor.DataSource = dsStatus.Tables[0];
                cmbDistributor.DisplayMember = "distributor";
                cmbDistributor.ValueMember = "distributorid";
                cmbDistributor.Enabled = true;
            }
        }
    }
}
