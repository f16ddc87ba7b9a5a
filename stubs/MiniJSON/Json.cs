// Stand-in for MiniJSON.Json (MiniJSON, not available here), handing on to System.Text.Json: Deserialize gives
// Dictionary<string,object> / List<object> / string / long / double / bool / null (null for malformed text);
// Serialize writes dictionaries, lists, strings, numbers, bools and null (anything else as its ToString() string).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			if (json == null) return null;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json))
					return ToObject(doc.RootElement);
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static object ToObject(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> dict = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject()) dict[p.Name] = ToObject(p.Value);
					return dict;
				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach (JsonElement item in e.EnumerateArray()) list.Add(ToObject(item));
					return list;
				case JsonValueKind.String:
					return e.GetString();
				case JsonValueKind.Number:
					long l;
					if (e.TryGetInt64(out l)) return l;
					return e.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}

		public static string Serialize(object obj)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
					Write(writer, obj);
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		static void Write(Utf8JsonWriter w, object value)
		{
			if (value == null) { w.WriteNullValue(); return; }
			if (value is string s) { w.WriteStringValue(s); return; }
			if (value is bool b) { w.WriteBooleanValue(b); return; }
			if (value is char c) { w.WriteStringValue(c.ToString()); return; }
			if (value is IDictionary dict)
			{
				w.WriteStartObject();
				foreach (DictionaryEntry entry in dict)
				{
					w.WritePropertyName(Convert.ToString(entry.Key, CultureInfo.InvariantCulture));
					Write(w, entry.Value);
				}
				w.WriteEndObject();
				return;
			}
			if (value is IEnumerable items)
			{
				w.WriteStartArray();
				foreach (object item in items) Write(w, item);
				w.WriteEndArray();
				return;
			}
			switch (Type.GetTypeCode(value.GetType()))
			{
				case TypeCode.SByte: case TypeCode.Byte: case TypeCode.Int16: case TypeCode.UInt16:
				case TypeCode.Int32: case TypeCode.Int64:
					w.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
					return;
				case TypeCode.UInt32: case TypeCode.UInt64:
					w.WriteNumberValue(Convert.ToUInt64(value, CultureInfo.InvariantCulture));
					return;
				case TypeCode.Single: case TypeCode.Double:
					double d = Convert.ToDouble(value, CultureInfo.InvariantCulture);
					if (double.IsNaN(d) || double.IsInfinity(d)) w.WriteStringValue(d.ToString(CultureInfo.InvariantCulture));
					else if (value is float f) w.WriteNumberValue(f);
					else w.WriteNumberValue(d);
					return;
				case TypeCode.Decimal:
					w.WriteNumberValue((decimal)value);
					return;
			}
			w.WriteStringValue(Convert.ToString(value, CultureInfo.InvariantCulture));
		}
	}
}
