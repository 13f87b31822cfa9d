// Stand-in for the SimpleJson plug-in, handing on to the Newtonsoft.Json package.
// As SimpleJson reads JSON: an object is a JsonObject, an array a JsonArray, a whole number a long, any other
// number a double, then string, bool and null. A JsonObject's or JsonArray's ToString is its JSON text.
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SimpleJson
{
    public class JsonObject : Dictionary<string, object>
    {
        public override string ToString() { return SimpleJson.SerializeObject(this); }
    }

    public class JsonArray : List<object>
    {
        public override string ToString() { return SimpleJson.SerializeObject(this); }
    }

    public static class SimpleJson
    {
        public static string SerializeObject(object json)
        {
            return JsonConvert.SerializeObject(json);
        }

        /// <summary>The value the text holds; text that is no JSON throws a SerializationException.</summary>
        public static object DeserializeObject(string json)
        {
            object value;
            if (TryDeserializeObject(json, out value)) return value;
            throw new SerializationException("Invalid JSON string");
        }

        public static T DeserializeObject<T>(string json)
        {
            try
            {
                return JsonConvert.DeserializeObject<T>(json);
            }
            catch (JsonException e)
            {
                throw new SerializationException(e.Message, e);
            }
        }

        public static bool TryDeserializeObject(string json, out object value)
        {
            value = null;
            if (string.IsNullOrEmpty(json)) return false;
            try
            {
                using (var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None, FloatParseHandling = FloatParseHandling.Double })
                {
                    JToken token = JToken.ReadFrom(reader);
                    if (reader.Read()) return false;
                    value = Convert(token);
                    return true;
                }
            }
            catch (JsonException)
            {
                return false;
            }
        }

        static object Convert(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    var obj = new JsonObject();
                    foreach (JProperty property in ((JObject)token).Properties()) obj[property.Name] = Convert(property.Value);
                    return obj;
                case JTokenType.Array:
                    var array = new JsonArray();
                    foreach (JToken item in (JArray)token) array.Add(Convert(item));
                    return array;
                case JTokenType.Integer:
                    object number = ((JValue)token).Value;
                    return number is long ? number : (object)System.Convert.ToDouble(number);
                case JTokenType.Float:
                    return System.Convert.ToDouble(((JValue)token).Value);
                case JTokenType.Null:
                case JTokenType.Undefined:
                    return null;
                default:
                    return ((JValue)token).Value;
            }
        }
    }
}
