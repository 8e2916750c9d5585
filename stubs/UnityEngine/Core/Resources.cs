// Stand-in for Unity's UnityEngine.Resources: text assets from Resources/ beside the program; a prefab that isn't written is a
// blank placeholder GameObject named after its path (kept, as Unity keeps a loaded asset); LoadAll of a folder of prefabs gives
// the prefabs listed in Resources/<folder>.txt: each with only the components, children and Inspector values written there;
// Load of a name listed in a Resources/Prefabs/*.txt gives that same prefab (the pools load the run's items and roads by bare name).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Resources
    {
        static string[] arrTextExt = { ".txt", ".xml", ".json", ".bytes", ".csv", ".html", ".htm", ".yaml", ".fnt" };
        static Dictionary<string, Object> dicAsset = new Dictionary<string, Object>();

        public static string strRoot { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type systemTypeInstance)
        {
            foreach (string ext in arrTextExt)
            {
                string file = Path.Combine(strRoot, path + ext);
                if (File.Exists(file)) return systemTypeInstance.IsAssignableFrom(typeof(TextAsset)) ? new TextAsset(file) : null;
            }
            // 对象池按名字取的 prefab: 列在 Resources/Prefabs/<文件夹>.txt 里的, 和 LoadAll 给的是同一个
            string dir = Path.Combine(strRoot, "Prefabs"), name = Path.GetFileName(path);
            if (Directory.Exists(dir) && systemTypeInstance.IsAssignableFrom(typeof(GameObject)))
                foreach (string list in Directory.GetFiles(dir, "*.txt"))
                    foreach (string line in File.ReadAllLines(list))
                        if (line.Split(' ')[0] == name) return Listed("Prefabs/" + Path.GetFileNameWithoutExtension(list), line);
            // A path with no text asset and no listed prefab gives a placeholder here, unlike
            // Unity, which returns null.
            return Placeholder(path, systemTypeInstance);
        }

        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            List<Object> lst = new List<Object>();
            string dir = Path.Combine(strRoot, path);
            if (Directory.Exists(dir))
                foreach (string file in Directory.GetFiles(dir))
                    if (Array.IndexOf(arrTextExt, Path.GetExtension(file)) >= 0 && systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) lst.Add(new TextAsset(file));
            // 文件夹里的 prefab 不写出来: Resources/<文件夹>.txt 一行一个: 名字, 再是 Inspector 里设的值; 只有写在那里的组件和子物体
            string list = dir + ".txt";
            if (File.Exists(list) && systemTypeInstance.IsAssignableFrom(typeof(GameObject)))
                foreach (string line in File.ReadAllLines(list))
                {
                    GameObject go = Listed(path, line);
                    if (go != null) lst.Add(go);
                }
            return lst.ToArray();
        }

        // 列表里的一行: 名字, 再是 Inspector 里设的值; 同一个 prefab 只建一次
        static GameObject Listed(string folder, string line)
        {
            string[] parts = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0 || parts[0].StartsWith("#")) return null;
            string key = folder + "/" + parts[0] + "|" + typeof(GameObject).FullName;
            Object obj;
            if (!dicAsset.TryGetValue(key, out obj))
            {
                GameObject go = new GameObject(parts[0], false);
                for (int i = 1; i < parts.Length; i++) SetValue(go, parts[i]);
                if (folder == "Prefabs/UI" || folder == "Prefabs/Hero") Engine.WirePlaceholder(go); // 界面和英雄的预设只写出几个值, 其余同占位
                dicAsset[key] = obj = go;
            }
            return (GameObject)obj;
        }

        // 工程相对路径 "Assets/…", 在当前目录下找
        public static Object LoadAssetAtPath(string assetPath, Type type)
        {
            string file = Path.Combine(Directory.GetCurrentDirectory(), assetPath);
            if (File.Exists(file) && Array.IndexOf(arrTextExt, Path.GetExtension(file)) >= 0 && type.IsAssignableFrom(typeof(TextAsset))) return new TextAsset(file);
            return Placeholder(Path.ChangeExtension(assetPath, null), type);
        }

        /// <summary>
        /// This stub does nothing here, unlike Unity, which unloads the asset from memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

        // 没写出来的资源: 同一路径同一个占位
        static Object Placeholder(string path, Type type)
        {
            string key = path + "|" + type.FullName;
            Object obj;
            if (dicAsset.TryGetValue(key, out obj) && !ReferenceEquals(obj, null) && !obj.engDestroyed) return obj;
            if (type.IsAssignableFrom(typeof(GameObject)) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = new GameObject(Path.GetFileName(path), false);
                go.isPlaceholder = true;
                obj = type.IsAssignableFrom(typeof(GameObject)) ? (Object)go : go.GetComponent(type);
            }
            else if (!type.IsAbstract && typeof(Object).IsAssignableFrom(type))
            {
                obj = (Object)Activator.CreateInstance(type, true);
                obj.name = Path.GetFileName(path);
            }
            dicAsset[key] = obj;
            return obj;
        }

        // "[子物体路径/]组件.字段=值" ("字段=" 留空; 只写 "[子物体路径/]组件" 是挂上它; "GameObject.activeSelf=False" 是不激活); 引用字段 (物体、组件) 的值是子物体路径, Vector3 的值是 "x,y,z", List 和数组的是 "a;b"
        static void SetValue(GameObject go, string item)
        {
            if (item.IndexOf('=') < 0) item += ".="; // 只写 "[子物体/]组件": prefab 上挂着这个脚本, 不设值
            int eq = item.IndexOf('='), slash = item.LastIndexOf('/', eq), dot = item.IndexOf('.', slash + 1);
            Transform t = slash > 0 ? Child(go.transform, item.Substring(0, slash)) : go.transform;
            Type type = FindType(item.Substring(slash + 1, dot - slash - 1));
            if (type == typeof(GameObject)) { t.gameObject.SetActive(bool.Parse(item.Substring(eq + 1))); return; } // "[子物体/]GameObject.activeSelf=False"
            Component c = t.gameObject.GetComponent(type) ?? t.gameObject.AddComponent(type);
            if (eq == dot + 1) return;
            string field = item.Substring(dot + 1, eq - dot - 1), value = item.Substring(eq + 1);
            if (value == "") { c.engLeftEmpty.Add(field); return; } // "字段=": prefab 里是空的 (代码运行时才设), 不连
            FieldInfo f = type.GetField(field);
            PropertyInfo p = f == null ? type.GetProperty(field) : null;
            Type ft = f != null ? f.FieldType : p.PropertyType;
            object v = Value(go, ft, value);
            if (f != null) f.SetValue(c, v); else p.SetValue(c, v);
        }

        static object Value(GameObject go, Type ft, string value)
        {
            if (ft == typeof(GameObject)) return Child(go.transform, value).gameObject;
            if (typeof(Component).IsAssignableFrom(ft)) { GameObject ch = Child(go.transform, value).gameObject; return ch.GetComponent(ft) ?? ch.AddComponent(ft); }
            if (ft == typeof(Vector3)) { float[] xyz = Array.ConvertAll(value.Split(','), n => float.Parse(n, System.Globalization.CultureInfo.InvariantCulture)); return new Vector3(xyz[0], xyz[1], xyz[2]); }
            if (ft.IsArray || (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type et = ft.IsArray ? ft.GetElementType() : ft.GetGenericArguments()[0];
                System.Collections.IList lst = (System.Collections.IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(et));
                foreach (string each in value.Split(';')) lst.Add(Value(go, et, each));
                if (!ft.IsArray) return lst;
                Array arr = Array.CreateInstance(et, lst.Count);
                lst.CopyTo(arr, 0);
                return arr;
            }
            return ft.IsEnum ? Enum.Parse(ft, value) : Convert.ChangeType(value, ft, System.Globalization.CultureInfo.InvariantCulture);
        }

        static Transform Child(Transform t, string path)
        {
            foreach (string name in path.Split('/'))
            {
                if (name == ".") continue;      // "." 是 prefab 自己
                Transform ch = t.Find(name);
                if (ch == null) { ch = new GameObject(name, false).transform; ch.SetParent(t, false); }
                t = ch;
            }
            return t;
        }

        static Type FindType(string name)
        {
            foreach (Type t in Assembly.Load("Assembly-CSharp").GetTypes())
                if (t.Name == name && typeof(Component).IsAssignableFrom(t)) return t;
            return Type.GetType("UnityEngine." + name) ?? Type.GetType(name); // 引擎的, 或插件的 (全局命名空间)
        }

        internal static void Reset() { dicAsset.Clear(); }
    }
}
