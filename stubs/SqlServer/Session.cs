// Part of the SQL Server stand-in: one client connection. It answers pre-login (no encryption) and
// login, runs each remote procedure call as the PostgreSQL function of the same name, SQL batches as
// they are, and transaction requests as BEGIN/COMMIT/ROLLBACK on its own PostgreSQL connection.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Text;
using Npgsql;
using NpgsqlTypes;

namespace SqlServerStandIn
{
    class Session
    {
        readonly TcpClient client;
        readonly Stream net;
        readonly string pgBase;
        NpgsqlConnection pg;
        long txId;
        bool inTx;

        public Session(TcpClient client, string pgBase)
        {
            this.client = client;
            net = client.GetStream();
            this.pgBase = pgBase;
        }

        public void Run()
        {
            try
            {
                byte type, status;
                for (byte[] msg = Read(out type, out status); msg != null; msg = Read(out type, out status))
                {
                    if ((status & 0x08) != 0 && inTx) EndTransaction("ROLLBACK");
                    var w = new TdsWriter();
                    try
                    {
                        switch (type)
                        {
                            case 0x12: PreLogin(w); break;
                            case 0x10: Login(msg, w); break;
                            case 0x03: Rpc(msg, w); break;
                            case 0x01: Batch(msg, w); break;
                            case 0x0E: TransactionRequest(msg, w); break;
                            case 0x06: w.Done(0xFD, 0x20, 0, 0); break;
                            default: throw new NotSupportedException("TDS request type " + type);
                        }
                    }
                    catch (Exception e) when (!(e is IOException))
                    {
                        // The client gets the error, as from SQL Server, and the connection stays.
                        w = new TdsWriter();
                        // Every failure outside login comes back as error 50000 with the
                        // exception's message, where SQL Server gives each condition its own
                        // number.
                        w.Error(type == 0x10 ? 18456 : 50000, e.Message, null);
                        w.Done(0xFD, 2, 0, 0);
                    }
                    Send(w.S.ToArray());
                }
            }
            catch (IOException) { }
            catch (Exception e) { Console.Error.WriteLine(e); }
            finally
            {
                if (pg != null) pg.Dispose();
                client.Close();
            }
        }

        byte[] Read(out byte type, out byte status)
        {
            var body = new MemoryStream();
            var h = new byte[8];
            type = status = 0;
            do
            {
                if (!ReadExact(h, 8)) return null;
                type = h[0]; status = h[1];
                int len = (h[2] << 8) | h[3];
                var p = new byte[len - 8];
                if (!ReadExact(p, p.Length)) return null;
                body.Write(p, 0, p.Length);
            } while ((h[1] & 0x01) == 0);
            return body.ToArray();
        }

        bool ReadExact(byte[] buf, int n)
        {
            for (int got = 0; got < n;)
            {
                int r = net.Read(buf, got, n - got);
                if (r <= 0) return false;
                got += r;
            }
            return true;
        }

        void Send(byte[] data)
        {
            const int max = 4096 - 8;
            byte id = 1;
            for (int off = 0; off < data.Length || off == 0; off += max)
            {
                int n = Math.Min(max, data.Length - off);
                var p = new byte[n + 8];
                p[0] = 0x04; p[1] = (byte)(off + n >= data.Length ? 1 : 0);
                p[2] = (byte)((n + 8) >> 8); p[3] = (byte)(n + 8); p[6] = id++;
                Array.Copy(data, off, p, 8, n);
                net.Write(p, 0, p.Length);
                if (n == 0) break;
            }
        }

        void PreLogin(TdsWriter w)
        {
            // Options: version, encryption (2 = not supported), instance, thread id, MARS.
            byte[][] data = { new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[0], new byte[] { 0 } };
            int off = data.Length * 5 + 1;
            for (int i = 0; i < data.Length; i++)
            {
                w.U8(i); w.U8(off >> 8); w.U8(off); w.U8(0); w.U8(data[i].Length);
                off += data[i].Length;
            }
            w.U8(0xFF);
            foreach (var d in data) w.Raw(d);
        }

        void Login(byte[] m, TdsWriter w)
        {
            // Only the database name is read from the login record. The user name and password go
            // unchecked, so any login succeeds once PostgreSQL opens that database, unlike SQL
            // Server, which refuses bad credentials with error 18456.
            var r = new TdsReader(m, 68);
            int dbOff = r.U16(), dbLen = r.U16();
            string db = Encoding.Unicode.GetString(m, dbOff, dbLen * 2);
            pg = new NpgsqlConnection(pgBase + ";Database=" + db);
            pg.Open();
            w.EnvChange(1, Var(db), Var("master"));
            w.EnvChange(7, Concat(new byte[] { 5 }, TypeInfo.DefaultCollation), new byte[] { 0 });
            var ack = new TdsWriter();
            ack.U8(1); ack.Raw(new byte[] { 0x74, 0, 0, 4 }); ack.BVarChar("Microsoft SQL Server"); ack.Raw(new byte[] { 15, 0, 0x07, 0xD0 });
            byte[] a = ack.S.ToArray();
            w.U8(0xAD); w.U16(a.Length); w.Raw(a);
            w.Done(0xFD, 0, 0, 0);
        }

