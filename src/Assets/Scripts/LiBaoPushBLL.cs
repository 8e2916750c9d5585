/*
 * Pushes gift-pack views for a screen one at a time. StartPush queues the IDs mapped to that
 * screen in tablePush and calls ShowNext; each ShowNext call spawns one pack view from the UI pool
 * with the next ID, and once the queue is empty it raises event_Key_Left if this round showed a
 * pack or OnEvent_Laod_Fail_LiBao if it showed none.
 */
using System.Collections.Generic;
using UnityEngine;
using dradevan.Tools;

/// <summary>
/// 礼包推送：进入某个界面时，依次弹出该界面要推送的礼包
/// </summary>
public class LiBaoPushBLL
{
    public enum Enum_ViewType
    {
        主界面,
        选关界面,
        成就,
        道具,
        礼包,
        我的冲客,
        任务,
        商店,
        游戏内复活后,
    }

    public delegate void Event_Laod_Fail_LiBao();
    public delegate void Event_Key_Left();
    public delegate void Event_Key_Right();
    /// <summary>
    /// 没有礼包可推送时
    /// </summary>
    public Event_Laod_Fail_LiBao OnEvent_Laod_Fail_LiBao;
    /// <summary>
    /// 推送的礼包都取消了
    /// </summary>
    public Event_Key_Left event_Key_Left;
    /// <summary>
    /// 购买了推送的礼包
    /// </summary>
    public Event_Key_Right event_Key_Right;

    /// <summary>
    /// 禁止推送(教学中)
    /// </summary>
    public static bool bPushForbidden = false;

    // 每个界面推送的礼包: 能付费的礼包 (SomeCode 的计费点), 按名字配给界面
    private static Dictionary<Enum_ViewType, Read_Data_33.Enum_ID_LiBao[]> tablePush = new Dictionary<Enum_ViewType, Read_Data_33.Enum_ID_LiBao[]>()
    {
        { Enum_ViewType.主界面, new[] { Read_Data_33.Enum_ID_LiBao.冲关大礼包 } },
        { Enum_ViewType.选关界面, new[] { Read_Data_33.Enum_ID_LiBao.冲关大礼包, Read_Data_33.Enum_ID_LiBao.体验礼包 } },
        { Enum_ViewType.成就, new[] { Read_Data_33.Enum_ID_LiBao.挑战大礼包 } },
        { Enum_ViewType.道具, new[] { Read_Data_33.Enum_ID_LiBao.体验礼包 } },
        { Enum_ViewType.礼包, new[] { Read_Data_33.Enum_ID_LiBao.冲关大礼包, Read_Data_33.Enum_ID_LiBao.复活大礼包, Read_Data_33.Enum_ID_LiBao.挑战大礼包 } }, // 大礼包 (LiBao_TuHao)
        { Enum_ViewType.我的冲客, new[] { Read_Data_33.Enum_ID_LiBao.挑战大礼包 } },
        { Enum_ViewType.任务, new[] { Read_Data_33.Enum_ID_LiBao.冲关大礼包 } },
        { Enum_ViewType.商店, new[] { Read_Data_33.Enum_ID_LiBao.复活大礼包, Read_Data_33.Enum_ID_LiBao.体验礼包 } }, // 商店列表里没有的
        { Enum_ViewType.游戏内复活后, new[] { Read_Data_33.Enum_ID_LiBao.复活大礼包 } },
    };

    /// <summary>
    /// IDs are stored as the int values of Enum_ID_LiBao, in tablePush order.
    /// </summary>
    private Queue<int> queueLiBao = new Queue<int>();
    /// <summary>
    /// Set by the first pack shown in a round; decides which event fires when the queue runs out.
    /// </summary>
    private bool isShowed;

    public void StartPush(Enum_ViewType eView)
    {
        queueLiBao.Clear();
        isShowed = false;
        Read_Data_33.Enum_ID_LiBao[] arrID;
        // A forbidden push or a screen with no entry leaves the queue empty, so ShowNext raises
        // the failure event at once.
        if (!bPushForbidden && tablePush.TryGetValue(eView, out arrID))
        {
            foreach (Read_Data_33.Enum_ID_LiBao id in arrID)
            {
                queueLiBao.Enqueue((int)id);
            }
        }
        ShowNext();
    }

    public void ShowNext()
    {
        if (queueLiBao.Count == 0)
        {
            if (isShowed && event_Key_Left != null)
            {
                event_Key_Left();
            }
            else if (!isShowed && OnEvent_Laod_Fail_LiBao != null)
            {
                OnEvent_Laod_Fail_LiBao();
            }
            // Both key events are cleared after each round so their handlers cannot fire in a
            // later round; OnEvent_Laod_Fail_LiBao is left set.
            event_Key_Left = null;
            event_Key_Right = null;
            return;
        }

        isShowed = true;
        Transform liBaoRoot = ConstTools.NewPrefab(Enum_PrefabName.LiBaoViewUiRoot_33.ToString(), Enum_PrefabType.UI, Enum_PoolName.UI.ToString());
        liBaoRoot.localPosition = new Vector3(-6000, 6000, 0);
        // Dequeue consumes the ID, so the next ShowNext moves to the following pack.
        liBaoRoot.GetComponent<new_LiBaoView_CS>().InitLiBaoView(queueLiBao.Dequeue());
    }
}
