// Stand-in for MiniJSON: Json.Deserialize gives Dictionary<string, object>, List<object>, long, double, string, bool or null; Newtonsoft.Json does the parsing.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MiniJSON
{
    public static class Json
    {
        /// <summary>Parses JSON text; null for null or malformed text, as MiniJSON does.</summary>
        public static object Deserialize(string json)
        {
            if (json == null) return null;
            try
            {
                using (var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None, FloatParseHandling = FloatParseHandling.Double })
                    return Convert(JToken.ReadFrom(reader));
            }
            catch (JsonException) { return null; }
        }

        static object Convert(JToken t)
        {
            switch (t.Type)
            {
                case JTokenType.Object:
                    var d = new Dictionary<string, object>();
                    foreach (var p in ((JObject)t).Properties()) d[p.Name] = Convert(p.Value);
                    return d;
                case JTokenType.Array:
                    var l = new List<object>();
                    foreach (var e in t) l.Add(Convert(e));
                    return l;
                case JTokenType.Integer:
                    var v = ((JValue)t).Value;
                    return v is long ? v : (object)double.Parse(v.ToString(), System.Globalization.CultureInfo.InvariantCulture);  // too big for long: a double
                case JTokenType.Float: return System.Convert.ToDouble(((JValue)t).Value);
                case JTokenType.Boolean: return (bool)t;
                case JTokenType.Null:
                case JTokenType.Undefined: return null;
                default: return t.ToString();
            }
        }
    }
}