        static byte[] Var(string s) { return Concat(new byte[] { (byte)s.Length }, Encoding.Unicode.GetBytes(s)); }
        static byte[] Concat(byte[] a, byte[] b) { var r = new byte[a.Length + b.Length]; a.CopyTo(r, 0); b.CopyTo(r, a.Length); return r; }

        class Param { public string Name; public bool Output; public TypeInfo Type; public object Value; public int Ordinal; }

        void Rpc(byte[] m, TdsWriter w)
        {
            var r = new TdsReader(m, BitConverter.ToInt32(m, 0));
            ushort nameLen = r.U16();
            string proc = nameLen == 0xFFFF ? "sp#" + r.U16() : r.Ucs2(nameLen);
            r.U16();
            var ps = new List<Param>();
            while (r.More && r.Peek() != 0x80 && r.Peek() != 0xFF)
            {
                var p = new Param { Ordinal = ps.Count, Name = r.BVarChar() };
                p.Output = (r.U8() & 0x01) != 0;
                p.Type = r.ReadTypeInfo();
                p.Value = r.ReadValue(p.Type);
                ps.Add(p);
            }
            // "dbo.Name" or "[dbo].[Name]" names the function Name.
            string fn = proc.Replace("[", "").Replace("]", "");
            fn = fn.Substring(fn.LastIndexOf('.') + 1).ToLowerInvariant();
            var sql = new StringBuilder("SELECT * FROM " + Quote(fn) + "(");
            var cmd = new NpgsqlCommand { Connection = pg };
            foreach (var p in ps)
            {
                if (cmd.Parameters.Count > 0) sql.Append(", ");
                // Each parameter becomes a named argument, e.g. [dbo].[GetUser] with @UserID calls
                // "getuser"("p_userid" => @a0). Values go as text of unknown type, so PostgreSQL
                // takes the types from the function's signature.
                sql.Append(Quote("p_" + p.Name.TrimStart('@').ToLowerInvariant()) + " => @a" + p.Ordinal);
                cmd.Parameters.Add(new NpgsqlParameter("a" + p.Ordinal, NpgsqlDbType.Unknown) { Value = (object)Text(p.Value) ?? DBNull.Value });
            }
            cmd.CommandText = sql.Append(")").ToString();
            int status = 0;
            var outputs = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            using (var rd = cmd.ExecuteReader())
            {
                var resultCols = new List<int>();
                var rows = new List<object[]>();
                while (rd.Read())
                {
                    var row = new object[rd.FieldCount];
                    rd.GetValues(row);
                    rows.Add(row);
                }
                // The return status stays 0 unless a return_value column is there.
                // Output-parameter columns are taken from the first row, and only the other
                // columns reach the client as a result set.
                for (int i = 0; i < rd.FieldCount; i++)
                {
                    string c = rd.GetName(i);
                    if (c == "return_value") { if (rows.Count > 0 && !(rows[0][i] is DBNull)) status = Convert.ToInt32(rows[0][i]); }
                    else if (ps.Exists(p => p.Output && "p_" + p.Name.TrimStart('@').ToLowerInvariant() == c)) { if (rows.Count > 0) outputs["@" + c.Substring(2)] = rows[0][i]; }
                    else resultCols.Add(i);
                }
                if (resultCols.Count > 0) WriteResult(w, rd, resultCols, rows);
            }
            w.U8(0x79); w.I32(status);
            foreach (var p in ps)
            {
                if (!p.Output) continue;
                object v;
                if (!outputs.TryGetValue(p.Name, out v)) v = p.Value;
                w.U8(0xAC); w.U16(p.Ordinal); w.BVarChar(p.Name); w.U8(1); w.I32(0); w.U16(1);
                w.TypeInfo(p.Type); w.Value(p.Type, v);
            }
            w.Done(0xFE, 0, 0xE0, 0);
        }

        void Batch(byte[] m, TdsWriter w)
        {
            int h = BitConverter.ToInt32(m, 0);
            string sql = Encoding.Unicode.GetString(m, h, m.Length - h);
            // The text goes to PostgreSQL unchanged, so a batch runs only if it is PostgreSQL SQL,
            // not T-SQL as on SQL Server.
            using (var rd = new NpgsqlCommand(sql, pg).ExecuteReader())
            {
                do
                {
                    var rows = new List<object[]>();
                    while (rd.Read()) { var row = new object[rd.FieldCount]; rd.GetValues(row); rows.Add(row); }
                    var cols = new List<int>();
                    for (int i = 0; i < rd.FieldCount; i++) cols.Add(i);
                    if (cols.Count > 0) WriteResult(w, rd, cols, rows);
                } while (rd.NextResult());
            }
            w.Done(0xFD, 0, 0xC1, 0);
        }

