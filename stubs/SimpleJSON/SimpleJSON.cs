// Stand-in for the SimpleJSON library: JSON.Parse and the nodes the app reads. A missing key or
// index, or a JSON null, compares equal to null and chains on to further missing nodes. Parsing is
// handed on to Newtonsoft.Json; each node wraps a Newtonsoft token.
using System;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
    public static class JSON
    {
        // Throws on text that isn't JSON. Strings stay strings (no date parsing).
        public static JSONNode Parse(string text)
        {
            using (JsonTextReader reader = new JsonTextReader(new StringReader(text)))
            {
                reader.DateParseHandling = DateParseHandling.None;
                return JSONNode.Wrap(JToken.Load(reader));
            }
        }
    }

    public abstract class JSONNode
    {
        internal readonly JToken token;

        internal JSONNode(JToken token)
        {
            this.token = token;
        }

        // A missing node for null.
        internal static JSONNode Wrap(JToken token)
        {
            return token is JObject ? new JSONObject((JObject)token)
                : token is JArray ? new JSONArray((JArray)token) : (JSONNode)new JSONLeaf(token as JValue ?? JValue.CreateNull());
        }

        public virtual JSONNode this[string key] { get { return Wrap(null); } }
        public virtual JSONNode this[int index] { get { return Wrap(null); } }
        public virtual int Count { get { return 0; } }
        // The text of a string, number or boolean; "" for objects, arrays, nulls and missing nodes.
        public virtual string Value { get { return string.Empty; } }
        public JSONObject AsObject { get { return this as JSONObject; } }
        public JSONArray AsArray { get { return this as JSONArray; } }

        static bool IsNull(JSONNode node)
        {
            return ReferenceEquals(node, null) || node.token.Type == JTokenType.Null;
        }

        public static implicit operator string(JSONNode node)
        {
            return ReferenceEquals(node, null) ? null : node.Value;
        }

        public static implicit operator JSONNode(string text)
        {
            return new JSONLeaf(text == null ? JValue.CreateNull() : new JValue(text));
        }

        // Null (C# null, a JSON null or a missing node) equals null; a string, number or boolean
        // equals a string or number of the same text or value; nodes equal nodes of the same JSON.
        public static bool operator ==(JSONNode a, object b)
        {
            JSONNode other = b as JSONNode;
            bool bNull = b == null || (!ReferenceEquals(other, null) && IsNull(other));
            if (IsNull(a) || bNull)
            {
                return IsNull(a) && bNull;
            }
            if (!ReferenceEquals(other, null))
            {
                return JToken.DeepEquals(a.token, other.token);
            }
            if (b is string || b is bool)
            {
                return a is JSONLeaf && a.Value == (b is bool ? b.ToString().ToLowerInvariant() : (string)b);
            }
            double number;
            return a is JSONLeaf && b is IConvertible && !(b is char) && !(b is DateTime) && !(b is Enum)
                && double.TryParse(a.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out number)
                && number == Convert.ToDouble(b, CultureInfo.InvariantCulture);
        }

        public static bool operator !=(JSONNode a, object b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return this == obj;
        }

        public override int GetHashCode()
        {
            return IsNull(this) ? 0 : Value.GetHashCode();
        }

        // The node as compact JSON text ("null" for a missing node).
        public override string ToString()
        {
            return token.ToString(Formatting.None);
        }
    }

    public class JSONObject : JSONNode
    {
        internal JSONObject(JObject jObject) : base(jObject)
        {
        }

        public override JSONNode this[string key] { get { return Wrap(key == null ? null : ((JObject)token)[key]); } }

        public override int Count { get { return ((JObject)token).Count; } }
    }

    public class JSONArray : JSONNode
    {
        internal JSONArray(JArray jArray) : base(jArray)
        {
        }

        public override JSONNode this[int index] { get { return Wrap(index >= 0 && index < ((JArray)token).Count ? ((JArray)token)[index] : null); } }

        public override int Count { get { return ((JArray)token).Count; } }
    }

    // A string, number or boolean; or a JSON null, or a key or index that isn't there.
    class JSONLeaf : JSONNode
    {
        internal JSONLeaf(JValue jValue) : base(jValue)
        {
        }

        public override string Value
        {
            get
            {
                JValue jValue = (JValue)token;
                switch (jValue.Type)
                {
                    case JTokenType.Null: return string.Empty;
                    case JTokenType.Boolean: return (bool)jValue ? "true" : "false";
                    case JTokenType.Float: return ((double)jValue).ToString("R", CultureInfo.InvariantCulture);
                    default: return Convert.ToString(jValue.Value, CultureInfo.InvariantCulture);
                }
            }
        }
    }
}
