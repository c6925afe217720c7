// Stand-in for the engine's PlayerPrefs and JsonUtility. PlayerPrefs live in the JSON file
// playerprefs.json under Application.persistentDataPath, read on every get and written on every
// set, so they last from one run to the next. JsonUtility hands the work on to Newtonsoft.Json,
// with a contract resolver that takes fields only (public or [SerializeField]) and writes a null
// string as "".
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly object gate = new object();

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); }
        }

        static JObject Read()
        {
            string path = FilePath;
            if (!File.Exists(path))
            {
                return new JObject();
            }
            try
            {
                return JObject.Parse(File.ReadAllText(path));
            }
            catch (JsonException)
            {
                return new JObject();
            }
        }

        static void Write(string key, JToken value)
        {
            lock (gate)
            {
                JObject prefs = Read();
                prefs[key] = value;
                string path = FilePath;
                string temp = path + ".tmp";
                File.WriteAllText(temp, prefs.ToString(Formatting.Indented));
                File.Move(temp, path, true);
            }
        }

        static JToken Get(string key, JTokenType type)
        {
            lock (gate)
            {
                JToken value = Read()[key];
                return value != null && value.Type == type ? value : null;
            }
        }

        public static bool HasKey(string key)
        {
            lock (gate)
            {
                return Read()[key] != null;
            }
        }

        public static string GetString(string key, string defaultValue = "")
        {
            JToken value = Get(key, JTokenType.String);
            return value == null ? defaultValue : (string)value;
        }

        public static void SetString(string key, string value)
        {
            Write(key, new JValue(value ?? string.Empty));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            JToken value = Get(key, JTokenType.Integer);
            return value == null ? defaultValue : (int)value;
        }

        public static void SetInt(string key, int value)
        {
            Write(key, new JValue(value));
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            JToken value = Get(key, JTokenType.Float);
            return value == null ? defaultValue : (float)value;
        }

        public static void SetFloat(string key, float value)
        {
            // Stored as a double so that whole values still read back as floats ("3.0").
            Write(key, new JValue((double)value));
        }

        public static void DeleteAll()
        {
            lock (gate)
            {
                File.Delete(FilePath);
            }
        }

        // Every set is written at once; nothing is left to save.
        public static void Save()
        {
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldContractResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            DateParseHandling = DateParseHandling.None
        };

        public static string ToJson(object obj)
        {
            return obj == null ? string.Empty : JsonConvert.SerializeObject(obj, Formatting.None, settings);
        }

        public static T FromJson<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json, settings);
        }

        // Fields the engine serializes: public or [SerializeField], not [NonSerialized] or readonly,
        // of a type it can write (primitives, strings, enums, [Serializable] types, and one-level
        // arrays and Lists of those). Properties are left out.
        class FieldContractResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                List<Type> chain = new List<Type>();
                for (Type type = objectType; type != null && type != typeof(object); type = type.BaseType)
                {
                    chain.Insert(0, type);
                }
                List<MemberInfo> members = new List<MemberInfo>();
                foreach (Type type in chain)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if ((field.IsPublic || field.IsDefined(typeof(SerializeField), true))
                            && !field.IsDefined(typeof(NonSerializedAttribute), true)
                            && !field.IsInitOnly && CanWrite(field.FieldType, true))
                        {
                            members.Add(field);
                        }
                    }
                }
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = true;
                property.Writable = true;
                Type type = ((FieldInfo)member).FieldType;
                if (type == typeof(string) || type.IsArray || typeof(IList).IsAssignableFrom(type))
                {
                    property.ValueProvider = new EmptyForNull(property.ValueProvider, type);
                }
                return property;
            }

            static bool CanWrite(Type type, bool collectionAllowed)
            {
                if (type.IsPrimitive || type.IsEnum || type == typeof(string))
                {
                    return true;
                }
                if (type.IsArray && type.GetArrayRank() == 1)
                {
                    return collectionAllowed && CanWrite(type.GetElementType(), false);
                }
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                {
                    return collectionAllowed && CanWrite(type.GetGenericArguments()[0], false);
                }
                return !type.IsGenericType && !typeof(Object).IsAssignableFrom(type)
                    && type.IsDefined(typeof(SerializableAttribute), false);
            }
        }

        // Writes a null string as "" and a null array or List as empty, as the engine does.
        class EmptyForNull : IValueProvider
        {
            readonly IValueProvider inner;
            readonly Type type;

            public EmptyForNull(IValueProvider inner, Type type)
            {
                this.inner = inner;
                this.type = type;
            }

            public object GetValue(object target)
            {
                object value = inner.GetValue(target);
                if (value != null)
                {
                    return value;
                }
                if (type == typeof(string))
                {
                    return string.Empty;
                }
                return type.IsArray ? Array.CreateInstance(type.GetElementType(), 0) : Activator.CreateInstance(type);
            }

            public void SetValue(object target, object value)
            {
                inner.SetValue(target, value);
            }
        }
    }
}
