// Stand-in for iBoxDB (a small embedded store: keyed tables queried with "from T where f == ? order by f desc",
// each table kept as a JSON file under the root it is given); not iBoxDB's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace iBoxDB.LocalServer
{
    public class DB : IDisposable
    {
        static string s_root = ".";
        static readonly JsonSerializerOptions s_json = new JsonSerializerOptions { IncludeFields = true };
        static readonly Regex s_query = new Regex(@"^\s*from\s+(\w+)(?:\s+where\s+(.+?))?(?:\s+order\s+by\s+(\w+)(\s+desc)?)?\s*$", RegexOptions.IgnoreCase);
        static readonly Regex s_condition = new Regex(@"^\s*(\w+)\s*(==|!=)\s*\?\s*$");

        readonly string m_root;
        readonly long m_id;
        readonly Config m_config = new Config();
        readonly Dictionary<string, List<JsonObject>> m_tables = new Dictionary<string, List<JsonObject>>(StringComparer.OrdinalIgnoreCase);
        AutoBox m_box;

        /// <summary>Later DBs keep their files in this folder.</summary>
        public static void Root(string path) { s_root = path; }

        public DB(long dbId) { m_id = dbId; m_root = s_root; }

        public Config GetConfig() { return m_config; }
        /// <summary>
        /// MinConfig has an empty body here, so calling it changes nothing; in iBoxDB it lowers the
        /// engine's memory settings.
        /// </summary>
        public void MinConfig() { }

        /// <summary>Loads the ensured tables from their files.</summary>
        public AutoBox Open()
        {
            lock (m_tables)
            {
                if (m_box != null) return m_box;
                foreach (var table in m_config.Keys.Keys)
                {
                    var path = FileOf(table);
                    m_tables[table] = File.Exists(path) ? JsonSerializer.Deserialize<List<JsonObject>>(File.ReadAllText(path)) : new List<JsonObject>();
                }
                return m_box = new AutoBox(this);
            }
        }

        public void Close() { lock (m_tables) { m_box = null; m_tables.Clear(); } }
        public void Dispose() { Close(); }

        string FileOf(string table) { return Path.Combine(m_root, "db" + m_id + "." + table + ".json"); }

        List<JsonObject> Table(string name)
        {
            if (m_box == null) throw new InvalidOperationException("database is not open");
            return m_tables.TryGetValue(name, out var rows) ? rows : throw new ArgumentException("no table " + name);
        }

        void Save(string table)
        {
            Directory.CreateDirectory(m_root);
            var array = new JsonArray(Table(table).Select(r => r.DeepClone()).ToArray());
            File.WriteAllText(FileOf(table) + ".tmp", array.ToJsonString());
            File.Move(FileOf(table) + ".tmp", FileOf(table), true);
        }

        static string Text(JsonNode node) { return node == null ? "null" : node.ToJsonString(); }
        static string Text(object value) { return JsonSerializer.SerializeToNode(value, s_json)?.ToJsonString() ?? "null"; }

        string KeyOf(string table, JsonObject row) { return string.Join("\u0001", m_config.Keys[table].Select(k => Text(row[k]))); }
        static string KeyOf(object key) { return key is object[] parts ? string.Join("\u0001", parts.Select(Text)) : Text(key); }

        static int Compare(JsonNode a, JsonNode b)
        {
            if (double.TryParse(Text(a), NumberStyles.Float, CultureInfo.InvariantCulture, out var x) && double.TryParse(Text(b), NumberStyles.Float, CultureInfo.InvariantCulture, out var y)) return x.CompareTo(y);
            return string.CompareOrdinal(a?.ToString(), b?.ToString());
        }

        IEnumerable<JsonObject> Query(string ql, object[] args)
        {
            var m = s_query.Match(ql);
            if (!m.Success) throw new ArgumentException("query not understood: " + ql);
            IEnumerable<JsonObject> rows = Table(m.Groups[1].Value);
            if (m.Groups[2].Success)
            {
                // Conditions are split only on & and each must read field == ? or field != ?,
                // paired with args by position; iBoxDB also accepts comparisons such as >, < and
                // >=, which this stub rejects with an ArgumentException.
                var conditions = m.Groups[2].Value.Split('&');
                for (int i = 0; i < conditions.Length; i++)
                {
                    var c = s_condition.Match(conditions[i]);
                    if (!c.Success) throw new ArgumentException("condition not understood: " + conditions[i]);
                    string field = c.Groups[1].Value, value = Text(args[i]);
                    bool equal = c.Groups[2].Value == "==";
                    rows = rows.Where(r => (Text(r[field]) == value) == equal);
                }
            }
            if (m.Groups[3].Success)
            {
                string field = m.Groups[3].Value;
                var sorted = rows.ToList();
                sorted.Sort((a, b) => Compare(a[field], b[field]) * (m.Groups[4].Success ? -1 : 1));
                rows = sorted;
            }
            return rows.ToList();
        }

        public class Config
        {
            internal readonly Dictionary<string, string[]> Keys = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
            public DatabaseConfig DBConfig { get; } = new DatabaseConfig();

            /// <summary>Declares a table and its key fields ("url(200)" is the field url).</summary>
            public void EnsureTable<T>(string tableName, params string[] keys) { Keys[tableName] = keys.Select(k => k.Split('(')[0].Trim()).ToArray(); }
        }

        public class DatabaseConfig
        {
            /// <summary>
            /// FileIncSize is only stored and nothing in this stub reads it, while iBoxDB uses it
            /// as the step by which its database file grows.
            /// </summary>
            public long FileIncSize { get; set; }
        }

        public class AutoBox
        {
            readonly DB m_db;
            internal AutoBox(DB db) { m_db = db; }

            /// <summary>Adds the row; false when its key is taken.</summary>
            public bool Insert<T>(string tableName, T value)
            {
                lock (m_db.m_tables)
                {
                    var rows = m_db.Table(tableName);
                    var row = JsonSerializer.SerializeToNode(value, value.GetType(), s_json).AsObject();
                    string key = m_db.KeyOf(tableName, row);
                    if (rows.Any(r => m_db.KeyOf(tableName, r) == key)) return false;
                    rows.Add(row);
                    m_db.Save(tableName);
                    return true;
                }
            }

            /// <summary>Replaces the row with this key; false when there is none.</summary>
            public bool Update<T>(string tableName, object key, T value)
            {
                lock (m_db.m_tables)
                {
                    var rows = m_db.Table(tableName);
                    int i = rows.FindIndex(r => m_db.KeyOf(tableName, r) == KeyOf(key));
                    if (i < 0) return false;
                    rows[i] = JsonSerializer.SerializeToNode(value, value.GetType(), s_json).AsObject();
                    m_db.Save(tableName);
                    return true;
                }
            }

            public bool Delete(string tableName, object key)
            {
                lock (m_db.m_tables)
                {
                    if (m_db.Table(tableName).RemoveAll(r => m_db.KeyOf(tableName, r) == KeyOf(key)) == 0) return false;
                    m_db.Save(tableName);
                    return true;
                }
            }

            public IEnumerable<T> Select<T>(string ql, params object[] args)
            {
                lock (m_db.m_tables) return m_db.Query(ql, args).Select(r => r.Deserialize<T>(s_json)).ToList();
            }

            public long SelectCount(string ql, params object[] args)
            {
                lock (m_db.m_tables) return m_db.Query(ql, args).Count();
            }
        }
    }
}
