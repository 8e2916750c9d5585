/*
 * Queues popup notifications and shows them one at a time. The static entry points forward to the
 * single instance registered in Awake, and do nothing when none is alive. AddToList clones the
 * template under the list parent, fills it through GamePopupNode.Set and hooks the node's close
 * callback. The first queued node is shown at once, and each node's finished close tween calls
 * back here to drop the head and show the next one.
 */
using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;

public class GamePopupBLL : MonoBehaviour
{
		public enum Enum_PopupType { EarnItem, MissionFinish }

		public Transform transListItem;
		public GameObject objBaseItem;
		private static GamePopupBLL ins = null;
		
		/// <summary>
		/// Pending nodes in arrival order; index 0 is the one on screen, so a count of 1 right
		/// after adding means nothing else was playing.
		/// </summary>
		List<GamePopupNode> list = new List<GamePopupNode>();
		
		void Awake()
		{
				ins = this;
		}
		
		void Start()
		{
		
		}
		
		void OnDestroy()
		{
				ins = null;
		}
		
		void AddToList(Enum_PopupType type, string missionTitle, string missionInfo, string itemName, string itemNum, string itemSpriteName)
		{
				GameObject objItem = Instantiate(objBaseItem) as GameObject;
				objItem.transform.parent = transListItem;
				objItem.transform.localPosition = Vector3.zero;
				objItem.transform.localScale = Vector3.one;
				// A clone without a GamePopupNode stays under the list parent but is never queued
				// or shown.
				GamePopupNode script = objItem.GetComponent<GamePopupNode>();
				if (script != null) {
						script.Set(type, missionTitle, missionInfo, itemName, itemNum, itemSpriteName);
						script.OnTweenOver = TweenOverMethod;
						list.Add(script);
						if (list.Count == 1) {
								PlayNext(false);
						}
				}
		}
		
		void PlayNext(bool deleTop)
		{
				// deleTop is false only for the very first show, where the head has not been
				// displayed yet and must not be removed.
				if (list.Count > 0 && deleTop == true) {
						list.RemoveAt(0);
				}
				if (list.Count > 0) {
						list[0].Show();
				}
		}
		
		void TweenOverMethod()
		{
				PlayNext(true);
		}
		
		/// <summary>
		/// 弹出获得物品
		/// </summary>
		/// <param name="itemName">Item name.</param>
		/// <param name="itemNum">Item number.</param>
		/// <param name="itemSpriteName">Item icon sprite name.</param>
		public static void AddEarnItemPopup(string itemName, string itemNum, string itemSpriteName)
		{
				if (ins == null) {
						return;
				}
				
				ins.AddToList(Enum_PopupType.EarnItem, string.Empty, string.Empty, itemName, itemNum, itemSpriteName);
		}
		
		/// <summary>
		/// 弹出完成目标
		/// </summary>
		/// <param name="missionTitle">Mission title.</param>
		/// <param name="missionInfo">Mission info.</param>
		public static void AddMissionFinishPopup(string missionTitle, string missionInfo)
		{
				if (ins == null) {
						return;
				}
				
				ins.AddToList(Enum_PopupType.MissionFinish, missionTitle, missionInfo, string.Empty, string.Empty, string.Empty);
		}
}
