// Stand-in for UnityEngine.Resources: loads src/Resources as copied beside the program (JSON into data assets, text into TextAsset); art and prefabs are blank.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Resources
    {
        internal static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");
        private static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path, Type type)
        {
            if (cache.TryGetValue((path, type), out Object cached) && cached != null) return cached;
            Object asset = LoadUncached(path, type);
            if (asset != null) cache[(path, type)] = asset;
            return asset;
        }

        private static Object LoadUncached(string path, Type type)
        {
            string file = FindFile(path);
            string assetName = Path.GetFileName(path);
            // A GameObject or component type gets a new blank prefab even when no file matches the
            // path, where Unity's Load returns null for a missing asset.
            if (type == typeof(GameObject)) return Prefab(assetName, null);
            if (typeof(Component).IsAssignableFrom(type)) return Prefab(assetName, type).GetComponent(type);
            if (type == typeof(TextAsset) || type == typeof(Object))
                return file == null ? null : new TextAsset(File.ReadAllBytes(file)) { name = assetName };
            if (file == null) return null;
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                var so = ScriptableObject.CreateInstance(type);
                JsonConvert.PopulateObject(File.ReadAllText(file), so, JsonSettings);
                so.name = assetName;
                return so;
            }
            // Any other asset type comes back blank, named after the last part of the path, with
            // nothing read from the file.
            var asset = (Object)Runtime.Create(type);
            asset.name = assetName;
            return asset;
        }

        private static string FindFile(string path)
        {
            string dir = Path.GetDirectoryName(Path.Combine(Root, path));
            if (!Directory.Exists(dir)) return null;
            string name = Path.GetFileName(path);
            return Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name);
        }

        internal static GameObject Prefab(string name, Type component)
        {
            Runtime.PrefabDepth++;
            try
            {
                var go = new GameObject(name);
                if (component != null) return go.AddComponent(component).gameObject;
                return go;
            }
            finally
            {
                Runtime.PrefabDepth--;
            }
        }

        internal static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings
        {
            Converters = { new AssetReferenceConverter() },
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };

        /// <summary>
        /// A reference to an asset in a data file is its name: a prefab (with the component when
        /// the field's type is one) or a blank placeholder of the field's type.
        /// </summary>
        private class AssetReferenceConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) => typeof(Object).IsAssignableFrom(objectType) && !typeof(ScriptableObject).IsAssignableFrom(objectType);

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                if (reader.TokenType == JsonToken.Null) return null;
                string name = (string)reader.Value;
                if (objectType == typeof(GameObject)) return Prefab(name, null);
                if (typeof(Component).IsAssignableFrom(objectType))
                {
                    GameObject go = Prefab(name, objectType);
                    return go.GetComponent(objectType);
                }
                var asset = (Object)Runtime.Create(objectType);
                asset.name = name;
                return asset;
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => writer.WriteValue(((Object)value).name);
        }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Object references go through the converter from Resources and are written as the
        /// object's name; Unity's JsonUtility writes such a reference as an instanceID.
        /// </summary>
        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldsOnlyResolver(),
            Converters = Resources.JsonSettings.Converters,
        };

        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj, settings);
        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, settings);

        /// <summary>As Unity's serializer: public fields and [SerializeField] fields, no properties.</summary>
        private class FieldsOnlyResolver : Newtonsoft.Json.Serialization.DefaultContractResolver
        {
            protected override List<System.Reflection.MemberInfo> GetSerializableMembers(Type objectType)
            {
                var list = new List<System.Reflection.MemberInfo>();
                for (Type t = objectType; t != null && t != typeof(object); t = t.BaseType)
                    list.AddRange(t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly)
                        .Where(f => !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))));
                return list;
            }

            protected override Newtonsoft.Json.Serialization.JsonProperty CreateProperty(System.Reflection.MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }
        }
    }
}
