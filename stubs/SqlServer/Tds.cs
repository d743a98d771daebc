// Part of the SQL Server stand-in: reads and writes the TDS types and values that the program's
// SqlClient sends and reads (int, bit, float, decimal, datetime, strings, binary, table-valued).
using System;
using System.Collections.Generic;
using System.IO;
using System.Numerics;
using System.Text;

namespace SqlServerStandIn
{
    /// <summary>A TDS TYPE_INFO: the type byte and what follows it.</summary>
    class TypeInfo
    {
        public byte Type;
        public int Len;
        public byte Prec, Scale;
        public byte[] Collation;
        public List<TypeInfo> Columns;   // table-valued parameter
        public string TypeName;

        public bool Plp { get { return Len == 0xFFFF && (Type == 0xE7 || Type == 0xA7 || Type == 0xA5 || Type == 0xEF); } }
        public bool IsString { get { return Type == 0xE7 || Type == 0xEF || Type == 0xA7 || Type == 0xAF; } }
        public bool IsUnicode { get { return Type == 0xE7 || Type == 0xEF; } }

        public static readonly byte[] DefaultCollation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        /// <summary>The TDS type a result column of this CLR type goes out as.</summary>
        public static TypeInfo For(Type t, int scale, bool longText)
        {
            if (t == typeof(int)) return new TypeInfo { Type = 0x26, Len = 4 };
            if (t == typeof(long)) return new TypeInfo { Type = 0x26, Len = 8 };
            if (t == typeof(short)) return new TypeInfo { Type = 0x26, Len = 2 };
            if (t == typeof(bool)) return new TypeInfo { Type = 0x68, Len = 1 };
            if (t == typeof(double)) return new TypeInfo { Type = 0x6D, Len = 8 };
            if (t == typeof(float)) return new TypeInfo { Type = 0x6D, Len = 4 };
            if (t == typeof(decimal)) return new TypeInfo { Type = 0x6A, Len = 17, Prec = 38, Scale = (byte)scale };
            if (t == typeof(DateTime)) return new TypeInfo { Type = 0x6F, Len = 8 };
            if (t == typeof(byte[])) return new TypeInfo { Type = 0xA5, Len = 8000 };
            // Any other CLR type, Guid or TimeSpan for example, goes out as nvarchar text of the
            // value, where SQL Server would send its own type such as uniqueidentifier or time.
            return new TypeInfo { Type = 0xE7, Len = longText ? 0xFFFF : 8000, Collation = DefaultCollation };
        }
    }

    /// <summary>Reads a TDS message body.</summary>
    class TdsReader
    {
        readonly byte[] b;
        public int Pos;
        public TdsReader(byte[] data, int pos) { b = data; Pos = pos; }
        public bool More { get { return Pos < b.Length; } }
        public byte Peek() { return b[Pos]; }
        public byte U8() { return b[Pos++]; }
        public ushort U16() { ushort v = BitConverter.ToUInt16(b, Pos); Pos += 2; return v; }
        public int I32() { int v = BitConverter.ToInt32(b, Pos); Pos += 4; return v; }
        public uint U32() { uint v = BitConverter.ToUInt32(b, Pos); Pos += 4; return v; }
        public ulong U64() { ulong v = BitConverter.ToUInt64(b, Pos); Pos += 8; return v; }
        public byte[] Bytes(int n) { var r = new byte[n]; Array.Copy(b, Pos, r, 0, n); Pos += n; return r; }
        public string Ucs2(int chars) { string s = Encoding.Unicode.GetString(b, Pos, chars * 2); Pos += chars * 2; return s; }
        public string BVarChar() { return Ucs2(U8()); }

        public TypeInfo ReadTypeInfo()
        {
            var t = new TypeInfo { Type = U8() };
            switch (t.Type)
            {
                case 0x26: case 0x68: case 0x6D: case 0x6F: case 0x6E: case 0x24:
                    t.Len = U8(); break;
                case 0x6A: case 0x6C:
                    t.Len = U8(); t.Prec = U8(); t.Scale = U8(); break;
                case 0xE7: case 0xEF: case 0xA7: case 0xAF:
                    t.Len = U16(); t.Collation = Bytes(5); break;
                case 0xA5: case 0xAD:
                    t.Len = U16(); break;
                case 0x30: t.Len = 1; break;
                case 0x32: t.Len = 1; break;
                case 0x34: t.Len = 2; break;
                case 0x38: t.Len = 4; break;
                case 0x7F: t.Len = 8; break;
                case 0x3E: t.Len = 8; break;
                case 0x3D: t.Len = 8; break;
                case 0xF3:
                    BVarChar(); BVarChar(); t.TypeName = BVarChar();
                    ushort n = U16();
                    t.Columns = new List<TypeInfo>();
                    if (n != 0xFFFF)
                        for (int i = 0; i < n; i++) { U32(); U16(); t.Columns.Add(ReadTypeInfo()); BVarChar(); }
                    for (byte tok = U8(); tok != 0; tok = U8())
                    {
                        ushort c = U16();
                        Pos += c * (tok == 0x10 ? 3 : 2);
                    }
                    break;
                // A parameter of any type not listed here fails the whole request, where SQL
                // Server accepts it.
                default:
                    throw new NotSupportedException("TDS type 0x" + t.Type.ToString("X2"));
            }
            return t;
        }

