// Replacement for the fastJSON library's JSON class (the library's Formatter is in src/fastJSON).
// It hands the work on to Newtonsoft.Json: ToJSON writes public fields and properties, dictionaries
// as objects and lists as arrays, with no type metadata; Parse gives Dictionary<string,object>,
// List<object>, long, double, bool, string and null, as fastJSON does.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace fastJSON
{
    public sealed class JSONParameters
    {
        /// <summary>True: no "$type" metadata is written (the only way this replacement writes).</summary>
        public bool EnableAnonymousTypes;
    }

    public sealed class JSON
    {
        private static readonly JsonSerializerSettings _settings = new JsonSerializerSettings
        {
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            DateFormatHandling = DateFormatHandling.IsoDateFormat,
            Culture = System.Globalization.CultureInfo.InvariantCulture
        };

        public static JSON Instance { get; } = new JSON();

        public JSONParameters Parameters { get; } = new JSONParameters();

        public string ToJSON(object obj)
        {
            return JsonConvert.SerializeObject(obj, _settings);
        }

        public object Parse(string json)
        {
            using (var reader = new JsonTextReader(new System.IO.StringReader(json)) { DateParseHandling = DateParseHandling.None, FloatParseHandling = FloatParseHandling.Double })
            {
                return ToPlain(JToken.ReadFrom(reader));
            }
        }

        private static object ToPlain(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    return ((JObject)token).Properties().ToDictionary(p => p.Name, p => ToPlain(p.Value));
                case JTokenType.Array:
                    return token.Select(ToPlain).ToList();
                case JTokenType.Integer:
                    return token.Value<long>();
                case JTokenType.Float:
                    return token.Value<double>();
                case JTokenType.Boolean:
                    return token.Value<bool>();
                case JTokenType.Null:
                case JTokenType.Undefined:
                    return null;
                default:
                    return token.Value<string>();
            }
        }
    }
}
