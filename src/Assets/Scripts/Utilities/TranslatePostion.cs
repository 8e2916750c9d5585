/*
 * Slides this object's local position in when it is enabled and out on ClickClose, using
 * iTween_Move. posType chooses the path. ClickClose swaps the start and end of that path and
 * passes iTween_Move the name of the disable method, which hides obj.
 */
using UnityEngine;

public class TranslatePostion : MonoBehaviour
{
    public GameObject obj;

    Vector3 v3Init;
    Vector3 v3Final;

    public float x1, y1, z1;
    public float x2, y2, z2;

    public int posType = 1;//1--->表示从屏幕外飘入，回到初始位置。2--->表示从初始位置飘入屏幕内。3---->表示从设置的目标位置--->设置的初始位置
    // Use this for initialization
    void Start()
    {

    }

    private void Init()
    {
        // A posType other than 1, 2 or 3 leaves both vectors as they were, which is zero on first
        // use.
        switch (posType)
        {
            case 1:
                v3Init = new Vector3(0, Screen.height, 0);
                v3Final = new Vector3(0, 120, 0);
                break;
            case 2:
                v3Init = new Vector3(0, -Screen.height, 0);
                v3Final = Vector3.zero;
                break;
            case 3:
                v3Init = new Vector3(x1, y1, z1);
                v3Final = new Vector3(x2, y2, z2);
                break;
        }
    }

    private void Init2()
    {
        switch (posType)
        {
            case 1:
                v3Final = new Vector3(0, Screen.height, 0);
                v3Init = new Vector3(0, 120, 0);
                break;
            case 2:
                v3Final = new Vector3(0, -Screen.height, 0);
                v3Init = Vector3.zero;
                break;
            case 3:
                v3Final = new Vector3(x1, y1, z1);
                v3Init = new Vector3(x2, y2, z2);
                break;
        }
    }

    void OnEnable()
    {
        Init();

        // The object snaps to the start point before the move begins.
        transform.localPosition = v3Init;
        iTween_Move.Method_Move(v3Final, gameObject);
    }

    public void ClickClose()
    {
        Init2();
        transform.localPosition = v3Init;
        iTween_Move.Method_EndCall(v3Final, gameObject, gameObject, "disable");
    }

    void disable()
    {
        if (obj != null)
            obj.SetActive(false);
    }

}
