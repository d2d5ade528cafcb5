// Stand-in for MiniJSON's Json (parsing and writing handed on to System.Text.Json).
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			if (json == null)
			{
				return null;
			}
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json))
				{
					return ToObject(doc.RootElement);
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		public static string Serialize(object obj)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				using (Utf8JsonWriter writer = new Utf8JsonWriter(stream))
				{
					Write(writer, obj);
				}
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		private static object ToObject(JsonElement e)
		{
			switch (e.ValueKind)
			{
			case JsonValueKind.Object:
				Dictionary<string, object> dict = new Dictionary<string, object>();
				foreach (JsonProperty p in e.EnumerateObject())
				{
					dict[p.Name] = ToObject(p.Value);
				}
				return dict;
			case JsonValueKind.Array:
				List<object> list = new List<object>();
				foreach (JsonElement item in e.EnumerateArray())
				{
					list.Add(ToObject(item));
				}
				return list;
			case JsonValueKind.String:
				return e.GetString();
			case JsonValueKind.Number:
				long l;
				if (e.TryGetInt64(out l))
				{
					return l;
				}
				return e.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
			}
		}

		private static void Write(Utf8JsonWriter writer, object value)
		{
			switch (value)
			{
			case null:
				writer.WriteNullValue();
				break;
			case string s:
				writer.WriteStringValue(s);
				break;
			case bool b:
				writer.WriteBooleanValue(b);
				break;
			case IDictionary dict:
				writer.WriteStartObject();
				foreach (DictionaryEntry entry in dict)
				{
					writer.WritePropertyName(entry.Key.ToString());
					Write(writer, entry.Value);
				}
				writer.WriteEndObject();
				break;
			case IList list:
				writer.WriteStartArray();
				foreach (object item in list)
				{
					Write(writer, item);
				}
				writer.WriteEndArray();
				break;
			case float f:
				// A NaN or infinite value makes the writer throw, where MiniJSON writes its text
				// form.
				writer.WriteNumberValue(f);
				break;
			case double d:
				writer.WriteNumberValue(d);
				break;
			case decimal m:
				writer.WriteNumberValue(m);
				break;
			case ulong u:
				writer.WriteNumberValue(u);
				break;
			case sbyte or byte or short or ushort or int or uint or long:
				writer.WriteNumberValue(System.Convert.ToInt64(value));
				break;
			default:
				writer.WriteStringValue(value.ToString());
				break;
			}
		}
	}
}