        /// <summary>Reads one value; null for NULL; a table-valued parameter gives a list of rows.</summary>
        public object ReadValue(TypeInfo t)
        {
            int n;
            switch (t.Type)
            {
                case 0x30: return U8();
                case 0x32: return U8() != 0;
                case 0x34: return (short)U16();
                case 0x38: return I32();
                case 0x7F: return (long)U64();
                case 0x3E: return BitConverter.Int64BitsToDouble((long)U64());
                case 0x3D: return ReadDateTime(8);
                case 0x26:
                    n = U8();
                    if (n == 0) return null;
                    if (n == 1) return U8();
                    if (n == 2) return (short)U16();
                    if (n == 4) return I32();
                    return (long)U64();
                case 0x68:
                    n = U8();
                    return n == 0 ? null : (object)(U8() != 0);
                case 0x6D:
                    n = U8();
                    if (n == 0) return null;
                    if (n == 4) { float f = BitConverter.ToSingle(b, Pos); Pos += 4; return (double)f; }
                    return BitConverter.Int64BitsToDouble((long)U64());
                case 0x6F:
                    n = U8();
                    return n == 0 ? null : (object)ReadDateTime(n);
                case 0x6A: case 0x6C:
                    n = U8();
                    if (n == 0) return null;
                    bool positive = U8() == 1;
                    byte[] mag = Bytes(n - 1);
                    var big = new BigInteger(Concat(mag, new byte[] { 0 }));
                    int[] bits = decimal.GetBits((decimal)big);
                    return new decimal(bits[0], bits[1], bits[2], !positive, t.Scale);
                case 0xF3:
                    var rows = new List<object[]>();
                    while (U8() == 0x01)
                    {
                        var row = new object[t.Columns.Count];
                        for (int i = 0; i < row.Length; i++) row[i] = ReadValue(t.Columns[i]);
                        rows.Add(row);
                    }
                    return rows;
                default:
                    byte[] data;
                    if (t.Plp) data = ReadPlp();
                    else
                    {
                        ushort len = U16();
                        data = len == 0xFFFF ? null : Bytes(len);
                    }
                    if (data == null) return null;
                    if (t.IsUnicode) return Encoding.Unicode.GetString(data);
                    // Non-Unicode text is decoded as ISO-8859-1 whatever collation came with it,
                    // where SQL Server uses the collation's code page.
                    if (t.IsString) return Encoding.GetEncoding(28591).GetString(data);
                    return data;
            }
        }

        byte[] ReadPlp()
        {
            ulong total = U64();
            if (total == ulong.MaxValue) return null;
            var ms = new MemoryStream();
            for (uint chunk = U32(); chunk != 0; chunk = U32()) { ms.Write(b, Pos, (int)chunk); Pos += (int)chunk; }
            return ms.ToArray();
        }

        DateTime ReadDateTime(int n)
        {
            if (n == 4) { int days = U16(); int mins = U16(); return new DateTime(1900, 1, 1).AddDays(days).AddMinutes(mins); }
            int d = I32(); uint ticks = U32();
            return new DateTime(1900, 1, 1).AddDays(d).AddTicks((long)Math.Round(ticks * 10000000.0 / 300));
        }

        static byte[] Concat(byte[] a, byte[] c) { var r = new byte[a.Length + c.Length]; a.CopyTo(r, 0); c.CopyTo(r, a.Length); return r; }
    }

    /// <summary>Writes TDS tokens into a message body.</summary>
    class TdsWriter
    {
        public readonly MemoryStream S = new MemoryStream();
        public void U8(int v) { S.WriteByte((byte)v); }
        public void U16(int v) { U8(v); U8(v >> 8); }
        public void I32(int v) { S.Write(BitConverter.GetBytes(v), 0, 4); }
        public void I64(long v) { S.Write(BitConverter.GetBytes(v), 0, 8); }
        public void Raw(byte[] v) { S.Write(v, 0, v.Length); }
        public void BVarChar(string s) { U8(s.Length); Raw(Encoding.Unicode.GetBytes(s)); }
        public void UsVarChar(string s) { U16(s.Length); Raw(Encoding.Unicode.GetBytes(s)); }

