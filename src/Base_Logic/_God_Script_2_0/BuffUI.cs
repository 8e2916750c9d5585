/*
 * Shows the icon and cooldown fill for one active buff. Init places it, chooses the sprite name
 * and starts the countdown. Each Update reads the remaining time for that effect from
 * GameUIRootBLL rather than counting down itself, and once it reaches zero asks the root to reset
 * the slot and destroys the object.
 */
using UnityEngine;

public class BuffUI : MonoBehaviour
{
	
	private GameUIRootBLL uiRoot;
	private dradevan.Item.Enum_ItemSingleEffect ebuff;
	public GameObject obj;
	public UISprite spriteIcon;
	public UISprite spriteIconCD;
	public TweenPosition tp;
	
	public float timeLess = 0.0f;
	public float timeFinal = 0.0f;
	private float fillAmountLess = 0.0f;
	
	public string buffName;
	public int indexPos;
	
	public int iChongCi;
	
	bool isTimeStart = false;
	
	public BuffUI buffUi;
	void Start()
	{
			
	}
	
	public void Init(GameUIRootBLL uiRoot, int index, Vector3 v3Pos, dradevan.Item.Enum_ItemSingleEffect ebuff, float times)
	{
			this.uiRoot = uiRoot;
			this.ebuff = ebuff;
			transform.localPosition = v3Pos;
			tp.from = v3Pos;
			// The tween keeps the row's y and moves to x = -70.
			tp.to = new Vector3(-70.0f, v3Pos.y, 0.0f);
			
			// A positive iChongCi, set before Init, selects a KaiJu sprite, e.g. 200 gives
			// KaiJu200; it is cleared at the end of Init so later calls use the effect name.
			if(iChongCi > 0)
			{
				buffName = "KaiJu" + iChongCi;
			}
			else
			{
				buffName = ebuff.ToString();
			}
			spriteIcon.spriteName = buffName;
			spriteIcon.MakePixelPerfect();
			
			spriteIconCD.spriteName = buffName;
			spriteIconCD.MakePixelPerfect();
			spriteIconCD.fillAmount = 0f;

			
			gameObject.SetActive(true);
			obj.SetActive(true);
			
			timeLess = times;
			timeFinal = times;
		iChongCi =  0;
			isTimeStart = true;
	}
	
	void Update()
	{
			if (isTimeStart) {
					timeLess = uiRoot.GetReleaseTime(ebuff);
					
					// Fill grows from 0 to 1 as time runs out: timeFinal 10 and timeLess 4 give
					// 0.6.
					spriteIconCD.fillAmount = (timeFinal-timeLess)/timeFinal;
					if (timeLess <= 0) {
							isTimeStart = false;
							Del();
					}
			}
	}
	
	/// <summary>
	/// 透明消失，并方法掉临时管理的列表中
	/// </summary>
	public void Del()
	{
			
			uiRoot.ResetBoolBuff(buffUi);
			DelMyself();
	}
	
	/// <summary>
	/// 删除自己——透明消失是排列引用
	/// </summary>
	public void DelMyself()
	{
			if (gameObject) {
					isTimeStart = false;
					UnityEngine.Object.Destroy (gameObject);
			}
	}
}
