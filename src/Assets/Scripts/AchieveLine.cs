/*
 * Drives one row of the achievement list. Set fills the texts and the reward icon from a
 * MissionCondition, and Init shows the button that matches its state. ClickGetAchieve claims the
 * reward through GodBLL.missionData. On success it redraws the row, the root's point total and the
 * gold display.
 */
using UnityEngine;
using dradevan.Tools;

/// <summary>
/// 成就管理
/// </summary>
public class AchieveLine : MonoBehaviour
{
    public AchieveRoot achieveRoot;
	public GameObject button1;
	public GameObject button2;
	public GameObject button3;
	public UILabel label_text;
	public UILabel label_text2;
	public UILabel label_text3;
	public UILabel label_text4;
	public UILabel label_daoju;
	public string ID = "0000";
	/// <summary>
	/// Integer copy of the last state passed to Init, read by AchieveRoot.OneKeyGet. It stays -1
	/// until Init runs.
	/// </summary>
	public int iState = -1;
	public MissionCondition con = null;
	
	
	public UISprite icon_daoju;
	public UISprite icon_daojubg;
	
	void Start()
    {
	}
	
	public void Set(MissionCondition con)
    {
		this.con = con;
		Init(con.enumChengJiuState);
		label_text.text = con.strName;
		label_text3.text = con.description;
		label_text2.text = GodBLL.missionData.GetChengJiuState(con);
		ushort CJPoint =  GodBLL.missionData.GetChengJiuPoint(con);
		label_text4.text = "成就点:[00ff00]" + CJPoint + "[-]";
		
		//设置道具
		if(!string.IsNullOrEmpty(con.strAwardItem))
        {
			// The reward text has the form "item index*count". TryParse leaves 0 for a missing or
			// non-numeric part. If no item node matches, the icons and label keep their previous
			// values.
			string[] spl = con.strAwardItem.Split('*');
			int enumIndex = 0;
			int daojuNum = 0;
			int.TryParse(spl[0],out enumIndex);
			if(spl.Length > 1) int.TryParse(spl[1],out daojuNum);
			
			DaoJu_Node_33 i1 = GodBLL.publicData.Get_DaoJu_Node(enumIndex);
			if(i1 != null)
            {
				icon_daoju.spriteName = i1.iconName;
				icon_daojubg.spriteName = i1.iconName_bg;
				label_daoju.text = i1.textName + "*" + daojuNum;
			}
		}
		
	}
	
	/// <summary>
	/// 设置button状态
	/// </summary>
	/// <param name="state"></param>
	public void Init(MissionCondition.Enum_ChengJiuState state)
    {
        iState = (int)state;
        // Each known state shows exactly one of the three buttons, and the progress label hides
        // once the reward is claimed. Any other state changes nothing.
        switch (state)
        {
            case MissionCondition.Enum_ChengJiuState.Finished:
                button1.SetActive(true);
                button2.SetActive(false);
                button3.SetActive(false);
                label_text2.gameObject.SetActive(true);
                break;
            case MissionCondition.Enum_ChengJiuState.Unfinished:
                button2.SetActive(true);
                button1.SetActive(false);
                button3.SetActive(false);
                label_text2.gameObject.SetActive(true);
                break;
            case MissionCondition.Enum_ChengJiuState.YiLingQu:
                button3.SetActive(true);
                button1.SetActive(false);
                button2.SetActive(false);
                label_text2.gameObject.SetActive(false);
                break;
            default:
                break;
        }

    }
	
	
	
	/// <summary>
	/// 点击领取成就
	/// </summary>
	public void ClickGetAchieve()
    {
		if(GodBLL.missionData.LingQuChengJiu(con))
        {
			// All states are rechecked before Init so the button reflects the updated state of
			// con.
			GodBLL.missionData.CheckAllChengJiu(false);
			//切换按钮
			Init(con.enumChengJiuState);
			
			//显示成就点
			achieveRoot.DrawChengJiu();
            //金币UI
            GodBLL.ins.anchorRT.DrawJinBi();
            SoundManager.PlayerSoundEffect(Enum_SoundEffect.Sound_Eff_EarnItem);
        }
	}

    public void End()
    {
        dradevan.Tools.Debug.Log("点击领取后 延迟切换 button显示状态");
    }
	
}//end class
