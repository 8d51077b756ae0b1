// Stand-in for the SimpleJSON library (JSON.Parse and JSONNode); parsing is handed to Newtonsoft.Json.
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
    public static class JSON
    {
        /// <summary>Malformed text throws.</summary>
        public static JSONNode Parse(string aJSON)
        {
            using var reader = new JsonTextReader(new StringReader(aJSON)) { DateParseHandling = DateParseHandling.None };
            return new JSONNode(JToken.ReadFrom(reader));
        }
    }

    public class JSONNode
    {
        private readonly JToken token;

        internal JSONNode(JToken token) { this.token = token; }

        /// <summary>A missing key, or a node that is not an object, gives null.</summary>
        public virtual JSONNode this[string aKey]
        {
            get { return token is JObject obj && obj.TryGetValue(aKey, out JToken v) ? new JSONNode(v) : null; }
        }

        /// <summary>The text of a string, the JSON text of other values, "" for objects and arrays.</summary>
        public virtual string Value
        {
            get
            {
                if (token.Type == JTokenType.String) return (string)token;
                return token is JValue ? token.ToString(Formatting.None) : "";
            }
        }

        public static implicit operator string(JSONNode d) { return d == null ? null : d.Value; }
    }
}
