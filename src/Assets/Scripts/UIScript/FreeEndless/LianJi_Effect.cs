/*
 * Displays a combo count as sprites driven by an animator. InitLianJi buckets the count by its
 * number of digits, then SetShowNum picks the sprites and markers, and SetPostion moves the effect
 * to that bucket's row of pos. HideAnim and HideMyself need InitLianJi to have stored the animator
 * first.
 */
using UnityEngine;
using dradevan.Tools;

public class LianJi_Effect : MonoBehaviour
{
    int index;
    int lianji_num = 1;

	public GameObject	objNum;
	public UISprite[] spriteNum_3;//3位数显示；
	public GameObject[] objX;//0~3 ,4~7 ,8~9;
	private TweenPosition tp;
	private TweenAlpha ta;
	private Animator anim;
	private bool isStop;

	/// <summary>
	/// One row per bucket from InitLianJi, holding local x and y.
	/// </summary>
	private int[,] pos = new int[,] {{-140,100 },{-165,100 },{-210,120 },{-240,120 }};

    void Start()
    {
		
    }

	public void InitLianJi(int num,Animator anim)
	{
		this.anim = anim;
		anim.enabled = true;
		// The animator is already enabled when a count of zero or less is rejected here.
		if (num <= 0) 
		{
			dradevan.Tools.Debug.Log("InitLianJi初始化连击预制物体错误");
			return;
		}
		lianji_num = num;
		// Bucket is the digit count less one, capped at 3: 7 gives 0, 57 gives 1, 250 gives 2,
		// 1200 gives 3.
		if (lianji_num>=1 && lianji_num<10)
		{
			index = 0;
		}
		else if (lianji_num>=10 && lianji_num<100 )
		{
			index = 1;
		}
		else if (lianji_num>=100 && lianji_num<1000 )
		{
			index = 2;
		}
		else 
		{
			index = 3;
		}
		SetShowNum(index);
		SetPostion (index);
	}

	private void SetPostion(int index)
	{
		transform.localPosition = new Vector3(pos[index,0],pos[index,1],0);
	}

	private void SetShowNum(int index)
	{
		gameObject.SetActive (true);
		objNum.SetActive(true);
		string strSP = "shuzi_";
		string strObj = "hongzi_";
		switch (index) {
			case 0:
				// Single digits 1 to 3 and 4 to 7 use shuzi_ sprites with the first or second
				// marker, while 8 and 9 use the hongzi_ sprite with the third, e.g. 5 shows
				// shuzi_5 with objX[1].
				if (lianji_num<=3) 
				{
					spriteNum_3[0].spriteName = strSP+lianji_num;
					objX[0].SetActive(true);
					objX[1].SetActive(false);
					objX[2].SetActive(false);
				}
				else if (lianji_num>=4 && lianji_num <=7 )
				{
					spriteNum_3[0].spriteName = strSP+lianji_num;
					objX[0].SetActive(false);
					objX[1].SetActive(true);
					objX[2].SetActive(false);
				}
				else 
				{
					spriteNum_3[0].spriteName = strObj+lianji_num;
					objX[0].SetActive(false);
					objX[1].SetActive(false);
					objX[2].SetActive(true);
				}
				spriteNum_3[0].MakePixelPerfect();

				spriteNum_3[0].gameObject.SetActive(true);
				spriteNum_3[1].gameObject.SetActive(false);
				spriteNum_3[2].gameObject.SetActive(false);
				
				break;
			case 1:

					objX[0].SetActive(false);
					objX[1].SetActive(false);
					objX[2].SetActive(true);
					// Two digits always use hongzi_ sprites and the third marker, e.g. 57 shows
					// hongzi_5 and hongzi_7 with the third digit slot hidden.
					int iTen = lianji_num/10;
					int iOne = lianji_num%10;
					spriteNum_3[0].spriteName = strObj + iTen;
					spriteNum_3[0].MakePixelPerfect();
					spriteNum_3[1].spriteName = strObj + iOne;
					spriteNum_3[1].MakePixelPerfect();

					spriteNum_3[0].gameObject.SetActive(true);
					spriteNum_3[1].gameObject.SetActive(true);
					spriteNum_3[2].gameObject.SetActive(false);

				break;
			case 2:
			break;
			case 3:
			break;

		}
	}

	public void HideAnim()
	{
		anim.enabled = false;
	}
	public void HideMyself()
	{
		anim.enabled = false;
		gameObject.SetActive(false);
	}

	public void DelMyself()
	{

		DestroyImmediate(gameObject);
	}
}
