// Stands in for Unity's Resources. Prefabs (and any other asset) come from the host through
// Register(name, asset). Text assets are files <AppContext.BaseDirectory>/Resources/name.json|.txt|.bytes;
// a ScriptableObject asset is Resources/name.json, its keys filling the public and [SerializeField]
// fields of a new instance (JSON being the plain form of a Unity .asset file).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static void Register(string name, Object asset)
        {
            registered[name] = asset;
        }

        // Forgets every registered and loaded asset (for a fresh scene; files are read again).
        public static void Clear()
        {
            registered.Clear();
            loaded.Clear();
        }

        /// <summary>
        /// Reads no file: it returns only an asset given to Register and gives null for any other
        /// path, whereas Unity's untyped Load returns whatever asset sits at that path under a
        /// Resources folder.
        /// </summary>
        public static Object Load(string path)
        {
            Object asset;
            return registered.TryGetValue(path, out asset) && asset != null ? asset : null;
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type type)
        {
            Object asset;
            if (registered.TryGetValue(path, out asset) && asset != null && type.IsInstanceOfType(asset))
            {
                return asset;
            }
            string key = type.FullName + ":" + path;
            if (loaded.TryGetValue(key, out asset) && asset != null)
            {
                return asset;
            }
            asset = null;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            // A file can only become a TextAsset or a concrete ScriptableObject, so any other type
            // that was not registered gives null, where Unity would also load textures, prefabs
            // and other assets from Resources.
            if (type == typeof(TextAsset))
            {
                foreach (string ext in new string[] { ".json", ".txt", ".bytes" })
                {
                    if (File.Exists(file + ext))
                    {
                        asset = new TextAsset(File.ReadAllText(file + ext));
                        break;
                    }
                }
            }
            else if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract && File.Exists(file + ".json"))
            {
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file + ".json")))
                {
                    asset = (Object)ReadValue(doc.RootElement, type);
                }
            }
            if (asset == null)
            {
                return null;
            }
            asset.name = Path.GetFileName(path);
            loaded[key] = asset;
            return asset;
        }

        /// <summary>
        /// Frees nothing and leaves the cache of loaded assets as it is, whereas in Unity this call
        /// unloads assets that nothing references any more.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation();
        }

        // Fills the fields Unity would serialize: public or [SerializeField], not static,
        // not [NonSerialized]; keys missing from the JSON keep the field's initial value.
        static void Fill(object target, JsonElement json)
        {
            for (Type t = target.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsDefined(typeof(NonSerializedAttribute), false) || field.IsInitOnly || !(field.IsPublic || field.IsDefined(typeof(SerializeField), false)))
                    {
                        continue;
                    }
                    JsonElement value;
                    if (json.TryGetProperty(field.Name, out value))
                    {
                        field.SetValue(target, ReadValue(value, field.FieldType));
                    }
                }
            }
        }

        static object ReadValue(JsonElement json, Type type)
        {
            if (json.ValueKind == JsonValueKind.Null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (type == typeof(string)) return json.GetString();
            if (type == typeof(bool)) return json.ValueKind == JsonValueKind.Number ? json.GetInt32() != 0 : json.GetBoolean();
            if (type == typeof(int)) return json.GetInt32();
            if (type == typeof(float)) return json.GetSingle();
            if (type.IsEnum)
            {
                return json.ValueKind == JsonValueKind.String
                    ? Enum.Parse(type, json.GetString())
                    : Enum.ToObject(type, json.GetInt32());
            }
            if (type.IsArray)
            {
                Type element = type.GetElementType();
                Array array = Array.CreateInstance(element, json.GetArrayLength());
                int i = 0;
                foreach (JsonElement item in json.EnumerateArray())
                {
                    array.SetValue(ReadValue(item, element), i++);
                }
                return array;
            }
            // A ScriptableObject is written in place as an object of its fields; other references stay unset.
            if (!typeof(ScriptableObject).IsAssignableFrom(type))
            {
                return null;
            }
            ScriptableObject instance = ScriptableObject.CreateInstance(type);
            Fill(instance, json);
            JsonElement name;
            if (json.TryGetProperty("name", out name) && name.ValueKind == JsonValueKind.String)
            {
                instance.name = name.GetString();
            }
            return instance;
        }
    }
}
