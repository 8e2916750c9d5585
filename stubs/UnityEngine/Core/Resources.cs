// Stand-in for Unity's UnityEngine.Resources: text assets from Resources/ beside the program; a prefab that isn't written is a
// blank placeholder GameObject named after its path (kept, as Unity keeps a loaded asset).
using System;
using System.Collections.Generic;
using System.IO;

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
            return lst.ToArray();
        }

        // 工程相对路径 "Assets/…", 在当前目录下找
        public static Object LoadAssetAtPath(string assetPath, Type type)
        {
            string file = Path.Combine(Directory.GetCurrentDirectory(), assetPath);
            if (File.Exists(file) && Array.IndexOf(arrTextExt, Path.GetExtension(file)) >= 0 && type.IsAssignableFrom(typeof(TextAsset))) return new TextAsset(file);
            return Placeholder(Path.ChangeExtension(assetPath, null), type);
        }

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

        internal static void Reset() { dicAsset.Clear(); }
    }
}
