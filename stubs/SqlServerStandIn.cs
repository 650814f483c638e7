// Stand-in for SQL Server, which can't be had here: PostgreSQL does the real work. This forwards
// psqlODBC's connections from the Port of the program's ConnectionString on 127.0.0.1 to PostgreSQL
// on 127.0.0.1:5432 and back, and rewrites the T-SQL inside the client's simple query ('Q') and
// parse ('P') messages so that the program's given SQL runs unchanged. The SQL Server built-ins
// that PostgreSQL lacks are in sqlserver_builtins.sql beside this file.
using System;
using System.Configuration;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace SqlServerStandIn
{
    static class Program
    {
        const int PostgresPort = 5432;

        static void Main()
        {
            DbConnectionStringBuilder connection = new DbConnectionStringBuilder();
            connection.ConnectionString = ConfigurationManager.AppSettings["ConnectionString"];
            TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(connection["Port"].ToString()));
            listener.Start();
            while (true)
            {
                NetworkStream client = listener.AcceptTcpClient().GetStream();
                NetworkStream server = new TcpClient("127.0.0.1", PostgresPort).GetStream();
                new Thread(() => Pump(server, client, false)) { IsBackground = true }.Start();
                new Thread(() => Pump(client, server, true)) { IsBackground = true }.Start();
            }
        }

        // Copies one direction of a connection; the client's messages are read one by one so that
        // their SQL can be rewritten.
        static void Pump(Stream from, Stream to, bool fromClient)
        {
            try
            {
                if (!fromClient) from.CopyTo(to);
                else
                {
                    // The startup message, and the SSL and GSS encryption requests before it, have
                    // no type byte.
                    byte[] body;
                    do
                    {
                        body = ReadBody(from);
                        Write(to, -1, body);
                    } while (FirstInt32(body) == 80877103 || FirstInt32(body) == 80877104);
                    int type;
                    while ((type = from.ReadByte()) >= 0)
                    {
                        body = ReadBody(from);
                        if (type == 'Q') body = Rewrite(body, 0);
                        // A parse message holds the statement's name, then its text.
                        if (type == 'P') body = Rewrite(body, Array.IndexOf(body, (byte)0) + 1);
                        Write(to, type, body);
                    }
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            finally
            {
                from.Close();
                to.Close();
            }
        }

        // Reads an Int32 length that counts itself, then the rest of the message.
        static byte[] ReadBody(Stream from)
        {
            return ReadExactly(from, FirstInt32(ReadExactly(from, 4)) - 4);
        }

        static int FirstInt32(byte[] bytes)
        {
            return bytes.Length < 4 ? 0 : (bytes[0] << 24) | (bytes[1] << 16) | (bytes[2] << 8) | bytes[3];
        }

        static byte[] ReadExactly(Stream from, int count)
        {
            byte[] buffer = new byte[count];
            for (int read = 0, n; read < count; read += n)
            {
                if ((n = from.Read(buffer, read, count - read)) == 0) throw new IOException("connection closed");
            }
            return buffer;
        }

        static void Write(Stream to, int type, byte[] body)
        {
            MemoryStream message = new MemoryStream();
            if (type >= 0) message.WriteByte((byte)type);
            int length = body.Length + 4;
            message.Write(new[] { (byte)(length >> 24), (byte)(length >> 16), (byte)(length >> 8), (byte)length }, 0, 4);
            message.Write(body, 0, body.Length);
            to.Write(message.ToArray(), 0, (int)message.Length);
        }

        static byte[] Rewrite(byte[] body, int start)
        {
            int end = Array.IndexOf(body, (byte)0, start);
            byte[] sql = Encoding.UTF8.GetBytes(Translate(Encoding.UTF8.GetString(body, start, end - start)));
            return body.Take(start).Concat(sql).Concat(body.Skip(end)).ToArray();
        }

        static string Translate(string sql)
        {
            // [name] is T-SQL's quoting of a name; PostgreSQL folds unquoted names to lower case.
            sql = Regex.Replace(sql, @"\[([A-Za-z_]\w*)\]", m => "\"" + m.Groups[1].Value.ToLowerInvariant() + "\"");
            // A procedure call; here the procedure is a function that returns a table.
            sql = Regex.Replace(sql, @"^\s*exec\s+(\w+)\s+(.*?)\s*$", "select * from $1($2)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            // In T-SQL the target of update ... from, named again in the from list, is the row being
            // updated; PostgreSQL refuses it there.
            Match update = Regex.Match(sql, @"^\s*update\s+(\w+)\s+set\s.*?\sfrom\s+(.*?)\s+where\s", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (update.Success)
            {
                string tables = string.Join(", ", update.Groups[2].Value.Split(',').Select(t => t.Trim()).Where(t => !t.Equals(update.Groups[1].Value, StringComparison.OrdinalIgnoreCase)));
                sql = sql.Substring(0, update.Groups[2].Index) + tables + sql.Substring(update.Groups[2].Index + update.Groups[2].Length);
            }
            return sql;
        }
    }
}
