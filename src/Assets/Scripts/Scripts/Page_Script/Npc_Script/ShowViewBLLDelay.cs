/*
 * Shows a timed message that displays text, waits, optionally sends a stored string-argument
 * callback, then frees its slot in ConstValue.jumpMissionOrder and destroys itself. ShowView_Close
 * stacks windows vertically by slot index. ShowView_Close_Delay instead positions the window by
 * anchor side, as the popup controller does.
 */
using System;
using System.Collections;
using UnityEngine;
using dradevan.Tools;

public class ShowViewBLLDelay : MonoBehaviour
{

	public UILabel label_text;

	public UIAnchor anchor;

	private int typePos;

	public GameObject windowD;

	private float timeDelay = 1f;

	private float offsetY = 0.1f;

	private GameObject targetObj2;
	private string funcName2;
	private string paramDelay2;

	private int indexOrder;

	private void Start()
	{
	}

	public void ClickXX()
	{
		// Clearing the slot lets another message use this position. ShowView_Close_Delay never
		// sets indexOrder, so on that path it stays 0 and slot 0 is cleared.
		ConstValue.jumpMissionOrder[indexOrder] = false;
		UnityEngine.Object.Destroy(base.gameObject);
	}

	//警告界面
	public void ShowView_Close(string str_text, float timeDelay, int indexOrder)
	{
		// Each slot sits 150 units lower: index 0 gives y 50, index 1 gives -100 and index 2 gives
		// -250.
		windowD.transform.localPosition = new Vector3(0,50-indexOrder*150,0);
		label_text.text = str_text;
		this.timeDelay = timeDelay;
		this.indexOrder = indexOrder;
		StartCoroutine(this.DelayShow());
	}

	public void ShowView_Close_Delay(string str_text, float timeDelay, int type,GameObject objTarget,string funcName,string paramDelay)
	{
		// A null target leaves any previously stored callback untouched.
		if(objTarget != null)
		{
			targetObj2 = objTarget;
			funcName2 = funcName;
			paramDelay2 = paramDelay;
		}
		ShowView_Close_Delay(str_text, timeDelay,type);
	}
	
	public void ShowView_Close_Delay(string str_text, float timeDelay, int type)
	{
		label_text.text = str_text;
		this.timeDelay = timeDelay;
		typePos = type;
		switch (typePos)
		{
		case 1:
			offsetY = -0.1f;
			anchor.side = UIAnchor.Side.Top;
			break;
		case 2:
			offsetY = 0f;
			anchor.side = UIAnchor.Side.Center;
			break;
		case 3:
			offsetY = 0.1f;
			anchor.side = UIAnchor.Side.Bottom;
			break;
		default:
			offsetY = 0f;
			anchor.side = UIAnchor.Side.Center;
			break;
		}
		anchor.relativeOffset = new Vector2(0f, offsetY);
		StartCoroutine(DelayShow());
	}
	
	/// <summary>
	/// The wait happens once per call. Starting two delays on the same instance would run ClickXX
	/// twice.
	/// </summary>
	private IEnumerator DelayShow()
	{
		yield return new WaitForSeconds(timeDelay);

		if (targetObj2 != null)
		{
			targetObj2.SendMessage(funcName2, paramDelay2);
		}
		ClickXX();
	}
}
