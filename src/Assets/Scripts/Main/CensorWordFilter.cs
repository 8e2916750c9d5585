/*
 * Holds a list of banned words and checks a name against it. singleton() finds or creates one
 * persistent instance and loads the list from StreamingAssets, one entry per line, through a WWW
 * coroutine run on GodBLL.ins, unless a player name is already saved. hasCensorWorld reports
 * whether any entry occurs in the given text; when none does, it empties the list and destroys its
 * own object.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Text;

public class CensorWorldFilter : MonoBehaviour
{
    public List<string> censorWorldsList = new List<string>();

    private string fileFullPath = Application.streamingAssetsPath + "/CensorWords.txt";

    private static CensorWorldFilter ins = null;

    /// <summary>
    /// Under Unity's equality a destroyed instance compares equal to null, so the next call after
    /// hasCensorWorld has destroyed the filter builds and loads a new one.
    /// </summary>
    public static CensorWorldFilter singleton()
    {
        if (null == ins)
        {
            ins = FindObjectOfType(typeof(CensorWorldFilter)) as CensorWorldFilter;
            if (ins == null)
            {
                GameObject obj = new GameObject("CensorWorldFilter");
                DontDestroyOnLoad(obj);
                ins = obj.AddComponent<CensorWorldFilter>();
            }

            ins.init();
        }

        return ins;
    }

    private System.Collections.IEnumerator ReadFile(String path)
    {
        UnityEngine.WWW www = new UnityEngine.WWW(path);

        yield return www;

        // On a load error the list stays as it was, and only the count is logged.
        if (string.IsNullOrEmpty(www.error))
        {
            string text = www.text;

            // The text is turned into UTF-8 bytes only so that a StreamReader can split it into
            // lines.
            byte[] bytes = Encoding.UTF8.GetBytes(text);

            MemoryStream stream = new MemoryStream(bytes);

            StreamReader sr = new StreamReader(stream);

            string strLine;
            while ((strLine = sr.ReadLine()) != null)
            {
                censorWorldsList.Add(strLine);
            }
        }

        DebugInfoStr.Singleton().AddDebugInfo("End CensorWorldFilter Init Andriod :" + censorWorldsList.Count);
        yield break;
    }

    private void readEditorOrIphone(string path)
    {
        StreamReader sr = new StreamReader(path);

        string strLine;
        while ((strLine = sr.ReadLine()) != null)
        {
            censorWorldsList.Add(strLine);
        }
    }

    private void Read(string path, List<string> lst)
    {
        // Loading is asynchronous: until the coroutine completes, the list is empty and checks
        // find nothing.
        GodBLL.ins.StartCoroutine(ReadFile(path));
    }

    private void ReadBinary(BinaryReader r, List<object> listParam)
    {
        string strLine;
        while ((strLine = r.ReadString()) != null)
        {
            censorWorldsList.Add(strLine);
        }
    }

    private void init()
    {
        //已经取名成功时，后续的屏蔽字也就和游戏需要，所以就可不读取了。
        string playerName = PlayerPrefs.GetString(Enum_PlayerPrefsKey.KeyPlayerName.ToString(), string.Empty);
        // With a name already saved nothing is loaded, so later checks run on an empty list and
        // return false.
        if (!string.IsNullOrEmpty(playerName))
        {
            return;
        }

        fileFullPath = Path.Combine(Application.streamingAssetsPath, "CensorWords.txt");

        DebugInfoStr.Singleton().AddDebugInfo("begin CensorWorldFilter Init");
        
        Read( fileFullPath, censorWorldsList);
    }

    public bool hasCensorWorld(string str)
    {
        dradevan.Tools.Debug.Log("hasCensorWorldEnter:" + Time.realtimeSinceStartup);
        bool bresult = false;
        
        DebugInfoStr.Singleton().AddDebugInfo("hasCensorWorld censorWorldsList count :" + censorWorldsList.Count + " Name:" + str);
        
        if (censorWorldsList.Count != 0)
        {
            DebugInfoStr.Singleton().AddDebugInfo("hasCensorWorld Name 00:" + censorWorldsList[0]);
        }

        // Plain substring match: any entry found anywhere in str counts, and the first hit stops
        // the search.
        foreach (string item in censorWorldsList)
        {
            //在android上这个判断特别慢，又不知道为什么，挺郁闷的
            if (str.Contains(item))
            {
                bresult = true;
                break;
            }
        }
        dradevan.Tools.Debug.Log("hasCensorWorldLeave:" + Time.realtimeSinceStartup);
        
        DebugInfoStr.Singleton().AddDebugInfo("CensorWorldFilter hasCensorWorld :" + bresult.ToString());

        // A passed name ends the filter's use, so the list is freed and the object destroyed; a
        // failed check keeps the filter for the next attempt.
        if (!bresult)
        {
            censorWorldsList.Clear();
            Destroy(this.gameObject);
            DebugInfoStr.Singleton().AddDebugInfo("destroy CensorWorldFilter ");
        }
        
        return bresult;
    }


}
