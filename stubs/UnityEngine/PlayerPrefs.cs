// Stand-in for the engine's PlayerPrefs and JsonUtility. PlayerPrefs live in the JSON file
// playerprefs.json under Application.persistentDataPath, read on every get and written on every
// set, so they last from one run to the next. JsonUtility is handed on to Newtonsoft.Json with a
// contract resolver that takes fields only (public or [SerializeField]) and writes null strings
// as "".
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static JObject Read()
        {
            string path = Path.Combine(Application.persistentDataPath, "playerprefs.json");
            try
            {
                return File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : new JObject();
            }
            catch (JsonException)
            {
                return new JObject();
            }
        }

        static void Write(string key, JToken value)
        {
            JObject prefs = Read();
            prefs[key] = value;
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "playerprefs.json"), prefs.ToString(Formatting.Indented));
        }

        // The stored value when it was stored with the same type, else the default.
        static T Get<T>(string key, JTokenType type, T defaultValue)
        {
            JToken value = Read()[key];
            return value != null && value.Type == type ? value.ToObject<T>() : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return Read()[key] != null;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Get(key, JTokenType.String, defaultValue);
        }

        public static void SetString(string key, string value)
        {
            Write(key, new JValue(value ?? string.Empty));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Get(key, JTokenType.Integer, defaultValue);
        }

        public static void SetInt(string key, int value)
        {
            Write(key, new JValue(value));
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Get(key, JTokenType.Float, defaultValue);
        }

        public static void SetFloat(string key, float value)
        {
            Write(key, new JValue((double)value));
        }

        public static void DeleteAll()
        {
            File.Delete(Path.Combine(Application.persistentDataPath, "playerprefs.json"));
        }

        // Every set is written at once.
        public static void Save()
        {
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            DateParseHandling = DateParseHandling.None
        };

        public static string ToJson(object obj)
        {
            return obj == null ? string.Empty : JsonConvert.SerializeObject(obj, settings);
        }

        public static T FromJson<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json, settings);
        }

        // Fields public or [SerializeField], not [NonSerialized] or readonly, of a type the engine
        // writes: primitives, strings, enums, [Serializable] classes and structs, and arrays and
        // Lists of those.
        class FieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                return new List<MemberInfo>(objectType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(field =>
                    (field.IsPublic || field.IsDefined(typeof(SerializeField), true)) && !field.IsInitOnly
                    && !field.IsDefined(typeof(NonSerializedAttribute), true) && Writable(field.FieldType, true)));
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = true;
                property.Writable = true;
                if (property.PropertyType == typeof(string))
                {
                    property.ValueProvider = new EmptyString(property.ValueProvider);
                }
                return property;
            }

            static bool Writable(Type type, bool outer)
            {
                if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
                {
                    return outer && (!type.IsArray || type.GetArrayRank() == 1) && Writable(type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0], false);
                }
                return type.IsPrimitive || type.IsEnum || type == typeof(string)
                    || (!type.IsGenericType && !typeof(Object).IsAssignableFrom(type) && type.IsDefined(typeof(SerializableAttribute), false));
            }
        }

        // Like the engine, writes a null string as "".
        class EmptyString : IValueProvider
        {
            readonly IValueProvider inner;

            public EmptyString(IValueProvider inner)
            {
                this.inner = inner;
            }

            public object GetValue(object target)
            {
                return inner.GetValue(target) ?? string.Empty;
            }

            public void SetValue(object target, object value)
            {
                inner.SetValue(target, value);
            }
        }
    }
}
