// Stand-in for NGUI (Tasharen): UIToggle. A tap flips its value; a change is sent to eventReceiver.functionName.
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName = "OnActivate";

	bool mIsActive;

	public bool value
	{
		get { return mIsActive; }
		set
		{
			if (mIsActive == value)
			{
				return;
			}
			mIsActive = value;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			{
				eventReceiver.SendMessage(functionName, mIsActive, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	void OnClick()
	{
		value = !value;
	}
}
