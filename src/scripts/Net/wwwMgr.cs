/*
 * Loads a remote config.txt over HTTP with Unity's WWW inside a coroutine. The downloaded text
 * goes to the caller's callback, or to a default handler that logs it and reads a few JSON fields.
 * The instance registers itself in the static ins field when Start runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class wwwMgr : MonoBehaviour
{
    public static wwwMgr ins;
    private static string _IP = "www.gamehost.example";

    Action<string> defaultconfigAct;

    // Use this for initialization
    void Start()
    {
        // ins stays null until this component's Start runs.
        ins = this;

        defaultconfigAct = (str) =>
            {
                dradevan.Tools.Debug.Log(str);
                //test
                var json = Json.jsonDecode(str) as Hashtable;
                string name = json["name"].ToString();
                int age = int.Parse(json["age"].ToString());
                // The invariant culture makes parsing use "." as the decimal point whatever the
                // device locale.
                float money = float.Parse(json["money"].ToString(), System.Globalization.CultureInfo.InvariantCulture);
            };
    }

    // Update is called once per frame
    void Update()
    {
    }



    string createConfigPath()
    {
        return "http://" + _IP + "/" + "Unity3d/Config/";
    }
    public IEnumerator loadConfigCoroutine(Action<string> configAct)
    {
        string url = createConfigPath() + "config.txt";
        WWW w = new WWW(url);
        // Waits until the download finishes before reading w.text.
        yield return w;

        // A null callback selects the handler built in Start.
        if (configAct == null)
        {
            defaultconfigAct(w.text);
        }
        else
        {
            configAct(w.text);
        }
        yield break;
    }
    public void loadConfig()
    {
        // Passing null makes the coroutine use the default handler.
        Action<string> a = null;
        StartCoroutine(loadConfigCoroutine(a));
    }
    public void loadConfig(Action<string> configAct)
    {
        StartCoroutine(loadConfigCoroutine(configAct));
    }
}
