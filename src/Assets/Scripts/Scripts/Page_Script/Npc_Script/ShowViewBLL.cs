/*
 * A single popup controller that switches among three panels: a button panel, a timed message
 * panel and a text panel. The ShowView_* methods choose the visible panel and store a callback
 * target, method name and argument in shared fields. typeTurn records which stored callback
 * ClickClose or ClickMessage later fires through SendMessage. ShowView_TurnNext must run before a
 * two-key popup whose isMessage is true is clicked. Every close path shown ends in ClickXX, which
 * destroys the popup, so one instance serves one display.
 */
using System;
using System.Collections;
using UnityEngine;
using dradevan.Tools;

public class ShowViewBLL : MonoBehaviour
{
	private GameObject obj;

	public GameObject viewButton;

	public GameObject viewDelay;

	public GameObject viewText;

	public GameObject button1;

	public GameObject button2;

	public GameObject button3;

	public UILabel label1;

	public UILabel label2;

	public UILabel label3;

	public UILabel label_text2;

	public BoxCollider box;

	public GameObject objDestroyCall;

	public int typeDestroyCall;

	public string funDestroyCall;

	public string paraDestroyCall;

	public bool isDestroyCall;

	private float timeDelay = 1f;

	private float offsetY = 0.1f;

	private GameObject objTarget;

	private string funcName;

	private string paramStr;

	private int paramInt;

	private UnityEngine.Object paremObj;

	private bool isMessage;

	public GameObject objXX;

	public GameObject objXianShi;
	public GameObject objXianShi2;

	/// <summary>
	/// Picks the callback to fire. Values 1-4 come from ShowView_TurnNext (string, int, object or
	/// no argument), 5 and 6 from the one-key popup (no argument or paramStr), and 10 from
	/// ShowView_TwoKey. The default 0 fires nothing.
	/// </summary>
	private int typeTurn;

	public UILabel label_text3;

	private bool isText;

	public UILabel label_text;

	public UIAnchor anchor;

	private int typePos;

	private GameObject targetObj2;
	private string funcName2;
	private string paramDelay2;

	/// <summary>
	/// Start runs before the first frame update, so a ShowView_TwoKey call made right after
	/// instantiation has already set typeTurn to 10, and the close button objXX stays visible; in
	/// every other case it is hidden.
	/// </summary>
	private void Start()
	{
		objXianShi.SetActive(false);
		objXianShi2.SetActive(false);
		if(typeTurn == 10)
		{
			objXX.SetActive(true);
		}
		else
		{
			objXX.SetActive(false);
		}
	}

	public void ShowView_Close_OneKey(bool isTurn, string str_button, string str_text,string para)
	{
		// With isTurn, the close click sends funcName to objTarget with para as a string (type 6).
		// objTarget and funcName are not set here, so they must already hold values. A
		// ShowView_TurnNext call made after this one would overwrite typeTurn.
		viewDelay.SetActive(false);
		viewText.SetActive(false);
		viewButton.SetActive(true);
		if (isTurn)
		{
			typeTurn = 6;
			paramStr = para;
		}
		button1.SetActive(false);
		button2.SetActive(false);
		button3.SetActive(true);
		label3.text = str_button;
        label_text2.gameObject.SetActive(true);
        label_text2.text = str_text;
	}
	
	public void ShowView_Close_OneKey(bool isTurn, string str_button, string str_text)
	{
		// With isTurn, the close click sends funcName to objTarget with no argument (type 5). As
		// in the other overload, the target and method name must already be stored.
		viewDelay.SetActive(false);
		viewText.SetActive(false);
		viewButton.SetActive(true);
		if (isTurn)
		{
			dradevan.Tools.Debug.Log("单一按键...跳转调用方法");
			typeTurn = 5;
		}
		button1.SetActive(false);
		button2.SetActive(false);
		button3.SetActive(true);
		label3.text = str_button;
        label_text2.gameObject.SetActive(true);
        label_text2.text = str_text;
	}
	
	//新增自定义供玩家自行选择的弹窗
	public void ShowView_TwoKey(string leftButton, string rightButton, string str_text,GameObject obj_left,string str_left,GameObject obj_right,string str_right)
	{
		viewDelay.SetActive(false);
		viewText.SetActive(false);
		viewButton.SetActive(true);
		button3.SetActive(false);
		button1.SetActive(true);
		button2.SetActive(true);
		label1.text = leftButton;
		label2.text = rightButton;
        label_text2.gameObject.SetActive(true);
        label_text2.text = str_text;
		// ClickClose fires the obj_left/str_left pair and ClickMessage fires the
		// obj_right/str_right pair; both end by destroying the popup.
		typeTurn = 10;
		objTarget = obj_left;
		funcName = str_left;
		targetObj2 = obj_right;
		funcName2 = str_right;
		objXX.SetActive(true);
	}

	public void ClickXX()
	{
		// Destroy takes effect at the end of the frame, so code that runs after this in the same
		// call still executes.
		UnityEngine.Object.Destroy(base.gameObject);
	}

