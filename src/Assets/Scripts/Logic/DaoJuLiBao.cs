/*
 * Lays out one row of a list with a label and an icon; the index sets the row's height, so rows
 * stack 50 units apart going down.
 */
using System;
using UnityEngine;

public class DaoJuLiBao : MonoBehaviour {
	//金币的标签
	public UILabel label;
	public UISprite sprite;

	private DaoJuUiRoot dj;

	// Use this for initialization
	void Start () {
	
	}
	public void Init(DaoJuUiRoot dj,int index, string str, string spriteName){
		//跳转到初始位置
		transform.localScale = new Vector3(1,1,1);
		// Row 0 sits at y 110 and each later row 50 lower, so index 2 sits at 10; the other
		// overload starts at 135.
		transform.localPosition = new Vector3 (0, 110 - index*50 , 0);
		transform.name = "new "+index;
		label.text = str;
		label.fontSize = 30;
		sprite.spriteName  = spriteName;
		sprite.MakePixelPerfect ();
		sprite.SetDimensions((int)(sprite.width*0.7f), (int)(sprite.height*0.7f));
	}

	public void Init(int index, string str, string spriteName){
		//跳转到初始位置
		transform.localScale = new Vector3(1,1,1);
		transform.localPosition = new Vector3 (0, 135 - index*50 , 0);
		transform.name = "new "+index;
		label.text = str;
		label.fontSize = 30;
		sprite.spriteName  = spriteName;
		sprite.MakePixelPerfect ();
		// These two icons are drawn at half their pixel-perfect size and the others at 70%, so a
		// 100x80 icon becomes 50x40 or 70x56.
		if (spriteName.Equals ("tuoshen") || spriteName.Equals ("shuishen")) {
			sprite.SetDimensions((int)(sprite.width*0.5f), (int)(sprite.height*0.5f));
		} else {
			sprite.SetDimensions((int)(sprite.width*0.7f), (int)(sprite.height*0.7f));
		}
	}


}
