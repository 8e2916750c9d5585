using UnityEngine;
// ReSharper disable InconsistentNaming

public class LiBao_Icon_Bg : MonoBehaviour {
    
    // ReSharper restore InconsistentNaming
// ReSharper disable once InconsistentNaming
    public UISprite[] spriteIcon;
// ReSharper disable once InconsistentNaming
    public UISprite[] spriteIcon_bg;

    private int ID_libao;

	// Use this for initialization
	void Start () {
	    // spriteIcon_bg must be at least as long as spriteIcon. Each background is looked up from
	    // the ID matching the icon's sprite name, so icon names must be set before Start.
	    for (int i = 0; i < spriteIcon.Length; i++)
	    {
	        string pstr = spriteIcon[i].spriteName;
            int id = GodBLL.publicData.Get_JiangLi_DaoJu_ID5_String(pstr);
            spriteIcon_bg[i].spriteName = GodBLL.publicData.Get_JiangLi_DaoJu_IconName_bg(id);
	    }
	}
}
