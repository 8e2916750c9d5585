/*
 * Slides this panel from posStart down to posEnd, waits fTimeDelay, fades it out over
 * fTimeDisappear, then puts it back at posStart. ActiveCharacterShow starts the chain: the move is
 * given WaitFor by name, WaitFor schedules MyDisappear, and the fade ends in DistroyAlpha. Start
 * must fill the ID and sprite arrays first.
 */
using UnityEngine;

public class HuoDong_UI_Manager : MonoBehaviour
{
	public UISprite[] sprWord;

	TweenAlpha alpha;
	
	Vector3 posStart = new Vector3(0f, 60f, 0f);
	Vector3 posEnd = new Vector3(0f, -290f, 0f);
	
	public float fTimeMove = 0.5f;
	public float fTimeDelay = 1f;
	public float fTimeDisappear = 2f;

	string[] strWordID = new string[4];
	string[] strWordSprite = new string[4];
	string strWordGray = "_gray";


	void Start () {
		strWordID[0] = "60001";
		strWordID[1] = "60002";
		strWordID[2] = "60003";
		strWordID[3] = "60004";
		strWordSprite[0] = "huodong_1";
		strWordSprite[1] = "huodong_2";
		strWordSprite[2] = "huodong_3";
		strWordSprite[3] = "huodong_4";
	}
	private void OnEnable()
	{
	}
	//界面出现方式动画
	public void ActiveCharacterShow()
	{
		transform.localPosition = posStart;
		InitCharacterColor();
		iTween_Move.Method_EndCall3(posEnd, fTimeMove, gameObject, gameObject, "WaitFor");
	}
	//等待一段时间
	void WaitFor()
	{
		Invoke("MyDisappear", fTimeDelay);
	}
	//消失动画
	void MyDisappear()
	{
		//项目通用渐变效果
		if (alpha == null) {
			alpha = gameObject.AddComponent<TweenAlpha>();
		}
		alpha.enabled = true;
		alpha.duration = fTimeDisappear;
		alpha.from = 1f;
		alpha.to = 0f;
		alpha.style = UITweener.Style.Once;
		alpha.AddOnFinished(DistroyAlpha);
	}
	//动画完成，隐藏界面
	void DistroyAlpha()
	{
		if (alpha != null) {
			alpha.ResetToBeginning();
			alpha.enabled = false;
		}
		transform.localPosition = posStart;
	}

	void InitCharacterColor()
	{
		// sprWord needs at least four entries, matched by index to strWordID and strWordSprite.
		for (int i = 0; i < strWordID.Length; i++) {
			int iWordNum = GodBLL.publicData.Activity_GetWordNum(strWordID[i]);
			// A count of zero or less shows the gray sprite, so "huodong_3" becomes
			// "huodong_3_gray".
			if(iWordNum > 0){
				sprWord[i].spriteName = strWordSprite[i];
			}else{
				sprWord[i].spriteName = strWordSprite[i]+strWordGray;
			}

		}
	}


}
