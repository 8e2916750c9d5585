/*
 * Displays one popup entry for GamePopupBLL. Set switches between the item-earned and
 * mission-finished layouts and fills their labels, and Show activates the object. The tweens then
 * drive its lifetime: when the open tween ends the close tween is enabled, and when the close
 * tween ends the owner's callback runs once and the object destroys itself, which moves the queue
 * on.
 */
using UnityEngine;

public class GamePopupNode : MonoBehaviour
{
		public delegate void TweenOver();
		public TweenScale tweenOpen;
		public TweenScale tweenClose;
		
		public GameObject objParentEarnItem;
		public GameObject objParentMissionFinish;
		
		public UILabel labelMissionTitle;
		public UILabel labelMissionValue;
		//下边是获得物品的组件
		public UISprite spriteEarnItemIcon;
		public UILabel labelEarnItemName;
		public UILabel labelEarnItemNum;
		
		public TweenOver OnTweenOver;
		public UILabel labels;
		void Start()
		{

		}
		
		public void Set(GamePopupBLL.Enum_PopupType type, string missionTitle, string missionInfo, string itemName, string itemNum, string itemSpriteName)
		{
				switch (type) {
				case GamePopupBLL.Enum_PopupType.EarnItem:
						objParentEarnItem.SetActive(true);
						objParentMissionFinish.SetActive(false);
						labelEarnItemName.text = itemName;
						labelEarnItemNum.text = itemNum;
						spriteEarnItemIcon.spriteName = itemSpriteName;

				labels.text = "[ff0000]获得    [-]" + labelEarnItemName.text + "x" + labelEarnItemNum.text;

		// Icon x is half the label width left of centre plus two font sizes plus b; e.g. width 200
		// and fontSize 20 give -100 + 40 + 2 = -58.
		int a = -(labels.width/2)+labels.fontSize*2;
		int b = 2;
		spriteEarnItemIcon.transform.localPosition = new Vector3(a+b, 0, 0);

				
						
						break;
				case GamePopupBLL.Enum_PopupType.MissionFinish:
						objParentEarnItem.SetActive(false);
						objParentMissionFinish.SetActive(true);
						labelMissionTitle.text = missionTitle;
						labelMissionValue.text = missionInfo;
						// With no info text the title is moved to its parent's origin.
						if (string.IsNullOrEmpty(missionInfo)) {
								labelMissionTitle.transform.localPosition = Vector3.zero;
						}
						break;
				default:
						break;
				}
		}
		
		public void Show()
		{
				gameObject.SetActive(true);
		}
		
		/// <summary>
		/// tween打开动画结束
		/// </summary>
		public void OnTweenOpenOver()
		{
				tweenClose.enabled = true;
		}
		
		/// <summary>
		/// tween关闭动画结束
		/// </summary>
		public void OnTweenCloseOver()
		{
				if (OnTweenOver != null) {		
						OnTweenOver();
						// Cleared after the call so a second close event cannot advance the queue
						// twice.
						OnTweenOver = null;
				}
				Destroy(gameObject);
		}
}