        void WriteResult(TdsWriter w, NpgsqlDataReader rd, List<int> cols, List<object[]> rows)
        {
            var types = new TypeInfo[cols.Count];
            w.U8(0x81); w.U16(cols.Count);
            for (int c = 0; c < cols.Count; c++)
            {
                Type t = rd.GetFieldType(cols[c]);
                int scale = 0;
                bool longText = false;
                foreach (var row in rows)
                {
                    object v = row[cols[c]];
                    if (v is decimal) scale = Math.Max(scale, (decimal.GetBits((decimal)v)[3] >> 16) & 0xFF);
                    if (v is string && ((string)v).Length > 4000) longText = true;
                }
                // Column types come from CLR types and the values seen, not from declared types as
                // in SQL Server. Decimals get precision 38 and the largest scale present, and text
                // becomes nvarchar(max) only when a value passes 4000 characters.
                types[c] = TypeInfo.For(t, scale, longText);
                w.I32(0); w.U16(1); w.TypeInfo(types[c]); w.BVarChar(rd.GetName(cols[c]));
            }
            foreach (var row in rows)
            {
                w.U8(0xD1);
                for (int c = 0; c < cols.Count; c++) w.Value(types[c], row[cols[c]]);
            }
            w.Done(0xFF, 0x11, 0xC1, rows.Count);
        }

        void TransactionRequest(byte[] m, TdsWriter w)
        {
            var r = new TdsReader(m, BitConverter.ToInt32(m, 0));
            int req = r.U16();
            if (req == 5)
            {
                int iso = r.U8();
                string level = iso == 1 ? " ISOLATION LEVEL READ UNCOMMITTED" : iso == 2 ? " ISOLATION LEVEL READ COMMITTED"
                    : iso == 3 || iso == 5 ? " ISOLATION LEVEL REPEATABLE READ" : iso == 4 ? " ISOLATION LEVEL SERIALIZABLE" : "";
                new NpgsqlCommand("BEGIN" + level, pg).ExecuteNonQuery();
                inTx = true;
                txId++;
                w.EnvChange(8, Concat(new byte[] { 8 }, BitConverter.GetBytes(txId)), new byte[] { 0 });
            }
            else if (req == 7 || req == 8)
            {
                EndTransaction(req == 7 ? "COMMIT" : "ROLLBACK");
                w.EnvChange(req == 7 ? 9 : 10, new byte[] { 0 }, Concat(new byte[] { 8 }, BitConverter.GetBytes(txId)));
            }
            w.Done(0xFD, 0, 0, 0);
        }

        void EndTransaction(string how)
        {
            inTx = false;
            new NpgsqlCommand(how, pg).ExecuteNonQuery();
        }

        static string Quote(string id) { return "\"" + id.Replace("\"", "\"\"") + "\""; }

        /// <summary>A value as PostgreSQL text input; a table-valued parameter as a JSON array of rows.</summary>
        static string Text(object v)
        {
            if (v == null) return null;
            if (v is bool) return (bool)v ? "true" : "false";
            if (v is DateTime) return ((DateTime)v).ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
            if (v is byte[]) return "\\x" + BitConverter.ToString((byte[])v).Replace("-", "");
            // A table-valued parameter reaches the function as one JSON text of arrays without
            // column names, e.g. rows (1,'a') and (2,NULL) give [[1,"a"],[2,null]].
            var rows = v as List<object[]>;
            if (rows == null) return Convert.ToString(v, CultureInfo.InvariantCulture);
            var sb = new StringBuilder("[");
            foreach (var row in rows)
            {
                if (sb.Length > 1) sb.Append(',');
                sb.Append('[');
                for (int i = 0; i < row.Length; i++)
                {
                    if (i > 0) sb.Append(',');
                    object c = row[i];
                    if (c == null) sb.Append("null");
                    else if (c is bool) sb.Append((bool)c ? "true" : "false");
                    else if (c is int || c is long || c is short || c is byte || c is decimal || c is double) sb.Append(Convert.ToString(c, CultureInfo.InvariantCulture));
                    else sb.Append(Json(Text(c)));
                }
                sb.Append(']');
            }
            return sb.Append(']').ToString();
        }

        static string Json(string s)
        {
            var sb = new StringBuilder("\"");
            foreach (char ch in s)
            {
                if (ch == '"' || ch == '\\') sb.Append('\\').Append(ch);
                else if (ch < 0x20) sb.Append("\\u").Append(((int)ch).ToString("x4"));
                else sb.Append(ch);
            }
            return sb.Append('"').ToString();
        }
    }
}
