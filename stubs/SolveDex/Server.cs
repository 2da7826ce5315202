// Stand-in for the company's SolveDex web server, which cannot be had here: it runs the SQL that
// aDatabase sends on SQLite databases made from the <name>.sql files of a folder, and answers in
// the protocol that aDatabase reads.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.Data.Sqlite;

namespace SolveDex
{
    public class Server : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly Dictionary<string, SqliteConnection> databases = new Dictionary<string, SqliteConnection>();

        // Port 0 takes a free port.
        public Server(string folder, int port = 0)
        {
            foreach (var file in Directory.GetFiles(folder, "*.sql"))
            {
                var connection = new SqliteConnection("Data Source=:memory:");
                connection.Open();
                using var command = new SqliteCommand(File.ReadAllText(file), connection);
                command.ExecuteNonQuery();
                databases[Path.GetFileNameWithoutExtension(file)] = connection;
            }
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Port = port;
            listener.Prefixes.Add($"http://127.0.0.1:{port}/SolveDex/");
            listener.Start();
            Task.Run(Serve);
        }

        public int Port { get; }

        public void Dispose() => listener.Close();

        async Task Serve()
        {
            while (listener.IsListening)
            {
                var context = await listener.GetContextAsync();
                var answer = Encoding.UTF8.GetBytes(Answer(context.Request.Url.AbsolutePath, context.Request.QueryString));
                context.Response.ContentType = "text/plain; charset=utf-8";
                context.Response.OutputStream.Write(answer);
                context.Response.Close();
            }
        }

        string Answer(string path, NameValueCollection query)
        {
            var name = query["databaseName"];
            if (name == null || !databases.TryGetValue(name, out var connection))
                return "error=Unknown database: " + name;
            try
            {
                using var command = new SqliteCommand(query["sql"], connection);
                if (path.EndsWith("/ReqExecuteNonQuery"))
                    return "error=&result=" + command.ExecuteNonQuery();

                var rows = new List<Dictionary<string, object>>();
                using var reader = command.ExecuteReader();
                while (reader.Read())
                {
                    var row = new Dictionary<string, object>();
                    for (int i = 0; i < reader.FieldCount; i++)
                        row[reader.GetName(i)] = reader.IsDBNull(i) ? null : reader.GetValue(i);
                    rows.Add(row);
                }
                return "error=&json=" + JsonSerializer.Serialize(rows);
            }
            catch (SqliteException e)
            {
                return "error=OleDbException: " + e.Message;
            }
        }
    }
}
