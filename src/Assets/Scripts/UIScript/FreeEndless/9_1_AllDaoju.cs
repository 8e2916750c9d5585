/*
 * Fills one endless-mode item slot from column index of Text.arrItemText_Endless: row 0 gives the
 * icon sprite, row 2 the text and row 3 the id, which int.Parse throws on if not numeric.
 */
using UnityEngine;

public class PerDaoJu : MonoBehaviour 
{
	

	public int id;
	public int index;
	public UISprite spriteIcon;
	public EndlessStart endless2;
	public PerDaoJu per;
	public string strText;
	// Use this for initialization
	void Start () 
	{
		
	}
	public void Init(EndlessStart endless,int index)
	{
		endless2 = endless;
		this.index = index;
		spriteIcon.spriteName = Text.arrItemText_Endless[0,index];
		spriteIcon.MakePixelPerfect();
		
		strText = Text.arrItemText_Endless[2,index];
		id = int.Parse(Text.arrItemText_Endless[3,index]);
	}
	
	
}
