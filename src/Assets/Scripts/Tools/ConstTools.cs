/*
 * Static helpers shared across the game: random numbers, XML parsing, prefab loading from
 * Resources with or without a PathologicalGames pool, PlayerPrefs access, number and label
 * formatting, logging and a web lookup of the public IP. Prefab paths come from GetPrefabPath as
 * Prefabs/type/name, and the loaders set parent, name and local transform after creating the
 * object. No state is kept beyond two constants: the path separator and the weight total used by
 * Get_MoreSelectOne.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml;
using System.Text;

namespace dradevan.Tools
{
    public class ConstTools
    {
        private const string strLine = "/";

        public static int RandomInRange(int min, int max)
        {
            // The int overload of Random.Range excludes max, so adding 1 makes max reachable: (1,
            // 6) returns 1 to 6.
            return UnityEngine.Random.Range(min, max + 1);
        }

        public static int RandomExceptMax(int min, int max)
        {
            // Excludes max, e.g. (0, 3) returns 0, 1 or 2.
            return UnityEngine.Random.Range(min, max);
        }

        // 解析器，当返回解析失败的情况，判断是否是第一行带编码格式的
        public static XmlDocument GetXmlDocument(string xml)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, external DTDs and entities are not fetched while loading.
            xmlDoc.XmlResolver = null;
            try
            {
                using (TextReader reader = new StringReader(xml))
                {
                    xmlDoc.Load(reader);
                    reader.Close();
                }
            }
            catch
            {
                // The retry skips the first character of the string and loads the rest; if that
                // load also throws, the exception reaches the caller.
                using (TextReader reader = new StringReader(xml))
                {
                    reader.Read();
                    xmlDoc.Load(reader);
                    reader.Close();
                }
            }

            return xmlDoc;
        }

        public static GameObject NewPrefab_Effect(string name, Transform transParent)
        {
            string path = "Prefabs/NSNS_Effect/" + name;
            GameObject obj = Resources.Load(path) as GameObject;
            // Instantiated at the world origin, then parented and reset to the parent's origin
            // with unit scale; renaming drops the "(Clone)" suffix Unity adds.
            GameObject localObj = GameObject.Instantiate(obj, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
            if (localObj)
            {
                localObj.transform.parent = transParent;
                localObj.transform.name = name;
                localObj.transform.localPosition = Vector3.zero;
                localObj.transform.localScale = Vector3.one;
            }
            return localObj;
        }

        public static GameObject NewPrefab_Effect(string name, Transform transParent, Vector3 v3From)
        {
            string path = "Prefabs/NSNS_Effect/" + name;
            GameObject obj = Resources.Load(path) as GameObject;
            GameObject localObj = GameObject.Instantiate(obj, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
            if (localObj)
            {
                localObj.transform.parent = transParent;
                localObj.transform.name = name;
                localObj.transform.localPosition = Vector3.zero;
                // Same as the overload above except that the local scale comes from v3From instead
                // of one.
                localObj.transform.localScale = v3From;
            }
            return localObj;
        }

        public static Transform NewPrefab(string name, Enum_PrefabType typePath, string nameParent)
        {
            string path = GetPrefabPath(name, typePath);
            GameObject obj = Resources.Load(path) as GameObject;
            Transform localTrans = null;
            if (obj)
            {
                // Spawned from the pool named nameParent instead of instantiated; returns null
                // when the Resources load finds nothing.
                localTrans = PathologicalGames.PoolManager.Pools[nameParent].Spawn(obj.transform);
                localTrans.transform.name = name;
                localTrans.transform.localPosition = new Vector3(0, 0, 0);
            }

            return localTrans;
        }

        public static Transform NewPrefab(string name)
        {
            // Defaults to the UI prefab folder and the pool named after Enum_PoolName.UI.
            return NewPrefab(name, Enum_PrefabType.UI, Enum_PoolName.UI.ToString());
        }

        public static string GetPrefabPath(string name, Enum_PrefabType type)
        {
            StringBuilder ss = new StringBuilder();
            ss.Append("Prefabs");
            ss.Append(strLine);
            ss.Append(type.ToString());
            ss.Append(strLine);
            // E.g. ("Shop", Enum_PrefabType.UI) gives "Prefabs/UI/Shop".
            ss.Append(name);
            return ss.ToString();
        }

        //是否是新的一天了，参数存储的为今天的日期日数
        public static bool isTodayBigger(string strSavedDay)
        {
            string strDay = PlayerPrefs.GetString(strSavedDay);
            DateTime dayToday = System.DateTime.Now.Date;
            // A missing key reads as an empty string and counts as a new day.
            if (string.IsNullOrEmpty(strDay))
            {
                return true;
            }

            DateTime dayLast = System.DateTime.MinValue;
            // If parsing fails, dayLast is DateTime.MinValue, so the current date compares later
            // and the method returns true.
            System.DateTime.TryParse(strDay, out dayLast);
            // Strictly later only: a stored value equal to today's date returns false.
            if (DateTime.Compare(dayToday, dayLast) > 0)
            {
                return true;
            }
            return false;
        }

        public static Transform LoadNewPrefab(string name, Enum_PrefabType typePath, Transform transParent)
        {
            string path = GetPrefabPath(name, typePath);
            GameObject obj = Resources.Load(path) as GameObject;

            GameObject localObj = GameObject.Instantiate(obj, Vector3.zero, Quaternion.identity) as GameObject;
            localObj.transform.parent = transParent;
            localObj.transform.name = name;
            localObj.transform.localPosition = Vector3.zero;
            localObj.transform.localScale = Vector3.one;
            return localObj.transform;
        }

        /// <summary>
        /// 获取交替闪动的字体
        /// </summary>
        public static string SetLabelFlash(int num, string color1, string color2)
        {
            string str = string.Empty;
            // Alternates colour in blocks of four: 0 to 3 use color1, 4 to 7 color2, 8 to 11
            // color1 again; "[-]" closes the NGUI colour tag, so 5 gives color2 + "5[-]".
            if (num % 8 < 4)
            {
                str = color1 + num + "[-]";
            }
            else
            {
                str = color2 + num + "[-]";
            }
            return str;
        }


        /// <summary>
        /// Total of the weights: each entry of qz is read as a share out of 100.
        /// </summary>
        const int wanfen = 100;

        /// <summary>
        /// Picks an index with probability set by the integer weights in qz; len is the number of
        /// weights used, and qz needs at least len entries for int.Parse and indexing.
        /// </summary>
        public static int Get_MoreSelectOne(string[] qz, int len)
        {
            int id = wanfen;
            int[] qzs = new int[qz.Length];
            for (int i = 0; i < qzs.Length; i++)
            {
                qzs[i] = int.Parse(qz[i]);
            }
            // rd runs from 0 to 100 inclusive.
            int rd = RandomInRange(0, id);
            int cuowIndex = 0;
            if (len == 1)
            {
                cuowIndex = 0;
            }
            else if (len == 2)
            {
                if (rd < qzs[0])
                {
                    cuowIndex = 0;
                }
                else
                {
                    cuowIndex = 1;
                }
            }
            else
            {
                if (rd < qzs[0])
                {
                    cuowIndex = 0;
                }
                else if (rd >= (id - qzs[len - 1]))
                {
                    cuowIndex = len - 1;
                }
                else
                {
                    int startTemp = 0;	//中间检测点的 start
                    int endTemp = 0;	//中间检测点的 end
                    startTemp = 0;
                    endTemp = 0;
                    // Middle indexes take consecutive bands after the first weight; with weights
                    // 20, 30, 50 and rd = 35, iTes = 1 gives band [20, 50) and returns 1, while rd
                    // = 50 or more hits the last-index test above. If no band matches, the result
                    // stays 0.
                    for (int iTes = 1; iTes < len - 1; iTes++)
                    {
                        startTemp += qzs[iTes - 1];
                        endTemp = startTemp + qzs[iTes];
                        if (rd >= startTemp && rd < endTemp)
                        {
                            cuowIndex = iTes;
                            break;
                        }
                    }
                }
            }
            return cuowIndex;
        }

        public static float GetFloatNIm(float num, int weishu)
        {
            // Truncates rather than rounds by cutting the decimal string: (3.14159, 2) splits into
            // "3" and "14159" and becomes 3.14. Zero and negative numbers return 0.
            if (num <= 0)
            {
                return 0f;
            }
            if (weishu <= 0)
            {
                return num;
            }
            // Invariant culture keeps '.' as the separator for both formatting and parsing.
            string str = num.ToString(System.Globalization.CultureInfo.InvariantCulture);
            string[] arr = str.Split('.');
            // A value printed without a '.' has no fractional part to cut and is returned
            // unchanged.
            if (arr.Length <= 1)
            {
                return num;
            }
            string strTemp = string.Empty;
            strTemp = arr[1].Substring(0, Math.Min(weishu, arr[1].Length));
            str = string.Empty;
            str = arr[0] + "." + strTemp;
            return float.Parse(str, System.Globalization.CultureInfo.InvariantCulture);
        }

        public static int GetPlayerPrefsState(string key)
        {
            if (PlayerPrefs.HasKey(key))
            {
                int state = PlayerPrefs.GetInt(key);
                return state;
            }
            // -1 marks a missing key, so a stored -1 cannot be told apart from an absent one.
            return -1;
        }

        public static void SetPlayerPrefsState(string key, int num)
        {
            PlayerPrefs.SetInt(key, num);
            // Save writes the change to disk at once instead of waiting for the application to
            // quit.
            PlayerPrefs.Save();
        }


        public static void Log(string info)
        {
            Debug.Log(info);
        }

        public static void LogWarning(string info)
        {
            Debug.LogWarning(info);
        }

        public static void LogError(string info)
        {
            Debug.LogError(info);
        }

        /// <summary>
        /// 通过http访问来获取外网IP
        /// ConstTools.GetIP()
        /// </summary>
        /// <returns>返回外网IP地址</returns>
        public static string GetIP()
        {

            // Fetches the page synchronously, blocking the calling thread until the response
            // arrives.
            Uri url = new Uri("http://www.ip138.com/ips1388.asp");
            System.Net.HttpWebRequest myrq = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(url);
            myrq.Method = "get";
            // The using blocks dispose the response stream and reader even when reading throws.
            using (System.IO.Stream myrp = myrq.GetResponse().GetResponseStream())
            {
                using (System.IO.StreamReader sr = new System.IO.StreamReader(myrp))
                {
                    char[] charArr = { '[', ']' };
                    //得到返回的HTML
                    string str = sr.ReadToEnd();
                    //用正则表达式匹配数据
                    System.Text.RegularExpressions.Match ma = System.Text.RegularExpressions.Regex.Match(str, @"\[(?<IP>[0-9\.]*)\]");
                    // Takes the first bracketed run of digits and dots and trims the brackets;
                    // with no match, Value is empty and an empty string is returned.
                    return ma.Value.Trim(charArr);
                }
            }
        }
    }
}
