// Stand-in for the maker's ReaderUtils library, which can't be had here: the agent heartbeat, the
// data source lookup and the Flow server's preferences, with only the members that dummyReader
// calls. Its tables are created by stubs/stubs.sql.
using System;
using System.Collections.Generic;
using System.Net;
using MySql.Data.MySqlClient;
using Newtonsoft.Json;

namespace ReaderUtils
{
    /// <summary>
    /// Records this agent's state in the agent_status table, one row per module and machine.
    /// </summary>
    public class AgentStatus
    {
        private readonly string connectionString;

        public string ModuleName { get; set; }

        public AgentStatus(string server, int port, string database, string user, string password)
        {
            connectionString = new MySqlConnectionStringBuilder
            {
                Server = server,
                Port = (uint)port,
                Database = database,
                UserID = user,
                Password = password
            }.ConnectionString;
        }

        /// <summary>
        /// A beat that can't reach the database is lost; the caller goes on.
        /// </summary>
        public void HeartBeat(bool ok, string message, int interval)
        {
            try
            {
                using (MySqlConnection conn = new MySqlConnection(connectionString))
                {
                    conn.Open();
                    MySqlCommand command = new MySqlCommand("INSERT INTO agent_status (module, machine, ok, message, `interval`, lastBeat) VALUES (@module, @machine, @ok, @message, @interval, NOW()) " +
                        "ON DUPLICATE KEY UPDATE ok=@ok, message=@message, `interval`=@interval, lastBeat=NOW()", conn);
                    command.Parameters.AddWithValue("@module", ModuleName);
                    command.Parameters.AddWithValue("@machine", Environment.MachineName);
                    command.Parameters.AddWithValue("@ok", ok);
                    command.Parameters.AddWithValue("@message", message);
                    command.Parameters.AddWithValue("@interval", interval);
                    command.ExecuteNonQuery();
                }
            }
            catch (MySqlException)
            {
            }
        }
    }

    /// <summary>
    /// Looks up the id of a data source in the sources table (its name prefixed by tablePrefix),
    /// through the open connection it is given, inserting the source first when it is missing.
    /// </summary>
    public class SourceTracking
    {
        public enum SourceType
        {
            DynamicText
        }

        private readonly MySqlConnection conn;
        private readonly string table;

        public SourceTracking(MySqlConnection conn, string tablePrefix)
        {
            this.conn = conn;
            this.table = tablePrefix + "sources";
        }

        public int GetSourceId(string name, string shortName, SourceType type, string url, string description)
        {
            MySqlCommand command = new MySqlCommand(String.Format("SELECT id FROM {0} WHERE name=@name", table), conn);
            command.Parameters.AddWithValue("@name", name);
            object id = command.ExecuteScalar();
            if (id != null)
            {
                return Convert.ToInt32(id);
            }
            command.CommandText = String.Format("INSERT INTO {0} (name, shortName, type, url, description) VALUES (@name, @shortName, @type, @url, @description)", table);
            command.Parameters.AddWithValue("@shortName", shortName);
            command.Parameters.AddWithValue("@type", type.ToString());
            command.Parameters.AddWithValue("@url", url);
            command.Parameters.AddWithValue("@description", description);
            command.ExecuteNonQuery();
            return (int)command.LastInsertedId;
        }
    }

    public class FlowPreferenceItem
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }

    /// <summary>
    /// The Flow server at an address as the user types it (host[:port]/path). Its preferences are
    /// the JSON list of name and value pairs at that address's "preferences".
    /// </summary>
    public class FlowConnect
    {
        private readonly string url;

        public FlowConnect(string url)
        {
            this.url = url;
        }

        public ICollection<FlowPreferenceItem> GetPreferences()
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    string json = client.DownloadString(String.Format("http://{0}/preferences", url.TrimEnd('/')));
                    return JsonConvert.DeserializeObject<List<FlowPreferenceItem>>(json) ?? new List<FlowPreferenceItem>();
                }
            }
            catch (Exception)
            {
                return new List<FlowPreferenceItem>();
            }
        }
    }

    public static class FlowPreferenceExtensions
    {
        public static string GetValue(this ICollection<FlowPreferenceItem> items, string name)
        {
            foreach (FlowPreferenceItem item in items)
            {
                if (item.Name == name)
                {
                    return item.Value ?? string.Empty;
                }
            }
            return string.Empty;
        }
    }
}
