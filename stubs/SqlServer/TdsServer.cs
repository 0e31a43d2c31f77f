// Stand-in for Microsoft SQL Server: the TDS 7.4 server side that System.Data.SqlClient needs for
// Selnotec.SalePromotion's calls (pre-login, LOGIN7, SQL batch, RPC), written from the MS-TDS
// specification. PostgreSQL, through Npgsql, does the SQL work.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Npgsql;
using NpgsqlTypes;

namespace SqlServerStandIn
{
    /// <summary>
    /// Listens on 127.0.0.1 and serves each client connection on its own PostgreSQL connection.
    /// </summary>
    public class TdsServer : IDisposable
    {
        private readonly TcpListener listener;
        private readonly string pgConnString;
        public int Port { get; private set; }

        public TdsServer(int port, string pgConnString)
        {
            // Binds only the loopback address, so, unlike SQL Server, it takes no connections from
            // other machines.
            listener = new TcpListener(IPAddress.Loopback, port);
            this.pgConnString = pgConnString;
        }

        public void Start()
        {
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            Task.Run(AcceptLoop);
        }

        private async Task AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = await listener.AcceptTcpClientAsync();
                }
                catch (Exception)
                {
                    return;
                }
                _ = Task.Run(() => new TdsSession(client, pgConnString).Run());
            }
        }

        public void Dispose()
        {
            listener.Stop();
        }
    }

    /// <summary>
    /// One client connection: reads TDS messages and answers them.
    /// </summary>
    internal class TdsSession
    {
        private const byte PreLogin = 0x12, Login7 = 0x10, SqlBatch = 0x01, Rpc = 0x03, Attention = 0x06, Reply = 0x04;
        private const ushort DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10, DoneAttn = 0x20;
        private const ushort CmdSelect = 0xC1, CmdOther = 0xC5;
        private const ushort SpExecuteSql = 10;
        // SQL_Latin1_General_CP1_CI_AS: LCID 0x0409, case-insensitive, sort id 52 (code page 1252).
        private static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        private static readonly Encoding VarcharEncoding;
        private static readonly Regex RowLock = new Regex(@"\s*with\s*\(\s*rowlock\s*\)", RegexOptions.IgnoreCase);
        private static readonly Regex DeleteWithoutFrom = new Regex(@"^\s*delete\s+(?!from\b)", RegexOptions.IgnoreCase);

        static TdsSession()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            VarcharEncoding = Encoding.GetEncoding(1252);
        }

        private readonly TcpClient client;
        private readonly NetworkStream stream;
        private readonly string pgConnString;
        private NpgsqlConnection pg;
        private int packetSize = 4096;

        internal TdsSession(TcpClient client, string pgConnString)
        {
            this.client = client;
            this.stream = client.GetStream();
            this.pgConnString = pgConnString;
        }

        internal void Run()
        {
            try
            {
                while (true)
                {
                    byte type;
                    byte[] message = ReadMessage(out type);
                    if (message == null)
                    {
                        return;
                    }
                    switch (type)
                    {
                        case PreLogin: Send(PreLoginReply()); break;
                        case Login7: Send(LoginReply(message)); break;
                        case SqlBatch: Send(Execute(BatchText(message), new List<NpgsqlParameter>(), false)); break;
                        case Rpc: Send(RpcReply(message)); break;
                        // Attention is answered with DONE_ATTN at once. Each request runs to its
                        // end before the next message is read, so nothing is cancelled partway as
                        // SQL Server would.
                        case Attention: Send(Done(0xFD, DoneAttn, 0, 0)); break;
                        // Message types other than these five, such as bulk load or transaction
                        // manager requests that SQL Server accepts, get an error reply.
                        default: Send(ErrorReply("TDS message type " + type + " is not supported", false)); break;
                    }
                }
            }
            catch (IOException)
            {
            }
            catch (SocketException)
            {
            }
            finally
            {
                pg?.Dispose();
                client.Dispose();
            }
        }

        #region Packets
        /// <summary>
        /// Reads packets up to the end of one message; null when the client has gone.
        /// </summary>
        private byte[] ReadMessage(out byte type)
        {
            MemoryStream message = new MemoryStream();
            byte[] header = new byte[8];
            type = 0;
            while (true)
            {
                if (!ReadFully(header, 8))
                {
                    return null;
                }
                type = header[0];
                int length = (header[2] << 8) | header[3];
                byte[] body = new byte[length - 8];
                if (!ReadFully(body, body.Length))
                {
                    return null;
                }
                message.Write(body, 0, body.Length);
                if ((header[1] & 0x01) != 0)
                {
                    return message.ToArray();
                }
            }
        }

        private bool ReadFully(byte[] buffer, int count)
        {
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n == 0)
                {
                    return false;
                }
                read += n;
            }
            return true;
        }

        /// <summary>
        /// Sends a reply, split into packets no larger than the packet size.
        /// </summary>
        private void Send(byte[] data)
        {
            int max = packetSize - 8;
            int offset = 0;
            byte packetId = 1;
            do
            {
                int n = Math.Min(max, data.Length - offset);
                bool last = offset + n == data.Length;
                byte[] packet = new byte[n + 8];
                packet[0] = Reply;
                packet[1] = (byte)(last ? 0x01 : 0x00);
                packet[2] = (byte)((n + 8) >> 8);
                packet[3] = (byte)(n + 8);
                packet[6] = packetId++;
                Array.Copy(data, offset, packet, 8, n);
                stream.Write(packet, 0, packet.Length);
                offset += n;
            } while (offset < data.Length);
        }
        #endregion

        #region Login
        /// <summary>
        /// ENCRYPTION is answered as not supported. So, unlike SQL Server, no TLS is set up, and a
        /// client that demands encryption cannot connect.
        /// </summary>
        private static byte[] PreLoginReply()
        {
            // Options: VERSION, ENCRYPTION (not supported), INSTOPT, THREADID (empty), MARS (off).
            byte[][] values = { new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }, new byte[] { 0x02 }, new byte[] { 0 }, new byte[0], new byte[] { 0 } };
            MemoryStream ms = new MemoryStream();
            int offset = values.Length * 5 + 1;
            for (int i = 0; i < values.Length; i++)
            {
                ms.WriteByte((byte)i);
                ms.WriteByte((byte)(offset >> 8));
                ms.WriteByte((byte)offset);
                ms.WriteByte((byte)(values[i].Length >> 8));
                ms.WriteByte((byte)values[i].Length);
                offset += values[i].Length;
            }
            ms.WriteByte(0xFF);
            foreach (byte[] value in values)
            {
                ms.Write(value, 0, value.Length);
            }
            return ms.ToArray();
        }

        /// <summary>
        /// Accepts any user and password: opens the PostgreSQL connection and answers with the
        /// database, collation and packet size, then LOGINACK for TDS 7.4.
        /// </summary>
        private byte[] LoginReply(byte[] login)
        {
            int requested = BitConverter.ToInt32(login, 8);
            if (requested >= 512 && requested <= 32767)
            {
                packetSize = requested;
            }
            int dbOffset = BitConverter.ToUInt16(login, 68), dbLength = BitConverter.ToUInt16(login, 70);
            // The requested database name is only echoed back in the ENVCHANGE. Unlike SQL Server,
            // no database is switched to: the PostgreSQL connection string decides it. User and
            // password are never checked, where SQL Server refuses a wrong pair.
            string database = dbLength > 0 ? Encoding.Unicode.GetString(login, dbOffset, dbLength * 2) : "master";
            try
            {
                pg = new NpgsqlConnection(pgConnString);
                pg.Open();
            }
            catch (Exception e)
            {
                return ErrorReply("Login failed: " + e.Message, false);
            }
            TokenWriter w = new TokenWriter();
            w.EnvChange(1, Encoding.Unicode.GetBytes(database), database.Length);
            w.EnvChange(7, Collation, Collation.Length);
            string size = packetSize.ToString();
            w.EnvChange(4, Encoding.Unicode.GetBytes(size), size.Length);
            byte[] progName = Encoding.Unicode.GetBytes("SqlServerStandIn");
            w.Byte(0xAD);
            w.UShort((ushort)(1 + 4 + 1 + progName.Length + 4));
            w.Byte(1);
            w.Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            w.Byte((byte)(progName.Length / 2));
            w.Bytes(progName);
            w.Bytes(new byte[] { 15, 0, 0x07, 0xD0 });
            w.Bytes(Done(0xFD, 0, 0, 0));
            return w.ToArray();
        }
        #endregion

        #region Requests
        private static string BatchText(byte[] message)
        {
            int headers = BitConverter.ToInt32(message, 0);
            return Encoding.Unicode.GetString(message, headers, message.Length - headers);
        }

        /// <summary>
        /// sp_executesql runs its statement with its named parameters; any other name calls the
        /// PostgreSQL function of that name with the parameters in order.
        /// </summary>
        private byte[] RpcReply(byte[] message)
        {
            TdsReader r = new TdsReader(message, BitConverter.ToInt32(message, 0));
            string name = null;
            ushort nameLength = r.UShort();
            if (nameLength == 0xFFFF)
            {
                // Of the special procedure ids, only sp_executesql is run. Others that SQL Server
                // offers, such as sp_prepare, are refused.
                if (r.UShort() != SpExecuteSql)
                {
                    return ErrorReply("only sp_executesql is supported among the special procedures", true);
                }
            }
            else
            {
                name = r.Text(nameLength).Replace("[", "").Replace("]", "");
            }
            r.UShort();
            List<NpgsqlParameter> parameters = new List<NpgsqlParameter>();
            try
            {
                while (!r.End && r.Peek() != 0x80 && r.Peek() != 0xFF)
                {
                    parameters.Add(r.Parameter());
                }
            }
            catch (NotSupportedException e)
            {
                return ErrorReply(e.Message, true);
            }
            if (name == null || name.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
            {
                string statement = (string)parameters[0].Value;
                return Execute(statement, parameters.GetRange(2, parameters.Count - 2), true);
            }
            string[] places = new string[parameters.Count];
            for (int i = 0; i < parameters.Count; i++)
            {
                parameters[i].ParameterName = "";
                places[i] = "$" + (i + 1);
            }
            // A named procedure becomes a PostgreSQL function call with positional parameters, so
            // parameter names are dropped rather than matched as SQL Server matches them.
            return Execute("SELECT * FROM " + name + "(" + string.Join(",", places) + ")", parameters, true);
        }

        /// <summary>
        /// Runs the SQL on PostgreSQL and answers with its result sets and the rows it changed.
        /// </summary>
        private byte[] Execute(string sql, List<NpgsqlParameter> parameters, bool inProc)
        {
            // Only WITH (ROWLOCK) hints and DELETE without FROM are rewritten. All other text
            // reaches PostgreSQL as it is, so T-SQL that PostgreSQL lacks fails here where SQL
            // Server would run it.
            sql = DeleteWithoutFrom.Replace(RowLock.Replace(sql, ""), "DELETE FROM ");
            // Each result set, or the rows changed, ends with a DONE: DONEINPROC within a procedure,
            // which RETURNSTATUS and DONEPROC then close; every DONE but the last has DONE_MORE.
            List<byte[]> results = new List<byte[]>();
            List<ushort> commands = new List<ushort>();
            List<long> counts = new List<long>();
            try
            {
                using (NpgsqlCommand cmd = new NpgsqlCommand(sql, pg))
                {
                    cmd.Parameters.AddRange(parameters.ToArray());
                    int affected;
                    using (NpgsqlDataReader reader = cmd.ExecuteReader())
                    {
                        do
                        {
                            if (reader.FieldCount > 0)
                            {
                                results.Add(ResultSet(reader, out long rows));
                                commands.Add(CmdSelect);
                                counts.Add(rows);
                            }
                        } while (reader.NextResult());
                        reader.Close();
                        affected = reader.RecordsAffected;
                    }
                    if (results.Count == 0 || affected > 0)
                    {
                        results.Add(new byte[0]);
                        commands.Add(CmdOther);
                        counts.Add(Math.Max(affected, 0));
                    }
                }
            }
            catch (Exception e) when (e is NpgsqlException || e is InvalidOperationException || e is InvalidCastException)
            {
                return ErrorReply(e.Message, inProc);
            }
            TokenWriter w = new TokenWriter();
            for (int i = 0; i < results.Count; i++)
            {
                bool more = inProc || i < results.Count - 1;
                w.Bytes(results[i]);
                w.Bytes(Done((byte)(inProc ? 0xFF : 0xFD), (ushort)(DoneCount | (more ? DoneMore : 0)), commands[i], counts[i]));
            }
            if (inProc)
            {
                w.Byte(0x79);
                // The return status is always 0, whereas SQL Server sends the procedure's own
                // return value.
                w.Int(0);
                w.Bytes(Done(0xFE, 0, 0, 0));
            }
            return w.ToArray();
        }

        private static byte[] ErrorReply(string text, bool inProc)
        {
            TokenWriter w = new TokenWriter();
            byte[] msg = Encoding.Unicode.GetBytes(text);
            byte[] server = Encoding.Unicode.GetBytes("SqlServerStandIn");
            w.Byte(0xAA);
            w.UShort((ushort)(4 + 1 + 1 + 2 + msg.Length + 1 + server.Length + 1 + 4));
            w.Int(50000);
            w.Byte(1);
            w.Byte(16);
            w.UShort((ushort)(msg.Length / 2));
            w.Bytes(msg);
            w.Byte((byte)(server.Length / 2));
            w.Bytes(server);
            w.Byte(0);
            w.Int(1);
            w.Bytes(Done((byte)(inProc ? 0xFE : 0xFD), DoneError, 0, 0));
            return w.ToArray();
        }

        private static byte[] Done(byte token, ushort status, ushort curCmd, long rows)
        {
            TokenWriter w = new TokenWriter();
            w.Byte(token);
            w.UShort(status);
            w.UShort(curCmd);
            w.Long(rows);
            return w.ToArray();
        }
        #endregion

        #region Results
        /// <summary>
        /// COLMETADATA and one ROW a row: text as nvarchar(max), integers as int or bigint,
        /// floating point as float, boolean as bit, timestamps as datetime.
        /// </summary>
        private static byte[] ResultSet(NpgsqlDataReader reader, out long rows)
        {
            TokenWriter w = new TokenWriter();
            int count = reader.FieldCount;
            TypeCode[] codes = new TypeCode[count];
            w.Byte(0x81);
            w.UShort((ushort)count);
            for (int i = 0; i < count; i++)
            {
                codes[i] = Type.GetTypeCode(reader.GetFieldType(i));
                w.Int(0);
                w.UShort(0x0009);
                switch (codes[i])
                {
                    case TypeCode.Byte:
                    case TypeCode.Int16:
                    case TypeCode.Int32: w.Byte(0x26); w.Byte(4); break;
                    case TypeCode.Int64: w.Byte(0x26); w.Byte(8); break;
                    case TypeCode.Single:
                    case TypeCode.Double:
                    // Decimal columns go out as float, so exact decimal values can lose digits.
                    // Every type not listed here, such as uuid, goes out as nvarchar(max) text
                    // rather than its SQL Server type.
                    case TypeCode.Decimal: w.Byte(0x6D); w.Byte(8); break;
                    case TypeCode.Boolean: w.Byte(0x68); w.Byte(1); break;
                    case TypeCode.DateTime: w.Byte(0x6F); w.Byte(8); break;
                    default: codes[i] = TypeCode.String; w.Byte(0xE7); w.UShort(0xFFFF); w.Bytes(Collation); break;
                }
                string name = reader.GetName(i);
                w.Byte((byte)name.Length);
                w.Bytes(Encoding.Unicode.GetBytes(name));
            }
            rows = 0;
            while (reader.Read())
            {
                rows++;
                w.Byte(0xD1);
                for (int i = 0; i < count; i++)
                {
                    object value = reader.GetValue(i);
                    bool isNull = value is DBNull;
                    switch (codes[i])
                    {
                        case TypeCode.Byte:
                        case TypeCode.Int16:
                        case TypeCode.Int32: w.Byte((byte)(isNull ? 0 : 4)); if (!isNull) w.Int(Convert.ToInt32(value)); break;
                        case TypeCode.Int64: w.Byte((byte)(isNull ? 0 : 8)); if (!isNull) w.Long(Convert.ToInt64(value)); break;
                        case TypeCode.Single:
                        case TypeCode.Double:
                        case TypeCode.Decimal: w.Byte((byte)(isNull ? 0 : 8)); if (!isNull) w.Double(Convert.ToDouble(value)); break;
                        case TypeCode.Boolean: w.Byte((byte)(isNull ? 0 : 1)); if (!isNull) w.Byte((byte)((bool)value ? 1 : 0)); break;
                        case TypeCode.DateTime: w.Byte((byte)(isNull ? 0 : 8)); if (!isNull) w.DateTime((DateTime)value); break;
                        default: w.Plp(isNull ? null : Encoding.Unicode.GetBytes(Convert.ToString(value))); break;
                    }
                }
            }
            return w.ToArray();
        }
        #endregion

        /// <summary>
        /// Reads the parts of an RPC request.
        /// </summary>
        private class TdsReader
        {
            private readonly byte[] data;
            private int pos;

            internal TdsReader(byte[] data, int pos)
            {
                this.data = data;
                this.pos = pos;
            }
            internal bool End { get { return pos >= data.Length; } }
            internal byte Peek() { return data[pos]; }
            internal byte Byte() { return data[pos++]; }
            internal ushort UShort() { pos += 2; return BitConverter.ToUInt16(data, pos - 2); }
            internal byte[] Bytes(int n)
            {
                byte[] b = new byte[n];
                Array.Copy(data, pos, b, 0, n);
                pos += n;
                return b;
            }
            internal string Text(int chars) { return Encoding.Unicode.GetString(Bytes(chars * 2)); }

            /// <summary>
            /// One parameter: name, status, TYPE_INFO and value. A bit goes on as the integer 0 or 1.
            /// </summary>
            internal NpgsqlParameter Parameter()
            {
                string name = Text(Byte());
                // The status byte is read and ignored, so output parameters are never sent back as
                // SQL Server would send them.
                Byte();
                byte type = Byte();
                NpgsqlParameter p = new NpgsqlParameter();
                p.ParameterName = name;
                switch (type)
                {
                    case 0x26:
                        {
                            Byte();
                            byte[] b = Bytes(Byte());
                            p.NpgsqlDbType = b.Length == 8 ? NpgsqlDbType.Bigint : NpgsqlDbType.Integer;
                            p.Value = b.Length == 0 ? DBNull.Value : b.Length == 8 ? BitConverter.ToInt64(b, 0)
                                : b.Length == 4 ? BitConverter.ToInt32(b, 0) : b.Length == 2 ? BitConverter.ToInt16(b, 0) : (object)(int)b[0];
                            break;
                        }
                    case 0x6D:
                        {
                            Byte();
                            byte[] b = Bytes(Byte());
                            p.NpgsqlDbType = NpgsqlDbType.Double;
                            p.Value = b.Length == 0 ? DBNull.Value : b.Length == 4 ? BitConverter.ToSingle(b, 0) : (object)BitConverter.ToDouble(b, 0);
                            break;
                        }
                    case 0x68:
                        {
                            Byte();
                            byte[] b = Bytes(Byte());
                            p.NpgsqlDbType = NpgsqlDbType.Integer;
                            p.Value = b.Length == 0 ? DBNull.Value : (object)(b[0] != 0 ? 1 : 0);
                            break;
                        }
                    case 0x6F:
                        {
                            Byte();
                            byte[] b = Bytes(Byte());
                            p.NpgsqlDbType = NpgsqlDbType.Timestamp;
                            if (b.Length == 0)
                            {
                                p.Value = DBNull.Value;
                            }
                            else if (b.Length == 4)
                            {
                                p.Value = new DateTime(1900, 1, 1).AddDays(BitConverter.ToUInt16(b, 0)).AddMinutes(BitConverter.ToUInt16(b, 2));
                            }
                            else
                            {
                                p.Value = new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(b, 0))
                                    .AddTicks((long)Math.Round(BitConverter.ToInt32(b, 4) * (TimeSpan.TicksPerSecond / 300.0)));
                            }
                            break;
                        }
                    case 0xE7:
                    case 0xEF:
                    case 0xA7:
                    case 0xAF:
                        {
                            ushort max = UShort();
                            Bytes(5);
                            byte[] b = max == 0xFFFF ? Plp() : Short();
                            Encoding encoding = type == 0xE7 || type == 0xEF ? Encoding.Unicode : VarcharEncoding;
                            p.NpgsqlDbType = NpgsqlDbType.Text;
                            p.Value = b == null ? DBNull.Value : (object)encoding.GetString(b);
                            break;
                        }
                    case 0x63:
                    case 0x23:
                        {
                            Bytes(4);
                            Bytes(5);
                            int n = BitConverter.ToInt32(Bytes(4), 0);
                            p.NpgsqlDbType = NpgsqlDbType.Text;
                            p.Value = n < 0 ? DBNull.Value : (object)(type == 0x63 ? Encoding.Unicode : VarcharEncoding).GetString(Bytes(n));
                            break;
                        }
                    default:
                        // Types not handled above, such as decimal, money or uniqueidentifier
                        // parameters, are refused, though SQL Server accepts them.
                        throw new NotSupportedException("parameter type 0x" + type.ToString("X2") + " is not supported");
                }
                return p;
            }

            private byte[] Short()
            {
                ushort n = UShort();
                return n == 0xFFFF ? null : Bytes(n);
            }

            private byte[] Plp()
            {
                ulong total = BitConverter.ToUInt64(Bytes(8), 0);
                if (total == ulong.MaxValue)
                {
                    return null;
                }
                MemoryStream ms = new MemoryStream();
                while (true)
                {
                    int chunk = BitConverter.ToInt32(Bytes(4), 0);
                    if (chunk == 0)
                    {
                        return ms.ToArray();
                    }
                    ms.Write(Bytes(chunk), 0, chunk);
                }
            }
        }

        /// <summary>
        /// Writes tokens little-endian.
        /// </summary>
        private class TokenWriter
        {
            private readonly MemoryStream ms = new MemoryStream();
            private readonly BinaryWriter w;

            internal TokenWriter() { w = new BinaryWriter(ms); }
            internal void Byte(byte b) { w.Write(b); }
            internal void Bytes(byte[] b) { w.Write(b); }
            internal void UShort(ushort v) { w.Write(v); }
            internal void Int(int v) { w.Write(v); }
            internal void Long(long v) { w.Write(v); }
            internal void Double(double v) { w.Write(v); }
            internal byte[] ToArray() { w.Flush(); return ms.ToArray(); }

            internal void EnvChange(byte type, byte[] value, int valueLength)
            {
                Byte(0xE3);
                UShort((ushort)(1 + 1 + value.Length + 1));
                Byte(type);
                Byte((byte)valueLength);
                Bytes(value);
                Byte(0);
            }

            /// <summary>
            /// datetime: days since 1900-01-01, then three-hundredths of a second since midnight.
            /// </summary>
            internal void DateTime(DateTime d)
            {
                int days = (d.Date - new DateTime(1900, 1, 1)).Days;
                long ticks = (long)Math.Round(d.TimeOfDay.Ticks * 300.0 / TimeSpan.TicksPerSecond);
                if (ticks >= 300L * 86400)
                {
                    days++;
                    ticks = 0;
                }
                Int(days);
                Int((int)ticks);
            }

            internal void Plp(byte[] b)
            {
                if (b == null)
                {
                    Long(-1);
                    return;
                }
                Long(b.Length);
                if (b.Length > 0)
                {
                    Int(b.Length);
                    Bytes(b);
                }
                Int(0);
            }
        }
    }
}
