// Stand-in for NGUI (Tasharen): UIToggle. A tap flips its value.
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	public bool value;

	void OnClick()
	{
		value = !value;
	}
}
