// Stand-in for the old msgpack C# library's MsgPack.BoxingPacker (pack/unpack of boxed values): written from the calls in
// src/ (MsgPackHelper, LocalData, VersionManager, LocalPennantRoc ...); the wire work is NuGet MessagePack's reader/writer.
// Answers in the form the callers read: str and bin as byte[], arrays as object[], maps as Dictionary<object,object>,
// integers as boxed long (ulong above long.MaxValue), float32 as float, float64 as double.
// Pack writes a byte[] as an array of numbers, as any array (Tm_version_list_list.Unpack reads its byte fields back so).
using System;
using System.Buffers;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using MessagePack;

namespace MsgPack
{
	public class BoxingPacker
	{
		public byte[] Pack(object o)
		{
			var buffer = new ArrayBufferWriter<byte>();
			var writer = new MessagePackWriter(buffer);
			Write(ref writer, o);
			writer.Flush();
			return buffer.WrittenSpan.ToArray();
		}

		public object Unpack(byte[] buf)
		{
			var reader = new MessagePackReader(new ReadOnlyMemory<byte>(buf));
			return Read(ref reader);
		}

		static void Write(ref MessagePackWriter w, object o)
		{
			switch (o)
			{
				case null: w.WriteNil(); return;
				case string s: w.Write(s); return;
				case bool v: w.Write(v); return;
				case Enum e:
					if (Convert.GetTypeCode(e) == TypeCode.UInt64) w.Write(Convert.ToUInt64(e)); else w.Write(Convert.ToInt64(e));
					return;
				case sbyte v: w.Write((long)v); return;
				case byte v: w.Write((ulong)v); return;
				case short v: w.Write((long)v); return;
				case ushort v: w.Write((ulong)v); return;
				case char v: w.Write((ulong)v); return;
				case int v: w.Write((long)v); return;
				case uint v: w.Write((ulong)v); return;
				case long v: w.Write(v); return;
				case ulong v: w.Write(v); return;
				case float v: w.Write(v); return;
				case double v: w.Write(v); return;
				case IDictionary map:
					w.WriteMapHeader(map.Count);
					foreach (DictionaryEntry kv in map) { Write(ref w, kv.Key); Write(ref w, kv.Value); }
					return;
				case IList list:
					w.WriteArrayHeader(list.Count);
					foreach (var item in list) Write(ref w, item);
					return;
			}
			throw new ArgumentException("BoxingPacker cannot pack a value of type " + o.GetType().FullName);
		}

		static object Read(ref MessagePackReader r)
		{
			switch (r.NextMessagePackType)
			{
				case MessagePackType.Nil: r.ReadNil(); return null;
				case MessagePackType.Boolean: return r.ReadBoolean();
				case MessagePackType.Integer:
					if (r.NextCode == MessagePackCode.UInt64)
					{
						ulong u = r.ReadUInt64();
						return u <= long.MaxValue ? (object)(long)u : u;
					}
					return r.ReadInt64();
				case MessagePackType.Float:
					return r.NextCode == MessagePackCode.Float32 ? (object)r.ReadSingle() : r.ReadDouble();
				case MessagePackType.String:
					return r.ReadStringSequence()?.ToArray();
				case MessagePackType.Binary:
					return r.ReadBytes()?.ToArray();
				case MessagePackType.Array:
				{
					var arr = new object[r.ReadArrayHeader()];
					for (int i = 0; i < arr.Length; i++) arr[i] = Read(ref r);
					return arr;
				}
				case MessagePackType.Map:
				{
					int n = r.ReadMapHeader();
					var map = new Dictionary<object, object>(n);
					for (int i = 0; i < n; i++)
					{
						object key = Read(ref r);
						map[key] = Read(ref r);
					}
					return map;
				}
			}
			throw new InvalidDataException("BoxingPacker cannot unpack MsgPack type " + r.NextMessagePackType);
		}
	}
}
