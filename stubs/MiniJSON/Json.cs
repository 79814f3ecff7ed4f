// Stands in for MiniJSON (Json.Serialize/Deserialize), handing on to System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace MiniJSON
{
    public static class Json
    {
        /// <summary>Parses JSON text: objects become Dictionary&lt;string,object&gt;, arrays List&lt;object&gt;,
        /// integers long, other numbers double. Text that is not JSON gives null.</summary>
        public static object Deserialize(string json)
        {
            if (string.IsNullOrEmpty(json)) return null;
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
                    var dict = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject()) dict[p.Name] = ToObject(p.Value);
                    return dict;
                case JsonValueKind.Array:
                    var list = new List<object>();
                    foreach (JsonElement item in e.EnumerateArray()) list.Add(ToObject(item));
                    return list;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.TryGetInt64(out long l) ? (object)l : e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }

        /// <summary>Writes dictionaries, lists, strings, bools, numbers, chars, enums (as numbers) and null;
        /// any other object as its ToString(). Floats and doubles keep a fraction (5.0, not 5).</summary>
        public static string Serialize(object obj)
        {
            using (var stream = new MemoryStream())
            {
                using (var writer = new Utf8JsonWriter(stream))
                    Write(writer, obj);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        static void Write(Utf8JsonWriter w, object value)
        {
            if (value == null) { w.WriteNullValue(); return; }
            switch (Type.GetTypeCode(value.GetType()))
            {
                case TypeCode.Boolean: w.WriteBooleanValue((bool)value); return;
                case TypeCode.String:
                case TypeCode.Char: w.WriteStringValue(value.ToString()); return;
                case TypeCode.SByte:
                case TypeCode.Byte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64: w.WriteNumberValue(Convert.ToInt64(value)); return;
                case TypeCode.UInt64: w.WriteNumberValue(Convert.ToUInt64(value)); return;
                case TypeCode.Single: WriteReal(w, (float)value, ((float)value).ToString("R", CultureInfo.InvariantCulture)); return;
                // MiniJSON itself writes a whole float bare (5) and NaN unquoted; this stub writes
                // 5.0 and quotes NaN.
                case TypeCode.Double: WriteReal(w, (double)value, ((double)value).ToString("R", CultureInfo.InvariantCulture)); return;
            }
            // A decimal falls through to here and goes out as a string, while MiniJSON writes it
            // as a number.
            if (value is IDictionary dict)
            {
                w.WriteStartObject();
                foreach (DictionaryEntry entry in dict)
                {
                    w.WritePropertyName(entry.Key.ToString());
                    Write(w, entry.Value);
                }
                w.WriteEndObject();
            }
            else if (value is IList list)
            {
                w.WriteStartArray();
                foreach (object item in list) Write(w, item);
                w.WriteEndArray();
            }
            else
            {
                w.WriteStringValue(value.ToString());
            }
        }

        // JSON has no NaN or Infinity, so those go as strings; a whole number gets ".0" so that it reads back as a double.
        static void WriteReal(Utf8JsonWriter w, double d, string text)
        {
            if (double.IsNaN(d) || double.IsInfinity(d)) w.WriteStringValue(text);
            else w.WriteRawValue(text.IndexOfAny(new[] { '.', 'E', 'e' }) < 0 ? text + ".0" : text);
        }
    }
}
