// Stand-in for fastJSON (the JSON serializer the game ships with; its SafeDictionary is in src/fastJSON):
// only the members the game calls, handing the work to Newtonsoft.Json and giving back what fastJSON gives.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

namespace fastJSON
{
    public sealed class JSONParameters
    {
        public bool EnableAnonymousTypes;
    }

    public sealed class JSON
    {
        public static readonly JSON Instance = new JSON();

        public JSONParameters Parameters = new JSONParameters();

        private static readonly JsonSerializerSettings _settings = new JsonSerializerSettings
        {
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            Converters = { new StringEnumConverter() },
            DateFormatString = "yyyy-MM-ddTHH:mm:ss"
        };

        // Public fields and properties, enums by name, dates without a zone.
        public string ToJSON(object obj) => JsonConvert.SerializeObject(obj, _settings);

        // Objects become Dictionary<string, object>, arrays List<object>, numbers long or double.
        public object Parse(string json) => Plain(JToken.Parse(json));

        private static object Plain(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    return ((JObject)token).Properties().ToDictionary(p => p.Name, p => Plain(p.Value));
                case JTokenType.Array:
                    return token.Select(Plain).ToList();
                case JTokenType.Integer:
                    return token.Value<long>();
                case JTokenType.Float:
                    return token.Value<double>();
                case JTokenType.Boolean:
                    return token.Value<bool>();
                case JTokenType.Null:
                    return null;
                default:
                    return token.ToString();
            }
        }
    }
}
