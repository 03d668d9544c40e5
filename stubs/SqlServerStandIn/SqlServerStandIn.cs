// SqlServerStandIn: a small stand-in for Microsoft SQL Server, for running and testing the database
// utility (004) on machines without SQL Server. It is not SQL Server and not part of the product.
// It listens on 127.0.0.1 at the port given on its command line, speaks enough of the TDS 7.4
// protocol for the .NET SqlClient (PRELOGIN without encryption, LOGIN7 with SQL sign-in, SQL
// batches and sp_executesql RPC calls), and keeps in memory the databases, logins, database users,
// role members, grants and tables that the utility's statements create, and the broker settings
// and master keys that the library's notification calls set. It prints each statement it runs.
// Usage: SqlServerStandIn <port> <sa password>
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace SqlServerStandIn
{
    /// <summary>
    /// A statement refused as SQL Server would refuse it.
    /// </summary>
    class SqlError : Exception
    {
        public readonly int Number;
        public readonly byte Class;

        public SqlError(int number, byte severity, string message) : base(message)
        {
            Number = number;
            Class = severity;
        }
    }

    /// <summary>
    /// What the statements have created.
    /// </summary>
    class ServerState
    {
        public readonly Dictionary<string, string> Logins = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Only master exists at start, and all state lives in memory, so databases, logins and
        /// tables are lost when the process ends, unlike SQL Server, which keeps them.
        /// </summary>
        public readonly HashSet<string> Databases = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "master" };
        public readonly HashSet<string> Users = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        public readonly HashSet<string> RoleMembers = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        public readonly HashSet<string> Grants = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        public readonly HashSet<string> Tables = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>The databases whose broker is enabled, with their broker id</summary>
        public readonly Dictionary<string, Guid> Brokers = new Dictionary<string, Guid>(StringComparer.OrdinalIgnoreCase);
        /// <summary>The databases that have a master key</summary>
        public readonly HashSet<string> MasterKeys = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Builds the tokens of one server response.
    /// </summary>
    class Reply
    {
        public const ushort DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10;
        readonly MemoryStream data = new MemoryStream();
        readonly BinaryWriter w;

        public Reply() { w = new BinaryWriter(data, Encoding.Unicode); }

        public byte[] Bytes { get { return data.ToArray(); } }

        void BVarChar(string s) { w.Write((byte)s.Length); w.Write(Encoding.Unicode.GetBytes(s)); }
        void UsVarChar(string s) { w.Write((ushort)s.Length); w.Write(Encoding.Unicode.GetBytes(s)); }

        void Token(byte token, Action<BinaryWriter> body)
        {
            var part = new MemoryStream();
            body(new BinaryWriter(part, Encoding.Unicode));
            w.Write(token);
            w.Write((ushort)part.Length);
            w.Write(part.ToArray());
        }

        public void Database(string now, string before)
        {
            Token(0xE3, t => { t.Write((byte)1); t.Write((byte)now.Length); t.Write(Encoding.Unicode.GetBytes(now)); t.Write((byte)before.Length); t.Write(Encoding.Unicode.GetBytes(before)); });
        }

        public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        public void CollationChange()
        {
            Token(0xE3, t => { t.Write((byte)7); t.Write((byte)Collation.Length); t.Write(Collation); t.Write((byte)0); });
        }

        public void LoginAck()
        {
            Token(0xAD, t =>
            {
                t.Write((byte)1);
                t.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
                const string name = "SqlServerStandIn";
                t.Write((byte)name.Length); t.Write(Encoding.Unicode.GetBytes(name));
                t.Write(new byte[] { 11, 0, 0, 0 });
            });
        }

        public void Error(SqlError error)
        {
            Token(0xAA, t =>
            {
                t.Write(error.Number); t.Write((byte)1); t.Write(error.Class);
                t.Write((ushort)error.Message.Length); t.Write(Encoding.Unicode.GetBytes(error.Message));
                t.Write((byte)0); t.Write((byte)0); t.Write(1);
            });
        }

        /// <summary>
        /// One nvarchar column, and a row holding value when it is not null.
        /// </summary>
        public int Rows(string column, string value)
        {
            w.Write((byte)0x81); w.Write((ushort)1);
            w.Write(0); w.Write((ushort)0x0001);
            w.Write((byte)0xE7); w.Write((ushort)512); w.Write(Collation);
            BVarChar(column);
            if (value == null) return 0;
            w.Write((byte)0xD1);
            w.Write((ushort)(value.Length * 2)); w.Write(Encoding.Unicode.GetBytes(value));
            return 1;
        }

        public void Done(byte token, ushort status, long count)
        {
            w.Write(token); w.Write(status); w.Write((ushort)0); w.Write(count);
        }

        public void ReturnStatus() { w.Write((byte)0x79); w.Write(0); }
    }

    class Session
    {
        readonly ServerState state;
        readonly NetworkStream stream;
        string login;
        string loginDatabase = "master";
        string database = "master";

        public Session(ServerState state, NetworkStream stream)
        {
            this.state = state;
            this.stream = stream;
        }

        static string Name(string quoted) { return quoted.Replace("]]", "]").Replace("''", "'"); }

        const string Ident = @"\[((?:[^\]]|\]\])+)\]";
        const string Literal = @"'((?:[^']|'')*)'";

        /// <summary>
        /// The statements the utility sends, each at the start of what is left of a batch.
        /// </summary>
        static readonly Regex[] Statements =
        {
            new Regex(@"^USE\s+" + Ident, RegexOptions.IgnoreCase),
            new Regex(@"^EXEC\s+sp_grantdbaccess\s+" + Literal, RegexOptions.IgnoreCase),
            new Regex(@"^EXEC\s+sp_addrolemember\s+" + Literal + @"\s*,\s*" + Literal, RegexOptions.IgnoreCase),
            new Regex(@"^CREATE\s+DATABASE\s+" + Ident + @"(\s+ON\s+PRIMARY\s*\([^)]*\)\s*LOG\s+ON\s*\([^)]*\))?", RegexOptions.IgnoreCase),
            new Regex(@"^CREATE\s+LOGIN\s+" + Ident + @"\s+WITH\s+PASSWORD\s*=\s*" + Literal + @"(\s*,\s*\w+\s*=\s*\w+)*", RegexOptions.IgnoreCase),
            new Regex(@"^GRANT\s+(.+?)\s+TO\s+" + Ident, RegexOptions.IgnoreCase),
            new Regex(@"^CREATE\s+TABLE\s+(?:\[dbo\]\.)?" + Ident + @"\s*\((?>[^()]+|\((?<d>)|\)(?<-d>))*(?(d)(?!))\)", RegexOptions.IgnoreCase),
            new Regex(@"^SELECT\s+DBName\s*=\s*name\s+FROM\s+master\.\.sysdatabases\s+WHERE\s+name\s*=\s*(@\w+)", RegexOptions.IgnoreCase),
            new Regex(@"^SELECT\s+\*\s+FROM\s+sys\.syslogins\s+WHERE\s+Name\s*=\s*(@\w+)", RegexOptions.IgnoreCase),
            new Regex(@"^SELECT\s+\*\s+FROM\s+INFORMATION_SCHEMA\.TABLES\s+WHERE\s+TABLE_NAME\s*=\s*(@\w+)", RegexOptions.IgnoreCase),
            new Regex(@"^ALTER\s+DATABASE\s+" + Ident + @"\s+SET\s+(ENABLE_BROKER|NEW_BROKER)\s+WITH\s+ROLLBACK\s+IMMEDIATE", RegexOptions.IgnoreCase),
            new Regex(@"^CREATE\s+MASTER\s+KEY\s+ENCRYPTION\s+BY\s+PASSWORD\s*=\s*" + Literal, RegexOptions.IgnoreCase),
        };

        /// <summary>
        /// Runs one statement; a SELECT writes its rows and returns their count, others return -1.
        /// </summary>
        int Execute(int kind, Match m, Dictionary<string, string> parameters, Reply reply)
        {
            string a = m.Groups[1].Value;
            string user;
            // No permission is checked: any signed-in login may create databases and logins, grant
            // rights, or add role members, whereas SQL Server checks the caller's rights first.
            switch (kind)
            {
                case 0:
                    if (!state.Databases.Contains(Name(a)))
                        throw new SqlError(911, 16, "Database '" + Name(a) + "' does not exist. Make sure that the name is entered correctly.");
                    reply.Database(Name(a), database);
                    database = Name(a);
                    return -1;
                case 1:
                    user = Name(a);
                    if (!state.Logins.ContainsKey(user))
                        throw new SqlError(15007, 16, "'" + user + "' is not a valid login or you do not have permission.");
                    if (!state.Users.Add(database + "|" + user))
                        throw new SqlError(15023, 16, "User, group, or role '" + user + "' already exists in the current database.");
                    return -1;
                case 2:
                    user = Name(m.Groups[2].Value);
                    if (!state.Users.Contains(database + "|" + user))
                        throw new SqlError(15410, 11, "User or role '" + user + "' does not exist in this database.");
                    state.RoleMembers.Add(database + "|" + Name(a) + "|" + user);
                    return -1;
                case 3:
                    if (!state.Databases.Add(Name(a)))
                        throw new SqlError(1801, 16, "Database '" + Name(a) + "' already exists. Choose a different database name.");
                    return -1;
                case 4:
                    if (state.Logins.ContainsKey(Name(a)))
                        throw new SqlError(15025, 16, "The server principal '" + Name(a) + "' already exists.");
                    state.Logins[Name(a)] = Name(m.Groups[2].Value);
                    return -1;
                case 5:
                    user = Name(m.Groups[2].Value);
                    if (!state.Users.Contains(database + "|" + user))
                        throw new SqlError(15151, 16, "Cannot find the user '" + user + "', because it does not exist or you do not have permission.");
                    state.Grants.Add(database + "|" + a + "|" + user);
                    return -1;
                case 6:
                    if (!state.Tables.Add(database + "|" + Name(a)))
                        throw new SqlError(2714, 16, "There is already an object named '" + Name(a) + "' in the database.");
                    return -1;
                case 10:
                    if (!state.Databases.Contains(Name(a)))
                        throw new SqlError(5011, 14, "User does not have permission to alter database '" + Name(a) + "', the database does not exist, or the database is not in a state that allows access checks.");
                    // ENABLE_BROKER keeps the broker id the database has; NEW_BROKER gives it a new one
                    if (!state.Brokers.ContainsKey(Name(a)) || m.Groups[2].Value.Equals("NEW_BROKER", StringComparison.OrdinalIgnoreCase))
                        state.Brokers[Name(a)] = Guid.NewGuid();
                    return -1;
                case 11:
                    if (!state.MasterKeys.Add(database))
                        throw new SqlError(15578, 16, "There is already a master key in the database. Please drop it before performing this statement.");
                    return -1;
                default:
                    string value;
                    if (!parameters.TryGetValue(a, out value))
                        throw new SqlError(137, 15, "Must declare the scalar variable \"" + a + "\".");
                    bool found = kind == 7 ? state.Databases.Contains(value)
                        : kind == 8 ? state.Logins.ContainsKey(value)
                        : state.Tables.Contains(database + "|" + value);
                    // The SELECT returns only the one named column, while SQL Server's SELECT *
                    // from these views returns all of their columns.
                    return reply.Rows(kind == 7 ? "DBName" : kind == 8 ? "name" : "TABLE_NAME", found ? value : null);
            }
        }

        /// <summary>
        /// Runs a batch statement by statement; the first refused statement ends it.
        /// </summary>
        void Batch(string text, Dictionary<string, string> parameters, bool rpc)
        {
            var reply = new Reply();
            byte done = rpc ? (byte)0xFF : (byte)0xFD;
            string rest = text.Trim();
            bool empty = rest.Length == 0;
            try
            {
                while (rest.Length > 0)
                {
                    // Any text that does not match one of the listed statements is refused with
                    // error 102, whereas SQL Server would run any valid T-SQL.
                    int kind = Array.FindIndex(Statements, r => r.IsMatch(rest));
                    if (kind < 0)
                        throw new SqlError(102, 15, "Incorrect syntax near '" + rest.Split(' ')[0] + "'.");
                    Match m = Statements[kind].Match(rest);
                    lock (state)
                    {
                        Console.WriteLine(m.Value);
                        int rows = Execute(kind, m, parameters, reply);
                        rest = rest.Substring(m.Length).TrimStart(' ', '\t', '\r', '\n', ';');
                        ushort status = (ushort)((rows >= 0 ? Reply.DoneCount : 0) | (rest.Length > 0 || rpc ? Reply.DoneMore : 0));
                        reply.Done(done, status, Math.Max(rows, 0));
                    }
                }
                if (empty)
                    reply.Done(done, rpc ? Reply.DoneMore : (ushort)0, 0);
            }
            catch (SqlError error)
            {
                Console.WriteLine("Error " + error.Number + ": " + error.Message);
                reply.Error(error);
                reply.Done(done, (ushort)(Reply.DoneError | (rpc ? Reply.DoneMore : 0)), 0);
            }
            if (rpc)
            {
                reply.ReturnStatus();
                reply.Done(0xFE, 0, 0);
            }
            Send(reply.Bytes);
        }

        byte[] ReadMessage(out byte type, out byte status)
        {
            var message = new MemoryStream();
            type = 0;
            status = 0;
            byte[] header = new byte[8];
            do
            {
                if (!ReadFully(header)) return null;
                type = header[0];
                status |= header[1];
                byte[] body = new byte[((header[2] << 8) | header[3]) - 8];
                if (!ReadFully(body)) return null;
                message.Write(body, 0, body.Length);
            } while ((header[1] & 0x01) == 0);
            return message.ToArray();
        }

        bool ReadFully(byte[] buffer)
        {
            int read = 0;
            while (read < buffer.Length)
            {
                int n = stream.Read(buffer, read, buffer.Length - read);
                if (n <= 0) return false;
                read += n;
            }
            return true;
        }

        void Send(byte[] data)
        {
            var packet = new byte[data.Length + 8];
            packet[0] = 0x04;
            packet[1] = 0x01;
            packet[2] = (byte)(packet.Length >> 8);
            packet[3] = (byte)packet.Length;
            packet[5] = 0x34;
            packet[6] = 1;
            Array.Copy(data, 0, packet, 8, data.Length);
            stream.Write(packet, 0, packet.Length);
        }

        void PreLogin()
        {
            // VERSION, ENCRYPTION (not supported), INSTOPT, THREADID, MARS (off)
            byte[][] options = { new byte[] { 11, 0, 0, 0, 0, 0 }, new byte[] { 0x02 }, new byte[] { 0 }, new byte[4], new byte[] { 0 } };
            var data = new List<byte>();
            int offset = options.Length * 5 + 1;
            for (int i = 0; i < options.Length; i++)
            {
                data.AddRange(new[] { (byte)i, (byte)(offset >> 8), (byte)offset, (byte)0, (byte)options[i].Length });
                offset += options[i].Length;
            }
            data.Add(0xFF);
            foreach (byte[] option in options) data.AddRange(option);
            Send(data.ToArray());
        }

        static string Field(byte[] login, int at, bool password)
        {
            int offset = BitConverter.ToUInt16(login, at);
            byte[] chars = new byte[BitConverter.ToUInt16(login, at + 2) * 2];
            Array.Copy(login, offset, chars, 0, chars.Length);
            if (password)
                for (int i = 0; i < chars.Length; i++)
                {
                    int b = chars[i] ^ 0xA5;
                    chars[i] = (byte)(((b & 0x0F) << 4) | (b >> 4));
                }
            return Encoding.Unicode.GetString(chars);
        }

        bool Login(byte[] message)
        {
            string user = Field(message, 40, false);
            string password = Field(message, 44, true);
            string wanted = Field(message, 68, false);
            var reply = new Reply();
            string known;
            bool ok;
            lock (state)
            {
                ok = state.Logins.TryGetValue(user, out known) && known == password;
                if (wanted.Length == 0) wanted = "master";
                if (ok && !state.Databases.Contains(wanted))
                {
                    reply.Error(new SqlError(4060, 11, "Cannot open database \"" + wanted + "\" requested by the login. The login failed."));
                    ok = false;
                }
            }
            if (ok)
            {
                login = user;
                loginDatabase = database = wanted;
                reply.CollationChange();
                reply.Database(database, "master");
                reply.LoginAck();
                reply.Done(0xFD, 0, 0);
            }
            else
            {
                reply.Error(new SqlError(18456, 14, "Login failed for user '" + user + "'."));
                reply.Done(0xFD, Reply.DoneError, 0);
            }
            Console.WriteLine("LOGIN " + user + (ok ? " to " + database : " refused"));
            Send(reply.Bytes);
            return ok;
        }

        /// <summary>
        /// Where a batch or an RPC call starts: after ALL_HEADERS, whose first DWORD is its length.
        /// </summary>
        static int AfterHeaders(byte[] message)
        {
            return BitConverter.ToInt32(message, 0);
        }

        /// <summary>
        /// Reads an nvarchar parameter value (plain or in PLP chunks); null for a NULL value.
        /// </summary>
        static string NVarChar(BinaryReader r)
        {
            byte type = r.ReadByte();
            // Only nvarchar and nchar values are read; SQL Server accepts parameters of any type.
            if (type != 0xE7 && type != 0xEF)
                throw new SqlError(8016, 16, "The incoming RPC has a parameter type the stand-in does not read.");
            ushort max = r.ReadUInt16();
            r.ReadBytes(5);
            if (max != 0xFFFF)
            {
                ushort length = r.ReadUInt16();
                return length == 0xFFFF ? null : Encoding.Unicode.GetString(r.ReadBytes(length));
            }
            if (r.ReadUInt64() == ulong.MaxValue) return null;
            var text = new MemoryStream();
            for (uint chunk = r.ReadUInt32(); chunk > 0; chunk = r.ReadUInt32())
                text.Write(r.ReadBytes((int)chunk), 0, (int)chunk);
            return Encoding.Unicode.GetString(text.ToArray());
        }

        void Rpc(byte[] message)
        {
            int position = AfterHeaders(message);
            var r = new BinaryReader(new MemoryStream(message, position, message.Length - position));
            var parameters = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            string statement = null;
            try
            {
                // Only sp_executesql, called by its procedure id, is accepted here; SQL Server
                // runs any stored procedure.
                if (r.ReadUInt16() != 0xFFFF || r.ReadUInt16() != 10)
                    throw new SqlError(2812, 16, "Could not find stored procedure.");
                r.ReadUInt16();
                for (int i = 0; r.BaseStream.Position < r.BaseStream.Length; i++)
                {
                    string name = Encoding.Unicode.GetString(r.ReadBytes(r.ReadByte() * 2));
                    r.ReadByte();
                    string value = NVarChar(r);
                    if (i == 0) statement = value;
                    else if (i > 1) parameters[name] = value;
                }
            }
            catch (SqlError error)
            {
                var reply = new Reply();
                reply.Error(error);
                reply.Done(0xFD, Reply.DoneError, 0);
                Send(reply.Bytes);
                return;
            }
            Batch(statement, parameters, true);
        }

        public void Serve()
        {
            byte type, status;
            for (byte[] message = ReadMessage(out type, out status); message != null; message = ReadMessage(out type, out status))
            {
                // The reset-connection flag only restores the login's database here; SQL Server
                // also resets the rest of the session state.
                if ((status & 0x08) != 0)
                    database = loginDatabase;
                if (type == 0x12)
                    PreLogin();
                else if (type == 0x10)
                {
                    if (!Login(message)) return;
                }
                else if (login == null)
                    return;
                else if (type == 0x01)
                {
                    int position = AfterHeaders(message);
                    Batch(Encoding.Unicode.GetString(message, position, message.Length - position), new Dictionary<string, string>(), false);
                }
                else if (type == 0x03)
                    Rpc(message);
                else if (type == 0x06)
                {
                    var reply = new Reply();
                    reply.Done(0xFD, 0x20, 0);
                    Send(reply.Bytes);
                }
            }
        }
    }

    static class Program
    {
        static int Main(string[] args)
        {
            int port;
            if (args.Length != 2 || !int.TryParse(args[0], out port))
            {
                Console.WriteLine("SqlServerStandIn <port> <sa password>");
                return 1;
            }
            var state = new ServerState();
            state.Logins["sa"] = args[1];
            // Listens on loopback only and gives each connection its own thread with no limit,
            // unlike SQL Server's configurable endpoints and connection handling.
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("Listening on 127.0.0.1:" + port);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() =>
                {
                    using (client)
                    {
                        try { new Session(state, client.GetStream()).Serve(); }
                        catch (IOException) { }
                    }
                }) { IsBackground = true }.Start();
            }
        }
    }
}
