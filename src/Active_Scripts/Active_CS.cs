/*
 * Builds the activity screen and shows how much time is left. For each entry in
 * GodBLL.publicData.List_Active_Data it creates a row prefab under objParent and stacks the rows
 * vertically. It reads the remaining time from Active_Data_Static.ins.list_DateTimeCurr and draws
 * it in one of three digit layouts. When a row reports it is finished, RefreshActive_Finished
 * removes that row by name, scrolls the panel back and restacks the others. When the minutes run
 * out or no rows remain, a one-button message box appears; its callback clears the activity list
 * and returns to the main menu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using dradevan.Tools;
/// <summary>
/// 活动主界面
/// </summary>
public class Active_CS : MonoBehaviour
{
    public UIPanel panel;


    //单日显示
    public GameObject objDayHour;
    //小时显示
    public GameObject objHour;
    //分钟显示 时间快到了
    public GameObject objMinute;

    //单日显示
    public UISprite spriteDH_day_0;
    public UISprite spriteDH_day;
    public UISprite spriteDH_hour_1;
    public UISprite spriteDH_hour_2;

    //小时显示
    public UISprite spriteH_hour_1;
    public UISprite spriteH_hour_2;

    //分钟显示
    public UISprite spriteM_minute_1;
    public UISprite spriteM_minute_2;

    public GameObject objParent;
    /// <summary>
    /// y_trans and y_off are the panel's reset local Y and clip offset Y. h is the row spacing and
    /// h_off is the Y of the first row, so row i sits at h_off - i * h. For example, row 1 sits at
    /// -256 - 710 = -966.
    /// </summary>
    int y_trans = 280;
    int y_off = -320;
    int h = 710;
    int h_off = -256;
    private Active_UI_Node[] active_UI_Node;
    private Active_CS active_CS;
    /// <summary>
    /// The activity ID field is appended to this prefix to choose a prefab per activity.
    /// </summary>
    private string name_node = "Active_Node_Type_";
	void Start()
    {
        // Each row receives this reference through InitActiveData, so it must be set before that
        // call.
        active_CS = this;
        InitActiveData();

        DrawTime_DHM();
	
	}
    //开启活动的界面
    public void InitActiveData()
    {
        int count = GodBLL.publicData.List_Active_Data.Count;
        if (count > 0)
        {
            active_UI_Node = new Active_UI_Node[count];

            for (int i = 0; i < count; i++)
            {
                Active_Data_Node node = GodBLL.publicData.List_Active_Data[i];
                string name = name_node + node.strStageStarData[(int)Active_Data_Node.Enum_Active_Data_Index.活动ID];

                Transform tran = ConstTools.LoadNewPrefab(name, Enum_PrefabType.UI, objParent.transform);
                // The row is renamed to the bare activity ID so RefreshActive_Finished can find it
                // by that name.
                tran.name = node.strStageStarData[(int)Active_Data_Node.Enum_Active_Data_Index.活动ID];
                
                tran.localPosition = new Vector3(0, h_off - i * h, 0);
                Active_UI_Node s = tran.GetComponent<Active_UI_Node>();
                s.InitActiveNode(node, gameObject, active_CS);


                active_UI_Node[i] = s;
            }
        }
        
    }

    private void DrawTime_DHM()
    {
        // a, b and c are taken as days, hours and minutes, following the layout noted on
        // list_DateTimeCurr.
        List<int> list = Active_Data_Static.ins.list_DateTimeCurr;
        int a = list[0];
        int b = list[1];
        int c = list[2];
        int d = list[3];

        // For example, a = 12 and b = 5 set the day sprites to "1" and "2" and the hour sprites to
        // "0" and "5". With a = 3 the tens sprite is hidden and "3" is shown. Hours always use two
        // digits.
        if (a >= 1)
        {
            objDayHour.SetActive(true);
            objHour.SetActive(false);
            objMinute.SetActive(false);
            if (a > 9)
            {
                spriteDH_day_0.spriteName = (a / 10).ToString();
                spriteDH_day.spriteName   = (a % 10).ToString();
            }
            else
            {
                spriteDH_day_0.gameObject.SetActive(false);
                spriteDH_day.spriteName = a.ToString();
            }
            spriteDH_hour_1.spriteName = (b / 10).ToString();
            spriteDH_hour_2.spriteName = (b % 10).ToString();
        }
        else
        {
            // With less than a day left, the hour layout is used if at least one hour remains;
            // otherwise the minute layout is used.
            if (b >= 1)
            {
                objDayHour.SetActive(false);
                objHour.SetActive(true);
                objMinute.SetActive(false);

                spriteH_hour_1.spriteName = (b / 10).ToString();
                spriteH_hour_2.spriteName = (b % 10).ToString();
            }
            else
            {
                objDayHour.SetActive(false);
                objHour.SetActive(false);
                objMinute.SetActive(true);

                spriteM_minute_1.spriteName = (c / 10).ToString();
                spriteM_minute_2.spriteName = (c % 10).ToString();
                // Only the minute layout schedules a redraw. At zero or fewer minutes it shows the
                // end message and stops the pending coroutine. Otherwise DelayDHM redraws after
                // delay (10) seconds and rereads list_DateTimeCurr. The coroutine is started by
                // name so that the string form of StopCoroutine can match it.
                if (c <= 0)
                {
                    SetMessageBox();
                    StopCoroutine("DelayDHM");
                }
                else
                {
                    delay = 10;
                    StartCoroutine("DelayDHM");
                }
            }
        }//end
    }

    IEnumerator DelayDHM()
    {
        yield return new WaitForSeconds(delay);
        DrawTime_DHM();
    }
    int delay = 1;


    private void SetMessageBox()
    {
        // Click_Back_Clear runs when the player presses OK.
        Transform t = MessageBox.ShowMessageBox(MessageBox.Enum_Type.ButtonOK,"活动已经结束!!", Click_Back_Clear);
        MessageBox.SetMessageBox_2(t, MessageBox.Enum_Word_Type.确定, MessageBox.Enum_Word_Type.None, MessageBox.Enum_Word_Type.None, MessageBox.Enum_Word_Type.None);
    }

    //刷新未完成的显示
    public void RefreshActive_Finished(string name_del)
    {
        //第一个消失
        for (int i = 0; i < objParent.transform.childCount; i++)
        {
            if (objParent.transform.GetChild(i).name.Equals(name_del))
            {
                // DestroyImmediate removes the child at once, so childCount and the child indices
                // in the restack loop below no longer include it. Destroy would only remove it at
                // the end of the frame.
                DestroyImmediate(objParent.transform.GetChild(i).gameObject);
                break;
            }
        }

        //还原panel
        Vector3 p = panel.transform.localPosition;
        // The panel position and the clip offset are reset together so the list returns to its top
        // before the restack.
        panel.transform.localPosition = new Vector3(p.x, y_trans, p.z);

        Vector2 v2 = panel.clipOffset;
        panel.clipOffset = new Vector2(v2.x, y_off);

        //剩余排列
        for (int i = 0; i < objParent.transform.childCount; i++)
        {
            // Uses the same formula as InitActiveData, so the gap left by the removed row closes.
            objParent.transform.GetChild(i).transform.localPosition = new Vector3(0, h_off - i * h, 0);
        }

        if (objParent.transform.childCount <= 0)
        {
            SetMessageBox();
        }
       

    }
    //一键领取
    public void Click_OneKey()
    {
    }
    //返回
    public void Click_Back()
    {
        GodBLL.ins.LoadMainMenu();
        Destroy(gameObject);
    }

    public void Click_Back_Clear()
    {
        // Clearing the shared list means these entries are not rebuilt the next time the screen
        // opens.
        if (GodBLL.publicData.List_Active_Data != null && GodBLL.publicData.List_Active_Data.Count > 0)
        {
            GodBLL.publicData.List_Active_Data.Clear();
        }

        Click_Back();
    }
}