	//button1+button2
	public void ShowView_Close_TwoKey(string leftButton, string rightButton, string str_text, bool isMessage)
	{
		viewDelay.SetActive(false);
		viewText.SetActive(false);
		viewButton.SetActive(true);
		button3.SetActive(false);
		button1.SetActive(true);
		button2.SetActive(true);
		label1.text = leftButton;
		label2.text = rightButton;
        label_text2.gameObject.SetActive(true);
        label_text2.text = str_text;
		// Only when isMessage is true does ClickMessage fire the type 1-4 callback stored by
		// ShowView_TurnNext; ClickClose never fires those types.
		this.isMessage = isMessage;
	}

	//string
	public void ShowView_TurnNext(GameObject targetObj, string Func, string str_param)
	{
		// Stores a deferred call for ClickMessage: Func is sent to targetObj with str_param (type
		// 1).
		objTarget = targetObj;
		funcName = Func;
		paramStr = str_param;
		typeTurn = 1;
	}

	//int
	public void ShowView_TurnNext(GameObject targetObj, string Func, int int_param)
	{
		objTarget = targetObj;
		funcName = Func;
		paramInt = int_param;
		typeTurn = 2;
	}

	//object
	public void ShowView_TurnNext(GameObject targetObj, string Func, UnityEngine.Object obj)
	{
		objTarget = targetObj;
		funcName = Func;
		paremObj = obj;
		typeTurn = 3;
	}

	//null
	public void ShowView_TurnNext(GameObject targetObj, string Func)
	{
		objTarget = targetObj;
		funcName = Func;
		// Type 4: ClickMessage sends Func to targetObj with no argument.
		typeTurn = 4;
	}

	public void ClickClose2()
	{
		ClickClose();
	}
	
	public void ClickClose()
	{
		// The order is: the one-key callback (6 or 5), then the destroy callback if enabled, then
		// the left choice for type 10, then destruction. For example, with typeTurn 1 and
		// isMessage false, only the destroy callback can fire.
		if (typeTurn == 6)
		{
			objTarget.SendMessage(funcName, paramStr);
		}
		else if (typeTurn == 5)
		{
			objTarget.SendMessage(funcName);
		}

		// This fires on every path that goes through ClickClose, including the expired timed
		// message and the clicked text panel.
		if (isDestroyCall)
        {
			objDestroyCall.SendMessage(funDestroyCall);
        }

		if (typeTurn == 10)
		{
			objTarget.SendMessage(funcName);
		}
		
		ClickXX();
	}

	public void ClickMessage()
	{
		// The right choice of a type-10 popup skips ClickClose, so neither the left callback nor
		// the destroy callback fires.
		if(typeTurn == 10)
		{
			targetObj2.SendMessage(funcName2);
			ClickXX();
		}
		else
		{
			if (isMessage)
			{
				switch (typeTurn)
				{
				case 1:
					objTarget.SendMessage(funcName, paramStr);
					break;
				case 2:
					objTarget.SendMessage(funcName, paramInt);
					break;
				case 3:
					objTarget.SendMessage(funcName, paremObj);
					break;
				case 4:
					objTarget.SendMessage(funcName);
					break;
				}
			}
			// After the optional callback, this falls through to ClickClose, which can still fire
			// the destroy callback before destroying the popup.
			ClickClose();
		}
	}

	//描述界面
	public void ShowView_IntroduceText(string str_text)
	{
		// The text panel is closed by a click on this object, handled in OnClick.
		viewButton.SetActive(false);
		viewDelay.SetActive(false);
		viewText.SetActive(true);
		label_text3.text = str_text;
		isText = true;
	}

	private void OnClick()
	{
		// OnClick is the click message sent to this GameObject. It acts only while the text panel
		// is shown; in the other modes, clicks here do nothing.
		if (isText)
		{
			ClickClose();
			isText = false;
		}
	}

	//警告界面
	public void ShowView_Close_Delay(string str_text, float timeDelay, int type,GameObject objTarget,string funcName,string paramDelay)
	{
		// The stored callback is sent with paramDelay as its string argument when the delay ends.
		targetObj2 = objTarget;
		funcName2 = funcName;
		paramDelay2 = paramDelay;
		ShowView_Close_Delay(str_text, timeDelay,type);
	}

	public void ShowView_Close_Delay(string str_text, float timeDelay, int type)
	{
		viewDelay.SetActive(true);
		viewButton.SetActive(false);
		viewText.SetActive(false);
		// Disabling the collider stops clicks from reaching OnClick while the timed message is up.
		box.enabled = false;
		label_text.text = str_text;
		this.timeDelay = timeDelay;
		typePos = type;
		// Each type sets an anchor side and shifts the popup 0.1 toward the centre. For example,
		// type 1 anchors to the top with offset -0.1, and type 3 anchors to the bottom with +0.1.
		// Unknown types behave like 2: centred with no offset.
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

	private IEnumerator DelayShow()
	{
		yield return new WaitForSeconds(timeDelay);
		// With no stored target, the message just closes after the wait.
		if (targetObj2 != null)
		{
			targetObj2.SendMessage(funcName2, paramDelay2);
		}
		ClickClose();
	}

	private IEnumerator DelayShowXianShi()
	{
		yield return new WaitForSeconds(.05f);
	}
}
