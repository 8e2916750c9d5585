// Stand-in for NGUI (Tasharen): UIInput. Holds the typed value; a tap selects it and Return submits the value to eventReceiver.functionName.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName = "OnSubmit";

	string mValue = "";
	bool mSelected;

	public string value
	{
		get { return mValue; }
		set { mValue = value ?? ""; }
	}

	void OnClick()
	{
		mSelected = true;
	}

	void Update()
	{
		if (mSelected && Input.GetKeyDown(KeyCode.Return))
		{
			mSelected = false;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			{
				eventReceiver.SendMessage(functionName, mValue, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
