/*
 * Shows a floating signed number: MoveStart writes red minus or green plus text, centers the label
 * and starts a move 60 units up whose end callback, Del, destroys this object.
 */
using UnityEngine;

using dradevan.Tools;

public class NumAct : MonoBehaviour {

	public UILabel label_num;

	// Use this for initialization
	void Start () 
	{

	}

	public void MoveStart(int num, bool isRed)
	{
		label_num.gameObject.SetActive(true);

		if (isRed) label_num.text = ConstValue.strColor_red + "-" + num + "[-]";
		else label_num.text = ConstValue.strColor_green + "+" + num + "[-]";

		label_num.transform.localPosition = new Vector3(0, 0, 0);
		
		iTween_Move.Method_EndCall3(new Vector3(0, 60, 0), 1, label_num.gameObject, this.gameObject, "Del");
	}

	void Del()
	{
		Object.DestroyImmediate(this.gameObject);
	}

}
