/*
 * Settings panel that re-shows the object handed to Init on Back, then destroys itself; its music
 * and effect buttons only flip their indicator objects.
 */
using UnityEngine;
using dradevan.Tools;
using Debug = dradevan.Tools.Debug;

public class MenuSettingBLL : MonoBehaviour
{
    GameObject obj;
    public GameObject obj_music, obj_effect;

	void Start ()
    {

	}

    public void Init(GameObject obj)
    {
        Debug.Log("不同界面传递不同的obj: " + obj);
        this.obj = obj;
    }

    public void ClickBack()
    {
        // Until Init supplies an object, Back does nothing.
        if (obj)
        {
            obj.SetActive(true);
            DestroyImmediate(this.gameObject);
        }
    }

    public void ClickMusic()
    {
        bool b = obj_music.activeSelf;
        b = !b;
        obj_music.SetActive(b);
    }

    public void ClickEffect()
    {
        bool b = obj_effect.activeSelf;
        b = !b;
        obj_effect.SetActive(b);        
    }

}
