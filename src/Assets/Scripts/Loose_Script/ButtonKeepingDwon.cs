/*
 * Keeps one button of a group pressed: KeepingDown releases every entry whose GameObject name
 * differs from the one passed in, and AllKeyUp releases them all, skipping null entries.
 */
using UnityEngine;
using System.Collections.Generic;

//用于维护游戏左侧的菜单问题，只允许一个被按下
public class ButtonKeepingDwon : MonoBehaviour {

	public List<GameObject> buttonGroup;

	// Use this for initialization
	void Start () {
	}
	
	public void KeepingDown(string str_select) {
		if (buttonGroup != null) {
			for (int i = 0; i < buttonGroup.Count; i++) {
				ButtonController buttonController = buttonGroup[i].GetComponent<ButtonController>();
				// Matching is by name, so entries sharing the selected name all stay down.
				if (!buttonGroup[i].name.Equals(str_select)) {
					buttonController.DownToUp();
				}
			}
		}
	}
	
	public void AllKeyUp() {
		if (buttonGroup != null) {
			for (int i = 0; i < buttonGroup.Count; i++) {
        if (buttonGroup[i] != null) {
          buttonGroup[i].GetComponent<ButtonController>().DownToUp();
        }
			}
		}
	}
}
