/*
 * Converts between JSON text and the plain objects the rest of the game reads. Deserialize parses
 * with System.Text.Json's JsonDocument and has Read copy the element tree into dictionaries, lists
 * and primitives. Serialize walks an object graph through Write into one StringBuilder, choosing
 * the output by runtime type and quoting strings through JsonSerializer. AsyncParser wraps
 * Deserialize in an enumerator for coroutines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace MiniJSON
{
    /// <summary>
    /// The game's JSON. Deserialize gives objects as Dictionary&lt;string,object&gt;, arrays as
    /// List&lt;object&gt;, whole numbers as int (long if too big), other numbers as float, and null
    /// for text that is not JSON. Serialize writes iJSON objects through their Serialize().
    /// </summary>
    public static class Json
    {
        /// <summary>
        /// Relaxed escaping leaves non-ASCII letters and HTML-sensitive marks as they are in
        /// written strings; quotes, backslashes and control characters are still escaped.
        /// </summary>
        static readonly JsonSerializerOptions TextOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        /// <summary>
        /// Trailing commas and comments are accepted here; without these options such text throws.
        /// </summary>
        static readonly JsonDocumentOptions ReadOptions = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };

        public static object Deserialize(string json)
        {
            // Parse would throw ArgumentNullException on null, which the catch below does not
            // take, so null is answered first.
            if (json == null)
            {
                return null;
            }
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json, ReadOptions))
                {
                    // Read builds a detached copy, so nothing returned refers to doc after it is
                    // disposed.
                    return Read(doc.RootElement);
                }
            }
            catch (JsonException)
            {
                // Malformed text lands here and gives null, the same result as a JSON null
                // literal.
                return null;
            }
        }

        static object Read(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    Dictionary<string, object> obj = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject())
                    {
                        // The indexer overwrites, so a repeated key keeps its last value instead
                        // of throwing.
                        obj[p.Name] = Read(p.Value);
                    }
                    return obj;
                case JsonValueKind.Array:
                    List<object> list = new List<object>();
                    foreach (JsonElement i in e.EnumerateArray())
                    {
                        list.Add(Read(i));
                    }
                    return list;
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.Number:
                    // The order picks the narrowest type: 5 gives int 5, 3000000000 fails Int32
                    // and gives long, 1.5 fails both and gives float 1.5f.
                    if (e.TryGetInt32(out int i32))
                    {
                        return i32;
                    }
                    if (e.TryGetInt64(out long i64))
                    {
                        return i64;
                    }
                    // Narrowing to float keeps about 7 significant digits, and whole numbers
                    // beyond long's range also end up here.
                    return (float)e.GetDouble();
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
            StringBuilder sb = new StringBuilder();
            Write(sb, obj);
            return sb.ToString();
        }

        static void Write(StringBuilder sb, object value)
        {
            // The iJSON object is swapped once for what its Serialize returns, which then goes
            // through the rules below.
            if (value is iJSON)
            {
                value = ((iJSON)value).Serialize();
            }

            if (value == null)
            {
                sb.Append("null");
            }
            else if (value is string || value is char || value is Enum)
            {
                // An enum writes its name and a char a one-letter string.
                sb.Append(JsonSerializer.Serialize(value.ToString(), TextOptions));
            }
            else if (value is bool)
            {
                sb.Append((bool)value ? "true" : "false");
            }
            else if (value is IDictionary)
            {
                // This test has to come before the IEnumerable one, because dictionaries are
                // enumerable too and would otherwise be written as arrays of entries.
                IDictionary dict = (IDictionary)value;
                sb.Append('{');
                // The flag puts commas only between entries, so an empty dictionary writes "{}".
                bool first = true;
                foreach (DictionaryEntry entry in dict)
                {
                    if (!first)
                    {
                        sb.Append(',');
                    }
                    first = false;
                    // Keys are written through ToString, so an int key 3 becomes "3".
                    sb.Append(JsonSerializer.Serialize(entry.Key.ToString(), TextOptions));
                    sb.Append(':');
                    Write(sb, entry.Value);
                }
                sb.Append('}');
            }
            else if (value is IEnumerable)
            {
                sb.Append('[');
                bool first = true;
                foreach (object item in (IEnumerable)value)
                {
                    if (!first)
                    {
                        sb.Append(',');
                    }
                    first = false;
                    Write(sb, item);
                }
                sb.Append(']');
            }
            else if (value is float || value is double || value is decimal)
            {
                // A whole number gets ".0" so that it reads back as a float, not an int.
                string number = value is float ? ((float)value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToDouble(value).ToString("R", CultureInfo.InvariantCulture);
                sb.Append(number);
                // For example, 2f writes "2" and becomes "2.0", 0.5f stays "0.5", and 1E+20 keeps
                // its exponent unchanged.
                if (number.IndexOfAny(new[] { '.', 'E' }) < 0)
                {
                    sb.Append(".0");
                }
            }
            else if (value.GetType().IsPrimitive)
            {
                // Integers of any width are written as plain digits; bools were handled above.
                sb.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
            }
            else
            {
                // Any other object is written as its quoted ToString text.
                sb.Append(JsonSerializer.Serialize(value.ToString(), TextOptions));
            }
        }

        /// <summary>
        /// Parses for a coroutine: when the returned enumerator has run to its end, the callback
        /// has had the result.
        /// </summary>
        public static class AsyncParser
        {
            public static IEnumerator BeginParse(string json, Action<object> callback)
            {
                // The whole parse runs on the first MoveNext, so the callback is called before the
                // enumerator ends, within a single step.
                callback(Deserialize(json));
                yield break;
            }
        }
    }
}
