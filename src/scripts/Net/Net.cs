/*
 * Sends protocol requests to the URL read from StreamingAssets/Net.txt and delivers replies on the
 * Unity main thread. Send serialises the message ID, action ID and parameters, then chains a Post
 * onto taskLast, so requests go out one after another on a pool thread. Post queues the package
 * with its response or error in lstRespond. Update drains that queue each frame into
 * OnHttpRespond, which either reports an error through NetErrorCallback or decodes the body with
 * Action1000 or Action1001 and calls the package's callback. Instance creates a persistent Net
 * object on first use.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// 网络: 把协议号和参数编成包, 后台线程 http 发给服务器 (地址在 StreamingAssets/Net.txt),
/// 回包在游戏线程 (Update) 里解析并回调
/// 请求包: int 消息号, int 协议号, int 参数个数, 每个参数 (byte 0 + int 或 byte 1 + string)
/// </summary>
public class Net : MonoBehaviour, IHttpCallback
{
    public delegate void NetError(eNetError nType, int actionId, string strMsg);

    public enum eNetError
    {
        eConnectFailed = 0,
        eTimeOutError = 1,
    }

    public NetError NetErrorCallback;

    private static Net s_instance = null;
    /// <summary>
    /// One shared client with a 10-second timeout. A timeout surfaces as TaskCanceledException,
    /// which Post records as IsOverTime.
    /// </summary>
    private static HttpClient client = new HttpClient() { Timeout = TimeSpan.FromSeconds(10) };
    /// <summary>
    /// Every request is chained onto this task, so each Post starts only after the previous one has
    /// finished.
    /// </summary>
    private static Task taskLast = Task.CompletedTask;     // 请求按顺序发
    private static int iMsgId = 0;

    private string strUrl;
    private IHeadFormater headFormater = new HeadFormater();
    private List<HttpPackage> lstRespond = new List<HttpPackage>();

    public static Net Instance
    {
        get
        {
            // Creates the object lazily and keeps it across scene loads. AddComponent runs Awake
            // right away on an active object, so strUrl is already read when Instance returns.
            if (s_instance == null)
            {
                GameObject obj = new GameObject("Net");
                DontDestroyOnLoad(obj);
                s_instance = obj.AddComponent<Net>();
            }
            return s_instance;
        }
    }

    void Awake()
    {
        // Trim strips whitespace or a trailing newline from the file. A missing file throws here.
        strUrl = File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "Net.txt")).Trim();
    }

    public void Send(int actionId, Action<object> callback, List<object> param)
    {
        HttpPackage package = new HttpPackage() { MsgId = ++iMsgId, ActionId = actionId, FuncCallback = callback };

        MemoryStream ms = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(ms);
        writer.Write(package.MsgId);
        writer.Write(actionId);
        // Parameters [5, "AB"] write a count of 2, then byte 0 and int 5, then byte 1 and the
        // length-prefixed string.
        writer.Write(param.Count);
        foreach (object o in param)
        {
            // Only a boxed int takes the numeric form. Any other value, including long or float,
            // is sent as its ToString text, and a null element throws.
            if (o is int)
            {
                writer.Write((byte)0);
                writer.Write((int)o);
            }
            else
            {
                writer.Write((byte)1);
                writer.Write(o.ToString());
            }
        }
        byte[] data = ms.ToArray();
        // The URL and bytes are captured here, so the background task uses the values from the
        // moment of sending.
        string url = strUrl;

        // The lock keeps two concurrent Send calls from chaining onto the same taskLast and losing
        // one link.
        lock (client)
        {
            // ContinueWith also runs after a faulted or cancelled predecessor, so one failed
            // request does not stop later ones.
            taskLast = taskLast.ContinueWith(t => Post(package, url, data));
        }
    }

    // 后台线程
    private void Post(HttpPackage package, string url, byte[] data)
    {
        // Any failure lands in ErrorMsg instead of escaping the pool thread, including a
        // non-success HTTP status thrown by EnsureSuccessStatusCode.
        try
        {
            HttpResponseMessage res = client.Send(new HttpRequestMessage(HttpMethod.Post, url) { Content = new ByteArrayContent(data) });
            res.EnsureSuccessStatusCode();
            package.ResponseBytes = res.Content.ReadAsByteArrayAsync().Result;
        }
        catch (Exception e)
        {
            package.ErrorMsg = e.Message;
            package.IsOverTime = e is TaskCanceledException;
        }
        // Locked because Update reads and clears this list on the main thread.
        lock (lstRespond)
        {
            lstRespond.Add(package);
        }
    }

    void Update()
    {
        HttpPackage[] arr;
        // Copies and clears under the lock, then handles the packages outside it. Callbacks
        // therefore never run while the lock is held, and Post is not blocked by them.
        lock (lstRespond)
        {
            arr = lstRespond.ToArray();
            lstRespond.Clear();
        }
        foreach (HttpPackage package in arr)
        {
            OnHttpRespond(package, null);
        }
    }

    public void OnHttpRespond(HttpPackage package, object ud)
    {
        PackageHead head = null;
        byte[] body = null;
        // Transport errors skip parsing. Otherwise, a head that fails to parse becomes "bad
        // package", and a nonzero StatusCode becomes an error carrying the server's description.
        if (package.ErrorMsg == null && !headFormater.TryParse(package.ResponseBytes, out head, out body))
        {
            package.ErrorMsg = "bad package";
        }
        else if (package.ErrorMsg == null && head.StatusCode != 0)
        {
            package.ErrorMsg = head.Description;
        }

        // On error, only NetErrorCallback is called, if set, and the package's own callback is
        // not. IsOverTime selects the timeout type, and everything else counts as a connect
        // failure.
        if (package.ErrorMsg != null)
        {
            Debug.LogWarning("Net " + package.ActionId + " error: " + package.ErrorMsg);
            if (NetErrorCallback != null)
                NetErrorCallback(package.IsOverTime ? eNetError.eTimeOutError : eNetError.eConnectFailed, package.ActionId, package.ErrorMsg);
            return;
        }

        BinaryReader reader = new BinaryReader(new MemoryStream(body));
        object pack;
        // Only GetRankData has its own decoder; every other action ID is decoded as a 1000 reply.
        if (package.ActionId == (int)Func.GetRankData)
            pack = Action1001.decodePackage(head, reader);
        else
            pack = Action1000.decodePackage(head, reader);
        if (package.FuncCallback != null)
            package.FuncCallback(pack);
    }
}
