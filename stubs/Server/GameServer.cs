// Stand-in for the game's server (the ranking server behind Net: actions 1000/1001). Listens on 127.0.0.1 over HTTP and keeps the
// ranking it is sent in memory. Request (POST body): int MsgId, int ActionId, int n, n params (byte 0 + int | byte 1 + string).
// Answer: int StatusCode (0 ok), int MsgId, int ActionId, string Description, then the body: 1000 -> int UserID;
// 1001 -> int n, n rows (int UserID, string UserName, int Score), the first row's UserName "best,7th,total,selfRank".
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading.Tasks;

public static class GameServer
{
    class Row { public int UserID; public string UserName; public int Score; }

    const int iTopNum = 20;
    static HttpListener listener;
    static Dictionary<int, Row> dicRow = new Dictionary<int, Row>();
    static int iLastUserID;

    public static void Start(int port)
    {
        lock (dicRow) { dicRow.Clear(); iLastUserID = 0; }
        listener = new HttpListener();
        listener.Prefixes.Add("http://" + IPAddress.Loopback + ":" + port + "/");
        listener.Start();
        HttpListener l = listener;
        Task.Run(() => Loop(l));
    }

    public static void Stop()
    {
        listener.Close();
        listener = null;
    }

    static void Loop(HttpListener l)
    {
        while (true)
        {
            HttpListenerContext ctx;
            try { ctx = l.GetContext(); }
            catch (Exception) { return; }  // Stop
            byte[] answer = Answer(new BinaryReader(ctx.Request.InputStream));
            ctx.Response.ContentLength64 = answer.Length;
            ctx.Response.OutputStream.Write(answer, 0, answer.Length);
            ctx.Response.Close();
        }
    }

    static byte[] Answer(BinaryReader r)
    {
        int msgId = r.ReadInt32(), actionId = r.ReadInt32(), n = r.ReadInt32();
        List<object> lst = new List<object>();
        for (int i = 0; i < n; i++) lst.Add(r.ReadByte() == 0 ? (object)r.ReadInt32() : r.ReadString());

        MemoryStream ms = new MemoryStream();
        BinaryWriter w = new BinaryWriter(ms);
        bool bKnown = actionId == 1000 || actionId == 1001;
        w.Write(bKnown ? 0 : 1);
        w.Write(msgId);
        w.Write(actionId);
        w.Write(bKnown ? "" : "unknown action " + actionId);
        lock (dicRow)
        {
            if (actionId == 1000) w.Write(AddRank((int)lst[0], (string)lst[1], (int)lst[2]));
            else if (actionId == 1001) WriteTop(w, (int)lst[0]);
        }
        return ms.ToArray();
    }

    // 新玩家 (UserID < 0) 分配ID; 更新名字和分数
    static int AddRank(int userId, string name, int score)
    {
        Row row;
        if (!dicRow.TryGetValue(userId, out row))
        {
            row = new Row() { UserID = userId < 0 ? ++iLastUserID : userId };
            iLastUserID = Math.Max(iLastUserID, row.UserID);
            dicRow[row.UserID] = row;
        }
        row.UserName = name;
        row.Score = score;
        return row.UserID;
    }

    static void WriteTop(BinaryWriter w, int score)
    {
        List<Row> lst = new List<Row>(dicRow.Values);
        lst.Sort((a, b) => b.Score - a.Score);
        int selfRank = lst.FindAll(o => o.Score > score).Count;
        int num = Math.Min(lst.Count, iTopNum);
        w.Write(num + 1);
        w.Write(0);
        w.Write((lst.Count > 0 ? lst[0].Score : 0) + "," + (lst.Count > 6 ? lst[6].Score : 0) + "," + lst.Count + "," + selfRank);
        w.Write(0);
        for (int i = 0; i < num; i++)
        {
            w.Write(lst[i].UserID);
            w.Write(lst[i].UserName);
            w.Write(lst[i].Score);
        }
    }
}
