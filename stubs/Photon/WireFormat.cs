// Small working replacement of the Photon client, written from the callers: its own simple wire
// format (not Photon's). Public, because the game server stand-in speaks it too.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace ExitGames.Client.Photon
{
    /// <summary>
    /// Turns a WireMessage into one length-prefixed frame and back: Frame writes kind, code, return
    /// code, text, parameters, data, reliable flag and receivers in a fixed order behind a 4-byte
    /// length filled in last, and ReadMessage reads them in that same order, so a field added to
    /// one must go in the other at the same place. ReadMessage gives null when the stream ends,
    /// even mid-frame, and throws for a length below zero or above 64 MiB. WriteValue and ReadValue
    /// recurse through arrays, Hashtables and dictionaries with one tag byte per value. Describe
    /// sorts entries, so equal tables give equal text.
    /// </summary>
    public enum WireKind : byte
    {
        /// <summary>Client to server, first message: Text is the application name.</summary>
        Connect = 1,
        /// <summary>Client to server: Code and Parameters of an OpCustom.</summary>
        Operation = 2,
        /// <summary>Client to server: Code, Data and Receivers of an OpRaiseEvent.</summary>
        RaiseEvent = 3,
        /// <summary>Server to client: Code, ReturnCode, Text (debug message) and Parameters.</summary>
        Response = 4,
        /// <summary>Server to client: Code and Parameters of an event.</summary>
        Event = 5,
    }

    /// <summary>One framed message in either direction; unused fields stay at their defaults.</summary>
    public sealed class WireMessage
    {
        public WireKind Kind;
        public byte Code;
        public short ReturnCode;
        public string Text;
        public Dictionary<byte, object> Parameters;
        public Hashtable Data;
        public bool Reliable;
        public byte Receivers;
    }

    /// <summary>
    /// Frames are a 4-byte little-endian length and a body. Values carry a one-byte type tag, so a
    /// read gives back exactly the CLR type written (int stays int, byte stays byte). Enums are
    /// written as their underlying integer type; any other unlisted type throws NotSupportedException.
    /// </summary>
    public static class WireFormat
    {
        private const int MaxFrame = 64 * 1024 * 1024;

        private enum Tag : byte
        {
            Null, Byte, Short, Int, Long, Float, Double, Bool, String,
            ByteArray, ShortArray, IntArray, LongArray, FloatArray, DoubleArray, BoolArray, StringArray,
            ObjectArray, Hashtable, ByteDictionary, IntIntDictionary,
        }

        public static void WriteMessage(Stream stream, WireMessage message)
        {
            byte[] frame = Frame(message);
            stream.Write(frame, 0, frame.Length);
            stream.Flush();
        }

        /// <summary>The message as one frame, length included, ready to write.</summary>
        public static byte[] Frame(WireMessage message)
        {
            MemoryStream body = new MemoryStream();
            BinaryWriter w = new BinaryWriter(body, Encoding.UTF8);
            w.Write(0);
            w.Write((byte)message.Kind);
            w.Write(message.Code);
            w.Write(message.ReturnCode);
            WriteValue(w, message.Text);
            WriteValue(w, message.Parameters);
            WriteValue(w, message.Data);
            w.Write(message.Reliable);
            w.Write(message.Receivers);
            w.Flush();
            byte[] frame = body.ToArray();
            BitConverter.TryWriteBytes(new Span<byte>(frame, 0, 4), frame.Length - 4);
            return frame;
        }

        /// <summary>Blocks for one whole message; null when the stream ends.</summary>
        public static WireMessage ReadMessage(Stream stream)
        {
            byte[] head = ReadExactly(stream, 4);
            if (head == null)
            {
                return null;
            }
            int length = BitConverter.ToInt32(head, 0);
            if (length < 0 || length > MaxFrame)
            {
                throw new InvalidDataException("bad frame length " + length);
            }
            byte[] body = ReadExactly(stream, length);
            if (body == null)
            {
                return null;
            }
            BinaryReader r = new BinaryReader(new MemoryStream(body), Encoding.UTF8);
            WireMessage message = new WireMessage();
            message.Kind = (WireKind)r.ReadByte();
            message.Code = r.ReadByte();
            message.ReturnCode = r.ReadInt16();
            message.Text = (string)ReadValue(r);
            message.Parameters = (Dictionary<byte, object>)ReadValue(r);
            message.Data = (Hashtable)ReadValue(r);
            message.Reliable = r.ReadBoolean();
            message.Receivers = r.ReadByte();
            return message;
        }

        public static void WriteValue(BinaryWriter w, object value)
        {
            if (value != null && value.GetType().IsEnum)
            {
                value = Convert.ChangeType(value, Enum.GetUnderlyingType(value.GetType()), CultureInfo.InvariantCulture);
            }
            switch (value)
            {
                case null: w.Write((byte)Tag.Null); break;
                case byte v: w.Write((byte)Tag.Byte); w.Write(v); break;
                case short v: w.Write((byte)Tag.Short); w.Write(v); break;
                case int v: w.Write((byte)Tag.Int); w.Write(v); break;
                case long v: w.Write((byte)Tag.Long); w.Write(v); break;
                case float v: w.Write((byte)Tag.Float); w.Write(v); break;
                case double v: w.Write((byte)Tag.Double); w.Write(v); break;
                case bool v: w.Write((byte)Tag.Bool); w.Write(v); break;
                case string v: w.Write((byte)Tag.String); w.Write(v); break;
                case byte[] v: w.Write((byte)Tag.ByteArray); w.Write(v.Length); w.Write(v); break;
                case short[] v: WriteArray(w, Tag.ShortArray, v, x => w.Write(x)); break;
                case int[] v: WriteArray(w, Tag.IntArray, v, x => w.Write(x)); break;
                case long[] v: WriteArray(w, Tag.LongArray, v, x => w.Write(x)); break;
                case float[] v: WriteArray(w, Tag.FloatArray, v, x => w.Write(x)); break;
                case double[] v: WriteArray(w, Tag.DoubleArray, v, x => w.Write(x)); break;
                case bool[] v: WriteArray(w, Tag.BoolArray, v, x => w.Write(x)); break;
                case string[] v: WriteArray(w, Tag.StringArray, v, x => WriteValue(w, x)); break;
                case object[] v: WriteArray(w, Tag.ObjectArray, v, x => WriteValue(w, x)); break;
                case System.Collections.Hashtable v: WritePairs(w, Tag.Hashtable, v.Count, v.Cast<DictionaryEntry>().Select(e => (e.Key, e.Value))); break;
                case Dictionary<byte, object> v: WritePairs(w, Tag.ByteDictionary, v.Count, v.Select(e => ((object)e.Key, e.Value))); break;
                case Dictionary<int, int> v: WritePairs(w, Tag.IntIntDictionary, v.Count, v.Select(e => ((object)e.Key, (object)e.Value))); break;
                default: throw new NotSupportedException("cannot send a value of type " + value.GetType().FullName);
            }
        }

        public static object ReadValue(BinaryReader r)
        {
            Tag tag = (Tag)r.ReadByte();
            switch (tag)
            {
                case Tag.Null: return null;
                case Tag.Byte: return r.ReadByte();
                case Tag.Short: return r.ReadInt16();
                case Tag.Int: return r.ReadInt32();
                case Tag.Long: return r.ReadInt64();
                case Tag.Float: return r.ReadSingle();
                case Tag.Double: return r.ReadDouble();
                case Tag.Bool: return r.ReadBoolean();
                case Tag.String: return r.ReadString();
                case Tag.ByteArray: return r.ReadBytes(r.ReadInt32());
                case Tag.ShortArray: return ReadArray(r, r.ReadInt16);
                case Tag.IntArray: return ReadArray(r, r.ReadInt32);
                case Tag.LongArray: return ReadArray(r, r.ReadInt64);
                case Tag.FloatArray: return ReadArray(r, r.ReadSingle);
                case Tag.DoubleArray: return ReadArray(r, r.ReadDouble);
                case Tag.BoolArray: return ReadArray(r, r.ReadBoolean);
                case Tag.StringArray: return ReadArray(r, () => (string)ReadValue(r));
                case Tag.ObjectArray: return ReadArray(r, () => ReadValue(r));
                case Tag.Hashtable:
                {
                    Hashtable table = new Hashtable();
                    ReadPairs(r, (k, v) => table[k] = v);
                    return table;
                }
                case Tag.ByteDictionary:
                {
                    Dictionary<byte, object> dict = new Dictionary<byte, object>();
                    ReadPairs(r, (k, v) => dict[(byte)k] = v);
                    return dict;
                }
                case Tag.IntIntDictionary:
                {
                    Dictionary<int, int> dict = new Dictionary<int, int>();
                    ReadPairs(r, (k, v) => dict[(int)k] = (int)v);
                    return dict;
                }
                default: throw new InvalidDataException("unknown value tag " + (byte)tag);
            }
        }

        /// <summary>
        /// Readable text with types, for logs and for comparing values: int:5, byte:1,
        /// string:"a", int[]:[1,2], hashtable:{byte:1=int:2}, dict:{0=string:"x"}.
        /// </summary>
        public static string Describe(object value)
        {
            if (value != null && value.GetType().IsEnum)
            {
                value = Convert.ChangeType(value, Enum.GetUnderlyingType(value.GetType()), CultureInfo.InvariantCulture);
            }
            switch (value)
            {
                case null: return "null";
                case string v: return "string:\"" + v + "\"";
                case float v: return "float:" + v.ToString("R", CultureInfo.InvariantCulture);
                case double v: return "double:" + v.ToString("R", CultureInfo.InvariantCulture);
                case bool v: return v ? "bool:true" : "bool:false";
                case System.Collections.Hashtable v: return "hashtable:{" + string.Join(", ", v.Cast<DictionaryEntry>().Select(e => Describe(e.Key) + "=" + Describe(e.Value)).OrderBy(s => s, StringComparer.Ordinal)) + "}";
                case Dictionary<byte, object> v: return "dict:{" + string.Join(", ", v.OrderBy(e => e.Key).Select(e => e.Key + "=" + Describe(e.Value))) + "}";
                case Dictionary<int, int> v: return "intdict:{" + string.Join(", ", v.OrderBy(e => e.Key).Select(e => e.Key + "=" + e.Value)) + "}";
                case Array v: return TypeName(v.GetType().GetElementType()) + "[]:[" + string.Join(",", v.Cast<object>().Select(x => x is string || x == null || v is object[] ? Describe(x) : x is bool b ? (b ? "true" : "false") : Convert.ToString(x, CultureInfo.InvariantCulture))) + "]";
                default: return TypeName(value.GetType()) + ":" + Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }

        private static string TypeName(Type type)
        {
            return type == typeof(byte) ? "byte" : type == typeof(short) ? "short" : type == typeof(int) ? "int"
                : type == typeof(long) ? "long" : type == typeof(float) ? "float" : type == typeof(double) ? "double"
                : type == typeof(bool) ? "bool" : type == typeof(string) ? "string" : type == typeof(object) ? "object" : type.Name;
        }

        private static void WriteArray<T>(BinaryWriter w, Tag tag, T[] items, Action<T> write)
        {
            w.Write((byte)tag);
            w.Write(items.Length);
            foreach (T item in items)
            {
                write(item);
            }
        }

        private static T[] ReadArray<T>(BinaryReader r, Func<T> read)
        {
            T[] items = new T[r.ReadInt32()];
            for (int i = 0; i < items.Length; i++)
            {
                items[i] = read();
            }
            return items;
        }

        private static void WritePairs(BinaryWriter w, Tag tag, int count, IEnumerable<(object Key, object Value)> pairs)
        {
            w.Write((byte)tag);
            w.Write(count);
            foreach ((object key, object value) in pairs)
            {
                WriteValue(w, key);
                WriteValue(w, value);
            }
        }

        private static void ReadPairs(BinaryReader r, Action<object, object> add)
        {
            int count = r.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                object key = ReadValue(r);
                add(key, ReadValue(r));
            }
        }

        private static byte[] ReadExactly(Stream stream, int count)
        {
            byte[] buffer = new byte[count];
            int done = 0;
            while (done < count)
            {
                int n = stream.Read(buffer, done, count - done);
                if (n <= 0)
                {
                    return null;
                }
                done += n;
            }
            return buffer;
        }
    }
}
