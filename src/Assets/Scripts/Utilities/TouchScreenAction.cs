/*
 * Shows a touch effect where the screen is pressed and, at Medium quality or above, along a drag,
 * as long as ConstValue.isScreenTouch is set. Another effect is placed each time the pointer moves
 * at least fMoveDistance pixels from the last anchor. isOpen and a short coroutine limit spawning
 * to once per 0.03 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using dradevan.Tools;

public class TouchScreenAction : MonoBehaviour
{
    public Transform transPrant;

    public Camera cameraMain;

    Vector2 posNow;

    bool isOpen = true;

    /// <summary>
    /// Distance in pixels from posNow that counts as one drag step.
    /// </summary>
    float fMoveDistance = 40;

    // Use this for initialization
    void Start()
    {

    }

    void OnPress(bool isPress)
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (ConstValue.isScreenTouch)
        {
            if (Input.GetMouseButtonDown(0))
            {
                posNow = Input.mousePosition;
                ShowPoint(posNow);
                if (ConstValue.isEndless)
                {
                    if (AccountRoot_Endless.ins)
                    {
                        AccountRoot_Endless.ins.ShowALL();
                    }
                }
            }
            if (Input.GetMouseButton(0))
            {
                Vector2 tmpPos = Input.mousePosition;
                if (Vector2.Distance(posNow,tmpPos) >= fMoveDistance)
                {
                    OnDrag(tmpPos);
                }
            }
        }
    }

    void ShowPoint(Vector2 point)
    {
        if (isOpen == false)
        {
            return;
        }
        // The effect comes from the object pool and is parented under transPrant; the Vector2
        // point becomes a Vector3 with z set to 0 before ScreenToWorldPoint.
        Transform trans = ObjectManager.LoadPrefab(Enum_PoolName.God.ToString(), "touch");
        trans.parent = transPrant;
        trans.localScale = Vector3.one;
        Vector3 pos = cameraMain.ScreenToWorldPoint(point);
        trans.position = pos;
        trans.gameObject.SetActive(true);
        isOpen = false;
        StartCoroutine(OpenShow());
    }

    IEnumerator OpenShow()
    {
        yield return new WaitForSeconds(0.03f);
        isOpen = true;
    }

    void Open(List<object> list)
    {
        isOpen = true;
    }

    void OnDrag(Vector2 current)
    {
        if (GodBLL.quality >= Enum_Quality.Medium)
        {
            // The anchor moves even when ShowPoint is throttled, so the next step is measured from
            // here.
            posNow = current;
            ShowPoint(posNow);
        }
    }

}
