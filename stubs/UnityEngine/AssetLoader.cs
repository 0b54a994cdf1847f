// Stand-in of the Unity engine's asset deserializer for ScriptableObjects: a JSON object with "$type" and serialized field names.
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    internal static class AssetLoader
    {
        internal static ScriptableObject Load(string file)
        {
            using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file));
            JsonElement root = doc.RootElement;
            string typeName = root.TryGetProperty("$type", out JsonElement te) ? te.GetString() : null;
            Type type = typeName == null ? null : Resources.FindType(typeName);
            if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type)) throw new InvalidDataException(file + ": \"$type\" " + typeName + " is not a ScriptableObject type");
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.m_Name = Path.GetFileNameWithoutExtension(file);
            Fill(so, root, file);
            Serialization.FillDefaults(so);
            Lifecycle.Send(so, "Awake");
            Lifecycle.Send(so, "OnEnable");
            return so;
        }

        static void Fill(object target, JsonElement obj, string file)
        {
            foreach (JsonProperty p in obj.EnumerateObject())
            {
                if (p.Name == "$type") continue;
                FieldInfo f = Serialization.Field(target.GetType(), p.Name);
                if (f == null)
                {
                    Debug.LogWarning(file + ": " + target.GetType().FullName + " has no serialized field " + p.Name);
                    continue;
                }
                f.SetValue(target, Value(p.Value, f.FieldType, file));
            }
        }

        static object Value(JsonElement e, Type t, string file)
        {
            if (e.ValueKind == JsonValueKind.Null) return null;
            if (typeof(Object).IsAssignableFrom(t)) return e.ValueKind == JsonValueKind.String ? Resources.Load(e.GetString(), t) : null;
            if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
            if (t.IsEnum) return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString(), true) : Enum.ToObject(t, e.GetInt64());
            Type elem = Serialization.ElementType(t);
            if (elem != null)
            {
                int n = e.GetArrayLength(), i = 0;
                IList list = t.IsArray ? Array.CreateInstance(elem, n) : (IList)Activator.CreateInstance(t);
                foreach (JsonElement item in e.EnumerateArray())
                {
                    if (t.IsArray) list[i++] = Value(item, elem, file);
                    else list.Add(Value(item, elem, file));
                }
                return list;
            }
            if (e.ValueKind == JsonValueKind.Object && !t.IsPrimitive)
            {
                object o = Activator.CreateInstance(t, true);
                Fill(o, e, file);
                return o;
            }
            return e.Deserialize(t);
        }
    }
}
