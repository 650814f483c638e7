/*
 * Shared by the tests to open Form1 and reach its private controls by reflection. They also read
 * and change the database the form uses, over ODBC with the connection string from the app
 * settings, and its folders and logs.
 */
using System.Configuration;
using System.Data;
using System.Data.Odbc;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace DataQualityCheck.Tests
{
    // The window as Program starts it, its controls, and the database behind the SQL Server stand-in.
    static class Helpers
    {
        public static Form1 Open(System.Action<Form1> beforeShow = null)
        {
            Form1 form = new Form1();
            // The hook runs before Show so that handlers can be attached before the form's load
            // code fires; DoEvents then lets the queued window messages run.
            beforeShow?.Invoke(form);
            form.Show();
            Application.DoEvents();
            return form;
        }

        public static T Get<T>(Form1 form, string name)
        {
            // GetField returns null for an unknown name, so a mistyped control name fails here
            // with a NullReferenceException.
            return (T)typeof(Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        public static void Click(Form1 form, string button)
        {
            Get<Button>(form, button).PerformClick();
        }

        public static void Pick(Form1 form, string list, string text)
        {
            ComboBox comboBox = Get<ComboBox>(form, list);
            // FindStringExact gives -1 for text not in the list, which clears the selection
            // instead of failing.
            comboBox.SelectedIndex = comboBox.FindStringExact(text);
        }

        public static string[] Items(Form1 form, string list)
        {
            ComboBox comboBox = Get<ComboBox>(form, list);
            // GetItemText applies the list's DisplayMember, so data-bound rows come back as their
            // shown text.
            return comboBox.Items.Cast<object>().Select(comboBox.GetItemText).ToArray();
        }

        // Each row's values, joined by spaces.
        public static string[] Rows(string sql, params object[] values)
        {
            using (OdbcConnection connection = new OdbcConnection(ConfigurationManager.AppSettings["ConnectionString"]))
            {
                OdbcDataAdapter adapter = new OdbcDataAdapter(sql, connection);
                // ODBC binds parameters by position to each ? in turn, so the repeated name is
                // harmless, but the values must come in placeholder order.
                foreach (object value in values) adapter.SelectCommand.Parameters.AddWithValue("@value", value);
                DataTable table = new DataTable();
                adapter.Fill(table);
                return table.Rows.Cast<DataRow>().Select(row => string.Join(" ", row.ItemArray)).ToArray();
            }
        }

        public static void Execute(string sql, params object[] values)
        {
            // A statement that returns no rows fills an empty table, so Rows also serves for
            // updates, inserts and deletes.
            Rows(sql, values);
        }

        public static string Setting(string id)
        {
            // Takes the first row's name; an id with no row throws here.
            return Rows("select name from settings where id = ?", id)[0];
        }

        // An empty folder of the settings' name.
        public static string EmptyFolder(string setting)
        {
            string folder = Setting(setting);
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
            Directory.CreateDirectory(folder);
            return folder;
        }

        public static string TodaysLog(string name)
        {
            // The path is relative to the working folder, with today's date as yyyyMMdd in the
            // file name.
            return File.ReadAllText(Path.Combine("Log", name + "_" + System.DateTime.Today.ToString("yyyyMMdd") + ".txt"));
        }
    }
}
