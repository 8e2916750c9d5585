/*
 * Draws one leaderboard row: rank, name and distance labels. Ranks 1 to 3 get medal sprites and
 * move under a WindowPaiLie123 container at fixed heights. Other ranks are drawn as number sprites
 * and stacked downward by rank. InitAndSave passes its values to SaveOnly and then to Init for
 * display.
 */
using UnityEngine;

public class PaiHangLine : MonoBehaviour
{
    public GameObject objRoot;
    public PaiHangRoot phRoot;

    public UILabel label_ID;
    public UILabel label_text1;
    public UILabel label_text2;
    public UILabel label_text3;

    public GameObject objMy;
    public GameObject objHead;

    public GameObject objBg;
    public GameObject objBg2;
    public bool isShowBg;

    public GameObject objNum_paiming;
    public GameObject objNum_juli;
    public UISprite sprite_icon;
    public UISprite sprite_123;
    public int indexIcon = 0;
    /// <summary>
    /// indexIcon picks one of these sprite names. It is a field set outside Init, not derived from
    /// the rank.
    /// </summary>
    private string[] nameIcon = new string[]{ "jp", "yp", "tp", "heng", "hj", "lj"};

    void Start()
    {
    }

    /// <summary>
    /// UI 排行榜 
    /// 获取数据 
    /// </summary>
    public void Init(string str1, string str2, string str3, bool isMy)
    {
        sprite_icon.spriteName = nameIcon[indexIcon];
        sprite_icon.gameObject.SetActive(false);
        objBg.SetActive(true);
        objBg2.SetActive(false);
        int PaiHang = int.Parse(str1);
        //-------------------
        // 图层上下顺序. 
        if (PaiHang == 1 || PaiHang == 2 || PaiHang == 3)
        {
            sprite_123.gameObject.SetActive(true);
            objNum_paiming.SetActive(false);
            sprite_123.spriteName = string.Empty + PaiHang + PaiHang + PaiHang;
            sprite_123.MakePixelPerfect();
            sprite_icon.gameObject.SetActive(true);

            // The icon size follows indexIcon, not the rank.
            if (indexIcon == 0) // 1
            {
                sprite_icon.width = 58;
                sprite_icon.height = 91;
            }
            else if (indexIcon == 1) //2 
            {
                sprite_icon.width = 50;
                sprite_icon.height = 78;
            }
            else if (indexIcon == 2) //3 
            {
                sprite_icon.width = 40;
                sprite_icon.height = 65;
            }




            objBg.SetActive(false);

            if (PaiHang == 1)
            {
                objBg2.GetComponent<UISprite>().height = 91;
            }
            else if (PaiHang == 2)
            {
                objBg2.GetComponent<UISprite>().height = 78;
            }
            else
            {
                objBg2.GetComponent<UISprite>().height = 65;
            }


            objBg2.SetActive(true);
        }
        else
        {
            sprite_123.gameObject.SetActive(false);

            NumToSprite_CS numToSprite = objNum_paiming.GetComponent<NumToSprite_CS>();

            // The player's own row uses a different digit set and sits 10 units further right.
            if (isMy)
            {
                numToSprite.SetNum(PaiHang, NumToSprite_CS.Enum_NumNameType._c);
                objNum_paiming.transform.localPosition = new Vector3(-125, 0, 0);
            }
            else
            {
                numToSprite.SetNum(PaiHang, NumToSprite_CS.Enum_NumNameType._d);
                objNum_paiming.transform.localPosition = new Vector3(-135, 0, 0);
            }
        }
        //-------------------

        if (isMy)
        {
            // NGUI colour tags draw the player's name in green and every distance in yellow with a
            // 米 suffix.
            label_text2.text = "[00ff00]" + str2 + "[-]";
        }
        else
        {
            label_text2.text = str2;
        }

        label_text3.text = "[ffff00]" + str3 + "[-]"+"米";

        objMy.SetActive(isMy);

        // Ranks 1 to 3 take y from ypos by rank. Other ranks stack down from 147 by 62 per rank,
        // so rank 4 sits at 147 and rank 6 at 23.
        int[] ypos = { 0, 389, 299, 221 };
        int yline = 147;
        int yspace = 62;
        if (PaiHang >= 1 && PaiHang <= 3)
        {
            // Moves the row under WindowPaiLie123, a child of its grandparent, and then resets the
            // scale to one.
            Transform tf = base.transform.parent.parent.FindChild("WindowPaiLie123");
            base.transform.parent = tf;
            base.transform.localScale = Vector3.one;
            base.transform.localPosition = new Vector3(0, ypos[PaiHang], 0);
        }
        else
        {
            base.transform.localPosition = new Vector3(0, (float)(yline - ((PaiHang - 4) * yspace)), 0f);
        }
    }

    public void InitAndSave(int iRank_, string name_, int iMeter, bool isMe, int iNameIndex, int iOrder_)
    {
        // 总排行榜 保存、
        SaveOnly(iRank_, name_, iMeter, isMe, iNameIndex, iOrder_);

        // UI 显示。
        Init(iRank_.ToString(), name_, iMeter.ToString(), isMe);
    }


    /// <summary>
    /// 保存数据到总表
    /// </summary>
    public static void SaveOnly(int iRank_, string name_, int iMeter, bool isMe, int iNameIndex, int iOrder_)
    {
    }
}
