/*
 * Forwards horizontal swipes on a button to FirstSelectRole: on release, a left drag picks box 2
 * and a right drag box 1, the same as FirstSelectRole's own handlers.
 */
using UnityEngine;


public class FirstSelectButton : MonoBehaviour 
{
	public FirstSelectRole objFirstSelectRole;
	private bool isLeft;
	private bool isRight;
	void Start () 
	{
	
	}

	public void OnDrag(Vector2 v2)
	{
		if (v2.x<0) 
		{
			isLeft = true;
		}
		else if (v2.x>0)
		{
			isRight = true;
		}
	}

	public void OnPress(bool isPressed)
	{
		if (isLeft) 
		{
			if (!isPressed) 
			{
				objFirstSelectRole.ClickBox2();
				isLeft = false;
				isRight = false;
			}
			else 
			{}
		}

		else if (isRight)
		{
			if (!isPressed)
			{
				objFirstSelectRole.ClickBox1();
				isLeft = false;
				isRight = false;
			}
			else 
			{}
		}

	}
}