        public void TypeInfo(TypeInfo t)
        {
            U8(t.Type);
            switch (t.Type)
            {
                case 0x6A: case 0x6C: U8(t.Len); U8(t.Prec); U8(t.Scale); break;
                case 0xE7: case 0xEF: case 0xA7: case 0xAF: U16(t.Len); Raw(t.Collation ?? SqlServerStandIn.TypeInfo.DefaultCollation); break;
                case 0xA5: case 0xAD: U16(t.Len); break;
                default: U8(t.Len); break;
            }
        }

        /// <summary>Writes a value (null for NULL) in the format of the type given.</summary>
        public void Value(TypeInfo t, object v)
        {
            if (v is DBNull) v = null;
            switch (t.Type)
            {
                case 0x26:
                    if (v == null) { U8(0); return; }
                    U8(t.Len);
                    long l = Convert.ToInt64(v);
                    if (t.Len == 1) U8((int)l); else if (t.Len == 2) U16((int)l); else if (t.Len == 4) I32((int)l); else I64(l);
                    return;
                case 0x68:
                    if (v == null) { U8(0); return; }
                    U8(1); U8(Convert.ToBoolean(v) ? 1 : 0); return;
                case 0x6D:
                    if (v == null) { U8(0); return; }
                    U8(t.Len);
                    if (t.Len == 4) Raw(BitConverter.GetBytes(Convert.ToSingle(v))); else I64(BitConverter.DoubleToInt64Bits(Convert.ToDouble(v)));
                    return;
                case 0x6F:
                    if (v == null) { U8(0); return; }
                    DateTime dt = Convert.ToDateTime(v);
                    int days = (dt.Date - new DateTime(1900, 1, 1)).Days;
                    long ticks = (long)Math.Round(dt.TimeOfDay.Ticks * 300.0 / 10000000);
                    if (ticks >= 25920000) { days++; ticks = 0; }
                    if (t.Len == 4) { U8(4); U16(days); U16((int)(dt.TimeOfDay.TotalMinutes)); return; }
                    U8(8); I32(days); I32((int)ticks); return;
                case 0x6A: case 0x6C:
                    if (v == null) { U8(0); return; }
                    decimal d = Convert.ToDecimal(v);
                    int[] bits = decimal.GetBits(d);
                    int sc = (bits[3] >> 16) & 0xFF;
                    var mag = new BigInteger((uint)bits[0]) | (new BigInteger((uint)bits[1]) << 32) | (new BigInteger((uint)bits[2]) << 64);
                    mag = t.Scale >= sc ? mag * BigInteger.Pow(10, t.Scale - sc) : mag / BigInteger.Pow(10, sc - t.Scale);
                    byte[] mb = mag.ToByteArray();
                    int n = t.Len - 1;
                    U8(t.Len); U8(d < 0 ? 0 : 1);
                    for (int i = 0; i < n; i++) U8(i < mb.Length ? mb[i] : 0);
                    return;
                default:
                    byte[] data = null;
                    if (v != null)
                        data = v as byte[] ?? (t.IsUnicode ? Encoding.Unicode.GetBytes(Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture))
                                                           : Encoding.GetEncoding(28591).GetBytes(Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture)));
                    if (t.Plp)
                    {
                        if (data == null) { I64(-1); return; }
                        I64(data.Length);
                        if (data.Length > 0) { I32(data.Length); Raw(data); }
                        I32(0);
                        return;
                    }
                    if (data == null) { U16(0xFFFF); return; }
                    if (data.Length > t.Len) Array.Resize(ref data, t.Len);
                    U16(data.Length); Raw(data);
                    return;
            }
        }

        public void Done(byte token, int status, int curCmd, long rows)
        {
            U8(token); U16(status); U16(curCmd); I64(rows);
        }

        public void Error(int number, string message, string proc)
        {
            var e = new TdsWriter();
            e.I32(number); e.U8(1); e.U8(16); e.UsVarChar(message); e.BVarChar("stand-in"); e.BVarChar(proc ?? ""); e.I32(1);
            byte[] body = e.S.ToArray();
            U8(0xAA); U16(body.Length); Raw(body);
        }

        public void EnvChange(int type, byte[] newValue, byte[] oldValue)
        {
            U8(0xE3); U16(1 + newValue.Length + oldValue.Length); U8(type); Raw(newValue); Raw(oldValue);
        }
    }
}
