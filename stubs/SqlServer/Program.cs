// Stands in for Microsoft SQL Server, which does not run on this machine. It listens on 127.0.0.1
// at the port given as the first argument (or SQLSERVER_PORT), speaks the part of TDS 7.4 that
// System.Data.SqlClient uses (PRELOGIN without encryption, LOGIN7, SQL batches and RPC calls of
// sp_executesql) and hands every statement, as written, to PostgreSQL through Npgsql at the
// connection string given as the second argument (or PG_CONNECTION). Every answer comes from
// PostgreSQL.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Npgsql;
using NpgsqlTypes;

namespace SqlServerStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string port = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("SQLSERVER_PORT");
            string pg = args.Length > 1 ? args[1] : Environment.GetEnvironmentVariable("PG_CONNECTION");
            if (string.IsNullOrEmpty(port) || string.IsNullOrEmpty(pg))
            {
                Console.Error.WriteLine("usage: SqlServer PORT PG_CONNECTION_STRING");
                return 2;
            }
            TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(port, CultureInfo.InvariantCulture));
            listener.Start();
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:" + port);
            while (true)
            {
                TdsSession session = new TdsSession(listener.AcceptTcpClient(), pg);
                new Thread(session.Run) { IsBackground = true }.Start();
            }
        }
    }

    /// <summary>One client connection, with its own PostgreSQL connection.</summary>
    internal sealed class TdsSession
    {
        private const byte SqlBatch = 0x01, Rpc = 0x03, Reply = 0x04, Attention = 0x06, Login7 = 0x10, PreLogin = 0x12;
        private const byte TokenDone = 0xFD, TokenDoneProc = 0xFE, TokenDoneInProc = 0xFF;
        private const ushort DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10, DoneAttention = 0x20;
        private const ushort CommandSelect = 0xC1;
        // LCID 0x0409, case-insensitive, sort order 52: SQL_Latin1_General_CP1_CI_AS.
        private static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        private readonly TcpClient client;
        private readonly NetworkStream stream;
        private readonly string pgConnectionString;
        private NpgsqlConnection pg;
        private int packetSize = 4096;
        private byte packetId;

        public TdsSession(TcpClient client, string pgConnectionString)
        {
            this.client = client;
            this.stream = client.GetStream();
            this.pgConnectionString = pgConnectionString;
        }

        public void Run()
        {
            try
            {
                byte type;
                byte[] message;
                while ((message = ReadMessage(out type)) != null)
                {
                    switch (type)
                    {
                        case PreLogin: Send(PreLoginReply()); break;
                        case Login7: Send(Login(message)); break;
                        case SqlBatch: Send(Execute(ReadBatch(message), null, false)); break;
                        case Rpc: Send(ExecuteRpc(message)); break;
                        // Nothing is cancelled here, unlike SQL Server, which stops the running
                        // batch: each request has already been answered before the next message is
                        // read, so the attention only gets its acknowledging DONE.
                        case Attention: Send(Done(TokenDone, DoneAttention, 0, 0)); break;
                        // Other message types, such as the transaction manager requests that
                        // SqlClient sends to begin or commit a transaction, get this error instead
                        // of being carried out as SQL Server would.
                        default: Send(Error(50000, 16, "TDS message type " + type + " is not supported", TokenDone)); break;
                    }
                }
            }
            catch (IOException)
            {
            }
            finally
            {
                if (pg != null) pg.Dispose();
                client.Close();
            }
        }

        // ---------------------------------------------------------------- packets

        private byte[] ReadMessage(out byte type)
        {
            MemoryStream message = new MemoryStream();
            byte[] header = new byte[8];
            type = 0;
            while (true)
            {
                if (!ReadFull(header, header.Length)) return null;
                type = header[0];
                byte[] payload = new byte[((header[2] << 8) | header[3]) - 8];
                if (!ReadFull(payload, payload.Length)) return null;
                message.Write(payload, 0, payload.Length);
                if ((header[1] & 0x01) != 0) return message.ToArray();
            }
        }

        private bool ReadFull(byte[] buffer, int count)
        {
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n == 0) return false;
                read += n;
            }
            return true;
        }

        private void Send(byte[] data)
        {
            int chunk = packetSize - 8;
            int offset = 0;
            do
            {
                int length = Math.Min(chunk, data.Length - offset);
                bool last = offset + length == data.Length;
                byte[] packet = new byte[length + 8];
                packet[0] = Reply;
                packet[1] = (byte)(last ? 0x01 : 0x00);
                packet[2] = (byte)((length + 8) >> 8);
                packet[3] = (byte)(length + 8);
                packet[5] = 0x33;
                packet[6] = ++packetId;
                Buffer.BlockCopy(data, offset, packet, 8, length);
                stream.Write(packet, 0, packet.Length);
                offset += length;
            } while (offset < data.Length);
        }

        // ---------------------------------------------------------------- login

        private static byte[] PreLoginReply()
        {
            // Options VERSION, ENCRYPTION, INSTOPT and MARS, then their data.
            byte[] data = { 11, 0, 0x0B, 0xB8, 0, 0, 0x02, 0x00, 0x00 };
            byte[][] options = { new byte[] { 0, 0, 6 }, new byte[] { 1, 6, 1 }, new byte[] { 2, 7, 1 }, new byte[] { 4, 8, 1 } };
            int tableLength = options.Length * 5 + 1;
            MemoryStream reply = new MemoryStream();
            foreach (byte[] option in options)
            {
                int offset = tableLength + option[1];
                reply.Write(new byte[] { option[0], (byte)(offset >> 8), (byte)offset, 0, option[2] }, 0, 5);
            }
            reply.WriteByte(0xFF);
            reply.Write(data, 0, data.Length);
            return reply.ToArray();
        }

        private byte[] Login(byte[] login)
        {
            packetSize = Math.Max(512, Math.Min(32767, BitConverter.ToInt32(login, 8)));
            // Unlike SQL Server, the login's user name and password are never read or checked, so
            // any login succeeds once PostgreSQL accepts the connection string.
            int databaseOffset = BitConverter.ToUInt16(login, 68), databaseLength = BitConverter.ToUInt16(login, 70);
            string database = databaseLength > 0 ? Encoding.Unicode.GetString(login, databaseOffset, databaseLength * 2) : "master";
            try
            {
                pg = new NpgsqlConnection(pgConnectionString);
                pg.Open();
            }
            catch (Exception e) when (e is NpgsqlException || e is SocketException || e is TimeoutException)
            {
                return Error(18456, 14, "Login failed: " + e.Message, TokenDone);
            }

            MemoryStream reply = new MemoryStream();
            BinaryWriter w = new BinaryWriter(reply);
            // The requested database is only echoed back, and every statement runs on the one
            // PostgreSQL connection, unlike SQL Server, which switches to that database or fails
            // the login.
            EnvChange(w, 1, VarChar(database), VarChar("master"));
            EnvChange(w, 7, VarByte(Collation), VarByte(new byte[0]));
            EnvChange(w, 2, VarChar("us_english"), VarChar(""));
            EnvChange(w, 4, VarChar(packetSize.ToString(CultureInfo.InvariantCulture)), VarChar("4096"));

            MemoryStream ack = new MemoryStream();
            ack.WriteByte(1);
            ack.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 }, 0, 4);
            byte[] name = VarChar("Microsoft SQL Server");
            ack.Write(name, 0, name.Length);
            ack.Write(new byte[] { 11, 0, 0x0B, 0xB8 }, 0, 4);
            w.Write((byte)0xAD);
            w.Write((ushort)ack.Length);
            w.Write(ack.ToArray());

            WriteDone(w, TokenDone, 0, 0, 0);
            return reply.ToArray();
        }

        private static void EnvChange(BinaryWriter w, byte type, byte[] newValue, byte[] oldValue)
        {
            w.Write((byte)0xE3);
            w.Write((ushort)(1 + newValue.Length + oldValue.Length));
            w.Write(type);
            w.Write(newValue);
            w.Write(oldValue);
        }

        private static byte[] VarChar(string s)
        {
            byte[] text = Encoding.Unicode.GetBytes(s);
            byte[] result = new byte[text.Length + 1];
            result[0] = (byte)s.Length;
            Buffer.BlockCopy(text, 0, result, 1, text.Length);
            return result;
        }

        private static byte[] VarByte(byte[] value)
        {
            byte[] result = new byte[value.Length + 1];
            result[0] = (byte)value.Length;
            Buffer.BlockCopy(value, 0, result, 1, value.Length);
            return result;
        }

        // ---------------------------------------------------------------- requests

        private static string ReadBatch(byte[] message)
        {
            int headers = BitConverter.ToInt32(message, 0);
            return Encoding.Unicode.GetString(message, headers, message.Length - headers);
        }

        private byte[] ExecuteRpc(byte[] message)
        {
            RequestReader r = new RequestReader(message, BitConverter.ToInt32(message, 0));
            ushort nameLength = r.UInt16();
            // Only sp_executesql is served, whether it is named or given by procedure ID 10. Any
            // other procedure gets error 2812 as an unknown one, even those SQL Server provides.
            string procedure = nameLength == 0xFFFF ? (r.UInt16() == 10 ? "sp_executesql" : "") : r.Unicode(nameLength * 2);
            r.UInt16();
            List<KeyValuePair<string, object>> parameters = new List<KeyValuePair<string, object>>();
            try
            {
                while (!r.AtEnd && r.Peek() != 0x80 && r.Peek() != 0xFF)
                {
                    string name = r.Unicode(r.Byte() * 2);
                    r.Byte();
                    parameters.Add(new KeyValuePair<string, object>(name, r.TypedValue()));
                }
            }
            catch (NotSupportedException e)
            {
                return Error(50000, 16, e.Message, TokenDoneProc);
            }
            if (!string.Equals(procedure, "sp_executesql", StringComparison.OrdinalIgnoreCase) || parameters.Count == 0)
                return Error(2812, 16, "Could not find stored procedure '" + procedure + "'.", TokenDoneProc);
            // The first two are the statement and the declaration of its parameters.
            string sql = Convert.ToString(parameters[0].Value, CultureInfo.InvariantCulture);
            return Execute(sql, parameters.GetRange(Math.Min(2, parameters.Count), Math.Max(0, parameters.Count - 2)), true);
        }

        private byte[] Execute(string sql, List<KeyValuePair<string, object>> parameters, bool inProcedure)
        {
            MemoryStream reply = new MemoryStream();
            BinaryWriter w = new BinaryWriter(reply);
            byte doneToken = inProcedure ? TokenDoneInProc : TokenDone;
            byte endToken = inProcedure ? TokenDoneProc : TokenDone;
            try
            {
                using (NpgsqlCommand cmd = new NpgsqlCommand(sql, pg))
                {
                    if (parameters != null)
                    {
                        foreach (KeyValuePair<string, object> p in parameters)
                        {
                            NpgsqlParameter parameter = new NpgsqlParameter(p.Key.TrimStart('@'), p.Value ?? DBNull.Value);
                            // Strings go untyped, so that PostgreSQL casts them to the column's type.
                            if (p.Value is string) parameter.NpgsqlDbType = NpgsqlDbType.Unknown;
                            cmd.Parameters.Add(parameter);
                        }
                    }
                    int affected;
                    using (NpgsqlDataReader reader = cmd.ExecuteReader())
                    {
                        do
                        {
                            if (reader.FieldCount == 0) continue;
                            ColumnKind[] kinds = WriteColumns(w, reader);
                            long rows = 0;
                            while (reader.Read())
                            {
                                WriteRow(w, reader, kinds);
                                rows++;
                            }
                            WriteDone(w, doneToken, DoneMore | DoneCount, CommandSelect, rows);
                        } while (reader.NextResult());
                        affected = reader.RecordsAffected;
                    }
                    ushort status = affected >= 0 ? DoneCount : (ushort)0;
                    if (inProcedure)
                    {
                        w.Write((byte)0x79);
                        w.Write(0);
                    }
                    WriteDone(w, endToken, status, 0, Math.Max(0, affected));
                }
                return reply.ToArray();
            }
            catch (PostgresException e)
            {
                // Every execution error is reported as number 50000 with severity 16 and carries
                // the PostgreSQL message and SQLSTATE, where SQL Server would give its own error
                // number for the fault.
                return Error(50000, 16, e.MessageText + " (" + e.SqlState + ")", endToken);
            }
            catch (Exception e) when (e is NpgsqlException || e is InvalidCastException || e is NotSupportedException || e is InvalidOperationException)
            {
                return Error(50000, 16, e.Message, endToken);
            }
        }

        // ---------------------------------------------------------------- results

        private enum ColumnKind { Int16, Int32, Int64, Bit, Float, DateTime, NVarChar }

        private static ColumnKind[] WriteColumns(BinaryWriter w, NpgsqlDataReader reader)
        {
            ColumnKind[] kinds = new ColumnKind[reader.FieldCount];
            w.Write((byte)0x81);
            w.Write((ushort)kinds.Length);
            for (int i = 0; i < kinds.Length; i++)
            {
                Type type = reader.GetFieldType(i);
                w.Write(0u);
                // Every column is flagged nullable, whatever PostgreSQL knows of it, unlike SQL
                // Server, which reports each column's real nullability.
                w.Write((ushort)0x0001);
                // Only these .NET types keep a numeric, bit or datetime column type. Decimal goes
                // out as an 8-byte float, losing what a double cannot hold, and any other type,
                // such as byte arrays or GUIDs, goes out as nvarchar(max) text, where SQL Server
                // would send each in its own type.
                if (type == typeof(short)) { kinds[i] = ColumnKind.Int16; w.Write((byte)0x26); w.Write((byte)2); }
                else if (type == typeof(int)) { kinds[i] = ColumnKind.Int32; w.Write((byte)0x26); w.Write((byte)4); }
                else if (type == typeof(long)) { kinds[i] = ColumnKind.Int64; w.Write((byte)0x26); w.Write((byte)8); }
                else if (type == typeof(bool)) { kinds[i] = ColumnKind.Bit; w.Write((byte)0x68); w.Write((byte)1); }
                else if (type == typeof(double) || type == typeof(float) || type == typeof(decimal)) { kinds[i] = ColumnKind.Float; w.Write((byte)0x6D); w.Write((byte)8); }
                else if (type == typeof(DateTime)) { kinds[i] = ColumnKind.DateTime; w.Write((byte)0x6F); w.Write((byte)8); }
                else { kinds[i] = ColumnKind.NVarChar; w.Write((byte)0xE7); w.Write((ushort)0xFFFF); w.Write(Collation); }
                w.Write(VarChar(reader.GetName(i)));
            }
            return kinds;
        }

        private static void WriteRow(BinaryWriter w, NpgsqlDataReader reader, ColumnKind[] kinds)
        {
            w.Write((byte)0xD1);
            for (int i = 0; i < kinds.Length; i++)
            {
                object value = reader.IsDBNull(i) ? null : reader.GetValue(i);
                if (kinds[i] == ColumnKind.NVarChar)
                {
                    if (value == null) { w.Write(ulong.MaxValue); continue; }
                    byte[] text = Encoding.Unicode.GetBytes(Convert.ToString(value, CultureInfo.InvariantCulture));
                    w.Write((ulong)text.Length);
                    if (text.Length > 0) { w.Write((uint)text.Length); w.Write(text); }
                    w.Write(0u);
                    continue;
                }
                if (value == null) { w.Write((byte)0); continue; }
                switch (kinds[i])
                {
                    case ColumnKind.Int16: w.Write((byte)2); w.Write(Convert.ToInt16(value)); break;
                    case ColumnKind.Int32: w.Write((byte)4); w.Write(Convert.ToInt32(value)); break;
                    case ColumnKind.Int64: w.Write((byte)8); w.Write(Convert.ToInt64(value)); break;
                    case ColumnKind.Bit: w.Write((byte)1); w.Write((byte)((bool)value ? 1 : 0)); break;
                    case ColumnKind.Float: w.Write((byte)8); w.Write(Convert.ToDouble(value, CultureInfo.InvariantCulture)); break;
                    case ColumnKind.DateTime:
                        DateTime time = (DateTime)value;
                        int days = (time.Date - new DateTime(1900, 1, 1)).Days;
                        long ticks = (long)Math.Round(time.TimeOfDay.TotalMilliseconds * 0.3);
                        if (ticks >= 25920000) { days++; ticks = 0; }
                        w.Write((byte)8); w.Write(days); w.Write((uint)ticks);
                        break;
                }
            }
        }

        private static void WriteDone(BinaryWriter w, byte token, ushort status, ushort command, long rows)
        {
            w.Write(token);
            w.Write(status);
            w.Write(command);
            w.Write((ulong)rows);
        }

        private static byte[] Done(byte token, ushort status, ushort command, long rows)
        {
            MemoryStream reply = new MemoryStream();
            WriteDone(new BinaryWriter(reply), token, status, command, rows);
            return reply.ToArray();
        }

        private static byte[] Error(int number, byte severity, string text, byte doneToken)
        {
            MemoryStream body = new MemoryStream();
            BinaryWriter b = new BinaryWriter(body);
            b.Write(number);
            b.Write((byte)1);
            b.Write(severity);
            b.Write((ushort)text.Length);
            b.Write(Encoding.Unicode.GetBytes(text));
            b.Write(VarChar("SqlServerStandIn"));
            b.Write(VarChar(""));
            b.Write(1);

            MemoryStream reply = new MemoryStream();
            BinaryWriter w = new BinaryWriter(reply);
            w.Write((byte)0xAA);
            w.Write((ushort)body.Length);
            w.Write(body.ToArray());
            WriteDone(w, doneToken, DoneError, 0, 0);
            return reply.ToArray();
        }
    }

    /// <summary>Reads the parameters of an RPC request.</summary>
    internal sealed class RequestReader
    {
        private readonly byte[] data;
        private int pos;

        public RequestReader(byte[] data, int pos)
        {
            this.data = data;
            this.pos = pos;
        }

        public bool AtEnd { get { return pos >= data.Length; } }

        public byte Peek() { return data[pos]; }

        public byte Byte() { return data[pos++]; }

        public ushort UInt16() { ushort v = BitConverter.ToUInt16(data, pos); pos += 2; return v; }

        public int Int32() { int v = BitConverter.ToInt32(data, pos); pos += 4; return v; }

        public byte[] Bytes(int count)
        {
            byte[] v = new byte[count];
            Buffer.BlockCopy(data, pos, v, 0, count);
            pos += count;
            return v;
        }

        public string Unicode(int byteCount) { return Encoding.Unicode.GetString(Bytes(byteCount)); }

        /// <summary>A parameter's TYPE_INFO and value, as a .NET value or null.</summary>
        public object TypedValue()
        {
            byte type = Byte();
            switch (type)
            {
                case 0x26: // INTN
                {
                    byte[] v = NullableFixedBytes();
                    switch (v.Length)
                    {
                        case 0: return null;
                        case 1: return (int)v[0];
                        case 2: return (int)BitConverter.ToInt16(v, 0);
                        case 4: return BitConverter.ToInt32(v, 0);
                        default: return BitConverter.ToInt64(v, 0);
                    }
                }
                case 0x68: // BITN
                {
                    byte[] v = NullableFixedBytes();
                    return v.Length == 0 ? null : (object)(v[0] != 0);
                }
                case 0x6D: // FLTN
                {
                    byte[] v = NullableFixedBytes();
                    if (v.Length == 0) return null;
                    return v.Length == 4 ? BitConverter.ToSingle(v, 0) : BitConverter.ToDouble(v, 0);
                }
                case 0x6F: // DATETIMN
                {
                    byte[] v = NullableFixedBytes();
                    if (v.Length == 0) return null;
                    if (v.Length == 4) return new DateTime(1900, 1, 1).AddDays(BitConverter.ToUInt16(v, 0)).AddMinutes(BitConverter.ToUInt16(v, 2));
                    return new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(v, 0)).AddMilliseconds(Math.Round(BitConverter.ToUInt32(v, 4) / 0.3));
                }
                case 0xE7: case 0xEF: // NVARCHAR, NCHAR
                case 0xA7: case 0xAF: // VARCHAR, CHAR
                {
                    ushort maxLength = UInt16();
                    // The five collation bytes are skipped, so non-Unicode text is always read as
                    // Latin-1, where SQL Server decodes it by that collation's code page.
                    Bytes(5);
                    byte[] v = maxLength == 0xFFFF ? Plp() : ShortLengthBytes();
                    if (v == null) return null;
                    return type == 0xE7 || type == 0xEF ? Encoding.Unicode.GetString(v) : Encoding.Latin1.GetString(v);
                }
                case 0x63: case 0x23: // NTEXT, TEXT
                {
                    Int32();
                    Bytes(5);
                    int length = Int32();
                    if (length < 0) return null;
                    byte[] v = Bytes(length);
                    return type == 0x63 ? Encoding.Unicode.GetString(v) : Encoding.Latin1.GetString(v);
                }
                default:
                    // Parameters of other types, such as decimal, binary, GUID or the newer date
                    // and time types, are refused with an error, where SQL Server accepts them.
                    throw new NotSupportedException("Parameter type 0x" + type.ToString("X2") + " is not supported by the stand-in.");
            }
        }

        /// <summary>The value of INTN, BITN, FLTN or DATETIMN: its size, then its length and bytes.</summary>
        private byte[] NullableFixedBytes()
        {
            Byte();
            return Bytes(Byte());
        }

        private byte[] ShortLengthBytes()
        {
            ushort length = UInt16();
            return length == 0xFFFF ? null : Bytes(length);
        }

        private byte[] Plp()
        {
            ulong total = BitConverter.ToUInt64(data, pos);
            pos += 8;
            if (total == ulong.MaxValue) return null;
            MemoryStream v = new MemoryStream();
            int chunk;
            while ((chunk = Int32()) != 0) v.Write(Bytes(chunk), 0, chunk);
            return v.ToArray();
        }
    }
}
