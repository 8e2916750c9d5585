// Stand-in for Unity's UnityEngine.PlayerPrefs: kept in a file (strFilePath), so a second start reads what the first saved.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static string strPath;
        static Dictionary<string, string> dic;

        // 存档文件; 换文件后下次读取时重新载入
        public static string strFilePath
        {
            get { return strPath ?? Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
            // strFilePath has no counterpart in Unity's PlayerPrefs; setting it drops the loaded
            // keys, so the next read loads the new file.
            set { strPath = value; dic = null; }
        }

        static Dictionary<string, string> Dic
        {
            get
            {
                if (dic == null)
                    dic = File.Exists(strFilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(strFilePath)) : new Dictionary<string, string>();
                return dic;
            }
        }

        public static void SetInt(string key, int value) { Dic[key] = "i:" + value; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            string v;
            return Dic.TryGetValue(key, out v) && v.StartsWith("i:") ? int.Parse(v.Substring(2)) : defaultValue;
        }
        public static void SetString(string key, string value) { Dic[key] = "s:" + value; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            string v;
            return Dic.TryGetValue(key, out v) && v.StartsWith("s:") ? v.Substring(2) : defaultValue;
        }
        public static bool HasKey(string key) { return Dic.ContainsKey(key); }
        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(strFilePath)));
            File.WriteAllText(strFilePath, JsonSerializer.Serialize(Dic));
        }
    }
}
