/*
 * Writes any value as JSON text by dispatching on its type recursively. Strings, UTF-8 byte
 * arrays, chars and enums become quoted strings, and numbers are written in the invariant culture.
 * Dictionaries become objects, and other enumerables become arrays.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text;

/// <summary>
/// デバッグ表示用のJSON文字列化.
/// MsgPack から読んだ値(文字列は byte[]、配列は object[])もそのまま文字列にできる.
/// </summary>
public static class NewJSON
{
	/// <summary>
	/// 値をJSON文字列にする.
	/// </summary>
	public static string JsonEncode(object value)
	{
		var sb = new StringBuilder();
		Encode(value, sb);
		return sb.ToString();
	}

	static void Encode(object value, StringBuilder sb)
	{
		if (value == null)
		{
			sb.Append("null");
		}
		else if (value is string)
		{
			// Strings and byte arrays are checked before IEnumerable, because otherwise they would
			// be written as arrays of chars or numbers.
			EncodeString((string)value, sb);
		}
		else if (value is byte[])
		{
			// MsgPack の raw は UTF-8 文字列として出す
			EncodeString(Encoding.UTF8.GetString((byte[])value), sb);
		}
		else if (value is bool)
		{
			sb.Append((bool)value ? "true" : "false");
		}
		else if (value is char || value is Enum)
		{
			EncodeString(value.ToString(), sb);
		}
		else if (value is IConvertible)
		{
			// After bool, char and enum are handled, this branch takes numbers and other
			// convertibles such as DateTime. The invariant culture keeps a decimal point, so 1.5
			// is written as 1.5 and never as 1,5.
			sb.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
		}
		else if (value is IDictionary)
		{
			var dic = (IDictionary)value;
			sb.Append('{');
			bool first = true;
			foreach (DictionaryEntry entry in dic)
			{
				if (!first) sb.Append(',');
				first = false;
				// Keys are converted to strings, so an integer key 3 becomes "3".
				EncodeString(Convert.ToString(entry.Key, CultureInfo.InvariantCulture), sb);
				sb.Append(':');
				Encode(entry.Value, sb);
			}
			sb.Append('}');
		}
		else if (value is IEnumerable)
		{
			sb.Append('[');
			bool first = true;
			foreach (object item in (IEnumerable)value)
			{
				if (!first) sb.Append(',');
				first = false;
				Encode(item, sb);
			}
			sb.Append(']');
		}
		else
		{
			EncodeString(value.ToString(), sb);
		}
	}

	static void EncodeString(string s, StringBuilder sb)
	{
		sb.Append('"');
		foreach (char c in s)
		{
			switch (c)
			{
			case '"': sb.Append("\\\""); break;
			case '\\': sb.Append("\\\\"); break;
			case '\n': sb.Append("\\n"); break;
			case '\r': sb.Append("\\r"); break;
			case '\t': sb.Append("\\t"); break;
			default:
				if (c < 0x20)
				{
					sb.Append("\\u").Append(((int)c).ToString("x4"));
				}
				else
				{
					sb.Append(c);
				}
				break;
			}
		}
		sb.Append('"');
	}
}
