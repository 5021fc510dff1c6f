// Stand-in for MiniJSON's Json: the same object model (Dictionary<string, object>, List<object>, long, double,
// string, bool, null), parsed and written with System.Text.Json.
using System;
using System.Buffers;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace MiniJSON
{
    /// <summary>
    /// JSON text to and from plain .NET objects.
    /// </summary>
    public static class Json
    {
        /// <summary>
        /// Objects become Dictionary&lt;string, object&gt; (a repeated key keeps its last value), arrays
        /// List&lt;object&gt;, integers long (ulong above long's range), other numbers double. Invalid JSON or a
        /// null text gives null.
        /// </summary>
        public static object Deserialize(string json)
        {
            if (json == null)
            {
                return null;
            }
            try
            {
                using (JsonDocument document = JsonDocument.Parse(json))
                {
                    return ToObject(document.RootElement);
                }
            }
            catch (JsonException)
            {
                return null;
            }
            catch (FormatException)
            {
                return null;
            }
        }

        /// <summary>
        /// Writes IDictionary (keys by ToString()), IList, string, char, bool, null and numbers (floating ones in
        /// their shortest round-trip form, non-finite ones as strings); any other value as its ToString() string.
        /// </summary>
        public static string Serialize(object obj)
        {
            ArrayBufferWriter<byte> buffer = new ArrayBufferWriter<byte>();
            JsonWriterOptions options = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            using (Utf8JsonWriter writer = new Utf8JsonWriter(buffer, options))
            {
                Write(writer, obj);
            }
            return Encoding.UTF8.GetString(buffer.WrittenSpan);
        }

        private static object ToObject(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    Dictionary<string, object> dictionary = new Dictionary<string, object>();
                    foreach (JsonProperty property in element.EnumerateObject())
                    {
                        dictionary[property.Name] = ToObject(property.Value);
                    }
                    return dictionary;
                case JsonValueKind.Array:
                    List<object> list = new List<object>();
                    foreach (JsonElement item in element.EnumerateArray())
                    {
                        list.Add(ToObject(item));
                    }
                    return list;
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    long integer;
                    if (element.TryGetInt64(out integer))
                    {
                        return integer;
                    }
                    ulong large;
                    // An integer above long's range, such as 18446744073709551615, comes back as a
                    // ulong in this stub, while MiniJSON's long parse gives 0 for it.
                    if (element.TryGetUInt64(out large))
                    {
                        return large;
                    }
                    return element.GetDouble();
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
            if (value == null)
            {
                writer.WriteNullValue();
            }
            else if (value is string)
            {
                writer.WriteStringValue((string)value);
            }
            else if (value is bool)
            {
                writer.WriteBooleanValue((bool)value);
            }
            else if (value is IDictionary)
            {
                writer.WriteStartObject();
                foreach (DictionaryEntry entry in (IDictionary)value)
                {
                    writer.WritePropertyName(entry.Key.ToString());
                    Write(writer, entry.Value);
                }
                writer.WriteEndObject();
            }
            else if (value is IList)
            {
                writer.WriteStartArray();
                foreach (object item in (IList)value)
                {
                    Write(writer, item);
                }
                writer.WriteEndArray();
            }
            else if (value is char)
            {
                writer.WriteStringValue(value.ToString());
            }
            else if (value is float || value is double || value is decimal)
            {
                double number = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                if (double.IsNaN(number) || double.IsInfinity(number))
                {
                    // NaN and the infinities are written as quoted strings here, such as "NaN",
                    // while MiniJSON writes them bare.
                    writer.WriteStringValue(number.ToString(CultureInfo.InvariantCulture));
                }
                else if (value is float)
                {
                    writer.WriteRawValue(((float)value).ToString("R", CultureInfo.InvariantCulture));
                }
                else
                {
                    writer.WriteRawValue(number.ToString("R", CultureInfo.InvariantCulture));
                }
            }
            else if (value is ulong)
            {
                writer.WriteNumberValue((ulong)value);
            }
            else if (value is int || value is uint || value is long || value is short || value is ushort || value is byte
                || value is sbyte)
            {
                writer.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
            }
            else
            {
                writer.WriteStringValue(value.ToString());
            }
        }
    }
}
